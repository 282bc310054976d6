/*
 * Builds an arena-style battle on top of BaseDungeon. After the base Start coroutine loads the
 * scene, it fills per-side spawn-point tables, counts each side, and then spawns attackers and
 * defenders one per frame as PlayerFightObj instances registered with ObjectControlMgr.
 * CreatBattle and CreatLineup both take spawn points from the tables and remove them as they are
 * used, so each point serves one fighter. Substitutes wait in attackLineup and defendLineup, and
 * CreatLineup brings in the next one for a dead fighter's side. Combat processing stays off until
 * a BeginFight message arrives, and EndDungeon removes that handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 竞技场战斗副本
/// </summary>
public class BaseArenaDungeon : BaseDungeon
{
    #region 属性

    /// <summary>
    /// 挑战方的玩家
    /// </summary>
    protected List<CardInfo> attackBattle;

    /// <summary>
    /// 防守方的玩家
    /// </summary>
    protected List<CardInfo> defendBattle;

    /// <summary>
    /// 进攻方的增益
    /// </summary>
    public RefGuildBuildingLevel attackBuff;

    /// <summary>
    /// 挑战放的替补队员
    /// </summary>
    protected List<CardInfo> attackLineup;

    /// <summary>
    /// 防守方的替补队员
    /// </summary>
    protected List<CardInfo> defendLineup;

    /// <summary>
    /// 防守方的增益
    /// </summary>
    public RefGuildBuildingLevel defenseBuff;

    /// <summary>
    /// 挑战方的人数
    /// </summary>
    protected int attackNumber;

    /// <summary>
    /// 防守方的人数
    /// </summary>
    protected int defendNumber;

    #endregion

    /// <summary>
    /// Centre points used outside arena mode: every fighter of a side is placed around one of
    /// these, offset by its stand index.
    /// </summary>
    private string AttackerPos = "pos_101";
    private string DefenderPos = "pos_201";
    protected string AttackerGuardianPos = "attack_0";
    protected string DefenderGuardianPos = "defend_0";

    /// <summary>
    /// Spawn-point names for each side, keyed by the card's StandType. CreatBattle always uses the
    /// first name for a type and removes it, so each type's four points place at most four cards of
    /// that type.
    /// </summary>
    protected Dictionary<StandType, List<string>> attackPosList = new Dictionary<StandType, List<string>>();
    protected Dictionary<StandType, List<string>> defendPosList = new Dictionary<StandType, List<string>>();
    /// <summary>
    /// Substitute entry points, three per side, used front-first by CreatLineup and removed once
    /// used.
    /// </summary>
    private List<string> attackLineUpPosList = new List<string>();
    private List<string> defendLineUpPosList = new List<string>();

    public BaseArenaDungeon()
    {
    }

    /// <summary>
    /// The order of steps matters. base.Start resets totalCreatNum to zero, so StatNumber must run
    /// after it. The tables must be filled before CreatBattle reads them. Each yield waits for the
    /// whole attacking side to spawn before the defending side begins.
    /// </summary>
    public override IEnumerator Start()
    {
        // 初始化
        yield return CoDelegator.Coroutine(base.Start());

        InitCreatPos();

        // 统计人数
        StatNumber();

        // 创建攻防双方的All阵容
        yield return CoDelegator.Coroutine(CreatBattle(attackBattle, FightGroupType.FightGroup_Attack));
        yield return CoDelegator.Coroutine(CreatBattle(defendBattle, FightGroupType.FightGroup_Defense));

        // 替补阵容(显示用)
        Send.SendMsg(SendType.RefreshReserve, attackLineup, defendLineup);

        // 让当前玩家成为焦点
        if (FocusActor.Instance.Target != null)
        {
            // playerFightObj is looked up by the focused actor's sid, and stays unchanged when
            // nothing is focused.
            playerFightObj = ObjectControlMgr.Instance.GetObject(FocusActor.Instance.Target.sid);
        }

        // Keeps BaseDungeon.Process returning early until OnBeginFight sets the flag again.
        started = false;

        // 等战斗开始后，再启动竞技场及boss副本的战斗
        Send.RegisterMsg(SendType.BeginFight, OnBeginFight);
    }

    /// <summary>
    /// The array order decides placement. For Stand_Attack the first card of that type gets
    /// attack_2, then attack_3, attack_1 and attack_4.
    /// </summary>
    private void InitCreatPos()
    {
        /* 攻击方攻击位置 */
        string[] att1 = {"attack_2", "attack_3", "attack_1", "attack_4"};
        attackPosList[StandType.Stand_Attack] = new List<string>(att1);

        string[] att2 = {"attack_6", "attack_7", "attack_5", "attack_8"};
        attackPosList[StandType.Stand_HugeAttack] = new List<string>(att2);

        string[] att3 = {"attack_10", "attack_11", "attack_9", "attack_12"};
        attackPosList[StandType.Stand_Burst] = new List<string>(att3);

        string[] att4 = {"attack_14", "attack_15", "attack_13", "attack_16"};
        attackPosList[StandType.Stand_WholeBody] = new List<string>(att4);

        /* 防守方攻击位置 */
        string[] def1 = {"defend_2", "defend_3", "defend_1", "defend_4"};
        defendPosList[StandType.Stand_Attack] = new List<string>(def1);

        string[] def2 = {"defend_6", "defend_7", "defend_5", "defend_8"};
        defendPosList[StandType.Stand_HugeAttack] = new List<string>(def2);

        string[] def3 = {"defend_10", "defend_11", "defend_9", "defend_12"};
        defendPosList[StandType.Stand_Burst] = new List<string>(def3);

        string[] def4 = {"defend_14", "defend_15", "defend_13", "defend_16"};
        defendPosList[StandType.Stand_WholeBody] = new List<string>(def4);

        // 替补队员
        attackLineUpPosList.Add("attack_friend1");
        attackLineUpPosList.Add("attack_friend2");
        attackLineUpPosList.Add("attack_friend3");

        defendLineUpPosList.Add("defend_friend1");
        defendLineUpPosList.Add("defend_friend2");
        defendLineUpPosList.Add("defend_friend3");
    }

    /// <summary>
    /// 统计总人数
    /// </summary>
    protected virtual void StatNumber()
    {
        // totalCreatNum counts only the non-null starting fighters of both sides, which is exactly
        // how many CreatBattle spawns and what AddCreatProgress divides by. The side counts also
        // include substitutes. For example, 4 attackers with 2 substitutes and 3 defenders with
        // none give attackNumber 6, defendNumber 3 and totalCreatNum 7.
        totalCreatNum = 0;
        attackNumber = 0;
        foreach (CardInfo cardInfo in attackBattle)
        {
            if (cardInfo != null)
            {
                attackNumber++;
                totalCreatNum++;
            }
        }

        foreach (CardInfo cardInfo in attackLineup)
        {
            if (cardInfo != null)
            {
                attackNumber++;
            }
        }

        defendNumber = 0;
        foreach (CardInfo cardInfo in defendBattle)
        {
            if (cardInfo != null)
            {
                defendNumber++;
                totalCreatNum++;
            }
        }
        foreach (CardInfo cardInfo in defendLineup)
        {
            if (cardInfo != null)
            {
                defendNumber++;
            }
        }
    }

    /// <summary>
    /// 竞技场创建
    /// </summary>
    /// <param name="_groupType"></param>
    /// <param name="_battle"></param>
    protected virtual IEnumerator CreatBattle(List<CardInfo> players, FightGroupType _groupType)
    {
        // Fighters are created in list order, so teamIndex is the original slot. standId is the
        // card's rank in a copy sorted by StandID with nulls last. For example, StandIDs 5, 2 and
        // 9 at slots 0, 1 and 2 get standIds 1, 0 and 2.
        int LENGTH = players.Count;

        List<CardInfo> sortList = new List<CardInfo>(players.ToArray());
        sortList.Sort(SortByStandId);

        Dictionary<StandType, List<string>> creatPosList = _groupType == FightGroupType.FightGroup_Attack ? attackPosList : defendPosList;
        for (var teamIndex = 0; teamIndex < LENGTH; teamIndex++)
        {
            CardInfo cardInfo = players[teamIndex];

            if (cardInfo == null)
                continue;

            // Only the card in slot 0 sets the side's team skill. If slot 0 is null, the team
            // skill read below is whatever ObjectControlMgr already holds for that group.
            if (teamIndex == 0)
            {
                int getTeamSkillId = cardInfo.cardData.LeaderSkillID;

                ObjectControlMgr.Instance.SetTeamSkillId(_groupType, getTeamSkillId, cardInfo.leaderSkillLv);
            }

            int standId = sortList.IndexOf(cardInfo);

            int teamSkillId = ObjectControlMgr.Instance.GetTeamSkillId(_groupType);
            int teamSkillLv = ObjectControlMgr.Instance.GetTeamSkillLv(_groupType);
            
            PlayerFightObj fightObj = new PlayerFightObj();
            fightObj.InitFightType(_groupType);
            // The fighter in slot 0 becomes the leader, and the buff passed in is chosen by side.
            fightObj.Init(SidCreatMgr.Instance.GetSid(), _groupType, cardInfo, teamIndex, teamIndex == 0, standId, teamSkillId, teamSkillLv
                                                , _groupType == FightGroupType.FightGroup_Attack ? attackBuff : defenseBuff);
            ((PlayerAI)fightObj.ai).autoCastSkill = true;
            ((PlayerAI)fightObj.ai).autoSelect = true;
            ((PlayerAI)fightObj.ai).needNotice = true;

            Vector3 creatPos;
            Vector3 euler;

            // In arena mode each card takes the next named point for its StandType, with the
            // rotation read by that name. Otherwise the side's centre point gives a rotation, and
            // GetStandPos offsets the fighter from the centre by standId and StandRadius.
            if(DungeonMgr.Instance.IsArena())
            {
                fightObj.CreatPosName = creatPosList[cardInfo.cardData.StandType][0];
                creatPos = MobRefreshMgr.Instance.GetPosByName(creatPosList[cardInfo.cardData.StandType][0]);
                euler = MobRefreshMgr.Instance.GetEularByID(dungeonId, creatPosList[cardInfo.cardData.StandType][0]);
                // Removing the used name makes the next card of the same StandType take the
                // following point.
                creatPosList[cardInfo.cardData.StandType].RemoveAt(0);
            }
            else
            {
                fightObj.CreatPosName = _groupType == FightGroupType.FightGroup_Attack ? AttackerPos : DefenderPos;
                euler = MobRefreshMgr.Instance.GetEularByID(dungeonId, fightObj.CreatPosName);
                Quaternion rotation = Quaternion.Euler(euler);
                Vector3 centerPos = MobRefreshMgr.Instance.GetPosByName(fightObj.CreatPosName);
                creatPos = ObjectControlMgr.Instance.GetStandPos(centerPos, rotation, standId, GeneralDefine.Instance.StandRadius);
            }
            

            //加入副本管理
            ObjectControlMgr.Instance.AddObj(fightObj, _groupType);

            Send.SendMsg(SendType.RefreshPlayerView, fightObj.sid, fightObj.teamIndex, cardInfo, _groupType);

            Send.SendMsg(SendType.CreatPlayer, fightObj.sid, fightObj.cardId, fightObj.teamIndex, creatPos, _groupType, euler);

            // These are per-fighter hooks that subclasses can override. They run after the view
            // messages, so the fighter is already registered and announced.
            BattleCreatHandle(fightObj);

            PlayerCreatHandle(fightObj);

            // Called only for non-null cards, so curCreatNum reaches totalCreatNum after the last
            // starting fighter of both sides.
            AddCreatProgress();

            // Spreads the spawning over frames, one fighter per frame.
            yield return null;
        }
    }

    protected virtual void BattleCreatHandle(PlayerFightObj fightObj)
    {
        // Only starting fighters get this energy. Substitutes in CreatLineup get
        // LineUpInitialEnergy instead and do not pass through this hook.
        fightObj.AddEnergy(GeneralDefine.Instance.EnergyArenaExtra);
    }

    protected virtual void PlayerCreatHandle(PlayerFightObj fightObj)
    {
        // A zero skill id turns the extra skill off. FriendBoss and Dispute dungeons also skip it.
        // Otherwise the skill is added at level 1.
        if(GeneralDefine.Instance.ArenaExtraSkillId == 0)
        {
            return;
        }

        if(dungeonType == DungeonType.DungeonType_FriendBoss || dungeonType == DungeonType.DungeonType_Dispute)
        {
            return;
        }

        List<int> idList = new List<int>();
        List<int> lvList = new List<int>();

        idList.Add(GeneralDefine.Instance.ArenaExtraSkillId);
        lvList.Add(1);
        fightObj.skillInfoMng.AddSkillList(idList, lvList);
    }

    /// <summary>
    /// 创建上场的替补队员
    /// </summary>
    protected virtual void CreatLineup(BaseFightObj dieObj)
    {
        CardInfo cardInfo;
        // Takes the front substitute of the dead fighter's side, and returns without spawning when
        // that side has none left.
        if (dieObj.fightGroupType == FightGroupType.FightGroup_Attack && attackLineup.Count > 0)
        {
            cardInfo = attackLineup[0];
            attackLineup.RemoveAt(0);
        }
        else if (dieObj.fightGroupType == FightGroupType.FightGroup_Defense && defendLineup.Count > 0)
        {
            cardInfo = defendLineup[0];
            defendLineup.RemoveAt(0);
        }
        else
        {
            return;
        }

        // The null entry has already been removed from the queue, so the recursive call moves on
        // to the next one. Each call removes one entry, which ends the recursion once the queue is
        // empty.
        if (cardInfo == null)
        {
            Debug.LogError("替补为空？？");
            CreatLineup(dieObj);    //继续创建其他替补
            return;
        }

        List<string> creatPosList = dieObj.fightGroupType == FightGroupType.FightGroup_Attack ? attackLineUpPosList : defendLineUpPosList;

        int teamSkillId = ObjectControlMgr.Instance.GetTeamSkillId(dieObj.fightGroupType);
        int teamSkillLv = ObjectControlMgr.Instance.GetTeamSkillLv(dieObj.fightGroupType);
        
        PlayerFightObj fightObj = new PlayerFightObj();
        fightObj.InitFightType(dieObj.fightGroupType);
        // The newcomer takes over the dead fighter's teamIndex and standIndex and is never the
        // leader. The casts require dieObj to be a PlayerFightObj.
        fightObj.Init(SidCreatMgr.Instance.GetSid(), dieObj.fightGroupType, cardInfo
               , ((PlayerFightObj)dieObj).teamIndex, false, ((PlayerFightObj)dieObj).standIndex
               , teamSkillId, teamSkillLv
               , dieObj.fightGroupType == FightGroupType.FightGroup_Attack ? attackBuff : defenseBuff);
        ((PlayerAI)fightObj.ai).autoCastSkill = true;
        ((PlayerAI)fightObj.ai).autoSelect = true;

        // Only three substitute points exist per side, and each one is removed after use.
        fightObj.CreatPosName = creatPosList[0];
        Vector3 creatPos = MobRefreshMgr.Instance.GetPosByName(fightObj.CreatPosName);
        Vector3 euler = MobRefreshMgr.Instance.GetEularByID(dungeonId, fightObj.CreatPosName);
        creatPosList.RemoveAt(0);
        //加入副本管理
        ObjectControlMgr.Instance.AddObj(fightObj, dieObj.fightGroupType);

        //同步替补队员
        Send.SendMsg(SendType.RefreshReserve, attackLineup, defendLineup);

        Send.SendMsg(SendType.RefreshPlayerView, fightObj.sid, fightObj.teamIndex, cardInfo, dieObj.fightGroupType);
        Send.SendMsg(SendType.CreatPlayer, fightObj.sid, fightObj.cardId, fightObj.teamIndex, creatPos, dieObj.fightGroupType, euler);

        // Only the attacking side shows the team-skill description.
        if (fightObj.fightGroupType == FightGroupType.FightGroup_Attack)
        {
            Send.SendMsg(SendType.ShowTeamSkillDesc, fightObj.sid, fightObj.TeamSkillDesc());
        }

        // Energy and the extra skill are applied before the HpChange message, so the view gets the
        // newcomer's current and maximum HP as they stand after setup.
        fightObj.AddEnergy(GeneralDefine.Instance.LineUpInitialEnergy);
        PlayerCreatHandle(fightObj);
        Send.SendMsg(SendType.HpChange, fightObj.sid, (int)fightObj.CurHP, (int)fightObj.MaxHP);
    }


    protected override void EndDungeon()
    {
        base.EndDungeon();

        // Pairs with the RegisterMsg at the end of Start.
        Send.UnregisterMsg(SendType.BeginFight, OnBeginFight);
    }

    protected void OnBeginFight(object[] _objs)
    {
        // Re-enables Process after the pause set in Start, moves the camera to the arena distance,
        // and wakes the guardians.
        started = true;
        OrbitFollowCameraCtrl.inst.destDistance = GeneralDefine.Instance.ArenaBattleCameraDistance;
        Send.SendMsg(SendType.Logic_GuardianAwake);
    }

    /// <summary>
    /// 获取赢方的一个对象
    /// </summary>
    /// <returns></returns>
    protected PlayerFightObj GetWinObj()
    {
        // Returns the first non-null entry of attackObjList in enumeration order, or null when
        // there is none.
        foreach (BaseFightObj fightObj in ObjectControlMgr.Instance.attackObjList.Values)
        {
            if(fightObj != null)
            {
                return (PlayerFightObj)fightObj;
            }
        }

        return null;
    }
}
