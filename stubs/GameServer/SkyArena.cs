// Stand-in for the game server: the sky arena (06/70-79). A run of fights against this server's other
// players ends at RefGeneral TJArenaMaxLose losses, TJArenaMaxWin wins or a give-up, with the prize of its
// win count (RefTJArenaGrade); runs a day are RefVIP DailyTJArenaChallengeCount. Once a run has ended, the
// day's other runs may be swept at the best win count reached. Total wins open RefTJArenaGift prizes.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> The sky arena: total wins, the run under way (its wins and losses), the best run's wins (-1: none ended). </summary>
        public int tjWinTotal;
        public bool tjRunning;
        public int tjWin;
        public int tjLose;
        public int tjBestWin = -1;
        public long tjFightId;
        /// <summary> RefTJArenaGift ids whose prize was taken. </summary>
        public List<int> tjGiftsTaken = new List<int>();
    }

    public partial class GameServerStub
    {
        private const int DailyTJArenaRuns = 2010;
        // TJArenaGift status as the reward window reads it.
        private const int GiftNotReached = 1;
        private const int GiftToFetch = 2;
        private const int GiftTaken = 3;

        private void RegisterSkyArena()
        {
            On("GetTJArenaDefenders", OnGetTJArenaDefenders);
            On("BeginTJArenaFight", OnBeginTJArenaFight);
            On("CommitTJArenaFightResult", OnCommitTJArenaFightResult);
            On("GiveUpTJArenaFight", OnGiveUpTJArenaFight);
            On("TJArenaSweep", OnTJArenaSweep);
            On("FetchTJArenaGift", OnFetchTJArenaGift);
        }

        private static int TJArenaRunsLeft(Player p)
        {
            return DailyLeft(p, DailyTJArenaRuns, "DailyTJArenaChallengeCount");
        }

        /// <summary> The sky arena panel (06/70) and its prizes (06/75), pushed at login and after each change. </summary>
        private void SendSkyArenaState(Connection conn)
        {
            Player p = conn.player;
            int left = TJArenaRunsLeft(p);
            conn.Send(0x06, 0x70, new c2g.S_RefreshTJArenaPanel.data
            {
                arena = new core.TJArenaInfo.data
                {
                    winTotal = p.tjWinTotal,
                    remain = left,
                    status = p.tjRunning ? 1 : 0,
                    win = p.tjWin,
                    lose = p.tjLose,
                    sweepStatus = !p.tjRunning && p.tjBestWin >= 0 && left > 0 ? 1 : 0,
                    grade = p.tjWin,
                },
            });
            c2g.S_TJArenaGiftList.data gifts = new c2g.S_TJArenaGiftList.data();
            foreach (Dictionary<string, string> row in Tables.Rows("RefTJArenaGift"))
            {
                int id = Tables.Int(row, "ID", 0);
                int status = p.tjGiftsTaken.Contains(id) ? GiftTaken : p.tjWinTotal >= Tables.Int(row, "Num", 0) ? GiftToFetch : GiftNotReached;
                gifts.giftList.Add(new core.TJArenaGift.data { id = id, status = status });
            }
            conn.Send(0x06, 0x75, gifts);
        }

        /// <summary> Arena grade (RefArenaScoreGrade) of an arena score: the first grade whose MaxScore holds it. </summary>
        private static int ArenaGrade(long score)
        {
            List<Dictionary<string, string>> grades = Tables.Rows("RefArenaScoreGrade");
            Dictionary<string, string> row = grades.FirstOrDefault(g => score <= Tables.Int(g, "MaxScore", 0)) ?? grades.LastOrDefault();
            return Tables.Int(row, "Grades", 1);
        }

        /// <summary> Up to three other players of this server, nearest in arena score first. </summary>
        private void OnGetTJArenaDefenders(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.S_GetTJArenaDefenders.data reply = new c2g.S_GetTJArenaDefenders.data { ret = core.ProtoEnum.GeneralErrorResult.Ok };
            foreach (Player o in ServerPlayers(p).Where(x => x != p).OrderBy(x => Math.Abs(x.arenaScore - p.arenaScore)).ThenBy(x => x.id).Take(3))
            {
                reply.defenders.Add(new core.TJArenaDefender.data { cid = o.id, grade = ArenaGrade(o.arenaScore), score = (int)o.arenaScore, name = o.name, icon = o.iconId, teamLevel = o.teamLevel });
            }
            conn.Reply(packet, reply);
        }

        /// <summary> A fight of the run under way, or the first of a new run while runs are left today. </summary>
        private void OnBeginTJArenaFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_BeginTJArenaFight.data req = packet.GetPacketData<c2g.C_BeginTJArenaFight.data>();
            Player p = conn.player;
            Player defender;
            if (!Store.players.TryGetValue(req.defenderCId, out defender) || defender == p || defender.serverId != p.serverId
                || (!p.tjRunning && TJArenaRunsLeft(p) == 0))
            {
                conn.Reply(packet, new c2g.S_BeginTJArenaFight.data { ret = core.ProtoEnum.GeneralErrorResult.kNotActive, defenderCid = req.defenderCId });
                return;
            }
            if (!p.tjRunning)
            {
                UseDaily(p, DailyTJArenaRuns);
                p.tjRunning = true;
                p.tjWin = 0;
                p.tjLose = 0;
            }
            p.tjFightId = nextFightId++;
            conn.Reply(packet, new c2g.S_BeginTJArenaFight.data { ret = core.ProtoEnum.GeneralErrorResult.Ok, defenderCid = defender.id, fightId = p.tjFightId });
            SendSkyArenaState(conn);
        }

        /// <summary>
        /// A fight's result: a win counts for the run and the total, a loss for the run. A run that reaches its
        /// losses or wins ends with its prize, whose gold the reply reports.
        /// </summary>
        private void OnCommitTJArenaFightResult(Connection conn, NetworkPacket packet)
        {
            c2g.C_CommitTJArenaFightResult.data req = packet.GetPacketData<c2g.C_CommitTJArenaFightResult.data>();
            Player p = conn.player;
            if (!p.tjRunning || req.fightID != p.tjFightId)
            {
                conn.Reply(packet, new c2g.S_CommitTJArenaFightResult.data { ret = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            p.tjFightId = 0;
            if (req.result == core.ProtoEnum.TJArenaFightResult.WIN)
            {
                p.tjWin++;
                p.tjWinTotal++;
            }
            else
            {
                p.tjLose++;
            }
            int gold = 0;
            if (p.tjLose >= General("TJArenaMaxLose", 3) || p.tjWin >= General("TJArenaMaxWin", 9))
            {
                gold = EndTJArenaRun(conn);
            }
            conn.Reply(packet, new c2g.S_CommitTJArenaFightResult.data { ret = core.ProtoEnum.GeneralErrorResult.Ok, gold = gold });
            SendSkyArenaState(conn);
        }

        /// <summary> Giving up ends the run under way with the wins it has. </summary>
        private void OnGiveUpTJArenaFight(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            if (!p.tjRunning)
            {
                conn.Reply(packet, new c2g.S_GiveUpTJArenaFight.data { ret = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            EndTJArenaRun(conn);
            conn.Reply(packet, new c2g.S_GiveUpTJArenaFight.data { ret = core.ProtoEnum.GeneralErrorResult.Ok });
            SendSkyArenaState(conn);
        }

        /// <summary>
        /// Ends the run: the prize of its win count (RefTJArenaGrade RewardID; its gold by the VIP level's
        /// TJArenaGoldRewardRate percent), pushed as the win count prize (06/74). Returns the gold.
        /// </summary>
        private int EndTJArenaRun(Connection conn)
        {
            Player p = conn.player;
            p.tjRunning = false;
            p.tjBestWin = Math.Max(p.tjBestWin, p.tjWin);
            List<core.FightPrize.data> prizes = TJArenaPrize(conn, p.tjWin);
            SendTJArenaWinCountPrize(conn, prizes);
            return prizes.Where(x => x.prizeType == PrizeGold).Sum(x => x.amount);
        }

        private static void SendTJArenaWinCountPrize(Connection conn, List<core.FightPrize.data> prizes)
        {
            c2g.S_GiveTJAreanWinCountPrize.data message = new c2g.S_GiveTJAreanWinCountPrize.data();
            message.prizeList.AddRange(prizes);
            conn.Send(0x06, 0x74, message);
        }

        private List<core.FightPrize.data> TJArenaPrize(Connection conn, int wins)
        {
            List<core.FightPrize.data> prizes = new List<core.FightPrize.data>();
            Dictionary<string, string> grade = Tables.Row("RefTJArenaGrade", "ID", wins.ToString());
            int rate = Tables.Int(VipRow(conn.player), "TJArenaGoldRewardRate", 100) / 100;
            for (int i = 0; i < Math.Max(1, rate); i++)
            {
                GiveReward(conn, Tables.Int(grade, "RewardID", 0), prizes);
            }
            return prizes;
        }

        /// <summary> Sweeps the day's runs left, each ended at the best run's win count: a gold sum and the first item of each. </summary>
        private void OnTJArenaSweep(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            int left = TJArenaRunsLeft(p);
            if (p.tjRunning || p.tjBestWin < 0 || left == 0)
            {
                conn.Reply(packet, new c2g.S_TJArenaSweep.data { ret = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            c2g.S_TJArenaSweep.data reply = new c2g.S_TJArenaSweep.data { ret = core.ProtoEnum.GeneralErrorResult.Ok };
            List<core.FightPrize.data> last = new List<core.FightPrize.data>();
            for (int i = 0; i < left; i++)
            {
                UseDaily(p, DailyTJArenaRuns);
                last = TJArenaPrize(conn, p.tjBestWin);
                core.FightPrize.data item = last.FirstOrDefault(x => x.prizeType != PrizeGold);
                reply.golds.Add(last.Where(x => x.prizeType == PrizeGold).Sum(x => x.amount));
                reply.itemIds.Add(item == null ? 0 : item.prizeID);
                reply.itemCounts.Add(item == null ? 0 : item.amount);
            }
            SendTJArenaWinCountPrize(conn, last);
            conn.Reply(packet, reply);
            SendSkyArenaState(conn);
        }

        /// <summary> A total wins prize (RefTJArenaGift) reached and not yet taken: its RefReward, the gift's new status (06/76). </summary>
        private void OnFetchTJArenaGift(Connection conn, NetworkPacket packet)
        {
            c2g.C_FetchTJArenaGift.data req = packet.GetPacketData<c2g.C_FetchTJArenaGift.data>();
            Player p = conn.player;
            Dictionary<string, string> row = Tables.Row("RefTJArenaGift", "ID", req.rwdId.ToString());
            if (row == null || p.tjGiftsTaken.Contains(req.rwdId) || p.tjWinTotal < Tables.Int(row, "Num", 0))
            {
                conn.Reply(packet, new c2g.S_FetchTJArenaGift.data { ret = core.ProtoEnum.GeneralErrorResult.kNotActive, id = req.rwdId });
                return;
            }
            p.tjGiftsTaken.Add(req.rwdId);
            GiveReward(conn, Tables.Int(row, "Reward", 0));
            conn.Send(0x06, 0x76, new c2g.S_UpdateTJArenaGift.data { gift = new core.TJArenaGift.data { id = req.rwdId, status = GiftTaken } });
            conn.Reply(packet, new c2g.S_FetchTJArenaGift.data { ret = core.ProtoEnum.GeneralErrorResult.Ok, id = req.rwdId });
        }
    }
}
