/*
 * Runs the chat window. It builds one channel object for each chat type (world, guild, private,
 * system) and wires each to its tab button, its content group and a new-message flag icon, all
 * kept in dictionaries keyed by chat type. The chatType field picks the visible channel:
 * RefreshChatListView shows that channel's group, hides the others and clears its unread tag.
 * Server packet handlers and the chat manager's add-content event are registered in OnPreOpen and
 * removed in OnPreClose. ChatChannel is the shared base for the tabs: it sends typed text and
 * records voice, and it posts a voice message only after both the upload callback and the
 * speech-recognition callback have reported.
 */
using System.Collections.Generic;
using core;
using UnityEngine;
using YunvaIM;
using c2g;
using CrystalNetClient;
using ProtoEnum = core.ProtoEnum;

public class ChatWindow : BaseWindowWrapper<ChatWindow>
{
    /// <summary>
    /// These typed fields keep concrete references so subtype calls such as UpdateFriendList or
    /// RefreshWorldChat need no cast; the same objects are also stored in chatChannels.
    /// </summary>
    private WorldChatChannel worldChatChannel;
    private GuildChatChannel guildChatChannel;
    private PrivateChatChannel privateChatChannel;
    private SystemChatChannel systemChatChannel;
    /// <summary>
    /// Maps each chat type to its channel; InitChatChannel fills it, and the refresh, close and
    /// lookup methods iterate it.
    /// </summary>
    public Dictionary<ProtoEnum.ChatType, ChatChannel> chatChannels = new Dictionary<ProtoEnum.ChatType, ChatChannel>();
    private Dictionary<ProtoEnum.ChatType, UIButtonEx> chatChannelBtns = new Dictionary<ProtoEnum.ChatType, UIButtonEx>();
    /// <summary>
    /// Holds the icon under each tab button's "Spt_Icon" child; RefreshChatListView shows it while
    /// the chat manager reports new messages for that type.
    /// </summary>
    private Dictionary<ProtoEnum.ChatType, GameObject> chatChannelFlag = new Dictionary<ProtoEnum.ChatType, GameObject>();

    private UIGrid channelGrid;
    /// <summary>
    /// Chat type currently shown. Tab clicks, SwitchChatType and SwitchToPrivateChat set it, and it
    /// is reset to WORLD on init and in OnReturn.
    /// </summary>
    public ProtoEnum.ChatType chatType;
    /// <summary>
    /// Selected world sub-channel id. It is passed on only for the world channel while
    /// jpWorldChannel is on, and WorldChatChannel's channel list sets it.
    /// </summary>
    public int channelID = 1;

