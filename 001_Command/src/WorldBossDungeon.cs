/*
 * Runs a world boss fight on top of BossDungeon. It spawns the boss from world boss data, puts
 * every player on automatic casting and target selection, gives weekly and daily bonus skills to
 * matching heroes, and reports the time left before an over-time limit. After the total fight time
 * passes it swaps the boss AI to a final command list once. A kill-player message or
 * OverFightHandle ends the fight for the players by dealing each one its remaining HP. The
 * CmdKillPlayer handler is registered after the base Start and removed in OnEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class WorldBossDungeon : BossDungeon
{
    /// <summary>
    /// Set once the final command list has been applied, so the swap happens a single time.
    /// </summary>
    public bool isReplaceCommand;

    private List<RefBossAI> finalCommandList = new List<RefBossAI>();

    public WorldBossDungeon(float _curBossHp) : base(_curBossHp, 1)
    {
        dungeonType = DungeonType.WorldBoss;
        finalCommandList = RefBossAI.GetBossAIList(1000);
        extraNum = 1;
    }

    public override IEnumerator Start()
    {
        yield return CoDelegator.Coroutine(base.Start());
        Send.RegisterMsg(SendType.CmdKillPlayer, OnKillPlayer);
        // started stays false after Start until BossDungeonStart sets it and resets battleTime.
        started = false;
    }

    public override void OnEnd()
    {
        base.OnEnd();
        Send.UnregisterMsg(SendType.CmdKillPlayer, OnKillPlayer);
    }

    protected override void GetBossId()
    {
        var worldBoss = RefWorldBoss.GetWorldBoss(dungeonId);
        bossId = worldBoss.BOSSID;
    }

    protected override void CreatBoss()
    {
        var worldBoss = RefWorldBoss.GetWorldBoss(dungeonId);
        var bossObj = new BossFightObj();
        bossObj.Init(Singleton<SidCreatMgr>.Instance.GetSid(), worldBoss.BOSSID);
        bossObj.isBoss = true;
        var mobPos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(dungeonId, worldBoss.BossBirthPos);
        var mobRot = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, worldBoss.BossBirthPos);
        Singleton<ObjectControlMgr>.Instance.AddObj(bossObj, FightGroupType.B, true);
        Send.SendMsg(SendType.CreatMob, bossObj.sid, bossObj.cardId, mobPos, true, mobRot);
        // Boss HP is floored at 1 so the boss never spawns dead; a stored HP of 0 becomes 1.
        curBossHp = Mathf.Max(curBossHp, 1f);
        bossObj.CurHP = curBossHp;
        this.bossObj = bossObj;
    }

    protected override IEnumerator CreatBattleTeam(List<CardInfo> players, FightGroupType _groupType)
    {
        yield return CoDelegator.Coroutine(base.CreatBattleTeam(players, _groupType));
        // Runs after base team creation, over every object in attackObjList, and casts each ai to
        // PlayerAI.
        foreach (var player in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            ((PlayerAI) player.ai).autoCastSkill = true;
            ((PlayerAI) player.ai).autoSelect = true;
        }
    }

    /// <summary>
    /// A card matches a hero id directly or through its ConnectionID. The weekly and daily bonuses
    /// are checked separately, so one card can get both.
    /// </summary>
    protected override void AddDoubleDamage(BaseFightObj obj)
    {
        var refCardInfo = RefCard.GetCardData(obj.cardId);
        if (refCardInfo == null)
        {
            return;
        }
        if (obj.cardId == Singleton<WorldBossMgr>.Instance.worldBossInfo.weeklyHeroRefId || refCardInfo.ConnectionID == Singleton<WorldBossMgr>.Instance.worldBossInfo.weeklyHeroRefId)
        {
            var weeklySkillId = RefWorldBoss.GetWeeklySkillId(Singleton<WorldBossMgr>.Instance.worldBossInfo.weeklyHeroRefId);
            obj.skillInfoMng.AddOneSkill(weeklySkillId, 1);
            obj.skillInfoMng.CreatBrithBuff(weeklySkillId, 1, false);
        }
        if (obj.cardId == Singleton<WorldBossMgr>.Instance.worldBossInfo.dailyHeroRefId_1 || obj.cardId == Singleton<WorldBossMgr>.Instance.worldBossInfo.dailyHeroRefId_2 || obj.cardId == Singleton<WorldBossMgr>.Instance.worldBossInfo.dailyHeroRefId_3 || refCardInfo.ConnectionID == Singleton<WorldBossMgr>.Instance.worldBossInfo.dailyHeroRefId_1 || refCardInfo.ConnectionID == Singleton<WorldBossMgr>.Instance.worldBossInfo.dailyHeroRefId_2 || refCardInfo.ConnectionID == Singleton<WorldBossMgr>.Instance.worldBossInfo.dailyHeroRefId_3)
        {
            // The daily skill is looked up from the daily hero id that the card matched.
            var dailyInfo = Singleton<WorldBossMgr>.Instance.worldBossInfo;
            var dailyHeroId = dailyInfo.dailyHeroRefId_1;
            // Hero 1 wins if it matches, then hero 2, and otherwise hero 3, which the outer
            // condition guarantees matches.
            if (obj.cardId != dailyInfo.dailyHeroRefId_1 && refCardInfo.ConnectionID != dailyInfo.dailyHeroRefId_1)
            {
                dailyHeroId = (obj.cardId == dailyInfo.dailyHeroRefId_2 || refCardInfo.ConnectionID == dailyInfo.dailyHeroRefId_2) ? dailyInfo.dailyHeroRefId_2 : dailyInfo.dailyHeroRefId_3;
            }
            var dailySkillId = RefWorldBoss.GetDailySkillId(dailyHeroId);
            obj.skillInfoMng.AddOneSkill(dailySkillId, 1);
            obj.skillInfoMng.CreatBrithBuff(dailySkillId, 1, false);
        }
    }

    protected override void SendWinMsg()
    {
        if (bossObj == null)
        {
            Debug.LogError("bossObj is null");
            return;
        }
        // The boss-return view opens only when the world boss info marks the boss dead.
        if (Singleton<WorldBossMgr>.Instance.worldBossInfo.isBossDead)
        {
            BaseWindowWrapper<WorldBossEndWindow>.instance.BackBoss();
        }
    }

    protected override void SendLostMsg()
    {
        if (bossObj == null)
        {
            Debug.LogError("bossObj is null");
            return;
        }
        BaseWindowWrapper<WorldBossEndWindow>.Open();
    }

    public void OverFightHandle()
    {
        KillPlayer();
    }

    public override void BossDungeonStart()
    {
        base.BossDungeonStart();
        started = true;
        battleTime = 0f;
    }

    public override void Process()
    {
        base.Process();
    }

    protected override void UpdateBattleTime()
    {
        base.UpdateBattleTime();
        // While the truncated battle time is at most WorldBossOverLimit, the seconds left are
        // sent. With a limit of 60 and battleTime 12.7 the value is 48, and at 60 it is 0, the
        // last value sent.
        if ((int)battleTime <= PluginSingleton<GeneralDefine>.Instance.WorldBossOverLimit)
        {
            Send.SendMsg(SendType.ChangeWorldBossOverLimit, PluginSingleton<GeneralDefine>.Instance.WorldBossOverLimit - (int)battleTime);
        }
        // Once WorldBossTotalTime is reached, the boss AI commands are replaced by
        // finalCommandList, which the constructor loads.
        if (battleTime >= PluginSingleton<GeneralDefine>.Instance.WorldBossTotalTime && !isReplaceCommand)
        {
            ((BossAI)bossObj.ai).ReplaceCommand(finalCommandList);
            isReplaceCommand = true;
        }
    }

    private void OnKillPlayer(params object[] _objs)
    {
        KillPlayer();
    }

    private void KillPlayer()
    {
        // The player list is copied first, so the loop is not affected if the dictionary changes
        // while the sent messages are handled.
        var tmpPlayers = new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.attackObjList.Values);
        foreach (var obj in tmpPlayers)
        {
            var result = new AttackResultInfo();
            result.result = AttackResult.AttackInvalid;
            // Each player takes an AttackInvalid injury equal to its HP truncated to int, after
            // all its skills are blocked from casting. HP is then set to 0 directly.
            result.resultValue = (int)obj.CurHP;
            foreach (var skill in obj.skillInfoMng.skillActualInfoList.Values)
            {
                if (skill != null)
                {
                    skill.CanCast = false;
                }
            }
            Send.SendMsg(SendType.CmdInjury, obj.sid, result, false);
            obj.CurHP = 0;
        }
    }
}
