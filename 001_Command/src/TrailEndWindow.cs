/*
 * Shows the result screen after a won trial fight and animates the team experience gained.
 * OpenWinWindow opens the window, restarts the content tweens and takes the team-exp amount out of
 * the prize list. RewardView works out the experience the player had before the fight and draws
 * it. Once OnShowExp hooks AddExpNumber to the window manager's update, each frame advances
 * lerpExpTime and redraws the number, level and bar until the full reward is shown. OnClose
 * removes that hook. Both buttons and the return action send a ReturnCity message, each with a
 * different window to open afterwards.
 */
using System;
using UnityEngine;
using c2g;

public class TrailEndWindow : BaseWindowWrapper<TrailEndWindow> {

    UIButton btnNext;
    UIButton btnRestart;
    UILabelEx lblScore;
    UILabelEx lblPrize;
    UILabelEx lblStarAdd;
    UILabelEx lblTotal;
    UIWidget containerGold;
    UIWidget containerExp;

    UILabelEx teamLevel;
    UIProgressBar levelPercent;
    UISprite levelUp;
    UILabelEx addExp;

    /// <summary>
    /// Animation progress from 0 to 1. It is shared between AddExpNumber and UpdateExpView and
    /// reset in RewardView.
    /// </summary>
    private float lerpExpTime;
    /// <summary>
    /// Cumulative team experience before this fight, worked out in RewardView.
    /// </summary>
    private int oldExp;
    private int rewardExp;

    private UITweener firstTween;
    /// <summary>
    /// Every tweener under the prefab except the window's own alpha and scale tweens, whose slots
    /// are set to null.
    /// </summary>
    private UITweener[] windowTweens;

    private UIButton damageButton;//伤害详情
    #region 回调
    protected override void OnInitUIControlLogic() {
        btnNext = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_NextLevel");
        btnRestart = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_OneMoreTime");
        lblScore = uiPrefab.GetChildControl<UILabelEx>("Container_Reward/Lbl_PointValue");
        lblPrize = uiPrefab.GetChildControl<UILabelEx>("Container_Reward/Lbl_PointRewardValue");
        lblStarAdd = uiPrefab.GetChildControl<UILabelEx>("Container_Reward/Lbl_StarRewardValue");
        lblTotal = uiPrefab.GetChildControl<UILabelEx>("Container_Reward/Lbl_ResultValue");
        containerGold = uiPrefab.GetChildControl<UIWidget>("Container_Reward/Lbl_ResultValue/Gold");
        containerExp = uiPrefab.GetChildControl<UIWidget>("Container_Reward/Lbl_ResultValue/Exp");

        teamLevel = uiPrefab.GetChildControl<UILabelEx>("Container_Level/Lbl_TeamLv");
        levelPercent = uiPrefab.GetChildControl<UIProgressBar>("Container_Level/UIPrg_Exp");
        levelUp = uiPrefab.GetChildControl<UISprite>("Container_Level/UIPrg_Exp/Spt_LevelUp");
        addExp = uiPrefab.GetChildControl<UILabelEx>("Container_Level/Lbl_Exp");

        //扫描出所有的UITweener,然后，把除外的删除
        windowTweens = uiPrefab.GetComponentsInChildren<UITweener>(true);
        // Clearing these two slots lets OpenWinWindow skip the open and close animations while it
        // resets the content tweens.
        Array.Clear(windowTweens, Array.IndexOf(windowTweens, uiWindow.tweenAlpha), 1);
        Array.Clear(windowTweens, Array.IndexOf(windowTweens, uiWindow.tweenScale), 1);

        // Only this tween is started directly. The others are left reset and disabled.
        firstTween = uiPrefab.GetChildControl<UITweener>("Container_Level");

        EventDelegate.Set(btnNext.onClick, OnReturnMain);
        EventDelegate.Set(btnRestart.onClick, OnRestartClick);
        damageButton = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Damage");
        EventDelegate.Set(damageButton.onClick, BaseWindowWrapper<ElementDamageWindow>.Open);
    }
    protected override void OnPreOpen() {
        base.OnPreOpen();

        SoundManager.instance.PlaySound("ui_fight_win", 0f);
        UIWidgetEffect.BeginEffect(this, "UI_OverWindow", uiPrefab, true);

        // While the window is open, the global return action takes the same path as the restart
        // button.
        EventDelegate.Add(Launch.OnClickReturn, OnRestartClick);
    }

