// Stand-in for the engine's physics queries (UnityEngine.Physics, RaycastHit, LayerMask, Collision): rays and spheres tested against enabled colliders' world boxes, with layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>Every layer but Ignore Raycast, as the engine's default.</summary>
        const int DefaultRaycastLayers = ~(1 << 2);
        public static bool queriesHitTriggers { get; set; } = true;

#pragma warning disable CA2255 // the stand-in's own module initializer, to forget its state on host reset
        [System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
        internal static void Init() => StandIn.Host.Reset_ += () => { queriesHitTriggers = true; LayerMask.ResetNames(); };

        /// <summary>Enabled colliders on active objects in loaded scenes, on the mask's layers.</summary>
        static IEnumerable<Collider> Colliders(int layerMask)
            => Engine.AllObjects(false).Where(g => (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled && (queriesHitTriggers || !c.isTrigger));

        /// <summary>The nearest hit within the distance; a box the ray starts inside is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            bool hit = false;
            foreach (Collider c in Colliders(layerMask))
            {
                float d = c.bounds.IntersectRayFromOutside(origin, dir, out Vector3 normal);
                if (d < 0f || d > maxDistance || (hit && d >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { point = origin + dir * d, normal = normal, distance = d, collider = c };
                hit = true;
            }
            return hit;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Raycast(origin, direction, out _, maxDistance, layerMask);

        /// <summary>Whether any collider's box comes within the radius of the position.</summary>
        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
            => Colliders(layerMask).Any(c => c.bounds.SqrDistance(position) <= radius * radius);
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        /// <summary>The attached body's transform when there is one, else the collider's.</summary>
        public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
    }

    /// <summary>What an object is told about the other one when they collide.</summary>
    public class Collision
    {
        internal Collision(GameObject other)
        {
            collider = other.GetComponent<Collider>();
            rigidbody = other.GetComponentInParent<Rigidbody>();
            gameObject = rigidbody != null ? rigidbody.gameObject : other;
        }
        public Collider collider { get; }
        public Rigidbody rigidbody { get; }
        /// <summary>The other body's object when it has one, else the collider's, as in the engine.</summary>
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    [Serializable]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        static readonly string[] names = new string[32];
        static LayerMask() => ResetNames();
        internal static void ResetNames()
        {
            Array.Clear(names);
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
        }
        internal static void SetName(int layer, string name) => names[layer] = name;

        /// <summary>-1 for a name no layer has.</summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
        public static int GetMask(params string[] layerNames)
            => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | (1 << l));
    }
}
