// Stand-in for the Unity engine: WWW, fetching http(s):// with HttpClient and file:// from disk in the background; the frame loop only polls isDone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{

    /// <summary>
    /// Fetches the URL in the background, and its results can be read once isDone is true. Unlike
    /// Unity's WWW, progress stays at 0 until the whole response has arrived and then jumps to 1,
    /// because only Finish sets it.
    /// </summary>
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient();
        readonly object m_Lock = new object();
        readonly string m_Url;
        bool m_Done;
        byte[] m_Bytes;
        string m_Error;
        float m_Progress;
        Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        Texture2D m_Texture;
        AssetBundle m_Bundle;
        string m_CacheFile;

        public WWW(string url) : this(url, null, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, null) { }

        WWW(string url, byte[] postData, Dictionary<string, string> headers, string cacheFile)
        {
            m_Url = url;
            m_CacheFile = cacheFile;
            if (cacheFile != null && File.Exists(cacheFile))
            {
                Finish(File.ReadAllBytes(cacheFile), null, null);
                return;
            }
            System.Threading.Tasks.Task.Run(() => Fetch(postData, headers));
        }

        static string BundleCacheDir { get { return Path.Combine(Application.temporaryCachePath, "bundles"); } }

        internal static void ClearBundleCache()
        {
            string dir = BundleCacheDir;
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        // A versioned download is kept on disk and read from there the next time.
        public static WWW LoadFromCacheOrDownload(string url, int version) { return LoadFromCacheOrDownload(url, version, 0u); }

        /// <summary>
        /// The crc argument is ignored here. Unity checks a nonzero crc against the downloaded
        /// bundle and fails the load if they do not match.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            Directory.CreateDirectory(BundleCacheDir);
            return new WWW(url, null, null, CacheFile(url, version));
        }

        // The file a versioned download of the url is kept in.
        internal static string CacheFile(string url, int version)
        {
            string name;
            using (SHA1 sha = SHA1.Create())
                name = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(url ?? ""))).Replace("-", "") + "_" + version;
            return Path.Combine(BundleCacheDir, name);
        }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }

        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            if (s.Length == 0) return "";
            StringBuilder b = new StringBuilder();
            foreach (byte c in e.GetBytes(s))
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') b.Append((char)c);
                else if (c == ' ') b.Append('+');
                else b.Append('%').Append(c.ToString("x2"));
            }
            return b.ToString();
        }


        async System.Threading.Tasks.Task Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(m_Url, UriKind.Absolute, out uri))
                {
                    if (File.Exists(m_Url)) { Finish(File.ReadAllBytes(m_Url), null, null); return; }
                    Finish(null, "<url> malformed", null);
                    return;
                }
                if (uri.IsFile)
                {
                    string p = uri.LocalPath;
                    if (File.Exists(p)) Finish(File.ReadAllBytes(p), null, null);
                    else Finish(null, "Couldn't open file " + p, null);
                    return;
                }
                if (uri.Scheme != "http" && uri.Scheme != "https")
                {
                    Finish(null, "Unsupported protocol", null);
                    return;
                }
                HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
                if (postData != null) req.Content = new ByteArrayContent(postData);
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using (HttpResponseMessage resp = await s_Http.SendAsync(req).ConfigureAwait(false))
                {
                    byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    Dictionary<string, string> rh = new Dictionary<string, string>();
                    rh["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    string err = resp.IsSuccessStatusCode ? null : (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    Finish(body, err, rh);
                }
            }
            catch (Exception e)
            {
                Exception inner = e.InnerException ?? e;
                Finish(null, inner.Message, null);
            }
        }

        void Finish(byte[] bytes, string error, Dictionary<string, string> headers)
        {
            if (error == null && m_CacheFile != null && bytes != null && !File.Exists(m_CacheFile))
            {
                try { File.WriteAllBytes(m_CacheFile, bytes); } catch (IOException) { }
            }
            lock (m_Lock)
            {
                m_Bytes = bytes ?? new byte[0];
                m_Error = error;
                if (headers != null) m_Headers = headers;
                m_Progress = 1f;
                m_Done = true;
            }
        }

        public override bool keepWaiting { get { return !isDone; } }

        public string url { get { return m_Url; } }
        public bool isDone { get { lock (m_Lock) return m_Done; } }
        public float progress { get { lock (m_Lock) return m_Progress; } }
        public string error { get { lock (m_Lock) return m_Error; } }

        void RequireDone()
        {
            if (!isDone) throw new UnityException("WWW is not ready downloading yet");
        }

        public byte[] bytes
        {
            get
            {
                lock (m_Lock) return m_Done ? m_Bytes : new byte[0];
            }
        }

        public int size { get { return bytes.Length; } }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        // A blank texture that keeps the downloaded image bytes.
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(2, 2);
                    if (isDone && error == null) m_Texture.LoadImage(bytes);
                }
                return m_Texture;
            }
        }


        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (tex != null) tex.LoadImage(bytes);
        }

        public AssetBundle assetBundle
        {
            get
            {
                RequireDone();
                if (m_Bundle == null && error == null)
                {
                    // Unity loads the bundle from the downloaded bytes. This stub ignores the
                    // bytes and makes a new AssetBundle named after the URL's file name, without
                    // its query or extension.
                    m_Bundle = new AssetBundle();
                    string p = m_Url ?? "";
                    int q = p.IndexOf('?');
                    if (q >= 0) p = p.Substring(0, q);
                    m_Bundle.name = Path.GetFileNameWithoutExtension(p);
                }
                return m_Bundle;
            }
        }

        /// <summary>
        /// Empty here. Unity's Dispose aborts a download that is still running, while the
        /// background fetch here always runs to the end.
        /// </summary>
        public void Dispose() { }
    }
}
