/*
 * Shows the result of a guild battle through three entry points: dungeon progress, guild war, and
 * guild final score. Each one calls HideAll, shows its own sections, and runs RewardView. Then it
 * opens the window and starts the overlay effect. The animation is chained: firstTween's finish
 * starts the per-frame exp count-up. Section fade tweens start the gold, damage, activity or
 * progress counters. lastTween's finish opens the chest window, then the level-up window or the
 * next-button alignment. OnClose removes the per-frame handlers and resets labels. The next button
 * returns to the city and reopens a window chosen by dungeon type.
 */
using System.Collections.Generic;
using UnityEngine;

using core;
/// <summary>
/// 副本战斗结算窗口 工会关卡结算
/// </summary>
using c2g;
public class GuildLevelResultWindow : BaseWindowWrapper<GuildLevelResultWindow>
{
    UILabelEx teamLevel;
    UIProgressBar expPercent;
    UISprite levelUp;
    UILabelEx addExp;
    UILabelEx addGuildGold;
    UILabelEx guildWarGold;
    UILabelEx guildWarDamage;
    UILabelEx guildWarActivity;
    UIProgressBar dungeonPer;
    UILabelEx lblDungeonPer;
    UILabelEx lblThisTimePer;
    GameObject widgetGuildWar;
    GameObject guildFinalGo;
    UILabelEx killNum;
    UILabelEx preScore;
    UILabelEx chgScore;

    UIButton btn_NextLevel;
    UIButton damageButton;

    UITweener firstTween;
    UITweener lastTween;

    TweenAlpha levelPerTween;
    TweenAlpha guilldGoldTween;
    TweenAlpha guildWarDonateTween;

    /// <summary>
    /// Fraction 0 to 1 of the exp count-up, advanced by AddExpNumber.
    /// </summary>
    float lerpExpTime;
    int oldExp;
    /// <summary>
    /// Sum of TeamExp prizes removed from the prize list by RewardView.
    /// </summary>
    int rewardExp;
    int rewardGuildGold;

