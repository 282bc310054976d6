// Stand-in for the game server: the championship's auto-fight log of a new player (15/24: no fights,
// no prizes). The championship work extends this.
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterChampionship()
        {
            On("JinBiaoSaiAutoFightDetail", (c, p) => c.Reply(p, new c2g.S_JinBiaoSaiAutoFightDetail.data { result = core.ProtoEnum.GeneralErrorResult.EEGR_SUCCESS }));
        }
    }
}
