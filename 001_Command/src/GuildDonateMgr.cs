using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// The guild buildings (level and gathered donation) and the player's donations today, filled by
/// the building replies (main id 18, subs 0 to 3); the donate window registers the same ids and
/// reads the caches after these handlers.
/// </summary>
public class GuildDonateMgr : PluginSingleton<GuildDonateMgr>
{
    Dictionary<GuildBuildingType, GuildBuildingInfo> buildingList = new Dictionary<GuildBuildingType, GuildBuildingInfo>();
    Dictionary<GuildBuildingType, BuildingDonateTimes> donateTimesList = new Dictionary<GuildBuildingType, BuildingDonateTimes>();

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 0, S1200_GuildBuildingInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 1, S1201_GuildBuildingDonate, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 2, S1202_GuildBuildingDonateTimes, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 3, S1203_GuildReceiveWelfare, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 0, S1200_GuildBuildingInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 1, S1201_GuildBuildingDonate);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 2, S1202_GuildBuildingDonateTimes);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 3, S1203_GuildReceiveWelfare);
        buildingList.Clear();
        donateTimesList.Clear();
    }

    /// <summary>
    /// The building of that type; one the server has not reported yet stands at the lowest level
    /// of the GuildBuildingLevel table with nothing donated.
    /// </summary>
    public GuildBuildingInfo GetBuildingInfo(GuildBuildingType _type)
    {
        GuildBuildingInfo info;
        if (!buildingList.TryGetValue(_type, out info))
        {
            info = new GuildBuildingInfo();
            foreach (RefGuildBuildingLevel row in RefGuildBuildingLevel.guildBuildingLevel.Values)
            {
                if (row.Type == _type && (info.buildingLevel == null || row.Level < info.buildingLevel.Level))
                {
                    info.buildingLevel = row;
                }
            }
            buildingList[_type] = info;
        }
        return info;
    }

    /// <summary>The player's donations today to that building (zero counts until reported).</summary>
    public BuildingDonateTimes GetDonateTimes(GuildBuildingType _type)
    {
        BuildingDonateTimes times;
        if (!donateTimesList.TryGetValue(_type, out times))
        {
            times = new BuildingDonateTimes();
            times.buildingType = _type;
            donateTimesList[_type] = times;
        }
        return times;
    }

    /// <summary>Gold or crystal donations are left today for that building.</summary>
    public bool HasDonateTimes(GuildBuildingType _type)
    {
        BuildingDonateTimes times = GetDonateTimes(_type);
        return times.donateGoldCount < PluginSingleton<GeneralDefine>.Instance.DailyGoldDonateTimes
            || times.donateCrystalCount < PluginSingleton<GeneralDefine>.Instance.DailyCrystalDonateTimes;
    }

    /// <summary>The level row of the PVE school, whose team skill joins PVE fights; null before it is known.</summary>
    public RefGuildBuildingLevel GetPVEAdditionSkillID()
    {
        return GetBuildingInfo(GuildBuildingType.Pve).buildingLevel;
    }

    /// <summary>The level row of the PVP school, whose team skill joins PVP fights; null before it is known.</summary>
    public RefGuildBuildingLevel GetPVPAdditionSkillID()
    {
        return GetBuildingInfo(GuildBuildingType.Pvp).buildingLevel;
    }

    public void Send_QueryBuldingInfo()
    {
        Session.session.Send(make_C1200_GuildBuildingInfo.Make());
    }

    public void Send_BuildingDonate(GuildBuildingType _type, PrizeType _donateType, List<core.UniformItem.data> _items)
    {
        Session.session.Send(make_C1201_GuildBuilding_Donate.Make((int)_type, (int)_donateType, _items));
    }

    public void Send_QueryDonateTimes()
    {
        Session.session.Send(make_C1202_GuildBuildingDonateTimes.Make());
    }

    public void Send_ReceiveWelfare()
    {
        Session.session.Send(make_C1203_GuildReceiveWelfare.Make());
    }

    void SetBuilding(core.GuildBuildingInfo.data _data)
    {
        GetBuildingInfo((GuildBuildingType)_data.buildingType).SetData(_data);
    }

    void SetDonateTimes(core.BuildingDonateTimes.data _data)
    {
        BuildingDonateTimes times = GetDonateTimes((GuildBuildingType)_data.buildingType);
        times.SetData(_data);
    }

    void S1200_GuildBuildingInfo(NetworkPacket _msg)
    {
        S_GuildBuildingInfo.data data = _msg.GetPacketData<S_GuildBuildingInfo.data>();
        if (data.result != core.ProtoEnum.GeneralErrorResult.SUCCEED)
        {
            return;
        }
        for (int i = 0; i < data.buildingList.Count; i++)
        {
            SetBuilding(data.buildingList[i]);
        }
    }

    /// <summary>
    /// A donation updates the building and the day's counts in place, so a window holding them
    /// shows the new values.
    /// </summary>
    void S1201_GuildBuildingDonate(NetworkPacket _msg)
    {
        S_GuildBuilding_Donate.data data = _msg.GetPacketData<S_GuildBuilding_Donate.data>();
        if (data.result != core.ProtoEnum.GeneralErrorResult.SUCCEED)
        {
            return;
        }
        if (data.building != null)
        {
            GuildBuildingInfo info = GetBuildingInfo((GuildBuildingType)data.building.buildingType);
            info.SetData(data.building);
        }
        if (data.donateTimes != null)
        {
            SetDonateTimes(data.donateTimes);
        }
    }

    void S1202_GuildBuildingDonateTimes(NetworkPacket _msg)
    {
        S_GuildBuildingDonateTimes.data data = _msg.GetPacketData<S_GuildBuildingDonateTimes.data>();
        for (int i = 0; i < data.timesList.Count; i++)
        {
            SetDonateTimes(data.timesList[i]);
        }
    }

    void S1203_GuildReceiveWelfare(NetworkPacket _msg)
    {
        S_GuildReceiveWelfare.data data = _msg.GetPacketData<S_GuildReceiveWelfare.data>();
        if (data.result == core.ProtoEnum.GeneralErrorResult.SUCCEED)
        {
            WinMsg.SendMsg(WinMsgType.ShowRewards, RefReward.GetRewardList(data.items));
        }
        else
        {
            GameMessage.ShowMessage(data.result.ToString());
        }
    }
}
