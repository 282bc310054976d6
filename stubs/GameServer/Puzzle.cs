// Stand-in for the game server: the gem puzzle (17/60), not running for the player (kNotActive);
// the client then shows it only where its own unlock opens it. The puzzle work extends this.
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterPuzzle()
        {
            On("Puzzle_ReqInfo", (c, p) => c.Reply(p, new c2g.S_Puzzle_ReqInfo.data { result = core.ProtoEnum.GeneralErrorResult.kNotActive }));
        }
    }
}
