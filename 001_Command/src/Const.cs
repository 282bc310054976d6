/// <summary>
/// Constants the windows share.
/// </summary>
public static class Const
{
    /// <summary>
    /// When a system notice is shown; the values match SysNoticeType.
    /// </summary>
    public enum NoticeTime
    {
        None = SysNoticeType.None,
        BeforeGame = SysNoticeType.Before_Game,
        AfterGame = SysNoticeType.After_Game,
    }
}
