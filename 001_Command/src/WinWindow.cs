/*
 * Shows the victory screen after a fight and drives its reveal sequence. One of the four
 * OpenWinWindow overloads is chosen by the kind of fight result. It fills the role slots, pulls
 * gold and experience out of the prize list in RewardView, replays the tweens and schedules the
 * star effects. Tween-finish callbacks wired in OnInitUIControlLogic then reveal role gains, gold
 * and the team experience bar, which fills over about two seconds through a per-frame update hook.
 * When the button container's tween ends, the remaining prizes go to the chests window, then to
 * any time-limited goods, the level-up window and a dungeon-specific follow-up window, and only
 * then are the two buttons enabled.
 */
#region

using System;
using System.Collections.Generic;
using core;
using UnityEngine;

#endregion

public class WinWindow : BaseWindowWrapper<WinWindow>
{
    private UILabelEx addExp;

    private UILabelEx addGold;

    private UIButton btn_NextLevel;

    private UIButton btn_OneMoreTime;

    private UIButton damageButton;

    /// <summary>
    /// Tween on the background. Its delay plus duration is when the first star effect starts, and
    /// GeneralOpenHandle replays it on each open.
    /// </summary>
    private UITweener firstTween;

    private UIButton elementDamage;

    /// <summary>
    /// Condition text for up to three star goals, filled only for risk-level results and paired
    /// index by index with starConditionList.
    /// </summary>
    private UILabel[] descConditionList = new UILabel[3];

    /// <summary>
    /// Set by the tower and endless overloads. AllHero makes SetEndLessExpView read the endless
    /// team record, and any other value reads the tower team. The value is also passed on to the
    /// buff window.
    /// </summary>
    private TowerEntranceType entranceType = TowerEntranceType.AllHero;

    private UnityEngine.GameObject starConditonGo;

    private UnityEngine.GameObject[] starConditionList = new UnityEngine.GameObject[3];

    private TweenAlpha goldTween;
    private TweenAlpha expTween;
    private UILabelEx elementPoint;
    private TweenAlpha elementTween;

    /// <summary>
    /// Tween on the button container. When it finishes, the one-shot handler added in RewardView
    /// starts the chests and follow-up chain.
    /// </summary>
    private UITweener lastTween;

    /// <summary>
    /// Progress of the experience count-up from 0 to 1. RewardView resets it and AddExpNumber
    /// advances it.
    /// </summary>
    private float lerpExpTime;

    private TweenScale bgScaleTween;
    private TweenAlpha rewardTween;

    private UISprite levelUp;

    private UIProgressBar levelPercent;

    /// <summary>
    /// Cumulative team experience before this reward, computed in RewardView.
    /// </summary>
    private int oldExp;

    /// <summary>
    /// Experience gained: the value passed to RewardView plus every PrizeExp entry in the prize
    /// list.
    /// </summary>
    private int rewardExp;

    private int rewardGold;

    /// <summary>
    /// Four role slots. Data is packed into the front slots and the rest are cleared.
    /// </summary>
    private UIRoleExp[] roleExp = new UIRoleExp[4];

    private UnityEngine.GameObject[] starBg = new UnityEngine.GameObject[3];

    private UIPanel starBgPanel;

    private UIPanel starPanel;

    private UISprite[] starList = new UISprite[3];

    private UILabelEx teamLevel;

