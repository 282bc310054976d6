/*
 * Extends the recycle slot with a merge mark and an owned-count label for chip items. InitGroup
 * must run before Clear or SetGroupValue, since both use mergeTag. SetGroupValue fills the base
 * slot, then shows the player's total count of the item and whether it can be merged.
 */
using UnityEngine;

public class RecyleItemGroup : RecyleItemBase
{
    public GameObject mergeTag;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        mergeTag = _parent.GetChildControl<Transform>("Spt_Sign_Merge").gameObject;
    }

    public override void SetGroupValue(RecyleItemData _recyleItemData)
    {
        base.SetGroupValue(_recyleItemData);
        SetCount(ItemMgr.GetItemCount(_recyleItemData.item.ItemType, _recyleItemData.item.ItemID), 0);
        mergeTag.SetActive(_recyleItemData.item.IsCanMerge());
    }

    /// <summary>
    /// The label shows only for chips, and a selection larger than the total keeps the old text.
    /// With nothing selected it shows the total in white; otherwise it shows selected/total, so 2
    /// of 5 gives a yellow 2 and a white 5.
    /// </summary>
    public void SetCount(int total, int _selected = 0)
    {
        bool chip = recyleItem.item.IsChip();
        lblItemNum.SetActive(chip);
        if (!chip || _selected > total) {
            return;
        }
        if (_selected == 0) {
            lblItemNum.text = string.Format("{0}{1}[-]", PluginSingleton<GeneralDefine>.Instance.WhiteColor, total);
        } else {
            lblItemNum.text = string.Format("{0}{1}[-]/{2}{3}[-]",
                            PluginSingleton<GeneralDefine>.Instance.YellowColor,
                            _selected,
                            PluginSingleton<GeneralDefine>.Instance.WhiteColor,
                            total);
        }
    }

    public override void Clear()
    {
        base.Clear();
        mergeTag.SetActive(false);
        lblItemNum.text = string.Empty;
        lblItemNum.SetActive(false);
    }
}