    protected override void OnPreClose() {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, OnRestartClick);
    }

    protected override void OnOpen() {
        base.OnOpen();

    }
    #endregion
    #region Trial赢了
    public void OpenWinWindow(S_CommitTrialFight.data fightResults) {

        DoOpen();

        // Rewinds each content tween and disables it, so reopening the window replays the sequence
        // from its start. Null slots are the removed window tweens.
        for (int i = 0, imax = windowTweens.Length; i != imax; ++i) {
            var t = windowTweens[i];
            if (t != null) {
                t.ResetToBeginning();
                t.enabled = false;
            }
        }
        firstTween.gameObject.BeginTween(true, true);

        TrialLevelType type = (TrialLevelType)fightResults.trialTypeId;

        // Idol trials show the gold icon next to the total. Every other trial type shows the exp
        // icon.
        containerGold.gameObject.SetActive(type == TrialLevelType.TrialIdol_3);
        containerExp.gameObject.SetActive(type != TrialLevelType.TrialIdol_3);

        // GetAddExp must run before RewardView, because it also strips the exp prizes out of
        // fightResults.prizeList.
        int exp = GetAddExp(fightResults.prizeList);
        RewardView(exp);
        OnShowExp();

        if (type == TrialLevelType.TrialIdol_3) {
            lblScore.text = CombatMgr.Instance.curTrailDamage.ToString();
        } else {
            lblScore.text = fightResults.score.ToString();
        }
        lblPrize.text = fightResults.scoreReward.ToString();
        lblStarAdd.text = fightResults.starReward.ToString();
        lblTotal.text = fightResults.totalReward.ToString();

    }
    /// <summary>
    /// Adds up every TeamExp prize and removes those entries from the caller's list. For example,
    /// [Gold, TeamExp 30, TeamExp 20] returns 50 and leaves [Gold].
    /// </summary>
    private int GetAddExp(System.Collections.Generic.List<core.FightPrize.data> prizeList) {
        int exp = 0;
        // Walking backwards means RemoveAt only shifts entries that have already been checked.
        for (int i = prizeList.Count - 1; i >= 0; --i) {
            core.FightPrize.data prize = prizeList[i];
            PrizeType type = (PrizeType)prize.prizeType;
            if (type == PrizeType.TeamExp) {
                exp += prize.amount;
                prizeList.RemoveAt(i);
            }
        }
        return exp;
    }
    #endregion
    protected override void OnClose() {
        base.OnClose();
        // The update hook stays registered after the animation ends, so it is only removed here.
        EventDelegate.Remove(WindowManager.Instance.onUpdate, AddExpNumber);

    }

    private void OnReturnMain() {
        Send.SendMsg(SendType.ReturnCity, new System.Action(DefaultOpen.OpenMainWindow));
    }
    private void OnRestartClick() {
        // Returns to the city, then reopens the recorded CombatWindow and closes all other
        // windows.
        Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>));
    }

    #region 增加经验
    private void RewardView(int addExp) {
        lerpExpTime = 0;
        rewardExp = addExp;
        // The total needed for the current level plus progress within it, minus the reward. For
        // example, 1000 + 40 - 100 = 940, which may fall in an earlier level.
        oldExp = RefTeamexp.GetTotalExp(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel) + PluginSingleton<PlayerInforMgr>.Instance.playerInfo.exp - rewardExp;

        teamLevel.text = RefTeamexp.GetLevelByExp(oldExp).ToString();
        levelUp.alpha = 0;
        levelUp.gameObject.ResetTween(true);

        // With lerpExpTime at 0, this draws "0" and the bar at its pre-fight position.
        UpdateExpView();


    }
    private void OnShowExp() {
        EventDelegate.Add(WindowManager.Instance.onUpdate, AddExpNumber);
    }
    private void AddExpNumber() {
        if (lerpExpTime < 1f) {
            // At 0.5 per second the count takes two seconds to finish. The clamp makes the
            // progress exactly 1f, which the check in UpdateExpView depends on.
            lerpExpTime += 0.5f * RealTime.deltaTime;
            lerpExpTime = Mathf.Min(1f, lerpExpTime);
            UpdateExpView();
        }
    }
    private void UpdateExpView() {
        // With a reward of 100 and progress 0.25, this shows 25 and adds 25 to oldExp.
        float getExp = Mathf.Lerp(0, rewardExp, lerpExpTime);

        addExp.text = "[b]" + getExp.ToString("F0");

        float currExp = oldExp + getExp;
        int startLevel = RefTeamexp.GetLevelByExp(oldExp);
        int currLevel = RefTeamexp.GetLevelByExp((int)currExp);
        int upgradeExp = RefTeamexp.GetUpgradeExp(currLevel);

        // Experience earned inside the current level. Dividing it by that level's upgrade cost
        // gives the bar fill.
        float levelExp = currExp - RefTeamexp.GetTotalExp(currLevel);

        teamLevel.text = currLevel.ToString();
        levelPercent.value = levelExp / upgradeExp;

        // The level-up sprite fades in over 0.15 seconds, only on the final frame and only if the
        // animation crossed a level.
        if (lerpExpTime == 1 && currLevel != startLevel) {
            TweenAlpha tit_TA = TweenAlpha.Begin(levelUp.gameObject, 0.15f, 1.0f);
            tit_TA.from = 0;
        }
    }
    #endregion

}