    protected override void OnInitUIControlLogic()
    {
        btn_OneMoreTime = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_OneMoreTime");
        btn_NextLevel = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_NextLevel");
        EventDelegate.Set(btn_OneMoreTime.onClick, OneMoreTimeEvent);
        EventDelegate.Set(btn_NextLevel.onClick, NextLevelEvent);

        // Stars and their backgrounds are named by index 0 to 2 under their containers.
        for (int i = 0; i < 3; i++)
        {
            starList[i] = uiPrefab.GetChildControl<UISprite>(string.Concat("Grid_Score/", i));
            starBg[i] = uiPrefab.GetChildControl<Transform>(string.Concat("Spt_WinBG/", i, "_bg")).gameObject;
        }
        starPanel = uiPrefab.GetChildControl<UIPanel>("Grid_Score");
        starBgPanel = uiPrefab.GetChildControl<UIPanel>("Spt_WinBG");
        teamLevel = uiPrefab.GetChildControl<UILabelEx>("Container_Level/Lbl_TeamLv");
        levelPercent = uiPrefab.GetChildControl<UIProgressBar>("Container_Level/UIPrg_Exp");
        levelUp = uiPrefab.GetChildControl<UISprite>("Container_Level/UIPrg_Exp/Spt_LevelUp");
        addExp = uiPrefab.GetChildControl<UILabelEx>("Container_Level/Lbl_Exp");
        addGold = uiPrefab.GetChildControl<UILabelEx>("Container_Gold/Lbl_Gold");
        elementDamage = uiPrefab.GetChildControl<UIButton>("Container_Gold/Btn_Damage");
        EventDelegate.Add(elementDamage.onClick, ElementDamageWindow.Open);
        firstTween = uiPrefab.GetChildControl<UITweener>("Spt_WinBG");
        lastTween = uiPrefab.GetChildControl<UITweener>("Container_Btn");
        rewardTween = uiPrefab.GetChildControl<TweenAlpha>("UISv_Reward");
        bgScaleTween = uiPrefab.GetChildControl<TweenScale>("Spt_WinBG");
        goldTween = uiPrefab.GetChildControl<TweenAlpha>("Container_Gold");
        expTween = uiPrefab.GetChildControl<TweenAlpha>("Container_Level");
        // Reveal chain: each container's alpha tween ends by showing its content, and the
        // background scale finish may start the gold tween.
        EventDelegate.Add(rewardTween.onFinished, OnShowRole);
        EventDelegate.Add(goldTween.onFinished, OnShowGold);
        EventDelegate.Add(expTween.onFinished, OnShowExp);
        EventDelegate.Add(bgScaleTween.onFinished, OnBgScaleFinish);
        for (int i = 0; i < roleExp.Length; i++)
        {
            roleExp[i] = new UIRoleExp();
            var path = string.Format("UISv_Reward/RoleList/UISpr_Role_{0}", i);
            roleExp[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
        }
        subUIPanels.Add(starBgPanel);
        subUIPanels.Add(starBgPanel);
        subUIPanels.Add(starPanel);

        OnResetEvent();
        
        damageButton = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Damage");
        // This button and elementDamage both open ElementDamageWindow.
        EventDelegate.Set(damageButton.onClick, ElementDamageWindow.Open);

        starConditonGo = uiPrefab.GetChildControl<Transform>("UISv_Reward/Container_Star").gameObject;
        for (int i = 0; i < descConditionList.Length; i++)
        {
            descConditionList[i] =
                uiPrefab.GetChildControl<UILabel>(string.Format("UISv_Reward/Container_Star/Spt_Star{0}/Lbl_Condition", (i + 1)));
            starConditionList[i] = uiPrefab.GetChildControl<Transform>(string.Format("UISv_Reward/Container_Star/Spt_Star{0}/Spt_Star", (i + 1))).gameObject;
        }
        
        // With jpElementRank on, an element-score container can replace the gold one. Both start
        // hidden here, and each overload picks which to show.
        if (PluginSingleton<VersionMgr>.Instance.jpElementRank)
        {
            addGold.parent.gameObject.SetActive(false);
            elementPoint = uiPrefab.GetChildControl<UILabelEx>("Container_ElementLevel/Lbl_Gold");
            elementTween = uiPrefab.GetChildControl<TweenAlpha>("Container_ElementLevel");
            EventDelegate.Add(elementTween.onFinished, OnShowElement);
            elementPoint.parent.gameObject.SetActive(false);
        }       
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        
        SoundManager.instance.PlaySound("ui_fight_win");
        
        // Both handlers hang on the return key while the window is open, and OnPreClose removes
        // them again. OneMoreTimeEvent does nothing unless the retry button is active, and
        // OnEscape acts only when the escape flag is set.
        EventDelegate.Add(Launch.OnClickReturn, OneMoreTimeEvent);
        EventDelegate.Add(Launch.OnClickReturn, OnEscape);
    }

    protected override void OnOpen()
    {
        base.OnOpen();        
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Stops the per-frame count-up. Slots, stars, labels and star conditions are then blanked
        // so the next open starts clean.
        EventDelegate.Remove(WindowManager.Instance.onUpdate, AddExpNumber);
        for (int i = 0; i < roleExp.Length; i++)
        {
            roleExp[i].SetGroupValue();
        }
        SetStar(0);
        addExp.text = "0";
        addGold.text = "0";
        teamLevel.text = "0";
        starConditonGo.SetActive(false);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, OneMoreTimeEvent);
        EventDelegate.Remove(Launch.OnClickReturn, OnEscape);
    }

