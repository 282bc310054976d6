// Stand-in for the game server: the trials (05/52 each RefTrial row's state, 05/50 enter a difficulty's level, 05/51
// its result: the score's prize with the team's star addition). No trial hero is chosen.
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
        }

        /// <summary> The asked trial type's state, or every RefTrial row's for type 0; no trial hero. </summary>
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
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A trial's state: open, fights of the day used and allowed (RefTrial Times, a column read by this server only),
        /// the score gathered and each RefTrialScoreRankPrize row's status (1 reached, 0 not) by its ExpScore or GoldScore.
        /// </summary>
        private static core.TrialLevelInfo.data TrialInfo(Player p, Dictionary<string, string> row)
        {
            int type = Tables.Int(row, "ID", 0);
            int used, score;
            p.daily.TryGetValue(DailyTrialFights + type, out used);
            p.trialScores.TryGetValue(type, out score);
            core.TrialLevelInfo.data info = new core.TrialLevelInfo.data
            {
                trialTypeId = type,
                open = true,
                totalScore = score,
                usedTimes = used,
                totalTimes = Tables.Int(row, "Times", 0)
            };
            string scoreColumn = type == (int)TrialLevelType.GoldTrialLevel ? "GoldScore" : "ExpScore";
            foreach (Dictionary<string, string> prize in Tables.Rows("RefTrialScoreRankPrize"))
            {
                info.prizeStatusList.Add(score >= Tables.Int(prize, scoreColumn, 0) ? (int)FetchStatus.CanFetch : (int)FetchStatus.CanNotFetch);
            }
            return info;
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
                int score = Math.Max(0, req.score), scores, used;
                p.trialScores.TryGetValue(req.trailType, out scores);
                p.trialScores[req.trailType] = scores + score;
                p.daily.TryGetValue(DailyTrialFights + req.trailType, out used);
                p.daily[DailyTrialFights + req.trailType] = used + 1;
                ClearLevel(conn, level, reply.prizeList);

                Team team;
                int stars = p.teams.TryGetValue(0, out team) ? p.cards.Where(c => team.battle.Contains(c.sid)).Sum(c => c.starLevel) : 0;
                int addition = Tables.Rows("RefTrialStarAddition").Where(r => Tables.Int(r, "StarCount", 0) <= stars)
                    .OrderBy(r => Tables.Int(r, "StarCount", 0)).Select(r => Tables.Int(r, "Addition", 0)).LastOrDefault();
                reply.score = score;
                reply.scoreReward = score;
                reply.starReward = (int)((long)score * addition / 10000);
                reply.totalReward = reply.scoreReward + reply.starReward;
                if (req.trailType == (int)TrialLevelType.GoldTrialLevel)
                {
                    GiveItem(conn, 1, reply.totalReward);
                }
                else
                {
                    p.expDust += reply.totalReward;
                    conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = (int)PrizeType.ExpDust, value = p.expDust });
                }
            }
            conn.Reply(packet, reply);
        }
    }
}
