// Stand-in for the game server: online rewards (main id 0x0c). RefOnlineAward rows are handed out
// in ID order, each once (IsCycle rows once a day); a row can be fetched when the player has been
// online its OnlineSeconds (a column read by this server only) since login or since the last fetch.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> Non-cycle online rewards fetched, and when the wait for the next one began (unix seconds). </summary>
        public List<int> onlineAwards = new List<int>();
        public long onlineAwardSince;
    }

    public partial class GameServerStub
    {
        // Daily counter keys of the cycle rewards fetched today, beside the ones of Features.cs and Shop.cs.
        private const int DailyOnlineAward = 5300;

        private void RegisterOnline()
        {
            On("RefreshOnlineAwardInfo", (c, p) => c.Reply(p, OnlineAwardInfo(c.player)));
            On("FetchOnlineAward", (c, p) => OnFetchOnlineAward(c, p, p.GetPacketData<c2g.C_FetchOnlineAward.data>().rwdId));
            On("FetchDailyOnlineAward", (c, p) => OnFetchOnlineAward(c, p, p.GetPacketData<c2g.C_FetchDailyOnlineAward.data>().rwdId));
        }

        /// <summary> The first RefOnlineAward row the player has not fetched (cycle rows: not today); null when all are. </summary>
        private static Dictionary<string, string> NextOnlineAward(Player p)
        {
            ResetDaily(p);
            return Tables.Rows("RefOnlineAward").FirstOrDefault(r => Tables.Int(r, "IsCycle", 0) != 0
                ? !p.daily.ContainsKey(DailyOnlineAward + Tables.Int(r, "ID", 0))
                : !p.onlineAwards.Contains(Tables.Int(r, "ID", 0)));
        }

        /// <summary> Seconds the player must still stay online for the row. </summary>
        private static int OnlineAwardRemain(Player p, Dictionary<string, string> row)
        {
            long since = Math.Max(p.onlineAwardSince, p.lastLogin);
            return (int)Math.Max(0, Tables.Int(row, "OnlineSeconds", 0) - (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - since));
        }

        /// <summary> The next reward and its wait (0c/02); no reward left: id -1, which hides the city's button. </summary>
        private static c2g.S_RefreshOnlineAwardInfo.data OnlineAwardInfo(Player p)
        {
            Dictionary<string, string> row = p == null ? null : NextOnlineAward(p);
            if (row == null)
            {
                return new c2g.S_RefreshOnlineAwardInfo.data { nextAwardID = -1 };
            }
            return new c2g.S_RefreshOnlineAwardInfo.data { nextAwardID = Tables.Int(row, "ID", 0), remainTime = OnlineAwardRemain(p, row) };
        }

        /// <summary>
        /// A fetch (0c/01, or 0c/03 for a cycle reward): the next reward once its time has passed; its
        /// RefReward prize is given, and the following reward's wait begins (pushed on 0c/02).
        /// </summary>
        private void OnFetchOnlineAward(Connection conn, NetworkPacket packet, int id)
        {
            Player p = conn.player;
            Dictionary<string, string> row = p == null ? null : NextOnlineAward(p);
            bool ok = row != null && Tables.Int(row, "ID", 0) == id && OnlineAwardRemain(p, row) == 0;
            if (ok)
            {
                if (Tables.Int(row, "IsCycle", 0) != 0)
                {
                    p.daily[DailyOnlineAward + id] = 1;
                }
                else
                {
                    p.onlineAwards.Add(id);
                }
                p.onlineAwardSince = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                GiveReward(conn, Tables.Int(row, "RewardID", 0));
            }
            core.ProtoEnum.GeneralErrorResult ret = ok ? core.ProtoEnum.GeneralErrorResult.GR_OK : core.ProtoEnum.GeneralErrorResult.kNotActive;
            if (packet.subType == 0x03)
            {
                conn.Reply(packet, new c2g.S_FetchDailyOnlineAward.data { ret = ret });
            }
            else
            {
                conn.Reply(packet, new c2g.S_FetchOnlineAward.data { ret = ret });
            }
            conn.Send(0x0c, 0x02, OnlineAwardInfo(p));
        }
    }
}
