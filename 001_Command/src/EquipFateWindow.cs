/*
 * Lists the cards linked to one equipment item in a scrolling table, reusing row objects between
 * calls. SetData fetches the cards, hides every pooled row, then reuses or creates one row per
 * card and marks it unlocked if its ID is in the unlock list. It then asks the table to re-lay
 * itself out and opens the window. The close button and the global return event both close the
 * window; the return handler is added on open and removed on close.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipFateWindow : BaseWindowWrapper<EquipFateWindow> {

    UISprite sptTip;

    UIButton btnClose;

    UIPanel panel;
    UITable tabCard;
    GameObject cardPrefab;

    /// <summary>
    /// Row pool that only grows; when later calls have fewer cards, the extra rows stay in the list
    /// but hidden.
    /// </summary>
    List<UIEquipFateGroup> cardProxyList = new List<UIEquipFateGroup>();

    protected override void OnOpen()
    {
        base.OnOpen();

        EventDelegate.Add(Launch.OnClickReturn,DoClose);
    }

    protected override void OnClose()
    {
        base.OnClose();

        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnInitUIControlLogic()
    {
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        sptTip = uiPrefab.GetChildControl<UISprite>("Spt_Info");
        panel = uiPrefab.GetChildControl<UIPanel>("UISv_People/Panel");
        tabCard = uiPrefab.GetChildControl<UITable>("UISv_People/Panel/UIGrid");
        cardPrefab = uiPrefab.GetChildControl<Transform>("UISv_People/Panel/RoleTemplate").gameObject;

        cardProxyList.Clear();

        subUIPanels.Add(panel);
        tabCard.sorting = UITable.Sorting.Custom;

        EventDelegate.Set(btnClose.onClick, DoClose);
    }
    
    public void SetData(int _equipId){
        List<CardManualData> equipCards = CardManualMgr.Instance.GetEquipFateList(_equipId);
        // The info tip shows only when the equipment has no linked cards.
        sptTip.gameObject.SetActive(equipCards.Count == 0);

        // Counts the rows that already existed before this call. Example: 3 pooled rows and 5
        // cards means indices 0–2 are reused and rows 3 and 4 are created from the template.
        int updateProxyCount = cardProxyList.Count;
        for (int i = 0; i < cardProxyList.Count; i++)
        {
            UIEquipFateGroup proxy = cardProxyList[i];
            proxy.parent.gameObject.SetActive(false);
        }

        List<int> lstUnlockCard = CardManualMgr.Instance.unlockCardsList;
        for (int i = 0; i < equipCards.Count; i++)
        {
            CardManualData card = equipCards[i];
            UIEquipFateGroup proxy;
            if (i >= updateProxyCount)
            {
                proxy = new UIEquipFateGroup();
                GameObject go = NGUITools.AddChild(tabCard.gameObject, cardPrefab);
                proxy.InitGroup(go);
                cardProxyList.Add(proxy);
            }
            else
                proxy = cardProxyList[i];

            bool isUnlock = lstUnlockCard.Contains(card.refCard.ID);
            proxy.SetCardGroupValue(card, isUnlock);
            proxy.parent.gameObject.SetActive(true);
        }

        // Flags the table to lay out again so rows shown or hidden above are placed correctly.
        tabCard.repositionNow = true;

        // Called last, so the window opens with its rows already filled.
        DoOpen();
    }
}
