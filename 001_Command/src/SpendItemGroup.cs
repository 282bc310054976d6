/*
 * Extends an item slot to show owned against needed counts as NGUI color markup: green when
 * enough, red when short. For cards, universal items appear in parentheses and count toward the
 * requirement. The click handler opens the card access window, and only for card slots.
 */
using UnityEngine;

/// <summary>
/// Spend item group.
/// 包含当前拥有和需要的数量
/// </summary>
public class SpendItemGroup : ItemGroup
{
    public int showCount;
    public int needCount;
    public int universalCount; //万能卡数量
    public SpendItemGroup()
        :base()
    {

    }

    /// <summary>
    /// Sets the spend group value.
    /// </summary>
    /// <param name="_type">Type.</param>
    /// <param name="_id">Identifier.</param>
    /// <param name="_showCount">Show count.</param>
    /// <param name="_needCount">Need count.</param>
    /// <param name="_universalCount">万能卡数量.</param>
    /// <param name="_isCard">是否是卡牌.</param>
    public void SetSpendGroupValue(PrizeType _type, int _id, int _showCount, int _needCount, int _universalCount = 0, bool _isCard = false)
    {
        // The base call gets _showCount; the number text is then overwritten with the owned/needed
        // form.
        SetGroupValue(_type, _id, _showCount, false);
        showCount = _showCount;
        needCount = _needCount;
        if (_isCard)
        {
            // With no universal items, cards use the same plain format as other items.
            if (_universalCount > 0)
            {
                // Example: 1 owned plus 2 universal against 3 needed gives a green "1(+2)/3".
                if (_showCount + _universalCount >= _needCount)
                {
                    itemNumber.text = string.Format("[00FF00]{0}[-](+[00FF00]{1}[-])/{2}", _showCount, _universalCount, _needCount);
                }
                else
                {
                    itemNumber.text = string.Format("[FF0000]{0}[-](+[FF0000]{1}[-])/{2}", _showCount, _universalCount, _needCount);
                }
            }
            else
            {
                if (_showCount >= _needCount)
                {
                    itemNumber.text = string.Format("[00FF00]{0}[-]/{1}", _showCount, _needCount);
                }
                else
                {
                    itemNumber.text = string.Format("[FF0000]{0}[-]/{1}", _showCount, _needCount);
                }
            }
        }
        else 
        {
            if (_showCount >= _needCount)
            {
                itemNumber.text = string.Format("[00FF00]{0}[-]/{1}", _showCount, _needCount);
            }
            else
            {
                itemNumber.text = string.Format("[FF0000]{0}[-]/{1}", _showCount, _needCount);
            }
        }
        UseItemTips(UIWidget.Pivot.Left);
        SetOnClickCall(OpenItemDetail);
    }

    /// <summary>
    /// 打开道具tips
    /// </summary>
    private void OpenItemDetail()
    {
        // Clicking a non-card slot does nothing.
        if (itemData.ItemType == PrizeType.Card)
        {
            BaseWindowWrapper<CardManualAccessWindow>.instance.OpenTheWindow(RefCard.GetCardData(itemData.ItemID));
        }
    }
}
