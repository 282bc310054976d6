using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's settings kept on the game server: client data slots (eGameSetting), head icons
/// and borders, and the rename and purchase-limit counters, filled from the server's replies.
/// The first commit names no request message for client data, icons, borders or renames, so the
/// Send methods log the request and send nothing until those messages are defined.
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

    public void Init()
    {
        Release();
    }

    public void Release()
    {
        borderList.Clear();
        headerIconList.Clear();
        clientData.Clear();
        changeNameNum = 0;
        hasBuyCardLimitNum = 0;
        hasBuyEquipLimitNum = 0;
        hasBuyGemLimitNum = 0;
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
        Debug.LogWarning("GameSettingMgr: no message defined to update client data " + _setting);
    }

    public void SendRequestClientData(eGameSetting _setting)
    {
        Debug.LogWarning("GameSettingMgr: no message defined to request client data " + _setting);
    }

    public void Send_GetPlayerBorderList()
    {
        Debug.LogWarning("GameSettingMgr: no message defined to request the border list");
    }

    public void SendChangePlayerName(string _name)
    {
        Debug.LogWarning("GameSettingMgr: no message defined to change the name");
    }

    public void SendChangePlayerIcon(int _iconId)
    {
        Debug.LogWarning("GameSettingMgr: no message defined to change the icon");
    }
}
