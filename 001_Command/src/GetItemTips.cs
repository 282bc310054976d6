/*
 * Shows a purchase confirmation for a StoreGoods entry and a bought count. OpenWnd ignores null
 * goods; otherwise it stores the goods and count and opens. OnOpen's RefreshWnd fills in the
 * localized message with the item name, the icon and an "X" count label. It then picks sliced or
 * advanced sprite types and a chip or normal quality frame according to RefUniformItem.IsChip.
 * OnClose drops the goods reference.
 */
using System;
using UnityEngine;

public class GetItemTips : BaseWindowWrapper<GetItemTips>
{
    private StoreGoods goods;
    private int buyCount;

    private UIButton btnClose;

    private UILabelEx content;

    private UISprite icon;

    private UISprite sptIconBg;

    private UISprite sptQuality;

    private UILabelEx lblBuyCount;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        this.btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        this.content = uiPrefab.GetChildControl<UILabelEx>("Lbl_Content");
        this.icon = uiPrefab.GetChildControl<UISprite>("Spt_BoxIcon");
        this.sptIconBg = uiPrefab.GetChildControl<UISprite>("Spt_BoxIcon/Spt_Bg");
        this.sptQuality = uiPrefab.GetChildControl<UISprite>("Spt_BoxIcon/Spt_Quilty");
        this.lblBuyCount = uiPrefab.GetChildControl<UILabelEx>("Lbl_Num");

        EventDelegate.Set(this.btnClose.onClick, Close);

        // The background takes the icon's size once at init, when the background exists.
        if(this.sptIconBg != null)
        {
            this.sptIconBg.width = this.icon.width;
            this.sptIconBg.height = this.icon.height;
        }
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshWnd();
    }

    protected override void OnClose()
    {
        base.OnClose();
        this.goods = null;
    }

    public void OpenWnd(StoreGoods _goods, int _count)
    {
        if (_goods == null)
        {
            return;
        }
        this.goods = _goods;
        this.buyCount = _count;

        Open();
    }

    private void RefreshWnd()
    {
        if (this.goods == null)
        {
            return;
        }
        this.content.text = string.Format(GameMessage.GetLang("BuyGoodSuccess"), this.goods.item.itemName);
        RefIcon.SetSprite(this.icon, this.goods.GetIconID());
        // A count of 5 shows "X5".
        lblBuyCount.text = string.Format("X{0}", this.buyCount);
        bool isChips = RefUniformItem.IsChip(this.goods.item.ItemType, this.goods.item.ItemID);

        if (this.icon != null)
        {
            // Chips use the Advanced sprite type and the chip quality icon; other items use Sliced
            // and the regular quality icon.
            this.icon.type = isChips ? UIBasicSprite.Type.Advanced : UIBasicSprite.Type.Sliced;
        }

        if (this.sptIconBg != null)
        {
            this.sptIconBg.type = isChips ? UIBasicSprite.Type.Advanced : UIBasicSprite.Type.Sliced;
        }
        RefIcon.SetSprite(this.sptQuality, isChips ? PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon(this.goods.item.quality) : PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(this.goods.item.quality));
    }
}
