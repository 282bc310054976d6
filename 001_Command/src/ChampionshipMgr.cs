/*
 * Keeps the client-side state of the championship activity (activity timing, the player's entry,
 * the current room and its groups, reward ids and auto-fight records) and updates it from server
 * packets. Init registers one handler per server message under message group 21, hooks a
 * once-per-second tick and reads the timing settings; Clear removes the same handlers and the
 * tick. The Send_ methods post requests through Launch.session, and the replies arrive later in
 * the S15xx handlers, which overwrite the shared fields and raise WinMsg notices or open guide
 * windows so the UI refreshes. The tick counts endRemain down after S1509 sets it from server
 * times, and it drives the countdown prompts while the player's group fights. AutoFightRecordInfo
 * wraps one auto-fight record with its creation time as a DateTime so records can be sorted.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using c2g;
using core;

/// <summary>
/// 管理战斗、奖励等业务在这里
/// </summary>
public class ChampionshipMgr : Singleton<ChampionshipMgr>
{
    #region member

    /// <summary>
    /// Filled by S1502 through SetData. UpdateInSecond and the Is* queries read its remain counters
    /// and server time.
    /// </summary>
    public Championship.ActivityInfo activtyInfo = new Championship.ActivityInfo();
    /// <summary>
    /// Replaced as a whole by S1503 and reset by S1516 via SetData(null). Other handlers change
    /// single fields on it such as roomNo, groupNo, applyStatus and rewardStatus.
    /// </summary>
    public Championship.PlayerChampionInfo playerInfo = new Championship.PlayerChampionInfo();
    /// <summary>
    /// A roomNo other than 0 means the player is in a room. S1516 resets it with SetData(null),
    /// S1512 adds to groupList and S1515 adds to eventList.
    /// </summary>
    public Championship.RoomInfo roomInfo = new Championship.RoomInfo();
    public JBSGroupStatus status; // 当前组队状态
    /// <summary>
    /// Rebuilt on each S1514 reply, with join reward ids first and rank reward ids after them.
    /// </summary>
    public List<int> rewardIds = new List<int>();

    /// <summary>
    /// Seconds left in the current fight. S1509 sets it to endTime - serverTime and each tick
    /// lowers it by one, stopping at 0. Example: endTime 1000 and serverTime 970 give 30, which
    /// reaches 10 twenty ticks later.
    /// </summary>
    public int endRemain; // 比赛剩余时间
    public int openLevel; // 开启等级，根据全局参数决定
    public int openDelayDays; // 开服后延迟开启的天数
    /// <summary>
    /// begin_Hour and end_Hour are whole hours of the day that IsOpenServerShow uses to build its
    /// daily window.
    /// </summary>
    public int begin_Hour;
    public int end_Hour;


    /// <summary>
    /// Keyed by room number. Each list holds that room's records in ascending creation time and is
    /// rebuilt by S1524.
    /// </summary>
    public Dictionary<int, List<AutoFightRecordInfo>> records = new Dictionary<int, List<AutoFightRecordInfo>>(); // 托管战斗记录details
    /// <summary>
    /// Replaced by S1524 with the rank rewards followed by the join rewards. S1514 shows this list
    /// as rising text when auto fight is on.
    /// </summary>
    public List<RewardStruct> rewardItems = new List<RewardStruct>(); // 托管每天奖励
	#endregion

	#region initialize
	/// <summary>
	/// Call Clear before calling Init again, because Init adds handlers and the tick without
	/// checking whether they are already registered.
	/// </summary>
	public void Init()
	{
		ProtolHandler.Instance.RegisterHandler(21, 2, S1502_UpdateJinBiaoSaiActivity, true);
		ProtolHandler.Instance.RegisterHandler(21, 3, S1503_UpdateJinBiaoSaiPlayer, true);
		ProtolHandler.Instance.RegisterHandler(21, 4, S1504_JinBiaoSaiRoomInfo, true);
		ProtolHandler.Instance.RegisterHandler(21, 5, S1505_JinBiaoSaiApplyJoin, true);
		ProtolHandler.Instance.RegisterHandler(21, 6, S1506_JinBiaoSaiEnterRoom, true);
		ProtolHandler.Instance.RegisterHandler(21, 7, S1507_JinBiaoSaiBeginFight, true);
		ProtolHandler.Instance.RegisterHandler(21, 9, S1509_JinBiaoSaiNotifyGroupStatus, true);
		ProtolHandler.Instance.RegisterHandler(21, 16, S1510_JinBiaoSaiNotifyFightResult, true);
		ProtolHandler.Instance.RegisterHandler(21, 17, S1511_JinBiaoSaiNotifyReward, true);
		ProtolHandler.Instance.RegisterHandler(21, 18, S1512_JinBiaoSaiNotifyNewGroup, true);
		ProtolHandler.Instance.RegisterHandler(21, 19, S1513_JinBiaoSaiNotifyNewRound, true);
		ProtolHandler.Instance.RegisterHandler(21, 20, S1514_JinBiaoSaiFetchReward, true);
		ProtolHandler.Instance.RegisterHandler(21, 21, S1515_JinBiaoSaiNotifyRoomEvent, true);
		ProtolHandler.Instance.RegisterHandler(21, 22, S1516_JinBiaoSaiQuitRoom, true);
		ProtolHandler.Instance.RegisterHandler(21, 23, S1517_JinBiaoSaiFightDetail, true);
		ProtolHandler.Instance.RegisterHandler(21, 24, S1518_JinBiaoSaiUpdateGroupNo, true);
		ProtolHandler.Instance.RegisterHandler(21, 33, S1521_JinBiaoSaiAutoFight, true);
		ProtolHandler.Instance.RegisterHandler(21, 36, S1524_JinBiaoSaiAutoFightDetail, true);
        // The tick runs until Clear removes it, so Init and Clear must be called in pairs.
        Launch.TimerInSecond += UpdateInSecond;

        // All four settings come from the general config table with 0 passed as the fallback
        // argument.
        openLevel = RefGeneral.GetIntValue("ChampionshipOpenLevel", 0);
        openDelayDays = RefGeneral.GetIntValue("JBSOpenDay", 0);
        begin_Hour = RefGeneral.GetIntValue("JinBiaoSaiBegin", 0);
        end_Hour = RefGeneral.GetIntValue("JinBiaoSaiEnd", 0);
	}

	/// <summary>
	/// Each (21, n, handler) triple must match the one in Init, or that handler stays registered
	/// after Clear.
	/// </summary>
	public void Clear()
	{
		ProtolHandler.Instance.UnregisterHandler(21, 2, S1502_UpdateJinBiaoSaiActivity);
		ProtolHandler.Instance.UnregisterHandler(21, 3, S1503_UpdateJinBiaoSaiPlayer);
		ProtolHandler.Instance.UnregisterHandler(21, 4, S1504_JinBiaoSaiRoomInfo);
		ProtolHandler.Instance.UnregisterHandler(21, 5, S1505_JinBiaoSaiApplyJoin);
		ProtolHandler.Instance.UnregisterHandler(21, 6, S1506_JinBiaoSaiEnterRoom);
		ProtolHandler.Instance.UnregisterHandler(21, 7, S1507_JinBiaoSaiBeginFight);
		ProtolHandler.Instance.UnregisterHandler(21, 9, S1509_JinBiaoSaiNotifyGroupStatus);
		ProtolHandler.Instance.UnregisterHandler(21, 16, S1510_JinBiaoSaiNotifyFightResult);
		ProtolHandler.Instance.UnregisterHandler(21, 17, S1511_JinBiaoSaiNotifyReward);
		ProtolHandler.Instance.UnregisterHandler(21, 18, S1512_JinBiaoSaiNotifyNewGroup);
		ProtolHandler.Instance.UnregisterHandler(21, 19, S1513_JinBiaoSaiNotifyNewRound);
		ProtolHandler.Instance.UnregisterHandler(21, 20, S1514_JinBiaoSaiFetchReward);
		ProtolHandler.Instance.UnregisterHandler(21, 21, S1515_JinBiaoSaiNotifyRoomEvent);
		ProtolHandler.Instance.UnregisterHandler(21, 22, S1516_JinBiaoSaiQuitRoom);
		ProtolHandler.Instance.UnregisterHandler(21, 23, S1517_JinBiaoSaiFightDetail);
		ProtolHandler.Instance.UnregisterHandler(21, 24, S1518_JinBiaoSaiUpdateGroupNo);
        ProtolHandler.Instance.UnregisterHandler(21, 33, S1521_JinBiaoSaiAutoFight);
		ProtolHandler.Instance.UnregisterHandler(21, 36, S1524_JinBiaoSaiAutoFightDetail);
        Launch.TimerInSecond -= UpdateInSecond;
	}
	#endregion

    #region 自定义方法

    // 每秒执行
    private void UpdateInSecond()
    {
        // Asks the main-line UI to refresh every second while the show countdown is 0 or the
        // opening-server window is active.
        if (activtyInfo.ShowRemain == 0 || IsOpenServerShow())
        {
            WinMsg.SendMsg(WinMsgType.UpdateChampionshipMainLine);
        }

        // Refreshes the main line once the end countdown has reached 0, so the entry can react to
        // the activity closing.
        if (activtyInfo.EndRemain == 0)
        {
            WinMsg.SendMsg(WinMsgType.UpdateChampionshipMainLine);
        }
        // The countdown prompts run only while the player is in a room and the player's own group
        // is in the fighting state.
        if (roomInfo.roomNo != 0)   // 战斗结束倒计时
        {
            Championship.GroupInfo group = ChampionshipMgr.Instance.GetCurrentGroupInfo();
            if (group != null && group.status == JBSGroupStatus.JBSGroupStatus_FIGHTING)
            {
                int remain = ChampionshipMgr.Instance.endRemain;
                // At exactly 10 seconds left, with neither championship window open and auto fight
                // off, an NPC guide warns that the fight is about to begin.
                if (remain == 10 && !BaseWindowWrapper<ChampionshipReadyWindow>.instance.hasOpen && !BaseWindowWrapper<ChampionshipWindow>.instance.hasOpen)
                {
                    if (!ChampionshipMgr.Instance.playerInfo.autoFight)
                    {
                        BaseWindowWrapper<NpcGuideWindow>.instance.OpenNpcGuide("Champion_WillStart");
                    }
                }
                else if (remain == 6 && BaseWindowWrapper<ChampionshipReadyWindow>.instance.hasOpen)
                {
                    // At exactly 6 seconds left, with the ready window open, a 5-second countdown
                    // window opens. Both checks read endRemain before this tick lowers it.
                    BaseWindowWrapper<CountdownWindow>.instance.OpenWindow(5);
                }
            }
        }

        // The decrement comes last, so the checks above see the value the server set for this
        // second.
        if (endRemain > 0)
        {
            endRemain--;
        }
    }

    // 是否开服开启
    public bool IsOpenServerShow() 
    {
        bool show = false;

        // The window covers the server day from 10 minutes before begin_Hour up to end_Hour, and
        // applies only while server time is no later than open-server time plus openDelayDays.
        // Example: begin 20, end 21 and server time 20:55 give a window of 19:50 to 21:00, so the
        // result is true if the delayed opening is at or after 20:55.
        DateTime now = VersionMgr.Instance.openServer;
        DateTime openTime = now.AddDays(openDelayDays);
        DateTime severTime = activtyInfo.ServerTime;
        DateTime startTime = new DateTime(severTime.Year, severTime.Month, severTime.Day, begin_Hour, 0, 0);
        startTime = startTime.AddMinutes(-10);

        DateTime endTime = new DateTime(severTime.Year, severTime.Month, severTime.Day, end_Hour, 0, 0);
        // The start is inclusive and the end is exclusive, so a server time of exactly end_Hour:00
        // is already outside the window.
        if (openTime >= severTime && severTime >= startTime && severTime < endTime)
        {
            show = true;
        }

        return show;
    }

    public bool IsTimeToShow()
    {
        // Shown either by the activity's own state or by the opening-server window.
        return activtyInfo.IsShow() || IsOpenServerShow();
    }

    public bool IsChampionshipRunning()
    {
        return activtyInfo.IsRunning();
    }

    public bool IsChampionshipEnd()
    {
        return activtyInfo.IsEnd();
    }

    public bool IsExistReward()
    {
        // S1511 and S1514 set this when the server reports a newStatus other than 0.
        return playerInfo.rewardStatus;
    }

    public bool IsFailed()
    {
        return roomInfo.HasFailed();
    }

    public bool IsStillFighting()
    {
        return roomInfo.IsStillFighting();
    }

    public int GetBeginRemain()
    {
        return activtyInfo.BeginRemain;
    }

    /// <summary>
    /// Searches in list order and returns the rewardId of the first item with the given grade. It
    /// returns 0 for an empty list or when no item matches, and callers treat 0 as not found.
    /// </summary>
    public int GetRewardId(JBSRewardType _grade, List<Championship.RewardItem> _rewards)
    {
        for (int i = 0; i < _rewards.Count; i++)
        {
            if (_rewards[i].grade == _grade)
            {
                return _rewards[i].rewardId;
            }
        }

        return 0;
    }

    public Championship.GroupInfo GetCurrentGroupInfo()
    {
        // Looks up the player's group number, which S1506 and S1518 set. The result can be null,
        // so callers check it.
        return roomInfo.GetGroupInfo(playerInfo.groupNo);
    }

    public List<RewardStruct> GetRoundRewards(int _level, List<Championship.RewardItem> _rewards)
    {
        List<int> l = new List<int>();
        int pop = 0;
        int junQi = 0;
        // Levels 1 to 4 each map to one MAIN/SUB grade pair. Any other level leaves both ids at 0.
        switch (_level)
        {
            case 1:
                pop = GetRewardId(JBSRewardType.JBSRewardType_MAIN1, _rewards);
                junQi = GetRewardId(JBSRewardType.JBSRewardType_SUB1, _rewards);
                break;
            case 2:
                pop = GetRewardId(JBSRewardType.JBSRewardType_MAIN2, _rewards);
                junQi = GetRewardId(JBSRewardType.JBSRewardType_SUB2, _rewards);
                break;
            case 3:
                pop = GetRewardId(JBSRewardType.JBSRewardType_MAIN3, _rewards);
                junQi = GetRewardId(JBSRewardType.JBSRewardType_SUB3, _rewards);
                break;
            case 4:
                pop = GetRewardId(JBSRewardType.JBSRewardType_MAIN4, _rewards);
                junQi = GetRewardId(JBSRewardType.JBSRewardType_SUB4, _rewards);
                break;
        }

        // Both ids must be found, otherwise an empty list goes to GetRewardList. Example: level 2
        // with a MAIN2 id of 101 and no SUB2 item gives no rewards at all.
        if (pop != 0 && junQi != 0)
        {
            l.Add(pop);
            l.Add(junQi);
        }

        return RefReward.GetRewardList(l);
    }

    // 本次报名付费金额	
    public int CalcSignupCost()
    {
        int baseCost = RefGeneral.GetIntValue("ChampionshipSignupCostMin", 0);
        // The cost is max(base, (teamLevel - 26) * factor). Example: base 100 and factor 50 give
        // 200 at teamLevel 30; at teamLevel 20 the product is -300, so the base of 100 is used.
        int calc = (PlayerInforMgr.Instance.playerInfo.teamLevel - 26) * RefGeneral.GetIntValue("ChampionshipSignupCostFactor", 0);
        calc = Mathf.Max(baseCost, calc);
        return calc;
    }

    // 开启托管费用
    public int CalcAutoFightCost()
    {
        return RefGeneral.GetIntValue("JinBiaoSaiAutoFight", 0);
    }

    // 是否已经进入过房间
    public bool IsAlreadyEnterRoom()
    {
        // True only when the player has applied and also holds a room number other than 0.
        return playerInfo.applyStatus && playerInfo.roomNo != 0;
    }

    #endregion


    #region 接收消息

    // 锦标赛活动信息
    void S1502_UpdateJinBiaoSaiActivity(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_UpdateJinBiaoSaiActivity.data>();
        activtyInfo.SetData(data.activity);
    }

    // 锦标赛个人信息
    void S1503_UpdateJinBiaoSaiPlayer(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_UpdateJinBiaoSaiPlayer.data>();
        playerInfo.SetData(data.player);
    }

    // 锦标赛房间信息
    void S1504_JinBiaoSaiRoomInfo(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_JinBiaoSaiRoomInfo.data>();
        // On failure the enum name of the result is shown and the previous room data is kept.
        if (data.result != core.ProtoEnum.GeneralErrorResult.EEGR_SUCCESS)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
        roomInfo.SetData(data.room);
        // Once valid room data has arrived and the player id is known, the client requests group
        // status, which refreshes the group states and endRemain through S1509.
        if (PlayerInforMgr.Instance.playerInfo.id != 0 && roomInfo.roomNo != 0)
        {
            Send_C1509_JinBiaoSaiNotifyGroupStatus();
        }
    }

    // 锦标赛申请报名
    void S1505_JinBiaoSaiApplyJoin(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_JinBiaoSaiApplyJoin.data>();
        if (data.result != core.ProtoEnum.GeneralErrorResult.EEGR_SUCCESS)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }

        // A newStatus other than 0 marks the player as signed up.
        playerInfo.applyStatus = data.newStatus != 0;
    }

    void S1506_JinBiaoSaiEnterRoom(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_JinBiaoSaiEnterRoom.data>();
        playerInfo.roomNo = data.roomNo;
        playerInfo.groupNo = (JBSGroupNo)data.groupNo;
        // The start tip appears only when neither championship window is open and auto fight is
        // off.
        if (!BaseWindowWrapper<ChampionshipReadyWindow>.instance.hasOpen && !BaseWindowWrapper<ChampionshipWindow>.instance.hasOpen && !playerInfo.autoFight)
        {
            BaseWindowWrapper<NpcGuideWindow>.instance.OpenNpcGuide("ChampionShip_BeginTip");
        }
    }

    void S1507_JinBiaoSaiBeginFight(CrystalNetClient.NetworkPacket _msg)
    {
    }

    // 战斗组状态提示
    void S1509_JinBiaoSaiNotifyGroupStatus(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_JinBiaoSaiNotifyGroupStatus.data>();
        Championship.GroupInfo group = roomInfo.GetGroupInfo((JBSGroupNo)data.groupNo);
        // A status for a group number the room does not know is dropped. Otherwise endRemain is
        // reset from the server's own clock difference on each notice.
        if (group == null) { return; }
        group.status = (JBSGroupStatus)data.newStatus;
        endRemain = data.endTime - data.serverTime;
    }

    // 战斗结果提示
    void S1510_JinBiaoSaiNotifyFightResult(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_JinBiaoSaiNotifyFightResult.data>();
        Championship.GroupInfo group = roomInfo.GetGroupInfo((JBSGroupNo)data.groupNo);
        if (group == null) { return; }
        // S1517 treats a winID.cid of 0 as meaning the group has no result yet.
        group.winID.cid = data.winCid;
        group.winID.serverId = (int)data.winSid;
    }

    // 奖励提示
    void S1511_JinBiaoSaiNotifyReward(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_JinBiaoSaiNotifyReward.data>();
        playerInfo.rewardStatus = data.newStatus != 0;
        WinMsg.SendMsg(WinMsgType.UpdateChampionshipReward);

        // The float tip appears only for auto-fighting players who have a reward waiting.
        if (playerInfo.autoFight && playerInfo.rewardStatus)
        {
            // 显示tip
            WinMsg.SendMsg(WinMsgType.ShowFloat, GameMessage.GetLang("ChampionshipAutofightEnd"));
        }
    }

    // 新战斗组通知
    void S1512_JinBiaoSaiNotifyNewGroup(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_JinBiaoSaiNotifyNewGroup.data>();
        Championship.GroupInfo group = roomInfo.GetGroupInfo((JBSGroupNo)data.group.groupNo);
        // A group is added only if its number is not already in the room, so repeated notices do
        // not create duplicates.
        if (group == null)
        {
            roomInfo.groupList.Add(new Championship.GroupInfo(data.group));
        }
    }

    // 新一轮晋级提示
    void S1513_JinBiaoSaiNotifyNewRound(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_JinBiaoSaiNotifyNewRound.data>();
        
        roomInfo.round = (JBSRoomRound)data.round;

        // The end tip is shown only to manual players who have a reward pending and have no
        // championship window open.
        if (!playerInfo.autoFight && playerInfo.rewardStatus)
        {
            if (!BaseWindowWrapper<ChampionshipReadyWindow>.instance.hasOpen && !BaseWindowWrapper<ChampionshipWindow>.instance.hasOpen)
            {
                BaseWindowWrapper<NpcGuideWindow>.instance.OpenNpcGuide("ChampionShip_EndTip");
            }
        }
    }

    // 获取奖励ID
    void S1514_JinBiaoSaiFetchReward(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_JinBiaoSaiFetchReward.data>();
        playerInfo.rewardStatus = data.newStatus != 0;
        // The list is cleared before the AddRange calls so that repeated replies replace the ids
        // instead of adding to them.
        rewardIds.Clear();
        rewardIds.AddRange(data.joinReward);
        rewardIds.AddRange(data.rankReward);

        WinMsg.SendMsg(WinMsgType.UpdateChampionshipReward);

        if (playerInfo.autoFight)
        {
            // 显示tip
            WinMsg.SendMsg(WinMsgType.TextRiseUp, ChampionshipMgr.Instance.rewardItems);
        }
    }

    // 房间事件
    void S1515_JinBiaoSaiNotifyRoomEvent(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_JinBiaoSaiNotifyRoomEvent.data>();
        Championship.RoomEvent info = new Championship.RoomEvent(data.@event);
        roomInfo.eventList.Add(info);
    }

    // 全部战斗组战斗结束提示，退出房间
    void S1516_JinBiaoSaiQuitRoom(CrystalNetClient.NetworkPacket _msg)
    {
        // autoFight is read before SetData(null) resets playerInfo, because the branch below needs
        // the value from before the reset.
        bool autoFight = playerInfo.autoFight;
        roomInfo.SetData(null);
        playerInfo.SetData(null);
        // When the activity has ended, the player gets a message and the main line refreshes.
        // Otherwise the championship window reopens for manual players only.
        if (ChampionshipMgr.Instance.activtyInfo.IsEnd())
        {
            GameMessage.ShowMessage("ChampionshipIsEnd");
            WinMsg.SendMsg(WinMsgType.UpdateChampionshipMainLine);
        }
        else
        {
            if (!autoFight && !BaseWindowWrapper<ChampionshipWindow>.instance.hasOpen)
            {
                DefaultOpen.OpenChampionshipWindow();
            }
        }
    }

    // 查看自己所在战斗组的战报信息
    void S1517_JinBiaoSaiFightDetail(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_JinBiaoSaiFightDetail.data>();
        if (data.result == core.ProtoEnum.GeneralErrorResult.EEGR_SUCCESS)
        {
            // A refId of 0 means there is no fight record to show. If the group has a winner, a
            // tooltip then names the winner and the loser instead.
            if (data.fightDetail.refId == 0)
            {
                Championship.GroupInfo group = roomInfo.GetGroupInfo((JBSGroupNo)data.groupNo);
                if (group == null || group.winID.cid == 0) { return; }
                // The loser is whichever side does not Equals the winner's PlayerID.
                PlayerID loser = group.leftID.Equals(group.winID) ? group.rightID : group.leftID;
                ArenaInfo win = roomInfo.GetArenaInfo(group.winID);
                ArenaInfo lose = roomInfo.GetArenaInfo(loser);
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("Champion_NoFightRecordDetail", win.name, lose.name));
            }
            else
            {
                // A non-zero refId opens the damage statistics window with the record sent by the
                // server.
                BaseWindowWrapper<ArenaDamageStatisticsWindow>.instance.OpenRecoredInfo(data.fightDetail, true);
            }
        }
        else
        {
            GameMessage.ShowMessage("ReadAreanRecordFail");
        }
    }

    void S1518_JinBiaoSaiUpdateGroupNo(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_JinBiaoSaiUpdateGroupNo.data>();
        // The server can move the player to another group, which changes what GetCurrentGroupInfo
        // returns.
        playerInfo.groupNo = (JBSGroupNo)data.groupNo;
    }

    void S1521_JinBiaoSaiAutoFight(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_JinBiaoSaiAutoFight.data>();
        // A successful reply changes no state here; only failures are reported to the player.
        if (data.result != core.ProtoEnum.GeneralErrorResult.EEGR_SUCCESS)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
    }

    // 自动战斗的details,显示按天列表
    void S1524_JinBiaoSaiAutoFightDetail(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_JinBiaoSaiAutoFightDetail.data>();
        if (data.result != core.ProtoEnum.GeneralErrorResult.EEGR_SUCCESS)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }

        // Both collections are rebuilt. Rank rewards come first and join rewards second, the
        // reverse of the order S1514 uses for rewardIds.
        records.Clear();
        rewardItems.Clear();

        List<int> rewards = new List<int>();
        rewards.AddRange(data.rankReward);
        rewards.AddRange(data.joinReward);
        rewardItems = RefReward.GetRewardList(rewards);

        List<AutoFightRecordInfo> recordsInfos = new List<AutoFightRecordInfo>();
        for (int i = 0; i < data.records.Count; i++)
        {
            var info = new AutoFightRecordInfo();
            info.SetData(data.records[i]);
            recordsInfos.Add(info);
        }
        // Sorting by creation time before grouping keeps each room's list in time order, because
        // items are added in sorted order.
        recordsInfos.Sort(AutoFightRecordInfo.Sort);

        foreach (var item in recordsInfos)
        {
            // A room's list is created when the first record for that room appears.
            if (!records.ContainsKey(item.record.roomNo))
            {
                records[item.record.roomNo] = new List<AutoFightRecordInfo>();
            }
            records[item.record.roomNo].Add(item);
        }
    }

    #endregion


    #region 静态方法

    /// <summary>
    /// Orders raw server records by their createTime, ascending. AutoFightRecordInfo.Sort applies
    /// the same order to the converted DateTime.
    /// </summary>
    public static int AutoFightRecordSort(core.JinBiaoSai.fightRecordInfo a, core.JinBiaoSai.fightRecordInfo b)
    {
        return a.createTime.CompareTo(b.createTime);
    }

    #endregion

    #region 发送消息

    // 发送获取锦标赛活动信息
    public void Send_C1502_UpdateJinBiaoSaiActivity()
    {
        // Each Send_ method only posts a request. The reply is applied later by the matching S15xx
        // handler registered in Init.
        Launch.session.Send(make_C1502_UpdateJinBiaoSaiActivity.Make());
    }

    // 发送获取锦标赛个人信息
    public void Send_C1503_UpdateJinBiaoSaiPlayer()
    {
        Launch.session.Send(make_C1503_UpdateJinBiaoSaiPlayer.Make());
    }

    // 发送获取锦标赛房间信息
    public void Send_C1504_JinBiaoSaiRoomInfo()
    {
        Launch.session.Send(make_C1504_JinBiaoSaiRoomInfo.Make());
    }

    // 发送申请报名
    public void Send_C1505_JinBiaoSaiApplyJoin()
    {
        Launch.session.Send(make_C1505_JinBiaoSaiApplyJoin.Make());
    }

    // 发送开始战斗
    public void Send_C1507_JinBiaoSaiBeginFight()
    {
        Launch.session.Send(make_C1507_JinBiaoSaiBeginFight.Make());
    }

    // 请求战斗组状态
    public void Send_C1509_JinBiaoSaiNotifyGroupStatus()
    {
        Launch.session.Send(make_C1509_JinBiaoSaiNotifyGroupStatus.Make());
    }

    // 领奖励
    public void Send_C1514_JinBiaoSaiFetchReward()
    {
        Launch.session.Send(make_C1514_JinBiaoSaiFetchReward.Make());
    }

    // 玩家退出房间
    public void Send_C1516_JinBiaoSaiQuitRoom()
    {
        Launch.session.Send(make_C1516_JinBiaoSaiQuitRoom.Make());
    }

    // 查看战斗记录
    public void Send_C1517_JinBiaoSaiFightDetail(int _groupNo)
    {
        // The reply comes back in S1517, which either opens the fight record or shows a no-record
        // tooltip for that group.
        Launch.session.Send(make_C1517_JinBiaoSaiFightDetail.Make(_groupNo));
    }

    // 托管战斗
    public void Send_C1521_JinBiaoSaiAutoFight(long cid, bool isFight)
    {
        // The reply in S1521 only reports errors. Any change to the auto-fight flag arrives
        // through the player data in S1503.
        Launch.session.Send(make_C1521_JinBiaoSaiAutoFight.Make(cid, isFight));
    }

    // 托管战斗详情
    public void Send_C1524_JinBiaoSaiAutoFightDetail()
    {
        Launch.session.Send(make_C1524_JinBiaoSaiAutoFightDetail.Make());
    }
    #endregion
}

/// <summary>
/// Holds one auto-fight record together with its creation time converted to a DateTime, and is
/// filled by SetData.
/// </summary>
public class AutoFightRecordInfo
{
    public int num;
    public core.JinBiaoSai.fightRecordInfo record;
    public DateTime createTime;

    public AutoFightRecordInfo()
    {

    }

    public void SetData(core.JinBiaoSai.fightRecordInfo _record)
    {
        record = _record;
        // The value is cast to long before it is multiplied by 1000, so the product cannot
        // overflow int. Example: 1,700,000,000 becomes 1,700,000,000,000.
        createTime = TimeUtil.FromUTC((long)_record.createTime * 1000);
    }

    // 按创建时间排序
    public static int Sort(AutoFightRecordInfo a, AutoFightRecordInfo b)
    {
        // Ascending by creation time. S1524 uses it before grouping records by room.
        return a.createTime.CompareTo(b.createTime);
    }
}
