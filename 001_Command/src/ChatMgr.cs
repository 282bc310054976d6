/*
 * Keeps the client's chat state: a history of up to 30 messages per chat type, unread counts per
 * type, system notices, and the remaining free world-chat count. Init registers the packet
 * handlers and Clear removes the same delegates, so the two must stay paired. ClearChatData must
 * run before any message arrives, because AddChatContent, AddTag and GetNewChatCount index the
 * per-type dictionaries directly and only ClearChatData creates their keys. Incoming chat packets
 * are converted to ChatInfo, de-duplicated, word-filtered and stored by AddChatContent. AddTag
 * then updates the unread count that the red-dot total in GetNewChatCount sums.
 */
using c2g;
using core;
using System;
using System.Collections.Generic;
using ProtoEnum = core.ProtoEnum;

public class ChatMgr : Singleton<ChatMgr>
{
    private const int MAX_SHOW_CHAT_NUM = 30;

    /// <summary>
    /// History per chat type. AddChatContent keeps each list at no more than MAX_SHOW_CHAT_NUM
    /// entries, oldest first.
    /// </summary>
    private Dictionary<ProtoEnum.ChatType, List<ChatInfo>> chatChannelsDict = new Dictionary<ProtoEnum.ChatType, List<ChatInfo>>();
    /// <summary>
    /// Keyed by the world channel ids in RefWorldChannel.refWorldChannel. GetChatInfoList reads it
    /// for Public chat only when jpWorldChannel is on.
    /// </summary>
    private Dictionary<int, List<ChatInfo>> worldChannelsDict = new Dictionary<int, List<ChatInfo>>();
    /// <summary>
    /// Unread message count per chat type. AddTag raises it, and DelTag or an open chat window on
    /// that type resets it to 0.
    /// </summary>
    private Dictionary<ProtoEnum.ChatType, int> newChatCount = new Dictionary<ProtoEnum.ChatType, int>();

    public string privateChatObj;
    public bool isShowChatInfo = false;
    public int remainWorldChatTimes;
    public List<ChatInfo> systemNotice = new List<ChatInfo>();
    public List<core.ChatInfo.data> chatInfos = new List<core.ChatInfo.data>();
    /// <summary>
    /// SHA-256 hashes of messages already stored. Only ClearChatData empties it, so a repeat of an
    /// earlier message is dropped for the whole session.
    /// </summary>
    private List<string> strHash = new List<string>();
    // 聊天判断重复使用    
    public bool isNeedRefresh = false;
    /// <summary>
    /// Raised after a message is stored in a channel list. It is not raised for system notices.
    /// </summary>
    public Action<ChatInfo> OnAddChatContent;

    public void Init()
    {
        // Each handler is bound to a (module, id) pair. Clear must pass the same pairs and the
        // same method groups for the removal to match.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 19, OnResetWorldChatFreeTimes);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 20, OnQueryRemainWorldChatFreeTimes);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 21, OnChat);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 22, OnChatNotify);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 23, OnChatListNotify);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 24, OnLoadRecentChatRecords);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(1, 5, OnUniverseMessage);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 19, OnResetWorldChatFreeTimes);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 20, OnQueryRemainWorldChatFreeTimes);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 21, OnChat);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 22, OnChatNotify);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 23, OnChatListNotify);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 24, OnLoadRecentChatRecords);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(1, 5, OnUniverseMessage);
    }

    /// <summary>
    /// Forgets the chat of the last account (on a new login): every channel's history starts empty
    /// with no unread messages, and the system notices, private-chat target and duplicate check are
    /// reset.
    /// </summary>
    public void ClearChatData()
    {
        chatChannelsDict.Clear();
        newChatCount.Clear();
        // Every value of ChatType gets an empty list and a zero count. Later lookups by any type
        // then cannot fail on a missing key.
        foreach (ProtoEnum.ChatType type in Enum.GetValues(typeof(ProtoEnum.ChatType)))
        {
            chatChannelsDict[type] = new List<ChatInfo>();
            newChatCount[type] = 0;
        }
        worldChannelsDict.Clear();
        foreach (int channel in RefWorldChannel.refWorldChannel.Keys)
        {
            worldChannelsDict[channel] = new List<ChatInfo>();
        }
        systemNotice.Clear();
        chatInfos.Clear();
        strHash.Clear();
        privateChatObj = null;
        remainWorldChatTimes = 0;
        isNeedRefresh = false;
    }

