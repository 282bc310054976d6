/*
 * Window for the limited gift bags held in KrLimitBagMgr.giftBagInfo. Setup finds the controls and
 * hides a template row in a scroll list. Each open writes the campaign start and end dates into a
 * localized label and then rebuilds the list. Rows are GiftItemGroup objects cloned from the
 * template and kept in a pool that is reused on later opens. Closing the window calls the
 * manager's ShowWnd.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class KrLimitBagWindow : BaseWindowWrapper<KrLimitBagWindow>
{
    private UIButton btnClose;
    private UILabelEx lblAtcTime;

    private GameObject giftType_3;
    private UIPanel giftPanel;
    private UITable giftTable;
    private UIScrollView giftScroll;

    GameObject giftPrefab;
    private GiftItemGroup giftItem = new GiftItemGroup();
    private GiftItemGroup[] giftItems = new GiftItemGroup[2];
    /// <summary>
    /// Pool of rows cloned from giftPrefab. It only grows; rows beyond the current data are hidden
    /// rather than destroyed.
    /// </summary>
    private List<GiftItemGroup> giftList = new List<GiftItemGroup>();

    protected override void OnInitUIControlLogic()
    {
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_No");
        EventDelegate.Set(btnClose.onClick, DoClose);
        lblAtcTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");

        giftType_3 = uiPrefab.GetChildControl<Transform>("Container_List").gameObject;

        giftItem.InitGroup(uiPrefab.GetChildControl<Transform>("Container_1/RechargeItem1").gameObject);

        for (int i = 0; i < giftItems.Length; i++)
        {
            giftItems[i] = new GiftItemGroup();
            giftItems[i].InitGroup(uiPrefab.GetChildControl<Transform>("Container_2/RechargeItem" + (i + 1)).gameObject);
        }

        giftList.Clear();
        giftPanel = uiPrefab.GetChildControl<UIPanel>("Container_List/Panel");
        subUIPanels.Add(giftPanel);
        // The same Panel object carries both the UIPanel and the UIScrollView components.
        giftScroll = uiPrefab.GetChildControl<UIScrollView>("Container_List/Panel");
        giftTable = uiPrefab.GetChildControl<UITable>("Container_List/Panel/UIGrid");
        giftPrefab = uiPrefab.GetChildControl<Transform>("Container_List/Panel/RechargeItem").gameObject;
        // The template is hidden, so clones made from it also start inactive. SetGroupValue
        // activates only the rows that have data.
        giftPrefab.SetActive(false);
    }

    /// <summary>
    /// One gift row: a picture loaded from a URL, a buy button and a label with the remaining
    /// purchase count.
    /// </summary>
    class GiftItemGroup : UIGroup
    {
        UITexture giftTexture;
        UIButton bottonBuy;
        UILabelEx surplusTime;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            giftTexture = _parent.GetChildControl<UITexture>("Texture_Pic");
            bottonBuy = _parent.GetChildControl<UIButton>("Btn_Buy");
            surplusTime = _parent.GetChildControl<UILabelEx>("Lbl_Time");
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
            // Besides the base clearing, the row object itself is hidden.
            parent.SetActive(false);
        }

        /// <summary>
        /// sid becomes the gift ID, or 0 for null. A null gift or one with surplusTimes of 0 or
        /// less hides the row and returns before any image load or button wiring. For example,
        /// surplusTimes = 0 leaves the row hidden with sid still set to the gift ID.
        /// </summary>
        public void SetGroupValue(GiftBagInfo.GiftItem _data)
        {
            if (_data != null)
            {
                sid = _data.giftID;
            }
            else
            {
                sid = 0;
            }
            if (_data == null || _data.surplusTimes <= 0)
            {
                ClearGroup();
                return;
            }
            parent.SetActive(true);
            
            //加载图片
            giftTexture.StartCoroutine(Singleton<KrLimitBagMgr>.Instance.Co_LoadImg(
                _data.imageURL, (txt2D) =>
                {
                    // If the download yields null, the texture keeps whatever it showed before,
                    // which for a reused row can be the previous gift's picture.
                    if (txt2D != null)
                    {
                        giftTexture.mainTexture = txt2D;
                    }
                }));
            surplusTime.text = string.Format(GameMessage.GetLang("$Win_KrLimitBag_Count"), _data.surplusTimes);

            // Set replaces the earlier handler, so a reused row does not collect several buy
            // handlers. The lambda captures this call's _data.
            EventDelegate.Set(bottonBuy.onClick, () =>
            {
                RechargeInfo ri = null;
                // The gift ID is looked up in ShopBuyCrystalMgr's table. The purchase request
                // passes the entry's activity with a quantity of 1 and two empty strings.
                Singleton<ShopBuyCrystalMgr>.Instance.table.TryGetValue(_data.giftID, out ri);
                if (ri != null)
                {
                    Singleton<ShopBuyCrystalMgr>.Instance.Send_RequestBuyCrystal((int)_data.giftID, "", "", ri.activity, 1);
                }
                else
                {
                    // With no table entry, only an error is logged and no purchase is sent.
                    Debug.LogError("找不到RechargeInfo,  " + _data.giftID);
                }
            });

        }



    }



    protected override void OnClose()
    {
        base.OnClose();
        Singleton<KrLimitBagMgr>.Instance.ShowWnd();
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Multiplying by 1000L makes the product a long, so a value of 2,000,000,000 becomes
        // 2,000,000,000,000 without 32-bit overflow before TimeUtil.FromUTC receives it.
        DateTime stTime = TimeUtil.FromUTC(Singleton<KrLimitBagMgr>.Instance.giftBagInfo.startTime * 1000L);
        DateTime etTime = TimeUtil.FromUTC(Singleton<KrLimitBagMgr>.Instance.giftBagInfo.endTime * 1000L);
        // Only year, month and day of each end are passed, in that order, filling six placeholders
        // in the localized template.
        lblAtcTime.text = string.Format(GameMessage.GetLang("$Win_KrLimitBag_Time"),
            stTime.Year, stTime.Month, stTime.Day, etTime.Year, etTime.Month, etTime.Day);

        RefreshGiftView();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    void RefreshGiftView()
    {
        GiftBagInfo gift = Singleton<KrLimitBagMgr>.Instance.giftBagInfo;
        // val is the number of gifts the manager currently holds. It sets how many pool rows are
        // filled.
        int val = gift.giftList.Count;
        giftType_3.SetActive(true);
        for (int i = 0; i < val; i++)
        {
            // The pool grows one clone at a time. With 3 gifts and 2 pooled rows, only index 2
            // gets a new clone.
            if (giftList.Count <=i)
            {
                GameObject prefab = NGUITools.AddChild(giftTable.gameObject, giftPrefab);
                GiftItemGroup limit = new GiftItemGroup();
                limit.InitGroup(prefab);
                giftList.Add(limit);
            }
            giftList[i].SetGroupValue(gift.giftList[i]);
        }
        
        // Leftover rows get null, which hides them. For example, with 5 pooled rows and 3 gifts,
        // rows 3 and 4 are hidden.
        for (int i = val; i < giftList.Count; i++)
        {
            giftList[i].SetGroupValue(null);
        }
        // The table is repositioned after row visibility changes, and the scroll view is returned
        // to its start.
        giftTable.Reposition();
        giftScroll.ResetPosition();
    }
}