    /// <summary>
    /// Builds all four channels. The dictionaries are cleared first so a repeated init starts from
    /// empty maps. Only the world group is created active, which matches the default chatType of
    /// WORLD.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        chatChannelBtns.Clear();
        chatChannelFlag.Clear();
        chatChannels.Clear();
        worldChatChannel = new WorldChatChannel();
        InitChatChannel(ProtoEnum.ChatType.WORLD, "Type/Btn_World", worldChatChannel, "Group_World", true);
        guildChatChannel = new GuildChatChannel();
        InitChatChannel(ProtoEnum.ChatType.GUILD, "Type/Btn_Union", guildChatChannel, "Group_Guild");
        privateChatChannel = new PrivateChatChannel();
        InitChatChannel(ProtoEnum.ChatType.PRIVATE, "Type/Btn_Private", privateChatChannel, "Group_Private");
        systemChatChannel = new SystemChatChannel();
        InitChatChannel(ProtoEnum.ChatType.SYSTEM, "Type/Btn_System", systemChatChannel, "Group_System");
        channelGrid = uiPrefab.GetChildControl<UIGrid>("Type");
        UIButtonEx btn_Close = uiPrefab.gameObject.GetChildControl<UIButtonEx>("Btn_Close");
        EventDelegate.Set(btn_Close.onClick, ChatClose);
        chatType = ProtoEnum.ChatType.WORLD;
        // The wallpaper toggle is looked up only when jpCloseWallPaperInfo is set;
        // SetWallPaperValue checks the same flag before it touches closeWallPaper, so the field is
        // used only in the case where it was assigned.
        if (PluginSingleton<VersionMgr>.Instance.jpCloseWallPaperInfo)
        {
            closeWallPaper = uiPrefab.gameObject.GetChildControl<UIToggle>("Tge_Open");
            closeWallPaper.gameObject.SetActive(true);
            closeWallPaper.value = false;
            EventDelegate.Set(closeWallPaper.onChange, CloseWallPaperInfo);
        }
    }

    public UIToggle closeWallPaper;

    /// <summary>
    /// Asks the wallpaper window to update, then stores the toggle as 1 (on) or 0 (off) under the
    /// marquee switch key. SetWallPaperValue reads the key back with a default of 0, so an unset
    /// key shows the toggle off.
    /// </summary>
    public void CloseWallPaperInfo()
    {
        WallpaperInfoWindow.instance.Update();
        PlayerPrefs.SetInt(ConstValue.MARQUEE_SWITCH_KEY, closeWallPaper.value? 1 : 0);
    }

    public void SetWallPaperValue()
    {
        if (!PluginSingleton<VersionMgr>.Instance.jpCloseWallPaperInfo)
        {
            return;
        }
        closeWallPaper.value =PlayerPrefs.GetInt(ConstValue.MARQUEE_SWITCH_KEY, 0) == 1;
    }

    /// <summary>
    /// Wires one tab: it finds the button by path, adds its click handler, initialises the channel
    /// on the object named _channelName, sets its starting visibility from _active, and hides the
    /// flag icon found under the button path.
    /// </summary>
    void InitChatChannel(ProtoEnum.ChatType _type, string _btnName, ChatChannel _chatChannel, string _channelName, bool _active = false)
    {
        chatChannelBtns[_type] = uiPrefab.gameObject.GetChildControl<UIButtonEx>(_btnName);
        // EventDelegate.Set replaces any earlier click handler, so initialising again does not
        // stack callbacks.
        EventDelegate.Set(chatChannelBtns[_type].onClick, (EventDelegate.Callback)(() =>
        {
            // The type changes before GetCurrentGroup runs, so the clicked channel's group is the
            // one marked for refresh before the redraw.
            chatType = _type;
            GetCurrentGroup().isNeedRefresh = true;
            RefreshChatListView();
        }));
        chatChannels[_type] = _chatChannel;
        // The window is passed in so the channel can add its chat panel to subUIPanels.
        chatChannels[_type].Init(this, uiPrefab.gameObject.GetChildControl<Transform>(_channelName).gameObject, _type);
        chatChannels[_type].parent.SetActive(_active);
        chatChannelFlag[_type] = uiPrefab.GetChildControl<Transform>(_btnName + "/Spt_Icon").gameObject;
        chatChannelFlag[_type].SetActive(false);
    }

    /// <summary>
    /// Registers handlers and listeners, loads the friend list, restores the wallpaper toggle and
    /// requests chat info. The guild tab is shown only when guildInfo.sid is nonzero, and the grid
    /// is then repositioned so a hidden tab leaves no gap.
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        ChatMgr.Instance.OnAddChatContent += RefreshAddChatListView;
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 20, OnQueryRemainWorldChatFreeTimes);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 21, OnChat);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 22, OnChatNotify);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 23, OnChatListNotify);
        // OnChatNotify is registered under two packet ids; OnPreClose removes both.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(1, 5, OnChatNotify);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 25, S1219_GuildTD_Help_AskMineInfo);
        WinMsg.RegisterMsg(WinMsgType.UpdateFriendList, OnFriendList);
        privateChatChannel.UpdateFriendList();
        SetWallPaperValue();
        ChatMgr.Instance.Send_ChatInfo(); 
        chatChannelBtns[ProtoEnum.ChatType.GUILD].gameObject.SetActive(PluginSingleton<GuildMgr>.Instance.guildInfo.sid != 0);
        channelGrid.repositionNow = true;
    }

    /// <summary>
    /// Mirrors OnPreOpen with one unregister for each register, so handlers do not pile up over
    /// repeated open and close cycles.
    /// </summary>
    protected override void OnPreClose() 
    {
        base.OnPreClose();
        ChatMgr.Instance.OnAddChatContent -= RefreshAddChatListView;
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 20, OnQueryRemainWorldChatFreeTimes);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 21, OnChat);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 22, OnChatNotify);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 23, OnChatListNotify);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(1, 5, OnChatNotify);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 25, S1219_GuildTD_Help_AskMineInfo);
        WinMsg.UnregisterMsg(WinMsgType.UpdateFriendList, OnFriendList);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Brings the tab toggle, the world counter and the list in line with the stored chatType,
        // including a type set by a Switch call while the window was closed.
        RefreshWnd();
        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.Chat);
        WinMsg.SendMsg(WinMsgType.RefrashFuncAnim, new object[] {UnlockType.Chat.ToString()});
    }

    protected override void OnClose() 
    {
        base.OnClose();
        // On close, DelTag runs for every channel's type.
        foreach (var channel in chatChannels.Values)
        {
            ChatMgr.Instance.DelTag(channel.ChatType);
        }
    }
    
    public override void OnReturn()
    {
        base.OnReturn();
        chatType = ProtoEnum.ChatType.WORLD;
    }

    void SetToggleViewType(ProtoEnum.ChatType _type)
    {
        // Switching a tab from code works by turning its UIToggle on; the Switch methods and
        // RefreshWnd call this before they redraw.
        chatChannelBtns[_type].GetComponent<UIToggle>().value = true;
    }

    /// <summary>
    /// Can be called while the window is closed: it stores the type and the private tag name, and
    /// touches the UI only when hasOpen is true. Otherwise RefreshWnd in OnOpen uses the stored
    /// chatType.
    /// </summary>
    public void SwitchToPrivateChat(string _tagName)
    {
        chatType = ProtoEnum.ChatType.PRIVATE;
        privateChatChannel.TagName = _tagName;
        if (hasOpen)
        {
            SetToggleViewType(chatType);
            RefreshChatListView();
        }
    }

    public void SwitchChatType(ProtoEnum.ChatType _type)
    {
        chatType = _type;
        if (hasOpen)
        {
            SetToggleViewType(chatType);
            RefreshChatListView();
        }
    }

    /// <summary>
    /// Before DoClose, flags each group's _isChatRefresh and hides its Btn_More; WorldChatChannel
    /// does the same reset when the sub-channel changes.
    /// </summary>
    public void ChatClose()
    {
        foreach (var chan in chatChannels.Values)
        {
            chan.chatGroup._isChatRefresh = true;
            chan.chatGroup.Btn_More.gameObject.SetActive(false);
        }

        DoClose();
    }

    public void RefreshWorldChat()
    {
        worldChatChannel.RefreshWorldChat();
    }

    public void RefreshWnd()
    {
        SetToggleViewType(chatType);
        RefreshWorldChat();
        RefreshChatListView();
    }

    /// <summary>
    /// Replays the manager's chatInfos list. Each entry is wrapped by ChatInfo.CreateChatInfo and
    /// appended to the channel keyed by its chatType cast to ChatType.
    /// </summary>
    public void RefreshAddWnd()
    {

        for (int i = 0; i < ChatMgr.Instance.chatInfos.Count; i++)
        {
            ChatInfo _chatInfo = ChatInfo.CreateChatInfo(ChatMgr.Instance.chatInfos[i]);
            chatChannels[(ProtoEnum.ChatType)ChatMgr.Instance.chatInfos[i].chatType].RefreshAddChatListView(_chatInfo);
        }
    }

    /// <summary>
    /// Linear scan comparing each channel's ChatType with chatType; returns null when no channel
    /// matches.
    /// </summary>
    public ChatGroup GetCurrentGroup()
    {
        foreach (var chan in chatChannels.Values)
        {
            if (chan.ChatType == chatType)
            {
                return chan.chatGroup;
            }
        }
        return null;
    }

    /// <summary>
    /// In one pass, the current channel has its unread tag removed, its group shown and its list
    /// rebuilt, while every other channel is hidden. Every flag icon is then set from
    /// GetNewChatCount &gt; 0.
    /// </summary>
    public void RefreshChatListView()
    {
        foreach (var chan in chatChannels.Values)
        {   
            if (chan.ChatType == chatType)
            {
                ChatMgr.Instance.DelTag(chatType);
                chan.parent.SetActive(true);
                // With jpWorldChannel on, only the world channel receives channelID; other
                // channels, and every channel when the flag is off, get 1.
                if (PluginSingleton<VersionMgr>.Instance.jpWorldChannel)
                {
                    if (chan.ChatType != ProtoEnum.ChatType.WORLD)
                    {
                        chan.RefreshChatListView(1);
                    }
                    else
                    {
                        chan.RefreshChatListView(channelID);                    
                    }
                }
                else
                {
                    chan.RefreshChatListView(1);                    
                }
                
               
            }
            else
            {
                chan.parent.SetActive(false);
            }
            chatChannelFlag[chan.ChatType].SetActive(ChatMgr.Instance.GetNewChatCount(chan.ChatType) > 0);
        }
    }

    /// <summary>
    /// Subscribed to OnAddChatContent in OnPreOpen; sends one new message to the channel keyed by
    /// its chatType.
    /// </summary>
    public void RefreshAddChatListView(ChatInfo _chatInfo)
    {
        chatChannels[(ProtoEnum.ChatType) _chatInfo.chatType].RefreshAddChatListView(_chatInfo);
    }
    
    private void OnQueryRemainWorldChatFreeTimes(NetworkPacket _msg)
    {
        RefreshWorldChat();
    }
    
    /// <summary>
    /// A successful reply refreshes the whole window. A failed one shows the friend-offline notice
    /// only if the private channel marked the send as private. isSendPrivateMsg is reset in both
    /// cases.
    /// </summary>
    private void OnChat(NetworkPacket _msg)
    {
        var _result = _msg.GetPacketData<S_Chat.data>();
        if (_result.success)
        {
            RefreshWnd();
        }
        else
        {
            if (privateChatChannel.isSendPrivateMsg)
            {
                GameMessage.ShowSystemNotice(GameMessage.GetLang("FriendNoOnline"), MessageWindowType.Red);
            }
        }
        privateChatChannel.isSendPrivateMsg = false;
    }
    
    private void OnChatNotify(NetworkPacket _msg)
    {
        // The refresh is deferred: it is added to WindowManager's onUpdate as a one-shot delegate,
        // so it runs once on a later update rather than inside the packet handler.
        EventDelegate.Add(WindowManager.Instance.onUpdate, (EventDelegate.Callback) (() =>
        {
            RefreshWnd();
        }), true);
    }
    
    /// <summary>
    /// Appends the manager's stored entries before the full redraw.
    /// </summary>
    private void OnChatListNotify(NetworkPacket _msg)
    {
        RefreshAddWnd();
        RefreshWnd();
    }

    /// <summary>
    /// On success it stores the received mine info on TDInfoWindow, then opens the TD window at
    /// once if the scene is the main city. Otherwise it returns to the main city and queues
    /// OpenTDWindow as a one-shot on the resource bar's open callback. Any other result shows the
    /// enum name as a message.
    /// </summary>
    private void S1219_GuildTD_Help_AskMineInfo(NetworkPacket _msg)
    {
        var _data = _msg.GetPacketData<S_GuildTD_Help_AskMineInfo.data>();
        if (_data.result == ProtoEnum.GeneralErrorResult.Success)
        {
            TDInfoWindow.instance.currentInvited = new TDMineInfo();
            TDInfoWindow.instance.currentInvited.SetData(_data.info);
            if (StageMgr.Instance.GameScene == GameStage.MainCity)
            {
                DefaultOpen.OpenTDWindow();
            }
            else
            {
                MainWindow.instance.ReturnCityMainWindow();
                EventDelegate.Add(PlayerResourceBarWindow.instance.OnOpenCallBack,
                    (EventDelegate.Callback) DefaultOpen.OpenTDWindow, true);
            }
        }
        else
        {
            GameMessage.ShowMessage(_data.result.ToString());
        }
    }

    /// <summary>
    /// Handles the UpdateFriendList window message registered in OnPreOpen.
    /// </summary>
    private void OnFriendList(object[] _objs)
    {
        privateChatChannel.UpdateFriendList();
    }
}

