/*
 * Lets the player choose how many of one item to donate to the guild, using a slider and
 * minus/plus buttons that stay in step. OpenDonate sets the upper limit from the donation still
 * allowed and the number of items owned. Every change goes through SldSelectOne, which clamps the
 * count and shows the resulting donation. The chosen count is stored only as the thumb label's
 * text, which OnReduce, OnAdd and OnUse parse back; OnUse passes it to the donate item's
 * RefreshDeductView and closes.
 */
using UnityEngine;

public class DonateWindow : BaseWindowWrapper<DonateWindow>
{
    private UIButton btnUse;
    private UILabelEx lblItemDonate;

    private UILabelEx lblMinNum;
    private UILabelEx lblMaxNum;
    private UILabelEx lblCurNum;
    private UILabelEx lblCurDonate;

    private UISliderEx sldNum;

    private UIButton btnReduce;
    private UIButton btnAdd;
    private UIButton btnClose;
    
    private ItemGroup useItem;

    private int maxDonateCount;
    private int maxItemCount;

    private DonateItemGroup donateItem;
    protected override void OnInitUIControlLogic()
    {
        btnUse = uiPrefab.GetChildControl<UIButton>("Btn_Use");
        lblItemDonate = uiPrefab.GetChildControl<UILabelEx>("Lbl_Donate");

        lblMinNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Lbl_Min");
        lblMaxNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Lbl_Max");
        lblCurNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Thumb/Lbl_Num");
        lblCurDonate = uiPrefab.GetChildControl<UILabelEx>("Lbl_Get");

        sldNum = uiPrefab.GetChildControl<UISliderEx>("Slider_Num");

        btnReduce = uiPrefab.GetChildControl<UIButton>("Slider_Num/Btn_Less");
        btnAdd = uiPrefab.GetChildControl<UIButton>("Slider_Num/Btn_More");

        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        


        GameObject itemObject = uiPrefab.GetChildControl<Transform>("Spt_Item").gameObject;
        useItem = new ItemGroup();
        useItem.InitGroup(itemObject);

        EventDelegate.Set(btnClose.onClick, DoClose);
        EventDelegate.Set(btnUse.onClick, OnUse);

        EventDelegate.Set(sldNum.onChange, OnSldChange);
        EventDelegate.Set(btnReduce.onClick, OnReduce);
        EventDelegate.Set(btnAdd.onClick, OnAdd);
    }


    void OnUse()
    {
        donateItem.RefreshDeductView(int.Parse(lblCurNum.text));
        DoClose();
    }
    void OnSldChange()
    {
        // The slider value from 0 to 1 is scaled to the item limit and truncated, e.g. 0.55 × 7 =
        // 3.85 gives 3.
        int num = (int)(sldNum.value * maxItemCount);
        lblCurNum.text = num.ToString();
        SldSelectOne(num);
    }
    void OnReduce()
    {
        int num = int.Parse(lblCurNum.text);
        num--;
        SelectNum(num);
    }
    void OnAdd()
    {
        int num = int.Parse(lblCurNum.text);
        num++;
        SelectNum(num);
    }

    void SldSelectOne(int value)
    {
        value = Mathf.Min(value, maxItemCount);
        lblCurNum.text = value.ToString();

        // The shown donation is the count times the per-item donation, capped at maxDonateCount,
        // e.g. 4 × 30 = 120 with a cap of 100 shows 100.
        lblCurDonate.text = Mathf.Min(value * useItem.itemData.uniformData.ConvertGuildDonate, maxDonateCount).ToString();

        btnUse.enabled = true;
        sldNum.enabled = true;
        // The plus button is disabled at the limit and the minus button at zero.
        btnAdd.enabled = value != maxItemCount;
        btnReduce.enabled = value != 0;
    }
    public void SelectNum(int num)
    {
        // The slider is moved to num/maxItemCount first, then the labels and buttons are updated
        // for the same number.
        sldNum.value = (float)num / (float)maxItemCount;
        SldSelectOne(num);
    }



    public void OpenDonate(DonateItemGroup _info,int _maxDonate)
    {
        DoOpen();
        int unitDonate = _info.itemData.uniformData.ConvertGuildDonate;
        donateItem = _info;
        useItem.SetGroupValue(donateItem.itemData, false);
        useItem.SetCount(GameMessage.GetLang("Number") + donateItem.itemData.count, false);


        lblMinNum.text = "0";
        // The limit is ceil(remaining / unit) plus the items already selected, capped by the items
        // owned; e.g. 100 remaining, unit 30, 2 selected, 10 owned: ceil(3.33) = 4, 4 + 2 = 6,
        // min(10, 6) = 6.
        float count = (float)_maxDonate / (float)unitDonate;
        maxItemCount = Mathf.CeilToInt(count) + donateItem.selectCount;
        maxItemCount = Mathf.Min(donateItem.itemData.count, maxItemCount);
        lblMaxNum.text = maxItemCount.ToString();

        lblItemDonate.text = donateItem.itemData.uniformData.ConvertGuildDonate.ToString();

        // The already selected items' donation is added back, so the cap covers the whole new
        // selection, e.g. 2 × 30 + 100 = 160.
        maxDonateCount = donateItem.selectCount * unitDonate + _maxDonate;

        // The window opens on the previously selected count.
        SelectNum(_info.selectCount);
    }
}
