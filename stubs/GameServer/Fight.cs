// Stand-in for the game server: level fights (5/05 enter a level, 5/10 commit its result, 5/12 sweep a level).
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        // PrizeType numbers of the client (GlobalConst.cs) for a fight's prizes and S_PlayerMoneyChange.
        private const int PrizeTeamExp = 6;
        private const int PrizeItem = 7;
        // The day's level sweeps among the player's daily counters (a key beside the client's DailyRefresh_ValueType ones).
        private const int DailySweeps = 6000;

        private void RegisterFight()
        {
            On("EnterLevel", OnEnterLevel);
            On("CommitFight", OnCommitFight);
            On("CleanSweeping", OnCleanSweeping);
        }

        /// <summary> Enters a level of RefLevel; the client builds its waves from its own tables. </summary>
        private void OnEnterLevel(Connection conn, NetworkPacket packet)
        {
            c2g.C_EnterLevel.data req = packet.GetPacketData<c2g.C_EnterLevel.data>();
            Dictionary<string, string> row = Tables.Row("RefLevel", "ID", req.level.ToString());
            if (conn.player == null || row == null)
            {
                conn.Reply(packet, new c2g.S_EnterLevel.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive, levelID = req.level });
                return;
            }
            conn.Reply(packet, new c2g.S_EnterLevel.data { res = core.ProtoEnum.GeneralErrorResult.SUCCESS, levelID = req.level });
        }

        /// <summary>
        /// A level fight's result (res 0 won, 1 lost). A win keeps the level's best stars (1 to 3), clears the level
        /// once (its energy, a try of the day, its prize: RefLevel Reward in RefReward), gives the prize's team
        /// experience also to the battle team's cards and pushes the level's progress (5/2) before the reply.
        /// </summary>
        private void OnCommitFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_CommitFight.data req = packet.GetPacketData<c2g.C_CommitFight.data>();
            Dictionary<string, string> row = Tables.Row("RefLevel", "ID", req.levelID.ToString());
            c2g.S_CommitFight.data reply = new c2g.S_CommitFight.data { sucess = conn.player != null && row != null, res = req.res, levelID = req.levelID };
            if (reply.sucess && req.res == 0)
            {
                Player p = conn.player;
                int best;
                p.levelStars.TryGetValue(req.levelID, out best);
                reply.star = Math.Min(3, Math.Max(1, req.star));
                p.levelStars[req.levelID] = Math.Max(best, reply.star);
                ClearLevel(conn, row, reply.prizeList);
                GiveCardExp(p, reply.prizeList.Where(x => x.prizeType == PrizeTeamExp).Sum(x => x.amount), reply.cardInfos);
                PushLevelProgress(conn, req.levelID);
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Sweeps a level won with 3 stars count times, within its tries of the day and the energy they take: each
        /// sweep clears the level (its prize listed by sweep), then an extra entry (no extra prize ships). Sweeps
        /// past the day's free ones (RefVIP DailyFreeLevelSweep) cost crystal by RefCrystalPrice BuyLevelSweep.
        /// </summary>
        private void OnCleanSweeping(Connection conn, NetworkPacket packet)
        {
            c2g.C_CleanSweeping.data req = packet.GetPacketData<c2g.C_CleanSweeping.data>();
            Dictionary<string, string> row = Tables.Row("RefLevel", "ID", req.levelId.ToString());
            Player p = conn.player;
            c2g.S_CleanSweeping.data reply = new c2g.S_CleanSweeping.data();
            if (p == null || row == null || req.count <= 0)
            {
                conn.Reply(packet, reply);
                return;
            }
            ResetDaily(p);
            int stars, attempts, sweeps;
            p.levelStars.TryGetValue(req.levelId, out stars);
            p.levelAttempts.TryGetValue(req.levelId, out attempts);
            p.daily.TryGetValue(DailySweeps, out sweeps);
            int repeat = Tables.Int(row, "DayRepeat", 0);
            int free = Tables.Int(Tables.Row("RefVIP", "VIPLevel", p.vipLevel.ToString()), "DailyFreeLevelSweep", 0);
            int price = 0;
            for (int i = Math.Max(sweeps, free); i < sweeps + req.count; i++)
            {
                price += Tables.Int(Tables.Row("RefCrystalPrice", "Index", (i - free).ToString()), "BuyLevelSweep", 0);
            }
            reply.sucess = stars == 3 && (repeat == 0 || attempts + req.count <= repeat)
                && p.activity >= Tables.Int(row, "Energy", 0) * req.count && p.crystal >= price;
            if (reply.sucess)
            {
                if (price > 0)
                {
                    Pay(conn, false, price);
                }
                p.daily[DailySweeps] = sweeps + req.count;
                for (int i = 0; i <= req.count; i++)
                {
                    core.CleanSweepingPrize.data sweep = new core.CleanSweepingPrize.data { sweepingIndex = i };
                    if (i < req.count)
                    {
                        ClearLevel(conn, row, sweep.prizeList);
                    }
                    reply.sweepPrizeList.Add(sweep);
                }
            }
            reply.sweepAmount = sweeps + (reply.sucess ? req.count : 0);
            conn.Reply(packet, reply);
            if (reply.sucess)
            {
                // After the reply, so the level's window shows the progress with the day's sweeps counted.
                PushLevelProgress(conn, req.levelId);
            }
        }

        /// <summary> One clear of a level (a won fight or a sweep): its energy (2/3), a try of the day and its prize. </summary>
        private static void ClearLevel(Connection conn, Dictionary<string, string> level, List<core.FightPrize.data> prizes)
        {
            Player p = conn.player;
            int id = Tables.Int(level, "ID", 0);
            ResetDaily(p);
            int attempts;
            p.levelAttempts.TryGetValue(id, out attempts);
            p.levelAttempts[id] = attempts + 1;
            p.activity = Math.Max(0, p.activity - Tables.Int(level, "Energy", 0));
            conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeActivity, value = p.activity });
            GiveReward(conn, Tables.Int(level, "Reward", 0), prizes);
        }

        /// <summary> The level's stars and tries of the day, pushed (5/2). </summary>
        private static void PushLevelProgress(Connection conn, int id)
        {
            c2g.S_LevelProgressUpdate.data progress = new c2g.S_LevelProgressUpdate.data();
            progress.progressList.Add(new core.LevelProgress.data { levelId = id, evaluate = conn.player.levelStars[id], attempts = conn.player.levelAttempts[id] });
            conn.Send(0x05, 0x02, progress);
        }

        /// <summary> The battle team's cards take the experience; their levels rise by RefCardExp. </summary>
        private static void GiveCardExp(Player p, int exp, List<core.CardTeamUpdateInfo.msg> cards)
        {
            Team team;
            if (!p.teams.TryGetValue(0, out team))
            {
                return;
            }
            foreach (Card card in p.cards.Where(c => team.battle.Contains(c.sid)))
            {
                core.CardTeamUpdateInfo.msg info = new core.CardTeamUpdateInfo.msg { sId = card.sid, oldExp = card.exp, oldGrade = card.level };
                card.exp += exp;
                card.level = LevelUp(card.level, ref card.exp, "RefCardExp");
                info.currExp = card.exp;
                info.currGrade = card.level;
                cards.Add(info);
            }
        }

        /// <summary> Team experience: the team level rises by RefTeamexp (2/37), the experience is pushed (2/3). </summary>
        private static void AddTeamExp(Connection conn, int amount)
        {
            Player p = conn.player;
            c2g.S_TeamLevelChange.data change = new c2g.S_TeamLevelChange.data { oldLvl = p.teamLevel, oldExp = p.exp, OldActivity = p.activity, activity = p.activity };
            p.exp += amount;
            p.teamLevel = LevelUp(p.teamLevel, ref p.exp, "RefTeamexp");
            conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeTeamExp, value = p.exp });
            if (p.teamLevel != change.oldLvl)
            {
                change.lvl = p.teamLevel;
                change.exp = p.exp;
                conn.Send(0x02, 0x25, change);
            }
        }

        /// <summary> The level reached with this experience: each level's UpExp (of its row in the table) is spent in turn. </summary>
        private static int LevelUp(int level, ref int exp, string table)
        {
            Dictionary<string, string> row;
            while ((row = Tables.Row(table, "Level", level.ToString())) != null && Tables.Row(table, "Level", (level + 1).ToString()) != null
                && exp >= Tables.Int(row, "UpExp", int.MaxValue))
            {
                exp -= Tables.Int(row, "UpExp", 0);
                level++;
            }
            return level;
        }
    }
}
