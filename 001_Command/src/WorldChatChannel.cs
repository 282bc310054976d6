/*
 * World chat tab built on ChatChannel. It adds a system-notice list, a counter of remaining free
 * world messages and, when jpWorldChannel is set, a popup list of sub-channels built from
 * RefWorldChannel. Picking a sub-channel stores its id in ChatWindow.channelID and redraws the
 * window, which passes that id to the world list refresh. Sending has two checks: a minimum
 * interval since the last non-empty send, and, when free world chat is off and the VIP level has a
 * limit, the remaining count, where zero offers a reset request to the server instead of sending.
 */
using System.Collections.Generic;
using c2g;
using UnityEngine;
using core;
using ProtoEnum = core.ProtoEnum;

public class WorldChatChannel : ChatChannel
{
    /// <summary>
    /// Id of the selected sub-channel, default 1; it is copied to ChatWindow.channelID on each
    /// pick.
    /// </summary>
    int channelNum=1;
    UILabelEx remainWorldChatTimes;
     GameObject channel;
    UITable channelTable;
    UIButtonEx sellectChannelBtn;
    UISprite chatListSpt;
    
    private GameObject noticeGo;
    private UIPanel noticePanel;
    private UIPanel bgPanel;
    private UIScrollView noticeScroll;
    private UITable noticeGrid;
    private UILabelEx noticePrefab;
    /// <summary>
    /// Pool of notice labels that grows on demand and is reused; extra labels are hidden, not
    /// destroyed.
    /// </summary>
    private List<UILabelEx> noticeList = new List<UILabelEx>();

    public override void Init(ChatWindow _win, GameObject _uiPrefab, ProtoEnum.ChatType _chatType)
    {
        base.Init(_win, _uiPrefab, _chatType);
        noticeGo = _uiPrefab.GetChildControl<Transform>("UISv_Notice").gameObject;
        noticePanel = _uiPrefab.GetChildControl<UIPanel>("UISv_Notice/Panel");
        bgPanel = _uiPrefab.GetChildControl<UIPanel>("UISv_Notice/Spt_Bg");
        noticeScroll = _uiPrefab.GetChildControl<UIScrollView>("UISv_Notice/Panel");
        noticeGrid = _uiPrefab.GetChildControl<UITable>("UISv_Notice/Panel/UIGrid");
        // Each reposition of the notice table also resets the scroll view's position.
        noticeGrid.onReposition = noticeScroll.ResetPosition;
        noticeList.Clear();
        noticePrefab = _uiPrefab.GetChildControl<UILabelEx>("UISv_Notice/Lbl_Notice");
        _win.subUIPanels.Add(bgPanel);
        _win.subUIPanels.Add(noticePanel);

        voiceInterval = PluginSingleton<GeneralDefine>.Instance.WorldVoiceInterval;
        remainWorldChatTimes = _uiPrefab.GetChildControl<UILabelEx>("Btn_Send/Lbl_FreeTime");
        // Initial counter text: "(0)" when free world chat is off, empty otherwise;
        // RefreshWorldChat overwrites it later.
        if (!PluginSingleton<VersionMgr>.Instance.openFreeWorldChat)
        {
            remainWorldChatTimes.text = "(0)";
        }
        else
        {
            remainWorldChatTimes.text = string.Empty;
        }
        if (PluginSingleton<VersionMgr>.Instance.jpWorldChannel)
        {
            var channels = RefWorldChannel.refWorldChannel;
            channel = _uiPrefab.GetChildControl<Transform>("UISv_ChannelList/Prefab_Channel").gameObject;
            channelTable = _uiPrefab.GetChildControl<UITable>("UISv_ChannelList/Panel/UIGrid");
            sellectChannelBtn = _uiPrefab.GetChildControl<UIButtonEx>("Btn_SellectChannel");
            
            // Creates one list entry per RefWorldChannel row, named "Channel" plus its ID, each
            // with its own click handler.
            foreach (var rwd in channels.Values)
            {
                var prefabChannel = new PrefabChannel();
                prefabChannel.Init(NGUITools.AddChild(channelTable.gameObject, channel));
                prefabChannel.SetName(rwd.GetName());
                prefabChannel.parent.name = "Channel" + rwd.ID;
                prefabChannel.parent.SetActive(true);
                // Copied to a local inside the loop so each click handler captures its own row's
                // ID.
                var _channelNumTemp = rwd.ID;
                var rwc = RefWorldChannel.GetRefWorldChannel(_channelNumTemp);
                var btn = prefabChannel.parent.GetComponent<UIButtonEx>();
                EventDelegate.Set(btn.onClick, (EventDelegate.Callback) (() =>
                {
                    sellectChannelBtn.content.text = rwc.GetName();
                    channelNum = rwc.ID;
                    ClosePopupList();
                    // Same per-group reset as ChatWindow.ChatClose, done before the window redraws
                    // with the new channel.
                    foreach (var chan in ChatWindow.instance.chatChannels.Values)
                    {
                        chan.chatGroup._isChatRefresh = true;
                        chan.chatGroup.Btn_More.gameObject.SetActive(false);
                    }
                    ChatWindow.instance.channelID = channelNum;
                    ChatWindow.instance.RefreshWnd();
                }));
            }
            channelTable.repositionNow = true;
            // The selector starts on the entry with key 1, matching channelNum's default of 1.
            sellectChannelBtn.content.text = channels[1].GetName();

            chatListSpt = _uiPrefab.gameObject.GetChildControl<UISprite >("UISv_ChannelList");
            chatListSpt.gameObject.SetActive(false);

             sellectChannelBtn = _uiPrefab.gameObject.GetChildControl<UIButtonEx>("Btn_SellectChannel");
             // Toggles the popup based on whether the list sprite is currently active.
             EventDelegate.Set(sellectChannelBtn.onClick, (EventDelegate.Callback)(() =>
             {
                 if (chatListSpt.gameObject.activeSelf)
                 {
                     ClosePopupList();
                 }
                 else
                 {
                     ShowPopupList();
                 }
             }));
        }
    }

