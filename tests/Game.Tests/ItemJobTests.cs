using System;
using System.Linq;
using GameServer;
using Xunit;
using Card = GameServer.Card;
using Gem = GameServer.Gem;

namespace Game.Tests
{
    /// <summary>
    /// The item jobs from a new role in the city, on the starting kit the server gives it (RefReward
    /// 1800): each Host run walks several related jobs, each asserted from its own dump.
    /// </summary>
    public class ItemJobTests
    {
        const string Bag = "UI Root/BagWindow/";
        const string Grid = Bag + "Container_BG/UISv_Bag/Panel/UIGrid/";
        const string Detail = Bag + "Container_ItemDetial/Grid/";
        const string Gold = "UI Root/PlayerResourceBarWindow/Container_Back/Group_Gold/Lbl_Value = ";
        const string Equip = "UI Root/EquipDetailWindow/EquipDetial/Equip/";
        const string Sell = "UI Root/RecyleWindow/Content_Sell/";

        static string[] Run(string role, string commands, string home = null)
        {
            Servers.Start();
            return Servers.RunHost((role == null ? "wait 8\nclick UI Root/GameLoginWindow/Btn_Login\nwait 6\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 3\n" : Servers.ToCity(role)) + commands, home).Split(new[] { "> dump" }, StringSplitOptions.None);
        }

