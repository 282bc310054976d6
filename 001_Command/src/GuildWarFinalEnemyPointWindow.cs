/*
 * Shows one enemy guild in the guild final, together with the local player's score and rank, the
 * player's own guild buffs, the player's arena team, the PvP cooldown, and a scrolling ranked list
 * of enemy players with challenge buttons. Callers pass the target through PrepareAttackGuild,
 * which stores the GuildBattleInfo before opening the window so RefreshWnd can read it. OnPreOpen
 * registers two protocol handlers and a per-frame time refresh, then sends both queries; their
 * replies rerun RefreshWnd, and OnPreClose removes what OnPreOpen added. EnemyPlayerList recycles
 * scroll rows through UIWrapItem and binds one EnemyPlayerGroup per data index.
 */
using c2g;
using core;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 联军争霸敌对据点界面
/// </summary>
public class GuildWarFinalEnemyPointWindow : BaseWindowWrapper<GuildWarFinalEnemyPointWindow>
{
    private UIButton btnClose;
    private UIButton btnRecord;
    private UILabelEx guildName;
    private UILabelEx score;
    private UILabelEx rank;
    private UILabelEx winTimes;
    private UILabelEx fightCD;
    private UILabelEx fightTip;
    private UILabelEx buffContent;
    private UIButton changeTeam;

    /// <summary>
    /// Shows the local player's arena team, filled in RefreshWnd.
    /// </summary>
    private UITeamDataGroup teamView = new UITeamDataGroup();
    private EnemyPlayerList enemyList = new EnemyPlayerList();

    /// <summary>
    /// 敌对阵营信息
    /// </summary>
    private GuildBattleInfo guildBattleInfo;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(btnClose.onClick, OnReturn);
        btnRecord = uiPrefab.GetChildControl<UIButton>("Btn_Record");
        EventDelegate.Add(btnRecord.onClick, ViewPointRecord);

        guildName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Title");
        score = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_Score");
        rank = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_Rank");
        winTimes = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_WinTime");
        fightTip = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_Tip");
        fightCD = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_LoseCD");
        buffContent = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_Buff");

        teamView.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Team").gameObject);
        changeTeam = uiPrefab.GetChildControl<UIButton>("Container_Team/Btn_Exange");
        EventDelegate.Add(changeTeam.onClick, DefaultOpen.OpenArenaTeamWindow);