    /// <summary>
    /// The counter shows "(n)" only when free world chat is off and neither the VIP daily count nor
    /// the manager's remaining count is -1; otherwise it is empty. A missing VIP row counts as 10.
    /// For example, a VIP count of 5 with 3 remaining shows "(3)".
    /// </summary>
    public void RefreshWorldChat()
    {
        var refVip = RefVIP.GetRefVIPInfo(PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel);
        int times = refVip != null ? refVip.DailyFreeWorldChatCount : 10;
        if (!PluginSingleton<VersionMgr>.Instance.openFreeWorldChat
            && times != -1
            && ChatMgr.Instance.remainWorldChatTimes != -1)
        {
            remainWorldChatTimes.text = string.Format("({0})", ChatMgr.Instance.remainWorldChatTimes);
        }
        else
        {
            remainWorldChatTimes.text = string.Empty;
        }

        // Shows at most the first 10 notices, with "<br />" removed. With 12 notices and 4 pooled
        // labels, 6 labels are created and 10 shown; with 3 notices and 10 pooled, 7 are hidden.
        // With no notices the whole notice area is hidden.
        if (ChatMgr.Instance.systemNotice.Count > 0)
        {
            noticeGo.SetActive(true);
            int length = Mathf.Min(10, ChatMgr.Instance.systemNotice.Count);
            for (int i = 0; i < length; ++i)
            {
                if (i >= noticeList.Count)
                {
                    noticeList.Add(NGUITools.AddChild(noticeGrid.gameObject, noticePrefab.gameObject).GetComponent<UILabelEx>());
                }
                noticeList[i].gameObject.SetActive(true);
                noticeList[i].text = ChatMgr.Instance.systemNotice[i].message.Replace("<br />", string.Empty);
            }
            for (int i = length; i < noticeList.Count; ++i)
            {
                noticeList[i].gameObject.SetActive(false);
            }
            noticeGrid.repositionNow = true;
        }
        else
        {
            noticeGo.SetActive(false);
        }
    }

    /// <summary>
    /// Rate check in milliseconds: if now minus SendTime is under SendChatInterval, a warning is
    /// shown and nothing is sent. For example, an interval of 3000 with the last send 1200 ms ago
    /// is blocked.
    /// </summary>
    protected override void OnClickSendChat()
    {
        if((TimeUtil.GetNowTimeMs()-SendTime)<PluginSingleton<GeneralDefine>.Instance.SendChatInterval)
        {
            GameMessage.ShowSystemNoticeEx("SendChatTooFrequently", MessageWindowType.Red);
            return;
        }
        var refVip = RefVIP.GetRefVIPInfo(PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel);
        int times = refVip != null ? refVip.DailyFreeWorldChatCount : 10;
        // With free chat closed and a limited VIP level, zero remaining times opens the reset
        // prompt in place of sending.
        if (!PluginSingleton<VersionMgr>.Instance.openFreeWorldChat
            && ChatMgr.Instance.remainWorldChatTimes == 0
            && times != -1
            )
        {
            if (ChatMgr.Instance.remainWorldChatTimes == 0)
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(
                    GameMessage.GetLang("RefreshWorldChatFreeTime", times), GameMessage.GetLang("Accept"),
                    GameMessage.GetLang("Cancel"), () =>
                    {
                        // Accepting sends the reset request; the typed text stays in the box,
                        // because the return below skips SendChat.
                        Launch.session.Send(make_C0213_ResetWorldChatFreeTimes.Make());
                    }, UnityEngineExtends.DoNothing);
                return;
            }
        }
        // SendTime moves only for non-empty input, so pressing send on an empty box does not
        // restart the interval; SendChat also ignores empty input.
        if (!string.IsNullOrEmpty(inputText.value))
        {
            SendTime = TimeUtil.GetNowTimeMs();
        }
        SendChat(0, string.Empty,0);
    }
    
    public void ShowPopupList()
    {
        // Opening and closing the popup is done by toggling the list sprite's object; the selector
        // button and each entry click use these.
        chatListSpt.gameObject.SetActive(true);
    }

    public void ClosePopupList()
    {
        chatListSpt.gameObject.SetActive(false);
    }

    /// <summary>
    /// One sub-channel entry: wraps a cloned prefab and sets the text of its Lbl_Content label.
    /// </summary>
    public class PrefabChannel : UIGroup
    {
        public UILabelEx channelName;

        public void Init(GameObject _parent)
        {
            InitGroup(_parent);
            channelName = _parent.GetChildControl<UILabelEx>("Lbl_Content");
        }

        public void SetName(string _name)
        {
            channelName.text = _name;
        }
    }
}
