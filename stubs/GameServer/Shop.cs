// Stand-in for the game server: the shops of the market window and the arena, ladder, guild and challenge shops (goods
// from RefGoodsInfo, bought with the money of their row, restocked by a crystal refresh), the time-limited goods
// of the settings, buying gold with
// crystal (RefSacrificeInfo) and buying stamina with crystal (RefCrystalPrice), each checked against
// the player's money and the day's buys.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalNetClient;

namespace GameServer
{
    public partial class GameServerStub
    {
        // PrizeType.Activity of the client; daily counter keys beside the ones of Features.cs.
        private const int PrizeActivity = 5;
        private const int DailySacrifice = 3001;
        private const int DailyGoodsBought = 4000;
        private const int DailyStoreRefresh = 4500;
        private const int DailyTimeLimitBought = 4400;

        private void RegisterShop()
        {
            On("StoreGoodsList", OnStoreGoodsList);
            On("QueryStoreRefreshInfo", OnQueryStoreRefreshInfo);
            On("RefreshStoreGoods", OnRefreshStoreGoods);
            On("GetTimeLimitStore", OnGetTimeLimitStore);
            On("BuyStoreGoods", OnBuyStoreGoods);
            On("LoadSacrificeList", OnLoadSacrificeList);
            On("Sacrifice", OnSacrifice);
            On("BuyActivity", OnBuyActivity);
        }

        /// <summary> The goods of a store: the RefGoodsInfo rows of that StoreType, one of each, sold out once bought today. </summary>
        private static core.StoreGoodsInfo.data GoodsInfo(Player p, Dictionary<string, string> row)
        {
            int id = Tables.Int(row, "ID", 0);
            int bought;
            p.daily.TryGetValue(DailyGoodsBought + id, out bought);
            // Goods of the limited stores are on sale until the day's end.
            bool limited = RowStoreType(row) == (int)StoreType.LimitedLevelStore || RowStoreType(row) == (int)StoreType.LimitedStore;
            return new core.StoreGoodsInfo.data { uniqueId = id, id = id, count = bought > 0 ? 0 : 1, isDailyRefresh = !limited, timeLeft = limited ? (int)SecondsToMidnight() : 0 };
        }

        /// <summary> The StoreType of a RefGoodsInfo row: the client's StoreType, by name or number. </summary>
        private static int RowStoreType(Dictionary<string, string> row)
        {
            object type;
            return Enum.TryParse(typeof(StoreType), row["StoreType"], out type) ? (int)(StoreType)type : 0;
        }

        private static List<Dictionary<string, string>> StoreRows(int storeType)
        {
            return Tables.Rows("RefGoodsInfo").Where(r => RowStoreType(r) == storeType).ToList();
        }

        /// <summary> Pushed after the role list (the client never asks): each store's next refresh (09/51), midnight, when the day's buys start again. </summary>
        private static void SendStoreRefreshTimes(Connection conn)
        {
            c2g.S_StoreRefreshTimeList.data times = new c2g.S_StoreRefreshTimeList.data();
            long midnight = new DateTimeOffset(DateTime.Today.AddDays(1)).ToUnixTimeSeconds();
            foreach (int type in Tables.Rows("RefGoodsInfo").Select(RowStoreType).Distinct())
            {
                times.list.Add(new core.StoreRefreshTime.data { type = type, remainsec = (int)SecondsToMidnight(), timestamp = midnight });
            }
            conn.Send(0x09, 0x51, times);
        }

