/*
 * Offers two login buttons that each call ThirdPlatformMgr.getSDKConfig with their own prefix
 * followed by the SDK message. OpenWithMsg stores that message before opening the window.
 */
using UnityEngine;
public class EnterGameQQWindow : BaseWindowWrapper<EnterGameQQWindow>
{
    private UIButton btnQQ;
    private UIButton btnWX;

    //第三方SDK返回数据
    private string sdkMsg = string.Empty;
    
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnQQ = uiPrefab.GetChildControl<UIButton>("Btn_QQ");
        btnWX = uiPrefab.GetChildControl<UIButton>("Btn_Wechat");
        EventDelegate.Set(btnQQ.onClick, OnQQLogin);
        EventDelegate.Set(btnWX.onClick, OnWXLogin);
    }

    private void OnQQLogin()
    {
        PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig(("3_0_" + sdkMsg));
    }

    private void OnWXLogin()
    {
        PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig(("3_1_" + sdkMsg));
    }

    public void OpenWithMsg(string _msg)
    {
        sdkMsg = _msg;
        DoOpen();
    }
}
