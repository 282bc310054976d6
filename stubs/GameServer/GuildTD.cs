// Stand-in for the game server: the guild mines (tower defence) as a new player sees them at login
// (12/10: no mines, no searches; 12/1d: no cards garrisoned). The guild TD work extends these.
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterGuildTD()
        {
            On("GuildTDInfo", (c, p) => c.Reply(p, new c2g.S_GuildTDInfo.data { result = (int)core.ProtoEnum.GeneralErrorResult.Succeed_1 }));
            On("GuildTD_GarrisonCards", (c, p) => c.Reply(p, new c2g.S_GuildTD_GarrisonCards.data()));
        }
    }
}
