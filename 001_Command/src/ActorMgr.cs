/*
 * Turns positional messages from the fight logic into visible actor behaviour: spawning view
 * objects, moving them, playing animations, effects and floating numbers, and steering the orbit
 * camera. Init wires every handler to the Send dispatcher (plus one on WinMsg), and Clear removes
 * the same pairs and drops the focused actor, so the two must stay in step. Each handler unpacks
 * an object[] whose order the sender fixes, finds the view object by sid in ObjectViewMgr, and
 * often also fetches the logic-side BaseFightObj with the same sid from ObjectControlMgr. Creation
 * handlers must run first, because they call ObjectViewMgr.AddObject; before that, later messages
 * for that sid find nothing and mostly return with a warning. Shared state lives in other
 * singletons: FocusActor's target, the OrbitFollowCameraCtrl fields plus its skillResetHandle, and
 * per-actor speed and bullet-time flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Declares no fields; every handler reads and writes state owned by other singletons, so the order
/// in which messages arrive decides the result.
/// </summary>
public class ActorMgr : Singleton<ActorMgr>
{
    #region Public Methods

    /// <summary>
    /// Init 
    /// </summary>
    /// <returns>void</returns>
    public void Init()
    {
        // Handlers get no messages until this runs; pair each call with Clear so that the handler
        // set is removed as well.
        InitMsg();
    }
    /// <summary>
    /// Clear 
    /// </summary>
    /// <returns>void</returns>
    public void Clear()
    {
        // Unregistering comes first so that no handler fires during teardown; resetting the focus
        // target then keeps FocusActor from holding a player of the fight that just ended.
        DestoryMsg();
        Singleton<FocusActor>.Instance.SetTarget(null);
    }
    #endregion
   
    #region Msg
    
    /// <summary>
    /// InitMsg 
    /// </summary>
    /// <returns>void</returns>
    private void InitMsg()
    {
        // Each handler unboxes its payload by index, so the sender's order and boxed types must
        // match exactly: a float slot holding a boxed int or double throws InvalidCastException
        // when unboxed.
        Send.RegisterMsg(SendType.CreatPlayer, OnCreatPlayer);
        Send.RegisterMsg(SendType.CreatMob, OnCreatMob);
        Send.RegisterMsg(SendType.CreatGate, OnCreatGate);
        Send.RegisterMsg (SendType.CreatGuardian, OnCreatGuardian);
        Send.RegisterMsg(SendType.DestroyActor, OnDisAppear);
        Send.RegisterMsg(SendType.CmdMoveTo, OnMoveTo);
        Send.RegisterMsg(SendType.CmdStopMove, OnStopMove);
        Send.RegisterMsg(SendType.CmdInjury, OnInjury);
        Send.RegisterMsg(SendType.CmdHeal, OnHeal);
        Send.RegisterMsg(SendType.CmdShowEnergyEffect, OnShowEnergyEffect);
        Send.RegisterMsg(SendType.CmdCastSkill, OnCastSkill);
        Send.RegisterMsg(SendType.CmdCastPassiveSkill, OnCastPassiveSkill);
        Send.RegisterMsg(SendType.CmdDie, OnDie);
        Send.RegisterMsg(SendType.CmdReBirth, OnReBirth);
        Send.RegisterMsg(SendType.CmdVictory, OnVictory);
        Send.RegisterMsg(SendType.CmdKnockDown, OnKnockDown);
        Send.RegisterMsg(SendType.CmdShowKillBoss, OnShowKillBoss);
        Send.RegisterMsg(SendType.CmdShowActiveSkill, OnShowActiveSkill);
        Send.RegisterMsg(SendType.CmdCharge, OnCharge);
        Send.RegisterMsg(SendType.CmdSetRotation, OnSetRotation);
        Send.RegisterMsg(SendType.CmdCastToIdle, OnCastToIdle);
        Send.RegisterMsg(SendType.CmdPreSkill, OnPreSkill);
        Send.RegisterMsg(SendType.CmdShowWinTeam, OnShowWinTeam);
        Send.RegisterMsg(SendType.CmdBeControlled, OnBeControlled);
        Send.RegisterMsg(SendType.EndFight, OnEndFight);
        Send.RegisterMsg(SendType.ChangeToLeader, OnChangeToLeader);
		    Send.RegisterMsg(SendType.CancelLeader, OnCancelLeader);
        
        Send.RegisterMsg(SendType.CmdAnimSpeedChange, OnAnimSpeedChange);
        Send.RegisterMsg(SendType.SpeedChange, OnSpeedChange);
        Send.RegisterMsg(SendType.AtkSpeedChange, OnAtkSpeedChange);
        Send.RegisterMsg(SendType.ScaleChange, OnScaleChange);
        Send.RegisterMsg(SendType.HpChange, OnHpChange);
        Send.RegisterMsg(SendType.SpeedUp, OnSpeedUp);
        Send.RegisterMsg(SendType.SpeedAddUp, OnSpeedAddUp);

        Send.RegisterMsg(SendType.CreatBullet, OnCreatBullet);
        Send.RegisterMsg(SendType.PlayEffect, OnPlayEffect);
        Send.RegisterMsg(SendType.PlayBuffEffect, OnPlayBuffEffect);
        Send.RegisterMsg(SendType.StopEffect, OnStopEffect);
        Send.RegisterMsg(SendType.ChangeColor, OnChangeColor);
        Send.RegisterMsg(SendType.ReplaceMat, OnReplaceMat);
        Send.RegisterMsg(SendType.ShowGoldCoin, OnShowGoldCoin);
        Send.RegisterMsg(SendType.ShowBlood, OnShowBlood);
        Send.RegisterMsg(SendType.ShowEnergy, OnShowEnergy);
        Send.RegisterMsg(SendType.CastStart, OnCastStart);
        Send.RegisterMsg(SendType.ShowSword, OnShowSword);
        Send.RegisterMsg(SendType.BossDungeonStart, OnBossDungeonStart);
        Send.RegisterMsg(SendType.BossAppear, OnBossAppear);
        Send.RegisterMsg(SendType.DrawSkillRange, OnDrawSkillRange);
        Send.RegisterMsg(SendType.ShowTeamSkillDesc, OnShowTeamSkillDesc);

        // Combat start comes through the window message channel, not Send; OnBeginCombat then
        // sends Send messages that this class handles itself.
        WinMsg.RegisterMsg(WinMsgType.BeginCombat, OnBeginCombat);

        Send.RegisterMsg(SendType.PlayGuardianSkill, OnPlayGuardianSkill);
    }

    /// <summary>
    /// DestoryMsg 
    /// </summary>
    /// <returns>void</returns>
    private void DestoryMsg()
    {
        // Mirrors InitMsg one line per handler; a handler added there without its pair here stays
        // registered after Clear and would act on the next fight's objects.
        Send.UnregisterMsg(SendType.CreatPlayer, OnCreatPlayer);
        Send.UnregisterMsg(SendType.CreatMob, OnCreatMob);
        Send.UnregisterMsg(SendType.CreatGate, OnCreatGate);
        Send.UnregisterMsg(SendType.CreatGuardian, OnCreatGuardian);
        Send.UnregisterMsg(SendType.DestroyActor, OnDisAppear);
        Send.UnregisterMsg(SendType.CmdMoveTo, OnMoveTo);
        Send.UnregisterMsg(SendType.CmdStopMove, OnStopMove);
        Send.UnregisterMsg(SendType.CmdInjury, OnInjury);
        Send.UnregisterMsg(SendType.CmdHeal, OnHeal);
        Send.UnregisterMsg(SendType.CmdShowEnergyEffect, OnShowEnergyEffect);
        Send.UnregisterMsg(SendType.CmdCastSkill, OnCastSkill);
        Send.UnregisterMsg(SendType.CmdCastPassiveSkill, OnCastPassiveSkill);
        Send.UnregisterMsg(SendType.CmdDie, OnDie);
        Send.UnregisterMsg(SendType.CmdReBirth, OnReBirth);
        Send.UnregisterMsg(SendType.CmdVictory, OnVictory);
        Send.UnregisterMsg(SendType.CmdKnockDown, OnKnockDown);
        Send.UnregisterMsg(SendType.CmdShowKillBoss, OnShowKillBoss);
        Send.UnregisterMsg(SendType.CmdShowActiveSkill, OnShowActiveSkill);
        Send.UnregisterMsg(SendType.CmdCharge, OnCharge);
        Send.UnregisterMsg(SendType.CmdSetRotation, OnSetRotation);
        Send.UnregisterMsg(SendType.CmdCastToIdle, OnCastToIdle);
        Send.UnregisterMsg(SendType.CmdPreSkill, OnPreSkill);
        Send.UnregisterMsg(SendType.CmdShowWinTeam, OnShowWinTeam);
        Send.UnregisterMsg(SendType.CmdBeControlled, OnBeControlled);
        Send.UnregisterMsg(SendType.EndFight, OnEndFight);
        Send.UnregisterMsg(SendType.ChangeToLeader, OnChangeToLeader);
		    Send.UnregisterMsg(SendType.CancelLeader, OnCancelLeader);

        Send.UnregisterMsg(SendType.CmdAnimSpeedChange, OnAnimSpeedChange);
        Send.UnregisterMsg(SendType.SpeedChange, OnSpeedChange);
        Send.UnregisterMsg(SendType.AtkSpeedChange, OnAtkSpeedChange);
        Send.UnregisterMsg(SendType.ScaleChange, OnScaleChange);
        Send.UnregisterMsg(SendType.HpChange, OnHpChange);
        Send.UnregisterMsg(SendType.SpeedUp, OnSpeedUp);
        Send.UnregisterMsg(SendType.SpeedAddUp, OnSpeedAddUp);


        Send.UnregisterMsg(SendType.CreatBullet, OnCreatBullet);
        Send.UnregisterMsg(SendType.PlayEffect, OnPlayEffect);
        Send.UnregisterMsg(SendType.PlayBuffEffect, OnPlayBuffEffect);
        Send.UnregisterMsg(SendType.StopEffect, OnStopEffect);
        Send.UnregisterMsg(SendType.ChangeColor, OnChangeColor);
        Send.UnregisterMsg(SendType.ReplaceMat, OnReplaceMat);
        Send.UnregisterMsg(SendType.ShowGoldCoin, OnShowGoldCoin);
        Send.UnregisterMsg(SendType.ShowBlood, OnShowBlood);
        Send.UnregisterMsg(SendType.ShowEnergy, OnShowEnergy);
        Send.UnregisterMsg (SendType.CastStart, OnCastStart);
        Send.UnregisterMsg(SendType.ShowSword, OnShowSword);
        Send.UnregisterMsg(SendType.BossDungeonStart, OnBossDungeonStart);
        Send.UnregisterMsg(SendType.BossAppear, OnBossAppear);
        Send.UnregisterMsg(SendType.DrawSkillRange, OnDrawSkillRange);
        Send.UnregisterMsg(SendType.ShowTeamSkillDesc, OnShowTeamSkillDesc);

        // Must pass the same method as the WinMsg registration in InitMsg, since the two channels
        // are separate.
        WinMsg.UnregisterMsg(WinMsgType.BeginCombat, OnBeginCombat);

        Send.UnregisterMsg(SendType.PlayGuardianSkill, OnPlayGuardianSkill);
    }

    #endregion

    /// <summary>
    /// Payload: sid, cardId, seat index, position, fight group as boxed int, euler rotation. Builds
    /// the view, picks leader or normal life-bar visuals, registers the view, then gives the
    /// matching logic object its birth buffs.
    /// </summary>
    private void OnCreatPlayer(params object[] _objs)
    {
        int sid = (int)_objs[0];
        int cardId = (int)_objs[1];
        int seatIndex = (int)_objs[2];
        Vector3 pos = (Vector3)_objs[3];
        FightGroupType fightGroup = (FightGroupType)(int)_objs[4];
        
        Vector3 rot = (Vector3)_objs[5];

        // A second create for a sid already in the registry is ignored with a warning, so the
        // first view for a sid wins.
        Player player = Singleton<ObjectViewMgr>.Instance.GetObject<Player>(sid);
        if(null != player)
        {
            Debug.LogWarning("重复的SID:" + sid);
            return;
        }

        // The group is set before Init so anything Init does with the group already sees the right
        // side.
        player = Player.Create(sid, cardId);
        player.groupType = fightGroup;
        

        // 初始化加载模型相关
        RefCard refCard = RefCard.GetCardData(cardId);
        // Card scale is stored in ten-thousandths: a ModelScale of 12000 gives a model scale of
        // 1.2.
        string name = refCard == null ? String.Empty : refCard.GetName();
        int speed = refCard.MoveSpeed;
        player.Init(pos, speed, name, refCard.ModelScale / 10000f);

        // Rotation is applied after Init, so it is not reset by the placement Init performs.
        player.gameObject.transform.eulerAngles = rot;

        //寻找关注对象
        if (null == Singleton<FocusActor>.Instance.Target) {
            Singleton<FocusActor>.Instance.SetTarget(player);
        }

        // 攻击范围指示
        if (seatIndex == 0 && Singleton<DungeonMgr>.Instance.IsShowLeader() && fightGroup == FightGroupType.FightGroupType_Attacker) {
            // WatchRange is in hundredths of a unit: 350 gives 3.5, then scaled by
            // FixWarningFactor (3.5 × 1.2 = 4.2 for a factor of 1.2).
            player.SetWarningRange(refCard.WatchRange / 100f * PluginSingleton<GeneralDefine>.Instance.FixWarningFactor);
			// With the combat window open and leader changing enabled, the captain icon goes only
			// to the sid CombatMgr names as leader; in any other case seat 0 gets it directly.
			if(BaseWindowWrapper<CombatWindow>.instance.hasOpen && PluginSingleton<VersionMgr>.Instance.openChangeLeader){
				if(Singleton<CombatMgr>.Instance.leaderSid == sid){
					player.actorView.lifeBar.SetSprite("captainicon");
				}
			} else {
				player.actorView.lifeBar.SetSprite("captainicon");
			}
				// The captain bar sprites are set for the seat-0 leader whichever icon branch ran.
				player.actorView.lifeBar.SetSprite ("captain_life2", "captain_life1");
                // The leader ground ring is added only in Real-type dungeons.
                if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.DungeonType_Real)
                {
                    ActorProjectorMgr.GetLeaderRing(player.gameObject, player.actorView.GetRadius());
                }
        } else {
            // Non-leaders get the attacker or defender bar; the icon slot is then cleared with an
            // empty name.
            if (fightGroup == FightGroupType.FightGroupType_Attacker) {
                player.actorView.lifeBar.SetSprite("player_lifebar", "normal_liferbar1");
            } else {
                player.actorView.lifeBar.SetSprite("mob_lifebar", "normal_liferbar1");
            }
            player.actorView.lifeBar.SetSprite(string.Empty);
        }

        //设置攻击速度
        player.SetAtkAnimSpeed(refCard.AtkSpeed / 10000f);
       
        // From here on the player can be found by sid. The group ring is created after
        // registration and stored on the view so OnDie can hide it later.
        Singleton<ObjectViewMgr>.Instance.AddObject(player);
        if (fightGroup == FightGroupType.FightGroupType_Attacker) {
            player.actorView.groupRing = ActorProjectorMgr.GetAttackerRing(player.gameObject, player.actorView.GetRadius());
        } else {
            player.actorView.groupRing = ActorProjectorMgr.GetDefenderRing(player.gameObject, player.actorView.GetRadius());
        }

        // Run dust is created hidden and switched on a second later by a coroutine on the player
        // itself, so the coroutine ends with the player object.
        RefModel refModel = RefModel.GetModel(refCard.ModelID);
        if (refModel != null && refModel.NeedRunDust)
        {
            player.actorView.runDust = ActorProjectorMgr.GetRunDust(player.gameObject);
            player.actorView.runDust.SetActive(false);
            player.StartCoroutine(ResetRunDust(player.actorView.runDust));
        }

        // The logic side must already hold a PlayerFightObj for this sid; both casts below unbox
        // it as that type.
        BaseFightObj needAddBuff = Singleton<ObjectControlMgr>.Instance.GetObject(sid);
        // Birth buffs are told whether this fighter holds the leader role, so leader-only buffs
        // can apply.
        needAddBuff.skillInfoMng.AddBirthBuff(needAddBuff.roleType == RoleType.RoleType_Leader);
        ( ( PlayerFightObj ) needAddBuff ).AddSuitEnergy();
        ( ( PlayerFightObj ) needAddBuff ).InitBreakSkill();

        // The layer follows the logic object's group, not the payload's group, though both come
        // from the same sid.
        if(needAddBuff.fightGroupType == FightGroupType.FightGroupType_Attacker)
        {
            player.gameObject.layer = Layer.TeamLayer;//设置组队物体层级
        }
        else
        {
            player.gameObject.layer = Layer.MobLayer;//设置怪物物品层级
        }
        // Every logic object rechecks its alive-dependent buffs because the set of living actors
        // has just changed.
        foreach ( BaseFightObj baseObj in Singleton<ObjectControlMgr>.Instance.allObjList.Values )
        {
            if(baseObj != null)
            {
                baseObj.skillInfoMng.CheckAliveBuff();
            }
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so slowed game speed also delays when the dust appears.
    /// </summary>
    IEnumerator ResetRunDust(GameObject runDust)
    {
        yield return new WaitForSeconds(1f);
        runDust.SetActive(true);
    }

    /// <summary>
    /// Payload: sid, cardId. Moves the focus to an already-created player and gives it the same
    /// leader visuals the creation path uses, without the seat or window checks. A missing player
    /// logs a warning; a missing card returns silently.
    /// </summary>
    void OnChangeToLeader(params object[] _objs)
    {
        int sid = (int)_objs[0];
        int cardId = (int)_objs[1];
        Player player = Singleton<ObjectViewMgr>.Instance.GetObject<Player>(sid);
        if(null == player)
        {
            Debug.LogWarning("无效的SID:" + sid);
            return;
        }

        RefCard card = RefCard.GetCardData(cardId);
        if(card == null)
        {
            return;
        }

        Singleton<FocusActor>.Instance.SetTarget(player);
        // Same conversion as at creation: hundredths of a unit times FixWarningFactor.
        player.SetWarningRange(card.WatchRange / 100f * PluginSingleton<GeneralDefine>.Instance.FixWarningFactor);
        player.actorView.lifeBar.SetSprite("captainicon");
        player.actorView.lifeBar.SetSprite("captain_life2", "captain_life1");
        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.DungeonType_Real)
        {
            ActorProjectorMgr.GetLeaderRing(player.gameObject, player.actorView.GetRadius());
        }
    }

	/// <summary>
	/// Payload: sid only. Only the icon slot is cleared here; bar sprites, warning range and ring
	/// are left as they are.
	/// </summary>
	void OnCancelLeader( params object[] _objs )
    {
        int sid = ( int ) _objs [0];
 
        Player player = Singleton<ObjectViewMgr>.Instance.GetObject<Player>(sid);
        if(null == player)
        {
            Debug.LogWarning("无效的SID:" + sid);
            return;
        }
		player.actorView.lifeBar.SetSprite(string.Empty);
	}

    /// <summary>
    /// Payload: sid, cardId, position, boss flag, euler rotation. Mobs are always placed on the
    /// defender side, and an unknown card aborts before anything is created.
    /// </summary>
    void OnCreatMob(params object[] _objs)
    {   
        int sid = (int)_objs[0];
        int cardId = (int)_objs[1];
        Vector3 pos = (Vector3)_objs[2];
        bool isBoss = (bool)_objs[3];
        Vector3 rot = (Vector3)_objs[4];
        
        // Uses the non-generic lookup with a cast; an existing entry for this sid stops creation,
        // as in the player path.
        Actor mob = (Actor)Singleton<ObjectViewMgr>.Instance.GetObject(sid);
        if(null != mob)
        {
            Debug.LogWarning("重复的SID:" + sid);
            return;
        }

        RefCard refCard = RefCard.GetCardData(cardId);
        if(refCard == null)
        {
            Debug.LogWarning("无效的cardid：" + cardId);
            return;
        }
        // refCard is known to be non-null here, so name always comes from the card.
        string name = refCard == null ? String.Empty : refCard.GetName();
        int speed = refCard.MoveSpeed;

        // The Boss class is picked from the dungeon type (the two reflect-boss dungeons), not from
        // the payload flag; the flag only drives the icon and ring below.
        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.DungeonType_ReflectBossExp 
            || Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.DungeonType_ReflectBossJewel)
        {
            mob = Boss.Create(sid, cardId);
        }
        else
        {
            mob = Mob.Create(sid, cardId);
        }

        mob.groupType = FightGroupType.FightGroupType_Defender;
        mob.Init(pos, speed, name, refCard.ModelScale / 10000f);
        mob.gameObject.transform.eulerAngles = rot;

        // A boss gets the boss icon and a boss ground ring; other mobs get an empty icon.
        if(isBoss)
        {
            mob.actorView.lifeBar.SetSprite("bossicon");
            ActorProjectorMgr.GetBossRing(mob.gameObject, mob.actorView.GetRadius());
        }
        else
        {
            mob.actorView.lifeBar.SetSprite(String.Empty);
        }


        // Bar sprites are set after the icon for both cases, with the same defender bar pair
        // players use.
        mob.actorView.lifeBar.SetSprite("mob_lifebar", "normal_liferbar1");
        mob.SetAtkAnimSpeed(refCard.AtkSpeed / 10000f);

        // Registration happens before the defender ring is attached, matching the player path.
        Singleton<ObjectViewMgr>.Instance.AddObject(mob);
        mob.actorView.groupRing = ActorProjectorMgr.GetDefenderRing(mob.gameObject, mob.actorView.GetRadius());

        RefModel refModel = RefModel.GetModel(refCard.ModelID);
        if (refModel != null && refModel.NeedRunDust)
        {
            mob.actorView.runDust = ActorProjectorMgr.GetRunDust(mob.gameObject);
            mob.actorView.runDust.SetActive(false);
            mob.StartCoroutine(ResetRunDust(mob.actorView.runDust));
        }

        BaseFightObj needAddBuff = Singleton<ObjectControlMgr>.Instance.GetObject(sid);
        // Mobs never pass the leader flag to their birth buffs.
        needAddBuff.skillInfoMng.AddBirthBuff(false);

        // Same alive-buff recheck over all logic objects as after a player spawn.
        foreach(BaseFightObj baseObj in Singleton<ObjectControlMgr>.Instance.allObjList.Values)
        {
            if(baseObj != null)
            {
                baseObj.skillInfoMng.CheckAliveBuff();
            }
        }

    }
    
    /// <summary>
    /// Payload: sid, cardId, position, group as boxed int, euler rotation. A gate is built like a
    /// player but with a fixed scale of 1, no group ring, no layer change and no alive-buff
    /// recheck.
    /// </summary>
    void OnCreatGate(params object[] _objs)
    {
        int sid = (int)_objs[0];
        int cardId = (int)_objs[1];
        Vector3 pos = (Vector3)_objs[2];
        FightGroupType fightGroup = (FightGroupType)(int)_objs[3];
        Vector3 rot = (Vector3)_objs[4];

        TowerGate towerGate = Singleton<ObjectViewMgr>.Instance.GetObject<TowerGate>(sid);
        if (null != towerGate)
        {
            Debug.LogWarning("重复的SID:" + sid);
            return;
        }

        towerGate = TowerGate.Create(sid, cardId);
        towerGate.groupType = fightGroup;


        // 初始化加载模型相关
        RefCard refCard = RefCard.GetCardData(cardId);
        string name = refCard == null ? String.Empty : refCard.GetName();
        int speed = refCard.MoveSpeed;
        towerGate.Init(pos, speed, name, 1);

        towerGate.gameObject.transform.eulerAngles = rot;

        // Gates use the attacker-style bar whichever group they belong to.
        towerGate.actorView.lifeBar.SetSprite("player_lifebar", "normal_liferbar1");
        Singleton<ObjectViewMgr>.Instance.AddObject(towerGate);

        BaseFightObj needAddBuff = Singleton<ObjectControlMgr>.Instance.GetObject(sid);
        needAddBuff.skillInfoMng.AddBirthBuff(false);
    }

    /// <summary>
    /// Payload: sid, cardId, position, euler rotation. Guardians skip the duplicate check and Init:
    /// position and rotation are set on the transform directly and the object goes to the separate
    /// guardian list.
    /// </summary>
    void OnCreatGuardian (params object[] _objs)
    {
        int sid = (int)_objs [0];
        int cardId = (int)_objs [1];
        Vector3 pos = (Vector3)_objs [2];
        Vector3 rot = (Vector3)_objs [3];

        // A cardId of 0 aborts with an error before anything is created.
        if(cardId == 0){
            Debug.LogError("modleId is null");
            return;
        }

        GuardianObject guardianObject = GuardianObject.Create(sid, cardId);

        guardianObject.gameObject.transform.position = pos;
        guardianObject.gameObject.transform.eulerAngles = rot;

        Singleton<ObjectViewMgr>.Instance.AddGuardianObject (guardianObject);
    }

    /// <summary>
    /// Payload: sid. Starts a fade-out that later removes the actor. In Leader dungeons attackers
    /// are never removed this way.
    /// </summary>
    void OnDisAppear(params object[] _objs)
    {
        int sid = (int)_objs[0];
        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("找不到对象：" + sid);
            return;
        }
        if(Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.DungeonType_Leader && actor.groupType == FightGroupType.FightGroupType_Attacker)
        {
            return;
        }


        // The coroutine runs on the actor itself, so the removal step is lost if the actor object
        // is destroyed or disabled during the fade.
        actor.StartCoroutine(RemoveActor(sid));
        // Buffs are rechecked right away, while the fading actor is still in the view registry for
        // about one more second.
        foreach(BaseFightObj baseObj in Singleton<ObjectControlMgr>.Instance.allObjList.Values)
        {
            if(baseObj != null)
            {
                baseObj.skillInfoMng.CheckAliveBuff();
            }
        }
    }

    /// <summary>
    /// Fades the actor's first child renderer over about one second of scaled time, then
    /// unregisters and destroys it. Alpha = 1 − elapsed: at 0.016 s a frame, after 30 frames
    /// elapsed ≈ 0.48 and alpha ≈ 0.52.
    /// </summary>
    IEnumerator RemoveActor(int sid)
    {
        float nowTime = 0;
        string shaderColorName = "_echoRGBA";
        // The sid is looked up again because the actor may be gone between the message and the
        // coroutine's first step.
        Actor ob = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == ob)
        {
            Debug.LogWarning("OnDie not find:" + sid);
            yield break;
        }
        // Renderer.material yields an instance owned by this renderer, so changing its shader and
        // colour does not affect other actors sharing the asset.
        Material material = ob.actorView.GetAnimation().GetComponentInChildrenFast<Renderer>().material;
        // The shader is swapped before the colour is read, so the colour comes from the alpha
        // shader's property.
        material.shader = ActorProjectorMgr.alphaShader;
        // The current RGB is kept so only transparency changes during the fade.
        Color nowColor = material.GetColor(shaderColorName);
        // The loop stops once elapsed reaches 1; the last alpha written can be slightly below zero
        // when the final frame overshoots.
        while (nowTime < 1) {
            nowTime += Time.deltaTime;
            material.SetColor(shaderColorName, new Color(nowColor.r, nowColor.g, nowColor.b, (1 - nowTime)/1));
            yield return null;
        }
        // Unregistering comes after the fade, so handlers can still find this sid while it fades.
        Singleton<ObjectViewMgr>.Instance.RemoveObject(sid);
        BaseObject.Destroy(ob);
    }

    /// <summary>
    /// Payload: sid, target position, speed (must be a boxed float), target sid, stop flag; all are
    /// passed straight to the actor's move.
    /// </summary>
    void OnMoveTo(params object[] _objs)
    {
        int sid = (int)_objs[0];
        Vector3 target = (Vector3)_objs[1];
        float speed = (float)_objs[2];
        int targetSid = (int)_objs[3];
        bool isStop = (bool)_objs[4];
        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnMoveTo not find:" + sid);
            return;
        }

        actor.PlayMoveTo(target, speed, targetSid, isStop);
    }

	/// <summary>
	/// A missing actor is ignored without a warning, unlike most handlers here.
	/// </summary>
	void OnStopMove(params object[] _objs)
	{
		int sid = (int)_objs[0];
		Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
		if(null == actor)
		{
			return;
		}
		
		actor.PlayStopMove();
	}

    /// <summary>
    /// Payload: sid, speed to restore (boxed int), skill info, hit callback, end callback. A
    /// nonzero FlySpeed makes a timed dash whose callbacks run later through forceStopEvent; a zero
    /// FlySpeed places the actor at once and runs the callbacks immediately.
    /// </summary>
    void OnCharge(params object[] _objs)
    {
        int sid = (int)_objs[0];
        int curSpeed = (int)_objs[1];
        SkillActualInfo actualInfo = (SkillActualInfo) _objs [2];
        Action onHitEvent = (Action)_objs[3];
        Action onEndEvent = (Action)_objs[4];
        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(actor == null)
        {
            Debug.LogWarning("OnCharge null sid :" + sid);
            return;
        }

        if(actualInfo.refSkillInfo.FlySpeed != 0)
        {
            // Stored on the actor for use when the forced move ends. When invoked it runs hit then
            // end (null callbacks are skipped), restores the speed from the payload and clears
            // inForceMove.
            actor.forceStopEvent = ( ) =>
            {
                if(onHitEvent != null)
                {
                    onHitEvent();
                }
  
                if(onEndEvent != null)
                {
                    onEndEvent();
                }
            
                actor.actorView.SetSpeed(curSpeed);
                actor.inForceMove = false;
            };


            Vector3 castPos;
            int moveSid = 0;
            // A live target's current position wins over the recorded cast position.
            Vector3 targetPos = actualInfo.target != null ? actualInfo.target.position : actualInfo.castPos;
            // moveDistance为0代表移动到施法对象处，否则向目标偏移距离按一段位移计算
            if(actualInfo.refSkillInfo.MoveDistance == 0)
            {
                // With MoveDistance 0 the dash ends on the target itself and passes the target's
                // sid (0 when there is none) to the move.
                castPos = targetPos;
                moveSid = actualInfo.target != null ? actualInfo.target.sid : 0;
            }
            else
            {
                // When the actor already stands on the target point the direction would be a zero
                // vector, so the actor's facing is used instead.
                if(targetPos == actor.position)
                {
                    // MoveDistance is in hundredths: 300 with a factor of 1 moves 3 units ahead of
                    // the actor.
                    castPos = actor.transform.forward * actualInfo.refSkillInfo.MoveDistance / 100f * PluginSingleton<GeneralDefine>.Instance.FixCastDisFactor + actor.position;
                }
                else
                {
                    // Direction is from the actor toward the target: actor at (0,0,0), target at
                    // (10,0,0), MoveDistance 300, factor 1 gives castPos (3,0,0).
                    castPos = (targetPos - actor.position).normalized * actualInfo.refSkillInfo.MoveDistance / 100f * PluginSingleton<GeneralDefine>.Instance.FixCastDisFactor + actor.position;
                }
                
                // The offset point is pulled onto the nearest walkable navmesh spot, so a dash
                // never aims off the mesh.
                castPos = SkillUtility.GetNavMeshNearestPos(actor.position, castPos);
            }

            // Set before movement starts, so the actor is flagged as force-moving for the whole
            // dash.
            actor.inForceMove = true;

            
            int castSpeed;
            // With FlyTime 0 the speed comes from FlySpeed times the cast factor; otherwise it
            // comes from the distance and FlyTime.
            if(actualInfo.refSkillInfo.FlyTime == 0)
            {
                castSpeed = ( int ) ( actualInfo.refSkillInfo.FlySpeed * PluginSingleton<GeneralDefine>.Instance.FixCastDisFactor );
            }
            else
            {
                // Distance is measured with both heights set to 0, so height differences do not
                // change the dash speed.
                float distance = Vector3.Distance(Unity.SetY(actor.position, 0), Unity.SetY(castPos, 0));
                // Example: a flat distance of 4 and FlyTime 2000 give 4 × 100000 / 1000 = 400.
                castSpeed = (int)(distance * 100000f / (actualInfo.refSkillInfo.FlyTime / 2));
            }

            // Speed is set before the move is issued, so the move runs at the dash speed rather
            // than the walking speed.
            actor.actorView.SetSpeed(castSpeed);
            actor.actorView.FaceTo(castPos, true);
            // moveSid is 0 when the dash goes to a point rather than to a target.
            actor.actorView.MoveTo(castPos, 0.1f, moveSid, false);

        }
        else
        {
            // Instant placement: StandRadius back from the target along the actor's facing, which
            // puts the actor just in front of the target on its own side. Requires a target in the
            // skill info.
            Vector3 castPos = actualInfo.target.position - actor.transform.forward * PluginSingleton<GeneralDefine>.Instance.StandRadius;
            Vector3 resultPos = SkillUtility.GetNavMeshNearestPos(actor.position, castPos, false);
            // The position is set directly instead of through a move, so there is no travel time
            // and the callbacks below run in the same frame, hit before end.
            actor.actorView.SetNextPosition(resultPos);
            if (onHitEvent != null)
            {
                onHitEvent();
            }
            if (onEndEvent != null)
            {
                onEndEvent();
            }
        }
    }

    /// <summary>
    /// Payload: sid, Quaternion. A missing object is ignored.
    /// </summary>
    void OnSetRotation(params object[ ] _objs)
    {
        int sid = ( int ) _objs [0];
        Quaternion objQua = ( Quaternion ) _objs [1];
		
        BaseObject baseObj = Singleton<ObjectViewMgr>.Instance.GetObject (sid);
		if (baseObj != null) {
			baseObj.actorView.FaceTo(objQua);
		}
    }

    /// <summary>
    /// Payload: sid. Sends the view back to idle from a cast; a missing object is ignored.
    /// </summary>
    void OnCastToIdle ( params object[ ] _objs )
    {
        int sid = ( int ) _objs [0];
        BaseObject baseObj = Singleton<ObjectViewMgr>.Instance.GetObject (sid);
        if (baseObj != null) {
            baseObj.actorView.CastToIdle();
        }

    }

    /// <summary>
    /// Payload: sid, state as boxed int, skill name, alert effect name, alert position type as
    /// boxed int, alert size (boxed float), target position. The view must be a BossView; the cast
    /// throws otherwise.
    /// </summary>
    void OnPreSkill(params object[ ] _objs)
    {
        int sid = (int)_objs[0];
        StateName playSkill = (StateName)(int)_objs[1];
        string playSkillName = (string)_objs[2];
        string alertEffectName = (string)_objs[3];
        AlertEffectPos alertType = (AlertEffectPos)(int)_objs[4];
        float alertSize = (float)_objs[5];
        Vector3 targetPos = (Vector3)_objs[6];

        Actor baseActor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>( sid );
        if ( baseActor != null )
        {
            (( BossView ) baseActor.actorView).PlayPreAnim(playSkill, playSkillName, alertEffectName, alertType, alertSize, targetPos);
        }
    }

    /// <summary>
    /// The camera keeps its current target and rotation and only changes distance to
    /// KillBossDistance; the payload is not read.
    /// </summary>
    void OnShowWinTeam(params object[] _objs)
    {
        OrbitFollowCameraCtrl cameraCtrl = OrbitFollowCameraCtrl.inst;
        cameraCtrl.ChangeInRealTime(cameraCtrl.traceTarget, PluginSingleton<GeneralDefine>.Instance.KillBossDistance, cameraCtrl.destCameraRotUp, cameraCtrl.destCameraRotSide, 2f, 5f, 2f, 5f, 2f, 5f, 2f, -0.5f);
    }

    /// <summary>
    /// Payload: sid, controlled flag. Only true does anything: the move is ended, bullet time is
    /// closed if this actor started it, and the life-bar cast display is broken.
    /// </summary>
    void OnBeControlled (params object[] _objs)
    {
        int sid = ( int ) _objs [0];
        bool isContrl = ( bool ) _objs [1];

        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor> (sid);
        if (actor == null) {
            Debug.LogWarning("OnBeControlled actor null sid:" + sid);
            return;
        }

        if (isContrl)
        {
            actor.OnMoveEnd();
            // Bullet time is ended only when the actor itself started it (castSid equals its own
            // sid); bullet time started by someone else is left running.
            if (actor.timeScaleBehaviour.inBulletTime && actor.timeScaleBehaviour.castSid == sid)
            {
                AnimEventRec realActor = actor.GetComponentInChildren<AnimEventRec>();
                realActor.OnBulletTimeEnd();
            }
			actor.actorView.lifeBar.BreakCast();
        }
    }

    /// <summary>
    /// Runs over every registered view object: hides life bars and head buffs, ends bullet time the
    /// object started itself, and puts material and tint back to normal.
    /// </summary>
    void OnEndFight(params object[] _objs)
    {
        foreach (BaseObject baseObject in Singleton<ObjectViewMgr>.Instance.objectViewList.Values)
        {
            if (baseObject != null)
            {
                baseObject.actorView.HideLifeBar();
                if (baseObject.timeScaleBehaviour.inBulletTime && baseObject.timeScaleBehaviour.castSid == baseObject.sid)
                {
                    // The pre-cast flash is hidden before the bullet-time end call, and only for
                    // the object that started bullet time.
                    ActorProjectorMgr.PreCastFlash.gameObject.SetActive(false);
                    (( Actor ) baseObject).OnBulletTimeEnd();
                }
                baseObject.actorView.HideAllHeadBuff();
                baseObject.ResetReplaceMaterial();
                // A tint of (1,1,1) multiplies colours by one, leaving them unchanged.
                baseObject.ChangeColor(1f,1f,1f);
            }
        }
    }

    /// <summary>
    /// Payload: sid, skillId. The attack type is read from the skill table, not the payload, and
    /// sets CurAttackName before the matching animation is played.
    /// </summary>
    void OnCastPassiveSkill(params object[] _objs)
    {
        int sid = (int)_objs[0];
        int skillId = (int)_objs[1];

        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnCastPassiveSkill not find:" + sid);
            return;
        }

        AttackType attackType = RefSkillInfo.GetAttackType(skillId);
        switch(attackType)
        {
            case AttackType.AttackType_Normal :
                actor.CurAttackName = "Attack_1";
                actor.PlayAnim(StateName.attack);
                break;
            case AttackType.AttackType_Spec:
                actor.CurAttackName = "Attack_2";
                actor.PlaySpecAtk();
                break;
            case AttackType.AttackType_Attack_Three:
                actor.CurAttackName = "Attack_3";
                actor.PlayAttackThree();
                break;
            case AttackType.AttackType_Cri:
                actor.CurAttackName = "Critical_1";
                actor.PlayAnim(StateName.critical);
                break;
            case AttackType.AttackType_Skill:
                actor.CurAttackName = "Skill_1";
                actor.PlayAnim(StateName.StateName_Skill);
                break;
            // Talent skills, and any attack type without a case, leave the animation and
            // CurAttackName untouched.
            case AttackType.AttackType_Talent:
                break;
        }

    }

    /// <summary>
    /// Payload: sid, target sid, attack type as boxed int, attack result as boxed int. The caster
    /// stops, turns to the target if it exists, and plays the animation for the type; a missing
    /// target does not stop the cast.
    /// </summary>
    void OnCastSkill(params object[] _objs)
    {
        int sid = (int)_objs[0];
        int targetSid = (int)_objs[1];
        AttackType attackType = (AttackType)(int)_objs[2];
        AttackResult attackResult = (AttackResult)(int)_objs[3];

        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        Actor target = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(targetSid);
        if(null == actor)
        {
            Debug.LogWarning("OnCastSkill not find:" + sid);
            return;
        }

        // Movement is stopped first so the move animation does not cut across the attack
        // animation.
        actor.PlayStopMove();

        if(target != null)
        {
            actor.actorView.FaceTo(target.transform, true);
        }

        switch(attackType)
        {
            case AttackType.AttackType_Normal :
                // Only plain attacks look at the result: a critical result swaps in the critical
                // animation.
                if(attackResult == AttackResult.AttackResult_Critical)
                {
                    actor.CurAttackName = "Critical_1";
                    actor.PlayAnim(StateName.critical);
                }
                else
                {
                    actor.CurAttackName = "Attack_1";
                    actor.PlayAnim(StateName.attack);
                }
                break;
            case AttackType.AttackType_Spec:
                actor.CurAttackName = "Attack_2";
                actor.PlaySpecAtk();
                break;
            case AttackType.AttackType_Skill:
                actor.CurAttackName = "Skill_1";
                // When the same skill animation is requested twice in a row, the view is sent to
                // idle first so the skill starts again instead of continuing.
                if ( actor.LastAttackName == actor.CurAttackName ) {
                    actor.actorView.CastToIdle();
                }
                actor.PlayAnim(StateName.StateName_Skill);
                break;
            case AttackType.AttackType_Skill_Two:
                actor.CurAttackName = "ExtraSkill_1";
                if ( actor.LastAttackName == actor.CurAttackName ) {
                    actor.actorView.CastToIdle();
                }
                actor.PlayExtraSkill();
                break;
            case AttackType.AttackType_Skill_Three:
                actor.CurAttackName = "Skill_2_F";
                actor.PlayAnim(StateName.StateName_Skill_Two);
                break;
            case AttackType.AttackType_Skill_Four:
                actor.CurAttackName = "Skill_3_F";
                actor.PlayAnim(StateName.StateName_Skill_Three);
                break;
            // Talent and unlisted types play nothing.
            case AttackType.AttackType_Talent:
            default:
                break;
        }
    }
    
    /// <summary>
    /// Payload: sid, speed (boxed int). The speed is multiplied by the current SpeedUpRate before
    /// it is applied: 500 at a rate of 1.2 gives 600; fractions are truncated.
    /// </summary>
    void OnSpeedChange(params object[] _objs)
    {
        int sid = (int)_objs[0];
        int speed = (int)_objs[1];
        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnSpeedChange not find:" + sid);
            return;
        }

        actor.actorView.SetSpeed((int)(speed * actor.SpeedUpRate));
    }

    /// <summary>
    /// Payload: sid, rate (boxed float). Sets SpeedUpRate outright, unlike OnSpeedAddUp, and
    /// reapplies the current speed with it.
    /// </summary>
    void OnSpeedUp(params object[] _objs)
    {
        int sid = (int)_objs[0];
        float rate = (float)_objs[1];
        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnSpeedChange not find:" + sid);
            return;
        }
        
        actor.SpeedUpRate = rate;
        actor.actorView.SetSpeedUp(rate);
        BaseFightObj obj = Singleton<ObjectControlMgr>.Instance.GetObject(sid);
        if(obj == null)
        {
            // Without a logic object the base speed comes from the navmesh agent, times 100 to
            // match the integer speed scale: agent speed 3.5 at rate 1.0 gives 350.
            actor.actorView.SetSpeed((int)(actor.actorView.GetNavMeshAgent().speed * 100f * actor.SpeedUpRate));
            return;
        }

        actor.actorView.SetSpeed((int)(obj.CurSpeed * actor.SpeedUpRate));
    }

    /// <summary>
    /// Payload: sid, rate (boxed float). Adds to SpeedUpRate and schedules the matching subtraction
    /// after RunAdjustTime, so boosts stack and each wears off on its own: 1.0 + 0.3 + 0.3 = 1.6,
    /// then back to 1.3 and 1.0.
    /// </summary>
    void OnSpeedAddUp(params object[] _objs)
    {
        int sid = (int)_objs[0];
        float rate = (float)_objs[1];
        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnSpeedChange not find:" + sid);
            return;
        }
        
        actor.SpeedUpRate += rate;
        actor.actorView.SetSpeedUp(actor.SpeedUpRate);
        BaseFightObj obj = Singleton<ObjectControlMgr>.Instance.GetObject(sid);
        // When the logic object is missing the method returns before the reset is scheduled, so
        // the added rate is not taken back later.
        if(obj == null)
            return;

        actor.actorView.SetSpeed((int)(obj.CurSpeed * actor.SpeedUpRate));

        // Runs on Launch instead of the actor, so the reset runs whatever happens to the actor
        // object, and the actor is looked up again when it does.
        Launch.Coroutine(ResetSpeedAddUp(sid, -rate));

    }
    
    /// <summary>
    /// Receives the negated boost. Waits in scaled time, then subtracts the boost and reapplies
    /// speed; without a logic object it uses 700 as the base speed.
    /// </summary>
    IEnumerator ResetSpeedAddUp(int sid, float rate)
    {
        yield return new WaitForSeconds(PluginSingleton<GeneralDefine>.Instance.RunAdjustTime);
        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnSpeedChange not find:" + sid);
            yield break;
        }
		
		actor.SpeedUpRate += rate;
        actor.actorView.SetSpeedUp(actor.SpeedUpRate);
        BaseFightObj obj = Singleton<ObjectControlMgr>.Instance.GetObject(sid);
        if(obj == null)
        {
            Debug.LogWarning("ResetSpeedAddUp，找不到对象");
            actor.actorView.SetSpeed((int)(700f * actor.SpeedUpRate));
            yield break;
        }
        actor.actorView.SetSpeed((int)(obj.CurSpeed * actor.SpeedUpRate));
        
    }


    /// <summary>
    /// Payload: sid, attack speed (boxed float), used directly as the animation multiplier, unlike
    /// the ten-thousandths card value at creation.
    /// </summary>
    void OnAtkSpeedChange(params object[] _objs)
    {
        int sid = (int)_objs[0];
        float atkSpeed = (float)_objs[1];
        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnAtkSpeedChange not find:" + sid);
            return;
        }
        actor.SetAtkAnimSpeed(atkSpeed);
    }

    /// <summary>
    /// Payload: sid, scale delta (boxed float). The delta is added to the current scale: 1.0 + 0.2
    /// gives 1.2, and a later −0.2 brings it back.
    /// </summary>
    void OnScaleChange(params object[] _objs)
    {
        int sid = (int)_objs[0];
        float scale = (float)_objs[1];
        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnScaleChange not find:" + sid);
            return;
        }
        actor.SetScale(actor.scaleValue + scale);
    }
    /// <summary>
    /// Payload: sid, max HP, current HP shown (both boxed ints). A missing actor is ignored
    /// silently.
    /// </summary>
    void OnHpChange(params object[] _objs)
    {
        int sid = (int)_objs[0];
        int maxHp = (int)_objs[1];
        int outputHp = (int)_objs[2];
        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            return;
        }

        actor.actorView.RefreshLifeBar(maxHp, outputHp);
    }

    /// <summary>
    /// Payload: sid, AttackResultInfo, hit flag. Shows the life bar, plays a hit effect and
    /// floating number for the result, then hit animation, mob blink and shake as they apply.
    /// </summary>
    void OnInjury(params object[] _objs)
    {
        int sid = (int)_objs[0];
        AttackResultInfo info = (AttackResultInfo)_objs[1];
        bool needBeHit = (bool)_objs[2];

        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnInjury not find:" + sid);
            return;
        }

        if(actor.actorView.lifeBar != null)
        {
            actor.actorView.lifeBar.ShowLifeBar(true);
        }

        switch(info.result)
        {
            case AttackResult.AttackResult_Normal:
            case AttackResult.AttackResult_Block:
                // The effect is placed at half the agent height and scaled by radius / 0.5, so an
                // agent radius of 0.5 gives scale 1 and 1.0 gives scale 2.
                Singleton<GFXPlay>.Instance.Play(actor.gameObject, "E_Damage_1", string.Empty, 2f, actor.actorView.GetNavMeshAgent().height / 2f, actor.actorView.GetNavMeshAgent().radius / 0.5f);
                // Element advantage colours the number only for normal and block results; critical
                // and parry use their own displays.
                if (info.elementResult == ElementResult.ElementResult_Restraint)
                {
                    HeadUpBloodMgr.RestraintDamage(info.resultValue, actor);
                }
                else if (info.elementResult == ElementResult.ElementResult_Restrained)
                {
                    HeadUpBloodMgr.RefrainedDamage(info.resultValue, actor);
                }
                else
                {
                    HeadUpBloodMgr.Damage(info.resultValue, actor);
                }
                break;
            case AttackResult.AttackResult_Critical:
                Singleton<GFXPlay>.Instance.Play(actor.gameObject, "E_Critical_Damage_1", string.Empty, 2f, actor.actorView.GetNavMeshAgent().height / 2f, actor.actorView.GetNavMeshAgent().radius / 0.5f);
                HeadUpBloodMgr.CritDamage(info.resultValue, actor);
                break;
            case AttackResult.AttackResult_Miss:
                HeadUpBloodMgr.DodgeDamage(actor);
                break;
            case AttackResult.AttackResult_Immune:
                HeadUpBloodMgr.ImmuneDamage(actor);
                break;
            case AttackResult.AttackResult_Immune_Control:
                HeadUpBloodMgr.ImmuneBuff(actor);
                break;
            case AttackResult.AttackResult_Parry:
                Singleton<GFXPlay>.Instance.Play(actor.gameObject, "E_Damage_1", string.Empty, 2f, actor.actorView.GetNavMeshAgent().height / 2f, actor.actorView.GetNavMeshAgent().radius / 0.5f);
                HeadUpBloodMgr.ParryDamage(info.resultValue, actor);
                break;
            // This result type shows no effect or number, but the hit animation and blink below
            // still run.
            case AttackResult.AttackResult_Sec:
                break;
        }

        if(needBeHit)
        {
            actor.PlayAnim(StateName.StateName_BeHit);
        }

        // Only Mob views blink, for 0.3 seconds.
        Mob mob = actor as Mob;
        if(mob != null)
        {
            mob.Blink(0.3f);
        }

        // Shaking happens only while a replacement material is active.
        if(actor.InReplaceMaterial())
        {
            actor.Shake();
        }
    }

    /// <summary>
    /// Payload: sid. In arenas the focus moves off a dying focused player; then the actor is put
    /// into its death state and its rings, warning range, bullet time and target lock are cleared.
    /// </summary>
    void OnDie(params object[] _objs)
    {
        int sid = (int)_objs[0];
        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnDie not find:" + sid);
            return;
        }
        
        if (actor is Player && Singleton<DungeonMgr>.Instance.IsArena())
        {
            Player die = actor as Player;
            if (Singleton<FocusActor>.Instance.Target == die)
            {
                // A random player from the dying player's group is chosen; Random.Range with int
                // bounds excludes the upper bound, so the index stays within the list. With no
                // players the focus is left unchanged.
                List<Player> playerList = Singleton<ObjectViewMgr>.Instance.GetGroupList<Player>(die.groupType);
                if (playerList.Count > 0)
                {
                    int rd = UnityEngine.Random.Range(0, playerList.Count);
                    Singleton<FocusActor>.Instance.SetTarget(playerList[rd]);
                }
            }
        }

        Mob mob = actor as Mob;
        if(mob != null)
        {
            mob.StopBlink();
        }

        actor.Outline(false);
        // Movement stops and CurAttackName is cleared before the death animation, so no attack
        // name carries past death.
        actor.PlayStopMove();
        actor.CurAttackName = string.Empty;
        actor.PlayAnim(StateName.StateName_Die);
        actor.actorView.HideLifeBar();
        actor.HideWarningRange();
        // isDead is set after the death animation call; OnReBirth with the revive flag is what
        // clears it.
        actor.isDead = true;
        actor.ResetReplaceMaterial();
        actor.ChangeColor(1f,1f,1f);
        // The ring is hidden by the view's group, matching how creation chose attacker or defender
        // rings.
        if (actor.groupType == FightGroupType.FightGroupType_Attacker)
        {
            ActorProjectorMgr.HideAttackerRing(actor.actorView.groupRing);
        }
        else
        {
            ActorProjectorMgr.HideDefenderRing(actor.actorView.groupRing);
        }
        // As in OnBeControlled, bullet time ends only if this actor started it.
        if (actor.timeScaleBehaviour.inBulletTime && actor.timeScaleBehaviour.castSid == sid)
        {
            AnimEventRec realActor = actor.GetComponentInChildren<AnimEventRec>();
            realActor.OnBulletTimeEnd();
        }

        // The target lock is hidden only when it points at the dying sid.
        if(ActorProjectorMgr.targetSid == sid)
        {
            ActorProjectorMgr.HideTargetLock();
        }
    }

    /// <summary>
    /// Payload: sid, revive flag. Revive stops the hit and death animations and clears isDead;
    /// otherwise the actor is stopped and the death animation plays again with its material reset.
    /// </summary>
    void OnReBirth(params object[] _objs)
    {
        int sid = (int)_objs[0];
        bool isRevive = (bool)_objs[1];

        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnReBirth not find:" + sid);
            return;
        }
        if (isRevive)
        {
            actor.actorView.StopAnim(StateName.StateName_BeHit);
            actor.actorView.StopAnim(StateName.StateName_Die);
            actor.isDead = false;
        }
        else
        {
            actor.PlayStopMove();
            actor.CurAttackName = string.Empty;
            actor.PlayAnim(StateName.StateName_Die);
            actor.ResetReplaceMaterial();
        }
    }

    /// <summary>
    /// Payload: sid. Plays the victory animation.
    /// </summary>
    void OnVictory(params object[] _objs)
    {
        int sid = (int)_objs[0];
        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnDie not find:" + sid);
            return;
        }

        actor.PlayAnim(StateName.victory);
    }

    /// <summary>
    /// Payload: sid, flag. True plays the knock-down animation and false stops it, so the two
    /// messages must come in pairs.
    /// </summary>
    void OnKnockDown(params object[] _objs)
    {
        int sid = (int)_objs[0];
        bool isKnockDown = (bool)_objs[1];
        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnDie not find:" + sid);
            return;
        }
        if (isKnockDown)
        {
            actor.PlayAnim(StateName.knockDown);
        }
        else
        {
            actor.actorView.StopAnim(StateName.knockDown);
        }
    }

    /// <summary>
    /// Payload: sid, amount (boxed int), flag. The flag picks one of two displays: true plays the
    /// heal effect without a number, false shows the number without the effect.
    /// </summary>
    void OnHeal(params object[] _objs)
    {
        int sid = (int)_objs[0];
        int injury = (int)_objs[1];
        bool needBeHit = (bool)_objs[2];

        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnHeal not find:" + sid);
            return;
        }
        if(needBeHit)
        {
            Singleton<GFXPlay>.Instance.Play(actor.gameObject, "Aperture", string.Empty, 1f, actor.actorView.GetNavMeshAgent().height / 2f, actor.actorView.GetNavMeshAgent().radius / 0.5f);
        }
        else
        {
            HeadUpBloodMgr.AddBlood(injury, actor);
        }
    }

    /// <summary>
    /// Payload: sid. Plays the energy effect with the same height and radius placement used for hit
    /// effects.
    /// </summary>
    void OnShowEnergyEffect(params object[] _objs)
    {
        int sid = (int)_objs[0];
        Actor actor = Singleton<ObjectViewMgr>.Instance.GetObject<Actor>(sid);
        if(null == actor)
        {
            Debug.LogWarning("OnShowEnergyEffect not find:" + sid);
            return;
        }

        Singleton<GFXPlay>.Instance.Play(actor.gameObject, "Aperture_2", string.Empty, 1f, actor.actorView.GetNavMeshAgent().height / 2f, actor.actorView.GetNavMeshAgent().radius / 0.5f);
    }

    /// <summary>
    /// Payload: effect name, skill info, caster sid, hit callback, end callback. Both the view and
    /// the logic object of the caster are required; the bullet is a new GameObject carrying the
    /// effect and a BulletBasic component that gets the callbacks.
    /// </summary>
    void OnCreatBullet(params object[] _objs)
    {
        string bullet = (string)_objs[0];
        SkillActualInfo info = (SkillActualInfo)_objs[1];
        int sid = (int)_objs[2];
        Action hitEvent = (Action)_objs[3];
        Action endEvent = (Action)_objs[4];

        BaseObject user = Singleton<ObjectViewMgr>.Instance.GetObject(sid);
        BaseFightObj fightUser = Singleton<ObjectControlMgr>.Instance.GetObject(sid);
        if(user == null || fightUser == null)
        {
            return;
        }

        GameObject bulletCb = new GameObject();
        // Spawn height is the caster's position raised by its bone offset; the bullet starts with
        // the caster's facing.
        bulletCb.transform.position = Unity.SetY(user.position, user.position.y + user.GetBoneOffset());

        bulletCb.transform.rotation = user.transform.rotation;
        // An empty effect name logs an error but the bullet is still created, so its callbacks
        // still fire.
        if(bullet != String.Empty)
        {
            Singleton<GFXPlay>.Instance.PlayIgnoreClose(bulletCb, bullet, String.Empty);
        }
        else
        {
            Debug.LogError("飞行子弹 不填特效 你在搞笑！！！！！！！！！！！ skillID:" + info.refSkillInfo.SkillId);
        }
        BulletBasic bulletBasic = bulletCb.AddComponent<BulletBasic>();
        bulletCb.name = bullet;
        bulletBasic.Init(fightUser, info, bullet, hitEvent, endEvent);
    }

    /// <summary>
    /// Payload: sid, effect name, play type as boxed int, bind flag. Normal effects play now;
    /// attack effects are deferred into effectPlayAction and play only if, when invoked, the
    /// current skill's attack or critical phase names this effect.
    /// </summary>
    void OnPlayEffect(params object[] _objs)
    {
        int sid = (int)_objs[0];
        string effectName = (string)_objs[1];
        EffectPlayType type = (EffectPlayType)(int)_objs[2];
        bool bindObj = (bool)_objs[3];

        BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);

        if(obj != null)
        {
            switch(type)
            {
                case EffectPlayType.EffectPlayType_Attack:
                    if(bindObj)
                    {
                        // Assigning replaces any earlier action, so only the most recent attack
                        // effect stays pending. The bound variant attaches the effect to the
                        // object.
                        obj.effectPlayAction = ()=>
                        {
                            // Each check runs when the action is invoked, not now, so it sees
                            // whichever skill is being cast at that time; castSkillId 0 means
                            // nothing is cast and nothing plays.
                            BaseFightObj curObj = Singleton<ObjectControlMgr>.Instance.GetObject(sid);
                            if(curObj == null)
                                return;

                            if(curObj.skillInfoMng.castSkillId == 0)
                                return;

                            RefSkillInfo info = RefSkillInfo.GetRefSkillInfo(curObj.skillInfoMng.castSkillId);
                            if(info == null)
                                return;
                            RefSkillEffect effect = RefSkillEffect.GetSkillEffect(info.EffectId);
                            if(effect == null)
                            {
                                return;
                            }
                            if(effect.AttackPhase != effectName && effect.CritAttackPhase != effectName)
                            {
                                return;
                            }
                            Singleton<GFXPlay>.Instance.Play(obj.gameObject, effectName, String.Empty);
                        };
                    }
                    else
                    {
                        // Same checks as above, but the effect is played at the object's position
                        // instead of attached to it.
                        obj.effectPlayAction = ()=>
                        {
                            BaseFightObj curObj = Singleton<ObjectControlMgr>.Instance.GetObject(sid);
                            if(curObj == null)
                                return;

                            if(curObj.skillInfoMng.castSkillId == 0)
                                return;

                            RefSkillInfo info = RefSkillInfo.GetRefSkillInfo(curObj.skillInfoMng.castSkillId);
                            if(info == null)
                                return;
                            RefSkillEffect effect = RefSkillEffect.GetSkillEffect(info.EffectId);
                            if(effect == null)
                            {
                                return;
                            }
                            if(effect.AttackPhase != effectName && effect.CritAttackPhase != effectName)
                            {
                                return;
                            }
                            Singleton<GFXPlay>.Instance.PlayInPos(obj.gameObject, effectName, String.Empty);
                        };
                    }
                    break;
                case EffectPlayType.EffectPlayType_Normal:
                    if(bindObj)
                    {
                        Singleton<GFXPlay>.Instance.Play(obj.gameObject, effectName, String.Empty);
                    }
                    else
                    {
                        Singleton<GFXPlay>.Instance.PlayInPos(obj.gameObject, effectName, String.Empty);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Payload: sid, effect name. Stops the effect and removes the head-buff entry keyed by the
    /// object's instance ID followed by the effect name.
    /// </summary>
    void OnStopEffect(params object[] _objs)
    {
        int sid = (int)_objs[0];
        string effectName = (string)_objs[1];
        BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
        if(obj != null)
        {
            Singleton<GFXPlay>.Instance.Stop(obj.gameObject, effectName);

            obj.actorView.RemoveBuff(obj.gameObject.GetInstanceID() + effectName);
        }
    }

    /// <summary>
    /// Payload: sid, effect name, position as boxed int, buff time (boxed int). The effect height
    /// follows the position type, its scale follows the object's scale, and head effects are also
    /// listed as head buffs.
    /// </summary>
    void OnPlayBuffEffect(params object[] _objs)
    {
        int sid = (int)_objs[0];
        string effectName = (string)_objs[1];
        EffectPos pos = (EffectPos)(int)_objs[2];
        int buffTime = (int)_objs[3];
        BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
        if(obj == null)
        {
            return;
        }
        // An unlisted position type keeps height 0, the same as the foot position.
        float height = 0;
        switch(pos)
        {
            case EffectPos.EffectPos_Head:
                height = obj.actorView.GetHeight();
                break;
            case EffectPos.EffectPos_Middle:
                height = obj.actorView.GetHeight() / 2f;
                break;
            case EffectPos.EffectPos_Foot:
                height = 0;
                break;
        }
        // The buff time goes in as a string, and the fixed -1f is passed through unchanged.
        Singleton<GFXPlay>.Instance.Play(obj.gameObject, effectName, buffTime.ToString(), -1f, height, obj.scaleValue);

        if(pos == EffectPos.EffectPos_Head)
        {
            // The head-buff key includes the buff time: instance ID, effect name, then time.
            obj.actorView.AddBuff(obj.gameObject.GetInstanceID() + effectName + buffTime.ToString());
        }
    }

    /// <summary>
    /// Payload: sid, r, g, b as boxed floats; the tint is applied to the object.
    /// </summary>
    void OnChangeColor( params object[] _objs )
    {
        int sid = (int)_objs[0];
        float r = (float)_objs[1];
        float g = (float)_objs[2];
        float b = (float)_objs[3];

        BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
        if(obj == null) {
            Debug.LogWarning("OnChangeColor find baseObject fail：" + sid);
            return;
        }
        obj.ChangeColor(r,g,b);
    }

    /// <summary>
    /// Payload: sid, Material. A null material puts back the original material instead of replacing
    /// it.
    /// </summary>
    void OnReplaceMat(params object[] _objs)
    {
        int sid = (int)_objs[0];
        Material mat = (Material)_objs[1];
        BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
        if(obj == null)
        {
            Debug.LogWarning("OnChangeColor find baseObject fail：" + sid);
            return;
        }

        if(mat == null)
        {
            obj.ResetReplaceMaterial();
        }
        else
        {
            obj.ReplaceMaterial(mat);
        }
    }

    /// <summary>
    /// Payload: sid, count, position, arrival callback. Nothing is shown once the current dungeon
    /// has ended; that check runs before the payload is read.
    /// </summary>
    void OnShowGoldCoin(params object[ ] _objs)
    {
        if (Singleton<DungeonMgr>.Instance.CurDungeon != null && Singleton<DungeonMgr>.Instance.CurDungeon.IsEnd())
        {
            return;
        }
        int sid = (int)_objs[0];
        int count = (int)_objs[1];
        Vector3 pos = (Vector3)_objs[2];
        Action _act = (Action)_objs[3];

        BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
        if(obj == null)
        {
            Debug.LogWarning("OnShowGoldCoin null");
            return;
        }
        // Each of count pooled coins starts half a unit above the position and flies to the combat
        // window's gold icon; a coin gets no target when the icon is missing.
        for(int i = 0; i < count; i++)
        {
            GameObject coin = ActorProjectorMgr.GetGoldCoin();
            GoldCoinCtrl coinCtrl = coin.GetComponent<GoldCoinCtrl>();
            if (BaseWindowWrapper<CombatWindow>.instance.sptGoldIcon != null)
            {
                coinCtrl.Init(Unity.SetY(pos, pos.y + .5f), BaseWindowWrapper<CombatWindow>.instance.sptGoldIcon.gameObject, _act);
            }
        }
    }

    /// <summary>
    /// Payload: sid, count, position, callback. The orbs fly to the nearest attacker within
    /// MaxRange of the source object, not to a fixed UI target; with no attacker in range nothing
    /// is shown.
    /// </summary>
    void OnShowBlood(params object[ ] _objs)
    {
        int sid = (int)_objs[0];
        int count = (int)_objs[1];
        Vector3 pos = (Vector3)_objs[2];
        Action _act = (Action)_objs[3];

        BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
        if(obj == null)
        {
            Debug.LogWarning("OnShowGoldCoin null");
            return;
        }

        BaseFightObj userTarget = SkillUtility.GetNearestObj(obj.position, Singleton<ObjectControlMgr>.Instance.attackObjList, PluginSingleton<GeneralDefine>.Instance.MaxRange);
        if(userTarget == null)
        {
            return;
        }
        BaseObject userObj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(userTarget.sid);
        if(userObj == null)
        {
            return;
        }

        // count orbs are taken from the blood pool, each starting half a unit above the position
        // with the same callback.
        for(int i = 0; i < count; i++)
        {
            GameObject coin = ActorProjectorMgr.GetBlood();
            BloodCtrl coinCtrl = coin.GetComponent<BloodCtrl>();
            coinCtrl.Init(Unity.SetY(pos, pos.y + .5f), userObj.gameObject, _act);
        }
    }

    /// <summary>
    /// Same flow as OnShowBlood, with orbs from the energy pool that reuse the BloodCtrl component.
    /// </summary>
    void OnShowEnergy(params object[] _objs)
    {
        int sid = (int)_objs[0];
        int count = (int)_objs[1];
        Vector3 pos = (Vector3)_objs[2];
        Action _act = (Action)_objs[3];

        BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
        if(obj == null)
        {
            Debug.LogWarning("OnShowEnergy null");
            return;
        }

        BaseFightObj userTarget = SkillUtility.GetNearestObj(obj.position, Singleton<ObjectControlMgr>.Instance.attackObjList, PluginSingleton<GeneralDefine>.Instance.MaxRange);
        if(userTarget == null)
        {
            return;
        }
        BaseObject userObj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(userTarget.sid);
        if(userObj == null)
        {
            return;
        }

        for(int i = 0; i < count; i++)
        {
            GameObject coin = ActorProjectorMgr.GetEnergy();
            BloodCtrl coinCtrl = coin.GetComponent<BloodCtrl>();
            coinCtrl.Init(Unity.SetY(pos, pos.y + .5f), userObj.gameObject, _act);
        }
    }

    /// <summary>
    /// Payload: sid. Shows a cast bar and refreshes the active-skill window only for non-attackers
    /// casting an active skill outside arenas; players and arena fights get nothing here.
    /// </summary>
    void OnCastStart (params object[] _objs)
    {
        int sid = (int)_objs[0];
        BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject(sid);
        BaseFightObj baseFightObj = Singleton<ObjectControlMgr>.Instance.GetObject(sid);
        if (obj == null || baseFightObj == null) {
            return;
        }


        if(baseFightObj.fightGroupType != FightGroupType.FightGroupType_Attacker && baseFightObj.IsActiveSkill(baseFightObj.skillInfoMng.castSkillId) && !Singleton<DungeonMgr>.Instance.IsArena())
        {
            // Cast time and icon are looked up by the view object's cardId.
            obj.actorView.lifeBar.StartCastBar(RefAnimationEventStats.GetCastTime (obj.cardId), RefAnimationEventStats.GetSkillIcon (obj.cardId));
            WinMsg.SendMsg(WinMsgType.WinMsgType_RefreshActiveSkill, new object[]{ sid, baseFightObj.RefreshId });
        }

    }

    /// <summary>
    /// Payload: sid, count. Shows count of the five sword child objects and hides the rest; count 3
    /// turns indices 0–2 on and 3–4 off. Counts above 5 go past the list.
    /// </summary>
    void OnShowSword(params object[ ] _objs)
    {
        int sid = (int)_objs[0];
        int count = (int)_objs[1];
        BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
        if(obj == null)
        {
            return;
        }
        int maxSwordCount = 5;
        // The swords are found by child path (actor name, then GameObject_1 to GameObject_5) only
        // on the first call and cached in swordList.
        if(obj.swordList.Count == 0)
        {
            for(int i = 1; i <= maxSwordCount; i++)
            {
                GameObject go = obj.gameObject.GetChildControl<Transform>(obj.GetActorGoName() + "/GameObject_" + i).gameObject;
                obj.swordList.Add(go);
            }
        }
        for(int i = 0; i < count; i++)
        {
            obj.swordList[i].SetActive(true);
        }
        for(int i = count; i < maxSwordCount; i++)
        {
            obj.swordList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Payload: sid, speed (boxed float), handed to the time-scale behaviour with false as second
    /// argument.
    /// </summary>
    void OnAnimSpeedChange(params object[] _objs)
    {
        int sid = (int)_objs[0];
        float animSpeed = (float)_objs[1];

        BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
        if(obj != null)
        {
            obj.timeScaleBehaviour.ChangeSpeed(animSpeed, false);
        }
    }

    /// <summary>
    /// Payload: boss sid. Turns on radial blur, plays the defeat sound, frames the boss, slows game
    /// speed to KillBossTimeScale, and starts the reset after ShowKillBossTime.
    /// </summary>
    void OnShowKillBoss(params object[] _objs)
    {
        int bossId = (int)_objs[0];
        BaseObject bossObj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(bossId);
        if(bossObj == null)
        {
            return;
        }
        DungeonStage.RaidalBlur.IsOpen(true);
        SoundManager.instance.PlaySoundWithName("Boss_defeat");

        //boss位置镜头
        OrbitFollowCameraCtrl cameraCtrl = OrbitFollowCameraCtrl.inst;
        cameraCtrl.ChangeInRealTime(bossObj.transform, PluginSingleton<GeneralDefine>.Instance.KillBossDistance, cameraCtrl.destCameraRotUp, cameraCtrl.destCameraRotSide, PluginSingleton<GeneralDefine>.Instance.ShowKillBossTime, 5f, 2f, 5f, 2f, 5f, 2f, -0.5f);

        //减速效果
        PauseControl.ChangeGameSpeed(PluginSingleton<GeneralDefine>.Instance.KillBossTimeScale);

        // Runs on Launch so the reset happens even though the boss view may be removed meanwhile.
        Launch.Coroutine(ResetShowBoss(PluginSingleton<GeneralDefine>.Instance.ShowKillBossTime));
    }

    /// <summary>
    /// Waits in real time because game speed is slowed; a scaled wait would last longer than
    /// _stopTime.
    /// </summary>
    IEnumerator ResetShowBoss(float _stopTime)
    {
        float startRealTime = Time.realtimeSinceStartup;
        while(Time.realtimeSinceStartup - startRealTime < _stopTime)
        {
            yield return null;
        }
        // Eases speed back up: with KillBossTimeScale 0.2 and curve value 0.5 the speed is 0.2 +
        // 0.8 × 0.5 = 0.6; the finish callback sets 1.
        GuiCurve.StartCurve("fadeout", "RaidalBlurFadeout", 0.2f, 0f, 1f, (_value) =>
        {
            float deltaTimeSpeed = PluginSingleton<GeneralDefine>.Instance.KillBossTimeScale + (1 - PluginSingleton<GeneralDefine>.Instance.KillBossTimeScale) * _value;
            PauseControl.ChangeGameSpeed(deltaTimeSpeed);
        }, () =>
        {
            PauseControl.ChangeGameSpeed(1f);
        });

        // Speed is also set to 1 right after the curve starts, so until the curve's first update
        // the game runs at full speed.
        PauseControl.ChangeGameSpeed(1);
        DungeonStage.RaidalBlur.Fadeout();
        // Waits half a second before moving the camera back; the dungeon is read again afterwards.
        yield return new WaitForSeconds(.5f);
        // The return move takes KillBossBackTime plus one second.
        float showTime = PluginSingleton<GeneralDefine>.Instance.KillBossBackTime + 1f;
        OrbitFollowCameraCtrl cameraCtrl = OrbitFollowCameraCtrl.inst;
        // PVP dungeons keep the boss camera; other dungeons are cast to NormalDungeon to get the
        // camera anchor.
        if(Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.DungeonType_PVP)
        {
            yield break;
        }
        Transform targetTransfrom = ( ( NormalDungeon ) Singleton<DungeonMgr>.Instance.CurDungeon ).GetCameraOffsetGo().transform;
        cameraCtrl.ChangeInRealTime(targetTransfrom, PluginSingleton<GeneralDefine>.Instance.KillBossDistance, cameraCtrl.destCameraRotUp, cameraCtrl.destCameraRotSide, showTime, 5f, 2f, 5f, 2f, 5f, 2f, -0.5f);
    }

       /// <summary>
       /// Payload: sid, camera flag. Outside PVP, stores the camera's current values in
       /// skillResetHandle, switches to the skill view, and starts a coroutine that puts the camera
       /// back; attacker casters also play their model's skill sound.
       /// </summary>
       void OnShowActiveSkill(params object[ ] _objs)
       {
               if(Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.DungeonType_PVP)
               {
                     return;
               }
               int sid = ( int ) _objs[0];
               bool isChangeCamera = ( bool ) _objs[1];
               BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
               if(obj == null) {
                     return;
               }
               // A pending reset from an earlier skill runs first, so the values saved below are
               // the normal camera rather than an earlier skill's view.
               if(OrbitFollowCameraCtrl.inst.skillResetHandle != null)
               {
                     OrbitFollowCameraCtrl.inst.skillResetHandle();
                     OrbitFollowCameraCtrl.inst.skillResetHandle = null;
               }

               // The shake parent is turned to the caster's yaw plus 90 degrees, so shakes line up
               // with the caster's facing.
               Singleton<DungeonMgr>.Instance.CurDungeon.shakeGoParent.transform.eulerAngles = new Vector3(0, obj.transform.eulerAngles.y + 90f, 0);

               float curCameraDistance = OrbitFollowCameraCtrl.inst.destDistance;
               float curCameraRotUp = OrbitFollowCameraCtrl.inst.destCameraRotUp;
               Transform curTarget = OrbitFollowCameraCtrl.inst.traceTarget;
               // In Leader dungeons the values to restore are MediumCameraDistance and the focus
               // target rather than the live camera values.
               if(Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.DungeonType_Leader)
               {
                     curCameraDistance = PluginSingleton<GeneralDefine>.Instance.MediumCameraDistance;
                     curTarget = Singleton<FocusActor>.Instance.Target.transform;
               }

               // Arenas only move the camera target to the caster and ignore the camera flag;
               // elsewhere the flag decides whether distance, angle, offset and (per
               // SkillCameraToCast) target change.
               if(Singleton<DungeonMgr>.Instance.IsArena())
               {
                     OrbitFollowCameraCtrl.inst.traceTarget = obj.transform;
                     OrbitFollowCameraCtrl.inst.moveDampingDuration = PluginSingleton<GeneralDefine>.Instance.SkillMoveDampingDuration;
               }
               else if(isChangeCamera)
               {
                     OrbitFollowCameraCtrl.inst.destDistance = PluginSingleton<GeneralDefine>.Instance.SkillDistance;
                     OrbitFollowCameraCtrl.inst.destCameraRotUp = PluginSingleton<GeneralDefine>.Instance.SkillRotUp;

                     if ( PluginSingleton<GeneralDefine>.Instance.SkillCameraToCast )
                     {
                         OrbitFollowCameraCtrl.inst.traceTarget = obj.transform;
                     }
                     OrbitFollowCameraCtrl.inst.offset = new Vector3(0, PluginSingleton<GeneralDefine>.Instance.SkillOffsetY, 0);
               }
               // The closure holds the values taken before the changes above, so running it
               // restores the earlier view.
               OrbitFollowCameraCtrl.inst.skillResetHandle = ()=>
               {
                     ResetSkillFoucs(isChangeCamera, curCameraDistance, curCameraRotUp, curTarget);
               };

               // The reset waits in ResetSkillFocus; the sound lookup below runs without waiting
               // for it.
               Launch.Coroutine(ResetSkillFocus(obj));

               
               BaseFightObj fightObj = Singleton<ObjectControlMgr>.Instance.GetObject(sid); 
               if ( fightObj == null ) {
                   return ;
               }
               // Only the attacker side plays skill sounds; an empty sound name plays nothing.
               if ( fightObj.fightGroupType == FightGroupType.FightGroupType_Defender ) {
                   return ;
               }
               RefCard refCard = RefCard.GetCardData ( fightObj.cardId );
               if ( refCard == null ) {
                   return ;
               }
               RefModel refModel = RefModel.GetModel ( refCard.ModelID );
               if ( refModel == null ) {
                   return ;
               }

               if ( refModel.SkillSound == string.Empty ) {
                   return ;
               }
               SoundManager.instance.PlaySound ( refModel.SkillSound );

         }

        /// <summary>
        /// Waits one scaled second and then until the caster's bullet time ends, then runs whatever
        /// reset handle is current and clears it. If a newer skill replaced the handle, that newer
        /// handle runs.
        /// </summary>
        IEnumerator ResetSkillFocus(BaseObject baseObj)
        {
               yield return new WaitForSeconds(1);
               
               while( baseObj.timeScaleBehaviour.inBulletTime)
               {
                     yield return null;
               }

               if(OrbitFollowCameraCtrl.inst.skillResetHandle != null)
               {
                     OrbitFollowCameraCtrl.inst.skillResetHandle();
                     OrbitFollowCameraCtrl.inst.skillResetHandle = null;
               }

        }

        /// <summary>
        /// Restores what OnShowActiveSkill changed: in arenas the target goes back to the arena
        /// anchor with the normal damping; elsewhere, when the camera flag was set, distance,
        /// angle, target (per SkillCameraToCast) and a zero offset.
        /// </summary>
        void ResetSkillFoucs(bool isChangeCamera, float curDistance, float curRotUp, Transform curTarget)
        {
               // Skipped when the dungeon is already gone, as can happen when the handle fires
               // after the fight ends.
               if ( Singleton<DungeonMgr>.Instance.CurDungeon == null ) {
                        return ;
               }
               if ( Singleton<DungeonMgr>.Instance.IsArena() )
               {
                     OrbitFollowCameraCtrl.inst.traceTarget = (( ArenaDungeon ) Singleton<DungeonMgr>.Instance.CurDungeon).cameraOffsetGo.transform;
                     OrbitFollowCameraCtrl.inst.moveDampingDuration = PluginSingleton<GeneralDefine>.Instance.MoveDampingDuration;
               }
               else if(isChangeCamera)
               {
                     OrbitFollowCameraCtrl.inst.destDistance = curDistance;
                     OrbitFollowCameraCtrl.inst.destCameraRotUp = curRotUp;
                     if(PluginSingleton<GeneralDefine>.Instance.SkillCameraToCast)
                     {   
                           OrbitFollowCameraCtrl.inst.traceTarget = curTarget;
                     }
                     OrbitFollowCameraCtrl.inst.offset = Vector3.zero;
               }
        }

        /// <summary>
        /// Payload: boss sid. Points an indicator from the current focus target to the boss; needs
        /// both to exist.
        /// </summary>
        void OnBossDungeonStart(params object[ ] _objs)
        {
               int bossId = ( int ) _objs[0];
               BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(bossId);
               ActorProjectorMgr.SetPointToBoss(Singleton<FocusActor>.Instance.Target.gameObject, obj.gameObject);
        }

        /// <summary>
        /// Hides the boss pointer when the boss appears.
        /// </summary>
        void OnBossAppear(params object[ ] _objs)
        {
            ActorProjectorMgr.HidePointToBoss();
        }

        /// <summary>
        /// Sends each attacker's team skill text back through Send, which OnShowTeamSkillDesc shows
        /// on that attacker's life bar; attackers must be PlayerFightObj.
        /// </summary>
        void OnBeginCombat(params object[ ] _objs)
        {
            foreach(BaseFightObj attacker in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
            {
                if(attacker != null)
                {
                    Send.SendMsg(SendType.ShowTeamSkillDesc, new object[] { attacker.sid, ( ( PlayerFightObj ) attacker ).TeamSkillDesc() });
                }
            }
        }

        //守护神技能动作播放
        void OnPlayGuardianSkill (params object[] _objs)
        {
            // Plays the skill on every guardian in the view manager's guardian list, skipping null
            // entries.
            for (int i = 0; i < Singleton<ObjectViewMgr>.Instance.guardianViewList.Count; i++) {
                GuardianObject guardianObject = Singleton<ObjectViewMgr>.Instance.guardianViewList[i];
                if (guardianObject != null) {
                    guardianObject.PlaySkill();
                }
            }
        }

        /// <summary>
        /// Payload: sid, text; shown on the object's life bar, and ignored when the object is
        /// missing.
        /// </summary>
        void OnShowTeamSkillDesc(params object[] _objs)
        {
            int sid = (int)_objs[0];
            string teamSkillDesc = (string)_objs[1];
            BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);

            if(obj == null)
            {
                return;
            }
            obj.actorView.lifeBar.ShowAttribute(teamSkillDesc);
        }

        /// <summary>
        /// Payload: sid, range type as boxed int, start position, cast position, Quaternion, range,
        /// height (boxed ints). Draws the skill area for half a second when the debug flag is on;
        /// the cast position is read but not drawn.
        /// </summary>
        void OnDrawSkillRange(params object[] _objs)
        {
            if(!DebugScene.ShowSkillRange)
                return;

            int sid = (int)_objs[0];
            RangeType type = (RangeType)(int)_objs[1];
            Vector3 _rangeBeginPos = (Vector3)_objs[2];
            Vector3 _castPos = (Vector3)_objs[3];
            Quaternion _quaternion = (Quaternion)_objs[4];
            int range = (int)_objs[5];
            int curHeight = (int)_objs[6];

            BaseObject obj = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(sid);
            if(obj == null)
                return;

            // A LineRenderer is added the first time and reused afterwards, 0.1 wide.
            LineRenderer lineRender = obj.gameObject.GetComponent<LineRenderer>();
            if(lineRender == null)
            {
                lineRender = obj.gameObject.AddComponent<LineRenderer>();
                lineRender.SetWidth(.1f, .1f);
            }

            List<Vector3> drawPos;
            switch(type)
            {
                case RangeType.RangeType_Cir:
                    // Range is in hundredths, scaled by FixCastDisFactor: 250 with a factor of 1
                    // gives a radius of 2.5.
                    drawPos = GetCircleDraw(_rangeBeginPos, range / 100f * PluginSingleton<GeneralDefine>.Instance.FixCastDisFactor);
                    break;
                case RangeType.RangeType_Rec:
                    // The rectangle uses range as width and curHeight as forward length, both in
                    // hundredths.
                    drawPos = GetLineDraw(_rangeBeginPos, _quaternion, range / 100f * PluginSingleton<GeneralDefine>.Instance.FixCastDisFactor, curHeight / 100f * PluginSingleton<GeneralDefine>.Instance.FixCastDisFactor);
                    break;
                case RangeType.RangeType_Sec:
                    // For a sector curHeight is passed unscaled, as the angle in degrees.
                    drawPos = GetSectorDraw(_rangeBeginPos, _quaternion, range / 100f * PluginSingleton<GeneralDefine>.Instance.FixCastDisFactor, curHeight);
                    break;
                default:
                    drawPos = new List<Vector3>();
                    break;
            }

            lineRender.SetVertexCount(drawPos.Count);
            int i = 0;
            foreach(Vector3 pos in drawPos)
            {
                // Every point is lifted half a unit so the lines are drawn above the ground.
                lineRender.SetPosition(i, Unity.SetY(pos, pos.y + .5f));
                i++;
            }
            // Runs on the object, so clearing stops if the object is destroyed first; the vertex
            // count is reset to hide the lines rather than removing the component.
            obj.StartCoroutine(HideDrawRange(lineRender));
        }

        IEnumerator HideDrawRange(LineRenderer lineRender)
        {
            yield return new WaitForSeconds(.5f);
            // Unity's bool check on an object is false once it is destroyed, so a renderer
            // destroyed during the wait is skipped.
            if(lineRender)
            {
                lineRender.SetVertexCount(0);
            }
        }

        /// <summary>
        /// 圆形范围标线绘制
        /// </summary>
        /// <param name="_rangeBeginPos">圆心</param>
        /// <param name="_radius">半径</param>
        /// <returns>绘制标线坐标</returns>
        List<Vector3> GetCircleDraw(Vector3 _rangeBeginPos, float _radius)
        {
            // Returns nine points: an octagon around the centre with the first point repeated so
            // the line closes. Diagonal points use radius × √2/2 on both axes, so a radius of 2
            // gives offsets of about 1.414.
            List<Vector3> drawPoss = new List<Vector3>();
            float radius = ( Mathf.Sqrt(2) / 2 ) * _radius;
            drawPoss.Add(new Vector3(_rangeBeginPos.x + _radius, _rangeBeginPos.y, _rangeBeginPos.z));
            drawPoss.Add(new Vector3(_rangeBeginPos.x + radius, _rangeBeginPos.y, _rangeBeginPos.z + radius));
            drawPoss.Add(new Vector3(_rangeBeginPos.x, _rangeBeginPos.y, _rangeBeginPos.z + _radius));
            drawPoss.Add(new Vector3(_rangeBeginPos.x - radius, _rangeBeginPos.y, _rangeBeginPos.z + radius));
            drawPoss.Add(new Vector3(_rangeBeginPos.x - _radius, _rangeBeginPos.y, _rangeBeginPos.z));
            drawPoss.Add(new Vector3(_rangeBeginPos.x - radius, _rangeBeginPos.y, _rangeBeginPos.z - radius));
            drawPoss.Add(new Vector3(_rangeBeginPos.x, _rangeBeginPos.y, _rangeBeginPos.z - _radius));
            drawPoss.Add(new Vector3(_rangeBeginPos.x + radius, _rangeBeginPos.y, _rangeBeginPos.z - radius));
            drawPoss.Add(new Vector3(_rangeBeginPos.x + _radius, _rangeBeginPos.y, _rangeBeginPos.z));
            return drawPoss;
        }
        /// <summary>
        /// 矩形范围绘制
        /// </summary>
        /// <param name="_startPos">出发坐标</param>
        /// <param name="_rotation">旋转向量</param>
        List<Vector3> GetLineDraw(Vector3 _startPos, Quaternion _rotation, float _width, float _height)
        {
            // The start point is the middle of the near edge: width spreads left and right of it
            // and height runs forward, all turned by _rotation.
            float halfWidth = _width / 2;
            Vector3 beginLeftPos;
            beginLeftPos = _startPos + (_rotation * Vector3.left) * halfWidth;
            Vector3 beginRightPos = _startPos + (_rotation * Vector3.right) * halfWidth;
            Vector3 endLeftPos = beginLeftPos + (_rotation * Vector3.forward) * _height;
            Vector3 endRightPos = beginRightPos + (_rotation * Vector3.forward) * _height;

            // Five points trace left near, left far, right far, right near, and back to the start
            // to close the outline.
            List<Vector3> focusDraw = new List<Vector3>();
            focusDraw.Add(beginLeftPos);
            focusDraw.Add(endLeftPos);
            focusDraw.Add(endRightPos);
            focusDraw.Add(beginRightPos);
            focusDraw.Add(beginLeftPos);

            return focusDraw;
        }

        /// <summary>
        /// 扇形范围绘制
        /// </summary>
        /// <param name="_startPos">出发点坐标</param>
        /// <param name="_rotation">旋转向量</param>
        /// <param name="_radius">半径</param>
        /// <param name="_angle">角度</param>
        List<Vector3> GetSectorDraw(Vector3 _startPos, Quaternion _rotation, float _radius, float _angle)
        {
            // Half the angle in radians: 90 degrees gives π/4, so the edges sit 45 degrees either
            // side of forward.
            float angle = (_angle / 2) * Mathf.PI / 180;
            float beginLeftY = (_radius) * Mathf.Sin(angle);
            float beginLeftX = (_radius) * Mathf.Cos(angle);

            // The two arc points sit halfway to each edge (22.5 degrees for a 90-degree sector),
            // roughing out the arc with the forward tip.
            float halfAngle = angle / 2;
            float arcBeginLeftY = (_radius) * Mathf.Sin(halfAngle);
            float arcBeginLeftX = (_radius) * Mathf.Cos(halfAngle);

            // Left and right points share the same sine and cosine lengths and differ only in
            // direction, which keeps the sector symmetric about forward.
            Vector3 beginLeftPos = _startPos + (_rotation * Vector3.left) * beginLeftY + (_rotation * Vector3.forward) * beginLeftX;
            Vector3 arcBeginLeftPos = _startPos + (_rotation * Vector3.left) * arcBeginLeftY + (_rotation * Vector3.forward) * arcBeginLeftX;
            Vector3 beginRightPos = _startPos + (_rotation * Vector3.right) * beginLeftY + (_rotation * Vector3.forward) * beginLeftX;
            Vector3 arcBeginRightPos = _startPos + (_rotation * Vector3.right) * arcBeginLeftY + (_rotation * Vector3.forward) * arcBeginLeftX;
            Vector3 centerPos = _startPos + (_rotation * Vector3.forward) * _radius;

            // Seven points: start, left edge, left arc, forward tip, right arc, right edge, and
            // the start again to close the fan.
            List<Vector3> drawPoss = new List<Vector3>();
            drawPoss.Add(_startPos);
            drawPoss.Add(beginLeftPos);
            drawPoss.Add(arcBeginLeftPos);
            drawPoss.Add(centerPos);
            drawPoss.Add(arcBeginRightPos);
            drawPoss.Add(beginRightPos);
            drawPoss.Add(_startPos);

            return drawPoss;
        }
}
