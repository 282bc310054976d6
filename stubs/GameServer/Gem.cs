// Stand-in for the game server: the signets and gems a new player holds at login (16/01, 16/02:
// none). The gem work extends these.
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterGem()
        {
            On("GetSignetInfo", (c, p) => c.Reply(p, new c2g.S_GetSignetInfo.data()));
            On("GetGemInfo", (c, p) => c.Reply(p, new c2g.S_GetGemInfo.data()));
        }
    }
}
