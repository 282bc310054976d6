/// <summary>
/// Window message numbers that windows send as (WinMsgType) casts: WMSG_GUIDE_END is
/// WinMsgType.GuideEnd, sent with the finished guide's id.
/// </summary>
public static class WinMsgDef
{
    public const int WMSG_GUIDE_END = (int)WinMsgType.GuideEnd;
}
