// Stand-in for the game server: the prizes the player earned from cards friends hired (44/22). No
// hiring is kept by this server, so the list is empty and the city's reward button stays hidden.
// A mercenary's card and the equipment it wears (11/35), from its owner's cards, for the fight it is
// hired for and its tips.
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterMercenary()
        {
            On("QueryCommissionInfo", (c, p) => c.Reply(p, new c2g.S_QueryCommissionInfo.data()));
            On("QueryGuildMercenaryCardEquipInfo", OnQueryGuildMercenaryCardEquipInfo);
        }

        /// <summary> 11/35: the owner's card (sid) as it stands, and the equipment worn by it. </summary>
        private void OnQueryGuildMercenaryCardEquipInfo(Connection conn, NetworkPacket packet)
        {
            c2g.C_QueryGuildMercenaryCardEquipInfo.data req = packet.GetPacketData<c2g.C_QueryGuildMercenaryCardEquipInfo.data>();
            c2g.S_QueryGuildMercenaryCardEquipInfo.data reply = new c2g.S_QueryGuildMercenaryCardEquipInfo.data { cardSid = req.sid };
            Player owner;
            Card card = Store.players.TryGetValue(req.ownerId, out owner) ? owner.cards.FirstOrDefault(c => c.sid == req.sid) : null;
            if (card != null)
            {
                reply.card = CardInfo(owner, card);
                reply.equipList.AddRange(owner.equips.Where(e => e.cardSid == card.sid).Select(EquipData));
            }
            conn.Reply(packet, reply);
        }
    }
}
