// Stand-in for the Unity engine: PlayerPrefs, kept in ~/.gamehost/playerprefs.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{

    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static bool s_Dirty;

        static string FilePath
        {
            // The file sits in the parent of the persistent folder, where Unity keeps prefs in the
            // registry on Windows and in a plist on macOS.
            get { return Path.Combine(Path.GetDirectoryName(Application.UserFolder("persistent")), "playerprefs.txt"); }
        }

        // Each line: type letter (i, f, s), tab, escaped key, tab, escaped value.
        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
                string path = FilePath;
                if (!File.Exists(path)) return s_Values;
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[1]), val = Unescape(parts[2]);
                    switch (parts[0])
                    {
                        case "i":
                            int i;
                            if (int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) s_Values[key] = i;
                            break;
                        case "f":
                            float f;
                            if (float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) s_Values[key] = f;
                            break;
                        case "s":
                            s_Values[key] = val;
                            break;
                    }
                }
                return s_Values;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else b.Append(c);
            }
            return b.ToString();
        }

        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException("key");
            Values[key] = value;
            s_Dirty = true;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) s_Dirty = true;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            s_Dirty = true;
        }

        public static void Save()
        {
            if (s_Values == null || !s_Dirty) return;
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, object> p in s_Values)
            {
                string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                string val = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture)
                    : p.Value is int ? ((int)p.Value).ToString(CultureInfo.InvariantCulture) : (string)p.Value;
                b.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(val)).Append('\n');
            }
            string path = FilePath;
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, b.ToString(), new UTF8Encoding(false));
            File.Copy(tmp, path, true);
            File.Delete(tmp);
            s_Dirty = false;
        }
    }
}
