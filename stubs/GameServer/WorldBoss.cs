// Stand-in for the game server: the world boss. Each day one boss of RefWorldBoss (by the day of the
// year, its BossLevel: a column read by this server only) fights in the settings' daily window
// (worldBossBegin, worldBossMinutes). 07/01 the boss; 07/02 an attack: the player's normal battle
// team hits the boss once a second for the fight's time (RefGeneral WorldBossTotalTime) with its
// cards' attack at their level, raised by the morale boosts bought (07/03, RefFactor
// WorldBossInspiringDamagePercent each, RefCrystalPrice WorldBossInspiringPrice crystal); the boss
// loses that damage (07/04 pushed to all online), the player's day total and fight wait
// (WorldBossMgr's 60 seconds) are pushed (07/06), the killer gets the boss's KillRewards mails.
// 07/08 the damage ranking of the day, 07/09 the latest hits; 16/21 the damage prizes
// (RefWorldBossDamageReward: the day's damage to reach, its RefReward), 16/22 one taken, 16/23 all.
// 07/07 ends the wait for RefCrystalPrice WorldBossInstantlyRevivePrice crystal (by the revives of the
// day) and attacks. 07/16 auto fight: while on, the server attacks for the player (pushed as 07/02) as
// soon as the wait is over and the player's boss window asks for the boss (07/01) or the ranking (07/08,
// asked every RefGeneral WorldBossUpdateTime seconds), and at once when it is turned on.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        public DateTime worldBossDay;
        public int worldBossDamage;
        public int worldBossFights;
        public int worldBossInspiring;
        public DateTime worldBossNextFight;
        public int worldBossRevives;
        public bool worldBossAutoFight;
        public List<int> worldBossPrizes = new List<int>();
    }

    public partial class GameServerStub
    {
        /// <summary> The day's boss of a server: its row, level and hit points, the killer and the hits in order. </summary>
        private class WorldBossFight
        {
            public DateTime day;
            public Dictionary<string, string> row;
            public int grade;
            public long maxHp;
            public long hp;
            public string killer = string.Empty;
            public List<core.WorldBossDamageInfo.data> hits = new List<core.WorldBossDamageInfo.data>();
        }

        // FetchStatus of the client: not reached, to take, taken.
        private const int PrizeNotReached = 0;
        private const int PrizeCanFetch = 1;
        private const int PrizeFetched = 2;
        // WorldBossMgr.REVIVETIME: the wait after an attack.
        private const int WorldBossFightWait = 60;

        private readonly Dictionary<int, WorldBossFight> worldBosses = new Dictionary<int, WorldBossFight>();

        private void RegisterWorldBoss()
        {
            On("QueryWorldBossInfo", OnQueryWorldBossInfo);
            On("FightWorldBoss", OnFightWorldBoss);
            On("WorldBossInspiring", OnWorldBossInspiring);
            On("WorldBossDamageList", (c, p) => { WorldBossAutoFight(c); c.Reply(p, WorldBossDamageList(c.player)); });
            On("InstantlyReviveAndFightBoss", OnInstantlyReviveAndFightBoss);
            On("WorldBossAutoFight", OnWorldBossAutoFight);
            On("WorldBossTimeDamageList", OnWorldBossTimeDamageList);
            On("WorldBossDamageRewardPanel", (c, p) => c.Reply(p, WorldBossDamageRewardPanel(c.player)));
            On("GetWorldBossReward", OnGetWorldBossReward);
            On("GetRewardByOneKey", OnGetRewardByOneKey);
        }

        /// <summary> The day's boss of the player's server; none without a RefWorldBoss row. </summary>
        private WorldBossFight TodaysWorldBoss(Player p)
        {
            List<Dictionary<string, string>> rows = Tables.Rows("RefWorldBoss");
            if (p == null || rows.Count == 0)
            {
                return null;
            }
            WorldBossFight boss;
            if (!worldBosses.TryGetValue(p.serverId, out boss) || boss.day != DateTime.Today)
            {
                boss = new WorldBossFight { day = DateTime.Today, row = rows[DateTime.Today.DayOfYear % rows.Count] };
                boss.grade = Tables.Int(boss.row, "BossLevel", 1);
                Dictionary<string, string> card = Tables.Row("RefCard", "ID", Tables.Int(boss.row, "BOSSID", 0).ToString());
                boss.maxHp = (long)(Float(card, "MaxHp") + Float(card, "GrowMaxHp") * boss.grade);
                boss.hp = boss.maxHp;
                worldBosses[p.serverId] = boss;
            }
            return boss;
        }

        /// <summary> A number cell of a row (as "10.5"); 0 if missing. </summary>
        private static double Float(Dictionary<string, string> row, string column)
        {
            string cell;
            double value;
            return row != null && row.TryGetValue(column, out cell)
                && double.TryParse(cell, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary> The player's counts start again each day. </summary>
        private static void WorldBossDay(Player p)
        {
            if (p.worldBossDay != DateTime.Today)
            {
                p.worldBossDay = DateTime.Today;
                p.worldBossDamage = 0;
                p.worldBossFights = 0;
                p.worldBossInspiring = 0;
                p.worldBossNextFight = DateTime.MinValue;
                p.worldBossRevives = 0;
                p.worldBossPrizes.Clear();
            }
        }

        private DateTime WorldBossBegin()
        {
            return DateTime.Today.AddMinutes(settings.worldBossBegin);
        }

        private DateTime WorldBossClose()
        {
            return WorldBossBegin().AddMinutes(settings.worldBossMinutes);
        }

        /// <summary> Whether now is within the day's fighting time. </summary>
        private bool WorldBossFighting()
        {
            return DateTime.Now >= WorldBossBegin() && DateTime.Now < WorldBossClose();
        }

        private void OnQueryWorldBossInfo(Connection conn, NetworkPacket packet)
        {
            WorldBossAutoFight(conn);
            WorldBossFight boss = TodaysWorldBoss(conn.player);
            c2g.S_QueryWorldBossInfo.data reply = new c2g.S_QueryWorldBossInfo.data();
            if (boss != null)
            {
                Dictionary<string, string> row = boss.row;
                reply.bossInfo = new core.WorldBossInfo.data
                {
                    refId = Tables.Int(row, "ID", 0),
                    fightBeginTimeSec = new DateTimeOffset(WorldBossBegin()).ToUnixTimeSeconds(),
                    closeFightTimeSec = new DateTimeOffset(WorldBossClose()).ToUnixTimeSeconds(),
                    reviveTimeSec = new DateTimeOffset(DateTime.Today.AddDays(1)).ToUnixTimeSeconds(),
                    isBossDead = boss.hp <= 0,
                    bossHp = boss.hp,
                    bossGrade = boss.grade,
                    bossKiller = boss.killer,
                    weeklyHeroRefId = Tables.Int(row, "WeeklyHeroID", 0),
                    dailyHeroRefId_1 = Tables.Int(row, "DailyHeroID", 0),
                    weeklyHeroDmgMultiple = 1,
                    dailyHeroDmgMultiple_1 = 1,
                    dailyHeroDmgMultiple_2 = 1,
                    dailyHeroDmgMultiple_3 = 1,
                    liveDays = 1,
                    serverTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                };
            }
            conn.Reply(packet, reply);
            if (conn.player != null)
            {
                conn.Send(0x07, 0x06, WorldBossPlayerStatus(conn.player));
            }
        }

        private static c2g.S_UpdatePlayerWorldBossStatus.data WorldBossPlayerStatus(Player p)
        {
            WorldBossDay(p);
            int wait = Math.Max(0, (int)Math.Ceiling((p.worldBossNextFight - DateTime.Now).TotalSeconds));
            return new c2g.S_UpdatePlayerWorldBossStatus.data
            {
                challengeTimes = p.worldBossFights,
                totalDamage = p.worldBossDamage,
                inspiringTimes = p.worldBossInspiring,
                reviveRemainSec = wait,
                getFightCD = wait,
                instantlyReviveTimes = p.worldBossRevives,
            };
        }

        /// <summary> An attack while the boss is open, alive and the player's wait is over. </summary>
        private void OnFightWorldBoss(Connection conn, NetworkPacket packet)
        {
            c2g.S_FightWorldBoss.data reply = WorldBossAttack(conn, false);
            conn.Reply(packet, reply);
            WorldBossAttacked(conn, reply);
        }

        /// <summary>
        /// The player's attack on the day's boss while it is open and alive, once the wait is over (or, revive, ended
        /// for its crystal): the boss loses the damage (07/04 to all online), the killer gets the KillRewards mails.
        /// </summary>
        private c2g.S_FightWorldBoss.data WorldBossAttack(Connection conn, bool revive)
        {
            Player p = conn.player;
            WorldBossFight boss = TodaysWorldBoss(p);
            c2g.S_FightWorldBoss.data reply = new c2g.S_FightWorldBoss.data { res = core.ProtoEnum.GeneralErrorResult.kNotActive };
            if (boss == null || !WorldBossFighting())
            {
                return reply;
            }
            WorldBossDay(p);
            reply.fightCD = WorldBossPlayerStatus(p).getFightCD;
            if (boss.hp <= 0)
            {
                reply.res = core.ProtoEnum.GeneralErrorResult.kNoHp;
                return reply;
            }
            if (revive && reply.fightCD > 0)
            {
                int price = Tables.Int(Tables.Row("RefCrystalPrice", "Index", p.worldBossRevives.ToString()), "WorldBossInstantlyRevivePrice", int.MaxValue);
                if (!Pay(conn, false, price))
                {
                    return reply;
                }
                p.worldBossRevives++;
                reply.fightCD = 0;
            }
            if (reply.fightCD > 0)
            {
                reply.res = core.ProtoEnum.GeneralErrorResult.kNoChallengeTimes;
                return reply;
            }
            int damage = (int)Math.Min(boss.hp, WorldBossDamage(p));
            boss.hp -= damage;
            p.worldBossDamage += damage;
            p.worldBossFights++;
            p.worldBossNextFight = DateTime.Now.AddSeconds(WorldBossFightWait);
            reply.res = core.ProtoEnum.GeneralErrorResult.kAlterationSucc;
            reply.damage = damage;
            reply.gotKiller = boss.hp <= 0;
            reply.fightCD = WorldBossFightWait;
            boss.hits.Add(new core.WorldBossDamageInfo.data { playername = p.name, icon = p.iconId, damage = damage, isKiller = reply.gotKiller });
            if (reply.gotKiller)
            {
                boss.killer = p.name;
                foreach (int mail in Ints(boss.row, "KillRewards"))
                {
                    Store.AddMail(p, mail);
                }
            }
            c2g.S_UpdateWorldBossStatus.data status = new c2g.S_UpdateWorldBossStatus.data { refId = Tables.Int(boss.row, "ID", 0), currentHp = boss.hp, isBossDead = boss.hp <= 0 };
            foreach (Connection other in OnlineConnections().Where(c => c.player != null && c.player.serverId == p.serverId))
            {
                other.Send(0x07, 0x04, status);
            }
            return reply;
        }

        /// <summary> After an attack's reply: the player's day (07/06, with the attack's damage) and damage prizes (16/21). </summary>
        private static void WorldBossAttacked(Connection conn, c2g.S_FightWorldBoss.data attack)
        {
            if (attack.res != core.ProtoEnum.GeneralErrorResult.kAlterationSucc)
            {
                return;
            }
            c2g.S_UpdatePlayerWorldBossStatus.data mine = WorldBossPlayerStatus(conn.player);
            mine.onceDamage = attack.damage;
            conn.Send(0x07, 0x06, mine);
            conn.Send(0x16, 0x21, WorldBossDamageRewardPanel(conn.player));
        }

        /// <summary> The wait ended for crystal (payCrystal; one player, not mass) and an attack at once. </summary>
        private void OnInstantlyReviveAndFightBoss(Connection conn, NetworkPacket packet)
        {
            c2g.S_FightWorldBoss.data attack = WorldBossAttack(conn, packet.GetPacketData<c2g.C_InstantlyReviveAndFightBoss.data>().payCrystal);
            conn.Reply(packet, new c2g.S_InstantlyReviveAndFightBoss.data { res = attack.res, damage = attack.damage, getFightCD = attack.fightCD, gotKiller = attack.gotKiller });
            WorldBossAttacked(conn, attack);
        }

        /// <summary>
        /// Auto fight on or off; on, the server attacks for the player at once if it can. It is turned on from VIP
        /// RefGeneral AutoFightWorldBossVipLimit; booked while the day's boss is not fighting (dead or its time over,
        /// as the challenge window books it) for AutoFightWorldBossCost crystal.
        /// </summary>
        private void OnWorldBossAutoFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_WorldBossAutoFight.data req = packet.GetPacketData<c2g.C_WorldBossAutoFight.data>();
            if (conn.player == null)
            {
                return;
            }
            WorldBossFight boss = TodaysWorldBoss(conn.player);
            if (req.enable && (conn.player.vipLevel < General("AutoFightWorldBossVipLimit", 0)
                || (boss == null || boss.hp <= 0 || !WorldBossFighting()) && !Pay(conn, false, (int)General("AutoFightWorldBossCost", 0))))
            {
                conn.Reply(packet, new c2g.S_WorldBossAutoFight.data { result = core.ProtoEnum.GeneralErrorResult.kLowLevel });
                return;
            }
            conn.player.worldBossAutoFight = req.enable;
            conn.Reply(packet, new c2g.S_WorldBossAutoFight.data { result = core.ProtoEnum.GeneralErrorResult.kAlterationSucc, enable = req.enable });
            WorldBossAutoFight(conn);
        }

        /// <summary> A player in auto fight attacks once its wait is over, pushed as an attack's reply (07/02). </summary>
        private void WorldBossAutoFight(Connection conn)
        {
            if (conn.player == null || !conn.player.worldBossAutoFight)
            {
                return;
            }
            c2g.S_FightWorldBoss.data attack = WorldBossAttack(conn, false);
            if (attack.res == core.ProtoEnum.GeneralErrorResult.kAlterationSucc)
            {
                conn.Send(0x07, 0x02, attack);
                WorldBossAttacked(conn, attack);
            }
        }

        /// <summary>
        /// An attack's damage: each card of the normal battle team hits once a second for the fight's time with its
        /// attack at its level (RefCard Attack + GrowAttack x level), raised by the morale boosts bought.
        /// </summary>
        private static int WorldBossDamage(Player p)
        {
            Team team;
            double attack = 0;
            if (p.teams.TryGetValue(0, out team))
            {
                foreach (Card card in p.cards.Where(c => team.battle.Contains(c.sid)))
                {
                    Dictionary<string, string> row = Tables.Row("RefCard", "ID", card.cardId.ToString());
                    attack += Float(row, "Attack") + Float(row, "GrowAttack") * card.level;
                }
            }
            double seconds = General("WorldBossTotalTime", 0);
            double boost = p.worldBossInspiring * Tables.Int(Tables.Row("RefFactor", "ID", "WorldBossInspiringDamagePercent"), "Value", 0) / 10000.0;
            return (int)(attack * seconds * (1 + boost));
        }

        /// <summary> A morale boost for the day's attacks, at the crystal price of the boosts bought, until +100%. </summary>
        private void OnWorldBossInspiring(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.S_WorldBossInspiring.data reply = new c2g.S_WorldBossInspiring.data { res = core.ProtoEnum.WorldBossInspiringResult.WbInspiring_NoPlayer };
            WorldBossFight boss = TodaysWorldBoss(p);
            if (boss != null)
            {
                WorldBossDay(p);
                int percent = Tables.Int(Tables.Row("RefFactor", "ID", "WorldBossInspiringDamagePercent"), "Value", 0);
                int price = Tables.Int(Tables.Row("RefCrystalPrice", "Index", p.worldBossInspiring.ToString()), "WorldBossInspiringPrice", int.MaxValue);
                if (DateTime.Now >= WorldBossClose())
                {
                    reply.res = core.ProtoEnum.WorldBossInspiringResult.WbInspiring_FightNotStart;
                }
                else if (boss.hp <= 0 || (p.worldBossInspiring + 1) * percent > 10000)
                {
                    reply.res = core.ProtoEnum.WorldBossInspiringResult.WbInspiring_NoAlive;
                }
                else if (!Pay(conn, false, price))
                {
                    reply.res = core.ProtoEnum.WorldBossInspiringResult.WbInspiring_NoCrystal;
                }
                else
                {
                    p.worldBossInspiring++;
                    reply.res = core.ProtoEnum.WorldBossInspiringResult.WbInspiring_Success;
                }
                reply.inspiringTimes = p.worldBossInspiring;
            }
            conn.Reply(packet, reply);
        }

        /// <summary> The day's damage of this server's players, the most first (07/08). </summary>
        private c2g.S_WorldBossDamageList.data WorldBossDamageList(Player p)
        {
            c2g.S_WorldBossDamageList.data reply = new c2g.S_WorldBossDamageList.data();
            WorldBossFight boss = TodaysWorldBoss(p);
            if (boss != null)
            {
                foreach (Player o in ServerPlayers(p).Where(x => x.worldBossDay == DateTime.Today && x.worldBossDamage > 0)
                    .OrderByDescending(x => x.worldBossDamage).ThenBy(x => x.id))
                {
                    reply.list.Add(new core.WorldBossDamageInfo.data { playername = o.name, icon = o.iconId, damage = o.worldBossDamage, isKiller = o.name == boss.killer });
                }
            }
            return reply;
        }

        /// <summary> The day's latest hits on the boss, the oldest first. </summary>
        private void OnWorldBossTimeDamageList(Connection conn, NetworkPacket packet)
        {
            c2g.S_WorldBossTimeDamageList.data reply = new c2g.S_WorldBossTimeDamageList.data();
            WorldBossFight boss = TodaysWorldBoss(conn.player);
            if (boss != null)
            {
                reply.list.AddRange(boss.hits.Skip(Math.Max(0, boss.hits.Count - 10)));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Each damage prize of RefWorldBossDamageReward: reached by the day's damage, taken or not. </summary>
        private static c2g.S_WorldBossDamageRewardPanel.data WorldBossDamageRewardPanel(Player p)
        {
            c2g.S_WorldBossDamageRewardPanel.data reply = new c2g.S_WorldBossDamageRewardPanel.data();
            if (p == null)
            {
                return reply;
            }
            WorldBossDay(p);
            reply.damage = p.worldBossDamage;
            foreach (Dictionary<string, string> row in Tables.Rows("RefWorldBossDamageReward"))
            {
                int damage = Tables.Int(row, "ID", 0);
                int status = p.worldBossPrizes.Contains(damage) ? PrizeFetched : p.worldBossDamage >= damage ? PrizeCanFetch : PrizeNotReached;
                reply.status.Add(new core.WorldBossRewardStatus.data { damage = damage, status = status });
            }
            return reply;
        }

        /// <summary> Takes a damage prize the day's damage reached and not yet taken; its prize is given. </summary>
        private bool TakeWorldBossPrize(Connection conn, int damage)
        {
            Player p = conn.player;
            Dictionary<string, string> row = Tables.Row("RefWorldBossDamageReward", "ID", damage.ToString());
            if (p == null || row == null || WorldBossDamageRewardPanel(p).status.First(s => s.damage == damage).status != PrizeCanFetch)
            {
                return false;
            }
            p.worldBossPrizes.Add(damage);
            GiveReward(conn, Tables.Int(row, "RewardId", 0));
            return true;
        }

        private void OnGetWorldBossReward(Connection conn, NetworkPacket packet)
        {
            c2g.C_GetWorldBossReward.data req = packet.GetPacketData<c2g.C_GetWorldBossReward.data>();
            bool taken = TakeWorldBossPrize(conn, req.damage);
            conn.Reply(packet, new c2g.S_GetWorldBossReward.data { result = taken ? core.ProtoEnum.GeneralErrorResult.kAlterationSucc : core.ProtoEnum.GeneralErrorResult.kNotActive, damage = req.damage });
        }

        private void OnGetRewardByOneKey(Connection conn, NetworkPacket packet)
        {
            c2g.S_GetRewardByOneKey.data reply = new c2g.S_GetRewardByOneKey.data();
            foreach (core.WorldBossRewardStatus.data s in WorldBossDamageRewardPanel(conn.player).status.Where(s => s.status == PrizeCanFetch))
            {
                if (TakeWorldBossPrize(conn, s.damage))
                {
                    reply.damages.Add(s.damage);
                }
            }
            reply.result = reply.damages.Count > 0 ? core.ProtoEnum.GeneralErrorResult.kAlterationSucc : core.ProtoEnum.GeneralErrorResult.kNotActive;
            conn.Reply(packet, reply);
        }
    }
}
