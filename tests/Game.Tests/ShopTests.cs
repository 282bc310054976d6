using System;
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
                "click UI Root/MainWindow/Btn_Mall\nwait 2\n" +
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

            // The gold store's first goods (RefGoodsInfo 1: item 10 for 100 gold) is bought and sold out.
            Assert.Contains(Bar + "Container_Back/Group_Gold/Lbl_Value = \"9900\"", dumps[1]);
            Assert.Contains("UISv_Item/Panel/0000000001/Spt_LockMask", dumps[1]);
            // Gold for crystal (RefSacrificeInfo 1: 10 crystal, 1000 gold), one of the day's five used.
            Assert.Contains(Bar + "Container_Main/Group_Gold/Lbl_Value = \"10900\"", dumps[2]);
            Assert.Contains(Bar + "Container_Main/Group_Crystal/Lbl_Value = \"90\"", dumps[2]);
            Assert.Contains("UI Root/BuyGoldWindow/Lbl_Time = \"[fff000]4[-]/5\"", dumps[2]);
            // Stamina for crystal (RefCrystalPrice 0: 50 crystal, 60 stamina); the bought item is in the bag.
            Assert.Contains(Bar + "Container_Back/Group_Strength/Lbl_Value = \"[00FF00]121[-]/61\"", dumps[3]);
            Assert.Contains(Bar + "Container_Back/Group_Crystal/Lbl_Value = \"40\"", dumps[3]);
            Assert.Contains("UI Root/BagWindow/Container_BG/UISv_Bag/Panel/UIGrid/8000010/Lbl_Num = \"1\"", dumps[3]);
        }
    }
}