        enemyList.Init(uiPrefab.GetChildControl<UIPanel>("UISv_Player/Panel"), uiPrefab.GetChildControl<UIWrapItem>("UISv_Player/Panel/UIGrid"));
        subUIPanels.Add(enemyList.listPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // RefreshTime runs on every WindowManager update while the window is open.
        EventDelegate.Add(WindowManager.Instance.onUpdate, RefreshTime);
        // Handlers are registered before the queries below are sent, so the replies reach this
        // window.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 82, S0a52_ChallengeInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 81, S0a51_BattlefieldInfo, false);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
        PluginSingleton<GuildFinalMgr>.Instance.Send_QueryChallengeInfo();
        // The match type comes from GuildWarFinalWindow's matchTeamInfo, so that window's data
        // must already be set.
        PluginSingleton<GuildFinalMgr>.Instance.Send_QueryBattlefieldInfo(BaseWindowWrapper<GuildWarFinalWindow>.instance.matchTeamInfo.matchType);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshWnd();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(WindowManager.Instance.onUpdate, RefreshTime);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 82, S0a52_ChallengeInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 81, S0a51_BattlefieldInfo);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// 刷新界面显示
    /// </summary>
    private void RefreshWnd()
    {
        // Battlefield data is read from GuildWarFinalWindow, not stored on this window.
        GuildBattlefield BattlefieldInfo = BaseWindowWrapper<GuildWarFinalWindow>.instance.battlefieldInfo;
        List<ArenaOpponentInfo> rankList = BattlefieldInfo.GetAllRank();

        // The first entry with isSelf fills score and rank; if none matches, the labels keep their
        // earlier text.
        for (int i = 0; i < rankList.Count; i++)
        {
            ArenaOpponentInfo player = rankList[i];
            if (player.isSelf)
            {
                score.text = player.score.ToString();
                rank.text = player.ranking.ToString();
                break;
            }
        }

        // The title is the enemy guild's name, looked up by the guild id stored in
        // PrepareAttackGuild.
        GuildWarRankInfo guildInfo = PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(guildBattleInfo.guildId);
        guildName.text = guildInfo.name;

        // guildBattle is the player's own side, chosen by matching attacker or defender id against
        // the player's guild id, so the buffs below describe the player's own guild.
        GuildBattleInfo guildBattle = null;
        if (BattlefieldInfo.attackGuild.guildId == PluginSingleton<GuildMgr>.Instance.longGuildId)
        {
            guildBattle = BattlefieldInfo.attackGuild;
        }
        else if (BattlefieldInfo.defendGuild.guildId == PluginSingleton<GuildMgr>.Instance.longGuildId)
        {
            guildBattle = BattlefieldInfo.defendGuild;
        }

        // A level of 0 means no buff of that kind; otherwise the skill's description at that level
        // is used.
        int level = guildBattle.GetMultiCountLevel();
        string multiDesc = level > 0 ? RefSkillInfo.GetRefSkillInfo(PluginSingleton<GeneralDefine>.Instance.GuildFinalMultiSkillID).GetSkillDesc(level) : string.Empty;
        level = guildBattle.GetSingleCountLevel();
        string singleDesc = level > 0 ? RefSkillInfo.GetRefSkillInfo(PluginSingleton<GeneralDefine>.Instance.GuildFinalSingleSkillID).GetSkillDesc(level) : string.Empty;
        // A newline is inserted only when both texts exist; with only one, that text stands alone,
        // and with neither, the GuildFinal_NoneSkill text is shown.
        string space = string.IsNullOrEmpty(multiDesc) || string.IsNullOrEmpty(singleDesc) ? string.Empty : "\n";

        buffContent.text = string.IsNullOrEmpty(multiDesc) && string.IsNullOrEmpty(singleDesc) ?
            GameMessage.GetLang("GuildFinal_NoneSkill") : singleDesc + space + multiDesc;

        teamView.SetGroupValue(PluginSingleton<CardTeamMgr>.Instance.arenaTeam);
        // The list shows the enemy guild's ranking, not the battlefield ranking read above.
        enemyList.RefreshListView(guildBattleInfo.GetAllRank());
    }

    /// <summary>
    /// 刷新时间显示
    /// </summary>
    private void RefreshTime()
    {
        // Seconds left equal pvpCDTime minus local now. A positive value shows the countdown; zero
        // or below shows the tip and executes PVPDueTimeCall on every update for as long as the
        // cooldown stays expired.
        double residueTime = PluginSingleton<GuildFinalMgr>.Instance.pvpCDTime.Subtract(System.DateTime.Now).TotalSeconds;
        fightCD.gameObject.SetActive(residueTime > 0);
        fightTip.gameObject.SetActive(residueTime <= 0);
        if (residueTime <= 0)
        {
            EventDelegate.Execute(PluginSingleton<GuildFinalMgr>.Instance.PVPDueTimeCall);
        }
        else
        {
            fightCD.text = TimeUtil.SecondsToTime_Twe(residueTime);
        }
        // Shows wins over the challenge limit, e.g. 2 wins against a limit of 5 reads "2/5".
        winTimes.text = string.Format("{0}/{1}", PluginSingleton<GuildFinalMgr>.Instance.winTimes, PluginSingleton<GeneralDefine>.Instance.GuildFinalPVPChallengeTime);
    }

    /// <summary>
    /// 查看据点战报
    /// </summary>
    private void ViewPointRecord()
    {
        // Opens the log window, then requests the records for this match type and enemy guild.
        BaseWindowWrapper<GuildWarFinalLogWindow>.Open();
        PluginSingleton<GuildFinalMgr>.Instance.Send_PointFightRecords(BaseWindowWrapper<GuildWarFinalWindow>.instance.matchTeamInfo.matchType, guildBattleInfo.guildId);
    }

