/*
 * Shows a monster portrait in a row. Pressing the row shows a tooltip with the name, a boss tag,
 * the level, the description and the element. Starting a drag or releasing hides the tooltip. A
 * null card clears the portrait and sets sid to 0.
 */
using UnityEngine;

public class UIMobGroup : UIGroup
{
	protected UISprite portrait;
	protected RefCard card;
	protected bool isBoss;


	public override void InitGroup(GameObject _parent)
	{
		base.InitGroup(_parent);

		// Adds a UIEventTrigger only if the node lacks one, and uses it as the row's press source.
		groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);

		portrait = _parent.GetChildControl<UISprite>("Spt_Portrait");
	}

	public void SetGroupValue(RefCard _card, bool _boss)
	{
		// sid is set before the null check, so a cleared row reports 0.
		sid = _card != null ? _card.ID : 0;
		if (_card == null)
		{
			ClearGroup();
			return;
		}
		card = _card;
		isBoss = _boss;
		RefIcon.SetSprite(portrait, RefModel.GetModel(_card.ModelID).GetIconID());

		// Set replaces earlier handlers, so repeated SetGroupValue calls do not stack them.
		EventDelegate.Set(groupButton.onPress, PressMob);
		EventDelegate.Set(groupButton.onDragStart, ItemToolTips.Instance.HideToolTips);
		EventDelegate.Set(groupButton.onRelease, ItemToolTips.Instance.HideToolTips);
	}

	protected override void ClearGroup()
	{
		base.ClearGroup();
		RefIcon.SetSprite(portrait, string.Empty);
	}

	void PressMob()
	{
		// Reads the card from the last non-null SetGroupValue; the boss tag is appended after
		// three spaces only for bosses.
		ItemToolTips.Instance.ShowItemTips(parent, UIWidget.Pivot.Right, RefModel.GetModel(card.ModelID).GetIconID(), card.GetName() + "   " + (isBoss? GameMessage.GetLang("TopLeader") : string.Empty), GameMessage.GetLang("Level") + card.CardLevel, card.GetDescription());
		ItemToolTips.Instance.SetElement(card.ElementID);
	}
}
