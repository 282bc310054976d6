/*
 * Shows the result screen after a boss fight: the damage dealt and its share of the boss's health,
 * team experience, gold and flame gold rewards, and experience for each role. OpenBossLevelResult
 * stores the rewards, resets the prefab tweens, plays the win or lose title and then opens the
 * window. Tween completions drive the rest: the gold container starts the gold count, the level
 * container starts the per-frame experience fill, and the button container checks for a level
 * change and then for new bosses. The guide message handler is registered only between OnPreOpen
 * and OnPreClose.
 */
using core;
using c2g;
using UnityEngine;

public class BossLevelResultWindow : BaseWindowWrapper<BossLevelResultWindow>
{
    UILabelEx damage;
    UILabelEx percentDamage;
    UILabelEx teamLevel;
    UIProgressBar levelPercent;
    UISprite levelUp;

    UILabelEx addExp;
    UILabelEx addGold;
    UILabelEx addFlameGold;

    UIButton btn_Next;
    UIButton btn_Home;
    UIButton btn_Retry;

    UITweener lostFirstTween;
    UITweener winFirstTween;
    UITweener goldTween;
    UITweener expTween;
    UITweener bottonTween;
    TweenAlpha flameGoldTween;

    /// <summary>
    /// Progress of the experience animation from 0 to 1. AddExpNumber adds half the real frame time
    /// each update, so the fill takes about two seconds of real time.
    /// </summary>
    float lerpExpTime;
    /// <summary>
    /// Total team experience before this fight's reward, worked out in OpenBossLevelResult.
    /// </summary>
    int oldExp;
    int rewardExp;
    int rewardGold;
    int rewardFlameGold;

    /// <summary>
    /// Four role slots. OpenBossLevelResult indexes them straight from cardInfos, so that list must
    /// hold at most four entries.
    /// </summary>
    UIRoleExp[] roleExp = new UIRoleExp[4];

    UIButton damageButton;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        damage = uiPrefab.GetChildControl<UILabelEx>("Lbl_Damage");

        percentDamage = uiPrefab.GetChildControl<UILabelEx>("Lbl_Damage/Lbl_Percent");
        btn_Home =  uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Home");
        btn_Next = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Return");
        btn_Retry = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Retry");
        // Home calls the main window's return handler directly, while Next and Retry both send a
        // ReturnCity message with a callback.
        EventDelegate.Set(btn_Home.onClick, BaseWindowWrapper<MainWindow>.instance.ReturnCityMainWindow);
        EventDelegate.Set(btn_Next.onClick, OnReturnWindowEvent);
        EventDelegate.Set(btn_Retry.onClick, OnRetryEvent);

        teamLevel = uiPrefab.GetChildControl<UILabelEx>("Container_Level/Lbl_TeamLv");
        levelPercent = uiPrefab.GetChildControl<UIProgressBar>("Container_Level/UIPrg_Exp");
        levelUp = uiPrefab.GetChildControl<UISprite>("Container_Level/UIPrg_Exp/Spt_LevelUp");

        addExp = uiPrefab.GetChildControl<UILabelEx>("Container_Level/Lbl_Exp");
        addGold = uiPrefab.GetChildControl<UILabelEx>("Container_Gold");
        goldTween = uiPrefab.GetChildControl<UITweener>("Container_Gold");
        addFlameGold = uiPrefab.GetChildControl<UILabelEx>("Container_BossGold");
        flameGoldTween = uiPrefab.GetChildControl<TweenAlpha>("Container_BossGold");
        expTween = uiPrefab.GetChildControl<UITweener>("Container_Level");
        bottonTween = uiPrefab.GetChildControl<UITweener>("Container_Btn");
        // These are added once during control setup and chain the reward animations to the end of
        // each container's tween.
        EventDelegate.Add(goldTween.onFinished, OnShowGold);
        EventDelegate.Add(expTween.onFinished, OnShowExp);
        EventDelegate.Add(bottonTween.onFinished, LevelChangeHandle);

