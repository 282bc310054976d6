// Stand-in for the game server: achievements (RefAchievement rows by AchieveName). Each row's
// Process lists the counts of its stages; reaching a stage opens its prize (PrizeIDList of that
// stage), which the player claims once. Achievement list 02/49, prizes waiting 02/4b, claimed
// prizes 02/4e, a claim 02/4c; changes are pushed (02/4a, then the prizes waiting 02/4b).
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public class AchievePrize
    {
        public long sid;
        public int achieveId;
        /// <summary> The stage (1-based) the prize is for, and the count when it was reached. </summary>
        public int stage;
        public int completeCount;
        public int prizeId;
    }

    public partial class Player
    {
        /// <summary> RefAchievement id -> count so far; prizes waiting and prizes claimed. </summary>
        public Dictionary<int, int> achieveCount = new Dictionary<int, int>();
        public List<AchievePrize> achievePrizes = new List<AchievePrize>();
        public List<AchievePrize> achievePrizeLog = new List<AchievePrize>();
    }

    public partial class GameServerStub
    {
        private static long nextAchievePrizeSid = 1;

        private void RegisterAchieve()
        {
            On("LoadAchieveList", OnLoadAchieveList);
            On("LoadAchievePrizeList", (c, p) => c.Reply(p, AchievePrizeList(c.player)));
            On("LoadAchievePrizeLogList", OnLoadAchievePrizeLogList);
            On("PickUpAchievePrize", OnPickUpAchievePrize);
        }

        private static List<int> Stages(Dictionary<string, string> row)
        {
            return row["Process"].Split(',').Select(x => { int v; return int.TryParse(x, out v) ? v : 0; }).ToList();
        }

        /// <summary> An achievement as the client reads it: its count, the stages reached, completed when all are. </summary>
        private static core.AchieveInfo.data AchieveInfo(Player p, Dictionary<string, string> row)
        {
            int id = Tables.Int(row, "ID", 0);
            int count;
            p.achieveCount.TryGetValue(id, out count);
            List<int> stages = Stages(row);
            int reached = stages.Count(x => count >= x);
            return new core.AchieveInfo.data { achieveId = id, completeCount = count, achieveCount = reached, isCompleted = reached == stages.Count ? 1 : 0 };
        }

        private static core.AchievementPrize.data AchievePrizeInfo(AchievePrize a)
        {
            return new core.AchievementPrize.data { sId = a.sid, achieveId = a.achieveId, achieveCount = a.stage, completeCount = a.completeCount, prizeID = a.prizeId };
        }

        private static c2g.S_LoadAchievePrizeList.data AchievePrizeList(Player p)
        {
            c2g.S_LoadAchievePrizeList.data reply = new c2g.S_LoadAchievePrizeList.data();
            if (p != null)
            {
                reply.prizeList.AddRange(p.achievePrizes.Select(AchievePrizeInfo));
            }
            return reply;
        }

        private void OnLoadAchieveList(Connection conn, NetworkPacket packet)
        {
            c2g.S_LoadAchieveList.data reply = new c2g.S_LoadAchieveList.data();
            if (conn.player != null)
            {
                reply.achieveList.AddRange(Tables.Rows("RefAchievement").Select(r => AchieveInfo(conn.player, r)));
            }
            conn.Reply(packet, reply);
        }

        private void OnLoadAchievePrizeLogList(Connection conn, NetworkPacket packet)
        {
            c2g.S_LoadAchievePrizeLogList.data reply = new c2g.S_LoadAchievePrizeLogList.data();
            if (conn.player != null)
            {
                reply.prizeLogList.AddRange(conn.player.achievePrizeLog.Select(AchievePrizeInfo));
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// One more of what the RefAchievement rows named _achieveName count; each stage the count
        /// reaches opens its prize. The new state and the prizes waiting are pushed.
        /// </summary>
        private static void CountAchieve(Connection conn, string _achieveName)
        {
            Player p = conn.player;
            foreach (Dictionary<string, string> row in Tables.Rows("RefAchievement").Where(r => r["AchieveName"] == _achieveName))
            {
                int id = Tables.Int(row, "ID", 0);
                int count;
                p.achieveCount.TryGetValue(id, out count);
                p.achieveCount[id] = ++count;
                List<int> stages = Stages(row);
                List<string> prizes = row["PrizeIDList"].Split(',').ToList();
                int stage = stages.IndexOf(count);
                if (stage >= 0)
                {
                    int prize;
                    int.TryParse(stage < prizes.Count ? prizes[stage] : string.Empty, out prize);
                    p.achievePrizes.Add(new AchievePrize { sid = nextAchievePrizeSid++, achieveId = id, stage = stage + 1, completeCount = count, prizeId = prize });
                }
                conn.Send(0x02, 0x4a, new c2g.S_UpdateAchieve.data { achieveInfo = AchieveInfo(p, row) });
                conn.Send(0x02, 0x4b, AchievePrizeList(p));
            }
        }

        /// <summary> A claim (02/4c): a prize waiting is given (RefReward) and logged; the achievement is pushed again (02/4a). </summary>
        private void OnPickUpAchievePrize(Connection conn, NetworkPacket packet)
        {
            long sid = packet.GetPacketData<c2g.C_PickUpAchievePrize.data>().prizeSId;
            Player p = conn.player;
            AchievePrize prize = p == null ? null : p.achievePrizes.FirstOrDefault(a => a.sid == sid);
            if (prize == null)
            {
                conn.Reply(packet, new c2g.S_PickUpAchievePrize.data { success = false, prizeSId = sid });
                return;
            }
            p.achievePrizes.Remove(prize);
            p.achievePrizeLog.Add(prize);
            GiveReward(conn, prize.prizeId);
            conn.Reply(packet, new c2g.S_PickUpAchievePrize.data { success = true, prizeSId = sid });
            Dictionary<string, string> row = Tables.Row("RefAchievement", "ID", prize.achieveId.ToString());
            if (row != null)
            {
                conn.Send(0x02, 0x4a, new c2g.S_UpdateAchieve.data { achieveInfo = AchieveInfo(p, row) });
            }
        }
    }
}
