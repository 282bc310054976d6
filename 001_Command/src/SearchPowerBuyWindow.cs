/*
 * Lets the player choose how many energy purchases to make, between 1 and 10, with ±1 and ±5
 * buttons, and previews the result on an energy bar. Each purchase is worth a tenth of sumEnergy.
 * curEnergy holds the previewed amount, and increment is the target as a fraction of sumEnergy,
 * which a coroutine eases the bar toward. RefreshWnd resets the count and the bar each time the
 * window is pre-opened.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using core;
using ProtoBuf;

public class SearchPowerBuyWindow : BaseWindowWrapper<SearchPowerBuyWindow>
{
    private BagItemGroup itemGroup;
    private UILabelEx buyNum;
    private UIButton addOne;
    private UIButton lessOne;
    private UIButton addFive;
    private UIButton lessFive;
    private UILabelEx recoverTip;
    private UILabelEx restBuyNum;
    private float curEnergy = 0f;
    private float sumEnergy = 0f;
    private float increment;
    private int needBuyNum = 1;
    private UIProgressBar frontProgress;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        itemGroup = new BagItemGroup();
        itemGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Prefab_Item").gameObject);

        buyNum = uiPrefab.GetChildControl<UILabelEx>("Num/Lbl_Num");

        addOne = uiPrefab.GetChildControl<UIButton>("Num/Btn_AddOne");
        EventDelegate.Set(addOne.onClick, () => { OnBuyAddPower(1); });
        addFive = uiPrefab.GetChildControl<UIButton>("Num/Btn_Add5");
        EventDelegate.Set(addFive.onClick, () => { OnBuyAddPower(5); });

        lessOne = uiPrefab.GetChildControl<UIButton>("Num/Btn_LessOne");
        EventDelegate.Set(lessOne.onClick, () => { OnBuyReducePower(1); });
        lessFive = uiPrefab.GetChildControl<UIButton>("Num/Btn_Less5");
        EventDelegate.Set(lessFive.onClick, () => { OnBuyReducePower(5); });

        frontProgress = uiPrefab.GetChildControl<UIProgressBar>("UIPrg_Power");
        recoverTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_Effect");
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        RefreshWnd();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    private void RefreshWnd()
    {
        RewardStruct temp = new RewardStruct();
        itemGroup.SetGroupValue(temp, false);

        curEnergy = 29999;
        sumEnergy = 99999;
        needBuyNum = 1;
        buyNum.text = needBuyNum.ToString();

        frontProgress.value = curEnergy / sumEnergy;
        recoverTip.text = GameMessage.GetLang("RecoverEnergy", needBuyNum * 10);
    }

    private void OnBuyAddPower(int _num)
    {
        needBuyNum = needBuyNum + _num;
        // Clamps the count at 10 and cuts _num to the purchases actually added: at 8, pressing +5
        // gives 13, which is clamped to 10, and _num becomes 10 - 8 = 2.
        if (needBuyNum > 10)
        {
            _num = 10 - (needBuyNum - _num);
            needBuyNum = 10;
        }
        buyNum.text = needBuyNum.ToString();

        // Each purchase adds 10% of sumEnergy. For example, a bar at 0.3 plus two purchases gives
        // a target of 0.5.
        increment = (curEnergy + _num * sumEnergy * 0.1f) / sumEnergy;
        CoDelegator.Coroutine(AddProgressBar(_num));
        curEnergy = curEnergy + _num * sumEnergy * 0.1f;
        recoverTip.text = GameMessage.GetLang("RecoverEnergy", needBuyNum * 10);
    }

    private void OnBuyReducePower(int _num)
    {
        needBuyNum = needBuyNum - _num;
        // Clamps the count at 1: at 3, pressing -5 gives -2, which is clamped to 1, and _num
        // becomes -2 + 5 - 1 = 2.
        if (needBuyNum < 1)
        {
            _num = needBuyNum + _num - 1;
            needBuyNum = 1;
        }
        buyNum.text = needBuyNum.ToString();

        increment = (curEnergy - _num * sumEnergy * 0.1f) / sumEnergy;
        CoDelegator.Coroutine(ReduceProgressBar(_num));
        curEnergy = curEnergy - _num * sumEnergy * 0.1f;
        recoverTip.text = GameMessage.GetLang("RecoverEnergy", needBuyNum * 10);
    }

    /// <summary>
    /// Moves the bar toward increment in 45 equal steps, one per frame, and stops once it reaches
    /// increment or 1, whichever is lower. The last step can pass the target by less than one step.
    /// When the step is not positive, the bar jumps straight to the target.
    /// </summary>
    IEnumerator AddProgressBar(int _num)
    {
        float interval = (increment - frontProgress.value) / 45;
        if (interval > 0)
        {
            while (frontProgress.value < Mathf.Min(increment, 1f))
            {
                frontProgress.value += interval;
                yield return null;
            }
        }
        else
        {
            frontProgress.value = increment;
        }
    }

    /// <summary>
    /// Mirror of AddProgressBar for decreases: 45 equal steps down, one per frame, or a direct jump
    /// when the step is not positive.
    /// </summary>
    IEnumerator ReduceProgressBar(int _num)
    {
        float interval = (frontProgress.value - increment) / 45;
        if (interval > 0)
        {
            while (frontProgress.value > increment)
            {
                frontProgress.value -= interval;
                yield return null;
            }
        }
        else
        {
            frontProgress.value = increment;
        }
    }
}
