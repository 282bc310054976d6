/*
 * Guild PVE dungeon that uses the Guild team and a mob list carrying each mob's current HP into
 * the fight. Mobs recorded at 0 HP are not spawned, and spawned mobs take their recorded max and
 * current HP. In GuildBattle mode the fight is won when the configured boss dies and a no-entry
 * obstacle is placed; in other modes it is won when no defenders remain. Attacker damage to bosses
 * is summed in curDamage, and the defenders remaining at victory or failure are submitted as the
 * result. The timer starts on BeginFight, and removal of the local player by a DelMember packet
 * returns them to the city.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using core.ProtoEnum;
using CrystalNetClient;

public class GuildDungeon  : NormalDungeon 
{
    const string NoEntryCreatPos = "pos_444";

    /// <summary>
    /// Snapshot of the remaining defenders, taken in VictoryHandle or FailHandle before the base
    /// handler, which leads to SendWinMsg or SendLostMsg reading it.
    /// </summary>
    private List<BaseFightObj> battleMobList;
    private List<GuildLevelMobInfo> allMobList;
    /// <summary>
    /// Running total of damage to counted bosses, sent to the UI truncated to int.
    /// </summary>
    public float curDamage = 0;

    public GuildDungeon(BattleType _battleType ,List<GuildLevelMobInfo> _allMobList)
    {
        dungeonType = DungeonType.GuildDungeon;
        battleType = _battleType;
        allMobList = _allMobList;
        limitTime = PluginSingleton<GeneralDefine>.Instance.GuildDungeonLimitTime;
    }

    public override IEnumerator Start()
    {
        yield return CoDelegator.Coroutine(base.Start());
        if (battleType == BattleType.GuildBattle)
        {
            CreatNoEntry();
        }
        Send.SendMsg(SendType.RefreshReserve, new object[] { attackLineup });
        // Paired with the unregister in EndDungeon; OnBeginFight starts the time limit.
        Send.RegisterMsg(SendType.BeginFight, OnBeginFight);
    }

    protected override void EndDungeon()
    {
        base.EndDungeon();
        Send.UnregisterMsg(SendType.BeginFight, OnBeginFight);
    }

    protected override void InitMsg()
    {
        base.InitMsg();
        // Registered here and removed in ClearMsg; handles the S_DelMember packet.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 23, OnDelMember, false); 
        Send.RegisterMsg(SendType.CmdInjury, OnInjury);
    }

    protected override void ClearMsg()
    {
        base.ClearMsg();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 23, OnDelMember);
        Send.UnregisterMsg(SendType.CmdInjury, OnInjury);
    }

    protected override void InitBattleTeam()
    {
        battleTeam = new List<CardInfo>(PluginSingleton<CardTeamMgr>.Instance.GetTeam(TeamType.Guild).recordBattle);
        battleTeam.RemoveAll(Predicate);
    }

    protected override void InitLineUp()
    {
        attackLineup = new List<CardInfo>(PluginSingleton<CardTeamMgr>.Instance.GetTeam(TeamType.Guild).recordReserve);
        attackLineup.RemoveAll(Predicate);
    }

    protected override void CreatOneMob(RefRefreshMob temp)
    {
        // A refresh entry is skipped if any record with the same refresh id has curHp exactly 0;
        // null records are ignored. Example: refresh id 12 with curHp 0 is not spawned, while
        // curHp 40 is spawned.
        for (int i = 0; i < allMobList.Count; i++)
        {
            GuildLevelMobInfo info = allMobList[i];
            if (info == null)
                continue;
            //此怪物已死亡
            if (info.refreshData.ID == temp.ID && info.curHp == 0)
                return;
        }
        base.CreatOneMob(temp);
    }

    protected override void MobExtraHandle(MobFightObj mobObj)
    {
        base.MobExtraHandle(mobObj);

        // There is no break, so if several records share the refresh id the last one sets the HP.
        for (int i = 0; i < allMobList.Count; i++)
        {
            GuildLevelMobInfo info = allMobList[i];
            if (info == null)
                continue;
            //根据刷新id修改
            if (info.refreshData.ID == mobObj.RefreshId)
            {
                mobObj.BaseMaxHp = info.maxHp;
                mobObj.CurHP = info.curHp;
            }
        }
        // Spawning anything other than the boss turns the next-refresh indicator back on.
        if (mobObj.cardId != bossId)
            Send.SendMsg(SendType.SetActiveNextRefreshMob, new object[] { true });
    }

    protected override void CheckDefenderDie(BaseFightObj obj)
    {
        // In GuildBattle mode only the boss death ends the fight. When defendObjList reaches a
        // count of 1, the next-refresh indicator is hidden.
        if (battleType == BattleType.GuildBattle)
        {
            if (bossId == obj.cardId && !ended)
            {
                Send.SendMsg(SendType.UIFocusShow, new object[] { obj.sid });
                VictoryHandle();
            }
            else if (Singleton<ObjectControlMgr>.Instance.defendObjList.Count == 1)
            {
                Send.SendMsg(SendType.SetActiveNextRefreshMob, new object[] { false });
            }
        }
        else if (Singleton<ObjectControlMgr>.Instance.defendObjList.Count == 0 && !ended)
        {
            Send.SendMsg(SendType.UIFocusShow, new object[] { obj.sid });
            VictoryHandle();
        }
    }

    protected override void CheckAttackerDie(BaseFightObj obj)
    {
        // The fight fails once totalAttackerNum drops to 0, before any reserve is brought in.
        // Example: with 3 attackers, the third death gives 0 and fails even if reserves remain.
        deadCount++;
        totalAttackerNum--;
        if (totalAttackerNum <= 0 && !ended)
        {
            FailHandle();
            return;
        }
        CreatLineup(obj);

        // The leader is reassigned after the replacement is created.
        if (((PlayerFightObj)obj).IsLeader && !ended) //队长阵亡
            ChangeLeader();
    }

    /// <summary>
    /// Replaces a fallen attacker with the first reserve card at the fallen fighter's position,
    /// shows its team skill text, and gives it the starting lineup energy.
    /// </summary>
    void CreatLineup(BaseFightObj dieObj)
    {
        if (attackLineup.Count <= 0) return;
        CardInfo info = attackLineup[0];
        attackLineup.RemoveAt(0);
        int skillId = Singleton<ObjectControlMgr>.Instance.GetTeamSkillId(dieObj.fightGroupType);
        int skillLv = Singleton<ObjectControlMgr>.Instance.GetTeamSkillLv(dieObj.fightGroupType);

        PlayerFightObj obj = new PlayerFightObj();
        obj.Init(Singleton<SidCreatMgr>.Instance.GetSid(), dieObj.fightGroupType, info, ((PlayerFightObj)dieObj).teamIndex, false, ((PlayerFightObj)dieObj).standIndex, skillId, skillLv);
        ((PlayerAI)obj.ai).selectTarget = ((PlayerAI)dieObj.ai).selectTarget;

        Vector3 creatPosition = dieObj.position;
        Vector3 pos = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, birthPos);
        Singleton<ObjectControlMgr>.Instance.AddObj(obj, dieObj.fightGroupType, true);

        Send.SendMsg(SendType.RefreshReserve, new object[] { attackLineup });
        Send.SendMsg(SendType.RefreshPlayerView, new object[] { obj.sid, obj.teamIndex, info, dieObj.fightGroupType });
        Send.SendMsg(SendType.CreatPlayer, new object[] { obj.sid, obj.cardId, obj.teamIndex, creatPosition, dieObj.fightGroupType, pos });

        Send.SendMsg(SendType.ShowTeamSkillDesc, new object[] { obj.sid, obj.TeamSkillDesc() });

        Send.SendMsg(SendType.HpChange, new object[] { obj.sid, (int)obj.CurHP, (int)obj.MaxHP });

        obj.AddEnergy(PluginSingleton<GeneralDefine>.Instance.LineUpInitialEnergy);
    }

    void OnInjury(object[] _objs)
    {
        // The injury message carries its AttackResultInfo at index 1.
        AttackResultInfo hitInfo = (AttackResultInfo)_objs[1];
        BaseFightObj attackObj = Singleton<ObjectControlMgr>.Instance.GetObject(hitInfo.attackerSid);
        BaseFightObj beAttackObj = Singleton<ObjectControlMgr>.Instance.GetObject(hitInfo.beAttackSid);

        if (attackObj == null || beAttackObj == null) return;

        // Only hits by the attacking side on Boss-role targets are counted. In GuildBattle mode
        // the target must also be the configured boss. Example: a 1200 hit raises curDamage from 0
        // to 1200 and sends 1200.
        if (attackObj.fightGroupType != FightGroupType.Attack) return;
        //只统计首领
        if (beAttackObj.roleType != RoleType.Boss) return;

        if (battleType == BattleType.GuildBattle)
        {
            if (beAttackObj.cardId == bossId)
                curDamage += hitInfo.resultValue;
        }
        else
            curDamage += hitInfo.resultValue;

        Send.SendMsg(SendType.ChangeDamage, new object[] { (int)curDamage });
    }

    protected override void VictoryHandle()
    {
        battleMobList = new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.defendObjList.Values);
        base.VictoryHandle();
    }

    protected override void FailHandle()
    {
        battleMobList = new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.defendObjList.Values);
        base.FailHandle();
    }

    protected override void SendWinMsg()
    {
        Singleton<CombatMgr>.Instance.Send_CommitGuildDungeonFight(battleMobList, checks);
    }
    protected override void SendLostMsg()
    {
        Singleton<CombatMgr>.Instance.Send_CommitGuildDungeonFight(battleMobList, checks);
    }
    void CreatNoEntry()
    {
        Vector3 creatPosition = PluginSingleton<MobRefreshMgr>.Instance.GetPosByName(NoEntryCreatPos);
        Vector3 pos = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, NoEntryCreatPos);

        NoEntryObj noEntryObj = NoEntryObj.Create<NoEntryObj>();
        noEntryObj.gameObject.transform.position = creatPosition;
        noEntryObj.gameObject.transform.eulerAngles = pos;
        // The carving NavMeshObstacle with radius 3 cuts a hole in the navmesh so agents path
        // around the blocker.
        NavMeshObstacle noEntryObstacle = noEntryObj.gameObject.AddComponent<NavMeshObstacle>();
        noEntryObstacle.carving = true;
        noEntryObstacle.radius = 3;
        Singleton<GFXPlay>.Instance.Play(noEntryObj.gameObject, "E_NoEntry");
    }

    void OnBeginFight(object[] _objs)
    {
        startLimitTime = true;
    }

    void OnDelMember(NetworkPacket _msg)
    {
        c2g.S_DelMember.data packet = _msg.GetPacketData<c2g.S_DelMember.data>();
        // Only the local player's own removal triggers the return to the city.
        if (packet.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id)
        {
            Send.SendMsg(SendType.ReturnCity, new object[] { new System.Action(DefaultOpen.OpenMainWindow) });
        }
    }

    /// <summary>
    /// While started is false, the battle clock is also advanced through UpdateBattleTime on top of
    /// base.Process.
    /// </summary>
    public override void Process()
    {
        base.Process();
        if (!started)
            UpdateBattleTime();
    }
}
