namespace UnityUtility
{
    /// <summary>
    /// Window depths that stand outside the window manager's sorting (windows with sortWindow
    /// off). The sorted groups sit far below zero (-8000.. for the centre, -6000.. for the top
    /// group) and the prompt and tip windows use 1, so TopMost puts a window above all of them.
    /// </summary>
    public static class depthInfo
    {
        public const int TopMost = 100;
    }
}
