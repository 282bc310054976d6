using UnityEngine;

/// <summary>
/// A card in the list beside a team: its name, and the fate toggle that is on when putting the
/// card in the team would open a fate.
/// </summary>
public class UIChangeTeamGroup : UITeamCardGroup
{
    public UILabelEx cardName;
    public UIToggle toggleFate;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        cardName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        toggleFate = _parent.GetChildControl<UIToggle>("Toggle_Fate");
    }

    public override void SetCardGroupValue(CardInfo _card = null)
    {
        base.SetCardGroupValue(_card);
        if (_card == null || _card.cardData == null)
        {
            return;
        }
        if (cardName != null)
        {
            cardName.text = _card.cardData.GetName();
        }
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();
        if (cardName != null)
        {
            cardName.text = string.Empty;
        }
        if (toggleFate != null)
        {
            toggleFate.value = false;
        }
    }
}
