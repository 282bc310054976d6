// Stand-in for the game server: the honor (glory) arena (17/xx). Seasons follow each other from
// settings.honorArenaBegin: sign-up, group fights, final, each as long as the settings say. The entrants
// are this server's players within RefGeneral GloryArena_ArenaRankLimit of the arena ranking, in arena
// order, a won group fight against a better ranked entrant swapping the two; until the final begins a
// player may back one entrant with gold or crystal (a vote). Each fight is kept and listed to both sides.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> The honor arena entrant this player backed, in which season (0: none), and the prize it promises. </summary>
        public long honorVoteCid;
        public int honorVoteServerId;
        public long honorVoteSeason;
        public int honorVotePrize;
        /// <summary> The honor fight begun and not yet saved (0: none), its defender, and when the next may begin (unix seconds). </summary>
        public long honorFightId;
        public long honorDefender;
        public long honorFightFree;
    }

    /// <summary> An honor arena fight: its season, whether in the final, when, both sides with their ranks before it, and the attacker's result. </summary>
    public class HonorFight
    {
        public long id;
        public long season;
        public bool final;
        public long time;
        public long attacker;
        public long defender;
        public int attackerRank;
        public int defenderRank;
        public core.ProtoEnum.FightResult result;
    }

    public partial class GameServerStub
    {
        private const int HonorSignUp = 0;
        private const int HonorGroup = 1;
        private const int HonorFinal = 2;
        // Daily counters (Player.daily) of the honor arena: fights begun, fights bought, cooldowns reset, likes, the rank prize taken.
        public const int DailyHonorFights = 2040;
        private const int DailyHonorFightBuys = 2041;
        private const int DailyHonorCDResets = 2042;
        private const int DailyHonorLikes = 2043;
        private const int DailyHonorRankPrize = 2044;

        private static readonly List<HonorFight> honorFights = new List<HonorFight>();

        private void RegisterHonorArena()
        {
            On("GetGloryArenaInfo", OnGetGloryArenaInfo);
            On("GetGloryArenaRankList", OnGetGloryArenaRankList);
            On("GetGloryArenaPlayerInfo", OnGetGloryArenaPlayerInfo);
            On("GloryArenaInvest", OnGloryArenaInvest);
            On("GloryArenaLike", OnGloryArenaLike);
            On("GetGloryArenaRankRewards", OnGetGloryArenaRankRewards);
            On("QueryGloryArenaFightReviewList", OnQueryGloryArenaFightReviewList);
            On("BuyGloryArenaFightTimes", OnBuyGloryArenaFightTimes);
            On("BeginGloryArenaFight", OnBeginGloryArenaFight);
            On("SaveGloryArenaFightReview", OnSaveGloryArenaFightReview);
            On("ResetGloryArenaFightCDs", OnResetGloryArenaFightCDs);
            On("ReadGloryArenaFightReview", (c, p) =>
            {
                core.FightReviewInfo.data review;
                fightReviews.TryGetValue(p.GetPacketData<c2g.C_ReadGloryArenaFightReview.data>().fightId, out review);
                c.Reply(p, new c2g.S_ReadGloryArenaFightReview.data { result = review != null ? core.ProtoEnum.WorldServerResult.WSS_OK : core.ProtoEnum.WorldServerResult.GAWN_OTHER_CHANGED, fightReview = review });
            });
        }

        /// <summary> The stage now (sign-up, group, final), the season's number (from 1) and the seconds to the stage's and to the final's start. </summary>
        private int HonorStage(out long season, out int toSwitch, out int toFinal)
        {
            long begin = settings.honorArenaBegin > 0 ? settings.honorArenaBegin : Program.OpenTime;
            long[] ends = { settings.honorArenaSignUpSeconds, settings.honorArenaSignUpSeconds + settings.honorArenaGroupSeconds, 0 };
            ends[2] = Math.Max(1, ends[1] + settings.honorArenaFinalSeconds);
            long since = Math.Max(0, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - begin);
            season = since / ends[2] + 1;
            long into = since % ends[2];
            int stage = into < ends[0] ? HonorSignUp : into < ends[1] ? HonorGroup : HonorFinal;
            toSwitch = (int)(ends[stage] - into);
            toFinal = (int)Math.Max(0, ends[1] - into);
            return stage;
        }

        /// <summary>
        /// The season's entrants (or those of the season that many seasons back): this server's players in arena order,
        /// each group fight the attacker won against a better ranked entrant swapping the two, within the arena rank limit.
        /// </summary>
        private List<Player> HonorEntrants(Player p, int seasonsBack = 0)
        {
            long season;
            int toSwitch, toFinal;
            HonorStage(out season, out toSwitch, out toFinal);
            season -= seasonsBack;
            List<Player> order = ArenaRanked(p);
            foreach (HonorFight f in honorFights.Where(x => x.season == season && !x.final && x.result == core.ProtoEnum.FightResult.FR_WIN))
            {
                int a = order.FindIndex(x => x.id == f.attacker), d = order.FindIndex(x => x.id == f.defender);
                if (d >= 0 && a > d)
                {
                    Player t = order[a];
                    order[a] = order[d];
                    order[d] = t;
                }
            }
            return order.Take((int)General("GloryArena_ArenaRankLimit", 100)).ToList();
        }

        /// <summary> A daily counter of the honor arena's today. </summary>
        private static int HonorDaily(Player p, int counter)
        {
            ResetDaily(p);
            int used;
            p.daily.TryGetValue(counter, out used);
            return used;
        }

        /// <summary> Honor fights left today: RefGeneral GloryArena_MaxFightTimes and GloryArena_BuyFightTimes a buy, less those begun. </summary>
        private static int HonorFightsLeft(Player p)
        {
            return (int)General("GloryArena_MaxFightTimes", 5) + HonorDaily(p, DailyHonorFightBuys) * (int)General("GloryArena_BuyFightTimes", 1) - HonorDaily(p, DailyHonorFights);
        }

        /// <summary> The crystal of the rank's RefHonourArenaRankingPrize row: the crystal of its mail's RefReward prize. </summary>
        private static int HonorRankPrize(int rank)
        {
            Dictionary<string, string> row = Tables.Rows("RefHonourArenaRankingPrize").FirstOrDefault(r => Tables.Int(r, "Ranking", 0) <= rank && rank <= Tables.Int(r, "MaxRanking", 0));
            Dictionary<string, string> mail = row == null ? null : Tables.Row("RefMail", "ID", row["MailID"]);
            return mail == null ? 0 : RewardItems(Tables.Int(mail, "PrizeID", 0)).Where(x => x.Key == 2).Sum(x => x.Value);
        }

        /// <summary> The stage (17/01); a player not entered sees the rank limit while the fights run. </summary>
        private void OnGetGloryArenaInfo(Connection conn, NetworkPacket packet)
        {
            long season;
            int toSwitch, toFinal;
            int stage = HonorStage(out season, out toSwitch, out toFinal);
            core.ProtoEnum.GloryArenaStatus status = stage == HonorSignUp ? core.ProtoEnum.GloryArenaStatus.REGISTER_RANK
                : stage == HonorGroup ? core.ProtoEnum.GloryArenaStatus.GloryArenaFighting
                : core.ProtoEnum.GloryArenaStatus.GloryArenaFighting_Final;
            if (stage != HonorSignUp && conn.player != null && !HonorEntrants(conn.player).Contains(conn.player))
            {
                status = core.ProtoEnum.GloryArenaStatus.GloryArenaRankLimit;
            }
            conn.Reply(packet, new c2g.S_GetGloryArenaInfo.data { status = status, switchtime = toSwitch, investtime = toFinal });
        }

        private static c2g.S_GloryArenaRankList.rankPlayer HonorRankPlayer(Player o, int rank)
        {
            return new c2g.S_GloryArenaRankList.rankPlayer { cid = o.id, serverId = o.serverId, rank = rank, name = o.name, icon = o.iconId, teamLevel = o.teamLevel, fightPower = Power(o) };
        }

        /// <summary> The entrants ranked (17/02) and those of the last season, the entrant the player backed this season and the prize it promises, the likes left today. </summary>
        private void OnGetGloryArenaRankList(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            long season;
            int toSwitch, toFinal;
            HonorStage(out season, out toSwitch, out toFinal);
            List<Player> entrants = HonorEntrants(p);
            c2g.S_GloryArenaRankList.data reply = new c2g.S_GloryArenaRankList.data
            {
                investPlayer = new c2g.S_GloryArenaRankList.rankPlayer(),
                likeTimes = Math.Max(0, settings.honorArenaLikes - HonorDaily(p, DailyHonorLikes)),
            };
            for (int i = 0; i < entrants.Count; i++)
            {
                reply.curRankList.Add(HonorRankPlayer(entrants[i], i + 1));
            }
            if (season > 1)
            {
                reply.preRankList.AddRange(HonorEntrants(p, 1).Select((o, i) => HonorRankPlayer(o, i + 1)));
            }
            Player backed;
            if (p.honorVoteSeason == season && Store.players.TryGetValue(p.honorVoteCid, out backed))
            {
                reply.investPlayer = HonorRankPlayer(backed, entrants.IndexOf(backed) + 1);
                reply.investReward = p.honorVotePrize;
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// The player's honor rank and fights (17/06): the fights left, bought and cooldowns reset today, the cooldown's
        /// seconds, the season's final fights won, lost and drawn, the rank's prize in the group fights (claimable once a
        /// day); the opponents are the four other entrants nearest in rank.
        /// </summary>
        private void OnGetGloryArenaPlayerInfo(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            long season;
            int toSwitch, toFinal;
            int stage = HonorStage(out season, out toSwitch, out toFinal);
            List<Player> entrants = HonorEntrants(p);
            int mine = entrants.IndexOf(p);
            int prize = mine >= 0 && stage == HonorGroup ? HonorRankPrize(mine + 1) : 0;
            List<HonorFight> finals = honorFights.Where(x => x.season == season && x.final && x.attacker == p.id).ToList();
            c2g.S_GetGloryArenaPlayerInfo.data reply = new c2g.S_GetGloryArenaPlayerInfo.data
            {
                rank = mine + 1,
                fightTimes = HonorFightsLeft(p),
                buyFightTimes = HonorDaily(p, DailyHonorFightBuys),
                resetCDtimes = HonorDaily(p, DailyHonorCDResets),
                fightCD = (int)Math.Max(0, p.honorFightFree - DateTimeOffset.UtcNow.ToUnixTimeSeconds()),
                winTimes = finals.Count(x => x.result == core.ProtoEnum.FightResult.FR_WIN),
                lossTimes = finals.Count(x => x.result == core.ProtoEnum.FightResult.FR_LOSE),
                drawTimes = finals.Count(x => x.result == core.ProtoEnum.FightResult.FR_DRAW),
                curRankRewards = prize,
                totalRankRewards = HonorDaily(p, DailyHonorRankPrize) > 0 ? 0 : prize,
            };
            if (mine >= 0)
            {
                foreach (Player o in entrants.Where(x => x != p).OrderBy(x => Math.Abs(entrants.IndexOf(x) - mine)).Take(4))
                {
                    reply.defenders.Add(new core.RankSystemInfo.data { cid = o.id, rank = entrants.IndexOf(o) + 1, icon = o.iconId, name = o.name });
                }
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A vote (17/05): once a season and before the final, an entrant backed with up to GloryArena_InvestMaxGold gold
        /// (moneyType 2) or GloryArena_InvestMaxCrystal crystal (4); it promises the stake divided by the currency's ratio.
        /// </summary>
        private void OnGloryArenaInvest(Connection conn, NetworkPacket packet)
        {
            c2g.C_GloryArenaInvest.data req = packet.GetPacketData<c2g.C_GloryArenaInvest.data>();
            Player p = conn.player;
            long season;
            int toSwitch, toFinal;
            int stage = HonorStage(out season, out toSwitch, out toFinal);
            bool gold = req.moneyType == PrizeGold;
            int max = (int)General(gold ? "GloryArena_InvestMaxGold" : "GloryArena_InvestMaxCrystal", 0);
            Player backed = HonorEntrants(p).FirstOrDefault(x => x.id == req.cid && x.serverId == req.serverId);
            if (stage == HonorFinal || p.honorVoteSeason == season || backed == null || (!gold && req.moneyType != PrizeCrystal)
                || req.amount <= 0 || req.amount > max || !Pay(conn, gold, req.amount))
            {
                conn.Reply(packet, new c2g.S_GloryArenaInvest.data { result = core.ProtoEnum.WorldServerResult.GAWN_OTHER_CHANGED });
                return;
            }
            double ratio = General(gold ? "GloryArena_InvestRatioGold" : "GloryArena_InvestRatioCrystal", 1);
            p.honorVoteCid = backed.id;
            p.honorVoteServerId = backed.serverId;
            p.honorVoteSeason = season;
            p.honorVotePrize = (int)Math.Round(req.amount / Math.Max(0.01, ratio));
            conn.Reply(packet, new c2g.S_GloryArenaInvest.data { result = core.ProtoEnum.WorldServerResult.SUCCESS, prize = p.honorVotePrize });
        }
        /// <summary> A like (17/04) of an entrant, while the day's likes (settings.honorArenaLikes) last: settings.honorArenaLikePrize crystal. </summary>
        private void OnGloryArenaLike(Connection conn, NetworkPacket packet)
        {
            c2g.C_GloryArenaLike.data req = packet.GetPacketData<c2g.C_GloryArenaLike.data>();
            Player p = conn.player;
            if (HonorDaily(p, DailyHonorLikes) >= settings.honorArenaLikes || !HonorEntrants(p).Any(x => x.id == req.cid && x.serverId == req.serverId))
            {
                conn.Reply(packet, new c2g.S_GloryArenaLike.data { result = core.ProtoEnum.WorldServerResult.GAWN_OTHER_CHANGED });
                return;
            }
            UseDaily(p, DailyHonorLikes);
            GiveItem(conn, 2, settings.honorArenaLikePrize);
            conn.Reply(packet, new c2g.S_GloryArenaLike.data { result = core.ProtoEnum.WorldServerResult.SUCCESS, prize = settings.honorArenaLikePrize });
        }

        /// <summary> The rank's prize (17/07) in the group fights, once a day: its crystal given and named. </summary>
        private void OnGetGloryArenaRankRewards(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            long season;
            int toSwitch, toFinal;
            int rank = HonorEntrants(p).IndexOf(p) + 1;
            int prize = rank > 0 && HonorStage(out season, out toSwitch, out toFinal) == HonorGroup && HonorDaily(p, DailyHonorRankPrize) == 0 ? HonorRankPrize(rank) : 0;
            if (prize == 0)
            {
                conn.Reply(packet, new c2g.S_GetGloryArenaRankRewards.data { result = core.ProtoEnum.WorldServerResult.GAWN_OTHER_CHANGED });
                return;
            }
            UseDaily(p, DailyHonorRankPrize);
            GiveItem(conn, 2, prize);
            conn.Reply(packet, new c2g.S_GetGloryArenaRankRewards.data { result = core.ProtoEnum.WorldServerResult.SUCCESS, totalRankRewards = prize });
        }

        /// <summary>
        /// The player's honor fights of the season (17/08), attacked or defended: the other side, the result as the
        /// player sees it and the ranks the fight swapped.
        /// </summary>
        private void OnQueryGloryArenaFightReviewList(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            long season;
            int toSwitch, toFinal;
            HonorStage(out season, out toSwitch, out toFinal);
            List<Player> entrants = HonorEntrants(p);
            c2g.S_QueryGloryArenaFightReviewList.data reply = new c2g.S_QueryGloryArenaFightReviewList.data();
            foreach (HonorFight f in honorFights.Where(x => x.season == season && (x.attacker == p.id || x.defender == p.id)))
            {
                bool active = f.attacker == p.id;
                Player other = Store.players[active ? f.defender : f.attacker];
                bool swapped = !f.final && f.result == core.ProtoEnum.FightResult.FR_WIN && f.attackerRank > f.defenderRank;
                reply.reviews.Add(new core.SimpleFightReview.data
                {
                    saveTime = f.time,
                    fightId = f.id,
                    result = active || f.result == core.ProtoEnum.FightResult.FR_DRAW ? f.result
                        : f.result == core.ProtoEnum.FightResult.FR_WIN ? core.ProtoEnum.FightResult.FR_LOSE : core.ProtoEnum.FightResult.FR_WIN,
                    fightType = active ? core.ProtoEnum.FightType.FT_ACTIVE : core.ProtoEnum.FightType.FT_PASSIVE,
                    scoreDelta = swapped ? f.attackerRank - f.defenderRank : 0,
                    sideInfo = ArenaPlayer(other, entrants.IndexOf(other) + 1),
                    ourInfo = ArenaPlayer(p, entrants.IndexOf(p) + 1),
                });
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Buys fights (17/0a) when none are left: GloryArena_BuyFightTimes fights for RefCrystalPrice BuyGloryArenaFight of the buys made today. </summary>
        private void OnBuyGloryArenaFightTimes(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            int buys = HonorDaily(p, DailyHonorFightBuys);
            Dictionary<string, string> price = Tables.Row("RefCrystalPrice", "Index", buys.ToString());
            if (HonorFightsLeft(p) > 0 || price == null || !Pay(conn, false, Tables.Int(price, "BuyGloryArenaFight", 0)))
            {
                conn.Reply(packet, new c2g.S_BuyGloryArenaFightTimes.data { result = core.ProtoEnum.WorldServerResult.GAWN_OTHER_CHANGED });
                return;
            }
            UseDaily(p, DailyHonorFightBuys);
            conn.Reply(packet, new c2g.S_BuyGloryArenaFightTimes.data
            {
                result = core.ProtoEnum.WorldServerResult.SUCCESS,
                count = (int)General("GloryArena_BuyFightTimes", 1),
                buyTimes = buys + 1,
            });
        }

        /// <summary>
        /// An honor fight (17/0b) of an entrant against another at the rank the client saw, after the sign-up, with a
        /// fight left and the cooldown over: a fight id, which its result (17/0c) names. The defender is found by id (the
        /// opponents' rows, 17/06, carry no server). The client fetches the defender's team itself.
        /// </summary>
        private void OnBeginGloryArenaFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_BeginGloryArenaFight.data req = packet.GetPacketData<c2g.C_BeginGloryArenaFight.data>();
            Player p = conn.player;
            long season;
            int toSwitch, toFinal;
            List<Player> entrants = HonorEntrants(p);
            Player defender = entrants.FirstOrDefault(x => x.id == req.defenderCid);
            if (HonorStage(out season, out toSwitch, out toFinal) == HonorSignUp || !entrants.Contains(p) || defender == null || defender == p
                || entrants.IndexOf(defender) + 1 != req.rank || HonorFightsLeft(p) <= 0 || p.honorFightFree > DateTimeOffset.UtcNow.ToUnixTimeSeconds())
            {
                conn.Reply(packet, new c2g.S_BeginGloryArenaFight.data { result = core.ProtoEnum.WorldServerResult.GAWN_OTHER_CHANGED });
                return;
            }
            p.honorFightId = nextFightId++;
            p.honorDefender = defender.id;
            UseDaily(p, DailyHonorFights);
            conn.Reply(packet, new c2g.S_BeginGloryArenaFight.data
            {
                result = core.ProtoEnum.WorldServerResult.SUCCESS,
                defenderCid = defender.id,
                defenderSid = defender.serverId,
                fightId = p.honorFightId,
            });
        }

        /// <summary>
        /// The honor fight's result (17/0c; review.result 0 won, 1 lost, 2 drawn) is kept: in the group fights a win over
        /// a better ranked entrant swaps their ranks, in the final it counts with RefGeneral GloryArena_Final*Score
        /// points. The cooldown (settings.honorArenaFightCD) starts; the reply names the rank and the points.
        /// </summary>
        private void OnSaveGloryArenaFightReview(Connection conn, NetworkPacket packet)
        {
            c2g.C_SaveGloryArenaFightReview.data req = packet.GetPacketData<c2g.C_SaveGloryArenaFightReview.data>();
            Player p = conn.player;
            Player defender;
            if (req.fightID == 0 || req.fightID != p.honorFightId || req.review == null || !Store.players.TryGetValue(p.honorDefender, out defender))
            {
                conn.Reply(packet, new c2g.S_SaveGloryArenaFightReview.data { result = core.ProtoEnum.WorldServerResult.GAWN_OTHER_CHANGED });
                return;
            }
            long season;
            int toSwitch, toFinal;
            int stage = HonorStage(out season, out toSwitch, out toFinal);
            List<Player> before = HonorEntrants(p);
            HonorFight fight = new HonorFight
            {
                id = p.honorFightId,
                season = season,
                final = stage == HonorFinal,
                time = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                attacker = p.id,
                defender = defender.id,
                attackerRank = before.IndexOf(p) + 1,
                defenderRank = before.IndexOf(defender) + 1,
                result = req.review.result == 0 ? core.ProtoEnum.FightResult.FR_WIN : req.review.result == 2 ? core.ProtoEnum.FightResult.FR_DRAW : core.ProtoEnum.FightResult.FR_LOSE,
            };
            honorFights.Add(fight);
            fightReviews[fight.id] = req.review;
            p.honorFightId = 0;
            p.honorFightFree = fight.time + settings.honorArenaFightCD;
            string points = fight.result == core.ProtoEnum.FightResult.FR_WIN ? "GloryArena_FinalWinScore" : fight.result == core.ProtoEnum.FightResult.FR_DRAW ? "GloryArena_FinalDrawScore" : "GloryArena_FinalLoseScore";
            conn.Reply(packet, new c2g.S_SaveGloryArenaFightReview.data
            {
                result = core.ProtoEnum.WorldServerResult.SUCCESS,
                rank = HonorEntrants(p).IndexOf(p) + 1,
                arenaScore = fight.final ? (int)General(points, 0) : 0,
            });
        }

        /// <summary> Ends the fight cooldown (17/0e) for RefCrystalPrice RefreshGloryArenaFightCD of the resets made today. </summary>
        private void OnResetGloryArenaFightCDs(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            int resets = HonorDaily(p, DailyHonorCDResets);
            Dictionary<string, string> price = Tables.Row("RefCrystalPrice", "Index", resets.ToString());
            if (p.honorFightFree <= DateTimeOffset.UtcNow.ToUnixTimeSeconds() || price == null || !Pay(conn, false, Tables.Int(price, "RefreshGloryArenaFightCD", 0)))
            {
                conn.Reply(packet, new c2g.S_ResetGloryArenaFightCDs.data { result = core.ProtoEnum.WorldServerResult.GAWN_OTHER_CHANGED });
                return;
            }
            UseDaily(p, DailyHonorCDResets);
            p.honorFightFree = 0;
            conn.Reply(packet, new c2g.S_ResetGloryArenaFightCDs.data { result = core.ProtoEnum.WorldServerResult.SUCCESS, restTimes = resets + 1 });
        }
    }
}
