/*
 * Runs a boss fight on top of the normal dungeon flow. After the base coroutines create the player
 * team and the mobs, it spawns one boss from the boss-level row with a carried-over HP, adjusts
 * the player AI and gives bonus skills to featured heroes. When the fight ends it reports the drop
 * in boss HP as damage dealt. The HP passed to the constructor is both the spawn HP and the
 * baseline for that damage, so CreatBoss must run before SendWinMsg or SendLostMsg.
 * ResetDefaultCamera waits out the boss show time, puts the camera back on the default fields and
 * then announces the boss start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using core;

public class BossDungeon : NormalDungeon {
	public BaseFightObj bossObj;
	
	/// <summary>
	/// The boss's starting HP, raised to at least 1 in CreatBoss. The boss's current HP is later
	/// subtracted from it to get the damage that is reported.
	/// </summary>
	protected float curBossHp;
	protected int bossLevel;
	
	public float defaultCameraDistance;
	public float defaultCameraSide;
	public float defaultCameraUp;

    public BossDungeon(float _curBossHp, int _bossLevel) {
		dungeonType = DungeonType.BossDungeon;
		// This may be zero or negative, because CreatBoss clamps it to 1 before applying it.
		this.curBossHp = _curBossHp;
		extraNum = 1;
		this.bossLevel = _bossLevel;
	}
	
	/// <summary>
	/// dungeonId must already be set, because bossId is read from the boss-level row for that
	/// dungeon.
	/// </summary>
	protected override void GetBossId(){
        RefBossLevel refData = RefBossLevel.GetRefBossLevel(dungeonId);
        bossId = refData.BOSSID;

    }

	protected override IEnumerator CreatBattleTeam(List<CardInfo> players, FightGroupType _groupType)
	{
		// The base team must be fully created first, because the loop below reads the objects it
		// adds to attackObjList.
		yield return CoDelegator.Coroutine(base.CreatBattleTeam(players, _groupType));
		// The casts need every entry to be a player object with PlayerAI, or they throw. All
		// members follow the leader, and only the leader stops helping attack targets.
		foreach (BaseFightObj obj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values)
		{
            ((PlayerAI)obj.ai).followLeader = true;
            if (((PlayerFightObj)obj).IsLeader)
			{
				obj.ai.helpAttackTarget = false;
			}
            AddDoubleDamage(obj);
        }
    }
    /// <summary>
    /// 世界boss双倍伤害
    /// </summary>
    /// <param name="obj"></param>
    protected virtual void AddDoubleDamage(BaseFightObj obj) {
        // Cards with no table data get no bonus.
        RefCard refCard = RefCard.GetCardData(obj.cardId);

        if (refCard == null) {
            return;
        }
        core.TrialHeroInfo.data dobleData = Singleton<BossLevelMgr>.Instance.GetDoubleCardInfo();

        // A card matches a featured hero by its own ID or by its ConnectionID. A weekly match adds
        // the weekly skill and its birth buff, and a daily match below does the same with a daily
        // skill, so one card can get both.
        if (refCard.ID == dobleData.weeklyHeroRefId || refCard.ConnectionID == dobleData.weeklyHeroRefId) {
            int skillId = RefWorldBoss.GetWeeklySkillId(dobleData.weeklyHeroRefId);
            obj.skillInfoMng.AddOneSkill(skillId, 1);
            obj.skillInfoMng.CreatBrithBuff(skillId, 1, false);
        }

        if (refCard.ID == dobleData.dailyHeroRefId_1 || refCard.ID == dobleData.dailyHeroRefId_2 || refCard.ID == dobleData.dailyHeroRefId_3
            || refCard.ConnectionID == dobleData.dailyHeroRefId_1 || refCard.ConnectionID == dobleData.dailyHeroRefId_2 || refCard.ConnectionID == dobleData.dailyHeroRefId_3) {
            // The daily skill is looked up from the daily hero ID that the card matched.
            int dailyHeroId = (refCard.ID == dobleData.dailyHeroRefId_1 || refCard.ConnectionID == dobleData.dailyHeroRefId_1) ? dobleData.dailyHeroRefId_1
                : (refCard.ID == dobleData.dailyHeroRefId_2 || refCard.ConnectionID == dobleData.dailyHeroRefId_2) ? dobleData.dailyHeroRefId_2 : dobleData.dailyHeroRefId_3;
            int skillId = RefWorldBoss.GetDailySkillId(dailyHeroId);
            obj.skillInfoMng.AddOneSkill(skillId, 1);
            obj.skillInfoMng.CreatBrithBuff(skillId, 1, false);
        }
    }

    protected override IEnumerator CreatMob()
	{
		// Normal mobs are created first. The boss is added after them and counts as one step of
		// creation progress.
		yield return CoDelegator.Coroutine(base.CreatMob());
		CreatBoss();
		AddCreatProgress();
		yield return null;
	}
	
	protected virtual void CreatBoss(){
        RefBossLevel refData = RefBossLevel.GetRefBossLevel(dungeonId);
        BossFightObj obj = new BossFightObj();
        obj.Init(Singleton<SidCreatMgr>.Instance.GetSid(), refData.BOSSID);
        obj.isBoss = true;
        obj.level = bossLevel;
        obj.AddBossGrow(refData);

        // The boss's spawn point and facing are both looked up by the row's BossBirthPos name
        // within this dungeon.
        Vector3 pos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(dungeonId, refData.BossBirthPos);
        
		Vector3 euler = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, refData.BossBirthPos);
		Singleton<ObjectControlMgr>.Instance.AddObj(obj, FightGroupType.RIGHT, true);
		Send.SendMsg(SendType.CreatMob, new object[]{obj.sid, obj.cardId, pos, true, euler});
		// A stored HP of 0 or less becomes 1 (for example 0 → 1), so the boss spawns alive. The
		// clamped value is also the damage baseline.
		curBossHp = Mathf.Max(curBossHp, 1);
		obj.CurHP = curBossHp;
		bossObj = obj;

		// The boss id and max HP are kept as check values and sent with the fight result.
		checkBossId = refData.BOSSID;
		checkBossHp = (int)obj.MaxHP;
	}
	
	protected override void SendWinMsg()
	{
		if (hasSend)
			return;
		if (bossObj == null)
		{
			Debug.LogError("bossObj is null");
			return;
		}
		// Damage is the absolute HP drop: a start of 5000 and an end of 3200 sends 1800. The same
		// report is sent on a loss.
		Singleton<CombatMgr>.Instance.SendCommitBossFight((int)Mathf.Abs(bossObj.CurHP - curBossHp), checks,
			checkBossId, checkBossHp);
	}
	
	protected override void SendLostMsg()
	{
		if (hasSend)
			return;
		if (bossObj == null)
		{
			Debug.LogError("bossObj is null");
			return;
		}
		Singleton<CombatMgr>.Instance.SendCommitBossFight((int)Mathf.Abs(bossObj.CurHP - curBossHp), checks,
			checkBossId, checkBossHp);
	}

	public void ResetDefaultCamera(){
		Launch.Coroutine(ResetCamera());
	}
	
	private IEnumerator ResetCamera(){
		// Waits out the boss show time before the camera goes back to the focused actor.
		yield return new WaitForSeconds(PluginSingleton<GeneralDefine>.Instance.BossShowTime);
		if(OrbitFollowCameraCtrl.inst == null){
			Debug.LogError("强退保护, 无bug 无视此报错");
			yield break;
		}
		// FocusActor must have a target at this point.
		OrbitFollowCameraCtrl.inst.traceTarget = Singleton<FocusActor>.Instance.Target.transform;
		OrbitFollowCameraCtrl.inst.destDistance = defaultCameraDistance;
		OrbitFollowCameraCtrl.inst.destCameraRotUp = defaultCameraUp;
		OrbitFollowCameraCtrl.inst.destCameraRotSide = defaultCameraSide;

		// The boss start message is sent only after the camera is restored, and it is not sent at
		// all if the camera controller is gone.
		BossDungeonStart();
	}

	public virtual void BossDungeonStart(){
		// Uses the boss sid, so CreatBoss must have run first.
		Send.SendMsg(SendType.StartBossween, new object[]{bossObj.sid});
	}
}
