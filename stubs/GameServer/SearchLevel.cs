// Stand-in for the game server: the maze (search level). A maze of RefSearchLevel holds five stages in
// order, the RefLevel rows of its Levels column (read by this server only), each guarded by that
// level's RefRefreshMob monsters (their RefCard hit points at the card's level); the last is the boss.
// The maze's energy is the team's life for the day (settings mazeEnergy, refilled each day; the
// refill is shown once, 19/09 marks it seen): 19/05 the player's maze, stage and energy; 19/06 the
// stages; 19/02 a step: the next stage is searched and its guardians come out; 19/07 its fight
// begins and 19/08 ends it: the life the team lost is taken from the energy, the monsters keep the
// hit points left, a cleared stage gives its RefLevel prize and leads to the next; 19/01 a maze all
// cleared leads to the maze of its NextID. A maze all cleared opens its chests (its RefSearchLevelReward
// row), until the next maze's are open: four small ones in turn (19/04: RefCrystalPrice
// SearchLevelFetchRewardPrice gold, RefVIP SearchLevelFetchRewardCount a day), each its RewardType prize in
// turn, and the boss's (19/03: SearchLevelFetchTreasurePrice crystal, SearchLevelFetchTreasureCount a day),
// its RewardTypeSS prize. 10/75 ranks this server's players by the maze reached, then its stages cleared.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        public int mazeId;
        public int mazeLastId;
        public int mazePos;
        public bool mazeFlash;
        /// <summary> The small chests opened of the maze whose chests are open (mazeChestMaze). </summary>
        public int mazeChestMaze;
        public int mazeChestPos;
        /// <summary> The stages of the maze walked now: searched, cleared, each monster's hit points left by refresh id. </summary>
        public List<MazeStage> mazeStages;
    }

    public class MazeStage
    {
        public int levelId;
        public bool searched;
        public bool cleared;
        public Dictionary<int, int> hp = new Dictionary<int, int>();
        public Dictionary<int, int> maxHp = new Dictionary<int, int>();
    }

    public partial class GameServerStub
    {
        private void RegisterSearchLevel()
        {
            On("SearchLevel_PlayerInfo", (c, p) => c.Reply(p, new c2g.S_SearchLevel_PlayerInfo.data { info = MazeInfo(c.player) }));
            On("SearchLevel_LevelInfo", (c, p) => c.Reply(p, MazeLevels(c.player)));
            On("SearchLevel_OpenPanel", OnSearchLevelOpenPanel);
            On("SearchLevel_OpenSmallLevel", OnSearchLevelOpenSmallLevel);
            On("SearchLevel_EnterLevel", OnSearchLevelEnterLevel);
            On("SearchLevel_CommitFight", OnSearchLevelCommitFight);
            On("SearchLevel_OpenNewLevel", OnSearchLevelOpenNewLevel);
            On("SearchLevel_FetchSmallTreasure", OnSearchLevelFetchSmallTreasure);
            On("SearchLevel_FetchBigTreasure", OnSearchLevelFetchBigTreasure);
        }

        /// <summary> The player's maze: the day's energy refilled, the first maze's stages laid out on the first visit. </summary>
        private void MazeDay(Player p)
        {
            ResetDaily(p);
            if (p.mazeEnergy < 0)
            {
                p.mazeFlash = p.mazeStages != null;
                p.mazeEnergy = settings.mazeEnergy;
            }
            if (p.mazeStages == null)
            {
                Dictionary<string, string> first = Tables.Rows("RefSearchLevel").FirstOrDefault();
                MazeOpen(p, Tables.Int(first, "ID", 0));
            }
        }

        /// <summary> Lays out the stages of a maze: each monster of a stage's level at its full hit points. </summary>
        private static void MazeOpen(Player p, int mazeId)
        {
            p.mazeId = mazeId;
            p.mazePos = 0;
            p.mazeStages = new List<MazeStage>();
            foreach (int levelId in Ints(Tables.Row("RefSearchLevel", "ID", mazeId.ToString()), "Levels"))
            {
                MazeStage stage = new MazeStage { levelId = levelId };
                foreach (Dictionary<string, string> mob in Tables.Rows("RefRefreshMob").Where(r => Tables.Int(r, "DungeonID", 0) == levelId))
                {
                    Dictionary<string, string> card = Tables.Row("RefCard", "ID", Tables.Int(mob, "MobID", 0).ToString());
                    int hp = (int)(Float(card, "MaxHp") + Float(card, "GrowMaxHp") * Tables.Int(card, "CardLevel", 1));
                    stage.hp[Tables.Int(mob, "ID", 0)] = hp;
                    stage.maxHp[Tables.Int(mob, "ID", 0)] = hp;
                }
                p.mazeStages.Add(stage);
            }
        }

        private core.SearchLevelInfo.info MazeInfo(Player p)
        {
            if (p == null)
            {
                return new core.SearchLevelInfo.info();
            }
            MazeDay(p);
            int chests = MazeChests(p);
            core.SearchLevelInfo.info info = new core.SearchLevelInfo.info
            {
                levelPos = p.mazePos,
                curEnergy = p.mazeEnergy,
                sumEnergy = settings.mazeEnergy,
                nowRefID = p.mazeId,
                lastRefID = chests,
                isFlash = p.mazeFlash,
                rewardPos = p.mazeChestMaze == chests ? p.mazeChestPos : 0,
            };
            List<int> types = Ints(Tables.Row("RefSearchLevelReward", "ID", chests.ToString()), "RewardType");
            for (int i = 0; i < 4 && types.Count > 0; i++)
            {
                info.rewardIDs.Add(types[i % types.Count]);
            }
            return info;
        }

        private c2g.S_SearchLevel_LevelInfo.data MazeLevels(Player p)
        {
            c2g.S_SearchLevel_LevelInfo.data reply = new c2g.S_SearchLevel_LevelInfo.data();
            if (p == null)
            {
                return reply;
            }
            MazeDay(p);
            for (int i = 0; i < p.mazeStages.Count; i++)
            {
                MazeStage stage = p.mazeStages[i];
                core.SearchLevelInfo.levelInfo level = new core.SearchLevelInfo.levelInfo
                {
                    refId = stage.levelId,
                    order = i,
                    isSearched = stage.searched,
                    isCleared = stage.cleared,
                    curHp = stage.hp.Values.Sum(),
                    totalHp = stage.maxHp.Values.Sum(),
                };
                level.mobs.AddRange(stage.hp.Select(kv => new core.SearchLevelInfo.mobInfo { refreshId = kv.Key, curHp = kv.Value, maxHp = stage.maxHp[kv.Key] }));
                reply.levels.Add(level);
            }
            return reply;
        }

        private void SendMaze(Connection conn)
        {
            conn.Send(0x19, 0x05, new c2g.S_SearchLevel_PlayerInfo.data { info = MazeInfo(conn.player) });
            conn.Send(0x19, 0x06, MazeLevels(conn.player));
        }

        /// <summary> The refill's panel was shown. </summary>
        private void OnSearchLevelOpenPanel(Connection conn, NetworkPacket packet)
        {
            if (conn.player != null)
            {
                conn.player.mazeFlash = false;
            }
        }

        /// <summary> A step: the current stage (the level asked) is searched, while energy is left. </summary>
        private void OnSearchLevelOpenSmallLevel(Connection conn, NetworkPacket packet)
        {
            c2g.C_SearchLevel_OpenSmallLevel.data req = packet.GetPacketData<c2g.C_SearchLevel_OpenSmallLevel.data>();
            Player p = conn.player;
            MazeStage stage = p == null ? null : MazeCurrent(p);
            bool ok = stage != null && stage.levelId == req.levelId && !stage.searched && p.mazeEnergy > 0;
            if (ok)
            {
                stage.searched = true;
            }
            conn.Reply(packet, new c2g.S_SearchLevel_OpenSmallLevel.data { result = ok ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive });
            if (ok)
            {
                SendMaze(conn);
            }
        }

        private MazeStage MazeCurrent(Player p)
        {
            MazeDay(p);
            return p.mazePos < p.mazeStages.Count ? p.mazeStages[p.mazePos] : null;
        }

        /// <summary> The fight of the current stage, searched and not cleared, while energy is left. </summary>
        private void OnSearchLevelEnterLevel(Connection conn, NetworkPacket packet)
        {
            c2g.C_SearchLevel_EnterLevel.data req = packet.GetPacketData<c2g.C_SearchLevel_EnterLevel.data>();
            Player p = conn.player;
            MazeStage stage = p == null ? null : MazeCurrent(p);
            bool ok = stage != null && req.palaceId == p.mazeId && stage.levelId == req.levelId && stage.searched && !stage.cleared && p.mazeEnergy > 0;
            conn.Reply(packet, new c2g.S_SearchLevel_EnterLevel.data { result = ok ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive });
        }

        /// <summary>
        /// A stage's fight ends: the life lost (remainHp) is taken from the energy, each monster keeps the hit points
        /// the client reports (no more than it had); with none left the stage is cleared, gives its RefLevel prize and
        /// the next stage is the current one.
        /// </summary>
        private void OnSearchLevelCommitFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_SearchLevel_CommitFight.data req = packet.GetPacketData<c2g.C_SearchLevel_CommitFight.data>();
            Player p = conn.player;
            MazeStage stage = p == null ? null : MazeCurrent(p);
            c2g.S_SearchLevel_CommitFight.data reply = new c2g.S_SearchLevel_CommitFight.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive };
            if (stage != null && req.palaceId == p.mazeId && stage.levelId == req.levelId && stage.searched && !stage.cleared)
            {
                p.mazeEnergy = Math.Max(0, p.mazeEnergy - Math.Max(0, req.remainHp));
                foreach (core.SearchLevelInfo.mobInfo mob in req.mobs.Where(m => stage.hp.ContainsKey(m.refreshId)))
                {
                    stage.hp[mob.refreshId] = Math.Max(0, Math.Min(stage.hp[mob.refreshId], mob.curHp));
                }
                if (stage.hp.Values.All(hp => hp == 0))
                {
                    stage.cleared = true;
                    GiveReward(conn, Tables.Int(Tables.Row("RefLevel", "ID", stage.levelId.ToString()), "Reward", 0), reply.prizeList);
                    if (p.mazePos + 1 < p.mazeStages.Count)
                    {
                        p.mazePos++;
                    }
                }
                reply.result = core.ProtoEnum.GeneralErrorResult.SUCCESS;
                reply.curEnergy = p.mazeEnergy;
                SendMaze(conn);
            }
            conn.Reply(packet, reply);
        }

        /// <summary> A maze whose stages are all cleared leads to the maze of its NextID. </summary>
        private void OnSearchLevelOpenNewLevel(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            MazeStage stage = p == null ? null : MazeCurrent(p);
            int next = p == null ? 0 : Tables.Int(Tables.Row("RefSearchLevel", "ID", p.mazeId.ToString()), "NextID", 0);
            bool ok = stage != null && stage.cleared && p.mazePos == p.mazeStages.Count - 1 && p.mazeEnergy > 0 && Tables.Row("RefSearchLevel", "ID", next.ToString()) != null;
            if (ok)
            {
                p.mazeLastId = p.mazeId;
                MazeOpen(p, next);
            }
            conn.Reply(packet, new c2g.S_SearchLevel_OpenNewLevel.data { result = ok ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive });
            if (ok)
            {
                SendMaze(conn);
            }
        }

        /// <summary> The maze whose chests are open: this one once all its stages are cleared, else the last one left. </summary>
        private static int MazeChests(Player p)
        {
            return p.mazeStages.All(stage => stage.cleared) ? p.mazeId : p.mazeLastId;
        }

        /// <summary> The price (a RefCrystalPrice column) of the day's next chest of a kind, by its daily counter. </summary>
        private static int MazeChestPrice(Player p, int counter, string column)
        {
            int used;
            p.daily.TryGetValue(counter, out used);
            return Tables.Int(Tables.Row("RefCrystalPrice", "Index", used.ToString()), column, int.MaxValue);
        }

        /// <summary> The next small chest (pos, from 1) of the open chests, within the day's count, for its gold: its prize. </summary>
        private void OnSearchLevelFetchSmallTreasure(Connection conn, NetworkPacket packet)
        {
            c2g.C_SearchLevel_FetchSmallTreasure.data req = packet.GetPacketData<c2g.C_SearchLevel_FetchSmallTreasure.data>();
            Player p = conn.player;
            c2g.S_SearchLevel_FetchSmallTreasure.data reply = new c2g.S_SearchLevel_FetchSmallTreasure.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive, pos = req.pos };
            core.SearchLevelInfo.info info = MazeInfo(p);
            int counter = (int)DailyRefresh_ValueType.DAILY_REFRESH_VALUE_OPEN_SEARCH_LEVEL_REWARD_TREASURE_COUNT;
            if (p != null && req.palaceId != 0 && req.palaceId == info.lastRefID && req.pos == info.rewardPos + 1 && req.pos <= info.rewardIDs.Count
                && DailyLeft(p, counter, "SearchLevelFetchRewardCount") > 0 && Pay(conn, true, MazeChestPrice(p, counter, "SearchLevelFetchRewardPrice")))
            {
                UseDaily(p, counter);
                SetDaily(conn, counter, p.daily[counter]);
                p.mazeChestMaze = req.palaceId;
                p.mazeChestPos = req.pos;
                GiveReward(conn, info.rewardIDs[req.pos - 1], reply.prizeList);
                reply.result = core.ProtoEnum.GeneralErrorResult.SUCCESS;
                conn.Send(0x19, 0x05, new c2g.S_SearchLevel_PlayerInfo.data { info = MazeInfo(p) });
            }
            conn.Reply(packet, reply);
        }

        /// <summary> The boss's chest of the open chests, within the day's count, for its crystal (none the first time): its RewardTypeSS prize. </summary>
        private void OnSearchLevelFetchBigTreasure(Connection conn, NetworkPacket packet)
        {
            c2g.C_SearchLevel_FetchBigTreasure.data req = packet.GetPacketData<c2g.C_SearchLevel_FetchBigTreasure.data>();
            Player p = conn.player;
            c2g.S_SearchLevel_FetchBigTreasure.data reply = new c2g.S_SearchLevel_FetchBigTreasure.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive };
            int counter = (int)DailyRefresh_ValueType.DAILY_REFRESH_VALUE_OPEN_SEARCH_LEVEL_TREASURE_COUNT;
            if (p != null && req.palaceId != 0 && req.palaceId == MazeInfo(p).lastRefID && DailyLeft(p, counter, "SearchLevelFetchTreasureCount") > 0
                && Pay(conn, false, MazeChestPrice(p, counter, "SearchLevelFetchTreasurePrice")))
            {
                UseDaily(p, counter);
                SetDaily(conn, counter, p.daily[counter]);
                GiveReward(conn, Tables.Int(Tables.Row("RefSearchLevelReward", "ID", req.palaceId.ToString()), "RewardTypeSS", 0), reply.prizeList);
                reply.result = core.ProtoEnum.GeneralErrorResult.SUCCESS;
            }
            conn.Reply(packet, reply);
        }
    }
}