    /// <summary>
    /// Any challenge info reply refreshes time and window without reading the packet.
    /// </summary>
    private void S0a52_ChallengeInfo(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshTime();
        RefreshWnd();
    }

    private void S0a51_BattlefieldInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_GuildFinals_BattlefieldInfo.data result = _msg.GetPacketData<S_GuildFinals_BattlefieldInfo.data>();
        // A battlefield reply refreshes the window only when the result is SUCCESS.
        if (result.res == core.ProtoEnum.GeneralErrorResult.SUCCESS)
        {
            RefreshWnd();
        }
    }

    public void PrepareAttackGuild(GuildBattleInfo _battleInfo)
    {
        // Stored before opening so RefreshWnd, run from OnOpen, sees the target guild.
        guildBattleInfo = _battleInfo;
        WindowManager.Instance.OpenAndRecordAllOpen<GuildWarFinalEnemyPointWindow>(this);
    }

    /// <summary>
    /// A recycled scroll list: rankDatas holds the sorted data, and rankListView holds one group
    /// per data index.
    /// </summary>
    public class EnemyPlayerList
    {
        public UIPanel listPanel;
        public UIWrapItem wrapGrid;

        public string languageKey;
        private List<ArenaOpponentInfo> rankDatas = new List<ArenaOpponentInfo>();
        private List<EnemyPlayerGroup> rankListView = new List<EnemyPlayerGroup>();

        public void Init(UIPanel _panel, UIWrapItem _wrapGrid)
        {
            // With a null panel it logs and returns without hooking updateItem.
            if (_panel == null)
            {
                Debug.LogError("列表panel不存在或查找层级错误");
                return;
            }

            listPanel = _panel;
            wrapGrid = _wrapGrid;

            wrapGrid.updateItem = UpdateScrollView;
        }

        /// <summary>
        /// 刷新滚动列表
        /// </summary>
        public void RefreshListView(List<ArenaOpponentInfo> _rankDatas)
        {
            // The caller's list is copied before sorting, so its order is left unchanged.
            rankDatas = new List<ArenaOpponentInfo>(_rankDatas);
            rankDatas.Sort(ArenaOpponentInfo.Sort);

            wrapGrid.allItemCount = rankDatas.Count;
            // rankListView only grows and is reused across refreshes; e.g. 5 rows and then 3 still
            // leave 5 groups.
            for (int i = 0; i < _rankDatas.Count; i++)
            {
                if (i >= rankListView.Count)
                {
                    EnemyPlayerGroup temp = new EnemyPlayerGroup();
                    rankListView.Add(temp);
                }
            }
            wrapGrid.ResetPosition();
        }

        private void UpdateScrollView(GameObject _item, int _oldIndex, int _curIndex)
        {
            // Recycled items past the data count are skipped.
            if (_curIndex >= rankDatas.Count)
            {
                return;
            }

            var temp = rankListView[_curIndex];
            ArenaOpponentInfo memberInfo = rankDatas[_curIndex];

            // InitGroup runs on each recycle because the same group may be bound to a different
            // item object; its handlers use EventDelegate.Set, so they replace rather than stack.
            temp.InitGroup(_item);
            temp.SetGroupValue(memberInfo);
        }
    }

    /// <summary>
    /// One enemy row, with rank, player panel, score, power and challenge button.
    /// </summary>
    public class EnemyPlayerGroup : UIGroup
    {
        private UILabelEx ranking;
        private UISprite sptRanking;
        private UIPlayerGroup playerGroup = new UIPlayerGroup();
        private UILabelEx score;
        private UILabelEx fightPower;
        private UIButton challenge;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            ranking = _parent.GetChildControl<UILabelEx>("Lbl_Ranking");
            sptRanking = _parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
            playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);

            score = _parent.GetChildControl<UILabelEx>("Lbl_Score");
            fightPower = _parent.GetChildControl<UILabelEx>("Lbl_FightPower");
            challenge = _parent.GetChildControl<UIButton>("Btn_Challenge");
            EventDelegate.Set(challenge.onClick, OnChallengeClick);

            // Pressing the player panel shows the opponent's team tooltip, and releasing it hides
            // the tooltip.
            EventDelegate.Set(playerGroup.groupButton.onPress, ViewOpponentTeam);
            EventDelegate.Set(playerGroup.groupButton.onRelease, HideTeamTips);
        }

        public void SetGroupValue(ArenaOpponentInfo _arenaInfo)
        {
            sid = _arenaInfo != null ? _arenaInfo.cid : 0;
            parent.SetActive(_arenaInfo != null);
            if (_arenaInfo == null)
            {
                return;
            }

            // Ranks 1 to 3 use the icon from ArenaRankIcon indexed by ranking with an empty label;
            // higher ranks show text, and the sprite is hidden below.
            ranking.text = _arenaInfo.ranking <= 3 ? string.Empty : GeneralDefine.GetRankString(_arenaInfo.ranking);
            RefIcon.SetSprite(sptRanking, _arenaInfo.ranking <= 3 ? ArenaMgr.ArenaRankIcon[_arenaInfo.ranking] : "ArenaRankBg");
            playerGroup.SetGroupValue(_arenaInfo);
            playerGroup.groupButton.onClick.Clear();

            score.text = GameMessage.GetLang("TrailScore") + ":" + _arenaInfo.score;
            fightPower.text = GameMessage.GetLang("$Win_CardTeam_Power") + ":" + _arenaInfo.fightPower;
            // Enabled from the cooldown at bind time only, so OnChallengeClick checks the time
            // again.
            challenge.isEnabled = PluginSingleton<GuildFinalMgr>.Instance.pvpCDTime <= System.DateTime.Now;

            sptRanking.gameObject.SetActive(_arenaInfo.ranking <= 3);
        }

        private void ViewOpponentTeam()
        {
            // If both cached team and arena info exist, the tooltip shows; otherwise a query is
            // sent and this method is added to GetPlayerInfoCall as a one-shot so it reruns when
            // the reply arrives.
            CardTeamData teamData = Singleton<OtherPlayerMgr>.Instance.GetCardTeamData(playerGroup.playerInfo.serverId, sid, TeamType.Arena, true);
            ArenaInfo arenaInfo = Singleton<OtherPlayerMgr>.Instance.GetArenaInfo(playerGroup.playerInfo.serverId, sid);
            if (teamData != null && arenaInfo != null)
            {
                Singleton<TeamToolTips>.Instance.ShowTeamTips(playerGroup.parent, UIWidget.Pivot.Top, teamData, arenaInfo, false);
            }
            else
            {
                Singleton<OtherPlayerMgr>.Instance.Send_QueryOtherPlayerInfo(playerGroup.playerInfo.serverId, sid, TeamType.Arena);
                EventDelegate.Add(Singleton<OtherPlayerMgr>.Instance.GetPlayerInfoCall, ViewOpponentTeam, true);
            }
        }

        private void HideTeamTips()
        {
            Singleton<TeamToolTips>.Instance.HideToolTips();
            // Removing the pending callback on release keeps a late reply from showing the tooltip
            // after release.
            EventDelegate.Remove(Singleton<OtherPlayerMgr>.Instance.GetPlayerInfoCall, ViewOpponentTeam);
        }

        /// <summary>
        /// 挑战对手
        /// </summary>
        private void OnChallengeClick()
        {
            double residueTime = PluginSingleton<GuildFinalMgr>.Instance.pvpCDTime.Subtract(System.DateTime.Now).TotalSeconds;

            if (residueTime <= 0)
            {
                // The enemy guild id is read through the window's static instance, since this
                // nested group holds no reference to it.
                Singleton<ArenaCombatMgr>.Instance.Send_BeginGuildFinalFight(instance.guildBattleInfo.guildId, playerGroup.playerInfo.serverId, sid);
            }
            else
            {
                GameMessage.ShowMessage("GuildFinal_LoseCD");
            }
        }
    }
}
