/*
 * Suit information window. OpenWindow ignores a zero suit id or null equipment; otherwise it
 * stores both and opens. OnOpen then hands them, with this window, to SuitViewGroup.Refresh, whose
 * item panel is tracked as a sub panel.
 */
using UnityEngine;
/// <summary>
/// 套装信息界面
/// </summary>
public class EquipSuitInfoWindow : BaseWindowWrapper<EquipSuitInfoWindow>
{
	int suitID = 0;
	RefEquipInfo refEquip = null;
	SuitViewGroup suitView = new SuitViewGroup();

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		UIButtonEx btn = uiPrefab.GetChildControl<UIButtonEx>("Container_Suit/Btn_Close");
		EventDelegate.Set(btn.onClick, OnReturn);

		suitView.InitGroup(uiPrefab.GetChildControl<UnityEngine.Transform>("Container_Suit").gameObject);
		subUIPanels.Add(suitView.itemPanel);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
	}

	protected override void OnOpen()
	{
		base.OnOpen();

		RefreshWindow();
	}

	protected override void OnClose()
	{
		base.OnClose();
	}

	void RefreshWindow()
	{
		suitView.Refresh(suitID, this, refEquip);
	}

	public void OpenWindow(int _suitId, RefEquipInfo _refEquip)
	{
		if (_suitId == 0 || _refEquip == null)
		{
			return;
		}
		suitID = _suitId;
		refEquip = _refEquip;
		Open();
	}
}
