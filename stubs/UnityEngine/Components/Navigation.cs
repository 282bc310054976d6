// Stand-in for the Unity engine: navigation (no baked mesh: the whole ground is walkable and paths are straight lines).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Gives scripts navigation with no mesh: every point counts as walkable ground, each path is
    /// one straight segment from start to goal, and each agent is registered with the engine's
    /// ticker and moves its transform along that segment every tick.
    /// </summary>
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }
    public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];
        internal NavMeshPathStatus m_Status = NavMeshPathStatus.PathInvalid;

        public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
        public NavMeshPathStatus status { get { return m_Status; } }
        public int GetCornersNonAlloc(Vector3[] results)
        {
            int n = Math.Min(results.Length, m_Corners.Length);
            Array.Copy(m_Corners, results, n);
            return n;
        }
    }

    public sealed class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// A fixed table of three names, where Unity reads the areas set up in the project; any
        /// other name gives -1.
        /// </summary>
        public static int GetNavMeshLayerFromName(string layerName) { return layerName == "Default" ? 0 : layerName == "Not Walkable" ? 1 : layerName == "Jump" ? 2 : -1; }

        /// <summary>
        /// Always succeeds at the source position, ignoring maxDistance and areaMask, where Unity
        /// returns false when no navmesh lies within range.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            hit.normal = Vector3.up;
            hit.distance = 0f;
            hit.mask = 1;
            hit.hit = true;
            return true;
        }

        // Nothing blocks a straight line.
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = targetPosition;
            hit.normal = Vector3.up;
            hit.distance = Vector3.Distance(sourcePosition, targetPosition);
            hit.hit = false;
            return false;
        }

        /// <summary>
        /// Always a complete two-corner path, where Unity searches the baked mesh and can report
        /// partial or invalid paths.
        /// </summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.m_Corners = new Vector3[] { sourcePosition, targetPosition };
            path.m_Status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    // Walks its object straight to the destination at its speed.
    public sealed class NavMeshAgent : Behaviour
    {
        [SerializeField] float m_Speed = 3.5f;
        [SerializeField] float m_AngularSpeed = 120f;
        [SerializeField] float m_Acceleration = 8f;
        [SerializeField] float m_StoppingDistance;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] float m_BaseOffset;
        [SerializeField] bool m_UpdatePosition = true;
        [SerializeField] bool m_UpdateRotation = true;
        [SerializeField] bool m_AutoBraking = true;
        [SerializeField] ObstacleAvoidanceType m_ObstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        [SerializeField] int m_AvoidancePriority = 50;
        bool m_HasPath;
        bool m_Stopped;
        Vector3 m_Destination;
        Vector3 m_Velocity;
        Vector3 m_NextPosition;
        bool m_NextSet;

        public NavMeshAgent() { Engine.AddTicker(this); }

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public float angularSpeed { get { return m_AngularSpeed; } set { m_AngularSpeed = value; } }
        public float acceleration { get { return m_Acceleration; } set { m_Acceleration = value; } }
        public float stoppingDistance { get { return m_StoppingDistance; } set { m_StoppingDistance = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public float baseOffset { get { return m_BaseOffset; } set { m_BaseOffset = value; } }
        public bool updateRotation { get { return m_UpdateRotation; } set { m_UpdateRotation = value; } }
        public ObstacleAvoidanceType obstacleAvoidanceType { get { return m_ObstacleAvoidanceType; } set { m_ObstacleAvoidanceType = value; } }
        /// <summary>
        /// Always false, where Unity reports true while a path is still being computed.
        /// </summary>
        public bool pathPending { get { return false; } }
        public bool hasPath { get { return m_HasPath; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        public Vector3 nextPosition
        {
            get { return m_NextSet ? m_NextPosition : transform.position; }
            set { m_NextPosition = value; m_NextSet = true; if (m_UpdatePosition) transform.position = value; }
        }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        public float remainingDistance
        {
            get { return m_HasPath ? Vector3.Distance(Position, m_Destination) : 0f; }
        }

        Vector3 Position { get { return m_NextSet && !m_UpdatePosition ? m_NextPosition : transform.position; } }

        public NavMeshPath path
        {
            get
            {
                NavMeshPath p = new NavMeshPath();
                if (m_HasPath) NavMesh.CalculatePath(Position, m_Destination, -1, p);
                return p;
            }
            set { SetPath(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public bool SetPath(NavMeshPath p)
        {
            if (p == null || p.m_Corners.Length == 0) return false;
            return SetDestination(p.m_Corners[p.m_Corners.Length - 1]);
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath p) { return NavMesh.CalculatePath(Position, targetPosition, -1, p); }

        public void ResetPath()
        {
            m_HasPath = false;
            m_Velocity = Vector3.zero;
        }

        public void Stop() { m_Stopped = true; m_Velocity = Vector3.zero; }
        /// <summary>
        /// The argument is ignored.
        /// </summary>
        public void Stop(bool stopUpdates) { Stop(); }
        public void Resume() { m_Stopped = false; }

        /// <summary>
        /// Moves anywhere and always returns true, where Unity fails when the point is off the
        /// navmesh.
        /// </summary>
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_NextPosition = newPosition;
            m_HasPath = false;
            return true;
        }

        public void Move(Vector3 offset)
        {
            Vector3 p = Position + offset;
            if (m_UpdatePosition) transform.position = p;
            m_NextPosition = p;
            m_NextSet = true;
        }

        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit) { return NavMesh.Raycast(Position, targetPosition, out hit, -1); }

        internal override void EngineTick(float deltaTime)
        {
            if (!m_HasPath || m_Stopped || deltaTime <= 0f) { m_Velocity = Vector3.zero; return; }
            Vector3 pos = Position;
            Vector3 to = m_Destination - pos;
            float dist = to.magnitude;
            if (dist <= Mathf.Max(m_StoppingDistance, 1e-4f))
            {
                m_Velocity = Vector3.zero;
                return;
            }
            // Full speed is reached at once and held up to the stopping point; acceleration and
            // autoBraking are read nowhere, where Unity's agent speeds up and brakes.
            float step = Mathf.Min(dist, m_Speed * deltaTime);
            Vector3 dir = to / dist;
            m_Velocity = dir * m_Speed;
            Vector3 next = pos + dir * step;
            m_NextPosition = next;
            m_NextSet = true;
            if (m_UpdatePosition) transform.position = next;
            if (m_UpdateRotation)
            {
                Vector3 flat = new Vector3(dir.x, 0f, dir.z);
                if (flat.sqrMagnitude > 1e-6f)
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), m_AngularSpeed * deltaTime);
            }
        }
    }

    // An obstacle agents would path around; no navmesh is baked, so it only holds its settings.
    public sealed class NavMeshObstacle : Behaviour
    {
        [SerializeField] bool m_Carving;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public bool carving { get { return m_Carving; } set { m_Carving = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public Vector3 velocity { get; set; }
    }
}
