// Stand-in for the engine's navigation (UnityEngine.AI) and the NavMesh surface component: with no
// navigation mesh the whole world is walkable, so an agent moves straight toward its destination at
// its speed each frame (a new destination's path is ready at the agent's next step, after Update);
// a surface records the area it was last built over.
using System;

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        [SerializeField] float m_Speed = 3.5f;
        [NonSerialized] Vector3 target, pathEnd, moved;
        [NonSerialized] bool hasPath, pending;

        public float speed { get => m_Speed; set => m_Speed = value; }
        [field: NonSerialized] public bool isStopped { get; set; }
        public Vector3 destination { get => hasPath || pending ? target : transform.position; set => SetDestination(value); }
        public Vector3 velocity => moved;
        public bool pathPending => pending;
        /// <summary>Along the path in use: while a new one is pending, the old one's (0 with none).</summary>
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, pathEnd) : 0f;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            pending = true;
            return true;
        }

        internal override void EngineUpdate()
        {
            float dt = Time.deltaTime;
            if (pending) { pathEnd = target; hasPath = true; pending = false; }
            if (!hasPath || isStopped || dt <= 0f) { moved = Vector3.zero; return; }
            Vector3 from = transform.position;
            transform.position = Vector3.MoveTowards(from, pathEnd, speed * dt);
            moved = (transform.position - from) / dt;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }
    }

    public static class NavMesh
    {
        /// <summary>No mesh: every point is on it, so the nearest mesh point is the point itself.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    /// <summary>The mesh data a surface build produces: only the box it covers.</summary>
    public sealed class NavMeshData : Object
    {
        public Bounds sourceBounds { get; internal set; }
    }

    public class NavMeshSurface : MonoBehaviour
    {
        [SerializeField] Vector3 m_Center = new Vector3(0f, 2f, 0f);
        [SerializeField] Vector3 m_Size = new Vector3(10f, 10f, 10f);
        [SerializeField] NavMeshData data;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }
        public NavMeshData navMeshData => data;

        public void BuildNavMesh() => data = new NavMeshData { name = name, sourceBounds = new Bounds(transform.TransformPoint(center), size) };
        public void RemoveData() => data = null;
    }
}
