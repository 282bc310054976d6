/*
 * Shows one guild's battlefield points in the guild final. It displays the guild's name, its total
 * score from all players, three kill counters with the skill each has unlocked, and a scrollable
 * player ranking. OpenGuildBattleInfo must supply the GuildBattleInfo before the window opens,
 * because OnOpen draws from it at once. While open, the window listens for battlefield-info
 * packets (10, 81) and redraws on each successful reply. It stops listening in OnPreClose.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildWarFinalPointWindow : BaseWindowWrapper<GuildWarFinalPointWindow>
{
    private UIButton btnClose;
    private UIButton btnRecord;

    private UILabelEx pvpUnlockSkill;
    private UILabelEx multiUnlockSkill;
    private UILabelEx singleUnlockSkill;

    private UILabelEx guildName;
    private UILabelEx guildScore;
    private UILabelEx pvpKillCount;
    private UILabelEx multiKillCount;
    private UILabelEx singleKillCount;

    private GuildBattleInfo guildBattleInfo;

    /// <summary>
    /// Player ranking list whose entries open the clicked player's team.
    /// </summary>
    private PlayerRankList<GuildFinalPlayerGroup> scoreRank = new PlayerRankList<GuildFinalPlayerGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(btnClose.onClick, OnReturn);
        btnRecord = uiPrefab.GetChildControl<UIButton>("Btn_Record");
        EventDelegate.Add(btnRecord.onClick, ViewPointRecord);

        pvpUnlockSkill = uiPrefab.GetChildControl<UILabelEx>("Buff/Lbl_PVPUnlock");
        multiUnlockSkill = uiPrefab.GetChildControl<UILabelEx>("Buff/Lbl_MultiUnlock");
        singleUnlockSkill = uiPrefab.GetChildControl<UILabelEx>("Buff/Lbl_SingleUnlock");
        guildName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Title");
        guildScore = uiPrefab.GetChildControl<UILabelEx>("Container_PlayerInfo/Lbl_Score");
        pvpKillCount = uiPrefab.GetChildControl<UILabelEx>("Container_PlayerInfo/Lbl_HeroKill");
        multiKillCount = uiPrefab.GetChildControl<UILabelEx>("Container_PlayerInfo/Lbl_MultiKill");
        singleKillCount = uiPrefab.GetChildControl<UILabelEx>("Container_PlayerInfo/Lbl_SingleKill");
         
        scoreRank.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Player/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Player/Panel/UIGrid"));
        // Registers the scroll list's panel among this window's sub-panels.
        subUIPanels.Add(scoreRank.listPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // Registered here and unregistered in OnPreClose, so replies only refresh the window while
        // it is open.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 81, S0a51_BattlefieldInfo, false);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);

        // Reads the match type from GuildWarFinalWindow, so that window's matchTeamInfo must be
        // set before this one opens.
        PluginSingleton<GuildFinalMgr>.Instance.Send_QueryBattlefieldInfo(GuildWarFinalWindow.instance.matchTeamInfo.matchType);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // First draw uses the data already in guildBattleInfo. The query sent in OnPreOpen
        // triggers a second draw when its reply succeeds.
        RefreshWnd();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 81, S0a51_BattlefieldInfo);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void RefreshWnd()
    {
        List<ArenaOpponentInfo> rankList = guildBattleInfo.GetAllRank();
        GuildWarRankInfo guildInfo = PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(guildBattleInfo.guildId);

        // The total is the sum of every ranked player's score, each cast to int. For example,
        // players with 100, 250 and 50 give 350. An empty ranking gives 0.
        int totalScore = 0;
        for (int i = 0; i < rankList.Count; i++)
            totalScore += (int)rankList[i].score;

        guildName.text = guildInfo.name;
        guildScore.text = totalScore.ToString();
        string nonestr = GameMessage.GetLang("GuildFinal_NoneSkill");

        // Each of the three counters follows the same pattern. The text shows current count over
        // next threshold, for example 3 PvP kills with a next threshold of 5 reads "3/5". A level
        // above 0 shows the matching skill's description at that level. Otherwise the localized
        // none-skill text is shown.
        int unlockLevel = guildBattleInfo.GetPVPCountLevel();
        int nextPVPCount = guildBattleInfo.GetPVPNextCount();
        pvpKillCount.text = string.Format("{0}/{1}", guildBattleInfo.pvpCount, nextPVPCount);
        pvpUnlockSkill.text = unlockLevel >0 ? RefSkillInfo.GetRefSkillInfo(PluginSingleton<GeneralDefine>.Instance.GuildFinalPVPSkillID).GetSkillDesc(unlockLevel) : nonestr;
        unlockLevel = guildBattleInfo.GetMultiCountLevel();
        int nextMultiCount = guildBattleInfo.GetMultiNextCount();
        multiKillCount.text = string.Format("{0}/{1}", guildBattleInfo.multiTrialCount, nextMultiCount);
        multiUnlockSkill.text = unlockLevel >0 ? RefSkillInfo.GetRefSkillInfo(PluginSingleton<GeneralDefine>.Instance.GuildFinalMultiSkillID).GetSkillDesc(unlockLevel) : nonestr;
        unlockLevel = guildBattleInfo.GetSingleCountLevel();
        int nextSingleCount = guildBattleInfo.GetSingleNextCount();
        singleKillCount.text = string.Format("{0}/{1}", guildBattleInfo.singleTrialCount, nextSingleCount);
        singleUnlockSkill.text = unlockLevel >0 ? RefSkillInfo.GetRefSkillInfo(PluginSingleton<GeneralDefine>.Instance.GuildFinalSingleSkillID).GetSkillDesc(unlockLevel) : nonestr;

        scoreRank.RefreshListView(rankList);
    }

    void ViewPointRecord()
    {
        // Opens the log window first, then requests this guild's point fight records for the
        // current match.
        BaseWindowWrapper<GuildWarFinalLogWindow>.Open();
        PluginSingleton<GuildFinalMgr>.Instance.Send_PointFightRecords(GuildWarFinalWindow.instance.matchTeamInfo.matchType, guildBattleInfo.guildId);
    }

    /// <summary>
    ///获取战场战报信息
    /// </summary>
    void S0a51_BattlefieldInfo(CrystalNetClient.NetworkPacket _msg)
    {
        // Only the result code is checked here. On SUCCESS the window redraws from
        // guildBattleInfo, and any other result leaves the display unchanged.
        c2g.S_GuildFinals_BattlefieldInfo.data rsp = _msg.GetPacketData<c2g.S_GuildFinals_BattlefieldInfo.data>();

        if (rsp.res == core.ProtoEnum.GeneralErrorResult.SUCCESS)
        {
            RefreshWnd();
        }
    }

    public void OpenGuildBattleInfo(GuildBattleInfo _battleInfo)
    {
        // Must be assigned before opening, because OnOpen calls RefreshWnd, which reads this field
        // without a null check.
        guildBattleInfo = _battleInfo;
        WindowManager.Instance.OpenAndRecordAllOpen<GuildWarFinalPointWindow>(this);
    }
}
