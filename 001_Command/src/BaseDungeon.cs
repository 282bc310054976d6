/*
 * Runs the life cycle of one battle instance. Init assigns ids and resets the check record; the
 * Start coroutine loads the static scene and listens for Logic_StartBattle. While started and not
 * ended, Process advances the battle clock and ticks every fighter from ObjectControlMgr on each
 * call, with a slower tick every Interval seconds. VictoryHandle and FailHandle both go through
 * EndHandle, which writes monster and player statistics into checks, clears buffs and objects,
 * stops the camera and music and hides the world UI. FailHandle then fades in a black mask, and
 * OnEnd detaches the dungeon from DungeonMgr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseDungeon
{
    /// <summary>
    /// Used both as the starting delayTime for DelayHandle and as the length of the fail-mask fade.
    /// </summary>
    private const float DELAY_TIME = 2f;        //副本结束后，延迟一段时间
    private const string FAIL_SPRITE_ID = "10006";

    /// <summary>
    /// In AddCreatProgress this is the span of the loading bar that spawning fills above 54.
    /// </summary>
    public const float MIN_CHECK_TIME = 30f;
    public const float MAX_CHECK_TIME = 60f;

    /// <summary>
    /// Static, so one throttle value is shared by every dungeon.
    /// </summary>
    public static float Interval = 0.5f;

    public int sid;
    public int dungeonId;
    public string staticPos;
    public string birthPos;
    public int deadCount;   //玩家死亡次数

    /// <summary>
    /// These two flags gate Process. started is toggled by Pause, ReStart and subclasses; ended is
    /// set by EndHandle and OnEnd and is never cleared here.
    /// </summary>
    protected bool started;
    protected bool ended;
    protected float delayTime;

    /// <summary>
    /// 战斗时间
    /// </summary>
    public float battleTime;

    /// <summary>
    /// 限制时间
    /// </summary>
    public int limitTime;
    /// <summary>
    /// The battle clock advances only after OnStartBattle receives true.
    /// </summary>
    public bool startLimitTime;

    
    /// <summary>
    /// 副本类型
    /// </summary>
    public DungeonType dungeonType;

    /// <summary>
    /// 战斗类型
    /// </summary>
    public BattleType battleType;

    //每多少秒进行一次处理
    private float lastProcessTime;

    private UISprite failBg;
    public GameObject shakeGoParent;
    public GameObject shakeGo;

    /// <summary>
    /// 当前生成数量
    /// </summary>
    protected int curCreatNum;

    /// <summary>
    /// 总共生成数
    /// </summary>
    protected int totalCreatNum;

    /// <summary>
    /// 额外的副本人数
    /// </summary>
    protected int extraNum;

    /// <summary>
    /// 是否生成完成
    /// </summary>
    public bool creatComplete;


    public int checkBossId;
    public int checkBossHp;

    /// <summary>
    /// 主角色的对象
    /// </summary>
    public BaseFightObj playerFightObj;

    public Dictionary<int, BaseFightObj> extraObjList = new Dictionary<int, BaseFightObj>();

    public List<int> mobExtraSkillList = new List<int>();

    /// <summary>
    /// Only index 0 is ever read or written, and Init leaves exactly one entry.
    /// </summary>
    public List<core.FightCheck.data> checks = new List<core.FightCheck.data>();


	public BaseDungeon()
    {
        
    }

    /// <summary>
    /// Must run before the Add...Check methods, which index checks[0].
    /// </summary>
    public virtual void Init(int _levelId, string _staticPos, string _birthPos)
    {
        sid = SidCreatMgr.Instance.GetDungeonSid();
        dungeonId = _levelId;
        staticPos = _staticPos;
        birthPos = _birthPos;
        checks.Clear();
        checks.Add(new core.FightCheck.data());
    }

    public virtual IEnumerator Start()
    {
        //预加载需要的资源
        curCreatNum = 0;
        totalCreatNum = 0;
        deadCount = 0;
        // Resets the per-run counters and delay, since the same instance may be started again.
        delayTime = DELAY_TIME;

        OrbitFollowCameraCtrl.inst.start = true;

        // The bar is set to 55 once static assets are requested; spawning then sets it from 54
        // upward through AddCreatProgress.
        PluginSingleton<LocalAssetMgr>.Instance.Load_DungeonStatic(staticPos);
        StageMgr.Instance.SetProgress(55);
        yield return null;

        CombatMgr.Instance.dungeonType = dungeonType;
        CombatMgr.Instance.curGold = 0;

        InitShakeGo();

        // Unregistered in OnEnd.
        Send.RegisterMsg(SendType.Logic_StartBattle, OnStartBattle);
    }

    /// <summary>
    /// Returns true for a null card, which makes it usable as a match for empty slots.
    /// </summary>
    protected bool Predicate(CardInfo _card)
    {
        return _card == null;
    }

    private void InitShakeGo()
    {
        // Creates two empty objects named shakeGo, the second a child of the first. A new pair is
        // made on every Start.
        shakeGoParent = new GameObject();
        shakeGoParent.name = "shakeGo";
        shakeGo = new GameObject();
        shakeGo.name = "shakeGo";
        shakeGo.transform.parent = shakeGoParent.transform;
    }

    public void InitExtraSkill(RefLevel refLevel)
    {
        extraObjList.Clear();
        // Assigns the level's list itself, so both names refer to the same list.
        mobExtraSkillList = refLevel.MobSkillList;
    }

    public void Pause()
    {
        started = false;
    }

    public void ReStart()
    {
        started = true;
    }

    /// <summary>
    /// 处理函数
    /// </summary>
    public virtual void Process()
    {
        // A paused or ended battle does nothing, not even advance the clock.
        if(!started || ended)
        {
            return;
        }

        // The clock and the per-frame tick run on every call. The fighters' Process and the stand
        // checks run at most once per Interval; with 0.5 s at 60 calls a second, that is about
        // every 30th call.
        UpdateBattleTime();
        ProcessEveryTime();

        if(Time.time - lastProcessTime < Interval)
        {
            return;
        }

        lastProcessTime = Time.time;

        ProcessInterval();
    }

    /// <summary>
    /// 更新战斗时间
    /// </summary>
    protected virtual void UpdateBattleTime()
    {
        if(!startLimitTime)
            return;

        // The countdown is sent only when the whole-second value changes. For example, with
        // limitTime 90 and battleTime going from 59.98 to 60.01, 30 is sent. At zero or below,
        // LimitTimeEndHandle runs, which by default ends the battle through FailHandle. EndHandle
        // sets ended, so Process stops and this fires once. A limitTime of 0 or less sends
        // nothing, although the clock still runs.
        int oldBattleTime = (int)battleTime;
        battleTime += Time.deltaTime;
        int newBattleTime = (int)battleTime;

        if(limitTime > 0 && oldBattleTime != newBattleTime)
        {
            int disTime = limitTime - newBattleTime;

            Send.SendMsg(SendType.ChangeBattleTime, disTime);

            if(disTime <= 0)
            {
                LimitTimeEndHandle();
            }
        }
    }

    /// <summary>
    /// 限制时间到
    /// </summary>
    protected virtual void LimitTimeEndHandle()
    {
        FailHandle();
    }

    /// <summary>
    /// 每帧处理
    /// </summary>
    private void ProcessEveryTime()
    {
        List<BaseFightObj> list = ObjectControlMgr.Instance.GetAllCloneList();

        foreach (BaseFightObj fightObj in list)
        {
            fightObj.ProcessEveryTime();
        }
    }

    /// <summary>
    /// 间隔处理
    /// </summary>
    private void ProcessInterval()
    {
        // All fighters are processed before the stand checks, so the checks see positions after
        // this tick.
        List<BaseFightObj> list = ObjectControlMgr.Instance.GetAllCloneList();

        foreach (BaseFightObj fightObj in list)
        {
            fightObj.Process();
        }

        /* 检测位置更换 */
        DungeonStandMgr.Instance.CheckStandChange();

        /* 检测是否重叠run */
        DungeonStandMgr.Instance.CheckRunOverlap();
    }

    /// <summary>
    /// 副本结束时调用
    /// </summary>
    public virtual void OnEnd()
    {
        // Also clears CurDungeon, which makes a running ExtraHandle stop at its null check.
        if(failBg!=null)
        {
            UnityEngineExtends.Destroy(failBg.gameObject);
            failBg = null;
        }
        ended = true;
        Send.UnregisterMsg(SendType.Logic_StartBattle, OnStartBattle);
        DungeonMgr.Instance.CurDungeon = null;
    }

    protected void OnStartBattle(object[] _objs)
    {
        // Only true sets the flag; false leaves it as it was. _objs[0] must hold a bool.
        bool _startLimit = (bool)_objs[0];
        if(_startLimit)
        {
            startLimitTime = true;
        }
    }

    /// <summary>
    /// 检测死亡
    /// </summary>
    /// <param name="obj"></param>
    public virtual void CheckDie(BaseFightObj obj)
    {
        // The view is destroyed and the object removed before the friend list is fetched. Each
        // remaining friend of the dead object's side is then checked for extra-skill awakening.
        Send.SendMsg(SendType.DestroyActor, obj.sid, obj.RefreshId);

        ObjectControlMgr.Instance.RemoveObject(obj.sid);

        //看看是否需要唤醒神兽
        Dictionary<int, BaseFightObj> _dic = ObjectControlMgr.Instance.GetFriendList(obj.fightGroupType);

        foreach (BaseFightObj extraObj in _dic.Values)
        {
            ObjectControlMgr.Instance.CheckExtraSkillAwake(extraObj);
        }
    }

    /// <summary>
    /// 删除召唤物
    /// </summary>
    protected void DelSummon()
    {
        // Works on a copy of the values and sets HP to 0 on every living object that is not a
        // player, without removing it here.
        List<BaseFightObj> objs = new List<BaseFightObj>(ObjectControlMgr.Instance.allObjList.Values);
        foreach(BaseFightObj obj in objs)
        {
            if(obj.IsDeath() || obj.roleType == RoleType.RoleType_Player)
            {
                continue;
            }

            obj.CurHP = 0;
        }
    }


    /// <summary>
    /// 当副本赢了以后，播放1秒动画
    /// </summary>
    /// <returns></returns>
    protected IEnumerator DelayHandle(EventDelegate.Callback func, bool _win = false)
    {
        // Waits delayTime. A won Level dungeon hands the callback to the win-animation message;
        // every other case calls it directly.
        yield return new WaitForSeconds(delayTime);

        if(dungeonType == DungeonType.DungeonType_Level && _win)
        {
            WinMsg.SendMsg(WinMsgType.CLIENT_PLAY_ANIMATE, CombatMgr.Instance.currentLevelID, func);
        }
        else
        {
            func();
        }
    }

    /// <summary>
    /// 副本赢了
    /// </summary>
    protected virtual void VictoryHandle()
    {
        EndHandle();
    }

    /// <summary>
    /// 副本输了
    /// </summary>
    protected virtual void FailHandle()
    {
        // The mask is added after EndHandle has cleared the battle.
        EndHandle();

        AddFailMask();
    }

    public void AddOnePlayerCheck(CardInfo cardInfo, TeamType teamType, float curAttack, int maxHpInGame)
    {
        // With no check record (Init not run), no player entry is recorded.
        if (checks.Count < 1)
        {
            return;
        }

        core.CardCheck.data check = new core.CardCheck.data();
        // Each stat is taken for the given team type and cast to int, so fractions are dropped.
        check.attack = (int)cardInfo.GetCardAtk(teamType);
        check.defence = (int)cardInfo.GetCardDef(teamType);
        check.maxHP = (int)cardInfo.GetCardHp(teamType);
        check.critDmg = cardInfo.GetRuneAddition(BuffType.BuffType_CriticalFactor);
        check.critLv = (int)cardInfo.GetCardCritLevel(teamType);
        check.tenaLv = (int)cardInfo.GetCardTenacityLevel(teamType);
        check.dodgeLv = (int)cardInfo.GetCardDodgeLevel(teamType);
        check.hitLv = (int)cardInfo.GetCardHitLevel(teamType);
        check.parryLv = (int)cardInfo.GetCardParryLevel(teamType);
        check.peneLv = (int)cardInfo.GetCardPenetrateLevel(teamType);
        check.finalDmg = cardInfo.GetEquipsAddition(BuffType.BuffType_FinalDamage);
        check.finalDef = cardInfo.GetEquipsAddition(BuffType.BuffType_FinalDefence);
        check.level = cardInfo.level;
        check.refId = cardInfo.cardData.ID;
        check.sId = cardInfo.sId;
        check.skillLv1 = cardInfo.GetSkillRealLevel(0);
        check.skillLv2 = cardInfo.GetSkillRealLevel(1);
        check.skillLv3 = cardInfo.GetSkillRealLevel(2);
        check.skillLv4 = cardInfo.GetSkillRealLevel(3);
        check.attackInGame = (int)curAttack;
        check.maxHPInGame = maxHpInGame;

        checks[0].cards.Add(check);
    }

    public void AddOneMonsterCheck(BaseFightObj fightObj)
    {
        if (fightObj == null)
        {
            Debug.LogError("monster obj is null");  //service说对象有null的情况
            return;
        }

        // Non-bosses are added only while fewer than 9 monsters are stored; bosses are always
        // added. For example, with 9 stored, an ordinary mob is skipped and a boss becomes the
        // 10th. The cast needs a MobFightObj, which EndHandle checks before calling.
        if (checks[0].monsters.Count < 9 || ((MobFightObj)fightObj).isBoss)
        {
            core.MonsterCheck.data monster = new core.MonsterCheck.data();
            monster.refId = fightObj.cardId;
            monster.level = fightObj.level;
            monster.curHp = (int)fightObj.localCurHp;
            monster.maxHp = (int)fightObj.localMaxHp;
            monster.battleTime = (int)fightObj.ai.battleTime;
            monster.attackCount = fightObj.ai.attackCount;
            monster.beAttackedCount = fightObj.beAttackedCount;
            monster.hpReducedCount = (int)fightObj.hpReducedCount;
            checks[0].monsters.Add(monster);
        }
    }

    public void AddOnePlayerDeadCheck(BaseFightObj obj)
    {
        if (obj == null)
        {
            return;
        }
        // Only player-role PlayerFightObjs that have a card are recorded.
        if (!(obj is PlayerFightObj))
        {
            return;
        }
        else if (obj.roleType != RoleType.RoleType_Player)
        {
            return;
        }
        if (((PlayerFightObj)obj).cardInfo == null)
        {
            return;
        }
        // There is no break, so every entry with the same sId gets the skill count and rage total.
        for (int i = 0; i < checks[0].cards.Count; i++)
        {
            core.CardCheck.data check = checks[0].cards[i];
            if (check == null)
            {
                continue;
            }
            if (check.sId == ((PlayerFightObj)obj).cardInfo.sId)
            {
                check.activitySkillCount = obj.activitySkillCount;
                check.allRage = (int)obj.rageAllAdd;
            }
        }
    }

    /// <summary>
    /// 副本 结束
    /// </summary>
    protected virtual void EndHandle()
    {
        // Adds the same monsters three times, each in its own loop; player updates overwrite with
        // the same values, and monster entries from the first two passes are dropped before the third.
        int monsterStart = checks.Count > 0 ? checks[0].monsters.Count : 0;
        foreach (BaseFightObj fightObj in ObjectControlMgr.Instance.defendObjList.Values)
        {
            if (fightObj is MobFightObj)
            {
                AddOneMonsterCheck(fightObj);
            }
        }
        foreach (BaseFightObj fightObj in ObjectControlMgr.Instance.attackObjList.Values)
        {
            AddOnePlayerDeadCheck(fightObj);
        }

        foreach (BaseFightObj fightObj in ObjectControlMgr.Instance.defendObjList.Values)
        {
            if (fightObj is MobFightObj)
            {
                AddOneMonsterCheck(fightObj);
            }
        }
        foreach (BaseFightObj fightObj in ObjectControlMgr.Instance.attackObjList.Values)
        {
            AddOnePlayerDeadCheck(fightObj);
        }


        if (checks.Count > 0)
        {
            checks[0].monsters.RemoveRange(monsterStart, checks[0].monsters.Count - monsterStart);
        }

        // Snapshots of the lists are iterated, and null entries are skipped. The 9-monster cap now
        // counts only entries that existed before EndHandle began.
        List<BaseFightObj> defendList = new List<BaseFightObj>(ObjectControlMgr.Instance.defendObjList.Values);
        for (int i = 0; i < defendList.Count; i++)
        {
            BaseFightObj fightObj = defendList[i];
            if (fightObj == null)
            {
                continue;
            }

            if (fightObj is MobFightObj)
            {
                AddOneMonsterCheck(fightObj);
            }
        }

        List<BaseFightObj> attackList = new List<BaseFightObj>(ObjectControlMgr.Instance.attackObjList.Values);
        for (int i = 0; i < attackList.Count; i++)
        {
            BaseFightObj fightObj = attackList[i];
            if (fightObj == null)
            {
                continue;
            }
            AddOnePlayerDeadCheck(fightObj);
        }

        // Buffs are cleared before ObjectControlMgr.Clear, while the objects can still be reached
        // through allObjList.
        List<BaseFightObj> allList = new List<BaseFightObj>(ObjectControlMgr.Instance.allObjList.Values);
        for (int i = 0; i < allList.Count; ++i)
        {
            BaseFightObj obj = allList[i];
            if (obj == null)
                continue;

            obj.buffMgr.ClearAllBuff();
        }

        // Makes Process return early from now on.
        ended = true;
        OrbitFollowCameraCtrl.inst.start = false;
        // The reset handler is run once and then dropped.
        if(OrbitFollowCameraCtrl.inst.skillResetHandle != null)
        {
            OrbitFollowCameraCtrl.inst.skillResetHandle();
            OrbitFollowCameraCtrl.inst.skillResetHandle = null;
        }

        ObjectControlMgr.Instance.Clear();
        PluginSingleton<LocalAssetMgr>.Instance.ClearAllEffect();
        Send.SendMsg(SendType.EndFight);

        ActorProjectorMgr.HideAllGoldCoin();
        ActorProjectorMgr.HideAllBlood();
        ActorProjectorMgr.HideBossRing();

        // Reads DungeonMgr.CurDungeon, so this must run before OnEnd clears it. Music keeps
        // playing after Story dungeons.
        if(DungeonMgr.Instance.CurDungeon.dungeonType != DungeonType.DungeonType_Story)
        {
            SoundManager.instance.StopMusic(true);
        }

        //录视频
        if(VersionMgr.Instance.supportWeRec)
        {
            // Calls the recording interface with 4, then starts the coroutine that keeps sending 2
            // while recording lasts.
            if(!VersionMgr.Instance.GetCloseWeRec ()) {
                ThirdPlatformMgr.Instance.WeRecSDKInterface(4);

                CoDelegator.Coroutine(EndWeRec());
            }
        }
    }

    public IEnumerator EndWeRec()
    {
        // After WaitWeRecTime, the interface is called with 2 once a second until isRecording
        // turns false.
        yield return new WaitForSeconds(PluginSingleton<GeneralDefine>.Instance.WaitWeRecTime);

        while(VersionMgr.Instance.isRecording)
        {
            ThirdPlatformMgr.Instance.WeRecSDKInterface(2);

            //添加休眠时间
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Covers the UI with a 5000 by 5000 black sprite whose collider blocks input. If the icon
    /// entry is missing, there is no mask and no fade.
    /// </summary>
    private void AddFailMask()//只有一条路径走到这里所以不用做判断
    {
        RefIcon refIcon = null;
        if(RefIcon.icon.TryGetValue(FAIL_SPRITE_ID, out refIcon))
        {
            failBg = NGUITools.AddSprite(WindowManager.uiRoot, PluginSingleton<AtlasMgr>.Instance.GetAtlas(refIcon.AtlasName, FAIL_SPRITE_ID), refIcon.SpriteName);
            failBg.name = "failBg";
            failBg.width = 5000;
            failBg.height = 5000;
            BoxCollider coll = failBg.gameObject.AddComponent<BoxCollider>();
            coll.size = new Vector3(5000, 5000, 0);
            failBg.color = Color.black;
            failBg.alpha = 1;
            Launch.Coroutine(FailMask());
        }
    }

    private IEnumerator FailMask()
    {
        float startTime = Time.time;
        while(Time.time - startTime < DELAY_TIME)
        {
            // Alpha rises linearly toward 0.5 over DELAY_TIME; after 1 s of 2 it is 0.25. The loop
            // stops just short of 0.5, so the last value set is below it.
            failBg.alpha = 0.5f * (Time.time - startTime) / DELAY_TIME;
            yield return null;
        }
    }

    /// <summary>
    /// 排序
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static int SortByStandId(CardInfo a, CardInfo b)
    {
        // Nulls sort after all cards, and other cards sort by ascending StandID. When a is null
        // the result is 1, even if b is also null.
        if(a == null)
        {
            return 1;
        }
        else if(b == null)
        {
            return -1;
        }
        return a.cardData.StandID.CompareTo(b.cardData.StandID);
    }

    /// <summary>
    /// An empty hook that subclasses can override.
    /// </summary>
    protected virtual void EndDungeon()
    {
        
    }
        
    /// <summary>
    /// 当副本结束时，会再执行一段时间的额外逻辑
    /// </summary>
    /// <returns></returns>
    protected IEnumerator ExtraHandle()
    {
        // Runs one step per frame while extraObjList has entries. Objects with pending commands
        // run ProcessExtra; the rest are removed. The snapshot is rebuilt whenever the count
        // changes. The loop stops when CurDungeon becomes null or is replaced by a dungeon with a
        // different sid. The coroutine must start while CurDungeon is set, because its sid is read
        // first.
        List<BaseFightObj> extraList = new List<BaseFightObj>(extraObjList.Values);

        //当前副本的sid，如果已经不存在，则退出
        int dungeonSid = DungeonMgr.Instance.CurDungeon.sid;

        while(extraObjList.Count > 0)
        {
            if(DungeonMgr.Instance.CurDungeon == null)
            {
                Debug.LogError("副本已终结 强制终结进程");
                yield break;
            }


            if(DungeonMgr.Instance.CurDungeon.sid != dungeonSid)
            {
                Debug.LogError("副本SID不匹配：" + dungeonSid + "/" + DungeonMgr.Instance.CurDungeon.sid);
                yield break;
            }

            foreach(BaseFightObj extraObj in extraList)
            {
                if(extraObj.commandMng.hasCommand)
                {
                    extraObj.ProcessExtra();
                }
                else
                {
                    extraObjList.Remove(extraObj.sid);
                }
            }

            if(extraList.Count != extraObjList.Count)
            {
                extraList = new List<BaseFightObj>(extraObjList.Values);
            }

            yield return null;
        }
    }

    /// <summary>
    /// 副本是否结束了
    /// </summary>
    /// <returns></returns>
    public bool IsEnd()
    {
        return ended;
    }

    public bool IsStart()
    {
        return started;
    }

    protected void AddCreatProgress()
    {
        // Maps spawn progress onto the loading bar. For example, with totalCreatNum 8, the 4th
        // fighter gives 54 + (int)(0.5 * 30) = 69 and the 8th gives 84 and sets creatComplete. A
        // total of 0 logs an error and never sets creatComplete.
        curCreatNum++;
        if(totalCreatNum == 0)
        {
            Debug.LogError("loading数据异常");
            return;
        }
        StageMgr.Instance.SetProgress(54 + (int)(((float)curCreatNum / totalCreatNum) * MIN_CHECK_TIME));
        if(curCreatNum == totalCreatNum)
        {
            creatComplete = true;
        }
    }

    /// <summary>
    /// Not used in arena mode. The first player-role entry of attackObjList becomes leader and
    /// playerFightObj, and only that one.
    /// </summary>
    protected void ChangeLeader()
    {
        if(DungeonMgr.Instance.IsArena())
        {
            return;
        }

        foreach (var item in ObjectControlMgr.Instance.attackObjList)
        {
            BaseFightObj fightObj = item.Value;

            if (fightObj.roleType != RoleType.RoleType_Player)
                continue;

            PlayerFightObj playerFightObj = fightObj as PlayerFightObj;
            
            playerFightObj.SetLeader();

            this.playerFightObj = fightObj;
            
            break;
        }        
    }
}
