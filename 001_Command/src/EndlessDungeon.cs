/*
 * Runs an endless-mode or tower-mode battle on top of the normal dungeon, the mode being the
 * entrance field that SetCondition sets (Endless by default). The entrance decides which team
 * records supply the fighters and reserves, and which progress record supplies the star buff
 * skills. Tower mode also switches the dungeon type and scales mob stats by tower level.
 * CheckCondition, reached when the time limit runs out or every mob is dead, grants stars or fails
 * the run. Fallen attackers are replaced from the reserve lineup, and victory walks the team to a
 * portal and commits the result once, guarded by hasSend.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EndlessDungeon : NormalDungeon
{
    private const string PortalCreatPos = "pos_888";
    /// <summary>
    /// Conditions of the current level, filled by SetCondition and evaluated in order by
    /// CheckCondition.
    /// </summary>
    public List<DungeonCondition> conditionList = new List<DungeonCondition>();
    /// <summary>
    /// Hero whose HP ratio the LimitHP condition checks.
    /// </summary>
    public PlayerFightObj protectFightObj;
    public TowerEntranceType entrance = TowerEntranceType.Endless;
    /// <summary>
    /// Snapshot of the attackers taken in EndHandle and read by GetBattleResult.
    /// </summary>
    public List<BaseFightObj> recordAttackObjList = new List<BaseFightObj>();
    /// <summary>
    /// Largest KillAllEnemy target seen by SetCondition.
    /// </summary>
    protected int maxKillNum = 0;
    protected int totalStar = 0;
    private PortalObj portal;

    /// <summary>
    /// Per-hero card sid, HP and energy for the tower commit, appended in CheckAttackerDie and
    /// VictoryHandle and cleared after Send_CommitTowerFight.
    /// </summary>
    List<long> sidList = new List<long>();
    List<int> hpList = new List<int>();
    List<int> ragList = new List<int>();

    public EndlessDungeon()
    {
        dungeonType = DungeonType.Endless;
    }

    public override IEnumerator Start()
    {
        yield return CoDelegator.Coroutine(base.Start());
        Send.SendMsg(SendType.RefreshReserve, attackLineup);
        Send.SendMsg(SendType.ChangeBattleCondition);
        PluginSingleton<CardTeamMgr>.Instance.endlessTeam.ResetSaveTeam();
        CreatPortal();
        // hasSend is reset after base start, so this run's result can be committed exactly once.
        hasSend = false;
    }

    protected override IEnumerator CreatPlayer()
    {
        yield return CoDelegator.Coroutine(base.CreatPlayer());
    }

    protected override void InitBattleTeam()
    {
        if(entrance == TowerEntranceType.Endless)
            battleTeam = new List<CardInfo>(PluginSingleton<CardTeamMgr>.Instance.endlessTeam.recordBattle);
        else
        {
            battleTeam = new List<CardInfo>(PluginSingleton<CardTeamMgr>.Instance.towerTeam.recordBattle);
            dungeonType = DungeonType.Tower;
        }
        // The team is a new list, so dropping the entries that match Predicate leaves the stored
        // record unchanged.
        battleTeam.RemoveAll(Predicate);
    }

    protected override void InitLineUp()
    {
        if(entrance == TowerEntranceType.Endless)
            attackLineup = new List<CardInfo>(PluginSingleton<CardTeamMgr>.Instance.endlessTeam.recordReserve);
        else
        {
            attackLineup = new List<CardInfo>(PluginSingleton<CardTeamMgr>.Instance.towerTeam.recordReserve);
            dungeonType = DungeonType.Tower;
        }
        attackLineup.RemoveAll(Predicate);
    }

    /// <summary>
    /// 特殊关卡必须项
    /// </summary>
    protected override void LimitTimeEndHandle()
    {
        // Reaching the time limit does not fail the run by itself; the conditions decide the
        // outcome.
        CheckCondition();
    }

    protected virtual void CheckCondition()
    {
        // Stars are recounted from zero on every evaluation.
        totalStar = 0;
        foreach(DungeonCondition condition in conditionList)
        {
            bool result = false;
            switch (condition.refCondition.Condition)
            {
                // These kinds are skipped with continue: they neither give a star nor can fail the
                // run.
                case LevelCondition.Unknown:
                case LevelCondition.LegendCorpsDegree:
                case LevelCondition.RestHeroNum:
                    continue;
                case LevelCondition.KillAllEnemy:
                    // Argument 0 is the kill count to reach; with 30, the condition passes once
                    // killMobNum is 30 or more.
                    int killArg = int.Parse(condition.refCondition.ArgumentList[0]);
                    result = killMobNum >= killArg;
                    break;
                case LevelCondition.TotalTime:
                    int timeArg = int.Parse(condition.refCondition.ArgumentList[0]);
                    // Passes only if the battle time is strictly below the argument.
                    result = battleTime < timeArg;
                    break;
                case LevelCondition.LimitHP:
                    // The argument is in ten-thousandths: 5000 means 0.5, so the protected hero
                    // must keep at least half its HP.
                    float HPArg = int.Parse(condition.refCondition.ArgumentList[0]) / 10000f;
                    float protectTargetHP = protectFightObj.CurHP / protectFightObj.MaxHP;
                    result = protectTargetHP >= HPArg;
                    break;
                // An unknown kind is logged and leaves result false, so if it is a fail condition
                // it still ends the run.
                default:
                    Debug.LogError("未知的枚举：" + condition.refCondition.Condition);
                    break;
            }
            if (result)
            {
                if(condition.refCondition.GiveStar)
                    totalStar++;
            }
            else
            {
                // The first failed fail-condition stops evaluation at once; later conditions are
                // not checked and VictoryHandle is not reached.
                if(condition.refCondition.FailCondition)
                {
                    FailHandle();
                    return;
                }
            }
        }
        // ActivityBoss battles always report three stars.
        if(battleType == BattleType.ActivityBoss)
            totalStar = 3;
        VictoryHandle();
    }

    private void CreatPortal()
    {
        // No portal is made in an endless boss battle; VictoryHandle's boss branch returns before
        // the portal is used.
        if(Singleton<CombatMgr>.Instance.isEndlessBoss)
        {
            return;
        }
        Vector3 pos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByName(PortalCreatPos);
        Vector3 eular = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, PortalCreatPos);
        portal = PortalObj.Create<PortalObj>();
        portal.gameObject.transform.position = pos;
        portal.gameObject.transform.eulerAngles = eular;
    }

    /// <summary>
    /// 特殊关卡必须项
    /// </summary>
    public virtual void SetCondition(List<int> conditionIdList, TowerEntranceType _entrance)
    {
        // InitBattleTeam, InitLineUp, CreatBattleTeam and other methods read entrance, so the new
        // value affects only calls made after this one.
        entrance = _entrance;
        conditionList.Clear();
        foreach (int conditionId in conditionIdList)
        {
            DungeonCondition condition = new DungeonCondition(conditionId);
            if (condition == null || condition.refCondition == null)
                continue;
            conditionList.Add(condition);
            // limitTime only grows: a TotalTime argument of 180 raises a limit of 120 to 180 but
            // leaves a limit of 300 alone.
            if (condition.refCondition.Condition == LevelCondition.TotalTime)
                limitTime = Mathf.Max(limitTime, int.Parse(condition.refCondition.ArgumentList[0]));
            if (condition.refCondition.Condition == LevelCondition.KillAllEnemy)
                maxKillNum = Mathf.Max(maxKillNum, int.Parse(condition.refCondition.ArgumentList[0]));
        }
    }
    protected override void EndHandle()
    {
        // Keeps a copy of the attackers present at the end, for GetBattleResult.
        recordAttackObjList.Clear();
        recordAttackObjList = new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.attackObjList.Values);
        base.EndHandle();
    }

    protected override void SendWinMsg()
    {
        SendBattleMsg(0);
    }

    protected override void SendLostMsg()
    {
        SendBattleMsg(1);
    }

    /// <summary>
    /// res is 0 for a win and 1 for a loss. hasSend limits the commit to one call, even though both
    /// the portal callback and the six-second timer call SendWinMsg.
    /// </summary>
    private void SendBattleMsg(int res)
    {
        if (hasSend)
            return;
        hasSend = true;
        if(entrance == TowerEntranceType.Endless)
            Singleton<CombatMgr>.Instance.Send_CommitEndlessFight(res, (int)battleTime, checks, totalStar, checkBossId, checkBossHp);
        else
        {
            // The tower commit sends the collected per-hero lists, then empties them for the next
            // run.
            Singleton<CombatMgr>.Instance.Send_CommitTowerFight(res, (int)battleTime, sidList, hpList, ragList, checks, totalStar, 0, checkBossHp);
            sidList.Clear();
            hpList.Clear();
            ragList.Clear();
        }
    }

    /// <summary>
    /// 队伍中是否有该英雄
    /// </summary>
    /// <returns>战斗结果EndLessResult{isDead = 0：存活，isDead = 1：死亡}，在替补中则返回null</returns>
    private EndLessResult GetBattleResult(long cardSid)
    {
        // Defaults to dead with zero HP and energy when the hero is neither a recorded attacker
        // nor a reserve. A match in recordAttackObjList gives that hero's HP and energy as alive,
        // and a match in the reserve lineup overrides both with null. Every recorded attacker is
        // cast to PlayerFightObj.
        EndLessResult endLessResult = new EndLessResult(0, 0, 1);
        foreach (BaseFightObj item in recordAttackObjList)
        {
            if (((PlayerFightObj)item).GetCardSid() == cardSid)
            {
                endLessResult = new EndLessResult((int)item.CurHP, (int)item.CurEnergy, 0);
                break;
            }
        }
        foreach (CardInfo item in attackLineup)
        {
            if (item.sId == cardSid)
            {
                endLessResult = null;
                break;
            }
        }
        return endLessResult;
    }

    protected override void CheckDefenderDie(BaseFightObj obj)
    {
        // Acts only when the last mob falls and the battle has not ended; in an endless boss
        // battle the boss fight is recorded first.
        if (killMobNum == totalMobNum && !ended)
        {
            if(Singleton<CombatMgr>.Instance.isEndlessBoss)
            {
                Send.SendMsg(SendType.RecordEndlessBossFightInfo, obj.sid);
            }
            CheckCondition();
        }
    }

    protected override void CheckAttackerDie(BaseFightObj obj)
    {
        deadCount++;
        totalAttackerNum--;
        // The card sid is added only if the dead hero's card ID is in the player's card list,
        // while HP and energy are added either way.
        for (int i = 0; i < PluginSingleton<CardListMgr>.Instance.cardList.Count; i++)
        {
            if (PluginSingleton<CardListMgr>.Instance.cardList[i].cardData.ID == obj.cardId)
            {
                sidList.Add((obj as PlayerFightObj).GetCardSid());
                break;
            }
        }
        hpList.Add((int)obj.CurHP);
        ragList.Add((int)obj.CurEnergy);
        // With no attackers left the run fails; otherwise the first reserve takes the fallen
        // hero's place, and a new leader is chosen if the fallen hero was the leader.
        if (totalAttackerNum <= 0 && !ended)
        {
            FailHandle();
        }
        else
        {
            CreatLineup(obj);
            if (((PlayerFightObj)obj).IsLeader && !ended)
                ChangeLeader();
        }
    }

    protected override IEnumerator CreatBattleTeam(List<CardInfo> players, FightGroupType _groupType)
    {
        yield return CoDelegator.Coroutine(base.CreatBattleTeam(players, _groupType));

        // Star buffs come from endless progress or activity tower progress, depending on entrance.
        // IDs without a skill reference are skipped, and each skill is added at level 1 to every
        // attacker present after base team creation.
        List<int> skillIdList = new List<int>();
        List<int> skillLvList = new List<int>();
        if (entrance == TowerEntranceType.Endless)
        {
            foreach (int starId in PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.buffIds)
            {
                RefEndlessStarSkill refEndlessStarSkill = RefEndlessStarSkill.GetRef(starId);
                if (refEndlessStarSkill != null)
                {
                    skillIdList.Add(refEndlessStarSkill.SkillId);
                    skillLvList.Add(1);
                }
            }
        }
        else
        {
            foreach (int starId in Singleton<ActivityTowerMgr>.Instance.progressInfo.buffIds)
            {
                RefEndlessStarSkill refEndlessStarSkill = RefEndlessStarSkill.GetRef(starId);
                if (refEndlessStarSkill != null)
                {
                    skillIdList.Add(refEndlessStarSkill.SkillId);
                    skillLvList.Add(1);
                }
            }
        }

        foreach (BaseFightObj fightObj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            fightObj.skillInfoMng.AddSkillList(skillIdList, skillLvList);
        }
    }

    protected virtual void CreatLineup(BaseFightObj dieObj)
    {
        // An empty reserve means no replacement.
        if (attackLineup.Count <= 0)
            return;
        // Reserves are used in list order, and the card is removed before the RefreshReserve
        // message so the UI shows the shorter lineup.
        CardInfo cardInfo = attackLineup[0];
        attackLineup.RemoveAt(0);
        int skillId = Singleton<ObjectControlMgr>.Instance.GetTeamSkillId(dieObj.fightGroupType);
        int skillLv = Singleton<ObjectControlMgr>.Instance.GetTeamSkillLv(dieObj.fightGroupType);
        PlayerFightObj fightObj = new PlayerFightObj();
        // The replacement takes the fallen hero's group, team slot, stand slot, the team skill,
        // and the fallen hero's chosen target.
        fightObj.Init(Singleton<SidCreatMgr>.Instance.GetSid(), dieObj.fightGroupType, cardInfo, ((PlayerFightObj)dieObj).teamIndex, false, ((PlayerFightObj)dieObj).standIndex, skillId, skillLv);
        ((PlayerAI)fightObj.ai).selectTarget = ((PlayerAI)dieObj.ai).selectTarget;
        // Spawns at the dungeon's birth position, not where the hero fell.
        Vector3 pos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(dungeonId, birthPos);
        Vector3 eular = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, birthPos);
        Singleton<ObjectControlMgr>.Instance.AddObj(fightObj, dieObj.fightGroupType);
        Send.SendMsg(SendType.RefreshReserve, attackLineup);
        Send.SendMsg(SendType.RefreshPlayerView, fightObj.sid, fightObj.teamIndex, cardInfo, dieObj.fightGroupType);//PVR，创建临时英雄，摆出替补姿态
        Send.SendMsg(SendType.CreatPlayer, fightObj.sid, fightObj.cardId, fightObj.teamIndex, pos, dieObj.fightGroupType, eular);
        Send.SendMsg(SendType.ShowTeamSkillDesc, fightObj.sid, fightObj.TeamSkillDesc());
        Send.SendMsg(SendType.HpChange, fightObj.sid, (int)fightObj.CurHP, (int)fightObj.MaxHP);
        // The replacement joins with LineUpInitialEnergy already added.
        fightObj.AddEnergy(PluginSingleton<GeneralDefine>.Instance.LineUpInitialEnergy);

        //特殊关卡必须项
        List<int> skillIdList = new List<int>();
        List<int> skillLvList = new List<int>();
        // Same star buff collection as in CreatBattleTeam, applied here to the replacement alone,
        // since it joins after that pass.
        if (entrance == TowerEntranceType.Endless)
        {
            foreach (int starId in PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.buffIds)
            {
                RefEndlessStarSkill refEndlessStarSkill = RefEndlessStarSkill.GetRef(starId);
                if (refEndlessStarSkill != null)
                {
                    skillIdList.Add(refEndlessStarSkill.SkillId);
                    skillLvList.Add(1);
                }
            }
        }
        else
        {
            foreach (int starId in Singleton<ActivityTowerMgr>.Instance.progressInfo.buffIds)
            {
                RefEndlessStarSkill refEndlessStarSkill = RefEndlessStarSkill.GetRef(starId);
                if (refEndlessStarSkill != null)
                {
                    skillIdList.Add(refEndlessStarSkill.SkillId);
                    skillLvList.Add(1);
                }
            }
        }
        fightObj.skillInfoMng.AddSkillList(skillIdList, skillLvList);
    }

    protected override void VictoryHandle()
    {
        // Records every surviving player hero; HP is sent as -1 when full, otherwise as the
        // current value cast to int.
        foreach (BaseFightObj item in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            if (item.roleType != RoleType.Player)
                continue;
            sidList.Add((item as PlayerFightObj).GetCardSid());
            if (item.CurHP == item.MaxHP)
            {
                hpList.Add(-1);
            }
            else
            {
                hpList.Add((int)item.CurHP);
            }
            ragList.Add((int)item.CurEnergy);
        }

        // Endless boss battles end through the normal victory path, with no portal walk.
        if(Singleton<CombatMgr>.Instance.isEndlessBoss)
        {
            base.VictoryHandle();
            return;
        }
        // Otherwise summons are removed, the portal effect plays, and the attackers are copied
        // into extraObjList.
        DelSummon();
        Singleton<GFXPlay>.Instance.Play(portal.gameObject, "Portal", string.Empty);
        extraObjList = new Dictionary<int, BaseFightObj>(Singleton<ObjectControlMgr>.Instance.attackObjList);

        // Each attacker is healed to full and cleared of buffs, commands and casting skill, then
        // pauses for 0.5 s and moves at boosted speed toward the portal.
        foreach (BaseFightObj item in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            item.CurHP = item.MaxHP;
            item.buffMgr.ClearAllBuff();
            item.commandMng.Clear();
            item.skillInfoMng.castSkillId = 0;
            item.commandMng.Push(new Command.Stop(0.5f));
            Send.SendMsg(SendType.SpeedChange, item.sid, 700);
            item.commandMng.Push(new Command.SpeedUpMove(portal.gameObject.transform.position, PluginSingleton<GeneralDefine>.Instance.AutoBattleSpeedUp));
        }
        // The callback is pushed after this fighter's stop and move commands; EndlessProtectTime
        // sends the win message after 6 seconds if hasSend has not been set by then.
        playerFightObj.commandMng.Push(new Command.CallBack(() =>
        {
            SendWinMsg();
            SoundManager.instance.StopMusic(true);
        }));
        Launch.Coroutine(ExtraHandle());
        Launch.Coroutine(EndlessProtectTime());

        // Iterating a copy keeps the loop valid if FocusDeadHandle removes entries from
        // defendObjList.
        List<BaseFightObj> fightObjList = new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.defendObjList.Values);
        foreach (BaseFightObj fightObj in fightObjList)
            fightObj.FocusDeadHandle();

        EndHandle();
        // The camera is pointed at the player fighter's view for the walk to the portal.
        OrbitFollowCameraCtrl.inst.traceTarget = Singleton<ObjectViewMgr>.Instance.GetObject(playerFightObj.sid).gameObject.transform;
        OrbitFollowCameraCtrl.inst.start = true;
    }

    /// <summary>
    /// Fallback win commit: after 6 seconds it sends the result unless hasSend shows it has already
    /// gone out.
    /// </summary>
    private IEnumerator EndlessProtectTime()
    {
        yield return new WaitForSeconds(6f);
        if (hasSend)
        {
            yield break;
        }
        SendWinMsg();
        SoundManager.instance.StopMusic(true);
    }

    protected override void MobExtraHandle(MobFightObj mobObj)
    {
        base.MobExtraHandle(mobObj);
        // Stat scaling applies only to tower runs.
        if(entrance == TowerEntranceType.Tower)
        {
            RefCard cardRef = RefCard.GetCardData(mobObj.cardId);
            // A missing card or tower level reference leaves the stats set by the base handler.
            if (cardRef == null)
                return;
            RefLevelTower levelRef = RefLevelTower.GetRef(Singleton<CombatMgr>.Instance.currentLevelID);
            if (levelRef == null)
                return;
            // Each stat is its card base plus growth times the tower level's MonsterLevel: Attack
            // 100 with GrowAttack 5 at level 10 gives 150.
            mobObj.baseAtk = cardRef.Attack + cardRef.GrowAttack * levelRef.MonsterLevel;
            mobObj.baseDef = cardRef.Defense + cardRef.GrowDefense * levelRef.MonsterLevel;
            mobObj.baseMaxHP = cardRef.MaxHp + cardRef.GrowMaxHp * levelRef.MonsterLevel;

            // Rates are in ten-thousandths: Dodge 500 plus DodgeUp 10 at level 20 gives 700, which
            // is 0.07.
            mobObj.doDge = (cardRef.Dodge + cardRef.DodgeUp * levelRef.MonsterLevel) / 10000f;
            mobObj.percision = (cardRef.Percision + cardRef.PercisionUp * levelRef.MonsterLevel) / 10000f;
            mobObj.parry = (cardRef.Parry + cardRef.ParryUp * levelRef.MonsterLevel) / 10000f;
            mobObj.breakParry = (cardRef.BreakParry + cardRef.BreakParryUp * levelRef.MonsterLevel) / 10000f;
            mobObj.critRate = (cardRef.CritRate + cardRef.CritRateUp * levelRef.MonsterLevel) / 10000f;
            mobObj.critResistRate = (cardRef.CritResistRate + cardRef.CritResistRateUp * levelRef.MonsterLevel) / 10000f;

            mobObj.isActivityTowerMonster = true;
            // Max HP adds the maxHpPer bonus, and current HP starts full: a baseMaxHP of 1000 with
            // maxHpPer 0.2 gives 1200.
            mobObj.maxHP = mobObj.baseMaxHP * (1 + mobObj.maxHpPer);
            mobObj.CurHP = mobObj.maxHP;
        }
    }
}

public class DungeonCondition
{
    public RefLevelCondition refCondition;
    public DungeonConditionState state;

    public DungeonCondition(int _conditionId)
    {
        // If the reference can't be found, refCondition stays null and state keeps its default;
        // SetCondition skips such entries.
        RefLevelCondition refLevelCondition = RefLevelCondition.GetRef(_conditionId);
        if (refLevelCondition == null)
            return;
        refCondition = refLevelCondition;
        state = DungeonConditionState.Execution;
    }

    public void ChangeState(DungeonConditionState _state)
    {
        // Each state change notifies listeners through ChangeBattleCondition.
        state = _state;
        Send.SendMsg(SendType.ChangeBattleCondition);
    }
}

/// <summary>
/// Plain holder for one hero's HP, energy and dead flag, as built by GetBattleResult.
/// </summary>
public class EndLessResult
{
    public int hp;
    public int rage;
    public int isDead;

    public EndLessResult(int _hp, int _rage, int _isDead)
    {
        hp = _hp;
        rage = _rage;
        isDead = _isDead;
    }
}
