/*
 * Shows the guild's limited gift packs as up to five toggle tabs, with the selected pack's own
 * rewards, share rewards, VIP requirement, price and buy button. When the window opens, and again
 * after each buy reply from the server, RefreshToggleList places the current rewards from
 * ActivityMgr into the tabs. It then picks which pack to show and passes it to SelectGift, which
 * fills the reward slots and sets what is visible for that pack's status. While the window is
 * open, it refreshes the countdown label every frame. It recolours the price when item data
 * changes, and it closes itself once the activity icon is no longer shown.
 */
using CrystalNetClient;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using core;
using c2g;

public class GuildGiftWindow : BaseWindowWrapper<GuildGiftWindow>
{
    UIButton btnClose;
    UILabelEx time;
    GameObject effectPoint;
    UIPanel togglePanel;
    UIGrid giftToggleGrid;
    UILabelEx giftName;
    UILabelEx limitVip;
    UIButton btnBuy;
    /// <summary>限量已闪没</summary>
    GameObject noneGift;
    /// <summary>xxx准备登场</summary>
    GameObject noticePreGift;
    UILabelEx price;

    /// <summary>
    /// The five tab slots match effectName by index, so slot i plays effectName[i] when it is
    /// selected.
    /// </summary>
    ToggleGiftGroup[] toggleGift = new ToggleGiftGroup[5];
    ItemGroup[] selfRewards = new ItemGroup[8];
    ItemGroup[] shareRewards = new ItemGroup[6];

    /// <summary>
    /// The pack currently shown. It is read by the buy check and by the price label, so it must be
    /// set before OnUpdateItem runs.
    /// </summary>
    GuildReward viewGift;
    string[] effectName = new string[] { "UI_LimitTuan_G", "UI_LimitTuan_T", "UI_LimitTuan_Y", "UI_LimitTuan_J", "UI_LimitTuan_L" };

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(btnClose.onClick, OnReturn);
        time = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
        effectPoint = uiPrefab.GetChildControl<UnityEngine.Transform>("Effect_R").gameObject;

        togglePanel = uiPrefab.GetChildControl<UIPanel>("Container_Btn");
        giftToggleGrid = uiPrefab.GetChildControl<UIGrid>("Container_Btn");
        for (int i = 0; i < toggleGift.Length; i++)
        {
            toggleGift[i] = new ToggleGiftGroup();
            string path = "Container_Btn/Prefab_Tge" + (i + 1);
            toggleGift[i].InitGroup(uiPrefab.GetChildControl<UnityEngine.Transform>(path).gameObject);
        }

        for (int i = 0; i < selfRewards.Length; i++)
        {
            selfRewards[i] = new ItemGroup();
            string path = "UISv_Reward2/Panel/UIGrid/Prefab_Reward" + (i + 1);
            selfRewards[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
        }
        this.subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("UISv_Reward2/Panel"));

        for (int i = 0; i < shareRewards.Length; i++)
        {
            shareRewards[i] = new ItemGroup();
            string path = "UISv_Reward1/Panel/UIGrid/Prefab_Reward" + (i + 1);
            shareRewards[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
        }
        this.subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>("UISv_Reward1/Panel"));

        this.subUIPanels.Add(this.togglePanel);

