// Stand-in for the game server: the championship. Its day's stages from the server's clock and settings
// (championshipBegin, championshipMinutes), pushed at login (15/02 the event, 15/03 the player's entry);
// a sign-up (15/05) seats the player in a room of one fight against another role of this server (15/06,
// 15/04), whose fight begins championshipReadySeconds later (15/09); the fight (15/07) is fought by the
// client and its result (15/08) decides the room (15/10, 15/13), which the player leaves (15/16) with its reward
// waiting (15/11, 15/03): the RefReward rows championshipJoinReward and, for the winner, championshipWinReward,
// given when fetched (15/14). Before the event begins a player may hand his fights over (15/21): when it begins
// the server seats him in a room and fights his rounds itself against the latest other roles with a team (the
// stronger team wins, his on a tie), until he loses or wins the final; the day's log of those fights (15/24) and
// the room's reward waiting are pushed to him.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> The championship entry: signed up, the room (0: none) and group, the rival, the fight's start (unix seconds), the winner, a reward waiting. </summary>
        public bool jbsApplied;
        public int jbsRoom;
        public int jbsGroup;
        public long jbsRival;
        public long jbsFightTime;
        public long jbsWinner;
        public bool jbsReward;
        /// <summary> The fights handed over for the next room, and the log of the handed-over fights (kept for their day). </summary>
        public bool jbsAutoFight;
        public List<core.JinBiaoSai.fightRecordInfo> jbsLog = new List<core.JinBiaoSai.fightRecordInfo>();
    }

    public partial class GameServerStub
    {
        // JBSGroupStatus and JBSRoomRound of the client.
        private const int JbsGroupReady = 1, JbsGroupFighting = 3, JbsGroupEnd = 4, JbsRoundFirst = 1, JbsRoundOver = 4, JbsRounds = 3;

        private static int nextJbsRoom = 1;

        private void RegisterChampionship()
        {
            On("JinBiaoSaiAutoFight", OnJinBiaoSaiAutoFight);
            On("JinBiaoSaiAutoFightDetail", (c, p) => c.Reply(p, JbsAutoFightDetail(c.player)));
            On("UpdateJinBiaoSaiActivity", (c, p) => SendChampionshipState(c));
            On("UpdateJinBiaoSaiPlayer", (c, p) => SendChampionshipState(c));
            On("JinBiaoSaiApplyJoin", OnJinBiaoSaiApplyJoin);
            On("JinBiaoSaiNotifyGroupStatus", (c, p) => SendJbsGroupStatus(c, c.player));
            On("JinBiaoSaiBeginFight", OnJinBiaoSaiBeginFight);
            On("JinBiaoSaiCommitFight", OnJinBiaoSaiCommitFight);
            On("JinBiaoSaiFetchReward", OnJinBiaoSaiFetchReward);
        }

        /// <summary> Today's event: it shows ten minutes before it begins, championshipBegin minutes after midnight, and ends championshipMinutes later. </summary>
        private core.JinBiaoSaiActivity.data JbsActivity()
        {
            DateTimeOffset now = DateTimeOffset.Now;
            long begin = new DateTimeOffset(now.Date, now.Offset).AddMinutes(settings.championshipBegin).ToUnixTimeSeconds();
            long end = begin + settings.championshipMinutes * 60L;
            core.JinBiaoSaiActivity.data activity = new core.JinBiaoSaiActivity.data { serverTime = now.ToUnixTimeSeconds(), showTime = begin - 600, beginTime = begin, endTime = end, refreshTime = end };
            // The first round's prizes: the winner's and the one for taking part.
            activity.rewards.Add(new core.JinBiaoSai.rewardInfo { grade = (int)JBSRewardType.JBSRewardType_MAIN1, rewardId = settings.championshipWinReward });
            activity.rewards.Add(new core.JinBiaoSai.rewardInfo { grade = (int)JBSRewardType.JBSRewardType_SUB1, rewardId = settings.championshipJoinReward });
            return activity;
        }

        private void SendChampionshipState(Connection conn)
        {
            Player p = conn.player;
            if (p == null)
            {
                return;
            }
            conn.Send(0x15, 0x02, new c2g.S_UpdateJinBiaoSaiActivity.data { activity = JbsActivity() });
            conn.Send(0x15, 0x03, new c2g.S_UpdateJinBiaoSaiPlayer.data
            {
                player = new core.JinBiaoSaiPlayer.data { applyStatus = p.jbsApplied ? 1 : 0, roomNo = p.jbsRoom, groupNo = p.jbsGroup, autoFight = p.jbsAutoFight, rewardStatus = p.jbsReward ? 1 : 0 },
            });
        }

        /// <summary>
        /// A sign-up while the event runs, with another role of this server (the latest with a team) to fight: the
        /// player's room of one group, which he enters (15/06) and is shown (15/04), with the arena team he fights it
        /// with (03/08).
        /// </summary>
        private void OnJinBiaoSaiApplyJoin(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            core.JinBiaoSaiActivity.data activity = JbsActivity();
            Player rival = p == null ? null : ServerPlayers(p).Where(x => x != p && x.teams.ContainsKey(0)).OrderByDescending(x => x.id).FirstOrDefault();
            if (rival == null || p.jbsApplied || p.jbsAutoFight || activity.serverTime < activity.beginTime || activity.serverTime >= activity.endTime)
            {
                conn.Reply(packet, new c2g.S_JinBiaoSaiApplyJoin.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            p.jbsApplied = true;
            p.jbsRoom = nextJbsRoom++;
            p.jbsGroup = (int)JBSGroupNo.Group_8to4_A;
            p.jbsRival = rival.id;
            p.jbsWinner = 0;
            p.jbsFightTime = activity.serverTime + settings.championshipReadySeconds;
            conn.Reply(packet, new c2g.S_JinBiaoSaiApplyJoin.data { result = core.ProtoEnum.GeneralErrorResult.EEGR_SUCCESS, newStatus = 1 });
            SendChampionshipState(conn);
            conn.Send(0x15, 0x06, new c2g.S_JinBiaoSaiEnterRoom.data { roomNo = p.jbsRoom, groupNo = p.jbsGroup });
            core.JinBiaoSai.roomInfo room = new core.JinBiaoSai.roomInfo { roomNo = p.jbsRoom, round = JbsRoundFirst };
            room.groups.Add(new core.JinBiaoSai.groupInfo { groupNo = p.jbsGroup, status = JbsGroupReady, leftCid = p.id, leftSid = p.serverId, rightCid = rival.id, rightSid = rival.serverId });
            foreach (Player x in new[] { p, rival })
            {
                room.players.Add(new core.JinBiaoSai.playerInfo { cid = x.id, serverId = x.serverId, name = x.name, icon = x.iconId, teamLevel = x.teamLevel });
            }
            conn.Send(0x03, 0x08, GetCardTeam(p, (int)TeamType.Arena));
            conn.Send(0x15, 0x04, new c2g.S_JinBiaoSaiRoomInfo.data { result = core.ProtoEnum.GeneralErrorResult.EEGR_SUCCESS, room = room });
        }

        /// <summary> The player's group: fighting until its fight begins (endTime), then decided or still fighting. </summary>
        private void SendJbsGroupStatus(Connection conn, Player p)
        {
            if (p == null || p.jbsRoom == 0)
            {
                return;
            }
            conn.Send(0x15, 0x09, new c2g.S_JinBiaoSaiNotifyGroupStatus.data
            {
                groupNo = p.jbsGroup,
                newStatus = p.jbsWinner != 0 ? JbsGroupEnd : JbsGroupFighting,
                endTime = (int)p.jbsFightTime,
                serverTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            });
        }

        /// <summary> The group's fight while it is undecided; the client fetches the rival's team itself. </summary>
        private void OnJinBiaoSaiBeginFight(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            bool ready = p != null && p.jbsRoom != 0 && p.jbsWinner == 0;
            conn.Reply(packet, new c2g.S_JinBiaoSaiBeginFight.data { result = ready ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive });
        }

        /// <summary>
        /// The fight's result decides the group and, the room holding one, the room: the winner (15/10), the group's
        /// end (15/09), the room over (15/13) and the reward waiting (15/11) go before the reply; then the player leaves
        /// the room (15/16) and his entry shows the reward waiting (15/03).
        /// </summary>
        private void OnJinBiaoSaiCommitFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_JinBiaoSaiCommitFight.data req = packet.GetPacketData<c2g.C_JinBiaoSaiCommitFight.data>();
            Player p = conn.player;
            if (p == null || p.jbsRoom == 0 || p.jbsWinner != 0)
            {
                conn.Reply(packet, new c2g.S_JinBiaoSaiCommitFight.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            p.jbsWinner = req.fightResult == core.ProtoEnum.FightResult.WIN ? p.id : p.jbsRival;
            p.jbsReward = true;
            conn.Send(0x15, 0x10, new c2g.S_JinBiaoSaiNotifyFightResult.data { groupNo = p.jbsGroup, winCid = p.jbsWinner, winSid = p.serverId });
            SendJbsGroupStatus(conn, p);
            conn.Send(0x15, 0x13, new c2g.S_JinBiaoSaiNotifyNewRound.data { round = JbsRoundOver });
            conn.Send(0x15, 0x11, new c2g.S_JinBiaoSaiNotifyReward.data { newStatus = 1 });
            conn.Reply(packet, new c2g.S_JinBiaoSaiCommitFight.data { result = core.ProtoEnum.GeneralErrorResult.SUCCESS });
            p.jbsApplied = false;
            p.jbsRoom = 0;
            p.jbsGroup = 0;
            conn.Send(0x15, 0x16, null);
            SendChampionshipState(conn);
        }

        /// <summary> The waiting reward: the one for taking part and, for the winner, the winner's; given, and named in the reply (a hand-over ends with it). </summary>
        private void OnJinBiaoSaiFetchReward(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.S_JinBiaoSaiFetchReward.data reply = new c2g.S_JinBiaoSaiFetchReward.data();
            if (p != null && p.jbsReward)
            {
                p.jbsReward = false;
                p.jbsAutoFight = false;
                reply.joinReward.Add(settings.championshipJoinReward);
                if (p.jbsWinner == p.id)
                {
                    reply.rankReward.Add(settings.championshipWinReward);
                }
                foreach (int reward in reply.joinReward.Concat(reply.rankReward))
                {
                    GiveReward(conn, reward);
                }
            }
            conn.Reply(packet, reply);
        }
        /// <summary>
        /// Hands the player's fights over (15/21) while the event shows and has not ended, for RefGeneral JinBiaoSaiAutoFight
        /// gold; when it begins (at once if it runs) the server fights his room (JbsFightHandedOver).
        /// </summary>
        private void OnJinBiaoSaiAutoFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_JinBiaoSaiAutoFight.data req = packet.GetPacketData<c2g.C_JinBiaoSaiAutoFight.data>();
            Player p = conn.player;
            core.JinBiaoSaiActivity.data activity = JbsActivity();
            if (!req.isFight || p.jbsAutoFight || p.jbsApplied || p.jbsReward || activity.serverTime < activity.showTime || activity.serverTime >= activity.endTime
                || !Pay(conn, true, (int)General("JinBiaoSaiAutoFight", 0)))
            {
                conn.Reply(packet, new c2g.S_JinBiaoSaiAutoFight.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            p.jbsAutoFight = true;
            conn.Reply(packet, new c2g.S_JinBiaoSaiAutoFight.data { result = core.ProtoEnum.GeneralErrorResult.EEGR_SUCCESS });
            SendChampionshipState(conn);
            System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(Math.Max(0, activity.beginTime - activity.serverTime))).ContinueWith(t =>
            {
                lock (Listener.Gate)
                {
                    JbsFightHandedOver(p);
                }
            });
        }

        /// <summary> A team's strength in the championship: its arena team's battle cards' attack and life at their level (RefCard). </summary>
        private static int JbsPower(Player p)
        {
            Team team = StoredTeam(p, (int)TeamType.Arena);
            double power = 0;
            foreach (Card card in p.cards.Where(c => team.battle.Contains(c.sid)))
            {
                Dictionary<string, string> row = Tables.Row("RefCard", "ID", card.cardId.ToString());
                power += Float(row, "Attack") + Float(row, "GrowAttack") * card.level + Float(row, "MaxHp") + Float(row, "GrowMaxHp") * card.level;
            }
            return (int)power;
        }

        /// <summary>
        /// The handed-over player's room: his rounds (8 to 4, 4 to 2, the final) against the latest other roles with a team,
        /// the stronger team winning (his on a tie), until he loses or wins the final; each fight goes in his log and the
        /// room's reward waits. The log (15/24), the reward (15/11) and his entry (15/03) are pushed if he is online.
        /// </summary>
        private void JbsFightHandedOver(Player p)
        {
            if (!p.jbsAutoFight || p.jbsReward)
            {
                return;
            }
            int room = nextJbsRoom++;
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            bool won = true;
            foreach (Player rival in ServerPlayers(p).Where(x => x != p && x.teams.ContainsKey(0)).OrderByDescending(x => x.id).Take(JbsRounds))
            {
                int mine = JbsPower(p), theirs = JbsPower(rival);
                won = mine >= theirs;
                p.jbsLog.Add(new core.JinBiaoSai.fightRecordInfo
                {
                    roomNo = room,
                    createTime = now,
                    winName = won ? p.name : rival.name,
                    winPower = won ? mine : theirs,
                    loserName = won ? rival.name : p.name,
                    loserPower = won ? theirs : mine,
                });
                p.jbsRival = rival.id;
                if (!won)
                {
                    break;
                }
            }
            p.jbsWinner = won ? p.id : p.jbsRival;
            p.jbsReward = true;
            Connection conn = OnlineConnections().FirstOrDefault(c => c.player == p);
            if (conn != null)
            {
                conn.Send(0x15, 0x24, JbsAutoFightDetail(p));
                conn.Send(0x15, 0x11, new c2g.S_JinBiaoSaiNotifyReward.data { newStatus = 1 });
                SendChampionshipState(conn);
            }
        }

        /// <summary> The day's log of the player's handed-over fights (15/24) and the reward waiting: the one for taking part and, for the winner, the winner's. </summary>
        private c2g.S_JinBiaoSaiAutoFightDetail.data JbsAutoFightDetail(Player p)
        {
            c2g.S_JinBiaoSaiAutoFightDetail.data reply = new c2g.S_JinBiaoSaiAutoFightDetail.data { result = core.ProtoEnum.GeneralErrorResult.EEGR_SUCCESS };
            if (p == null)
            {
                return reply;
            }
            long today = new DateTimeOffset(DateTime.Today).ToUnixTimeSeconds();
            p.jbsLog.RemoveAll(r => r.createTime < today);
            reply.records.AddRange(p.jbsLog);
            if (p.jbsReward)
            {
                reply.joinReward.Add(settings.championshipJoinReward);
                if (p.jbsWinner == p.id)
                {
                    reply.rankReward.Add(settings.championshipWinReward);
                }
            }
            return reply;
        }
    }
}
