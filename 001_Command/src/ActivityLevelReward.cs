/*
 * Shows the level reward activity: a scrolling list with one row per stage from
 * ActivityMgr.levelRewardList, each row holding up to four items and a claim button. Rows are
 * cloned and filled once in OnInitUIControlLogic and kept by stage in levelRewardList. Later
 * refreshes only rerun each row's RefreshStatus on the StageRewardInfo it stored, then reposition
 * the table. A claim sends the row's stage through ActivityMgr, and the reply handler opens the
 * reward window with that stage's items before redrawing every row.
 */
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Mathf = UnityEngine.Mathf;

using core;
using c2g;
using ProtoEnum = core.ProtoEnum;

/// <summary>
/// 冲级奖励
/// </summary>
public class ActivityLevelReward : ActivitySubWindow
{
    /// <summary>
    /// One stage row. SetGroupValue stores the StageRewardInfo that RefreshStatus and
    /// ReceiveLevelReward later read.
    /// </summary>
    public class LevelRewardGroup : UIGroup
    {
        public UILabelEx title;
        public UIButton receive;
        public UILabelEx rewardStatus;
        public UnityEngine.GameObject receiveDone;

        public StageRewardInfo reward;

        public BagItemGroup[] itemList = new BagItemGroup[4];
        public UnityEngine.GameObject[] getDone = new UnityEngine.GameObject[4];

        public override void InitGroup(UnityEngine.GameObject _parent)
        {
            base.InitGroup(_parent);
            title = _parent.GetChildControl<UILabelEx>("Lbl_Time");
            receive = _parent.GetChildControl<UIButton>("Btn_Get");
            EventDelegate.Set(receive.onClick, ReceiveLevelReward);
            rewardStatus = _parent.GetChildControl<UILabelEx>("Btn_Get/Lbl_Content");
            receiveDone = _parent.GetChildControl<UnityEngine.Transform>("Btn_GetDone").gameObject;

            for (int i = 0; i < itemList.Length; i++)
            {
                itemList[i] = new BagItemGroup();
                string path = string.Format("RewardList/Reward{0}", i + 1);
                itemList[i].InitGroup(_parent.GetChildControl<UnityEngine.Transform>(path).gameObject);
                getDone[i] = _parent.GetChildControl<UnityEngine.Transform>(path + "/Spt_GetDone").gameObject;
            }
        }

        /// <summary>
        /// Items fill the four slots in order, and slots past the item count are hidden. For
        /// example, three items show slots 0 to 2 and hide slot 3.
        /// </summary>
        public void SetGroupValue(StageRewardInfo _levelReward)
        {
            title.text = GameMessage.GetLang("$Win_Activity_LevelRewardTitle", _levelReward.stage);
            reward = _levelReward;
			if (reward == null)
			{
				return;
			}

            int count = Mathf.Min(itemList.Length, _levelReward.rwdItemList.Count);
            for (int i = 0; i < count; i++)
            {
                itemList[i].Show(true);
                itemList[i].SetData(_levelReward.rwdItemList[i]);
                itemList[i].SetCount(_levelReward.rwdItemList[i].count.ToString());
                itemList[i].UseItemTips(UIWidget.Pivot.Bottom);
            }

            for (int i = count; i < itemList.Length; i++)
            {
                itemList[i].Show(false);
            }
        }

        /// <summary>
        /// Reads reward without a null check, so SetGroupValue must first have stored a non-null
        /// reward. Complete shows the done mark and the overlays, Enable shows an active button,
        /// and any other status shows a disabled button with the low-level text.
        /// </summary>
        public void RefreshStatus()
        {
            FetchStatus status = reward.status;

            receiveDone.SetActive(status == FetchStatus.FetchStatus_Complete);
            receive.gameObject.SetActive(status != FetchStatus.FetchStatus_Complete);
            receive.isEnabled = status == FetchStatus.FetchStatus_Enable;
            rewardStatus.text = status == FetchStatus.FetchStatus_Enable ? "$Win_ActivityReward_Get" : "$Win_ActivityReward_LowLevel";
            // Row names order unclaimed ("a") before claimed ("b"), then by zero-padded stage, so
            // stage 30 (a0000000030) sorts before stage 100 (a0000000100).
            parent.name = (status == FetchStatus.FetchStatus_Complete ? "b" : "a") + reward.stage.ToString("D10");

            int count = Mathf.Min(itemList.Length, reward.rwdItemList.Count);
            for (int i = 0; i < count; i++)
            {
                getDone[i].SetActive(status == FetchStatus.FetchStatus_Complete);
                // Copies the item background's sprite type to the overlay so that both draw the
                // same way.
                getDone[i].GetComponent<UISprite>().type = itemList[i].itemBg.type;
            }
        }

