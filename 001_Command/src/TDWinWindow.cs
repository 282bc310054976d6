/*
 * Runs the win screen after a tower-defence mine battle. OpenWindow starts the intro tweens, names
 * the level in the reward line, and splits the prize list into an experience total and one
 * displayed item. Two tween-finish events then take over: the reward label's fade shows the item
 * count, and the level container's fade starts a per-frame count-up of the experience bar that
 * shows a level-up mark at the end. When the button row's tween finishes, the level-up window may
 * open, and focus then moves to the next-level button.
 */
using UnityEngine;
using core;
using System.Collections.Generic;

public class TDWinWindow : BaseWindowWrapper<TDWinWindow>
{
    private UILabelEx teamLevel;
    private UIProgressBar expPercent;
    private UISprite levelUp;
    private UILabelEx addExp;

    private UILabelEx lblReward;

    private UIButton btn_NextLevel;
    private UIButton damageButton;
    private UIButton btn_OneMoreTime;

    private UITweener firstTween;
    private UITweener lastTween;
    private TweenAlpha goldTween;
    private TweenAlpha expTween;
    private TweenAlpha bgTween;
    private UILabel lblItemCount;
    private UISprite sptItemIcon;

    /// <summary>
    /// Progress of the experience count-up, from 0 to 1. It is reset to 0 in RewardView.
    /// </summary>
    private float lerpExpTime;
    /// <summary>
    /// Total experience before this reward, used as the starting point of the bar.
    /// </summary>
    private int oldExp;
    private int rewardExp;
    /// <summary>
    /// The single non-experience prize that is shown. It stays null if every prize is experience.
    /// </summary>
    private UniformItem.data reward;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        damageButton = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Damage");
        btn_NextLevel = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_NextLevel");
        btn_OneMoreTime = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_OneMoreTime");
        EventDelegate.Set(damageButton.onClick, ElementDamageWindow.Open);
        EventDelegate.Set(btn_NextLevel.onClick, NextLevelEvent);
        EventDelegate.Set(btn_OneMoreTime.onClick, OneMoreTimeEvent);

        teamLevel = uiPrefab.GetChildControl<UILabelEx>("Container_Level/Lbl_TeamLv");
        expPercent = uiPrefab.GetChildControl<UIProgressBar>("Container_Level/UIPrg_Exp");
        levelUp = uiPrefab.GetChildControl<UISprite>("Container_Level/UIPrg_Exp/Spt_LevelUp");
        addExp = uiPrefab.GetChildControl<UILabelEx>("Container_Level/Lbl_Exp");
        lblReward = uiPrefab.GetChildControl<UILabelEx>("Lbl_Reward");
        firstTween = uiPrefab.GetChildControl<UITweener>("Container_Level");
        lastTween = uiPrefab.GetChildControl<UITweener>("Container_Btn");

        goldTween = uiPrefab.GetChildControl<TweenAlpha>("Lbl_Reward");
        expTween = uiPrefab.GetChildControl<TweenAlpha>("Container_Level");
        bgTween = uiPrefab.GetChildControl<TweenAlpha>("Spt_BgMid");

        lblItemCount = uiPrefab.GetChildControl<UILabel>("Lbl_Reward2");
        sptItemIcon = uiPrefab.GetChildControl<UISprite>("Lbl_Reward2/Spt_NewName");

