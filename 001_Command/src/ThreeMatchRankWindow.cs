/*
 * Shows the three-match leaderboard and the table of ranking prizes, each in its own scrolling
 * table. On open, SetRankInfo fills one row per entry of panelInfo.rankList and finds the local
 * player's place. SetReward then fills one row per RefPuzzlerankingprize entry, and the rank
 * toggle is switched on. Rows are cloned from a template already in each table, created only when
 * needed and hidden when surplus. ThreeMatchRankGroup draws a leaderboard row, and
 * ThreeMatchRewardGroup draws a prize tier with up to six reward items.
 */
using System.Collections.Generic;
using UnityEngine;
using core.Puzzle;

/// <summary>
/// 排行面板
/// </summary>
public class ThreeMatchRankWindow : BaseWindowWrapper<ThreeMatchRankWindow>
{

    private UIButton btnOut;
    private UILabel lblMyRank;
    private UILabel lblMyScore;
    private UITable rankTable;
    private UIPanel rankPanel;
    private UILabel rankTip;
    private UIScrollView rankScrollView;
    private GameObject rankPrefab;

    private UITable rewardTable;
    private UIPanel rewardPanel;
    private UIScrollView rewardScrollView;

    private UIToggle togRank;
    private GameObject rewardPrefab;

    private ThreeMatchPanlInfo panelInfo;

    private List<ThreeMatchRankGroup> GroupList = new List<ThreeMatchRankGroup>();
    private List<ThreeMatchRewardGroup> rewardGroupList = new List<ThreeMatchRewardGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnOut = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Set(btnOut.onClick, DoClose);

        lblMyRank = uiPrefab.GetChildControl<UILabel>("UISv_RankList/Lbl_MyRank");
        lblMyScore = uiPrefab.GetChildControl<UILabel>("UISv_RankList/Lbl_MyScore");
        rankTable = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGrid");
        // The rank table orders its children by name, so the names set in SetRankInfo decide the
        // display order.
        rankTable.sorting = UITable.Sorting.Alphabetic;
        rankPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
        rankTip = uiPrefab.GetChildControl<UILabel>("UISv_RankList/Lbl_Tip");
        rankScrollView = uiPrefab.GetChildControl<UIScrollView>("UISv_RankList/Panel");
        // After each layout the scroll view is reset, so a refilled list starts from its initial
        // scroll position.
        rankTable.onReposition = rankScrollView.ResetPosition;
        subUIPanels.Add(rankPanel);

        rankPrefab = uiPrefab.GetChildControl<Transform>("UISv_RankList/Panel/Group_Rank").gameObject;

        togRank = uiPrefab.GetChildControl<UIToggle>("Tge_Rank");
        rewardTable = uiPrefab.GetChildControl<UITable>("UISv_RewradList/Panel/UIGrid");
        rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RewradList/Panel");
        rewardScrollView = uiPrefab.GetChildControl<UIScrollView>("UISv_RewradList/Panel");

        rewardTable.onReposition = rewardScrollView.ResetPosition;
        subUIPanels.Add(rewardPanel);

        rewardPrefab = uiPrefab.GetChildControl<Transform>("UISv_RewradList/Panel/Group_Rank").gameObject;
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        SetRankInfo();
        SetReward();
        togRank.value = true;
    }

    void SetRankInfo()
    {
        // Stays -1 when the local player is not in the list, which selects the out-of-list text
        // below.
        int myRank = -1;
        panelInfo = PluginSingleton<ThreeMatchGemMgr>.Instance.panelInfo;
        List<PuzzleRank> ranks = panelInfo.rankList;

        for (int i=0;i< ranks.Count;i++)
        {
            if (i >= GroupList.Count)
            {
                ThreeMatchRankGroup group = new ThreeMatchRankGroup();
                GameObject obj = NGUITools.AddChild(rankTable.gameObject, rankPrefab);
                group.InitGroup(obj);
                GroupList.Add(group);
            }

            // Rank numbers are 1-based: the first entry of the sorted list is rank 1.
            GroupList[i].SetGroupValue(ranks[i], i + 1);
            GroupList[i].parent.SetActive(true);
            // Names are zero-padded to the width of the row count, so the alphabetic sort keeps
            // numeric order.
            GroupList[i].parent.name = i.ToString().PadLeft(ranks.Count.ToString().Length, '0');

            // If the player's id appears more than once, the last match sets the rank.
            if(ranks[i].cid==PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id)
            {
                myRank = i+1;
            }
        }

        // Rows left from a longer earlier leaderboard are hidden, not destroyed.
        for (int i=ranks.Count;i< GroupList.Count;i++)
        {
            GroupList[i].parent.SetActive(false);
        }

        // Flags the table to lay out the active rows on its next update.
        rankTable.repositionNow = true;

        rankTip.text=GameMessage.GetLang("$ThreeMatchRankTip", RefGeneral.GetIntValue("ThreeMatchRankMinScore", 1800));
        lblMyScore.text=GameMessage.GetLang("threeMatchRankScore",panelInfo.allScore);
        // For example, a local player at index 4 gets rank 5; otherwise the out-of-list text is
        // passed in place of a number.
        lblMyRank.text = myRank != -1 ? GameMessage.GetLang("threeMatchRankNum", myRank) :
            GameMessage.GetLang("threeMatchRankNum", GameMessage.GetLang("threeMatchOutRankList"));
    }

    void SetReward()
    {
        // Prize rows come straight from the configuration table, not from panelInfo.
        List<RefPuzzlerankingprize> rewardList = RefPuzzlerankingprize.GetRefPuzzlerankingprizeList();
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (i >= rewardGroupList.Count)
            {
                ThreeMatchRewardGroup group = new ThreeMatchRewardGroup();
             
                GameObject obj = NGUITools.AddChild(rewardTable.gameObject, rewardPrefab);
                group.InitGroup(obj);
                rewardGroupList.Add(group);
            }
            rewardGroupList[i].SetRewardInfo(rewardList[i]);
            rewardGroupList[i].parent.SetActive(true);
            rewardGroupList[i].parent.name = i.ToString();
        }

        for (int i = rewardList.Count; i < rewardGroupList.Count; i++)
        {
            rewardGroupList[i].parent.SetActive(false);
        }

        rewardTable.repositionNow = true;
    }
}


