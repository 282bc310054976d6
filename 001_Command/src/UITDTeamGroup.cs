using UnityEngine;

/// <summary>
/// A card in the list of the tower defence team.
/// </summary>
public class UITDTeamGroup : UITeamCardGroup
{
    /// <summary>
    /// Greys the portrait of a card of which the team already holds one.
    /// </summary>
    public void SetSameCardColor(bool _same)
    {
        if (portraitSprite != null)
        {
            portraitSprite.color = _same ? Color.gray : Color.white;
        }
    }
}
