// Stand-in for the game server: the latest chat lines a player gets after login (17/15), answered
// as a chat list (02/17): the last world lines and the player's guild's lines, as kept by 02/15.
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private const int LatestChatLines = 20;

        private void RegisterChat()
        {
            On("GetLatestChatMsg", OnGetLatestChatMsg);
        }

        private void OnGetLatestChatMsg(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            if (p == null)
            {
                return;
            }
            c2g.S_ChatListNotify.data reply = new c2g.S_ChatListNotify.data();
            reply.chatInfo.AddRange(Store.chats.Where(c => (c.chatType == 2 || (c.chatType == 3 && p.guildSid != 0 && c.guildSid == p.guildSid)) && !p.blacklist.Contains(c.senderId))
                .Reverse().Take(LatestChatLines).Reverse().Select(ChatInfo));
            conn.Send(0x02, 0x17, reply);
        }
    }
}
