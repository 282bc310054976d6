/*
 * A popup for buying extra three-match play attempts with crystals. On open, SetInfo reads the
 * panel state and the VIP purchase allowance, works out how many purchases remain, and picks a
 * starting count. The slider and the minus/plus buttons all change the chosen count through the
 * slider value. SetCost then totals the per-purchase prices into allCost, and OnBuy checks that
 * total before sending the request.
 */
using UnityEngine;

//三消 购买玩法次数弹窗
public class ThreeMatchTimeBuyWindow : BaseWindowWrapper<ThreeMatchTimeBuyWindow>
{
    //关闭按钮
    private UIButton btnClose;

    //购买按钮
    private UIButton btnBuy;

    //滑动数值
    private UILabelEx lblMinNum;
    private UILabelEx lblMaxNum;
    private UILabelEx lblCurNum;
    private UISliderEx sldNum;
    private UIButton btnReduce;
    private UIButton btnAdd;

    //剩余次数
    private UILabel lblRemainTimes;
    private UILabel lblRemainBuyTimes;
    private UILabel lblCost;

    private ThreeMatchPanlInfo panelInfo;

    /// <summary>
    /// Purchases still available: the VIP allowance minus purchases already made; zero means
    /// nothing is left to buy.
    /// </summary>
    private int totalNum;//可购买总数

    private int curNum;//选择购买数

    private int allCost;//总购买花费

    #region inherit

    /// <summary>
    /// Runs before OnOpen, so every field used by SetInfo and the handlers is bound here.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(btnClose.onClick, new EventDelegate.Callback(DoClose));
        btnBuy = uiPrefab.GetChildControl<UIButton>("Btn_Buy");
        lblMinNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Lbl_Min");
        lblMaxNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Lbl_Max");
        lblCurNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Thumb/Lbl_Num");
        sldNum = uiPrefab.GetChildControl<UISliderEx>("Slider_Num");
        btnReduce = uiPrefab.GetChildControl<UIButton>("Slider_Num/Btn_Less");
        btnAdd = uiPrefab.GetChildControl<UIButton>("Slider_Num/Btn_More");

        lblRemainTimes = uiPrefab.GetChildControl<UILabel>("Lbl_TimeToday");
        lblRemainBuyTimes = uiPrefab.GetChildControl<UILabel>("Lbl_Num");
        lblCost = uiPrefab.GetChildControl<UILabel>("Btn_Buy/Lbl_Cost");
        EventDelegate.Set(btnBuy.onClick, new EventDelegate.Callback(OnBuy));
        EventDelegate.Set(sldNum.onChange, new EventDelegate.Callback(OnSldChange));
        EventDelegate.Set(btnReduce.onClick, new EventDelegate.Callback(OnReduce));
        EventDelegate.Set(btnAdd.onClick, new EventDelegate.Callback(OnAdd));
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        SetInfo();
    }

    /// 设置信息
    private void SetInfo()
    {
        panelInfo = PluginSingleton<ThreeMatchGemMgr>.Instance.panelInfo;
        var vipSetting = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel;
        int canBuyNum = vipSetting.BuyPuzzleLinkTimes;
        // For example, an allowance of 10 with 2 already bought leaves 8.
        totalNum = canBuyNum - panelInfo.boughtTimes;
        lblRemainTimes.text = GameMessage.GetLang("threeMatchLinkTimes", panelInfo.times);
        lblRemainBuyTimes.text = GameMessage.GetLang("threeMatchRemainBuyTimes", totalNum);
        lblMaxNum.text = totalNum.ToString();
        lblCurNum.text = totalNum<5?totalNum.ToString():"5";
        curNum = totalNum < 5 ? totalNum : 5;
        // The slider holds the selection as a fraction of totalNum, e.g. 5 of 8 gives 0.625; the
        // guard avoids dividing by zero when totalNum is 0.
        sldNum.value = totalNum > 0 ? (float)curNum / totalNum : 0f;
        SetCost();
    }

    #endregion
    /// 购买次数
    private void OnBuy()
    {
        // The request is sent and the window closed only when this currency check returns true.
        if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Crystal,allCost, true))
        {
            PluginSingleton<ThreeMatchGemMgr>.Instance.Send_C1763_Puzzle_BuyLinkTimes(curNum);
            DoClose();
        }
    }

    /// 滑条改变
    private void OnSldChange()
    {
        // Turns the fraction back into a count, e.g. 0.625 × 8 rounds to 5; Max keeps the result
        // at least 1 even when the value is 0.
        curNum = (int)Mathf.Round(Mathf.Max(1,sldNum.value*totalNum));
        lblCurNum.text = curNum.ToString();
        SetCost();
    }

    private void OnReduce()
    {
        int newNum= curNum;
        newNum -= 1;
        // No bounds check here; the new count goes straight to SelectNum as a slider fraction.
        SelectNum(newNum);
    }

    private void OnAdd()
    {
        int newNum = curNum;
        newNum += 1;
        SelectNum(newNum);
    }

    /// <summary>
    /// Sets only the slider value, e.g. 6 of 8 gives 0.75; curNum, its label and the cost are
    /// updated by OnSldChange, the handler on the slider's onChange.
    /// </summary>
    public void SelectNum(int num)
    {
        sldNum.value = totalNum > 0 ? (float)num / totalNum : 0f;
    }

    ///购买需要花费钻石数
    private void SetCost()
    {
        var index = 0;
        allCost = 0;
        if (panelInfo==null)
        {
            return;
        }
        // Each purchase is priced by its overall index, so with 2 already bought and 3 chosen, the
        // prices for indices 2, 3 and 4 are added.
        for (int i = panelInfo.boughtTimes; i < (panelInfo.boughtTimes + curNum); i++)
        {
            if (RefCrystalPrice.GetRefCrystalPrice(i) != null)
            {
                allCost += RefCrystalPrice.GetRefCrystalPrice(i).BuyPuzzleLinkTimes;
            }
            else
            {
                // When an index has no price entry, the nearest earlier priced index's price is
                // charged for it instead.
                index = i - 1;
                // The backward search stops at index 0 and uses that entry.
                while (index > 0 && RefCrystalPrice.GetRefCrystalPrice(index) == null)
                {
                    index--;
                }
                allCost += RefCrystalPrice.GetRefCrystalPrice(index).BuyPuzzleLinkTimes;
            }
           
        }
        lblCost.text =allCost.ToString();
        // The cost turns red when the crystal balance is below the total.
        lblCost.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= allCost ? Color.white : Color.red;
    }
}