    /// <summary>
    /// Sums the unread counts of all types for a single badge. For example, 2 private, 0 world and
    /// 3 guild messages give 5.
    /// </summary>
    public int GetNewChatCount()
    {
        int newChat = 0;
        foreach (int count in newChatCount.Values)
        {
            newChat += count;
        }
        return newChat;
    }
    /// <summary>
    /// Throws KeyNotFoundException if ClearChatData has not yet filled the dictionary.
    /// </summary>
    public int GetNewChatCount(ProtoEnum.ChatType _type)
    {
        return newChatCount[_type];
    }

    public void AddTag(ProtoEnum.ChatType _type)
    {
        
        // A message for the channel the open chat window is showing counts as read at once, so the
        // count is reset instead of raised.
        if ( BaseWindowWrapper<ChatWindow>.instance.hasOpen && BaseWindowWrapper<ChatWindow>.instance.chatType == _type)
        {
            DelTag(_type);
            return;
        }
        //0.8增加开关 屏蔽聊天红点和聊天弹框
        bool flagOpen = false;
        // Only private, world and guild chat can raise a count, and only while their VersionMgr
        // switch is on. Every other type leaves flagOpen false and is never counted.
        switch (_type)
        {
            case ProtoEnum.ChatType.PrivateToPlayer:
                flagOpen = PluginSingleton<VersionMgr>.Instance.openPrivateChatFlag;
                break;
            case ProtoEnum.ChatType.Public: // 世界 
                flagOpen = PluginSingleton<VersionMgr>.Instance.openWorldChatFlag;
                break;
            case ProtoEnum.ChatType.Guild: 
                flagOpen = PluginSingleton<VersionMgr>.Instance.openGuildChatFlag;
                break;
        }
        if (flagOpen)
        {
            newChatCount[_type]++;
        }
    }

    public void DelTag( ProtoEnum.ChatType _type)
    {
        newChatCount[_type] = 0;
    }

