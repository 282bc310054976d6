using System.Threading;

/// <summary>
/// Background thread that writes downloaded asset bundles to disk. Launch stops it when the
/// application quits; nothing starts it in this build, so StopThread then has nothing to stop.
/// </summary>
public class DownloadAssetBundle : PluginSingleton<DownloadAssetBundle>
{
    private Thread thread = null;
    private volatile bool running = false;

    public void StopThread()
    {
        running = false;
        if (thread != null)
        {
            thread.Join(1000);
            thread = null;
        }
    }
}
