// Stand-in for the Unity engine: Resources (text files under HostLoop.ResourcesRoot, prefabs from their .prefab lists, ScriptableObjects from .asset lists; any other asset is a blank placeholder), TextAsset and AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() { m_Bytes = new byte[0]; }

        internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public byte[] bytes { get { return m_Bytes; } }

        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public sealed class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        // The file for a resource path: "Config/Config" finds Config/Config.txt (any extension).
        static string FindFile(string path)
        {
            // Reads loose files from disk under ResourcesRoot, where Unity reads assets built into
            // the player.
            string root = HostLoop.ResourcesRoot;
            string rel = path.Replace('\\', '/').TrimStart('/');
            string full = Path.Combine(root, rel.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string baseName = Path.GetFileName(full);
            if (File.Exists(full)) return full;
            foreach (string f in Directory.GetFiles(dir, baseName + ".*"))
            {
                if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                if (string.Equals(Path.GetFileNameWithoutExtension(f), baseName, StringComparison.Ordinal)) return f;
            }
            return null;
        }

        static bool IsImage(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            return ext == ".png" || ext == ".jpg" || ext == ".jpeg";
        }

        // The type an untyped load of a missing asset stands for, read from its folder names.
        static Type GuessType(string path)
        {
            string p = path.ToLowerInvariant();
            if (p.Contains("material")) return typeof(Material);
            if (p.StartsWith("shader") || p.Contains("/shader")) return typeof(Shader);
            if (p.Contains("texture")) return typeof(Texture2D);
            if (p.Contains("sound") || p.Contains("audio") || p.Contains("music")) return typeof(AudioClip);
            return typeof(GameObject);
        }

        internal static Object Placeholder(string name, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                GameObject go = new GameObject(name, true);
                go.m_IsPlaceholder = true;
                return go;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = (GameObject)Placeholder(name, typeof(GameObject));
                return go.GetComponent(type);
            }
            if (type == typeof(Texture) || type == typeof(Texture2D)) { Texture2D t = new Texture2D(0, 0); t.name = name; return t; }
            if (type == typeof(Shader)) return Shader.Find(name);
            if (type == typeof(Material)) { Material m = new Material((Shader)null); m.name = name; return m; }
            if (type == typeof(TextAsset)) return null;
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object o;
            try
            {
                o = (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return null;
            }
            o.name = name;
            return o;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string key = path + "|" + type.FullName;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached) return cached;
            Object result = LoadUncached(path, type);
            if ((object)result != null) s_Cache[key] = result;
            return result;
        }

        static Object LoadUncached(string path, Type type)
        {
            string name = Path.GetFileName(path.Replace('\\', '/').TrimEnd('/'));
            string file = FindFile(path);
            if (file != null)
            {
                byte[] bytes = File.ReadAllBytes(file);
                if (IsImage(file) && (type == typeof(Object) || type == typeof(Texture) || type == typeof(Texture2D)))
                {
                    Texture2D t = new Texture2D(0, 0);
                    t.LoadImage(bytes);
                    t.name = name;
                    return t;
                }
                if (file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase) && (type == typeof(Object) || type == typeof(GameObject)))
                    return LoadPrefab(name, file);
                if (file.EndsWith(".asset", StringComparison.OrdinalIgnoreCase) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
                    return LoadAsset(name, file);
                if (type == typeof(Object) || type == typeof(TextAsset))
                {
                    TextAsset ta = new TextAsset(bytes);
                    ta.name = name;
                    return ta;
                }
            }
            if (type == typeof(TextAsset)) return null;
            if (type == typeof(Object)) type = GuessType(path);
            // A missing asset gives a blank placeholder instead of null, unlike Unity. Only
            // TextAsset, abstract types and non-Object types still give null.
            return Placeholder(name, type);
        }

        // A prefab file lists its objects one a line: the path from the prefab's root, then the components it holds, split by tabs.
        // A component may name the objects its fields point at: "SoundManager audioBg=Sound/Bg" (the field gets that object's
        // component of the field's type; a list of objects gets one more each time it is named), or give a field its value: "UIToggle group=1" (a vector as X,Y,Z; "Transform m_LocalPosition=0,10,0"
        // places the object, whose Transform it has). The prefab stays a placeholder, so what
        // its list leaves out is made when the code asks. "DontDestroyOnLoad" in place of a component keeps the prefab's copies
        // across scene loads; "Inactive" saves the object switched off, as a prefab may hold it; "Strict" makes the object hold
        // only what its lines name (asked for anything else, it has nothing, as an object the code builds; its lines come first).
        static GameObject LoadPrefab(string name, string file)
        {
            GameObject root = (GameObject)Placeholder(name, typeof(GameObject));
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                string[] cells = line.Split('\t');
                GameObject go = PrefabObject(root, cells[0]);
                for (int i = 1; i < cells.Length; i++)
                {
                    string[] words = cells[i].Trim().Split(' ');
                    if (words[0] == "DontDestroyOnLoad")
                    {
                        go.m_DontDestroy = true;
                        continue;
                    }
                    if (words[0] == "Inactive")
                    {
                        go.SetActive(false);
                        continue;
                    }
                    if (words[0] == "Strict")
                    {
                        go.m_IsPlaceholder = false;
                        continue;
                    }
                    Component c = words[0] == "Transform" ? go.transform : go.AddComponent(FindType(words[0]));
                    for (int w = 1; w < words.Length; w++)
                    {
                        string[] pair = words[w].Split('=');
                        System.Reflection.FieldInfo f = c.GetType().GetField(pair[0], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                        bool list = f.FieldType == typeof(List<GameObject>);
                        if (!list && f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType))
                        {
                            string[] xyz = pair[1].Split(',');
                            f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, pair[1])
                                : f.FieldType == typeof(Vector3) ? new Vector3(float.Parse(xyz[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xyz[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xyz[2], System.Globalization.CultureInfo.InvariantCulture))
                                : Convert.ChangeType(pair[1], f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                            continue;
                        }
                        GameObject target = PrefabObject(root, pair[1]);
                        if (list) ((List<GameObject>)f.GetValue(c)).Add(target);
                        else f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)target : target.GetComponent(f.FieldType));
                    }
                }
            }
            return root;
        }

        // A ScriptableObject asset file names its class on the first line, then sets one field a line (name, tab, value).
        static Object LoadAsset(string name, string file)
        {
            string[] lines = File.ReadAllLines(file);
            int first = 0;
            while (lines[first].Trim().Length == 0 || lines[first].StartsWith("#")) first++;
            ScriptableObject asset = ScriptableObject.CreateInstance(FindType(lines[first].Trim()));
            asset.name = name;
            for (int i = first + 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split('\t');
                if (cells.Length < 2 || lines[i].StartsWith("#")) continue;
                System.Reflection.FieldInfo f = asset.GetType().GetField(cells[0], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                string v = cells[1].Trim();
                if (f.FieldType == typeof(bool)) f.SetValue(asset, v == "1" || string.Equals(v, "true", StringComparison.OrdinalIgnoreCase));
                else f.SetValue(asset, Convert.ChangeType(v, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
            }
            return asset;
        }

        static GameObject PrefabObject(GameObject root, string path)
        {
            int slash = path.IndexOf('/');
            return slash < 0 ? root : root.transform.Find(path.Substring(slash + 1)).gameObject;
        }

        static Type FindType(string name)
        {
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
                if (t != null) return t;
            }
            throw new TypeLoadException("prefab component " + name + " is in no loaded assembly");
        }

        /// <summary>
        /// Always empty, where Unity returns every asset of that type under the folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }



        public static AsyncOperation UnloadUnusedAssets()
        {
            // Frees nothing.
            return new AsyncOperation();
        }
    }

    // A bundle of assets; no bundle file is read: every asset asked for is a blank placeholder.
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

        public Object mainAsset { get { return LoadAsset(name, typeof(GameObject)); } }

        public static AssetBundle LoadFromFile(string path)
        {
            // Only checks that the file exists and never reads it. The bundle takes the file's
            // name without its extension.
            if (!File.Exists(path)) return null;
            AssetBundle b = new AssetBundle();
            b.name = Path.GetFileNameWithoutExtension(path);
            return b;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            // Any non-empty bytes give a bundle, where Unity returns null for data that is no
            // bundle.
            if (binary == null || binary.Length == 0) return null;
            return new AssetBundle();
        }


        /// <summary>
        /// True for any name, unlike Unity, which checks the bundle's contents.
        /// </summary>
        public bool Contains(string name) { return true; }

        public Object Load(string name) { return LoadAsset(name, typeof(Object)); }
        public Object Load(string name, Type type) { return LoadAsset(name, type); }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        public Object LoadAsset(string name, Type type)
        {
            if (type == null || type == typeof(Object)) type = typeof(GameObject);
            string key = name + "|" + type.FullName;
            Object o;
            if (m_Loaded.TryGetValue(key, out o) && o) return o;
            o = Resources.Placeholder(Path.GetFileName(name ?? ""), type);
            if ((object)o != null) m_Loaded[key] = o;
            return o;
        }


        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            // The asset is loaded at once, so the request holds it before any frame passes.
            r.m_Asset = LoadAsset(name, type);
            return r;
        }

        public AssetBundleRequest LoadAsync(string name, Type type) { return LoadAssetAsync(name, type); }


        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in m_Loaded.Values) if (o) Engine.DestroyNow(o);
            m_Loaded.Clear();
            m_Destroyed = true;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public sealed class Caching
    {
        public static bool enabled { get { return true; } }
        public static bool ready { get { return true; } }

        public static bool CleanCache()
        {
            WWW.ClearBundleCache();
            return true;
        }

        // Whether a download of this version of the url is kept (WWW.LoadFromCacheOrDownload).
        public static bool IsVersionCached(string url, int version)
        {
            return System.IO.File.Exists(WWW.CacheFile(url, version));
        }
    }
}