/// <summary>
/// Base for each tab. It binds the input box, the send button and the hold-to-record voice button
/// inside the tab root, and owns a ChatGroup that draws the message list. Subclasses override Init,
/// OnClickSendChat and OnSendVoice to add rules for their type.
/// </summary>
public class ChatChannel : UIGroup
{
    public ChatGroup chatGroup;
    protected UIButtonEx sendChatBtn;
    protected UIInputEx inputText;
    protected UIEventTrigger recordVoice;
    protected ProtoEnum.ChatType chatType;
    /// <summary>
    /// Voice cooldown in seconds after an upload result; subclasses set it from GeneralDefine, and
    /// the base leaves it at 0.
    /// </summary>
    protected float voiceInterval;
    /// <summary>
    /// RealTime moment before which RecordStart refuses to record; OnUploadFileResult sets it.
    /// </summary>
    protected float voiceSendTime;

    /// <summary>
    /// Normal is idle, Pressed is recording, and ReleaseToCancel means the finger has dragged far
    /// enough that releasing discards the recording.
    /// </summary>
    public enum State
    {
        Normal,
        Pressed,
        ReleaseToCancel
    }
     
    /// <summary>
    /// These are static, so every channel shares them: they hold the latest recording's results,
    /// and SendVoice posts only when both finish flags are true.
    /// </summary>
    public static bool uploadFinish = false;
    public static bool speechFinish = false;
    public static string fileUrl = string.Empty;  
    public static string fileId = string.Empty;
    public static string voiceMsg=string.Empty;
    public static uint voiceTime = 0;
    private State mState;
    public Vector2 moveDistance = Vector2.zero;
    public ProtoEnum.ChatType ChatType { get { return chatType; } }
    /// <summary>
    /// Millisecond timestamp of the last accepted text send; WorldChatChannel checks it against the
    /// send interval.
    /// </summary>
    protected long SendTime { get; set; }

