/*
 * Shows the first-recharge reward window. At UI initialisation it reads the reward item and count
 * lists from ShopBuyCrystalMgr. Crystal and money rewards go to two labels, and every other reward
 * gets a gift card in the table. When the firstBuyTips option is on, a "no more tips" toggle is
 * shown, and its state is stored in LocalSave as today's date or an empty string. Opening plays
 * four effects. When entered from recharge, it also starts a countdown that opens the recharge
 * window unless the screen is touched first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 首充窗口
/// </summary>
public class FirstBuyWindow : BaseWindowWrapper<FirstBuyWindow>
{
    /// <summary>
    /// LocalSave key whose value is either a short date string or empty.
    /// </summary>
    public static string m_firstBuyNoMoreTips = "FirstBuyNoMoreTips";
    /// <summary>
    /// Number of one-second ticks before the recharge window opens on its own.
    /// </summary>
    const int COUNT_DOWN = 5;

    UIButton btnBuyCrystal;
    UIButton btnClose;
    UIPanel panel;
    UITable table;
    GameObject prefabShopItem;
    GameObject goRenWu;
    GameObject goKuangKuang;
    GameObject goWenZi;
    GameObject goTitle;
    UILabel lblGold;

    UILabel lblCrystal;

    public ViewCardGroup viewCardGroup;
    public ItemGroup[] rwdItemUI;

    int countDown;
    public EnterPoint enterPoint;
    /// <summary>
    /// Records whether the timer and update handlers are registered, so only added handlers are
    /// removed later.
    /// </summary>
    bool bindEvent;

    public FirstBuyWindow()
    {

    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        //获取UI特效物品
        goRenWu = uiPrefab.GetChildControl<Transform>("effect_renwu").gameObject;
        goKuangKuang = uiPrefab.GetChildControl<Transform>("effect_kuangkuang").gameObject;
        goWenZi = uiPrefab.GetChildControl<Transform>("effect_wenzi").gameObject;
        goTitle = uiPrefab.GetChildControl<Transform>("effect_title").gameObject;

        btnBuyCrystal = uiPrefab.GetChildControl<UIButton>("Btn_BuyCrystal");
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        lblGold = uiPrefab.GetChildControl<UILabel>("UISv_Reward/Lbl_Money");
        lblCrystal = uiPrefab.GetChildControl<UILabel>("UISv_Reward/Lbl_Crystal");
        // Both currency labels start hidden and are shown only if the reward list holds that type.
        lblGold.gameObject.SetActive(false);
        lblCrystal.gameObject.SetActive(false);
        panel = uiPrefab.GetChildControl<UIPanel>("UISv_Reward/Panel");
        table = uiPrefab.GetChildControl<UITable>("UISv_Reward/Panel/UIGrid");
        prefabShopItem = uiPrefab.GetChildControl<Transform>("UISv_Reward/Prefab_Gift").gameObject;
        prefabShopItem.SetActive(false);
        subUIPanels.Add(panel);


        viewCardGroup = new ViewCardGroup();
        viewCardGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Prefab_CardView").gameObject);

        EventDelegate.Set(btnClose.onClick, OnReturn);
        EventDelegate.Set(btnBuyCrystal.onClick, DefaultOpen.OpenRechargeWindow);

        //添加道具
        if (Singleton<ShopBuyCrystalMgr>.Instance.itemIDList == null || Singleton<ShopBuyCrystalMgr>.Instance.itemIDList.Count == 0)
        {
            Debug.LogError("首充信息中奖品列表为空");
            return;
        }
        var rwd = Singleton<ShopBuyCrystalMgr>.Instance.itemIDList;
        // itemCountList is read with the same index as itemIDList, so the two lists must line up
        // entry for entry.
        var count = Singleton<ShopBuyCrystalMgr>.Instance.itemCountList;

        RefUniformItem refItem = null;
        // Sized for every reward, but slots for crystal, money or unresolved entries stay null.
        rwdItemUI = new ItemGroup[rwd.Count];

        GiftItemGroup item = null;

        for (int i = 0; i != rwd.Count; i++)
        {
            refItem = RefUniformItem.GetRef(rwd[i]);
            if (refItem == null)
            {
                continue;
            }

            // If several crystal or money entries exist, the last count processed is the one
            // shown.
            if (refItem.ItemType == PrizeType.Crystal)
            {
                lblCrystal.gameObject.SetActive(true);
                lblCrystal.text = count[i].ToString();
            }
            else if (refItem.ItemType == PrizeType.Money)
            {
                lblGold.gameObject.SetActive(true);
                lblGold.text= count[i].ToString();
            }
            else
            {
                var go = NGUITools.AddChild(table.gameObject, prefabShopItem);
                // Zero-padded index, so entry 3 is named 00000003 and text ordering follows list
                // order.
                go.name = (i + 1).ToString("D8");
                item = new GiftItemGroup();
                item.InitGroup(go);
                item.Show(true);

                // A second group is set up over the same card to attach item tips. Tips for the
                // first two slots anchor to the right and later ones to the left.
                rwdItemUI[i] = new ItemGroup();
                rwdItemUI[i].InitGroup(go);
                rwdItemUI[i].UseItemTips(i <= 1 ? UIWidget.Pivot.Right : UIWidget.Pivot.Left);

                item.SetGroupValue(refItem, count[i], i);
            }
        }
        #region  Add 2018/12/13 20:52:41
        if(VersionMgr.Instance.firstBuyTips)
        {
            var container = GetContainer_Korea();
            if (container != null)
            {
                container.gameObject.SetActive(true);
                var tgle = GetNoTipsToggle();
                // Any saved non-empty value, whatever its date, starts the toggle checked.
                if (!string.IsNullOrEmpty(LocalSave.GetString(m_firstBuyNoMoreTips)))
                {
                    tgle.value = true;
                }
                if (tgle != null)
                {
                    EventDelegate.Set(tgle.onChange, toogleNoTipsCallback);
                }
            }
        }
#endregion
    }
     #region korea tips
    Transform GetContainer_Korea()
    {
        return uiPrefab.GetChildControl<Transform>("Container_Korea");
    }
    UIToggle GetNoTipsToggle()
    {
        return uiPrefab.GetChildControl<UIToggle>("Container_Korea/Tge_NoMoreTip");
    }

    bool GetNoTipsToggleValue()
    {
        bool ret = false;
        var tgle = uiPrefab.GetChildControl<UIToggle>("Container_Korea/Tge_NoMoreTip");
        if(tgle!=null)
        {
            ret = tgle.value;
        }
       
        return ret;
    }
    //是否当天第一次打开
    public static bool isTipsFirstBuyToday()
    {
        // Returns true only when the saved value equals today's short date string, and false when
        // nothing is saved. The comparison uses the current culture's date format, the same one
        // used when saving.
        bool ret = true;
        string noTipsDate = LocalSave.GetString(m_firstBuyNoMoreTips);
        if(string.IsNullOrEmpty(noTipsDate))
        {
            return false;
        }
        return (noTipsDate.Equals( System.DateTime.Now.ToShortDateString()) ==ret ) ;
    }
    void toogleNoTipsCallback()
    {
        // Checking saves today's date; unchecking saves an empty string, which makes
        // isTipsFirstBuyToday return false.
        if (GetNoTipsToggleValue())
        {
            LocalSave.SetString(m_firstBuyNoMoreTips, System.DateTime.Now.ToShortDateString());
        }
        else
        {
            LocalSave.SetString(m_firstBuyNoMoreTips,string.Empty);
        }
    }
    #endregion
    protected override void OnOpen()
    {
        base.OnOpen();
        // When the table finishes repositioning, the reward scroll view is reset to its starting
        // position.
        table.repositionNow = true;
        table.onReposition = () =>
        {
            uiPrefab.GetChildControl<UIScrollView>("UISv_Reward/Panel").ResetPosition();
        };
        //播放特效
        UINormalEffect.BeginEffect(this, "UI_Win_FirstBuyWindow_kuangkuang", goKuangKuang, 0, 0, true);
        UINormalEffect.BeginEffect(this, "UI_Win_FirstBuyWindow_laba", goTitle, 0, 0, true);
        UINormalEffect.BeginEffect(this, "UI_Win_FirstBuyWindow_renwu", goRenWu, 0, 0, true);
        UINormalEffect.BeginEffect(this, "UI_Win_FirstBuyWindow_wenzi", goWenZi, 0, 0, true);

        // The countdown runs only for EnterPoint.Recharge. OnClose resets enterPoint to Default,
        // so a caller must set it again before each opening.
        if (enterPoint == EnterPoint.Recharge)
        {
            bindEvent = true;
            countDown = COUNT_DOWN;
            OnTimeMsg.RegisterMsg(OnTimeMsgType.Second, UpdateBySecond);
            EventDelegate.Add(WindowManager.Instance.onUpdate, onUpdate);
        }
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // While the window is open, the back key closes it through OnReturn. OnPreClose removes
        // this handler.
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnPreClose()
    {
        UINormalEffect.StopEffect(goKuangKuang);
        UINormalEffect.StopEffect(goTitle);
        UINormalEffect.StopEffect(goRenWu);
        UINormalEffect.StopEffect(goWenZi);

        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
    }

    protected override void OnClose()
    {
        base.OnClose();

        enterPoint = EnterPoint.Default;

        // Guarded because a touch in onUpdate may already have removed these handlers.
        if (bindEvent)
        {
            OnTimeMsg.UnregisterMsg(OnTimeMsgType.Second, UpdateBySecond);
            EventDelegate.Remove(WindowManager.Instance.onUpdate, onUpdate);
            bindEvent = false;
        }
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    /// <param name="objs"></param>
    void UpdateBySecond(object[] objs)
    {
        // Runs once a second. With COUNT_DOWN at 5, the recharge window opens on the fifth tick;
        // later ticks go below zero and never match again.
        countDown--;

        if (countDown == 0)
        {
            DefaultOpen.OpenRechargeWindow();
        }
    }

    void onUpdate()
    {
        // Any touch cancels the countdown for the rest of this opening.
        if (Input.touchCount > 0)
        {
            OnTimeMsg.UnregisterMsg(OnTimeMsgType.Second, UpdateBySecond);
            EventDelegate.Remove(WindowManager.Instance.onUpdate, onUpdate);
            bindEvent = false;
        }
    }
}
