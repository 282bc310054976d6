/*
 * Drives one cell of the scrolling merge list. Rune cells show the owned count until they are
 * selected. Once selected, they show a used/owned progress label and a reduce button instead.
 * Equipment cells only toggle a selected flag. A dark mask covers cells whose quality differs from
 * the quality already locked in for the merge.
 */
using UnityEngine;

//合成列表中的物品格子
public class MergeItemGroup : RecyleItemBase
{
    public UIButtonEx btnReduce;
    public UISprite sptBlackMask;

    /// <summary>
    /// 当前放入合成的数量
    /// </summary>
    public int curUseCount;

    /// <summary>
    /// Child controls are found by name under _parent, so the prefab must keep children named
    /// Btn_Less and Spt_BlackMask.
    /// </summary>
    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        btnReduce = _parent.GetChildControl<UIButtonEx>("Btn_Less");
        sptBlackMask = _parent.GetChildControl<UISprite>("Spt_BlackMask");
    }

    public override void Clear()
    {
        base.Clear();
        btnReduce.gameObject.SetActive(false);
        lblItemNum.SetActive(false);
        sptBlackMask.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only rune cells get the number label here, and the count is read live from ItemMgr rather
    /// than from _recyleItem. Equipment cells show nothing extra.
    /// </summary>
    public override void SetGroupValue(RecyleItemData _recyleItem)
    {
        base.SetGroupValue(_recyleItem);
        if (_recyleItem == null)
            return;

        //卡牌显示拥有的数量
        if (_recyleItem.itemType == Recyle_ItemType.Rune)
        {
            lblItemNum.SetActive(true);
            lblItemNum.text = PluginSingleton<ItemMgr>.Instance.GetRuneCount(_recyleItem.item.ItemID).ToString();
        }
    }

    public void SetSelectedStatus(bool _selected, int _useCount = 0)
    {
        if (recyleItem == null)
            return;

        // Stored before the type switch so that reduce-button callbacks elsewhere can compute
        // curUseCount - 1 as the new count.
        curUseCount = _useCount;
        switch (recyleItem.itemType)
        {
            case Recyle_ItemType.Rune:
                btnReduce.gameObject.SetActive(_selected);
                lblProgress.SetActive(_selected);
                lblItemNum.SetActive(!_selected);
                if (_selected)
                {
                    // Example: 2 copies placed out of 7 owned shows 2/7.
                    lblProgress.text = string.Format("{0}/{1}", _useCount, PluginSingleton<ItemMgr>.Instance.GetRuneCount(recyleItem.item.ItemID));
                }
                else
                {
                    lblItemNum.text = PluginSingleton<ItemMgr>.Instance.GetRuneCount(recyleItem.item.ItemID).ToString();
                }
                break;
            case Recyle_ItemType.Equip:
                SetSelectedFlag(_selected);
                break;
        }
    }

    //品质不符合的物品显示黑色遮罩
    public void ShowBlackMask(CardQuality_Type _quality)
    {
        sptBlackMask.gameObject.SetActive(false);
        // Q_White means no quality is locked yet, so every cell stays unmasked. Otherwise, a cell
        // is masked when its item quality differs from _quality.
        if (_quality == CardQuality_Type.Q_White || recyleItem == null)
            return;

        bool showMask = (int)_quality != recyleItem.item.quality;
        sptBlackMask.gameObject.SetActive(showMask);
    }
}