        lostFirstTween = uiPrefab.GetChildControl<UITweener>("Lose_Title");
        winFirstTween = uiPrefab.GetChildControl<UITweener>("Win_Title");
        
        for (int i = 0; i < roleExp.Length; i++)
        {
            roleExp[i] = new UIRoleExp();
            string name = string.Format("RoleList/UISpr_Role_{0}", i);
            roleExp[i].InitGroup(uiPrefab.GetChildControl<Transform>(name).gameObject);
        }
        damageButton = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Damage");
        EventDelegate.Set(damageButton.onClick, BaseWindowWrapper<ElementDamageWindow>.Open);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        WinMsg.RegisterMsg(WinMsgType.OnNextGuideEvent, OnGuideNext);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        for (int i = 0; i != roleExp.Length; i++)
        {
            roleExp[i].BeginAddExp();
        }

        if (ActivityMgr.Instance.GetIconShowType(ActivityType.Boss) != core.ProtoEnum.IconShowType.ISTNotOpen)
        {
            // Flame gold counting starts when whichever title tween finishes, and only while the
            // boss activity icon is not ISTNotOpen.
            EventDelegate.Add(winFirstTween.onFinished, OnShowFlameGold);
            EventDelegate.Add(lostFirstTween.onFinished, OnShowFlameGold);
        }
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        WinMsg.UnregisterMsg(WinMsgType.OnNextGuideEvent, OnGuideNext);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void AddExpNumber()
    {
        // Once lerpExpTime reaches 1, the method does nothing more.
        if (lerpExpTime < 1f)
        {
            lerpExpTime += RealTime.deltaTime * 0.5f;
            lerpExpTime = Mathf.Min(1f, lerpExpTime);

            UpdateExpView();
        }
    }

    void UpdateExpView()
    {
        // For example, with rewardExp 300 and lerpExpTime 0.5, the label shows 150 and the level
        // and bar are computed from oldExp + 150.
        float addNumber = Mathf.Lerp(0, rewardExp, lerpExpTime);
        addExp.text = "[b]" + addNumber.ToString("F0");

        float ajustedCurrExp = (float)(oldExp + addNumber);
        int oldLevel = RefTeamexp.GetLevelByExp(oldExp);   //获取升级前的等级
        int newLevel = RefTeamexp.GetLevelByExp((int)ajustedCurrExp);   //获取加经验后的等级
        int expCurrLevelNeed = RefTeamexp.GetUpgradeExp(newLevel); //当前等级升级需要的经验
        // The bar shows progress within the current level. If GetTotalExp(newLevel) is 1000 and
        // GetUpgradeExp is 500, a total of 1250 gives a bar value of 0.5.
        float accumulatedCurrLevel =
            (float)ajustedCurrExp - (float)RefTeamexp.GetTotalExp(newLevel);    //累积计算当前等级的总经验

        teamLevel.text = newLevel.ToString();
        levelPercent.value = accumulatedCurrLevel / (float)expCurrLevelNeed;

        // The exact check for 1 works because AddExpNumber clamps with Mathf.Min. The sprite
        // therefore fades in only on the final step, and only if the whole reward crossed a level.
        if (lerpExpTime == 1 && newLevel != oldLevel)
        {
            TweenAlpha tween = TweenAlpha.Begin(levelUp.gameObject, 0.15f, 1f);
            tween.from = 0f;
        }
    }


    void LevelChangeHandle()
    {
        // Both branches end in OnLevelChangeFinish: the level-up window gets it as a callback, so
        // the new-boss check always runs after any level-up display.
        if (PlayerInforMgr.Instance.levelChange)
        {
            BaseWindowWrapper<LevelUpWindow>.instance.OpenLevelChangeWindow(OnLevelChangeFinish);
        }
        else
        {
            OnLevelChangeFinish();
        }
    }

    void OnLevelChangeFinish()
    {
        if (Singleton<BossLevelMgr>.Instance.newBossCount > 0)
        {
            BaseWindowWrapper<BossAppearWindow>.instance.OpenBossAppear(true);
        }
    } 


