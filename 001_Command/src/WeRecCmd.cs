/// <summary>
/// Commands of the fight recorder as ThirdPlatformMgr.WeRecSDKInterface takes them: 1 starts the
/// recording, 2 ends it.
/// </summary>
public static class WeRecCmd
{
    public const int Start = 1;
    public const int Stop = 2;
}
