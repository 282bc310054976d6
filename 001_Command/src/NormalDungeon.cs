/*
 * Runs a level fight. Start builds the player team and releases the opening monsters from the
 * level's refresh table. Each frame, Process then releases queued monsters and loads later waves
 * until a boss kill wins or the last GENERAL attacker's death loses. Monsters pass from the wave
 * tables into waitRefreshList, then into creation once their CreatDelay has passed and the field
 * count is under limitMobNum. curMobNum and the wave counters are shared by the per-frame refresh
 * and CheckDie. The gold per monster factor and the star score come from the same tables and the
 * death count, and both outcomes report through CombatMgr.Send_CommitLevelFight. ProtectDungeon
 * overrides the same hooks to spawn a passive escort card that every monster targets, and the
 * fight fails when the escort dies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NormalDungeon : BaseDungeon
{
    #region 变量
    public bool isTestEnter;                                                //是否为测试关卡的入口
    /// <summary>
    /// Latches once the protect-time prompt has been shown, so UpdateProtectTime opens it once per
    /// run; Start sets it back to false.
    /// </summary>
    protected bool isShowRemind;
    /// <summary>
    /// Monsters of loaded waves, keyed by refresh ID, not yet created; RefreshNextMob fills it and
    /// RefreshCurMob drains it as each entry's CreatDelay passes.
    /// </summary>
    protected Dictionary<int, RefRefreshMob> waitRefreshList = new Dictionary<int, RefRefreshMob>();       //等待刷新的怪物
    /// <summary>
    /// Entries released during Start, before the per-frame loop runs; CreatFirstMob copies and
    /// empties it, and its count feeds totalCreatNum.
    /// </summary>
    private Dictionary<int, RefRefreshMob> creatList = new Dictionary<int, RefRefreshMob>();               //开始时需要创建的怪物
    /// <summary>
    /// Built in InitBattleTeam before anything spawns; its list order decides teamIndex, and
    /// element 0 becomes the leader in CreatBattleTeam.
    /// </summary>
    protected List<CardInfo> battleTeam = new List<CardInfo>();     //出战部队（战斗队伍）
    protected List<CardInfo> attackLineup = new List<CardInfo>();   //预备部队（备战队伍）

    protected int bossId;   //bossId

    protected GameObject cameraOffsetGo;                //摄像机偏移参考点
    protected int starValue;                            //评分

    /// <summary>
    /// 通关掉多少金币 = 总金币/totalMonsterFactor * factor / monster
    /// </summary>
	public int OneFactorGold;                                           //击杀1个因子的金币
    /// <summary>
    /// Sum of GetMonsterFactor over the refresh entries that have card data, built in StatMobInfo
    /// before InitReward divides by it.
    /// </summary>
    private int totalMonsterFactor;     //总怪物因子
    private int totalGold = 0;          //总金币
    /// <summary>
    /// Seconds after a wave loads before Process may load the next one even while monsters from it
    /// are still alive; starts at 0, and ProtectDungeon sets 100.
    /// </summary>
    protected float refreshWaveDelay;
    /// <summary>
    /// lastMobTime also moves on every monster release, so each entry's CreatDelay counts from the
    /// previous release rather than from the wave start.
    /// </summary>
    private float lastWaveTime;
    private float lastMobTime;
    /// <summary>
    /// curWave holds the next wave number RefreshNextMob will try, so after a load it already
    /// points past the wave on the field.
    /// </summary>
    private int totalWave;
    private int curWave;

    protected int totalMobNum = 0;      //总怪物数
    /// <summary>
    /// Counts monsters released and not yet dead; limitMobNum caps it, and a cap of 0 means no
    /// limit.
    /// </summary>
    protected int curMobNum;    //当前怪物数
    protected int limitMobNum;  //怪物上限
    protected int killMobNum;   //已经击杀数
    /// <summary>
    /// battleTeam plus attackLineup counts, set by StatAttackerNum after InitLineUp.
    /// </summary>
    protected int totalAttackerNum; //战斗队伍总人

    /// <summary>
    /// Card ids of the temporary team's battle, reserve and cheer slots, passed with both win and
    /// loss results; stays empty when useTempTeam is false.
    /// </summary>
    public List<long> hireBattleTeam = new List<long>();
    // Set once the result is sent (the pause window's exit sends the loss), so an end of the fight after it sends nothing.
    public bool hasSend = false;
    #endregion

    /// <summary>
    /// isTestEnter copies the debug scene flag when the object is constructed, not when Start runs.
    /// </summary>
    public NormalDungeon()
    {
        dungeonType = DungeonType.NORMAL;
        isTestEnter = DebugScene.isTestEnter;
    }

    /// <summary>
    /// The steps depend on their order. StatTotalCreat needs battleTeam and creatList filled, and
    /// CreatMob reads bossId before spawning. InitOther needs the spawned focus target and the
    /// totalMonsterFactor from RefreshWaitMob for the gold split. started is set last, so Process
    /// does no refreshing until setup ends.
    /// </summary>
    public override IEnumerator Start()
    {
        yield return CoDelegator.Coroutine(base.Start());

        isShowRemind = false;
        InitBattleTeam();   //初始化出战队伍
        BaseWindowWrapper<CombatWindow>.instance.InitCombatWindow();

        RefreshWaitMob();   //刷新待创建怪物
        StatTotalCreat();   //统计自动创建总数

        yield return CoDelegator.Coroutine(CreatPlayer());   //创建玩家相关
        yield return CoDelegator.Coroutine(CreatMob());      //创建怪物相关


        InitOther();  //初始化其他
        InitMsg();  //初始化消息

        // Reads normalTeam here, before ResetSaveTeam runs on the team just after.
        SaveHireBattleTeam();   //保存上阵雇佣兵

        PluginSingleton<CardTeamMgr>.Instance.normalTeam.ResetSaveTeam();
        started = true;
        Send.SendMsg(SendType.Logic_StartBattle, true);
        WinMsg.SendMsg(WinMsgType.BeginCombat, dungeonId);
    }
    /// <summary>
    /// 保存上阵雇佣兵
    /// </summary>
    private void SaveHireBattleTeam()
    {
        // Cleared on every call so a repeated Start does not stack ids from an earlier run.
        hireBattleTeam.Clear();

        if (Singleton<CombatMgr>.Instance.useTempTeam)
        {
            hireBattleTeam.AddRange(PluginSingleton<CardTeamMgr>.Instance.normalTeam.GetBattle());       //上阵
            hireBattleTeam.AddRange(PluginSingleton<CardTeamMgr>.Instance.normalTeam.GetReserve());     //替补

            // Cheer entries are data records; only their sId joins the list.
            List<core.CheerCard.data> cheerList = PluginSingleton<CardTeamMgr>.Instance.normalTeam.GetCheer(); //助威
            for (int i = 0; i < cheerList.Count; i++)
            {
                hireBattleTeam.Add(cheerList[i].sId);
            }
        }
    }

    protected virtual void StatTotalCreat()
    {
        // Counts the objects Start creates, for the progress that AddCreatProgress advances once
        // per player and monster; e.g. 4 team cards, 3 opening monsters and extraNum 1 give 8.
        totalCreatNum = battleTeam.Count + creatList.Count + extraNum;
    }
    public override void OnEnd()
    {
        // Drops the handlers that InitMsg and InitBattleTeam registered, after the base end logic.
        base.OnEnd();
        ClearMsg();
    }
    #region 创建相关
    /// <summary>
    /// 创建玩家相关
    /// </summary>
    protected virtual IEnumerator CreatPlayer()
    {
        // InitLineUp must precede StatAttackerNum, which counts attackLineup.
        InitLineUp();           //初始化副本上阵队伍
        StatAttackerNum();      //战斗队伍总数统计
        yield return CoDelegator.Coroutine(CreatBattleTeam(battleTeam, FightGroupType.ATTACK));  //创建玩家
    }
    /// <summary>
    /// 创建怪物相关
    /// </summary>
    protected virtual IEnumerator CreatMob()
    {
        // bossId has to be set before the first monsters exist, since CreatOneMob compares each
        // mob id with it.
        GetBossId();    //获取bossId
        yield return CoDelegator.Coroutine(CreatFirstMob());   //创建怪物
    }
    #endregion
    private void InitOther()    //初始化
    {
        // A bare reference object; UpdateCameraOffset moves it between the player and its target,
        // and OnAttackStateChange makes the camera trace it.
        cameraOffsetGo = new GameObject();
        cameraOffsetGo.name = "cameraOffsetGo";
        // playerFightObj is looked up by the focus target's sid; with no target only an error is
        // logged and the field is left as it was.
        if (Singleton<FocusActor>.Instance.Target != null)
        {
            playerFightObj = Singleton<ObjectControlMgr>.Instance.GetObject(Singleton<FocusActor>.Instance.Target.sid);
        }
        else
        {
            Debug.LogError("无队长队伍");
        }
        // Points the arrow from the focus target to the next enemy, now that both sides are
        // spawned.
        ShowArrow(true);

        // Runs after RefreshWaitMob has summed totalMonsterFactor, which the gold split divides
        // by.
        InitReward();
    }
    protected virtual void InitMsg()  //初始化消息
    {
        Send.RegisterMsg(SendType.MoveStateChange, OnMoveStateChange);
        Send.RegisterMsg(SendType.AttackStateChange, OnAttackStateChange);
    }
    protected virtual void ClearMsg() //清消息
    {
        Send.UnregisterMsg(SendType.MoveStateChange, OnMoveStateChange);
        Send.UnregisterMsg(SendType.AttackStateChange, OnAttackStateChange);
        // This handler is registered only on a first-guide run, but is unregistered here on every
        // end.
        Send.UnregisterMsg(SendType.CreatGuidePlayer, OnCreatGuidePlayer);
    }

    /// <summary>
    /// 初始化战斗队伍
    /// </summary>
    protected virtual void InitBattleTeam()
    {
        // A copy, so removing entries leaves recordBattle itself untouched.
        battleTeam = new List<CardInfo>(PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle);

        battleTeam.RemoveAll(Predicate);
        // Guide cards are added only in normal dungeons.
        if (dungeonType != DungeonType.NORMAL) return;
        // On the first guide, the guide cards are not added now; CreatGuidePlayer spawns them when
        // that message arrives.
        if (Singleton<GameGuideMgr>.Instance.isFirstGuide)
        {
            Send.RegisterMsg(SendType.CreatGuidePlayer, OnCreatGuidePlayer);
        }
        else
        {
            // Otherwise, each ReserveCard id is appended as a CardInfo so it spawns with the
            // regular team; an empty list adds nothing.
            List<int> guideHella = Singleton<GameGuideMgr>.Instance.ReserveCard;
            foreach (int id in guideHella)
            {
                CardInfo ci = new CardInfo();
                ci.SetRefData(id, 11);
                battleTeam.Add(ci);
            }
        }
    }
    /// <summary>
    /// 初始化副本上阵队伍
    /// </summary>
    protected virtual void InitLineUp()
    {
        // Starts empty here, so RemoveAll removes nothing and totalAttackerNum equals
        // battleTeam.Count unless an override fills the list.
        attackLineup = new List<CardInfo>();    //预备队员列表
        attackLineup.RemoveAll(Predicate);   //剔除无效值
    }
    private void StatAttackerNum() //战斗队伍总数统计
    {
        totalAttackerNum = battleTeam.Count + attackLineup.Count;
    }
    /// <summary>
    /// 显示或隐藏箭头
    /// </summary>
    public void ShowArrow(bool _isShow)
    {
        //非战役副本不需要
        if (dungeonType != DungeonType.NORMAL) return;
        // Shows the arrow only when a next enemy, its view object and the focus target all exist;
        // if any is missing, nothing changes.
        if (_isShow)
        {
            BaseFightObj defObj = SkillUtility.GetNextEnemy();
            if (defObj == null) return;
            BaseObject enemy = Singleton<ObjectViewMgr>.Instance.GetObject(defObj.sid);
            if (Singleton<FocusActor>.Instance.Target == null || enemy == null) return;
            ActorProjectorMgr.SetArrow(Singleton<FocusActor>.Instance.Target.gameObject, enemy.gameObject);
        }
        else
        {
            ActorProjectorMgr.HideArrow();
        }
    }
    /// <summary>
    /// 关卡奖励
    /// </summary>
    private void InitReward()
    {
        //只有战役副本需要
        if (dungeonType != DungeonType.NORMAL) return;

        RefLevel refL = RefLevel.GetRefLevel(dungeonId);
        if (refL == null) return;
        // With no reward id, totalGold and OneFactorGold keep their earlier values.
        if (refL.Reward == 0) return;
        totalGold = RefReward.GetValue(refL.Reward, PrizeType.Gold);
        if (totalMonsterFactor == 0)
        {
            OneFactorGold = 0;
        }
        else
        {
            // Integer division drops the remainder: 1000 gold over a factor sum of 7 gives 142 per
            // factor.
            OneFactorGold = totalGold / totalMonsterFactor;
        }
    }

    /// <summary>
    /// 获取BossId
    /// </summary>
    protected virtual void GetBossId()
    {
        RefLevel refL = RefLevel.GetRefLevel(dungeonId);
        // bossId is a card id, matched against each spawned mob's card id.
        bossId = refL.BossID;
    }

    public override void Process()
    {
        base.Process();
        if (started && !ended)
        {
            UpdateCameraOffset();  //更新摄像机偏移参考点
            RefreshCurMob();        //刷新当前波次怪物
            // Beyond CheckDie's load when the field empties, a new wave also loads once
            // refreshWaveDelay seconds have passed since the last one.
            if (Time.time - lastWaveTime < refreshWaveDelay)
                return;
            RefreshNextMob();      //刷新下一波次怪物
        }
    }

    #region 刷新相关
    /// <summary>
    /// 刷新待创建怪物
    /// </summary>
    private void RefreshWaitMob()
    {
        // StatMobInfo resets curWave and totalWave to 0, so RefreshNextMob then loads the first
        // wave that has monsters.
        waitRefreshList.Clear();
        creatList.Clear();
        StatMobInfo();
        RefreshNextMob();

        if (waitRefreshList.Count == 0)
        {
            return;
        }
        // Iterates a copy because removing keys from the dictionary being enumerated would throw.
        Dictionary<int, RefRefreshMob> tempList = new Dictionary<int, RefRefreshMob>(waitRefreshList);
        foreach (KeyValuePair<int, RefRefreshMob> temp in tempList)
        {
            float dif = Time.time - lastMobTime;
            // CreatDelay is in milliseconds. During Start, lastMobTime was just set in the same
            // frame, so dif is 0 and only entries with CreatDelay of 0 or less pass.
            if (dif >= temp.Value.CreatDelay / 1000.0f)
            {
                // Example: limitMobNum 3 and curMobNum 2 release one more entry, then the next
                // ready entry hits the cap and stops the loop.
                if (curMobNum < limitMobNum || limitMobNum == 0)
                {
                    waitRefreshList.Remove(temp.Key);
                    creatList.Add(temp.Key, temp.Value);
                    curMobNum++;
                    lastMobTime = Time.time;
                }
                else
                {
                    // Both breaks stop at the first entry that cannot go, so later entries wait
                    // even if their own delay has passed.
                    break;
                }
            }
            else
            {
                break;
            }
        }
    }
    /// <summary>
    /// 刷新下一波次怪物
    /// </summary>
    protected void RefreshNextMob()
    {
        // Skips empty waves until it loads one non-empty wave or passes totalWave; once curWave
        // exceeds totalWave, calls do nothing.
        for (int i = curWave; i <= totalWave; i++)
        {
            // curWave rises with i on every pass, so the query always asks for the wave number
            // being tried.
            Dictionary<int, RefRefreshMob> nextWaveList = PluginSingleton<MobRefreshMgr>.Instance.GetDungeonMobWithWave(dungeonId, curWave);
            if (nextWaveList.Count != 0)
            {
                lastWaveTime = Time.time;
                lastMobTime = Time.time;
                // Wave 0 loads silently; later loads report the new wave number with totalWave,
                // e.g. loading wave 1 sends (1, totalWave) and leaves curWave at 2.
                if (curWave > 0)
                {
                    Send.SendMsg(SendType.ChangeBattleWave, curWave, totalWave);
                }
                foreach (RefRefreshMob temp in nextWaveList.Values)
                {
                    // Add throws if a refresh ID is already waiting.
                    waitRefreshList.Add(temp.ID, temp);
                }
                curWave++;
                break;
            }
            // An empty wave still advances curWave so the next pass tries the following number.
            curWave++;
        }
    }

    IEnumerator CreatFirstMob()
    {
        if (creatList.Count != 0)
        {
            // Copied and cleared before yielding, so creatList is empty while the monsters are
            // built.
            Dictionary<int, RefRefreshMob> list = new Dictionary<int, RefRefreshMob>(creatList);
            creatList.Clear();
            yield return CoDelegator.Coroutine(CreatMobWithList(list));
        }
        yield break;
    }
    /// <summary>
    /// 刷新当前波次怪物
    /// </summary>
    protected virtual void RefreshCurMob()
    {
        // The per-frame release of waiting monsters. Each release resets lastMobTime, so with
        // delays 0, 500 and 500 ms the first goes out on the next pass, the second half a second
        // later and the third half a second after that.
        if (waitRefreshList.Count == 0)
        {
            return;
        }
        // A copy for safe removal; doCreatList gathers this frame's releases into one batch.
        Dictionary<int, RefRefreshMob> tempList = new Dictionary<int, RefRefreshMob>(waitRefreshList);
        Dictionary<int, RefRefreshMob> doCreatList = new Dictionary<int, RefRefreshMob>();

        foreach (KeyValuePair<int, RefRefreshMob> temp in tempList)
        {
            // Time.time is fixed within a frame, so after one release dif is 0 and only zero-delay
            // entries can follow in the same call.
            float dif = Time.time - lastMobTime;
            if (dif >= temp.Value.CreatDelay / 1000.0f)
            {
                if (curMobNum < limitMobNum || limitMobNum == 0)
                {
                    waitRefreshList.Remove(temp.Key);
                    doCreatList.Add(temp.Key, temp.Value);
                    curMobNum++;
                    lastMobTime = Time.time;
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }
        if (doCreatList.Count != 0)
        {
            // The creation coroutine is started but not waited on, so Process continues while
            // monsters spawn one per frame.
            CoDelegator.Coroutine(CreatMobWithList(doCreatList));
        }
    }
    #endregion

    #region 信息更新
    protected override void UpdateBattleTime()
    {
        base.UpdateBattleTime();

        // The protect-time check runs on each battle-time update.
        UpdateProtectTime();
    }
    private void UpdateProtectTime()
    {
        // Prompts only in normal dungeons with no guide reserve cards, after battleTime reaches
        // DungeonProtectTime, and only once per run.
        if (Singleton<GameGuideMgr>.Instance.ReserveCard.Count > 0 || dungeonType != DungeonType.NORMAL || battleTime < PluginSingleton<GeneralDefine>.Instance.DungeonProtectTime || isShowRemind)
            return;
        // Confirming sends ReturnCity with a callback that opens the record window and closes the
        // rest; cancelling does nothing.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("CombatProtect"), () =>
        {
            Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>));
        }, () => { UnityEngine.UnityEngineExtends.DoNothing(); }, false);
        isShowRemind = true;
    }

    private void UpdateCameraOffset()
    {
        if (playerFightObj == null || playerFightObj.ai.attackTarget == null) return;
        if (playerFightObj.ai.attackTarget.IsDeath()) return;
        // Moves from the player toward its target by CameraOffsetRate: player x 0, target x 10 and
        // rate 0.3 give x 3; height stays the player's.
        float newX = playerFightObj.position.x - (playerFightObj.position.x - playerFightObj.ai.attackTarget.position.x) * PluginSingleton<GeneralDefine>.Instance.CameraOffsetRate;
        float newZ = playerFightObj.position.z - (playerFightObj.position.z - playerFightObj.ai.attackTarget.position.z) * PluginSingleton<GeneralDefine>.Instance.CameraOffsetRate;
        cameraOffsetGo.transform.position = new Vector3(newX, playerFightObj.position.y, newZ);
    }
    #endregion

    #region 其他
    /// <summary>
    /// 创建玩家
    /// </summary>
    protected virtual IEnumerator CreatBattleTeam(List<CardInfo> players, FightGroupType _groupType)
    {
        int LENGTH = players.Count;
        // A sorted copy gives each card its stand slot, while the loop still walks the original
        // order.
        List<CardInfo> sortList = new List<CardInfo>(players.ToArray());
        sortList.Sort(SortByStandId);
        Vector3 centerPos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(dungeonId, birthPos);
        for (int i = 0; i < LENGTH; i++)
        {
            CardInfo hella = players[i];
            if (hella == null) continue;

            // The card's position in the sorted copy picks its stand slot around the birth point.
            int standId = sortList.IndexOf(hella);  //在队伍中的站位号
            // The first card in list order sets the team skill for this group from its leader
            // skill and level.
            if (i == 0)
            {
                int id = hella.cardData.LeaderSkillID;
                Singleton<ObjectControlMgr>.Instance.SetTeamSkillId(_groupType, id, hella.leaderSkillLv);
            }
            // Every member, the leader included, is built with the group's current team skill.
            int getTeamSkillId = Singleton<ObjectControlMgr>.Instance.GetTeamSkillId(_groupType);
            int getTeamSkillLv = Singleton<ObjectControlMgr>.Instance.GetTeamSkillLv(_groupType);
            PlayerFightObj fightObj = new PlayerFightObj();
            // i and i == 0 go in alongside standId, so list order, not stand order, decides the
            // leader.
            fightObj.Init(Singleton<SidCreatMgr>.Instance.GetSid(), _groupType, hella, i, i == 0, standId, getTeamSkillId, getTeamSkillLv, null);
            Vector3 birthEuler = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, birthPos);
            Quaternion rotation = Quaternion.Euler(birthEuler);
            Vector3 creatPos = Singleton<ObjectControlMgr>.Instance.GetStandPos(centerPos, rotation, standId, PluginSingleton<GeneralDefine>.Instance.StandRadius);
            if (fightObj.IsLeader)
            {
                //队长自动战斗时不会去帮忙打小兵
                fightObj.ai.helpAttackTarget = false;
            }
            Singleton<ObjectControlMgr>.Instance.AddObj(fightObj, _groupType, true);
            Send.SendMsg(SendType.RefreshPlayerView, fightObj.sid, fightObj.teamIndex, hella, _groupType);
            Send.SendMsg(SendType.CreatPlayer, fightObj.sid, fightObj.cardId, fightObj.teamIndex, creatPos, _groupType, birthEuler);
            PlayerExtraHandle(fightObj);
            AddCreatProgress();
            // Yields one frame per member so creation spreads across frames.
            yield return null;
        }
    }
    /// <summary>
    /// 创建引导玩家
    /// </summary>
    private void CreatGuidePlayer()
    {
        List<CardInfo> players = new List<CardInfo>();
        List<int> guideHella = Singleton<GameGuideMgr>.Instance.ReserveCard;
        foreach (int id in guideHella)
        {
            CardInfo ci = new CardInfo();
            ci.SetRefData(id, 11);
            players.Add(ci);
        }

        // Guide cards take indexes after the attackers already present, so they do not reuse taken
        // slots.
        int startIndex = Singleton<ObjectControlMgr>.Instance.attackObjList.Count;
        int LENGTH = players.Count;
        Vector3 centerPos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(dungeonId, birthPos);
        for (int i = 0; i < LENGTH; i++)
        {
            // j serves as both the index and the stand slot; a guide card leads only if no
            // attackers existed before.
            int j = i + startIndex;
            CardInfo hella = players[i];
            if (hella == null) continue;
            int getTeamSkillId = Singleton<ObjectControlMgr>.Instance.GetTeamSkillId(FightGroupType.ATTACK);
            int getTeamSkillLv = Singleton<ObjectControlMgr>.Instance.GetTeamSkillLv(FightGroupType.ATTACK);
            PlayerFightObj newPlayer = new PlayerFightObj();
            newPlayer.Init(Singleton<SidCreatMgr>.Instance.GetSid(), FightGroupType.ATTACK, hella, j, j == 0, j, getTeamSkillId, getTeamSkillLv, null);
            Vector3 birthEuler = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, birthPos);
            Quaternion rotation = Quaternion.Euler(birthEuler);
            Vector3 creatPos = Singleton<ObjectControlMgr>.Instance.GetStandPos(centerPos, rotation, j, PluginSingleton<GeneralDefine>.Instance.StandRadius);
            if (newPlayer.IsLeader)
            {
                //队长自动战斗时不会去帮忙打小兵
                newPlayer.ai.helpAttackTarget = false;
            }
            Singleton<ObjectControlMgr>.Instance.AddObj(newPlayer, FightGroupType.ATTACK, true);
            Send.SendMsg(SendType.RefreshPlayerView, newPlayer.sid, newPlayer.teamIndex, hella, FightGroupType.ATTACK);
            Send.SendMsg(SendType.CreatPlayer, newPlayer.sid, newPlayer.cardId, newPlayer.teamIndex, creatPos, FightGroupType.ATTACK, birthEuler);
            // Unlike CreatBattleTeam, all guide cards are made in one call with no progress step
            // and no yield.
            PlayerExtraHandle(newPlayer);
        }
    }

    private void StatMobInfo()
    {
        totalMonsterFactor = 0;
        // Resets the wave counters that RefreshNextMob walks; totalMobNum is not reset here and
        // keeps counting up.
        curWave = 0;
        totalWave = 0;
        Dictionary<int, RefRefreshMob> refreshList = PluginSingleton<MobRefreshMgr>.Instance.GetDungeonMob(dungeonId);
        foreach (RefRefreshMob temp in refreshList.Values)
        {
            // The factor uses the entry's first MobID, while CreatOneMob spawns a random one from
            // the list.
            RefCard mob = RefCard.GetCardData(temp.MobID[0]);
            if (mob == null)
            {
                continue;
            }
            totalMonsterFactor = totalMonsterFactor + GetMonsterFactor(mob.MonsterType);
            totalMobNum++;
            // totalWave is the largest CreatWave, at least 1 once any entry counts: waves 0, 2 and
            // 1 give 2.
            totalWave = Mathf.Max(Mathf.Max(temp.CreatWave, totalWave), 1);
        }
    }
    /// <summary>
    /// 创建怪物
    /// </summary>
    protected virtual IEnumerator CreatMobWithList(Dictionary<int, RefRefreshMob> mobList)
    {
        // Creates one monster per frame, advancing the creation progress each time.
        foreach (RefRefreshMob temp in mobList.Values)
        {
            CreatOneMob(temp);
            AddCreatProgress();
            yield return null;
        }
    }
    /// <summary>
    /// 创建各自的怪物、需要根据List，继承此方法
    /// </summary>
    protected virtual void CreatOneMob(RefRefreshMob temp)
    {
        MobFightObj mobFightObj = new MobFightObj();
        // Random.Range with ints excludes the upper bound, so both picks stay inside their lists.
        int mobId = temp.MobID[Random.Range(0, temp.MobID.Count)];
        string pos = temp.Pos[Random.Range(0, temp.Pos.Count)];
        // The boss flag comes from the randomly picked mob id, so only a pick equal to bossId
        // marks a boss.
        bool isBoss = bossId == mobId;
        mobFightObj.Init(Singleton<SidCreatMgr>.Instance.GetSid(), mobId);
        mobFightObj.group = temp.Group;
        mobFightObj.isBoss = isBoss;
        mobFightObj.RefreshId = temp.ID;
        Vector3 pos1 = PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(temp.DungeonID, pos);
        Vector3 euler = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(temp.DungeonID, pos);
        Singleton<ObjectControlMgr>.Instance.AddObj(mobFightObj, FightGroupType.DEFEND, true);
        // The view is told to create the mob at the chosen point, with its boss flag recomputed
        // from cardId.
        Send.SendMsg(SendType.CreatMob, mobFightObj.sid, mobFightObj.cardId, pos1, bossId == mobFightObj.cardId, euler);
        ((MobAI)mobFightObj.ai).SetBirthPos(pos1);
        MobExtraHandle(mobFightObj);
        //记录boss和boss的生命值
        if (isBoss)
        {
            checkBossId = mobId;
            // The boss id and max HP are kept for the result commit.
            checkBossHp = (int)mobFightObj.MaxHP;
        }
    }

    /// <summary>
    /// 玩家额外的处理
    /// </summary>
    protected virtual void PlayerExtraHandle(PlayerFightObj obj)
    {

    }

    /// <summary>
    /// 怪物额外的处理
    /// </summary>
    protected virtual void MobExtraHandle(MobFightObj mobObj)
    {

    }
    public override void CheckDie(BaseFightObj obj)
    {
        base.CheckDie(obj);
        // Only GENERAL deaths count toward the monster tally, victory and defeat.
        if (obj.roleType != RoleType.GENERAL) return;
        if (obj.fightGroupType == FightGroupType.DEFEND)
        {
            // The on-field count drops so RefreshCurMob can release more under the cap.
            curMobNum--;
            killMobNum++;
            Send.SendMsg(SendType.DefenderDie, killMobNum);
            // An empty field loads the next wave at once instead of waiting for the wave timer.
            if (curMobNum == 0 && !ended)
            {
                RefreshNextMob();
            }
            CheckDefenderDie(obj);
        }
        else if (obj.fightGroupType == FightGroupType.ATTACK)
        {
            CheckAttackerDie(obj);
        }
    }

    /// <summary>
    /// 检查进攻者是否死亡
    /// </summary>
    protected virtual void CheckAttackerDie(BaseFightObj obj)
    {
        deadCount++;
        int aliveObj = 0;
        // Counts GENERAL entries still in attackObjList; none left means the fight is lost.
        foreach (BaseFightObj pfo in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            if (pfo.roleType == RoleType.GENERAL) aliveObj++;
        }
        // A dead leader is replaced only when the fight goes on.
        if (aliveObj <= 0 && !ended)
        {
            FailHandle();
            return;
        }
        // The cast assumes every ATTACK general here is a PlayerFightObj.
        if (((PlayerFightObj)obj).IsLeader && !ended)
        {
            ChangeLeader();
        }
    }
    /// <summary>
    /// 检查防守者是否死亡
    /// </summary>
    protected virtual void CheckDefenderDie(BaseFightObj obj)
    {
        // Killing the boss card wins; other kills only feed the counters.
        if (bossId == obj.cardId && !ended)
        {
            Send.SendMsg(SendType.EnemyDeath, obj.sid);
            VictoryHandle();
        }
    }
 
    protected override void VictoryHandle()
    {
        // Summons are removed before the attackers are sent to their victory poses.
        DelSummon();

        Quaternion rot = new Quaternion(0, 1, 0, 0);
        // The constructor values are replaced by this yaw, 180 degrees off the camera's side
        // angle.
        rot.eulerAngles = new Vector3(0.0f, OrbitFollowCameraCtrl.inst.destCameraRotSide - 180, 0.0f);
        // Works back from the player's position and stand slot to the formation centre, so the
        // others line up around it.
        Vector3 centerPos = Singleton<ObjectControlMgr>.Instance.GetStandCenterPos(playerFightObj.position, rot,
            (playerFightObj as PlayerFightObj).standIndex);
        // Keeps a snapshot of the attackers for later handling.
        extraObjList = new Dictionary<int, BaseFightObj>(Singleton<ObjectControlMgr>.Instance.attackObjList);

        foreach (BaseFightObj tempObj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
        {
            // Each attacker drops its current cast, stops for half a second, walks to its slot
            // with the same rotation, then plays the victory command.
            tempObj.skillInfoMng.castSkillId = 0;
            Vector3 newPos = Singleton<ObjectControlMgr>.Instance.GetStandPos(centerPos, rot,
                (tempObj as PlayerFightObj).standIndex, PluginSingleton<GeneralDefine>.Instance.StandRadius);
            tempObj.commandMng.Push(new Command.Stop(0.5f));
            tempObj.commandMng.Push(new Command.Move(newPos, 0, 0, false, false));
            tempObj.commandMng.Push(new Command.Victory(rot));
        }

        // Moves the camera reference point to the formation centre.
        cameraOffsetGo.transform.position = centerPos;
        cameraOffsetGo.transform.rotation = rot;
        Launch.Coroutine(ExtraHandle());
        // Iterates a copy of the defenders in case their death handling changes the live
        // dictionary.
        List<BaseFightObj> defendObjs = new List<BaseFightObj>(Singleton<ObjectControlMgr>.Instance.defendObjList.Values);
        foreach (BaseFightObj obj in defendObjs)
        {
            obj.FocusDeadHandle();
        }

        // The star score is set before base.VictoryHandle and the delayed commit.
        CheckStar(); //计算评分
        base.VictoryHandle();
        // After ShowResultWindowTime, EndCombat is sent with SendWinMsg as its callback.
        delayTime = PluginSingleton<GeneralDefine>.Instance.ShowResultWindowTime;
        // The level's end story (if any) plays before the result is sent.
        Launch.Coroutine(DelayHandle(() => WinMsg.SendMsg(WinMsgType.EndCombat, dungeonId, (EventDelegate.Callback)SendWinMsg), true));
    }
    protected virtual void CheckStar()
    {
        // 0 deaths give 3 stars, 1 gives 2, and 2 or more give 1.
        starValue = Mathf.Max(1, 3 - deadCount);
    }
    /// <summary>
    /// 发送结算协议
    /// </summary>
    protected virtual void SendWinMsg()
    {
        if (hasSend)
            return;
        // A first argument of 0 reports a win; SendLostMsg sends 1.
        Singleton<CombatMgr>.Instance.Send_CommitLevelFight(0, starValue, (int)battleTime, Singleton<DungeonMgr>.Instance.CurDungeon.checks, hireBattleTeam, checkBossId, checkBossHp, null);
    }
    protected override void FailHandle()
    {
        CheckStar(); //计算评分
        base.FailHandle();
        // The loss commit also waits on DelayHandle, with false as its flag where the win passes
        // true.
        Launch.Coroutine(DelayHandle(SendLostMsg, false));
    }

    protected virtual void SendLostMsg()
    {
        if (hasSend)
            return;
        // The same payload as the win, with 1 as the first argument.
        Singleton<CombatMgr>.Instance.Send_CommitLevelFight(1, starValue, (int)battleTime, Singleton<DungeonMgr>.Instance.CurDungeon.checks, hireBattleTeam, checkBossId, checkBossHp, null);
    }
    private void OnMoveStateChange(params object[] _objs)
    {
        int sid = (int)_objs[0];
        bool isMove = (bool)_objs[1];
        // Events are ignored unless they concern the focus target; the sid arrives first in the
        // args and the state flag second.
        if (sid != Singleton<FocusActor>.Instance.Target.sid) return;
        if (isMove)
        {
            OrbitFollowCameraCtrl.inst.SetTraceTarget(Singleton<FocusActor>.Instance.Target.transform, true);
        }
    }

    protected virtual void OnAttackStateChange(params object[] _objs)
    {
        int sid = (int)_objs[0];
        bool isAttack = (bool)_objs[1];
        if (sid != Singleton<FocusActor>.Instance.Target.sid) return;
        // During an attack with a target, the camera traces the offset point instead of the actor.
        if (isAttack && playerFightObj.ai.attackTarget != null)
        {
            OrbitFollowCameraCtrl.inst.SetTraceTarget(cameraOffsetGo.transform, false);
        }
    }
    /// <summary>
    /// 创建引导玩家
    /// </summary>
    private void OnCreatGuidePlayer(params object[] _objs)
    {
        CreatGuidePlayer();
        // Clears the first-guide flag once the guide cards are spawned.
        Singleton<GameGuideMgr>.Instance.isFirstGuide = false;
    }
    /// <summary>
    /// 获取怪物因子
    /// </summary>
    public int GetMonsterFactor(MonsterType _type)
    {
        // Maps a monster type to its configured factor for the gold split.
        switch (_type)
        {
            case MonsterType.NORMAL: return PluginSingleton<GeneralDefine>.Instance.NormalMonsterFactor;
            case MonsterType.Hard: return PluginSingleton<GeneralDefine>.Instance.HardMonsterFactor;
            case MonsterType.Elite: return PluginSingleton<GeneralDefine>.Instance.EliteMonsterFactor;
            case MonsterType.Boss: return PluginSingleton<GeneralDefine>.Instance.BossMonsterFactor;
            // An unknown type logs an error and counts as a normal monster.
            default: Debug.LogError("无法识别的类型:" + _type); return PluginSingleton<GeneralDefine>.Instance.NormalMonsterFactor;
        }
    }
    public GameObject GetCameraOffsetGo()
    {
        return cameraOffsetGo;
    }
    #endregion
}


public class ProtectDungeon : EndlessDungeon
{
    #region 变量
    private int protectId;  //保护的人

    /// <summary>
    /// The named spawn point used for the escort card.
    /// </summary>
    private string protectBirthPos = "pos_777";
    #endregion

    public ProtectDungeon()
    {
        battleType = BattleType.PROTECT;

        // With this delay, a new wave comes after 100 seconds even if monsters remain.
        refreshWaveDelay = 100.0f;
    }

    public override void SetCondition(List<int> conditionIdList, TowerEntranceType entrance)
    {
        base.SetCondition(conditionIdList, entrance);
        //获取保护的人
        foreach (DungeonCondition conditon in conditionList)
        {
            // The escort's card id is the second argument of the first RESERVE_NOT_DIE condition
            // that has at least two arguments.
            if (conditon.refCondition.Condition == LevelCondition.RESERVE_NOT_DIE)
            {
                // A condition with too few arguments is logged and skipped, so a later one can
                // still supply the id.
                if (conditon.refCondition.ArgumentList.Count < 2)
                {
                    Debug.LogError("没配需要保护的人啊！！！！！！！！！！！:" + dungeonId);
                    continue;
                }
                else
                {
                    // int.Parse throws if the argument is not a number.
                    protectId = int.Parse(conditon.refCondition.ArgumentList[1]);
                    break;
                }
            }
        }
    }
    public int GetProtectId()
    {
        return protectId;
    }
    protected override IEnumerator CreatPlayer()
    {
        // The escort is created after the regular team has spawned.
        yield return CoDelegator.Coroutine(base.CreatPlayer());
        //创建保护目标怪物
        CreatProtect();
    }

    protected override IEnumerator CreatMobWithList(Dictionary<int, RefRefreshMob> mobList)
    {
        // After each batch, every defender on the field, not only the new ones, is pointed at the
        // escort.
        yield return CoDelegator.Coroutine(base.CreatMobWithList(mobList));
        //设置怪物仇恨目标
        foreach (BaseFightObj mobObj in Singleton<ObjectControlMgr>.Instance.defendObjList.Values)
        {
            // Sets the escort as the direct target and adds ProtectHatred toward it.
            mobObj.ai.attackTarget = protectFightObj;
            mobObj.ai.AddHatred(protectFightObj.sid, PluginSingleton<GeneralDefine>.Instance.ProtectHatred);
        }
    }
    /// <summary>
    /// 创建保护怪物，AI设置为不自动攻击
    /// </summary>
    private void CreatProtect()
    {
        RefCard protectRef = RefCard.GetCardData(protectId);
        if (protectRef == null)
        {
            Debug.LogError("保护的人不存在 亲！" + protectId);
            return;
        }
        CardInfo cardInfo = new CardInfo();
        cardInfo.SetRefData(protectId, 11);
        // Stand slot 5 around the escort spawn point; with standId 5 it is never the leader and
        // gets no team skill.
        int standId = 5;
        protectFightObj = new PlayerFightObj();
        // The escort joins the ATTACK group, so its death also passes through CheckAttackerDie.
        protectFightObj.Init(Singleton<SidCreatMgr>.Instance.GetSid(), FightGroupType.ATTACK, cardInfo, standId, standId == 0, standId,
            0, 0, null
           );
        Vector3 centerPos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(dungeonId, protectBirthPos);
        Vector3 birthEuler = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, protectBirthPos);
        Quaternion rotation = Quaternion.Euler(birthEuler);
        Vector3 creatPos = Singleton<ObjectControlMgr>.Instance.GetStandPos(centerPos, rotation, standId, PluginSingleton<GeneralDefine>.Instance.StandRadius);
        Singleton<ObjectControlMgr>.Instance.AddObj(protectFightObj, FightGroupType.ATTACK, true);
        Send.SendMsg(SendType.CreatPlayer, protectFightObj.sid, protectFightObj.cardId, protectFightObj.teamIndex, creatPos, FightGroupType.ATTACK, birthEuler);
        // The escort does not run its AI and ignores commands, so it stands still where it
        // spawned.
        protectFightObj.startAI = false;
        protectFightObj.revCommand = false;
    }

    /// <summary>
    /// 检查攻击者是否死亡，保护的那个人死了就直接认为玩家输了哦
    /// </summary>
    protected override void CheckAttackerDie(BaseFightObj obj)
    {
        base.CheckAttackerDie(obj);
        // The base check runs first; the ended check keeps FailHandle from running twice.
        if (obj.sid == protectFightObj.sid && !ended)
        {
            FailHandle();
        }
    }
}
