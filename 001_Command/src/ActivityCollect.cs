/*
 * Shows a festival collect-and-exchange panel: each row lists the items a player must hold and the
 * rewards one exchange grants, with a button that asks the server to exchange. Opening the window
 * registers handlers for three festival replies and for item add and delete packets, hooks a
 * countdown to WindowManager updates, and requests the panel data; closing undoes the handlers and
 * the countdown. Every reply or inventory change ends in Refresh, which redraws rows from
 * ActivityMgr.fcStatusInfoList using a pool of RwdGroup rows cloned from a hidden template. Each
 * row reads held counts from ItemMgr to decide whether its button is enabled and which
 * required-item icons are grayed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CrystalNetClient;
using c2g;

public class ActivityCollect : ActivitySubWindow
{
    #region UI Var
    /// <summary>
    /// Countdown label, rewritten on every WindowManager update while the window is open.
    /// </summary>
    private UILabelEx time;

    private GameObject rwdGroupTemplate;
    /// <summary>
    /// Row pool that grows to the longest status list seen; surplus rows are only hidden, never
    /// removed from the list.
    /// </summary>
    private List<RwdGroup> rwdGroupList = new List<RwdGroup>();
    #endregion

    #region Unity Methods
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        // Empties the pool on init, so rows are cloned again under this prefab's table instead of
        // reusing rows from an earlier init.
        rwdGroupList.Clear();

        this.time = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_Time");

        // 奖励组
        string panelPath = "UISv_Reward/Panel";
        this.rewardPanel = uiPrefab.GetChildControl<UIPanel>(panelPath);
        this.rewardTable = uiPrefab.GetChildControl<UITable>(panelPath + "/UIGrid");
        this.rewardScroll = uiPrefab.GetChildControl<UIScrollView>(panelPath);
        this.subUIPanels.Add(this.rewardPanel);
        this.rwdGroupTemplate = uiPrefab.GetChildControl<Transform>("UISv_Reward/Reward_Template").gameObject;
        // The template is kept inactive so it never shows as a row; clones made by
        // NGUITools.AddChild copy that inactive state, which is why RefreshRwardList activates
        // each row it uses.
        this.rwdGroupTemplate.SetActive(false);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Each registration here must stay paired with the UnregisterHandler call using the same
        // method group in OnPreClose.
        ProtolHandler.Instance.RegisterHandler((int)NET_MSG.MSG_FESTIVAL_C, (int)NET_SC2_FESTIVAL.SC2_FESTIVAL_COLLECTPANNEL, S1040_FestivalCollect);
        ProtolHandler.Instance.RegisterHandler((int)NET_MSG.MSG_FESTIVAL_C, (int)NET_SC2_FESTIVAL.SC2_FESTIVAL_EXCHANGE, S1041_FestivalCollectRequest);
        ProtolHandler.Instance.RegisterHandler((int)NET_MSG.MSG_FESTIVAL_C, (int)NET_SC2_FESTIVAL.SC2_FESTIVAL_UPDATEPANNEL, S1042_FestivalCollectPannel);

        // Item add and delete packets also redraw, because exchange eligibility, grayed icons and
        // shown counts all depend on current item counts.
        ProtolHandler.Instance.RegisterHandler((int)NET_MSG.MSG_ITEM_OPT, (int)NET_SC2_ITEM_OPT.S2210_ADD_ITEM, OnAddItem);
        ProtolHandler.Instance.RegisterHandler((int)NET_MSG.MSG_ITEM_OPT, (int)NET_SC2_ITEM_OPT.S2212_DEL_ITEM, OnDelItem);

        EventDelegate.Add(WindowManager.Instance.onUpdate, this.RefreshTime);
        // Requests the collect panel; its reply arrives through S1040_FestivalCollect, which calls
        // Refresh.
        PluginSingleton<ActivityMgr>.Instance.Send_C1040_FestivalCollect();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        ProtolHandler.Instance.UnregisterHandler((int)NET_MSG.MSG_FESTIVAL_C, (int)NET_SC2_FESTIVAL.SC2_FESTIVAL_COLLECTPANNEL, S1040_FestivalCollect);
        ProtolHandler.Instance.UnregisterHandler((int)NET_MSG.MSG_FESTIVAL_C, (int)NET_SC2_FESTIVAL.SC2_FESTIVAL_EXCHANGE, S1041_FestivalCollectRequest);
        ProtolHandler.Instance.UnregisterHandler((int)NET_MSG.MSG_FESTIVAL_C, (int)NET_SC2_FESTIVAL.SC2_FESTIVAL_UPDATEPANNEL, S1042_FestivalCollectPannel);

        ProtolHandler.Instance.UnregisterHandler((int)NET_MSG.MSG_ITEM_OPT, (int)NET_SC2_ITEM_OPT.S2210_ADD_ITEM, OnAddItem);
        ProtolHandler.Instance.UnregisterHandler((int)NET_MSG.MSG_ITEM_OPT, (int)NET_SC2_ITEM_OPT.S2212_DEL_ITEM, OnDelItem);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, this.RefreshTime);
    }
    #endregion

    protected override void Refresh()
    {
        base.Refresh();
        RefreshRwardList();
    }

    void RefreshTime()
    {
        // Reads fcPannelInfo on every update, so that info must exist for as long as the window is
        // open.
        this.time.text = TimeUtil.GetActivityTime(PluginSingleton<ActivityMgr>.Instance.fcPannelInfo.endTime);
    }

    #region 奖励列表
    /// <summary>
    /// Reuses rows by index: with 3 statuses and 5 pooled rows, rows 0 to 2 are shown and filled
    /// and rows 3 and 4 hidden; with 6 statuses, one new row is cloned from the template.
    /// </summary>
    private void RefreshRwardList()
    {
        List<FCStatusInfo> fcStatus = PluginSingleton<ActivityMgr>.Instance.fcStatusInfoList;

        for (int i = 0; i < fcStatus.Count; i++)
        {
            if (i >= rwdGroupList.Count)
            {
                RwdGroup rwdGroup = new RwdGroup();
                GameObject g = NGUITools.AddChild(this.rewardTable.gameObject, rwdGroupTemplate);
                rwdGroup.InitGroup(g);
                rwdGroupList.Add(rwdGroup);
            }

            rwdGroupList[i].parent.SetActive(true);
            rwdGroupList[i].SetGroupValue(fcStatus[i]);
        }

        for (int i = fcStatus.Count; i < rwdGroupList.Count; i++)
        {
            rwdGroupList[i].parent.SetActive(false);
        }

        // Asks the table to lay out again so rows that were shown, hidden or renamed take their
        // new places.
        this.rewardTable.repositionNow = true;
    }
    #endregion

    #region 网络消息
    /// <summary>
    /// Each of the five handlers ignores the packet body and redraws from the state held by
    /// ActivityMgr.
    /// </summary>
    void S1040_FestivalCollect(NetworkPacket _msg)
    {
        Refresh();
    }

    void S1041_FestivalCollectRequest(NetworkPacket _msg)
    {
        Refresh();
    }

    void S1042_FestivalCollectPannel(NetworkPacket _msg)
    {
        Refresh();
    }

    void OnAddItem(NetworkPacket _msg)
    {
        Refresh();
    }

    void OnDelItem(NetworkPacket _msg)
    {
        Refresh();
    }
    #endregion

    #region 奖励数据UI元素
    /// <summary>
    /// One exchange row: up to 8 required-item icons, up to 5 reward items with done marks, an
    /// exchange button showing the remaining count, and a done tag.
    /// </summary>
    public class RwdGroup : UIGroup
    {
        #region UI Var
        public GameObject collect;
        /// <summary>
        /// Arrays are sized from the constants below and filled in InitGroup from children
        /// Collect/Item_1 to Item_8 and RewardList/Reward1 to Reward5.
        /// </summary>
        public CollectionsItem[] collections = new CollectionsItem[Max_Collect_Item_Count];
        public UIButton btnExchange;
        public GameObject receiveDoneTag;
        public UILabelEx lblExchangeTxt;
        public UISprite sptLight;

        public BagItemGroup[] itemGroupList = new BagItemGroup[Max_Reward_Item_Count];
        public UISprite[] getDone = new UISprite[Max_Reward_Item_Count];
        #endregion

        #region Const
        const int Max_Collect_Item_Count = 8;
        const int Max_Reward_Item_Count = 5;
        #endregion

        #region Data
        /// <summary>
        /// Last status passed to SetGroupValue; CheckCanExchanged and the exchange request both
        /// read it, so it must be set before the button can be clicked.
        /// </summary>
        public FCStatusInfo rwdInfo;
        #endregion

        #region OverRide Mothods
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            this.collect = _parent.GetChildControl<Transform>("Collect").gameObject;
            for (int i = 0; i < Max_Collect_Item_Count; i++)
            {
                string childCTRPath = string.Format("Collect/Item_{0}", i + 1);
                this.collections[i] = new CollectionsItem();
                this.collections[i].InitGroup(_parent.GetChildControl<Transform>(childCTRPath).gameObject);
            }
            this.btnExchange = _parent.GetChildControl<UIButton>("Btn_Get");
            // Set replaces the button's existing click delegates, so OnExchangedReward is its only
            // click handler.
            EventDelegate.Set(this.btnExchange.onClick, OnExchangedReward);
            this.lblExchangeTxt = _parent.GetChildControl<UILabelEx>("Btn_Get/Lbl_Content");
            this.sptLight = _parent.GetChildControl<UISprite>("Spt_Light");
            this.receiveDoneTag = _parent.GetChildControl<Transform>("Btn_GetDone").gameObject;

            for (int i = 0; i < this.itemGroupList.Length; i++)
            {
                this.itemGroupList[i] = new BagItemGroup();
                string childCTRPath = string.Format("RewardList/Reward{0}", i + 1);
                this.itemGroupList[i].InitGroup(_parent.GetChildControl<Transform>(childCTRPath).gameObject);
                this.getDone[i] = _parent.GetChildControl<UISprite>(childCTRPath + "/Spt_GetDone");
            }
        }
        #endregion

        public void SetGroupValue(FCStatusInfo _rwdInfo)
        {
            // A null status leaves the row showing whatever it showed before.
            if (_rwdInfo == null)
            {
                return;
            }
            this.rwdInfo = _rwdInfo;

            // A remaining count of zero means the exchange is used up: the button is hidden, the
            // done tag and reward done marks are shown.
            bool isReceivedDone = _rwdInfo.remainTimes == 0;
            bool canExchanged = CheckCanExchanged();

            // Names the row for ordering: collectId 42 gives a0000000042 while exchanges remain
            // and b0000000042 when used up, so under name sorting open rows come first and the
            // 10-digit padding keeps non-negative ids in numeric order.
            parent.name = isReceivedDone ? "b" + rwdInfo.collectId.ToString("D10") : "a" + rwdInfo.collectId.ToString("D10");
            this.receiveDoneTag.SetActive(isReceivedDone);
            this.sptLight.gameObject.SetActive(canExchanged);
            this.btnExchange.gameObject.SetActive(!isReceivedDone);
            // While a required item is missing the button stays visible but disabled; the light
            // sprite marks rows that can exchange now.
            this.btnExchange.isEnabled = canExchanged;
            if (!isReceivedDone)
            {
                this.lblExchangeTxt.text = string.Format(GameMessage.GetLang("$Win_Act_FestivalCollect_Exchange"), _rwdInfo.remainTimes);
            }

            // Conditions past the eighth are not drawn, yet CheckCanExchanged still checks every
            // condition.
            int condCount = Mathf.Min(this.collections.Length, _rwdInfo.condition.Count);
            for (int i = 0; i < condCount; i++)
            {
                this.collections[i].parent.SetActive(true);
                this.collections[i].SetValues(_rwdInfo.condition[i]);
            }
            for (int i = condCount; i < this.collections.Length; i++)
            {
                this.collections[i].parent.SetActive(false);
            }

            int rwdCount = Mathf.Min(this.itemGroupList.Length, _rwdInfo.itemList.Count);
            for (int i = 0; i < rwdCount; i++)
            {
                RewardStruct reward = _rwdInfo.itemList[i];

                this.itemGroupList[i].parent.SetActive(true);
                this.itemGroupList[i].SetData(reward);
                this.itemGroupList[i].SetCount(reward.count.ToString());
                // Counts above 99999, such as 100000, use font size 32; smaller counts use 40.
                this.itemGroupList[i].itemNumber.fontSize = reward.count > 99999 ? 32 : 40;
                this.itemGroupList[i].UseItemTips(UIWidget.Pivot.Right);
                this.getDone[i].gameObject.SetActive(isReceivedDone);
                // Chip rewards use a Filled done mark and other rewards a Sliced one.
                this.getDone[i].type = reward.IsChip() ? UIBasicSprite.Type.Filled : UIBasicSprite.Type.Sliced;
            }

            for (int i = rwdCount; i < this.itemGroupList.Length; i++)
            {
                this.itemGroupList[i].parent.SetActive(false);
            }
        }

        #region 兑换
        public void OnExchangedReward()
        {
            // Rechecks at click time with logging on, because item counts can change after the row
            // was drawn.
            if (CheckCanExchanged(true))
            {
                PluginSingleton<ActivityMgr>.Instance.Send_C1041_FestivalCollectRequest(rwdInfo.collectId);
            }
        }

        /// <summary>
        /// Returns false when no exchanges remain or when any condition item has a held count of
        /// zero; an item counts as present at any nonzero amount, and an empty condition list
        /// returns true.
        /// </summary>
        public bool CheckCanExchanged(bool _log = false)
        {
            bool canExchangeed = true;
            if (rwdInfo.remainTimes == 0)
            {
                if (_log)
                {
                    Debug.LogError("出错了～当前剩余兑换次数为0");
                }
                return false;
            }

            foreach (var group in rwdInfo.condition)
            {
                if (PluginSingleton<ItemMgr>.Instance.GetItemCount(group.ItemID) == 0)
                {
                    canExchangeed = false;
                    if (_log)
                    {
                        Debug.LogError("出错了～当前奖励状态未满足,无法兑换");
                    }
                    break;
                }
            }
            return canExchangeed;
        }
        #endregion

        #region 收集组成
        /// <summary>
        /// Icon for one required item: shows the player's held amount rather than a reward amount,
        /// and is grayed when none is held.
        /// </summary>
        public class CollectionsItem : BagItemGroup
        {
            public Color origC;

            #region OverRide Mothods
            public override void InitGroup(GameObject _parent)
            {
                base.InitGroup(_parent);
                // Saves the sprite's prefab color so SetValues can restore it after graying.
                this.origC = this.itemSprite.color;
            }
            #endregion

            public void SetValues(RewardStruct rs)
            {
                if (rs == null)
                {
                    return;
                }
                this.SetData(rs);
                this.itemQuality.gameObject.SetActive(false);
                this.itemBg.gameObject.SetActive(false);

                // Held count of rs.ItemID: 0 hides the number and tints the sprite gray, 3 shows
                // the number and restores origC.
                int itemCount = PluginSingleton<ItemMgr>.Instance.GetItemCount(rs.ItemID);
                this.itemNumber.SetActive(itemCount > 0);
                this.UseItemTips(UIWidget.Pivot.Right);
                if (itemCount > 0)
                {
                    this.itemSprite.color = origC;
                }
                else
                {
                    this.itemSprite.color = Color.gray;
                }
            }

            public override void SetCount(string _count, bool _isShowX = false)
            {
                // Ignores the passed text and shows the held count of itemData.ItemID, so any
                // SetCount call on this icon displays the inventory amount.
                int itemNum = PluginSingleton<ItemMgr>.Instance.GetItemCount(itemData.ItemID);
                base.SetCount(itemNum.ToString(), _isShowX);
            }

            #region Item点击
            protected override void OpenItemTip()
            {
                // The tooltip also carries the held count rather than the count in the condition's
                // reward struct.
                Singleton<ItemToolTips>.Instance.ShowItemTips(this.parent, this.pivot, new RewardStruct(this.itemData.ItemType, sid, PluginSingleton<ItemMgr>.Instance.GetItemCount(itemData.ItemID)));
            }
            #endregion
        }
        #endregion
    }
    #endregion

}
