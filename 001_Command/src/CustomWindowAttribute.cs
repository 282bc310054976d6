using System;

/// <summary>
/// Names the window a window class stands for, e.g. [CustomWindow("GuildWarFinalLogWindow")].
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class CustomWindowAttribute : Attribute
{
    public string windowName;

    public CustomWindowAttribute(string _windowName)
    {
        windowName = _windowName;
    }
}
