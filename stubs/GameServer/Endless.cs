// Stand-in for the game server: the endless tower (climb tower) behind the Challenge button: the
// player's floor (05/40, pushed again after each change), a floor's fight entered (05/43) and
// committed (05/44: the floor's RefLevel prize), the star buff picked after it (05/45), the tower's
// ranking (05/46) and the day's resets (05/4a, RefVIP EndlessRefreshCount a day). A sweep (05/47) clears
// the floors above the current one up to the best floor's last whole group of five, settings
// endlessSweepSeconds a floor (05/48 ends it at once for crystal); 05/49 then gives the swept floors' prizes.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> The last floor cleared since the tower was last reset (endlessLevel: the best ever). </summary>
        public int endlessCurrent;
        public bool endlessDead;
        public List<int> endlessStars = new List<int>();
        public List<int> endlessBuffs = new List<int>();
        /// <summary> A sweep (endlessSweepTo 0: none): from the floor after endlessSweepFrom to endlessSweepTo, begun at endlessSweepBegin. </summary>
        public int endlessSweepFrom;
        public int endlessSweepTo;
        public DateTime endlessSweepBegin;
    }

    public partial class GameServerStub
    {
        // Daily counter (Player.daily) of the tower's resets used today.
        private const int DailyEndlessResets = 6100;

        private void RegisterEndless()
        {
            On("QueryEndlessInfo", OnQueryEndlessInfo);
            On("EnterEndless", OnEnterEndless);
            On("CommitEndlessFight", OnCommitEndlessFight);
            On("SelectFightReward", OnSelectFightReward);
            On("QueryEndlessRankingList", OnQueryEndlessRankingList);
            On("ResetEndlessLevel", OnResetEndlessLevel);
            On("SweepEndless", OnSweepEndless);
            On("FinishSweepEndless", OnFinishSweepEndless);
            On("ReceiveSweepEndlessPrize", OnReceiveSweepEndlessPrize);
        }

        private static Dictionary<string, string> EndlessFloor(int floor)
        {
            return Tables.Row("RefEndlessLevel", "ID", floor.ToString());
        }

        /// <summary> This server's players by the best floor reached, then the older role. </summary>
        private static List<Player> EndlessRanked(Player p)
        {
            return ServerPlayers(p).OrderByDescending(x => x.endlessLevel).ThenBy(x => x.id).ToList();
        }

        private core.EndlessLevelInfo.data EndlessInfo(Player p)
        {
            ResetDaily(p);
            int used;
            p.daily.TryGetValue(DailyEndlessResets, out used);
            Dictionary<string, string> vip = Tables.Row("RefVIP", "VIPLevel", p.vipLevel.ToString());
            core.EndlessLevelInfo.data info = new core.EndlessLevelInfo.data
            {
                currentLevel = p.endlessCurrent,
                level = p.endlessLevel,
                rank = EndlessRanked(p).IndexOf(p) + 1,
                resetCount = Math.Max(0, Tables.Int(vip, "EndlessRefreshCount", 0) - used),
                isDead = p.endlessDead ? 1 : 0,
            };
            info.stars.AddRange(p.endlessStars);
            info.buffIds.AddRange(p.endlessBuffs);
            if (p.endlessSweepTo > 0)
            {
                int left = EndlessSweepLeft(p);
                info.sweepStatus = left > 0;
                info.waitSweepReward = left == 0;
                info.sweepRemainTime = left;
                info.beginSweepLevel = p.endlessSweepFrom;
                info.endSweepLevel = p.endlessSweepTo;
                info.currentSweepLevel = Math.Min(p.endlessSweepTo, p.endlessSweepFrom + (int)(DateTime.Now - p.endlessSweepBegin).TotalSeconds / settings.endlessSweepSeconds);
            }
            return info;
        }

        private void OnQueryEndlessInfo(Connection conn, NetworkPacket packet)
        {
            if (conn.player == null)
            {
                conn.Reply(packet, new c2g.S_QueryEndlessInfo.data { info = new core.EndlessLevelInfo.data() });
                return;
            }
            conn.Reply(packet, new c2g.S_QueryEndlessInfo.data { info = EndlessInfo(conn.player) });
        }

        /// <summary> The next floor, while the last fight was not lost and the tower has one. </summary>
        private void OnEnterEndless(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            int floor = p == null ? 0 : p.endlessCurrent + 1;
            bool open = p != null && !p.endlessDead && EndlessFloor(floor) != null;
            conn.Reply(packet, new c2g.S_EnterEndless.data { res = open ? core.ProtoEnum.EndlessResult.SUCCESS : default(core.ProtoEnum.EndlessResult), level = floor });
        }

        /// <summary>
        /// A floor's result (res 0 won, 1 lost). A win clears the floor (best floor kept, its stars noted) and gives
        /// the prize of its RefLevel row (RefReward); a loss ends the climb until the tower is reset.
        /// </summary>
        private void OnCommitEndlessFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_CommitEndlessFight.data req = packet.GetPacketData<c2g.C_CommitEndlessFight.data>();
            Player p = conn.player;
            Dictionary<string, string> floor = EndlessFloor(req.levelID);
            c2g.S_CommitEndlessFight.data reply = new c2g.S_CommitEndlessFight.data
            {
                success = p != null && floor != null && req.levelID == p.endlessCurrent + 1 && !p.endlessDead,
            };
            if (reply.success && req.res == 0)
            {
                p.endlessCurrent = req.levelID;
                p.endlessLevel = Math.Max(p.endlessLevel, req.levelID);
                p.endlessStars.Add(req.star);
                Dictionary<string, string> level = Tables.Row("RefLevel", "ID", Tables.Int(floor, "LevelID", 0).ToString());
                GiveReward(conn, Tables.Int(level, "Reward", 0), reply.prizeList);
            }
            else if (reply.success)
            {
                p.endlessDead = true;
            }
            if (reply.success)
            {
                conn.Send(0x05, 0x40, new c2g.S_QueryEndlessInfo.data { info = EndlessInfo(p) });
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Keeps a star buff of a tower's floor just cleared (this tower's or the level tower's): one of the floor's
        /// BuffList of the stars its win took (the last of stars), one a won floor; false, keeping none, otherwise.
        /// </summary>
        private static bool KeepStarBuff(Dictionary<string, string> floor, List<int> stars, List<int> buffs, int skillId)
        {
            int star = stars.Count > 0 ? stars[stars.Count - 1] : 0;
            if (floor == null || !Ints(floor, "BuffList" + star).Contains(skillId) || buffs.Count >= stars.Count)
            {
                return false;
            }
            buffs.Add(skillId);
            return true;
        }

        /// <summary> A star buff of the floor just cleared (its BuffList of the stars won), kept for the next floors. </summary>
        private void OnSelectFightReward(Connection conn, NetworkPacket packet)
        {
            c2g.C_SelectFightReward.data req = packet.GetPacketData<c2g.C_SelectFightReward.data>();
            Player p = conn.player;
            if (p == null || req.levelId != p.endlessCurrent || !KeepStarBuff(EndlessFloor(req.levelId), p.endlessStars, p.endlessBuffs, req.skillId))
            {
                return;
            }
            conn.Send(0x05, 0x40, new c2g.S_QueryEndlessInfo.data { info = EndlessInfo(p) });
            conn.Reply(packet, new c2g.S_SelectFightReward.data { buffId = req.skillId });
        }

        private void OnQueryEndlessRankingList(Connection conn, NetworkPacket packet)
        {
            c2g.S_QueryEndlessRankingList.data reply = new c2g.S_QueryEndlessRankingList.data();
            if (conn.player != null)
            {
                List<Player> ranked = EndlessRanked(conn.player);
                for (int i = 0; i < ranked.Count; i++)
                {
                    core.ArenaPlayerInfo.data row = ArenaPlayer(ranked[i], i + 1);
                    row.score = ranked[i].endlessLevel;
                    reply.current.Add(row);
                }
            }
            conn.Reply(packet, reply);
        }

        /// <summary> The climb starts again from the first floor, within the day's resets; stars and buffs are dropped. </summary>
        private void OnResetEndlessLevel(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            bool ok = p != null && EndlessInfo(p).resetCount > 0;
            if (ok)
            {
                int used;
                p.daily.TryGetValue(DailyEndlessResets, out used);
                p.daily[DailyEndlessResets] = used + 1;
                p.endlessCurrent = 0;
                p.endlessDead = false;
                p.endlessStars.Clear();
                p.endlessBuffs.Clear();
            }
            conn.Reply(packet, new c2g.S_ResetEndlessLevel.data { success = ok });
            if (ok)
            {
                conn.Send(0x05, 0x40, new c2g.S_QueryEndlessInfo.data { info = EndlessInfo(p) });
            }
        }

        /// <summary> Seconds the player's sweep still runs (a started second counts); 0 once it is over. </summary>
        private int EndlessSweepLeft(Player p)
        {
            DateTime end = p.endlessSweepBegin.AddSeconds((p.endlessSweepTo - p.endlessSweepFrom) * settings.endlessSweepSeconds);
            return Math.Max(0, (int)Math.Ceiling((end - DateTime.Now).TotalSeconds));
        }

        /// <summary>
        /// A sweep of the floors above the current one up to the best floor's last whole group (the client's
        /// EndlessLevelMgr.Level_Count_Per_Dream), while the climb goes on, no sweep is running or waiting and the
        /// VIP level sweeps (RefVIP CanEndlessCleanSweep).
        /// </summary>
        private void OnSweepEndless(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            int to = p == null ? 0 : p.endlessLevel / EndlessLevelMgr.Level_Count_Per_Dream * EndlessLevelMgr.Level_Count_Per_Dream;
            bool ok = p != null && p.endlessSweepTo == 0 && !p.endlessDead && to > p.endlessCurrent && Tables.Int(VipRow(p), "CanEndlessCleanSweep", 0) == 1;
            if (ok)
            {
                p.endlessSweepFrom = p.endlessCurrent;
                p.endlessSweepTo = to;
                p.endlessSweepBegin = DateTime.Now;
                conn.Send(0x05, 0x40, new c2g.S_QueryEndlessInfo.data { info = EndlessInfo(p) });
            }
            conn.Reply(packet, new c2g.S_SweepEndless.data { success = ok });
        }

        /// <summary> Ends a running sweep at once for RefFactor EndlessSweepCrystalCost crystal a minute left (a started minute counts). </summary>
        private void OnFinishSweepEndless(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            int left = p == null || p.endlessSweepTo == 0 ? 0 : EndlessSweepLeft(p);
            int price = (left + 59) / 60 * Tables.Int(Tables.Row("RefFactor", "ID", "EndlessSweepCrystalCost"), "Value", 0);
            bool ok = left > 0 && Pay(conn, false, price);
            if (ok)
            {
                p.endlessSweepBegin = p.endlessSweepBegin.AddSeconds(-left);
                conn.Send(0x05, 0x40, new c2g.S_QueryEndlessInfo.data { info = EndlessInfo(p) });
            }
            conn.Reply(packet, new c2g.S_FinishSweepEndless.data { success = ok });
        }

        /// <summary> A sweep over: each swept floor gives its RefLevel prize, as a won floor does, and the climb goes on from the last. </summary>
        private void OnReceiveSweepEndlessPrize(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            bool ok = p != null && p.endlessSweepTo > 0 && EndlessSweepLeft(p) == 0;
            if (ok)
            {
                for (int floor = p.endlessSweepFrom + 1; floor <= p.endlessSweepTo; floor++)
                {
                    Dictionary<string, string> level = Tables.Row("RefLevel", "ID", Tables.Int(EndlessFloor(floor), "LevelID", 0).ToString());
                    GiveReward(conn, Tables.Int(level, "Reward", 0));
                }
                p.endlessCurrent = p.endlessSweepTo;
                p.endlessSweepTo = 0;
                conn.Send(0x05, 0x40, new c2g.S_QueryEndlessInfo.data { info = EndlessInfo(p) });
            }
            conn.Reply(packet, new c2g.S_ReceiveSweepEndlessPrize.data { success = ok });
        }
    }
}
