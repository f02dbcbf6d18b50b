// Stand-in for the engine's colliders (UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider): shapes known by their world axis-aligned box.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>The world axis-aligned box around the shape, which every query tests.</summary>
        public Bounds bounds => WorldBounds();
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        /// <summary>The point of the box nearest to the position; the position itself when inside.</summary>
        public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);

        internal abstract Bounds WorldBounds();
        /// <summary>The box around a local box's eight corners carried into the world.</summary>
        internal Bounds BoxAround(Vector3 center, Vector3 size)
        {
            var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f,
                    new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
            return b;
        }
        internal float MaxScale { get { Vector3 s = transform.lossyScale; return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds WorldBounds() => BoxAround(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds WorldBounds() => new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * MaxScale));
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>The axis the capsule runs along: 0 X, 1 Y, 2 Z.</summary>
        public int direction { get; set; } = 1;
        internal override Bounds WorldBounds()
        {
            Vector3 size = Vector3.one * (2f * radius);
            size[direction] = Mathf.Max(height, 2f * radius);
            return BoxAround(center, size);
        }
    }

    /// <summary>No mesh here: the shape is a box of the given size around the object's origin.</summary>
    public class MeshCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds WorldBounds() => BoxAround(Vector3.zero, size);
    }
}
