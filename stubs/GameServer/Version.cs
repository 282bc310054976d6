// Stand-in for the game's servers: the asset download source (the mirror the client-version reply
// names), which serves the files of a folder over HTTP on loopback, and the asset-version table the
// center reports. Both are read at each request, so a table or file put there while clients play is
// what they see at their next check. Also the new-player guide's groups, which a new role may start
// with finished (newPlayer guideDone).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace GameServer
{
    public static class AssetSource
    {
        private static HttpListener listener;

        /// <summary> Serves the asset folder on Url; nothing when the port is 0. </summary>
        public static void Start(Settings settings)
        {
            if (settings.assetPort == 0 || listener != null)
            {
                return;
            }
            listener = new HttpListener();
            listener.Prefixes.Add(Url(settings));
            listener.Start();
            System.Threading.Tasks.Task.Run(() => Serve(settings));
        }

        /// <summary> The mirror address the client downloads from; empty with no source. </summary>
        public static string Url(Settings settings)
        {
            return settings.assetPort == 0 ? string.Empty : "http://" + settings.host + ":" + settings.assetPort + "/";
        }

        /// <summary> The asset-version table of the client-version reply: the file the setting names, else the shipped one. </summary>
        public static string VersionTable(Settings settings)
        {
            if (string.IsNullOrEmpty(settings.assetVersion))
            {
                return Tables.Text("RefAssetVersion");
            }
            return File.Exists(settings.assetVersion) ? File.ReadAllText(settings.assetVersion) : string.Empty;
        }

        /// <summary> Every group of the new-player guide (RefGuide BaseID), as the guide's finished list. </summary>
        public static string GuideGroups()
        {
            List<string> groups = new List<string>();
            foreach (Dictionary<string, string> row in Tables.Rows("RefGuide"))
            {
                if (!groups.Contains(row["BaseID"]))
                {
                    groups.Add(row["BaseID"]);
                }
            }
            return string.Join(";", groups);
        }

        private static async System.Threading.Tasks.Task Serve(Settings settings)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                string folder = Path.GetFullPath(string.IsNullOrEmpty(settings.assetFolder) ? Path.Combine(AppContext.BaseDirectory, "assets") : settings.assetFolder);
                string file = Path.GetFullPath(Path.Combine(folder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
                bool found = file.StartsWith(folder + Path.DirectorySeparatorChar) && File.Exists(file);
                Console.WriteLine("asset -> " + context.Request.Url.AbsolutePath + (found ? string.Empty : " (not found)"));
                context.Response.StatusCode = found ? 200 : 404;
                if (found)
                {
                    byte[] bytes = File.ReadAllBytes(file);
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
        }
    }
}
