/*
 * Guild-war PVP fight built on ArenaDungeon, where card HP and energy carry over between fights.
 * The constructor records the card sIds of both sides and keeps the enemy's stored HP map.
 * BattleCreatHandle restores each entering card from GuildWarMgr.teamHpList or that map. At the
 * end, EndHandle writes own-team state back into teamHpList and rebuilds enemyHplist, and
 * EndDungeon commits the result at most once per Start, guarded by hasSend. On victory the
 * attackers run to a portal; the first one's callback or a 2-second fallback ends the dungeon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using core.ProtoEnum;

public class GuildBattlePvpDungeon : ArenaDungeon 
{
    /// <summary>
    /// Spawn-point name; the position comes by name, the rotation by dungeon id plus name.
    /// </summary>
    const string PortalCreatPos = "pos_888";

    /// <summary>
    /// Incoming enemy state keyed by card sId. This is separate from enemyHplist below, which is
    /// the outgoing list built at the end.
    /// </summary>
    Dictionary<long, core.TDMineInfo.tdCardInfo> enemyHpList = new Dictionary<long, core.TDMineInfo.tdCardInfo>();
    /// <summary>
    /// Own card sIds, with the fighters on the field first and then the reserve. RecordSelfTeamHp
    /// walks this list.
    /// </summary>
    List<long> attackTeamList = new List<long>();
    List<long> defenseTeamList = new List<long>();
    PortalObj portal;
    List<core.TDMineInfo.tdCardInfo> enemyHplist = new List<core.TDMineInfo.tdCardInfo>();
    /// <summary>
    /// Set by the first EndDungeon call so that later calls send nothing; Start clears it.
    /// </summary>
    public bool hasSend = false;

    public GuildBattlePvpDungeon(List<CardInfo> _attackBattle, List<CardInfo> _attackLineup, RefGuildBuildingLevel _attackBuff,
                                     List<CardInfo> _defendBattle, List<CardInfo> _defendLineup, RefGuildBuildingLevel _defenseBuff, Dictionary<long, core.TDMineInfo.tdCardInfo> _enemyHpList)
                                     : base(_attackBattle,_attackLineup,_attackBuff,_defendBattle,_defendLineup,_defenseBuff)
	{
        dungeonType = DungeonType.GuildBattlePvpDungeon;
        enemyHpList = _enemyHpList;
        limitTime = PluginSingleton<GeneralDefine>.Instance.GuildWarPVPFightTime;

        for (int i = 0; i < _attackBattle.Count; i++)
            attackTeamList.Add(_attackBattle[i].sId);

        for (int i = 0; i < _attackLineup.Count; i++)
            attackTeamList.Add(_attackLineup[i].sId);

        for (int i = 0; i < _defendBattle.Count; i++)
            defenseTeamList.Add(_defendBattle[i].sId);

        for (int i = 0; i < _defendLineup.Count; i++)
            defenseTeamList.Add(_defendLineup[i].sId);
	}

    public override IEnumerator Start()
    {
        yield return CoDelegator.Coroutine(base.Start());
        CreatPortal();
        hasSend = false;
    }

    void CreatPortal()
    {
        // In an endless-boss fight no portal is created, so portal stays null.
        if (Singleton<CombatMgr>.Instance.isEndlessBoss) return;

        Vector3 creatPosition = PluginSingleton<MobRefreshMgr>.Instance.GetPosByName(PortalCreatPos);
        Vector3 pos = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, PortalCreatPos);

        portal = PortalObj.Create<PortalObj>();
        portal.gameObject.transform.position = creatPosition;
        portal.gameObject.transform.eulerAngles = pos;
    }

    protected override void EndHandle()
    {
        // Both teams are snapshotted before the base end handling runs.
        RecordSelfTeamHp();
        RecordEnemyTeamHp();
        base.EndHandle();
    }

    protected override void EndDungeon()
    {
        // BeginFight is unregistered on every call, even when the result was already sent.
        Send.UnregisterMsg(SendType.BeginFight, OnBeginFight);

        if (hasSend) return; 
        hasSend = true;

        // Counts as a win only when both the winner's id and the winner's server match the local
        // player and the selected server.
        if (Singleton<ArenaCombatMgr>.Instance.winnerCid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id
            && Singleton<ArenaCombatMgr>.Instance.winnerServerId == Singleton<LoginMgr>.Instance.selectServer)//赢了
            Singleton<ArenaCombatMgr>.Instance.Send_CommitGuildWarFight(FightResult.FightResult_Win, checks, enemyHplist);
        else
            Singleton<ArenaCombatMgr>.Instance.Send_CommitGuildWarFight(FightResult.FightResult_Lost, checks, enemyHplist);
    }

    /// <summary>
    /// Rebuilds enemyHplist with one entry per defender sId. A live object supplies its HP, max HP
    /// and energy. A missing object whose sId is still in defendLineup is marked -1/-1, meaning not
    /// yet fielded. Any other missing object stays 0/0, meaning dead. Example: sId 7 unfielded
    /// gives curHp -1, and sId 9 killed gives curHp 0.
    /// </summary>
    public void RecordEnemyTeamHp()
    {
        enemyHplist.Clear();
        for (int i = 0; i < defenseTeamList.Count; i++)
        {
            long sid = defenseTeamList[i];
            BaseFightObj obj = Singleton<ObjectControlMgr>.Instance.GetDefObjectByCardSid(sid);

            core.TDMineInfo.tdCardInfo cardInfo = new core.TDMineInfo.tdCardInfo();
            cardInfo.sid = sid;
            cardInfo.curHp = 0;
            cardInfo.maxHp = 0;
            cardInfo.curEnergy = 0;

            if (obj == null)//话说是有空出手的，玩家替补位卡牌死亡，造成该位置无卡牌
            {
                //遍历替补位卡牌，是否匹配
                for (int j = 0; j < defendLineup.Count; j++)
                {
                    CardInfo temp = defendLineup[j];

                    if (temp.sId == sid)
                    {
                        cardInfo.curHp = -1;
                        cardInfo.maxHp = -1;
                        cardInfo.curEnergy = 0;
                    }
                }
            }
            else
            {
                cardInfo.curHp = (int)obj.CurHP;
                cardInfo.maxHp = (int)obj.MaxHP;
                cardInfo.curEnergy = (int)obj.CurEnergy;
            }

            enemyHplist.Add(cardInfo);
        }
    }

    /// <summary>
    /// Updates the objects held in GuildWarMgr.teamHpList in place; sIds with no entry are logged
    /// and skipped. The markers are the same as for the enemy: live values, -1 for a card still in
    /// attackLineup, and 0 otherwise.
    /// </summary>
    void RecordSelfTeamHp()
    {
        for (int i = 0; i < attackTeamList.Count; i++)
        {
            long sid = attackTeamList[i];
            core.TDMineInfo.tdCardInfo cardInfo = null;
            PluginSingleton<GuildWarMgr>.Instance.teamHpList.TryGetValue(sid, out cardInfo);

            if (cardInfo == null)
            {
                Debug.LogError("找不到指定卡牌：" + sid);
                continue;
            }

            BaseFightObj obj = Singleton<ObjectControlMgr>.Instance.GetAtkObjectByCardSid(sid);

            if (obj == null)
            {
                cardInfo.curHp = 0;
                cardInfo.maxHp = 0;
                cardInfo.curEnergy = 0;

                //遍历替补位卡牌，是否匹配
                for (int j = 0; j < attackLineup.Count; j++)
                {
                    CardInfo temp = attackLineup[j];

                    if (temp.sId == sid)
                    {
                        cardInfo.curHp = -1;
                        cardInfo.maxHp = -1;
                        cardInfo.curEnergy = 0;
                        break;
                    }
                }
            }
            else
            {
                cardInfo.curHp = (int)obj.CurHP;
                cardInfo.maxHp = (int)obj.MaxHP;
                cardInfo.curEnergy = (int)obj.CurEnergy;
            }
        }
    }

    /// <summary>
    /// Restores a card's carried-over state when it enters the field. Example: a record with curHp
    /// 350 sets CurHP 350 and its stored energy. A record with curHp 0 or -1 (the unfielded
    /// marker), or no record at all, starts fresh with the EnergyArenaExtra bonus instead.
    /// </summary>
    protected override void BattleCreatHandle(PlayerFightObj fightObj)
    {
        core.TDMineInfo.tdCardInfo cardInfo = null;

        if (fightObj.fightGroupType == FightGroupType.Attack)
            PluginSingleton<GuildWarMgr>.Instance.teamHpList.TryGetValue(fightObj.cardInfo.sId, out cardInfo);
        else
            enemyHpList.TryGetValue(fightObj.cardInfo.sId, out cardInfo);

        if (cardInfo == null)
            Debug.LogError("取不到血量信息：" + fightObj.cardInfo.sId + "/cardid:" + fightObj.cardInfo.cardData.ID);

        if (cardInfo == null || cardInfo.curHp <=0)//上阵,没有血量记载代表之前没有发出手
        {
            //初始怒气奖励
            fightObj.AddEnergy(PluginSingleton<GeneralDefine>.Instance.EnergyArenaExtra);
        }
        else
        {
            // Only current HP and energy are restored; the max HP stored in the record is not
            // applied.
            fightObj.CurHP = cardInfo.curHp;
            fightObj.CurEnergy = cardInfo.curEnergy;
            Send.SendMsg(SendType.EnergyChange, new object[] { fightObj.sid, fightObj.CurEnergy, fightObj.MaxEnergy });
        }
    }

    protected override void VictoryHandle()
    {
        // Removes summons and plays the portal effect, then keeps a copy of the attackers in
        // extraObjList before their commands are replaced.
        Singleton<ArenaCombatMgr>.Instance.Winner = FightGroupType.Attack;
        DelSummon();
        Singleton<GFXPlay>.Instance.Play(portal.gameObject, "Portal");

        extraObjList = new Dictionary<int, BaseFightObj>(Singleton<ObjectControlMgr>.Instance.attackObjList);

        bool first = true;

        foreach (BaseFightObj obj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            obj.buffMgr.ClearAllBuff();
            obj.commandMng.Clear();
            obj.skillInfoMng.castSkillId = 0;
            // Each attacker pauses 0.5 s, has its speed set to 700, and then speed-moves to the
            // portal.
            obj.commandMng.Push(new Command.Stop(0.5f));
            Send.SendMsg(SendType.SpeedChange, new object[] { obj.sid, 700 });
            obj.commandMng.Push(new Command.SpeedUpMove(portal.gameObject.transform.position, PluginSingleton<GeneralDefine>.Instance.AutoBattleSpeedUp,0, 0, true, false));
            if (first)
            {
                // Only the first attacker carries the end callback, and the camera follows it.
                // ProtectTime is a fallback, and hasSend keeps the two paths from committing
                // twice.
                obj.commandMng.Push(new Command.CallBack(()=>{ EndDungeon(); SoundManager.instance.StopMusic(true); }));
                OrbitFollowCameraCtrl.inst.traceTarget = Singleton<ObjectViewMgr>.Instance.GetObject(obj.sid).gameObject.transform;
                first = false;
            }
        }

        Launch.Coroutine(ExtraHandle());
        Launch.Coroutine(ProtectTime());

        // Works over a copy so the loop does not walk defendObjList directly while FocusDeadHandle
        // handles each defender.
        List<BaseFightObj> defendObjs = new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.defendObjList.Values);
        foreach (BaseFightObj obj in defendObjs)
        {
            obj.FocusDeadHandle();
        }
        // EndHandle runs after the defenders are forced dead, so the enemy snapshot is taken after
        // that step.
        EndHandle();

        OrbitFollowCameraCtrl.inst.start = true;
    }

    /// <summary>
    /// Two seconds after victory, ends the dungeon and stops the music, unless the portal callback
    /// has already sent the result.
    /// </summary>
    IEnumerator ProtectTime()
    {
       yield return new WaitForSeconds(2f);
       if (hasSend) 
           yield break;
        EndDungeon();
        SoundManager.instance.StopMusic(true);
    }
}
