/*
 * Runs a notice strip fed by three queues: system messages, main-window announcements and chat
 * lines. AddInfo and AddChatInfo queue text and open the window; Update takes the next item whose
 * label is free, and ShowInfo either scrolls it across the notice panel or shows it in the chat
 * label. When the scroll tween ends, or on the third second tick after a chat line, OnFinish
 * clears the labels and calls Update again. OnSetSwitch decides whether announcements and chat
 * lines are handled at all. The window closes itself once the queues it considers are empty and
 * the labels are blank.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using core;

public class WallpaperInfoWindow : BaseWindowWrapper<WallpaperInfoWindow>
{
    UIPanel lblNotice;
    UILabelEx _Lbl_Info;
    UIWidget infoWidget;
    UILabelEx lblChatInfo;
    UISprite bg;

    TweenPosition tweenPos;
    TweenAlpha tweenAlpha;

    bool IsInMainWnd = false;
    /// <summary>
    /// Negated starting x of the info label, used as the left edge when working out how far text
    /// scrolls.
    /// </summary>
    float SetX;

    /// <summary>
    /// True while an announcement scrolls; together with chatInfoIsShowing it lets OnClearList cut
    /// the current item short.
    /// </summary>
    bool commonAnounceIsShowing = false;
    bool chatInfoIsShowing = false;

    TweenPosition tweenPos2;

    /// <summary>
    /// Announcements, handled only while IsInMainWnd is true.
    /// </summary>
    private List<string> toMainWndShow = new List<string>();
    /// <summary>
    /// System messages, handled both in and out of the main window and taken before the other
    /// queues.
    /// </summary>
    private List<string> toShow = new List<string>();
    /// <summary>
    /// Formatted chat lines, each shown in the chat label for three seconds.
    /// </summary>
    private List<string> toChatInfo = new List<string>();

    private string vipLv = string.Empty;
    private string name = string.Empty;
    private string content = string.Empty;
    private string chatMsg = string.Empty;

    /// <summary>
    /// Read once at init, so AddChatInfo can spot lines whose sender has this name.
    /// </summary>
    private string roleName = string.Empty;

    protected override void OnInitUIControlLogic()
    {
        lblNotice = this.uiPrefab.GetChildControl<UIPanel>("Spt_Notice");
        _Lbl_Info = this.uiPrefab.GetChildControl<UILabelEx>("Spt_Notice/Lbl_Info");
        tweenPos = _Lbl_Info.GetComponent<TweenPosition>();
        infoWidget = _Lbl_Info.GetComponent<UIWidget>();
        SetX = -_Lbl_Info.gameObject.transform.localPosition.x;

        lblChatInfo = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_ChatInfo");
        tweenPos2 = lblChatInfo.GetComponent<TweenPosition>();

        bg = this.uiPrefab.GetChildControl<UISprite>("Spt_Bg");
        tweenAlpha = this.uiPrefab.GetChildControl<UISprite>("Spt_Bg").GetComponent<TweenAlpha>();

        this.subUIPanels.Add(lblNotice);
        roleName = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name;
    }

    protected override void OnInitCfg()
    {
        base.OnInitCfg();
        recordOpen = false;
        recordClose = false;
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Everything starts hidden and blank so that Update can treat empty labels as free.
        lblNotice.gameObject.SetActive(false);
        bg.gameObject.SetActive(false);
        lblChatInfo.gameObject.SetActive(false);
        _Lbl_Info.text = string.Empty;
        lblChatInfo.text = string.Empty;

        Update();

        // Paired with the Remove in OnClose, so the finish handler is added once per opening.
        EventDelegate.Add(tweenPos.onFinished, OnFinish);
    }

    protected override void OnClose()
    {
        base.OnClose();
        tweenAlpha.ResetToBeginning();
        tweenPos.ResetToBeginning();
        tweenPos2.ResetToBeginning();
        EventDelegate.Remove(tweenPos.onFinished, OnFinish);
    }

    private int secCount = 0;
    /// <summary>
    /// Counts second ticks after a chat line appears; on the third it unregisters itself and ends
    /// the line, so a chat line lasts about three seconds.
    /// </summary>
    void UpdateBySecond(params object[] objs)
    {
        secCount++;
        if (secCount == 3)
        {
            OnTimeMsg.UnregisterMsg(OnTimeMsgType.Second, UpdateBySecond);
            OnFinish();
        }
    }

    void OnFinish()
    {
        // Both labels are cleared even if only one item finished, so a finish ends whatever is
        // showing.
        _Lbl_Info.text = string.Empty;
        lblChatInfo.text = string.Empty;

        commonAnounceIsShowing = false;
        chatInfoIsShowing = false;

        tweenPos.ResetToBeginning();
        tweenPos2.ResetToBeginning();

        // The panel and background are hidden only when no scrolling text is queued; chat lines
        // alone do not keep them up.
        if (toShow.Count == 0 && toMainWndShow.Count == 0 && string.IsNullOrEmpty(_Lbl_Info.text))
        {
            lblNotice.gameObject.SetActive(false);
            bg.gameObject.SetActive(false);
            tweenAlpha.ResetToBeginning();
        }

        Update();
    }

    public void Update()
    {
        if (!hasOpen) { return; }
        string content = null;
        // Outside the main window only system messages are handled; announcements and chat lines
        // wait until OnSetSwitch(true).
        if (!IsInMainWnd)
        {
            // Closes when nothing is queued and nothing is scrolling.
            if (toShow.Count == 0 && string.IsNullOrEmpty(_Lbl_Info.text))
            {
                DoClose();
                return;
            }

            // Panel and background are switched on together and faded in on the first item after
            // they were hidden.
            if (!lblNotice.gameObject.activeSelf && !bg.gameObject.activeSelf)
            {
                lblNotice.gameObject.SetActive(true);
                bg.gameObject.SetActive(true);
                tweenAlpha.PlayForward();
            }
            if (toShow.Count > 0 && string.IsNullOrEmpty(_Lbl_Info.text))
            {
                content = toShow[0];
                toShow.RemoveAt(0);
                ShowInfo(content, MsgFromTo.FromWorldMsg);
            }
        }
        else
        {
            // In the main window the window closes only when all three queues and both labels are
            // empty.
            if (toShow.Count == 0 && toMainWndShow.Count == 0 && string.IsNullOrEmpty(_Lbl_Info.text) && toChatInfo.Count == 0 && string.IsNullOrEmpty(lblChatInfo.text))
            {
                DoClose();
                return;
            }

            if (!lblNotice.gameObject.activeSelf && !bg.gameObject.activeSelf)
            {
                lblNotice.gameObject.SetActive(true);
                bg.gameObject.SetActive(true);
                tweenAlpha.PlayForward();
                lblChatInfo.gameObject.SetActive(false);
            }
            // When only chat lines remain, the scrolling panel is hidden and the chat label shown
            // instead.
            if(toShow.Count == 0 && toMainWndShow.Count == 0 && string.IsNullOrEmpty(_Lbl_Info.text) && toChatInfo.Count > 0 && string.IsNullOrEmpty(lblChatInfo.text))
            {
                lblChatInfo.gameObject.SetActive(true);

                lblNotice.gameObject.SetActive(false);
                bg.gameObject.SetActive(false);
                tweenAlpha.ResetToBeginning();
            }
            // The else-if chain starts at most one item per call, in the order system,
            // announcement, chat; chat reaches its branch only when the info label is busy or both
            // scrolling queues are empty.
            if (toShow.Count > 0 && string.IsNullOrEmpty(_Lbl_Info.text))
            {
                content = toShow[0];
                toShow.RemoveAt(0);
                ShowInfo(content, MsgFromTo.FromWorldMsg);
            }
            else if (toMainWndShow.Count > 0 && string.IsNullOrEmpty(_Lbl_Info.text))
            {
                commonAnounceIsShowing = true;
                content = toMainWndShow[0];
                toMainWndShow.RemoveAt(0);
                ShowInfo(content, MsgFromTo.FromMainWndMsg);
            }
            else if (toChatInfo.Count > 0 && string.IsNullOrEmpty(lblChatInfo.text))
            {
                content = toChatInfo[0];
                toChatInfo.RemoveAt(0);
                BaseWindowWrapper<ChatWindow>.instance.SetWallPaperValue();
                // When this wallpaper switch and the chat window's close toggle are both on, the
                // chat line already taken from the queue is dropped unseen.
                if (PluginSingleton<VersionMgr>.Instance.jpCloseWallPaperInfo && BaseWindowWrapper<ChatWindow>.instance.closeWallPaper.value)
                {
                    return;
                }
                chatInfoIsShowing = true;
                ShowInfo(content, MsgFromTo.FromChatInfoMsg);
            }
        }
    }

    void ShowInfo(string info, MsgFromTo _MsgFromTo)
    {
        if (_MsgFromTo == MsgFromTo.FromWorldMsg || _MsgFromTo == MsgFromTo.FromMainWndMsg)
        {
            _Lbl_Info.text = info;
            // Text scrolls until its right end passes the left edge at a fixed 85 units per
            // second; e.g. a label starting at x 400 gives SetX -400, a 300-wide text gives to.x
            // -700, and from.x 500 makes a 1200 distance lasting about 14.1 seconds.
            tweenPos.to.x = SetX - infoWidget.width;
            float distance = tweenPos.from.x - tweenPos.to.x;
            tweenPos.duration = distance / 85;
            tweenPos.PlayForward();
        }
        else if (_MsgFromTo == MsgFromTo.FromChatInfoMsg)
        {
            lblChatInfo.text = info;
            tweenPos2.PlayForward();
            // Resets the tick count so each chat line gets its own three seconds.
            secCount = 0;
            OnTimeMsg.RegisterMsg(OnTimeMsgType.Second, UpdateBySecond);
        }
    }
    /// <summary>
    /// 插入世界公告
    /// </summary>
    public void AddInfo(string _info, UniverseMessageFormat _universeMessage)
    {
        // Empty text and formats other than these two are ignored.
        if (string.IsNullOrEmpty(_info)) return;
        if (_universeMessage == UniverseMessageFormat.CommonSystemMessage)
        {
            toShow.Add(_info);
            if (!hasOpen) { DoOpen(); }
        }
        else if (_universeMessage == UniverseMessageFormat.Announcement)
        {
            toMainWndShow.Add(_info);
            // Announcements open the window only in the main window; elsewhere they just wait.
            if (!hasOpen && IsInMainWnd) { DoOpen(); }
        }
    }

    public int OnGetToShowCount()
    {
        // System messages are left out of this count.
        return toMainWndShow.Count + toChatInfo.Count;
    }

    public void OnSetSwitch(bool _isInMainWnd)
    {
        this.IsInMainWnd = _isInMainWnd;
    }

    public void OnClearList()
    {
        // Only the announcement and chat queues are cleared; queued system messages stay.
        toMainWndShow.Clear();
        toChatInfo.Clear();
        if (commonAnounceIsShowing || chatInfoIsShowing)
        {
            // The tick handler is removed first so it cannot call OnFinish again; OnFinish then
            // also clears any system message that is scrolling.
            if (chatInfoIsShowing) { OnTimeMsg.UnregisterMsg(OnTimeMsgType.Second, UpdateBySecond); }
            OnFinish();
        }
    }

    /// <summary>
    /// 显示聊天信息
    /// </summary>
    public void AddChatInfo(string _content, string _name, int _vipLv, core.ProtoEnum.ChatType _type)
    {
        // Level 0 gets no VIP prefix; other levels get a bold coloured tag from GetVIPTextColor.
        if (_vipLv == 0) { vipLv = string.Empty; }
        else { vipLv = string.Format("[b]{0}【VIP】[-]", GetVIPTextColor(_vipLv)); }

        if (_type == core.ProtoEnum.ChatType.System) { name = string.Format("[b][ffde00]{0}[-]", _name); }
        else if (string.Compare(roleName, _name) == 0)
        {
            // Lines whose sender matches the cached role name use the second format with ChatMgr's
            // private chat target, which is cleared after one use.
            name = string.Format(GameMessage.GetLang("WallWndSenderName2"), Singleton<ChatMgr>.Instance.privateChatObj);
            Singleton<ChatMgr>.Instance.privateChatObj = null;
        }
        else { name = string.Format(GameMessage.GetLang("WallWndSenderName"), _name); }

        content = string.Format("[b]{0}", _content);

        // The line is NGUI markup: VIP tag, sender, colon, then bold content.
        chatMsg = vipLv + name + ": " + content;
        toChatInfo.Add(chatMsg);
        if (!hasOpen) { DoOpen(); }
    }

    private string GetVIPTextColor(int _vipLv)
    {
        // Example: level 7 gets the third colour, while level 5 and level 9 both fall through to
        // the last.
        if (_vipLv == 0) { return "[e0cdb5]"; }
        else if (_vipLv >= 1 && _vipLv <= 2) { return "[84ff4e]"; }
        else if (_vipLv >= 3 && _vipLv <= 4) { return "[57faff]"; }
        else if (_vipLv >= 6 && _vipLv <= 8) { return "[ff6cf6]"; }
        else { return "[ffdd6f]"; }
    }
}