        private void OnStoreGoodsList(Connection conn, NetworkPacket packet)
        {
            int storeType = packet.GetPacketData<c2g.C_StoreGoodsList.data>().storeType;
            c2g.S_StoreGoodsList.data reply = new c2g.S_StoreGoodsList.data { storeType = storeType };
            if (conn.player != null)
            {
                ResetDaily(conn.player);
                reply.list.AddRange(StoreRows(storeType).Select(r => GoodsInfo(conn.player, r)));
            }
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A buy (9/18): the goods at goodsIdx of the store must be the one named and not sold out; the
        /// price (the rebate store's percent of Price while it runs, else Discount if set, else Price, times
        /// the count) is taken from the money it is priced in (PayIn), the item
        /// goes into the bag (8/2), the answer carries the count left and the goods row is sent again (9/11).
        /// </summary>
        private void OnBuyStoreGoods(Connection conn, NetworkPacket packet)
        {
            c2g.C_BuyStoreGoods.data req = packet.GetPacketData<c2g.C_BuyStoreGoods.data>();
            if (req.storeType == (int)StoreType.LimitedStore)
            {
                BuyTimeLimitGoods(conn, packet, req);
                return;
            }
            Player p = conn.player;
            List<Dictionary<string, string>> rows = StoreRows(req.storeType);
            Dictionary<string, string> row = req.goodsIdx >= 0 && req.goodsIdx < rows.Count ? rows[req.goodsIdx] : null;
            c2g.S_BuyStoreGoods.data reply = new c2g.S_BuyStoreGoods.data { storeType = req.storeType, uniqueId = req.uniqueId, res = (core.ProtoEnum.StoreBuyResult)1 };
            if (p == null || row == null || Tables.Int(row, "ID", 0) != req.uniqueId)
            {
                conn.Reply(packet, reply);
                return;
            }
            ResetDaily(p);
            core.StoreGoodsInfo.data info = GoodsInfo(p, row);
            int discount = Tables.Int(row, "Discount", 0);
            int rebate = RebatePercent(req.storeType, Tables.Int(row, "DiscountType", 0));
            int price = (rebate > 0 ? (Tables.Int(row, "Price", 0) * rebate + 50) / 100 : discount == 0 ? Tables.Int(row, "Price", 0) : discount) * info.count;
            PrizeType money;
            Enum.TryParse(row["MoneyType"], out money);
            int goods = UniformInt(row["GoodsType"], Tables.Int(row, "GoodsID", 0), "UniformID");
            if (info.count == 0 || req.buyCount != info.count || goods == 0 || !PayIn(conn, money, price))
            {
                conn.Reply(packet, reply);
                return;
            }
            Grant(p, conn, goods, info.count);
            p.daily[DailyGoodsBought + info.uniqueId] = 1;
            info = GoodsInfo(p, row);
            reply.res = core.ProtoEnum.StoreBuyResult.SSB_SUCCESS;
            reply.goodsCount = info.count;
            conn.Reply(packet, reply);
            conn.Send(0x09, 0x11, new c2g.S_UpdateStoreGoodsInfo.data { storeType = req.storeType, uniqueId = info.uniqueId, info = info });
        }

        /// <summary> Takes a goods' price in the money it is priced in: gold or crystal (Pay), guild contribution (10/15), fame or dream coins (2/3); no other money. </summary>
        private bool PayIn(Connection conn, PrizeType money, int price)
        {
            Player p = conn.player;
            switch (money)
            {
                case PrizeType.Gold:
                case PrizeType.Crystal:
                    return Pay(conn, money == PrizeType.Gold, price);
                case PrizeType.GuildDonate:
                    return PayGuildContribution(p, price);
                case PrizeType.Fame:
                    return PayCount(conn, ref p.fame, (int)money, price);
                case PrizeType.DreamCoin:
                    return PayCount(conn, ref p.dreamCoins, (int)money, price);
                default:
                    return false;
            }
        }

        /// <summary> The time-limited goods of the settings (uniqueId: place + 1), each sold out once bought today, on sale to the day's end. </summary>
        private core.TimeLimitGoods.data TimeLimitInfo(Player p, int index)
        {
            TimeLimitGoods goods = settings.timeLimitGoods[index];
            Dictionary<string, string> uniform = Tables.Row("RefUniformItem", "UniformID", goods.itemId.ToString());
            object type;
            int bought;
            p.daily.TryGetValue(DailyTimeLimitBought + index + 1, out bought);
            return new core.TimeLimitGoods.data
            {
                uniqueId = index + 1,
                goodsType = uniform != null && Enum.TryParse(typeof(PrizeType), uniform["ItemType"], out type) ? (int)(PrizeType)type : 0,
                goodsID = Tables.Int(uniform, "ItemID", goods.itemId),
                count = bought > 0 ? 0 : goods.count,
                moneyType = (int)(goods.money == "Gold" ? PrizeType.Gold : PrizeType.Crystal),
                price = goods.price,
                discount = goods.discount,
                timeLeft = (int)SecondsToMidnight(),
            };
        }

        private void OnGetTimeLimitStore(Connection conn, NetworkPacket packet)
        {
            c2g.S_GetTimeLimitStore.data reply = new c2g.S_GetTimeLimitStore.data();
            if (conn.player != null)
            {
                ResetDaily(conn.player);
                reply.goodsList.AddRange(settings.timeLimitGoods.Select((g, i) => TimeLimitInfo(conn.player, i)));
            }
            conn.Reply(packet, reply);
        }

        /// <summary> A buy of time-limited goods (9/18, their uniqueId): the discount (else the price) times the count, taken as the market's are; the item given, none left (goodsCount 0, and on 9/11). </summary>
        private void BuyTimeLimitGoods(Connection conn, NetworkPacket packet, c2g.C_BuyStoreGoods.data req)
        {
            Player p = conn.player;
            int index = req.uniqueId - 1;
            c2g.S_BuyStoreGoods.data reply = new c2g.S_BuyStoreGoods.data { storeType = req.storeType, uniqueId = req.uniqueId, res = (core.ProtoEnum.StoreBuyResult)1 };
            if (p == null || index < 0 || index >= settings.timeLimitGoods.Count)
            {
                conn.Reply(packet, reply);
                return;
            }
            ResetDaily(p);
            core.TimeLimitGoods.data info = TimeLimitInfo(p, index);
            if (info.count == 0 || req.buyCount != info.count || !Pay(conn, info.moneyType == (int)PrizeType.Gold, (info.discount == 0 ? info.price : info.discount) * info.count))
            {
                conn.Reply(packet, reply);
                return;
            }
            GiveItem(conn, settings.timeLimitGoods[index].itemId, info.count);
            p.daily[DailyTimeLimitBought + req.uniqueId] = 1;
            reply.res = core.ProtoEnum.StoreBuyResult.SSB_SUCCESS;
            conn.Reply(packet, reply);
            conn.Send(0x09, 0x11, new c2g.S_UpdateStoreGoodsInfo.data { storeType = req.storeType, uniqueId = req.uniqueId, info = new core.StoreGoodsInfo.data { uniqueId = req.uniqueId } });
        }

        private static int StoreRefreshes(Player p, int storeType)
        {
            int done;
            p.daily.TryGetValue(DailyStoreRefresh + storeType, out done);
            return done;
        }

        private void OnQueryStoreRefreshInfo(Connection conn, NetworkPacket packet)
        {
            int storeType = packet.GetPacketData<c2g.C_QueryStoreRefreshInfo.data>().storeType;
            if (conn.player != null)
            {
                ResetDaily(conn.player);
            }
            conn.Reply(packet, new c2g.S_QueryStoreRefreshInfo.data { storeType = storeType, currentRefreshTimes = conn.player == null ? 0 : StoreRefreshes(conn.player, storeType) });
        }

        /// <summary>
        /// A store refresh (9/13) puts the goods sold out today back on sale. Crystal-priced refreshes
        /// and the guild store's (guild contribution) only: the day's RefCrystalPrice row (Index = refreshes so far) in the store's column, within
        /// the VIP level's refreshes a day for the gold and secret stores (RefVIP); the goods list
        /// follows (9/10).
        /// </summary>
        private void OnRefreshStoreGoods(Connection conn, NetworkPacket packet)
        {
            int storeType = packet.GetPacketData<c2g.C_RefreshStoreGoods.data>().storeType;
            Player p = conn.player;
            c2g.S_RefreshStoreGoods.data reply = new c2g.S_RefreshStoreGoods.data { storeType = storeType };
            if (p == null)
            {
                conn.Reply(packet, reply);
                return;
            }
            ResetDaily(p);
            int done = StoreRefreshes(p, storeType);
            reply.currentRefreshTimes = done;
            Dictionary<string, string> vip = Tables.Row("RefVIP", "VIPLevel", p.vipLevel.ToString());
            int max = storeType == (int)StoreType.GoldStore ? Tables.Int(vip, "DailyGoldStoreMaxRefresh", 0)
                : storeType == (int)StoreType.SecretStore ? Tables.Int(vip, "DailySecretStoreMaxRefresh", 0) : int.MaxValue;
            string column = storeType == (int)StoreType.GoldStore ? "RefreshGoldStorePrice"
                : storeType == (int)StoreType.MagicBox ? "RefreshMagicBoxStorePrice"
                : storeType == (int)StoreType.SecretStore || storeType == (int)StoreType.EquipStore ? "RefreshSecretStore"
                : storeType == (int)StoreType.GuildStore ? "RefreshGuildStorePrice" : null;
            Dictionary<string, string> price = Tables.Row("RefCrystalPrice", "Index", done.ToString()) ?? Tables.Rows("RefCrystalPrice").LastOrDefault();
            if (column == null || done >= max || price == null || !PayIn(conn, storeType == (int)StoreType.GuildStore ? PrizeType.GuildDonate : PrizeType.Crystal, Tables.Int(price, column, 0)))
            {
                conn.Reply(packet, reply);
                return;
            }
            foreach (Dictionary<string, string> row in StoreRows(storeType))
            {
                p.daily.Remove(DailyGoodsBought + Tables.Int(row, "ID", 0));
            }
            p.daily[DailyStoreRefresh + storeType] = done + 1;
            reply.success = true;
            reply.currentRefreshTimes = done + 1;
            conn.Reply(packet, reply);
            c2g.S_StoreGoodsList.data list = new c2g.S_StoreGoodsList.data { storeType = storeType };
            list.list.AddRange(StoreRows(storeType).Select(r => GoodsInfo(p, r)));
            conn.Send(0x09, 0x10, list);
        }

        /// <summary> Gold buys of the day and those left: the VIP level's MaxSacrificeCount (RefVIP). </summary>
        private static c2g.S_LoadSacrificeList.data SacrificeList(Player p)
        {
            int done;
            p.daily.TryGetValue(DailySacrifice, out done);
            int max = Tables.Int(Tables.Row("RefVIP", "VIPLevel", p.vipLevel.ToString()), "MaxSacrificeCount", 0);
            return new c2g.S_LoadSacrificeList.data { buyTimes = done, surplusTimes = Math.Max(0, max - done) };
        }

        private void OnLoadSacrificeList(Connection conn, NetworkPacket packet)
        {
            if (conn.player != null)
            {
                ResetDaily(conn.player);
            }
            conn.Reply(packet, conn.player == null ? new c2g.S_LoadSacrificeList.data() : SacrificeList(conn.player));
        }

        /// <summary>
        /// A gold buy (2/72): the day's next RefSacrificeInfo row (FrequencyID = buys + 1, the last row
        /// past the table) gives its CrystalCost and GoldCount, plus team level x BuyGoldFactor / 10000
        /// (RefFactor) as the window shows; no critical hits are rolled.
        /// </summary>
        private void OnSacrifice(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            c2g.S_Sacrifice.data reply = new c2g.S_Sacrifice.data { res = (core.ProtoEnum.GeneralErrorResult)1 };
            if (p == null)
            {
                conn.Reply(packet, reply);
                return;
            }
            ResetDaily(p);
            c2g.S_LoadSacrificeList.data list = SacrificeList(p);
            List<Dictionary<string, string>> rows = Tables.Rows("RefSacrificeInfo");
            Dictionary<string, string> row = Tables.Row("RefSacrificeInfo", "FrequencyID", (list.buyTimes + 1).ToString()) ?? rows.LastOrDefault();
            int cost = Tables.Int(row, "CrystalCost", 0);
            if (row == null || list.surplusTimes <= 0 || p.crystal < cost)
            {
                conn.Reply(packet, reply);
                return;
            }
            int gold = Tables.Int(row, "GoldCount", 0) + p.teamLevel * (Tables.Int(Tables.Row("RefFactor", "ID", "BuyGoldFactor"), "Value", 0) / 10000);
            p.crystal -= cost;
            p.money += gold;
            p.daily[DailySacrifice] = list.buyTimes + 1;
            CountTask(conn, "BuyGold");
            CountAchieve(conn, Achievement.VIP_ExtractSilver);
            conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeCrystal, value = p.crystal });
            conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeGold, value = p.money });
            reply.res = core.ProtoEnum.GeneralErrorResult.OK;
            reply.sacrificeInfo = new core.SacrificeInfo.data { goldCount = gold };
            conn.Reply(packet, reply);
        }

        /// <summary>
        /// A stamina buy (2/28, count times): each at the RefCrystalPrice row of the day's buys so far
        /// (BuyEnergyPrice crystal for BuyEnergy stamina), within the VIP level's
        /// DailyFrequencyBuyEnergy (RefVIP). The client reads no answer: crystal and stamina are pushed
        /// (2/3) and the day's buys (4/12, as the special money query answers them).
        /// </summary>
        private void OnBuyActivity(Connection conn, NetworkPacket packet)
        {
            Player p = conn.player;
            if (p == null)
            {
                return;
            }
            ResetDaily(p);
            const int power = 2;
            int bought;
            p.daily.TryGetValue(1000 + power, out bought);
            int max = Tables.Int(Tables.Row("RefVIP", "VIPLevel", p.vipLevel.ToString()), "DailyFrequencyBuyEnergy", 0);
            for (int i = 0; i < packet.GetPacketData<c2g.C_BuyActivity.data>().count && bought < max; i++)
            {
                Dictionary<string, string> row = Tables.Row("RefCrystalPrice", "Index", bought.ToString()) ?? Tables.Rows("RefCrystalPrice").LastOrDefault();
                int price = Tables.Int(row, "BuyEnergyPrice", 0);
                if (row == null || p.crystal < price)
                {
                    break;
                }
                p.crystal -= price;
                p.activity += Tables.Int(row, "BuyEnergy", 0);
                bought++;
            }
            p.daily[1000 + power] = bought;
            conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeCrystal, value = p.crystal });
            conn.Send(0x02, 0x03, new c2g.S_PlayerMoneyChange.data { type = PrizeActivity, value = p.activity });
            c2g.S_QuerySpecialMoneyRefreshInfo.data info = new c2g.S_QuerySpecialMoneyRefreshInfo.data();
            info.infos.Add(new core.MoneyRefreshData.data { type = power, buyTimes = bought, nextRefreshTime = SecondsToMidnight() });
            conn.Send(0x04, 0x12, info);
        }
    }
}
