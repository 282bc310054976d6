// Stand-in for the game server: the trials (05/52 each RefTrial row's state, 05/50 enter a difficulty's level, 05/51
// its result: the score's prize with the team's star addition, 05/53 the score prizes claimed, 05/55 a sweep paid as the
// best fight). The trial's heroes are RefWorldBoss's first row's (its week's and day's hero).
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> The score each trial type has gathered (RefTrial ID -> score). </summary>
        public Dictionary<int, int> trialScores = new Dictionary<int, int>();
        /// <summary> The best score of one fight of each trial type (RefTrial ID -> score), what a sweep pays. </summary>
        public Dictionary<int, int> trialBest = new Dictionary<int, int>();
        /// <summary> The RefTrialScoreRankPrize rows claimed, by trial type. </summary>
        public HashSet<Tuple<int, int>> trialPrizesTaken = new HashSet<Tuple<int, int>>();
    }

    public partial class GameServerStub
    {
        // The day's fights of a trial type among the player's daily counters (keys beside the client's).
        private const int DailyTrialFights = 6200;

        private void RegisterTrial()
        {
            On("QueryTrialInfo", OnQueryTrialInfo);
            On("EnterTrialLevel", OnEnterTrialLevel);
            On("CommitTrialFight", OnCommitTrialFight);
            On("PickUpTrialScorePrize", OnPickUpTrialScorePrize);
            On("SweepTrialLevel", OnSweepTrialLevel);
        }

        /// <summary> The asked trial type's state, or every RefTrial row's for type 0, and the trial's heroes. </summary>
        private void OnQueryTrialInfo(Connection conn, NetworkPacket packet)
        {
            int type = packet.GetPacketData<c2g.C_QueryTrialInfo.data>().trialTypeId;
            c2g.S_QueryTrialInfo.data reply = new c2g.S_QueryTrialInfo.data();
            Player p = conn.player;
            if (p != null)
            {
                ResetDaily(p);
                foreach (Dictionary<string, string> row in Tables.Rows("RefTrial").Where(r => type == 0 || Tables.Int(r, "ID", 0) == type))
                {
                    reply.trialList.Add(TrialInfo(p, row));
                }
                Dictionary<string, string> heroes = Tables.Rows("RefWorldBoss").FirstOrDefault();
                reply.heroInfo = new core.TrialHeroInfo.data
                {
                    weeklyHeroRefId = Tables.Int(heroes, "WeeklyHeroID", 0),
                    weeklyHeroDmgMultiple = 1,
                    dailyHeroRefId_1 = Tables.Int(heroes, "DailyHeroID", 0),
                    dailyHeroDmgMultiple_1 = 1
                };
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Pushes a trial's state (05/52), as the trial window refreshes on it. </summary>
        private static void PushTrialInfo(Connection conn, Dictionary<string, string> trial)
        {
            c2g.S_QueryTrialInfo.data state = new c2g.S_QueryTrialInfo.data();
            state.trialList.Add(TrialInfo(conn.player, trial));
            conn.Send(0x05, 0x52, state);
        }

        /// <summary>
        /// A trial's state: open, fights of the day used and allowed (RefTrial Times, a column read by this server only),
        /// the score gathered, the best fight and each RefTrialScoreRankPrize row's status (2 claimed, 1 reached, 0 not) by
        /// its ExpScore or GoldScore.
        /// </summary>
        private static core.TrialLevelInfo.data TrialInfo(Player p, Dictionary<string, string> row)
        {
            int type = Tables.Int(row, "ID", 0);
            int used, score, best;
            p.daily.TryGetValue(DailyTrialFights + type, out used);
            p.trialScores.TryGetValue(type, out score);
            p.trialBest.TryGetValue(type, out best);
            core.TrialLevelInfo.data info = new core.TrialLevelInfo.data
            {
                trialTypeId = type,
                open = true,
                totalScore = score,
                maxDamage = best,
                usedTimes = used,
                totalTimes = Tables.Int(row, "Times", 0)
            };
            foreach (Dictionary<string, string> prize in Tables.Rows("RefTrialScoreRankPrize"))
            {
                info.prizeStatusList.Add((int)TrialPrizeStatus(p, type, prize));
            }
            return info;
        }

        private static FetchStatus TrialPrizeStatus(Player p, int type, Dictionary<string, string> prize)
        {
            if (p.trialPrizesTaken.Contains(Tuple.Create(type, Tables.Int(prize, "ID", 0))))
            {
                return FetchStatus.Fetched;
            }
            int score;
            p.trialScores.TryGetValue(type, out score);
            return score >= Tables.Int(prize, type == (int)TrialLevelType.GoldTrialLevel ? "GoldScore" : "ExpScore", 0) ? FetchStatus.CanFetch : FetchStatus.CanNotFetch;
        }

        /// <summary> The difficulty's level (RefTrial LevelIDList, from 1), its energy and the day's fights left. </summary>
        private static Dictionary<string, string> TrialLevel(Player p, int type, int difficulty)
        {
            Dictionary<string, string> trial = Tables.Row("RefTrial", "ID", type.ToString());
            if (p == null || trial == null)
            {
                return null;
            }
            string[] levels = trial["LevelIDList"].Split(',');
            Dictionary<string, string> level = difficulty >= 1 && difficulty <= levels.Length ? Tables.Row("RefLevel", "ID", levels[difficulty - 1]) : null;
            ResetDaily(p);
            int used;
            p.daily.TryGetValue(DailyTrialFights + type, out used);
            return level != null && used < Tables.Int(trial, "Times", 0) && p.activity >= Tables.Int(level, "Energy", 0) ? level : null;
        }

        private void OnEnterTrialLevel(Connection conn, NetworkPacket packet)
        {
            c2g.C_EnterTrialLevel.data req = packet.GetPacketData<c2g.C_EnterTrialLevel.data>();
            conn.Reply(packet, new c2g.S_EnterTrialLevel.data
            {
                res = TrialLevel(conn.player, req.trialLevelType, req.diffculty) != null ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive,
                trialTypeId = req.trialLevelType,
                difficulty = req.diffculty
            });
        }

        /// <summary>
        /// A trial fight's end: the score is gathered, a fight of the day counted, the level's energy taken and its prize
        /// given (RefLevel Reward); the score's prize is the score as experience dust (gold for the gold trial), with the
        /// battle team's stars' RefTrialStarAddition (1/100 percent) on top.
        /// </summary>
        private void OnCommitTrialFight(Connection conn, NetworkPacket packet)
        {
            c2g.C_CommitTrialFight.data req = packet.GetPacketData<c2g.C_CommitTrialFight.data>();
            Player p = conn.player;
            Dictionary<string, string> level = TrialLevel(p, req.trailType, req.trailDiffculty);
            c2g.S_CommitTrialFight.data reply = new c2g.S_CommitTrialFight.data { trialTypeId = req.trailType, sucess = level != null, res = req.result };
            if (level != null)
            {
                int score = Math.Max(0, req.score), best;
                p.trialBest.TryGetValue(req.trailType, out best);
                p.trialBest[req.trailType] = Math.Max(best, score);
                ClearLevel(conn, level, reply.prizeList);
                reply.score = score;
                reply.scoreReward = score;
                reply.starReward = PayTrialScore(conn, req.trailType, score);
                reply.totalReward = reply.scoreReward + reply.starReward;
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Gathers a fight's score, counts a fight of the day and pays the score with the star addition, returned. </summary>
        private static int PayTrialScore(Connection conn, int type, int score)
        {
            Player p = conn.player;
            int scores, used;
            p.trialScores.TryGetValue(type, out scores);
            p.trialScores[type] = scores + score;
            p.daily.TryGetValue(DailyTrialFights + type, out used);
            p.daily[DailyTrialFights + type] = used + 1;

            Team team;
            int stars = p.teams.TryGetValue(0, out team) ? p.cards.Where(c => team.battle.Contains(c.sid)).Sum(c => c.starLevel) : 0;
            int addition = Tables.Rows("RefTrialStarAddition").Where(r => Tables.Int(r, "StarCount", 0) <= stars)
                .OrderBy(r => Tables.Int(r, "StarCount", 0)).Select(r => Tables.Int(r, "Addition", 0)).LastOrDefault();
            int starReward = (int)((long)score * addition / 10000);
            PayTrial(conn, type, score + starReward);
            return starReward;
        }

        /// <summary> Pays a trial's prize: gold for the gold trial, experience dust for the others. </summary>
        private static void PayTrial(Connection conn, int type, int amount)
        {
            GiveItem(conn, type == (int)TrialLevelType.GoldTrialLevel ? 1 : UniformExpDust, amount);
        }

        /// <summary>
        /// Claims reached score prizes (RefTrialScoreRankPrize Gold or Exp, by the trial), then pushes the trial's state
        /// (05/52); success only if each asked prize was reached and not yet claimed.
        /// </summary>
        private void OnPickUpTrialScorePrize(Connection conn, NetworkPacket packet)
        {
            c2g.C_PickUpTrialScorePrize.data req = packet.GetPacketData<c2g.C_PickUpTrialScorePrize.data>();
            Player p = conn.player;
            Dictionary<string, string> trial = Tables.Row("RefTrial", "ID", req.trialTypeId.ToString());
            List<Dictionary<string, string>> prizes = req.trialScoreId.Select(id => Tables.Row("RefTrialScoreRankPrize", "ID", id.ToString())).ToList();
            c2g.S_PickUpTrialScorePrize.data reply = new c2g.S_PickUpTrialScorePrize.data
            {
                success = p != null && trial != null && prizes.Count > 0 && prizes.All(r => r != null && TrialPrizeStatus(p, req.trialTypeId, r) == FetchStatus.CanFetch),
                trialTypeId = req.trialTypeId
            };
            if (reply.success)
            {
                foreach (Dictionary<string, string> prize in prizes)
                {
                    p.trialPrizesTaken.Add(Tuple.Create(req.trialTypeId, Tables.Int(prize, "ID", 0)));
                    PayTrial(conn, req.trialTypeId, Tables.Int(prize, req.trialTypeId == (int)TrialLevelType.GoldTrialLevel ? "Gold" : "Exp", 0));
                }
                reply.trialScoreId.AddRange(req.trialScoreId);
                PushTrialInfo(conn, trial);
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A sweep of a trial fought before: a clear of the difficulty's level paid as the best fight's score; the trial's
        /// state (05/52) and the level's progress (05/02), which the trial window refreshes on, go before the answer.
        /// </summary>
        private void OnSweepTrialLevel(Connection conn, NetworkPacket packet)
        {
            c2g.C_SweepTrialLevel.data req = packet.GetPacketData<c2g.C_SweepTrialLevel.data>();
            Dictionary<string, string> level = TrialLevel(conn.player, req.trialTypeId, req.difficulty);
            int best = 0;
            if (level != null)
            {
                conn.player.trialBest.TryGetValue(req.trialTypeId, out best);
            }
            c2g.S_SweepTrialLevel.data reply = new c2g.S_SweepTrialLevel.data
            {
                ret = best > 0 ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive,
                trialTypeId = req.trialTypeId
            };
            if (best > 0)
            {
                ClearLevel(conn, level, null);
                reply.prizeList.Add(Tables.Int(level, "Reward", 0));
                reply.totalReward = best + PayTrialScore(conn, req.trialTypeId, best);
                PushTrialInfo(conn, Tables.Row("RefTrial", "ID", req.trialTypeId.ToString()));
                PushLevelProgress(conn, Tables.Int(level, "ID", 0));
            }
            conn.Reply(packet, reply);
        }
    }
}
