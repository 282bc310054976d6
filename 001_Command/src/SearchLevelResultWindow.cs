/*
 * Shows the outcome of a maze level fight: a win or lose sound and effect, the energy spent, the
 * team experience gained and the prize chests. OpenWindow is the entry point. It stores the result
 * code and energy figures, draws the energy bar at its pre-fight value, then RewardView totals the
 * TeamExp prizes and works back to the pre-fight experience. When the level container's alpha
 * tween finishes, AddExpNumber is hooked to the window manager's update and counts the gain up.
 * When the button container's tween finishes, a one-shot handler opens the chests, handles any
 * level-up and starts ReduceProgressBar. Both buttons send ReturnCity and then reopen either the
 * search level window or the combat window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using core;

public class SearchLevelResultWindow : BaseWindowWrapper<SearchLevelResultWindow>
{
	private UILabelEx teamLevel;
	private UIProgressBar expPercent;
	private UISprite levelUp;
	private UILabelEx addExp;

	private UILabelEx lblCost;
	private UILabelEx lblEnergy;
	private UIProgressBar progress;
	private UILabelEx addConsume;

	private UIButton btn_NextLevel;
	private UIButton damageButton;
	private UIButton btn_OneMoreTime;

	private UITweener firstTween;
	private UITweener lastTween;

	private TweenAlpha goldTween;
	private TweenAlpha expTween;
	private TweenAlpha bgTween;

	/// <summary>
	/// Runs from 0 to 1 as the experience count-up progresses; RewardView resets it.
	/// </summary>
	private float lerpExpTime = 0;

	private int oldExp = 0;
	private int rewardExp = 0;
	private core.UniformItem.data reward;

	private int curEnergy;
	private int totalEnergy;
	private int consume;
	private int res = 0;

	private List<core.FightPrize.data> prizeList = new List<core.FightPrize.data>();
	
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		damageButton = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_Damage");
		btn_NextLevel = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_NextLevel");
		btn_OneMoreTime = uiPrefab.GetChildControl<UIButton>("Container_Btn/Btn_OneMoreTime");
		EventDelegate.Set(damageButton.onClick, BaseWindowWrapper<ElementDamageWindow>.Open);
		EventDelegate.Set(btn_NextLevel.onClick, NextLevelEvent);
		EventDelegate.Set(btn_OneMoreTime.onClick, OneMoreTimeEvent);

		teamLevel = uiPrefab.GetChildControl<UILabelEx>("Container_Level/Lbl_TeamLv");
		expPercent = uiPrefab.GetChildControl<UIProgressBar>("Container_Level/UIPrg_Exp");
		levelUp = uiPrefab.GetChildControl<UISprite>("Container_Level/UIPrg_Exp/Spt_LevelUp");
		addExp = uiPrefab.GetChildControl<UILabelEx>("Container_Level/Lbl_Exp");

		lblCost = uiPrefab.GetChildControl<UILabelEx>("Container_SearchLevel/Lbl_Cost");
		progress = uiPrefab.GetChildControl<UIProgressBar>("Container_SearchLevel/UIPrg_Power");
		addConsume = uiPrefab.GetChildControl<UILabelEx>("Container_SearchLevel/UIPrg_Power/Lbl_Content");

		firstTween = uiPrefab.GetChildControl<UITweener>("Container_Level");
		lastTween = uiPrefab.GetChildControl<UITweener>("Container_Btn");

		goldTween = uiPrefab.GetChildControl<TweenAlpha>("Container_SearchLevel");
        expTween = uiPrefab.GetChildControl<TweenAlpha>("Container_Level");
        bgTween = uiPrefab.GetChildControl<TweenAlpha>("Spt_BgMid");

		EventDelegate.Add(goldTween.onFinished, OnShowItem);
		EventDelegate.Add(expTween.onFinished, OnShowExp);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();

		// res 0 picks the win sound and any other value picks the lose sound; OpenWindow sets res
		// before DoOpen.
		string sound = res == 0 ? "ui_fight_win" : "ui_fight_lose";
		SoundManager.instance.PlaySound(sound);
	}

	protected override void OnClose()
	{
		base.OnClose();

		// On close, the label shows the manager's current energy against the total stored at open.
		addConsume.text = PluginSingleton<MazeMgr>.Instance.mazeInfo.curEnergy + "/" + totalEnergy;
	}

	protected void NextLevelEvent()
	{
		// The window-open call is passed as the action for the ReturnCity message.
		Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<SearchLevelWindow>));
	}

	protected void OneMoreTimeEvent()
	{
		Send.SendMsg(SendType.ReturnCity, new System.Action(WindowManager.Instance.OpenRecordAndCloseAll<CombatWindow>));
	}

	private void OnShowExp()
	{
		// From here on, AddExpNumber runs on every window manager update.
		EventDelegate.Add(WindowManager.Instance.onUpdate, AddExpNumber);
	}

	private void AddExpNumber()
	{
		if (lerpExpTime < 1)
		{
			// It advances 0.5 per real second, so the count-up takes two seconds; the clamp makes
			// the last frame land exactly on the reward.
			lerpExpTime += 0.5f * RealTime.deltaTime;
			lerpExpTime = Mathf.Min(1, lerpExpTime);
			UpdateExpView();
		}
	}

	private void UpdateExpView()
	{
		// With rewardExp 200 and lerpExpTime 0.25, this shows 50.
		float showNumber = Mathf.Lerp(0, rewardExp, lerpExpTime);
		addExp.text = "[b]" + showNumber.ToString("F0");

		float showExp = oldExp + showNumber;
		//核心是经验条整个满了，等级握就变了
		int teamLevel = RefTeamexp.GetLevelByExp(oldExp);
		int level = RefTeamexp.GetLevelByExp((int)showExp);
		int levelExp = RefTeamexp.GetUpgradeExp(level);
		// This is the experience gained inside the current level. If GetTotalExp(level) is 1000,
		// levelExp is 500 and showExp is 1250, the bar shows 0.5.
		float curExp = showExp - RefTeamexp.GetTotalExp(level);


		this.teamLevel.text = level.ToString();
		expPercent.value = curExp / levelExp;
			
		// The level-up sprite fades in only once the count is complete and the final level differs
		// from the level at oldExp.
		if (lerpExpTime == 1 && level != teamLevel)
		{
			TweenAlpha tween = TweenAlpha.Begin(levelUp.gameObject, 0.15f, 1f);
			tween.from = 0f;
		}
	}

	private void OnShowItem()
	{
		
	}

	public void OpenWindow(int _res, int _curEnergy, int _consume, List<core.FightPrize.data> _prizeList)
	{
		res = _res;
		uiPrefab.ResetTween(false);
		firstTween.gameObject.BeginTween(true, true);
		bgTween.PlayForward();
		curEnergy = _curEnergy;
		totalEnergy = PluginSingleton<MazeMgr>.Instance.mazeInfo.sumEnergy;
		consume = _consume;
		// The bar starts at the energy held before the fight. With curEnergy 30, consume 10 and
		// total 100, it reads 0.4 and "40/100", and ReduceProgressBar later lowers it to 0.3.
		progress.value = (float)(curEnergy + consume) / (float)totalEnergy;
		addConsume.text = (curEnergy + consume).ToString() + "/" + totalEnergy;
		lblCost.text = GameMessage.GetLang("ConsumeEnergy", _consume);
		prizeList = _prizeList;
		RewardView();
		DoOpen();

		string effect = res == 0 ? "UI_WinWindow" : "UI_FailWindow";
		UIWidgetEffect.BeginEffect(this, effect, uiPrefab, true);
	}

	protected void RewardView()
	{
		lerpExpTime = 0;
		rewardExp = 0;
		foreach (core.FightPrize.data prize in prizeList)
		{
			if ((PrizeType)prize.prizeType == PrizeType.TeamExp)
			{
				rewardExp += prize.amount;
			}
		}

		// This gives the cumulative experience before the reward: the total needed to reach the
		// current level, plus the experience within that level, minus what this fight gave.
		oldExp = RefTeamexp.GetTotalExp(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel) + PluginSingleton<PlayerInforMgr>.Instance.playerInfo.exp - rewardExp;
		levelUp.alpha = 0f;
		levelUp.gameObject.ResetTween(true);
		UpdateExpView();

		// The final true makes this handler one-shot, so it fires once per opening.
		EventDelegate.Add(lastTween.onFinished,
			() =>
			{
				BaseWindowWrapper<OpenChestsWindow>.instance.GetChests(prizeList, null, false);
                LevelChangeHandle();
			},
			true);
	}

	void LevelChangeHandle()
	{
		if (PluginSingleton<PlayerInforMgr>.Instance.levelChange)
		{
			// The level-up window receives OnLevelChangeFinish, so the guide message is sent
			// through that window's callback.
			BaseWindowWrapper<LevelUpWindow>.instance.OpenLevelChangeWindow(OnLevelChangeFinish);
		}
		else
		{
			OnLevelChangeFinish();
		}

		// The energy bar starts reducing straight away in both branches.
		CoDelegator.Coroutine(ReduceProgressBar());
	}

	void OnLevelChangeFinish()
	{
		WinMsg.SendMsg(WinMsgType.GUIDE_FORCE, btn_NextLevel.gameObject);
	}

	private IEnumerator ReduceProgressBar()
	{
		// The step is one forty-fifth of the gap, so the bar takes about 45 frames; going from 0.4
		// to 0.3 uses steps of about 0.0022.
		float interval = (progress.value - (float)curEnergy / (float)totalEnergy) / 45;

		// When no energy was spent, or the bar is already at or below the target, it snaps to the
		// final value instead.
		if (interval > 0)
		{
			while (progress.value > (float)curEnergy / (float)totalEnergy)
			{
				progress.value -= interval;
				// The label converts the bar value back to energy, rounded to a whole number.
				addConsume.text = Mathf.RoundToInt(progress.value * (float)totalEnergy) + "/" + totalEnergy;
				yield return null;
			}
		}
		else
		{
			progress.value = (float)curEnergy / (float)totalEnergy;
			addConsume.text = Mathf.RoundToInt(progress.value * (float)totalEnergy) + "/" + totalEnergy;
			yield break;
		}
	}
}
