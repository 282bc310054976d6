/*
 * Monthly sign-in page: the button sends the sign-in request, and both registered replies rebuild
 * the view from the activity manager's sign-in state and the reward table for the server's current
 * month.
 */
using UnityEngine;
using c2g;
using CrystalNetClient;
using core;

public class ActivitySingIn : ActivitySubWindow
{
    public UILabelEx lblCurMonth;
    public UILabelEx lblSignedCount;
    public UIButton btnSign;
    SignInGroup signInGroup = new SignInGroup();

    public int curMonth = -1;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        lblCurMonth = uiPrefab.GetChildControl<UILabelEx>("Lbl_TitleNum");
        lblSignedCount = uiPrefab.GetChildControl<UILabelEx>("Lbl_CountSignNUM");
        btnSign = uiPrefab.GetChildControl<UIButton>("Btn_Sign");
        // The click goes straight to the manager's send method; the window only reacts to the
        // reply packets.
        EventDelegate.Set(btnSign.onClick, PluginSingleton<ActivityMgr>.Instance.Send_SignIn);

        GameObject goSv = uiPrefab.GetChildControl<Transform>("UISv_SignList").gameObject;
        signInGroup.InitGroup(goSv);
        rewardPanel = goSv.GetChildControl<UIPanel>("Panel");
        subUIPanels.Add(rewardPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 112, OnLoadSignInList, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 113, OnSignIn, false);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 112, OnLoadSignInList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 113, OnSignIn);
    }

    protected override void Refresh()
    {
        base.Refresh();
        // 签到按钮
        btnSign.gameObject.SetActive(!PluginSingleton<ActivityMgr>.Instance.signedToday);
        // The button and its highlight effect appear only while today is still unsigned.
        if (!PluginSingleton<ActivityMgr>.Instance.signedToday)
            UIWidgetEffect.BeginEffect(this, "UI_Universalbutton_1", btnSign.gameObject, true);
        else
            UIWidgetEffect.StopEffect(btnSign.gameObject);
        lblSignedCount.text = GameMessage.GetLang("HaveChance", PluginSingleton<ActivityMgr>.Instance.signInCount);

        // 当前时间
        curMonth = PluginSingleton<VersionMgr>.Instance.serverNow.Month;

        // With Russian plural forms, the count label is rewritten with one of three keys chosen by
        // the count, replacing the text set above.
        if (PluginSingleton<VersionMgr>.Instance.ruPlural)
            lblSignedCount.text = GameMessage.GetLang(
                GameMessage.GetRuLang(PluginSingleton<ActivityMgr>.Instance.signInCount,
                                      "HaveChance", "HaveChance_2", "HaveChance_3"),
                                      PluginSingleton<ActivityMgr>.Instance.signInCount);

        // The month comes from server time. If either the table or the manager has no entry for
        // it, the month label and the list keep their previous contents.
        RefSignInInfo refSignInfo = RefSignInInfo.GetRef(curMonth);
        if (refSignInfo == null)
            return;

        SignRwdInfo signRwdInfo = PluginSingleton<ActivityMgr>.Instance.GetSignRwdInfo(curMonth);
        if (signRwdInfo == null)
            return;
        lblCurMonth.text = GameMessage.GetLang(string.Format("Act_Sing_Month_{0}", curMonth));
        signInGroup.RefreshList(signRwdInfo, refSignInfo, PluginSingleton<ActivityMgr>.Instance.signInCount);
    }

    // 回调
    private void OnLoadSignInList(NetworkPacket _msg)
    {
        Refresh();
    }

    private void OnSignIn(NetworkPacket _msg)
    {
        Refresh();
    }
}
