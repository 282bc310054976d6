// Stand-in for the game server: the prizes the player earned from cards friends hired (44/22). No
// hiring is kept by this server, so the list is empty and the city's reward button stays hidden.
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterMercenary()
        {
            On("QueryCommissionInfo", (c, p) => c.Reply(p, new c2g.S_QueryCommissionInfo.data()));
        }
    }
}
