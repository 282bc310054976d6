/*
 * Shows the ladder reward rules in two views that share one scroll panel. The season view collects
 * the RefLadderSeasonPrize entries for the current season and fills rows cloned from a hidden
 * template under a UITable. The daily view passes all RefLadderGrade entries to WrapRewardView,
 * which sorts them and fills recycled rows through its wrap grid. Both views are built once during
 * init, and each toggle rebuilds its own view when it changes. Each row's GameObject is named with
 * a zero-padded key, so comparing names as strings follows the order of the key numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamArenaRewardRuleWindow : BaseWindowWrapper<TeamArenaRewardRuleWindow>
{

    UIButton btnClose;
    UIToggle togSeason;
    UIToggle togDaily;
    UILabelEx lblSeason;
    UIScrollView scroll;
    UITable tabSeason;
    GameObject seasonPrefab;

    WrapRewardView dailyRewadrList = new WrapRewardView();
    List<LadderWeekRewardGroup> seasonRewardList = new List<LadderWeekRewardGroup>();



    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Add(btnClose.onClick, OnReturn);
        togSeason = uiPrefab.GetChildControl<UIToggle>("Btn_Week");
        EventDelegate.Add(togSeason.onChange, RefreshWeekly);
        togDaily = uiPrefab.GetChildControl<UIToggle>("Btn_Daily");
        EventDelegate.Add(togDaily.onChange, RefreshDaliy);
        lblSeason = uiPrefab.GetChildControl<UILabelEx>("Lbl_Season");
        tabSeason = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIRankGrid");
        seasonPrefab = uiPrefab.GetChildControl<Transform>("UISv_RankList/Panel/Container_Rank").gameObject;
        // The template is hidden so it does not show up as a row. Its clones start inactive too,
        // and SetGroupValue activates each clone it fills.
        seasonPrefab.SetActive(false);
        seasonRewardList.Clear();
        scroll = uiPrefab.GetChildControl<UIScrollView>("UISv_RankList/Panel");
        dailyRewadrList.Init(uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel"));
        // Both views are filled once here, before the window opens, so the first toggle change has
        // content ready.
        RefreshDaliy();
        RefreshWeekly();
        subUIPanels.Add(dailyRewadrList.listPanel);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        togSeason.value = true;
        lblSeason.text = GameMessage.GetLang("LadderArena_LadderSeason", PluginSingleton<LadderArenaMgr>.Instance.ladderSeason.season);
    }


    void RefreshWeekly()
    {
        List<RefLadderSeasonPrize> seasonPrizeData = new List<RefLadderSeasonPrize>();
        foreach (var item in RefLadderSeasonPrize.seasonPrizeMap.Values)
        {
            // Only prizes whose Season matches the manager's current season are kept.
            if (item.Season == PluginSingleton<LadderArenaMgr>.Instance.ladderSeason.season)
            {
                seasonPrizeData.Add(item);
            }
        }


        for (int i = 0; i < seasonPrizeData.Count; i++)
        {
            // A row is created and cloned into the table only when the list is longer than it has
            // been before. Otherwise the existing row at that index is refilled.
            if (i >= seasonRewardList.Count)
            {
                LadderWeekRewardGroup group = new LadderWeekRewardGroup();
                group.InitGroup(NGUITools.AddChild(tabSeason.gameObject, seasonPrefab));
                seasonRewardList.Add(group);
            }
            seasonRewardList[i].SetGroupValue(seasonPrizeData[i]);
        }

        // The table is laid out again after the rows change, and the scroll view returns to its
        // start.
        tabSeason.Reposition();
        scroll.ResetPosition();
    }

    void RefreshDaliy()
    {
        // A new list is passed because RefreshListView sorts the list it receives in place.
        dailyRewadrList.RefreshListView(new List<RefLadderGrade>(RefLadderGrade.ladderGrade.Values));
    }

    public class LadderWeekRewardGroup : BaseRewardGroup
    {
        public UILabelEx rewardName;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            rewardName = _parent.GetChildControl<UILabelEx>("Lbl_Rank");
        }

        public void SetGroupValue(RefLadderSeasonPrize _weekPrize)
        {
            this.parent.SetActive(_weekPrize != null);
            if (_weekPrize == null)
                return;
            // The rewards come from the prize ID of the mail that MailID refers to. If no mail is
            // found, the reward view keeps its earlier contents.
            rewardName.text = GameMessage.GetLang(_weekPrize.RewardName);
            RefMail mail = RefMail.GetRef(_weekPrize.MailID);
            if (mail != null)
            {
                List<RewardStruct> rewards = RefReward.GetRewardList(mail.PrizeID, null);
                RefreshRewardView(rewards);
            }
            // An ID of 42 becomes "00000042". The padding keeps string order the same as numeric
            // order for IDs of up to eight digits.
            parent.name = _weekPrize.ID.ToString("D8");
        }

    }

    public class WrapRewardView
    {
        public UIPanel listPanel;
        public UIWrapItem wrapGrid;

        List<RefLadderGrade> rankRewards = new List<RefLadderGrade>();
        List<LadderDailyRewardGroup> rankRewardView = new List<LadderDailyRewardGroup>();


        public void Init(UIPanel _panel)
        {
            if (_panel == null)
            {
                Debug.LogError("列表panel不存在或查找层级错误");
                return;
            }
            listPanel = _panel;
            wrapGrid = _panel.gameObject.GetComponentInChildrenFast<UIWrapItem>();
            wrapGrid.updateItem = UpdateScrollView;
        }

        public void RefreshListView(List<RefLadderGrade> _rankRewards)
        {
            rankRewards = _rankRewards;
            // Sorting happens before allItemCount is set, so grid index i always maps to entry i
            // of the sorted list.
            rankRewards.Sort(RefLadderGrade.SortDescending);
            for (int i = 0; i < rankRewards.Count; i++)
            {
                if (i >= rankRewardView.Count)
                {
                    LadderDailyRewardGroup newGroup = new LadderDailyRewardGroup();
                    rankRewardView.Add(newGroup);
                }
            }
            wrapGrid.allItemCount = rankRewards.Count;
            wrapGrid.ResetPosition();
        }

        void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
        {
            if (_curIndex >= rankRewards.Count)
            {
                return;
            }

            LadderDailyRewardGroup group = rankRewardView[_curIndex];
            RefLadderGrade rankReward = rankRewards[_curIndex];
            group.InitGroup(_item);
            group.SetGroupValue(rankReward);
        }


        public class LadderDailyRewardGroup : BaseRewardGroup
        {
            public UISprite icon;
            public UITexture gradeTex;

            public override void InitGroup(GameObject _parent)
            {
                base.InitGroup(_parent);
                icon = parent.GetChildControl<UISprite>("Spt_Icon");
                gradeTex = parent.GetChildControl<UITexture>("Texture_Level");
            }

            public void SetGroupValue(RefLadderGrade _grade)
            {
                this.parent.SetActive(_grade != null);
                if (_grade == null)
                    return;
                RefIcon.SetSprite(icon, _grade.Icon);
                // The material is loaded by name with ".mat" appended. The texture changes only
                // when the material loads.
                Material mat = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>(_grade.Material + ".mat");
                if (mat != null)
                {
                    gradeTex.mainTexture = mat.mainTexture;
                }
                // The reward list is read through the mail referenced by DailyReward. If that mail
                // is missing, the earlier rewards stay on the row.
                RefMail mail = RefMail.GetRef(_grade.DailyReward);
                if (mail != null)
                {
                    List<RewardStruct> rewards = RefReward.GetRewardList(mail.PrizeID, null);
                    RefreshRewardView(rewards);
                }
                // Subtracting from int.MaxValue reverses the order of the levels. Level 3 gives
                // 2147483644 and level 10 gives 2147483637. Both names have ten digits, so a
                // higher level gets a name that sorts earlier as a string.
                parent.name = (int.MaxValue - _grade.LadderLevel).ToString("D8");
            }
        }

    }

}
