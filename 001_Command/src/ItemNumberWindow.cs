/*
 * Shows an item's name, description, icon and an owned/needed count, with an optional action wired
 * to the get button.
 */
using UnityEngine;

public class ItemNumberWindow : BaseWindowWrapper<ItemNumberWindow>
{
    private UILabelEx itemName;
    private UILabelEx itemCount;
    private UILabelEx itemIntroduce;
    private UISprite itemIcon;
    private UIButton getBtn;

    private EventDelegate.Callback getCallback;


    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        itemName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Name");
        itemCount = uiPrefab.GetChildControl<UILabelEx>("Lbl_Num");
        itemIntroduce = uiPrefab.GetChildControl<UILabelEx>("Lbl_Introduce");
        itemIcon = uiPrefab.GetChildControl<UISprite>("Spt_ItemIcon");
        getBtn = uiPrefab.GetChildControl<UIButton>("Btn_Getway");

        // Cleared at setup so the button does nothing until OpenItemIntroduce supplies a callback.
        getCallback = null;

        EventDelegate.Set(getBtn.onClick, onClickGetBtn);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public void OpenItemIntroduce(PrizeType _type, int _id, int _showCount, int _needCount, EventDelegate.Callback callback = null)
    {
        itemName.text = RefUniformItem.GetItemName(_type,_id);
        itemIntroduce.text = RefUniformItem.GetItemDescribe(_type, _id);
        // The owned count is green when it meets the need, else red. Example: 3 of 5 gives
        // "[FF0000]3[-]/5".
        if (_showCount >= _needCount)
        {
            itemCount.text = string.Format("[00FF00]{0}[-]/{1}", _showCount, _needCount);
        }
        else
        {
            itemCount.text = string.Format("[FF0000]{0}[-]/{1}", _showCount, _needCount);
        }

        this.getCallback = callback;
        // With no callback the button is disabled, so it cannot be pressed without an action.
        getBtn.isEnabled = getCallback != null;
        RefIcon.SetSprite(itemIcon, RefUniformItem.GetItemIconID(_type, _id));

        DoOpen();
    }

    private void onClickGetBtn()
    {
        if (getCallback != null)
        {
            getCallback();
        }
    }
}
