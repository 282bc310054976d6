/*
 * Arena fight where the attackers are player-controlled. After base start, attackers have
 * auto-cast and auto-select off, while defenders auto-cast. CheckDie counts player deaths per
 * side, ends the fight when a side reaches zero, and brings in reserves through CreatLineup. It
 * also passes on leadership when an attacking leader dies. Victory lines up attackers for a pose
 * before committing success after a delay; failure commits after a delay too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TJArenaFightResult = core.ProtoEnum.TJArenaFightResult;

public class ManualArenaDungeon : BaseArenaDungeon
{
    public ManualArenaDungeon(List<CardInfo> _attackBattle, List<CardInfo> _attackLineup,
        RefGuildBuildingLevel _attackBuff, List<CardInfo> _defendBattle, List<CardInfo> _defendLineup,
        RefGuildBuildingLevel _defenseBuff)
    {
        dungeonType = DungeonType.MANUAL_ARENA;
        // Battle and lineup lists are copied so the caller's lists stay unchanged; only the
        // lineups are filtered by Predicate.
        attackBattle = new List<CardInfo>(_attackBattle);
        attackLineup = new List<CardInfo>(_attackLineup);
        attackLineup.RemoveAll(Predicate);
        attackBuff = _attackBuff;
        defendBattle = new List<CardInfo>(_defendBattle);
        defendLineup = new List<CardInfo>(_defendLineup);
        defendLineup.RemoveAll(Predicate);
        defenseBuff = _defenseBuff;
        limitTime = PluginSingleton<GeneralDefine>.Instance.ArenaLimitTime;
    }

    public override IEnumerator Start()
    {
        BaseWindowWrapper<CombatWindow>.instance.InitCombatWindow();
        // Guardian positions are set before base.Start runs.
        AttackerGuardianPos = "pos_100";
        DefenderGuardianPos = "pos_200";
        yield return CoDelegator.Coroutine(base.Start());
        foreach (BaseFightObj fightObj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            if (fightObj != null)
            {
                // Requires every attacker AI to be a PlayerAI; any other type makes this cast
                // throw.
                PlayerAI ai = (PlayerAI)fightObj.ai;
                ai.autoCastSkill = false;
                ai.autoSelect = false;
            }
        }
        foreach (BaseFightObj fightObj in Singleton<ObjectControlMgr>.Instance.defendObjList.Values)
        {
            if (fightObj != null)
            {
                ((PlayerAI)fightObj.ai).autoCastSkill = true;
                ((PlayerAI)fightObj.ai).autoSelect = false;
            }
        }
    }

    protected override void CreatLineup(BaseFightObj dieObj)
    {
        base.CreatLineup(dieObj);
        // Only attacker deaths hand the dead member's manual settings and selected target to the
        // current attackers, so the player's choices carry over to reserves.
        if (dieObj.fightGroupType == FightGroupType.ATTACKER)
        {
            foreach (BaseFightObj fightObj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
            {
                if (fightObj != null)
                {
                    ((PlayerAI)fightObj.ai).autoCastSkill = ((PlayerAI)dieObj.ai).autoCastSkill;
                    ((PlayerAI)fightObj.ai).autoSelect = ((PlayerAI)dieObj.ai).autoSelect;
                    ((PlayerAI)fightObj.ai).selectTarget = ((PlayerAI)dieObj.ai).selectTarget;
                }
            }
        }
    }

    public override void CheckDie(BaseFightObj dieObj)
    {
        base.CheckDie(dieObj);
        // Non-player deaths get only the base handling.
        if (dieObj.roleType != RoleType.PLAYER)
        {
            return;
        }
        if (dieObj.fightGroupType == FightGroupType.DEFENDER)
        {
            // Victory is checked first; CreatLineup still runs for the dead defender afterwards.
            defendNumber -= 1;
            if (defendNumber <= 0 && !ended)
            {
                VictoryHandle();
            }
            CreatLineup(dieObj);
        }
        else if (dieObj.fightGroupType == FightGroupType.ATTACKER)
        {
            attackNumber -= 1;
            if (attackNumber <= 0 && !ended)
            {
                FailHandle();
            }
            else
            {
                CreatLineup(dieObj);
                // Leadership is passed on only while the fight is still running.
                if (((PlayerFightObj)dieObj).IsLeader && !ended)
                {
                    ChangeLeader();
                }
            }
        }
    }

    protected override void VictoryHandle()
    {
        Singleton<ArenaCombatMgr>.Instance.Winner = FightGroupType.ATTACKER;
        DelSummon();
        PlayerFightObj _playerFightObj = GetWinObj();
        // With no winner object, this logs, runs base victory and schedules EndDungeon without the
        // pose.
        if (_playerFightObj == null)
        {
            Debug.LogError("胜利方全部阵亡");
            base.VictoryHandle();
            Launch.Coroutine(DelayHandle(EndDungeon, true));
            return;
        }
        // Quaternion (0,1,0,0) is a 180-degree turn about the Y axis.
        Quaternion forward = new Quaternion(0, 1, 0, 0);
        Vector3 standPos = Singleton<ObjectControlMgr>.Instance.GetStandCenterPos(_playerFightObj.position, forward, _playerFightObj.standIndex);
        // Attackers are snapshotted into extraObjList before the victory commands.
        extraObjList = new Dictionary<int, BaseFightObj>(Singleton<ObjectControlMgr>.Instance.attackObjList);
        foreach (BaseFightObj _fightObj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            // Clears the pending skill id before the victory commands are queued.
            _fightObj.skillInfoMng.castSkillId = 0;
            // Each attacker gets a slot around the winner's centre from its standIndex and
            // StandRadius; it must be a PlayerFightObj.
            Vector3 targetPos = Singleton<ObjectControlMgr>.Instance.GetStandPos(standPos, forward, ((PlayerFightObj)_fightObj).standIndex, PluginSingleton<GeneralDefine>.Instance.StandRadius);
            // Queued in order: pause 0.5 s, move to the slot, then face forward and play the
            // victory pose.
            _fightObj.commandMng.Push(new Command.Stop(0.5f));
            _fightObj.commandMng.Push(new Command.Move(targetPos, 0, 0));
            _fightObj.commandMng.Push(new Command.Victory(forward));
        }
        Send.SendMsg(SendType.CmdVictory, _playerFightObj.sid);
        Launch.Coroutine(ExtraHandle());
        base.VictoryHandle();
        // Set after base.VictoryHandle so the success commit waits ShowResultWindowTime.
        delayTime = PluginSingleton<GeneralDefine>.Instance.ShowResultWindowTime;
        Launch.Coroutine(DelayHandle(SendWinMsg, true));
    }

    protected override void FailHandle()
    {
        DelSummon();
        // Each non-null defender receives CmdVictory.
        foreach (BaseFightObj _fightObj in Singleton<ObjectControlMgr>.Instance.defendObjList.Values)
        {
            if (_fightObj == null)
                continue;
            Send.SendMsg(SendType.CmdVictory, _fightObj.sid);
            Send.SendMsg(SendType.CmdVictory, _fightObj.sid);
        }

        // Calls base EndHandle rather than base FailHandle, then schedules the fail commit.
        base.EndHandle();
        Launch.Coroutine(DelayHandle(SendLostMsg, false));
    }

    void SendWinMsg()
    {
        // Success and failure both send the checks collected during the fight.
        Singleton<ArenaCombatMgr>.Instance.SendCommitSkyArenaFightResult(TJArenaFightResult.SUCCESS, checks);
    }

    void SendLostMsg()
    {
        Singleton<ArenaCombatMgr>.Instance.SendCommitSkyArenaFightResult(TJArenaFightResult.FAIL, checks);
    }
}
