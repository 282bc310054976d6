/*
 * Fills one gift slot of the first-purchase window from an item record and a count. InitGroup must
 * run first to find the number label, icon and quality sprites under the parent. SetGroupValue
 * then fills them and also passes a reward built from the same item to the window's reward slot at
 * the given index. For card items it also fills and shows the window's card preview.
 */
using UnityEngine;

public class GiftItemGroup : UIGroup
{
    private UILabelEx lblGiftNum;
    private UISprite sprit;
    private UISprite quality;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        lblGiftNum = _parent.GetChildControl<UILabelEx>("Lbl_Num");
        sprit = _parent.GetChildControl<UISprite>("Spt_Item");
        quality = _parent.GetChildControl<UISprite>("Spt_Quality");
    }

    public void Show(bool _show)
    {
        parent.gameObject.SetActive(_show);
    }

    public void SetGroupValue(RefUniformItem _itemInfo, int _count, int _index)
    {
        lblGiftNum.text = _count.ToString();
        RefIcon.SetSprite(sprit, _itemInfo.IconID);
        RewardStruct reward = new RewardStruct(_itemInfo, _count);
        // Chips and other items use different sets of quality frames, and both are picked by the
        // reward's quality.
        bool isChip = RefUniformItem.IsChip(_itemInfo.ItemType, _itemInfo.ItemID);
        RefIcon.SetSprite(quality, isChip ? PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon(reward.quality) : PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(reward.quality));
        // The window's rwdItemUI list is indexed directly, so _index must be a valid position in
        // it.
        BaseWindowWrapper<FirstBuyWindow>.instance.rwdItemUI[_index].SetGroupValue(reward,false);


        if(_itemInfo.ItemType == PrizeType.Card)
        {
            RefCard cardData = RefCard.GetCardData(_itemInfo.ItemID);
            if (cardData != null)
            {
                BaseWindowWrapper<FirstBuyWindow>.instance.viewCardGroup.parent.SetActive(true);
                CardInfo cardInfo = new CardInfo();
                cardInfo.level = cardData.CardLevel;
                // A StarLevel list is used only when it has two or more entries, and then its
                // first entry is taken. Otherwise the error is logged, starLevel keeps its
                // default, and the card preview is still shown.
                if (cardData.StarLevel.Count >= 2)
                {
                    cardInfo.starLevel = cardData.StarLevel[0];
                }
                else {
                    Debug.LogError("CardID:  " + cardData.ID 
                                    + "\t\tStarLevel.Count:  " + cardData.StarLevel.Count);
                }

                cardInfo.cardData = cardData;
                BaseWindowWrapper<FirstBuyWindow>.instance.viewCardGroup.SetCardGroupValue(cardInfo, BaseWindowWrapper<FirstBuyWindow>.instance);
            }
        }
       
    }
}
