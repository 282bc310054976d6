/*
 * Keeps the client-side state of a cross-server guild final tournament: the bracket, one
 * battlefield per match, the player's challenge counters and cooldowns, and fight records. Server
 * replies arrive through five handlers that Init registers and Clear removes, and the Send_
 * methods issue the matching requests. A one-second repeating timer runs CheckGuildFinalTip, which
 * shows a start message once when the own guild has a match and the next stage is under a minute
 * away. When a match-info reply sets a future dueTime, UpdateStageTime is hooked to
 * Session.onUpdate; once the server clock passes dueTime it re-queries the bracket and unhooks
 * itself. Battlefield replies read guild ids from matchInfo, so the bracket should be loaded
 * before battlefields are requested.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using c2g;

public class GuildFinalMgr : PluginSingleton<GuildFinalMgr>
{
	/// <summary>
	/// Shared by the reply handlers, the state checks and GetMatchTeamInfo; match-info replies
	/// overwrite its fields in place, so references held by callers stay valid.
	/// </summary>
	public FinalMatchInfo matchInfo = new FinalMatchInfo();
	public int winTimes = 0;
	/// <summary>
	/// Set from local DateTime.Now plus the server's cooldown seconds, while matchInfo.dueTime is
	/// based on the server clock.
	/// </summary>
	public DateTime pvpCDTime = DateTime.Now;
	/// <summary>
	/// Pending callbacks tied to the PVP cooldown; a challenge-info reply adds a one-shot re-query
	/// here, and a failed reply clears the list.
	/// </summary>
	public List<EventDelegate> PVPDueTimeCall = new List<EventDelegate>();
	public DateTime pveExpireTime = DateTime.Now;
	/// <summary>
	/// One GuildBattlefield per match type, created on the first successful battlefield reply for
	/// that type and reused for later replies.
	/// </summary>
	public Dictionary<GuildMatchType, GuildBattlefield> matchInfoMap = new Dictionary<GuildMatchType, GuildBattlefield>();
	/// <summary>
	/// Run after each successful battlefield reply, once matchInfoMap is updated; a failed reply
	/// clears the list, so those callbacks never run.
	/// </summary>
	public List<EventDelegate> GetBattlefieldCall = new List<EventDelegate>();
	public List<ArenaRecordInfo> fightRecordList = new List<ArenaRecordInfo>();
	/// <summary>
	/// Stops the start tip from repeating on every timer tick; it is reset whenever the own guild
	/// has no current match.
	/// </summary>
	bool hasShowTip = false;

	public void Init()
	{
		// Clear must unregister the same message ids with the same handler methods, or stale
		// handlers stay attached.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 80, S0a50_FinalMatchInfo, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 81, S0a51_BattlefieldInfo, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 82, S0a52_ChallengeInfo, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 83, S0a52_OnResetLoseCD, true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 90, S0a5a_FightRecordList, true);

		hasShowTip = false;
		// Clear stops the timer by this same name, so the two names must match.
		TimerCallBack.StartTimer("GuildFinalStartTip", 1f, true, true, CheckGuildFinalTip);
	}

	public void Clear()
	{
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 80, S0a50_FinalMatchInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 81, S0a51_BattlefieldInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 82, S0a52_ChallengeInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 83, S0a52_OnResetLoseCD);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 90, S0a5a_FightRecordList);

		TimerCallBack.StopTimer("GuildFinalStartTip");
	}

	/// <summary>
	/// 检查本公会跨服活动的开启提示
	/// </summary>
	public void CheckGuildFinalTip()
	{
		// Resetting here lets the tip show again for the guild's next match.
		if (!CheckHasSlefMatch())
		{
			hasShowTip = false;
			return;
		}

		// Example: dueTime 45 seconds ahead gives 45, so the message shows and the flag is set;
		// later ticks at 44, 43 and so on are skipped. Once secondTime reaches 0 or below, nothing
		// more is shown.
		int secondTime = (int)matchInfo.dueTime.Subtract(DateTime.Now).TotalSeconds;
		if (secondTime <= 60 && secondTime > 0 && !hasShowTip)
		{
			GameMessage.ShowMessage("GuildWarStartTip");
			hasShowTip = true;
		}
	}

	/// <summary>
	/// 判断对局是否有效
	/// </summary>
	/// <param name="_matchType">Match type.</param>
	public bool IsMatchValid(GuildMatchType _matchType)
	{
		// A match counts as valid from its round's waiting state through the state that follows
		// it. For example, Semifinals14 is valid during Unstart, Semifinals and WaitFinals. Types
		// not listed return false.
		switch (_matchType)
		{
			case GuildMatchType.Semifinals14:
			case GuildMatchType.Semifinals23:
				return matchInfo.matchState == GuildFinalState.Unstart || matchInfo.matchState == GuildFinalState.Semifinals || matchInfo.matchState == GuildFinalState.WaitFinals;
			case GuildMatchType.FinalsMatch:
			case GuildMatchType.ThirdMatch:
				return matchInfo.matchState == GuildFinalState.Finals || matchInfo.matchState == GuildFinalState.WaitFinals || matchInfo.matchState == GuildFinalState.Close;
			case GuildMatchType.EighthFinal1:
			case GuildMatchType.EighthFinal2:
			case GuildMatchType.EighthFinal3:
			case GuildMatchType.EighthFinal4:
			case GuildMatchType.EighthFinal5:
			case GuildMatchType.EighthFinal6:
			case GuildMatchType.EighthFinal7:
			case GuildMatchType.EighthFinal8:
				return matchInfo.matchState == GuildFinalState.WaitEighth || matchInfo.matchState == GuildFinalState.InEighth || matchInfo.matchState == GuildFinalState.WaitQuarter;
			case GuildMatchType.QuarterFinal1:
			case GuildMatchType.QuarterFinal2:
			case GuildMatchType.QuarterFinal3:
			case GuildMatchType.QuarterFinal4:
				return matchInfo.matchState == GuildFinalState.WaitQuarter || matchInfo.matchState == GuildFinalState.InQuarter || matchInfo.matchState == GuildFinalState.WaitSemifinals;
			default:
				break;
		}
		return false;
	}

	/// <summary>
	/// 得到对局开战状态
	/// </summary>
	/// <returns>The match state.</returns>
	/// <param name="_matchType">Match type.</param>
	public int GetMatchState(GuildMatchType _matchType)
	{
		// Defaults to Advanced. Each round returns NoBegin in its waiting or earlier states and
		// Underway in its running state. For example, QuarterFinal2 during WaitSemifinals gives
		// Advanced, and an EighthFinal during Unstart also gives Advanced. A type that is not
		// listed gives NoBegin.
		int result = (int)GuildMatchState.Advanced;
		switch (_matchType)
		{
			case GuildMatchType.Semifinals14:
			case GuildMatchType.Semifinals23:
				if (matchInfo.matchState == GuildFinalState.Unstart)
					result = (int)GuildMatchState.NoBegin;
				else if (matchInfo.matchState == GuildFinalState.Semifinals)
					result = (int)GuildMatchState.Underway;
				break;
			case GuildMatchType.FinalsMatch:
			case GuildMatchType.ThirdMatch:
				if (matchInfo.matchState == GuildFinalState.Unstart || matchInfo.matchState == GuildFinalState.Semifinals || matchInfo.matchState == GuildFinalState.WaitFinals)
					result = (int)GuildMatchState.NoBegin;
				else if (matchInfo.matchState == GuildFinalState.Finals)
					result = (int)GuildMatchState.Underway;
				break;
			case GuildMatchType.EighthFinal1:
			case GuildMatchType.EighthFinal2:
			case GuildMatchType.EighthFinal3:
			case GuildMatchType.EighthFinal4:
			case GuildMatchType.EighthFinal5:
			case GuildMatchType.EighthFinal6:
			case GuildMatchType.EighthFinal7:
			case GuildMatchType.EighthFinal8:
				if (matchInfo.matchState == GuildFinalState.WaitEighth)
					result = (int)GuildMatchState.NoBegin;
				else if (matchInfo.matchState == GuildFinalState.InEighth)
					result = (int)GuildMatchState.Underway;
				break;
			case GuildMatchType.QuarterFinal1:
			case GuildMatchType.QuarterFinal2:
			case GuildMatchType.QuarterFinal3:
			case GuildMatchType.QuarterFinal4:
				if (matchInfo.matchState == GuildFinalState.WaitQuarter)
					result = (int)GuildMatchState.NoBegin;
				else if (matchInfo.matchState == GuildFinalState.InQuarter)
					result = (int)GuildMatchState.Underway;
				break;
			default:
				result = (int)GuildMatchState.NoBegin;
				break;
		}
		return result;
	}

	/// <summary>
	/// 判断某场比赛是否正在进行中
	/// </summary>
	/// <param name="_matchType">Match type.</param>
	public bool IsMatchUnderway(GuildMatchType _matchType)
	{
		// True only in the single running state of the match's round; waiting and finished states
		// return false.
		switch (_matchType)
		{
			case GuildMatchType.Semifinals14:
			case GuildMatchType.Semifinals23:
				return matchInfo.matchState == GuildFinalState.Semifinals;
			case GuildMatchType.FinalsMatch:
			case GuildMatchType.ThirdMatch:
				return matchInfo.matchState == GuildFinalState.Finals;
			case GuildMatchType.EighthFinal1:
			case GuildMatchType.EighthFinal2:
			case GuildMatchType.EighthFinal3:
			case GuildMatchType.EighthFinal4:
			case GuildMatchType.EighthFinal5:
			case GuildMatchType.EighthFinal6:
			case GuildMatchType.EighthFinal7:
			case GuildMatchType.EighthFinal8:
				return matchInfo.matchState == GuildFinalState.InEighth;
			case GuildMatchType.QuarterFinal1:
			case GuildMatchType.QuarterFinal2:
			case GuildMatchType.QuarterFinal3:
			case GuildMatchType.QuarterFinal4:
				return matchInfo.matchState == GuildFinalState.InQuarter;
			default:
				break;
		}
		return false;
	}

	#region Packet

	/// <summary>
	/// 得到对应类型榜单对阵消息体
	/// </summary>
	/// <returns>The team info.</returns>
	/// <param name="_matchType">Match type.</param>
	MatchTeamInfo GetMatchTeamInfo(GuildMatchType _matchType)
	{
		// Maps a match type to its MatchTeamInfo field in the bracket, or returns null for a type
		// that is not listed. S0a51_BattlefieldInfo passes the result to GuildBattlefield.SetDate.
		switch (_matchType)
		{
			case GuildMatchType.Semifinals14:
				return matchInfo.semifinal14;
			case GuildMatchType.Semifinals23:
				return matchInfo.semifinal23;
			case GuildMatchType.FinalsMatch:
				return matchInfo.finalMatch;
			case GuildMatchType.ThirdMatch:
				return matchInfo.thirdMatch;
			case GuildMatchType.EighthFinal1:
				return matchInfo.eighthFinal1;
			case GuildMatchType.EighthFinal2:
				return matchInfo.eighthFinal2;
			case GuildMatchType.EighthFinal3:
				return matchInfo.eighthFinal3;
			case GuildMatchType.EighthFinal4:
				return matchInfo.eighthFinal4;
			case GuildMatchType.EighthFinal5:
				return matchInfo.eighthFinal5;
			case GuildMatchType.EighthFinal6:
				return matchInfo.eighthFinal6;
			case GuildMatchType.EighthFinal7:
				return matchInfo.eighthFinal7;
			case GuildMatchType.EighthFinal8:
				return matchInfo.eighthFinal8;
			case GuildMatchType.QuarterFinal1:
				return matchInfo.quarterFinal1;
			case GuildMatchType.QuarterFinal2:
				return matchInfo.quarterFinal2;
			case GuildMatchType.QuarterFinal3:
				return matchInfo.quarterFinal3;
			case GuildMatchType.QuarterFinal4:
				return matchInfo.quarterFinal4;
			default:
				break;
		}
		return null;
	}

	//倒计时结束后刷新阶段信息
	void UpdateStageTime()
	{
		// Compares against the server clock, the same base SetData used to build dueTime. After it
		// sends the query it removes itself, so only one query goes out per expiry; the next reply
		// can add it again.
		if (matchInfo.dueTime <= PluginSingleton<VersionMgr>.Instance.serverNow)
		{
			Send_GuildFinalMatchInfo();
			EventDelegate.Remove(Session.onUpdate, UpdateStageTime);
		}
	}

	//判断公会是否有参与决赛圈的比赛
	public bool CheckHasSlefMatch()
	{
		// Only the semifinal and final states are checked, so in eighth-final, quarter-final and
		// waiting states this returns false and the start tip never shows.
		if (matchInfo.matchState == GuildFinalState.Semifinals)
		{
			return matchInfo.semifinal14.SelfGuildMatch() || matchInfo.semifinal23.SelfGuildMatch();
		}
		else if (matchInfo.matchState == GuildFinalState.Finals)
		{
			return matchInfo.finalMatch.SelfGuildMatch() || matchInfo.thirdMatch.SelfGuildMatch();
		}
		return false;
	}

	void S0a50_FinalMatchInfo(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_GuildFinals_QueryMatchInfo.data data = _msg.GetPacketData<c2g.S_GuildFinals_QueryMatchInfo.data>();
		// On failure the previous bracket stays as it was.
		if(data.res == core.ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS)
		{
			matchInfo.SetData(data.finalMatchInfo);
			if(matchInfo.dueTime > PluginSingleton<VersionMgr>.Instance.serverNow)
			{
				// Polls every frame until the stage deadline, then refreshes the stage.
				EventDelegate.Add(Session.onUpdate, UpdateStageTime);
			}
		}
	}

	void S0a51_BattlefieldInfo(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_GuildFinals_BattlefieldInfo.data data = _msg.GetPacketData<c2g.S_GuildFinals_BattlefieldInfo.data>();
		if(data.res == core.ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS)
		{
			// This local hides the matchInfo field, so within this method matchInfo means the
			// battlefield and not the bracket.
			GuildBattlefield matchInfo = null;
			GuildMatchType matchType = (GuildMatchType)data.matchType;
			if (!matchInfoMap.TryGetValue(matchType, out matchInfo))
			{
				matchInfo = new GuildBattlefield();
				matchInfoMap.Add(matchType, matchInfo);
			}
			// SetDate assigns each battle entry to the attack or defend side by comparing guild
			// ids with the bracket entry for this match type.
			matchInfoMap[matchType].SetDate(GetMatchTeamInfo(matchType), data.guildBattleList);

			EventDelegate.Execute(GetBattlefieldCall);
		}
		else
		{
			// Pending callbacks are dropped on failure, so they cannot run on a later successful
			// reply.
			GetBattlefieldCall.Clear();
		}
	}

	void S0a52_ChallengeInfo(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_GuildFinals_ChallengeInfo.data data = _msg.GetPacketData<c2g.S_GuildFinals_ChallengeInfo.data>();
		if(data.res == core.ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS)
		{
			winTimes = data.winTimes;
			// Turns relative seconds into absolute local times. For example, pvpCD 30 sets the
			// cooldown end 30 seconds from now; a value of 0 or less puts it in the past, and no
			// re-query is scheduled.
			pvpCDTime = DateTime.Now.AddSeconds(data.pvpCD);
			pveExpireTime = DateTime.Now.AddSeconds(data.pveCD);

			if (pvpCDTime > DateTime.Now)
			{
				// Registers a one-shot re-query of challenge info for when the PVP cooldown ends.
				EventDelegate.Add(PVPDueTimeCall, Send_QueryChallengeInfo, true);
			}
		}
		else
		{
			PVPDueTimeCall.Clear();
		}
	}

	void S0a52_OnResetLoseCD(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_GuildFinals_ResetLoseCD.data data = _msg.GetPacketData<c2g.S_GuildFinals_ResetLoseCD.data>();
		if(data.res == core.ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS)
		{
			// After a successful reset, the client re-queries challenge info instead of changing
			// winTimes or the cooldowns itself.
			Send_QueryChallengeInfo();
		}
	}
	

	void S0a5a_FightRecordList(CrystalNetClient.NetworkPacket _msg)
	{
		c2g.S_GuildFinals_PointFightRecords.data data = _msg.GetPacketData<c2g.S_GuildFinals_PointFightRecords.data>();
		if (data.res == core.ProtoEnum.GeneralErrorResult.GENERAL_SUCCESS)
		{
			// The list is rebuilt from each reply and then sorted with
			// ArenaRecordInfo.CompareRecord; a failed reply leaves the old records in place.
			fightRecordList.Clear();
			for(int i = 0; i < data.fightDetail.Count; i++)
			{
				ArenaRecordInfo info = new ArenaRecordInfo();
				info.SetData(data.fightDetail[i]);
				fightRecordList.Add(info);
			}
			fightRecordList.Sort(ArenaRecordInfo.CompareRecord);
		}
	}


	//C0a50_GuildFinals_QueryMatchInfo
	public void Send_GuildFinalMatchInfo()
	{
		Session.session.Send(make_C0a50_GuildFinals_QueryMatchInfo.Make());
	}

	/// <summary>
	/// 获取对应榜单数据
	/// </summary>
	/// <param name="_type">Type.</param>
	public void Send_QueryBattlefieldInfo(GuildMatchType _type)
	{
		// The reply is handled by S0a51_BattlefieldInfo, which stores it under this same type in
		// matchInfoMap.
		Session.session.Send(make_C0a51_GuildFinals_BattlefieldInfo.Make((int)_type));
	}

	//C0a52_GuildFinals_ChallengeInfo
	public void Send_QueryChallengeInfo()
	{
		Session.session.Send(make_C0a52_GuildFinals_ChallengeInfo.Make());
	}

	//C0a53_GuildFinals_ResetLoseCD
	public void Send_ResetLoseCD()
	{
		Session.session.Send(make_C0a53_GuildFinals_ResetLoseCD.Make());
	}
	
	//C0a5a_GuildFinals_PointFightRecords
	/// <summary>找到指定公会的战报单
	/// </summary>
	public void Send_PointFightRecords(GuildMatchType _type, long _guildId)
    {
		// The reply is handled by S0a5a_FightRecordList, which replaces fightRecordList.
		Session.session.Send(make_C0a5a_GuildFinals_PointFightRecords.Make((int)_type, _guildId));
	}

	/// <summary>查看战报详情
	/// </summary>
	public void Send_FightRecordDetail(GuildMatchType _type, long _fightID)
    {
		Session.session.Send(make_C0a5b_GuildFinals_PointFightDetail.Make((int)_type, _fightID));
	}
	#endregion
}

/// <summary>
/// One snapshot of the tournament bracket; SetData overwrites every part of it from a server reply.
/// </summary>
public class FinalMatchInfo
{
	public GuildFinalState matchState = GuildFinalState.Unstart;
	//全服公会对决排行榜
	public List<GuildWarRankInfo> guildList = new List<GuildWarRankInfo>();
	//公会下一阶段开启的时间戳
	public DateTime dueTime = DateTime.Now;
	//半决赛1-4
	public MatchTeamInfo semifinal14= new MatchTeamInfo();
	public MatchTeamInfo semifinal23 = new MatchTeamInfo();
	//决赛、季军赛
	public MatchTeamInfo finalMatch = new MatchTeamInfo();
	public MatchTeamInfo thirdMatch = new MatchTeamInfo();
	//16强-决赛对阵情况1-8
	public MatchTeamInfo eighthFinal1 = new MatchTeamInfo();
	public MatchTeamInfo eighthFinal2 = new MatchTeamInfo();
	public MatchTeamInfo eighthFinal3 = new MatchTeamInfo();
	public MatchTeamInfo eighthFinal4 = new MatchTeamInfo();
	public MatchTeamInfo eighthFinal5 = new MatchTeamInfo();
	public MatchTeamInfo eighthFinal6 = new MatchTeamInfo();
	public MatchTeamInfo eighthFinal7 = new MatchTeamInfo();
	public MatchTeamInfo eighthFinal8 = new MatchTeamInfo();
	//8强-半决赛对阵情况1-4
	public MatchTeamInfo quarterFinal1 = new MatchTeamInfo();
	public MatchTeamInfo quarterFinal2 = new MatchTeamInfo();
	public MatchTeamInfo quarterFinal3 = new MatchTeamInfo();
	public MatchTeamInfo quarterFinal4 = new MatchTeamInfo();

	public void SetData(core.GWFinalMatchInfo.data _data)
	{
		matchState = (GuildFinalState)_data.state;
		// remainTime is in seconds from now on the server clock. For example, 120 gives serverNow
		// plus two minutes. Before the first reply, dueTime holds the local time at construction.
		dueTime = PluginSingleton<VersionMgr>.Instance.serverNow.AddSeconds(_data.remainTime);

		guildList.Clear();
		for(int i = 0; i < _data.guildList.Count; i++)
		{
			GuildWarRankInfo info = new GuildWarRankInfo();
			info.SetData(_data.guildList[i]);
			guildList.Add(info);
		}
		// Rebuilt on each reply and sorted with Guild.Sort, so GetMatchGuild searches the fresh
		// list.
		guildList.Sort(Guild.Sort);
		// MatchTeamInfo.SetData returns early on null data, so a match missing from the reply
		// keeps its previous guild ids, winner and type.
		semifinal14.SetData(_data.semifinal14, GuildMatchType.Semifinals14);
		semifinal23.SetData(_data.semifinal23, GuildMatchType.Semifinals23);
		finalMatch.SetData(_data.finalMatch, GuildMatchType.FinalsMatch);
		thirdMatch.SetData(_data.thirdMatch, GuildMatchType.ThirdMatch);
		eighthFinal1.SetData(_data.eighthFinal1, GuildMatchType.EighthFinal1);
		eighthFinal2.SetData(_data.eighthFinal2, GuildMatchType.EighthFinal2);
		eighthFinal3.SetData(_data.eighthFinal3, GuildMatchType.EighthFinal3);
		eighthFinal4.SetData(_data.eighthFinal4, GuildMatchType.EighthFinal4);
		eighthFinal5.SetData(_data.eighthFinal5, GuildMatchType.EighthFinal5);
		eighthFinal6.SetData(_data.eighthFinal6, GuildMatchType.EighthFinal6);
		eighthFinal7.SetData(_data.eighthFinal7, GuildMatchType.EighthFinal7);
		eighthFinal8.SetData(_data.eighthFinal8, GuildMatchType.EighthFinal8);
		quarterFinal1.SetData(_data.quarterFinal1, GuildMatchType.QuarterFinal1);
		quarterFinal2.SetData(_data.quarterFinal2, GuildMatchType.QuarterFinal2);
		quarterFinal3.SetData(_data.quarterFinal3, GuildMatchType.QuarterFinal3);
		quarterFinal4.SetData(_data.quarterFinal4, GuildMatchType.QuarterFinal4);
	}

	/// <summary>
	/// Linear search by sid; returns null if the guild is not in the ranking list.
	/// </summary>
	public GuildWarRankInfo GetMatchGuild(long _guildId)
	{
		for(int i = 0; i < guildList.Count; i++)
		{
			if(guildList[i].sid == _guildId)
			{
				return guildList[i];
			}
		}
		return null;
	}
}

/// <summary>
/// 单组对阵消息体（全服公会跨服战）
/// </summary>
public class MatchTeamInfo
{
	public GuildMatchType matchType;
	public long attackGuild;
	public long defendGuild;
	public long winner;

    public void SetData(core.GWFinalMatchInfo.matchTeam _data, GuildMatchType _matchType)
    {
        // Null data leaves every field, including matchType, unchanged.
        if (_data == null) return;
        matchType = _matchType;
        attackGuild = _data.attackGuild;
        defendGuild = _data.defendGuild;
        winner = _data.winner;
    }

	/// <summary>
	/// 判断该组对阵公会是否有本公会
	/// </summary>
	public bool SelfGuildMatch()
	{
		// True when the own guild is on either side, compared against GuildMgr.longGuildId.
		return attackGuild == PluginSingleton<GuildMgr>.Instance.longGuildId || defendGuild == PluginSingleton<GuildMgr>.Instance.longGuildId ;
	}
}

/// <summary>
/// 战场消息体（公会跨服战）
/// </summary>
public class GuildBattlefield
{
	public GuildBattleInfo attackGuild = new GuildBattleInfo();
	public GuildBattleInfo defendGuild = new GuildBattleInfo();

	public void SetDate(MatchTeamInfo _matchInfo, List<core.GWBattlefieldInfo.data> _guildBattleInfo)
	{
		// Each entry goes to the side whose guild id it matches; entries matching neither are
		// skipped, and a later entry for the same guild overwrites an earlier one. If both sides
		// share an id, only attackGuild is set.
		for (int i = 0; i < _guildBattleInfo.Count; i++)
		{
			if (_matchInfo.attackGuild == _guildBattleInfo[i].guildID)
			{
				attackGuild.SetData(_guildBattleInfo[i]);
			}
			else if (_matchInfo.defendGuild == _guildBattleInfo[i].guildID)
			{
				defendGuild.SetData(_guildBattleInfo[i]);
			}
		}
	}

	/// <summary>获取攻守双方全部排名信息
	/// </summary>
	public List<ArenaOpponentInfo> GetAllRank()
	{
		// Merges both sides' member objects, not copies, into a new list, sorts it with
		// ArenaInfo.DescendingOrder and numbers the ranks from 1. Those ranking values are written
		// onto the shared members, so this call and GuildBattleInfo.GetAllRank overwrite each
		// other's rankings.
		List<ArenaOpponentInfo> rankList = new List<ArenaOpponentInfo>();
		rankList.AddRange(attackGuild.memberList);
		rankList.AddRange(defendGuild.memberList);
		rankList.Sort(ArenaInfo.DescendingOrder);

		for (int i = 0; i < rankList.Count; i++)
		{
			rankList[i].ranking = i + 1;
		}
		return rankList;
	}
}

/// <summary>
/// 公会战信息（覆盖竞技场挑战结果）
/// </summary>
public class GuildBattleInfo
{
	public long guildId = 0;//公会的全局id
	public List<ArenaOpponentInfo> memberList = new List<ArenaOpponentInfo>();
	/// <summary>战报信息
	/// </summary>
	public List<GuildLogInfo> logList = new List<GuildLogInfo>();
	/// <summary>个人竞技被玩家挑战的次数
	/// </summary>
	public int singleTrialCount = 4;
	/// <summary>个人竞技场挑战其他公会成员的次数
	/// </summary>
	public int multiTrialCount = 5;
	/// <summary>公会PVP挑战敌对公会玩家的次数
	/// </summary>
	public int pvpCount = 6;

    /// <summary>
    /// Both lists are cleared and rebuilt from the reply, and the three counts are overwritten.
    /// </summary>
    public void SetData(core.GWBattlefieldInfo.data _data)
    {
        guildId = _data.guildID;
        memberList.Clear();
        for (int i = 0; i < _data.memberList.Count; i++)
        {
            ArenaOpponentInfo rankInfo = new ArenaOpponentInfo();
            var itemcore = _data.memberList[i];
            rankInfo.SetData(itemcore);
            memberList.Add(rankInfo);
        }
        logList.Clear();
        for (int i = 0; i < _data.logList.Count; i++)
        {
            GuildLogInfo info = new GuildLogInfo();
            info.SetData(_data.logList[i]);
            logList.Add(info);
        }

        singleTrialCount = _data.singleTrialCount;
        multiTrialCount = _data.multiTrialCount;
        pvpCount = _data.pvpCount;
    }
	
	/// <summary>获取本公会竞技场排名信息
	/// </summary>
	public List<ArenaOpponentInfo> GetAllRank()
	{
		// Sorts memberList in place and returns the field itself, so callers that modify the
		// result change this object.
		memberList.Sort(ArenaInfo.DescendingOrder);
		for (int i = 0; i < memberList.Count; i++)
		{
			memberList[i].ranking = i + 1;
		}
		return memberList;
	}

	/// <summary>
	/// 获取玩家挑战敌人剩余的次数
	/// </summary>
	public int GetPVPCountLevel()
	{
		// Reads threshold strings from GeneralDefine and parses them on every call; int.Parse
		// throws on a non-numeric entry. The level is the number of leading thresholds that
		// pvpCount meets, stopping at the first one it misses. For example, thresholds 2, 4 and 6
		// with pvpCount 5 give 2. An empty table gives 0.
		int _level = 0;
		for (int i = 0; i < PluginSingleton<GeneralDefine>.Instance.GuildFinalPVPCount.Length; i++)
		{
			int _count = int.Parse(PluginSingleton<GeneralDefine>.Instance.GuildFinalPVPCount[i]);
			if(pvpCount >= _count)
			{
				_level = i + 1;
			}
			else
			{
				break;
			}
		}
		return _level;
	}

	/// <summary>
	/// 获取玩家下一次发起挑战剩余次数
	/// </summary>
	public int GetPVPNextCount()
	{
		// Returns the first threshold above pvpCount. For example, thresholds 2, 4 and 6 with
		// pvpCount 5 give 6. If every threshold is met it returns the last one, so pvpCount 7 also
		// gives 6. An empty table gives 0.
		int _nextCount = 0;
		for (int i = 0; i < PluginSingleton<GeneralDefine>.Instance.GuildFinalPVPCount.Length; i++)
		{
			_nextCount = int.Parse(PluginSingleton<GeneralDefine>.Instance.GuildFinalPVPCount[i]);
			if (pvpCount < _nextCount)
			{
				break;
			}
		}
		return _nextCount;
	}

	/// <summary>
	/// 获取玩家挑战其他公会成员次数
	/// </summary>
	public int GetMultiCountLevel()
	{
		// Same rule as GetPVPCountLevel, applied to multiTrialCount and the GuildFinalMultiCount
		// thresholds.
		int _level = 0;
		for (int i = 0; i < PluginSingleton<GeneralDefine>.Instance.GuildFinalMultiCount.Length; i++)
		{
			int _count = int.Parse(PluginSingleton<GeneralDefine>.Instance.GuildFinalMultiCount[i]);
			if (multiTrialCount >= _count)
			{
				_level = i + 1;
			}
			else
			{
				break;
			}
		}
		return _level;
	}

	/// <summary>
	/// 获取玩家下一次发起挑战其他公会成员次数
	/// </summary>
	public int GetMultiNextCount()
	{
		// Same rule as GetPVPNextCount: returns the first multi threshold above multiTrialCount,
		// the last threshold if all are met, or 0 if the table is empty.
		int _nextCount = 0;
		for (int i = 0; i < PluginSingleton<GeneralDefine>.Instance.GuildFinalMultiCount.Length; i++)
		{
			_nextCount = int.Parse(PluginSingleton<GeneralDefine>.Instance.GuildFinalMultiCount[i]);
			if (multiTrialCount < _nextCount)
			{
				break;
			}
		}
		return _nextCount;
	}

	/// <summary>
	/// 获取玩家被挑战剩余的次数
	/// </summary>
	public int GetSingleCountLevel()
	{
		// Same rule as GetPVPCountLevel, applied to singleTrialCount and the GuildFinalSingleCount
		// thresholds.
		int _level = 0;
		for (int i = 0; i < PluginSingleton<GeneralDefine>.Instance.GuildFinalSingleCount.Length; i++)
		{
			int _count = int.Parse(PluginSingleton<GeneralDefine>.Instance.GuildFinalSingleCount[i]);
			if (singleTrialCount >= _count)
			{
				_level = i + 1;
			}
			else
			{
				break;
			}
		}
		return _level;
	}

	/// <summary>
	/// 获取玩家下一次被挑战剩余次数
	/// </summary>
	public int GetSingleNextCount()
	{
		// Same rule as GetPVPNextCount, using singleTrialCount and the single thresholds.
		int _nextCount = 0;
		for (int i = 0; i < PluginSingleton<GeneralDefine>.Instance.GuildFinalSingleCount.Length; i++)
		{
			_nextCount = int.Parse(PluginSingleton<GeneralDefine>.Instance.GuildFinalSingleCount[i]);
			if (singleTrialCount < _nextCount)
			{
				break;
			}
		}
		return _nextCount;
	}
}