    int totalDamage;
    int totalActivity;
    /// <summary>
    /// Dungeon progress as a 0 to 1 fraction, animated toward targetLevelper.
    /// </summary>
    float lastLevelPer;
    float targetLevelper;
    protected override void OnInitUIControlLogic()
    {
        damageButton = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Damage");
        btn_NextLevel = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_NextLevel");

        // Set replaces earlier click handlers; the damage button opens ElementDamageWindow.
        EventDelegate.Set(damageButton.onClick, BaseWindowWrapper<ElementDamageWindow>.Open);
        EventDelegate.Set(btn_NextLevel.onClick, NextLevelEvent);


        teamLevel = uiPrefab.GetChildControl<UILabelEx>("Container_Level/Lbl_TeamLv");
        expPercent = uiPrefab.GetChildControl<UIProgressBar>("Container_Level/UIPrg_Exp");
        levelUp = uiPrefab.GetChildControl<UISprite>("Container_Level/UIPrg_Exp/Spt_LevelUp");
        addExp = uiPrefab.GetChildControl<UILabelEx>("Container_Level/Lbl_Exp");

        addGuildGold = uiPrefab.GetChildControl<UILabelEx>("Lbl_Reward");

        widgetGuildWar = uiPrefab.GetChildControl<Transform>("Container_WarPve").gameObject;
        guildWarGold = uiPrefab.GetChildControl<UILabelEx>("Container_WarPve/Lbl_Reward");
        guildWarDamage = uiPrefab.GetChildControl<UILabelEx>("Container_WarPve/Lbl_Damage");
        guildWarActivity = uiPrefab.GetChildControl<UILabelEx>("Container_WarPve/Lbl_Activity");

        dungeonPer = uiPrefab.GetChildControl<UIProgressBar>("UIPrg_Progress");
        lblDungeonPer = uiPrefab.GetChildControl<UILabelEx>("UIPrg_Progress/Lbl_Content");
        lblThisTimePer = uiPrefab.GetChildControl<UILabelEx>("UIPrg_Progress/Lbl_ThisTime");

        firstTween = uiPrefab.GetChildControl<UITweener>("Container_Level");
        lastTween = uiPrefab.GetChildControl<UITweener>("Container_Btn");

        levelPerTween = uiPrefab.GetChildControl<TweenAlpha>("UIPrg_Progress");
        guilldGoldTween = uiPrefab.GetChildControl<TweenAlpha>("Lbl_Reward");
        guildWarDonateTween = uiPrefab.GetChildControl<TweenAlpha>("Container_WarPve");

        guildFinalGo = uiPrefab.GetChildControl<Transform>("Container_WarTrial").gameObject;
        killNum = uiPrefab.GetChildControl<UILabelEx>("Container_WarTrial/Lbl_KillNum");
        preScore = uiPrefab.GetChildControl<UILabelEx>("Container_WarTrial/Lbl_Score");
        chgScore = uiPrefab.GetChildControl<UILabelEx>("Container_WarTrial/Lbl_Score/Lbl_Add");

        // Each fade-in's finish starts the counter for its own section.
        EventDelegate.Add(levelPerTween.onFinished, OnShowLevelPer);
        EventDelegate.Add(guilldGoldTween.onFinished, OnShowGuildGold);
        EventDelegate.Add(guildWarDonateTween.onFinished, OnShowGuildWarGold);
        EventDelegate.Add(firstTween.onFinished, OnShowExp);

        addGuildGold.text = "0";
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        SoundManager.instance.PlaySound("ui_fight_win");
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Stops both per-frame handlers, so a count-up left running does not carry into the next
        // opening.
        EventDelegate.Remove(WindowManager.Instance.onUpdate, AddExpNumber);
        EventDelegate.Remove(WindowManager.Instance.onUpdate, AddLevelPerNumber);
        addExp.text = "0";
        addGuildGold.text = "0";
        teamLevel.text = "0";
    }
    public void OpenWindow(S_CommitFightResult.data data)
    {
        // All tweens under the prefab are reset, then only firstTween starts; the rest follow its
        // chain.
        UnityEngineExtends.ResetTween(uiPrefab, false);
        UnityEngineExtends.BeginTween(firstTween.gameObject, true, true);

        HideAll();
        dungeonPer.gameObject.SetActive(true);
        addGuildGold.gameObject.SetActive(true);
        damageButton.gameObject.SetActive(true);

        // RewardView removes TeamExp entries from data.plst in place.
        RewardView(data.plst);
        rewardGuildGold = data.donate;

        // Progress arrives in ten-thousandths. With oldProgress 2550, the bar reads 0.255, shown
        // as "25.50%". With curProgress 3000, the gain label is (3000-2550)/100, shown as
        // "+4.50%".
        lastLevelPer = (float)data.oldProgress / 10000.0f;
        dungeonPer.value = lastLevelPer;
        lblDungeonPer.text = ((lastLevelPer * 100f).ToString("F2")) + "%";
        targetLevelper = (float)data.curProgress / 10000.0f;
        lblThisTimePer.text = "+" + (((float)(data.curProgress - data.oldProgress) / 100f).ToString("F2")) + "%";

        DoOpen();

        UIWidgetEffect.BeginEffect(this, "UI_OverWindow", uiPrefab,true);
    }

