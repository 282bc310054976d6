// Stand-in for the game server: the daily sign-in (2/70 list, 2/71 sign in), one sign-in a day,
// counted within the month; each sign-in gives that day's prize of the month's RefSignInInfo row.
using System;
using System.Collections.Generic;
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        /// <summary> A player's sign-ins: the month they count in, how many, and the last day signed. </summary>
        private class SignState
        {
            public DateTime month;
            public int count;
            public DateTime lastDay;
        }

        private static readonly Dictionary<long, SignState> signStates = new Dictionary<long, SignState>();

        private void RegisterSign()
        {
            On("LoadSignInList", OnLoadSignInList);
            On("SignIn", OnSignIn);
        }

        /// <summary> The player's sign-ins of this month (the count starts again with each month). </summary>
        private static SignState Sign(Player p)
        {
            DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            SignState s;
            if (!signStates.TryGetValue(p.id, out s) || s.month != month)
            {
                s = new SignState { month = month };
                signStates[p.id] = s;
            }
            return s;
        }

        private void OnLoadSignInList(Connection conn, NetworkPacket packet)
        {
            c2g.S_LoadSignInList.data reply = new c2g.S_LoadSignInList.data();
            if (conn.player != null)
            {
                lock (signStates)
                {
                    SignState s = Sign(conn.player);
                    reply.signInCount = s.count;
                    reply.signedToday = s.lastDay == DateTime.Today;
                }
            }
            conn.Reply(packet, reply);
        }

        /// <summary> Signs in for today: the prize is RewardList[count] of this month's row, given before the reply. </summary>
        private void OnSignIn(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            if (p == null)
            {
                conn.Reply(packet, new c2g.S_SignIn.data { ret = core.ProtoEnum.GeneralErrorResult.kNotActive });
                return;
            }
            int rewardId = 0;
            int count;
            lock (signStates)
            {
                SignState s = Sign(p);
                Dictionary<string, string> row = Tables.Row("RefSignInInfo", "Month", DateTime.Today.Month.ToString());
                string[] rewards = row == null ? new string[0] : row["RewardList"].Split(',');
                if (s.lastDay == DateTime.Today || s.count >= rewards.Length)
                {
                    conn.Reply(packet, new c2g.S_SignIn.data { ret = core.ProtoEnum.GeneralErrorResult.kNoChallengeTimes, signInCount = s.count });
                    return;
                }
                int.TryParse(rewards[s.count], out rewardId);
                s.count++;
                s.lastDay = DateTime.Today;
                count = s.count;
            }
            GiveReward(conn, rewardId);
            conn.Reply(packet, new c2g.S_SignIn.data { ret = core.ProtoEnum.GeneralErrorResult.OK, signInCount = count });
        }
    }
}
