/*
 * Shows a window whose Good button opens a stored web page and whose two buttons each report the
 * player's choice to the server as an app store score. One of the Init methods must supply the
 * page address first, either unchanged or with the app ID formatted into it, and may replace the
 * title text. The title label exists only after OnInitUIControlLogic has looked up the prefab's
 * children, so the Init methods must run after it when the flag is set. A close operation sent by
 * the server is handled while the window is open.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
using core.ProtoEnum;


public class AppStoreScoreWindow : BaseWindowWrapper<AppStoreScoreWindow>
{
    UIButton btnGood;
    UIButton btnNo;

    int appID;

    /// <summary>
    /// Has one {0} placeholder, which InitAppstore fills with the app ID when this string is passed
    /// as srcUrl.
    /// </summary>
    public static string APPSTORE_URL = "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id={0}";
    string openURL;//打开的网页

    UILabelEx title;

    public void InitAndroid(string srcUrl)
    {
        openURL = srcUrl;

        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            title.text = GameMessage.GetLang("$Win_AppStoreScore_Title_KOKR");
        }
    }
    public void InitAppstore(string srcUrl)
    {
        appID = RefAppStoreId.GetAPPId(0);
        // For example, if GetAPPId(0) returns 123, the {0} in srcUrl becomes 123.
        openURL = string.Format(srcUrl, appID);

        if (PluginSingleton<VersionMgr>.Instance.krKaKao)
        {
            title.text = GameMessage.GetLang("$Win_AppStoreScore_Title_KOKR");
        }
    }

    protected override void OnPreOpen()
    {
        // The same group, op and callback are given to UnregisterHandler in OnPreClose, so the
        // handler is removed when the window closes.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
            (int)eLuaOperation._LuaOperation,
            (ushort) eLuaOperation.OP_CloseAppStoreScoreWindow,
            CloseWnd,
            false);

        base.OnPreOpen();
    }

    protected override void OnPreClose()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
            (int)eLuaOperation._LuaOperation,
            (ushort)eLuaOperation.OP_CloseAppStoreScoreWindow,
            CloseWnd);

        base.OnPreClose();
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnGood = uiPrefab.GetChildControl<UIButton>("Btn_Good");
        btnNo = uiPrefab.GetChildControl<UIButton>("Btn_No");
        title = uiPrefab.GetChildControl<UILabelEx>("Lbl_Title");

        EventDelegate.Add(btnGood.onClick, OnClickGood);
        EventDelegate.Add(btnNo.onClick, OnClickNo);
    }

    void OnClickGood()
    {
        Application.OpenURL(openURL);
        Launch.session.Send(c2g.make_C1051_AppStoreScoreSubmit.Make(AppStoreScoreType.AppStoreScore_Good));
    }

    void OnClickNo()
    {
        // Both buttons send the same submit message and differ only in the score type.
        Launch.session.Send(c2g.make_C1051_AppStoreScoreSubmit.Make(AppStoreScoreType.AppStoreScore_NoThanks));
    }

    private void CloseWnd(CrystalNetClient.NetworkPacket _pack)
    {
        DoClose();
    }
}