    public void OpenGuildWarResult(List<PrizeItem.data> _prize, long _damage, int _activity)
    {
        UnityEngineExtends.ResetTween(uiPrefab, false);
        UnityEngineExtends.BeginTween(firstTween.gameObject, true, true);

        HideAll();
        widgetGuildWar.SetActive(true);

        // An empty list gives rewardExp 0 and later opens the chest window with no prizes.
        RewardView(new List<FightPrize.data>());

        rewardGuildGold = 0;
        for(int i = 0; i < _prize.Count; i++)
        {
            PrizeItem.data data = _prize[i];
            // Only entries with uniformId 13 add to the gold total; all others are skipped.
            if(data.uniformId == 13)
            {
                rewardGuildGold += data.number;
            }
            else
            {
            }
        }

        // The long-to-int cast keeps only the low 32 bits when the damage exceeds the int range.
        totalDamage = (int)_damage;
        totalActivity = _activity;
        // The labels stay blank until OnShowGuildWarGold counts them up after the fade-in.
        guildWarGold.text = guildWarDamage.text = guildWarActivity.text = string.Empty;

        DoOpen();

        UIWidgetEffect.BeginEffect(this, "UI_OverWindow", uiPrefab, true);
    }

    /// <summary>
    /// 公会关卡结算
    /// </summary>
    public void OpenGuildFinalResult(int _killNum,int _preScore, int _nowScore)
    {
        UnityEngineExtends.ResetTween(uiPrefab, false);
        UnityEngineExtends.BeginTween(firstTween.gameObject, true, true);

        HideAll();
        damageButton.gameObject.SetActive(true);
        guildFinalGo.SetActive(true);

        killNum.text = _killNum.ToString();
        preScore.text = _nowScore.ToString();
        chgScore.text = "0";

        var guildFightChgScore = uiPrefab.GetChildControl<TweenAlpha>("Container_WarTrial");
        // The handler is one-shot, so it is removed after firing and repeated openings do not
        // stack it. From 120 to 150 points, chgScore counts from 0 to 30.
        EventDelegate.Add(guildFightChgScore.onFinished, delegate()
        {
            UIGrowthValue.Begin(chgScore, 0f, (_nowScore - _preScore), 15f);
        }, true);

        RewardView(new List<FightPrize.data>());
        DoOpen();
        UIWidgetEffect.BeginEffect(this, "UI_OverWindow", uiPrefab, true);
    }

    void HideAll()
    {
        dungeonPer.gameObject.SetActive(false);
        addGuildGold.gameObject.SetActive(false);
        widgetGuildWar.SetActive(false);
        damageButton.gameObject.SetActive(false);
        guildFinalGo.SetActive(false);
    }

    protected void RewardView(List<FightPrize.data> prizeList)
    {
        lerpExpTime = 0;
        rewardExp = 0;

        // The loop runs backwards so that RemoveAt does not shift entries still to be visited.
        for (int i = prizeList.Count - 1; i >= 0; i--)
        {
            FightPrize.data data = prizeList[i];
            PrizeType cate = (PrizeType)data.prizeType;
            if (cate == PrizeType.TeamExp)
            {
                rewardExp += data.amount;
                prizeList.RemoveAt(i);
            }
            else
            { }
        }

        //动画播放完成 进入下一步 开启奖励
        EventDelegate.Add(lastTween.onFinished, delegate()
        {
            BaseWindowWrapper<OpenChestsWindow>.instance.GetChests(prizeList, LevelChangeHandle);
        }, true);

        // Total exp before this reward: the cumulative exp for the current level, plus exp within
        // it, minus the reward. For example, 1000 + 200 - 300 gives 900.
        oldExp = RefTeamexp.GetTotalExp(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel) + PluginSingleton<PlayerInforMgr>.Instance.playerInfo.exp - rewardExp;
        levelUp.alpha = 0;
        UnityEngineExtends.ResetTween(levelUp.gameObject, true);
        UpdateExpView();
    }

