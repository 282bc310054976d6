// Stand-in for the game server: level fights (5/05 enter a level, 5/10 commit its result, 5/12 sweep a level, 5/03 buy
// its tries of the day again, 5/16 buy sweeps) and
// boss levels (a boss found in a won level fight, 5/21 the bosses, 5/24 enter, 5/25 commit with its flame gold,
// 5/27 and 5/26 the prizes of beaten bosses, 5/2a the damage rank) and the notes written on a level (17/21-24).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    /// <summary> A boss a player found (a RefBossLevel row): its grade, the HP it has left and who hit it for how much. </summary>
    public class Boss
    {
        public long sid;
        public int refId;
        public int grade;
        public int hp;
        public int attempts;
        /// <summary> The player who found it; shared: its friends invited to it hold it too. </summary>
        public long ownerId;
        public bool shared;
        public DateTime expires;
        public Dictionary<string, int> damage = new Dictionary<string, int>();
    }

    public partial class Player
    {
        public List<Boss> bosses = new List<Boss>();
        /// <summary> Beaten bosses whose prize is not taken yet. </summary>
        public List<Boss> bossPrizes = new List<Boss>();
        /// <summary> Flame gold gathered in boss fights (the flame gold ranking's score). </summary>
        public int flameGold;
    }

    public partial class GameServerStub
    {
        // PrizeType numbers of the client (GlobalConst.cs) for a fight's prizes and S_PlayerMoneyChange.
        private const int PrizeTeamExp = 6;
        private const int PrizeItem = 7;
        // The day's level sweeps among the player's daily counters (a key beside the client's DailyRefresh_ValueType ones).
        private const int DailySweeps = 6000;
        // The day's sweeps bought (5/16), and the buys of a level's tries (this key + the level id).
        private const int DailySweepsBought = 6001;
        private const int DailyLevelResets = 1000000;
        private static long nextBossSid = 1;

        private void RegisterFight()
        {
            On("EnterLevel", OnEnterLevel);
            On("CommitFight", OnCommitFight);
            On("CleanSweeping", OnCleanSweeping);
            On("ResetLevelChallengeCount", OnResetLevelChallengeCount);
            On("BuySweepTimes", OnBuySweepTimes);
            On("BossLevelList", OnBossLevelList);
            On("BossLevelListForRewards", OnBossLevelListForRewards);
            On("EnterBossLevel", OnEnterBossLevel);
            On("CommitBossFight", OnCommitBossFight);
            On("ReceiveBossLevelRewards", OnReceiveBossLevelRewards);
            On("InviteFriendsFightBoss", OnInviteFriendsFightBoss);
            On("BossLevelDamageList", OnBossLevelDamageList);
            On("QueryLevelNoteList", OnQueryLevelNoteList);
            On("WriteLevelNote", OnWriteLevelNote);
            On("AgreeLevelNote", (c, p) => OnAgreeLevelNote(c, p, 1));
            On("DisAgreeLevelNote", (c, p) => OnAgreeLevelNote(c, p, -1));
        }

        /// <summary>
        /// Enters a level of RefLevel while the player holds its energy (taken when it is won), else kNoPower; the
        /// client builds its waves from its own tables.
        /// </summary>
        private void OnEnterLevel(Connection conn, NetworkPacket packet)
        {
            c2g.C_EnterLevel.data req = packet.GetPacketData<c2g.C_EnterLevel.data>();
            Dictionary<string, string> row = Tables.Row("RefLevel", "ID", req.level.ToString());
            if (conn.player == null || row == null)
            {
                conn.Reply(packet, new c2g.S_EnterLevel.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive, levelID = req.level });
                return;
            }
            bool energy = conn.player.activity >= Tables.Int(row, "Energy", 0);
            conn.Reply(packet, new c2g.S_EnterLevel.data { res = energy ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNoPower, levelID = req.level });
        }

        /// <summary>
        /// A level fight's result (res 0 won, 1 lost). A win keeps the level's best stars (1 to 3), clears the level
        /// once (its energy, a try of the day, its prize: RefLevel Reward in RefReward), gives the prize's team
        /// experience also to the battle team's cards (3/2) and pushes the level's progress (5/2) before the reply.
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
                GiveCardExp(conn, reply.prizeList.Where(x => x.prizeType == PrizeTeamExp).Sum(x => x.amount), reply.cardInfos);
                PushLevelProgress(conn, req.levelID);
                FindBoss(conn);
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Sweeps a level won with 3 stars count times, within its tries of the day and the energy they take: each
        /// sweep clears the level (its prize listed by sweep), then an extra entry (no extra prize ships). Sweeps
        /// past the day's free ones (RefVIP DailyFreeLevelSweep and those bought) cost crystal by RefCrystalPrice BuyLevelSweep.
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
            int repeat = DayRepeat(p, row);
            int free = FreeSweeps(p);
            int price = 0;
            for (int i = Math.Max(sweeps, free); i < sweeps + req.count; i++)
            {
                price += CrystalPrice(i - free, "BuyLevelSweep");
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

        /// <summary>
        /// Gives a level whose tries of the day are used up its tries again (pushed, 5/2), at most RefVIP
        /// DailyEliteLevelResetRepeatLimit times a day, for RefCrystalPrice BuyEliteLevelChallengeCost of the buys made
        /// (a hell level: DailyHellLevelResetRepeatLimit, BuyHellLevelChallengeCost).
        /// </summary>
        private void OnResetLevelChallengeCount(Connection conn, NetworkPacket packet)
        {
            int id = packet.GetPacketData<c2g.C_ResetLevelChallengeCount.data>().levelId;
            Player p = conn.player;
            Dictionary<string, string> row = Tables.Row("RefLevel", "ID", id.ToString());
            c2g.S_ResetLevelChallengeCount.data reply = new c2g.S_ResetLevelChallengeCount.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive, levelId = id };
            if (p != null && row != null && p.levelStars.ContainsKey(id))
            {
                ResetDaily(p);
                int attempts, resets;
                p.levelAttempts.TryGetValue(id, out attempts);
                p.daily.TryGetValue(DailyLevelResets + id, out resets);
                string kind = Listed("HellLevelList", row) ? "Hell" : "Elite";
                if (attempts >= DayRepeat(p, row) && resets < Tables.Int(VipRow(p), "Daily" + kind + "LevelResetRepeatLimit", 0)
                    && Pay(conn, false, CrystalPrice(resets, "Buy" + kind + "LevelChallengeCost")))
                {
                    p.levelAttempts[id] = 0;
                    p.daily[DailyLevelResets + id] = resets + 1;
                    PushLevelProgress(conn, id);
                    reply.res = core.ProtoEnum.GeneralErrorResult.SUCCESS;
                }
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// Buys sweeps of the day, added to the free ones, for RefCrystalPrice BuyLevelSweep of the paid sweeps they
        /// continue (from the sweeps done past the free ones), as the level window prices them.
        /// </summary>
        private void OnBuySweepTimes(Connection conn, NetworkPacket packet)
        {
            int count = packet.GetPacketData<c2g.C_BuySweepTimes.data>().buyTimes;
            Player p = conn.player;
            c2g.S_BuySweepTimes.data reply = new c2g.S_BuySweepTimes.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive };
            if (p != null && count > 0)
            {
                ResetDaily(p);
                int sweeps, bought;
                p.daily.TryGetValue(DailySweeps, out sweeps);
                p.daily.TryGetValue(DailySweepsBought, out bought);
                if (Pay(conn, false, Enumerable.Range(Math.Max(0, sweeps - FreeSweeps(p)), count).Sum(i => CrystalPrice(i, "BuyLevelSweep"))))
                {
                    p.daily[DailySweepsBought] = bought + count;
                    reply.res = core.ProtoEnum.GeneralErrorResult.SUCCESS;
                }
                reply.sweepAmount = sweeps;
                reply.freeSweepAmount = FreeSweeps(p);
            }
            conn.Reply(packet, reply);
        }

        /// <summary> The day's free sweeps: the VIP level's RefVIP DailyFreeLevelSweep and those bought. </summary>
        private static int FreeSweeps(Player p)
        {
            int bought;
            p.daily.TryGetValue(DailySweepsBought, out bought);
            return Tables.Int(VipRow(p), "DailyFreeLevelSweep", 0) + bought;
        }

        /// <summary>
        /// A level's tries a day: an elite level's (a RefScene DifficultLevelList's) RefVIP DailyEliteLevelRepeatLimit, a hell
        /// level's (HellLevelList) DailyHellLevelRepeatLimit, another's RefLevel DayRepeat.
        /// </summary>
        private static int DayRepeat(Player p, Dictionary<string, string> level)
        {
            return Listed("DifficultLevelList", level) ? Tables.Int(VipRow(p), "DailyEliteLevelRepeatLimit", 0)
                : Listed("HellLevelList", level) ? Tables.Int(VipRow(p), "DailyHellLevelRepeatLimit", 0) : Tables.Int(level, "DayRepeat", 0);
        }

        /// <summary> The level is one of a RefScene list column's (DifficultLevelList, HellLevelList). </summary>
        private static bool Listed(string list, Dictionary<string, string> level)
        {
            return Tables.Rows("RefScene").Any(s => s[list].Split(',').Contains(level["ID"]));
        }

        /// <summary> A RefCrystalPrice column at a buy's index; past the last row, the last row's, as the client reads it. </summary>
        private static int CrystalPrice(int index, string column)
        {
            return Tables.Int(Tables.Row("RefCrystalPrice", "Index", index.ToString()) ?? Tables.Rows("RefCrystalPrice").LastOrDefault(), column, 0);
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
            progress.progressList.Add(LevelProgress(conn.player, id));
            conn.Send(0x05, 0x02, progress);
        }

        /// <summary> A level's best stars (none for a level swept without a starred fight), tries of the day and the day's buys of its tries. </summary>
        private static core.LevelProgress.data LevelProgress(Player p, int id)
        {
            int stars, attempts, resets;
            p.levelStars.TryGetValue(id, out stars);
            p.levelAttempts.TryGetValue(id, out attempts);
            p.daily.TryGetValue(DailyLevelResets + id, out resets);
            return new core.LevelProgress.data { levelId = id, evaluate = stars, attempts = attempts, resetCount = resets };
        }

        /// <summary> The battle team's cards take the experience; their levels rise by RefCardExp, each card pushed (3/2). </summary>
        private static void GiveCardExp(Connection conn, int exp, List<core.CardTeamUpdateInfo.msg> cards)
        {
            Player p = conn.player;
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
                conn.Send(0x03, 0x02, new c2g.S_CardInfo.data { card = CardInfo(p, card) });
            }
        }

        // ---------------------------------------------------------------- boss levels

        /// <summary>
        /// A won level fight finds the boss of the first RefBossLevel row when the player holds none (pushed, 5/22):
        /// its grade is the team level, its HP its card's MaxHp + GrowMaxHp x grade (as the client grows it), for a day.
        /// </summary>
        private static void FindBoss(Connection conn)
        {
            Player p = conn.player;
            Dictionary<string, string> row = Tables.Rows("RefBossLevel").FirstOrDefault();
            if (row == null || LiveBosses(p).Count > 0)
            {
                return;
            }
            Dictionary<string, string> card = Tables.Row("RefCard", "ID", Tables.Int(row, "BOSSID", 0).ToString());
            Boss boss = new Boss { sid = nextBossSid++, refId = Tables.Int(row, "ID", 0), grade = p.teamLevel, expires = DateTime.Now.AddDays(1), ownerId = p.id };
            boss.hp = (int)(Tables.Int(card, "MaxHp", 1) + double.Parse(card["GrowMaxHp"], CultureInfo.InvariantCulture) * boss.grade);
            p.bosses.Add(boss);
            conn.Send(0x05, 0x22, new c2g.S_BossLevelInfo.data { info = BossInfo(boss) });
        }

        /// <summary> The player's bosses that have not expired nor been beaten by another (those are dropped). </summary>
        private static List<Boss> LiveBosses(Player p)
        {
            p.bosses.RemoveAll(b => b.expires <= DateTime.Now || b.hp <= 0);
            return p.bosses;
        }

        private static core.BossLevelInfo.data BossInfo(Boss b)
        {
            return new core.BossLevelInfo.data
            {
                sId = b.sid, refId = b.refId, bossGrade = b.grade, hp = b.hp, attempts = b.attempts, ownerId = b.ownerId, isShared = b.shared,
                expiredTime = (long)(b.expires - DateTime.Now).TotalMilliseconds,
            };
        }

        private static core.BossLevelInfoForPrize.data PrizeInfo(Player p, Boss b)
        {
            return new core.BossLevelInfoForPrize.data
            {
                sId = b.sid, refId = b.refId, bossGrade = b.grade, ownerId = p.id,
                expiredTime = (long)(b.expires - DateTime.Now).TotalMilliseconds,
            };
        }

        private void OnBossLevelList(Connection conn, NetworkPacket packet)
        {
            c2g.S_BossLevelList.data reply = new c2g.S_BossLevelList.data();
            if (conn.player != null)
            {
                reply.infos.AddRange(LiveBosses(conn.player).Select(BossInfo));
            }
            conn.Reply(packet, reply);
        }

        private void OnBossLevelListForRewards(Connection conn, NetworkPacket packet)
        {
            c2g.S_BossLevelListForRewards.data reply = new c2g.S_BossLevelListForRewards.data();
            if (conn.player != null)
            {
                reply.infos.AddRange(conn.player.bossPrizes.Select(b => PrizeInfo(conn.player, b)));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Enters a boss the player holds with the boss level's energy (taken, 2/3): its HP left and grade. </summary>
        private void OnEnterBossLevel(Connection conn, NetworkPacket packet)
        {
            c2g.C_EnterBossLevel.data req = packet.GetPacketData<c2g.C_EnterBossLevel.data>();
            Player p = conn.player;
            Boss boss = p == null ? null : LiveBosses(p).FirstOrDefault(b => b.sid == req.sid);
            int energy = boss == null ? 0 : Tables.Int(Tables.Row("RefBossLevel", "ID", boss.refId.ToString()), "Energy", 0);
            c2g.S_EnterBossLevel.data reply = new c2g.S_EnterBossLevel.data { sId = req.sid, res = core.ProtoEnum.GeneralErrorResult.kNotActive };
            if (boss != null && p.activity >= energy)
            {
                p.activity -= energy;
                conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeActivity, value = p.activity });
                boss.attempts++;
                reply.res = core.ProtoEnum.GeneralErrorResult.SUCCESS;
                reply.bossHp = boss.hp;
                reply.bossGrade = boss.grade;
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A boss fight's damage (at most the HP left) is taken from the boss and recorded for its rank; the fight gives
        /// the boss's flame gold (RefBossLevel FlameGold, a column read by this server only; 2/3). A beaten
        /// boss leaves the list (5/23) for the prizes (5/28); one left standing is pushed again (5/22).
        /// </summary>
        private void OnCommitBossFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_CommitBossFight.data req = packet.GetPacketData<c2g.C_CommitBossFight.data>();
            Player p = conn.player;
            Boss boss = p == null ? null : p.bosses.FirstOrDefault(b => b.sid == req.bossSid);
            c2g.S_CommitBossFight.data reply = new c2g.S_CommitBossFight.data { success = boss != null };
            if (boss != null)
            {
                reply.damage = Math.Max(0, Math.Min(req.damage, boss.hp));
                boss.hp -= reply.damage;
                int done;
                boss.damage.TryGetValue(p.name, out done);
                boss.damage[p.name] = done + reply.damage;
                reply.bossHp = boss.hp;
                reply.flameGold = Tables.Int(Tables.Row("RefBossLevel", "ID", boss.refId.ToString()), "FlameGold", 0);
                p.flameGold += reply.flameGold;
                conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = (int)PrizeType.FlameGold, value = p.flameGold });
                if (boss.hp == 0)
                {
                    p.bosses.Remove(boss);
                    p.bossPrizes.Add(boss);
                    conn.Send(0x05, 0x23, new c2g.S_DelBossLevelInfo.data { sId = boss.sid });
                    conn.Send(0x05, 0x28, new c2g.S_BossLevelInfoForPrize.data { info = PrizeInfo(p, boss) });
                }
                else
                {
                    conn.Send(0x05, 0x22, new c2g.S_BossLevelInfo.data { info = BossInfo(boss) });
                }
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Friends invited to a boss the player found and hit (05/35): each of its friends holds it too (05/22 to the player and the friends online). </summary>
        private void OnInviteFriendsFightBoss(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            Boss boss = LiveBosses(p).FirstOrDefault(b => b.sid == packet.GetPacketData<c2g.C_InviteFriendsFightBoss.data>().sid && b.ownerId == p.id && !b.shared);
            if (boss != null)
            {
                boss.shared = true;
                foreach (Player friend in Players(p.friends))
                {
                    friend.bosses.Add(boss);
                    Connection other = ConnectionOf(friend.id);
                    if (other != null)
                    {
                        other.Send(0x05, 0x22, new c2g.S_BossLevelInfo.data { info = BossInfo(boss) });
                    }
                }
                conn.Send(0x05, 0x22, new c2g.S_BossLevelInfo.data { info = BossInfo(boss) });
            }
            conn.Reply(packet, new c2g.S_InviteFriendsFightBoss.data { success = boss != null });
        }

        /// <summary>
        /// A beaten boss's prize (its RefBossLevel SingleReward in RefReward), once (the prize leaves the list, 5/29); its evolve
        /// stones (item 100) only up to the day's RefGeneral LimitBossEvolveStone, counted in the daily BossEvolveStone (46/03).
        /// </summary>
        private void OnReceiveBossLevelRewards(Connection conn, NetworkPacket packet)
        {
            c2g.C_ReceiveBossLevelRewards.data req = packet.GetPacketData<c2g.C_ReceiveBossLevelRewards.data>();
            Player p = conn.player;
            Boss boss = p == null ? null : p.bossPrizes.FirstOrDefault(b => b.sid == req.sid);
            c2g.S_ReceiveBossLevelRewards.data reply = new c2g.S_ReceiveBossLevelRewards.data { success = boss != null };
            if (boss != null)
            {
                p.bossPrizes.Remove(boss);
                reply.prizeList = Tables.Int(Tables.Row("RefBossLevel", "ID", boss.refId.ToString()), "SingleReward", 0);
                ResetDaily(p);
                foreach (KeyValuePair<int, int> item in RewardItems(reply.prizeList))
                {
                    int count = item.Value, stones;
                    if (Tables.Int(Tables.Row("RefUniformItem", "UniformID", item.Key.ToString()), "ItemID", 0) == 100)
                    {
                        p.daily.TryGetValue((int)DailyRefresh_ValueType.BossEvolveStone, out stones);
                        count = Math.Max(0, Math.Min(count, (int)General("LimitBossEvolveStone", 0) - stones));
                        p.daily[(int)DailyRefresh_ValueType.BossEvolveStone] = stones + count;
                        conn.Send(0x46, 0x03, new c2g.S_RefreshVariable.data { value = new core.DailyRefreshValue.data { type = (int)DailyRefresh_ValueType.BossEvolveStone, value = stones + count } });
                    }
                    if (count > 0)
                    {
                        GiveItem(conn, item.Key, count);
                    }
                }
                conn.Send(0x05, 0x29, new c2g.S_DelBossLevelInfoForPrize.data { sId = boss.sid });
            }
            conn.Reply(packet, reply);
        }

        /// <summary> The damage rank of a boss: who hit it, most damage first. </summary>
        private void OnBossLevelDamageList(Connection conn, NetworkPacket packet)
        {
            c2g.C_BossLevelDamageList.data req = packet.GetPacketData<c2g.C_BossLevelDamageList.data>();
            Player p = conn.player;
            Boss boss = p == null ? null : p.bosses.Concat(p.bossPrizes).FirstOrDefault(b => b.sid == req.sid);
            c2g.S_BossLevelDamageList.data reply = new c2g.S_BossLevelDamageList.data();
            if (boss != null)
            {
                reply.infos.AddRange(boss.damage.OrderByDescending(x => x.Value).Select(x => new core.BossLevelDamageInfo.data { playername = x.Key, damage = x.Value }));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> The notes written on each level (level id -> its notes). </summary>
        private static readonly Dictionary<int, List<core.LevelNote.data>> levelNotes = new Dictionary<int, List<core.LevelNote.data>>();

        private static List<core.LevelNote.data> LevelNotes(int levelId)
        {
            List<core.LevelNote.data> notes;
            if (!levelNotes.TryGetValue(levelId, out notes))
            {
                levelNotes[levelId] = notes = new List<core.LevelNote.data>();
            }
            return notes;
        }

        private void OnQueryLevelNoteList(Connection conn, NetworkPacket packet)
        {
            int levelId = packet.GetPacketData<c2g.C_QueryLevelNoteList.data>().levelId;
            c2g.S_QueryLevelNoteList.data reply = new c2g.S_QueryLevelNoteList.data { levelId = levelId };
            reply.noteList.AddRange(LevelNotes(levelId));
            conn.Reply(packet, reply);
        }

        /// <summary> A note on a level (17/22), kept under the writer's name. </summary>
        private void OnWriteLevelNote(Connection conn, NetworkPacket packet)
        {
            c2g.C_WriteLevelNote.data req = packet.GetPacketData<c2g.C_WriteLevelNote.data>();
            LevelNotes(req.levelId).Add(new core.LevelNote.data { noteId = levelNotes.Values.Sum(n => n.Count) + 1, content = req.content, playerName = conn.player.name, time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
            conn.Reply(packet, new c2g.S_WriteLevelNote.data { result = core.ProtoEnum.WriteLevelNoteResult.Succeed, levelId = req.levelId });
        }

        /// <summary> A like (17/23, +1) or its taking back (17/24, -1) of a level's note, counted on the note. </summary>
        private void OnAgreeLevelNote(Connection conn, NetworkPacket packet, int change)
        {
            c2g.C_AgreeLevelNote.data req = packet.GetPacketData<c2g.C_AgreeLevelNote.data>();
            core.LevelNote.data note = LevelNotes(req.levelId).FirstOrDefault(n => n.noteId == req.noteId);
            if (note == null)
            {
                return;
            }
            note.agreeNum += change;
            if (change > 0)
            {
                conn.Reply(packet, new c2g.S_AgreeLevelNote.data { levelId = req.levelId, noteId = req.noteId, agreeNum = note.agreeNum });
            }
            else
            {
                conn.Reply(packet, new c2g.S_DisAgreeLevelNote.data { levelId = req.levelId, noteId = req.noteId, agreeNum = note.agreeNum });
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
