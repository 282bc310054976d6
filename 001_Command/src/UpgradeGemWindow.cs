/*
 * Runs the gem upgrade window. The player picks a target gem from a list, then picks up to 10
 * other gems to feed into it, and the server is asked to perform the upgrade. The same list viewer
 * works in two modes. In selection mode a click picks the target through OnSelectEvent. In spend
 * mode a click toggles a feed gem through ToggleUseUpgrade. The fields addExp, currentAddExp and
 * spendGemList hold the pending feed state, and a per-frame update turns that state into an exp
 * bar and a level preview. A successful server reply starts a chain of effects that ends in
 * clearing the feed list and reading the upgraded target again.
 */
using System;
using System.Collections.Generic;
using c2g;
using CrystalNetClient;
using UnityEngine;
using core;
using S_UpgradeGem = c2g.S_UpgradeGem;

/// <summary>
/// Window lifecycle: handlers are registered in OnPreOpen and unregistered in OnPreClose. OnClose
/// clears the selection and the feed list, and detaches the per-frame exp update.
/// </summary>
public class UpgradeGemWindow : BaseWindowWrapper<UpgradeGemWindow>
{
	#region UI控件

	private GameObject containerUpgrade;
	private SelectGemGroup gemTarget;
	private GemExpGroup gemLvlGroup;
	private GemExpGroup nextGemLvlGroup;
	private GemExpGroup moveLvlGroup;
	/// <summary>
	/// Start and end positions for the level label that slides after a successful upgrade.
	/// ResetMoveGemInfoPos places it at moveFrom, and ShowSuccessTips tweens it to moveTo.
	/// </summary>
	private readonly Vector3 moveFrom = new Vector3(135, -211, 0);
	private readonly Vector3 moveTo = new Vector3(-116, -211, 0);
	/// <summary>
	/// Total exp that the chosen feed gems give to selectGem. It is raised or lowered by
	/// GetSpendExp each time a feed gem is toggled.
	/// </summary>
	private float addExp;
	/// <summary>
	/// Eased copy of addExp that UpdateUseGemExp moves toward addExp each frame, so the bar and
	/// preview animate instead of jumping.
	/// </summary>
	private float currentAddExp;
	private UIProgressBarEx cardExp;
	private UIEventTrigger buttonSpend;
	private UIGrid spendGrid;
	private GameObject spendTemplate;
	private UILabelEx lblSpendCount;
	private UILabelEx lblSpendGold;
	private UIToggle tgeOnlySame;
	private UIButton btnQuickPutin;
	private UIButton confirmUpgrade;
	private UILabelEx gemAmount;
	private UIButtonEx btnGemDetail;
	/// <summary>
	/// Highest gem level that quick put-in will feed automatically. Feeding a gem above it makes
	/// ConfirmUpgrade ask for confirmation first.
	/// </summary>
	private int quickPutLvlLimit;
	/// <summary>
	/// Feed gems keyed by gemSid, each mapped to the item created for it in spendGrid. The count is
	/// capped at 10 in ToggleUseUpgrade.
	/// </summary>
	private readonly Dictionary<long, GemGroup> spendGemList = new Dictionary<long, GemGroup>();

	private readonly WrapGemListViewer<GemGroup> gemListViewer = new WrapGemListViewer<GemGroup>();

	#endregion

	#region 数据

	/// <summary>
	/// PlayerPrefs key that stores the only-same toggle as 1 or 0 across sessions.
	/// </summary>
	public static string Only_Use_Same = "Only_Use_Same_";

	#endregion

	#region 临时

	/// <summary>
	/// Current upgrade target. It is public so that a caller can preset it before opening, and
	/// OnOpen passes it to RefreshWindow to reselect it.
	/// </summary>
	public GemInfo selectGem;
	private GemInfo nextGem;

	#endregion

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		containerUpgrade = uiPrefab.GetChildControl<Transform>("Content_UpGrade").gameObject;

		gemTarget = new SelectGemGroup();
		gemTarget.InitGroup(uiPrefab.GetChildControl<Transform>("Content_UpGrade/Container_Role").gameObject);
		// Clicking the target slot while a target is set drops the list back to selection mode
		// with nothing selected.
		gemTarget.SetOnClickCall(delegate
		{
			if (selectGem != null)
			{
				RefreshWindow(null);
			}
		}, false);

