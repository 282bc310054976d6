/*
 * Draws one of the five material slots in the merge detail panel. A slot shows the item icon, a
 * quality frame and a quality background, or empty sprites once cleared. The merge page fills
 * slots through SetGroupValue and reads idx back inside click callbacks to know which slot to
 * remove.
 */
using UnityEngine;

//合成装备和道具的图标相关
public class StuffItemGroup : UIGroup
{
    public UISprite itemSprite;
    public UISprite itemBg;
    public UISprite itemQuality;

    public RecyleItemData recyleItem;

    /// <summary>
    /// 指示增加的位置,合成和熔炼情况会有特别的情况,所以用这个index来区刷新别不同的位置
    /// </summary>
    public int idx;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        // Adds a UIEventTrigger when the prefab lacks one, so the slot can act as the group
        // button.
        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
        itemSprite = _parent.GetChildControl<UISprite>("Spt_Item");
        itemBg = _parent.GetChildControl<UISprite>("Spt_Bg");
        itemQuality = _parent.GetChildControl<UISprite>("Spt_Quality");
        Clear();
    }

    public void Clear()
    {
        base.ClearGroup();
        RefIcon.SetSprite(itemSprite, string.Empty);
        RefIcon.SetSprite(itemQuality, string.Empty);
        RefIcon.SetSprite(itemBg, string.Empty);
    }

    public void SetGroupValue(int _idx, RecyleItemData _itemData)
    {
        if (_itemData == null)
        {
            Clear();
            return;
        }

        // The slot index is stored so callers can read it later instead of capturing the loop
        // variable.
        idx = _idx;
        recyleItem = _itemData;

        //不是主角的装备,那些装备图标不同
        RefIcon.SetSprite(itemSprite, RefUniformItem.GetItemIconID(recyleItem.item.ItemType, recyleItem.item.ItemID));
        RefIcon.SetSprite(itemQuality, PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(recyleItem.item.quality));
        // The background is drawn only when the item ID is found in the equipment table. Otherwise
        // itemBg keeps whatever sprite it last had.
        RefEquipInfo equip = RefEquipInfo.GetRefEquip(recyleItem.item.ItemID);
        if (equip != null)
        {
            RefIcon.SetSprite(itemBg, PluginSingleton<GeneralDefine>.Instance.GetQualityBgIcon((int)equip.Quality));
        }
    }


}