        //---------------------------------------------------
        // 自定义接口
        //---------------------------------------------------
        public void ReceiveLevelReward()
        {
            // Does nothing until a reward is set; otherwise sends the stage, and the row changes
            // only when the reply arrives.
            if (reward == null)
            {
                return;
            }
            PluginSingleton<ActivityMgr>.Instance.Send_ReceiveLevelReward(reward.stage);
        }
    }

    private UnityEngine.GameObject rewardPrefab;
    private UIButton btnRule;
    /// <summary>
    /// Rows keyed by stage. OnReceiveLevelReward uses the reply's level as the key to find the
    /// claimed items.
    /// </summary>
    public Dictionary<int, LevelRewardGroup> levelRewardList = new Dictionary<int, LevelRewardGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Level/Panel");
        rewardTable = uiPrefab.GetChildControl<UITable>("UISv_Level/Panel/UIGrid");
        rewardScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_Level/Panel");
        rewardPrefab = uiPrefab.GetChildControl<UnityEngine.Transform>("Prefab_Reward").gameObject;

        levelRewardList.Clear();
        // Rows are created only here, from the manager's list at init time; later refreshes
        // restyle these rows but never add new ones.
        foreach (var item in PluginSingleton<ActivityMgr>.Instance.levelRewardList.Values)
        {
            UnityEngine.GameObject itemObj = NGUITools.AddChild(rewardTable.gameObject, rewardPrefab);
            LevelRewardGroup itemGroup = new LevelRewardGroup();
            itemGroup.InitGroup(itemObj);
            itemGroup.SetGroupValue(item);
            itemGroup.RefreshStatus();
            levelRewardList[item.stage] = itemGroup;
        }
        // The template is hidden after cloning, so the clones keep the template's active state
        // from when they were copied.
        rewardPrefab.SetActive(false);

        subUIPanels.Add(rewardPanel);

        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(btnRule.onClick, OnRuleClick);
    }

    private void OnRuleClick()
    {
        BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.RuleType_LevelRwd);
    }

    // ----------------------------------------------------------------
    // 频道功能
    //-----------------------------------------------------------------
    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        //----------NetMessage注册----------
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 2, OnReceiveLevelReward);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 4, OnUpdateLevelReward);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        //--------NetMessage反注册--------
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 2, OnReceiveLevelReward);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 4, OnUpdateLevelReward);
    }

    /// <summary>
    /// Lays out the table and resets the scroll view to its start, then restyles every row, which
    /// repositions the table again after the rows are renamed.
    /// </summary>
    protected override void Refresh()
    {
        base.Refresh();
        rewardTable.Reposition();
        rewardScroll.ResetPosition();
        RefreshRewardView();
    }

    //-----------------------------------------------------------------
    // 自定义接口
    //-----------------------------------------------------------------
    public void RefreshRewardView()
    {
        foreach (LevelRewardGroup item in levelRewardList.Values)
        {
            item.RefreshStatus();
        }
        rewardTable.Reposition();
    }

    //-----------------------------------------------------------------
    // 消息处理
    //-----------------------------------------------------------------

    void OnReceiveLevelReward(CrystalNetClient.NetworkPacket _msg)
    {
        var mdg = _msg.GetPacketData<S_LevelGift_Fetch.data>();
        ProtoEnum.LevelGiftResult ret = mdg.ret;
        // Only Success shows the reward window; any other result shows the enum's name through
        // ShowMessage.
        switch (ret)
        {
            case ProtoEnum.LevelGiftResult.LevelGiftResult_Success:
                BaseWindowWrapper<GetRewardWindow>.Open();
                // The reply's level must be a key in levelRewardList, or the dictionary indexer
                // throws before the window gets its data.
                BaseWindowWrapper<GetRewardWindow>.instance.SetData(levelRewardList[mdg.level].reward.rwdItemList);
                break;

            default:
                GameMessage.ShowMessage(mdg.ret.ToString());
                break;
        }
        // Every row is restyled whatever the result, so the claimed row picks up its new status.
        RefreshRewardView();
    }

    void OnUpdateLevelReward(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshRewardView();
    }
}
