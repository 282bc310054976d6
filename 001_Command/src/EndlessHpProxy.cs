/// <summary>
/// Drives the health bar for endless protect stages. InitEndlessCondition reads the dungeon's
/// ProtectHp conditions and uses them to place two threshold markers and their labels. OnChangeHp
/// then moves the bar and lights the three stars as the protected unit's health changes. OnChangeHp
/// receives HpChange broadcasts only after Show(true), and stops after Show(false). It compares
/// against thresholds from the last InitEndlessCondition call, so that call comes first.
/// </summary>
public class EndlessHpProxy
{
	private UnityEngine.GameObject go;

	private int levelTwo;

	private int levelThree;

	private UIProgressBar progress;

	private UISprite sptHeadIcon;

	private UIWidget sptStarOne;

	private UIWidget sptStarTwo;

	private UIWidget sptStarThree;

	private UILabelEx lblLevelTwo;

	private UILabelEx lblLevelThree;

	private UISprite sptBarTwo;

	private UISprite sptBarThree;

	/// <summary>
	/// Full bar width in widget units. Marker widths are this value scaled by a percent, so a 30
	/// percent threshold gives 737 * 30 / 100 = 221.
	/// </summary>
	private int maxLength = 737;

	public EndlessHpProxy(UnityEngine.GameObject _go)
	{
		go = _go;
		progress = go.GetComponent<UIProgressBar>();
		sptHeadIcon = UnityEngine.UnityEngineExtends.GetChildControl<UISprite>(go, "Spt_HeadPicture");
		lblLevelTwo = UnityEngine.UnityEngineExtends.GetChildControl<UILabelEx>(go, "Lbl_Level2");
		lblLevelThree = UnityEngine.UnityEngineExtends.GetChildControl<UILabelEx>(go, "Lbl_Level3");
		sptStarOne = UnityEngine.UnityEngineExtends.GetChildControl<UIWidget>(go, "StarList1");
		sptStarTwo = UnityEngine.UnityEngineExtends.GetChildControl<UIWidget>(go, "StarList2");
		sptStarThree = UnityEngine.UnityEngineExtends.GetChildControl<UIWidget>(go, "StarList3");
		sptBarTwo = UnityEngine.UnityEngineExtends.GetChildControl<UISprite>(go, "bar2");
		sptBarThree = UnityEngine.UnityEngineExtends.GetChildControl<UISprite>(go, "bar3");
	}

	public void InitEndlessCondition()
	{
		if (Singleton<DungeonMgr>.Instance.CurDungeon == null)
		{
			return;
		}
		if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.Endless)
		{
			return;
		}
		if (Singleton<DungeonMgr>.Instance.CurDungeon.battleType != BattleType.Protect)
		{
			return;
		}
		// Nothing is changed unless the current dungeon is an endless protect stage. The bar
		// starts full.
		progress.value = 1f;
		levelTwo = 0;
		levelThree = 0;
		System.Collections.Generic.List<int> levels = new System.Collections.Generic.List<int>();
		foreach (DungeonCondition condition in ((EndlessDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).conditionList)
		{
			if (condition.refCondition.Condition == LevelCondition.ProtectHp)
			{
				// The argument is divided by 100 with integer division, so "5000" becomes 50 and
				// "5099" also becomes 50.
				levels.Add(int.Parse(condition.refCondition.ArgumentList[0]) / 100);
			}
		}
		levels.Sort(Compare);
		// After the ascending sort, the second and third smallest values become the thresholds,
		// with defaults 2 and 3 when there are fewer. The smallest value is not stored, because
		// star one only needs health above zero.
		levelTwo = levels.Count > 1 ? levels[1] : 2;
		levelThree = levels.Count > 2 ? levels[2] : 3;
		lblLevelTwo.text = levelTwo + "%";
		sptBarTwo.width = maxLength * levelTwo / 100;
		lblLevelThree.text = levelThree + "%";
		sptBarThree.width = maxLength * levelThree / 100;
		sptStarOne.gameObject.SetActive(true);
		sptStarTwo.gameObject.SetActive(true);
		sptStarThree.gameObject.SetActive(true);
		RefIcon.SetSprite(sptHeadIcon, ((ProtectDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).GetProtectId());
	}

	/// <summary>
	/// Sort comparer for ascending order. It returns 1 when the first value is larger and -1
	/// otherwise.
	/// </summary>
	private int Compare(int value1, int value2)
	{
		if (value1 > value2)
		{
			return 1;
		}
		return -1;
	}

	public void Show(bool isShow)
	{
		go.gameObject.SetActive(isShow);
		if (!isShow)
		{
			// A new delegate over the same method and instance compares equal, so this removes the
			// handler added when the panel was shown.
			Send.UnregisterMsg(SendType.HpChange, new BroadcastCallBack(OnChangeHp));
		}
		else
		{
			Send.RegisterMsg(SendType.HpChange, new BroadcastCallBack(OnChangeHp));
		}
	}

	private void OnChangeHp(object[] _objs)
	{
		if (Singleton<DungeonMgr>.Instance.CurDungeon == null)
		{
			return;
		}
		if (Singleton<DungeonMgr>.Instance.CurDungeon.battleType != BattleType.Protect)
		{
			return;
		}
		EndlessDungeon dungeon = (EndlessDungeon)Singleton<DungeonMgr>.Instance.CurDungeon;
		if (dungeon.protectFightObj == null)
		{
			return;
		}
		// The payload is read as fight sid, current hp and max hp, in that order. Events for any
		// unit other than the protected one are ignored.
		int fightSid = (int)_objs[0];
		int curHp = (int)_objs[1];
		int maxHp = (int)_objs[2];
		if (dungeon.protectFightObj.sid != fightSid)
		{
			return;
		}
		// Stars use an integer percent. For example, 450 of 1000 hp gives 45, so with thresholds
		// 30 and 60, stars one and two stay lit and star three goes dark. Comparisons are strict,
		// so hp exactly at a threshold loses that star.
		int percent = curHp * 100 / maxHp;
		progress.value = (float)curHp / maxHp;
		sptStarOne.gameObject.SetActive(percent > 0);
		sptStarTwo.gameObject.SetActive(percent > levelTwo);
		sptStarThree.gameObject.SetActive(percent > levelThree);
	}
}
