// Stand-in for the Unity engine: colliders, rigidbodies, layers and Physics.Raycast against the colliders in the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{

    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        static readonly Dictionary<string, int> s_Extra = new Dictionary<string, int>();

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.m_Mask = intVal;
            return m;
        }

        // Unity's builtin layers keep their numbers; the game's own layer names get the user layers from 8 up in order of first use.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < s_Names.Length; i++) if (s_Names[i] == layerName) return i;
            int n;
            // A name not yet known is given the next free user layer and kept for the rest of the
            // run, so it always resolves, unlike Unity, where a name not set up in the project's
            // layer settings gives -1.
            if (!s_Extra.TryGetValue(layerName, out n))
            {
                if (8 + s_Extra.Count > 31) return -1;
                n = 8 + s_Extra.Count;
                s_Extra[layerName] = n;
            }
            return n;
        }

        public static string LayerToName(int layer)
        {
            if (layer >= 0 && layer < s_Names.Length) return s_Names[layer];
            foreach (KeyValuePair<string, int> p in s_Extra) if (p.Value == layer) return p.Key;
            return "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l != -1) m |= 1 << l;
            }
            return m;
        }
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
    }

    public class Collider : Component
    {
        internal static readonly List<Collider> s_All = new List<Collider>();

        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public Collider() { s_All.Add(this); }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // Hit distance along a unit ray in world space, or -1.
        internal virtual float Intersect(Ray ray, out Vector3 normal)
        {
            normal = Vector3.zero;
            return -1f;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 n;
            float d = Intersect(ray, out n);
            if (d < 0f || d > maxDistance) return false;
            hitInfo.m_Point = ray.GetPoint(d);
            hitInfo.m_Normal = n;
            hitInfo.m_Distance = d;
            hitInfo.m_Collider = this;
            return true;
        }


        // Ray in the collider's local space (unscaled by the ray length) against an axis-aligned box.
        internal float IntersectLocalBox(Ray ray, Vector3 center, Vector3 size, out Vector3 normal)
        {
            normal = Vector3.zero;
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 p2 = t.InverseTransformPoint(ray.origin + ray.direction);
            Vector3 d = p2 - o;
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            // Because tmin starts at 0, a ray that starts inside the box hits at distance 0 with a
            // zero normal. Unity's raycasts do not report a collider that the ray starts inside.
            float tmin = 0f, tmax = float.MaxValue;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return -1f;
                    continue;
                }
                float inv = 1f / d[i];
                float t1 = (min[i] - o[i]) * inv, t2 = (max[i] - o[i]) * inv;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return -1f;
            }
            Vector3 ln = Vector3.zero;
            if (axis >= 0) ln[axis] = d[axis] > 0f ? -1f : 1f;
            normal = t.TransformDirection(ln).normalized;
            return tmin;
        }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(m_Size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(m_Center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        internal override float Intersect(Ray ray, out Vector3 normal) { return IntersectLocalBox(ray, m_Center, m_Size, out normal); }
    }

    public sealed class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        // The swept sphere of the capsule, tested by sampling spheres along its axis.
        internal override float Intersect(Ray ray, out Vector3 normal)
        {
            normal = Vector3.zero;
            Vector3 axis = Vector3.zero;
            axis[Mathf.Clamp(m_Direction, 0, 2)] = 1f;
            Vector3 s = transform.lossyScale;
            // The radius is scaled by the larger of the x and z scale whatever the direction. Nine
            // spheres stand in for the capsule, so hit points can differ from Unity's exact
            // capsule test.
            float r = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
            float half = Mathf.Max(0f, m_Height * 0.5f - m_Radius);
            Vector3 a = transform.TransformPoint(m_Center - axis * half);
            Vector3 b = transform.TransformPoint(m_Center + axis * half);
            float best = -1f;
            int steps = 8;
            for (int i = 0; i <= steps; i++)
            {
                Vector3 n;
                float d = Collision.RaySphere(ray, Vector3.Lerp(a, b, (float)i / steps), r, out n);
                if (d >= 0f && (best < 0f || d < best)) { best = d; normal = n; }
            }
            return best;
        }
    }

    internal static class Collision
    {
        internal static float RaySphere(Ray ray, Vector3 c, float r, out Vector3 normal)
        {
            normal = Vector3.zero;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = oc.sqrMagnitude - r * r;
            float disc = b * b - cc;
            if (disc < 0f) return -1f;
            float sq = Mathf.Sqrt(disc);
            float t = -b - sq;
            if (t < 0f) t = -b + sq;
            if (t < 0f) return -1f;
            normal = (ray.GetPoint(t) - c).normalized;
            // A ray starting inside the sphere hits at distance 0, unlike Unity, which does not
            // report a collider containing the ray's origin.
            return cc <= 0f ? 0f : t;
        }
    }

    public sealed class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int IgnoreRaycastLayer = 4;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; }

        static Physics() { gravity = new Vector3(0f, -9.81f, 0f); }

        public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] all = RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
            hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
            return all.Length > 0;
        }


        // Every enabled collider on an active object in the mask that the ray meets, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (ray.direction.sqrMagnitude < 1e-12f) return hits.ToArray();
            Collider.s_All.RemoveAll(c => c.m_Destroyed);
            foreach (Collider c in Collider.s_All.ToArray())
            {
                if (!c.enabled || c.gameObject == null || !c.gameObject.activeInHierarchy) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                RaycastHit h;
                if (c.Raycast(ray, out h, maxDistance)) hits.Add(h);
            }
            // Unity documents the order of RaycastAll results as undefined; this stub always sorts
            // them, so a Raycast call gets the nearest hit.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }
}
