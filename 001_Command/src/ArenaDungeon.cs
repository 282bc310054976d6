/*
 * Runs an arena fight between an attacking and a defending card team on top of BaseArenaDungeon.
 * The constructor copies the six inputs, drops reserve entries matching Predicate, and sets the
 * dungeon type and time limit. Start opens the arena combat window, waits for the base start, then
 * creates an empty object for the orbit camera to follow; each Process call moves that object to
 * the average position of all viewed objects. CheckDie counts down NPC deaths per side, calls
 * VictoryHandle when defenders reach zero or FailHandle when attackers do, then brings in a
 * reserve and may move the focus. Both end paths schedule EndDungeon, which reports the result.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using core;
using core.ProtoEnum;

/// <summary>
/// 竞技场副本
/// </summary>
public class ArenaDungeon : BaseArenaDungeon
{
    /// <summary>
    /// Created in Start; UpdateCameraPos and VictoryHandle write its position, so both rely on
    /// Start having run first.
    /// </summary>
    public GameObject cameraOffsetGo;
    //跳转过来的
    public ArenaDungeon(List<CardInfo> _attackBattle, List<CardInfo> _attackLineup, RefGuildBuildingLevel _attackBuff,
        List<CardInfo> _defendBattle, List<CardInfo> _defendLineup, RefGuildBuildingLevel _defenseBuff)
    {
        // The inputs are copied into new lists, so the RemoveAll calls below leave the caller's
        // lists untouched; only the two reserve lists are filtered here.
        attackBattle = new List<CardInfo>(_attackBattle);
        attackLineup = new List<CardInfo>(_attackLineup);
        attackLineup.RemoveAll(Predicate);
        attackBuff = _attackBuff;
        defendBattle = new List<CardInfo>(_defendBattle);
        defendLineup = new List<CardInfo>(_defendLineup);
        defendLineup.RemoveAll(Predicate);
        defenseBuff = _defenseBuff;
        dungeonType = DungeonType.DUNGEON_TYPE_ARENA;
        // The fight's time limit comes from the shared ArenaLimitTime setting.
        limitTime = PluginSingleton<GeneralDefine>.Instance.ArenaLimitTime;
    }

    public override IEnumerator Start()
    {
        // The window is set up before the base start is awaited.
        BaseWindowWrapper<ArenaCombatWindow>.instance.InitCombatWindow();
        yield return CoDelegator.Coroutine(base.Start());

        //待机镜头
        cameraOffsetGo = new GameObject();
        cameraOffsetGo.name = "cameraOffsetGo";
        OrbitFollowCameraCtrl.inst.SetTraceTarget(cameraOffsetGo.transform, false);
        // Zeroed after the awaited setup, so the counted battle time begins here.
        battleTime = 0;
    }

    public override void Process()
    {
        base.Process();
        UpdateCameraPos();
    }

    /// <summary>
    /// 死亡处理
    /// </summary>
    public override void CheckDie(BaseFightObj dieObj)
    {
        base.CheckDie(dieObj);
        // Only NPC deaths change the side counts and trigger the end checks below; other deaths
        // get only the base handling.
        if (dieObj.roleType != RoleType.ROLE_NPC)
        {
            return;
        }
        if (dieObj.fightGroupType == FightGroupType.DEFEND)
        {
            defendNumber--;
            // The ended check stops a second death after the fight is decided from calling
            // VictoryHandle again.
            if (defendNumber <= 0 && !ended)
            {
                VictoryHandle();
            }
        }
        else if (dieObj.fightGroupType == FightGroupType.ATTACK)
        {
            attackNumber--;
            if (attackNumber <= 0 && !ended)
            {
                FailHandle();
            }
        }
        // Runs for every NPC death, including the one that just ended the fight.
        CreatLineup(dieObj);
        // The focus moves when nothing is focused or when the focused unit is the one that died;
        // otherwise it stays.
        if (Singleton<FocusActor>.Instance.Target == null ||
            (Singleton<FocusActor>.Instance.Target != null && dieObj.sid.Equals(Singleton<FocusActor>.Instance.Target.sid)))
        {
            if (Singleton<ObjectControlMgr>.Instance.allObjList.Count > 0)
            {//切换镜头焦点到战斗双方集合中一个没死的单位上  
                // Takes the first living unit in the dictionary's enumeration order; if none is
                // alive the focus is left unchanged.
                foreach (BaseFightObj _baseFightObj in Singleton<ObjectControlMgr>.Instance.allObjList.Values)
                {
                    if (_baseFightObj != null && _baseFightObj.IsDeath() == false)
                    {
                        // The view object is looked up by the same sid; the as cast gives null
                        // when it is not an Actor.
                        BaseObject _baseObject = Singleton<ObjectViewMgr>.Instance.GetObject(_baseFightObj.sid);
                        Singleton<FocusActor>.Instance.SetTarget(_baseObject as Actor);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 胜利处理
    /// </summary>
    protected override void VictoryHandle()
    {
        // The winner is recorded before any staging, so it is set even when the winning side has
        // no living player.
        Singleton<ArenaCombatMgr>.Instance.Winner = FightGroupType.ATTACK;
        DelSummon();
        PlayerFightObj _winPlayer = GetWinObj();
        // With no winner object there is nothing to gather, so the fight ends after the current
        // delay without the victory staging.
        if (_winPlayer == null)
        {
            Debug.LogError("胜利方全部阵亡");
            base.VictoryHandle();
            Launch.Coroutine(DelayHandle(EndDungeon));
            return;
        }
        // This quaternion is a 180 degree turn about the Y axis; it is used both for placing the
        // stand ring and as the final facing.
        Quaternion _winQuat = new Quaternion(0f, 1f, 0f, 0f);
        Vector3 _centerPos = Singleton<ObjectControlMgr>.Instance.GetStandCenterPos(_winPlayer.position, _winQuat, _winPlayer.standIndex);
        // A snapshot of the attackers is kept in extraObjList before ExtraHandle runs.
        extraObjList = new Dictionary<int, BaseFightObj>(ObjectControlMgr.Instance.attackObjList);
        foreach (BaseFightObj _obj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            _obj.buffMgr.ClearAllBuff();
            _obj.skillInfoMng.castSkillId = 0;
            // Each attacker gets its own slot on a ring of radius StandRadius around the centre,
            // chosen by its standIndex.
            Vector3 _winPos = Singleton<ObjectControlMgr>.Instance.GetStandPos(_centerPos, _winQuat, (_obj as PlayerFightObj).standIndex, PluginSingleton<GeneralDefine>.Instance.StandRadius);
            // The three commands run in order: pause half a second, walk to the slot, then play
            // the victory pose facing _winQuat.
            _obj.commandMng.Push(new Command.Stop(0.5f));
            _obj.commandMng.Push(new Command.Move(_winPos, 0f, 0, false, false));
            _obj.commandMng.Push(new Command.Victory(_winQuat));
        }
        OrbitFollowCameraCtrl.inst.destCameraRotUp = PluginSingleton<GeneralDefine>.Instance.ArenaBattleCameraUp;
        // The camera target moves to the stand centre but keeps its current height.
        this.cameraOffsetGo.transform.position = _centerPos.SetY(this.cameraOffsetGo.transform.position.y);
        Send.SendMsg(SendType.CmdVictory, new object[] { _winPlayer.sid });
        Launch.Coroutine(ExtraHandle());
        base.VictoryHandle();
        // delayTime is set before DelayHandle is launched, so the victory staging has three
        // seconds before EndDungeon.
        delayTime = 3.0f;
        Launch.Coroutine(DelayHandle(EndDungeon));
    }

    //失败处理
    protected override void FailHandle()
    {
        DelSummon();
        // For each non-null defender two messages are sent with its sid before the common end
        // handling.
        foreach (BaseFightObj _obj in Singleton<ObjectControlMgr>.Instance.defendObjList.Values)
        {
            if (_obj == null)
            {
                continue;
            }
            Send.SendMsg(SendType.CS_FIGHTSETENERGYSWITCH, new object[] { _obj.sid });
            Send.SendMsg(SendType.CS_FIGHT_CONDITION, new object[] { _obj.sid });
        }
        EndHandle();
        // The loss is recorded after EndHandle and before EndDungeon is scheduled.
        Singleton<ArenaCombatMgr>.Instance.Winner = FightGroupType.DEFEND;
        Launch.Coroutine(DelayHandle(EndDungeon));
    }

    /// <summary>
    /// 结束处理
    /// </summary>
    protected override void EndHandle()
    {
        base.EndHandle();
    }

    /// <summary>
    /// 战斗结束
    /// </summary>
    protected override void EndDungeon()
    {
        base.EndDungeon();
        // The save request sends 0 when the recorded winner id is the local player's id and 1
        // otherwise.
        if (Singleton<ArenaCombatMgr>.Instance.winnerCid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id)
        {
            Singleton<ArenaCombatMgr>.Instance.Send_SaveArenaFight(0, checks);
        }
        else
        {
            Singleton<ArenaCombatMgr>.Instance.Send_SaveArenaFight(1, checks);
        }
    }

    /// <summary>
    /// 通过里面选手位子设置镜头位置
    /// </summary>
	private void UpdateCameraPos()
    {
        // The camera target is only moved between start and end, so the victory position set above
        // is not overwritten afterwards.
        if (!started || ended) { return; }
        Vector3 _centerPos = Vector3.zero;
        foreach (BaseObject _baseObject in ObjectViewMgr.Instance.objectViewList.Values)
        {
            _centerPos += _baseObject.position;
        }
        // The sum of all view positions is divided by their count; for example objects at (0,0,0)
        // and (4,0,2) put the camera target at (2,0,1).
        _centerPos = _centerPos / ObjectViewMgr.Instance.objectViewList.Count;
        cameraOffsetGo.transform.position = _centerPos;
    }
}
