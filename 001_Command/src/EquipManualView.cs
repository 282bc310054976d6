/*
 * Equipment icon view for the manual detail. It adds a suit marker to the base equipment view; the
 * marker shows only for a nonzero SuitID and is hidden on clear.
 */
using UnityEngine;

/// <summary>
/// Equip manual view.
/// </summary>
public class EquipManualView : EquipViewBase
{
	// 套装标志
	public UISprite suitFlag = null;

	public override void InitGroup(GameObject _parent)
	{
		base.InitGroup(_parent);

		suitFlag = parent.GetChildControl<UISprite>("Spt_Suit");
	}

	protected override void ClearGroup()
	{
		base.ClearGroup();

		suitFlag.gameObject.SetActive(false);
	}

	public void SetViewGroup(EquipManualData equipManual)
	{
		if (equipManual == null)
		{
			return;
		}
		SetGroup(equipManual.refEquip);
		suitFlag.gameObject.gameObject.SetActive(equipManual.refEquip.SuitID != 0);
	}
}
