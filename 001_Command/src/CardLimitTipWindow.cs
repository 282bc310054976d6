/*
 * Shows the player's card count against the card limit and offers three ways out of it: the
 * recycle window, buying more slots, or the upgrade window. The count is drawn on open and drawn
 * again whenever a buy-grid-limit reply arrives, through a handler that is registered only while
 * the window is open.
 */
using UnityEngine;
using c2g;
using core;

public class CardLimitTipWindow : BaseWindowWrapper<CardLimitTipWindow>
{
    UIButton btnRecyle;
    UIButton btnLarge;
    UIButton btnUpgrade;

    UILabel lblDesc;

    public CardLimitTipWindow() { }
    protected override void OnInitCfg()
    {
        base.OnInitCfg();
        // Turns off the base window's recordOpen and sortWindow behaviour for this tip.
        recordOpen = false;
        sortWindow = false;
    }

    protected override void OnInitUIControlLogic()
    {
        btnRecyle = uiPrefab.GetChildControl<UIButton>("Button_Recyle");
        btnLarge = uiPrefab.GetChildControl<UIButton>("Button_Large");
        btnUpgrade = uiPrefab.GetChildControl<UIButton>("Button_Upgrade");
        lblDesc = uiPrefab.GetChildControl<UILabel>("Lbl_Desc");

        EventDelegate.Set(btnRecyle.onClick, OnRecyleClick);
        EventDelegate.Set(btnLarge.onClick, OnLargeClick);
        EventDelegate.Set(btnUpgrade.onClick, OnUpgradeClick);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // The handler is registered before the first refresh and removed in OnClose, so a slot
        // purchase updates the label only while the window is shown.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)MessageType.CRYSTAL, (ushort)Pt.S_BuyGridLimit, OnBuyGridLimit, false);
        RefreshCurNum();
    }

    protected override void OnClose()
    {
        base.OnClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)MessageType.CRYSTAL, (ushort)Pt.S_BuyGridLimit, OnBuyGridLimit);
    }

    void OnBuyGridLimit(CrystalNetClient.NetworkPacket _packet)
    {
        RefreshCurNum();
    }

    void RefreshCurNum()
    {
        int curNum = PluginSingleton<CardListMgr>.Instance.cardList.Count;
        int maxNum = PluginSingleton<CardListMgr>.Instance.limitCardNum;
        // The colour tag goes before the count and "[-]" closes it, so only the current number is
        // tinted. It turns red only when the count is strictly over the limit: 105/100 is red,
        // while 100/100 stays white.
        lblDesc.text = RefLanguage.GetLang("Win_CardLimitTipWindow_Num") + (curNum > maxNum ? PluginSingleton<GeneralDefine>.Instance.RedColor : PluginSingleton<GeneralDefine>.Instance.WhiteColor) + curNum + "[-]/" + maxNum;
    }

    void OnRecyleClick()
    {
        DefaultOpen.OpenRecyleWindow();
    }

    void OnLargeClick()
    {
        DefaultOpen.PopToBuyCardNum();
    }

    void OnUpgradeClick()
    {
        DefaultOpen.OpenUpgradeWindow();
    }
}
