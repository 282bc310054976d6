/*
 * Shows a use dialog for one bag item where the player picks how many to use with a slider or plus
 * and minus buttons, then uses them. SetData caps the choosable count by the owned count,
 * MaxUseNum and a passed-in limit, and starts at that maximum. SelectNum and OnSldChange both lead
 * into SldSelectOne, which clamps and writes the count label. OnUse reads that label and either
 * opens the chest selection window or sends a use request.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagUseWindow : BaseWindowWrapper<BagUseWindow>
{
    // 最大可使用的数量
    private const int MaxUseNum = 20;

    private UIButton btnUse;

    private UILabelEx lblSpendGold;

    private UILabelEx lblMinNum;

    private UILabelEx lblMaxNum;

    private UILabelEx lblCurNum;

    private UISliderEx sldNum;

    private UIButton btnReduce;

    private UIButton btnAdd;

    private UIButton btnClose;

    private BagItemGroup useItem;

    // 选中的物品
    private RewardStruct selectItemInfo;
    // 最大可使用数量
    private int curTotalNum;
    private UILabel lblLimitNum;

    protected override void OnInitUIControlLogic()
    {
        //************************新版使用界面控件***************//
        btnUse = uiPrefab.GetChildControl<UIButton>("Btn_Use");
        lblMinNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Lbl_Min");
        lblMaxNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Lbl_Max");
        lblCurNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Thumb/Lbl_Num");
        sldNum = uiPrefab.GetChildControl<UISliderEx>("Slider_Num");
        btnReduce = uiPrefab.GetChildControl<UIButton>("Slider_Num/Btn_Less");
        btnAdd = uiPrefab.GetChildControl<UIButton>("Slider_Num/Btn_More");
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        lblLimitNum = uiPrefab.GetChildControl<UILabel>("Slider_Num/Lbl_Limit");

        var thisGameObject = uiPrefab.GetChildControl<Transform>("Spt_Item").gameObject;
        useItem = new BagItemGroup(); useItem.InitGroup(thisGameObject);

        EventDelegate.Set(btnClose.onClick, DoClose);
        EventDelegate.Set(btnUse.onClick, OnUse);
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
    /// Stops if CheckEquipLimit returns true or the item has no table row. Chests go to
    /// SelectItemWindow with the chosen count instead of a direct request; in both other paths the
    /// window then closes.
    /// </summary>
    private void OnUse()
    {
        if (PluginSingleton<ItemMgr>.Instance.CheckEquipLimit(true))
        {
            return;
        }
        RefItem refItem = RefItem.GetRefItem(selectItemInfo.ItemID);
        if(refItem == null)
        {
            return;
        }
        if (refItem.ItemUseType == ItemUseType.CHEST)
        {
            BaseWindowWrapper<SelectItemWindow>.Open();
            SelectItemWindow.instance.SetData(selectItemInfo.ItemID, int.Parse(lblCurNum.text));
        }
        else
        {
            PluginSingleton<ItemMgr>.Instance.Send_UseItem(selectItemInfo.ItemID, int.Parse(lblCurNum.text));
        }


        DoClose();
    }

    /// <summary>
    /// Slider value times curTotalNum, truncated and at least 1, or 0 when curTotalNum is 0; with
    /// 20 and 0.42, 8.4 becomes 8.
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
    /// Steps from the shown count; SldSelectOne clamps the result to 1..curTotalNum.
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

    /// <summary>
    /// Example: 35 owned with a limit of 12 gives min(min(35, 20), 12) = 12, and the slider opens
    /// at 12. The limit line shows the limit and maximum through a language format string and is
    /// hidden when _limitMaxNum is 0.
    /// </summary>
    public void SetData(RewardStruct _info, int _limitNum, int _limitMaxNum)
    {
        selectItemInfo = _info;
        useItem.SetData(_info);
        useItem.SetCount(GameMessage.GetLang("Number") + _info.count);
        // This flag replaces the count text with a version that puts a colon and space before the
        // number.
        if (PluginSingleton<VersionMgr>.Instance.ruSpaceReplace)
        {
            useItem.SetCount(GameMessage.GetLang("Number") + ": " + _info.count);
        }
        curTotalNum = Mathf.Min(_info.count, MaxUseNum);
        curTotalNum = Mathf.Min(curTotalNum, _limitNum);

        SelectNum(curTotalNum);

        lblLimitNum.text = string.Format( RefLanguage.GetLang("Win_BagUseWindow_Limit"), _limitNum + " / " + _limitMaxNum) ;
        lblLimitNum.gameObject.SetActive(_limitMaxNum != 0);
    }
    public BagItemGroup GetUseItem()
    {
        return useItem;
    }
    public int GetMaxUseNum()
    {
        return MaxUseNum;
    }

    /// <summary>
    /// With nothing usable, every label shows 0 and all controls are disabled. Otherwise the value
    /// is clamped into 1..curTotalNum, and plus or minus is disabled at the maximum or at 1.
    /// </summary>
    private void SldSelectOne(int value = 1)
    {
        if (curTotalNum == 0)
        {
            sldNum.value = 0f;
            lblMinNum.text = "0";
            lblCurNum.text = "0";
            lblMaxNum.text = "0";

            btnUse.enabled = false;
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

            btnUse.enabled = true;
            sldNum.enabled = true;
            btnAdd.enabled = value == curTotalNum ? false : true;
            btnReduce.enabled = value == 1 ? false : true;
        }
    }

    /// <summary>
    /// Positions the slider at num/curTotalNum before applying the count; 12 of 12 gives 1.0.
    /// </summary>
    public void SelectNum(int num)
    {
        sldNum.value = (float)num / (float)curTotalNum;
        SldSelectOne(num);
    }
}
