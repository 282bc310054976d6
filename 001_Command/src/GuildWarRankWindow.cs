/*
 * Shows two guild war leaderboards, one of guilds and one of single players, in a shared scroll
 * view switched by two toggles. Opening the window registers handlers for server commands 0x33 and
 * 0x34 and then sends both list requests through GuildWarMgr; OnPreClose removes the same
 * handlers. Each handler ignores its packet and rebuilds its table from the lists and own-rank
 * values held by GuildWarMgr, so the toggle callbacks call them with a null packet to redraw
 * cached data. Rows are pooled: GuilWarRankGroup and SingleRankGroup wrap clones of a hidden
 * template, are reused across refreshes, and surplus rows are hidden rather than destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class GuildWarRankWindow : BaseWindowWrapper<GuildWarRankWindow>
{
    private UIButton btnClose;
    private UITable tableGuild;
    private UITable tableSingle;
    private UIPanel panel;
    private UIScrollView scroll;

    private GameObject guildTemp;
    private GameObject singleTemp;

    private UILabelEx myGuildRank;
    private UILabelEx mySingleRank;

    private UIToggle toggleGuild;
    private UIToggle toggleSingle;

    
    /// <summary>
    /// Row pools that grow to the longest list seen while this window object lives; index i
    /// displays entry i of the matching GuildWarMgr list.
    /// </summary>
    private List<GuilWarRankGroup> guildRankList = new List<GuilWarRankGroup>();
    private List<SingleRankGroup> singleRankList = new List<SingleRankGroup>();
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Add(btnClose.onClick, OnReturn);

        guildRankList.Clear();
        singleRankList.Clear();

        tableGuild = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UIGuildGrid");
        tableSingle = uiPrefab.GetChildControl<UITable>("UISv_RankList/Panel/UISingleGrid");
        guildTemp = uiPrefab.GetChildControl<Transform>("UISv_RankList/Group_Rank").gameObject;
        singleTemp = uiPrefab.GetChildControl<Transform>("UISv_RankList/Group_Player").gameObject;

        // The templates are only clone sources and stay hidden, so they never appear as rows
        // themselves.
        guildTemp.SetActive(false);
        singleTemp.SetActive(false);

        myGuildRank = uiPrefab.GetChildControl<UILabelEx>("Lbl_GuildRank");
        mySingleRank = uiPrefab.GetChildControl<UILabelEx>("Lbl_SingleRank");

        toggleGuild = uiPrefab.GetChildControl<UIToggle>("Tge_Guild");
        EventDelegate.Add(toggleGuild.onChange, ChangeToGuild);
        toggleSingle = uiPrefab.GetChildControl<UIToggle>("Tge_Player");
        EventDelegate.Add(toggleSingle.onChange, ChangeToSingle);

        panel = uiPrefab.GetChildControl<UIPanel>("UISv_RankList/Panel");
        scroll= uiPrefab.GetChildControl<UIScrollView>("UISv_RankList/Panel");
        
        subUIPanels.Add(panel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Registering before sending means replies that arrive right after the requests still
        // reach this window.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(NetCmdType.SC_SERVER, 0x33, S0a33_GuildRankList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(NetCmdType.SC_SERVER, 0x34, S0a34_PlayerRankList);
        PluginSingleton<GuildWarMgr>.Instance.Send_GuildWarRankList();
        PluginSingleton<GuildWarMgr>.Instance.Send_GuildWarSingleRankList();
        
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // When this changes the toggle, its onChange runs ChangeToGuild, which draws whatever
        // GuildWarMgr already holds; the server replies redraw the lists when they arrive.
        toggleGuild.value = true;
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(NetCmdType.SC_SERVER, 0x33, S0a33_GuildRankList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(NetCmdType.SC_SERVER, 0x34, S0a34_PlayerRankList);
    }
    protected override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// onChange fires on deselection as well, so the early return keeps the tab being left from
    /// redrawing.
    /// </summary>
    private void ChangeToGuild()
    {
        if (toggleGuild.value == false)
            return;
        
        // Passing null works because the handler never reads the packet; it rebuilds from
        // GuildWarMgr's cached list, after which the scroll view is reset to its start.
        S0a33_GuildRankList(null);
        tableGuild.Reposition();
        scroll.ResetPosition();
    }

    private void ChangeToSingle()
    {
        if (toggleSingle.value == false)
            return;

        S0a34_PlayerRankList(null);
        tableSingle.Reposition();
        scroll.ResetPosition();
    }

    /// <summary>
    /// The own-rank label shows the localized Rank text followed by the number when myGuildRank is
    /// positive, and is empty otherwise. For each index past the pool size a row is cloned from
    /// guildTemp under tableGuild, and every row up to the list length gets its entry. Rows beyond
    /// that, left from a longer earlier list, are hidden. Example: a pool of 10 and a new list of 6
    /// updates rows 0 to 5 and hides rows 6 to 9.
    /// </summary>
    private void S0a33_GuildRankList(CrystalNetClient.NetworkPacket _msg)
    {
        myGuildRank.text = PluginSingleton<GuildWarMgr>.Instance.myGuildRank > 0 ? GameMessage.GetLang("Rank")
                                 + PluginSingleton<GuildWarMgr>.Instance.myGuildRank : string.Empty;
        for (int i = 0; i < PluginSingleton<GuildWarMgr>.Instance.guildRankList.Count; i++)
        {
            if (i >= guildRankList.Count)
            {
                GuilWarRankGroup group = new GuilWarRankGroup();
                group.InitGroup(NGUITools.AddChild(tableGuild.gameObject, guildTemp));
                guildRankList.Add(group);
            }
            guildRankList[i].SetGroupValue(PluginSingleton<GuildWarMgr>.Instance.guildRankList[i]);
        }
        
        for (int i = PluginSingleton<GuildWarMgr>.Instance.guildRankList.Count; i < guildRankList.Count; i++)
        {
            guildRankList[i].parent.SetActive(false);
        }
        tableGuild.Reposition();
    }
    
    /// <summary>
    /// Same pooling as S0a33_GuildRankList, applied to the single-player list, singleTemp and
    /// tableSingle.
    /// </summary>
    private void S0a34_PlayerRankList(CrystalNetClient.NetworkPacket _msg)
    {
        mySingleRank.text = PluginSingleton<GuildWarMgr>.Instance.mySingleRank > 0 ? GameMessage.GetLang("Rank")
                                 + PluginSingleton<GuildWarMgr>.Instance.mySingleRank : string.Empty;
        
        // With ruUIChange set, the rank goes in as a parameter of the GuildWarRanking format
        // string instead of being appended to the Rank text.
        if (PluginSingleton<VersionMgr>.Instance.ruUIChange)
        {
            mySingleRank.text = PluginSingleton<GuildWarMgr>.Instance.mySingleRank > 0 ? GameMessage.GetLang("GuildWarRanking",PluginSingleton<GuildWarMgr>.Instance.mySingleRank) : string.Empty;
        }
        for (int i = 0; i < PluginSingleton<GuildWarMgr>.Instance.singleRankList.Count; i++)
        {
            if (i >= singleRankList.Count)
            {
                SingleRankGroup group = new SingleRankGroup();
                group.InitGroup(NGUITools.AddChild(tableSingle.gameObject, singleTemp));
                singleRankList.Add(group);
            }
            singleRankList[i].SetGroupValue(PluginSingleton<GuildWarMgr>.Instance.singleRankList[i]);
        }

        for (int i = PluginSingleton<GuildWarMgr>.Instance.singleRankList.Count; i < singleRankList.Count; i++)
        {
            singleRankList[i].parent.SetActive(false);
        }
        tableSingle.Reposition();
    }
}


/// <summary>
/// One guild row: rank label or top-three sprite, guild icon, name with server number, per-quality
/// stronghold counts and total score.
/// </summary>
public class GuilWarRankGroup : UIGroup
{
    public Int64 sid;
    public UILabelEx ranking;
    public UISprite sptRanking;
    public UISprite guildIcon;
    public UILabelEx guildName;
    public UILabelEx score;
    public List<UIStrongHoldCount> qualityCounts = new List<UIStrongHoldCount>();
    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        ranking = _parent.GetChildControl<UILabelEx>("Lbl_Ranking");
        sptRanking = _parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
        guildIcon = _parent.GetChildControl<UISprite>("Spt_Icon");
        guildName = _parent.GetChildControl<UILabelEx>("Lbl_PlayerName");
        // Binds at most four count widgets, Score/Lbl_Point1 to Lbl_Point4, to the first four
        // entries of strongHoldQuality in its enumeration order; with fewer entries, fewer widgets
        // are bound.
        int qualityIndex = 1;
        qualityCounts.Clear();
        foreach (var kvp in RefGuildStrongHoldQuality.strongHoldQuality)
        {
            UIStrongHoldCount count = new UIStrongHoldCount();
            count.InitGroup(_parent.GetChildControl<Transform>("Score/Lbl_Point" + qualityIndex).gameObject, kvp.Value);
            qualityCounts.Add(count);
            if (qualityIndex == 4)
                break;
            qualityIndex++;
        }

        score = _parent.GetChildControl<UILabelEx>("Lbl_Score");
    }
    public  void SetGroupValue(GuildWarRankInfo _rankInfo)
    {
        // A null info zeroes sid, hides the row and clears it.
        sid = _rankInfo != null ? _rankInfo.sid : 0;
        parent.SetActive(_rankInfo != null);
        
        if (_rankInfo == null)
        {
            ClearGroup();
            return;
        }

        // Ranks 1 to 3 get an empty label and the matching ArenaRankIcon sprite; any rank above 3
        // shows the text from GetRankString over the ArenaRankBg sprite.
        ranking.text = _rankInfo.rank <= 3 ? string.Empty : GeneralDefine.GetRankString(_rankInfo.rank);
        
        RefIcon.SetSprite(sptRanking , _rankInfo.rank <= 3 ? ArenaMgr.ArenaRankIcon[_rankInfo.rank] : "ArenaRankBg");


 
        RefIcon.SetGuildIcon(guildIcon,_rankInfo.icon);
        guildName.text = string.Format("{0}({1})", _rankInfo.name,
            Singleton<LoginMgr>.Instance.GetServerNumber(_rankInfo.serverId));

        // Every known quality starts at 0, so qualities missing from the server's counts still
        // display 0 and the lookup for each bound widget finds a key; server entries then
        // overwrite by their type cast to StrongHoldQuality.
        Dictionary<StrongHoldQuality, int> intQuality = new Dictionary<StrongHoldQuality, int>();


        foreach (var kvp in RefGuildStrongHoldQuality.strongHoldQuality)
        {
            intQuality[kvp.Value.Quality] = 0;
        }

        for (int j = 0; j < _rankInfo.qualityCounts.Count; j++)
        {
            intQuality[(StrongHoldQuality)_rankInfo.qualityCounts[j].type] = _rankInfo.qualityCounts[j].count;
        }

        for (int i = 0; i < qualityCounts.Count; i++)
        {
            qualityCounts[i].SetGroupValue(intQuality[qualityCounts[i].strongHoldQuality.Quality]);
        }

        score.text = _rankInfo.score.ToString();
        // Eight-digit zero padding makes text order match rank order, e.g. rank 12 becomes
        // 00000012 and sorts before 00000100.
        parent.name = _rankInfo.rank.ToString("D8");
    }
}



/// <summary>
/// One player row built from an ArenaOpponentInfo: rank label or sprite, a UIPlayerGroup block, and
/// the score shown in Lbl_Number.
/// </summary>
public class SingleRankGroup : UIGroup
{
    public UILabelEx ranking;
    public UISprite sptRanking;
    public UILabelEx vitality;
    
    
    public UIPlayerGroup playerGroup = new UIPlayerGroup();

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        ranking = _parent.GetChildControl<UILabelEx>("Lbl_Ranking");
        sptRanking = _parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
        playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
        vitality = _parent.GetChildControl<UILabelEx>("Lbl_Record/Lbl_Number");
    }

    public void SetGroupValue(ArenaOpponentInfo _arenaInfo)
    {
        sid = _arenaInfo != null ? _arenaInfo.cid : 0;
        parent.SetActive(_arenaInfo != null);
        if (_arenaInfo == null)
        {
            return;
        }
        playerGroup.SetGroupValue(_arenaInfo);
        // Set replaces the click list rather than adding to it, so reusing the row on every
        // refresh leaves exactly one OnPlayerClick handler.
        EventDelegate.Set(playerGroup.groupButton.onClick, OnPlayerClick);

        ranking.text = _arenaInfo.ranking <= 3 ? string.Empty : GeneralDefine.GetRankString(_arenaInfo.ranking);

        RefIcon.SetSprite(sptRanking,_arenaInfo.ranking <= 3 ? ArenaMgr.ArenaRankIcon[_arenaInfo.ranking] : "ArenaRankBg");

        vitality.text = _arenaInfo.score.ToString();
    }

    public void OnPlayerClick()
    {
        // Opens the team view for the player last bound to playerGroup, cast back to
        // ArenaOpponentInfo, with TeamType.GuildWar.
        CheckOtherTeamWindow.instance.OpenAssignTeam((ArenaOpponentInfo)playerGroup.playerInfo , TeamType.GuildWar );
    }
}