    /// <summary>
    /// 下一关
    /// </summary>
    protected void NextLevelEvent()
    {
        switch (Singleton<CombatMgr>.Instance.dungeonType)
        {
            case DungeonType.guildLevel://工会关卡
                {
                    Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<GuildLevelPrepareWindow>));
                }
                break;
            case DungeonType.guildPlunder:
                {
                    PluginSingleton<GuildWarMgr>.Instance.Send_EnterPlunderPrepare(GuildPlunderPrepareWindow.strongHoldInfo.id);
                    Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>));
                }
                break;
            case DungeonType.guildFight:
            case DungeonType.guildFightFinal:
                {
                    Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>));
                }
                break;
            default:
            break;
        }
    }

    private void AddExpNumber()
    {
        if (lerpExpTime < 1)
        {
            // Advances 0.5 per second, so the count-up lasts two seconds; the clamp stops it
            // exactly at 1.
            lerpExpTime += 0.5f*RealTime.deltaTime;
            lerpExpTime = Mathf.Min(1.0f, lerpExpTime);
            UpdateExpView();
        }

    }

    private void UpdateExpView()
    {
        // With rewardExp 300 and lerpExpTime 0.5, expAdd is 150. The level and bar are then worked
        // out from oldExp + 150.
        float expAdd = Mathf.Lerp(0, rewardExp, lerpExpTime);
        addExp.text = "[b]" + expAdd.ToString("F0");

        float newExp = oldExp + expAdd;
        int oldTeamLevel = RefTeamexp.GetLevelByExp(oldExp);
        int newTeamLevel = RefTeamexp.GetLevelByExp((int)newExp);
        int teamUpgradExp = RefTeamexp.GetUpgradeExp(newTeamLevel);
        // Exp within the new level, divided by that level's upgrade cost, gives the bar fraction.
        float curTeamExp = newExp - RefTeamexp.GetTotalExp(newTeamLevel);
        teamLevel.text = newTeamLevel.ToString();
        expPercent.value = curTeamExp / teamUpgradExp;

        // The level-up marker fades in once, on the last step where lerpExpTime reaches 1, and
        // only if the level changed.
        if (lerpExpTime == 1 && newTeamLevel != oldTeamLevel)
        {
            TweenAlpha alpha = TweenAlpha.Begin(levelUp.gameObject, 0.15f, 1f);
            alpha.from = 0;
        }
    }

    private void LevelChangeHandle()
    {
       // When the player's level changed, the level-up window runs first and calls
       // OnLevelChangeFinish when done.
       if (PluginSingleton<PlayerInforMgr>.Instance.levelChange)
        {
            BaseWindowWrapper<LevelUpWindow>.instance.OpenLevelChangeWindow(OnLevelChangeFinish);
        }
       else
        {
            OnLevelChangeFinish();
        }
    }

    private void OnLevelChangeFinish()
    {
        WinMsg.SendMsg(WinMsgType.AlignWindow, btn_NextLevel.gameObject);
    }
    private void OnShowGuildGold()
    {
        UIGrowthValue.Begin(addGuildGold, 0f, rewardGuildGold, 5f);
    }

    private void OnShowGuildWarGold()
    {
        UIGrowthValue.Begin(guildWarGold, 0f, rewardGuildGold, 5f);
        UIGrowthValue.Begin(guildWarDamage, 0f, totalDamage, 15f);
        UIGrowthValue.Begin(guildWarActivity, 0f, totalActivity, 15f);
    }

    private void OnShowExp()
    {
        EventDelegate.Add(WindowManager.Instance.onUpdate, AddExpNumber);
    }

    private void OnShowLevelPer()
    {
        EventDelegate.Add(WindowManager.Instance.onUpdate, AddLevelPerNumber);
    }

    private void AddLevelPerNumber()
    {
        if(lastLevelPer < targetLevelper)
        {
            // Rises 0.5 per second, clamped to the target; going from 0.255 to 0.30 takes about
            // 0.09 seconds.
            lastLevelPer += 0.5f * RealTime.deltaTime;
            lastLevelPer = Mathf.Min(lastLevelPer, targetLevelper);

            dungeonPer.value = lastLevelPer;
            lblDungeonPer.text = ((lastLevelPer * 100f).ToString("F2")) + "%";
        }
    }
}
