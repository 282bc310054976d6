/*
 * Detail window for one equipment manual entry, with previous and next browsing through a list the
 * caller passes in. OpenWindow stores the current entry and the list, then either opens the window
 * or refreshes it in place. RefreshWindow fills in the name, owned count, description, attributes,
 * fate list and the suit and merge buttons from equipManual. While the window is open, a network
 * handler refreshes the view when equipment is added.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EquipManualInfoWindow : BaseWindowWrapper<EquipManualInfoWindow>
{
	// 装备名
	UILabelEx lblName = null;
	// 拥有数量
	UILabelEx lblHasCount = null;
	// 装备描述
	UILabelEx lblDesc = null;
	// 装备效果
	UILabelEx lblAttrs = null;
	// 装备效果提升
	UILabelEx lblAttrUp = null;
	// 装备组
	private EquipManualView equipGroup = null;
	// 底部按钮排列
	UIGrid btnGrid = null;
	// 查看套装按钮
	UIButtonEx btnSuit = null;
	// 合成按钮
	UIButtonEx btnMerge = null;

	// 缘分界面
	UIPanel fatePanel = null;
	// 缘分排列
	UIGrid fateGrid = null;
	// 滚动进度条
	UIScrollViewEx fateSv = null;
	// 没有缘分的标志
	UISprite sptIfNO = null;
	// 前一个装备
	UIButton btnPreEquip;
	// 后一个装备
	UIButton btnNextEquip;

	/// <summary>
	/// The entry being shown; it must be set through OpenWindow before the window opens, since
	/// OnOpen reads its refEquip.
	/// </summary>
	private EquipManualData equipManual = null;
	// 缘分列表
	EquipFateUI fateGroup = new EquipFateUI();
	// 装备列表
	List<EquipManualData> equipsList = new List<EquipManualData>();

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		UIButtonEx btnClose = uiPrefab.GetChildControl<UIButtonEx>("Btn_Close");
		EventDelegate.Set(btnClose.onClick, OnReturn);
		equipGroup = new EquipManualView();
		equipGroup.InitGroup(uiPrefab.GetChildControl<Transform>("EquipView").gameObject);
		lblName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Name");
		lblHasCount = uiPrefab.GetChildControl<UILabelEx>("Lbl_Num");
		lblDesc = uiPrefab.GetChildControl<UILabelEx>("Lbl_Info");
		lblAttrs = uiPrefab.GetChildControl<UILabelEx>("Lbl_Effect");
		lblAttrUp = uiPrefab.GetChildControl<UILabelEx>("Lbl_EffectUp");

		btnGrid = uiPrefab.GetChildControl<UIGrid>("Container_Btn");
		btnSuit = uiPrefab.GetChildControl<UIButtonEx>("Container_Btn/Btn_Suit");
		btnMerge = uiPrefab.GetChildControl<UIButtonEx>("Container_Btn/Btn_Merge");
		// The suit button starts hidden, and the grid is laid out again so the other buttons close
		// the gap.
		btnSuit.gameObject.SetActive(false);
		btnGrid.Reposition();
		EventDelegate.Set(btnSuit.onClick, OnViewSuitInfo);
        EventDelegate.Set(btnMerge.onClick, OnMergeEquipChip);


		fateGroup.OnInit(uiPrefab.GetChildControl<Transform>("Container_Fate").gameObject);
		subUIPanels.Add(fateGroup.panel);

		btnPreEquip = uiPrefab.gameObject.GetChildControl<UIButton>("Btn_Left");
		btnNextEquip = uiPrefab.gameObject.GetChildControl<UIButton>("Btn_Right");
		EventDelegate.Set(btnPreEquip.onClick, OnViewPreEquip);
		EventDelegate.Set(btnNextEquip.onClick, OnViewNextEquip);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 74, OnAddEquip, false);
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 74, OnAddEquip, false);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		RefreshWindow();
		// Opening the detail clears the new-equipment mark for this equip id.
		PluginSingleton<CardManualMgr>.Instance.DelNewEquipRecord(equipManual.refEquip.EquipId);
	}

	protected override void OnClose()
	{
		btnSuit.gameObject.SetActive(false);
		btnGrid.Reposition();

		base.OnClose();
	}

	void RefreshWindow()
	{
		if (equipManual == null)
		{
			return;
		}
		// 前一个后一个按钮控制显示
		int count = equipsList.Count;
		// The browsing arrows only appear when there is more than one entry to cycle through.
		btnPreEquip.gameObject.SetActive(count > 1);
		btnNextEquip.gameObject.SetActive(count > 1);

		equipGroup.SetViewGroup(equipManual);
		lblName.text = equipManual.refEquip.GetName();
		List<EquipInfo> equips = PluginSingleton<ItemMgr>.Instance.GetEquipList(equipManual.refEquip.EquipId);
		// The owned count is the number of EquipInfo entries ItemMgr returns for this equip id.
		lblHasCount.text = GameMessage.GetLang("HadOwnNumbers", equips.Count);

		lblDesc.text = equipManual.refEquip.GetDescription();
		fateGroup.SetData(equipManual.refEquip.EquipId);
		lblAttrs.text = equipManual.refEquip.GetAttrs();
		lblAttrUp.text = equipManual.refEquip.GetAttrUp();

		// A nonzero SuitID shows the suit button, and the grid is laid out again to fit it.
		btnSuit.gameObject.SetActive(equipManual.refEquip.SuitID != 0);
		btnGrid.Reposition();

		// Merge is clickable only when the entry has an equipment chip definition.
		btnMerge.isEnabled = equipManual.refEquipChip != null;
	}

	public void OpenWindow(EquipManualData _data, params EquipManualData[] _equipsList)
	{
		if (_data == null)
		{
			Debug.LogError("传入的参数有错！不能为null");
			return;
		}
		equipManual = _data;
		equipsList.Clear();
		// The elements are copied into equipsList. If _data is not in the list, IndexOf returns -1
		// and the arrow handlers do nothing.
		equipsList.AddRange(_equipsList);
		if (!hasOpen)
		{
			DoOpen();
		}
		else
		{
			RefreshWindow();
		}
	}

	// 查看套装按钮
	void OnViewSuitInfo()
	{
		BaseWindowWrapper<EquipSuitInfoWindow>.instance.OpenWindow(equipManual.refEquip.SuitID, equipManual.refEquip);
	}

    // 打开装备碎片合成界面
    void OnMergeEquipChip()
    {
        BaseWindowWrapper<BagMergeWindow>.instance.OpenWindow(new RewardStruct((PrizeType)10, equipManual.refEquip.EquipId, PluginSingleton<ItemMgr>.Instance.GetEquipChipCount(equipManual.refEquip.EquipId)));
    }


    // 查看前一个装备
	void OnViewPreEquip()
	{
		int current = equipsList.IndexOf(equipManual);
		if (current == -1)
		{
			return;
		}
		int index = current - 1;
		if (index < 0)
		{
			// Wraps to the last entry; e.g. with 4 entries, index 0 goes to 3.
			index = equipsList.Count - 1;
		}
		// Going back through OpenWindow refreshes in place, because the window is already open.
		OpenWindow(equipsList[index], equipsList.ToArray());
	}

	// 查看下一个装备
	void OnViewNextEquip()
	{
		int current = equipsList.IndexOf(equipManual);
		if (current == -1)
		{
			return;
		}
		int index = current + 1;
		if (index > equipsList.Count - 1)
		{
			// Wraps from the last entry back to the first.
			index = 0;
		}
		OpenWindow(equipsList[index], equipsList.ToArray());
	}

	// 添加新装备的时候刷新界面（主要是拥有数量变化）
	void OnAddEquip(CrystalNetClient.NetworkPacket _msg)
	{
		RefreshWindow();
	}
}
