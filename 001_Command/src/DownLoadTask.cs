/// <summary>
/// The resource loading at launch. On the first run on a device (no server entered yet) the
/// loading bar shows the table loading alone; on later runs the asset bundles fill its first half
/// and the tables the second.
/// </summary>
public static class DownLoadTask
{
    public static bool IsFirstLoad
    {
        get { return !LocalSave.HasKey(LoginMgr.LocalKey_LastServerId); }
    }
}
