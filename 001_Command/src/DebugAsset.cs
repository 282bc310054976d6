using UnityEngine;

/// <summary>
/// Developer switches for startup and assets, kept on the Debug object. LaunchStop holds
/// EngineLaunch before the UI is created; Use_WhiteList reads the first-URL file (center address
/// and update URL) before connecting; Use_InstalAsset reads the asset versions shipped with the
/// install and Use_DownloadAsset the remote ones; UIPrb_Local loads window prefabs from the local
/// resources. Asset_Url is the "||"-separated mirror list and UpdateClientUrl the page that offers
/// a new client; both are set from the version reply. The switches start as the shipped CDebug
/// sets them, since a start of the same version does not apply CDebug again.
/// </summary>
public class DebugAsset : MonoBehaviour
{
    public static bool LaunchStop = false;
    public static bool Use_WhiteList = false;
    public static bool Use_InstalAsset = true;
    public static bool Use_DownloadAsset = true;
    public static bool UIPrb_Local = true;

    public static string Asset_Url = string.Empty;
    public static string UpdateClientUrl = string.Empty;
}