    /// <summary>
    /// Submitting the input and clicking the send button both go to OnClickSendChat. The voice
    /// button is shown only when voice is supported and closeYunvaVoice is false.
    /// </summary>
    public virtual void Init(ChatWindow _win, GameObject _uiPrefab, ProtoEnum.ChatType _chatType)
    {
        InitGroup(_uiPrefab);
        chatType = _chatType;
        chatGroup = new ChatGroup();
        chatGroup.InitGroup(_uiPrefab);
        chatGroup.chatType = _chatType;
        _win.subUIPanels.Add(chatGroup.chatPanel);
        inputText = _uiPrefab.GetChildControl<UIInputEx>("Ipt_NewName");
        EventDelegate.Set(inputText.onSubmit, OnClickSendChat);
        inputText.value = string.Empty;
        sendChatBtn = _uiPrefab.GetChildControl<UIButtonEx>("Btn_Send");
        EventDelegate.Set(sendChatBtn.onClick, OnClickSendChat);
        recordVoice =
            _uiPrefab.GetChildControl<Transform>("Btn_RecordVoice").gameObject.AddMissingComponent<UIEventTrigger>();

        UIEventListener.Get(recordVoice.gameObject).onDrag = OnDrag;
        EventDelegate.Add(recordVoice.onPress, RecordStart);
        EventDelegate.Add(recordVoice.onRelease, StopRecord);
        recordVoice.gameObject.SetActive(!PluginSingleton<VersionMgr>.Instance.closeYunvaVoice&&PluginSingleton<VersionMgr>.Instance.suppportVoice);
    }

