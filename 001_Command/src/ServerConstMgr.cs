/*
 * Holds server game constants as strings keyed by DBConstGameType, with the version the server
 * last reported. Init registers handlers for a full-list reply and for single-value changes, and
 * Clear unregisters them. A full reply clears the table and stores each value by position; a
 * change updates one entry. Both record the version that Send_QueryDBConst sends with its query.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerConstMgr : Singleton<ServerConstMgr>
{
    /// <summary>
    /// Stays 0 until the first reply arrives.
    /// </summary>
    public int version = 0;

    public Dictionary<DBConstGameType, string> constList = new Dictionary<DBConstGameType, string>();

    public ServerConstMgr()
    {
    }

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 1, new ProtolHandler.NetMessageHandler(OnQueryDBConstGame), true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 2, new ProtolHandler.NetMessageHandler(DBConstGameValueChg), true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 1, new ProtolHandler.NetMessageHandler(OnQueryDBConstGame));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 2, new ProtolHandler.NetMessageHandler(DBConstGameValueChg));
    }

    private void OnQueryDBConstGame(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<c2g.S_QueryDBConstGame.data>();
        version = data.version;
        // A full reply replaces the table, so constants it no longer contains are dropped.
        constList.Clear();

        for (int i = 0; i < data.values.Count; i++)
        {
            // Positions are 1-based: values[0] is stored under the enum value 1.
            AddOrUpdate(i + 1, data.values[i]);
        }
    }

    private void DBConstGameValueChg(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<c2g.S_DBConstGameValueChg.data>();
        version = data.version;

        AddOrUpdate(data.index, data.value);
    }

    private void AddOrUpdate(int index, string value)
    {
        // Parsing the number's string gives the enum value with that number; a number with no
        // named member still parses, to an unnamed value.
        var type = (DBConstGameType)System.Enum.Parse(typeof(DBConstGameType), index.ToString());
        if (constList.ContainsKey(type))
        {
            constList[type] = value;
        }
        else
        {
            constList.Add(type, value);
        }

        // Setting OnlineRewardSwitch to "1", by a full reply or a change, triggers an
        // online-reward refresh request.
        if (type == DBConstGameType.OnlineRewardSwitch && value.Equals("1"))
        {
            Singleton<OnlineRewardMgr>.Instance.SendRefreshOnlineAwardInfo();
        }
    }

    public string GetValue(DBConstGameType type)
    {
        if (constList.ContainsKey(type))
        {
            return constList[type];
        }
        // Returns an empty string for a constant not yet received.
        return string.Empty;
    }

    public void Send_QueryDBConst()
    {
        // Sends the last recorded version, which is 0 before any reply.
        Launch.session.Send(c2g.make_C1101_QueryDBConstGame.Make(version));
    }

}
