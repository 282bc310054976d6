/*
 * A reusable modal prompt with a content label, left and right buttons, an optional close button
 * and, when both Facebook flags on VersionMgr are set, an ask-friends button. Callers fill it
 * through either OpenAndShowTooltip overload. The text overload sets the button captions and then
 * hands off to the callback overload, which rebinds both button handlers on every call and opens
 * the window. OnClose writes back the captions captured at init, so custom captions last for one
 * showing. The back-button hook is added in OnPreOpen and removed in OnPreClose, so it is live
 * only while the window is open.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 系统提示窗口
/// </summary>
public class SystemPromptWindow : BaseWindowWrapper<SystemPromptWindow>
{
    UIGrid buttonGrid;
    UIButtonEx leftBtn;
    UIButtonEx rightBtn;
    UILabelEx content;

    /// <summary>
    /// Button captions read from the prefab at init; OnClose writes them back so the next prompt
    /// starts with the default captions.
    /// </summary>
    string orig_leftContent;
    string orig_rightContent;

    UIButton btnClose;
    UIButton btRequestEnergy;
    /// <summary>
    /// One-shot request: set it before calling OpenAndShowTooltip to show the ask-friends button
    /// for that showing; the open call clears it again.
    /// </summary>
    public bool isShowRequestEnergyBt = false;

    protected override void OnInitCfg()
    {
        base.OnInitCfg();

        fromLocal = true;
        recordOpen = false;
        sortWindow = false;
    }

    protected override void OnInitUIControlLogic()
    {
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Add(btnClose.onClick, OnReturn);

        buttonGrid = uiPrefab.GetChildControl<UIGrid>("Grid_Btn");
        leftBtn = uiPrefab.GetChildControl<UIButtonEx>("Grid_Btn/1Button_Cancel");
        rightBtn = uiPrefab.GetChildControl<UIButtonEx>("Grid_Btn/2Button_Accept");
        content = uiPrefab.GetChildControl<UILabelEx>("Lbl_Content");

        // The ask-friends button is looked up only when both flags are on; otherwise it stays null
        // and every later use of it is behind the same check.
        if(PluginSingleton<VersionMgr>.Instance.enFaceBook&&PluginSingleton<VersionMgr>.Instance.enFacebookFriend)
        {
            btRequestEnergy = uiPrefab.GetChildControl<UIButton>("Btn_AskFriend");
            EventDelegate.Set(btRequestEnergy.onClick, SendRequest);
            btRequestEnergy.gameObject.SetActive(false);
        }

        // Default handlers only close; OpenAndShowTooltip replaces them with handlers that close
        // and then queue the caller's callback.
        EventDelegate.Set(leftBtn.onClick, DoClose);
        EventDelegate.Set(rightBtn.onClick, DoClose);

        orig_leftContent = leftBtn.content.text;
        orig_rightContent = rightBtn.content.text;
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        Depth = 1;
    }

    protected override void OnClose()
    {
        base.OnClose();
        leftBtn.content.text = orig_leftContent;
        rightBtn.content.text = orig_rightContent;
        if (PluginSingleton<VersionMgr>.Instance.enFaceBook&&PluginSingleton<VersionMgr>.Instance.enFacebookFriend)
        {
            btRequestEnergy.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Copies the label's current text, as set by the last open, to the clipboard through
    /// NGUITools.
    /// </summary>
    public void CopyContent()
    {
        NGUITools.clipboard = content.text;
    }

    /// <summary>
    /// 打开提示窗
    /// </summary>
    /// <param name="_content">提示内容文本</param>
    /// <param name="_call_right">右键回提</param>
    /// <param name="_call_left">左键回提</param>
    /// <param name="_showClose">是否显示关闭按钮</param>
    public void OpenAndShowTooltip(string _content, EventDelegate.Callback _call_right = null,
        EventDelegate.Callback _call_left = null, bool _showClose = false)
    {
        if (content != null)
            content.text = _content.FormatColorString("[38210c]");
        // The left button appears only when a left callback is given, so single-button prompts
        // pass null for it; this method never hides the right button.
        leftBtn.gameObject.SetActive(_call_left != null);

        // EventDelegate.Set replaces any handler left from an earlier prompt. The window closes
        // first, then the callback is added to OnCloseCallBack as a one-shot entry (the third
        // argument), so it is run at most once.
        EventDelegate.Set(leftBtn.onClick, () =>
        {
            DoClose();
            if (_call_left != null)
                EventDelegate.Add(OnCloseCallBack, _call_left, true);
        });
        EventDelegate.Set(rightBtn.onClick, () =>
        {
            DoClose();
            if (_call_right != null)
                EventDelegate.Add(OnCloseCallBack, _call_right, true);
        });
        if (PluginSingleton<VersionMgr>.Instance.enFaceBook&&PluginSingleton<VersionMgr>.Instance.enFacebookFriend)
        {
            // Covers the case where the flags were off at init, so the button was never looked up
            // there.
            if (btRequestEnergy == null)
            {
                btRequestEnergy = uiPrefab.GetChildControl<UIButtonEx>("Btn_AskFriend");
                EventDelegate.Set(btRequestEnergy.onClick, SendRequest);
                btRequestEnergy.gameObject.SetActive(false);
            }
            if (isShowRequestEnergyBt)
            {
                btRequestEnergy.gameObject.SetActive(true);
                isShowRequestEnergyBt = false;
            }
        }
        // Asks the grid to lay out the buttons again, since the left button may just have been
        // shown or hidden.
        buttonGrid.repositionNow = true;
        btnClose.gameObject.SetActive(_showClose);
        DoOpen();
    }

    /// <summary>
    /// 打开提示窗
    /// </summary>
    /// <param name="_content">提示内容文本</param>
    /// <param name="_btnText_left">左键显示文本</param>
    /// <param name="_btnText_right">右键显示文本</param>
    /// <param name="_call_left">左键回提</param>
    /// <param name="_call_right">右键回提</param>
    public void OpenAndShowTooltip(string _content, string _btnText_left, string _btnText_right, EventDelegate.Callback _call_left = null, 
        EventDelegate.Callback _call_right = null, bool _showClose = false)
    {
        // Null or empty text keeps the caption already on the button, which after a close is the
        // prefab default.
        if (!string.IsNullOrEmpty(_btnText_left))
        {
            leftBtn.content.text = _btnText_left;
        }

        if (!string.IsNullOrEmpty(_btnText_right))
        {
            rightBtn.content.text = _btnText_right;
        }

        // The other overload takes the right callback before the left one, hence the swapped order
        // here.
        OpenAndShowTooltip(_content, _call_right, _call_left, _showClose);
        if (PluginSingleton<VersionMgr>.Instance.enFaceBook&&PluginSingleton<VersionMgr>.Instance.enFacebookFriend)
        {
            if (btRequestEnergy == null)
            {
                btRequestEnergy = uiPrefab.GetChildControl<UIButtonEx>("Btn_AskFriend");
                EventDelegate.Set(btRequestEnergy.onClick, SendRequest);
                btRequestEnergy.gameObject.SetActive(false);
            }
            if (isShowRequestEnergyBt)
            {
                btRequestEnergy.gameObject.SetActive(true);
                isShowRequestEnergyBt = false;
            }
        }
    }

    /// <summary>
    /// Hides the ask-friends button, then branches on the Facebook state held by PlayerInforMgr.
    /// Without bind info, this same window shows a bind or login notice whose right button requests
    /// an SDK config and whose left button closes. With bind info and isFacebookBindAndUnLogin set,
    /// it shows the login notice with only the right button. Otherwise it opens the friend-share
    /// window in request-strength mode and closes this prompt.
    /// </summary>
    void SendRequest()
    {
        btRequestEnergy.gameObject.SetActive(false);
        if (PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo == null)
        {
            string bindnotice;
            if (PluginSingleton<PlayerInforMgr>.Instance.isFacebookBindAndUnLogin)
            {
                bindnotice = "LoginFacebookNotice";
            }
            else
            {
                bindnotice = "BindFacebookNotice";
            }
            // Reopening the singleton while it is showing rewrites its text and handlers in place;
            // the left callback is DoClose, so the left button is visible.
            instance.OpenAndShowTooltip(GameMessage.GetLang(bindnotice), () =>
            {
                PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("15_4");
            }, DoClose, false);

        }
        else
        {
            if (PluginSingleton<PlayerInforMgr>.Instance.isFacebookBindAndUnLogin)
            {
                instance.OpenAndShowTooltip(GameMessage.GetLang("LoginFacebookNotice"), null, null, false);
            }
            else
            {
                BaseWindowWrapper<ENShareFriendWindow>.instance.typeInShow = FBWInShowType.RequestStrength;
                BaseWindowWrapper<ENShareFriendWindow>.instance.DoOpen();
                DoClose();
            }

        }
    }
}