public class ThreeMatchRankGroup : BasePlayerRankGroup
{
    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
    }

    public virtual void SetGroupValue(PuzzleRank _Info,int _index)
    {
        // Ranks 1 to 3 show only an icon from ArenaRankIcon with empty text; ranks above 3 show
        // the rank string over the plain ArenaRankBg sprite.
        ranking.text = _index <= 3 ? string.Empty : GeneralDefine.GetRankString(_index);
        RefIcon.SetSprite(sptRanking, _index <= 3 ? ArenaMgr.ArenaRankIcon[_index] : "ArenaRankBg");
        playerGroup.SetScore(_Info.score.ToString());
        playerGroup.SetGroupValue(_Info);
    }

}

public class ThreeMatchRewardGroup : UIGroup
{
    private UILabelEx rank;
    private UISprite rankBg;
    private UILabelEx otherRank1;
    private UILabelEx otherRank2;
    /// <summary>
    /// Fixed at six slots, bound to the children Prefab_Reward0 to Prefab_Reward5.
    /// </summary>
    private ItemGroup[] rewardList = new ItemGroup[6];

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        rank = _parent.GetChildControl<UILabelEx>("Lbl_Ranking");
        rankBg = _parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
        otherRank1 = _parent.GetChildControl<UILabelEx>("Lbl_Other");
        otherRank2 = _parent.GetChildControl<UILabelEx>("Lbl_Other2");
        for(int i=0;i<6;i++)//奖励最多六个
        {
            // Existing ItemGroup objects are kept when the group is initialised again and are only
            // rebound to the new parent.
            if (rewardList[i]==null)
            {
                rewardList[i] = new ItemGroup();
            }
            rewardList[i].InitGroup(_parent.GetChildControl<Transform>("RewardList/Prefab_Reward"+i).gameObject);
        }
    }

    /// <summary>
    /// 设置奖励信息
    /// </summary>
    public void SetRewardInfo(RefPuzzlerankingprize prize)
    {
        RankRewardInfo rewardInfo = new RankRewardInfo();
        // The reward is found through the prize's mail: MailID gives the mail, whose PrizeID gives
        // the reward, which is passed on with the ranking bounds.
        rewardInfo.SetData(RefReward.GetReward(RefMail.GetRef(prize.MailID).PrizeID).ID, prize.Ranking, prize.MaxRanking);
        rank.text = rewardInfo.rank <= 3 ? string.Empty : GeneralDefine.GetRankString(rewardInfo.rank);
        otherRank1.text =GeneralDefine.GetRankString(rewardInfo.rank)+"ArenaRank~"+GeneralDefine.GetRankString(rewardInfo.rankOver);
        RefIcon.SetSprite(rankBg, rewardInfo.rank <= 3 && rewardInfo.rank > 0 ? ArenaMgr.ArenaRankIcon[rewardInfo.rank] : "ArenaRankBg");
        // A single rank (both bounds positive and equal) shows the rank label, and a range such as
        // 4 to 10 shows otherRank1. Any negative bound shows otherRank2. A zero bound with no
        // negative one shows none of them.
        rank.gameObject.SetActive(rewardInfo.rank > 0 && rewardInfo.rankOver > 0 && rewardInfo.rank == rewardInfo.rankOver);
        otherRank1.gameObject.SetActive(rewardInfo.rank > 0 && rewardInfo.rankOver > 0 && rewardInfo.rank != rewardInfo.rankOver);
        otherRank2.gameObject.SetActive(rewardInfo.rank < 0 || rewardInfo.rankOver < 0);

        // Items are capped at the six slots: eight rewards show six, and two rewards fill slots 0
        // and 1 and hide slots 2 to 5.
        int showRewardCount = rewardInfo != null ? Mathf.Min(rewardInfo.rewardList.Count, rewardList.Length) : 0;
        for (int i = 0; i < showRewardCount; i++)
        {
            rewardList[i].SetGroupValue(rewardInfo.rewardList[i]);
            rewardList[i].UseItemTips(UIWidget.Pivot.Right);
        }
        for (int i = showRewardCount; i < rewardList.Length; i++)
        {
            rewardList[i].Show(false);
        }
    }
}
