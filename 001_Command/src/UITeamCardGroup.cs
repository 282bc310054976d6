using UnityEngine;

/// <summary>
/// A card in a team slot. teamType is the team it stands in, which the card's details are shown
/// for.
/// </summary>
public class UITeamCardGroup : UIBaseCardGroup
{
    public TeamType teamType;

    public void SetTeamType(TeamType _type)
    {
        teamType = _type;
    }

    /// <summary>
    /// Shows whether the card's element counters _element (the enemy's) or is countered by it;
    /// an even match shows nothing.
    /// </summary>
    public void PlayAllelopathyEffect(ElementType _element, BaseWindow _window)
    {
        StopEffect();
        if (card == null || card.cardData == null)
        {
            return;
        }
        float restrain = RefElementRestrain.GetValue(card.cardData.ElementID, _element);
        if (restrain > 1f)
        {
            PlayEffect(_window, "UI_Restrain");
        }
        else if (restrain < 1f)
        {
            PlayEffect(_window, "UI_RestrainBy");
        }
    }
}
