/*
 * Draws a debug overlay of runtime figures with immediate-mode GUI while the static isOpen flag is
 * set. Update counts frames, and UpdateFPS runs once a second from Start, dividing that count by
 * the real time since its previous run and then resetting it, so the shown FPS is roughly a
 * one-second average. Show_Open lays out three rows of labels by advancing an x offset: mouse and
 * ground point, version, memory, platform, network, resolution and server addresses.
 */
using UnityEngine;
using System;

public class DebugBasic : MonoBehaviour
{
	protected int frames;              // FPS frame amount variable

	protected float fps;                   // FPS value
	protected float lastInterval;           // In order to work out the FPS every seconds
    public static bool forceShowServer = false;

    /// <summary>
    /// InvokeRepeating finds UpdateFPS by its string name with no delay and a one-second period, so
    /// renaming that method means changing this string too.
    /// </summary>
    void Start()
    {
        InvokeRepeating("UpdateFPS",0,1);		// Work out the values of te FPS peer seconed
    }

    /// <summary>
    /// This defaults to true, so the overlay shows from the first frame; it is static, so one
    /// switch serves every instance and any outside code.
    /// </summary>
    public static bool isOpen = true;

    public void OnGUI()
    {
        if(isOpen)
        {
            Show_Open();
        }
    }

    private void Update()
    {
        //Update FPS frame amount value. Should be update every Update action
        frames++;
    }

    void UpdateFPS()
    {
        float timeNow = Time.realtimeSinceStartup;          // Get current time rece this application launched

        // Example: 58 frames over 0.97 s gives about 59.8. On the first call lastInterval is still
        // 0, so the divisor is the time since startup.
        fps = frames/(timeNow - lastInterval);				// Frames divided by time is FPS
        frames = 0;											// Eveyr time call this function, reset the frames variable to 0

        lastInterval = timeNow;								// Current time will be pre-time
    }

    void Show_Open()
    {
        int toggle_x = 10;
        int toggle_y = 10;
        int toggle_width = 200;
        // The first row's height scales with screen height against a 640-pixel base, so a
        // 1280-pixel-high screen gives 80.
        int toggle_height = (40 * Screen.height / 640);

        GUIStyle style = new GUIStyle();
        style.normal.textColor = Color.yellow;

        GUI.Label(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), string.Format("FPS:{0}", fps), style);

        toggle_x += 120;
        GUI.Label(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), string.Format("Mouse:{0}", Input.mousePosition), style);

        // The Ground label keeps (-1,-1,-1) when there is no camera controller, when the ray
        // misses the ground layer, or when the lookup throws.
        Vector3 pos = new Vector3(-1, -1, -1);
        // Any exception from the raycast is swallowed, so the labels after it still draw.
        try
        {
            if (null != OrbitFollowCameraCtrl.inst)
            {
                Ray ray = OrbitFollowCameraCtrl.inst.cam.ScreenPointToRay(Input.mousePosition);
                RaycastHit mouseRayInfo;
                if (Physics.Raycast(ray, out mouseRayInfo, float.PositiveInfinity, Layer.GroundMask))
                {
                    pos = mouseRayInfo.point;
                }
            }
        }
        catch { }
        

        toggle_x += toggle_width;
        GUI.Label(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), string.Format("Ground:{0}", pos), style);

        toggle_x += 200;
        GUI.Label(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), string.Format("Version:{0}", Config.GetConfig("Config").version), style);

        toggle_x += 100;
        // Bytes per megabyte. The divisions are integer, so any amount under 1 MB shows as 0.
        const int mb = 1048576;
        GUI.Label(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), string.Format("Mem:(TA:{0}M| TR:{1}M| TUR:{2}M| MH:{3}|MU:{4})", Profiler.GetTotalAllocatedMemory() / mb, Profiler.GetTotalReservedMemory() / mb, Profiler.GetTotalUnusedReservedMemory() / mb, Profiler.GetMonoHeapSize() / mb, Profiler.GetMonoUsedSize() / mb), style);


        // The second row starts again at the left edge and uses a fixed 40-pixel height, unlike
        // the scaled first row.
        toggle_x = 10;
        toggle_y = 30;
        toggle_width = 200;
        toggle_height = (40);
        GUI.Label(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), string.Format("Platform:({0}|{1})", RefAssetVersionMgr.GetPlatFormName(), PluginSingleton<ThirdPlatformMgr>.Instance.GetCurThirdPlatformType().ToString()), style);

        toggle_x += 240;
        GUI.Label(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), string.Format("NetType:({0})", CommonUtility.GetNetTypeName()), style);

        toggle_x += 240;
        GUI.Label(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), string.Format("Resolution:({0})", UICameraAdjustor.GetResolution()), style);

        toggle_x += 140;
        string localSetting = DebugAsset.UIPrb_Local ? "useLocal" : string.Empty;
        GUI.Label(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), string.Format("HD_AB:({0}|{1})", UICameraAdjustor.IsHD(), localSetting), style);

        toggle_x = 10;
        toggle_y = 50;
        toggle_width = 200;
        toggle_height = (40);
        GUI.Label(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), string.Format("CenterServerIP:({0})", Config.Center_IP), style);

        toggle_x += 200;
        string gameServerIP = string.Empty;
        // The game server label stays empty until the login manager returns a server entry.
        ServerInfo server = Singleton<LoginMgr>.Instance.GetServerInfo();
        if(server != null)
        {
            gameServerIP = server.ip;
        }
        GUI.Label(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), string.Format("GameServerIP:({0})", gameServerIP), style);

        toggle_x += 200;
        GUI.Label(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), string.Format("AssetBundleUrl:({0})", PluginSingleton<RefAssetVersionMgr>.Instance.GetRemoteBasePath()), style);
    }
}
