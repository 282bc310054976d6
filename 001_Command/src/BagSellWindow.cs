/*
 * Shows a sell dialog for one bag item where the player picks a quantity from 1 to the owned count
 * with a slider or plus and minus buttons, sees the total gold and sends the sale. SetData stores
 * the item, the owned count and the per-unit price, then calls SelectNum(1). SelectNum and
 * OnSldChange both end in SldSelectOne, which clamps the value, updates the labels and gold, and
 * enables or disables controls. The count label's text is the value that OnSell, OnAdd and
 * OnReduce read back.
 */
using UnityEngine;

public class BagSellWindow : BaseWindowWrapper<BagSellWindow>
{

    private UIButton btnSell;

    private UILabelEx lblSellTotalGold;

    private UILabelEx lblSellOneGold;

    private UILabelEx lblMinNum;

    private UILabelEx lblMaxNum;

    private UILabelEx lblCurNum;

    private UISliderEx sldNum;

    private UIButton btnReduce;

    private UIButton btnAdd;

    private UIButton btnClose;

    private BagItemGroup sellItem;

    // 选中的物品
    private RewardStruct selectItemInfo;

    // 一次出售获得的数量
    private int goldSellOne;
    // 最大可出售数量
    private int curTotalNum;

    protected override void OnInitUIControlLogic()
    {
        //************************新版出售界面控件***************//
        btnSell = uiPrefab.GetChildControl<UIButton>("Btn_Sell");
        lblSellOneGold = uiPrefab.GetChildControl<UILabelEx>("Lbl_Price");
        lblSellTotalGold = uiPrefab.GetChildControl<UILabelEx>("Lbl_GoldGet");
        lblMinNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Lbl_Min");
        lblMaxNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Lbl_Max");
        lblCurNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Thumb/Lbl_Num");
        sldNum = uiPrefab.GetChildControl<UISliderEx>("Slider_Num");
        btnReduce = uiPrefab.GetChildControl<UIButton>("Slider_Num/Btn_Less");
        btnAdd = uiPrefab.GetChildControl<UIButton>("Slider_Num/Btn_More");
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");

        var thisGameObject = uiPrefab.GetChildControl<Transform>("Spt_Item").gameObject;
        sellItem = new BagItemGroup(); sellItem.InitGroup(thisGameObject);

        EventDelegate.Set(btnClose.onClick, DoClose);
        EventDelegate.Set(btnSell.onClick, OnSell);
        EventDelegate.Set(sldNum.onChange, OnSldChange);
        EventDelegate.Set(btnReduce.onClick, OnReduce);
        EventDelegate.Set(btnAdd.onClick, OnAdd);

    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    /// <summary>
    /// Sells the number shown on the count label, addressed by UniformID, and closes without
    /// waiting for a reply.
    /// </summary>
    private void OnSell()
    {
        PluginSingleton<ItemMgr>.Instance.Send_SellItem(selectItemInfo.UniformID, int.Parse(lblCurNum.text));
        DoClose();
    }
    /// <summary>
    /// Slider value times owned count, truncated and at least 1; for example 0.3 of 10 gives 3, and
    /// 0 is used when nothing is owned.
    /// </summary>
    private void OnSldChange()
    {

        int num = (int)(sldNum.value * curTotalNum);
        num = Mathf.Max(1, num);
        num = curTotalNum == 0 ? 0 : num;
        lblCurNum.text = num.ToString();
        SldSelectOne(num);
    }

    /// <summary>
    /// Steps from the shown count; SldSelectOne clamps the result, and the buttons are disabled at
    /// either end.
    /// </summary>
    private void OnReduce()
    {
        int num = int.Parse(lblCurNum.text);
        num--;
        SelectNum(num);
    }
    private void OnAdd()
    {
        int num = int.Parse(lblCurNum.text);
        num++;
        SelectNum(num);
    }

    private void SetSellGold(int costValue)
    {
        lblSellTotalGold.text = costValue.ToString();
    }

    /// <summary>
    /// With nothing to sell, every label shows 0 and all controls are disabled. Otherwise the value
    /// is clamped into 1..curTotalNum, total gold is price times value, and plus or minus is
    /// disabled at the maximum or at 1.
    /// </summary>
    private void SldSelectOne(int value = 1)
    {
        if (curTotalNum == 0)
        {
            sldNum.value = 0f;
            lblMinNum.text = "0";
            lblCurNum.text = "0";
            lblMaxNum.text = "0";
            SetSellGold(0);

            btnSell.enabled = false;
            sldNum.enabled = false;
            btnAdd.enabled = false;
            btnReduce.enabled = false;
        }
        else
        {
            value = Mathf.Min(value, curTotalNum);
            value = Mathf.Max(1, value);
            lblCurNum.text = value.ToString();
            lblMinNum.text = "1";
            lblMaxNum.text = curTotalNum.ToString();
            SetSellGold(goldSellOne * value);

            btnSell.enabled = true;
            sldNum.enabled = true;
            btnAdd.enabled = value == curTotalNum ? false : true;
            btnReduce.enabled = value == 1 ? false : true;
        }
    }

    public void SetData(RewardStruct _info)
    {
        selectItemInfo = _info;
        sellItem.SetData(_info);
        sellItem.SetCount(GameMessage.GetLang("Number") + _info.count);
        
        curTotalNum = _info.count;
        goldSellOne = RefUniformItem.GetItemSell(_info.ItemType, _info.ItemID);
        lblSellOneGold.text = goldSellOne.ToString();

        SelectNum(1);
    }

    /// <summary>
    /// Moves the slider to num/curTotalNum, so 3 of 12 gives 0.25, then applies the count.
    /// </summary>
    public void SelectNum(int num)
    {
        sldNum.value = (float)num / (float)curTotalNum;
        SldSelectOne(num);
    }
}
