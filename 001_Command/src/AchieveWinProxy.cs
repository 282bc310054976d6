/*
 * Builds and updates the achievement rows inside a scroll view. Refresh(TaskType) fetches the
 * achievements of one type and calls Refresh(int) for each. That call makes a row from the hidden
 * template the first time an ID is seen, caches it, fills it and asks the table to reposition.
 * After each reposition, every cached row's get button is announced through WinMsg. Both refreshes
 * do nothing while the reward window is open.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 内容组件
/// </summary>
public class AchieveWinProxy
{
	private UIScrollViewEx sv;
	private UITable achieveTable;
	private GameObject achieveTemp;

	public AchieveWinProxy(GameObject _go)
	{
		achieveTable = _go.GetChildControl<UITable> ("Container_Achieve/UISv_Achieve/Panel/UIGrid");
		sv = _go.GetChildControl<UIScrollViewEx>("Container_Achieve/UISv_Achieve/Panel");
		achieveTemp = _go.GetChildControl<Transform>("Container_Achieve/Prefab_Achieve").gameObject;
		achieveTemp.SetActive (false);
		// The table orders its rows alphabetically by child name, not by the order they were
		// added.
		var s = UITable.Sorting.Alphabetic;
		achieveTable.sorting=s;
		achieveTable.onReposition = RefreshCallBack;
	}
	
	public Dictionary<int,AchieveUIGroup> cacheAchieveList=new Dictionary<int, AchieveUIGroup>();
	public static string faceBooktype { get; set; }
	public static string faceBookLike { get; set; }

	public void Refresh(int achieveID){
		if (PluginSingleton<VersionMgr> .Instance.enFaceBook ) {
			if (PluginSingleton<PlayerInforMgr>.Instance.isEnFaceBookBind) {
				PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig ("15_2");
				PluginSingleton<PlayerInforMgr>.Instance.SetFaceBookBind (false);
			}
		}
		if (BaseWindowWrapper<GetRewardWindow>.instance.hasOpen)
			return;
		AchievementInfo _achieveInfo = null;
		if (!Singleton<AchivementMgr>.Instance.achieves.TryGetValue(achieveID, out _achieveInfo))
		{
			Debug.LogError("AchieveWinProxy Refresh achieveID not exist: " + achieveID);
			return;
		}
		AchieveUIGroup _achieve = null;
		// Cached rows are reused on later refreshes; only ClearCache destroys them.
		if (!cacheAchieveList.TryGetValue(achieveID, out _achieve))
		{

			GameObject _goAchieve = NGUITools.AddChild(this.achieveTable.gameObject, achieveTemp);
			_achieve = new AchieveUIGroup();
			_achieve.InitGroup(_goAchieve);

			cacheAchieveList.Add(_achieveInfo.refData.ID, _achieve);



		}
		_achieve.SetActive(true);
		_achieve.SetData(_achieveInfo);
		achieveTable.repositionNow = true;
	}

	void RefreshCallBack(){
		foreach (var item in cacheAchieveList) {
			WinMsg.SendMsg(WinMsgType.Achieve_Reward,item.Key,item.Value.btn_Get.gameObject);
		}
	}

	public void Refresh(TaskType _taskType)
	{
		if (BaseWindowWrapper<GetRewardWindow>.instance.hasOpen)
			return;
		List<AchievementInfo> _tasks = Singleton<AchivementMgr>.Instance.GetAchievements(_taskType);
		foreach (AchievementInfo _achieveInfo in _tasks)
		{
			Refresh(_achieveInfo.refData.ID);
		}
		sv.ResetPosition ();
	}

	public void OnGetRewardCallBack(TaskType _taskType,int _achieveId){
		AchieveUIGroup _achieve = null;
		cacheAchieveList.TryGetValue(_achieveId, out _achieve);
		if (_achieve == null)
			return;
		//播放消失动画
		_achieve.DispearGroup (()=>{
			Refresh(_taskType);
		});
	}

	public void ClearCache(){
		foreach (var item in cacheAchieveList.Values) {
			item.parent.Destroy ();
		}
		cacheAchieveList.Clear ();
	}
}
