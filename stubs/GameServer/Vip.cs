// Stand-in for the game server: VIP privilege gifts (02/27: a level's RefVIP PrivateGiftID bought
// once for its PrivateGiftPrice in crystal, at that VIP level or above) and the first-purchase offer
// pushed after the role list (09/78: its prize from the settings; a first purchase is only made
// by a paid order, which no store confirms to this server).
using System.Collections.Generic;
using CrystalNetClient;

namespace GameServer
{
    public partial class Player
    {
        /// <summary> VIP levels whose privilege gift was bought. </summary>
        public List<int> vipGifts = new List<int>();
    }

    public partial class GameServerStub
    {
        private void RegisterVip()
        {
            On("BuyVipPrivateGift", OnBuyVipPrivateGift);
        }

        private void OnBuyVipPrivateGift(Connection conn, NetworkPacket packet)
        {
            int level = packet.GetPacketData<c2g.C_BuyVipPrivateGift.data>().vipLevel;
            Player p = conn.player;
            Dictionary<string, string> row = Tables.Row("RefVIP", "VIPLevel", level.ToString());
            bool ok = p != null && row != null && level <= p.vipLevel && !p.vipGifts.Contains(level)
                && Pay(conn, false, Tables.Int(row, "PrivateGiftPrice", 0));
            if (ok)
            {
                p.vipGifts.Add(level);
                GiveReward(conn, Tables.Int(row, "PrivateGiftID", 0));
            }
            conn.Reply(packet, new c2g.S_BuyVipPrivateGift.data { success = ok, vipLevel = level });
        }

        /// <summary> The first-purchase offer (09/78): still open (1) while no paid order exists, with its prize. </summary>
        private c2g.S_RequestFirstRecharge.data FirstRecharge(Player p)
        {
            c2g.S_RequestFirstRecharge.data offer = new c2g.S_RequestFirstRecharge.data { firstRecharge = p.orders.Exists(o => o.paid) ? 0 : 1 };
            foreach (KeyValuePair<int, int> item in RewardItems(settings.firstRechargePrize))
            {
                offer.reward.Add(new core.UniformItem.data { itemID = item.Key, count = item.Value });
            }
            return offer;
        }
    }
}