    void OnResetWorldChatFreeTimes(CrystalNetClient.NetworkPacket _msg)
    {
        S_ResetWorldChatFreeTimes.data _data = _msg.GetPacketData<S_ResetWorldChatFreeTimes.data>();
        // On success, re-sends the remaining-times query so remainWorldChatTimes can be refreshed.
        // On failure, shows the not-enough-crystal notice.
        if (_data.success)
        {
            Launch.session.Send(make_C0214_QueryRemainWorldChatFreeTimes.Make());
        }
        else
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("NoEnough_Crystal"), MessageWindowType.SystemPrompt);
        }
    }

    void OnQueryRemainWorldChatFreeTimes(CrystalNetClient.NetworkPacket _msg)
    {
        S_QueryRemainWorldChatFreeTimes.data _data = _msg.GetPacketData<S_QueryRemainWorldChatFreeTimes.data>();
        remainWorldChatTimes = _data.times;
    }

    void OnChat(CrystalNetClient.NetworkPacket _msg)
    {

    }

    void OnChatNotify(CrystalNetClient.NetworkPacket _msg)
    {
        S_ChatNotify.data _data = _msg.GetPacketData<S_ChatNotify.data>();
        ChatInfo _chatInfo = ChatInfo.CreateChatInfo(_data.chatInfo);
        ProtoEnum.ChatType chatType = (ProtoEnum.ChatType)_data.chatInfo.chatType;
        AddChatContent(chatType, _chatInfo);

        AddTag(chatType);

        if (_chatInfo.message.StartsWith("ixdalor://") == false)
        {
            if ((chatType == ProtoEnum.ChatType.Public) || (chatType == ProtoEnum.ChatType.PrivateToPlayer))
            {
                BaseWindowWrapper<WallpaperInfoWindow>.instance.AddChatInfo(_chatInfo.message, _chatInfo.name, _chatInfo.vipLevel, chatType);
            }
        }
    }  
    

    void OnChatListNotify(CrystalNetClient.NetworkPacket _msg)
    {
        S_ChatListNotify.data _data = _msg.GetPacketData<S_ChatListNotify.data>();
        // Each entry goes through the same store-then-count path as a single notify, so duplicates
        // within the list are dropped by AddChatContent.
        for (int i = 0; i < _data.chatInfo.Count; i++)
        {
            ChatInfo _chatInfo = ChatInfo.CreateChatInfo(_data.chatInfo[i]);
            ProtoEnum.ChatType chatType = (ProtoEnum.ChatType)_data.chatInfo[i].chatType;
            AddChatContent(chatType, _chatInfo);
            AddTag(chatType);
        }
    }

    void OnLoadRecentChatRecords(CrystalNetClient.NetworkPacket _msg)
    {
        S_LoadRecentChatRecords.data _data = _msg.GetPacketData<S_LoadRecentChatRecords.data>();
        foreach (core.ChatInfo.data info in _data.chatInfoList)
        {
            ChatInfo _chatInfo = ChatInfo.CreateChatInfo(info);
            AddChatContent((ProtoEnum.ChatType)info.chatType, _chatInfo);
            AddTag((ProtoEnum.ChatType)info.chatType);
        }
    }

    void OnUniverseMessage(CrystalNetClient.NetworkPacket _msg)
    {
        S_SendUniverse.data _data = _msg.GetPacketData<S_SendUniverse.data>();
        core.ChatInfo.data _info = new core.ChatInfo.data();
        // Only messageType 2 is turned into a system notice. Any other universe message is
        // ignored.
        if (_data.messageType == 2)
        {
            _info.chatType = 1;
            if (_data != null && _data.messages != null)
            {
                // The key is compared ignoring case. A GM announcement uses only its first
                // message, with "&nbsp;" turned into spaces, and is dropped when clientType is 2.
                if (string.Compare("webGmAnnouncement", _data.key, true) == 0)   // GM发布的公告
                {
                    if (_data.clientType == 2) return;
                    string comt = _data.messages[0].Replace("&nbsp;", " ");
                    
                    _info.message = comt;
                }
                else
                {
                    _info.message = GameMessage.GetSystemMessage(_data.key, _data.messages.ToArray());
                }
                // The notice is stamped with the local receive time, not a server time.
                _info.sendTime = TimeUtil.ToUTC(DateTime.Now.ToLocalTime());
                _info.senderName = string.Empty;
                // Inserting at index 0 keeps the newest notice first. Notices skip AddChatContent,
                // so they get no duplicate check, no word filter and no 30-entry cap.
                systemNotice.Insert(0, ChatInfo.CreateChatInfo(_info));
                AddTag((ProtoEnum.ChatType)_info.chatType);
            }
        }
    }
    

    public void Send_Chat(ProtoEnum.ChatType chatType, string content, long toCId = 0, string tagName = "", int channel = 0)
    {
        if (chatType == ProtoEnum.ChatType.PrivateToPlayer)
        {
            // Remembers the last private-chat target by name. ClearChatData resets it to null.
            privateChatObj = tagName;
        }
        Launch.session.Send(make_C0215_Chat.Make(chatType, content, toCId, tagName, 0));
    }

    public void Send_ChatInfo()
    {
        Launch.session.Send(make_C0214_QueryRemainWorldChatFreeTimes.Make());
    }

    public void Send_RequirePrivateHistory()
    {
        Launch.session.Send(make_C0218_LoadRecentChatRecords.Make());
    }

    public void Send_GetLatestChatMsg()
    {
        Launch.session.Send(make_C1715_GetLatestChatMsg.Make());
    }

    /// <summary>
    /// Returns a new List copy, so callers can sort or trim it without touching the stored history.
    /// The ChatInfo objects themselves are shared.
    /// </summary>
    public List<ChatInfo> GetChatInfoList(ProtoEnum.ChatType _type, int _channel = 1)
    {
        if (PluginSingleton<VersionMgr>.Instance.jpWorldChannel)
        {
            if (_type != ProtoEnum.ChatType.Public)
            {
                return new List<ChatInfo>(chatChannelsDict[_type]);
            }
            else
            {

                return new List<ChatInfo>(worldChannelsDict[_channel]);
            }
        }
        else
        {
            return new List<ChatInfo>(chatChannelsDict[_type]);
        }
    }

    public void AddChatContent(ProtoEnum.ChatType chatType, ChatInfo _chatInfo, bool _filterWord = true)
    {
        // The hash is taken before word filtering, so two messages that differ only in filtered
        // words are still treated as distinct.
        string m_hash = Converter.getSHA256Hash(_chatInfo.content + _chatInfo.sendTime + _chatInfo.message);
        if (strHash.Contains(m_hash))
            return;
        else
            strHash.Add(m_hash);

        if (_filterWord)
        {
           _chatInfo.message = PluginSingleton<FilterWord>.Instance.FilterContent(_chatInfo.message);//屏蔽词汇过滤
        }
        // Drops the oldest message once the cap is reached. For example, with 30 stored, the 31st
        // removes index 0 and the count stays 30.
        if (chatChannelsDict[chatType].Count >= MAX_SHOW_CHAT_NUM)
        {
            chatChannelsDict[chatType].RemoveAt(0);
        }
        chatChannelsDict[chatType].Add(_chatInfo);
        if (OnAddChatContent != null)
            OnAddChatContent(_chatInfo); 
    }
}
