/*
 * Runs the search-level reward screen: one big chest at the boss point, four small chests opened
 * in sequence, gold and crystal counters, and a scrollable preview of possible rewards. On open,
 * RefreshWnd fills the counters, the big-chest price and the preview grid, then sets each small
 * chest's state from MazeMgr's rewardPos. Chest clicks send C1903 or C1904 through MazeMgr, and
 * the matching replies play a tween, open GetRewardWindow and refresh. Reply handlers are
 * registered in OnPreOpen and removed in OnPreClose. Today's open counts pick the price tier and
 * are checked against VIP limits to choose between buying, a limit message and an upgrade prompt.
 */
using c2g;
using core;
using CrystalNetClient;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SearchLevelRewardWindow : BaseWindowWrapper<SearchLevelRewardWindow>
{
    private ResourceUIButton otherGold;
    private ResourceUIButton otherCystal;
    private UILabelEx produceTip;
    private UILabelEx cost;
    private UIButton bossReward;
    private GameObject icon;
    private GameObject iconGo;
    private UIButton shop;
    private UIButton guardian;
    private GameObject REWARDUI_TEMPLATE;
    private UIPanel rewardsPanel;
    private UIGrid rewardsGrid;
    private UIButton pet;
    private UIButton petShop;
    /// <summary>
    /// Set from a successful S1904 reply to the zero-based index of the small chest just opened.
    /// </summary>
    private int pos;

    /// <summary>
    /// The four small chests; index i matches "LevelPoint/Reward{i+1}" and rewardIDs[i], while the
    /// server counts positions from 1.
    /// </summary>
    private SearchLevelRewardWindow.TreasureStatus[] levels = new SearchLevelRewardWindow.TreasureStatus[4];
    /// <summary>
    /// Pool of preview cells. RefreshWnd only adds to it, and cells beyond the current reward count
    /// are hidden rather than destroyed.
    /// </summary>
    private List<RewardItemGroup> rewardUIList = new List<RewardItemGroup>();

    /// <summary>
    /// Holds one small chest's widgets and its state relative to the player's current position in
    /// the chest sequence.
    /// </summary>
    public class TreasureStatus : UIGroup
    {
        public GameObject treasureGo;
        public UISprite icon;
        public UILabelEx cost;
        public GameObject sptlock;
        public UISprite iconGo;
        public UISprite lockIcon;
        private SearchLevelStatus state = SearchLevelStatus.NOTLOCK;
        /// <summary>
        /// Cached by SetGroupValue and reused by OnDigTreasure's money check, so it reflects the
        /// open count at the last refresh.
        /// </summary>
        private int price;
        private int index;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            treasureGo = _parent.GetChildControl<Transform>("Btn_Reward").gameObject;
            icon = _parent.GetChildControl<UISprite>("Spt_Icon");
            cost = _parent.GetChildControl<UILabelEx>("Btn_Reward/Lbl_Cost");
            sptlock = _parent.GetChildControl<Transform>("Lock").gameObject;
            iconGo = _parent.GetChildControl<UISprite>("Spt_IconGo");
            lockIcon = _parent.GetChildControl<UISprite>("Lock/Spt_Icon");
        }

        /// <summary>
        /// _curIndex is rewardPos, the position of the next chest to open. With rewardPos 2, chests
        /// 0 and 1 are OPENED, chest 2 is CANOPEN and chest 3 stays NOTLOCK. All three sprites show
        /// the same icon, looked up from the lastRefID config and this chest's reward ID.
        /// </summary>
        public void SetGroupValue(int _index, int _curIndex)
        {
            var searchSSReward = RefSearchLevelReward.GetSearchLevelReward(MazeMgr.Instance.mazeInfo.lastRefID);
            RefIcon.SetSprite(icon, searchSSReward.GetRewardIcon(MazeMgr.Instance.mazeInfo.rewardIDs[_index]));
            RefIcon.SetSprite(iconGo, searchSSReward.GetRewardIcon(MazeMgr.Instance.mazeInfo.rewardIDs[_index]));
            RefIcon.SetSprite(lockIcon, searchSSReward.GetRewardIcon(MazeMgr.Instance.mazeInfo.rewardIDs[_index]));

            var day = DailyRefreshValueMgr.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DAILY_REFRESH_VALUE_OPEN_SEARCH_LEVEL_REWARD_TREASURE_COUNT);
            // The price row is chosen by how many small chests were opened today, so each later
            // open can cost a different amount. The label turns red when gold is below that price.
            price = RefCrystalPrice.GetRefCrystalPrice(day).SearchLevelFetchRewardPrice;
            cost.text = price.ToString();
            cost.color = PlayerInforMgr.Instance.playerInfo.money >= price ? Color.white : Color.red;

            index = _index;
            if (index < _curIndex)
                state = SearchLevelStatus.OPENED;
            else if (index == _curIndex)
                state = SearchLevelStatus.CANOPEN;
            else if (index > _curIndex)
                state = SearchLevelStatus.NOTLOCK;

            treasureGo.SetActive(!(state == SearchLevelStatus.OPENED));
            // The collider is switched back on here because the S1904 handler disables it on the
            // chest being opened to block repeat clicks during its animation.
            groupButton = parent.AddMissingComponent<UIEventTrigger>();
            parent.GetComponent<BoxCollider>().enabled = true;
            SetOnClickCall(OnDigTreasure);

            // A rewardPos of 0 means a fresh set, so Clear hides everything and the drop tween
            // plays first. The cost button and lock appear only in the tween's finish callback.
            if (MazeMgr.Instance.mazeInfo.rewardPos == 0)
            {
                Clear();
                SoundManager.instance.PlaySound("UI_baoxiang_drop");
                PlayAnimation(iconGo, () =>
                {
                    iconGo.alpha = 0;
                    icon.alpha = 255;
                    cost.parent.gameObject.SetActive(state == SearchLevelStatus.CANOPEN);
                    sptlock.gameObject.SetActive(state == SearchLevelStatus.NOTLOCK);
                });
            }
            else
            {
                // On a later refresh there is no animation; opened chests just hide their icon and
                // the cost and lock widgets are toggled straight from state.
                if (state == SearchLevelStatus.OPENED)
                { 
                    icon.alpha = 0;
                }
                cost.parent.gameObject.SetActive(state == SearchLevelStatus.CANOPEN);
                sptlock.gameObject.SetActive(state == SearchLevelStatus.NOTLOCK);
            }

            icon.gameObject.ResetTween();
        }

        /// <summary>
        /// Only CANOPEN and NOTLOCK respond; clicking an OPENED chest does nothing.
        /// </summary>
        private void OnDigTreasure()
        {
            RefVIP vip = PlayerInforMgr.Instance.GetVipInfo();

            switch (state)
            {
                case SearchLevelStatus.CANOPEN:
                    {
                        var day = DailyRefreshValueMgr.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DAILY_REFRESH_VALUE_OPEN_SEARCH_LEVEL_REWARD_TREASURE_COUNT);
                        var count = vip.SearchLevelFetchRewardCount;
                        // While today's count is below the VIP allowance, the gold check gates the
                        // request. index + 1 converts to the server's one-based position.
                        if (day < count)
                        {
                            if (PlayerInforMgr.Instance.CheckCurrency(PrizeType.EPrizeType_Money, price, true))
                            {
                                MazeMgr.Instance.Send_C1904_SearchLevel_FetchSmallTreasure(MazeMgr.Instance.mazeInfo.lastRefID, index + 1);
                            }
                        }
                        else if (vip.SearchLevelFetchRewardCount == RefVIP.GetRefVIPInfo(RefVIP.vip.Count - 1).SearchLevelFetchRewardCount)
                        {
                            // The player's allowance already equals the top VIP tier's, so no
                            // upgrade can raise it and only a message is shown.
                            GameMessage.ShowMessage("SearchLevel_OpenSmallTimeMax");
                        }
                        else
                        {
                            // Otherwise the prompt names the next VIP level that raises the
                            // allowance, and confirming opens the crystal shop.
                            var nextVip = RefVIP.GetNextVipLevelSmall(vip);
                            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("SearchLevel_OpenSmallTimeVipUpTip", nextVip.VIPLevel, nextVip.SearchLevelFetchRewardCount), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"),
                                UnityEngineExtends.DoNothing, () => { WindowManager.Instance.OpenAndRecordAllOpen<ShopBuyCrystalWindow>(BaseWindowWrapper<ShopBuyCrystalWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance); });
                        }
                        break;
                    }

                case SearchLevelStatus.NOTLOCK:
                    // A locked chest only shows a message; no request is sent.
                    GameMessage.ShowMessage("DigFrontTreasure");
                    break;
            }
        }

        /// <summary>
        /// Puts the chest into its pre-drop look with the icon, cost button and lock hidden, then
        /// restarts the iconGo tween from the beginning.
        /// </summary>
        private void Clear()
        {
            icon.alpha = 0;
            treasureGo.SetActive(false);
            cost.parent.gameObject.SetActive(false);
            sptlock.gameObject.SetActive(false);
            iconGo.gameObject.ResetTween();
            iconGo.gameObject.BeginTween(true, true);
            iconGo.alpha = 255;
        }

        /// <summary>
        /// Resets and restarts the sprite's tween, then registers the callback to run once it
        /// finishes. Both chest types use it to delay the reward window until the animation ends.
        /// </summary>
        public void PlayAnimation(UISprite _go, EventDelegate.Callback _tweenFinishAction)
        {
            _go.alpha = 255;
            _go.gameObject.ResetTween();
            _go.gameObject.BeginTween(true, true);
            _go.gameObject.TweenFinishAction(true, _tweenFinishAction);
        }
    }

    /// <summary>
    /// Binds every widget once. The four small chests are built from the paths Reward1 to Reward4,
    /// in the same order as levels.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        otherGold = new ResourceUIButton();
        otherGold.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Level/Group_Gold").gameObject);
        otherCystal = new ResourceUIButton();
        otherCystal.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Level/Group_CryStal").gameObject);
        EventDelegate.Set(otherGold.add.onClick, OpenGoldTreeWindow);
        EventDelegate.Set(otherCystal.add.onClick, OnAddCystalEvent);

        produceTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_Tip");
        cost = uiPrefab.GetChildControl<UILabelEx>("LevelPoint/Boss/Btn_Reward/Lbl_Cost");
        bossReward = uiPrefab.GetChildControl<UIButton>("LevelPoint/Boss/Btn_Reward");
        EventDelegate.Set(bossReward.onClick, SendBigTreasure);

        pet = uiPrefab.GetChildControl<UIButton>("Btn_Pet");
        EventDelegate.Set(pet.onClick, DefaultOpen.OpenGuardianWindow);

        petShop = uiPrefab.GetChildControl<UIButton>("Btn_Shop");
        EventDelegate.Set(petShop.onClick, () => BaseWindowWrapper<ShopStaticWindow>.instance.OpenWindow(StoreType.STORE_TYPE_PET));
        
        icon = uiPrefab.GetChildControl<Transform>("LevelPoint/Boss/Spt_Icon").gameObject;
        iconGo = uiPrefab.GetChildControl<Transform>("LevelPoint/Boss/Spt_IconGo").gameObject;
        for (int i = 0; i < 4; i++)
        {
            var path = string.Format("LevelPoint/Reward{0}", i + 1);
            levels[i] = new SearchLevelRewardWindow.TreasureStatus();
            levels[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
        }

        // Template instantiated under rewardsGrid each time the preview pool needs another cell.
        REWARDUI_TEMPLATE = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_Reward");
        rewardsPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Reward/Panel");
        rewardsGrid = rewardsPanel.gameObject.GetComponentInChildrenFast<UIGrid>();
        subUIPanels.Add(rewardsPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Each pair appears to be a module and message id. Every handler added here is removed in
        // OnPreClose, so replies are handled only while the window is open.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 3, RefreshPlayerMoneyChange, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(25, 3, S1903_SearchLevel_FetchBigTreasure, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(25, 4, S1904_SearchLevel_FetchSmallTreasure, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(25, 5, S1905_SearchLevel_PlayerInfo, false);

        EventDelegate.Add(Launch.OnClickReturn, OnReturn);

        // Points the shared resource bar at this window's layout.
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.WINDOW_SEARCH_LEVEL_REWARD);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 3, RefreshPlayerMoneyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(25, 3, S1903_SearchLevel_FetchBigTreasure);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(25, 4, S1904_SearchLevel_FetchSmallTreasure);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(25, 5, S1905_SearchLevel_PlayerInfo);

        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshWnd();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// The order matters: counters and title first, then the big-chest price, the preview list and
    /// finally the small chests. The preview uses nowRefID, while chest icons and requests use
    /// lastRefID.
    /// </summary>
    private void RefreshWnd()
    {
        RefreshView();
        RefreshPrice();
        var searchSSReward = RefSearchLevelReward.GetSearchLevelReward(MazeMgr.Instance.mazeInfo.nowRefID);
        produceTip.text = GameMessage.GetLang(searchSSReward.RewardTypeSSTip);
        var offlineAwardList = RefReward.GetSuperpositionRewardList(searchSSReward.RewardTypeSS);
        // Cells are reused by index. With 3 rewards and a pool of 5, cells 0-2 are filled and
        // cells 3-4 are hidden by the next loop. With 6 rewards and a pool of 5, one new cell is
        // created.
        for (int i = 0; i < offlineAwardList.Count; i++)
        {
            RewardItemGroup cellUIClass = new RewardItemGroup();
            if (i >= rewardUIList.Count)
            {
                cellUIClass = new RewardItemGroup();
                cellUIClass.InitGroup(NGUITools.AddChild(rewardsGrid.gameObject, REWARDUI_TEMPLATE));
                rewardUIList.Add(cellUIClass);
            }
            rewardUIList[i].parent.SetActive(true);
            // Built with an amount of 0 and the number label hidden, because the list shows only
            // which items can drop.
            RewardStruct struct1 = new RewardStruct(offlineAwardList[i].uniformData, 0);
            rewardUIList[i].SetData(struct1, false);
            rewardUIList[i].itemNumber.gameObject.SetActive(false);
            rewardUIList[i].UseItemTips(UIWidget.Pivot.Right);
        }
        for (int i = offlineAwardList.Count; i < rewardUIList.Count; i++)
        {
            rewardUIList[i].parent.SetActive(false);
        }
        // Tells the grid to lay out again, since cells may have been shown, hidden or added.
        rewardsGrid.repositionNow = true;
        RefreshSmallTreasure();
    }

    /// <summary>
    /// Below the daily VIP allowance, a price of 0 sends the request directly. A paid open first
    /// passes the crystal check, then asks for confirmation, and sends only on OK. Past the
    /// allowance, it either reports the top-tier limit or suggests the next VIP level.
    /// </summary>
    private void SendBigTreasure()
    {
        RefVIP vip = PlayerInforMgr.Instance.GetVipInfo();

        var day = DailyRefreshValueMgr.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DAILY_REFRESH_VALUE_OPEN_SEARCH_LEVEL_TREASURE_COUNT);
        var count = vip.SearchLevelFetchTreasureCount;
        if (day < count)
        {
            var crystalPrice = RefCrystalPrice.GetRefCrystalPrice(day);
            if (crystalPrice.SearchLevelFetchTreasurePrice == 0)
            {
                MazeMgr.Instance.Send_C1903_SearchLevel_FetchBigTreasure(MazeMgr.Instance.mazeInfo.lastRefID);
                return;
            }
            if (PlayerInforMgr.Instance.CheckCurrency(PrizeType.Crystal, crystalPrice.SearchLevelFetchTreasurePrice, true))
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(string.Format(GameMessage.GetLang("Search_OpenSure"), crystalPrice.SearchLevelFetchTreasurePrice), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"),
                    UnityEngineExtends.DoNothing, () => { MazeMgr.Instance.Send_C1903_SearchLevel_FetchBigTreasure(MazeMgr.Instance.mazeInfo.lastRefID); });
            }
        }
        else if (vip.SearchLevelFetchTreasureCount == RefVIP.GetRefVIPInfo(RefVIP.vip.Count - 1).SearchLevelFetchTreasureCount)
        {
            // The allowance equals the highest VIP tier's, so upgrading cannot add more opens.
            GameMessage.ShowMessage("SearchLevel_OpenBigTimeMax");
        }
        else
        {
            var nextVip = RefVIP.GetNextVipLevelBig(vip);
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("SearchLevel_OpenBigTimeVipUpTip", nextVip.VIPLevel, nextVip.SearchLevelFetchTreasureCount), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"),
                UnityEngineExtends.DoNothing, () => { WindowManager.Instance.OpenAndRecordAllOpen<ShopBuyCrystalWindow>(BaseWindowWrapper<ShopBuyCrystalWindow>.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance); });
        }
    }

    /// <summary>
    /// Also called on every money-change packet, so the counters follow gold and crystal updates
    /// while the window is open.
    /// </summary>
    private void RefreshView()
    {
        otherGold.value.SetText(PlayerInforMgr.Instance.playerInfo.money, UIAnimType.WARMDARK2L);
        otherCystal.value.SetText(PlayerInforMgr.Instance.playerInfo.crystal, UIAnimType.WARMDARK2L);

        // The scene title shows the OpenLv of the lastRefID search level.
        var scene = GameMessage.GetLang("LvTreasury", RefSearchLevel.GetSearchLevel(MazeMgr.Instance.mazeInfo.lastRefID).OpenLv);
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SetSceneTitle(scene);
    }

    /// <summary>
    /// Price is taken from the tier for today's big-chest open count. It turns red when crystals
    /// are below the price, so a price of 0 is always white.
    /// </summary>
    private void RefreshPrice()
    {
        var day = DailyRefreshValueMgr.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DAILY_REFRESH_VALUE_OPEN_SEARCH_LEVEL_TREASURE_COUNT);
        var price = RefCrystalPrice.GetRefCrystalPrice(day).SearchLevelFetchTreasurePrice;
        cost.text = price.ToString();
        cost.color = PlayerInforMgr.Instance.playerInfo.crystal >= price ? Color.white : Color.red;
    }
    
    private void RefreshSmallTreasure()
    {
        for (int i = 0; i < 4; i++)
        {
            levels[i].SetGroupValue(i, MazeMgr.Instance.mazeInfo.rewardPos);
        }
    }

    /// <summary>
    /// Only the counters are refreshed; chest prices and their colours keep the values from the
    /// last RefreshWnd.
    /// </summary>
    protected void RefreshPlayerMoneyChange(NetworkPacket _msg)
    {
        RefreshView();
    }

    /// <summary>
    /// On success the boss icon tween plays first. When it finishes, the reward window opens with
    /// bigRewardList, the price is refreshed and the drop tween plays on iconGo. A second callback
    /// then restores both objects. On failure, the result enum's name is shown as the message.
    /// </summary>
    private void S1903_SearchLevel_FetchBigTreasure(NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_SearchLevel_FetchBigTreasure.data>();

        if (data.result == core.ProtoEnum.GeneralErrorResult.GENERIC_SUCCESS)
        {
            icon.ResetTween();
            icon.BeginTween(true, true);
            icon.TweenFinishAction(true, () =>
            {
                BaseWindowWrapper<GetRewardWindow>.Open();
                BaseWindowWrapper<GetRewardWindow>.instance.SetCombineData(MazeMgr.Instance.bigRewardList);
                RefreshPrice();
                SoundManager.instance.PlaySound("UI_baoxiang_drop");
                iconGo.ResetTween();
                iconGo.BeginTween(true, true);
                iconGo.TweenFinishAction(true, () =>
                {
                    icon.ResetTween();
                    icon.SetActive(true);
                    iconGo.ResetTween();
                });
            });
        }
        else
        {
            GameMessage.ShowMessage(data.result.ToString());
        }
    }

    /// <summary>
    /// data.pos is one-based, so pos 1 maps to levels[0]. The collider is disabled until
    /// RefreshSmallTreasure runs in the tween callback and SetGroupValue enables it again.
    /// </summary>
    private void S1904_SearchLevel_FetchSmallTreasure(NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_SearchLevel_FetchSmallTreasure.data>();

        if (data.result == core.ProtoEnum.GeneralErrorResult.GENERIC_SUCCESS)
        {
            pos = data.pos - 1;
            levels[data.pos - 1].parent.GetComponent<BoxCollider>().enabled = false;
            levels[data.pos - 1].PlayAnimation(levels[data.pos - 1].icon, () =>
            {
                BaseWindowWrapper<GetRewardWindow>.Open();
                BaseWindowWrapper<GetRewardWindow>.instance.SetCombineData(MazeMgr.Instance.smallRewardList);
                // Position 4 is the last chest, so its icon tween is reset once the reward window
                // has opened.
                if (data.pos == 4)
                {
                    levels[data.pos - 1].icon.gameObject.ResetTween();
                }
                RefreshSmallTreasure();
            });
        }
        else
        {
            GameMessage.ShowMessage(data.result.ToString());
        }
    }

    private void S1905_SearchLevel_PlayerInfo(NetworkPacket _msg)
    {
    }

    public void OpenGoldTreeWindow()
    {
        DefaultOpen.OpenBuyGoldWindow();
    }

    //充值
    private void OnAddCystalEvent()
    {
        DefaultOpen.OpenRechargeWindow();
    }
}
