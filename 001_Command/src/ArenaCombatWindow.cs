/*
 * Runs the arena battle HUD: each side's four active card slots, three reserve portraits, names,
 * team power, server and rank info, the time limit, the PvP extra-skill icon and the screen-record
 * buttons. OnInitUIControlLogic binds the prefab controls and builds blank slot groups.
 * InitCombatWindow then registers the battle message handlers and fills in both players' info, and
 * OnClose unregisters those handlers and blanks the slots again. Battle messages find a slot
 * through teamList, keyed by combat sid. A sid only gets an entry once OnCreatPlayerView has run
 * for it, so HP, energy, death and effect messages for unknown sids are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

//战斗界面
public class ArenaCombatWindow : BaseWindowWrapper<ArenaCombatWindow>
{
    /// <summary>
    /// Slot view for one card. It adds level, element, quality background, card type and a row of
    /// star objects to the combat group, and can render either a card or an empty slot.
    /// </summary>
    public class ArenaCombatViewGroup : CombatViewGroup
    {
        //等级
        public UILabelEx cardLevel;
        //属性
        public UISprite elementType;
        //品质背景
        public UISprite sptQualityLeft;
        //卡片类型
        public UISprite cardType;
        //星星底图
        public UISprite spriteStar;
        //卡片框底图
        public UISprite spt_Bg;
        //卡片等级底图
        public UISprite spt_LvBg;
        //静态星星数组
        public GameObject[] spt_Stars = new GameObject[PluginSingleton<GeneralDefine>.Instance.MaxCardStarLevel];


        /// <summary>
        /// Base setup runs first, then the arena-specific children are looked up under the slot
        /// root. Star objects are bound by index from the "Spt_Star/Spt_Star1".."Spt_StarN"
        /// children, where N is the spt_Stars length (MaxCardStarLevel).
        /// </summary>
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            starLevel = _parent.GetChildControl<UILabelEx>("Lbl_StarLevel");
            cardLevel = _parent.GetChildControl<UILabelEx>("Lbl_Lv");
            quality = _parent.GetChildControl<UISprite>("Spt_Quality");
            elementType = _parent.GetChildControl<UISprite>("Spt_Element");
            sptQualityLeft = _parent.GetChildControl<UISprite>("Spt_BgLeft");
            cardType = _parent.GetChildControl<UISprite>("Spt_CardType");
            spriteStar = _parent.GetChildControl<UISprite>("Spt_Star");
            spt_Bg = _parent.GetChildControl<UISprite>("Spt_Bg");
            spt_LvBg = _parent.GetChildControl<UISprite>("Spt_LvBg");
            for (int i = 0; i < spt_Stars.Length; i++) 
            {
                spt_Stars[i] = _parent.GetChildControl<Transform>("Spt_Star/Spt_Star" + (i + 1)).gameObject;
            }
            return;
        }
        /// <summary>
        /// A null card turns the slot into an empty placeholder. It sets sid to 0, hides the bars
        /// and backgrounds, clears every sprite and label and hides every star. A real card shows
        /// full bars, its model portrait, its quality and element icons, and its stars.
        /// </summary>
        public override void SetCardGroupValue(CardInfo _card)
        {
            sid = _card == null ? 0 : _card.sId;
            if (spriteStar != null)
            {
                spriteStar.gameObject.SetActive(_card != null);
            }
            if (_card != null)
            {
                lifebar.gameObject.SetActive(true);
                energyBar.gameObject.SetActive(true);
                spt_Bg.gameObject.SetActive(true);
                spt_LvBg.gameObject.SetActive(true);
                starLevel.text = _card.starLevel.ToString();
                cardLevel.text = _card.level.ToString();
                portrait.color = Color.white;
                RefIcon.SetSprite(portrait, RefModel.GetModel(_card.cardData.ModelID).GetIconID());
                // Awakened cards always use the awaken icon, whatever their quality value is.
                RefIcon.SetSprite(quality, _card.cardData.IsAwaken ? "FightAwakeIcon" : PluginSingleton<GeneralDefine>.Instance.GetCardQualityIcon(_card.quality));
                RefIcon.SetSprite(elementType, PluginSingleton<GeneralDefine>.Instance.GetElementIcon(_card.cardData.ElementID));
                // Bars start full. Later HpChange and EnergyChange messages move them through
                // LifeProgress and EnergyProgress.
                lifebar.value = 1;
                energyBar.value = 1;
                SetStar(_card.starLevel, _card);
            }
            else
            {
                sid = 0;
                lifebar.gameObject.SetActive(false);
                energyBar.gameObject.SetActive(false);
                spt_Bg.gameObject.SetActive(false);
                spt_LvBg.gameObject.SetActive(false);
                RefIcon.SetSprite(portrait, string.Empty);
                RefIcon.SetSprite(elementType, string.Empty);
                RefIcon.SetSprite(quality, string.Empty);
                starLevel.text = string.Empty;
                cardLevel.text = string.Empty;
                SetStar(0, null);
            }
        }

        /// <summary>
        /// Shows the first cnt star objects. For example, with five slots and cnt 3, indices 0–2
        /// are active and 3–4 are hidden. When the card's star level equals the second entry of
        /// cardData.StarLevel, every star uses the "StarMax" sprite and all of its descendants are
        /// shown. Otherwise stars use "StarNormal" and their descendants are hidden.
        /// </summary>
        private void SetStar(int cnt, CardInfo _card)
        {
            for (int i = 0; i < spt_Stars.Length; i++)
            {
                // With includeInactive true, GetComponentsInChildren also returns inactive
                // children, and the result includes the star's own transform.
                Transform[] arrTrs = spt_Stars[i].GetComponentsInChildren<Transform>(true);
                //判断静态星星是否显示,这里为了保证  cnt<静态星星总数
                spt_Stars[i].gameObject.SetActive(cnt > i);
                if (spt_Stars[i] != null)
                {
                    if (_card != null)
                    {
                        if (_card.starLevel == _card.cardData.StarLevel[1])
                        {
                            RefIcon.SetSprite(spt_Stars[i].gameObject.GetComponent<UISprite>(), "StarMax");
                            for (int j = 0; j < arrTrs.Length; j++)// 遍历 显示
                            {
                                arrTrs[j].gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            RefIcon.SetSprite(spt_Stars[i].gameObject.GetComponent<UISprite>(), "StarNormal");
                            for (int j = 0; j < arrTrs.Length; j++) //遍历隐藏
                            {
                                arrTrs[j].gameObject.SetActive(false);
                            }
                        }
                    }
                    // The inner loops also toggle the star's own object, because arrTrs contains
                    // its transform. This line restores the cnt > i visibility after them.
                    spt_Stars[i].gameObject.SetActive(cnt > i);
                }
            }
        }
    }
    /// <summary>
    /// Pre-sized with four null entries so that OnInitUIControlLogic can assign by index. The four
    /// entries map to prefab slots TeamMember_1..4.
    /// </summary>
    List<ArenaCombatViewGroup> attackView = new List<ArenaCombatViewGroup>(new ArenaCombatViewGroup[4]);

    List<ArenaCombatViewGroup> defenseView = new List<ArenaCombatViewGroup>(new ArenaCombatViewGroup[4]);
    /// <summary>
    /// Three reserve portraits per side. The matching GameObject lists are filled with Add during
    /// init, which is why they are cleared first.
    /// </summary>
    List<UISprite> attackReserveView = new List<UISprite>(new UISprite[3]);
    List<GameObject> attackReserveGoList = new List<GameObject>();
    List<UISprite> defenseReserveView = new List<UISprite>(new UISprite[3]);
    List<GameObject> defenseReserveGoList = new List<GameObject>();

    //左右 卡片、名称、战力
    UILabelEx attackName;
    UILabelEx defenseName;
    UILabelEx attackPower;
    UILabelEx defensePower;
    GameObject attackServerInfo;
    GameObject defenseServerInfo;
    UILabel lblAttackServer;
    UILabel lblAttackRank;
    UILabel lblDefenseServer;
    UILabel lblDefenseRank;

    /// <summary>
    /// Maps a combat sid to its slot view. OnCreatPlayerView fills it, OnDieRefresh removes dead
    /// sids and OnClose clears it.
    /// </summary>
    Dictionary<int, ArenaCombatViewGroup> teamList = new Dictionary<int, ArenaCombatViewGroup>();

    // 监听广播
    UIEventTrigger BGEvent;

    //战斗界面
    TweenAlpha shade;

    // 录屏按钮
    UIButton btnWeRecStart;
    UIButton btnWeRecEnd;

    GameObject pvpBuffGO;//PvP技能
    UISprite sptpvpBuff;//pvp技能IconId
    UIEventTrigger btnPvPBuff;

    // 时间
    UILabelEx lblTime;

    /// <summary>
    /// Runs before InitCombatWindow can use any of these controls. Every slot is created here and
    /// shown empty until the battle sends card data.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        attackName = uiPrefab.GetChildControl<UILabelEx>("Lbl_VS/Lbl_ChallengerName");
        defenseName = uiPrefab.GetChildControl<UILabelEx>("Lbl_VS/Lbl_LeiZhuName");
        attackPower = uiPrefab.GetChildControl<UILabelEx>("Lbl_VS/Lbl_ChallengerPower");
        defensePower = uiPrefab.GetChildControl<UILabelEx>("Lbl_VS/Lbl_LeiZhuPower");
        attackServerInfo = uiPrefab.GetChildControl<Transform>("Challenger/Container_Honor").gameObject;
        lblAttackServer = uiPrefab.GetChildControl<UILabel>("Challenger/Container_Honor/Lbl_Server");
        lblAttackRank = uiPrefab.GetChildControl<UILabel>("Challenger/Container_Honor/Lbl_Rank");
        defenseServerInfo = uiPrefab.GetChildControl<Transform>("LeiZhu/Container_Honor").gameObject;
        lblDefenseServer = uiPrefab.GetChildControl<UILabel>("LeiZhu/Container_Honor/Lbl_Server");
        lblDefenseRank = uiPrefab.GetChildControl<UILabel>("LeiZhu/Container_Honor/Lbl_Rank");
        pvpBuffGO = uiPrefab.GetChildControl<Transform>("PvPBuff").gameObject;
        btnPvPBuff = pvpBuffGO.AddMissingComponent<UIEventTrigger>();
        sptpvpBuff = pvpBuffGO.GetChildControl<UISprite>("Spt_Item");
        // The PvP buff icon is only shown when an arena extra skill id is configured (non-zero).
        pvpBuffGO.SetActive(PluginSingleton<GeneralDefine>.Instance.ArenaExtraSkillId != 0);
        RefIcon.SetSkillSprite(sptpvpBuff, PluginSingleton<GeneralDefine>.Instance.ArenaExtraSkillId);

        // 刷新攻防
        for (int i = 0; i != attackView.Count; ++i)
        {
            attackView[i] = new ArenaCombatViewGroup();
            var path = string.Format("Challenger/TeamMember_{0}", i + 1);
            attackView[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
            attackView[i].SetCardGroupValue(null);
        }

        attackReserveGoList.Clear();
        for (int i = 0; i != attackReserveView.Count; ++i)
        {
            // Reserve slots follow the four active ones, so i = 0 maps to TeamMember_5 and i = 2
            // maps to TeamMember_7. Only their portrait sprite and root object are used.
            var target = i + 4 + 1;
            var path = string.Format("Challenger/TeamMember_{0}/Spt_Portrait", target);
            attackReserveView[i] = uiPrefab.GetChildControl<UISprite>(path);
            attackReserveGoList.Add(uiPrefab.GetChildControl<Transform>("Challenger/TeamMember_" + target).gameObject);
        }


        for (int i = 0; i != defenseView.Count; ++i)
        {
            defenseView[i] = new ArenaCombatViewGroup();
            var path = string.Format("LeiZhu/TeamMember_{0}", i + 1);
            defenseView[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
            defenseView[i].SetCardGroupValue(null);
        }

        defenseReserveGoList.Clear();

        // Both reserve lists hold three entries, so the attack list's count also bounds the
        // defense loop.
        for (int i = 0; i != attackReserveView.Count; ++i)
        {
            var target = i + 4 + 1;
            var path = string.Format("LeiZhu/TeamMember_{0}/Spt_Portrait", target);
            defenseReserveView[i] = uiPrefab.GetChildControl<UISprite>(path);
            defenseReserveGoList.Add(uiPrefab.GetChildControl<Transform>("LeiZhu/TeamMember_" + target).gameObject);
        }

        shade = uiPrefab.GetChildControl<TweenAlpha>("Spt_Shade");

        // 时间
        lblTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_VS/Lbl_Time");

        // 录屏按钮
        btnWeRecStart = uiPrefab.GetChildControl<UIButton>("Btn_Record");
        btnWeRecEnd = uiPrefab.GetChildControl<UIButton>("Btn_RecordEnd");

        EventDelegate.Set(btnWeRecStart.onClick, OnWeRecStartClick);
        EventDelegate.Set(btnWeRecEnd.onClick, OnWeRecEndClick);

        // Pressing the buff icon shows its skill tooltip. Starting a drag or releasing hides it
        // again.
        EventDelegate.Set(btnPvPBuff.onPress, OnPvPBuffPressed);
        EventDelegate.Set(btnPvPBuff.onDragStart, Singleton<ItemToolTips>.Instance.HideToolTips);
        EventDelegate.Set(btnPvPBuff.onRelease, Singleton<ItemToolTips>.Instance.HideToolTips);
    }

    /// <summary>
    /// Every message registered here has a matching UnregisterMsg in OnClose, so handlers do not
    /// outlive the window. It reads both players' data from ArenaCombatMgr, so that data must be
    /// set before this call.
    /// </summary>
    public void InitCombatWindow()
    {
        Send.RegisterMsg(SendType.EndFight, OnEndFight);
        Send.RegisterMsg(SendType.RefreshPlayerView, OnCreatPlayerView);
        Send.RegisterMsg(SendType.RefreshReserve, OnRefreshReserveView);
        Send.RegisterMsg(SendType.HpChange, OnHPChangeView);
        Send.RegisterMsg(SendType.EnergyChange, OnEnergyChangeView);
        Send.RegisterMsg(SendType.CmdDie, OnDieRefresh);
        Send.RegisterMsg(SendType.ChangeBattleTime, OnChangeArenaTime);
        Send.RegisterMsg(SendType.ShowExtraSkillEffect, OnShowExtraSkillEffect);



        WinMsg.RegisterMsg(WinMsgType.UpdateRecordState, OnUpdateRecordState);

        // 填充攻击 && 防守信息
        attackName.text = Singleton<ArenaCombatMgr>.Instance.attackInfo.name;
        defenseName.text = Singleton<ArenaCombatMgr>.Instance.defenderInfo.name;
        attackPower.text = Singleton<ArenaCombatMgr>.Instance.attackTeam.GetTeamPower().ToString();
        defensePower.text = Singleton<ArenaCombatMgr>.Instance.defenderTeam.GetTeamPower().ToString();

        // Both callbacks are added as one-shot, so they run once when the loading window starts
        // closing. ResetShade is added before DoOpen.
        EventDelegate.Add(LoadingWindow.instance.OnPreCloseCallBack, ResetShade, true);
        EventDelegate.Add(LoadingWindow.instance.OnPreCloseCallBack, DoOpen, true);

        // The label starts at the dungeon's limit. ChangeBattleTime messages update it afterwards.
        RefreshLimitTime(Singleton<DungeonMgr>.Instance.CurDungeon.limitTime);

        // The server and rank containers are only visible in inter-server battles.
        attackServerInfo.gameObject.SetActive(Singleton<DungeonMgr>.Instance.IsInterServer());
        defenseServerInfo.gameObject.SetActive(Singleton<DungeonMgr>.Instance.IsInterServer());
        lblAttackServer.text = Singleton<LoginMgr>.Instance.GetIdAndServerName(Singleton<ArenaCombatMgr>.Instance.attackInfo.serverId);
        // The attacker's rank label shows the attacker's score.
        lblAttackRank.text = RefLanguage.GetLang("$Win_Activity_FristLevel_Rank2") + Singleton<ArenaCombatMgr>.Instance.attackInfo.score.ToString();
        lblDefenseServer.text = Singleton<LoginMgr>.Instance.GetIdAndServerName(Singleton<ArenaCombatMgr>.Instance.defenderInfo.serverId);
        var defenseRank = Singleton<HonorArenaMgr>.Instance.GetChallengeRank(Singleton<ArenaCombatMgr>.Instance.defenderInfo.serverId, Singleton<ArenaCombatMgr>.Instance.defenderInfo.cid);
        // A defender rank of 0 leaves only the localized prefix, with no number after it.
        lblDefenseRank.text = RefLanguage.GetLang("$Win_Activity_FristLevel_Rank2") + (defenseRank == 0 ? string.Empty : defenseRank.ToString());

        // Shows the start button first; recording state updates switch it later.
        RefreshButtonState(true);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();

        Send.UnregisterMsg(SendType.EndFight, OnEndFight);
        Send.UnregisterMsg(SendType.RefreshPlayerView, OnCreatPlayerView);
        Send.UnregisterMsg(SendType.RefreshReserve, OnRefreshReserveView);
        Send.UnregisterMsg(SendType.HpChange, OnHPChangeView);
        Send.UnregisterMsg(SendType.EnergyChange, OnEnergyChangeView);
        Send.UnregisterMsg(SendType.CmdDie, OnDieRefresh);
        Send.UnregisterMsg(SendType.ChangeBattleTime, OnChangeArenaTime);
        Send.UnregisterMsg(SendType.ShowExtraSkillEffect, OnShowExtraSkillEffect);

        WinMsg.UnregisterMsg(WinMsgType.UpdateRecordState, OnUpdateRecordState);

        // Every slot is blanked so a reopened window does not show stale cards. teamList is then
        // cleared, which drops all sid mappings.
        for (int i = 0; i != attackView.Count; ++i)
        {
            attackView[i].SetCardGroupValue(null);
        }

        for (int i = 0; i != defenseView.Count; ++i)
        {
            defenseView[i].SetCardGroupValue(null);
        }

        teamList.Clear();
        Singleton<ItemToolTips>.Instance.HideToolTips();
    }

    public override void OnReturn()
    {
        // 防止返回就退出战斗
        return;
    }

    private void OnChangeArenaTime(object[] _objs)
    {
        // The payload must hold a boxed int. Unboxing a different numeric type throws an
        // InvalidCastException.
        int time = (int)_objs[0];
        RefreshLimitTime(time);
    }

    /// <summary>
    /// Plays the "UI_HTJN_01" effect on both the caster's slot and the target's slot. Sids without
    /// a slot, including dead ones already removed, are skipped.
    /// </summary>
    private void OnShowExtraSkillEffect(object[] _objs)
    {
        var origin = (int)_objs[0];
        var target = (int)_objs[1];

        if (teamList.ContainsKey(origin))
        {
            UINormalEffect.BeginEffect(this, "UI_HTJN_01", teamList[origin].parent, 0.0f, 1.0f, true);
        }

        if (teamList.ContainsKey(target))
        {
            UINormalEffect.BeginEffect(this, "UI_HTJN_01", teamList[target].parent, 0.0f, 1.0f, true);
        }
    }

    private void RefreshLimitTime(int limitTime)
    {
        // The label turns red at 10 seconds or less. For example, 10 shows red and 11 shows white.
        lblTime.color = limitTime <= 10 ? Color.red : Color.white;
        lblTime.text = TimeUtil.SecondsToTime_Twe(limitTime);
    }

    /// <summary>
    /// Fades the shade from opaque to clear over one second. When the fade finishes, the one-shot
    /// handlers open OpenFightWindow and hide the shade. When that window later closes,
    /// REQ_SHOW_MSG is sent once.
    /// </summary>
    private void ResetShade()
    {
        if (shade != null)
        {
            shade.duration = 1.0f;
            shade.delay = 0.0f;
            shade.from = 1.0f;
            shade.to = 0.0f;
            shade.gameObject.SetActive(true);
            shade.ResetToBeginning();
            shade.PlayForward();

            EventDelegate.Add(shade.onFinished, BaseWindowWrapper<OpenFightWindow>.Open, true);

            EventDelegate.Add(shade.onFinished, () =>
            {
                shade.gameObject.SetActive(false);
            }, true);

            EventDelegate.Add(BaseWindowWrapper<OpenFightWindow>.instance.OnCloseCallBack, () =>
            {
                Send.SendMsg(SendType.REQ_SHOW_MSG);
            }, true);
        }
    }

    static EventDelegate.Callback tc = null;
    /// <summary>
    /// Clicking a slot focuses the camera on that fighter and sends FIGHT_FOCUS_PLAYER_END. If no
    /// Player object exists for the sid, nothing happens.
    /// </summary>
    private void OnClickFocus(int _sid)
    {
        Player player = Singleton<ObjectViewMgr>.Instance.GetObject<Player>(_sid);

        if (player != null)
        {
            Singleton<FocusActor>.Instance.SetTarget(player);

            Req.SendMsg(ReqType.FIGHT_FOCUS_PLAYER_END);
        }
    }

    //创建玩家头像部分
    private void OnCreatPlayerView(object[] _objs)
    {
        // The payload is sid, slot index (0–3), card and fighter group, with the group boxed as an
        // int.
        var sid = (int)_objs[0];
        var idx = (int)_objs[1];
        var card = (CardInfo)_objs[2];
        var group = (FightGroupType)(int)_objs[3];

        // Only ATTACK_FIGHTER and DEFENDER_FIGHTER choose a slot. The index picks one of the
        // side's four views.
        if (group == FightGroupType.ATTACK_FIGHTER)
        {
            teamList[sid] = attackView[idx];
        }
        else if (group == FightGroupType.DEFENDER_FIGHTER)
        {
            teamList[sid] = defenseView[idx];
        }

        teamList[sid].SetCardGroupValue(card);
        // EventDelegate.Set replaces any earlier handler, so a reused slot focuses only the latest
        // sid. The lambda captures that sid.
        EventDelegate.Set(teamList[sid].groupButton.onClick, () =>
        {
            OnClickFocus(sid);
        });
    }

    //刷新后备队员显示
    private void OnRefreshReserveView(object[] _objs)
    {
        // field is the attacker's reserve cards and opponentfield the defender's. Each may hold at
        // most three cards, since it indexes the three-entry lists.
        var field = (List<CardInfo>)_objs[0];
        var opponentfield = (List<CardInfo>)_objs[1];

        for (int i = 0; i != field.Count; ++i)
        {
            var model = RefModel.GetModel(field[i].cardData.ModelID);
            RefIcon.SetSprite(attackReserveView[i], model.GetIconID());
            attackReserveGoList[i].SetActive(true);
        }

        // Blanks and hides the unused slots. With two attack reserves, slots 0 and 1 show
        // portraits and slot 2 is hidden.
        for (int i = field.Count; i != attackReserveView.Count; ++i)
        {
            RefIcon.SetSprite(attackReserveView[i], string.Empty);
            attackReserveGoList[i].SetActive(false);
        }

        for (int i = 0; i != opponentfield.Count; ++i)
        {
            var model = RefModel.GetModel(opponentfield[i].cardData.ModelID);
            RefIcon.SetSprite(defenseReserveView[i], model.GetIconID());
            defenseReserveGoList[i].SetActive(true);
        }

        for (int i = opponentfield.Count; i != defenseReserveView.Count; ++i)
        {
            RefIcon.SetSprite(defenseReserveView[i], string.Empty);
            defenseReserveGoList[i].SetActive(false);
        }
    }

    //血量变化
    private void OnHPChangeView(object[] _objs)
    {
        //被扣血的玩家
        int playerID = (int)_objs[0];

        //当前怪物扣血进度
        int curHP = (int)_objs[1];
        int totalHP = (int)_objs[2];

        // HP updates for sids without a slot, such as dead fighters, are dropped.
        if (teamList.ContainsKey(playerID))
        {
            teamList[playerID].LifeProgress(curHP, totalHP);
        }
    }

    //能量变化
    private void OnEnergyChangeView(object[] _objs)
    {
        //当前怪物ID
        int playerID = (int)_objs[0];

        //当前能量及最大能量值
        float curEnergy = (float)_objs[1];
        // Energy values must arrive as boxed floats. An int payload would fail to unbox here.
        float toalEnergy = (float)_objs[2];

        if (teamList.ContainsKey(playerID))
        {
            teamList[playerID].EnergyProgress(curEnergy, toalEnergy);
        }
    }

    //玩家死亡后变灰色
    private void OnDieRefresh(object[] _objs)
    {
        //当前死亡状态改变的角色ID
        int playerID = (int)_objs[0];
        if (teamList.ContainsKey(playerID))
        {
            // The portrait is darkened and the sid is removed, so later HP, energy and effect
            // messages for it are ignored. The slot stays darkened until OnClose resets it.
            teamList[playerID].portrait.color = Color.black;
            teamList.Remove(playerID);
        }
    }

    //结束一场战斗
    private void OnEndFight(object[] _objs)
    {
        // The window closes as soon as the fight ends, which fires OnClose and its unregistration.
        DoClose();
    }

    private void OnWeRecStartClick()
    {
        PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(1);
    }

    private void OnWeRecEndClick()
    {
        PluginSingleton<ThirdPlatformMgr>.Instance.WeRecSDKInterface(2);
    }

    private void OnPvPBuffPressed()
    {
        var skillInfo = RefSkillInfo.GetRefSkillInfo(PluginSingleton<GeneralDefine>.Instance.ArenaExtraSkillId);

        if (skillInfo == null)
        {
            return;
        }

        Singleton<ItemToolTips>.Instance.ShowItemTips(pvpBuffGO, UIWidget.Pivot.Top, skillInfo.IconId, skillInfo.GetSkillName(), string.Empty, skillInfo.GetSkillIntroduce(1));
    }

    private void RefreshButtonState(bool showStart)
    {
        // Recording is available only when it is supported and not switched off.
        var opened = !(PluginSingleton<VersionMgr>.Instance.GetCloseWeRec() || !PluginSingleton<VersionMgr>.Instance.supportWeRec);

        if (opened == false)
        {
            btnWeRecStart.gameObject.SetActive(false);
            btnWeRecEnd.gameObject.SetActive(false);
        }
        else
        {
            // When recording is available, exactly one of the start and end buttons is visible.
            btnWeRecStart.gameObject.SetActive(showStart);
            btnWeRecEnd.gameObject.SetActive(!showStart);
        }
    }

    private void OnUpdateRecordState(params object[] _objs)
    {
        // While a recording is running the end button shows; otherwise the start button shows.
        RefreshButtonState(!PluginSingleton<VersionMgr>.Instance.isRecording);
    }
}