		cardExp = uiPrefab.GetChildControl<UIProgressBarEx>("Content_UpGrade/Container_Select/UIPrg_Exp");
		spendTemplate = uiPrefab.GetChildControl<Transform>("Content_UpGrade/Template/Prefab_Item").gameObject;
		spendTemplate.SetActive(false);
		spendGrid = uiPrefab.GetChildControl<UIGrid>("Content_UpGrade/Container_Select/Container_UseCard/SelectCard/UIGrid");
		spendGrid.animateSmoothly = false;
		buttonSpend = uiPrefab.GetChildControl<Transform>("Content_UpGrade/Container_Select/Container_UseCard/SelectCard").gameObject.AddMissingComponent<UIEventTrigger>();
		EventDelegate.Set(buttonSpend.onClick, CancelUseGem);

		btnQuickPutin = uiPrefab.GetChildControl<UIButton>("Content_UpGrade/Container_Select/Container_UseCard/Btn_QuickPutIn");
		EventDelegate.Set(btnQuickPutin.onClick, QuickPutIn);
		confirmUpgrade = uiPrefab.GetChildControl<UIButton>("Content_UpGrade/Container_Select/Container_UseCard/Btn_Upgrade");
		EventDelegate.Set(confirmUpgrade.onClick, ConfirmUpgrade);

		lblSpendCount = uiPrefab.GetChildControl<UILabelEx>("Content_UpGrade/Container_Select/Container_UseCard/Lbl_CardNumber");
		lblSpendCount.SetActive(true);
		lblSpendGold = uiPrefab.GetChildControl<UILabelEx>("Content_UpGrade/Container_Select/Lbl_SpendGold");
		gemAmount = uiPrefab.GetChildControl<UILabelEx>("Lbl_CardAmount");

		btnGemDetail = uiPrefab.GetChildControl<UIButtonEx>("Content_UpGrade/Container_Select/Container_UseCard/Btn_Detial");
		EventDelegate.Set(btnGemDetail.onClick, OnViewSelectGemDetail);

		tgeOnlySame = uiPrefab.GetChildControl<UIToggle>("Content_UpGrade/Container_Select/Tge_OnlySame");
		tgeOnlySame.value = false;
		EventDelegate.Set(tgeOnlySame.onChange, OnTgeOnlySameChanged);

		gemListViewer.Init(uiPrefab.GetChildControl<UIPanel>("UISv_CardList/Panel"));
		subUIPanels.Add(gemListViewer.uiPanel);

		// Read from general config, with 6 used when the key is absent.
		quickPutLvlLimit = RefGeneral.GetIntValue("GemQuickPutOnLevelLimit", 6);

		gemLvlGroup = new GemExpGroup();
		gemLvlGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Content_UpGrade/Container_Select/BeforCardInfo").gameObject);
		nextGemLvlGroup = new GemExpGroup();
		nextGemLvlGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Content_UpGrade/Container_Select/AfterCardInfo").gameObject);
		moveLvlGroup = new GemExpGroup();
		moveLvlGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Content_UpGrade/Container_Select/MoveCardInfo").gameObject);
		// Level 0 clears the label, so the sliding label starts empty.
		moveLvlGroup.SetGroup(0);
		ResetState();
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();

