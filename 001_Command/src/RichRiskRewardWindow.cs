/*
 * Lists the rich-risk score-stage rewards, one row per entry in RichRiskMgr.dailyRewards, and lets
 * the player claim one stage or every claimable stage at once. Rows are RewardGroup objects pooled
 * in rewardGroupList: RefreshRewardList creates rows only when the list grows and hides surplus
 * rows, and this window never destroys them. Claims go out through
 * RichRiskMgr.Send_ReceiveScoreReward as a list of reward ids. The result handler, registered in
 * OnPreOpen and removed in OnPreClose, shows the claimed items in GetRewardWindow and redraws from
 * the manager's data, and a player-info message also triggers a redraw.
 */
using c2g;
using core;
using CrystalNetClient;
using System.Collections.Generic;
using UnityEngine;
using ProtoEnum = core.ProtoEnum;

public class RichRiskRewardWindow : BaseWindowWrapper<RichRiskRewardWindow>
{
    UIButton btnClose;
    UILabelEx lblScore;

    UIButton btnReceive;
    UIPanel rewardPanel;
    UIScrollView rewardScroll;
    UITable rewardTable;
    GameObject rewardPrefab;
    List<RewardGroup> rewardGroupList = new List<RewardGroup>();

    /// <summary>
    /// One stage row holds a score-threshold label, up to Max_Item_Count item slots, a claim button
    /// and a claimed marker, and all of them are driven by the stage's FetchStatus.
    /// </summary>
    public class RewardGroup : UIGroup
    {
        private const int Max_Item_Count = 4;

        public UILabelEx lblScore;
        public UIButton btnGet;
        public GameObject gotDone;

        StageRewardInfo stageReward;
        public ItemGroup[] itemList = new ItemGroup[Max_Item_Count];

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            lblScore = parent.GetChildControl<UILabelEx>("Lbl_Score");
            btnGet = parent.GetChildControl<UIButton>("Btn_Get");
            gotDone = parent.GetChildControl<Transform>("Btn_GetDone").gameObject;

            // Set replaces any earlier click handler instead of stacking a second one.
            EventDelegate.Set(btnGet.onClick, OnGetReward);

            for (int i = 0; i < itemList.Length; i++)
            {
                // Slot children are numbered from 1, so index 0 binds RewardList/Reward1 and index
                // 3 binds Reward4.
                var itemPath = string.Format("RewardList/Reward{0}", i + 1);
                var item = new ItemGroup();
                item.InitGroup(parent.GetChildControl<Transform>(itemPath).gameObject);
                itemList[i] = item;
            }
        }

        public void SetGroupValue(StageRewardInfo _stageReward)
        {
            if (_stageReward == null)
            {
                // A null stage leaves the row showing whatever it showed before.
                return;
            }
            lblScore.text = _stageReward.stage.ToString();
            stageReward = _stageReward;
            // A stage with 6 items shows the first 4, while a stage with 1 item shows slot 0 and
            // the loop below hides slots 1 to 3.
            var count = Mathf.Min(itemList.Length, _stageReward.rwdItemList.Count);
            for (int i = 0; i < count; i++)
            {
                itemList[i].Show(true);
                itemList[i].SetGroupValue(_stageReward.rwdItemList[i]);
                itemList[i].UseItemTips(UIWidget.Pivot.Right);
            }
            for (int i = count; i < itemList.Length; i++)
            {
                itemList[i].Show(false);
            }

            // Normal means claimable, so the button is shown and enabled. Finish shows the button
            // disabled, and Got hides it and shows the claimed marker. Any other status hides
            // both.
            btnGet.isEnabled = stageReward.status == FetchStatus.Normal;
            btnGet.gameObject.SetActive(stageReward.status == FetchStatus.Normal || stageReward.status == FetchStatus.Finish);
            gotDone.SetActive(stageReward.status == FetchStatus.Got);
            // The row's GameObject name is rewritten as a key: a claimed row becomes "b", and any
            // other becomes "a" plus the stage padded to eight digits, so stage 150 gives
            // "a00000150". The zero padding makes string order follow stage order for non-negative
            // stages of up to eight digits, and every "a" name orders before "b".
            parent.name = stageReward.status == FetchStatus.Got ? "b" : "a" + stageReward.stage.ToString("D8");
        }

        void OnGetReward()
        {
            // A click only sends when the stored status is Normal, and the list sent holds just
            // this row's id.
            if (stageReward.status == FetchStatus.Normal)
            {
                List<int> _idList = new List<int>();
                _idList.Add(stageReward.rewardID);
                PluginSingleton<RichRiskMgr>.Instance.Send_ReceiveScoreReward(_idList);
            }
        }
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Add(btnClose.onClick, OnReturn);

        lblScore = uiPrefab.GetChildControl<UILabelEx>("Lbl_Score");
        
