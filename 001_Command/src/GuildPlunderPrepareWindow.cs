/*
 * Shows the preparation screen before a guild-war attack on one stronghold, and either starts the
 * fight or backs out of it. OpenPlunderPrepare looks up the stronghold and stores it in the static
 * strongHoldInfo. From the garrison count it picks the static type, then opens the window, and
 * OnOpen builds the team, point details and guild ranking from GuildWarMgr state. In Plunder mode
 * a per-frame countdown on WindowManager.onUpdate leaves the window once the prepare time runs
 * out, and OnReturn unhooks that countdown. BeginFight asks for confirmation if the team is
 * incomplete, then RecordFightData resets the fight bookkeeping and sends the begin-fight request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using c2g;


/// <summary>
/// 出击队伍窗口
/// </summary>
public class GuildPlunderPrepareWindow : BaseWindowWrapper<GuildPlunderPrepareWindow>
{
    private UIButton                   btnClose;                   //关闭按钮
    private UILabelEx                  pointName;                  //据点名称
    private UILabelEx                  explain;                    //据点介绍
    private UIButton                   beginFight;                 //开始战斗
    //防守队
    private UIPlayerGroup              playerGroup                 = new UIPlayerGroup();
    private UIProgressBar              progress;                   //血量进度
    private UILabelEx                  percent;                    //血量百分比
    private UILabelEx                  prepareTime;                //备战时间
    //据点信息
    private UISprite                   rewardIcon;                 //奖励图标
    private UILabelEx                  rewardCount;                //奖励数量
    //据点简介
    private UITexture                  avatar;                     //模型
    private ModelPreview               preview;                    //模型预览
    //公会排名
    private List<GuildRankGroup>       signupGuildList             = new List<GuildRankGroup>();//公会积分组列表
    private UIPanel                    rankPanel;                  //排名面板
    private UITable                    rankTable;                  //排名组
    private UIScrollView               rankScroll;                 //排名组滚动
    private GameObject                 rankPrefab;                 //排名预制组
    private UILabelEx                  viewMyRank;                 //查看我的排名
    //出战队伍
    private UITeamDataGroup            teamView                    = new UITeamDataGroup();//队伍展示组            
    private UIButton                   changeTeam;                 //更换队伍
    //类型
    public enum PointType{
        Plunder,                        //先占
        EmptyFight,                     //空城战
        Normal,
}
    /// <summary>
    /// Static and shared with GuildRankGroup; OpenPlunderPrepare must set it before the window
    /// opens, because OnOpen, OnReturn and both refresh methods branch on it.
    /// </summary>
    public static PointType type;       //据点类型

    /// <summary>
    /// Set only on the Plunder path of OpenPlunderPrepare; CutDownTime compares it to the clock
    /// every frame.
    /// </summary>
    private DateTime                dueTime;                    //倒计时

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        //关闭按钮
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        //据点名称
        pointName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Title");
        //据点介绍
        explain = uiPrefab.GetChildControl<UILabelEx>("Lbl_Explain");
        //开始战斗
        beginFight = uiPrefab.GetChildControl<UIButton>("Btn_Fight");
        //退出备战槽
        EventDelegate.Add(btnClose.onClick, OnReturn);
        //出击
        EventDelegate.Add(beginFight.onClick, BeginFight);
        //玩家数据
        playerGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Defend").gameObject);
        progress = uiPrefab.GetChildControl<UIProgressBar>("Container_Defend/UIPrg_Hp");
        percent = uiPrefab.GetChildControl<UILabelEx>("Container_Defend/UIPrg_Hp/Lbl_Content");
        prepareTime = uiPrefab.GetChildControl<UILabelEx>("Container_Defend/Lbl_Time");
        //奖励
        rewardIcon = uiPrefab.GetChildControl<UISprite>("Lbl_Reward/Spt_Icon");
        rewardCount = uiPrefab.GetChildControl<UILabelEx>("Lbl_Reward");

        //头像
        avatar = uiPrefab.GetChildControl<UITexture>("Tex_BossBg");

        //claer
        signupGuildList.Clear();
        //公会排名
        rankPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel");
        rankTable = uiPrefab.GetChildControl<UITable>("UISv_Rank/Panel/UIGrid");
        rankScroll = uiPrefab.GetChildControl<UIScrollView>("UISv_Rank/Panel");
        rankPrefab = uiPrefab.GetChildControl<Transform>("UISv_Rank/Panel/Prefab_Temp").gameObject;
        // The row template stays hidden; rows cloned from it are made visible by
        // GuildRankGroup.SetGroupValue when they get data.
        rankPrefab.SetActive(false);

        viewMyRank = uiPrefab.GetChildControl<UILabelEx>("UISv_Rank/Lbl_Info");

        //换队
        changeTeam = uiPrefab.GetChildControl<UIButton>("Btn_Exange");
        // The change-team button opens the normal team window directly; teamView is refilled from
        // normalTeam on the next OnOpen.
        EventDelegate.Add(changeTeam.onClick, DefaultOpen.OpenNormalTeamWindow);
        
        //队伍组
        teamView.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Team").gameObject);
        subUIPanels.Add(rankPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Packets 10/16 and 10/17 both lead to RefreshWarState; these registrations must stay
        // paired with the UnregisterHandler calls in OnPreClose.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 16, RefreshWarState, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 17, RefreshWarState, false);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // RefreshPointInfo and RefreshDamageRank read strongHoldInfo and type, which
        // OpenPlunderPrepare sets before opening.
        teamView.SetGroupValue(PluginSingleton<CardTeamMgr>.Instance.normalTeam);
        RefreshPointInfo();
        RefreshDamageRank();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 16, RefreshWarState);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 17, RefreshWarState);
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Hides any defender tooltip still shown by ViewDefenderTeam, then releases the monster
        // preview built in EmptyFight mode.
        Singleton<GuildWarTeamTips>.Instance.HideToolTips();
        //销毁此次打开的模型        
        ModelPreviewManager.Instance.DestroyModelPreview(preview
                                                         ,avatar.gameObject
                                                         ,avatar);
    }

    public override void OnReturn()
    {
        base.OnReturn();
        // Plunder drops the recorded team and tells the server it is leaving preparation for this
        // stronghold; EmptyFight and Normal send nothing.
        switch(type)
        {
            case PointType.Plunder:
                {
                    //丢弃占领
                    PluginSingleton<CardTeamMgr>.Instance.normalTeam.ResetTeamRecord();
                    PluginSingleton<GuildWarMgr>.Instance.Send_ExitPlunderPrepare(strongHoldInfo.id);
                }
                break;
			case PointType.EmptyFight:
				{
                    //不用发送协议
				}
				break;
        }
        // The countdown is unhooked in every mode, including when CutDownTime itself calls
        // OnReturn, so it stops firing after the window leaves.
        EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDownTime);
    }
    
    /// <summary>
    /// 刷新据点信息
    /// </summary>
    void RefreshPointInfo()
    {
        RefLevel refLevel = null;
        
        // The defender container is only shown when the stronghold has a garrison.
        playerGroup.parent.SetActive(type == PointType.Plunder); 

        switch (type)
        {
            case PointType.Plunder:
                {
                    ArenaOpponentInfo stration = PluginSingleton<GuildWarMgr>.Instance.defender;
                    playerGroup.SetGroupValue(stration);
                    // Tapping the defender does nothing; pressing shows the team tooltip and
                    // releasing hides it. EventDelegate.Set replaces the earlier delegates, so
                    // reopening does not stack handlers.
                    playerGroup.groupButton.onClick.Clear();
                    EventDelegate.Set(playerGroup.groupButton.onPress, ViewDefenderTeam);
                    EventDelegate.Set(playerGroup.groupButton.onRelease, Singleton<GuildWarTeamTips>.Instance.HideToolTips);                                        


                    //贪吃哦get血量
                    float hpSum = 0.0f;
                    float totalNum = 0.0f;
                    //记录战
                    List<CardInfo> recordBattleList = PluginSingleton<GuildWarMgr>.Instance.defenderTeam.recordBattle;
                    for (int i = 0; i < recordBattleList.Count; i++)
                    {
                        GuildWarCardInfo cardInfo = recordBattleList[i] as GuildWarCardInfo;
                        if (null == cardInfo)
                            continue;
                        totalNum += 1.0f;
                        if (cardInfo.curHp != 0)
                        {
                            // A negative curHp is the same -1 that RecordFightData writes as the
                            // starting curHp into teamHpList.
                            hpSum += cardInfo.curHp < 0 //负一 1 
                                    ? 1.0f 
                                    : ((float)cardInfo.curHp / (float)cardInfo.maxHp);
                        }
                    }
                    //记录预
                    List<CardInfo> recordReserveList = PluginSingleton<GuildWarMgr>.Instance.defenderTeam.recordReserve;
                    // The reserve cards follow the same health rule and add to the same totals.
                    for (int i = 0; i != recordReserveList.Count; ++i)
                    {
                        GuildWarCardInfo cardInfo = recordReserveList[i] as GuildWarCardInfo;
                        if (null == cardInfo)
                            continue;
                        totalNum += 1.0f;
                        if (cardInfo.curHp != 0)
                        {
                            hpSum += cardInfo.curHp < 0 //负一 1 
                                    ? 1.0f 
                                    : ((float)cardInfo.curHp / (float)cardInfo.maxHp);
                        }
                    }

                    float fRatio = hpSum / totalNum;
                    progress.value = fRatio;
                    // {0:P2} multiplies by 100 and keeps two decimals, so 0.5 is shown as 50.00%.
                    percent.text = string.Format("{0:P2}", fRatio);

                    //关卡Id
                    refLevel = RefLevel.GetRefLevel(strongHoldInfo.strongHold.PlunderLevelID);
                }
                break;
            case PointType.EmptyFight:
                {
                    refLevel = RefLevel.GetRefLevel(strongHoldInfo.strongHold.EmptyLevelID);
                    // Only EmptyFight shows a model, taken from the level's first monster. The old
                    // preview is destroyed before a new one is built, and the avatar's click and
                    // drag go to the new preview.
                    if( null!=refLevel &&
                        refLevel.Monsters.Count > 0)
                    {
                        //关卡模型 目前第一个出现的怪物
                        RefCard refCard = RefCard.GetCardData(refLevel.Monsters[0]);
                        ModelPreviewManager.Instance.DestroyModelPreview(preview, avatar.gameObject, avatar);
                        preview = null;
                        preview = ModelPreviewManager.Instance.CreateModelPreview(refCard, avatar, null, false, false, false);
                        if (preview != null)
                        {
                            UIEventListener.Get(avatar.gameObject).onClick = preview.ClickAvatar;
                            UIEventListener.Get(avatar.gameObject).onDrag = preview.DragAvatar;
                        }
                    }
                }
                break;
        }

        //据点名
        pointName.text = strongHoldInfo.strongHold.GetName() + string.Format("({0})", strongHoldInfo.strongHoldQuality.Score + GameMessage.GetLang("$Win_Act_Divination_Score"));
        if (PluginSingleton<VersionMgr>.Instance.ruSpaceReplace)
        {
            pointName.text = strongHoldInfo.strongHold.GetName() + string.Format("({0})", strongHoldInfo.strongHoldQuality.Score + " " + GameMessage.GetLang("$Win_Act_Divination_Score"));
        }
        //据点简介
        explain.text = refLevel.GetIntro();

        //挑战次数
        beginFight.isEnabled = PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.DRVT_GUILD_BATTLE_CHALLENGE_COUNT) < PluginSingleton<GeneralDefine>.Instance.GuildWarDailyChallengeCount;
        //声望奖励
        List<RewardStruct> lstReward = RefReward.GetRewardList(strongHoldInfo.strongHoldQuality.RewardID);
        // The loop breaks after the first entry, so only the first reward is shown; an empty list
        // leaves the icon and text as they were.
        for (int i = 0; i < lstReward.Count; ++i)
        {
            RewardStruct reward = lstReward[i];
            RefIcon.SetSprite(rewardIcon, RefUniformItem.GetItemIconID(reward.ItemType, reward.ItemID));
            //积分获得表述
            rewardCount.text = GameMessage.GetLang("$GuildWar_OwnReward", reward.count);
            break;
        }
    }


    

    /// <summary>
    /// 刷新伤害排行
    /// </summary>
    void RefreshDamageRank()
    {
        // The row pool only grows: missing rows are cloned from rankPrefab, and rows beyond the
        // current guild count are hidden. myRank stays 0 unless an entry's sid matches the
        // player's guild id.
        int guildCount = PluginSingleton<GuildWarMgr>.Instance.plunderGuildList.Count;
        int myRank = 0;
        for (int i = 0; i < guildCount; ++i)
        {
            if (signupGuildList.Count <= i)
            {
                GuildRankGroup groupView = new GuildRankGroup();
                groupView.InitGroup(NGUITools.AddChild(rankTable.gameObject, rankPrefab));
                signupGuildList.Add(groupView);
            }
            if (PluginSingleton<GuildWarMgr>.Instance.plunderGuildList[i].sid == PluginSingleton<GuildMgr>.Instance.longGuildId)
            {
                myRank = PluginSingleton<GuildWarMgr>.Instance.plunderGuildList[i].rank;
            }
            // Passing type lets each row choose between the damage-rank layout and the owner-guild
            // layout.
            signupGuildList[i].SetGroupValue(PluginSingleton<GuildWarMgr>.Instance.plunderGuildList[i],type);
        }
        for (int i = guildCount; i < signupGuildList.Count; i++)
        {
            signupGuildList[i].parent.SetActive(false);
        }

        // A rank of 0 leaves the label empty. In Plunder mode the label is overwritten with the
        // owner guild and its server number.
        viewMyRank.text = myRank != 0 ? GameMessage.GetLang("Rank") + myRank : string.Empty;
        if (type == PointType.Plunder) //有驻守的据点，显示地主
        {
            viewMyRank.text = GameMessage.GetLang("$GuildWarSign_Master", strongHoldInfo.ownerGuildName + string.Format("({0})",Singleton<LoginMgr>.Instance.GetServerNumber(strongHoldInfo.serverId)));
        }
        // The rows are laid out first and the scroll view is reset afterwards, so the list starts
        // at its start position after a refresh.
        rankTable.Reposition();
        rankScroll.ResetPosition();

      
    }

    /// <summary>
    /// Runs every frame in Plunder mode; at zero or fewer remaining seconds it calls OnReturn,
    /// which removes this handler.
    /// </summary>
    void CutDownTime()
    {       
        var remainTime = dueTime.Subtract(DateTime.Now).TotalSeconds;
        prepareTime.text = TimeUtil.SecondsToTime_One(remainTime);
        if (remainTime <= 0)
        {
            OnReturn();
        }
    }

    void ViewDefenderTeam()
    {
        // The tooltip is anchored to the top of the defender container and shows the defender
        // player and their team.
        Singleton<GuildWarTeamTips>.Instance.ShowTeamTips(playerGroup.parent, 
                                                          UIWidget.Pivot.Top, 
                                                          PluginSingleton<GuildWarMgr>.Instance.defenderTeam, 
                                                          PluginSingleton<GuildWarMgr>.Instance.defender,
                                                          false);
    }

    void BeginFight()
    {
        // An incomplete team triggers a prompt: its first callback does nothing and the second
        // goes on to RecordFightData; a full team goes on directly.
        if(PluginSingleton<CardTeamMgr>.Instance.normalTeam.CheckTeamNotFull())
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("WaringNotFull")
                                                                              ,GameMessage.GetLang("Cancel")
                                                                              ,GameMessage.GetLang("Accept")
                                                                              ,UnityEngineExtends.DoNothing
                                                                              ,RecordFightData);
        }
        else
        {
            RecordFightData();
        }
    }

    void RecordFightData()
    {
        var lessSecs = PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.stageDueTime.Subtract(DateTime.Now);
        // Starting is refused when fewer than 3 minutes remain before the stage's due time; for
        // example, 2.5 minutes left shows the calculating message and sends nothing.
        if (lessSecs.TotalMinutes < 3)
        {
            GameMessage.ShowMessage("GuildWar_Calculate");
            return;
        }

        // The prepare countdown is stopped so it cannot call OnReturn while the fight request is
        // pending.
        EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDownTime);
        PluginSingleton<GuildWarMgr>.Instance.fightCount = 0; 
        // Clearing teamHpList here also keeps the keyed Add calls below from meeting entries left
        // over from an earlier fight.
        PluginSingleton<GuildWarMgr>.Instance.teamHpList.Clear();
        PluginSingleton<GuildWarMgr>.Instance.damageRecordList.Clear();
        PluginSingleton<GuildWarMgr>.Instance.prize.Clear();
        PluginSingleton<GuildWarMgr>.Instance.activity = 0;

        // Battle slots 0 to 3 and reserve slots 0 to 2 are read. Each filled slot adds an entry
        // keyed by the card's sId, with energy 0 and curHp -1.
        for (int i = 0; i < 4; ++i)
        {
            if (null == PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle[i])
                continue;
            core.TDMineInfo.tdCardInfo cardHp = new core.TDMineInfo.tdCardInfo();
            cardHp.curEnergy = 0;
            cardHp.curHp = -1;
            cardHp.sid = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle[i].sId;
            PluginSingleton<GuildWarMgr>.Instance.teamHpList.Add(cardHp.sid, cardHp);
        }
        for (int i = 0; i < 3; ++i)
        {
            if (null == PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordReserve[i])
                continue;
            core.TDMineInfo.tdCardInfo cardHp = new core.TDMineInfo.tdCardInfo();
            cardHp.curEnergy = 0;
            cardHp.curHp = -1;
            cardHp.sid = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordReserve[i].sId;
            PluginSingleton<GuildWarMgr>.Instance.teamHpList.Add(cardHp.sid, cardHp);
        }

        // The request is sent only after all the fight bookkeeping above has been reset.
        Singleton<ArenaCombatMgr>.Instance.Send_BeginPlunderFight(strongHoldInfo.id);
    }
    
    void RefreshWarState(CrystalNetClient.NetworkPacket _msg)
    {
        // The packet itself is ignored; only the shared war state is checked, and reaching
        // StageStart closes the preparation.
        if (PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.StageStart)
        {
            OnReturn();
        }
    }

    public void OpenPlunderPrepare(int _id)
    {
        // A garrison count above 0 (e.g. 3) gives Plunder, with a countdown of GuildWarPrepareTime
        // seconds hooked before opening; 0 or less gives EmptyFight with no countdown.
        strongHoldInfo = PluginSingleton<GuildWarMgr>.Instance.GetStrongHoldInfo(_id);
        if (strongHoldInfo.garrisonCount > 0)
        {           
            //设置倒计时
            dueTime = DateTime.Now.AddSeconds(PluginSingleton<GeneralDefine>.Instance.GuildWarPrepareTime);
            type = PointType.Plunder;
            EventDelegate.Add(WindowManager.Instance.onUpdate, CutDownTime);
            WindowManager.Instance.OpenAndRecordAllOpen<GuildPlunderPrepareWindow>(BaseWindowWrapper<GuildPlunderPrepareWindow>.instance);
        }
        else if (strongHoldInfo.state == StrongHoldState.State_Null
                    || strongHoldInfo.garrisonCount <= 0)
        {
            type = PointType.EmptyFight;
            WindowManager.Instance.OpenAndRecordAllOpen<GuildPlunderPrepareWindow>(BaseWindowWrapper<GuildPlunderPrepareWindow>.instance);
        }
        else
        {
            Debug.LogError("据点战斗错误");
        }
    }
    /// <summary>
    /// Shared across instances; set by OpenPlunderPrepare and read by the refresh, return and fight
    /// methods.
    /// </summary>
    public static StrongHoldInfo strongHoldInfo = null;
    /// <summary>
    /// One row of the guild ranking list; its layout depends on the PointType passed to
    /// SetGroupValue.
    /// </summary>
    public class GuildRankGroup:UIGroup
    {
        /// <summary>
        /// The sid of the shown guild, or 0 when the row has no data.
        /// </summary>
        public long sid;
        public UILabelEx ranking;
        public UISprite sptRanking;
        public UISprite guildIcon;
        public UILabelEx guildName;
        public UILabelEx score;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            //非空城战
            ranking = _parent.GetChildControl<UILabelEx>("Lbl_Rank");
            //0 ~3 排位图片
            sptRanking = _parent.GetChildControl<UISprite>("Lbl_Rank/Spt_Rank");
            //空城战
            guildIcon = _parent.GetChildControl<UISprite>("Spt_Icon");
            guildName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
            score = _parent.GetChildControl<UILabelEx>("Lbl_Score");

        }

        public void SetGroupValue(GuildWarRankInfo _data,GuildPlunderPrepareWindow.PointType _type)
        {
            //self
            sid = null != _data ? _data.sid : 0;
            // A null entry hides and clears the row; otherwise the row is made visible before it
            // is filled.
            parent.SetActive(null != _data);
            if (null == _data)
            {                
                ClearGroup();
                return;
            }            

            // The rank label, with its child rank sprite, shows only in EmptyFight, and the guild
            // icon only in Plunder.
            ranking.gameObject.SetActive(_type == PointType.EmptyFight);            
            guildIcon.gameObject.SetActive(_type == PointType.Plunder);
            switch (_type)
            {
                case PointType.Plunder:
                    {
                        RefIcon.SetGuildIcon(guildIcon, _data.icon);
                        guildName.text = string.Format("{0}({1})",_data.name,Singleton<LoginMgr>.Instance.GetServerNumber(_data.serverId));
                        score.text = GameMessage.GetLang("GuildIntegral",_data.score);
                    }
                    break;
                case PointType.EmptyFight:
                    {
                        // Ranks 3 and below show no text and use the icon at that index in
                        // ArenaRankIcon; higher ranks get a rank string over the "ArenaRankBg"
                        // sprite.
                        ranking.text = _data.rank <= 3
                                        ? string.Empty
                                        : GeneralDefine.GetRankString(_data.rank);
                        RefIcon.SetSprite(sptRanking,_data.rank <= 3
                                                     ? ArenaMgr.ArenaRankIcon[_data.rank]
                                                     : "ArenaRankBg");
                        guildName.text = string.Format("{0}({1})", _data.name, Singleton<LoginMgr>.Instance.GetServerNumber(_data.serverId));
                        score.text = GameMessage.GetLang("GuildDamage", _data.score);
                    }
                    break;
            }
            // Names the row object with the rank as eight digits, e.g. rank 5 gives "00000005", so
            // sorting by name matches sorting by rank.
            parent.name = _data.rank.ToString("D8");
        }
    }
}
