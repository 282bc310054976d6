/*
 * Shows the damage ranking for the current guild dungeon's boss stage as a scrolling list. When
 * the window opens, RefreshRank builds one row per entry in GuildDungeonMgr.damageRank, cloning a
 * hidden template row when more rows are needed. Rows are reused on later opens. Each row's damage
 * bar is scaled against the boss stage's total HP, which is read from GuildLevelWindow's bossLevel
 * group, so that window must already have filled its boss group.
 */
using UnityEngine;
using System.Collections.Generic;


public class GuildLevelRankWindow : BaseWindowWrapper<GuildLevelRankWindow>
{
    UIButton buttonClose;

    UITable listGrid;
    UIPanel listPanel;

    GameObject rankGroup;
    List<RankGroup> rankListView = new List<RankGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Return");
        EventDelegate.Add(buttonClose.onClick, OnReturn);

        rankListView.Clear();
        listPanel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
        listGrid = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGrid");

        // The template is deactivated so it never appears as a row of its own; only its clones are
        // shown.
        rankGroup = uiPrefab.GetChildControl<Transform>("UISv_RankList/RankGroup_Template").gameObject;
        rankGroup.SetActive(false);
        subUIPanels.Add(listPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

    }

    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshRank();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }
    /// <summary>
    /// Rows are never destroyed, only reused or hidden. For example, if 5 rows exist and the
    /// ranking now has 3 entries, rows 0–2 are refilled and rows 3–4 are passed null, which hides
    /// them.
    /// </summary>
    void RefreshRank()
    {
        for (int i = 0, num = PluginSingleton<GuildDungeonMgr>.Instance.damageRank.Count; i < num; ++i)
        {
            if (rankListView.Count <= i)
            {
                RankGroup group = new RankGroup();
                // Each clone is parented under the table's object, so the table lays it out with
                // the other rows.
                GameObject obj = NGUITools.AddChild(listGrid.gameObject, rankGroup);
                group.InitGroup(obj);
                rankListView.Add(group);
            }
            // The total HP is read from GuildLevelWindow.bossLevel.dungeonLevelInfo, which is only
            // set after that window's RefreshLevelView has run.
            rankListView[i].SetGroupValue(PluginSingleton<GuildDungeonMgr>.Instance.damageRank[i], BaseWindowWrapper<GuildLevelWindow>.instance.bossLevel.dungeonLevelInfo.totalHp);
        }
        for (int i = PluginSingleton<GuildDungeonMgr>.Instance.damageRank.Count; i < rankListView.Count; ++i)
        {
            rankListView[i].SetGroupValue(null, 0);
        }
        // Called after all rows are filled or hidden so the table lays them out again.
        listGrid.Reposition();
    }

    /// <summary>
    /// One row of the ranking list. It keeps the entry it shows so a click on the row can open that
    /// player's info.
    /// </summary>
    public class RankGroup : UIGroup
    {
        UISprite sptHead;
        UILabelEx ranking;
        UISprite sptRanking;
        UILabelEx playerName;
        UILabelEx playerLevel;
        UILabelEx playerScore;
        UISprite sptSignMe;

        UIProgressBar damagePer;

        ArenaOpponentInfo rankInfo;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
            sptHead = _parent.GetChildControl<UISprite>("Btn_HeadPicture");
            ranking = _parent.GetChildControl<UILabelEx>("Lbl_Ranking");
            sptRanking = _parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
            playerName = _parent.GetChildControl<UILabelEx>("Lbl_PlayerName");
            playerLevel = _parent.GetChildControl<UILabelEx>("Btn_HeadPicture/Lbl_Level");
            playerScore = _parent.GetChildControl<UILabelEx>("Slider_Dps/Lbl_Dps");
            sptSignMe = _parent.GetChildControl<UISprite>("Spt_SignMe");
            damagePer = _parent.GetChildControl<UIProgressBar>("Slider_Dps");

        }

        public void SetGroupValue(ArenaOpponentInfo _data, int _totalHp)
        {
            // A null entry gives sid 0 and hides the row; the early return leaves the old labels
            // in place.
            sid = (object)_data != null ? _data.cid : 0;
            rankInfo = _data;
            parent.SetActive(_data != null);
            if (_data == null)
            {
                return;
            }

            // Ranks 1–3 show only an icon taken from ArenaMgr.ArenaRankIcon by rank, with an empty
            // label. For example, rank 2 uses ArenaRankIcon[2], while rank 5 shows
            // GetRankString(5) over the "ArenaRankBg" sprite.
            ranking.text = _data.ranking <= 3 ? string.Empty : GeneralDefine.GetRankString(_data.ranking);
            RefIcon.SetSprite(sptRanking, _data.ranking <= 3 ? ArenaMgr.ArenaRankIcon[_data.ranking] : "ArenaRankBg");
            playerName.text = _data.name;
            playerLevel.text = _data.teamLevel.ToString();
            RefIcon.SetSprite(sptHead, _data.icon);

            EventDelegate.Add(groupButton.onClick, ViewOpponentData);

            if (sptSignMe != null)
            {
                // Marks the row whose cid equals the local player's id.
                NGUITools.SetActive(sptSignMe.gameObject, _data.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id);
            }
            // Damage is shown as a fraction of boss HP; for example, a score of 2500 against a
            // total HP of 10000 fills the bar to 0.25.
            damagePer.value = _data.score / (float)_totalHp;
            playerScore.text = _data.score.ToString();
        }

        /// <summary>
        /// Reads rankInfo when the click happens, so a reused row opens the entry it currently
        /// shows.
        /// </summary>
        void ViewOpponentData()
        {
            if (rankInfo == null)
            {
                return;
            }
            BaseWindowWrapper<ChatInfoWindow>.instance.Open(rankInfo);
        }
    }
}
