// Stand-in for the game server: the world boss as a new player sees it at login (07/01: no boss
// running; 16/21: no damage and no damage prizes). The world boss work extends these.
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterWorldBoss()
        {
            // No boss is running: the client reads a missing boss as none (refId -1).
            On("QueryWorldBossInfo", (c, p) => c.Reply(p, new c2g.S_QueryWorldBossInfo.data()));
            On("WorldBossDamageRewardPanel", (c, p) => c.Reply(p, new c2g.S_WorldBossDamageRewardPanel.data()));
        }
    }
}
