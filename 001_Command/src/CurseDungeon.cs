/*
 * Endless dungeon that refills its spawn queue with the dungeon's mob list once the queue empties
 * after a kill. It checks the end condition at max kills.
 */
using UnityEngine;

public class CurseDungeon : EndlessDungeon {

	public CurseDungeon() : base() {
		limitMobNum = PluginSingleton<GeneralDefine>.Instance.CurseMobLimitNum;
		battleType = BattleType.Curse;
	}
	
	protected override void RefreshCurMob(){
		base.RefreshCurMob();
		if(waitRefreshList.Count == 0 && killMobNum != 0){
			waitRefreshList = PluginSingleton<MobRefreshMgr>.Instance.GetDungeonMob(dungeonId);
		}
	}

    protected override void CheckDefenderDie(BaseFightObj obj){
		if (ended){
			return;
		}

		if (maxKillNum == killMobNum){
			CheckCondition();
		}
	}
}
