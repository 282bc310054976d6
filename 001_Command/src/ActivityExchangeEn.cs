/*
 * Shows an exchange activity as a list of rows, each trading up to three required items for one
 * reward under a per-row use limit. SetValue reads the lists cached in ActivityMgr, reuses,
 * creates or hides pooled rows cloned from a hidden template, and then repositions the table. It
 * runs on open and whenever packet 249 arrives while the window is open. Each row's button sends
 * an exchange request for its own aid.
 */
using UnityEngine;
using System.Collections.Generic;
using c2g;
using core;

public class ActivityExchangeEn : ActivitySubWindow
{
    UILabel lblTime;
    UIPanel listPanel;
    UITable listTable;
    GameObject listPrefab;

    SamTradeInfo.data samTradeInfo;
    List<SamTradeReward.data> samTradeRewardList;
    List<SanTradeGroup> rewardList = new List<SanTradeGroup>();

    /// <summary>
    /// One list row whose controls are bound once in InitGroup and refilled by SetGroupValue on
    /// every refresh.
    /// </summary>
    public class SanTradeGroup : UIGroup
    {
        public BagItemGroup ExchangeRewardItem;
        public UIButton btnExchange;
        public UILabel lblTimes;
        public GameObject objGetDone;
        public List<BagItemGroup> ExchangeItemList = new List<BagItemGroup>();
        public bool isEnough;
        public int aid;
        public override void InitGroup(GameObject _parent)
        {
            parent = _parent;
            btnExchange = _parent.GetChildControl<UIButton>("Btn_Exchange");
            EventDelegate.Set(btnExchange.onClick, OnExchange);
            lblTimes = _parent.GetChildControl<UILabel>("Lbl_Times");
            objGetDone = _parent.GetChildControl<Transform>("Btn_GetDone").gameObject;

            // Three condition slots, Reward1 to Reward3, so a row can show at most three required
            // items.
            for (int i = 1; i < 4; i++)
            {
                BagItemGroup itemGroup = new BagItemGroup();
                itemGroup.InitGroup(_parent.GetChildControl<Transform>("ConditionList/Reward" + i).gameObject);
                ExchangeItemList.Add(itemGroup);
            }

            ExchangeRewardItem = new BagItemGroup();
            ExchangeRewardItem.InitGroup(_parent.GetChildControl<Transform>("Reward").gameObject);
        }
        /// <summary>
        /// isEnough ends false if any required item is short. Each slot shows held/needed with the
        /// held number in green or red, for example 2/5 in red. Only the first reward entry is
        /// shown.
        /// </summary>
        public void SetGroupValue(SamTradeReward.data data)
        {
            isEnough = true;
            lblTimes.text = data.useTimes + " / " + data.totalTimes;
            aid = data.aid;
            for (int i = 0; i < data.conditon.Count; i++)
            {
                RefUniformItem item = RefUniformItem.GetRef(data.conditon[i].itemID);
                RewardStruct rs = new RewardStruct(item, data.conditon[i].count);
                ExchangeItemList[i].SetData(rs, false);
                ExchangeItemList[i].UseItemTips(UIWidget.Pivot.Right);
                int itemCount = ItemMgr.GetConsumeCount(rs.ItemType, rs.ItemID);
                ExchangeItemList[i].itemNumber.gameObject.SetActive(true);
                if (itemCount >= rs.count)
                {
                    ExchangeItemList[i].itemNumber.text = string.Format("{0}{1}[-]/{2}", PluginSingleton<GeneralDefine>.Instance.GreenColor, itemCount, rs.count);
                }
                else
                {
                    ExchangeItemList[i].itemNumber.text = string.Format("{0}{1}[-]/{2}", PluginSingleton<GeneralDefine>.Instance.RedColor, itemCount, rs.count);
                    isEnough = false;
                }
            }
            RefUniformItem refr = RefUniformItem.GetRef(data.rewards[0].itemID);
            RewardStruct rr = new RewardStruct(refr, data.rewards[0].count);
            ExchangeRewardItem.SetData(rr, false);
            ExchangeRewardItem.UseItemTips(UIWidget.Pivot.Right);

            // Rows with uses left show the button, enabled only when every required item is held;
            // rows with no uses left show the done mark instead.
            bool isVisible = data.useTimes < data.totalTimes;
            btnExchange.gameObject.SetActive(isVisible);
            btnExchange.isEnabled = isEnough;
            objGetDone.SetActive(!isVisible);
            // The name drives the table's alphabetic sort: available rows are named '0' plus aid
            // and exhausted rows '1' plus aid, so all available rows come first. The aid sorts as
            // text, so aid 10 ('010') comes before aid 9 ('09').
            parent.name = (isVisible ? "0" : "1") + aid;
        }
        /// <summary>
        /// Only sends the request; the row is redrawn when packet 249 triggers SetValue.
        /// </summary>
        void OnExchange()
        {
            Session.session.Send(make_C0cfa_SamTradeExchange.Make(aid));
        }
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        this.lblTime = uiPrefab.GetChildControl<UILabel>("Lbl_Time");
        this.listPanel = uiPrefab.GetChildControl<UIPanel>("UISv_List/Panel");
        this.listTable = uiPrefab.GetChildControl<UITable>("UISv_List/Panel/UIGrid");
        // The template stays inactive, so SetValue activates each row cloned from it.
        this.listPrefab = uiPrefab.GetChildControl<Transform>("UISv_List/Prefab_ShopItem").gameObject;
        this.listPrefab.gameObject.SetActive(false);
        this.listTable.sorting = UITable.Sorting.Alphabetic;

        this.subUIPanels.Add(listPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 249, S0cf9_SamTradePanel);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 249, S0cf9_SamTradePanel);
    }

    void S0cf9_SamTradePanel(CrystalNetClient.NetworkPacket _msg)
    {
        SetValue();
    }

    void RefreshTime()
    {
        lblTime.text = TimeUtil.GetActivityTime(PluginSingleton<ActivityMgr>.Instance.samTradeInfo.endTime);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        SetValue();
    }

    /// <summary>
    /// Rows are pooled: new ones are created only when the list outgrows the pool, none are
    /// destroyed, and surplus rows are hidden. Reposition then re-sorts the rows by the names set
    /// in SetGroupValue.
    /// </summary>
    void SetValue()
    {
        samTradeInfo = PluginSingleton<ActivityMgr>.Instance.samTradeInfo;
        samTradeRewardList = PluginSingleton<ActivityMgr>.Instance.samTradeRewardList;


        for (int i = 0; i < samTradeRewardList.Count; i++)
        {
            if (i >= rewardList.Count)
            {
                SanTradeGroup x = new SanTradeGroup();
                GameObject item = NGUITools.AddChild(listTable.gameObject, listPrefab);
                x.InitGroup(item);
                rewardList.Add(x);
            }
            rewardList[i].SetGroupValue(samTradeRewardList[i]);
            rewardList[i].parent.SetActive(true);
        }

        for (int i = samTradeRewardList.Count; i < rewardList.Count; i++)
        {
            rewardList[i].parent.SetActive(false);
        }

        listTable.Reposition();
    }
}
