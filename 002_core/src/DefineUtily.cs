using UnityEngine;

public class DefineUtily
{
    public static bool IsMobile()
    {
        bool isMobile = false;
#if UNITY_IPHONE  || UNITY_ANDROID
        isMobile = true;
#endif
        return isMobile;
    }

    public static bool IsEditor()
    {
        bool isEditor = false;
#if UNITY_EDITOR
        isEditor = true;
#endif
        return isEditor;
    }

    public static bool IsIPHONE()
    {
        bool isIphone = false;
#if UNITY_IPHONE
        isIphone = true;
#endif
        return isIphone;
    }

    public static bool IsANDROID()
    {
        bool isAndroid = false;
#if UNITY_ANDROID
        isAndroid = true;
#endif
        return isAndroid;
    }

    public static string GetPlatformName()
    {
        string platformName = "pc";
#if UNITY_IPHONE       
        platformName = "ios";
#elif UNITY_ANDROID
        platformName = "android";
#endif
        return platformName;
    }
}
