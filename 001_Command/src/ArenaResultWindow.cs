/*
 * Shows the post-battle result panel for many PvP-style modes and drives its reveal animations.
 * Each public Open… method resets the window's child tweens and calls HideAll to switch off every
 * mode's widget group. It then turns on its own group, fills in names and rewards, plays a win or
 * fail effect and sound, and calls DoOpen. Later steps are chained through one-shot tween
 * onFinished callbacks: counting-up labels, a grade-change popup, and the ShowChestPoint coroutine
 * that lights the three chest toggles, may open GuessChestWindow, and then fades in the button
 * row. Shared fields such as result, gcScore, startCount, rewardGold and rewardScore are written
 * by the Open… method before DoOpen and read later by those callbacks, while the ladder mode
 * animates each frame through WindowManager's onUpdate until OnClose unsubscribes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using c2g;
using core;
using core.ProtoEnum;

public class ArenaResultWindow : BaseWindowWrapper<ArenaResultWindow>
{
	/// <summary>
	/// 0-win 1-lose
	/// </summary>
	public int result;

	/// <summary>
	/// Set by SetData on a lost arena fight when gcScore differs from GuessChestReqScore. OnEscape
	/// reads it so the return key acts only in that case, then clears it.
	/// </summary>
	public bool isEscape = false;

	/// <summary>
	/// Every UITweener under the prefab except the window's own alpha and scale tweens, whose slots
	/// are nulled in OnInitUIControlLogic. Each Open… method resets and disables the non-null
	/// entries so a reopened window replays its animations from the start.
	/// </summary>
	UITweener[] windowTweens;

	/// <summary>
	/// Tween on Spt_WinBG that each Open… method restarts after the reset loop, after the other
	/// tweens have been disabled.
	/// </summary>
	UITweener firstTween;

	/// <summary>
	/// Wired to the base class's OnReturn, not to the dungeon-type switch that this class
	/// overrides.
	/// </summary>
	UIButton continueFight;

	UIButton returnCity;

	/// <summary>
	/// Click trigger added to the lower background. It gets DoClose only while
	/// LadderArenaMgr.giveUp is set; see HideAll.
	/// </summary>
	UIEventTrigger btnClose;

    UILabelEx attackName;

    UILabelEx defenderName;

    UILabelEx deltaScore;

    UILabelEx deltaMoney;

    UILabelEx scoreValue;

    UILabelEx lblGrade;

    UISprite sptGrade;

    UILabelEx nextScoreValue;

    UILabelEx lblNextGrade;

    UISprite sptNextGrade;

    TweenAlpha btnTween;

    /// <summary>
    /// Stored so that OnShowAdd and BeginSkyArenaAddGold, which run later from tween callbacks, can
    /// count up to it.
    /// </summary>
    int rewardGold;

    /// <summary>
    /// Holds the arena score gain for OnShowAdd and, in barrier mode, the reward that
    /// BeginBarrierArenaAddReward counts up to.
    /// </summary>
    int rewardScore;

    /// <summary>
    /// Arena grade before the fight (preGrade) and after it (curGrade), both computed in SetData. A
    /// difference between them makes CheckGradeUp show the grade-change popup.
    /// </summary>
    int preGrade;

    int curGrade;

    /// <summary>
    /// 天翔竞技
    /// </summary>
    UILabelEx skyArenaAddGold;

    UILabelEx lblDonate;

    UILabelEx lblActivity; 

    /// <summary>
    /// Ladder round data kept for the per-frame redraw in CheckLadderResultShow. OpenLadderResult
    /// replaces it and may overwrite rankBefore.
    /// </summary>
    S_LadderArena_CommitRoundResult.data ladderResult = new S_LadderArena_CommitRoundResult.data();

    /// <summary>
    /// Alpha tweens that cross-fade between the ordinary grade view and the legend rank view as
    /// CheckLadderResultShow switches modes.
    /// </summary>
    TweenAlpha containerGrade;
    TweenAlpha containerLegend;

    UILabelEx ladderScore;
    UISprite scoreArrow;
    UILabelEx chgLadderScore;

    UILabelEx winRate;

    UIBasicSprite sptProgress;
    UILabelEx lblProgress;

    UILabelEx ladderGrade;
    UISprite gradeIcon;
    UITexture gradeTex;

    UILabelEx failTip;

    UILabelEx legendRank;
    UISprite rankArrow;
    UILabelEx chgRank;

    UIWidget nextContainer;

    UIButton damageButton;

    /// <summary>
    /// Each list below holds the widgets for one battle mode. HideAll deactivates every list, and
    /// each Open… method then reactivates only its own.
    /// </summary>
    List<GameObject> arenaGo = new List<GameObject>();

    List<GameObject> skyArenaGo = new List<GameObject>();

    List<GameObject> tdGo = new List<GameObject>();

    List<GameObject> friendArenaGo = new List<GameObject>();

    List<GameObject> guildPvpGo = new List<GameObject>();

    List<GameObject> tournamentGo = new List<GameObject>();

    List<GameObject> ladderGo = new List<GameObject>();

    List<GameObject> honorGo = new List<GameObject>();

    List<GameObject> guildFinalGo = new List<GameObject>();

    List<GameObject> barrierArenaGo = new List<GameObject>();

	UIWidget chestContainer;

	/// <summary>
	/// Three chest progress toggles. ShowChestPoint wraps its index modulo this length, and
	/// reaching the third toggle triggers the chest callback.
	/// </summary>
	UIToggle[] tgeChest = new UIToggle[3];

	/// <summary>
	/// Chest points after the fight, as passed to the Open… methods. InitChestPoint and
	/// ShowChestPoint compare it against startCount.
	/// </summary>
	int gcScore;

	/// <summary>
	/// Number of chest toggles already lit before this fight's gain. ShowChestPoint starts counting
	/// from it.
	/// </summary>
	int startCount;

    UIGrid tdWinGrid;
    UIWidget tdLost;

	//竞技完成胜利画面
	GameObject honorLostGo;
	GameObject honorWinGo;
	//决赛画面
	GameObject honorFinalLostGo;
	GameObject honorFinalWinGo;

    /// <summary>
    /// Win and lose panels for the barrier mode. OpenBarrierArena turns one of them back on after
    /// HideAll.
    /// </summary>
    GameObject barrierLostGo;
    GameObject barrierWinGo;
    UILabel lblBarrierReward;
    UILabel lblPreRank;
    UILabel lblNowRank;
    UILabel lblReward;

    UILabel lblHonorFinalWinAdd;
    UILabel lblHonorFinalWinNow;
    UILabel lblHonorFinalLoseAdd;
    UILabel lblHonorFinalLoseNow;

    UILabelEx nowScore;
    UILabelEx chgScore;
    UILabelEx killNum;
    UILabelEx chgDonate;

    protected override void OnInitUIControlLogic()
	{
		// Control lookups below use fixed child paths in the prefab, so renaming a node in the
		// prefab breaks the matching GetChildControl call.
		base.OnInitUIControlLogic();

        firstTween = uiPrefab.GetChildControl<UITweener>("Spt_WinBG");

		// The second argument true includes inactive children, so tweens on widget groups that
		// start hidden are collected too.
		windowTweens = uiPrefab.GetComponentsInChildren<UITweener>(true);
		// Array.Clear on a single index nulls that slot. The reset loops in the Open… methods skip
		// nulls, so the window's own open tweens are never rewound or disabled by them.
		System.Array.Clear(windowTweens, System.Array.IndexOf(windowTweens, uiWindow.tweenAlpha), 1);
		System.Array.Clear(windowTweens, System.Array.IndexOf(windowTweens, uiWindow.tweenScale), 1);

		continueFight = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_OneMoreTime");

		returnCity = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Return");

		btnClose = uiPrefab.GetChildControl<Transform>("Spt_BgDown").gameObject.AddMissingComponent<UIEventTrigger>();

		EventDelegate.Set(continueFight.onClick, new EventDelegate.Callback(base.OnReturn));

		EventDelegate.Set(returnCity.onClick, BaseWindowWrapper<MainWindow>.instance.ReturnCityMainWindow);

        attackName = uiPrefab.GetChildControl<UILabelEx>("VSInfo/Lbl_NameLeft");

        defenderName = uiPrefab.GetChildControl<UILabelEx>("VSInfo/Lbl_NameRight");

        deltaScore = uiPrefab.GetChildControl<UILabelEx>("Container_Score/Lbl_Add");

        deltaMoney = uiPrefab.GetChildControl<UILabelEx>("Lbl_Gold");

        scoreValue = uiPrefab.GetChildControl<UILabelEx>("Container_Score/Lbl_Now");

        lblGrade = uiPrefab.GetChildControl<UILabelEx>("Container_Score/Lbl_Grade");

        sptGrade = uiPrefab.GetChildControl<UISprite>("Container_Score/Lbl_Grade/Spt_LevelPicture");

        nextContainer = uiPrefab.GetChildControl<UIWidget>("Container_Next");

        nextScoreValue = uiPrefab.GetChildControl<UILabelEx>("Container_Next/Lbl_NextGrade");

        lblNextGrade = uiPrefab.GetChildControl<UILabelEx>("Container_Next/Lbl_NextGrade/Lbl_Grade");

        sptNextGrade = uiPrefab.GetChildControl<UISprite>("Container_Next/Lbl_NextGrade/Lbl_Grade/Spt_LevelPicture");

        skyArenaAddGold = uiPrefab.GetChildControl<UILabelEx>("Lbl_SkyGold");

        tdWinGrid = uiPrefab.GetChildControl<UIGrid>("TD_Win");

        tdLost = uiPrefab.GetChildControl<UIWidget>("TD_Lose");

        containerGrade = uiPrefab.GetChildControl<TweenAlpha>("TeamArena/Container_Grade");

        // Both ladder containers are activated once here, so their alpha tweens can show or hide
        // them later without toggling the GameObject.
        containerGrade.gameObject.SetActive(true);

        containerLegend = uiPrefab.GetChildControl<TweenAlpha>("TeamArena/Container_Legend");

        containerLegend.gameObject.SetActive(true);

        sptProgress = uiPrefab.GetChildControl<UIBasicSprite>("TeamArena/Container_Grade/Spt_Progress");

        lblProgress = uiPrefab.GetChildControl<UILabelEx>("TeamArena/Container_Grade/Lbl_Progress");

        ladderGrade = uiPrefab.GetChildControl<UILabelEx>("TeamArena/Container_Grade/Lbl_Level");

        gradeIcon = uiPrefab.GetChildControl<UISprite>("TeamArena/Container_Grade/Spt_Icon");

        gradeTex = uiPrefab.GetChildControl<UITexture>("TeamArena/Container_Grade/Texture_Level");

        failTip = uiPrefab.GetChildControl<UILabelEx>("TeamArena/Container_Grade/Lbl_FailTip");

        ladderScore = uiPrefab.GetChildControl<UILabelEx>("TeamArena/Lbl_Integral");

        scoreArrow = uiPrefab.GetChildControl<UISprite>("TeamArena/Lbl_Integral/Spt_JT");

        chgLadderScore = uiPrefab.GetChildControl<UILabelEx>("TeamArena/Lbl_Integral/Lbl_Value");

        winRate = uiPrefab.GetChildControl<UILabelEx>("TeamArena/Lbl_WinRate");

        legendRank = uiPrefab.GetChildControl<UILabelEx>("TeamArena/Container_Legend/Lbl_Rank");

        rankArrow = uiPrefab.GetChildControl<UISprite>("TeamArena/Container_Legend/Lbl_Rank/Spt_JT");

        chgRank = uiPrefab.GetChildControl<UILabelEx>("TeamArena/Container_Legend/Lbl_Rank/Lbl_Value");

        // Each group list is cleared before it is filled, so running this initialisation again
        // does not duplicate entries. guildFinalGo below is only added to.
        arenaGo.Clear();

        arenaGo.Add(uiPrefab.GetChildControl<Transform>("Container_Score").gameObject);

        arenaGo.Add(uiPrefab.GetChildControl<Transform>("Lbl_Gold").gameObject);

        arenaGo.Add(uiPrefab.GetChildControl<Transform>("Container_Next/Lbl_NextGrade").gameObject);

        skyArenaGo.Clear();

        skyArenaGo.Add(uiPrefab.GetChildControl<Transform>("Lbl_SkyGold").gameObject);

        tdGo.Clear();

        tdGo.Add(tdWinGrid.gameObject);

        tdGo.Add(tdLost.gameObject);

        friendArenaGo.Clear();

        friendArenaGo.Add(uiPrefab.GetChildControl<Transform>("PK_Win").gameObject);

        friendArenaGo.Add(uiPrefab.GetChildControl<Transform>("PK_Lose").gameObject);

        guildPvpGo.Clear();

        guildPvpGo.Add(uiPrefab.GetChildControl<Transform>("Lbl_Donate").gameObject);

        tournamentGo.Clear();

        tournamentGo.Add(uiPrefab.GetChildControl<Transform>("Championship").gameObject);

        ladderGo.Clear();

        ladderGo.Add(uiPrefab.GetChildControl<Transform>("TeamArena").gameObject);

		honorGo.Clear();

		honorLostGo =  uiPrefab.GetChildControl<Transform>("HonorArena_Lose").gameObject;
		honorWinGo =  uiPrefab.GetChildControl<Transform>("HonorArena_Win").gameObject;
		// Order matters: OpenHonorArena enables every entry and then narrows to one panel through
		// these four direct references.
		honorGo.Add(honorWinGo);
		honorGo.Add(honorLostGo);

		honorFinalLostGo = uiPrefab.GetChildControl<Transform>("HonorFinalArena_Lose").gameObject;
		honorFinalWinGo =  uiPrefab.GetChildControl<Transform>("HonorFinalArena_Win").gameObject;
		honorGo.Add(honorFinalWinGo);
		honorGo.Add(honorFinalLostGo);

        barrierArenaGo.Clear();

        barrierLostGo = uiPrefab.GetChildControl<Transform>("RichRisk_Lose").gameObject;
        barrierWinGo = uiPrefab.GetChildControl<Transform>("RichRisk_Win").gameObject;

        barrierArenaGo.Add(barrierLostGo);
        barrierArenaGo.Add(barrierWinGo);

        lblBarrierReward = uiPrefab.GetChildControl<UILabel>("RichRisk_Win/Lbl_Reward");
        lblPreRank = uiPrefab.GetChildControl<UILabel>("HonorArena_Win/Lbl_RankBefore");
        lblNowRank = uiPrefab.GetChildControl<UILabel>("HonorArena_Win/Lbl_RankAfter");
        lblReward = uiPrefab.GetChildControl<UILabel>("HonorArena_Win/Lbl_Reward");
		btnTween = uiPrefab.GetChildControl<TweenAlpha>("Container_Btn");
        damageButton = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Damage");

		chestContainer = uiPrefab.GetChildControl<UIWidget>("Container_OpenChest");
		tgeChest[0] = uiPrefab.GetChildControl<UIToggle>("Container_OpenChest/Tge_1");
		tgeChest[1] = uiPrefab.GetChildControl<UIToggle>("Container_OpenChest/Tge_2");
		tgeChest[2] = uiPrefab.GetChildControl<UIToggle>("Container_OpenChest/Tge_3");

        lblDonate = uiPrefab.GetChildControl<UILabelEx>("Lbl_Donate/Lbl_Donate");

        lblActivity = uiPrefab.GetChildControl<UILabelEx>("Lbl_Donate/Lbl_Activity");

        lblHonorFinalWinAdd = uiPrefab.GetChildControl<UILabel>("HonorFinalArena_Win/Lbl_Add");
        lblHonorFinalLoseAdd = uiPrefab.GetChildControl<UILabel>("HonorFinalArena_Lose/Lbl_Add");
        lblHonorFinalWinNow = uiPrefab.GetChildControl<UILabel>("HonorFinalArena_Win/Lbl_Now");
        lblHonorFinalLoseNow = uiPrefab.GetChildControl<UILabel>("HonorFinalArena_Lose/Lbl_Now");

		// Starts with all three chest toggles off.
		HideAllTgeChest();

		nowScore = uiPrefab.GetChildControl<UILabelEx>("Container_WarPvp/Lbl_Score");
		chgScore = uiPrefab.GetChildControl<UILabelEx>("Container_WarPvp/Lbl_Score/Lbl_Add");
		killNum = uiPrefab.GetChildControl<UILabelEx>("Container_WarPvp/Lbl_KillNum");
		chgDonate = uiPrefab.GetChildControl<UILabelEx>("Container_WarPvp/Lbl_Reward");
		guildFinalGo.Add(uiPrefab.GetChildControl<Transform>("Container_WarPvp").gameObject);
        // Set replaces any existing handler, so only OnDamageButtonClick runs on this button.
        EventDelegate.Set(damageButton.onClick, OnDamageButtonClick);
	}

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // OnEscape is hooked to the global return action only while the window is opening or open,
        // and the matching Remove is in OnPreClose.
        EventDelegate.Add(Launch.OnClickReturn, OnEscape);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        EventDelegate.Remove(Launch.OnClickReturn, OnEscape);
    }

    protected override void OnClose()
    {
        base.OnClose();

        // BeginUpdate adds UpdateLadderGrade to onUpdate without the one-shot flag, so this
        // removal is what stops the per-frame ladder animation after the window closes.
        EventDelegate.Remove(WindowManager.Instance.onUpdate, UpdateLadderGrade);
    }

    private void OnEscape()
    {
        // Returning is allowed only when SetData armed isEscape. The flag is cleared so a second
        // return press does nothing.
        if (isEscape) 
        { 
            OnReturn(); 
            isEscape = false;
        }
    }

    private void OnDamageButtonClick()
    {
		// Guild plunder and ladder battles pass their managers' damage record lists. Every other
		// dungeon type builds a single DamageRecordInfo from the two combatants' names, servers,
		// team powers and damage lists, with result 0 counted as the attacker winning.
		bool isInterServer = DungeonMgr.Instance.IsInterServer();
		bool isArenaOneVsOne = DungeonMgr.Instance.CurDungeon.dungeonType == DungeonType.ARENA_1V1;
		if (DungeonMgr.Instance.CurDungeon.dungeonType == DungeonType.GUILD_PLUNDER) {
			BaseWindowWrapper<ArenaDamageStatisticsWindow>.instance.OpenResultInfoList(GuildWarMgr.Instance.damageRecordList, isInterServer);
		} else if (DungeonMgr.Instance.CurDungeon.dungeonType == DungeonType.LADDER_ARENA) {
            BaseWindowWrapper<ArenaDamageStatisticsWindow>.instance.OpenResultInfoList(LadderArenaMgr.Instance.damageRecordList, isInterServer);
        } else {
            BaseWindowWrapper<ArenaDamageStatisticsWindow>.instance.OpenResultInfo(new DamageRecordInfo(ArenaCombatMgr.Instance.attackInfo.name, ArenaCombatMgr.Instance.defenderInfo.name,
            LoginMgr.Instance.GetIdAndServerName(ArenaCombatMgr.Instance.attackInfo.serverId), LoginMgr.Instance.GetIdAndServerName(ArenaCombatMgr.Instance.defenderInfo.serverId),
            ArenaCombatMgr.Instance.attackTeam.GetTeamPower(), ArenaCombatMgr.Instance.defenderTeam.GetTeamPower(), DungeonMgr.Instance.attackerDamageList, DungeonMgr.Instance.defenderDamageList, result == 0 ? true : false), isInterServer, isArenaOneVsOne);
        }
    }
	
	public override void OnReturn()
	{
		// Every handled case sends ReturnCity with a callback that opens the window for that mode.
		// Unlisted dungeon types do nothing, so the window stays open.
		switch (DungeonMgr.Instance.CurDungeon.dungeonType)
		{
			case DungeonType.HONOR_ARENA:
			case DungeonType.ARENA_1V1:
				Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<ArenaCombatWindow>));
				break;
			case DungeonType.FRIEND_ARENA:
				Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<ArenaCombatWindow>));
				break;
			case DungeonType.ARENA_1V3:
				Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<CardTeamWindow>));
				break;
			case DungeonType.LADDER_ARENA:
				Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<ArenaCombatWindow>));
				break;
			case DungeonType.CHAMPIONSHIP:
				Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>));
				break;
			case DungeonType.TD_ATTACK_OBSERVE:
				Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<TDMapViewWindow>));
				break;
			case DungeonType.GUILD_PLUNDER:
				Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<GuildPlunderPrepareWindow>));
				break;
			case DungeonType.GUILD_BATTLE_FINAL:
				Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<ArenaCombatWindow>));
				break;
			case DungeonType.TOURNAMENT:
				// Tournament goes back to the main window first. The one-shot hook on
				// PlayerResourceBarWindow's open callback then opens the championship window once
				// that bar has opened.
				Send.SendMsg(SendType.ReturnCity, new System.Action(DefaultOpen.OpenMainWindow));
				EventDelegate.Add(BaseWindowWrapper<PlayerResourceBarWindow>.instance.OnOpenCallBack, DefaultOpen.OpenChampionshipWindow, true);
				break;
			case DungeonType.GROUP_MAIN:
				Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<CardTeamWindow>));
				break;
			default:
				break;
		}
    }

    void HideAllTgeChest()
    {
        // Clears all chest toggles. This runs before every redraw of chest progress, so leftover
        // lit toggles from an earlier fight do not remain.
        for (int i = 0, length = tgeChest.Length; i < length; i++)
        {
            tgeChest[i].value = false;
        }
    }

	/// <summary>
	/// 计算应该显示的竞猜宝箱的进度
	/// </summary>
	void InitChestPoint()
	{
		// Removes this fight's chest gain to find the count before the fight, and wraps around by
		// GuessChestReqScore when the result is negative. For example, with gcScore 1, a win gain
		// of 2 and a required score of 3: 1 - 2 = -1, then -1 + 3 = 2, so two toggles start lit.
		startCount = gcScore - (result == 0 ? GeneralDefine.Instance.GuessChestWinScore : GeneralDefine.Instance.GuessChestLoseScore);

		if (startCount < 0)
			startCount += GeneralDefine.Instance.GuessChestReqScore;

		for (int i = 0; i < startCount; i++)
		{
			tgeChest[i].value = true;
		}
	}

	void ShareDamage()
	{
        string playerName = string.Empty;
        string enemyName = string.Empty;
        string attackPower = string.Empty;
        string defendPower = string.Empty;
	}

	public void OpenArenaResultWindow(int _addScore, int _addGold, int _addExp, int _gcScore)
	{
		// Rewinds and disables every collected tween except the two nulled window tweens.
		// firstTween then restarts the reveal sequence from the background.
		for (int i = 0, length = windowTweens.Length; i != length; i++)
		{
			if(windowTweens[i] != null)
			{
				windowTweens[i].ResetToBeginning();
				windowTweens[i].enabled = false;
			}
		}

		HideAllTgeChest();

		if (firstTween != null)
			firstTween.gameObject.BeginTween(true);

		gcScore = _gcScore;
		// Must follow the gcScore assignment, because InitChestPoint reads gcScore and result.
		InitChestPoint();

        attackName.text = ArenaCombatMgr.Instance.attackInfo.name;

        defenderName.text = ArenaCombatMgr.Instance.defenderInfo.name;

		// SetData also registers OnShowAdd on the chest container's tween, which starts the
		// count-up and grade chain after the reveal.
		SetData(_addScore, _addGold, _addExp);

		// HideAll runs after SetData but before the arena widgets are re-enabled. Any group not
		// re-enabled below stays hidden.
		HideAll();
		chestContainer.gameObject.SetActive(true);
		for (int i = arenaGo.Count - 1; i >= 0; i--)
		{
			arenaGo[i].SetActive(true);
		}

		DoOpen();
	}

	public void OpenFriendArenaResultWindow(bool isWin)
	{
        // Friend battles get no result from the caller, so the flag here is the only source for
        // result in this mode.
        result = isWin ? 0 : 1;

		for (int i = 0, length = windowTweens.Length; i != length; i++)
		{
			if (windowTweens[i] != null)
			{
				windowTweens[i].ResetToBeginning();
				windowTweens[i].enabled = false;
			}
		}

        HideAllTgeChest();

		if (firstTween != null)
			firstTween.gameObject.BeginTween(true);
        // The chest container is hidden below in this mode, so this chest computation has no
        // visible effect.
        gcScore = 0;
        InitChestPoint();

        attackName.text = ArenaCombatMgr.Instance.attackInfo.name;

        defenderName.text = ArenaCombatMgr.Instance.defenderInfo.name;

        if (isWin)
        {
            UIWidgetEffect.BeginEffect(this, "UI_WinWindow", this.uiPrefab, true);
            SoundManager.instance.PlaySound("ui_fight_win");
        }
        else
        {
            UIWidgetEffect.BeginEffect(this, "UI_FailWindow", this.uiPrefab, true);
            SoundManager.instance.PlaySound("ui_fight_lose");
        }

		HideAll();
		chestContainer.gameObject.SetActive(false);
		if (isWin)
		{
            // Index 0 is the PK_Win object and index 1 is PK_Lose, matching the order they are
            // added in OnInitUIControlLogic.
            friendArenaGo[0].SetActive(true);
		}
		else
		{
            friendArenaGo[1].SetActive(true);
		}

		DoOpen();
	}


    void SetData(int _addScore, int _addGold, int _addExp)
    {
        // Both reward labels start empty or at zero and are counted up later by OnShowAdd.
        deltaMoney.text = "0";

        rewardGold = _addGold;

        deltaScore.text = string.Empty;

        rewardScore = _addScore;

        // Current score minus this fight's gain gives the score before the fight. For example, a
        // score of 1050 with a gain of 80 shows 970, and both grades are looked up from these two
        // scores.
        int showScore = (int)ArenaMgr.Instance.playerArenaInfo.score - _addScore;

        preGrade = ArenaMgr.GetArenaGrade(showScore);

        curGrade = ArenaMgr.GetArenaGrade((int)ArenaMgr.Instance.playerArenaInfo.score);

        scoreValue.text = showScore.ToString();

        nextScoreValue.text = ArenaMgr.GetArenaUpgradeScore(curGrade).ToString();

        // When the upgrade score for the current grade is above 100000, the next-grade container
        // is made fully transparent instead of being shown.
        if (ArenaMgr.GetArenaUpgradeScore(curGrade) > 100000)
            nextContainer.alpha = 0;
        else
            nextContainer.alpha = 1;

        lblGrade.text = ArenaMgr.ArenaGradeLabel[preGrade];

        RefIcon.SetSprite(sptGrade, ArenaMgr.ArenaGradeIcon[preGrade]);

        // Caps the next-grade index at 10, so the label and icon lookups stay within grade 10.
        int nextGrade = Mathf.Min(curGrade + 1, 10);

        lblNextGrade.text = ArenaMgr.ArenaGradeLabel[nextGrade];

        RefIcon.SetSprite(sptNextGrade, ArenaMgr.ArenaGradeIcon[nextGrade]);

        TweenAlpha gujianBox = uiPrefab.GetChildControl<TweenAlpha>("Container_OpenChest");
        // One-shot: when the chest container's fade finishes, OnShowAdd starts once.
        EventDelegate.Add(gujianBox.onFinished, OnShowAdd, true);

        // Win or loss here comes from the winner id, not from the result field.
        if (ArenaCombatMgr.Instance.winnerCid == PlayerInforMgr.Instance.playerInfo.id)
        {
            UIWidgetEffect.BeginEffect(this, "UI_WinWindow", this.uiPrefab, true);
            SoundManager.instance.PlaySound("ui_fight_win");
        }
        else
        {
            UIWidgetEffect.BeginEffect(this, "UI_FailWindow", this.uiPrefab, true);
            SoundManager.instance.PlaySound("ui_fight_lose");

			// isEscape is left unset when gcScore equals GuessChestReqScore, so the return key
			// does not leave during that case.
			if (gcScore != GeneralDefine.Instance.GuessChestReqScore)
			{
				isEscape = true;
			}
        }
    }

    void OnShowAdd()
    {
        // Gold and score count up from 0 over different durations. Only the score counter's finish
        // continues the chain to CheckGradeUp.
        UIGrowthValue rateScore = UIGrowthValue.Begin(deltaMoney, 0, rewardGold, 15, LabelType.Integer);

        UIGrowthValue rate = UIGrowthValue.Begin(deltaScore, 0, rewardScore, 6, LabelType.Integer);

        EventDelegate.Add(rate.onFinished, CheckGradeUp, true);
    }

    void CheckGradeUp()
    {
        // When the grade changed, the popup plays first and ChangeGradeUp runs after it closes.
        // Otherwise ChangeGradeUp runs at once.
        if (preGrade != curGrade)
        {
            BaseWindowWrapper<ChangeGradeWindow>.instance.BeginGradeChange(preGrade, curGrade);
            EventDelegate.Add(BaseWindowWrapper<ChangeGradeWindow>.instance.OnCloseCallBack, ChangeGradeUp);
        }
        else
        {
            ChangeGradeUp();
        }
    }

    void ChangeGradeUp()
    {
        // Lights the chest toggles step by step and opens the arena guess chest if the third
        // toggle is reached. The grade label then switches from the old grade to the new one.
        Launch.Coroutine(ShowChestPoint(
            delegate()
            {
                BaseWindowWrapper<GuessChestWindow>.instance.OpenGuessChest(ArenaChestsMgr.Instance.arenaChest);
            }
            ));

        lblGrade.text = ArenaMgr.ArenaGradeLabel[curGrade];

        RefIcon.SetSprite(sptGrade, ArenaMgr.ArenaGradeIcon[curGrade]);
    }

    public void OpenSkyArenaResultWindow(S_CommitTJArenaFightResult.data _data)
    {
        for (int i = 0, length = windowTweens.Length; i != length; i++)
        {
            if (windowTweens[i] != null)
            {
                windowTweens[i].ResetToBeginning();
                windowTweens[i].enabled = false;
            }
        }

		if (firstTween != null)
			firstTween.gameObject.BeginTween(true);

		HideAllTgeChest();

        // Sky arena shows the local player's own name on the left instead of the combat manager's
        // attacker name.
        attackName.text = PlayerInforMgr.Instance.playerInfo.name;

        defenderName.text = ArenaCombatMgr.Instance.defenderInfo.name;

        skyArenaAddGold.text = string.Empty;

        rewardGold = _data.gold;

		gcScore = _data.gcScore;
		InitChestPoint();

        TweenAlpha gujianBox = uiPrefab.GetChildControl<TweenAlpha>("Container_OpenChest");
        // When the chest container's fade finishes, the gold count-up and chest animation start
        // once.
        EventDelegate.Add(gujianBox.onFinished, BeginSkyArenaAddGold, true);

        // Only a win or a lose result plays an effect. Any other value of SkyArenaMgr.result shows
        // the panel with no effect or sound.
        if (SkyArenaMgr.Instance.result == TJArenaFightResult.TJAFR_Win)
        {
            UIWidgetEffect.BeginEffect(this, "UI_WinWindow", this.uiPrefab, true);
            SoundManager.instance.PlaySound("ui_fight_win");
        }
        else if (SkyArenaMgr.Instance.result == TJArenaFightResult.TJAFR_Lose)
        {
            UIWidgetEffect.BeginEffect(this, "UI_FailWindow", this.uiPrefab, true);
            SoundManager.instance.PlaySound("ui_fight_lose");
        }
		HideAll();

        for (int i = skyArenaGo.Count - 1; i >= 0; i--)
		{
			skyArenaGo[i].SetActive(true);
		}
		chestContainer.gameObject.SetActive(true);

        DoOpen();
    }

    void BeginSkyArenaAddGold()
    {
        // Gold and the chest progress animation start together. ShowChestPoint opens the sky arena
        // chest if the third toggle lights.
        UIGrowthValue.Begin(skyArenaAddGold, 0, rewardGold, 15, LabelType.Integer);

        Launch.Coroutine(ShowChestPoint(
            delegate()
            {
                BaseWindowWrapper<GuessChestWindow>.instance.OpenGuessChest(ArenaChestsMgr.Instance.skyArenaChest);
            }
        ));
    }

    public void OpenAttackTDResultWindow(bool win, List<UniformItem.data> prize)
    {
        for (int i = 0, length = windowTweens.Length; i != length; i++)
        {
            if (windowTweens[i] != null)
            {
                windowTweens[i].ResetToBeginning();
                windowTweens[i].enabled = false;
            }
        }

		if (firstTween != null)
			firstTween.gameObject.BeginTween(true);

		chestContainer.gameObject.SetActive(false);

		HideAll();

        attackName.text = PlayerInforMgr.Instance.playerInfo.name;

        // The defender name comes from the owner of the mine challenged in attack-with-owner view,
        // not from the combat manager.
        defenderName.text = PluginSingleton<GuildTDMgr>.Instance.GetChallengeMine(TDMapViewType.DT_ATTACK_WITH_OWNER).ownerInfo.name;

        if (win)
        {
            UIWidgetEffect.BeginEffect(this, "UI_WinWindow", this.uiPrefab, true);
            SoundManager.instance.PlaySound("ui_fight_win");
            tdWinGrid.gameObject.SetActive(true);
            tdLost.gameObject.SetActive(false);
            // Old reward items are destroyed first so that a reopened window does not stack prizes
            // from an earlier battle.
            List<Transform> childList = tdWinGrid.children;
            for (int i = 0; i < childList.Count; i++)
            {
                Transform child = childList[i];
                UnityEngineExtends.Destroy(child.gameObject);
            }
            for (int i = 0; i < prize.Count; i++)
            {
                // Each prize becomes a bag item showing the referenced item and count, with
                // tooltips anchored at its top. The grid is flagged to lay its children out again.
                GameObject itemObject = NGUITools.AddChild(tdWinGrid.gameObject, CommonControlMgr.Instance.PrefabItem);
                BagItemGroup itemGroup = new BagItemGroup();
                itemGroup.InitGroup(itemObject);
                itemGroup.SetData(new RewardStruct(RefUniformItem.GetRef(prize[i].itemID), prize[i].count), false);
                itemGroup.UseItemTips(UIWidget.Pivot.Top);
                tdWinGrid.repositionNow = true;
            }
        }
        else
        {
            UIWidgetEffect.BeginEffect(this, "UI_FailWindow", this.uiPrefab, true);
            SoundManager.instance.PlaySound("ui_fight_lose");
            tdWinGrid.gameObject.SetActive(false);
            tdLost.gameObject.SetActive(true);
        }

        DoOpen();
    }

    public void OpenGuildBattlePvp(bool isWin, List<PrizeItem.data> prizeList, int _activity)
    {
        for (int i = 0, length = windowTweens.Length; i != length; i++)
        {
            if (windowTweens[i] != null)
            {
                windowTweens[i].ResetToBeginning();
                windowTweens[i].enabled = false;
            }
        }

		if (firstTween != null)
			firstTween.gameObject.BeginTween(true);

        int donateCount = 0;

        // Adds up only the prize entries whose id is the guild donation prop. For example, entries
        // of 20 and 30 donation with another item give 50.
        for (int i = 0; i < prizeList.Count; ++i)
        {
            PrizeItem.data prize = prizeList[i];

            if (prize.uniformId == (int)PropType.PROP_GUILD_DONATE)
            {
                donateCount += prize.number;
            }
        }

        attackName.text = ArenaCombatMgr.Instance.attackInfo.name;
        defenderName.text = ArenaCombatMgr.Instance.defenderInfo.name;
        lblDonate.text = donateCount.ToString();
        lblActivity.text = _activity.ToString();

        HideAll();

        // Guild battle mode sets no chest state or chest callback, so only the donation and
        // activity labels are shown.
        for (int i = guildPvpGo.Count - 1; i >= 0; i--)
		{
			guildPvpGo[i].SetActive(true);
		}

        if (isWin)
        {
            UIWidgetEffect.BeginEffect(this, "UI_WinWindow", this.uiPrefab, true);
            SoundManager.instance.PlaySound("ui_fight_win");
        }
        else
        {
            UIWidgetEffect.BeginEffect(this, "UI_FailWindow", this.uiPrefab, true);
            SoundManager.instance.PlaySound("ui_fight_lose");
        }

        DoOpen();
    }

    /// <summary>
    /// 冠军赛结果
    /// </summary>
	public void OpenTournament(int _gcScore)
	{
		for (int i = 0, length = windowTweens.Length; i != length; i++)
		{
			if (windowTweens[i] != null)
			{
				windowTweens[i].ResetToBeginning();
				windowTweens[i].enabled = false;
			}
		}

		if (firstTween != null)
			firstTween.gameObject.BeginTween(true);

		HideAllTgeChest();

		gcScore = _gcScore;
		// Chest progress is computed before HideAll runs. HideAll does not touch the chest
		// toggles, so the lit state survives.
		InitChestPoint();

		chestContainer.gameObject.SetActive(true);
		TweenAlpha gujianBox = uiPrefab.GetChildControl<TweenAlpha>("Container_OpenChest");
		EventDelegate.Add(gujianBox.onFinished, BeginTournament, true);

		HideAll();

		for (int i = tournamentGo.Count - 1; i >= 0; i--)
		{
			tournamentGo[i].SetActive(true);
		}

		attackName.text = ArenaCombatMgr.Instance.attackInfo.name;

		defenderName.text = ArenaCombatMgr.Instance.defenderInfo.name;
		// A win requires both the character id and the server id of the winner to match the local
		// player's.
		if (ArenaCombatMgr.Instance.winnerCid == PlayerInforMgr.Instance.playerInfo.id
			&& ArenaCombatMgr.Instance.winnerServerId == LoginMgr.Instance.selectServer)
		{
			UIWidgetEffect.BeginEffect(this, "UI_WinWindow", this.uiPrefab, true);
			SoundManager.instance.PlaySound("ui_fight_win");
		}
		else
		{
			UIWidgetEffect.BeginEffect(this, "UI_FailWindow", this.uiPrefab, true);
			SoundManager.instance.PlaySound("ui_fight_lose");
		}

		DoOpen();
	}

	void BeginTournament()
	{
		// Chest progress animation for the championship. Reaching the third toggle opens the
		// championship guess chest.
		Launch.Coroutine(ShowChestPoint(
			delegate()
			{
				BaseWindowWrapper<GuessChestWindow>.instance.OpenGuessChest(ArenaChestsMgr.Instance.championshipChest);
			}
		));
	}


	public void OpenHonorArena(int _gcScore, int _preRank, int _nowRank, int _prize, int _arenaScore)
	{
		for (int i = 0, length = windowTweens.Length; i != length; i++)
		{
			if (windowTweens[i] != null)
			{
				windowTweens[i].ResetToBeginning();
				windowTweens[i].enabled = false;
			}
		}

		if (firstTween != null)
			firstTween.gameObject.BeginTween(true);

		HideAllTgeChest();

		gcScore = _gcScore;
		InitChestPoint();

		chestContainer.gameObject.SetActive(true);
		TweenAlpha gujianBox = uiPrefab.GetChildControl<TweenAlpha>("Container_OpenChest");
		EventDelegate.Add(gujianBox.onFinished, BeginHonorArena, true);

		HideAll();
		// All four honor panels are switched on here, and the switch below turns off all but one.
		// A result outside 0 to 2 leaves all four active.
		for (int i = 0; i < honorGo.Count; i++)
		{
			honorGo[i].SetActive(true);
		}

		attackName.text = ArenaCombatMgr.Instance.attackInfo.name;
		defenderName.text = ArenaCombatMgr.Instance.defenderInfo.name;
		// Both rank labels and the reward are filled even though only the non-final win panel
		// contains them. The final-round add and now labels are filled for both win and lose
		// panels.
		lblPreRank.text = GeneralDefine.GetRankString(_preRank);
		lblNowRank.text = GeneralDefine.GetRankString(_nowRank);
		lblReward.text = _prize.ToString();
		lblHonorFinalWinAdd.text = _arenaScore.ToString();
		lblHonorFinalWinNow.text = HonorArenaMgr.Instance.GetFinalScore().ToString();
		lblHonorFinalLoseAdd.text = _arenaScore.ToString();
		lblHonorFinalLoseNow.text = HonorArenaMgr.Instance.GetFinalScore().ToString();
		switch (result)
		{
		case 0:
			UIWidgetEffect.BeginEffect(this, "UI_WinWindow", this.uiPrefab, true);
			SoundManager.instance.PlaySound("ui_fight_win");
			// isFinalState chooses between the normal and the final win panel, so only one of the
			// two is active.
			honorWinGo.SetActive(true && !HonorArenaMgr.Instance.isFinalState);
			honorFinalWinGo.SetActive(true && HonorArenaMgr.Instance.isFinalState);
			honorLostGo.SetActive(false);
			honorFinalLostGo.SetActive(false);
			break;
		case 1:
			UIWidgetEffect.BeginEffect(this, "UI_FailWindow", this.uiPrefab, true);
			SoundManager.instance.PlaySound("ui_fight_lose");
			honorWinGo.SetActive(false);
			honorFinalWinGo.SetActive(false);
			honorLostGo.SetActive(true && !HonorArenaMgr.Instance.isFinalState);
			honorFinalLostGo.SetActive(true && HonorArenaMgr.Instance.isFinalState);
			break;
		case 2:
			// Result 2 uses its own over effect but the lose sound and the same lose panels as
			// result 1.
			UIWidgetEffect.BeginEffect(this, "UI_OverWindow", this.uiPrefab, true);
			SoundManager.instance.PlaySound("ui_fight_lose");
			honorWinGo.SetActive(false);
			honorFinalWinGo.SetActive(false);
			honorLostGo.SetActive(true && !HonorArenaMgr.Instance.isFinalState);
			honorFinalLostGo.SetActive(true && HonorArenaMgr.Instance.isFinalState);
			break;
		default:
			break;
		}
		DoOpen();
	}

	void BeginHonorArena()
	{
		// Chest progress animation for honor arena. Reaching the third toggle opens the honor
		// arena guess chest.
		Launch.Coroutine(ShowChestPoint(
			delegate()
			{
				BaseWindowWrapper<GuessChestWindow>.instance.OpenGuessChest(ArenaChestsMgr.Instance.honorArenaChest);
			}
			));
	}


    public void OpenLadderResult(bool _win, S_LadderArena_CommitRoundResult.data _data)
    {
        for (int i = 0, length = windowTweens.Length; i != length; i++)
        {
            if (windowTweens[i] != null)
            {
                windowTweens[i].ResetToBeginning();
                windowTweens[i].enabled = false;
            }
        }

        if (firstTween != null)
            firstTween.gameObject.BeginTween(true);

        HideAllTgeChest();
		HideAll();
        chestContainer.gameObject.SetActive(false);

        for (int i = ladderGo.Count - 1; i >= 0; i--)
		{
			ladderGo[i].SetActive(true);
		}

        ladderResult = _data;

        // When progressBefore is below 250000, rankBefore is set to rankNow, so the rank change
        // shown by CheckLadderResultShow is 0.
        if (ladderResult.progressBefore < 250000)
        {
            ladderResult.rankBefore = ladderResult.rankNow;
        }

        // The fail tip appears only on a loss whose progressBefore is below 150000. failTip may be
        // absent from the prefab, hence the null check.
        if (failTip != null)
            failTip.gameObject.SetActive(ladderResult.progressBefore < 150000 && !_win);

        playEffect = false;

        // PlayForward then ResetToBeginning sets both container tweens back to their starting
        // value before the first redraw.
        containerGrade.PlayForward();
        containerGrade.ResetToBeginning();

        containerLegend.PlayForward();
        containerLegend.ResetToBeginning();

        // With all percents at 0, the CheckLadderResultShow call below draws the pre-fight state:
        // the progress and score totals start at their before values, and the change counters
        // start at 0.
        prePercentGrade = 0f;
        percentGrade = 0f;
        percentLegend = 0f;

		attackName.text = ArenaCombatMgr.Instance.attackInfo.name;

        defenderName.text = ArenaCombatMgr.Instance.defenderInfo.name;

        CheckLadderResultShow();

        TweenAlpha gujianBox = uiPrefab.GetChildControl<TweenAlpha>("TeamArena");
        // Not one-shot: each time the TeamArena fade finishes, another UpdateLadderGrade
        // subscription is added. OnClose removes it when the window closes.
        EventDelegate.Add(gujianBox.onFinished, BeginUpdate);

        if (_win)
        {
            UIWidgetEffect.BeginEffect(this, "UI_WinWindow", this.uiPrefab, true);
            SoundManager.instance.PlaySound("ui_fight_win");
        }
        else
        {
            UIWidgetEffect.BeginEffect(this, "UI_FailWindow", this.uiPrefab, true);
            SoundManager.instance.PlaySound("ui_fight_lose");
        }

		DoOpen();
    }

    void BeginUpdate()
    {
        EventDelegate.Add(WindowManager.Instance.onUpdate, UpdateLadderGrade);
    }

    /// <summary>
    /// Animation positions from 0 to 1. percentGrade drives the grade bar, and prePercentGrade
    /// holds its value from the previous frame so grade crossings can be detected. percentLegend
    /// drives the legend rank change.
    /// </summary>
    float prePercentGrade;
    float percentGrade;
    float percentLegend;

    /// <summary>
    /// addLegend is true while the current grade is at or past the last ladder grade. playEffect
    /// pauses the per-frame update while the grade-change popup is open.
    /// </summary>
    bool addLegend;
    bool playEffect;

    void UpdateLadderGrade()
    {
        // Frozen while the grade-change popup is open. The popup's close callback clears
        // playEffect, and advancing then resumes.
        if (playEffect)
            return;

        if (addLegend)
        {
            if (percentLegend < 1f)
            {
                // At 0.6666 per second of real time, a full sweep from 0 to 1 takes about 1.5
                // seconds. The value is clamped so it stops exactly at 1.
                percentLegend += RealTime.deltaTime * 0.6666f;

                percentLegend = Mathf.Clamp01(percentLegend);

                CheckLadderResultShow();
            }
        }
        else
        {
            if (percentGrade < 1f)
            {
                percentGrade += RealTime.deltaTime * 0.6666f;

                percentGrade = Mathf.Clamp01(percentGrade);

                CheckLadderResultShow();

                // Updated only after the redraw, so the next frame compares the previous frame's
                // total with the new one. The legend branch above never changes prePercentGrade.
                prePercentGrade = percentGrade;
            }
        }
    }

    void CheckLadderResultShow()
    {
        // Each grade spans 10000 progress units. For example, moving from 38000 to 41000, percent
        // 0.5 gives 39500, grade 4; percent 1 gives 41000, grade 5. That crossing opens the
        // grade-change popup once.
        int preTotal = (int)Mathf.Lerp(ladderResult.progressBefore, ladderResult.progressNow, prePercentGrade);
        int total = (int)Mathf.Lerp(ladderResult.progressBefore, ladderResult.progressNow, percentGrade);

        int preGradeValue = (preTotal / 10000) + 1;

        int curGradeValue = (total / 10000) + 1;

        RefLadderGrade refGrade = RefLadderGrade.GetLadderGrade(curGradeValue);

        if (preGradeValue != curGradeValue)
        {
            playEffect = true;

            BaseWindowWrapper<ChangeLadderGradeWindow>.instance.BeginGradeChange(preGradeValue, curGradeValue);

            EventDelegate.Add(BaseWindowWrapper<ChangeLadderGradeWindow>.instance.OnCloseCallBack, delegate() {
                playEffect = false;
            });
        }

        // Reaching a level at or beyond the count of ladder grades switches to legend mode. The
        // grade container fades out and the legend container fades in, and UpdateLadderGrade then
        // advances percentLegend.
        if (refGrade.LadderLevel >= RefLadderGrade.ladderGrade.Count)
        {
            addLegend = true;
            containerGrade.PlayReverse();
            containerLegend.PlayForward();
        }
        else
        {
            addLegend = false;
            containerGrade.PlayForward();
            containerLegend.PlayReverse();
        }

        // Progress within the current grade. With a total of 41000 and a LadderLevel of 5, this
        // gives 41000 - 40000 = 1000, so the fill is 0.1 and the label shows 10.00% in P2 format.
        int nowExpValue = total - (refGrade.LadderLevel - 1) * 10000;

        ladderGrade.text = refGrade.GetName();

        RefIcon.SetSprite(gradeIcon, refGrade.Icon);

        Material material = LocalAssetMgr.Instance.Load_UIAsset<Material>(refGrade.Material + ".mat");

        if (material != null)
        {
            gradeTex.mainTexture = material.mainTexture;
        }

        sptProgress.fillAmount = nowExpValue / 10000f;
        lblProgress.text = string.Format("{0:P2}", sptProgress.fillAmount);

        ladderScore.text = ladderResult.scoreNow.ToString();

        // A score change of zero still counts as up. Up gets a green arrow flipped vertically, and
        // down gets a red arrow flipped horizontally.
        var isUp = (ladderResult.scoreNow - ladderResult.scoreBefore) >= 0;

        scoreArrow.color = isUp ? Color.green : Color.red;

        scoreArrow.flip = isUp ? UIBasicSprite.Flip.Vertically : UIBasicSprite.Flip.Horizontally;

        // Local variable that shadows the chgScore field. It counts up to the absolute score
        // change, using whichever animation percent is further along. For example, 1200 to 1180 at
        // percent 0.5 shows 10.
        var chgScore = (int)Mathf.Lerp(0, Mathf.Abs(ladderResult.scoreNow - ladderResult.scoreBefore), Mathf.Max(percentLegend, percentGrade));

        chgLadderScore.text = chgScore.ToString();

        // winRate is stored in units of 1/10000, so 6500 is formatted as 65 percent.
        winRate.text = string.Format("{0:P0}", ladderResult.winRate / 10000f);

        // A rank of 0 or below shows the out-of-ranking text instead of a number.
        legendRank.text = (ladderResult.rankNow <= 0) ? GameMessage.GetLang("Rank_OutRan") : ladderResult.rankNow.ToString();

        // Green means the rank number did not increase. The rank change counts up only during the
        // legend animation.
        isUp = (ladderResult.rankNow - ladderResult.rankBefore) <= 0;

        rankArrow.color = isUp ? Color.green : Color.red;

        rankArrow.flip = isUp ? UIBasicSprite.Flip.Vertically : UIBasicSprite.Flip.Horizontally;

        var chgRanking = (int)Mathf.Lerp(0, Mathf.Abs(ladderResult.rankNow - ladderResult.rankBefore), percentLegend);

        chgRank.text = chgRanking.ToString();
    }

    public void OpenGuildFinalPvp(bool isWin, List<PrizeItem.data> prizeList, int _killCount, int _preScore, int _nowScore)
	{
		for (int i = 0, length = windowTweens.Length; i != length; i++)
		{
			if (windowTweens[i] != null)
			{
				windowTweens[i].ResetToBeginning();
				windowTweens[i].enabled = false;
			}
		}

		if (firstTween != null)
			firstTween.gameObject.BeginTween(true);

		HideAll();
		chestContainer.gameObject.SetActive(false);

		for (int i = guildFinalGo.Count - 1; i >= 0; i--)
		{
			guildFinalGo[i].SetActive(true);
		}

		int donateCount = 0;

		for (int i = 0; i < prizeList.Count; ++i)
		{
			PrizeItem.data prize = prizeList[i];

			if (prize.uniformId == (int)PropType.PROP_GUILD_DONATE)
			{
				donateCount += prize.number;
			}
		}

		attackName.text = PlayerInforMgr.Instance.playerInfo.name;
		defenderName.text = ArenaCombatMgr.Instance.defenderInfo.name;
		nowScore.text = _nowScore.ToString();
		chgScore.text = "0";
		TweenAlpha boxTween = uiPrefab.GetChildControl<TweenAlpha>("Container_WarPvp");
		// The closure keeps the two scores, so the score change counts up from 0 once the WarPvp
		// container's fade finishes.
		EventDelegate.Add(boxTween.onFinished, delegate() {
			UIGrowthValue.Begin(chgScore, 0f, _nowScore - _preScore, 15, LabelType.Integer);
		}, true);
		killNum.text = _killCount.ToString();
		chgDonate.text = donateCount.ToString();

		if (isWin)
		{
			UIWidgetEffect.BeginEffect(this, "UI_WinWindow", this.uiPrefab, true);
			SoundManager.instance.PlaySound("ui_fight_win");
		}
		else
		{
			UIWidgetEffect.BeginEffect(this, "UI_FailWindow", this.uiPrefab, true);
			SoundManager.instance.PlaySound("ui_fight_lose");
		}

		DoOpen();
	}

    public void OpenBarrierArena(int score)
    {
        for (int i = 0, length = windowTweens.Length; i != length; i++)
        {
            if (windowTweens[i] != null)
            {
                windowTweens[i].ResetToBeginning();
                windowTweens[i].enabled = false;
            }
        }

        if (firstTween != null)
            firstTween.gameObject.BeginTween(true);

        HideAllTgeChest();

        // rewardScore is reused here to hold the barrier reward for the delayed count-up.
        rewardScore = score;
       
        gcScore = 0;
        // The chest container is hidden in this mode, so the chest computation here has no visible
        // effect.
        InitChestPoint();
        
        attackName.text = ArenaCombatMgr.Instance.attackInfo.name;
        defenderName.text = ArenaCombatMgr.Instance.defenderInfo.name;
        lblBarrierReward.text = score.ToString();

        HideAll();
        chestContainer.gameObject.SetActive(false);

        bool isWin=ArenaCombatMgr.Instance.winnerCid == PlayerInforMgr.Instance.playerInfo.id;

        // The count-up is hooked to the fade of whichever panel, win or lose, is about to be
        // shown.
        TweenAlpha rewardTween = isWin ? uiPrefab.GetChildControl<TweenAlpha>("RichRisk_Win") : uiPrefab.GetChildControl<TweenAlpha>("RichRisk_Lose");
        EventDelegate.Add(rewardTween.onFinished, BeginBarrierArenaAddReward, true);  
        
        if(isWin)
        {
            barrierWinGo.SetActive(true);
            UIWidgetEffect.BeginEffect(this, "UI_WinWindow", this.uiPrefab, true);
            SoundManager.instance.PlaySound("ui_fight_win");
        }
        else
        {
            barrierLostGo.SetActive(true);
            UIWidgetEffect.BeginEffect(this, "UI_FailWindow", this.uiPrefab, true);
            SoundManager.instance.PlaySound("ui_fight_lose");
        }
        DoOpen();
    }

    void BeginBarrierArenaAddReward()
    {
        // Counts the barrier reward label up from 0 to the stored score over a duration of 15.
        UIGrowthValue.Begin(lblBarrierReward, 0, rewardScore, 15, LabelType.Integer);      
    }

    IEnumerator ShowChestPoint(System.Action _callBack)
    {
        int curCount = startCount;

        // Lights one toggle every 0.3 seconds from startCount up to gcScore. For example, from 2
        // to 4: index 2 lights and the count reaches 3, so the effects play and the callback runs.
        // Next, index 0 clears the row and lights, and the count reaches 4 and the loop stops.
        while (gcScore > curCount)
        {
            // hasOpen is checked before each step, so closing the window stops the coroutine
            // before the button row fades in.
            if(!hasOpen)
                yield break;

            yield return new WaitForSeconds(0.3f);

            int curIndex = curCount % tgeChest.Length;

            if (curIndex == 0)
                HideAllTgeChest();

            tgeChest[curIndex].value = true;

            ++curCount;

            // curCount only increases, so it equals the toggle count at most once per run. The
            // guess chest callback therefore fires no more than once.
            if (curCount == tgeChest.Length)
            {
                UINormalEffect.BeginEffect(this, "UI_SkyArena_PrgMove2", tgeChest[0].gameObject);
                UINormalEffect.BeginEffect(this, "UI_SkyArena_PrgMove2", tgeChest[1].gameObject);
                UINormalEffect.BeginEffect(this, "UI_SkyArena_PrgMove2", tgeChest[2].gameObject);
                yield return new WaitForSeconds(0.2f);

                if(_callBack != null)
                    _callBack();
            }
        }

        // Runs only when the loop finishes normally, so the button row appears after all chest
        // toggles are lit.
        btnTween.PlayForward();
    }
	

	void HideAll()
	{
        for (int i = tdGo.Count - 1; i >= 0; i--)
        {
            tdGo[i].SetActive(false);
        }

		for (int i = arenaGo.Count - 1; i >= 0; i--)
		{
			arenaGo[i].SetActive(false);
		}

		for (int i = friendArenaGo.Count - 1; i >= 0; i--)
		{
            friendArenaGo[i].SetActive(false);
		}

        for (int i = skyArenaGo.Count - 1; i >= 0; i--)
        {
            skyArenaGo[i].SetActive(false);
        }

        for (int i = guildPvpGo.Count - 1; i >= 0; i--)
        {
            guildPvpGo[i].SetActive(false);
        }

        for (int i = tournamentGo.Count - 1; i >= 0; i--)
        {
            tournamentGo[i].SetActive(false);
        }

        for (int i = ladderGo.Count - 1; i >= 0; i--)
        {
            ladderGo[i].SetActive(false);
        }

		for (int i = 0; i < honorGo.Count; i++)
		{
			honorGo[i].SetActive(false);
		}

		for (int i = guildFinalGo.Count - 1; i >= 0; i--)
		{
			guildFinalGo[i].SetActive(false);
		}

        for (int i = barrierArenaGo.Count - 1; i >= 0; i--)
        {
            barrierArenaGo[i].SetActive(false);
        }

		// A ladder give-up hides the damage, retry and return buttons and makes a tap on the
		// background close the window instead. Otherwise that close handler is removed.
		damageButton.gameObject.SetActive(!LadderArenaMgr.Instance.giveUp);
		continueFight.gameObject.SetActive(!LadderArenaMgr.Instance.giveUp);
		returnCity.gameObject.SetActive(!LadderArenaMgr.Instance.giveUp);
		if (LadderArenaMgr.Instance.giveUp)
		{
			EventDelegate.Add(btnClose.onClick, new EventDelegate.Callback(DoClose));
		} else {
			EventDelegate.Remove(btnClose.onClick, new EventDelegate.Callback(DoClose));
		}
		// The give-up flag is used by one window opening only and is reset here after being read.
		LadderArenaMgr.Instance.giveUp = false;
    }
}
