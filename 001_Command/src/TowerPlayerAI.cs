/*
 * Drives one hero guarding a tower slot, using the monster list kept by its TowerTeamAI, so
 * SetTeamAI must be called before processing. Process drops claimed monsters that died or lost
 * their target, claims nearby in-range monsters up to maxDefenseNum, and walks back to the tower
 * when idle outside its range. ProcessEveryTime picks the attack target, the first claimed monster
 * or else the nearest in-range one, and switches battle state when that choice appears or
 * disappears.
 */
using UnityEngine;
using System.Collections.Generic;
using core;

/// <summary>
/// 塔防英雄AI
/// </summary>
public class TowerPlayerAI : PlayerAI
{
    private TowerTeamAI teamAI;
    /// <summary>
    /// Number of monsters this hero can hold at once, from 0 to 2: one for a range under
    /// ArcherNeedDis and one for the def combat type. A short-range def hero gets 2; a long-range
    /// non-def hero gets 0 and never claims.
    /// </summary>
    private int maxDefenseNum;

    private List<BaseFightObj> selectMobList = new List<BaseFightObj>();


    public TowerPlayerAI(TowerPlayerFightObj _obj)
        : base(_obj)
    {
        autoSelect = true;
        autoCastSkill = true;
        maxDefenseNum = 0;
        if (_obj.attackRange < PluginSingleton<GeneralDefine>.Instance.ArcherNeedDis)
        {
            maxDefenseNum++;
        }
        if (_obj.combatType == CombatType.def)
        {
            maxDefenseNum++;
        }
    }

    public void SetTeamAI(TowerTeamAI _teamAI)
    {
        teamAI = _teamAI;
    }

    /// <summary>
    /// AI处理
    /// </summary>
    public override void Process()
    {
        CheckSelectTarget();
        CheckStand();
    }

    public override void ProcessEveryTime()
    {
        CheckWarningRange();
        AttackHandle();
        AddBattleTime();
    }

    protected override void CheckWarningRange()
    {
        // When the current target leaves the tower's range, the monster's own target is cleared
        // and this hero's queued commands are dropped.
        if (attackTarget != null && !teamAI.inRangeMobList.Contains(attackTarget))
        {
            attackTarget.ai.selectTarget = null;
            attackTarget = null;
            Send.SendMsg(SendType.CS_FIGHTSETENERGYSWITCH, new object[] { obj.sid });
            obj.commandMng.Clear();
        }
        BaseFightObj _attackTarget = null;
        // With nothing claimed, the nearest in-range monster within TDHeroRange is attacked
        // without being claimed.
        if (selectMobList.Count == 0)
        {
            object _obj = SkillUtility.GetNearestObj(obj.position, teamAI.inRangeMobList, PluginSingleton<GeneralDefine>.Instance.TDHeroRange);
            _attackTarget = _obj as BaseFightObj;
        }
        else
        {
            _attackTarget = selectMobList[0];
        }
        if (_attackTarget != null)
        {
            // NoticeHanle and the state change run only on entering battle.
            if (!inBattle)
            {
                NoticeHanle(_attackTarget);
                BattleStateChange(true);
            }
            inBattle = true;
        }
        else
        {
            if (inBattle)
            {
                BattleStateChange(false);
            }
            inBattle = false;
        }
        attackTarget = _attackTarget;
        selectTarget = _attackTarget;
    }

    private void CheckSelectTarget()
    {
        // A copy is iterated because entries are removed from selectMobList inside the loop.
        List<BaseFightObj> selectList = new List<BaseFightObj>(selectMobList);
        for (int i = 0; i < selectList.Count; i++)
        {
            BaseFightObj _mobObj = selectList[i];
            if (_mobObj == null || _mobObj.IsDeath())
            {
                selectMobList.Remove(_mobObj);
            }
            else if (_mobObj.ai.selectTarget == null)
            {
                selectMobList.Remove(_mobObj);
            }
        }
        if (selectMobList.Count >= maxDefenseNum) { return; }
        if (teamAI.inRangeMobList.Count == 0) { return; }
        // Each pass looks for the nearest in-range monster within warningRange; TrySelectTarget
        // skips one that is already in battle or dead, and the loop stops when none is found.
        for (int i = selectMobList.Count; i < maxDefenseNum; i++)
        {
            object _obj = SkillUtility.GetNearestObj(obj.position, teamAI.inRangeMobList, obj.warningRange);
            BaseFightObj mobObj = _obj as BaseFightObj;
            if (mobObj == null) { break; }
            TrySelectTarget(mobObj);
        }
    }

    private void CheckStand()
    {
        // The hero returns only when it has no target, no queued command and is farther than
        // towerRange from the tower.
        if (selectTarget != null || obj.commandMng.hasCommand) { return; }
        if (Vector3.Distance(obj.position.SetY(0), teamAI.towerPos.SetY(0)) <= teamAI.towerRange)
        {
            return;
        }
        obj.commandMng.Push(new Command.SpeedUpMove(teamAI.towerPos, PluginSingleton<GeneralDefine>.Instance.AutoBattleSpeedUp, teamAI.towerRange / 2, 0, true, false));
    }

    private void TrySelectTarget(BaseFightObj mobObj)
    {
        // Only living tower monsters not already in battle can be claimed.
        if (mobObj.inBattle || mobObj.IsDeath()) { return; }
        if (mobObj as TowerMobFightObj == null)
        {
            return;
        }
        (mobObj.ai as TowerMobAI).SetTarget(obj);
        selectMobList.Add(mobObj);
    }

    protected override void BattleStateChange(bool inBattle)
    {
        Send.SendMsg(SendType.BattleStateChange, new object[] { inBattle });
        obj.skillInfoMng.BattleStateChange(inBattle);
    }
}
