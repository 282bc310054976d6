using UnityEngine;

/// <summary>
/// An equipment in the equipment manual: its table row and the chip that merges into it (null
/// when it has no chip).
/// </summary>
public class EquipManualData
{
    public RefEquipInfo refEquip;
    public RefEquipChip refEquipChip;

    public EquipManualData(RefEquipInfo _refEquip)
    {
        refEquip = _refEquip;
        foreach (RefEquipChip chip in RefEquipChip.equipChip.Values)
        {
            if (chip.EquipID == _refEquip.EquipId)
            {
                refEquipChip = chip;
                break;
            }
        }
    }

    public bool HasEquipChip { get { return refEquipChip != null; } }

    public bool CanMergr(int _chipCount)
    {
        return refEquipChip != null && refEquipChip.ChipCount > 0 && _chipCount >= refEquipChip.ChipCount;
    }

    public int CurChipCount(int _chipCount)
    {
        if (refEquipChip == null || refEquipChip.ChipCount <= 0)
        {
            return 0;
        }
        return Mathf.Min(_chipCount, refEquipChip.ChipCount);
    }

    public float Percent(int _chipCount)
    {
        if (refEquipChip == null || refEquipChip.ChipCount <= 0)
        {
            return 0f;
        }
        return Mathf.Clamp01((float)_chipCount / refEquipChip.ChipCount);
    }
}
