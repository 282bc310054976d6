/*
 * Shows a window where the player picks a currency amount between a configured minimum and maximum
 * and sees how many crystals it yields. OpenWindow stores the recharge data and opens the window.
 * OnOpen then calls RefreshWnd, which resets the selection to the minimum and binds the slider and
 * the plus and minus buttons. The slider, the buttons and RefreshWnd all pass their value to
 * SldSelectOne, which clamps it, updates the slider, labels and buttons, and stores curNum.
 * OnSureButtonClick sends curNum as the amount.
 */
using UnityEngine;

/// <summary>
/// 水晶直购窗口
/// </summary>
public class BuyAnyCrystalWindow : BaseWindowWrapper<BuyAnyCrystalWindow>
{

    private const int Def_Buy_Count = 1000; //每次加载水晶的数量
    private const int Ipt_Num_Limit = 7;    //输入数量上限
    private int inputMax = 0;   //一次最大购买货币数
    private int inputMin = 0;    //一次最小购买货币数

    UIButtonEx btnClost;   //关闭按钮 
    UIButtonEx btnSure;    //确认购买 按钮

    UISliderEx sldNum;               //数量滑动器
    UIButton btnReduce;         //数量减按钮
    UIButton btnAdd;            //数量加按钮
    UILabelEx lblCurNum;             //当前数量件数
    UILabelEx lblMinNum;             //最小数量 
    UILabelEx lblMaxNum;             //最大数量
    UILabelEx lblCrystalNum;           //获得水晶数量

    RechargeInfo rechargeInfo;  //充值礼包数据

    int curTotalNum = 0;  //当前货币总数(已拥有)
    int curNum = 0;             //加载货币数 

    public BuyAnyCrystalWindow()
    {

    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnClost = uiPrefab.GetChildControl<UIButtonEx>("Btn_Close");
        EventDelegate.Set(btnClost.onClick, Close);

        btnSure = uiPrefab.GetChildControl<UIButtonEx>("Btn_Sure");
        EventDelegate.Set(btnSure.onClick, OnSureButtonClick);

        lblCrystalNum = uiPrefab.GetChildControl<UILabelEx>("Lbl_Crystal");

        // The limits are read once, at UI initialisation, and every later clamp in this class uses
        // them.
        inputMax = Singleton<ClientVersionMgr>.Instance.GetRechargeBuyAnyMax(); 
        inputMin = Singleton<ClientVersionMgr>.Instance.GetRechargeBuyAnyMin();

        sldNum = uiPrefab.GetChildControl<UISliderEx>("Slider_Num");
        lblMinNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Lbl_Min"); 
        lblMaxNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Lbl_Max"); 
        lblCurNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Thumb/Lbl_Num");
        btnReduce = uiPrefab.GetChildControl<UIButton>("Slider_Num/Btn_Less");
        btnAdd = uiPrefab.GetChildControl<UIButton>("Slider_Num/Btn_More");
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshWnd();
    }
    #region WindowFunction

    public void OpenWindow(RechargeInfo _rechargeInfo)
    {
        this.rechargeInfo = _rechargeInfo;

        Open();
    }

    /// <summary>
    /// 数据刷新
    /// </summary>
    private void RefreshWnd()
    {
        // Each opening starts at the smallest allowed amount. When that minimum is zero,
        // SldSelectOne takes its disabled branch.
        curTotalNum = inputMin;

        SldSelectOne(curTotalNum);

        // EventDelegate.Set replaces the existing handlers instead of adding to them, so rebinding
        // on every open does not stack duplicates.
        EventDelegate.Set(sldNum.onChange, OnSldChange);
        EventDelegate.Set(btnReduce.onClick, OnReduce);
        EventDelegate.Set(btnAdd.onClick, OnAdd);
    }

    private void SldSelectOne(int value)
    {
        // The branch depends on curTotalNum, which RefreshWnd sets from inputMin. When it is zero,
        // the slider, labels and buttons are zeroed and disabled.
        if(curTotalNum == 0)
        {
            sldNum.value = 0;
            lblMinNum.text = "0";
            lblCurNum.text = "0";
            lblMaxNum.text = "0";
            sldNum.enabled = false;
            btnAdd.enabled = false;
            btnReduce.enabled = false;
        }
        else
        {
            // Clamps into [inputMin, inputMax] and maps the value to the slider's 0–1 range. For
            // example, with min 10 and max 1000, 5000 becomes 1000 (slider 1.0) and 3 becomes 10
            // (slider 0.01).
            value = Mathf.Min(value, inputMax);
            value = Mathf.Max(inputMin, value);
            sldNum.value = (float)value / inputMax;
            curNum = value;
            lblCurNum.text = value.ToString();
            lblMinNum.text = inputMin.ToString();
            lblMaxNum.text = inputMax.ToString();
            sldNum.enabled = true;
            // Each step button is disabled at its own bound, so stepping cannot pass it.
            btnAdd.enabled = value < inputMax;
            btnReduce.enabled = value > inputMin;
            // The crystals shown are the exchange rate times the amount; a rate of 10 and an
            // amount of 50 shows 500.
            lblCrystalNum.text = (rechargeInfo.ExchangeRate * value).ToString();
        }
    }

    private void OnSureButtonClick()
    {
        // Without recharge data there is nothing to buy, so the click is ignored.
        if (rechargeInfo == null)
        {
            return;
        }
        BaseWindowWrapper<ShopBuyCrystalWindow>.instance.ProcessBuyCrystal(rechargeInfo, curNum,GameMessage.GetLang(rechargeInfo.title));

    }

    private void OnSldChange()
    {
        // The cast truncates: a slider value of 0.333 with max 1000 gives 333.
        int value = (int)(sldNum.value * inputMax);
        value = Mathf.Min(value, inputMax);
        value = Mathf.Max(inputMin, value);
        value = curTotalNum == 0 ? 0 : value;
        lblCurNum.text = value.ToString();
        SldSelectOne(value);
    }

    private void OnReduce()
    {
        // The step starts from the number in the label that SldSelectOne last wrote, and
        // SldSelectOne clamps the result back into range.
        int value = int.Parse(lblCurNum.text);
        value--;
        SldSelectOne(value);
    }

    private void OnAdd()
    {
        int value = int.Parse(lblCurNum.text);
        value++;
        SldSelectOne(value);
    }

    #endregion

}
