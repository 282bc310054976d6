/*
 * Shows the endless ranking list. Opening registers a handler for the ranking reply and sends the
 * query; when the reply arrives, RefreshWnd fills one row per entry in EndlessLevelMgr's
 * rankInfoList. Rows are cloned from a hidden template, kept in rankGroupList and reused on later
 * replies, with surplus rows hidden. Rows are named by zero-padded index so the table's
 * alphabetical sort keeps them in list order.
 */
using System.Collections.Generic;
using CrystalNetClient;
using UnityEngine;

public class ClimbTowerRankWindow : BaseWindowWrapper<ClimbTowerRankWindow>
{
    private UIButton btnClose;
    private UIPanel rankPanel;
    private UITable rankTable;
    private GameObject RANK_TEMPLATE;
    private UIScrollView rankScrollView;

    /// <summary>
    /// Rows created so far, in list order; they are never removed, only hidden.
    /// </summary>
    private List<RankGroup> rankGroupList = new List<RankGroup>();

    public class RankGroup : UIGroup
    {
        public long sid;
        public UILabelEx lblProgress;
        public UILabelEx lblRank;
        public UISprite sptRank;
        private ArenaInfo playerInfo;
        public UIPlayerGroup playerGroup = new UIPlayerGroup();


        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            lblProgress = _parent.GetChildControl<UILabelEx>("Lbl_RankInfor");
            lblRank = _parent.GetChildControl<UILabelEx>("Lbl_Ranking");
            sptRank = _parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
            playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);

        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
            lblProgress.text = string.Empty;
            lblRank.text = string.Empty;
        }

        public void SetItemGroupValue(ArenaOpponentInfo _rankInfo)
        {
            if (_rankInfo == null)
            {
                ClearGroup();
                return;
            }

            playerInfo = _rankInfo;
            // Ranks of 3 or less take an icon from ArenaRankIcon indexed by rank and leave the
            // label empty, so such a ranking must be a valid index there. Other ranks show the
            // ArenaRankBg sprite with the text from ValueToString.
            lblRank.text = (_rankInfo.ranking <= 3) ? string.Empty : ValueToString(_rankInfo.ranking);
            RefIcon.SetSprite(sptRank, (_rankInfo.ranking <= 3) ? ArenaMgr.ArenaRankIcon[_rankInfo.ranking] : @"ArenaRankBg");
            // The progress line fills the CLIMBTOWER_LAYER text with the entry's score.
            lblProgress.text = string.Format(GameMessage.GetLang("CLIMBTOWER_LAYER"), _rankInfo.score);
            playerGroup.SetGroupValue(playerInfo);
        }

        public void Show(bool _show)
        {
            this.parent.SetActive(_show);
        }
        /// <summary>
        /// Joins ArenaRank with each decimal digit in turn: 12 gives ArenaRank1ArenaRank2.
        /// </summary>
        private string ValueToString(int _value)
        {
            string result;
            result = string.Empty;
            string spriteNamePrifx = "ArenaRank";
            string digits;
            digits = _value.ToString();
            for (int i = digits.Length, j = 0; j != i; ++j)
            {
                string spriteName;
                spriteName = spriteNamePrifx + digits[j];
                result += spriteName;
            }

            return result;
        }
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        rankGroupList.Clear();
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Return");
        rankPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
        rankTable = rankPanel.gameObject.GetComponentInChildrenFast<UITable>();
        rankScrollView = rankPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
        // Alphabetic sorting together with the D8 row names keeps rows in rank order.
        if (rankTable != null)
        {
            rankTable.sorting = UITable.Sorting.Alphabetic;
        }
        RANK_TEMPLATE = uiPrefab.GetChildControl<Transform>("UISv_RankList/RankGroup_Template").gameObject;
        // The template stays hidden; only its clones are shown.
        RANK_TEMPLATE.SetActive(false);
        subUIPanels.Add(rankPanel);
        EventDelegate.Set(btnClose.onClick, BaseWindowWrapper<ClimbTowerRankWindow>.Close);
    }

    protected override void OnPreOpen()
    {
        // The handler is registered before the query goes out so the reply is caught.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((byte)S2CPacketCategory.FUNCTION, FunctionPacketOptCode.S0546_QUERY_ENDLESS_RANKINGLIST, OnS0546_QueryEndlessRankingList, false);
        PluginSingleton<EndlessLevelMgr>.Instance.Send_QueryEndlessRankingList();
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
        base.OnPreOpen();
    }

    protected override void OnPreClose()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((byte)S2CPacketCategory.FUNCTION, FunctionPacketOptCode.S0546_QUERY_ENDLESS_RANKINGLIST, OnS0546_QueryEndlessRankingList);
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
        base.OnPreClose();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }


    private void RefreshWnd()
    {
        // The view returns to its start position before the rows change.
        rankScrollView.Press(true);
        rankScrollView.ResetPosition();
        var rankInfoList = PluginSingleton<EndlessLevelMgr>.Instance.rankInfoList;
        int listRankCount = rankInfoList.Count;
        int groupCount = rankGroupList.Count;
        RankGroup group = null;
        ArenaOpponentInfo rankInfo = null;
        // With more entries than rows, existing rows are refilled and shown and new ones are
        // cloned for the rest: 5 rows and 8 entries refill rows 0 to 4 and add rows named 00000005
        // to 00000007.
        if (listRankCount > groupCount)
        {
            for (int i = 0; i < listRankCount; ++i)
            {
                rankInfo = rankInfoList[i];
                if (i < groupCount)
                {
                    group = rankGroupList[i];
                    group.SetItemGroupValue(rankInfo);
                    group.Show(true);
                }
                else
                {
                    GameObject go = NGUITools.AddChild(rankTable.gameObject, RANK_TEMPLATE);
                    go.SetActive(true);
                    group = new RankGroup();
                    group.InitGroup(go);
                    group.SetItemGroupValue(rankInfo);
                    rankGroupList.Add(group);
                    rankTable.repositionNow = true;
                    // Eight-digit names sort alphabetically in numeric order, so 00000009 comes
                    // before 00000010.
                    go.name = i.ToString("D8");
                    rankTable.repositionNow = true;
                }
            }
        }
        else
        {
            // Otherwise every entry reuses a row and the surplus rows are hidden; with 8 rows and
            // 5 entries, rows 5 to 7 are hidden.
            for (int i = 0; i < groupCount; ++i)
            {
                group = rankGroupList[i];
                if (i < listRankCount)
                {
                    rankInfo = rankInfoList[i];
                    // Reused rows are filled and shown again, so a row hidden by an earlier
                    // shorter list reappears.
                    group.SetItemGroupValue(rankInfo);
                    group.Show(true);
                    rankTable.repositionNow = true;
                }
                else
                {
                    group.Show(false);
                    rankTable.repositionNow = true;
                }
            }
        }
    }

    private void OnS0546_QueryEndlessRankingList(NetworkPacket _msg)
    {
        RefreshWnd();
    }
}