        // Each fade tween's finish starts its own display step: gold goes to the item count, and
        // experience goes to the bar animation.
        EventDelegate.Add(goldTween.onFinished, OnShowItem);
        EventDelegate.Add(expTween.onFinished, OnShowExp);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        SoundManager.instance.PlaySound("ui_fight_win");
    }

    protected void NextLevelEvent()
    {
        // Both buttons send the return-to-city message with a window-opening action,
        // ChallengeWindow here and TDTeamWindow for one more time.
        Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<ChallengeWindow>));
    }

    protected void OneMoreTimeEvent()
    {
        Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<TDTeamWindow>));
    }

    #region 经验条变化

    void OnShowExp()
    {
        // Hooks the count-up into the window manager's update list so it advances every frame.
        EventDelegate.Add(WindowManager.Instance.onUpdate, AddExpNumber);
    }

    void AddExpNumber()
    {
        if (lerpExpTime < 1)
        {
            // Advances at half a unit per second and is clamped at 1, so the full count takes
            // about two seconds. Once it reaches 1, UpdateExpView is no longer called.
            lerpExpTime += 0.5f * RealTime.deltaTime;
            lerpExpTime = Mathf.Min(1, lerpExpTime);
            UpdateExpView();
        }
    }

    void UpdateExpView()
    {
        //V3.0界面添加经验
        float addVal = Mathf.Lerp(0, rewardExp, lerpExpTime);
        addExp.text = "[b]" + addVal.ToString("F0");

        // Level and bar come from the running total. For example, with rewardExp 200 and
        // lerpExpTime 0.25, the label shows 50 and the total is oldExp + 50. The bar fills by that
        // level's excess over its starting total, divided by that level's upgrade requirement.
        float value = oldExp + addVal;
        int old = RefTeamexp.GetLevelByExp(oldExp);
        int cur = RefTeamexp.GetLevelByExp((int)value);
        int curUp = RefTeamexp.GetUpgradeExp(cur);

        float exp = value - RefTeamexp.GetTotalExp(cur);
        teamLevel.text = cur.ToString();
        expPercent.value = exp / curUp;

        //冒出升级了
        if (lerpExpTime == 1 && cur != old)
        {
            // Fades the level-up mark in from transparent over 0.15 seconds. This happens only on
            // the frame the count-up reaches 1, and only if the level differs from the starting
            // level.
            TweenAlpha alpha = TweenAlpha.Begin(levelUp.gameObject, 0.15f, 1);
            alpha.from = 0;
        }
    }

    #endregion

    void OnShowItem()
    {
        // With no item prize, the count label is emptied instead of being counted up.
        if (reward == null)
        {
            lblItemCount.text = string.Empty;
            return;
        }

        RefUniformItem itemRef = RefUniformItem.GetRef(reward.itemID);

        RefIcon.SetSprite(sptItemIcon, RefUniformItem.GetItemIconID(itemRef.ItemType, itemRef.ItemID));
        // Sets the item's icon and passes the count label to UIGrowthValue with a range from 0 to
        // the prize count.
        UIGrowthValue.Begin(lblItemCount, 0, reward.count, 5, LabelType.NumAndPercentage);
    }

    public void OpenWindow(int mineId, int refId, List<UniformItem.data> prizeList)
    {
        // Resets every tween under the window before the first one starts, so the intro plays from
        // the beginning on each opening.
        uiPrefab.ResetTween(false);
        firstTween.gameObject.BeginTween(true, true);

        bgTween.PlayForward();
        RefTDMine refMine = RefTDMine.GetRef(refId);
        // An unknown mine id leaves the reward line empty instead of naming a level.
        if (refMine != null)
        {
            RefLevel refLevel = RefLevel.GetRefLevel(refMine.Level);
            lblReward.text = string.Format(GameMessage.GetLang("$TDWinTip"), refLevel.GetName());
        }
        else
        {
            lblReward.text = string.Empty;
        }
        lblItemCount.text = "0";

        // Must run before DoOpen so the experience values and the bar are ready when the window
        // becomes visible.
        RewardView(prizeList);

        DoOpen();

        UIWidgetEffect.BeginEffect(this, "UI_WinWindow", uiPrefab, true);
    }

    protected void RewardView(List<UniformItem.data> prizeList)
    {
        //新版本 将经验和道具区分显示
        lerpExpTime = 0;
        rewardExp = 0;
        reward = null;
        // Walks the list backwards so RemoveAt does not skip entries. Experience entries are
        // removed from the caller's list. Because the loop runs backwards, reward ends as the
        // earliest non-experience prize. For example, with [itemA, exp 100, itemB], rewardExp
        // becomes 100 and reward becomes itemA.
        for (int i = prizeList.Count - 1; i >= 0; --i)
        {
            UniformItem.data prize = prizeList[i];
            RefUniformItem item = RefUniformItem.GetRef(prize.itemID);
            PrizeType type = item.ItemType;
            if (type == PrizeType.TeamExp)
            {
                rewardExp += prize.count;
                prizeList.RemoveAt(i);
            }
            else
            {
                reward = prize;
            }
        }

        // A one-shot handler, so the level check runs once per opening, when the button row's
        // tween finishes.
        EventDelegate.Add(lastTween.onFinished, LevelChangeHandle, true);

        // The player's total experience at the current level plus current experience, minus this
        // reward. For example, a level total of 1000 plus 300 current, with a reward of 200,
        // starts the bar from 1100.
        oldExp = RefTeamexp.GetTotalExp(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel)
               + PluginSingleton<PlayerInforMgr>.Instance.playerInfo.exp - rewardExp;

        levelUp.alpha = 0;
        levelUp.gameObject.ResetTween(true);

        UpdateExpView();
    }

    private void LevelChangeHandle()
    {
        //判断是否升级
        if (PluginSingleton<PlayerInforMgr>.Instance.levelChange)
        {
            // When the team level changed, focus moves to the next-level button only after the
            // level-up window reports that it is finished.
            LevelUpWindow.instance.OpenLevelChangeWindow(OnLevelChangeFinish);
        }
        else
        {
            OnLevelChangeFinish();
        }
    }

    private void OnLevelChangeFinish()
    {
        WinMsg.SendMsg(WinMsgType.FocusOther, btn_NextLevel.gameObject);
    }
}