    private void OnEscape()
    {
        // The flag is set by the normal-fight overload and by the tower boss branch of
        // OnLevelChangeFinish. Clearing it here means one return press leaves the result screen
        // once.
        if (ArenaResultWindow.instance.isEscape)
        {
            NextLevelEvent();
            ArenaResultWindow.instance.isEscape = false;
        }
    }

    private void AddExpNumber()
    {
        // Runs each frame once OnShowExp hooks it. At 0.5 per second of real-time delta, progress
        // reaches 1 after two seconds, and the Min clamp makes the last step land exactly on 1 so
        // UpdateExpView sees the final value.
        if (lerpExpTime < 1)
        {
            lerpExpTime += 0.5f * RealTime.deltaTime;
            lerpExpTime = Mathf.Min(1f, lerpExpTime);
            UpdateExpView();
        }
    }

    private void UpdateExpView()
    {
        // Example: with rewardExp 50 at lerpExpTime 0.5, the label shows 25 and the bar is
        // computed from oldExp + 25.
        float tempValue = Mathf.Lerp(0, rewardExp, lerpExpTime);

        addExp.text = "[b]" + tempValue.ToString("F0");

        float totalExp = oldExp + tempValue;
        // The bar fill is the experience above GetTotalExp(nowLevel) divided by
        // GetUpgradeExp(nowLevel), and the level label shows the level reached so far in the
        // count.
        int oldLevel = RefTeamexp.GetLevelByExp(oldExp);
        int nowLevel = RefTeamexp.GetLevelByExp((int)totalExp);
        float lvToValue = RefTeamexp.GetUpgradeExp(nowLevel);
        float subExp = totalExp - RefTeamexp.GetTotalExp(nowLevel);

        teamLevel.text = nowLevel.ToString();
        levelPercent.value = subExp / lvToValue;

        // Only at the end of the count-up, and only if the level differs from the starting one,
        // the level-up sprite fades from 0 to 1 over 0.15 s.
        if (lerpExpTime == 1 && nowLevel != oldLevel)
        {
            var tweenAlpha = TweenAlpha.Begin(levelUp.gameObject, 0.15f, 1);
            tweenAlpha.from = 0;
        }
    }

    /// <summary>
    /// Called by the chests window after the prizes. With time-limited goods pending, the
    /// level-change step waits until the shop window closes, and the true argument makes that
    /// callback run once.
    /// </summary>
    private void CheckTriggerTimeLimitGoods()
    {
        // 判断是否有限时商品
        if (PluginSingleton<ShopMarketMgr>.Instance.viewGoods != null)
        {
            ShoperAppearWindow.instance.OpenWindow(PluginSingleton<ShopMarketMgr>.Instance.viewGoods);

            EventDelegate.Add(ShoperAppearWindow.instance.OnCloseCallBack, LevelChangeHandle, true);
        }
        else
        {
            LevelChangeHandle();
        }
    }

    /// <summary>
    /// Shows the level-up window first when the player's level changed, with OnLevelChangeFinish as
    /// its completion. Otherwise it goes straight to OnLevelChangeFinish.
    /// </summary>
    private void LevelChangeHandle()
    {
        if (PluginSingleton<PlayerInforMgr>.Instance.levelChange)
        {
            LevelUpWindow.instance.OpenLevelChangeWindow(OnLevelChangeFinish);
        }
        else
        {
            OnLevelChangeFinish();
        }
    }

