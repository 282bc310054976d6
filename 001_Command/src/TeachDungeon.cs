/*
 * Drives the scripted tutorial battle. The constructor maps the chosen class to preset cards, and
 * only the leader is created at first. Three helper fighters and a boss are scripted through
 * TeachMgr messages. Start registers for TeachCommandStart and TeachCommandEnd. Process waits for
 * the roaming camera tour begun by StartTourCamera to finish, and only then starts TeachMgr on
 * group 1. Each command start pauses the actors and sets up its step, such as spawning helpers,
 * forcing a boss skill or aiming the camera. Each command end resumes the actors and issues the
 * follow-up orders for point-to-click steps. Start and end also send a semicolon-joined statistics
 * line through ThirdPlatformMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 新手引导副本类
/// </summary>
public class TeachDungeon : NormalDungeon
{
    /// <summary>
    /// Playable card ids offered in the tutorial, indexed by the constructor's selection.
    /// </summary>
    private int[] selectTeachId = new int[] { 5001, 5002, 5003, 5004 };  //引导职业选择

    /// <summary>
    /// Set in CreatMob to the mob with card 5025. Skill, camera and attack steps, and
    /// TeachMgr.OnCastStart, read it.
    /// </summary>
    public BaseFightObj bossFightObj;
    public string otherBirthPos = "pos_000"; //其它角色的birthpos

    private PlayerFightObj fightObjOne;
    private PlayerFightObj fightObjTwo;
    private PlayerFightObj fightObjThree;
    /// <summary>
    /// True from StartTourCamera until Process sees the camera tour end.
    /// </summary>
    private bool inTour;  //是否处于观赏中

    /// <summary>
    /// The player's chosen card, used for the leader; the three cards after it are the scripted
    /// helpers.
    /// </summary>
    private CardInfo selectCard = new CardInfo();  //引导选择的角色
    private CardInfo teachCardOne = new CardInfo();  //引导时产生的角色
    private CardInfo teachCardTwo = new CardInfo();
    private CardInfo teachCardThree = new CardInfo();

    public TeachDungeon(int _selectId)
    {
        dungeonType = DungeonType.TEACH_DUNGEON;
        // Only ids 1029 to 1032 fall inside the four-entry table. For example, 1030 gives index 1
        // and card 5002; any other id throws IndexOutOfRangeException.
        int selectIndex = _selectId - 1029;
        Singleton<TeachMgr>.Instance.selectCard = selectTeachId[selectIndex];
        int[] cardIds = new int[] { selectTeachId[selectIndex], 5011, 5012, 5013 };
        // Arrays are filled in parallel, so cardIds[i] is loaded into cards[i]; all four share the
        // second argument 11.
        CardInfo[] cards = new CardInfo[] { selectCard, teachCardOne, teachCardTwo, teachCardThree };
        for (int i = 0; i < cardIds.Length; i++)
        {
            CardInfo card = cards[i];
            int cardId = cardIds[i];
            card.SetRefData(cardId, 11);  //score为11,不活动用
        }
        Singleton<TeachMgr>.Instance.selectName = selectCard.cardData.GetName();
        extraNum = 1;
    }

    public override IEnumerator Start()
    {
        yield return CoDelegator.Coroutine(base.Start());
        // Registered only after the base start completes, and unregistered in OnEnd.
        Send.RegisterMsg(SendType.TeachCommandStart, OnTeachCommandStart);
        Send.RegisterMsg(SendType.TeachCommandEnd, OnTeachCommandEnd);
        // Statistics line: the leading field is 6 here and 7 in OnEnd, followed by user id, server
        // id, server name, player id and created name.
        string steam = string.Format("6;{0};{1};{2};{3};{4}", Singleton<Account_ThirdPlatform>.Instance.UserID, Singleton<LoginMgr>.Instance.selectServer, Singleton<LoginMgr>.Instance.serverName, PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id, PluginSingleton<PlayerInforMgr>.Instance.creatName);
        PluginSingleton<ThirdPlatformMgr>.Instance.statisticalInterface(steam);
    }

    public override void Process()
    {
        base.Process();
        // Runs once per tour: the flag drops on the first frame the camera reports the tour over.
        // Then the camera is re-enabled, tutorial group 1 is loaded, its first command runs and
        // life bars are shown again.
        if (inTour && !OrbitFollowCameraCtrl.inst.IsInTour())
        {
            inTour = false;
            OrbitFollowCameraCtrl.inst.start = true;
            Singleton<TeachMgr>.Instance.Init(1); 
            Singleton<TeachMgr>.Instance.ExecuteCommand();
            LifeBarMgr.ToggleLifeBar(true);
        }
    }

    /// <summary>
    /// 开始观赏
    /// </summary>
    public void StartTourCamera()
    {
        inTour = true;
        OrbitFollowCameraCtrl.inst.TourCamera("roam");
    }

    public override void OnEnd()
    {
        base.OnEnd();
        Send.UnregisterMsg(SendType.TeachCommandStart, OnTeachCommandStart);
        Send.UnregisterMsg(SendType.TeachCommandEnd, OnTeachCommandEnd);
        string steam = string.Format("7;{0};{1};{2};{3};{4}", Singleton<Account_ThirdPlatform>.Instance.UserID, Singleton<LoginMgr>.Instance.selectServer, Singleton<LoginMgr>.Instance.serverName, PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id, PluginSingleton<PlayerInforMgr>.Instance.creatName);
        PluginSingleton<ThirdPlatformMgr>.Instance.statisticalInterface(steam);
    }

    /// <summary>
    /// 引导命令开始处理
    /// </summary>
    /// <param name="_objs"></param>
    private void OnTeachCommandStart(object[] _objs)
    {
        RefTeach curCommand = (RefTeach)_objs[0];
        //引导开始会自动停止AI
        PauseActor();
        switch (curCommand.TeachCommand)
        {
            case TeachCommand.PointToClick:
                BaseWindowWrapper<TeachWindow>.instance.StartTeach(curCommand);
                PointToClickHandle(curCommand);
                break;
            case TeachCommand.CLEAR_CD:
                PauseActor();
                foreach (BaseFightObj obj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
                {
                    // Each attacker loses all buffs, and the server is told per sid.
                    obj.buffMgr.ClearAllBuff();
                    Send.SendMsg(SendType.SERVER_CREAT_BUFF, obj.sid);
                }
                break;
            case TeachCommand.SELECT_TARGET:
                BaseWindowWrapper<TeachWindow>.instance.StartTeach(curCommand);
                break;
            case TeachCommand.LOGOUT:
                PluginSingleton<PlayerInforMgr>.Instance.Send_RequireRoleList();
                break;
            case TeachCommand.EXE_SKILL:
                // Forces a boss cast: queued commands are dropped, energy is topped up and every
                // skill is marked castable before the active skill is cast. TeachMgr ends a
                // CAST-type step when this boss starts casting.
                bossFightObj.commandMng.Clear();
                bossFightObj.AddEnergy(100);
                foreach (SkillActualInfo info in bossFightObj.skillInfoMng.skillActualInfoList.Values)
                {
                    info.CanCast = true;
                }
                Singleton<ObjectControlMgr>.Instance.CastChooseTarget(bossFightObj, bossFightObj.activeSkillId);
                break;
            case TeachCommand.CAMERA_TO:
                OrbitFollowCameraCtrl.inst.checkIsArrive = true;
                // Parameter 0 aims at the focused actor, and any other value at the boss's view
                // object. TeachMgr ends the step on CameraMoveEnd.
                int sendType = int.Parse(curCommand.GetCommandParam());
                Transform transform = null;
                if (sendType == 0)
                {
                    transform = Singleton<FocusActor>.Instance.Target.gameObject.transform;
                }
                else
                {
                    transform = Singleton<ObjectViewMgr>.Instance.GetObject(bossFightObj.sid).gameObject.transform;
                }
                OrbitFollowCameraCtrl.inst.traceTarget = transform;
                break;
            case TeachCommand.SPWAN_PLAYER:
                // Creates the three helpers, then sends every attacker, the leader included, to
                // its stand slot around a centre derived from the leader's position, rotation and
                // stand index. The command parameter gives the move speed, and each attacker is
                // cast to PlayerFightObj.
                CreatOther();
                Quaternion quaternion = playerFightObj.rotation;
                Vector3 centerPos = Singleton<ObjectControlMgr>.Instance.GetStandCenterPos(playerFightObj.position, quaternion, ((PlayerFightObj)playerFightObj).standIndex);
                foreach (BaseFightObj obj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
                {
                    Vector3 pos = Singleton<ObjectControlMgr>.Instance.GetStandPos(centerPos, quaternion, ((PlayerFightObj)obj).standIndex, PluginSingleton<GeneralDefine>.Instance.StandRadius);
                    float speed = float.Parse(curCommand.GetCommandParam());
                    obj.commandMng.Push(new Command.SpeedUpMove(pos, speed, 0, 0, false, false));
                }
                break;
            case TeachCommand.PAUSE_AUTOATTACK:
                foreach (BaseFightObj ft in Singleton<ObjectControlMgr>.Instance.allObjList.Values)
                {
                    // Toggles auto-attack on every object on both sides, not only the player's
                    // team.
                    ft.ai.canAtk = false;
                }
                break;
            case TeachCommand.RESUME_AUTOATTACK:
                foreach (BaseFightObj ft in Singleton<ObjectControlMgr>.Instance.allObjList.Values)
                {
                    ft.ai.canAtk = true;
                }
                break;
        }
    }

    /// <summary>
    /// 增加手指点击特效
    /// </summary>
    /// <param name="curCommand"></param>
    private void PointToClickHandle(RefTeach curCommand)
    {
        // Parameters 0 and 1 need no fighter preparation. Values 2, 3 and 4 select helper one, two
        // or three, which gets full energy and castable skills so the highlighted skill can fire.
        int param = int.Parse(curCommand.GetCommandParam());
        PlayerFightObj playerFightObj = null;
        switch (param)
        {
            case 0:  //放东西得指示
                return;
            case 1:
                return;
            case 2:
                playerFightObj = fightObjOne;
                break;
            case 3:
                playerFightObj = fightObjTwo;
                break;
            case 4:
                playerFightObj = fightObjThree;
                break;
        }       
        playerFightObj.AddEnergy(100);
        foreach (SkillActualInfo info in playerFightObj.skillInfoMng.skillActualInfoList.Values)
        {
            info.CanCast = true;
        }
    }

    /// <summary>
    /// 引导命令结束
    /// </summary>
    /// <param name="_objs"></param>
    private void OnTeachCommandEnd(object[] _objs)
    {
        RefTeach curCommand = (RefTeach)_objs[0];
        // Resumes actors after every command; only PointToClick steps go on to issue orders below.
        ResumeActor();
        if (curCommand.TeachCommand != TeachCommand.PointToClick)
            return;
        int param = int.Parse(curCommand.GetCommandParam());
        switch (param)
        {
            case 0:
                // Parameter 0 walks the leader to the dungeon's ClickGo point.
                Vector3 pos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(dungeonId, "ClickGo");
                playerFightObj.commandMng.Push(new Command.Move(pos, 0, 0, true, false));
                break;
            case 1:
                Send.SendMsg(SendType.TEACH_OPEN_START);
                break;
            case 2:
                fightObjOne.commandMng.Clear();
                RefSkillInfo info = RefSkillInfo.GetRefSkillInfo(fightObjOne.activeSkillId);
                // Helper one targets the nearest enemy within MaxRange. Range is CastDistance /
                // 100 × FixCastDisFactor, adjusted by GetRealCastDistance; for example 500 with
                // factor 1 gives 5 before adjustment. When the target is out of range, a speed-up
                // move toward it is queued ahead of the attack.
                BaseFightObj target = SkillUtility.GetNearestObj(fightObjOne, Singleton<ObjectControlMgr>.Instance.GetEnemyList(FightGroupType.Attack), PluginSingleton<GeneralDefine>.Instance.MaxRange);
                float realdis = Singleton<ObjectControlMgr>.Instance.GetRealCastDistance(target, info.CastDistance / 100f * PluginSingleton<GeneralDefine>.Instance.FixCastDisFactor);
                if (!SkillUtility.WithinTheRange(fightObjOne.position, target.position, realdis))
                {
                    fightObjOne.commandMng.Push(new Command.SpeedUpMove(target.position, PluginSingleton<GeneralDefine>.Instance.AutoBattleSpeedUp, realdis, target.sid, true, false));
                }
                fightObjOne.commandMng.Push(new Command.Attack(fightObjOne.activeSkillId, target));
                break;
            case 3:
                fightObjTwo.commandMng.Clear();
                fightObjTwo.commandMng.Push(new Command.Attack(fightObjTwo.activeSkillId, bossFightObj));
                // Sets every object's unusual state to 1; TeachMgr.OnCastStart sets it back to 0
                // once the boss casts.
                foreach (BaseFightObj obj in Singleton<ObjectControlMgr>.Instance.allObjList.Values)
                {
                    Send.SendMsg(SendType.OBJ_UNUSUAL_STATE_CHANGE, obj.sid, 1f);
                }
                break;
            case 4:
                fightObjThree.commandMng.Clear();
                fightObjThree.commandMng.Push(new Command.Attack(fightObjThree.activeSkillId, bossFightObj));
                break;
        }
    }

    /// <summary>
    /// 暂停主角与怪物的AI
    /// </summary>
    private void PauseActor()
    {
        Singleton<ObjectControlMgr>.Instance.PauseActor();
    }

    /// <summary>
    /// 恢复主角与怪物的AI
    /// </summary>
    private void ResumeActor()
    {
        Singleton<ObjectControlMgr>.Instance.ResumeActor();
    }

    /// <summary>
    /// 创建攻击方玩家的队伍
    /// </summary>
    /// <param name="players"></param>
    /// <param name="_groupType"></param>
    /// <returns></returns>
    protected override IEnumerator CreatBattleTeam(List<CardInfo> players, FightGroupType _groupType)
    {            
        // The passed players and group are ignored: only the leader is created here, and helpers
        // appear later through SPWAN_PLAYER.
        CreatLeader();
        AddCreatProgress();
        // Yields one frame after creation, before warning ranges are set on the attackers.
        yield return null;
        foreach (BaseFightObj fightObj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            RefCard refCard = RefCard.GetCardData(fightObj.cardId);
            // Warning range is WatchRange / 100 × FixWarningFactor, for example 800 × 0.01 × 1 =
            // 8.
            fightObj.warningRange = refCard.WatchRange / 100f * PluginSingleton<GeneralDefine>.Instance.FixWarningFactor;
        }
    }

    /// <summary>
    /// 创建怪物
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator CreatMob()
    {
        yield return CoDelegator.Coroutine(base.CreatMob());
        foreach (BaseFightObj fightObj in Singleton<ObjectControlMgr>.Instance.defendObjList.Values)
        {
            ((MobAI)(fightObj.ai)).autoCastSkill = false;
            ((MobAI)(fightObj.ai)).canPatrol = false;
            if (((MobFightObj)fightObj).cardId == 5025)
            {
                bossFightObj = fightObj;
            }
            RefCard refCard = RefCard.GetCardData(fightObj.cardId);
            fightObj.warningRange = refCard.WatchRange / 100f * PluginSingleton<GeneralDefine>.Instance.FixWarningFactor;
        }
    }

    /// <summary>
    /// 重写父类该方法，不需要再添加其它角色到战斗队伍中
    /// </summary>
    protected override void InitBattleTeam()
    {
        // Empties the team so that CreatBattleTeam spawns only the leader.
        battleTeam.Clear();
    }

    private void CreatLeader()
    {
        Vector3 pos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(dungeonId, birthPos);
        CardInfo card = selectCard;
        PlayerFightObj playerFightObj = new PlayerFightObj();
        // The leader is built from the chosen card with fixed init arguments and placed at the
        // dungeon's birthPos with that point's rotation.
        playerFightObj.Init(Singleton<SidCreatMgr>.Instance.GetSid(), FightGroupType.Attack, card, 0, true, 3, 0, 0, null);
        Vector3 eular = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, birthPos);
        playerFightObj.ai.helpAttackTarget = false;
        Singleton<ObjectControlMgr>.Instance.AddObj(playerFightObj, FightGroupType.Attack, true);
        Send.SendMsg(SendType.RefreshPlayerView, playerFightObj.sid, playerFightObj.teamIndex, card, FightGroupType.Attack);
        Send.SendMsg(SendType.CreatPlayer, playerFightObj.sid, playerFightObj.cardId, playerFightObj.teamIndex, pos, FightGroupType.Attack, eular);
    }

    private void CreatOther()
    {
        Vector3 pos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(dungeonId, otherBirthPos);
        // Slot 0 stands for the leader and stays null, so the loop starts at 1. Each helper's team
        // index is i − 1 (0, 1, 2), and its stand position is spread around otherBirthPos by
        // StandRadius.
        CardInfo[] cards = new CardInfo[] { null, teachCardOne, teachCardTwo, teachCardThree };
        for (int i = 1; i < cards.Length; i++)
        {
            CardInfo card = cards[i];
            if (card == null)
                continue;
            int teamIndex = i - 1;
            PlayerFightObj playerFightObj = new PlayerFightObj();
            playerFightObj.Init(Singleton<SidCreatMgr>.Instance.GetSid(), FightGroupType.Attack, card, i, i == 0, teamIndex, 0, 0, null);
            Vector3 eular = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, otherBirthPos);
            Quaternion quaternion = Quaternion.Euler(eular);
            Vector3 standPos = Singleton<ObjectControlMgr>.Instance.GetStandPos(pos, quaternion, teamIndex, PluginSingleton<GeneralDefine>.Instance.StandRadius);
            Singleton<ObjectControlMgr>.Instance.AddObj(playerFightObj, FightGroupType.Attack, true);
            if (i == 1)
            {
                fightObjOne = playerFightObj;
            }
            else if (i == 2)
            {
                fightObjTwo = playerFightObj;
            }
            else if (i == 3)
            {
                fightObjThree = playerFightObj;
            }
            Send.SendMsg(SendType.RefreshPlayerView, playerFightObj.sid, playerFightObj.teamIndex, card, FightGroupType.Attack);
            Send.SendMsg(SendType.CreatPlayer, playerFightObj.sid, playerFightObj.cardId, playerFightObj.teamIndex, standPos, FightGroupType.Attack, eular);
        }
    }

    /// <summary>
    /// 重写看死亡方法
    /// </summary>
    /// <param name="obj"></param>
    protected override void CheckDefenderDie(BaseFightObj obj)
    {
        // Only announces the death; TeachMgr uses it to fire a DEAD-triggered step, and no victory
        // check is made here.
        Send.SendMsg(SendType.NotifyDie, obj);
    }

    protected override void OnAttackStateChange(object[] _objs)
    {
        // Ignores attack-state changes.
        return;
    }
}
