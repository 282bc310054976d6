/*
 * Shows one recycle reward as an item with a tip anchored to the right, and shows the suit mark
 * for equipment or equipment chips that belong to a suit.
 */
using UnityEngine;


public class RecyleRewardGroup : ItemGroup
{
    public void SetData(RewardStruct _info)
    {
        SetGroupValue(_info, false);
        UseItemTips(UIWidget.Pivot.Right);
        if (sptSuitTag != null)
        {
            RefEquipInfo refEquip = null;
            if (_info.ItemType == PrizeType.Equip)
                refEquip = RefEquipInfo.GetRefEquip(_info.ItemID);
            else if (_info.ItemType == PrizeType.Equipchip)
            {
                RefEquipChip refEquipChip = RefEquipChip.GetRef(_info.ItemID);
                refEquip = RefEquipInfo.GetRefEquip(refEquipChip.EquipID);
            }
            sptSuitTag.gameObject.SetActive(refEquip != null && refEquip.SuitID != 0);
        }
    }
    /// <summary>
    /// Counts above 9999 show as "9999*", so 12000 becomes "9999*"; with _isShowX, the configured
    /// prefix goes first.
    /// </summary>
    public override void SetCount(string _count, bool _isShowX = false)
    {
        if (itemNumber != null)
        {
            if (_isShowX)
                itemNumber.text = PluginSingleton<GeneralDefine>.Instance.X + (int.Parse(_count) > 9999 ? "9999*" : _count.ToString());
            else
                itemNumber.text = int.Parse(_count) > 9999 ? "9999*" : _count;
        }
    }
}