        btnReceive = uiPrefab.GetChildControl<UIButton>("Btn_Get");
        EventDelegate.Add(btnReceive.onClick, OnKeyReceive);

        rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RewardList/Panel");
        // The panel and the scroll view are looked up on the same node.
        rewardScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_RewardList/Panel");
        rewardTable = uiPrefab.GetChildControl<UITable>("UISv_RewardList/Panel/UIGrid");
        rewardPrefab = uiPrefab.GetChildControl<Transform>("UISv_RewardList/Prefab_Reward").gameObject;
        // The template row is hidden, so RefreshRewardList activates each clone made from it
        // explicitly.
        rewardPrefab.SetActive(false);
        rewardGroupList.Clear();

        subUIPanels.Add(rewardPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MainProtocol.Activity, (ushort)ActivityProtocol.RichRisk_PlayerInfo, S1743_GetMoveInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MainProtocol.Activity, (ushort)ActivityProtocol.RichRisk_ReceiveReward_R, S1748_OnReceiveResult);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MainProtocol.Activity, (ushort)ActivityProtocol.RichRisk_PlayerInfo, S1743_GetMoveInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MainProtocol.Activity, (ushort)ActivityProtocol.RichRisk_ReceiveReward_R, S1748_OnReceiveResult);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshRewardList();
    }

    void RefreshRewardList()
    {
        lblScore.text = PluginSingleton<RichRiskMgr>.Instance.score.ToString();
        // This becomes true if any reward is claimable, and at the end it decides whether the
        // claim-all button is enabled.
        var hasReceiveReward = false;
        for (int i = 0; i < PluginSingleton<RichRiskMgr>.Instance.dailyRewards.Count; i++)
        {
            var reward = PluginSingleton<RichRiskMgr>.Instance.dailyRewards[i];
            if (reward.status == FetchStatus.Normal)
            {
                hasReceiveReward = true;
            }

            // The pool grows by cloning the template under the table only when there are more
            // rewards than rows, and existing rows are reused.
            if (i >= rewardGroupList.Count)
            {
                var group = new RewardGroup();
                group.InitGroup(NGUITools.AddChild(rewardTable.gameObject, rewardPrefab));
                rewardGroupList.Add(group);
            }

            rewardGroupList[i].parent.SetActive(true);
            rewardGroupList[i].SetGroupValue(reward);
        }
        for (int i = PluginSingleton<RichRiskMgr>.Instance.dailyRewards.Count; i < rewardGroupList.Count; i++)
        {
            rewardGroupList[i].parent.SetActive(false);
        }

        // The table is reordered after every refresh, once SetGroupValue has set all row names.
        rewardTable.sorting = UITable.Sorting.Custom;
        rewardTable.Reposition();
        btnReceive.isEnabled = hasReceiveReward;
    }

    void OnKeyReceive()
    {
        // Every claimable id is collected into one request. When none is claimable the list sent
        // is empty, although the claim-all button is disabled in that state.
        var rewardedList = new List<int>();
        for (int i = 0; i < PluginSingleton<RichRiskMgr>.Instance.dailyRewards.Count; i++)
        {
            var reward = PluginSingleton<RichRiskMgr>.Instance.dailyRewards[i];
            if (reward.status == FetchStatus.Normal)
            {
                rewardedList.Add(reward.rewardID);
            }
        }

        PluginSingleton<RichRiskMgr>.Instance.Send_ReceiveScoreReward(rewardedList);
    }

    void S1743_GetMoveInfo(NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_RichRiskPlayerInfo.data>();
        if (data.rslt == ProtoEnum.RichRiskResult.Ok)
        {
            RefreshRewardList();
        }
    }

    void S1748_OnReceiveResult(NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_ReceiveDailyReward.data>();
        if (data.rslt == ProtoEnum.RichRiskResult.Ok)
        {
            List<RewardStruct> _rwdList = new List<RewardStruct>();
            for (int i = 0; i < PluginSingleton<RichRiskMgr>.Instance.dailyRewards.Count; i++)
            {
                // Only rewards whose ids the server reports as received contribute items. Their
                // item lists are appended one after another, so the list passed to SetCombineData
                // may repeat an item that appears in several stages.
                if (data.idList.Contains(PluginSingleton<RichRiskMgr>.Instance.dailyRewards[i].rewardID))
                {
                    _rwdList.AddRange(PluginSingleton<RichRiskMgr>.Instance.dailyRewards[i].rwdItemList);
                }
            }
            BaseWindowWrapper<GetRewardWindow>.Open();
            BaseWindowWrapper<GetRewardWindow>.instance.SetCombineData(_rwdList);

            // The window redraws from the manager's current dailyRewards, so rows and the
            // claim-all button follow the new statuses.
            RefreshRewardList();
        }
    }
}
