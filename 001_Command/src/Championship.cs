using System;
using System.Collections.Generic;

/// <summary>
/// The championship's state as ChampionshipMgr keeps it: the event's schedule and rewards
/// (ActivityInfo), the player's own entry (PlayerChampionInfo), and the room he fights in
/// (RoomInfo: its fight groups, events and players). Times from the server are seconds since 1970.
/// </summary>
public class Championship
{
    /// <summary>
    /// The event's schedule: shown from showTime, running from beginTime to endTime. The server's
    /// clock is carried on from the moment the record arrived.
    /// </summary>
    public class ActivityInfo
    {
        public long serverTime;
        public long showTime;
        public long beginTime;
        public long endTime;
        public List<RewardItem> rewards = new List<RewardItem>();
        public DateTime refreshTime;
        bool received;
        long receivedAtMs;

        public void SetData(core.JinBiaoSaiActivity.data _data)
        {
            rewards.Clear();
            received = _data != null;
            if (_data == null)
            {
                serverTime = showTime = beginTime = endTime = 0;
                return;
            }
            serverTime = _data.serverTime;
            showTime = _data.showTime;
            beginTime = _data.beginTime;
            endTime = _data.endTime;
            refreshTime = TimeUtil.JavaTimeToDateTime(_data.refreshTime);
            receivedAtMs = TimeUtil.GetNowTimeMs();
            for (int i = 0; i < _data.rewards.Count; i++)
            {
                rewards.Add(new RewardItem((JBSRewardType)_data.rewards[i].grade, _data.rewards[i].rewardId));
            }
        }

        /// <summary>The server's clock now, in seconds.</summary>
        public long ServerSeconds
        {
            get { return serverTime + (TimeUtil.GetNowTimeMs() - receivedAtMs) / 1000; }
        }

        public DateTime ServerTime
        {
            get { return TimeUtil.JavaTimeToDateTime(received ? ServerSeconds : TimeUtil.GetNowTimeMs() / 1000); }
        }

        /// <summary>Seconds until the event shows; 0 once it shows.</summary>
        public int ShowRemain
        {
            get { return Remain(showTime); }
        }

        /// <summary>Seconds until the event begins; 0 once it has begun.</summary>
        public int BeginRemain
        {
            get { return Remain(beginTime); }
        }

        /// <summary>Seconds until the event ends; 0 once it has ended.</summary>
        public int EndRemain
        {
            get { return Remain(endTime); }
        }

        int Remain(long _time)
        {
            if (!received)
            {
                return 0;
            }
            long remain = _time - ServerSeconds;
            return remain > 0 ? (int)remain : 0;
        }

        public bool IsShow()
        {
            return received && ServerSeconds >= showTime && ServerSeconds < endTime;
        }

        public bool IsBeginning()
        {
            return received && ServerSeconds >= beginTime;
        }

        public bool IsRunning()
        {
            return received && ServerSeconds >= beginTime && ServerSeconds < endTime;
        }

        public bool IsEnd()
        {
            return received && ServerSeconds >= endTime;
        }

        /// <summary>
        /// Fights can be handed over while the event shows and has not ended.
        /// </summary>
        public bool IsAutoFightTime()
        {
            return received && ServerSeconds >= showTime && ServerSeconds < endTime;
        }
    }

    /// <summary>
    /// The player's entry: signed up, his room and fight group, whether his fights are handed over
    /// and whether a reward waits.
    /// </summary>
    public class PlayerChampionInfo
    {
        public bool applyStatus;
        public int roomNo;
        public JBSGroupNo groupNo;
        public bool autoFight;
        public bool rewardStatus;

        /// <summary>Takes the server's record; null resets the entry.</summary>
        public void SetData(core.JinBiaoSaiPlayer.data _data)
        {
            if (_data == null)
            {
                applyStatus = false;
                roomNo = 0;
                groupNo = JBSGroupNo.None;
                autoFight = false;
                rewardStatus = false;
                return;
            }
            applyStatus = _data.applyStatus != 0;
            roomNo = _data.roomNo;
            groupNo = (JBSGroupNo)_data.groupNo;
            autoFight = _data.autoFight;
            rewardStatus = _data.rewardStatus != 0;
        }
    }

    /// <summary>
    /// The room: its number (0 is none), the round it is in, its fight groups, what happened in it
    /// and the players in it.
    /// </summary>
    public class RoomInfo
    {
        public int roomNo;
        public JBSRoomRound round;
        public List<GroupInfo> groupList = new List<GroupInfo>();
        public List<RoomEvent> eventList = new List<RoomEvent>();
        public List<ArenaInfo> playerList = new List<ArenaInfo>();

