/*
 * Runs a timed guild-war monster dungeon. Each defeated monster adds its card's experience to a
 * score, and the kill count and score go to the server when the dungeon ends. The constructor
 * reads the time limit, monster cap and wave delay from the shared defines, and takes the guild
 * war's remaining time once. Start does the base setup, publishes the reserve lineup and then
 * clears started, so combat stays idle until StartBattle sets it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildFinalPveOne : NormalDungeon
{
    /// <summary>
    /// Backing value for Score; writes should go through the Score setter so the UI receives the
    /// update message.
    /// </summary>
    protected float score;

    
    /// <summary>
    /// Guild war seconds left when the dungeon was built. It is counted down against battleTime and
    /// never refreshed.
    /// </summary>
    public int totalWarTimeLimit;

    public GuildFinalPveOne()
    {
        dungeonType = DungeonType.GUILD_FINAL_PVE_ONE;
        limitTime = PluginSingleton<GeneralDefine>.Instance.GuildFinalPveOneLimitTime;
        limitMobNum = PluginSingleton<GeneralDefine>.Instance.GuildFinalPveOneMaxMonsterNum;
        refreshWaveDelay = PluginSingleton<GeneralDefine>.Instance.GuildFinalPveOneRefreshTime;
        score = 0;
        totalWarTimeLimit = PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.GetRemainTime();
    }

    public override IEnumerator Start()
    {
        yield return CoDelegator.Coroutine(base.Start());
        Send.SendMsg(SendType.RefreshReserve, attackLineup);
        // This runs after base.Start has finished, so whatever base.Start set, the fight waits for
        // StartBattle.
        started = false;
    }

    protected override void InitBattleTeam()
    {
        battleTeam = new List<CardInfo>(PluginSingleton<CardTeamMgr>.Instance.arenaTeam.recordBattle);
        // Both teams are new copies filtered with the inherited Predicate, so the arena team's
        // recorded lists are left untouched.
        battleTeam.RemoveAll(Predicate);
    }

    protected override void InitLineUp()
    {
        attackLineup = new List<CardInfo>(PluginSingleton<CardTeamMgr>.Instance.arenaTeam.recordReserve);
        attackLineup.RemoveAll(Predicate);
    }

    public void StartBattle()
    {
        started = true;
    }

    protected override void UpdateBattleTime()
    {
        if (!startLimitTime)
            return;
        // Whole seconds before and after this frame. Countdowns are sent only when that value
        // changes: for example, 4.98 to 5.01 sends once.
        int oldTime = (int)battleTime;
        battleTime += Time.deltaTime;
        int newTime = (int)battleTime;
        if (limitTime > 0 && oldTime != newTime)
        {
            // With limitTime 180 and newTime 30, res is 150. res2 counts down the guild war
            // snapshot the same way.
            int res = limitTime - newTime;
            int res2 = totalWarTimeLimit - newTime;
            Send.SendMsg(SendType.TIME_COUNT_DREAM_WAR, res);
            Send.SendMsg(SendType.TIME_COUNT_GUILD_WAR, res2);
            // Fires on the first whole-second tick where the remaining dungeon time reaches zero
            // or below.
            if (res <= 0)
            {
                LimitTimeEndHandle();
            }
        }
        // Unlike the countdowns above, this message is sent every frame while battleTime is within
        // WorldBossOverLimit.
        if ((int)battleTime <= PluginSingleton<GeneralDefine>.Instance.WorldBossOverLimit)
        {
            Send.SendMsg(SendType.PVE_LIMIT_TIME,
                PluginSingleton<GeneralDefine>.Instance.WorldBossOverLimit - (int)battleTime);
        }
    }

    protected override void CheckDefenderDie(BaseFightObj obj)
    {
        RefCard card = RefCard.GetCardData(obj.cardId);
        // Every monster death raises the score. Victory needs every monster killed and the dungeon
        // not already ended.
        Score += card.CardExp;
        if (killMobNum == totalMobNum && !ended)
        {
            Send.SendMsg(SendType.MONSTER_DIE_NOTITY, obj.sid);
            VictoryHandle();
        }
    }

    protected override void PlayerExtraHandle(PlayerFightObj fightObj)
    {
        base.PlayerExtraHandle(fightObj);
        List<int> skillId = new List<int>();
        List<int> skillLevel = new List<int>();
        GuildBattlefield info = BaseWindowWrapper<GuildWarFinalWindow>.instance.battlefieldInfo;
        // Picks the local guild's battle info: the attacker's info if its id matches the local
        // guild id, otherwise the defender's.
        GuildBattleInfo tempInfo = info.attackGuild.guildId ==
                                   PluginSingleton<GuildMgr>.Instance.longGuildId
            ?
            info.attackGuild : info.defendGuild;
        int levelTemp = tempInfo.GetPVPCountLevel();
        // The bonus skill is added only at a positive level, so AddSkillList may receive empty
        // lists.
        if (levelTemp > 0)
        {
            skillId.Add(PluginSingleton<GeneralDefine>.Instance.GuildFinalPVPSkillID);
            skillLevel.Add(levelTemp);
        }
        fightObj.skillInfoMng.AddSkillList(skillId, skillLevel);
    }

    protected override void SendWinMsg()
    {
        // Win and loss send the same commit, with the float score truncated to int.
        Singleton<CombatMgr>.Instance.Send_CommitGuildFinalFight(killMobNum, (int) score);
    }

    protected override void SendLostMsg()
    {
        Singleton<CombatMgr>.Instance.Send_CommitGuildFinalFight(killMobNum, (int) score);
    }

    public float Score
    {
        set
        {
            score = value;
           Send.SendMsg(SendType.SCORE_GUILD_WAR, (int)score);
        }
        get { return score; }
    }
}
