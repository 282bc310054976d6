/// <summary>
/// Builds and updates a three-star progress bar for endless stages whose goal is a kill count or a
/// battle time. It also parses thresholds for protect stages. InitEndlessCondition collects the
/// threshold values for the current battle type and sorts them. It then lays out three overlapping
/// bar segments with their labels and draw depths. OnChangeKillNum and OnChangeBattleTime move the
/// bar and toggle the earned-star markers against those thresholds and maxValue. They run only
/// while Show(true) has registered them, and they rely on InitEndlessCondition having filled the
/// levels. Kill stages fill the bar upward from zero, while timed stages are laid out mirrored and
/// the bar shrinks as time grows.
/// </summary>
public class EndlessStarProxy
{
	private UnityEngine.GameObject go;

	/// <summary>
	/// Full bar width in widget units. Every segment width is derived from it.
	/// </summary>
	private int maxLength = 713;

	private int maxValue;

	private int levelOne;

	private int levelTwo;

	private int levelThree;

	/// <summary>
	/// Draw depths for the three segments. The layout assigns the highest depth to whichever
	/// segment is shortest for the battle type, so the shortest segment stays on top.
	/// </summary>
	private int depthOne = 12;

	private int depthTwo = 11;

	private int depthThree = 10;

	private UIProgressBar progress;

	private UISprite sptStarOne;

	private UISprite sptStarTwo;

	private UISprite sptStarThree;

	private UIWidget sptGetOne;

	private UIWidget sptGetTwo;

	private UIWidget sptGetThree;

	private UILabelEx lblStart;

	private UILabelEx lblStarOne;

	private UILabelEx lblStarTwo;

	private UILabelEx lblStarThree;

	public EndlessStarProxy(UnityEngine.GameObject _go)
	{
		go = _go;
		progress = go.GetComponent<UIProgressBar>();
		// sptStarOne maps to the Spt_LevelTwo child, sptStarTwo to Spt_LevelOne, and sptStarThree
		// to the sprite on the root object. The StarList and Lbl_Content lookups below follow the
		// same mapping.
		sptStarOne = UnityEngine.UnityEngineExtends.GetChildControl<UISprite>(go, "Spt_LevelTwo");
		sptStarTwo = UnityEngine.UnityEngineExtends.GetChildControl<UISprite>(go, "Spt_LevelOne");
		sptStarThree = go.GetComponent<UISprite>();
		sptGetOne = UnityEngine.UnityEngineExtends.GetChildControl<UIWidget>(go, "Spt_LevelTwo/StarList");
		sptGetTwo = UnityEngine.UnityEngineExtends.GetChildControl<UIWidget>(go, "Spt_LevelOne/StarList");
		sptGetThree = UnityEngine.UnityEngineExtends.GetChildControl<UIWidget>(go, "StarList");
		lblStarOne = UnityEngine.UnityEngineExtends.GetChildControl<UILabelEx>(go, "Spt_LevelTwo/Lbl_Content");
		lblStarTwo = UnityEngine.UnityEngineExtends.GetChildControl<UILabelEx>(go, "Spt_LevelOne/Lbl_Content");
		lblStarThree = UnityEngine.UnityEngineExtends.GetChildControl<UILabelEx>(go, "Lbl_Content");
		lblStart = UnityEngine.UnityEngineExtends.GetChildControl<UILabelEx>(go, "Lbl_Start");
	}

	public void Show(bool isShow)
	{
		go.gameObject.SetActive(isShow);
		if (!isShow)
		{
			ClearMsg();
		}
		else
		{
			InitMsg();
		}
	}

	private void InitMsg()
	{
		Send.RegisterMsg(SendType.ChangeBattleTime, new BroadcastCallBack(OnChangeBattleTime));
		Send.RegisterMsg(SendType.ChangeKillNum, new BroadcastCallBack(OnChangeKillNum));
	}