    public void RefreshChatListView(int _channel = 1)
    {
        // Rebuilds the group from the manager's full list for this channel's chatType.
        chatGroup.RefreshList(ChatMgr.Instance.GetChatInfoList(chatType));
    }

    public virtual void RefreshAddChatListView(ChatInfo _chatInfo)
    {
        chatGroup.AddChatList(_chatInfo);
    }

    /// <summary>
    /// Null or empty input does nothing; otherwise the text is sent with the given target, tag and
    /// channel, and the box is cleared.
    /// </summary>
    protected virtual void SendChat(long _toCid = 0, string _tagName = "", int _channel = 0)
    {
        if (string.IsNullOrEmpty(inputText.value))
        {
            return;
        }

        ChatMgr.Instance.Send_Chat(chatType, inputText.value, _toCid, _tagName, _channel);
        inputText.value = string.Empty;
    }

    protected virtual void OnClickSendChat()
    {
        SendChat();
    }

    /// <summary>
    /// Maps each state to the voice overlay: Normal closes it, while Pressed and ReleaseToCancel
    /// switch its view.
    /// </summary>
    private void SetState(State currentstate)
    {
        mState = currentstate;
        switch (mState)
        {
            case State.Normal:
                BaseWindowWrapper<VoiceChatWindow>.Close();
                break;
            case State.Pressed:
                BaseWindowWrapper<VoiceChatWindow>.instance.ViewPress();
                break;
            case State.ReleaseToCancel:
                BaseWindowWrapper<VoiceChatWindow>.instance.ViewRelease();
                break;
        }
    }

    /// <summary>
    /// Drags count only while Pressed. Deltas add up from zero (RecordStart resets the sum), and
    /// once the total offset reaches 120 the state becomes ReleaseToCancel. For example, (70,0)
    /// then (0,100) gives a magnitude of about 122. After that, further drags return early.
    /// </summary>
    private void OnDrag(GameObject _go, Vector2 _delta) {
        if (mState != State.Pressed) {
            return;
        }
        moveDistance += _delta;
        if (moveDistance.magnitude>=120f)
        {
            Debug.LogError("准备取消说话:" + moveDistance.magnitude + "       " + moveDistance.sqrMagnitude);
            SetState(State.ReleaseToCancel);
        }
    }