		// Group 22 messages 2 and 6 are gem info and upgrade results. They are unregistered in
		// OnPreClose, so each open and close pair adds exactly one handler.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(22, 2, S1602_GetGemInfo);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(22, 6, S1606_UpgradeGem);
		WinMsg.RegisterMsg(WinMsgType.PLAYER_ATTRIBUTE_CHANGE, RefreshMoneyChanged);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		RefreshWindow(selectGem);
		gemAmount.text = PluginSingleton<ItemMgr>.Instance.GemCountView();
		// Restores the saved only-same choice; a missing key reads as 0, which means off.
		tgeOnlySame.value = PlayerPrefs.GetInt(Only_Use_Same) == 1;
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();

		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(22, 2, S1602_GetGemInfo);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(22, 6, S1606_UpgradeGem);
		WinMsg.UnregisterMsg(WinMsgType.PLAYER_ATTRIBUTE_CHANGE, RefreshMoneyChanged);
		ResetState();
	}

	protected override void OnClose()
	{
		base.OnClose();
		selectGem = null;
		ClearAllSpend();
		// Stops the per-frame preview that SelectUpgradeGem attaches once a target is chosen.
		EventDelegate.Remove(WindowManager.Instance.onUpdate, UpdateUseGemExp);
	}

	/// <summary>
	/// 刷新所有卡牌列表
	/// </summary>
	public void RefreshWindow(GemInfo _selectGem)
	{
		// Puts the list into selection mode: default sort, no filter, and clicks pick a target.
		// ClickItem then reselects _selectGem, or nothing when it is null.
		gemListViewer.Sort = GemInfo.Sort;
		gemListViewer.Predicate = null;
		gemListViewer.ItemClickEvent = OnSelectEvent;
		gemListViewer.ItemWrapEnterEvent = OnGemEnterEvent;
		gemListViewer.ItemWrapOutEvent = OnGemOutEvent;
		gemListViewer.RefreshListView(null, new List<GemInfo>(PluginSingleton<ItemMgr>.Instance.gemInfoList.Values));
		gemListViewer.ClickItem(_selectGem);
	}

	#region 基础列表功能

	private void OnSelectEvent(GemGroup _gemGroup, GemInfo _gem, int _index)
	{
		selectGem = _gem;
		SelectUpgradeGem();
	}

	private void OnGemEnterEvent(GemGroup _gemGroup, GemInfo _gem, int _index)
	{
		// A NextID of -1 marks a gem at its highest level, and such gems are badged with MaxIcon.
		_gemGroup.SetCheckSprite(_gem.refData.NextID == -1 ? "MaxIcon" : string.Empty);
	}

	private void OnGemOutEvent(GemGroup _gemGroup, GemInfo _card, int _index)
	{
	}

	#endregion

	#region 升级卡牌功能

	public void ResetState()
	{
		gemTarget.SetGroup();
		containerUpgrade.BeginTween(true, true);
		containerUpgrade.ResetTween();
	}

	/// <summary>
	/// 使用升华
	/// </summary>
	private void ToggleUseUpgrade(GemGroup _gemGroup, GemInfo _gem, int _index)
	{
		var oldcard = _gem;
		// A gem that is already fed is removed. Its exp is subtracted with the same GetSpendExp
		// call that added it, so addExp returns to its earlier value.
		if (spendGemList.ContainsKey(_gem.gemSid))
		{
			// The check sprite is touched only when the index lies inside the visible wrap range
			// [FirstItemIndex, LastItemIndex). Outside that range the group belongs to another
			// recycled row.
			if (_index >= gemListViewer.wrapGrid.FirstItemIndex && _index < gemListViewer.wrapGrid.LastItemIndex)
			{
				_gemGroup.SetCheckSprite(string.Empty);
			}
			spendGemList[_gem.gemSid].parent.Destroy();
			spendGemList.Remove(_gem.gemSid);
			addExp -= oldcard.GetSpendExp(selectGem);
		}
		else
		{
			// The cap is hard: at 10 feed gems the click is refused and quick put-in is disabled.
			if (spendGemList.Count >= 10)
			{
				GameMessage.ShowSystemNotice(GameMessage.GetLang("MoreThanMax"), MessageWindowType.RedSmallTipsDisplayForTenSecond);
				btnQuickPutin.isEnabled = false;
				return;
			}
			// Further feeding is refused once the pending exp would reach the max level. For
			// example, with exp 500, addExp 300 and a max-level base exp of 800, 500+300 >= 800,
			// so the click is refused.
			if (addExp + selectGem.exp >= selectGem.GetMaxLevelGemBaseExp())
			{
				GameMessage.ShowSystemNotice(GameMessage.GetLang("ExpReachMax"), MessageWindowType.RedSmallTipsDisplayForTenSecond);
				btnQuickPutin.isEnabled = false;
				return;
			}
			if (_index >= gemListViewer.wrapGrid.FirstItemIndex && _index < gemListViewer.wrapGrid.LastItemIndex)
			{
				_gemGroup.SetCheckSprite("SelectIcon");
			}
			addExp += oldcard.GetSpendExp(selectGem);
			var group = new GemGroup();
			group.InitGroup(NGUITools.AddChild(spendGrid.gameObject, spendTemplate));
			group.SetGroup(oldcard);
			group.parent.SetActive(true);
			// The new item gets the next free depth under the grid's parent, so it draws above the
			// items already there.
			var _depth = NGUITools.CalculateNextDepth(spendGrid.transform.parent.gameObject);
			group.SetDepth(_depth);
			spendGemList.Add(_gem.gemSid, group);
		}
		// These follow-up steps run after both adding and removing. They update gold cost, the
		// confirm button, the n/10 counter (red at 10), the grid layout and the quick put-in
		// state.
		RefreshSpendCountColor();
		confirmUpgrade.gameObject.SetActive(spendGemList.Count > 0);
		lblSpendCount.text = string.Format("{0}/{1}", spendGemList.Count, 10);
		lblSpendCount.color = spendGemList.Count == 10 ? Color.red : Color.white;
		spendGrid.Reposition();
		CheckQuickPutIn();
	}

	private void OnUseGemEnterEvent(GemGroup _gemGroup, GemInfo _gem, int _index)
	{
		_gemGroup.SetCheckSprite(spendGemList.ContainsKey(_gem.gemSid) ? "SelectIcon" : string.Empty);
	}

	private void OnUseGemOutEvent(GemGroup _gemGroup, GemInfo _gem, int _index)
	{
	}

	private void RefreshSpendCountColor()
	{
		if (selectGem == null)
		{
			return;
		}

		// The gold cost is addExp times the configured factor, truncated to int. For example,
		// addExp 250 with factor 2.5 costs 625. The label turns red when the player's money is
		// below the cost.
		var _cost = (int)(addExp * PluginSingleton<GeneralDefine>.Instance.GemExpGoldFactor);
		lblSpendGold.text = _cost.ToString("F0");
		lblSpendGold.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.money >= _cost ? Color.white : Color.red;
	}

	private void UpdateUseGemExp()
	{
		if (selectGem == null)
		{
			return;
		}

		// Each frame the eased value springs toward addExp with strength 3, so the preview climbs
		// smoothly after each toggle.
		currentAddExp = NGUIMath.SpringLerp(currentAddExp, addExp, 3f, RealTime.deltaTime);
		var exp = selectGem.exp + Mathf.RoundToInt(currentAddExp);
		// The preview works on a clone, so selectGem's own refData is not replaced by the
		// predicted level.
		nextGem = selectGem.Clone();
		nextGem.refData = nextGem.GetUpgradeGem(Mathf.RoundToInt(currentAddExp));
		// Exp into the predicted level. For example, with exp 120 plus 80 fed, the total is 200.
		// If that level's base is 150 and it needs 100, the bar shows 50/100 at 0.5.
		var cexp = exp - nextGem.refData.BeseExp;
		var nexp = nextGem.refData.GetUpgradeNeedExp();
		cardExp.value = cexp / (float)nexp;
		cardExp.content.text = string.Format("{0}/{1}", cexp, nexp);
		// At or beyond the max level exp, the bar is forced full and shows the Max text instead of
		// the numbers.
		if (exp >= selectGem.GetMaxLevelGemBaseExp())
		{
			cardExp.value = 1;
			cardExp.content.text = GameMessage.GetLang("Max");
		}

		nextGemLvlGroup.SetGroup(nextGem.refData.Level);
		// The next-level label is shown only when the prediction is above the current level and
		// its text differs from the current label.
		nextGemLvlGroup.parent.SetActive(nextGem.refData.Level > selectGem.refData.Level && nextGemLvlGroup.gemLevel.text != gemLvlGroup.gemLevel.text);
		lblSpendGold.SetActive(exp > 0);
		confirmUpgrade.gameObject.SetActive(spendGemList.Count > 0);
	}

	/// <summary>
	/// 取消全部升华对象
	/// </summary>
	private void ClearAllSpend()
	{
		foreach (var group in spendGemList.Values)
		{
			group.parent.Destroy();
		}
		spendGemList.Clear();
		lblSpendCount.text = string.Format("{0}/{1}", 0, 10);
		addExp = 0;
		currentAddExp = 0;
		lblSpendGold.text = "0";
		lblSpendCount.color = Color.white;
	}

	/// <summary>
	/// 选择目标卡牌并进行升华筛选
	/// </summary>
	private void SelectUpgradeGem()
	{
		// A target at max level is refused with a notice before anything is cleared, so the
		// earlier mode and feed list stay as they were.
		if (selectGem != null && selectGem.refData.NextID == -1)
		{
			GameMessage.ShowSystemNotice(GameMessage.GetLang("GemExpReachMax"), MessageWindowType.RedSmallTipsDisplayForTenSecond);
			return;
		}
		// Choosing a target, or choosing none, always discards feed gems chosen for a previous
		// target.
		ClearAllSpend();
		var enable = selectGem != null;
		lblSpendCount.SetActive(enable);
		btnQuickPutin.gameObject.SetActive(enable);
		btnGemDetail.gameObject.SetActive(enable);

		if (selectGem == null)
		{
			containerUpgrade.BeginTween(false, true);
			gemTarget.SetGroup();
			confirmUpgrade.gameObject.SetActive(false);
			EventDelegate.Remove(WindowManager.Instance.onUpdate, UpdateUseGemExp);
		}
		else
		{
			EventDelegate.Add(WindowManager.Instance.onUpdate, UpdateUseGemExp);
			containerUpgrade.BeginTween(true, true);
			lblSpendCount.SetActive(true);
			gemTarget.SetGroup(selectGem);
			// The filter follows the toggle here too, so spend mode honours a toggle state that
			// was restored in OnOpen.
			if (tgeOnlySame.value)
			{
				gemListViewer.Predicate = PredicateGem_OnlySame;
			}
			else
			{
				gemListViewer.Predicate = PredicateGem;
			}
			// Switches the list into spend mode: feed sort order, clicks toggle feed gems, and
			// rows show a SelectIcon for gems already fed.
			gemListViewer.Sort = GemInfo.CompareSpendGem;
			gemListViewer.ItemClickEvent = ToggleUseUpgrade;
			gemListViewer.ItemWrapEnterEvent = OnUseGemEnterEvent;
			gemListViewer.RefreshListView(null, new List<GemInfo>(PluginSingleton<ItemMgr>.Instance.gemInfoList.Values));
		}

		RefreshSelectGemInfo();
	}

	/// <summary>
	/// 刷新当前属性面板状态
	/// </summary>
	private void RefreshSelectGemInfo()
	{
		if (selectGem == null)
		{
			gemLvlGroup.SetGroup(0);
			nextGemLvlGroup.SetGroup(0);
		}
		else
		{
			// A target that has reached its highest level cannot be fed further, so the window
			// returns to selection mode.
			if (selectGem.refData.NextID == -1)
			{
				RefreshWindow(null);
			}
			else
			{
				CheckQuickPutIn();
			}
		}

		if (selectGem != null)
		{
			// The level label is read from ItemMgr's current record by gemSid rather than from
			// selectGem. It is skipped when the record no longer exists.
			var gemInfo = PluginSingleton<ItemMgr>.Instance.GetGemInfo(selectGem.gemSid);
			if (gemInfo != null)
			{
				gemLvlGroup.SetGroup(gemInfo.refData.Level);
			}
		}
	}

	/// <summary>
	/// Returns true for the target itself, for equipped gems and for mix gems. The list viewer uses
	/// it as its filter.
	/// </summary>
	private bool PredicateGem(GemInfo _gem)
	{
		return (selectGem != null && selectGem.gemSid == _gem.gemSid) || _gem.IsEquiped() || _gem.IsMixGem();
	}

	private bool PredicateGem_OnlySame(GemInfo _gem)
	{
		// True when a target is set and the gem's first type is not among the target's types. In
		// that case the gem is also marked by the filter.
		var hasSameType = selectGem != null && !selectGem.refData.Type.Contains(_gem.refData.Type[0]);
		return PredicateGem(_gem) || hasSameType;
	}

	private void CancelUseGem()
	{
		if (spendGemList.Count <= 0)
		{
			return;
		}
		// Re-clicks the last key in dictionary enumeration order. In spend mode that toggles the
		// gem off and removes one feed gem.
		var keyLs = new List<long>(spendGemList.Keys);
		var gem = PluginSingleton<ItemMgr>.Instance.GetGemInfo(keyLs[keyLs.Count - 1]);
		gemListViewer.ClickItem(gem);
	}

	/// <summary>
	/// Decides whether quick put-in can still add anything. It returns false at 10 feed gems, when
	/// every listed gem is already fed, or when CheckUpgradeMax reports that the exp cap is
	/// reached. Otherwise it scans for any unfed gem that passes CheckConsumeGem. It needs
	/// selectGem to be set once the first two checks pass.
	/// </summary>
	private bool CheckQuickPutIn()
	{
		var hasGem = true;
		if (spendGemList.Count >= 10)
		{
			hasGem = false;
		}
		else if (spendGemList.Count >= gemListViewer.gemInfoList.Count)
		{
			hasGem = false;
		}
		else if (selectGem.CheckUpgradeMax((int)addExp))
		{
			hasGem = false;
		}
		else
		{
			for (int i = 0; i < gemListViewer.gemInfoList.Count; i++)
			{
				var card = gemListViewer.gemInfoList[i];
				if (spendGemList.ContainsKey(card.gemSid))
				{
					continue;
				}
				if (CheckConsumeGem(card))
				{
					hasGem = true;
					break;
				}
				// A failing gem sets false, but a later passing gem sets true and stops the scan.
				// The result is therefore true if any remaining gem qualifies.
				hasGem = false;
			}
		}
		btnQuickPutin.isEnabled = hasGem;
		return hasGem;
	}

	/// <summary>
	/// Clicks each unfed gem that qualifies. Each click goes through ToggleUseUpgrade, which
	/// re-runs CheckQuickPutIn. The button's enabled flag therefore ends the loop as soon as the
	/// cap of 10 or the exp limit is hit.
	/// </summary>
	private void QuickPutIn()
	{
		for (int i = 0; i < gemListViewer.gemInfoList.Count; i++)
		{
			if (!btnQuickPutin.isEnabled)
			{
				break;
			}
			var card = gemListViewer.gemInfoList[i];
			if (spendGemList.ContainsKey(card.gemSid))
			{
				continue;
			}
			if (!CheckConsumeGem(card))
			{
				continue;
			}
			gemListViewer.ClickItem(card);
		}
		// If the pass ends with the button still enabled, a tip is shown.
		if (btnQuickPutin.isEnabled)
		{
			CenterTipsWindow.instance.AddFadeTips(Color.white, GameMessage.GetLang("ManualAddCard"));
		}
	}

	private void ConfirmUpgrade()
	{
		if (selectGem == null)
		{
			return;
		}
		// The cost is parsed back from the label, which RefreshSpendCountColor writes as a whole
		// number with F0.
		var spendGoldText = int.Parse(lblSpendGold.text);
		if (!ItemMgr.CheckItemCount(PrizeType.Gold, spendGoldText))
		{
			return;
		}
		
		var gemList = new List<long>(spendGemList.Keys);
		for (int i = 0; i < gemList.Count; i++)
		{
			var gemInfo = PluginSingleton<ItemMgr>.Instance.GetGemInfo(gemList[i]);
			// If any feed gem is above the quick put-in level, the request is sent only from the
			// confirm callback, and the method returns without sending now.
			if (gemInfo.Level > quickPutLvlLimit)
			{
				SystemPromptWindow.instance.OpenAndShowTooltip(GameMessage.GetLang("DevourSeniorGem"), delegate
				{
					PluginSingleton<ItemMgr>.Instance.Send_C1606_UpgradeGem(gemList, selectGem.gemSid);
				}, UnityEngineExtends.DoNothing);
				return;
			}
		}
		PluginSingleton<ItemMgr>.Instance.Send_C1606_UpgradeGem(gemList, selectGem.gemSid);
	}

	/// <summary>
	/// 查看选择宝石的详情
	/// </summary>
	private void OnViewSelectGemDetail()
	{
		if (selectGem == null)
		{
			return;
		}
		UpgradeGemDetialWindow.instance.OpenWindow(selectGem);
	}

	private void OnTgeOnlySameChanged()
	{
		PlayerPrefs.SetInt(Only_Use_Same, tgeOnlySame.value ? 1 : 0);
		if (tgeOnlySame.value)
		{
			gemListViewer.Predicate = PredicateGem_OnlySame;
		}
		else
		{
			gemListViewer.Predicate = PredicateGem;
		}
		gemListViewer.RefreshListView(null, new List<GemInfo>(PluginSingleton<ItemMgr>.Instance.gemInfoList.Values));
		EventDelegate.Add(gemListViewer.RefreshCallback, OnRefreshCallBack, true);
		if (selectGem == null)
		{
			return;
		}
		if (tgeOnlySame.value)
		{
			var keyLs = new List<long>(spendGemList.Keys);
			for (int i = 0; i < keyLs.Count; i++)
			{
				var gemInfo = PluginSingleton<ItemMgr>.Instance.GetGemInfo(keyLs[i]);
				var gemType = gemInfo.refData.Type[0];
				var itemGemgGroup = gemListViewer.GetItemGroup(gemInfo);
				if (selectGem.refData.Type.Contains(gemType))
				{
					continue;
				}
				addExp -= gemInfo.GetSpendExp(selectGem);
				spendGemList[gemInfo.gemSid].parent.Destroy();
				spendGemList.Remove(gemInfo.gemSid);
				if (itemGemgGroup != null)
				{
					itemGemgGroup.SetCheckSprite(string.Empty);
				}
			}
		}
		RefreshSpendCountColor();
		confirmUpgrade.gameObject.SetActive(spendGemList.Count > 0);
		lblSpendCount.text = string.Format("{0}/{1}", spendGemList.Count, 10);
		lblSpendCount.color = spendGemList.Count == 10 ? Color.red : Color.white;
		spendGrid.Reposition();
		CheckQuickPutIn();
	}

	private void OnRefreshCallBack()
	{
		var keyLs = new List<long>(spendGemList.Keys);
		for (int i = 0; i < keyLs.Count; i++)
		{
			var gemInfo = PluginSingleton<ItemMgr>.Instance.GetGemInfo(keyLs[i]);
			var itemGemgGroup = gemListViewer.GetItemGroup(gemInfo);
			if (itemGemgGroup != null)
			{
				itemGemgGroup.SetCheckSprite("SelectIcon");
			}
		}
	}

	private bool CheckConsumeGem(GemInfo _gem)
	{
		// A gem qualifies when it is no higher than the target and no higher than the limit. For
		// example, with target 5 and limit 6, a level 4 gem passes and a level 6 gem fails.
		return selectGem.Level >= _gem.Level && _gem.Level <= quickPutLvlLimit;
	}

	/// <summary>
	/// Zeroes the pending exp and fades the feed items. It then chains the effects: the first
	/// effect ends in FlyEffect, which ends in PlayerEffect, which ends in ShowSuccessTips.
	/// </summary>
	private void GemLevelUpSuccess()
	{
		addExp = 0;
		currentAddExp = 0;

		UIEffectControl.Instance.ShadeNGUI();
		foreach (var group in spendGemList.Values)
		{
			group.FadeOut(1f, 0.5f);
		}
		var canumframes = UINormalEffect.BeginEffect(this, "UI_Card_LevelUp_S", buttonSpend.gameObject, 0f, 0.9f);
		EventDelegate.Add(canumframes.OnFinished, FlyEffect);
	}

	private void FlyEffect()
	{
		var canumframes = UIPathEffect.BeginEffect(this, "UI_Card_LevelUp_M", buttonSpend.gameObject, iTween.Hash("path", iTweenPath.GetPath("GemLevelUpPath"), "time", 1f));
		EventDelegate.Add(canumframes.OnFinished, PlayerEffect);
		// Once the flying effect finishes, the feed items are destroyed and the list is rebuilt
		// with the current filter. The target is then re-read so that its new level and exp are
		// shown.
		EventDelegate.Add(canumframes.OnFinished, () =>
		{
			foreach (var group in spendGemList.Values)
			{
				group.parent.DestroyImmediate();
			}
			spendGemList.Clear();
			if (tgeOnlySame.value)
			{
				gemListViewer.Predicate = PredicateGem_OnlySame;
			}
			else
			{
				gemListViewer.Predicate = PredicateGem;
			}
			gemListViewer.RefreshListView(null, new List<GemInfo>(PluginSingleton<ItemMgr>.Instance.gemInfoList.Values));
			// Uses the old selectGem's gemSid, then replaces it with ItemMgr's record. That record
			// can be null if the gem is gone, in which case the target slot is left untouched.
			selectGem = PluginSingleton<ItemMgr>.Instance.GetGemInfo(selectGem.gemSid);
			if (selectGem != null)
			{
				gemTarget.SetGroup(selectGem);
			}
		});
	}

	public void PlayerEffect()
	{
		UIEffectControl.Instance.ShadeNGUI();
		var canumframes = UINormalEffect.BeginEffect(this, "UI_Card_LevelUp_F", gemTarget.parent);
		EventDelegate.Add(canumframes.OnFinished, ShowSuccessTips);
	}

	public void ShowSuccessTips()
	{
		UIEffectControl.Instance.ShadeNGUI(false);
		// When the sliding label is active, it is reset to moveFrom, filled with the new level and
		// tweened to moveTo. The panel refreshes only after the tween ends.
		if (moveLvlGroup.parent.activeSelf)
		{
			ResetMoveGemInfoPos();
			confirmUpgrade.gameObject.SetActive(false);
			gemLvlGroup.SetGroup(0);
			nextGemLvlGroup.parent.SetActive(false);
			var gem = selectGem != null ? PluginSingleton<ItemMgr>.Instance.GetGemInfo(selectGem.gemSid) : null;
			moveLvlGroup.SetGroup(gem != null ? gem.refData.Level : 0);

			TweenPosition _tween = TweenPosition.Begin(moveLvlGroup.parent, 0.3f, moveTo);
			EventDelegate.Add(_tween.onFinished, delegate
			{
				moveLvlGroup.SetGroup(0);
				RefreshSelectGemInfo();
			}, true);
		}
		else
		{
			RefreshSelectGemInfo();
		}
        // Tells other listeners that the upgrade effects have ended, passing this window's prefab.
        WinMsg.SendMsg(WinMsgType.GEM_UPGRADE_EFFECT_END, uiPrefab);
		lblSpendCount.text = string.Format("{0}/{1}", spendGemList.Count, 10);
		lblSpendCount.color = spendGemList.Count == 10 ? Color.red : Color.white;
		lblSpendGold.text = "0";
	}

	private void ResetMoveGemInfoPos()
	{
		moveLvlGroup.parent.transform.localPosition = moveFrom;
		moveLvlGroup.SetGroup(0);
	}

	#endregion

	#region 每当监听到钱款发生变化时

	private void RefreshMoneyChanged(object[] _objs)
	{
		RefreshSpendCountColor();
	}

	#endregion

	#region 拦截断协议

	/// <summary>
	/// A gem info update redraws the gem count and reloads the list in selection mode, keeping the
	/// current target.
	/// </summary>
	private void S1602_GetGemInfo(NetworkPacket _msg)
	{
		gemAmount.text = PluginSingleton<ItemMgr>.Instance.GemCountView();
		RefreshWindow(selectGem);
	}

	private void S1606_UpgradeGem(NetworkPacket _msg)
	{
		var rec = _msg.GetPacketData<S_UpgradeGem.data>();
		// Only SUCCESS starts the effect chain. Any other result is shown as its enum name for
		// three seconds.
		switch (rec.result)
		{
			case core.ProtoEnum.GeneralErrorResult.SUCCESS:
				GemLevelUpSuccess();
				break;
			default:
				GameMessage.ShowSystemNotice(rec.result.ToString(), MessageWindowType.RedSmallTipsDisplayForThreeSecond);
				break;
		}
	}

	private void OnPlayerCurrencyChange(NetworkPacket _packet)
	{
		RefreshSpendCountColor();
	}

	#endregion

	#region Group

	/// <summary>
	/// 当前宝石等级Group
	/// </summary>
	public class GemExpGroup : UIGroup
	{
		public UILabelEx gemLevel;

		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			gemLevel = _parent.GetChildControl<UILabelEx>("Lbl_Level");
		}

		protected override void ClearGroup()
		{
			base.ClearGroup();
			gemLevel.text = string.Empty;
		}

		/// <summary>
		/// Level 0 clears the label instead of printing "0". Callers use this to hide a level.
		/// </summary>
		public void SetGroup(int _level)
		{
			if (_level == 0)
			{
				ClearGroup();
				return;
			}
			gemLevel.text = _level.ToString();
		}
	}

	/// <summary>
	/// 选择的宝石模板
	/// </summary>
	public class SelectGemGroup : GemBaseGroup
	{
		public UILabelEx lblHeroName;

		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			lblHeroName = _parent.GetChildControl<UILabelEx>("Lbl_HeroName");
		}

		public override void SetGroup(GemInfo _gem, CardInfo _card = null)
		{
			base.SetGroup(_gem, _card);
			if (_gem == null)
			{
				return;
			}
			// The hero name line is visible only for equipped gems. Its text is set either way.
			lblHeroName.gameObject.SetActive(_gem.IsEquiped());
			lblHeroName.text = GameMessage.GetLang("Gem_Equiped_Hero", _gem.GetGemUserName());
		}

		protected override void ClearGroup()
		{
			base.ClearGroup();
			lblHeroName.gameObject.SetActive(false);
		}
	}

	#endregion
}
