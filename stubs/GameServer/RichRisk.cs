// Stand-in for the game server: the board adventure (rich risk) as a new player starts it (17/43: no
// score, dice or moves, no square reached). The rich risk work extends this.
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterRichRisk()
        {
            On("RichRiskPlayerInfo", (c, p) => c.Reply(p, new c2g.S_RichRiskPlayerInfo.data { rslt = core.ProtoEnum.RichRiskResult.Ok }));
        }
    }
}
