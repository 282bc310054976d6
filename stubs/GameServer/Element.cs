// Stand-in for the game server: the element levels of a new player (05/60: no group chosen, no
// elements, drops or rewards to pick). The element work extends this.
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterElement()
        {
            On("QueryElemLevelInfo", (c, p) => c.Reply(p, new c2g.S_QueryElemLevelInfo.data()));
        }
    }
}
