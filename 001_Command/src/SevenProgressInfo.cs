using System.Collections.Generic;

/// <summary>
/// Progress in the Seven tower: the star buffs won so far, which the tower dungeon applies to
/// the cards that enter.
/// </summary>
public class SevenProgressInfo
{
    public List<int> buffIds = new List<int>();
}
