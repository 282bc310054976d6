// Stand-in for the game server: level fights (5/05 enter a level, 5/10 commit its result).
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

        private void RegisterFight()
        {
            On("EnterLevel", OnEnterLevel);
            On("CommitFight", OnCommitFight);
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
        /// A level fight's result (res 0 won, 1 lost). A win keeps the level's best stars (1 to 3), counts a try of
        /// the day, takes the level's energy, gives its prize (RefLevel Reward in RefReward; its team experience
        /// also goes to the battle team's cards) and pushes the level's progress (5/2) before the reply.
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
                ClearLevel(conn, row, 1, reply.prizeList, reply.cardInfos);
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Clears a level <paramref name="times"/> times (a won fight or a sweep): the tries of the day, the energy
        /// and the prize of each clear, then the level's progress (5/2).
        /// </summary>
        private void ClearLevel(Connection conn, Dictionary<string, string> level, int times, List<core.FightPrize.data> prizes, List<core.CardTeamUpdateInfo.msg> cards)
        {
            Player p = conn.player;
            int id = Tables.Int(level, "ID", 0);
            ResetDaily(p);
            int attempts;
            p.levelAttempts.TryGetValue(id, out attempts);
            p.levelAttempts[id] = attempts + times;
            p.activity = Math.Max(0, p.activity - Tables.Int(level, "Energy", 0) * times);
            conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeActivity, value = p.activity });
            for (int i = 0; i < times; i++)
            {
                GiveReward(conn, Tables.Int(level, "Reward", 0), prizes);
            }
            int exp = prizes.Where(x => x.prizeType == PrizeTeamExp).Sum(x => x.amount);
            Team team;
            if (cards != null && p.teams.TryGetValue(0, out team))
            {
                foreach (Card card in p.cards.Where(c => team.battle.Contains(c.sid)))
                {
                    core.CardTeamUpdateInfo.msg info = new core.CardTeamUpdateInfo.msg { sId = card.sid, oldExp = card.exp, oldGrade = card.level };
                    card.exp += exp;
                    card.level = LevelUp(card.level, ref card.exp, "RefCardExp", "Level");
                    info.currExp = card.exp;
                    info.currGrade = card.level;
                    cards.Add(info);
                }
            }
            c2g.S_LevelProgressUpdate.data progress = new c2g.S_LevelProgressUpdate.data();
            progress.progressList.Add(new core.LevelProgress.data { levelId = id, evaluate = p.levelStars[id], attempts = p.levelAttempts[id] });
            conn.Send(0x05, 0x02, progress);
        }

        /// <summary> Team experience: the team level rises by RefTeamexp (2/37), the experience is pushed (2/3). </summary>
        private static void AddTeamExp(Connection conn, int amount)
        {
            Player p = conn.player;
            c2g.S_TeamLevelChange.data change = new c2g.S_TeamLevelChange.data { oldLvl = p.teamLevel, oldExp = p.exp, OldActivity = p.activity, activity = p.activity };
            p.exp += amount;
            p.teamLevel = LevelUp(p.teamLevel, ref p.exp, "RefTeamexp", "Level");
            conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeTeamExp, value = p.exp });
            if (p.teamLevel != change.oldLvl)
            {
                change.lvl = p.teamLevel;
                change.exp = p.exp;
                conn.Send(0x02, 0x25, change);
            }
        }

        /// <summary> The level reached with this experience: each level's UpExp (of its row in the table) is spent in turn. </summary>
        private static int LevelUp(int level, ref int exp, string table, string column)
        {
            Dictionary<string, string> row;
            while ((row = Tables.Row(table, column, level.ToString())) != null && Tables.Row(table, column, (level + 1).ToString()) != null
                && exp >= Tables.Int(row, "UpExp", int.MaxValue))
            {
                exp -= Tables.Int(row, "UpExp", 0);
                level++;
            }
            return level;
        }
    }
}