        /// <summary>Takes the server's record; null empties the room.</summary>
        public void SetData(core.JinBiaoSai.roomInfo _data)
        {
            groupList.Clear();
            eventList.Clear();
            playerList.Clear();
            if (_data == null)
            {
                roomNo = 0;
                round = JBSRoomRound.None;
                return;
            }
            roomNo = _data.roomNo;
            round = (JBSRoomRound)_data.round;
            for (int i = 0; i < _data.groups.Count; i++)
            {
                groupList.Add(new GroupInfo(_data.groups[i]));
            }
            for (int i = 0; i < _data.events.Count; i++)
            {
                eventList.Add(new RoomEvent(_data.events[i]));
            }
            for (int i = 0; i < _data.players.Count; i++)
            {
                core.JinBiaoSai.playerInfo player = _data.players[i];
                ArenaInfo info = new ArenaInfo();
                info.SetData(player.cid, player.name, string.Empty, player.teamLevel, 0, player.icon);
                info.serverId = player.serverId;
                info.fightPower = player.fightPower;
                playerList.Add(info);
            }
        }

        /// <summary>The fight group with that number; null when the room has none.</summary>
        public GroupInfo GetGroupInfo(JBSGroupNo _groupNo)
        {
            for (int i = 0; i < groupList.Count; i++)
            {
                if (groupList[i].groupNo == _groupNo)
                {
                    return groupList[i];
                }
            }
            return null;
        }

        /// <summary>The room's card of that player; null when he is not in the room.</summary>
        public ArenaInfo GetArenaInfo(PlayerID _id)
        {
            if (_id == null)
            {
                return null;
            }
            for (int i = 0; i < playerList.Count; i++)
            {
                if (playerList[i].cid == _id.cid && playerList[i].serverId == _id.serverId)
                {
                    return playerList[i];
                }
            }
            return null;
        }

        /// <summary>The player has lost a fight of this room (some group of his has another winner).</summary>
        public bool HasFailed()
        {
            for (int i = 0; i < groupList.Count; i++)
            {
                GroupInfo group = groupList[i];
                if ((group.leftID.IsSelf() || group.rightID.IsSelf()) && group.winID.cid != 0 && !group.winID.IsSelf())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The player is in a room whose fights are not over.</summary>
        public bool IsStillFighting()
        {
            return roomNo != 0 && round != JBSRoomRound.Round_Over;
        }
    }

    /// <summary>
    /// One fight of the room: the two sides, its state and the winner (cid 0 while none).
    /// </summary>
    public class GroupInfo
    {
        public JBSGroupNo groupNo;
        public JBSGroupStatus status;
        public PlayerID leftID = new PlayerID();
        public PlayerID rightID = new PlayerID();
        public PlayerID winID = new PlayerID();

        public GroupInfo(core.JinBiaoSai.groupInfo _data)
        {
            groupNo = (JBSGroupNo)_data.groupNo;
            status = (JBSGroupStatus)_data.status;
            leftID = new PlayerID(_data.leftCid, _data.leftSid);
            rightID = new PlayerID(_data.rightCid, _data.rightSid);
            winID = new PlayerID(_data.winCid, _data.winSid);
        }

        /// <summary>The side the player fights against.</summary>
        public PlayerID GetDefender()
        {
            return leftID.IsSelf() ? rightID : leftID;
        }
    }

    /// <summary>
    /// Something that happened in the room: a player joined a group or went up a round.
    /// </summary>
    public class RoomEvent
    {
        public JBSGroupEvent type;
        public JBSGroupNo groupNo;
        public PlayerID player;
        public string name;

        public RoomEvent(core.JinBiaoSai.roomEvent _data)
        {
            type = (JBSGroupEvent)_data.type;
            groupNo = (JBSGroupNo)_data.groupNo;
            player = new PlayerID(_data.cid, _data.serverId);
            name = _data.name;
        }
    }

    /// <summary>
    /// A reward of the event by grade (the round's main and side reward).
    /// </summary>
    public class RewardItem
    {
        public JBSRewardType grade;
        public int rewardId;

        public RewardItem(JBSRewardType _grade, int _rewardId)
        {
            grade = _grade;
            rewardId = _rewardId;
        }
    }
}
