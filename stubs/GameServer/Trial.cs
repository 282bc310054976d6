// Stand-in for the game server: the trials of a new player (05/52: none begun, no trial hero). The
// trial work extends this.
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterTrial()
        {
            On("QueryTrialInfo", (c, p) => c.Reply(p, new c2g.S_QueryTrialInfo.data()));
        }
    }
}
