/*
 * Keeps the current dungeon and per-combatant damage totals for a battle. Init makes nextDungeon
 * current, registers the player-creation and injury handlers, runs the dungeon's Start coroutine
 * and waits until it marks creation complete. Clear undoes the registration and ends the dungeon,
 * and Process forwards each update to it. Player-creation messages enter each player in the
 * attacker or defender damage table, injury messages add damage to the attacker's side, and
 * GetDamageValue reads the totals back. The remaining predicates classify the current dungeon
 * type.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class DungeonMgr : Singleton<DungeonMgr>
{
    private BaseDungeon curDungeon;
    public BaseDungeon CurDungeon
    {
        get { return curDungeon; }
        set { curDungeon = value; }
    }

    /// <summary>
    /// Set before Init, which moves it into CurDungeon and clears it, so Init needs it non-null.
    /// </summary>
    public BaseDungeon nextDungeon;

    //trace damage infos
    public Dictionary<int/*sid*/, DamageInfo> attackerDamageList = new Dictionary<int, DamageInfo>();
    /// <summary>
    /// Both tables are keyed by sid. Group A players go into attackerDamageList and all others into
    /// this one, and only Init clears them.
    /// </summary>
    public Dictionary<int/*sid*/, DamageInfo> defenderDamageList = new Dictionary<int, DamageInfo>();

    public IEnumerator Init()
    {
        attackerDamageList.Clear();
        defenderDamageList.Clear();
        // Handlers are registered before the dungeon's Start runs, so creation and injury messages
        // sent during it reach this manager.
        Send.RegisterMsg(SendType.CreatPlayer, OnCreatPlayer);
        Send.RegisterMsg(SendType.CmdInjury, OnInjury);
        curDungeon = nextDungeon;
        nextDungeon = null;
        // creatComplete is reset before Start so the wait loop below cannot pass on a value left
        // from an earlier run. The loop then yields one frame at a time until the dungeon sets it.
        curDungeon.creatComplete = false;
        yield return CoDelegator.Coroutine(curDungeon.Start());
        while (!curDungeon.creatComplete)
        {
            yield return null;
        }
    }

    public void Clear()
    {
        // Unregistering happens even when no dungeon is current, and OnEnd runs only for a current
        // one.
        Send.UnregisterMsg(SendType.CreatPlayer, OnCreatPlayer);
        Send.UnregisterMsg(SendType.CmdInjury, OnInjury);
        if (curDungeon == null)
        {
            return;
        }
        curDungeon.OnEnd();
        curDungeon = null;
    }

    public void Process()
    {
        if (curDungeon != null)
        {
            curDungeon.Process();
        }
    }

    public void StartDungeon(int levelId)
    {
        var refLevel = RefLevel.GetRefLevel(levelId);
        if (refLevel == null)
        {
            Debug.LogError("无效的副本信息表：" + levelId);
            return;
        }
        var levelType = PluginSingleton<LevelMgr>.Instance.GetLevelType(refLevel);
        // Expedition levels open a tower dungeon, and every other level type creates a normal
        // dungeon; both go out as messages.
        if (levelType == AdventureType.Expedition)
        {
            Send.SendMsg(SendType.OpenTowerDungeon, refLevel);
        }
        else
        {
            Send.SendMsg(SendType.CreatDungeon, refLevel);
        }
    }

    void OnCreatPlayer(params object[] _objs)
    {
        // Message layout read here: index 0 is the sid, 1 the card id and 4 the fight group as an
        // int. Only Player-role objects with standIndex at most SMALL_FORM_BASIC are recorded.
        var sid = (int) _objs[0];
        var cardId = (int) _objs[1];
        var groupType = (FightGroupType)(int) _objs[4];
        var playerFightObj = (PlayerFightObj) Singleton<ObjectControlMgr>.Instance.GetObject(sid);
        if (playerFightObj == null)
        {
            return;
        }
        if (playerFightObj.standIndex > FormationModel.SMALL_FORM_BASIC)
        {
            return;
        }
        if (playerFightObj.roleType != RoleType.Player)
        {
            return;
        }

        // Applies only in an EndlessDungeon entered through the Boss entrance with the immunity
        // switch on. The player's HP and energy are then restored from saved tower progress,
        // matched by card sId, and an HP of -1 keeps the current HP.
        if (PluginSingleton<VersionMgr>.Instance.enActivityTowerBossImmunity
            && typeof(EndlessDungeon).IsAssignableFrom(Singleton<DungeonMgr>.Instance.CurDungeon.GetType())
            && ((EndlessDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).entrance == TowerEntranceType.Boss)
        {
            List<core.EndlessCardInfo.data> cardList = Singleton<ActivityTowerMgr>.Instance.progressInfo.card;
            for (int i = 0; i < cardList.Count; i++)
            {
                if (cardList[i].sId == playerFightObj.cardInfo.sId)
                {
                    if (cardList[i].cardHP != -1)     //-1代表满状态
                    {
                        playerFightObj.CurHP = cardList[i].cardHP;
                    }
                    playerFightObj.CurEnergy = cardList[i].cardRage;
                    break;
                }
            }
        }
        // Group A goes to attackerDamageList and any other group to defenderDamageList. A sid
        // already present logs an error and the first entry is kept. attackerSid holds the
        // player's own sid in both tables.
        if (groupType == FightGroupType.A)
        {
            if (attackerDamageList.ContainsKey(sid))
            {
                Debug.LogError("重复的sid");
                return;
            }
            var damageInfo = new DamageInfo();
            damageInfo.cardInfo = playerFightObj.cardInfo;
            damageInfo.attackerSid = sid;
            damageInfo.cardId = cardId;
            attackerDamageList.Add(sid, damageInfo);
        }
        else
        {
            if (defenderDamageList.ContainsKey(sid))
            {
                Debug.LogError("重复的sid");
                return;
            }
            var damageInfo = new DamageInfo();
            damageInfo.cardInfo = playerFightObj.cardInfo;
            damageInfo.attackerSid = sid;
            damageInfo.cardId = cardId;
            defenderDamageList.Add(sid, damageInfo);
        }
    }

    private void OnInjury(params object[] _objs)
    {
        // Reads the AttackResultInfo at index 1.
        var attackResultInfo = (AttackResultInfo) _objs[1];
        var attackerObj = Singleton<ObjectControlMgr>.Instance.GetObject(attackResultInfo.attackerSid);
        var beAttacker = Singleton<ObjectControlMgr>.Instance.GetObject(attackResultInfo.beAttackSid);
        if(attackerObj == null)
        {
            return;
        }
        // Damage from a non-Player attacker is treated as a summon's and credited to its owner by
        // rewriting attackerSid. If the owner is gone, nothing is recorded.
        if(attackerObj.roleType != RoleType.Player)
        {
            if(((SummonFightObj)attackerObj).owenerObj == null)
            {
                Debug.LogError("主人已跪");
                return;
            }
            attackResultInfo.attackerSid = ((SummonFightObj)attackerObj).owenerObj.sid;
        }

        // Hits within the attacker's own group are not counted, but a hit whose target is no
        // longer found still counts.
        if(beAttacker != null && beAttacker.fightGroupType == attackerObj.fightGroupType)
        {
            return;
        }

        // The side comes from the original attacker's group, and only sids registered by
        // OnCreatPlayer gain damage.
        if (attackerObj.fightGroupType == FightGroupType.A)
        {
            if (attackerDamageList.ContainsKey(attackResultInfo.attackerSid))
            {
                attackerDamageList[attackResultInfo.attackerSid].AddValue(attackResultInfo.resultValue);
            }
        }
        else
        {
            if (defenderDamageList.ContainsKey(attackResultInfo.attackerSid))
            {
                defenderDamageList[attackResultInfo.attackerSid].AddValue(attackResultInfo.resultValue);
            }
        }
    }

    /// <summary>
    /// Looks in the attacker table first, then the defender table, and returns 0 for an unknown
    /// sid.
    /// </summary>
    public float GetDamageValue(int sid)
    {
        DamageInfo damageInfo = null;
        if (attackerDamageList.ContainsKey(sid))
        {
            damageInfo = attackerDamageList[sid];
            return damageInfo.resultValue;
        }

        if (defenderDamageList.ContainsKey(sid))
        {
            damageInfo = defenderDamageList[sid];
            return damageInfo.resultValue;
        }
        return 0;
    }

    /// <summary>
    /// All the predicates below read CurDungeon through the singleton, so a dungeon must be
    /// current. This one returns false for PvP, arena, soul arena and world boss types.
    /// </summary>
    public bool IsCanInput()
    {
        switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
        {
            case DungeonType.PvpDefence:
            case DungeonType.PvpAttacker:
            case DungeonType.PvpDefServer:
            case DungeonType.PvpAttackerServe:
            case DungeonType.SoulArenaOne:
            case DungeonType.WorldBoss:
            case DungeonType.Arena:
            case DungeonType.RelicArenaChallenge:
            case DungeonType.RelicArenaDefend:
            case DungeonType.RelicArenaRobDefend:
            case DungeonType.SoulArenaTeam:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// Same set as IsArena plus StarLeague; IsShowLeader below uses the same set as well.
    /// </summary>
    public bool IsShowSkillEffect()
    {
        switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
        {
            case DungeonType.Arena:
            case DungeonType.StarLeague:
            case DungeonType.RelicArenaChallenge:
            case DungeonType.RelicArenaDefend:
            case DungeonType.RelicArenaRobDefend:
            case DungeonType.PvpDefence:
            case DungeonType.PvpAttacker:
            case DungeonType.PvpDefServer:
            case DungeonType.PvpAttackerServe:
                return false;
            default:
                return true;
        }
    }

    public bool IsArena()
    {
        switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
        {
            case DungeonType.Arena:
            case DungeonType.RelicArenaChallenge:
            case DungeonType.RelicArenaDefend:
            case DungeonType.RelicArenaRobDefend:
            case DungeonType.PvpDefence:
            case DungeonType.PvpAttacker:
            case DungeonType.PvpDefServer:
            case DungeonType.PvpAttackerServe:
                return true;
            default:
                return false;
        }
    }

    public bool IsShowLeader()
    {
        switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
        {
            case DungeonType.Arena:
            case DungeonType.RelicArenaChallenge:
            case DungeonType.RelicArenaDefend:
            case DungeonType.RelicArenaRobDefend:
            case DungeonType.PvpDefence:
            case DungeonType.PvpAttacker:
            case DungeonType.PvpDefServer:
            case DungeonType.PvpAttackerServe:
            case DungeonType.StarLeague:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// IsArena's types plus PvpFriend and ActivityEndless2.
    /// </summary>
    public bool IsUsePvpBuff()
    {
        switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
        {
            case DungeonType.PvpDefence:
            case DungeonType.PvpAttacker:
            case DungeonType.PvpDefServer:
            case DungeonType.PvpAttackerServe:
            case DungeonType.PvpFriend:
            case DungeonType.Arena:
            case DungeonType.RelicArenaChallenge:
            case DungeonType.RelicArenaDefend:
            case DungeonType.RelicArenaRobDefend:
            case DungeonType.ActivityEndless2:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// A subset of IsArena: Arena, the three relic arena types and PvpDefServer.
    /// </summary>
    public bool IsInterServer()
    {
        switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
        {
            case DungeonType.Arena:
            case DungeonType.RelicArenaChallenge:
            case DungeonType.RelicArenaDefend:
            case DungeonType.RelicArenaRobDefend:
            case DungeonType.PvpDefServer:
                return true;
            default:
                return false;
        }
    }
}
