// Stand-in for the game server: friends' and other players' leaders offered for a level (44/20), one
// hired for settings friendMercenaryPrice gold (44/21), whose owner earns friendMercenaryShare percent of
// it, listed (44/22) until collected (44/23). A mercenary's card and the equipment it wears (11/35), from
// its owner's cards, for the fight it is hired for and its tips.
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        private void RegisterMercenary()
        {
            On("QueryMercenaryCards", OnQueryMercenaryCards);
            On("HireMercenary", OnHireMercenary);
            On("QueryCommissionInfo", (c, p) => c.Reply(p, CommissionInfo(c.player)));
            On("GetCommissionInfo", OnGetCommissionInfo);
            On("QueryGuildMercenaryCardEquipInfo", OnQueryGuildMercenaryCardEquipInfo);
        }

        /// <summary> A player's leader (the first card in battle of its normal team) offered for hire; null without one. </summary>
        private core.MercenaryCardInfo.data Mercenary(Player o)
        {
            Card card = o.cards.FirstOrDefault(c => c.sid == StoredTeam(o, 0).battle.FirstOrDefault());
            return card == null ? null : new core.MercenaryCardInfo.data
            {
                cid = o.id, cardSid = card.sid, playerName = o.name, refId = card.cardId, level = card.level,
                quality = card.quality, starLevel = card.starLevel, price = settings.friendMercenaryPrice,
            };
        }

        /// <summary> 44/20: the friends' leaders and those of the players recommended as friends. </summary>
        private void OnQueryMercenaryCards(Connection conn, NetworkPacket packet)
        {
            c2g.S_QueryMercenaryCards.data reply = new c2g.S_QueryMercenaryCards.data { givePer = settings.friendMercenaryShare };
            reply.friendList.AddRange(Players(conn.player.friends).Select(Mercenary).Where(m => m != null));
            reply.recommendList.AddRange(Recommended(conn.player).Select(Mercenary).Where(m => m != null));
            conn.Reply(packet, reply);
        }

        private static c2g.S_QueryCommissionInfo.data CommissionInfo(Player p)
        {
            c2g.S_QueryCommissionInfo.data reply = new c2g.S_QueryCommissionInfo.data();
            reply.rewardList.AddRange(p.commissions);
            return reply;
        }

        private static int commissionIds;

        /// <summary> 44/21: a player's leader hired for its price in gold; its owner earns its share (told at once if online, 44/22). </summary>
        private void OnHireMercenary(Connection conn, NetworkPacket packet)
        {
            long cid = packet.GetPacketData<c2g.C_HireMercenary.data>().cid;
            Player owner;
            bool ok = Store.players.TryGetValue(cid, out owner) && owner != conn.player && Pay(conn, true, settings.friendMercenaryPrice);
            if (ok)
            {
                owner.commissions.Add(new core.HireReward.data { id = ++commissionIds, friendName = conn.player.name, rewardNum = settings.friendMercenaryPrice * settings.friendMercenaryShare / 100 });
                Connection other = ConnectionOf(owner.id);
                if (other != null)
                {
                    other.Send(0x44, 0x22, CommissionInfo(owner));
                }
            }
            conn.Reply(packet, new c2g.S_HireMercenary.data { ret = ok ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNoPower, cid = cid });
        }

        /// <summary> 44/23: the gold the player's hired leader earned, given and cleared. </summary>
        private void OnGetCommissionInfo(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            int gold = p.commissions.Sum(c => c.rewardNum);
            if (gold > 0)
            {
                Grant(p, conn, 1, gold);
                p.commissions.Clear();
            }
            conn.Reply(packet, new c2g.S_GetCommissionInfo.data { ret = gold > 0 ? core.ProtoEnum.GeneralErrorResult.SUCCESS : core.ProtoEnum.GeneralErrorResult.kNotActive, rewardNum = gold });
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

    public partial class Player
    {
        /// <summary> The gold this player's leader earned from its hires, until collected. </summary>
        public List<core.HireReward.data> commissions = new List<core.HireReward.data>();
    }
}
