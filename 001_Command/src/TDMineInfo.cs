using System;
using System.Collections.Generic;

/// <summary>
/// A mine of the guild tower defence (GuildTDMgr): one of the player's own mines, the mine found
/// to open (isSearch) or another player's mine found to raid. It has three defence points, its
/// owner, its output and the times at which the mining ends (endTime) and the found mine may no
/// longer be fought (dueTime).
/// </summary>
public class TDMineInfo
{
    public const int PointCount = 3;

    public int mineId;
    public RefTDMine refTDMine;
    public ArenaFightInfo ownerInfo = new ArenaFightInfo();
    public TDMineStatus status = TDMineStatus.None;
    public DateTime endTime = DateTime.Now;
    public DateTime dueTime = DateTime.Now;
    public int income;
    public int totalIncome;
    public int leftTotoIncome;
    public TDDefenceTeam[] tdDefenceTeams = NewTeams();
    /// <summary>The cards of the player that already raided this mine.</summary>
    public List<long> useCards = new List<long>();
    /// <summary>The entry of the mine list that searches for a new mine.</summary>
    public bool isSearch;

    static TDDefenceTeam[] NewTeams()
    {
        TDDefenceTeam[] teams = new TDDefenceTeam[PointCount];
        for (int i = 0; i < teams.Length; i++)
        {
            teams[i] = new TDDefenceTeam();
            teams[i].position = i;
        }
        return teams;
    }

    public void SetData(c2g.S_GuildTD_AddOrUpdateMine.mineInfo _data)
    {
        if (_data == null)
        {
            return;
        }
        mineId = _data.mineID;
        refTDMine = RefTDMine.GetRef(_data.refMineId);
        ownerInfo = new ArenaFightInfo();
        if (_data.owner != null)
        {
            ownerInfo.SetData(_data.owner.cid, _data.owner.name, _data.owner.guildName, _data.owner.teamLevel, _data.owner.vipLevel, _data.owner.icon);
            ownerInfo.serverId = _data.owner.serverId;
            ownerInfo.borderId = _data.owner.borderId;
            ownerInfo.fightPower = _data.owner.fightPower;
        }
        RefGuildBuildingLevel.guildBuildingLevel.TryGetValue(_data.pvpBuildingId, out ownerInfo.pvpBuilding);
        status = (TDMineStatus)_data.status;
        endTime = DateTime.Now.AddSeconds(_data.remainTime);
        dueTime = DateTime.Now.AddSeconds(_data.dueRemainTime);
        income = _data.income;
        totalIncome = _data.totalIncome;
        leftTotoIncome = _data.leftTotoIncome;
        tdDefenceTeams = NewTeams();
        for (int i = 0; i < _data.teams.Count; i++)
        {
            int pos = _data.teams[i].position;
            if (pos >= 0 && pos < PointCount)
            {
                tdDefenceTeams[pos].SetData(_data.teams[i]);
            }
        }
        ownerInfo.guardianInfo = tdDefenceTeams[0].guardianInfo;
        useCards.Clear();
        useCards.AddRange(_data.useCards);
    }

    /// <summary>No player is garrisoned at any point.</summary>
    public bool isAllPointEmpty
    {
        get
        {
            for (int i = 0; i < tdDefenceTeams.Length; i++)
            {
                if (tdDefenceTeams[i].ownerCid != 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>The player garrisons one of the points.</summary>
    public bool selfGarrison
    {
        get
        {
            long self = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
            for (int i = 0; i < tdDefenceTeams.Length; i++)
            {
                if (tdDefenceTeams[i].ownerCid == self)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>The name of the mine: the name of its type.</summary>
    public string GetMineName()
    {
        if (refTDMine == null)
        {
            return string.Empty;
        }
        return GameMessage.GetLang(refTDMine.Type.ToString());
    }

    /// <summary>
    /// What the mine yields (gold, dust or evolve stones by its type) and how much of it in all.
    /// </summary>
    public RewardStruct GetOutput()
    {
        if (refTDMine == null)
        {
            return null;
        }
        switch (refTDMine.Type)
        {
            case MineType.MineType_Gold:
                return new RewardStruct(PrizeType.Gold, 0, totalIncome);
            case MineType.MineType_Dust:
            case MineType.Crystal:
                return new RewardStruct(PrizeType.PRIZE_DUST, 0, totalIncome);
            case MineType.MineType_EvolveStone:
            case MineType.Coal:
                return new RewardStruct(PrizeType.Item, 100, totalIncome);
        }
        return null;
    }

    /// <summary>The total output spread over the mining time of the mine.</summary>
    public float GetIncomePerHour()
    {
        if (refTDMine == null || refTDMine.Time <= 0)
        {
            return 0f;
        }
        return totalIncome * 3600f / refTDMine.Time;
    }

    /// <summary>The mine whose mining ends first comes first.</summary>
    public static int Sort(TDMineInfo _a, TDMineInfo _b)
    {
        int result = _a.endTime.CompareTo(_b.endTime);
        return result != 0 ? result : _a.mineId.CompareTo(_b.mineId);
    }
}
