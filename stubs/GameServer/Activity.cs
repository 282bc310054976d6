// Stand-in for the game server: the activity manager's requests at login and in the activity window:
// login prizes (02/77) and level rewards (0a/01), of which no table ships, and the fate draw's state
// (0c/b0): no round begun, the draws a day of the player's VIP row (RefVIP FateDrawCardNumAdd).
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterActivity()
        {
            // No login prize or level reward table ships: the server runs neither, so the lists are empty.
            On("LoginPrizeInfo", (c, p) => c.Reply(p, new c2g.S_LoginPrizeInfo.data()));
            On("RequireLevelReward", (c, p) => c.Reply(p, new c2g.S_RequireLevelReward.data()));
            On("FateDrawInfo", OnFateDrawInfo);
        }

        /// <summary> The fate draw: no hero chosen, nothing drawn or refreshed, the VIP level's draws left. </summary>
        private void OnFateDrawInfo(Connection conn, NetworkPacket packet)
        {
            core.FateDrawInfo.data info = new core.FateDrawInfo.data();
            if (conn.player != null)
                info.remainDrawNum = Tables.Int(Tables.Row("RefVIP", "VIPLevel", conn.player.vipLevel.ToString()), "FateDrawCardNumAdd", 0);
            conn.Reply(packet, new c2g.S_FateDrawInfo.data { info = info });
        }
    }
}
