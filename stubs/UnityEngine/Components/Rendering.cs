// Stand-in for the Unity engine: rendering objects (textures, materials, shaders, fonts, renderers, cameras, lights) holding their state; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{

    public class Texture : Object
    {
        [SerializeField] internal int m_Width;
        [SerializeField] internal int m_Height;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }



        Color[] Pixels()
        {
            if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height) m_Pixels = new Color[Math.Max(0, m_Width * m_Height)];
            return m_Pixels;
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return Color.clear;
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return Pixels()[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            Pixels()[y * m_Width + x] = color;
        }


        public void SetPixels(Color[] colors)
        {
            Color[] p = Pixels();
            Array.Copy(colors, p, Math.Min(colors.Length, p.Length));
        }

        /// <summary>
        /// These do nothing, unlike Unity, where Apply uploads pixel changes to the GPU. Pixels
        /// read back with GetPixel already reflect SetPixel and SetPixels here.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public bool Resize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = null;
            return true;
        }

        // Image bytes are kept but not decoded: the texture stays blank.
        public bool LoadImage(byte[] data)
        {
            m_EncodedData = data;
            int w, h;
            if (!ImageSize(data, out w, out h)) return false;
            m_Width = w;
            m_Height = h;
            m_Pixels = null;
            return true;
        }

        // Width and height from a PNG or JPEG header.
        static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47)
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    byte m = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        internal byte[] m_EncodedData;


    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
        }

        public int depth { get; set; }
        public static RenderTexture active { get; set; }
        public bool Create() { return true; }
        public void Release() { }

        // The temporary pool: a texture given back by ReleaseTemporary is handed out again for the same size and depth.
        static readonly List<RenderTexture> s_FreeTemporary = new List<RenderTexture>();

        public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            lock (s_FreeTemporary)
            {
                RenderTexture rt = s_FreeTemporary.Find(t => t.width == width && t.height == height && t.depth == depthBuffer);
                if (rt == null) return new RenderTexture(width, height, depthBuffer);
                s_FreeTemporary.Remove(rt);
                return rt;
            }
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            lock (s_FreeTemporary)
            {
                if (temp != null && !s_FreeTemporary.Contains(temp)) s_FreeTemporary.Add(temp);
            }
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name, including one no shader has, gives a shader that is made and cached on first
        /// use. Unity gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }

        /// <summary>
        /// This is fixed at 2000 for every shader. In Unity it comes from the shader's own queue
        /// setting.
        /// </summary>
        public int renderQueue { get { return 2000; } }
    }

    public class Material : Object
    {
        [SerializeField] Shader m_Shader;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Texture m_MainTexture;
        [SerializeField] Vector2 m_Offset;
        [SerializeField] Vector2 m_Scale = Vector2.one;
        [SerializeField] int m_RenderQueue = -1;
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            m_Shader = shader;
            if (shader != null) name = shader.name;
        }

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            m_Shader = source.m_Shader;
            m_Color = source.m_Color;
            m_MainTexture = source.m_MainTexture;
            m_Offset = source.m_Offset;
            m_Scale = source.m_Scale;
            m_RenderQueue = source.m_RenderQueue;
            foreach (KeyValuePair<string, object> p in source.m_Props) m_Props[p.Key] = p.Value;
        }

        /// <summary>
        /// The contents string is ignored and the material is left with no shader and default
        /// values.
        /// </summary>
        public Material(string contents) { }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }
        public int renderQueue { get { return m_RenderQueue < 0 && m_Shader != null ? m_Shader.renderQueue : m_RenderQueue; } set { m_RenderQueue = value; } }
        /// <summary>
        /// This is fixed at 1, whereas in Unity the number of passes depends on the shader.
        /// </summary>
        public int passCount { get { return 1; } }


        T Get<T>(string key, T fallback)
        {
            object v;
            return m_Props.TryGetValue(key, out v) && v is T ? (T)v : fallback;
        }

        public void SetColor(string propertyName, Color color)
        {
            if (propertyName == "_Color") m_Color = color;
            else m_Props[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            return propertyName == "_Color" ? m_Color : Get(propertyName, Color.white);
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            if (propertyName == "_MainTex") m_MainTexture = texture;
            else m_Props[propertyName] = texture;
        }

        public Texture GetTexture(string propertyName)
        {
            return propertyName == "_MainTex" ? m_MainTexture : Get<Texture>(propertyName, null);
        }

        public void SetFloat(string propertyName, float value) { m_Props[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetInt(string propertyName, int value) { m_Props[propertyName] = (float)value; }
        public int GetInt(string propertyName) { return (int)Get(propertyName, 0f); }
        public void SetVector(string propertyName, Vector4 vector) { m_Props[propertyName] = vector; }
        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null) return;
            m_Color = mat.m_Color;
            m_MainTexture = mat.m_MainTexture;
            foreach (KeyValuePair<string, object> p in mat.m_Props) m_Props[p.Key] = p.Value;
        }
    }

    public sealed class Font : Object
    {
        public Material material { get; set; }
        /// <summary>
        /// This is always true here. In Unity it depends on how the font was imported.
        /// </summary>
        public bool dynamic { get { return true; } }
        public int fontSize { get; set; }
    }

    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// This is true for any enabled renderer on an active object. In Unity it means that some
        /// camera actually sees the renderer.
        /// </summary>
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

        /// <summary>
        /// The bounds are zero-sized at the transform's position. In Unity a renderer's bounds
        /// enclose what it draws.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Material sharedMaterial
        {
            get
            {
                Material[] materials = sharedMaterials;
                return materials.Length > 0 ? materials[0] : null;
            }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get
            {
                // Missing art: a blank placeholder model's renderer holds one blank material.
                if (m_Materials.Length == 0 && m_GameObject != null && m_GameObject.m_IsPlaceholder) m_Materials = new Material[] { new Material((Shader)null) };
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // Like Unity: reading .material gives this renderer its own copy.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new Material[] { new Material((Shader)null) };
                if (m_Materials[0] != null && !m_Owned.Contains(0))
                {
                    m_Materials[0] = new Material(m_Materials[0]);
                    m_Owned.Add(0);
                }
                return m_Materials[0];
            }
            set { sharedMaterial = value; m_Owned.Add(0); }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    if (m_Materials[i] != null && !m_Owned.Contains(i))
                    {
                        m_Materials[i] = new Material(m_Materials[i]);
                        m_Owned.Add(i);
                    }
                }
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        readonly HashSet<int> m_Owned = new HashSet<int>();
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < m_Positions.Length) m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return index >= 0 && index < m_Positions.Length ? m_Positions[index] : Vector3.zero; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public float startWidth { get; set; }
        public float endWidth { get; set; }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; }
        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public void Clear() { }
    }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();

        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_Near = 0.3f;
        [SerializeField] float m_Far = 1000f;
        [SerializeField] float m_Depth;
        [SerializeField] int m_CullingMask = -1;
        [SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        public Camera()
        {
            s_All.Add(this);
        }

        // The enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                s_All.RemoveAll(c => c.m_Destroyed);
                foreach (Camera c in s_All)
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// This stub gives the main camera here. Unity's current is the camera that is rendering at
        /// that moment and is null outside rendering.
        /// </summary>
        public static Camera current { get { return main; } }

        public static Camera[] allCameras
        {
            get
            {
                s_All.RemoveAll(c => c.m_Destroyed);
                return s_All.FindAll(c => c.isActiveAndEnabled).ToArray();
            }
        }


        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
        float m_Aspect = -1f;

        // The screen's aspect unless one was set.
        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
            set { m_Aspect = value; }
        }
        public int pixelWidth { get { return (int)(Screen.width * m_Rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * m_Rect.height); } }
        public Rect pixelRect { get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, pixelWidth, pixelHeight); } }

        public void Render() { }

        float HalfHeightAt(float distance)
        {
            return m_Orthographic ? m_OrthographicSize : distance * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float z = local.z;
            float hh = HalfHeightAt(m_Orthographic ? 1f : Mathf.Max(Mathf.Abs(z), 1e-5f));
            float hw = hh * aspect;
            if (!m_Orthographic && z < 0f) { hh = -hh; hw = -hw; }
            return new Vector3(local.x / hw * 0.5f + 0.5f, local.y / hh * 0.5f + 0.5f, z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float z = position.z;
            float hh = HalfHeightAt(m_Orthographic ? 1f : z);
            float hw = hh * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, z);
            return transform.TransformPoint(local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width == 0f ? 0f : (position.x - r.x) / r.width, r.height == 0f ? 0f : (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            if (m_Orthographic)
            {
                Vector3 o = ViewportToWorldPoint(new Vector3(position.x, position.y, m_Near));
                return new Ray(o, transform.forward);
            }
            Vector3 p = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, p - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }

    public sealed class Light : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] float m_Intensity = 1f;
        [SerializeField] float m_Range = 10f;
        [SerializeField] float m_SpotAngle = 30f;

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public float range { get { return m_Range; } set { m_Range = value; } }
        /// <summary>
        /// This defaults to 0, which is no layers. A new Unity light lights every layer.
        /// </summary>
        public int cullingMask { get; set; }
    }

    public sealed class Projector : Behaviour
    {
        [SerializeField] Material m_Material;
        [SerializeField] float m_NearClipPlane = 0.1f;
        [SerializeField] float m_FarClipPlane = 100f;
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_AspectRatio = 1f;
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 10f;
        [SerializeField] int m_IgnoreLayers;

        public Material material { get { return m_Material; } set { m_Material = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }
}
