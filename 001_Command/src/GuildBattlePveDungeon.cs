/*
 * Guild-war PVE fight built on NormalDungeon with one mob limit and its own fight time. Start runs
 * the base start, shows the reserve and clears started, so the attackers wait until StartBattle
 * turns on auto skill casting and auto targeting. UpdateBattleTime counts down both this fight's
 * limit and totalWarTimeLimit, and the result is committed through ArenaCombatMgr. OverFightHandle
 * kills every attacker when the war time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using core.ProtoEnum;

public class GuildBattlePveDungeon : NormalDungeon 
{
    /// <summary>
    /// Whole-war time limit in seconds, set from outside. The small timer shows this value minus
    /// the current battle seconds, so it goes negative if the field is left at 0.
    /// </summary>
    public int totalWarTimeLimit = 0;

	public GuildBattlePveDungeon()
	{
        dungeonType = DungeonType.GuildBattlePveDungeon;
        limitTime = PluginSingleton<GeneralDefine>.Instance.GuildWarPVEFightTime;
        limitMobNum = 1;
        refreshWaveDelay = PluginSingleton<GeneralDefine>.Instance.TrailRefreshTime;
	}

    public override IEnumerator Start()
    {
        yield return CoDelegator.Coroutine(base.Start());
        Send.SendMsg(SendType.RefreshReserve, new object[] { attackLineup });
        // Reset after the base start so the fight stays paused until StartBattle is called.
        started = false;
    }

    protected override void InitLineUp()
    {
        attackLineup = new List<CardInfo>(PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordReserve);
        attackLineup.RemoveAll(Predicate);
    }

    public void StartBattle()
    {
        started = true;
        foreach(BaseFightObj obj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            obj.ai.autoCastSkill = true;
            // Every attacker's ai is cast to PlayerAI; an attacker with any other AI type throws
            // InvalidCastException.
            PlayerAI playerAI = (PlayerAI)obj.ai;
            playerAI.autoSelect = true;
        }
    }

	protected override void UpdateBattleTime()
	{
        // Nothing counts until startLimitTime is set.
        if (!startLimitTime) return;
        int beforeBattleTime = (int)battleTime;

        battleTime = battleTime + Time.deltaTime;
        int curTime = (int)battleTime;
        // Timers update only when the whole-second value changes. Example: battleTime going from
        // 9.98 to 10.01 moves 9 to 10 and sends limitTime-10, and at that point reaching 0 or less
        // triggers LimitTimeEndHandle.
        if (limitTime >0 && beforeBattleTime != curTime)
        {
            int subTime = limitTime - curTime;
            int subTime2 = totalWarTimeLimit -  curTime;
            Send.SendMsg(SendType.ShowClientTimer, new object[] { subTime });
            Send.SendMsg(SendType.ShowClientTimerSmall, new object[] { subTime2 });
            if (subTime <= 0)
            {
                LimitTimeEndHandle();
            }
        }
        //刷出的时间与超时之前的时间比较
        if ((int)battleTime <= (PluginSingleton<GeneralDefine>.Instance.WorldBossOverLimit))
            Send.SendMsg(SendType.ChangeWorldBossOverLimit, new object[] { PluginSingleton<GeneralDefine>.Instance.WorldBossOverLimit - (int)battleTime });
	}

    protected override void SendWinMsg()
    {
        Singleton<ArenaCombatMgr>.Instance.Send_CommitGuildWarFight(FightResult.FightResult_Win, checks);
    }
    protected override void SendLostMsg()
    {
        Singleton<ArenaCombatMgr>.Instance.Send_CommitGuildWarFight(FightResult.FightResult_Lost, checks); 
    }

    /// <summary>
    /// 战斗超时后处理
    /// </summary>
    public void OverFightHandle()
    {
        KillPlayer();
    }

    private void KillPlayer()
    {
       // Loops over a copy of the attacker list, so the loop is unaffected if objects leave
       // attackObjList when their HP is set to 0.
       List<BaseFightObj> tempObjs =  new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.attackObjList.Values);
       foreach (BaseFightObj obj in tempObjs)
       {
           // Each attacker's skills are disabled, then an injury equal to its full current HP is
           // broadcast before its HP is zeroed.
           AttackResultInfo hitInfo = new AttackResultInfo();
           hitInfo.result = AttackResult.Attack;
           hitInfo.resultValue = (int)obj.CurHP;

           foreach (SkillActualInfo skillInfo in obj.skillInfoMng.skillActualInfoList.Values)
           {
               if (skillInfo != null)
                   skillInfo.CanCast = false;
           }

           Send.SendMsg(SendType.CmdInjury, new object[] { obj.sid, hitInfo,false});
           obj.CurHP = 0;
       }
    }
}
