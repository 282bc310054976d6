// Stand-in for the game server: the guardians and guardian chips a new player holds at login
// (11/a0, 11/b0: none). The guardian work extends these.
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterGuardian()
        {
            On("QueryGuardianInfo", (c, p) => c.Reply(p, new c2g.S_QueryGuardianInfo.data()));
            On("PetChipList", (c, p) => c.Reply(p, new c2g.S_PetChipList.data()));
        }
    }
}
