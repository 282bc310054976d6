/*
 * Builds and fills the list of chat rows for one chat channel. SystemChatChannel creates a
 * ChatGroup on the prefab and adds the group's panel to the window's sub-panels. ChatGroup clones
 * one of two row templates, one for the player's own messages and one for others. It either
 * rebuilds every row in RefreshList or appends a single row in AddChatList. Dragging the list
 * freezes these updates and can show Btn_More; clicking Btn_More unfreezes the list and asks
 * ChatWindow to redraw. ChatItem fills one row from a ChatInfo, turning prefixed content into an
 * invite link or a voice clip button.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using core;
using ProtoEnum = core.ProtoEnum;

//系统聊天频道
public class SystemChatChannel : ChatChannel
{

    /// <summary>
    /// Uses the base InitGroup instead of the base Init, then builds its own ChatGroup and records
    /// the channel type on both objects.
    /// </summary>
    public override void Init(ChatWindow _win, GameObject _uiPrefab, ProtoEnum.ChatType _chatType)
    {
        base.InitGroup(_uiPrefab);

        chatType = _chatType;
        chatGroup = new ChatGroup();
        chatGroup.InitGroup(_uiPrefab);
        chatGroup.chatType = _chatType;
        _win.subUIPanels.Add(chatGroup.chatPanel);
    }
}

/// <summary>
/// isNeedRefresh forces one redraw even while the list is frozen.
/// </summary>
public class ChatGroup : UIGroup
{
    public UIPanel chatPanel;
    public UITable chatTable;
    public UIScrollView chatScrollView;
    public List<ChatItem> chatUIList = new List<ChatItem>();
    GameObject chatUITemplateForOther;
    GameObject chatUITemplateForMe;
    UIScrollBar scrollbar;
    public UIButtonEx Btn_More;
    
    public ProtoEnum.ChatType chatType;

    /// <summary>
    /// While true, new data redraws the list. A drag sets it to false until Btn_More is clicked or
    /// a forced refresh runs.
    /// </summary>
    public bool _isChatRefresh = true;
    public bool isNeedRefresh = false;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        chatUIList.Clear();

        chatPanel = _parent.gameObject.GetChildControl<UIPanel>("UISv_Chat/Panel");
        chatTable = chatPanel.gameObject.GetComponentInChildrenFast<UITable>();
        chatScrollView = chatPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
        scrollbar = _parent.gameObject.GetChildControl<UIScrollBar>("UISv_Chat/Prefab_ScrollBar");
        chatScrollView.verticalScrollBar = scrollbar;
        
        if (chatTable != null)
        {
            chatTable.sorting = UITable.Sorting.Custom;
            // After each table reposition, the view scrolls to the newest row at the bottom.
            chatTable.onReposition = ScrollToEnd;
        }
        chatUITemplateForOther = chatPanel.gameObject.GetChildControl<Transform>("Prefab_Chat").gameObject;
        // The templates are kept hidden so that only clones appear as rows. AddChatItem activates
        // each clone.
        chatUITemplateForOther.SetActive(false);
        chatUITemplateForMe = chatPanel.gameObject.GetChildControl<Transform>("Prefab_Me").gameObject;
        
        Btn_More = _parent.gameObject.GetChildControl<UIButtonEx>("UISv_Chat/Btn_More");
        chatUITemplateForMe.SetActive(false);

        // When a drag finishes, automatic updates stop so the view stays where the player
        // scrolled.
        chatScrollView.onDragFinished = SetRefreshactive;
        EventDelegate.Set(Btn_More.onClick, ChatRefreshMore);
        _isChatRefresh = true;
    }
    /// <summary>
    /// This check has a side effect: a drag in progress turns refresh off, and it stays off until
    /// something sets it back to true.
    /// </summary>
    public bool isChatRefresh()
    {
        if (chatScrollView.isDragging == true)
        {
            _isChatRefresh = false;
        }
        return _isChatRefresh;
    }

    public void SetRefreshactive()
    {
        _isChatRefresh = false;
    }
    public void ChatRefreshMore()
    {
        Btn_More.gameObject.SetActive(false);
        _isChatRefresh = true;
        // Refresh is re-enabled before the window is asked to redraw, so the redraw passes the
        // isChatRefresh check. ChatWindow.instance must exist at this point.
        ChatWindow.instance.RefreshChatListView();
    }
    ChatItem AddChatItem(ChatInfo chatInfo)
    {
        GameObject go;
        if (chatInfo.IsSelf())
        {
            go = NGUITools.AddChild(chatTable.gameObject, chatUITemplateForMe);
        }
        else
        {
            go = NGUITools.AddChild(chatTable.gameObject, chatUITemplateForOther);
        }
        // Adding UIDragScrollView to the row lets a drag on the row scroll the list.
        NGUITools.AddMissingComponent<UIDragScrollView>(go);
        go.SetActive(true);
        // sendTime is zero-padded to 11 digits, so 1500 becomes "00000001500". For non-negative
        // times, the names then have equal length and string order matches time order.
        go.name = chatInfo.sendTime.ToString("D11");
        ChatItem chatItem = new ChatItem();
        chatItem.InitGroup(go);
        chatItem.Show(true);
        chatItem.SetGroupValue(chatInfo);
        return chatItem;
    }

    public void RefreshList(List<ChatInfo> chatInfoList)
    {
        // A pending forced refresh overrides a frozen list. SetChatBtnActive runs while
        // isNeedRefresh is still true, which hides Btn_More. After that, refresh is re-enabled and
        // the flag is cleared. Without a forced refresh, a frozen list returns without drawing.
        if (isNeedRefresh == true)
        {
            SetChatBtnActive();
            _isChatRefresh = true;
            isNeedRefresh = false;
        }
        else if (!isChatRefresh())
        {
            return;
        }

        // This full redraw uses up ChatMgr's pending-refresh flag, so the flag is cleared.
        Singleton<ChatMgr>.Instance.isNeedRefresh = false;
        chatScrollView.ResetPosition();

        // Every existing row is destroyed and the rows are rebuilt from chatInfoList. An empty
        // list leaves the table empty.
        for (int i = chatUIList.Count, index = 0; index < i; index++)
        {
            chatUIList[index].parent.gameObject.Destroy();
        }
        chatUIList.Clear();

        for(int i = 0,length = chatInfoList.Count;i < length;++i)
        {
            ChatInfo c = chatInfoList[i];
            chatUIList.Add(AddChatItem(c));
        }

        chatTable.repositionNow = true;
        ScrollToEnd();
    }

    public void AddChatList(ChatInfo _chatInfo)
    {
        // Messages for a channel other than the one the window shows are ignored, and no row is
        // built.
        if (chatType != ChatWindow.instance.chatType)
        {
            return;
        }
        // The button state is updated before the freeze check, so a frozen list can still show
        // Btn_More when a message arrives.
        SetChatBtnActive();
        if (!isChatRefresh())
        {
            return;
        }

        chatScrollView.ResetPosition();
        chatUIList.Add(AddChatItem(_chatInfo));     //添加到本地
        chatTable.repositionNow = true;
        ScrollToEnd();
    }

    void ScrollToEnd()
    {
        // A scrollbar value of 1 is the end of the list, where the newest rows are.
        scrollbar.value = 1;
        chatScrollView.UpdatePosition();
    }

    /// <summary>
    /// If frozen and jpWorldChannel is off, Btn_More is shown. If frozen and jpWorldChannel is on,
    /// it is shown only when ChatMgr's flag is set. The final check hides the button whenever
    /// refresh is on or a forced refresh is pending, overriding the earlier branches.
    /// </summary>
    public void SetChatBtnActive()
    {
        if (!isChatRefresh())
        {
            if (PluginSingleton<VersionMgr>.Instance.jpWorldChannel)
            {
                if (Singleton<ChatMgr>.Instance.isNeedRefresh == false)
                {
                    Btn_More.gameObject.SetActive(false);
                }
                else
                {
                    Btn_More.gameObject.SetActive(true);
                }
            }
            else
            {
                Btn_More.gameObject.SetActive(true);
            }
        }
        if (isChatRefresh() || isNeedRefresh == true)
        {
            Btn_More.gameObject.SetActive(false);
        }
    }
}


public class ChatItem : UIGroup
{
    UIButton playVoice;
    UILabelEx voiceTime;
    UILabelEx content;//具体信息
    UILabelEx emoticon;//表情
    UIEventTrigger labelEvent;
    UILabelEx time;//时间
    UILabelEx name;//玩家名
    UILabelEx vipLv;//VIP等级
    UISprite chatBg;
    ChatInfo chatInfo;
    UIPlayerGroup playerGroup = new UIPlayerGroup();

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        // Adding UIEventTrigger makes the whole row a click target. Adding a BoxCollider lets the
        // content label receive clicks for its links.
        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);

        playVoice = _parent.gameObject.GetChildControl<UIButton>("Btn_RecordVoice");
        voiceTime = _parent.gameObject.GetChildControl<UILabelEx>("Btn_RecordVoice/Lbl_Time");
        content = _parent.gameObject.GetChildControl<UILabelEx>("Lbl_Content");
        emoticon = _parent.gameObject.GetChildControl<UILabelEx>("Lbl_Emoticon");
        labelEvent = NGUITools.AddMissingComponent<UIEventTrigger>(content);
        NGUITools.AddMissingComponent<BoxCollider>(content);
        time = _parent.gameObject.GetChildControl<UILabelEx>("Lbl_Time");
        name = parent.gameObject.GetChildControl<UILabelEx>("Lbl_Name");
        vipLv = parent.gameObject.GetChildControl<UILabelEx>("Lbl_Vip");
        chatBg = _parent.gameObject.GetChildControl<UISprite>("Spt_ChatBg");
        playerGroup.InitGroup(_parent.transform.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();
        content.text = string.Empty;
        time.text = string.Empty;
        chatInfo = null;
        name.text = string.Empty;
        vipLv.text = string.Empty;
    }

    public void SetGroupValue(ChatInfo _chatInfo)
    {
        ClearGroup();
        if (chatInfo != _chatInfo)
        {
            chatInfo = _chatInfo;
            if (!IsSystemMsg())
            {
                playerGroup.SetGroupValue(chatInfo);
                name.text = chatInfo.name;
                // VIP level 0 shows nothing. Every other level shows the same fixed marker.
                vipLv.text = chatInfo.vipLevel == 0 ? string.Empty : "【VIP】";
            }
            else
            {
                name.text = GameMessage.GetLang("$Win_PlayerDetial_Notice");
            }
            SetContent();
            SetTimeValue(chatInfo.sendTime);
        }
        else
        {
            SetTimeValue(chatInfo.sendTime);
        }
        // The background width is the larger of the header width and the content width, each plus
        // 80. When the voice button is visible, its width is added to the header. For example, VIP
        // 40, name 100 and content 300 give max(220, 380) = 380.
        if (NGUITools.GetActive(playVoice.gameObject))
        {
            Bounds area = NGUIMath.CalculateRelativeWidgetBounds(playVoice.transform);
            chatBg.width = (int)Mathf.Max(vipLv.printedSize.x + area.size.x + name.printedSize.x + 80, content.printedSize.x + 80);
        }
        else
        {
            chatBg.width = (int)Mathf.Max(vipLv.printedSize.x + name.printedSize.x + 80, content.printedSize.x + 80);
        }
    }

    void SetTimeValue(int _time)
    {
        // Seconds are converted to milliseconds and back. The 1000L literal keeps the
        // multiplication in long.
        _time = (int)(TimeUtil.ServerTimeToLocalTimeMS(_time * 1000L) / 1000L);
        time.text = TimeUtil.SecondsToTimeEx(_time,false);
    }
    
    void SetContent()
    {
        string message = chatInfo.message;
        // Old click handlers are removed so a reused row does not keep an earlier invite handler.
        labelEvent.onClick.Clear();
        if (!string.IsNullOrEmpty(chatInfo.content) && chatInfo.content.StartsWith("dmyx://"))
        {
            // After the prefix, an invite splits on '/' into at least five parts, with "td" first
            // and then server, pid, level and mine id. Any part that fails to parse stays 0.
            var param = chatInfo.content.Substring("dmyx://".Length).Trim().Split('/');
            if (param.Length >= 5 && param[0].Equals("td"))
            {
                int serverId = 0;
                int pid = 0;
                int level = 0;
                int mineId = 0;

                string name = string.Empty;
                int.TryParse(param[1], out serverId);
                int.TryParse(param[2], out pid);
                int.TryParse(param[3], out level);
                int.TryParse(param[4], out mineId);

                RefLevel refLevel = RefLevel.GetRefLevel(RefTDMine.GetRef(level).Level);
                name = refLevel.GetName();
                // The url tag carries serverId:pid:mineId, which ClickInviteLabel splits on ':'.
                message = string.Format("{0}: [064f67][url={1}:{2}:{3}][u]{4}[/u][/url][-]", GameMessage.GetLang("TD_Invite_Defence"), serverId, pid, mineId, name);
                EventDelegate.Add(labelEvent.onClick, ClickInviteLabel);
                playVoice.gameObject.SetActive(false);
            }
            else
            {
                // A voice message splits on "||" into at least five parts, with "voice" first and
                // then url, trans code, text and length in milliseconds. The text is filtered with
                // '*' and escaped. The length is shown as rounded seconds, so 2600 shows as 3".
                param = chatInfo.content.Substring("dmyx://".Length).Trim().Split(new string[] { "||" }, StringSplitOptions.None);
                if (param.Length >= 5 && param[0].Equals("voice"))
                {
                    message = string.Format("[url={0}||{1}][064f67][u]{2}[/u][-]{3}[/url]",param[1],param[2],GameMessage.GetLang("Chat_Voice"),NGUIText.EscapeSymbols(PluginSingleton<FilterWord>.Instance.FilterContent(param[3],'*')));
                    float voiceLength = 0f;
                    float.TryParse(param[4], out voiceLength);
                    voiceTime.text = Mathf.RoundToInt(voiceLength / 1000) + "\"";
                    EventDelegate.Add(playVoice.onClick, ClickVoiceLabel);
                    playVoice.gameObject.SetActive(true);
                }
                else
                {
                    playVoice.gameObject.SetActive(false);
                }
            }
            // Prefixed content that matches neither format is shown as message, with the voice
            // button hidden.
            this.content.text = message.FormatColorString("[38210c]");
        }
        else
        {
            playVoice.gameObject.SetActive(false);
            this.content.text = message.FormatColorString("[38210c]");
        }
    }

    void ClickVoiceLabel()
    {
        if (!PluginSingleton<VersionMgr>.Instance.suppportVoice)
        {
            GameMessage.ShowMessage("VoiceNotSupport");
            return;
        }
        // Playback starts only after a login call. Its callback, PlayAudio, splits
        // chatInfo.content again to get fields 1 and 2 as the url and trans code.
        PluginSingleton<YunVaLogicMgr>.Instance.Login(Singleton<LoginMgr>.Instance.userId, Singleton<LoginMgr>.Instance.userName, Singleton<LoginMgr>.Instance.selectServer, PlayAudio);
    }

    void PlayAudio(YunvaIM.ImThirdLoginResp _obj)
    {
        string[] param = chatInfo.content.Substring("dmyx://".Length).Trim().Split(new string[] { "||" }, StringSplitOptions.None);
        string musicUrl = param[1];
        string transCode = param[2];

        PluginSingleton<YunVaLogicMgr>.Instance.PlayAudio(musicUrl, transCode, PlayAudioFinish);
    }

    void PlayAudioFinish(YunvaIM.ImRecordFinishPlayResp obj)
    {
    }

    void ClickInviteLabel()
    {
        //武道大会回放
        if (Singleton<StageMgr>.Instance.GameScene == GameStage.KingArenaRecord)
        {
            return;
        }
        // Reads the link under the last hit point. A link with fewer than three parts leaves
        // server, pid and mine id all 0.
        string isurl = content.GetUrlAtPosition(UICamera.lastHit.point);
        if (!string.IsNullOrEmpty(isurl))
        {
            string[] url = isurl.Split(':');
            int serverId = 0;
            int pid = 0;
            int mineId = 0;
            if (url.Length >= 3)
            {
                int.TryParse(url[0], out serverId);
                int.TryParse(url[1], out pid);
                int.TryParse(url[2], out mineId);
            }
            // The player's id is compared with the second url field; a match means the invitation
            // is the player's own.
            if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id != pid)
            {
                // If GuildTDMgr already holds mine info for pid, a notice is shown. Otherwise the
                // mine info is requested.
                TDMineInfo info = PluginSingleton<GuildTDMgr>.Instance.GetMineInfo(pid);
                if (info != null)
                {
                    GameMessage.ShowMessage("$TDSendAlready");
                }
                else
                {
                    PluginSingleton<GuildTDMgr>.Instance.Send_C1219_GuildTD_Help_AskMineInfo(pid, mineId);
                }
            }
            else
            {
                Debug.Log("自己不能接受自己的邀请...");
            }
        }
    }
    public void Show(bool _show)
    {
        parent.SetActive(_show);
    }

    /// <summary>
    /// Levels 0, 1–2, 3–4 and 6–8 each get their own tag. Every other level falls through to the
    /// last tag.
    /// </summary>
    string GetVIPTextColor(int _vipLv)
    {
        if (_vipLv == 0)
        {
            return "[e0cdb5]";
        }
        else if (_vipLv >= 1 && _vipLv <= 2)
        {
            return "[84ff4e]";
        }
        else if (_vipLv >= 3 && _vipLv <= 4)
        {
            return "[57faff]";
        }
        else if (_vipLv >= 6 && _vipLv <= 8)
        {
            return "[ff6cf6]";
        }
        else
        {
            return "[ffdd6f]";
        }
    }

    private bool IsSystemMsg()
    {
        // A message counts as a system message when it is not the player's own and its sender name
        // is empty. System messages show a notice label instead of the player fields.
        return chatInfo != null && !chatInfo.IsSelf() && string.IsNullOrEmpty(chatInfo.name);
    }
}

/// <summary>
/// Each view call shows exactly one of the two tips and then opens the window.
/// </summary>
public class VoiceChatWindow : BaseWindowWrapper<VoiceChatWindow>
{
    GameObject pressTip;
    GameObject releaseTip;
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        pressTip = uiPrefab.GetChildControl<Transform>("Lbl_TipPress").gameObject;
        releaseTip = uiPrefab.GetChildControl<Transform>("Lbl_TipRelease").gameObject;
    }

    public void ViewPress()
    {
        releaseTip.SetActive(false);
        pressTip.SetActive(true);
        DoOpen();
    }

    public void ViewRelease()
    {
        pressTip.SetActive(false);
        releaseTip.SetActive(true);
        DoOpen();
    }
}