	private void ClearMsg()
	{
		// Fresh delegates over the same method and instance compare equal to the registered ones,
		// so these removals undo InitMsg.
		Send.UnregisterMsg(SendType.ChangeBattleTime, new BroadcastCallBack(OnChangeBattleTime));
		Send.UnregisterMsg(SendType.ChangeKillNum, new BroadcastCallBack(OnChangeKillNum));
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
		if (Singleton<DungeonMgr>.Instance.CurDungeon.battleType == BattleType.Boss)
		{
			return;
		}
		// Any endless stage except a boss battle is set up, and its progress starts empty.
		progress.value = 0f;
		levelOne = 0;
		levelTwo = 0;
		levelThree = 0;
		System.Collections.Generic.List<int> levels = new System.Collections.Generic.List<int>();
		foreach (DungeonCondition condition in ((EndlessDungeon)Singleton<DungeonMgr>.Instance.CurDungeon).conditionList)
		{
			// Only conditions that match the battle type are counted: kill numbers, battle-time
			// values, or protect hp divided by 100.
			switch (Singleton<DungeonMgr>.Instance.CurDungeon.battleType)
			{
			case BattleType.KillCount:
				if (condition.refCondition.Condition == LevelCondition.KillNum)
				{
					levels.Add(int.Parse(condition.refCondition.ArgumentList[0]));
				}
				break;
			case BattleType.TimeLimit:
			case BattleType.Survival:
				if (condition.refCondition.Condition == LevelCondition.BattleTime)
				{
					levels.Add(int.Parse(condition.refCondition.ArgumentList[0]));
				}
				break;
			case BattleType.Protect:
				if (condition.refCondition.Condition == LevelCondition.ProtectHp)
				{
					levels.Add(int.Parse(condition.refCondition.ArgumentList[0]) / 100);
				}
				break;
			}
		}
		levels.Sort(Compare);
		// Sorted ascending, the first three values become the thresholds, with 1, 2 and 3 as
		// defaults when fewer exist. maxValue is the largest parsed value.
		levelOne = levels.Count > 0 ? levels[0] : 1;
		levelTwo = levels.Count > 1 ? levels[1] : 2;
		levelThree = levels.Count > 2 ? levels[2] : 3;
		maxValue = levels[levels.Count - 1];
		switch (Singleton<DungeonMgr>.Instance.CurDungeon.battleType)
		{
		case BattleType.KillCount:
			lblStart.text = "0";
			lblStarOne.text = levelOne.ToString();
			lblStarTwo.text = levelTwo.ToString();
			lblStarThree.text = levelThree.ToString();
			// Earned markers start hidden, and OnChangeKillNum lights them.
			sptGetOne.gameObject.SetActive(false);
			sptGetTwo.gameObject.SetActive(false);
			sptGetThree.gameObject.SetActive(false);
			// Segments scale against levelThree. For example, thresholds 10, 20 and 40 give widths
			// 713 * 10 / 40 = 178, then 356, then the full 713, and the shortest is drawn on top.
			sptStarOne.width = maxLength * levelOne / levelThree;
			sptStarTwo.width = maxLength * levelTwo / levelThree;
			sptStarThree.width = maxLength;
			sptStarOne.depth = depthOne;
			sptStarTwo.depth = depthTwo;
			sptStarThree.depth = depthThree;
			break;
		case BattleType.TimeLimit:
		case BattleType.Survival:
			lblStarOne.text = "0";
			// The timed layout is mirrored: the Lbl_Start end shows levelThree, and segment widths
			// are the remainders.
			lblStart.text = levelThree.ToString();
			lblStarThree.text = levelTwo.ToString();
			lblStarTwo.text = levelOne.ToString();
			// All markers start lit for timed stages. OnChangeBattleTime then sets each one from
			// the current time.
			sptGetOne.gameObject.SetActive(true);
			sptGetTwo.gameObject.SetActive(true);
			sptGetThree.gameObject.SetActive(true);
			sptStarOne.width = maxLength;
			// For example, thresholds 60, 120 and 180 give 713 - 713 * 60 / 180 = 476 and 713 -
			// 713 * 120 / 180 = 238. The full-width segment gets the lowest depth.
			sptStarTwo.width = maxLength - maxLength * levelOne / levelThree;
			sptStarThree.width = maxLength - maxLength * levelTwo / levelThree;
			sptStarOne.depth = depthThree;
			sptStarTwo.depth = depthTwo;
			sptStarThree.depth = depthOne;
			break;
		}
	}

	private int Compare(int value1, int value2)
	{
		if (value1 > value2)
		{
			return 1;
		}
		return -1;
	}

	private void OnChangeKillNum(object[] _objs)
	{
		int killNum = (int)_objs[0];
		// The first payload element is the kill count. Battle types other than KillCount ignore
		// it.
		if (Singleton<DungeonMgr>.Instance.CurDungeon.battleType == BattleType.KillCount)
		{
			// Kills are capped at maxValue, so the bar never goes past full. For example, 25 kills
			// against thresholds 10, 20 and 40 gives 0.625 and lights the first two markers.
			killNum = UnityEngine.Mathf.Min(killNum, maxValue);
			progress.value = (float)killNum / maxValue;
			sptGetOne.gameObject.SetActive(killNum >= levelOne);
			sptGetTwo.gameObject.SetActive(killNum >= levelTwo);
			sptGetThree.gameObject.SetActive(killNum >= levelThree);
			lblStart.text = killNum.ToString();
		}
	}

	private void OnChangeBattleTime(object[] _objs)
	{
		int time = (int)_objs[0];
		switch (Singleton<DungeonMgr>.Instance.CurDungeon.battleType)
		{
		case BattleType.TimeLimit:
		case BattleType.Survival:
			// The bar shows the share that is left. For example, time 90 with maxValue 180 gives
			// 0.5. The time, clamped to the range 0 to maxValue, then lights marker one above
			// zero, marker two above levelOne and marker three above levelTwo.
			progress.value = 1f - (float)time / maxValue;
			time = UnityEngine.Mathf.Min(time, maxValue);
			time = UnityEngine.Mathf.Max(time, 0);
			sptGetOne.gameObject.SetActive(time > 0);
			sptGetTwo.gameObject.SetActive(time > levelOne);
			sptGetThree.gameObject.SetActive(time > levelTwo);
			break;
		}
	}
}
