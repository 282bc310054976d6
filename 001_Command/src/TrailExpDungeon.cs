/*
 * Runs the timed experience trial. The constructor loads the time limit, monster cap and wave
 * delay from GeneralDefine. Start leaves the fight stopped until WaitStart's delay has passed.
 * CreatPlayer gives weekly and daily featured heroes their extra skill and birth buff. Each kill
 * adds the mob card's CardExp to the score and broadcasts it, and the final score and battle time
 * are submitted on win or loss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 挑战经验副本类
/// </summary>
public class TrailExpDungeon : NormalDungeon
{
    /// <summary>
    /// Accumulated through the Score property so that each change is broadcast; derived classes
    /// read the field directly.
    /// </summary>
    protected float score;  //分数

    public TrailExpDungeon()
    {
        dungeonType = DungeonType.TRIAL_DUNGEON;
        battleType = BattleType.EXP;
        limitTime = PluginSingleton<GeneralDefine>.Instance.TrailExpLimitTime;
        limitMobNum = PluginSingleton<GeneralDefine>.Instance.TrailMaxMonsterNum;
        refreshWaveDelay = PluginSingleton<GeneralDefine>.Instance.TrailRefreshTime;
        score = 0;
    }

    public override IEnumerator Start()
    {
        yield return CoDelegator.Coroutine(base.Start());
        // Undoes the start made by the base Start; WaitStart must be called for the fight to
        // begin.
        started = false;
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator CreatPlayer()
    {
        yield return CoDelegator.Coroutine(base.CreatPlayer());
        //添加buff
        foreach (BaseFightObj obj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            //召唤师被动技能
            RefCard refcard = RefCard.GetCardData(obj.cardId);
            if (refcard == null)
                continue;
            // A card qualifies when its own id or its ConnectionID equals the weekly hero id; it
            // gets that hero's skill and birth buff at level 1.
            if (obj.cardId == PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.weeklyHeroRefId || refcard.ConnectionID == PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.weeklyHeroRefId)
            {
                int skillId = RefWorldBoss.GetWeeklySkillId(PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.weeklyHeroRefId);
                obj.skillInfoMng.AddOneSkill(skillId, 1);
                obj.skillInfoMng.CreatBrithBuff(skillId, 1, false);
            }
            if (obj.cardId == PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_1 || obj.cardId == PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_2 || obj.cardId == PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_3 || refcard.ConnectionID == PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_1 || refcard.ConnectionID == PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_2 || refcard.ConnectionID == PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo.dailyHeroRefId_3)
            {
                var info = PluginSingleton<ChallengeMgr>.Instance.trialHeroInfo;
                // Picks the first daily slot that matches, in order 1, 2, 3; slot 3 is assumed
                // once the outer check has passed.
                int dailyHeroId = (obj.cardId == info.dailyHeroRefId_1 || refcard.ConnectionID == info.dailyHeroRefId_1) ? info.dailyHeroRefId_1
                    : (obj.cardId == info.dailyHeroRefId_2 || refcard.ConnectionID == info.dailyHeroRefId_2) ? info.dailyHeroRefId_2 : info.dailyHeroRefId_3;
                int skillId = RefWorldBoss.GetDailySkillId(dailyHeroId);
                obj.skillInfoMng.AddOneSkill(skillId, 1);
                obj.skillInfoMng.CreatBrithBuff(skillId, 1, false);
            }
        }
    }

    /// <summary>
    /// 死亡检测
    /// </summary>
    /// <param name="obj"></param>
    protected override void CheckDefenderDie(BaseFightObj obj)
    {
        RefCard refCard = RefCard.GetCardData(obj.cardId);
        // Uses the property so the new total is broadcast, for example 120 + 30 = 150.
        Score += refCard.CardExp;
        // Victory requires kills to match totalMobNum; ended blocks a second report.
        if (killMobNum == totalMobNum && !ended)
        {
            Send.SendMsg(SendType.SERVER_KILL_MONSTER, obj.sid);
            VictoryHandle();
        }
    }

    public void WaitStart()
    {
        Launch.Coroutine(Wait());
    }

    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(PluginSingleton<GeneralDefine>.Instance.TrailWaitTime);
        // Fight begins only after TrailWaitTime seconds.
        started = true;
    }

    /// <summary>
    /// 发送战斗胜利请求
    /// </summary>
    protected override void SendWinMsg()
    {
        // Win and loss submit the same data; battle time and score are truncated to int.
        Singleton<CombatMgr>.Instance.Send_CommitTrialFight((int)battleTime, (int)score, checks, 0);
    }

    /// <summary>
    /// 发送战斗失败请求
    /// </summary>
    protected override void SendLostMsg()
    {
        Singleton<CombatMgr>.Instance.Send_CommitTrialFight((int)battleTime, (int)score, checks, 0);
    }

    public float Score
    {
        get { return score; }
        // Setter always broadcasts the new score, truncated to int.
        set { score = value; if (battleType == BattleType.EXP) Send.SendMsg(SendType.TRIAL_EXP_NUM_CHANGE, (int)score); else Send.SendMsg(SendType.TRIAL_EXP_NUM_CHANGE, (int)score); }
    }
}
