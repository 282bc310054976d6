/*
 * Shows a debug panel, while the static isOpen flag is set, whose buttons call the
 * ThirdPlatformMgr plugin singleton for login, account switching, logout, a test payment and a
 * screen-recording interface. Start subscribes to the manager's login callback, which stores the
 * received token in a static field. Once that token is non-empty, the panel prints it on its last
 * row. Positions and sizes come from MJDebug constants.
 */
using UnityEngine;

public class DebugThirdPlatform : MonoBehaviour
{

    public static bool isOpen = false;
    /// <summary>
    /// Static, so the last token is shared by every instance; it starts empty and is set only by
    /// LoginCallBackTest.
    /// </summary>
    private static string tokenKey = string.Empty;
    private void Start()
    {
        // Each instance that starts adds its own handler to the manager's login callback.
        PluginSingleton<ThirdPlatformMgr>.Instance.userLoginCallBack += LoginCallBackTest;
    }
    public void OnGUI()
    {
        if(isOpen)
            ShowOpen();
    }

    void ShowOpen(){
        int y = MJDebug.UI_POSY;
        // Close is drawn at MJDebug.UI_POSY directly, and the local y then moves down one row for
        // each button.
        if (GUI.Button(new Rect(MJDebug.UI_POSX, MJDebug.UI_POSY, MJDebug.UI_WIDTH, MJDebug.UI_HEIGHT), "Close"))
        {
            isOpen = false;
        }

        y += MJDebug.UI_HEIGHT;
        //登录
        if (GUI.Button(new Rect(MJDebug.UI_POSX, y, MJDebug.UI_WIDTH, MJDebug.UI_HEIGHT), "Login"))
        {
            PluginSingleton<ThirdPlatformMgr>.Instance.processSDKLogin();
        }
        y += MJDebug.UI_HEIGHT;

        //切换账号
        if (GUI.Button(new Rect(MJDebug.UI_POSX, y, MJDebug.UI_WIDTH, MJDebug.UI_HEIGHT), "SwitchAccount"))
        {
            // SwitchAccount and logout both call processSDKReLogin, passing 1 and 0 respectively.
            PluginSingleton<ThirdPlatformMgr>.Instance.processSDKReLogin(1);
        }
        y += MJDebug.UI_HEIGHT;

        //注销
        if (GUI.Button(new Rect(MJDebug.UI_POSX, y, MJDebug.UI_WIDTH, MJDebug.UI_HEIGHT), "logout"))
        {
            PluginSingleton<ThirdPlatformMgr>.Instance.processSDKReLogin(0);
        }
        y += MJDebug.UI_HEIGHT;
        //支付
        if (GUI.Button(new Rect(MJDebug.UI_POSX, y, MJDebug.UI_WIDTH, MJDebug.UI_HEIGHT), "TestPay"))
        {
            // Passes a fixed underscore-separated test string to the payment call.
            PluginSingleton<ThirdPlatformMgr>.Instance.processPlatformPay("1_2_3_test role_4_5_test server_123456789_test product_10_11");
        } 
        y += MJDebug.UI_HEIGHT;
        //腾讯视频录制接口
        if (GUI.Button(new Rect(MJDebug.UI_POSX, y, MJDebug.UI_WIDTH, MJDebug.UI_HEIGHT), "初始化视频录制"))
        {
            // The recording buttons pass the codes 5, 0, 1, 2, 3 and 4 to WeRecSDKInterface, in
            // the order the buttons are drawn.
            PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(5);

            Debug.Log("--------------------------初始化视频录制");
        } 
        y += MJDebug.UI_HEIGHT;
        if (GUI.Button(new Rect(MJDebug.UI_POSX, y, MJDebug.UI_WIDTH, MJDebug.UI_HEIGHT), "是否支持录制"))
        {
            PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(0);

            // Logs VersionMgr.supportWeRec right after the call returns, showing whatever value
            // that manager holds at that moment.
            Debug.Log("--------------------------是否支持录制："+PluginSingleton<VersionMgr>.Instance.supportWeRec);
        } 
        y += MJDebug.UI_HEIGHT;
        if (GUI.Button(new Rect(MJDebug.UI_POSX, y, MJDebug.UI_WIDTH, MJDebug.UI_HEIGHT), "开始录制"))
        {
            PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(1);

            Debug.Log("--------------------------开始录制");
        } 
        y += MJDebug.UI_HEIGHT;
        if (GUI.Button(new Rect(MJDebug.UI_POSX, y, MJDebug.UI_WIDTH, MJDebug.UI_HEIGHT), "停止录制"))
        {
            PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(2);

            Debug.Log("--------------------------停止录制");
        } 
        y += MJDebug.UI_HEIGHT;
        if (GUI.Button(new Rect(MJDebug.UI_POSX, y, MJDebug.UI_WIDTH, MJDebug.UI_HEIGHT), "视频管理界面"))
        {
            PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(3);

            Debug.Log("--------------------------视频管理界面");
        } 
        y += MJDebug.UI_HEIGHT;
        if (GUI.Button(new Rect(MJDebug.UI_POSX, y, MJDebug.UI_WIDTH, MJDebug.UI_HEIGHT), "是否正在录制"))
        {
            PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(4);

            // Like the support check, this reads VersionMgr.isRecording immediately after the call
            // returns.
            Debug.Log("--------------------------是否正在录制："+PluginSingleton<VersionMgr>.Instance.isRecording);
        } 
        y += MJDebug.UI_HEIGHT;
        // The label appears only after the login callback has delivered a non-empty token.
        if (tokenKey.Length > 0)
        {
            GUI.Label(new Rect(MJDebug.UI_POSX, y, MJDebug.UI_WIDTH, MJDebug.UI_HEIGHT), tokenKey);
        }
    }

    void LoginCallBackTest(string _strTokenKey)
    {
        tokenKey = _strTokenKey;
    }
}