    public void OpenBossLevelResult(c2g.S_CommitBossFight.data _data, bool _win = false)
    {
        var refCard = RefCard.GetCardData(Singleton<CombatMgr>.Instance.bossRefID);
        damage.text = _data.damage.ToString();
        // The damage is divided by the boss's grown HP at bossLevel and formatted with P2, so a
        // ratio of 0.1234 shows as (12.34%).
        percentDamage.text = string.Format("({0:P2})", _data.damage / refCard.GetGrowHp(Singleton<CombatMgr>.Instance.bossLevel));

        lerpExpTime = 0f;
        rewardExp = _data.addExp;
        // The player's current level and exp are treated as already including the reward, so the
        // reward is subtracted. For example, a level total of 1000 plus exp 200 minus a reward of
        // 300 gives 900.
        oldExp = RefTeamexp.GetTotalExp(PlayerInforMgr.Instance.playerInfo.teamLevel) + PlayerInforMgr.Instance.playerInfo.exp - rewardExp;
        rewardGold = _data.prizeGold;
        rewardFlameGold = _data.flameGold;
        addFlameGold.text = addGold.text = addExp.text = "0";
        // Draws the level and bar at the starting point (lerpExpTime 0) before any animation runs.
        UpdateExpView();

        int count = _data.cardInfos.Count;
        for (int i = 0; i != count; i++)
        {
            roleExp[i].SetGroupValue(_data.cardInfos[i]);
        }
        // Slots beyond the card count get null.
        for (int i = count; i != roleExp.Length; i++)
        {
            roleExp[i].SetGroupValue(null);
        }

        lostFirstTween.gameObject.SetActive(!_win);
        winFirstTween.gameObject.SetActive(_win);

        // Resets the prefab's tweens so that each reuse of the window replays them from the start.
        uiPrefab.ResetTween(false);

        if (_win)
        {
            UIWidgetEffect.BeginEffect(this, "UI_WinWindow", uiPrefab);
            SoundManager.instance.PlaySound("ui_fight_win", 0f);

            // Retry is offered only after a loss.
            btn_Retry.gameObject.SetActive(false);
            winFirstTween.gameObject.SetActive(true);
            winFirstTween.PlayForward();
        }
        else
        {
            UIWidgetEffect.BeginEffect(this, "UI_FailWindow", uiPrefab);
            btn_Retry.gameObject.SetActive(true);
            lostFirstTween.gameObject.SetActive(true);
            lostFirstTween.PlayForward();
        }

        // The window opens last, once every label and tween is prepared.
        DoOpen();
    }

    /// <summary>
    /// The gold label stays hidden when there is no gold; otherwise UIGrowthValue counts it up from
    /// 0 to rewardGold.
    /// </summary>
    void OnShowGold() { addGold.gameObject.SetActive(rewardGold > 0); if (rewardGold > 0) UIGrowthValue.Begin(addGold, 0, rewardGold, 5.0f, LabelType.LevelUpTouXian); }
    void OnShowFlameGold()
    {
        addFlameGold.gameObject.SetActive(true);
        flameGoldTween.PlayForward();
        UIGrowthValue.Begin(addFlameGold, 0, rewardFlameGold, 5.0f, LabelType.LevelUpTouXian);
    }
    void OnShowExp()
    {
        // Hooks AddExpNumber into the window manager's per-frame update, which advances
        // lerpExpTime.
        EventDelegate.Add(WindowManager.Instance.onUpdate, AddExpNumber);
    }

    void OnGuideNext(object[] _objs)
    {
        int objectId = (int)_objs[0];
        // For the two guide steps checked here, a guide circle is placed on the Next button.
        if (objectId == 1501 || objectId == 1901)
        {
            UIWidgetEffect.BeginEffect(this, "UI_GuideCircle", btn_Next.gameObject);
        }
    }


    protected void OnReturnWindowEvent()
    {
        // Next and Retry differ only in the window the callback reopens: BossLevelInfoWindow here,
        // CombatWindow for Retry.
        Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<BossLevelInfoWindow>));
    }

    protected void OnRetryEvent()
    {
        Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>));
    }
}
