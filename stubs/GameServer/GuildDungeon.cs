// Stand-in for the game server: the guild dungeons (RefGuildDungeon, RefGuildDungeonLevel). A job
// with the OpenGuildDungeon right opens a dungeon for its CostDonate of the guild's donations; its
// normal levels can then be fought, one member at a time, their monsters (RefRefreshMob rows of the
// level) keeping the health a fight left them; the boss level opens at the dungeon's BossProgress.
// A member may take a guild mercenary into the fight: its owner is paid its price.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public class GuildDungeonRun
    {
        public int state = (int)GuildDungeonState.GDS_CLOSED;
        public int todayRefreshTimes;
        public DateTime refreshDay = DateTime.Today;
        public int killBossTimes;
        public long expire;
    }

    public class GuildLevelRun
    {
        public int state = (int)GuildLevelState.GLS_LOCKED;
        /// <summary> RefRefreshMob id -> health left. </summary>
        public Dictionary<int, int> hp = new Dictionary<int, int>();
        public long challenger;
        public long due;
        /// <summary> Damage done to the level by each member. </summary>
        public Dictionary<long, long> damage = new Dictionary<long, long>();
    }

    public partial class Guild
    {
        public Dictionary<int, GuildDungeonRun> dungeons = new Dictionary<int, GuildDungeonRun>();
        public Dictionary<int, GuildLevelRun> levels = new Dictionary<int, GuildLevelRun>();
    }

    public partial class GameServerStub
    {
        private void RegisterGuildDungeon()
        {
            On("QueryGuildDungeonList", OnQueryGuildDungeonList);
            On("QueryGuildLevelList", OnQueryGuildLevelList);
            On("QueryGuildLevelInfo", OnQueryGuildLevelInfo);
            On("QueryDungeonLevelRank", OnQueryDungeonLevelRank);
            On("RestartGuildDungeon", OnRestartGuildDungeon);
            On("EnterGuildLevel", OnEnterGuildLevel);
            On("ExitGuildLevel", OnExitGuildLevel);
            On("BeginFightGuildLevel", OnBeginFightGuildLevel);
            On("CommitFightResult", OnCommitGuildLevelFight);
        }

        private static GuildDungeonRun DungeonRun(Guild g, int refId)
        {
            GuildDungeonRun run;
            if (!g.dungeons.TryGetValue(refId, out run))
            {
                run = new GuildDungeonRun();
                g.dungeons[refId] = run;
            }
            if (run.refreshDay != DateTime.Today)
            {
                run.todayRefreshTimes = 0;
                run.refreshDay = DateTime.Today;
            }
            return run;
        }

        private static GuildLevelRun LevelRun(Guild g, int levelId)
        {
            GuildLevelRun run;
            if (!g.levels.TryGetValue(levelId, out run))
            {
                run = new GuildLevelRun();
                g.levels[levelId] = run;
            }
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            if (run.state == (int)GuildLevelState.GLS_FIGHTING && run.due <= now)
            {
                // A challenger who did not fight in time lets the level go.
                run.state = (int)GuildLevelState.GLS_ACTIVE;
                run.challenger = 0;
            }
            return run;
        }

        /// <summary> The level ids of a dungeon: its normal levels, then its boss level. </summary>
        private static List<int> DungeonLevels(Dictionary<string, string> dungeon)
        {
            List<int> ids = dungeon["NormalLevelIDList"].Split(',').Where(x => x.Trim().Length > 0).Select(int.Parse).ToList();
            ids.Add(Tables.Int(dungeon, "BossLevelID", 0));
            return ids;
        }

        /// <summary> The monsters of a guild level: RefRefreshMob rows of its RefLevel, each at its card's health (MaxHp and GrowMaxHp at CardLevel). </summary>
        private static Dictionary<int, int> LevelMobs(int levelId)
        {
            Dictionary<int, int> mobs = new Dictionary<int, int>();
            Dictionary<string, string> level = Tables.Row("RefGuildDungeonLevel", "ID", levelId.ToString());
            Dictionary<string, string> refLevel = Tables.Row("RefLevel", "ID", Tables.Int(level, "LevelID", 0).ToString());
            foreach (Dictionary<string, string> mob in Tables.Rows("RefRefreshMob").Where(r => refLevel != null && r["DungeonID"] == refLevel["LevelID"]))
            {
                Dictionary<string, string> card = Tables.Row("RefCard", "ID", Tables.Int(mob, "MobID", 0).ToString());
                mobs[Tables.Int(mob, "ID", 0)] = (int)(Tables.Int(card, "MaxHp", 0) + Float(card, "GrowMaxHp") * (Tables.Int(card, "CardLevel", 1) - 1));
            }
            return mobs;
        }

        /// <summary> A level's progress in 1/10000: the health its monsters lost. </summary>
        private static int LevelProgress(int levelId, GuildLevelRun run)
        {
            Dictionary<int, int> full = LevelMobs(levelId);
            long total = full.Values.Sum(x => (long)x);
            long left = full.Keys.Sum(id => (long)(run.hp.ContainsKey(id) ? run.hp[id] : full[id]));
            return total == 0 ? 0 : (int)((total - left) * 10000 / total);
        }

        /// <summary> A dungeon's progress: that of its normal levels together. </summary>
        private static int DungeonProgress(Guild g, Dictionary<string, string> dungeon)
        {
            List<int> normal = DungeonLevels(dungeon);
            normal.RemoveAt(normal.Count - 1);
            return normal.Count == 0 ? 0 : (int)normal.Average(id => LevelProgress(id, LevelRun(g, id)));
        }

        private static core.GuildDungeonInfo.data DungeonInfo(Guild g, Dictionary<string, string> dungeon)
        {
            int refId = Tables.Int(dungeon, "ID", 0);
            GuildDungeonRun run = DungeonRun(g, refId);
            return new core.GuildDungeonInfo.data
            {
                refId = refId,
                state = run.state,
                progress = run.state == (int)GuildDungeonState.GDS_ACTIVE ? DungeonProgress(g, dungeon) : 0,
                todayRefreshTimes = run.todayRefreshTimes,
                killBossTimes = run.killBossTimes,
                remainTime = (int)Math.Max(0, run.expire - DateTimeOffset.UtcNow.ToUnixTimeSeconds()),
            };
        }

        private static core.GuildLevelInfo.data LevelInfo(Guild g, int levelId)
        {
            GuildLevelRun run = LevelRun(g, levelId);
            core.GuildLevelInfo.data info = new core.GuildLevelInfo.data
            {
                levelId = levelId,
                state = run.state,
                progress = LevelProgress(levelId, run),
                remainTime = (int)Math.Max(0, run.due - DateTimeOffset.UtcNow.ToUnixTimeSeconds()),
            };
            Player challenger;
            if (run.challenger != 0 && Store.players.TryGetValue(run.challenger, out challenger))
            {
                info.challenger = new core.ArenaPlayerInfo.data { cid = challenger.id, name = challenger.name, icon = challenger.iconId, teamLevel = challenger.teamLevel, vipLevel = challenger.vipLevel };
            }
            foreach (KeyValuePair<int, int> mob in LevelMobs(levelId))
            {
                info.mobList.Add(new core.GuildLevelInfo.mobInfo { refreshId = mob.Key, maxHp = mob.Value, curHp = run.hp.ContainsKey(mob.Key) ? run.hp[mob.Key] : mob.Value });
            }
            return info;
        }

        private static Dictionary<string, string> DungeonOfLevel(int levelId)
        {
            return Tables.Rows("RefGuildDungeon").FirstOrDefault(d => DungeonLevels(d).Contains(levelId));
        }

        private void OnQueryGuildDungeonList(Connection conn, NetworkPacket packet)
        {
            Guild g = GuildOf(conn.player);
            c2g.S_QueryGuildDungeonList.data reply = new c2g.S_QueryGuildDungeonList.data();
            if (g != null)
            {
                reply.dungeonList.AddRange(Tables.Rows("RefGuildDungeon").Select(d => DungeonInfo(g, d)));
            }
            conn.Reply(packet, reply);
        }

        private void OnQueryGuildLevelList(Connection conn, NetworkPacket packet)
        {
            int dungeonId = packet.GetPacketData<c2g.C_QueryGuildLevelList.data>().dungeonId;
            Guild g = GuildOf(conn.player);
            Dictionary<string, string> dungeon = Tables.Row("RefGuildDungeon", "ID", dungeonId.ToString());
            c2g.S_QueryGuildLevelList.data reply = new c2g.S_QueryGuildLevelList.data { dungeonId = dungeonId };
            if (g != null && dungeon != null)
            {
                reply.levelList.AddRange(DungeonLevels(dungeon).Select(id => LevelInfo(g, id)));
            }
            conn.Reply(packet, reply);
        }

        private void OnQueryGuildLevelInfo(Connection conn, NetworkPacket packet)
        {
            Guild g = GuildOf(conn.player);
            if (g != null)
            {
                conn.Send(0x10, 0xa6, new c2g.S_UpdateGuildLevel.data { level = LevelInfo(g, packet.GetPacketData<c2g.C_QueryGuildLevelInfo.data>().levelId) });
            }
        }

        /// <summary> The members who fought a level, by the damage they did. </summary>
        private void OnQueryDungeonLevelRank(Connection conn, NetworkPacket packet)
        {
            int levelId = packet.GetPacketData<c2g.C_QueryDungeonLevelRank.data>().levelId;
            Guild g = GuildOf(conn.player);
            c2g.S_QueryDungeonLevelRank.data reply = new c2g.S_QueryDungeonLevelRank.data { levelId = levelId };
            if (g != null)
            {
                reply.rankList.AddRange(LevelRun(g, levelId).damage.OrderByDescending(kv => kv.Value).Where(kv => Store.players.ContainsKey(kv.Key))
                    .Select((kv, i) => new core.ArenaPlayerInfo.data { cid = kv.Key, name = Store.players[kv.Key].name, icon = Store.players[kv.Key].iconId, teamLevel = Store.players[kv.Key].teamLevel, ranking = i + 1, score = kv.Value }));
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A dungeon opened or started again (10/b0) by a job with the OpenGuildDungeon right, for
        /// CostDonate of the guild's donations, DayRefreshTimes a day: its normal levels open with
        /// their monsters at full health, the boss level locked; open for GuildDungeonLimitTime seconds.
        /// </summary>
        private void OnRestartGuildDungeon(Connection conn, NetworkPacket packet)
        {
            int dungeonId = packet.GetPacketData<c2g.C_RestartGuildDungeon.data>().dungeonId;
            Guild g = GuildOf(conn.player);
            Dictionary<string, string> dungeon = Tables.Row("RefGuildDungeon", "ID", dungeonId.ToString());
            int cost = Tables.Int(dungeon, "CostDonate", 0);
            GuildDungeonRun run = g == null || dungeon == null ? null : DungeonRun(g, dungeonId);
            bool ok = run != null && JobAllows(g, conn.player, "OpenGuildDungeon") && g.donate >= cost
                && run.todayRefreshTimes < Tables.Int(dungeon, "DayRefreshTimes", 0)
                && !DungeonLevels(dungeon).Any(id => LevelRun(g, id).state == (int)GuildLevelState.GLS_FIGHTING);
            if (!ok)
            {
                conn.Reply(packet, new c2g.S_RestartGuildDungeon.data { result = (core.ProtoEnum.RestartGuildDungeon)1 });
                return;
            }
            g.donate -= cost;
            run.todayRefreshTimes++;
            run.state = (int)GuildDungeonState.GDS_ACTIVE;
            run.expire = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + (long)General("GuildDungeonLimitTime", 0);
            List<int> levels = DungeonLevels(dungeon);
            foreach (int id in levels)
            {
                g.levels[id] = new GuildLevelRun { state = (int)(id == levels[levels.Count - 1] ? GuildLevelState.GLS_LOCKED : GuildLevelState.GLS_ACTIVE) };
            }
            SendDungeon(g, dungeon);
            SendGuildInfo(g);
            conn.Reply(packet, new c2g.S_RestartGuildDungeon.data { result = core.ProtoEnum.RestartGuildDungeon.RGD_SUCCESS });
        }

        /// <summary> The dungeon and its levels anew to the members online (10/a1, 10/a6). </summary>
        private void SendDungeon(Guild g, Dictionary<string, string> dungeon)
        {
            SendToGuild(g, 0x10, 0xa1, new c2g.S_UpdateGuildDungeon.data { guildDungeon = DungeonInfo(g, dungeon) });
            foreach (int id in DungeonLevels(dungeon))
            {
                SendToGuild(g, 0x10, 0xa6, new c2g.S_UpdateGuildLevel.data { level = LevelInfo(g, id) });
            }
        }

        /// <summary>
        /// A member takes an open level (10/b1) within GuildDungeonFightTimes fights a day: the level
        /// is theirs (fighting) for its PrepareTime and the other members see it taken.
        /// </summary>
        private void OnEnterGuildLevel(Connection conn, NetworkPacket packet)
        {
            int levelId = packet.GetPacketData<c2g.C_EnterGuildLevel.data>().levelId;
            Player p = conn.player;
            Guild g = GuildOf(p);
            Dictionary<string, string> dungeon = DungeonOfLevel(levelId);
            GuildLevelRun run = g == null || dungeon == null ? null : LevelRun(g, levelId);
            int fights = 0;
            if (p != null)
            {
                ResetDaily(p);
                p.daily.TryGetValue((int)DailyRefresh_ValueType.DRVT_GUILD_DUNGEON_VALUE, out fights);
            }
            if (run == null || run.state != (int)GuildLevelState.GLS_ACTIVE || LevelProgress(levelId, run) >= 10000
                || fights >= (int)General("GuildDungeonFightTimes", 0))
            {
                conn.Reply(packet, new c2g.S_EnterGuildLevel.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive, levelId = levelId });
                return;
            }
            run.state = (int)GuildLevelState.GLS_FIGHTING;
            run.challenger = p.id;
            run.due = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + Tables.Int(Tables.Row("RefGuildDungeonLevel", "ID", levelId.ToString()), "PrepareTime", 0);
            SendToGuild(g, 0x10, 0xa6, new c2g.S_UpdateGuildLevel.data { level = LevelInfo(g, levelId) });
            conn.Reply(packet, new c2g.S_EnterGuildLevel.data { result = core.ProtoEnum.GeneralErrorResult.SUCCESS, levelId = levelId });
        }

        /// <summary> The challenger lets the level go (10/b2). </summary>
        private void OnExitGuildLevel(Connection conn, NetworkPacket packet)
        {
            int levelId = packet.GetPacketData<c2g.C_ExitGuildLevel.data>().levelId;
            Guild g = GuildOf(conn.player);
            GuildLevelRun run;
            if (g != null && g.levels.TryGetValue(levelId, out run) && run.challenger == conn.player.id && run.state == (int)GuildLevelState.GLS_FIGHTING)
            {
                run.state = (int)GuildLevelState.GLS_ACTIVE;
                run.challenger = 0;
                SendToGuild(g, 0x10, 0xa6, new c2g.S_UpdateGuildLevel.data { level = LevelInfo(g, levelId) });
            }
        }

        /// <summary>
        /// The challenger's fight begins (10/b5). A guild mercenary taken along is hired once: the
        /// hirer pays its price in gold, its owner earns it (the owner takes it when calling it back)
        /// and the members online see it hired (11/33).
        /// </summary>
        private void OnBeginFightGuildLevel(Connection conn, NetworkPacket packet)
        {
            c2g.C_BeginFightGuildLevel.data req = packet.GetPacketData<c2g.C_BeginFightGuildLevel.data>();
            Player p = conn.player;
            Guild g = GuildOf(p);
            GuildLevelRun run = g == null ? null : LevelRun(g, req.levelId);
            Mercenary m = g == null ? null : g.mercenaries.FirstOrDefault(x => x.cardSid == req.mercenarySid);
            core.ProtoEnum.GeneralErrorResult result = core.ProtoEnum.GeneralErrorResult.SUCCESS;
            if (run == null || run.challenger != p.id || run.state != (int)GuildLevelState.GLS_FIGHTING)
            {
                result = core.ProtoEnum.GeneralErrorResult.kNotActive;
            }
            else if (req.mercenarySid != 0 && (m == null || m.owner == p.id || m.hired > 0 || !Pay(conn, true, m.price)))
            {
                result = core.ProtoEnum.GeneralErrorResult.kNoPower;
            }
            else if (m != null)
            {
                m.hired++;
                m.income += m.price;
                SendToGuild(g, 0x11, 0x33, new c2g.S_GuildMercenaryCardAddOrUpdate.data { card = MercenaryInfo(m) });
            }
            conn.Reply(packet, new c2g.S_BeginFightGuildLevel.data { result = result, levelId = req.levelId });
        }

        /// <summary>
        /// A fight's result (10/b6): the monsters keep the health the client reports (never more
        /// than they had); the level is done at no health left, the boss level opens at the
        /// dungeon's BossProgress, a boss killed counts; the fight counts against the day's
        /// GuildDungeonFightTimes (04/02); the prize is the RefLevel row's Reward.
        /// </summary>
        private void OnCommitGuildLevelFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_CommitFightResult.data req = packet.GetPacketData<c2g.C_CommitFightResult.data>();
            Player p = conn.player;
            Guild g = GuildOf(p);
            Dictionary<string, string> dungeon = DungeonOfLevel(req.levelID);
            GuildLevelRun run = g == null || dungeon == null ? null : LevelRun(g, req.levelID);
            if (run == null || run.challenger != p.id)
            {
                conn.Reply(packet, new c2g.S_CommitFightResult.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            int oldProgress = LevelProgress(req.levelID, run);
            Dictionary<int, int> full = LevelMobs(req.levelID);
            long damage = 0;
            foreach (core.GuildLevelInfo.mobInfo mob in req.info.Where(x => full.ContainsKey(x.refreshId)))
            {
                int had = run.hp.ContainsKey(mob.refreshId) ? run.hp[mob.refreshId] : full[mob.refreshId];
                int left = Math.Max(0, Math.Min(had, mob.curHp));
                damage += had - left;
                run.hp[mob.refreshId] = left;
            }
            long done;
            run.damage.TryGetValue(p.id, out done);
            run.damage[p.id] = done + damage;
            int curProgress = LevelProgress(req.levelID, run);
            run.challenger = 0;
            run.state = (int)GuildLevelState.GLS_ACTIVE;
            List<int> levels = DungeonLevels(dungeon);
            int boss = levels[levels.Count - 1];
            if (req.levelID == boss && curProgress >= 10000)
            {
                DungeonRun(g, Tables.Int(dungeon, "ID", 0)).killBossTimes++;
            }
            if (LevelRun(g, boss).state == (int)GuildLevelState.GLS_LOCKED && DungeonProgress(g, dungeon) >= Tables.Int(dungeon, "BossProgress", 0))
            {
                LevelRun(g, boss).state = (int)GuildLevelState.GLS_ACTIVE;
            }
            int key = (int)DailyRefresh_ValueType.DRVT_GUILD_DUNGEON_VALUE;
            int fights;
            p.daily.TryGetValue(key, out fights);
            SetDaily(conn, key, fights + 1);
            c2g.S_CommitFightResult.data reply = new c2g.S_CommitFightResult.data
            {
                result = core.ProtoEnum.GeneralErrorResult.SUCCESS,
                oldProgress = oldProgress,
                curProgress = curProgress,
            };
            int reward = Tables.Int(Tables.Row("RefLevel", "ID", Tables.Int(Tables.Row("RefGuildDungeonLevel", "ID", req.levelID.ToString()), "LevelID", 0).ToString()), "Reward", 0);
            GiveReward(conn, reward, reply.plst);
            SendDungeon(g, dungeon);
            conn.Reply(packet, reply);
        }
    }
}
