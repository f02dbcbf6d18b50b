// Stand-in for the engine's rigid bodies (UnityEngine.Rigidbody, ForceMode, RigidbodyConstraints): velocity changed by forces and carried each physics step; no gravity, no collision response.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        [NonSerialized] Vector3 currentVelocity;
        public Vector3 velocity { get => currentVelocity; set => currentVelocity = value; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        /// <summary>Kept only: the stand-in has no gravity.</summary>
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation;
            set => constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation;
        }

        /// <summary>Force and Acceleration act over one physics step, Impulse and VelocityChange at once; Acceleration and VelocityChange ignore mass. A kinematic body takes no force.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        /// <summary>The physics step: drag slows the body, then it moves by its velocity.</summary>
        internal override void EngineFixedUpdate()
        {
            if (isKinematic) return;
            velocity *= Mathf.Clamp01(1f - drag * Time.fixedDeltaTime);
            transform.position += velocity * Time.fixedDeltaTime;
        }
    }
}