    /// <summary>
    /// Last step of the chain. The buttons, disabled since GeneralOpenHandle, become usable, then a
    /// follow-up window may open depending on the dungeon type.
    /// </summary>
    private void OnLevelChangeFinish()
    {
        WinMsg.SendMsg(WinMsgType.Wait, btn_NextLevel.gameObject);

        btn_OneMoreTime.isEnabled = true;
        btn_NextLevel.isEnabled = true;

        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Name_Challenge)
        {
            if (Singleton<BossLevelMgr>.Instance.newBossCount > 0)
            {
                BossAppearWindow.instance.OpenBossAppear(false);
            }
        }
        else if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Name_Towerclimb || Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Name_ActivityTower)
        {
			// For activity-tower entries with boss immunity on, the buff window opens on every
			// level whose ID is not a multiple of 5. For example, level 7 opens it and level 10
			// does not.
			if ((Singleton<DungeonMgr>.Instance.CurDungeon as EndlessDungeon).entrance == TowerEntranceType.Activity && PluginSingleton<VersionMgr>.Instance.enActivityTowerBossImmunity)
            {
                if (Singleton<CombatMgr>.Instance.currentLevelID % 5 != 0)
                {
                    ClimbTowerBuffWindow.instance.OpenWindow(
                        Singleton<CombatMgr>.Instance.endlessStar,
                        Singleton<CombatMgr>.Instance.currentLevelID,
                        entranceType);
                }
            }
            else
            {
                // Otherwise a non-boss floor offers buffs. After a boss floor the escape flag is
                // set instead, so the return key goes through NextLevelEvent.
                if (!Singleton<CombatMgr>.Instance.isEndlessBoss)
                {
                    ClimbTowerBuffWindow.instance.OpenWindow(
                        Singleton<CombatMgr>.Instance.endlessStar,
                        Singleton<CombatMgr>.Instance.currentLevelID,
                        entranceType);
                }
                else
                {
                    ArenaResultWindow.instance.isEscape = true;
                }
            }
        }
        else if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Name_ElementLevel)
        {
            // The jpElement variant passes the pre-selected item list. The other variant passes
            // the selectable set plus the drop item and its count from the level response.
            if (PluginSingleton<VersionMgr>.Instance.jpElement)
            {
                ElementRewardWindow.instance.OpenWindow(Singleton<ElementLevelMgr>.Instance.commitToSelectItemList);
            }
            else
            {
                ElementRewardWindow.instance.OpenWindow(
                    Singleton<ElementLevelMgr>.Instance.elementResData.toSelect,
                    Singleton<ElementLevelMgr>.Instance.elementResData.dropItem,
                    Singleton<ElementLevelMgr>.Instance.elementResData.dropItemCount);
            }
        }
    }

    /// <summary>
    /// Normal and risk-level fights. Risk levels show no role experience (the empty list clears all
    /// four slots) and list star conditions instead. Retry is offered only when the level's
    /// reference data marks it repeatable.
    /// </summary>
    public void OpenWinWindow(c2g.S_CommitFight.data fightResults)
    {
        bool isRisk = Singleton<DungeonMgr>.Instance.CurDungeon.battleType == BattleType.RiskLevel;
        SetRoleExpView(isRisk ? new List<CardTeamUpdateInfo.msg>() : fightResults.cardInfos);
        starConditonGo.SetActive(isRisk);
        if (isRisk)
        {
            RefreshStarCondition();
        }

        btn_NextLevel.gameObject.SetActive(true);
        btn_OneMoreTime.gameObject.SetActive(RefLevel.GetRefLevel(fightResults.levelID).Repeated);

        // RewardView removes money and experience entries from the response's prize list in place,
        // so only the other prizes reach the chests window.
        RewardView(fightResults.addExp, fightResults.prizeList);
        GeneralOpenHandle();

        SetStar(fightResults.star);
        elementDamage.gameObject.SetActive(false);

        ArenaResultWindow.instance.isEscape = true;

        if (PluginSingleton<VersionMgr>.Instance.jpElementRank)
        {
            addGold.parent.gameObject.SetActive(true);
            elementPoint.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tower result. Role bars come from the stored team record rather than the response, and retry
    /// is hidden. The base experience is 0, so only PrizeExp entries count.
    /// </summary>
    public void OpenWinWindow(c2g.S_CommitLevelTowerFight.data fightResult, int starNum, TowerEntranceType entrance)
    {
        entranceType = entrance;

        SetEndLessExpView();

        btn_NextLevel.gameObject.SetActive(true);
        btn_OneMoreTime.gameObject.SetActive(false);

        RewardView(0, fightResult.prizeList);
        GeneralOpenHandle();

        SetStar(starNum);
        elementDamage.gameObject.SetActive(false);

        if (PluginSingleton<VersionMgr>.Instance.jpElementRank)
        {
            addGold.parent.gameObject.SetActive(true);
            elementPoint.parent.gameObject.SetActive(false);
        }
    }
	
    /// <summary>
    /// Fills up to three condition rows from a HardNormalDungeon, and any other dungeon leaves the
    /// rows unchanged. Example: two descriptions fill rows 0 and 1, and row 2 is blanked with its
    /// star hidden.
    /// </summary>
    private void RefreshStarCondition()
    {
        if (Singleton<DungeonMgr>.Instance.CurDungeon == null)
        {
            return;
        }

        HardNormalDungeon dungeon = Singleton<DungeonMgr>.Instance.CurDungeon as HardNormalDungeon;
        if (null == dungeon)
        {
            return;
        }

        int count = Mathf.Min(dungeon.descList.Count, descConditionList.Length);
        for (int i = 0; i < count; i++)
        {
            descConditionList[i].text = dungeon.descList[i];
            starConditionList[i].SetActive(dungeon.successList[i]);
        }
        for (int i = count; i < descConditionList.Length; i++)
        {
            descConditionList[i].text = string.Empty;
            starConditionList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Endless-fight result, handled the same way as the tower result.
    /// </summary>
    public void OpenWinWindow(c2g.S_CommitEndlessFight.data fightResult, int starNum, TowerEntranceType entrance)
    {
        entranceType = entrance;

        SetEndLessExpView();

        btn_NextLevel.gameObject.SetActive(true);
        btn_OneMoreTime.gameObject.SetActive(false);

        RewardView(0, fightResult.prizeList);
        GeneralOpenHandle();

        SetStar(starNum);
        elementDamage.gameObject.SetActive(false);

        if (PluginSingleton<VersionMgr>.Instance.jpElementRank)
        {
            addGold.parent.gameObject.SetActive(true);
            elementPoint.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Element-level result. It has no prize list and no stars, team experience is the only reward,
    /// and the damage button is shown. With jpElementRank on, the player's single score replaces
    /// the gold line.
    /// </summary>
    public void OpenWinWindow(c2g.S_CommitElemLevel.data fightResult)
    {
        SetNoneExpView();

        btn_NextLevel.gameObject.SetActive(true);
        btn_OneMoreTime.gameObject.SetActive(true);

        RewardView(fightResult.teamExp, new List<core.FightPrize.data>());
        GeneralOpenHandle();

        SetStar(0);//等级类副本不能获取星级
        elementDamage.gameObject.SetActive(true);

        if (PluginSingleton<VersionMgr>.Instance.jpElementRank)
        {
            addGold.parent.gameObject.SetActive(false);
            elementPoint.text = Singleton<ElementLevelMgr>.Instance.mySingleScore.ToString();
            elementPoint.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Runs when the element container's fade ends. The score label stays hidden while myScore is
    /// negative.
    /// </summary>
    private void OnShowElement()
    {
        elementPoint.gameObject.SetActive(Singleton<ElementLevelMgr>.Instance.myScore >= 0);
    }

    /// <summary>
    /// Slot i shows entry i of the list, and slots past the end of the list are cleared.
    /// </summary>
    private void SetRoleExpView(List<CardTeamUpdateInfo.msg> _data)
    {
        int dataCount = _data.Count;
        for (int i = 0; i < dataCount; i++)
        {
            roleExp[i].SetGroupValue(_data[i]);
        }

        for (int i = dataCount; i < roleExp.Length; i++)
        {
            roleExp[i].SetGroupValue();
        }
    }

    /// <summary>
    /// Clears all slots, then fills them from the normal team's battle record, skipping empty
    /// entries so the shown roles pack to the front. For example, a record of [A, null, B, C] fills
    /// slots 0 to 2. Old and current values are equal, so each entry carries no gain.
    /// </summary>
    private void SetNoneExpView()
    {
        for (int i = 0; i < roleExp.Length; i++)
        {
            roleExp[i].SetGroupValue();
        }

        int index = 0;
        for (int i = 0; i < roleExp.Length; i++)
        {
            var cardInfo = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle[i];
            if (cardInfo == null)
            {
                continue;
            }
            CardTeamUpdateInfo.msg info = new CardTeamUpdateInfo.msg();
            info.oldExp = cardInfo.exp;
            info.currExp = cardInfo.exp;
            info.oldGrade = cardInfo.level;
            info.currGrade = cardInfo.level;
            info.sId = cardInfo.sId;
            roleExp[index].SetGroupValue(info);
            index++;
        }
    }

    /// <summary>
    /// Same packing as SetNoneExpView but bounded by the record length, with the remaining slots
    /// cleared afterwards.
    /// </summary>
    private void SetEndLessExpView()
    {
        List<CardInfo> infoList = entranceType == TowerEntranceType.AllHero
            ? PluginSingleton<CardTeamMgr>.Instance.endlessTeam.recordBattle
            : PluginSingleton<CardTeamMgr>.Instance.towerTeam.recordBattle;

        int index = 0;
        for (int i = 0; i < Math.Min(roleExp.Length, infoList.Count); i++)
        {
            var cardInfo = infoList[i];
            if (cardInfo == null)
            {
                continue;
            }
            CardTeamUpdateInfo.msg info = new CardTeamUpdateInfo.msg();
            info.oldExp = cardInfo.exp;
            info.currExp = cardInfo.exp;
            info.oldGrade = cardInfo.level;
            info.currGrade = cardInfo.level;
            info.sId = cardInfo.sId;
            roleExp[index].SetGroupValue(info);
            index++;
        }

        for (int i = index; i < roleExp.Length; i++)
        {
            roleExp[i].SetGroupValue();
        }
    }

    /// <summary>
    /// Shared by every overload. The buttons stay disabled until OnLevelChangeFinish, all tweens
    /// are reset and replayed from the background, and the gold and experience labels restart at 0
    /// before their reveal.
    /// </summary>
    private void GeneralOpenHandle()
    {
        btn_OneMoreTime.isEnabled = false;
        btn_NextLevel.isEnabled = false;

        uiPrefab.ResetTween(false);
        firstTween.gameObject.BeginTween(true, true);

        DoOpen();

        addGold.text = "0";
        addExp.text = "0";

        UIWidgetEffect.BeginEffect(this, "UI_WinWindow", uiPrefab);
    }

    /// <summary>
    ///     经验与宝箱播放
    /// </summary>
    protected void RewardView(int addExp, List<core.FightPrize.data> prizeList)
    {
        // Resets the count-up and totals. The passed experience is the base, and prize entries add
        // to it.
        lerpExpTime = 0;
        rewardExp = addExp;
        rewardGold = 0;

        // Walks backwards so RemoveAt does not shift entries still to be visited. Example: [money
        // 100, item, exp 20] leaves [item], with rewardGold 100 and rewardExp equal to the base
        // plus 20.
        for (int i = prizeList.Count - 1; i >= 0; i--)
        {
            core.FightPrize.data prizeData = prizeList[i];

            PrizeType prizeType = (PrizeType) prizeData.prizeType;
            if (prizeType == PrizeType.PrizeMoney)
            {
                rewardGold += prizeData.amount;
                prizeList.RemoveAt(i);
            }
            else if (prizeType == PrizeType.PrizeExp)
            {
                rewardExp += prizeData.amount;
                prizeList.RemoveAt(i);
            }
        }

        // One-shot handler that runs when the button container's tween ends. The chests window
        // receives what is left of the list and then continues with CheckTriggerTimeLimitGoods.
        EventDelegate.Add(lastTween.onFinished, () =>
        {
            OpenChestsWindow.instance.GetChests(prizeList, CheckTriggerTimeLimitGoods);
        }, true);

        // Rebuilds the pre-reward total from the player's current level and experience minus this
        // reward. Example: GetTotalExp 1000, exp 80 and reward 50 give 1030.
        oldExp = RefTeamexp.GetTotalExp(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel) + PluginSingleton<PlayerInforMgr>.Instance.playerInfo.exp - rewardExp;
        // Hides the level-up mark and paints the bar at progress 0 before the reveal.
        levelUp.alpha = 0;
        levelUp.gameObject.ResetTween(true);

        UpdateExpView();
    }

    /// <summary>
    ///     星级动画
    /// </summary>
    protected void SetStar(int _evaluate)
    {
        // Effects are scheduled back to back. The first starts when the background tween ends, and
        // each earned star adds its own tweener's delay and duration. Example: a background of 0.2
        // + 0.3 starts star 0 at 0.5, and if its tween takes 0.1 + 0.4, star 1 starts at 1.0.
        starPanel.alpha = 1;

        float delay = firstTween.delay + firstTween.duration;

        for (int i = 0, length = starList.Length; i != length; ++i)
        {
            if (i < _evaluate)
            {
                starList[i].enabled = true;

                UINormalEffect.BeginEffect(this, "UI_Star_1", starList[i].gameObject, delay);

                UITweener tweener = starList[i].GetComponent<UITweener>();
                delay += tweener.delay + tweener.duration;
            }
            else
            {
                starList[i].enabled = false;              
            }
            // Star backgrounds show only when at least one star was earned, so 0 hides every star
            // and background.
            starBg[i].SetActive(_evaluate > 0);
        }        
    }


    /// <summary>
    /// Each dungeon type sends ReturnCity with a callback that opens the recorded window of the
    /// given type and closes the rest. Tower types go to their prepare window after the last layer
    /// and to CombatWindow otherwise.
    /// </summary>
    protected void NextLevelEvent()
    {
        switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
        {
            case DungeonType.Name_Challenge:
                RiskLevelsWindow.instance.SwitchLastScene();
                Send.SendMsg(SendType.ReturnCity, new Action(WindowManager.Instance.OpenRecordAndCloseAll<LevelInfoWindow>));
                break;

            case DungeonType.Name_Relic:
                Send.SendMsg(SendType.ReturnCity, new Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>));
                break;

            case DungeonType.Name_Towerclimb:
                if (RefEndlessLevel.IsLastLayer(PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.data.currentLevel))
                {
                    Send.SendMsg(SendType.ReturnCity, new Action(WindowManager.Instance.OpenRecordAndCloseAll<ClimbTowerPrepareWindow>));
                }
                else
                {
                    Send.SendMsg(SendType.ReturnCity, new Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>));
                }
                break;

            case DungeonType.Name_ActivityTower:
                if (RefLevelTower.IsLastLayer(Singleton<ActivityTowerMgr>.Instance.progressInfo.data.currentLevel))
                {
                    Send.SendMsg(SendType.ReturnCity, new Action(WindowManager.Instance.OpenRecordAndCloseAll<ClimbTowerPrepareEnWindow>));
                }
                else
                {
                    Send.SendMsg(SendType.ReturnCity, new Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>));
                }
                break;
            case DungeonType.Name_ElementLevel:
                Send.SendMsg(SendType.ReturnCity, new Action(WindowManager.Instance.OpenRecordAndCloseAll<ElementWindow>));
                break;

            default:
                // Unlisted dungeon types only log an error and stay on this screen.
                UnityEngine.Debug.LogError("未处理：" + Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType);
                break;
        }
    }

    /// <summary>
    /// Ignored while the retry button is hidden, which also covers the return-key route. It is also
    /// ignored during an active guide group while the team level is 6 or below.
    /// </summary>
    protected void OneMoreTimeEvent()
    {
        if (!NGUITools.GetActive(btn_OneMoreTime.gameObject))
        {
            return;
        }
        if (Singleton<GameGuideMgr>.Instance.curGroup > 0)
        {
            if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel <= 6)
            {
                return;
            }
        }
        if (!NGUITools.GetActive(btn_OneMoreTime.gameObject))
        {
            return;
        }
        switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
        {
            case DungeonType.Name_Challenge:
                Send.SendMsg(SendType.ReturnCity, new Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>)); break;

            case DungeonType.Name_Relic:
                Send.SendMsg(SendType.ReturnCity, new Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>)); break;
	
            case DungeonType.Name_ElementLevel:
                Send.SendMsg(SendType.ReturnCity, new Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>));
                break;

            default: UnityEngine.Debug.LogError("未处理：" + Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType); break;
        }
    }

    /// <summary>
    /// Runs when the reward list fade ends, and tells every slot to start its experience animation,
    /// whatever it holds.
    /// </summary>
    private void OnShowRole()
    {
        for (int i = 0; i < roleExp.Length; i++)
        {
            roleExp[i].BeginAddExp();
        }
    }

    /// <summary>
    /// Shows gold only when some was won, counting up from 0 to rewardGold.
    /// </summary>
    private void OnShowGold()
    {
        addGold.gameObject.SetActive(rewardGold > 0);

        if (rewardGold > 0)
        {
            UIGrowthValue.Begin(addGold, 0, rewardGold, 5, LabelType.Gold);
        }
    }

    /// <summary>
    /// Starts the per-frame count-up once the level container has faded in, and OnClose unhooks it.
    /// </summary>
    private void OnShowExp()
    {
        EventDelegate.Add(WindowManager.Instance.onUpdate, AddExpNumber);
    }

    /// <summary>
    /// Only relic and tower-climb results enable the gold tween here. For other dungeon types this
    /// callback does not start the gold reveal.
    /// </summary>
    void OnBgScaleFinish()
    {
        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Name_Relic
            || Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.Name_Towerclimb)
        {
            goldTween.enabled = true;
        }
    }
}
