/// <summary>
/// Shows the manual arena header: both sides' names and team powers, plus a countdown label.
/// Show(true) fills the labels through SetData and registers for ChangeBattleTime, and Show(false)
/// unregisters. Each Show call first resets the label to white with its alpha tween off. A panel
/// reopened after a low-time warning therefore starts plain.
/// </summary>
public class ManualArenaPorxy
{
	private UnityEngine.GameObject go;

	private UILabelEx lblAttackerScore;

	private UILabelEx lblDefenseScore;

	private UILabelEx lblTime;

	private UILabelEx lblAttackerName;

	private UILabelEx lblDefenseName;

	private TweenAlpha timeAlphaTween;

	public ManualArenaPorxy(UnityEngine.GameObject _go)
	{
		go = _go;
		lblAttackerName = UnityEngine.UnityEngineExtends.GetChildControl<UILabelEx>(go, "Lbl_ChallengerName");
		lblDefenseName = UnityEngine.UnityEngineExtends.GetChildControl<UILabelEx>(go, "Lbl_LeiZhuName");
		lblAttackerScore = UnityEngine.UnityEngineExtends.GetChildControl<UILabelEx>(go, "Lbl_ChallengerPower");
		lblDefenseScore = UnityEngine.UnityEngineExtends.GetChildControl<UILabelEx>(go, "Lbl_LeiZhuPower");
		lblTime = UnityEngine.UnityEngineExtends.GetChildControl<UILabelEx>(go, "Lbl_Time");
		timeAlphaTween = UnityEngine.UnityEngineExtends.GetChildControl<TweenAlpha>(go, "Lbl_Time");
	}

	public void SetData()
	{
		// The attacker side is the local player's name and normal team power. The defender side
		// comes from ArenaCombatMgr.
		lblAttackerName.text = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name;
		lblDefenseName.text = Singleton<ArenaCombatMgr>.Instance.defenderInfo.name;
		lblAttackerScore.text = PluginSingleton<CardTeamMgr>.Instance.normalTeam.GetTeamPower().ToString();
		CardTeamData defenderTeam = Singleton<ArenaCombatMgr>.Instance.defenderTeam;
		lblDefenseScore.text = defenderTeam.GetTeamPower().ToString();
		// The countdown starts at the configured arena limit, formatted by TimeUtil before any
		// time message arrives.
		lblTime.text = TimeUtil.SecondsToTime_Twe(PluginSingleton<GeneralDefine>.Instance.ArenaLimitTime);
	}

	public void Show(bool isShow)
	{
		go.gameObject.SetActive(isShow);
		timeAlphaTween.enabled = false;
		lblTime.color = UnityEngine.Color.white;
		if (isShow)
		{
			SetData();
			Send.RegisterMsg(SendType.ChangeBattleTime, new BroadcastCallBack(OnChangeBattleTime));
		}
		else
		{
			Send.UnregisterMsg(SendType.ChangeBattleTime, new BroadcastCallBack(OnChangeBattleTime));
		}
	}

	private void OnChangeBattleTime(object[] _objs)
	{
		// The time message is shared with endless stages, so only the manual arena's dungeon
		// updates the countdown here.
		if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.ManualArena)
		{
			return;
		}
		// The first payload element is read as a count of seconds.
		int seconds = (int)_objs[0];
		// Below ten seconds the label turns red and starts its alpha tween. It stays that way
		// until the next Show call resets it.
		if (seconds < 10)
		{
			timeAlphaTween.enabled = true;
			lblTime.color = UnityEngine.Color.red;
		}
		lblTime.text = TimeUtil.SecondsToTime_Twe(seconds);
	}
}
