/*
 * Kakao login screen with one active button. Pressing it asks the third-party platform for its SDK
 * configuration and, at the same time, shows ConnectingWindow for 15 seconds as an overlay. The
 * guest button is wired but hidden, and its handler is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class KakaoLoginWindow : BaseWindowWrapper<KakaoLoginWindow>
{
    private UIButton btUserLogin;
    private UIButton btGuestLogin;
    public KakaoLoginWindow()
    {
    }
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        //获取各类UI控件
        btUserLogin = uiPrefab.GetChildControl<UIButton>("Btn_Enter");
        btGuestLogin = uiPrefab.GetChildControl<UIButton>("Btn_Guess");

        EventDelegate.Set(btUserLogin.onClick, OnUserLogin);
        EventDelegate.Set(btGuestLogin.onClick, OnGuestLogin);

        btGuestLogin.gameObject.SetActive(false);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    /// <summary>
    /// 关闭前
    /// </summary>
    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    private void OnUserLogin()
    {
        PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("26_13");//获取第三方平台各项配置

        CoDelegator.Instance.StartCoroutine(SDKDownLoadTimer());
    }


    private void OnGuestLogin()
    {


    }

    /// <summary>
    /// Marks ConnectingWindow as borrowed by another feature and opens it. After 15 seconds it
    /// clears the flag and closes the window, so the close is tied to time rather than to the SDK
    /// answer.
    /// </summary>
    public IEnumerator SDKDownLoadTimer()
    {
        PluginSingleton<ReConnectTimer>.Instance.isOtherFunctionUsingConnectingWindow = true;//只是为了变灰关屏蔽才打开ConnectingWindow
        WinMsg.SendMsg(WinMsgType.OPEN_WINDOW, "ConnectingWindow");
        yield return new WaitForSeconds(15);
        Debug.Log("--------获取回调超时");
        PluginSingleton<ReConnectTimer>.Instance.isOtherFunctionUsingConnectingWindow = false;
        WinMsg.SendMsg(WinMsgType.CLOSE_WINDOW, "ConnectingWindow");
    }
}
