/// <summary>
/// Shows the current leader's icon and up to three other team members that can be picked as the new
/// leader. The constructor builds one TeamMemberProxy for each slot from People1 to People3.
/// SetData hides every slot, then refills them in list order from fight objects looked up by sid.
/// </summary>
public class SelectLeaderProxy
{
	private const int MaxTeam = 4;

	private UnityEngine.GameObject go;

	private UISprite sptCurLeader;

	private System.Collections.Generic.List<TeamMemberProxy> proxyList = new System.Collections.Generic.List<TeamMemberProxy>();

	public SelectLeaderProxy(UnityEngine.GameObject _go)
	{
		go = _go;
		proxyList.Clear();
		sptCurLeader = UnityEngine.UnityEngineExtends.GetChildControl<UISprite>(_go, "Btn_Tab/Spt_Icon");
		// The loop starts at 1, so MaxTeam 4 yields three member slots.
		for (int index = 1; index < MaxTeam; index++)
		{
			TeamMemberProxy proxy = new TeamMemberProxy(UnityEngine.UnityEngineExtends.GetChildControl<UnityEngine.Transform>(_go, string.Format("Select/People{0}", index)).gameObject);
			proxyList.Add(proxy);
		}
	}

	public void Show(bool isShow)
	{
		go.gameObject.SetActive(isShow);
	}

	public void SetData(int leaderFightSid, System.Collections.Generic.List<int> fightSidList)
	{
		BaseFightObj leader = Singleton<ObjectControlMgr>.Instance.GetObject(leaderFightSid);
		// If no object has the leader's sid, the previous icon stays.
		if (leader != null)
		{
			RefIcon.SetSprite(sptCurLeader, leader.cardId);
		}
		for (int index = 0; index < proxyList.Count; index++)
		{
			proxyList[index].Hide();
		}
		int count = UnityEngine.Mathf.Min(fightSidList.Count, proxyList.Count);
		for (int index = 0; index < count; index++)
		{
			BaseFightObj member = Singleton<ObjectControlMgr>.Instance.GetObject(fightSidList[index]);
			// A member that cannot be found leaves its slot hidden, and the members after it keep
			// their own positions.
			if (member == null)
			{
				continue;
			}
			proxyList[index].SetData(member.cardId, member.sid);
		}
	}

	public UnityEngine.GameObject GetGo()
	{
		return go;
	}
}
