using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The market and the resource bar's buys: the server takes the price and gives the goods.</summary>
    public class ShopTests
    {
        [Fact]
        public void BuyingInTheMarketAndBuyingGoldAndStaminaSpendTheMoneyTheServerHolds()
        {
            Servers.Start();
            const string Bar = "UI Root/PlayerResourceBarWindow/";

            string screen = Servers.RunHost(Servers.ToCity("Shop1") +
                "click UI Root/MainWindow/Btn_Mall\nwait 2\ndump\n" +
                "click UI Root/ShopMarketWindow/Content_Shop/UISv_Item/Panel/0000000001\nwait 1\n" +
                "click UI Root/SureBuyWindow/Btn_Sure\nwait 2\ndump\n" +
                "click " + Bar + "Container_Back/Btn_Back\nwait 3\n" +
                "click " + Bar + "Container_Main/Group_Gold/Btn_Add\nwait 2\n" +
                "click UI Root/BuyGoldWindow/Btn_Exchange\nwait 2\ndump\n" +
                "click UI Root/BuyGoldWindow/Btn_Out\nwait 1\n" +
                "click " + Bar + "Container_Main/Group_Strength/Btn_Add\nwait 1\n" +
                "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 2\n" +
                "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Bag\nwait 3\ndump\n");
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);

            // The gold store's first goods (RefGoodsInfo 1: item 10 for 100 gold) shows the rebate activity's 80
            // (RefActivity 1011: the gold store at 80 percent), is bought at that price and sold out.
            Assert.Contains("UISv_Item/Panel/0000000001/Spt_Cost/Lbl_Cost = \"100\"", dumps[1]);
            Assert.Contains("UISv_Item/Panel/0000000001/Lbl_DisCost = \"80\"", dumps[1]);
            // The resource bar's back button is the market's own; it leaves the market for the city.
            Assert.Contains(Bar + "Container_Back/Btn_Back = \"商店\"", dumps[1]);
            Assert.DoesNotContain("UI Root/ShopMarketWindow", dumps[3]);
            Assert.Contains(Bar + "Container_Back/Group_Gold/Lbl_Value = \"9920\"", dumps[2]);
            Assert.Contains("UISv_Item/Panel/0000000001/Spt_LockMask", dumps[2]);
            // Gold for crystal (RefSacrificeInfo 1: 10 crystal, 1000 gold), one of the day's five used; the window's figure (RefCard
            // 410001) shows it with nothing logged.
            Assert.DoesNotContain("[Error]", dumps[2]);
            Assert.DoesNotContain("[Exception]", dumps[2]);
            Assert.Contains(Bar + "Container_Main/Group_Gold/Lbl_Value = \"10920\"", dumps[3]);
            Assert.Contains(Bar + "Container_Main/Group_Crystal/Lbl_Value = \"90\"", dumps[3]);
            Assert.Contains("UI Root/BuyGoldWindow/Lbl_Time = \"[fff000]4[-]/5\"", dumps[3]);
            // Stamina for crystal (RefCrystalPrice 0: 50 crystal, 60 stamina); the bought item is in the bag.
            Assert.Contains(Bar + "Container_Back/Group_Strength/Lbl_Value = \"[00FF00]121[-]/61\"", dumps[4]);
            Assert.Contains(Bar + "Container_Back/Group_Crystal/Lbl_Value = \"40\"", dumps[4]);
            Assert.Contains("UI Root/BagWindow/Container_BG/UISv_Bag/Panel/UIGrid/8000010/Lbl_Num = \"1\"", dumps[4]);
        }

        [Fact]
        public void EveryStoreSellsTheRefreshRestocksAndTheArenaLadderVipAndFirstPurchaseWindowsRun()
        {
            // The secret store opens at team level 20 (RefUnlockFunction ShopSecret): this role starts there.
            Servers servers = Servers.Start();
            const string Bar = "UI Root/PlayerResourceBarWindow/Container_Back/";
            const string Goods = "UI Root/ShopMarketWindow/Content_Shop/UISv_Item/Panel/";
            const string Buy = "wait 1\nclick UI Root/SureBuyWindow/Btn_Sure\nwait 2\ndump\nclick UI Root/GetRewardWindow/Btn_OK\n";
            const string Arena = "UI Root/ArenaSelectWindow/UISv_Select/Panel/";
            int level = servers.settings.newPlayer["teamLevel"];
            servers.settings.newPlayer["teamLevel"] = 20;
            string screen;
            try
            {
                screen = Servers.RunHost(Servers.ToCity("Shop2") +
                    "click UI Root/MainWindow/Btn_Mall\nwait 2\nclick " + Goods + "0000000001\n" + Buy +
                    "click UI Root/ShopMarketWindow/Content_Shop/Btn_Refresh\nwait 1\ndump\n" +
                    "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 2\ndump\n" +
                    "click UI Root/ShopMarketWindow/Tge_Shop\nwait 1\nclick " + Goods + "0000000004\n" + Buy +
                    "click UI Root/ShopMarketWindow/Tge_LimitShop\nwait 1\nclick " + Goods + "0000000006\n" + Buy +
                    "click " + Goods + "0000000001\nwait 1\nclick UI Root/SureBuyWindow/Btn_Sure\nwait 2\nclick UI Root/GetRewardWindow/Btn_OK\n" +
                    "click UI Root/ShopMarketWindow/Btn_PrivilegeGift\nwait 2\n" +
                    "click UI Root/VipWindow/Btn_Receive\nwait 2\nclick UI Root/VipWindow/Btn_Right\nwait 1\ndump\n" +
                    "click UI Root/GetRewardWindow/Btn_OK\nclick UI Root/VipWindow/Btn_Close\nwait 1\n" +
                    "click " + Bar + "Btn_Back\nwait 3\n" +
                    "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Pvp\nwait 3\n" +
                    "click " + Arena + "Container_Arena/Container_Info/Btn_Shop\nwait 2\ndump\n" +
                    "click UI Root/ShopStaticWindow/Btn_Close\nwait 1\n" +
                    "click " + Arena + "Container_LadderArena/Container_Info/Btn_Shop\nwait 2\ndump\n" +
                    "click UI Root/ShopStaticWindow/Btn_Close\nwait 1\n" +
                    "click " + Arena + "Container_Arena\nwait 3\nclick UI Root/ArenaPrepareWindow/Btn_Shop\nwait 2\ndump\n" +
                    "click UI Root/ShopStaticWindow/Btn_Close\nwait 1\n" +
                    "click " + Bar + "Btn_Back\nwait 3\n" +
                    "click UI Root/MainWindow/Btn_FirstBuy\nwait 2\ndump\n" +
                    "click UI Root/FirstBuyWindow/Btn_BuyCrystal\nwait 2\n" +
                    "click UI Root/ShopBuyCrystalWindow/UISv_Item/Panel/UIGrid/ShopItem_Template(Clone)/Btn_Buy\nwait 3\ndump\n");
            }
            finally
            {
                servers.settings.newPlayer["teamLevel"] = level;
            }
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);
            const string Reward = "UI Root/GetRewardWindow/AttachmentExample/ItemGrid/";
            // The refresh prompt names its cost's currency, Crystal (which prints as any of its names).
            Assert.Contains("是否花费10钻石刷新商品", dumps[2]);
            dumps = dumps.Where((dump, i) => i != 2).ToArray();

            // Gold store: the popup shows the one bought, the row is sold out; a refresh (10 crystal,
            // RefCrystalPrice 0) puts it back.
            Assert.Contains(Reward + "8000010/Lbl_Num = \"1\"", dumps[1]);
            Assert.Contains(Goods + "0000000001/8000010/Lbl_Num = \"0\"", dumps[1]);
            Assert.Contains(Goods + "0000000001/8000010/Lbl_Num = \"1\"", dumps[2]);
            Assert.Contains(Bar + "Group_Crystal/Lbl_Value = \"90\"", dumps[2]);
            // The secret (50 gold) and limited (30 crystal) stores each sell one (the gold store's at the rebate's 80).
            Assert.Contains(Reward + "8000011/Lbl_Num = \"1\"", dumps[3]);
            Assert.Contains(Bar + "Group_Gold/Lbl_Value = \"9870\"", dumps[3]);
            Assert.Contains(Reward + "8000011/Lbl_Num = \"1\"", dumps[4]);
            Assert.Contains(Bar + "Group_Crystal/Lbl_Value = \"60\"", dumps[4]);
            // Beside it the time-limited goods (settings timeLimitGoods: two money bags at 10 crystal each, 20 each before the
            // discount), bought next for 20 crystal.
            Assert.Contains(Goods + "0000000001/8000012/Lbl_Num = \"2\"", dumps[4]);
            Assert.Contains(Goods + "0000000001/Lbl_DisCost = \"20\"", dumps[4]);
            // The VIP 0 gift bought for 10 crystal; the next level's page shows its gift.
            Assert.Contains(Reward + "8000010/Lbl_Num = \"2\"", dumps[5]);
            Assert.Contains(Bar + "Group_Crystal/Lbl_Value = \"30\"", dumps[5]);
            Assert.Contains("UI Root/VipWindow/UISv_VipInfo/Lbl_Title = \"VIP1特权\"", dumps[5]);
            // Its daily gold buys are the ones the buy window and the server count (RefVIP MaxSacrificeCount).
            Assert.Contains("UI Root/VipWindow/UISv_VipInfo/Panel/UIGrid/3 = \"每日可购买金币10次\"", dumps[5]);
            // The perks its RefVIP row raises over VIP 0's show their values.
            foreach (string perk in new[] { "试炼每日2次", "体力丹2个", "白银宝箱2个", "黄金宝箱1个", "每日使用体力丹10个", "每日购买骰子2次" })
            {
                Assert.Matches("UI Root/VipWindow/UISv_VipInfo/Panel/UIGrid/[0-9]+ = \"" + perk + "\"", dumps[5]);
            }
            Assert.Contains("UI Root/VipWindow/Container_Reward/Lbl_Explain = \"VIP1特权礼包\"", dumps[5]);
            // The arena shop lists its goods (09/10) with the player's fame; the ladder shop its own.
            Assert.Contains("UI Root/ShopStaticWindow/UISv_Item/Panel/0000000007/Lbl_Name = \"体力药水\"", dumps[6]);
            Assert.Contains("UI Root/ShopStaticWindow/UISv_Item/Panel/0000000008/Lbl_Name = \"小宝箱\"", dumps[6]);
            Assert.Contains("UI Root/ShopStaticWindow/Lbl_CoinValue = \"0\"", dumps[6]);
            Assert.Contains("UI Root/ShopStaticWindow/UISv_Item/Panel/0000000009/Lbl_Name = \"小宝箱\"", dumps[7]);
            Assert.DoesNotContain("0000000007", dumps[7]);
            // The arena's own shop button opens the same arena shop.
            Assert.Contains("UI Root/ShopStaticWindow/UISv_Item/Panel/0000000008/Lbl_Name = \"小宝箱\"", dumps[8]);
            // The first-purchase offer shows its prize; buying ends unpaid.
            Assert.Contains("UI Root/FirstBuyWindow/UISv_Reward/Lbl_Crystal = \"60\"", dumps[9]);
            Assert.Contains("UI Root/SystemPromptWindow/Lbl_Content = \"[38210c]Payment was not completed.[-]\"", dumps[10]);
        }

        [Fact]
        public void StoreRefreshesCostMoreEachTimeUpToTheVipLimitAndOnlyCrystalStoresRefresh()
        {
            Servers servers = Servers.Start();
            using (GameLink link = new GameLink(servers, "Rule4"))
            {
                Func<StoreType, c2g.S_RefreshStoreGoods.data> refresh = type => link.Request<c2g.S_RefreshStoreGoods.data>(c2g.make_C0913_RefreshStoreGoods.Make((int)type), 0x09, 0x13);
                // VIP 0 refreshes the gold store twice a day (RefVIP DailyGoldStoreMaxRefresh), for 10
                // then 20 crystal (RefCrystalPrice RefreshGoldStorePrice by the day's refreshes).
                Assert.True(refresh(StoreType.GoldStore).success);
                Assert.Equal(90, link.player.crystal);
                c2g.S_RefreshStoreGoods.data second = refresh(StoreType.GoldStore);
                Assert.True(second.success);
                Assert.Equal(2, second.currentRefreshTimes);
                Assert.Equal(70, link.player.crystal);
                Assert.False(refresh(StoreType.GoldStore).success);
                Assert.Equal(2, link.Request<c2g.S_QueryStoreRefreshInfo.data>(c2g.make_C0912_QueryStoreRefreshInfo.Make((int)StoreType.GoldStore), 0x09, 0x12).currentRefreshTimes);
                // The arena shop refreshes with fame; this server's refreshes are paid in crystal or guild contribution only: refused, nothing taken.
                Assert.False(refresh(StoreType.ArenaStore).success);
                Assert.Equal(70, link.player.crystal);
            }
        }
    }
}
