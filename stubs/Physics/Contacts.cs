// Stand-in for the physics engine's contact reports: the host says which objects touch, and the stand-in calls the trigger, collision and particle messages, and names layers.
using System;
using UnityEngine;

namespace StandIn
{
    public static partial class Host
    {
        /// <summary>Names a layer (0 to 31), as the project's tag and layer settings do.</summary>
        public static void NameLayer(int layer, string name) => LayerMask.SetName(layer, name);

        /// <summary>OnTriggerEnter to every script of a with b's collider, and of b with a's (refused for an inactive object or a disabled collider).</summary>
        public static void TriggerEnter(GameObject a, GameObject b) => Trigger("OnTriggerEnter", a, b);
        public static void TriggerStay(GameObject a, GameObject b) => Trigger("OnTriggerStay", a, b);
        public static void TriggerExit(GameObject a, GameObject b) => Trigger("OnTriggerExit", a, b);

        static void Trigger(string message, GameObject a, GameObject b)
        {
            Collider ca = ColliderOf(a), cb = ColliderOf(b);
            CanTouch(a, b);
            Send(a, message, cb);
            Send(b, message, ca);
        }
        static Collider ColliderOf(GameObject g)
            => g.GetComponent<Collider>() ?? throw new ArgumentException("'" + g.name + "' has no collider to touch with");
        /// <summary>The physics engine reports no contact of an inactive object or a disabled collider.</summary>
        static void CanTouch(params GameObject[] objects)
        {
            foreach (GameObject g in objects)
                if (!g.activeInHierarchy || g.GetComponent<Collider>() is Collider c && !c.enabled)
                    throw new ArgumentException("'" + g.name + "' can't touch: it is inactive or its collider is off");
        }

        /// <summary>OnCollisionEnter to every script of a about b, and of b about a.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            CanTouch(a, b);
            Send(a, "OnCollisionEnter", new Collision(b));
            Send(b, "OnCollisionEnter", new Collision(a));
        }

        /// <summary>OnParticleCollision to the particle object's scripts with the other object, and to the other's scripts with the particle object.</summary>
        public static void ParticleCollide(GameObject particleObject, GameObject other)
        {
            CanTouch(particleObject, other);
            Send(particleObject, "OnParticleCollision", other);
            Send(other, "OnParticleCollision", particleObject);
        }
    }
}
