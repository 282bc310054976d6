using System.Collections.Generic;
using UnityEngine;
using c2g;
using CrystalNetClient;

/// <summary>
/// The player's settings kept on the game server: client data slots (eGameSetting), head icons
/// and borders, and the rename and purchase-limit counters, filled from the server's replies
/// (main id 0x0b); it sets the card, equipment and gem limits from the purchases.
/// </summary>
public class GameSettingMgr : PluginSingleton<GameSettingMgr>
{
    /// <summary>
    /// Client data slots the server keeps for the player.
    /// </summary>
    public enum eGameSetting
    {
        egs_lang,
        BI_LOGIN_TIME,
        MARQUEE_COUNT,
        NEW_FUNCTION_TIP,
        SG_STORY_DATA,
    }

    /// <summary>
    /// Ids of the head borders the player owns.
    /// </summary>
    public List<int> borderList = new List<int>();

    /// <summary>
    /// Head icons the player can pick, by icon type.
    /// </summary>
    public Dictionary<byte, List<int>> headerIconList = new Dictionary<byte, List<int>>();

    /// <summary>
    /// Renames done so far; the first is free.
    /// </summary>
    public int changeNameNum = 0;

    public int hasBuyCardLimitNum = 0;
    public int hasBuyEquipLimitNum = 0;
    public int hasBuyGemLimitNum = 0;

    /// <summary>
    /// Last value of each client data slot, as sent or received.
    /// </summary>
    public Dictionary<eGameSetting, string> clientData = new Dictionary<eGameSetting, string>();

    const int Main = 0x0b;

    public void Init()
    {
        Release();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 3, OnQueryClientData, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 4, OnGetPlayerBorderList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 5, OnChangePlayerName, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 6, OnBuyGridLimit, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 8, OnChangePlayerIcon, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(Main, 9, OnHeaderIconList, true);
        SetGridLimits();
    }

    public void Release()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 3, OnQueryClientData);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 4, OnGetPlayerBorderList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 5, OnChangePlayerName);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 6, OnBuyGridLimit);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 8, OnChangePlayerIcon);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(Main, 9, OnHeaderIconList);
        borderList.Clear();
        headerIconList.Clear();
        clientData.Clear();
        changeNameNum = 0;
        hasBuyCardLimitNum = 0;
        hasBuyEquipLimitNum = 0;
        hasBuyGemLimitNum = 0;
    }

    void OnQueryClientData(NetworkPacket _msg)
    {
        S_QueryClientData.data data = _msg.GetPacketData<S_QueryClientData.data>();
        clientData[(eGameSetting)data.type] = data.value;
        // The last story played (empty for a new player: none) is where the level stories go on.
        if ((eGameSetting)data.type == eGameSetting.SG_STORY_DATA)
        {
            int storyId;
            int.TryParse(data.value, out storyId);
            WinMsg.SendMsg(WinMsgType.SetStoryData, storyId);
        }
    }

    void OnGetPlayerBorderList(NetworkPacket _msg)
    {
        S_GetPlayerBorderList.data data = _msg.GetPacketData<S_GetPlayerBorderList.data>();
        borderList.Clear();
        borderList.AddRange(data.borderList);
    }

    /// <summary>
    /// An accepted rename counts; the new name itself arrives with the player's name change.
    /// </summary>
    void OnChangePlayerName(NetworkPacket _msg)
    {
        S_ChangePlayerName.data data = _msg.GetPacketData<S_ChangePlayerName.data>();
        if (data.ret == core.ProtoEnum.SettingResult.SUCCESS)
            changeNameNum = data.changeNameNum;
    }

    /// <summary>
    /// Counts the storage purchases of each kind.
    /// </summary>
    void OnBuyGridLimit(NetworkPacket _msg)
    {
        S_BuyGridLimit.data data = _msg.GetPacketData<S_BuyGridLimit.data>();
        if (data.ret != core.ProtoEnum.SettingResult.SUCCESS)
            return;
        switch (data.type)
        {
            case core.ProtoEnum.SettingType.BuyMyCardLimit:
                hasBuyCardLimitNum = data.buyNum;
                break;
            case core.ProtoEnum.SettingType.BuyMyEquipLimit:
                hasBuyEquipLimitNum = data.buyNum;
                break;
            case core.ProtoEnum.SettingType.BuyMyGemLimit:
                hasBuyGemLimitNum = data.buyNum;
                break;
        }
        SetGridLimits();
    }

    /// <summary>
    /// The room for cards, equipment and gems: the starting room (RefFactor OwnLimitCard,
    /// OwnLimitEquip, OwnLimitGem) and what each purchase adds (the same key with "Add").
    /// </summary>
    void SetGridLimits()
    {
        PluginSingleton<CardListMgr>.Instance.limitCardNum = GridLimit("OwnLimitCard", hasBuyCardLimitNum);
        PluginSingleton<ItemMgr>.Instance.limitEquipNum = GridLimit("OwnLimitEquip", hasBuyEquipLimitNum);
        PluginSingleton<ItemMgr>.Instance.limitGemNum = GridLimit("OwnLimitGem", hasBuyGemLimitNum);
    }

    static int GridLimit(string _key, int _buyNum)
    {
        return RefFactor.GetRefFactor(_key).Value + _buyNum * RefFactor.GetRefFactor(_key + "Add").Value;
    }

    void OnChangePlayerIcon(NetworkPacket _msg)
    {
        S_ChangePlayerIcon.data data = _msg.GetPacketData<S_ChangePlayerIcon.data>();
        if (data.ret == core.ProtoEnum.SettingResult.SUCCESS)
            PluginSingleton<PlayerInforMgr>.Instance.ChangePlayerIcon(data.iconId);
    }

    void OnHeaderIconList(NetworkPacket _msg)
    {
        S_HeaderIconList.data data = _msg.GetPacketData<S_HeaderIconList.data>();
        List<int> list = GetHeaderIconList((byte)data.iconType);
        list.Clear();
        list.AddRange(data.iconList);
    }

    public List<int> GetHeaderIconList(byte _iconType)
    {
        List<int> list = null;
        if (!headerIconList.TryGetValue(_iconType, out list))
        {
            list = new List<int>();
            headerIconList.Add(_iconType, list);
        }
        return list;
    }

    public void SendUpdateClientData(eGameSetting _setting, string _value)
    {
        clientData[_setting] = _value;
        Session.session.Send(make_C0b02_UpdateClientData.Make((int)_setting, _value));
    }

    public void SendRequestClientData(eGameSetting _setting)
    {
        Session.session.Send(make_C0b03_QueryClientData.Make((int)_setting));
    }

    public void Send_GetPlayerBorderList()
    {
        Session.session.Send(make_C0b04_GetPlayerBorderList.Make());
    }

    public void SendChangePlayerName(string _name)
    {
        Session.session.Send(make_C0b05_ChangePlayerName.Make(_name));
    }

    public void SendChangePlayerIcon(int _iconId)
    {
        Session.session.Send(make_C0b08_ChangePlayerIcon.Make(_iconId));
    }
}
