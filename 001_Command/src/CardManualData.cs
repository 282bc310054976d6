using UnityEngine;

/// <summary>
/// A hero in the card manual: its table row and the chip that merges into it (null when the hero
/// has no chip).
/// </summary>
public class CardManualData
{
    public RefCard refCard;
    public RefCardChip refCardChip;

    public CardManualData(RefCard _refCard)
    {
        refCard = _refCard;
        refCardChip = RefCardChip.GetRef(_refCard.ID);
    }

    public bool HasCardChip { get { return refCardChip != null; } }

    /// <summary>
    /// Whether the chips held are enough to merge the hero.
    /// </summary>
    public bool CanMergr(int _chipCount)
    {
        return refCardChip != null && refCardChip.ChipCount > 0 && _chipCount >= refCardChip.ChipCount;
    }

    /// <summary>
    /// Chips toward the next merge (what is left over once whole heroes are counted out).
    /// </summary>
    public int CurChipCount(int _chipCount)
    {
        if (refCardChip == null || refCardChip.ChipCount <= 0)
        {
            return 0;
        }
        return Mathf.Min(_chipCount, refCardChip.ChipCount);
    }

    /// <summary>
    /// Progress toward the merge, 0 to 1.
    /// </summary>
    public float Percent(int _chipCount)
    {
        if (refCardChip == null || refCardChip.ChipCount <= 0)
        {
            return 0f;
        }
        return Mathf.Clamp01((float)_chipCount / refCardChip.ChipCount);
    }
}