    /// <summary>
    /// Recording is refused while the cooldown runs, and the remaining seconds are shown rounded
    /// up, so 2.3 s left shows 3. Otherwise the voice manager logs in and starts recording in its
    /// callback, and a 15 s timer calls StopRecord to cap the length.
    /// </summary>
    protected virtual void RecordStart()
    {
        if (RealTime.time < voiceSendTime)
        {
            GameMessage.ShowMessage("WaringVoiceTime", Mathf.CeilToInt(voiceSendTime - RealTime.time));
            return;
        }

        moveDistance = Vector2.zero;
        PluginSingleton<YunVaLogicMgr>.Instance.Login(LoginMgr.Instance.userId, LoginMgr.Instance.userName,LoginMgr.Instance.selectServer,StartAudioRecord);
        TimerCallBack.StartTimer("YunVaVoiceCutDown", 15f, StopRecord);
    }

    protected void StartAudioRecord(object obj)
    {
        SetState(State.Pressed);
        PluginSingleton<YunVaLogicMgr>.Instance.StartAudioRecord();
    }

    /// <summary>
    /// Runs on button release and from the 15 s timer. In Pressed or Normal state it resets both
    /// finish flags and stops with the three result callbacks; in ReleaseToCancel it stops with
    /// null callbacks, so nothing is sent. It always ends in Normal, which closes the overlay, and
    /// stops the timer.
    /// </summary>
    protected void StopRecord()
    {
        if (mState == State.Pressed || mState == State.Normal)
        {
            uploadFinish = false;
            speechFinish = false;
            PluginSingleton<YunVaLogicMgr>.Instance.StopAudioRecord(GetVoiceTime, OnUploadFileResult, SpeechVoiceResult);
        }
        else if (mState == State.ReleaseToCancel)
        {
            Debug.LogError("录音取消了");
            PluginSingleton<YunVaLogicMgr>.Instance.StopAudioRecord(null, null, null);
        }
        SetState(State.Normal);
        TimerCallBack.StopTimer("YunVaVoiceCutDown");
    }

    protected void GetVoiceTime(uint _time)
    {
        voiceTime = _time;
    }

    /// <summary>
    /// The cooldown starts whenever an upload result arrives, success or not. Only result 0 with
    /// percent of at least 100 stores the URL and id, marks the upload finished and tries to send.
    /// </summary>
    protected void OnUploadFileResult(ImUploadFileResp obj)
    {
        voiceSendTime = RealTime.time + voiceInterval;
        if (obj.result==0)
        {
           
            if (obj.percent >= 100)
            {
                uploadFinish = true;
                fileUrl = obj.fileurl;
                fileId = obj.fileid;    
                Debug.LogError("录音上传成功....."+":"+obj.fileurl+"          "+obj.fileid);
                OnSendVoice();
            }     
        }
        else
        {
            Debug.LogError("录音发送失败..."+":"+obj.msg);
        }
        

    }

    /// <summary>
    /// Marks speech finished whatever the outcome; on failure voiceMsg gets a fixed fallback text.
    /// Both result callbacks call OnSendVoice, so whichever arrives second triggers the actual
    /// send.
    /// </summary>
    protected void SpeechVoiceResult(ImSpeechStopResp obj)
    {
        speechFinish = true;
        if (obj.result == 0)
        {
            voiceMsg=(obj.text);            
            Debug.LogError("语音识别成功..."+":"+obj.text);
        }
        else
        {
            voiceMsg = "无法识别语音";
            Debug.LogError("语音识别失败...:" + obj.msg);
        }
        OnSendVoice();
    }

    protected virtual void OnSendVoice()
    {
        SendVoice();
    }

    /// <summary>
    /// The message is a fixed prefix followed by the file URL, file id, recognised text and
    /// duration, each separated by "||".
    /// </summary>
    protected void SendVoice(long _toCid = 0, string _tagName = "")
    {
        if (uploadFinish && speechFinish)
        {
            ChatMgr.Instance.Send_Chat(ChatType, "dmyx://voice||"+fileUrl+"||"+fileId+ "||"+voiceMsg+"||"+voiceTime, _toCid, _tagName);
        }
    }
}
