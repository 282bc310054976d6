// Stand-in for the game server: the level star chests the player has opened (05/13). Chests are
// opened with level stars, which come from level fights; a new player has opened none.
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterStarReward()
        {
            On("ReceiveStarRewardList", (c, p) => c.Reply(p, new c2g.S_ReceiveStarRewardList.data()));
        }
    }
}
