/*
 * Runs a tower-defense fight in which three player teams, each tied to a TowerTeamAI at a birth
 * position, defend a gate while mobs spawn in waves and walk a fixed route. Start opens the UI,
 * registers UI request handlers, counts mobs and waves, queues the first wave, creates the gate
 * and then the teams. StartHandle begins the fight, either at once or after the one-time camera
 * tour ends. Each Process frame scales the 3D UI with camera distance, runs the team AIs, releases
 * queued mobs by their delays and counts down to the next wave once the queue is empty. CheckDie
 * wins when kills reach the mob total and loses when the gate falls or one attacker is left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 异民族罪攻塔ai
/// </summary>
public class DefenseTDDungeon : BaseDungeon {
	/// <summary>
	/// Stays true until StartTourCamera saves the flag for this player ID, so the tour plays once
	/// per saved flag.
	/// </summary>
	public bool NeedTour;

	/// <summary>
	/// Position names split from the birth string in Init. The index z of each name also indexes
	/// the three-entry TeamType array in CreatPlayer, so at most three names fit.
	/// </summary>
	private string[] towerBirhPos;
	//防守位
	private List<TowerTeamAI> towerTeamList = new List<TowerTeamAI>();

	//刷怪计时器
	private float lastMobTime;
	//敌人等待刷新列表
	private Dictionary<int, RefRefreshMob> waitRefreshList = new Dictionary<int, RefRefreshMob>();
	//总波数
	private int totalWave;
	//当前波数
	private int curWave;
	//总存活怪物数量
	private int totalMobNum;
	//当前存活怪物数量
	private int curMobNum;
	//本关卡已杀怪物数量
	private int killMobNum;
	//当前波数等待时间
	private float waveWaitTime = PluginSingleton<GeneralDefine>.Instance.TDWaveTime;
	//波数等待时间
	private float waveCurTime;

	//敌人移动目标点
	private List<Vector3> movePosList = new List<Vector3>();

	//cameraOffsetGo
	private GameObject cameraOffsetGo;

	//塔的citycard
	private int gateCardId;
	/// <summary>
	/// The gate the teams defend. Its death fails the fight in CheckDie.
	/// </summary>
	private TowerGateFightObj gateFightObj;

	/// <summary>
	/// Set while the camera tour runs. Process calls StartHandle once the camera reports that the
	/// tour is over.
	/// </summary>
	private bool inTour;
	
	/// <summary>
	/// Copies of the constructor's lists with matching entries removed by Predicate, so the
	/// caller's lists are left as they were.
	/// </summary>
	private List<CardInfo> teamOne;
	private List<CardInfo> teamTwo;
	private List<CardInfo> teamThree;

	/// <summary>
	/// Sent to the guild TD manager when the fight is won.
	/// </summary>
	private int refMineId;
	
	//上一次摄像机拉近的值
	private float lastCameraDest;

	//战场中心点
	private Vector3 centerPos = Vector3.zero;
	
	public DefenseTDDungeon
		(int _gateCardId, List<CardInfo> _teamOne, List<CardInfo> _teamTwo, List<CardInfo> _teamThree, int _refMineId) {
		gateCardId = _gateCardId;
		refMineId = _refMineId;
		dungeonType = DungeonType.TD;
		
		teamOne = new List<CardInfo>(_teamOne);
		teamOne.RemoveAll(Predicate);
		teamTwo = new List<CardInfo>(_teamTwo);
		teamTwo.RemoveAll(Predicate);
		teamThree = new List<CardInfo>(_teamThree);
		teamThree.RemoveAll(Predicate);
		// The key is the player ID plus a fixed suffix, so each player ID keeps its own tour flag.
		NeedTour = !LocalSave.GetBool(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + "DefenseTDTour");
	}

	public override void Init(int _levelId, string _staticPos, string _birthPos){
		base.Init(_levelId, _staticPos, _birthPos);
		// Each ';'-separated piece is a position name that is resolved to a world position per
		// tower.
		this.towerBirhPos = _birthPos.Split(';');
	}

	public override IEnumerator Start(){
		//进入loading界面
		yield return CoDelegator.Coroutine(base.Start());
		//显示UI
		BaseWindowWrapper<TDCombatWindow>.instance.InitCombatWindow(teamOne, teamTwo, teamThree);
		BaseWindowWrapper<TDCombatWindow>.instance.DoOpen();
		//摄像机中心点初始化
		cameraOffsetGo = new GameObject();
		cameraOffsetGo.name = "cameraOffsetGo";
		// CreatBattleTeam reports one progress step per player it creates.
		totalCreatNum = teamOne.Count + teamTwo.Count + teamThree.Count;
		InitMsg();
		InitMovePosList();
		// Totals are counted before RefreshNextMob queues the first wave, and the gate is created
		// before the player teams.
		StatMobInfo();
		RefreshNextMob();
		CreatOther();
		
		GameObject collider = GameObject.Find("G_Collider");
		
		// Flattened to y=0 so it can serve as the centre that limits camera drags. This needs an
		// object named G_Collider in the scene.
		centerPos = collider.transform.position.SetY(0.0f);
		//创建人物fightObj
		yield return CoDelegator.Coroutine(CreatPlayer());
		// With a tour pending, the start waits until StartTourCamera runs and the tour ends;
		// Process then calls StartHandle.
		if(!NeedTour){
			StartHandle();
		}
	}
	
	public override void OnEnd(){
		base.OnEnd();
		ClearMsg();
		//关闭range
		for(int i = 0; i < towerTeamList.Count; i++){
			TowerTeamAI _teamAI = towerTeamList[i];
			if(_teamAI != null){
				_teamAI.HideRangeGo();
			}
		}
		//清理towerTeamList
		towerTeamList.Clear();
	}

	/// <summary>
	/// Must stay paired with ClearMsg, which unregisters the same five handlers in OnEnd.
	/// </summary>
	private void InitMsg(){
		//波数快速刷新事件
		Req.RegisterMsg(ReqType.TDQuickWave, OnQuickWave);
		//镜头聚焦某个防守位事件
		Req.RegisterMsg(ReqType.TDFocusOnTower, OnReqFocusTower);
		//镜头选择视图事件
		Req.RegisterMsg(ReqType.TDShowAll, OnShowAll);

		Req.RegisterMsg(ReqType.TDTeamMove, OnReqTowerTeamMove);

		Req.RegisterMsg(ReqType.TDCameraMove, OnReqTowerCameraMove);
	}
	
	private void ClearMsg(){
		//波数快速刷新事件
		Req.UnregisterMsg(ReqType.TDQuickWave, OnQuickWave);
		//镜头聚焦某个防守位事件
		Req.UnregisterMsg(ReqType.TDFocusOnTower, OnReqFocusTower);
		//镜头选择视图事件
		Req.UnregisterMsg(ReqType.TDShowAll, OnShowAll);

		Req.UnregisterMsg(ReqType.TDTeamMove, OnReqTowerTeamMove);

		Req.UnregisterMsg(ReqType.TDCameraMove, OnReqTowerCameraMove);
	}

	IEnumerator CreatPlayer() {
		TeamType[] TeamTypeList = new TeamType[]{TeamType.TD_Left, TeamType.TD_Mid, TeamType.TD_Right};
		// Index z chooses team one, two or three and its TeamType. Each team is fully created
		// before the next one starts.
		for (int z = 0; z < towerBirhPos.Length; z++) {
			string towerPos = towerBirhPos[z];
			TowerTeamAI _teamAi = new TowerTeamAI(towerPos, PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(dungeonId, towerPos));
			towerTeamList.Add(_teamAi);
			List<CardInfo> battleTeam = null;
        		
			switch (z) {
				case 0:
					battleTeam = teamOne;
					break;
				case 1:
					battleTeam = teamTwo;
					break;
				case 2:
					battleTeam = teamThree;
					break;
				default :
					break;
			}
			yield return CoDelegator.Coroutine(CreatBattleTeam(battleTeam, _teamAi, TeamTypeList[z]));
		}
	}

	/// <summary>
	/// Stand slots come from each card's rank in a copy sorted by SortByStandId. The order of
	/// players decides the leader and teamIndex.
	/// </summary>
	IEnumerator CreatBattleTeam(List<CardInfo> players, TowerTeamAI towerTeam, TeamType teamType) {
		int LENGTH = players.Count;
		List<CardInfo> sortList = new List<CardInfo>(players.ToArray());
		sortList.Sort(SortByStandId);
		
		Vector3 centerPos = towerTeam.towerPos;
		
		for (int i = 0; i < LENGTH; i++) {
			CardInfo cardInfo = players[i];
			if (cardInfo == null) {
				continue;
			}
			// A card that sorts third gets standId 2.
			int standId = sortList.IndexOf(cardInfo);

			// Only index 0 sets the team skill. All three teams use the LEFT group, so each later
			// team's first card replaces the value set by the earlier one.
			if(i == 0) {
				int getTeamSkillId = cardInfo.cardData.LeaderSkillID;
				Singleton<ObjectControlMgr>.Instance.SetTeamSkillId(FightGroupType.LEFT, getTeamSkillId, cardInfo.leaderSkillLv);
			}
			int teamSkillId = Singleton<ObjectControlMgr>.Instance.GetTeamSkillId(FightGroupType.LEFT);
			int teamSkillLv = Singleton<ObjectControlMgr>.Instance.GetTeamSkillLv(FightGroupType.LEFT);

			TowerPlayerFightObj fightObj = new TowerPlayerFightObj(teamType);
			fightObj.Init(Singleton<SidCreatMgr>.Instance.GetSid(),FightGroupType.LEFT, cardInfo, i, i==0, standId, teamSkillId, teamSkillLv);
			Vector3 euler = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, towerTeam.pos);
			Quaternion dir = Quaternion.Euler(euler);
			// The spawn point is the card's stand slot around the tower position, rotated to that
			// position's stored facing.
			Vector3 creatPos =
				Singleton<ObjectControlMgr>.Instance.GetStandPos(centerPos,
					dir, standId,
					PluginSingleton<GeneralDefine>.Instance.StandRadius);
			Singleton<ObjectControlMgr>.Instance.AddObj(fightObj, FightGroupType.LEFT, true);
			// The player is registered with both the object manager and its tower team, and its AI
			// is linked back to that team.
			towerTeam.AddOnePlayer(fightObj);
			((TowerPlayerAI)fightObj.ai).SetTeamAI(towerTeam);
			Send.SendMsg(SendType.CreatPlayer, new object[]{fightObj.sid, fightObj.cardId, fightObj.teamIndex, creatPos, FightGroupType.LEFT, euler});
			AddCreatProgress();
			// One player is created per frame.
			yield return null;
		}
		yield break;
	}

	#region UpdateMethods
	
	//统计当前关卡本次怪物数量
	private void StatMobInfo(){
		// Each refresh row counts as one mob if its first mob ID exists in the card table.
		// totalWave is the highest CreatWave among the counted rows, but at least 1, so rows in
		// waves 0, 2 and 3 give 3.
		curWave = 0;
		totalWave = 0;
		totalMobNum = 0;
		Dictionary<int, RefRefreshMob> waitDealMobList = PluginSingleton<MobRefreshMgr>.Instance.GetDungeonMob(dungeonId);
        
		foreach (RefRefreshMob refMoster in waitDealMobList.Values) {
			RefCard maMonster = RefCard.GetCardData(refMoster.MobID[0]);
			//怪物表没有该ID的话 不计入怪物数量统计
			if(maMonster == null){
				continue;
			}
          
			totalMobNum++;
          
			totalWave = Mathf.Max(Mathf.Max(refMoster.CreatWave, totalWave), 1);
		}
	}

	private void InitMovePosList(){
		// The route points are in order. The last name is also where CreatOther places the gate.
		string[] specialPlaces = new string[]{"pos_101", "pos_201", "pos_301", "pos_666"};
		for(int i = 0; i < specialPlaces.Length; i ++){
			string posName = specialPlaces[i];
			Vector3 posStart = PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(dungeonId, posName);
			movePosList.Add(posStart);
		}
	}
	
	public override void Process(){
		base.Process();
		// The tour's end is checked before the started guard, because started is still false
		// during the tour.
		if(inTour && !OrbitFollowCameraCtrl.inst.IsInTour()){
			StartHandle();
		}

		if (!started || ended){
			return;
		}
		// Team AIs run before new mobs are released. The wave countdown only advances once the
		// spawn queue is empty.
		UpdateUISize();
		for(int i = 0; i < towerTeamList.Count; i++){
			TowerTeamAI _teamAi = towerTeamList[i];
			_teamAi.Process();
		}
		RefreshCurMob();

		RefreshWaveInfo();
	}

	/*开始关卡*/
	private void StartHandle(){
		// The camera follows cameraOffsetGo, which starts at the first tower. Drags and tower
		// focus move this object rather than the camera, and towerTeamList must have at least one
		// entry.
		OrbitFollowCameraCtrl.inst.SetTraceTarget(cameraOffsetGo.transform, false);
		cameraOffsetGo.transform.position = towerTeamList[0].towerPos;
		inTour = false;
		OrbitFollowCameraCtrl.inst.start = true;
		started = true;
		// Shows wave 1 of totalWave. Later wave changes are sent by RefreshNextMob.
		Send.SendMsg(SendType.ChangeBattleWave, new object[]{1, totalWave});		
	}

	private void UpdateUISize(){
		// Scale stays 1 up to TDUIStandardDis and then falls linearly, clamped to [0, 1]. For
		// example, a standard of 20, a rate of 40 and a distance of 30 give 1 - 10/40 = 0.75.
		if(lastCameraDest != OrbitFollowCameraCtrl.inst.destDistance){
			float newScale = 1f;

			if(OrbitFollowCameraCtrl.inst.destDistance > PluginSingleton<GeneralDefine>.Instance.TDUIStandardDis){
				newScale = 1f - (OrbitFollowCameraCtrl.inst.destDistance - PluginSingleton<GeneralDefine>.Instance.TDUIStandardDis)/PluginSingleton<GeneralDefine>.Instance.TDUIChangeRate;
			}
			//限制UI最大尺寸
			newScale = Mathf.Min(newScale, 1f);
			//限制UI最小尺寸
			newScale = Mathf.Max(newScale, 0f);
			UI3DWidgetManager.GetRoot().transform.localScale = new Vector3(newScale, newScale, newScale);
		}
	}
	
	//开始摄像机运动
	public void StartTourCamera(){
		// The flag is saved when the tour starts, not when it finishes.
		if(NeedTour){
			inTour = true;
			OrbitFollowCameraCtrl.inst.TourCamera("TD");
			LocalSave.SetBool(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + "DefenseTDTour", true);
		}
	}
	
	//刷怪
	private void RefreshCurMob(){
		if(waitRefreshList.Count == 0){
			return;
		}
		// The loop walks a copy because entries are removed from waitRefreshList inside it.
		Dictionary<int, RefRefreshMob> waitDealList = new Dictionary<int, RefRefreshMob>(waitRefreshList);
		Dictionary<int, RefRefreshMob> refreshList = new Dictionary<int, RefRefreshMob>();

		// Each CreatDelay (in ms) counts from the last release or wave start, and every release
		// resets that clock. Delays of 0, 500 and 500 release the first row at once and the others
		// 0.5 s apart. The first row still waiting stops the scan for this frame.
		foreach(KeyValuePair<int, RefRefreshMob> kp in waitDealList){
			float delta = Time.time - lastMobTime;
           
			if(delta >= kp.Value.CreatDelay/1000.0f){
				waitRefreshList.Remove(kp.Key);
				refreshList.Add(kp.Key, kp.Value);
				// Counts mobs released but not yet killed. CheckDie decrements it.
				curMobNum++;
				lastMobTime = Time.time;
			} else {
				break;
			}
		}
		if(refreshList.Count != 0){
			// The released mobs are created over the following frames, one per frame.
			CoDelegator.Coroutine(CreatMobWithList(refreshList));
		}
	}
	
	//波数等待时间计数处理
	private void RefreshWaveInfo(){
		// The countdown runs only after the current wave has fully spawned and while waves remain.
		if(waitRefreshList.Count != 0){
			return;
		}

		if(totalWave < curWave){
			return;
		}

		waveCurTime += Time.deltaTime;
		// Past TDWaveTime, the next wave is queued and -1 goes to the UI. Otherwise the whole
		// seconds left are sent: a 10 s wait with 3.4 s elapsed sends 6.
		if(waveCurTime > waveWaitTime){
			RefreshNextMob();
			waveCurTime = 0;
			Send.SendMsg(SendType.ChangeBattleTime, new object[]{-1});
		} else {
			Send.SendMsg(SendType.ChangeBattleTime, new object[]{(int)(waveWaitTime - waveCurTime)});
		}
	}
	
	//刷新下一批怪物
	private void RefreshNextMob(){
		// curWave is the next wave to look up. Empty waves are skipped by advancing curWave until
		// one has rows; that wave replaces the queue and curWave moves past it. For example,
		// curWave 1 with wave 1 empty and wave 2 filled queues wave 2 and leaves curWave at 3.
		if(totalWave < curWave){
			return;
		}
		for(int i = curWave; i <= totalWave; i++){
			Dictionary<int, RefRefreshMob> nextMob = 
				PluginSingleton<MobRefreshMgr>.Instance.GetDungeonMobWithWave(dungeonId, curWave);
			if(nextMob.Count > 0){
				// The spawn clock restarts here, so the first row's delay counts from the start of
				// the wave.
				lastMobTime = Time.time;
				if(curWave > 0){
					Send.SendMsg(SendType.ChangeBattleWave, new object[]{curWave, totalWave});
				}
				waitRefreshList.Clear();
				foreach(RefRefreshMob refMoster in nextMob.Values){
					waitRefreshList.Add(refMoster.ID, refMoster);
				}
				curWave++;
				break;
			} else {
				curWave++;
			}
		}
	}
	#endregion
	
	IEnumerator CreatMobWithList(Dictionary<int, RefRefreshMob> mobList) {
		foreach (RefRefreshMob temp in mobList.Values) {
			CreatOneMob(temp);
			yield return null;
		}
	}
	
	private void CreatOneMob(RefRefreshMob temp) {
        
		TowerMobFightObj obj = new TowerMobFightObj();
		// One mob ID and one spawn point are picked at random from the row's lists. Integer
		// Random.Range excludes the upper bound, so both lists must be non-empty.
		int mobId = temp.MobID[Random.Range(0, temp.MobID.Count)];
		string createPos = temp.Pos[Random.Range(0, temp.Pos.Count)];
		obj.Init(Singleton<SidCreatMgr>.Instance.GetSid(), mobId, movePosList);
		obj.group = temp.Group;
		obj.isBoss = false;
		obj.RefreshId = temp.ID;
		Vector3 pos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByID(temp.DungeonID, createPos);
		Vector3 euler = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(temp.DungeonID, createPos);
		((TowerMobAI)obj.ai).SetMovePos(movePosList);
		Singleton<ObjectControlMgr>.Instance.AddObj(obj, FightGroupType.RIGHT, true);
		Send.SendMsg(SendType.CreatMob, new object[]{obj.sid, obj.cardId, pos, false, euler});
	}
	
	//波数快速刷新时间
	private void OnQuickWave(object[] _objs){
		// Ignored while the current wave is still spawning. Otherwise the countdown is set to
		// full, so on the next frame the added deltaTime pushes it past the limit and the next
		// wave is queued.
		if(waitRefreshList.Count != 0){
			return;
		}
		waveCurTime = waveWaitTime;
	}
	
	//选择防守位
	private void OnReqFocusTower(object[] _objs){
		// The index must lie within towerTeamList. Any index above 1 uses the third side angle.
		int focusTowerIndex = (int)_objs[0];
		SelectTowerHandle(focusTowerIndex);
	}
	
	private void SelectTowerHandle(int towerIndex){
		cameraOffsetGo.transform.position = towerTeamList[towerIndex].towerPos;
		float focusCameraSideDest = 0.0f;
		switch(towerIndex){
			case 0:
				focusCameraSideDest = PluginSingleton<GeneralDefine>.Instance.TDFocusCameraSideOne;
				break;
			case 1:
				focusCameraSideDest = PluginSingleton<GeneralDefine>.Instance.TDFocusCameraSideTwo;
				break;
			default:
				focusCameraSideDest = PluginSingleton<GeneralDefine>.Instance.TDFocusCameraSideThree;
				break;
		}
		
		OrbitFollowCameraCtrl.inst.destCameraRotSide = focusCameraSideDest;
		OrbitFollowCameraCtrl.inst.destCameraRotUp = PluginSingleton<GeneralDefine>.Instance.TDFocusCameraUp;
		OrbitFollowCameraCtrl.inst.destDistance = PluginSingleton<GeneralDefine>.Instance.TDFocusCameraDistance;
	}
	
	private void OnShowAll(object[] _objs){
		// Toggles between the overview and focus distances. Any other distance switches to the
		// overview.
		if(OrbitFollowCameraCtrl.inst.destDistance == PluginSingleton<GeneralDefine>.Instance.TDAllCameraDistance){
			OrbitFollowCameraCtrl.inst.destDistance = PluginSingleton<GeneralDefine>.Instance.TDFocusCameraDistance;
		} else {
			OrbitFollowCameraCtrl.inst.destDistance = PluginSingleton<GeneralDefine>.Instance.TDAllCameraDistance;
		}
	}

	/// <summary>
	/// A drag target farther than TDCameraLimitRange from the flattened centre is pulled back onto
	/// that circle along the same direction, so range 30 and a target 50 out ends 30 out. The
	/// offset object keeps its own height.
	/// </summary>
	private void OnReqTowerCameraMove(object[] _objs){
		Vector3 dest = (Vector3)_objs[0];
		//移动范围限制
		if(Vector3.Distance(dest.SetY(0.0f), centerPos) > PluginSingleton<GeneralDefine>.Instance.TDCameraLimitRange){
			dest = centerPos + ((dest.SetY(0.0f) - centerPos).normalized * PluginSingleton<GeneralDefine>.Instance.TDCameraLimitRange);
		}
		cameraOffsetGo.transform.position = dest.SetY(cameraOffsetGo.transform.position.y);
	}
	
	/// <summary>
	/// Moves the first tower team, in tower order, whose range contains the clicked ground point
	/// and that still has members. A click outside every range does nothing.
	/// </summary>
	private void OnReqTowerTeamMove(object[] _objs){
		Vector3 dest = (Vector3)_objs[0];
		dest = dest.SetY(0.0f);
		TowerTeamAI towerTeamAI = null;
     
		for(int i = 0; i < towerTeamList.Count; i++){
			TowerTeamAI temp = towerTeamList[i];
			if((Vector3.Distance(dest, temp.towerPos.SetY(0.0f)) <= temp.towerRange)
				&& temp.teamPlayerList.Count > 0){
				towerTeamAI = temp;
				break;
			}
		}
		//点击位置不在任何塔的范围内
		if(towerTeamAI == null){
			return;
		}
		
		// The first remaining member leads. The formation centre comes from the clicked point, the
		// rotation from the leader toward it, and the leader's stand slot.
		BaseFightObj leader = towerTeamAI.teamPlayerList[0];

		Quaternion dir = Singleton<ObjectControlMgr>.Instance.GetStandRotation(leader.position, dest);

		Vector3 center = Singleton<ObjectControlMgr>.Instance.GetStandCenterPos(dest, dir, ((PlayerFightObj)leader).standIndex);
		
		// The leader's distance to the target is passed to every member's FixedTimeMove.
		float sinBetween = Vector3.Distance(leader.position, dest);

		for(int i = 0; i < towerTeamAI.teamPlayerList.Count; i++){
			BaseFightObj _teamObj = towerTeamAI.teamPlayerList[i];
			// Members that are controlled, dead or in an untime check are left in place.
			if(_teamObj.InBeControlled || _teamObj.skillInfoMng.inUntimeCheck || _teamObj.IsDeath()){
				continue;
			}
			// A member mid active skill keeps its cast and queued commands, and the move is pushed
			// behind them. Other members stop casting and clear their queue first.
			if(_teamObj.InAttack && _teamObj.IsActiveSkill(_teamObj.skillInfoMng.castSkillId)){
				Debug.LogWarning("正在放大招 取消会出事哦");
			} else {
				_teamObj.skillInfoMng.CastStop();
				_teamObj.commandMng.Clear();
			}
          
			Vector3 movePos = Singleton<ObjectControlMgr>.Instance.GetStandPos(center, dir, ((PlayerFightObj)_teamObj).standIndex,
				PluginSingleton<GeneralDefine>.Instance.StandRadius);
			_teamObj.commandMng.Push(new Command.FixedTimeMove(movePos, sinBetween));
		}
	}

	private void CreatOther(){
		gateFightObj = new TowerGateFightObj();
		gateFightObj.Init(Singleton<SidCreatMgr>.Instance.GetSid(), gateCardId);
		Singleton<ObjectControlMgr>.Instance.AddObj(gateFightObj, FightGroupType.LEFT, false);
     
		// Placed at pos_666, the same name used as the last route point for mobs.
		Vector3 pos = PluginSingleton<MobRefreshMgr>.Instance.GetPosByName("pos_666");
		Vector3 euler = PluginSingleton<MobRefreshMgr>.Instance.GetEularByID(dungeonId, "pos_666");
		Send.SendMsg(SendType.CreatGate, new object[]{gateFightObj.sid, gateCardId, pos, FightGroupType.LEFT, euler});
	}

	public override void CheckDie(BaseFightObj obj){
		base.CheckDie(obj);
		if (ended){
			return;
		}
		// Only deaths of RoleType.Self objects count. A RIGHT death adds a kill, and reaching
		// totalMobNum wins the fight.
		if (obj.roleType != RoleType.Self){
			return;
		}
		if (obj.fightGroupType == FightGroupType.RIGHT){
			curMobNum--;
			killMobNum++;
			if(killMobNum == totalMobNum){
				Send.SendMsg(SendType.CmdDie, new object[]{obj.sid});
				VictoryHandle();
			}
		} else if (obj.fightGroupType == FightGroupType.LEFT) {
			// Losing the gate fails the fight.
			if(obj.sid == gateFightObj.sid){
				FailHandle();
			}
			// The gate stays in attackObjList, so one entry left means only the gate remains.
			if(!ended && Singleton<ObjectControlMgr>.Instance.attackObjList.Count <= 1){
				FailHandle();
			}
			// The dead member is removed from its tower team. When a team empties, the UI is told
			// that tower index fell, and OnReqTowerTeamMove stops choosing that team.
			for(int i = 0; i < towerTeamList.Count; i++ ){
				TowerTeamAI _teamAi = towerTeamList[i];
				if(_teamAi.teamPlayerList.Contains(obj)){
					_teamAi.teamPlayerList.Remove(obj);
					if(_teamAi.teamPlayerList.Count == 0){
						Send.SendMsg(SendType.TDTowerDie, new object[]{i});
					}
					break;
				}
			}
		}
	}
	
	protected override void VictoryHandle(){
		// Summons are removed first. Then each Self object except the gate gets a victory message
		// before the base handling, and the mine request is sent after the result-window delay.
		DelSummon();
		foreach (BaseFightObj obj in Singleton<ObjectControlMgr>.Instance.attackObjList.Values) {
			if (obj.roleType != RoleType.Self || obj is TowerGateFightObj) {
				continue;
			}
			Send.SendMsg(SendType.VictoryPoint, new object[]{obj.sid});
		}
		base.VictoryHandle();
		delayTime = PluginSingleton<GeneralDefine>.Instance.ShowResultWindowTime;
		Launch.Coroutine(DelayHandle(SendWinMsg, true));
	}
	
	private void SendWinMsg(){
		// Claims the mine given by refMineId.
		PluginSingleton<GuildTDMgr>.Instance.Send_C1226_GuildTD_ObtainMine(refMineId);
	}

	protected override void FailHandle(){
		base.FailHandle();
        BaseWindowWrapper<LoseWindow>.instance.OpenLoseWindow();
    }

	//返回摄像机中心点
	public GameObject GetCameraOffsetGo(){
		// Created in Start, so this returns null before then.
		return cameraOffsetGo;
	}

}