        giftName = uiPrefab.GetChildControl<UILabelEx>("Lbl_NameTitle");
        limitVip = uiPrefab.GetChildControl<UILabelEx>("Lbl_Vip");
        btnBuy = uiPrefab.GetChildControl<UIButton>("Btn_Buy");
        EventDelegate.Add(btnBuy.onClick, BuyGuildGift);
        price = uiPrefab.GetChildControl<UILabelEx>("Btn_Buy/Lbl_NowPrice");
        noneGift = uiPrefab.GetChildControl<UnityEngine.Transform>("Spt_No").gameObject;
        noticePreGift = uiPrefab.GetChildControl<Transform>("Lbl_Next").gameObject;
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
            (byte)PROTO_TYPES.MSG_REWARD_CENTER, (byte)RewardCenterMsgID.MSG_BUY_GUILD_REWARD, S0ce2_BuyGuildReward);
        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        WinMsg.RegisterMsg(WinMsgType.UpdateActivityCount, OnUpdateActivityCount);
        // Registered here and removed in OnPreClose, so the countdown and message handlers run
        // only while the window is open.
        EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshToggleList();
        UIWidgetEffect.BeginEffect(this, "UI_LimitTuan_R", effectPoint, true);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
            (byte)PROTO_TYPES.MSG_REWARD_CENTER,
            (byte)RewardCenterMsgID.MSG_BUY_GUILD_REWARD, S0ce2_BuyGuildReward);
        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        WinMsg.UnregisterMsg(WinMsgType.UpdateActivityCount, OnUpdateActivityCount);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void RefreshToggleList()
    {
        int total = toggleGift.Length;
        int count = PluginSingleton<ActivityMgr>.Instance.guildRewards.Count;
        // Packs fill the last slots. For example, with 3 packs s is 2, so slots 0 and 1 are hidden
        // and slots 2 to 4 show packs 0 to 2. With more than 5 packs s is 0 and only the first
        // five are shown.
        int s = Mathf.Max(0, total - count);
        for (int i = 0; i < s; i++)
        {
            toggleGift[i].SetGroupValue(null);
            UIWidgetEffect.StopEffect(toggleGift[i].parent);
            toggleGift[i].StopEffect();
        }

        if (PluginSingleton<ActivityMgr>.Instance.guildRewards.Count > 0)
        {
            // The default pack is the first one, or an empty GuildReward when there are none, so
            // SelectGift always receives an object.
            viewGift = PluginSingleton<ActivityMgr>.Instance.guildRewards[0];
        }
        else
        {
            viewGift = new GuildReward();
        }

        // 倒序刷新
        for (int i = s; i < total; i++)
        {
            var data = PluginSingleton<ActivityMgr>.Instance.guildRewards[i - s];
            toggleGift[i].SetGroupValue(data);
            toggleGift[i].PlayEffect(this, "UI_LimitTuan_JT");

            // Among the packs shown, the last one that can be bought replaces the default
            // selection.
            if (data.status == FetchStatus.FS_CAN_FETCH)
            {
                viewGift = data;
            }
        }

        SelectGift(viewGift);
        giftToggleGrid.Reposition();
    }

    void SelectGift(GuildReward _giftInfo)
    {
        viewGift = _giftInfo;
        if (viewGift == null)
        {
            return;
        }

        for (int i = 0; i < toggleGift.Length; i++)
        {
            // Finds the tab holding this same pack, plays that slot's effect and checks its
            // toggle.
            if (viewGift == toggleGift[i].giftInfo)
            {
                UIWidgetEffect.BeginEffect(this, effectName[i], toggleGift[i].parent);
                toggleGift[i].toggleGift.value = true;
            }
        }

        // 礼包奖励
        int len = Mathf.Min(selfRewards.Length, viewGift.rwdItemList.Count);
        // Fills as many slots as there are rewards and hides the rest. For example, 3 rewards fill
        // slots 0 to 2 and hide slots 3 to 7. Any rewards beyond the slot count are not shown.
        for (int i = 0; i < len; i++)
        {
            selfRewards[i].SetGroupValue(viewGift.rwdItemList[i]);
            selfRewards[i].UseItemTips(UIWidget.Pivot.Top);
        }

        for (int i = len; i < selfRewards.Length; i++)
        {
            selfRewards[i].Show(false);
        }

        // 分享奖励
        len = Mathf.Min(shareRewards.Length, viewGift.shareRewards.Count);
        for (int i = 0; i < len; i++)
        {
            shareRewards[i].SetGroupValue(viewGift.shareRewards[i]);
            shareRewards[i].UseItemTips(UIWidget.Pivot.Top);
        }

        for (int i = len; i < shareRewards.Length; i++)
        {
            shareRewards[i].Show(false);
        }

        giftName.text = GameMessage.GetLang(viewGift.name);
        limitVip.text = GameMessage.GetLang("GuildGitfWindow_Vip", viewGift.vip);
        // Status decides the visible parts: FS_INVALID shows the sold-out marker, FS_CAN_FETCH
        // shows the buy button with its effect, and FS_CAN_ACCEPT shows the next-pack notice.
        noneGift.SetActive(viewGift.status == FetchStatus.FS_INVALID);
        btnBuy.gameObject.SetActive(viewGift.status == FetchStatus.FS_CAN_FETCH);
        if (viewGift.status == FetchStatus.FS_CAN_FETCH)
        {
            UIWidgetEffect.BeginEffect(this, "UI_Universalbutton_1", btnBuy.gameObject, true);
        }
        else
        {
            UIWidgetEffect.StopEffect(btnBuy.gameObject);
        }
        noticePreGift.SetActive(viewGift.status == FetchStatus.FS_CAN_ACCEPT);
        // Called directly so the price text and colour match the newly selected pack.
        OnUpdateItem(null);
    }

    void BuyGuildGift()
    {
        // The VIP level check comes before the crystal check. The request is sent only if both
        // pass, and the tabs are refreshed when the server replies in S0ce2_BuyGuildReward.
        if (!PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeVipLimit(viewGift.vip, true))
            return;

        if (!PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal(viewGift.price, true))
            return;

        PluginSingleton<ActivityMgr>.Instance.Send_C0ee2_BuyGuildReward();
    }

    void RefreshTime()
    {
        // Runs on every WindowManager update while the window is open, so the countdown stays
        // current.
        time.text = TimeUtil.GetActivityTime(PluginSingleton<ActivityMgr>.Instance.guildRewardInfo.endTime);
    }

    void OnUpdateItem(params object[] _objs)
    {
        price.text = viewGift.price.ToString();
        // The price is white when the player's crystals cover it and red otherwise; this also runs
        // on UpdateUniformItem messages, so the colour follows changes in crystals.
        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= viewGift.price)
        {
            price.color = Color.white;
        }
        else
        {
            price.color = Color.red;
        }
    }

    void OnUpdateActivityCount(params object[] _objs)
    {
        var iconShowType = PluginSingleton<ActivityMgr>.Instance.GetIconShowType(ActivityType.AT_GUIDE_REWARD_COLUMNS);
        // Closes the window once the activity's icon show type becomes IST_NONE.
        if (iconShowType == core.ProtoEnum.IconShowType.IST_NONE)
        {
            DoClose();
        }
    }

    private void S0ce2_BuyGuildReward(NetworkPacket _msg)
    {
        RefreshToggleList();
    }

    public class ToggleGiftGroup : UIGroup
    {
        public UIToggle toggleGift;
        public UILabelEx giftName1;
        public UILabelEx giftName2;
        public UnityEngine.Transform giftEffetPoint;
        public GuildReward giftInfo;
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            toggleGift = _parent.GetComponent<UIToggle>();
            EventDelegate.Add(toggleGift.onChange, ToggleGift);
            giftName1 = _parent.GetChildControl<UILabelEx>("Checkmark/Lbl_Name");
            giftName2 = _parent.GetChildControl<UILabelEx>("Background/Lbl_Name");
            giftEffetPoint = _parent.GetChildControl<UnityEngine.Transform>("Effect_JT");
        }

        public void SetGroupValue(GuildReward _stageInfo)
        {
            // With no pack, sid becomes 0, the tab is hidden and its data is cleared; giftInfo is
            // still set, to null.
            sid = _stageInfo != null ? _stageInfo.stage : 0;
            parent.SetActive(_stageInfo != null);
            giftInfo = _stageInfo;
            if (null == _stageInfo)
            {
                ClearGroup();
                return;
            }

            // Both labels get the same name, so the tab reads the same whether it is checked or
            // not.
            giftName2.text = giftName1.text = GameMessage.GetLang(_stageInfo.name);

        }

        void ToggleGift()
        {
            // Checking a tab selects its pack through the window's static instance; unchecking it
            // stops the effect on that tab.
            if(toggleGift.value)
            {
                BaseWindowWrapper<GuildGiftWindow>.instance.SelectGift(giftInfo);
            }
            else
            {
                StopEffect();
            }
        }

        public override void PlayEffect(BaseWindow window, string _effectName, float _scale = 1)
        {
            // Plays the effect at the Effect_JT child when the prefab has one; the _scale argument
            // is not used.
            if (giftEffetPoint != null)
                UIWidgetEffect.BeginEffect(window, _effectName, giftEffetPoint.gameObject, true);
        }

        public override void StopEffect()
        {
            UIWidgetEffect.StopEffect(parent);
        }
    }

}
