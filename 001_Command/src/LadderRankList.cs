/*
 * Displays a scrolling ladder ranking list. LadderRankList keeps the rank entries and one
 * LadderRankGroup per entry. The UIWrapItem grid calls UpdateScrollView each time it shows a row
 * object for an index, and that call binds the row to the group and fills it. Init must run before
 * RefreshListView, because the refresh writes to the wrap grid that Init looks up.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单条排行信息
/// </summary>
public class LadderRankGroup : UIGroup
{
    UILabelEx ranking;
    UISprite sptRanking;
    UILabelEx playerScore;
    UILabelEx winRate;
    UIPlayerGroup playerGroup = new UIPlayerGroup();
    LadderArenaInfo arenaInfo;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
        ranking = _parent.GetChildControl<UILabelEx>("Lbl_Ranking");
        sptRanking = _parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
        playerScore = _parent.GetChildControl<UILabelEx>("Lbl_Record/Lbl_Number");
        winRate = _parent.GetChildControl<UILabelEx>("Lbl_BattleForce/Lbl_Number");
        playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);

    }

    public void SetGroupValue(LadderArenaInfo _arenaInfo)
    {
        // A null entry hides the row and resets sid to 0, so a recycled row never shows data left
        // over from an earlier entry.
        this.sid = _arenaInfo != null ? _arenaInfo.cid : 0L;
        this.parent.SetActive(_arenaInfo != null);
        if (_arenaInfo == null)
            return;
        this.arenaInfo = _arenaInfo;
        // Ranks 1 to 3 show no text and use their own icon from ArenaRankIcon, indexed by the
        // rank. Other ranks show the rank string over the shared "ArenaRankBg" sprite.
        ranking.text = _arenaInfo.ranking <= 3 ? string.Empty : GeneralDefine.GetRankString(_arenaInfo.ranking);
        RefIcon.SetSprite(sptRanking, _arenaInfo.ranking <= 3 ? ArenaMgr.ArenaRankIcon[_arenaInfo.ranking] : "ArenaRankBg");
        // The win rate is stored scaled by 10000. For example, 6543 becomes 0.6543, which P0
        // formats as about 65%.
        winRate.text = string.Format("{0:P0}", _arenaInfo.winRate / 10000f);
        playerScore.text = _arenaInfo.score.ToString();
        playerGroup.SetGroupValue(_arenaInfo);
        // Clicking the player card and clicking the whole row both open the details window for
        // this entry.
        playerGroup.SetOnClickCall(ViewPlayerDetail, false);
        EventDelegate.Set(groupButton.onClick, ViewPlayerDetail);
    }

    void ViewPlayerDetail()
    {
        TeamArenaDetailsWindow.instance.OpenDetail(arenaInfo);
    }

}

public class LadderRankList
{

    public UIPanel listPanel;
    public UIWrapItem wrapGrid;

    List<LadderArenaInfo> rankDatas = new List<LadderArenaInfo>();
    List<LadderRankGroup> rankListView = new List<LadderRankGroup>();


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

    public void Init(UIPanel _panel, UIWrapItem _wrapGrid)
    {
        if (_panel == null)
        {
            Debug.LogError("列表panel不存在或查找层级错误");
            return;
        }
        listPanel = _panel;
        wrapGrid = _wrapGrid;
        wrapGrid.updateItem = UpdateScrollView;
    }

    public void RefreshListView(List<LadderArenaInfo> _rankDatas)
    {
        // The group list only grows. A group is created for each new index, so rankListView[i]
        // always exists for every data index, and groups from earlier refreshes are reused.
        rankDatas = _rankDatas;
        for (int i = 0; i < rankDatas.Count; i++)
        {
            if (i >= rankListView.Count)
            {
                LadderRankGroup newGroup = new LadderRankGroup();
                rankListView.Add(newGroup);
            }
        }
        // The grid requests indices 0 to allItemCount - 1 through updateItem.
        wrapGrid.allItemCount = rankDatas.Count;
        wrapGrid.ResetPosition();
    }

    void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
    {
        // Indices past the current data are ignored.
        if (_curIndex >= rankDatas.Count)
        {
            return;
        }

        LadderRankGroup group = rankListView[_curIndex];
        LadderArenaInfo arenaInfo = rankDatas[_curIndex];
        // InitGroup runs on every update because the grid recycles row objects, so a group may be
        // bound to a different object each time.
        group.InitGroup(_item);
        group.SetGroupValue(arenaInfo);
    }
}
