/*
 * Shows the maze level the player is about to fight: its name and intro, one enemy wave per page
 * in four slots, and a preview model of the boss. RefreshWnd runs on every pre-open. It takes the
 * level at mazeInfo.levelPos from MazeMgr, resets the page to the first wave and calls
 * RefreshMobList, which the left and right buttons also call after moving waveIndex. curLevel, set
 * by RefreshWnd, is shared with paging and with StartChallenge, which sends the current maze ID
 * and the level's refId to CombatMgr.
 */
using UnityEngine;
using System;
using System.Linq;

public class SearchLevelPrepareWindow : BaseWindowWrapper<SearchLevelPrepareWindow>
{
	private UILabelEx name;
	private UILabelEx desc;
	private UIButton close;

	private UIButton changeLeft;
	private UIButton changeRight;

	private ModelPreview modelPreview;
	private UITexture avatar;
	private UIPanel panel;

	private UIButton changeTeam;
	private UIButton challenge;

	private int waveIndex = 0;   //当前页面批次
	private MazeLevelInfo curLevel;
	/// <summary>
	/// Fixed at four slots, so a wave with more than four mobs shows only its first four.
	/// </summary>
	private GuildMobGroup[] mobListView = new GuildMobGroup[4];

	protected override void OnInitCfg()
	{
		base.OnInitCfg();
		recordOpen = false;
	}

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		name = uiPrefab.GetChildControl<UILabelEx>("Monster/Lbl_LevelEnemy");
		desc = uiPrefab.GetChildControl<UILabelEx>("Lbl_Desc");

		close = uiPrefab.GetChildControl<UIButton>("Btn_Close");
		EventDelegate.Set(close.onClick, OnReturn);

		//变更队伍
		changeTeam = uiPrefab.GetChildControl<UIButton>("Btn_Team");
		challenge = uiPrefab.GetChildControl<UIButton>("Btn_Start");

		EventDelegate.Set(changeTeam.onClick, DefaultOpen.OpenNormalTeamWindow);
		EventDelegate.Set(challenge.onClick, StartChallenge);

		for (int i = 0; i < mobListView.Length; i++)
		{
			mobListView[i] = new GuildMobGroup();
			string path = string.Format("Monster/UISpr_Role_{0}", i);
			mobListView[i].InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
		}

		avatar = uiPrefab.GetChildControl<UITexture>("Texture_Avatar");
		panel = uiPrefab.GetChildControl<UIPanel>("Texture_Avatar");
		
		//翻页控制
		changeLeft = uiPrefab.GetChildControl<UIButton>("Monster/Btn_Left");
		EventDelegate.Add(changeLeft.onClick, ChangeLeft);
		changeRight = uiPrefab.GetChildControl<UIButton>("Monster/Btn_Right");
		EventDelegate.Add(changeRight.onClick, ChangeRight);

		// Both paging buttons start hidden; RefreshMobList sets their visibility from waveIndex.
		changeLeft.gameObject.SetActive(false);
		changeRight.gameObject.SetActive(false);

		subUIPanels.Add(panel);
		subUIPanels.Add(panel);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		RefreshWnd();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
	}

	public void OpenWnd()
	{
		// Opens this window together with the search level window and the resource bar.
		WindowManager.Instance.OpenAndRecordAllOpen<SearchLevelPrepareWindow>(instance, BaseWindowWrapper<SearchLevelWindow >.instance, BaseWindowWrapper<PlayerResourceBarWindow>.instance);
	}

	public void RefreshWnd()
	{
		// With no level infos loaded, this returns early, and curLevel and the labels keep
		// whatever they held before.
		if (PluginSingleton<MazeMgr>.Instance.levelInfos.Count == 0)
		{
			return;
		}
		// levelPos is used directly as an index into levelInfos, so it must be within its range.
		curLevel = PluginSingleton<MazeMgr>.Instance.levelInfos[PluginSingleton<MazeMgr>.Instance.mazeInfo.levelPos];
		name.text = curLevel.levelData.GetName();
		desc.text = curLevel.levelData.GetIntro();
		waveIndex = 0;
		RefreshMobList();
	}

	private void RefreshMobList()
	{
		// With three waves, page 0 shows only the right button, page 1 shows both and page 2 shows
		// only the left; a single wave shows neither.
		changeLeft.gameObject.SetActive(waveIndex > 0);
		changeRight.gameObject.SetActive(waveIndex < curLevel.mobList.Count - 1);

		int index = 0;
		// The page is the waveIndex-th entry in the enumeration order of mobList.Values.
		foreach (var item in curLevel.mobList.Values)
		{
			if (index == waveIndex)
			{
				int count = Mathf.Min(item.Count, mobListView.Length);
				for (int i = 0; i < count; i++)
				{
					// The flag is true only for the slot whose mob ID equals the level's BossID.
					mobListView[i].SetGroupValue(item[i], item[i].mobData.ID == curLevel.levelData.BossID);
				}

				// Unused slots are cleared so mobs from a previous page don't linger; a two-mob
				// wave fills slots 0 and 1 and clears 2 and 3.
				for (int i = count; i < mobListView.Length; i++)
				{
					mobListView[i].SetGroupValue(null, false);
				}
				break;
			}

			++index;
		}

		// The boss model and its light effect are created again on every refresh, including each
		// page change; the model created before is destroyed first.
		MazeLevelInfo curInfo = PluginSingleton<MazeMgr>.Instance.GetMonsterInfo(PluginSingleton<MazeMgr>.Instance.mazeInfo.levelPos);
		// The boss ID here comes from GetMonsterInfo for levelPos, not from curLevel.
		RefCard cardData = RefCard.GetCardData(curInfo.levelData.BossID);
		ModelPreviewManager.Instance.DestroyModelPreview(modelPreview, null, avatar);
        modelPreview = ModelPreviewManager.Instance.CreateModelPreview(cardData, avatar, null);
		UINormalEffect.BeginEffect(this, "UI_SearchLevel_AvatarLight", avatar.gameObject, 0, 10000);

	}

	private void ChangeLeft()
	{
		// There is no bounds check here; waveIndex stays within 0..Count-1 only because the
		// buttons are hidden at the ends.
		waveIndex -= 1;
		RefreshMobList();
	}

	private void ChangeRight()
	{
		waveIndex += 1;
		RefreshMobList();
	}

	private void StartChallenge()
	{
		// Uses the curLevel chosen by the last RefreshWnd.
		Singleton<CombatMgr>.Instance.Send_SearchLevel_EnterLevel(PluginSingleton<MazeMgr>.Instance.mazeInfo.nowRefID, curLevel.refId);
	}
}