        [Fact]
        public void BagItemsSellUseOpenMergeAndShowWhereTheyAreGot()
        {
            // The chest holds the chips; the chip tab shows them on its first click, the items tab its items.
            string home = Servers.NewHome();
            string[] dumps = Run("Items1",
                "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Bag\nwait 2\n" +
                "click " + Grid + "8000012\nclick " + Detail + "Btn_Sell\nwait 1\n" +
                "click UI Root/BagSellWindow/Slider_Num/Btn_More\nclick UI Root/BagSellWindow/Slider_Num/Btn_More\n" +
                "click UI Root/BagSellWindow/Btn_Sell\nwait 1\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\n" +
                "click " + Detail + "Btn_UseTogether\nwait 1\nclick UI Root/BagUseWindow/Btn_Use\nwait 1\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\n" +
                "click " + Grid + "8000011\nclick " + Detail + "Btn_Use\nwait 1\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\n" +
                "click UI Root/BagWindow/Container_BG/UISv_Bag/Type/Btn_Piece\nwait 1\n" +
                "click " + Grid + "14001801\nclick " + Detail + "Btn_Merge\nwait 1\n" +
                "click UI Root/BagMergeWindow/Btn_Merge\nwait 3\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\n" +
                "click " + Grid + "11001801\nclick " + Detail + "Btn_Merge\nwait 1\n" +
                "click UI Root/BagMergeWindow/Btn_Merge\nwait 3\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nclick UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Recyle\nwait 2\n" +
                "click " + Sell + "Btn_OneKeySelect\nwait 1\nclick " + Sell + "Btn_Sell\nwait 4\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nclick UI Root/RecyleWindow/Tge_Resolve\nwait 1\n" +
                "click UI Root/RecyleWindow/Content_Resolve/UISv_CardList/Panel/UIGrid/Item1\nclick UI Root/RecyleWindow/Content_Resolve/Btn_Soul\nwait 1\n" +
                "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 4\ndump\n" +
                "click UI Root/GetRewardMoreWindow/Btn_Sure\nclick UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Bag\nwait 2\n" +
                "click UI Root/BagWindow/Container_BG/UISv_Bag/Type/Btn_ElementStone\nwait 1\nclick UI Root/BagWindow/Lbl_EquipNum/Btn_Add\nwait 1\n" +
                "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 2\ndump\n" +
                "click UI Root/BagWindow/Container_BG/UISv_Bag/Type/Btn_Use\nwait 1\n" +
                "click " + Grid + "8001813\nclick " + Detail + "Btn_GetWay\nwait 1\n" +
                "click UI Root/GoodsApproachWindow/UISv_List/Panel/UIGrid/Prefab_Way(Clone)\nwait 1\ndump\n", home);
            GameServer.Player p = Store.FindPlayerByName("Items1");

            // Selling 3 of the 5 money bags (RefUniformItem 12: 100 gold each).
            Assert.Contains(Gold + "\"10300\"", dumps[1]);
            Assert.Contains(Grid + "8000012/Lbl_Num = \"2\"", dumps[1]);
            // Using the other 2: each gives RefReward 1803 (100 gold); they leave the bag.
            Assert.Contains(Gold + "\"10500\"", dumps[2]);
            Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/CurrencyGrid/3000001/Lbl_Num = \"200\"", dumps[2]);
            Assert.DoesNotContain(Grid + "8000012/", dumps[2]);
            // The chest (RefReward 1801): 200 gold, 2 stamina potions (in the bag), archer and helmet chips.
            Assert.Contains(Gold + "\"10700\"", dumps[3]);
            Assert.Contains(Grid + "8000010/Lbl_Num = \"2\"", dumps[3]);
            Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/ItemGrid/14001801/Lbl_Num = \"10\"", dumps[3]);
            Assert.False(p.items.ContainsKey(11));
            // 10 archer chips make the archer for 1000 gold; 5 helmet chips the helmet for 500.
            Assert.Contains("ItemGrid/9001002/Lbl_Name = \"弓手\"", dumps[4]);
            Assert.Contains(Gold + "\"9700\"", dumps[4]);
            Assert.Contains("ItemGrid/10001802/Lbl_Name = \"青铜盔\"", dumps[5]);
            Assert.Contains(Gold + "\"9200\"", dumps[5]);
            Assert.Equal(2, p.cards.Count);
            Assert.Empty(p.cardChips);
            // The recycle window opens on its sell tab; the helmet, picked by the one-key select, is sold for its price
            // (RefUniformItem 100) times RefGeneral EquipRecycleGoldFactor (0.5), which its reward popup lists.
            Assert.Contains(Sell + "Lbl_SelectedNum = \"0/10\"", dumps[6]);
            Assert.Contains(Gold + "\"9250\"", dumps[6]);
            Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/CurrencyGrid/3000000/Lbl_Num = \"50\"", dumps[6]);
            Assert.DoesNotContain(p.equips, e => e.refId == 1802);
            // The sword is broken on the break tab for its RefDecomposition row's DcCost (100 gold) and DreamCoin (20).
            Assert.Contains("UI Root/GetRewardMoreWindow/UISv_Item/Panel/UIGrid/15000014/Lbl_Num = \"20\"", dumps[7]);
            Assert.Equal(20, p.dreamCoins);
            Assert.Contains(Gold + "\"9150\"", dumps[7]);
            Assert.Empty(p.equips);
            // The gem tab's room bought for its first RefCrystalPrice BuyOwnLimitGem (20 crystal): RefFactor OwnLimitGemAdd more.
            Assert.Contains("UI Root/BagWindow/Lbl_EquipNum = \"[00FF00]4[-]/110\"", dumps[8]);
            Assert.Equal(80, p.crystal);
            // The refine stone's source (RefProduce 101) leads to the level that drops it.
            Assert.Contains("UI Root/LevelInfoWindow/Lbl_Title = \"第一关\"", dumps[9]);
            Assert.Contains("UI Root/LevelInfoWindow/Comtainer_Normal/Reward/UISv_RewardList/Panel/8001813/Lbl_Name = \"精炼石\"", dumps[9]);

            // Five helmets on the merge tab (one-key select) for RefCompositeitem SSR's 1000 gold (SuccRate 100): at 950 gold the
            // client refuses with the shortage text and sends nothing. 12 archer chips, 6 picked with the count picker, and the
            // kit's 10 guardian chips (Tge_ChipAll: the whole stack) are melted: 5 soul stone an archer chip (RefCardChip), 1 pet
            // soul a guardian chip (RefGuardianchip BeastSoul), each melt's popup listing what it gave. Two money bags used, the
            // merge makes the next quality's helmet.
            lock (Listener.Gate)
            {
                p.equips.AddRange(Enumerable.Range(1, 5).Select(i => new GameServer.Equip { sid = 1900000000 + i, refId = 1802 }));
                p.items[12] = 2;
                p.money = 950;
                p.cardChips[1801] = 12;
                p.runes.Remove(1851);
            }
            const string Soul = "UI Root/RecyleWindow/Content_Soul/";
            const string Reward = "UI Root/GetRewardWindow/AttachmentExample/CurrencyGrid/";
            const string Accept = "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 4\n";
            const string Merge = "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Recyle\nwait 2\n" +
                "click UI Root/RecyleWindow/Tge_Merge\nwait 1\nclick UI Root/RecyleWindow/Content_Merge/Btn_OneKeySelect\nwait 1\n" +
                "click UI Root/RecyleWindow/Content_Merge/Btn_Merge\nwait 1\n";
            // The bag opens on its chip tab while chips are held.
            const string Bag = "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Bag\nwait 2\n" +
                "click UI Root/BagWindow/Container_BG/UISv_Bag/Type/Btn_All\nwait 1\n";
            const string Way = "UI Root/RuneItemWindow/Container_Merge/Container_Way/Container_GetWay/UISv_Way/Panel/UIGrid/1000";
            dumps = Run(null, Merge + "dump\nclick UI Root/RecyleWindow/Tge_Soul\nwait 1\n" +
                "click " + Soul + "UISv_CardList/Panel/UIGrid/Item1\nwait 1\nslide UI Root/SelectNumWindow/Slider_Num 0.5\n" +
                "click UI Root/SelectNumWindow/Btn_Use\nwait 1\ndump\nclick " + Soul + "Btn_Soul\nwait 1\n" + Accept + "dump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nclick " + Soul + "UISv_CardList/Tge_Guardian\nwait 1\nclick " + Soul + "Tge_ChipAll\n" +
                "click " + Soul + "UISv_CardList/Panel/UIGrid/Item1\nclick " + Soul + "Btn_Soul\nwait 1\n" + Accept + "dump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nclick UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                Bag + "click " + Grid + "8000012\nclick " + Detail + "Btn_UseTogether\nwait 1\nclick UI Root/BagUseWindow/Btn_Use\nwait 1\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nclick UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                Merge + Accept + "dump\n" +
                "click UI Root/RecyleSuccessWindow/Btn_Sure\nclick UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                Bag + "click " + Grid + "8000053\nclick " + Detail + "Btn_Use\nwait 1\ndump\n" +
                "click UI Root/SelectItemWindow/AttachmentExample/ItemGrid/8000012\nclick UI Root/SelectItemWindow/Btn_OK\nwait 1\ndump\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                "click UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Hero\nwait 2\n" +
                "click UI Root/CardDetailWindow/Container_Hero/Container_Rune/Rune1\nwait 1\n" +
                "click UI Root/RuneItemWindow/Container_RuneDetial/Btn_MergeFormula\nwait 1\n" +
                "click UI Root/RuneItemWindow/Container_Merge/Container_MergeDetail/Grid/22001856\nwait 1\ndump\n" +
                "click " + Way + "\nwait 2\nclick UI Root/ShopMarketWindow/Content_Shop/UISv_Item/Panel/0000000014\nwait 1\n" +
                "click UI Root/SureBuyWindow/Btn_Sure\nwait 2\ndump\n", home);
            Assert.Contains("UI Root/CenterTipsWindow/Lbl_FateTips(Clone) = \"金币不足\"", dumps[1]);
            Assert.DoesNotContain("UI Root/SystemPromptWindow", dumps[1]);
            Assert.Contains(Soul + "UISv_CardList/Panel/UIGrid/Item1/Lbl_Num = \"[FFFF00]6[-]/[FFFFFF]12[-]\"", dumps[2]);
            Assert.Contains(Soul + "Lbl_SelectedNum = \"1/10\"", dumps[2]);
            Assert.Equal(6, p.cardChips[1801]);
            Assert.Equal(30, p.soulStone);
            Assert.Contains(Reward + "17000000/Lbl_Num = \"30\"", dumps[3]);
            Assert.Empty(p.guardianChips);
            Assert.Equal(10, p.petSoul);
            Assert.Contains(Soul + "Lbl_CoinValue = \"10\"", dumps[4]);
            Assert.Contains(Reward + "34000000/Lbl_Num = \"10\"", dumps[4]);
            Assert.DoesNotContain("ShowMessage can not find id", string.Concat(dumps));
            Assert.Equal(1803, p.equips.Single().refId);
            Assert.Contains("UI Root/RecyleSuccessWindow/UISv_Item/Panel/00000000/Lbl_Name = \"白银盔\"", dumps[5]);
            // The starting kit's chest with a choice (RefItem ITEM_USE_CUSTOM, RefReward 5301) offers 3 stamina potions or 2 money bags; the bags picked
            // come, the chest goes.
            Assert.Contains("UI Root/SelectItemWindow/AttachmentExample/ItemGrid/8000010/Lbl_Num = \"3\"", dumps[6]);
            Assert.Contains("UI Root/SelectItemWindow/AttachmentExample/ItemGrid/8000012/Lbl_Name = \"钱袋\"", dumps[6]);
            Assert.Contains(Grid + "8000012/Lbl_Num = \"2\"", dumps[7]);
            Assert.DoesNotContain(Grid + "8000053/", dumps[7]);
            Assert.Equal(new[] { 2, 2, 0 }, new[] { p.items[10], p.items[12], p.items.ContainsKey(53) ? 1 : 0 });
            // The unowned attack rune's craft needs 3 rune chips; the chip lists where it comes from (RefUniformItem ProduceIdList:
            // RefProduce 1, the market), whose gold store sells it (RefGoodsInfo 14, 100 gold at the rebate's 80).
            Assert.Contains(Way + "/Lbl_Content = \"商店购买\"", dumps[8]);
            Assert.Contains("UI Root/GetRewardWindow/AttachmentExample/ItemGrid/22001856/Lbl_Num = \"1\"", dumps[9]);
            Assert.Equal(1, p.runes[1856]);
            Assert.Equal(70, p.money);
        }

        [Fact]
        public void EquipmentIsWornEnhancedWashedRefinedAndEnchanted()
        {
            string[] dumps = Run("Items2",
                "click UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Equip\nwait 2\ndump\n" +
                "click UI Root/EquipWindow/EquipSlots/Tge_Arm\nwait 2\n" +
                "click " + Equip + "Btn_Equip\nwait 2\ndump\n" +
                "click " + Equip + "Btn_Upgrade\nwait 2\ndump\n" +
                "click " + Equip + "Btn_Wash\nwait 2\nclick UI Root/EquipWashWindow/Container_Before/Btn_One\nwait 2\n" +
                "click UI Root/EquipWashWindow/Container_After/Btn_Save\nwait 2\ndump\n" +
                "click UI Root/EquipWashWindow/Btn_Out\nwait 1\n" +
                "click " + Equip + "Btn_Refining\nwait 2\nclick UI Root/EquipRefiningWindow/Btn_Refining\nwait 2\ndump\n" +
                "click UI Root/EquipRefiningWindow/Btn_Close\nwait 1\n" +
                "click " + Equip + "Btn_Enchanting\nwait 2\nclick UI Root/EquipEnchantingWindow/Btn_Stone\nwait 2\ndump\n" +
                "click UI Root/EquipEnchantingWindow/Btn_Highest\nwait 2\nclick UI Root/EquipEnchantingHighestWindow/Info/Container_1/Tge_Select\n" +
                "click UI Root/EquipEnchantingHighestWindow/Btn_High1\nwait 2\ndump\n" +
                "click UI Root/EquipEnchantingHighestWindow/Btn_Out\nclick UI Root/EquipEnchantingWindow/Btn_Out\nwait 1\n" +
                "click " + Equip + "Btn_Refining\nwait 2\n" + string.Concat(Enumerable.Repeat("click UI Root/EquipRefiningWindow/Btn_Refining\nwait 1.5\n", 4)) +
                "dump\nclick UI Root/EquipRedEquipWindow/RedEquip/Btn_Exchange\nwait 2\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                "click UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Hero\nwait 2\n" +
                "click UI Root/CardDetailWindow/Tge_Table/Tge_Detail\nwait 1\ndump\n");
            // The equipment window tells the card level that wears equipment (RefGeneral CardEquipLvLimit).
            Assert.Contains("UI Root/EquipWindow/Container_HeroList/UISv_HeroList1/Lbl_WearEquipLvlLimit = \"卡牌1级可穿戴装备\"", dumps[1]);
            // The weapon slot opens its detail with nothing thrown (the signet detail, switched off, sets up when shown).
            Assert.DoesNotContain("[Exception]", dumps[1]);
            dumps = dumps.Skip(1).ToArray();
            Equip sword = Store.FindPlayerByName("Items2").equips.Single(e => e.cardSid != 0);
            const string Attack = Equip + "EquipEffect/Attr_1/Lbl_EnhanceValue = \"攻击+";

            // Worn on the starting card (cell 1, the weapon's): the detail offers taking it off.
            Assert.Contains(Equip + "Btn_UnEquip", dumps[1]);
            Assert.Contains(Equip + "Lbl_HeroName", dumps[1]);
            Assert.Equal(1, sword.cellIndex);
            // Enhanced once: +1, attack 50 + 5, for RefEquipUp 1001's 100 gold.
            Assert.Contains(Equip + "Lbl_Name/Lbl_Level = \"+1\"", dumps[2]);
            Assert.Contains(Attack + "55[-]\"", dumps[2]);
            Assert.Contains(Gold + "\"9900\"", dumps[2]);
            // Washed for 500 gold and kept: attack 55 plus the kept gain, within RefEquipWashUpLimit's 30.
            int washed = sword.washAttrs.Single()[1];
            Assert.InRange(washed, 1, 30);
            Assert.Contains(Attack + (55 + washed) + "[-]\"", dumps[3]);
            // Refined to level 1 (RefEquipRefine 180101: base 60, growth 6) for 1000 gold and a stone (five refines: the five).
            Assert.Contains(Equip + "Lbl_Name = \"青铜剑·精1\"", dumps[4]);
            Assert.Contains(Attack + (66 + washed) + "[-]\"", dumps[4]);
            Assert.False(Store.FindPlayerByName("Items2").items.ContainsKey(1813));
            // Enchanted with a stone: the two open slots (RefEnchantInfo 1, 2) show their attributes.
            Assert.Equal(2, sword.enchantedAttrs.Count);
            Assert.Contains("UI Root/EquipEnchantingWindow/Info/Container_2/Lbl_Value = \"" + sword.enchantedAttrs[1][1] + "\"", dumps[5]);
            // Advanced-enchanted (high) on its first line for RefEnchantCost HighCostCount (2) stones: the line shows its new attribute.
            Assert.Equal(2, Store.FindPlayerByName("Items2").items[1814]);
            Assert.Contains("UI Root/EquipEnchantingHighestWindow/Info/Container_1/Lbl_Value = \"" + sword.enchantedAttrs[0][1] + "\"", dumps[6]);
            Assert.Contains("UI Root/EquipEnchantingHighestWindow/Lbl_Cost1 = \"2\"", dumps[6]);
            // The fifth refine (1000 gold each) opens the red equipment window: the red sword (RefEquipInfo
            // ConnectionID 1811) for its RaiseToRedID row's 2000 gold; the exchange makes the sword red.
            const string Red = "UI Root/EquipRedEquipWindow/RedEquip/";
            Assert.Contains(Red + "RedEquip/Lbl_Name = \"真红青铜剑\"", dumps[7]);
            Assert.Contains(Red + "UISv_Cost/Panel/UIGrid/00000000/Lbl_Num = \"2000\"", dumps[7]);
            Assert.Equal(1811, sword.refId);
            Assert.Equal(2400, Store.FindPlayerByName("Items2").money);
            // The card's attack gains the worn red sword's, 150 + 15 (the base 110 stays apart).
            int enchanted = sword.enchantedAttrs.Where(a => a[0] == (int)BuffType.Attack).Sum(a => a[1]);
            Assert.Contains("Lbl_ATKValueAdd = \"+" + (165 + washed + enchanted) + "\"", dumps[8]);
        }

        [Fact]
        public void RuneGemSignetAndRebirthRunThroughTheServer()
        {
            string[] dumps = Run("Items3",
                "click UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Hero\nwait 2\n" +
                "click UI Root/CardDetailWindow/Container_Hero/Container_Rune/Rune1\nwait 1\n" +
                "click UI Root/RuneItemWindow/Container_RuneDetial/Btn_Equip\nwait 1\n" +
                "click UI Root/CardDetailWindow/Tge_Table/Tge_Detail\nwait 1\ndump\n" +
                "click UI Root/CardDetailWindow/Btn_Close\nwait 1\n" +
                "click UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Cultivate\nwait 2\n" +
                "click UI Root/UpgradeWindow/UISv_Type/Panel/UIGrid/Tge_Gem\nwait 1\n" +
                "click UI Root/UpgradeGemWindow/UISv_CardList/Panel/UIGrid/Item1\nwait 1\n" +
                "click UI Root/UpgradeGemWindow/Content_UpGrade/Container_Select/Container_UseCard/Btn_QuickPutIn\nwait 1\n" +
                "click UI Root/UpgradeGemWindow/Content_UpGrade/Container_Select/Container_UseCard/Btn_Upgrade\nwait 4\ndump\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                "click UI Root/MainWindow/Tge_Function/PanelVertical/Function/Btn_Equip\nwait 2\n" +
                "click UI Root/EquipWindow/EquipSlots/Tge_Signet\nwait 2\n" +
                "click UI Root/EquipDetailWindow/EquipDetial/Signet/UISv_Signet/Panel/UIGrid/0000000000/Btn_Equip\nwait 4\ndump\n" +
                "click UI Root/EquipDetailWindow/EquipDetial/Signet/Btn_SignetEffect\nwait 1\n" +
                "click UI Root/SignetEquipWindow/Point/Point1\nwait 1\n" +
                "click UI Root/SignetEquipWindow/UISv_ElementStone/Panel/UIGrid/Item1\nwait 1\n" +
                "click UI Root/SignetEquipWindow/UISv_ElementStone/Panel/UIGrid/Item1/Btn_Equip\nwait 2\ndump\n" +
                "click UI Root/SignetEquipWindow/Btn_Close\nwait 1\n" +
                "click UI Root/EquipDetailWindow/EquipSlots/Tge_Arm\nwait 1\n" +
                "click " + Equip + "Btn_Upgrade\nwait 2\n" +
                "click UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\n" +
                "click UI Root/MainWindow/Tge_Function/PanelHorizontal/Function/Btn_Recyle\nwait 2\n" +
                "click UI Root/RecyleWindow/Tge_Relive\nwait 1\n" +
                "click UI Root/RecyleWindow/Content_Relive/UISv_CardList/Tge_Equip\nwait 1\n" +
                "click UI Root/RecyleWindow/Content_Relive/UISv_CardList/Panel/UIGrid/Item1\nwait 1\n" +
                "click UI Root/RecyleWindow/Content_Relive/Btn_Relive\nwait 1\n" +
                "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 5\ndump\n" +
                "click UI Root/RecyleSuccessWindow/Btn_Sure\nclick UI Root/RecyleWindow/Tge_Soul\nwait 1\n" +
                "click UI Root/RecyleWindow/Content_Soul/UISv_CardList/Tge_Equip\nwait 1\n" +
                "click UI Root/RecyleWindow/Content_Soul/UISv_CardList/Panel/UIGrid/Item1\nclick UI Root/RecyleWindow/Content_Soul/Btn_Soul\nwait 1\n" +
                "click UI Root/SystemPromptWindow/Grid_Btn/2Button_Accept\nwait 4\ndump\n" +
                "click UI Root/GetRewardWindow/Btn_OK\nclick UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back\nwait 2\ndump\n");
            GameServer.Player p = Store.FindPlayerByName("Items3");
            Card card = p.cards.Single();

            // The rune the card's first slot takes (RefCardRune 1801) is set: it leaves the bag and adds its attack 20.
            Assert.Equal(1851, p.cardRunes[card.sid][0]);
            Assert.False(p.runes.ContainsKey(1851));
            Assert.Contains("Lbl_ATKValueAdd = \"+20\"", dumps[1]);
            // One gem fed the other three (3 x 50 experience, 150 gold): level 3 (RefGem 1863, from 200).
            Assert.Contains("UI Root/UpgradeGemWindow/UISv_CardList/Panel/UIGrid/Item1/Lbl_Level = \"Lv.3\"", dumps[2]);
            Assert.Contains("UI Root/UpgradeGemWindow/Lbl_CardAmount = \"[00FF00]1[-]/100\"", dumps[2]);
            // The card wears the fire signet, as its tab shows once the equip's effects end; the gem set into its
            // first slot gives attack and meets its first condition.
            Assert.Equal(1871, p.cardSignet[card.sid]);
            const string Signet = "UI Root/EquipDetailWindow/EquipDetial/Signet/";
            Assert.Contains(Signet + "Weapon/Lbl_Name = \"[412712]火之印玺[-]\"", dumps[3]);
            Assert.Contains(Signet + "UISv_Signet/Panel/UIGrid/0000000000/Spt_Equiped", dumps[3]);
            Assert.DoesNotContain(Signet + "UISv_Signet/Panel/UIGrid/0000000000/Btn_Equip", dumps[3]);
            // The unlocked signet offers no unlock: its activation item (RefSignet ActivationUniItem) has its RefUniformItem row.
            Assert.DoesNotContain(Signet + "UISv_Signet/Panel/UIGrid/0000000000/Btn_Unlock", dumps[3]);
            Assert.DoesNotContain("UniformItem key:0", string.Concat(dumps));
            Gem gem = p.gems.Single();
            Assert.Equal(1863, gem.refId);
            Assert.Equal(card.sid, gem.cardSid);
            Assert.Equal(1, gem.idx);
            Assert.Contains("UISv_ElementStoneEffect/Panel/UIGrid/00000000/Lbl_Value = \"+40\"", dumps[4]);
            Assert.Contains("UISv_ElementStoneEffect/Panel/UIGrid/00000001/Lbl_Value = \"+10\"", dumps[4]);
            // The enhanced, unworn sword is reborn for 10 crystal: its 100 enhancing gold comes back.
            Assert.Contains("UI Root/RecyleSuccessWindow/Resources/Lbl_Gold = \"100\"", dumps[5]);
            // The resource bar's back button is the recycle window's own, and leaves it for the city.
            Assert.Contains("UI Root/PlayerResourceBarWindow/Container_Back/Btn_Back = \"回收\"", dumps[5]);
            Assert.DoesNotContain("\nUI Root/RecyleWindow\n", dumps[7]);
            Assert.Contains("UI Root/MainWindow", dumps[7]);
            Assert.Equal(90, p.crystal);
            // The reborn sword, melted on the melt tab's equipment list, leaves for its RefEquipInfo SoulStone (10).
            Assert.Contains("UI Root/RecyleWindow/Content_Soul/Lbl_CoinValue = \"10\"", dumps[6]);
            Assert.DoesNotContain(p.equips, e => e.refId == 1801);
            Assert.Equal(10, p.soulStone);
        }

        /// <summary> A gem row of the signet window's list, with the children it looks up. </summary>
        static UnityEngine.GameObject GemRow()
        {
            UnityEngine.GameObject row = new UnityEngine.GameObject("Item1");
            foreach (string name in new[] { "Spt_Icon", "Spt_Select" })
            {
                new UnityEngine.GameObject(name).AddComponent<UISprite>().transform.parent = row.transform;
            }
            foreach (string name in new[] { "Lbl_Name", "Lbl_Level" })
            {
                new UnityEngine.GameObject(name).AddComponent<UILabelEx>().transform.parent = row.transform;
            }
            foreach (string name in new[] { "Btn_Equip", "Btn_UnEquip" })
            {
                new UnityEngine.GameObject(name).AddComponent<UIButton>().transform.parent = row.transform;
            }
            return row;
        }

        static global::GemInfo OwnedGem(long sid, long cardSid, int idx)
        {
            global::GemInfo gem = new global::GemInfo();
            gem.SetData(new core.GemInfo.data { gemSid = sid, gemRefId = 1861, equipedCardSid = cardSid, equipedIdx = idx });
            PluginSingleton<ItemMgr>.Instance.gemInfoList[sid] = gem;
            return gem;
        }

        [Fact]
        public void ASignetGemRowSetsItsGemIntoTheChosenSlotAndFreesTheGemItReplaces()
        {
            // The card's slots as the server sends them: slot numbers count from 1, as the signet window's slot groups do.
            core.CardGemInfo.data sent = new core.CardGemInfo.data { useSignetRefId = 1871 };
            sent.gemSids.AddRange(new long[] { 0, 501, 502 });
            sent.gemRefIds.AddRange(new[] { 0, 1861, 1861 });
            global::CardInfo card = new global::CardInfo();
            card.sId = 7;
            card.cardSignet.SetData(100, sent);
            Assert.Equal(new[] { 1, 2, 3 }, card.cardSignet.slotInfoList.Select(x => x.index));
            global::GemInfo replaced = OwnedGem(501, 7, 2);
            global::GemInfo moved = OwnedGem(502, 7, 3);
            object[] told = null;
            BroadcastCallBack listen = objs => told = objs;
            WinMsg.RegisterMsg(WinMsgType.GemSetting, listen);
            try
            {
                GemGroupEx row = new GemGroupEx();
                row.InitGroup(GemRow());
                row.SetGroup(moved, card);
                GemSlotInfo slot = card.cardSignet.slotInfoList[1];
                row.OnSelected(slot, card);
                Assert.True(row.btnEquip.gameObject.activeSelf);
                EventDelegate.Execute(row.btnEquip.onClick);

                // The gem leaves slot 3 for slot 2; the gem slot 2 held is free; the window hears the replaced sid.
                Assert.Equal(new long[] { 0, 502, 0 }, card.cardSignet.slotInfoList.Select(x => x.gemSid));
                Assert.Equal(2, moved.equipedIdx);
                Assert.Equal(0, replaced.equipedCardSid);
                Assert.Equal((int)GemSettingType.OnGemSetting_Equip, (int)told[0]);
                Assert.Equal(501L, (long)told[1]);
                Assert.Same(moved, told[2]);
            }
            finally
            {
                WinMsg.UnregisterMsg(WinMsgType.GemSetting, listen);
                PluginSingleton<ItemMgr>.Instance.gemInfoList.Clear();
            }
        }
    }
}
