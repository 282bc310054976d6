/*
 * Runs an attack on three defending groups whose saved HP is carried into the fight. The
 * constructor copies and filters every list, leaves the defender reserve empty, reads a per-player
 * flag that decides whether a camera tour plays first, and takes the time limit from the
 * challenged mine's due time. Start creates defender groups two and three after the base start,
 * hands attacker skill and target choice to the player, and starts the fight at once unless a tour
 * is needed; StartTourCamera begins the tour and Process starts the fight when it finishes.
 * CheckDie counts deaths, refills only the attack side from reserves and changes leader when
 * needed. Victory and failure both report the defenders' remaining HP from GetCardHpList.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using core;
using core.ProtoEnum;

/// <summary>
///上阵副本
/// </summary>
public class AttackTDDungeon : BaseArenaDungeon
{
    //保卫战的怪物位置
    private string attackPos = "pos_100";
    /// <summary>
    /// Spawn point names for the three defender groups, indexed by curDefenseIndex from 0 to 2;
    /// attackers use attackPos.
    /// </summary>
    private string[] defensePosList = new string[] { "pos_101", "pos_201", "pos_301" };

    private List<CardInfo> defendBattleTwo;
    private List<CardInfo> defendBattleThree;

    /// <summary>
    /// Saved defender HP keyed by card sId; GetEnemyHP reads it while defenders are created.
    /// </summary>
    private Dictionary<long, TDDfenceHp> hpList;

    /// <summary>
    /// True unless the local save already holds this player's tour flag, which StartTourCamera
    /// writes.
    /// </summary>
    public bool NeedTour;


    /// <summary>
    /// Read by CreatBattle for the defender spawn point and group; it stays 0 until Start sets it,
    /// so defenders created before then use pos_101 and group 0.
    /// </summary>
    private int curDefenseIndex = 0;
    private bool inTour = false;

    //上阵副本
    public AttackTDDungeon(List<CardInfo> _attackBattle, List<CardInfo> _attackLineup, RefGuildBuildingLevel _attackBuff,
        List<CardInfo> _defendBattleOne, List<CardInfo> _defendBattleTwo, List<CardInfo> _defendBattleThree, RefGuildBuildingLevel _defenseBuff, Dictionary<long, TDDfenceHp> _hpList)
    {
        dungeonType = DungeonType.DUNGEON_TYPE_ATTACK_TD;
        attackBattle = new List<CardInfo>(_attackBattle);
        attackLineup = new List<CardInfo>(_attackLineup);
        attackBuff = _attackBuff;

        defendBattle = new List<CardInfo>(_defendBattleOne);
        // Defenders get no reserves; CreatLineup only ever refills the attack side.
        defendLineup = new List<CardInfo>();
        defendBattleTwo = new List<CardInfo>(_defendBattleTwo);
        defendBattleThree = new List<CardInfo>(_defendBattleThree);
        hpList = _hpList;

        attackBattle.RemoveAll(Predicate);
        attackLineup.RemoveAll(Predicate);
        defendBattle.RemoveAll(Predicate);
        defendLineup.RemoveAll(Predicate);
        defendBattleTwo.RemoveAll(Predicate);
        defendBattleThree.RemoveAll(Predicate);

        // The save key is the player id followed by AttackTDTour.
        NeedTour = !LocalSave.GetBool(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + "AttackTDTour");
        TDMineInfo _mine=PluginSingleton<GuildTDMgr>.Instance.GetChallengeMine(TDMapViewType.TDMapViewTypeHelp);
        // Without a challenged mine the limit falls back to 120 seconds.
        if (_mine == null)
        {
            Debug.LogError("取不到正确的时间,临时给予两分钟");
            limitTime = 120;
        }
        else
        {
            // Seconds left until the mine's due time, truncated by the int cast: due in 90.7
            // seconds gives 90; a past due time gives a negative value.
            limitTime = (int)_mine.dueTime.Subtract(System.DateTime.Now).TotalSeconds;
        }
    }

    /// <summary>
    /// 副本开始
    /// </summary>
    public override IEnumerator Start()
    {
        // This mode uses CombatWindow rather than the arena window.
        BaseWindowWrapper<CombatWindow>.instance.InitCombatWindow();
        yield return CoDelegator.Coroutine(base.Start());

        // curDefenseIndex is set before each group is created, so group two spawns at pos_201 with
        // group 1 and group three at pos_301 with group 2.
        curDefenseIndex = 1;
        yield return CoDelegator.Coroutine(CreatBattle(defendBattleTwo, FightGroupType.DEFEND));
        curDefenseIndex = 2;
        yield return CoDelegator.Coroutine(CreatBattle(defendBattleThree, FightGroupType.DEFEND));
        // After every group exists, attackers are switched to manual skills and targets,
        // overriding the automatic flags CreatBattle set.
        foreach (BaseFightObj fightObj in ObjectControlMgr.Instance.attackObjList.Values)
        {
            if (fightObj != null)
            {
                fightObj.ai.autoCastSkill = false;
                ((PlayerAI)fightObj.ai).autoSelect = false;
            }
        }
        // Defenders cast skills on their own but do not pick targets automatically.
        foreach (BaseFightObj fightObj in ObjectControlMgr.Instance.defendObjList.Values)
        {
            if (fightObj != null)
            {
                fightObj.ai.autoCastSkill = true;
                ((PlayerAI)fightObj.ai).autoSelect=false;
            }
        }
        GameObject collider = GameObject.Find("G_Collider");
        // The scene object named G_Collider is turned off for this fight.
        collider.SetActive(false);
        // When a tour is needed the fight stays unstarted until Process sees the tour end.
        if (!NeedTour)
        {
            StartHandle();
        }
        battleTime = 0;
    }

    public override void Process()
    {
        base.Process();
        // While a tour runs, the fight starts on the first frame the camera reports it is no
        // longer touring.
        if (inTour)
        {
            if (!OrbitFollowCameraCtrl.inst.IsInTour())
            {
                StartHandle();
            }
        }
        else if (!started)
        {
            UpdateBattleTime();
        }
    }

    /// <summary>
    /// Ends the tour state and marks the camera, the fight and the time limit as started.
    /// </summary>
    private void StartHandle()
    {
        inTour = false;
        OrbitFollowCameraCtrl.inst.start = true;
        started = true;
        startLimitTime = true;
    }

    /// <summary>
    /// Does nothing unless NeedTour is set; writing the flag means later runs for the same player
    /// skip the tour.
    /// </summary>
    public void StartTourCamera()
    {
        if (NeedTour)
        {
            inTour = true;
            OrbitFollowCameraCtrl.inst.TourCamera("TD");
            LocalSave.SetBool(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + "AttackTDTour", true);
        }
    }

    /// <summary>
    /// Adds groups two and three to the counts the base computes, so defendNumber covers all three
    /// groups and CheckDie only wins after every one of them dies.
    /// </summary>
    protected override void StatNumber()
    {
        base.StatNumber();
        defendNumber += defendBattleTwo.Count;
        totalCreatNum += defendBattleTwo.Count;
        defendNumber += defendBattleThree.Count;
        totalCreatNum += defendBattleThree.Count;
    }

    /// <summary>
    /// teamIndex is a card's position in the given list, while standId is its rank after sorting
    /// with SortByStandId; for cards [A,B,C] sorted to [B,C,A], A gets teamIndex 0 and standId 2.
    /// </summary>
    protected override IEnumerator CreatBattle(List<CardInfo> players, FightGroupType _groupType)
    {
        int LENGTH = players.Count;
        List<CardInfo> sortList = new List<CardInfo>(players.ToArray());
        sortList.Sort(SortByStandId);
        for (int teamIndex = 0; teamIndex < LENGTH; teamIndex++)
        {
            CardInfo _cardInfo = players[teamIndex];
            if (_cardInfo == null)
            {
                continue;
            }
            // The first card is the leader: it sets the side's team skill and is passed as leader
            // to Init. A null first card is skipped, so no team skill is set from it.
            if (teamIndex == 0)
            {
                int getTeamSkillId = _cardInfo.cardData.LeaderSkillID;
                ObjectControlMgr.Instance.SetTeamSkillId(_groupType, getTeamSkillId, _cardInfo.leaderSkillLv);
            }
            int standId = sortList.IndexOf(_cardInfo);
            int teamSkillId = ObjectControlMgr.Instance.GetTeamSkillId(_groupType);
            int teamSkilllv = ObjectControlMgr.Instance.GetTeamSkillLv(_groupType);

            PlayerFightObj fightObj = new PlayerFightObj();
            fightObj.Init(SidCreatMgr.Instance.GetSid(), _groupType, _cardInfo, teamIndex, teamIndex == 0,
                standId, teamSkillId, teamSkilllv, _groupType == FightGroupType.ATTACK ? attackBuff : defenseBuff);
            // These automatic flags hold only until Start overrides them after all groups are
            // created.
            fightObj.ai.autoCastSkill = true;
            ((PlayerAI)fightObj.ai).autoSelect = true;
            fightObj.ai.needNotice = true;
            fightObj.CreatPosName = _groupType == FightGroupType.ATTACK ? attackPos : defensePosList[curDefenseIndex];
            // Attackers keep the group Init gave them; defenders get the current group index.
            fightObj.group = _groupType == FightGroupType.ATTACK ? fightObj.group : curDefenseIndex;
            Vector3 euler = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, fightObj.CreatPosName);
            Quaternion rotation = Quaternion.Euler(euler);
            Vector3 centerPos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByName(fightObj.CreatPosName);
            // The card is placed on a ring of radius StandRadius around the named spawn point,
            // rotated by that point's stored Euler angles.
            Vector3 creatPos = ObjectControlMgr.Instance.GetStandPos(centerPos, rotation, standId, GeneralDefine.inst.StandRadius);
            ObjectControlMgr.Instance.AddObj(fightObj, _groupType);
            //广播给玩家
            Send.SendMsg(SendType.RefreshPlayerView, new object[] { fightObj.sid, fightObj.teamIndex, _cardInfo, _groupType });
            //广播给观察
            Send.SendMsg(SendType.CreatPlayer, new object[] { fightObj.sid, fightObj.cardId, fightObj.teamIndex, creatPos, _groupType, euler });
            // Defender HP comes from the saved list: a missing entry or a negative value gives
            // full MaxHP, and the result is kept at least 1, so a saved 0 becomes 1.
            if (_groupType == FightGroupType.DEFEND)
            {
                var curhp = GetEnemyHP(_cardInfo.sId);
                float hp = curhp == null || curhp.curHp < 0 ? fightObj.MaxHP : curhp.curHp;
                fightObj.CurHP = Mathf.Max(1f, hp);
            }
            AddCreatProgress();
            // One card is created per frame.
            yield return null;
        }
    }

    /// <summary>
    /// Returns null when no HP was saved for the card.
    /// </summary>
    TDDfenceHp GetEnemyHP(long sid)
    {
        TDDfenceHp h = null;
        hpList.TryGetValue(sid,out h);
        return h;
    }


    /// <summary>
    /// Only a dead attacker takes a reserve, and only while reserves remain; any other death
    /// returns at once.
    /// </summary>
    protected override void CreatLineup(BaseFightObj dieObj)
    {
        CardInfo _lineupInfo;
        if (dieObj.fightGroupType == FightGroupType.ATTACK && attackLineup.Count > 0)
        {
            _lineupInfo = attackLineup[0];
            attackLineup.RemoveAt(0);
        }
        else
        {
            return;
        }
        // A null reserve entry is logged and the call repeats with the next entry; it ends when
        // the reserve list runs out.
        if (_lineupInfo == null)
        {
            Debug.LogError("替补为空？？");
            CreatLineup(dieObj);
            return;
        }
        int teamSkillId = ObjectControlMgr.Instance.GetTeamSkillId(dieObj.fightGroupType);
        int teamSkilllv = ObjectControlMgr.Instance.GetTeamSkillLv(dieObj.fightGroupType);

        PlayerFightObj fightObj = new PlayerFightObj();
        // The reserve takes over the dead unit's teamIndex, standIndex, spawn name, position and
        // rotation, and is never the leader.
        fightObj.Init(SidCreatMgr.Instance.GetSid(), dieObj.fightGroupType, _lineupInfo, (dieObj as PlayerFightObj).teamIndex, false,
            (dieObj as PlayerFightObj).standIndex, teamSkillId, teamSkilllv, dieObj.fightGroupType == FightGroupType.ATTACK ? attackBuff : defenseBuff);
        fightObj.ai.autoCastSkill = true;
        ((PlayerAI)fightObj.ai).autoSelect = true;
        fightObj.CreatPosName = (dieObj as PlayerFightObj).CreatPosName;
        Vector3 position = dieObj.position;
        Vector3 euler = dieObj.eulerAngles;
        ObjectControlMgr.Instance.AddObj(fightObj, dieObj.fightGroupType);

        // The reserve lists are sent after the used entry has been removed.
        Send.SendMsg(SendType.RefreshReserve, new object[] { attackLineup, defendLineup });
        Send.SendMsg(SendType.RefreshPlayerView, new object[] { fightObj.sid, fightObj.teamIndex, _lineupInfo, dieObj.fightGroupType });
        Send.SendMsg(SendType.CreatPlayer, new object[] { fightObj.sid, fightObj.cardId, fightObj.teamIndex, position, dieObj.fightGroupType, euler });
        if (fightObj.fightGroupType == FightGroupType.ATTACK)
        {
            Send.SendMsg(SendType.ShowTeamSkillDesc, new object[] { fightObj.sid, fightObj.TeamSkillDesc() });
        }
        //替换出来的替补能量初始
        fightObj.AddEnergy(GeneralDefine.inst.LineUpInitialEnergy);
        Send.SendMsg(SendType.HpChange, new object[] { fightObj.sid, (int)fightObj.CurHP, (int)fightObj.MaxHP });
        // The dead unit's skill, target choice and chosen target carry over, replacing the
        // automatic flags set above.
        fightObj.ai.autoCastSkill = (dieObj.ai as PlayerAI).autoCastSkill;
        ((PlayerAI)fightObj.ai).autoSelect = (dieObj.ai as PlayerAI).autoSelect;
        fightObj.ai.selectTarget = (dieObj.ai as PlayerAI).selectTarget;
    }

    /// <summary>
    /// 死亡处理
    /// </summary>
    public override void CheckDie(BaseFightObj dieObj)
    {
        // Unlike the arena version, this returns right after deciding the fight and refills only
        // attackers.
        base.CheckDie(dieObj);
        if (dieObj.roleType != RoleType.ROLE_NPC)
        {
            return;
        }
        if (dieObj.fightGroupType == FightGroupType.DEFEND)
        {
            defendNumber--;
            if (defendNumber <= 0 && !ended)
            {
                VictoryHandle();
                return;
            }
        }
        else if (dieObj.fightGroupType == FightGroupType.ATTACK)
        {
            attackNumber--;
            if (attackNumber <= 0 && !ended)
            {
                FailHandle();
                return;
            }
            // The reserve is created before ChangeLeader runs.
            CreatLineup(dieObj);
            //被单体死亡 判断方才死亡的是否主角 若是 则需要改变镜头焦点到敌方另一个单位上
            if ((dieObj as PlayerFightObj).IsLeader && !ended)
            {
                ChangeLeader();
            }
        }
    }

    /// <summary>
    /// 胜利处理
    /// </summary>
    protected override void VictoryHandle()
    {
        // Unlike the arena version, no winner is recorded and buffs are not cleared before the
        // victory staging.
        DelSummon();
        PlayerFightObj _winPlayer = GetWinObj();
        if (_winPlayer == null)
        {
            Debug.LogError("胜利方全部阵亡");
            base.VictoryHandle();
            Launch.Coroutine(DelayHandle(EndDungeon));
            return;
        }
        Quaternion _winQuat = new Quaternion(0f, 1f, 0f, 0f);
        Vector3 _centerPos = ObjectControlMgr.Instance.GetStandCenterPos(_winPlayer.position, _winQuat, _winPlayer.standIndex);
        extraObjList = new Dictionary<int, BaseFightObj>(ObjectControlMgr.Instance.attackObjList);
        foreach (BaseFightObj _obj in ObjectControlMgr.Instance.attackObjList.Values)
        {
            _obj.skillInfoMng.castSkillId = 0;
            Vector3 _winPos = ObjectControlMgr.Instance.GetStandPos(_centerPos, _winQuat, (_obj as PlayerFightObj).standIndex, GeneralDefine.inst.StandRadius);
            _obj.commandMng.Push(new Command.Stop(0.5f));
            _obj.commandMng.Push(new Command.Move(_winPos, 0f, 0, false, false));
            _obj.commandMng.Push(new Command.Victory(_winQuat));
        }
        Send.SendMsg(SendType.CmdVictory, new object[] { _winPlayer.sid });
        Launch.Coroutine(ExtraHandle());
        base.VictoryHandle();
        // The result is sent ShowResultWindowTime seconds after the staging starts, through
        // SendWinMsg rather than EndDungeon.
        delayTime = PluginSingleton<GeneralDefine>.Instance.ShowResultWindowTime;
        Launch.Coroutine(DelayHandle(new EventDelegate.Callback(SendWinMsg)));
    }

    /// <summary>
    /// 发送胜利结果协议
    /// </summary>
    void SendWinMsg()
    {
        Singleton<ArenaCombatMgr>.Instance.Send_CommitTDPlunderFightResult(FightResult.FightResultOK, checks, GetCardHpList());
    }

    //失败处理
    protected override void FailHandle()
    {
        // The failed result and the defenders' HP are sent before the base failure handling runs.
        Singleton<ArenaCombatMgr>.Instance.Send_CommitTDPlunderFightResult(FightResult.FightResultFailed, checks, GetCardHpList());
        base.FailHandle();
    }

    /// <summary>
    /// Builds one entry per NPC defender with HP truncated to int, keyed by cardInfo.sId, the same
    /// key GetEnemyHP looks up.
    /// </summary>
    public List<core.TDMineInfo.tdCardInfo> GetCardHpList()
    {
        List<core.TDMineInfo.tdCardInfo> cards = new List<core.TDMineInfo.tdCardInfo>();
        foreach (var p in ObjectControlMgr.Instance.defendObjList.Values)
        {
            if (p.roleType != RoleType.ROLE_NPC)
                continue;
            core.TDMineInfo.tdCardInfo c = new core.TDMineInfo.tdCardInfo();
            c.curHp = (int)(p as PlayerFightObj).CurHP;
            c.maxHp = (int)(p as PlayerFightObj).MaxHP;
            c.sid = (p as PlayerFightObj).cardInfo.sId;
            cards.Add(c);
        }
        return cards;
    }
}
