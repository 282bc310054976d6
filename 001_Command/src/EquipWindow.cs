/*
 * Runs the hero equipment screen: a scrolling hero list, the slot panel for the current hero, and
 * a count of unequipped pieces against the storage limit. The lifecycle methods pair their
 * subscriptions: OnPreOpen registers the network handlers and the static card-detail callback,
 * OnOpen subscribes to new suit bonuses, and OnPreClose removes all of these. Replies for putting
 * on, taking off and buying space redraw the slot panel and the count. Clicking a slot opens the
 * detail window for the current hero at that cell index, together with the hero list.
 */
using c2g;
using CrystalNetClient;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipWindow : BaseWindowWrapper<EquipWindow>
{
	public const string EffectName_Suit = "UI_FullStar";

    private const string EffectName_Single = "EquipBagWindow_1";

    private const string EffectName_Multi = "EquipBagWindow_2";

    /// <summary>
    /// Static hook that other code invokes to open the detail window for a card. It holds this
    /// window's handler only between OnPreOpen and OnPreClose.
    /// </summary>
    public static Action<CardInfo> onToggleCardDetail;

    public UnityEngine.Color orgiC;

    private UnityEngine.GameObject effectPlaceGo;

    private UILabelEx lblCurHeroName;

    private UILabelEx Lbl_EquipNum;

    private UIButton btnAddEquipNum;

    private CardInfo currentCard;

    private int cellIndex;

    private EquipSlotView slotView = new EquipSlotView();

    private Equip_CardListViewer cardListViewer = new Equip_CardListViewer();

    private List<EquipInfo> eqInfoList = new List<EquipInfo>();

    /// <summary>
    /// The setter does nothing for the same reference. Otherwise it stores the card and, if the
    /// card is not null, updates the name label and refreshes the slot panel.
    /// </summary>
    public CardInfo CurrentCard
    {
        get
        {
            return this.currentCard;
        }
        set
        {
            if (!object.ReferenceEquals(this.currentCard, value))
            {
                this.currentCard = value;
                if (this.currentCard != null)
                {
                    this.lblCurHeroName.text = this.currentCard.cardData.GetName();
                    this.slotView.Refresh(this.currentCard);
                }
            }
        }
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        this.eqInfoList.Clear();
        this.lblCurHeroName = this.uiPrefab.GetChildControl<UILabelEx>("Container_HeroList/UISv_HeroList1/Lbl_HeroName");
        UILabelEx childControl = this.uiPrefab.GetChildControl<UILabelEx>("Container_HeroList/UISv_HeroList1/Lbl_WearEquipLvlLimit");
        childControl.text = GameMessage.GetLang("$Win_WearEquipmentLvlLimt", PluginSingleton<GeneralDefine>.Instance.CardEquipLvLimit);
        this.Lbl_EquipNum = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_EquipNum");
        this.btnAddEquipNum = this.uiPrefab.gameObject.GetChildControl<UIButton>("Lbl_EquipNum/Btn_Add");
        EventDelegate.Set(this.btnAddEquipNum.onClick, new EventDelegate.Callback(DefaultOpen.PopToBuyEquipNum));
        this.cardListViewer.Init(this.uiPrefab.GetChildControl<Transform>("Container_HeroList/UISv_HeroList1/Panel").gameObject, this);
        this.slotView.InitGroup(this.uiPrefab.GetChildControl<Transform>("EquipSlots").gameObject);
        for (int i = 0; i < this.slotView.slotGroups.Length; i++)
        {
            EquipSlotGroup slot = this.slotView.slotGroups[i];
            // slot is declared inside the loop, so each callback reads its own slot's cellIndex.
            slot.SetOnClickCall(delegate
            {
                BaseWindowWrapper<EquipDetailWindow>.instance.OpenWnd(this.currentCard, slot.cellIndex, this.cardListViewer.cardInfoList);
            }, false);
        }
        // The signet cell index, 7, is copied once for its click callback.
        int idx = this.slotView.slotSignetGroup.cellIndex;
        this.slotView.slotSignetGroup.SetOnClickCall(delegate
        {
            BaseWindowWrapper<EquipDetailWindow>.instance.OpenWnd(this.currentCard, idx, this.cardListViewer.cardInfoList);
        }, false);
        this.subUIPanels.Add(this.uiPrefab.GetChildControl<UIPanel>("Container_HeroList/UISv_HeroList1/Panel"));
        WinMsg.RegisterMsg(WinMsgType.CardChanged, new BroadcastCallBack(this.OnCardChanged));
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.Equip);
        EventDelegate.Add(Launch.OnClickReturn, new EventDelegate.Callback(this.OnReturn));
        // Each handler is registered under a number pair and removed with the same pair in
        // OnPreClose, so these replies are handled between opening and closing.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 72, new ProtolHandler.NetMessageHandler(this.OnTakedownEquip), false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 71, new ProtolHandler.NetMessageHandler(this.OnPutonEquip), false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 80, new ProtolHandler.NetMessageHandler(this.OnS0850_PutonEquipSpecial), false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 6, new ProtolHandler.NetMessageHandler(this.OnBuyGridLimit), false);
        // Delegate.Combine adds this handler to any existing subscribers. Delegate.Remove in
        // OnPreClose can take it out again because a new delegate for the same method and instance
        // compares equal.
        EquipWindow.onToggleCardDetail = (Action<CardInfo>)Delegate.Combine(EquipWindow.onToggleCardDetail, new Action<CardInfo>(this.OnToggleCardDetail));
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // The preview modifier is 0.5 while the window is open and is set back to 1 in OnClose.
        ModelPreviewManager.Instance.SetPreviewModifier(0.5f);
        this.cardListViewer.OnOpen();
        // OpenWindow clears currentCard, so a fresh open shows the list's first card; otherwise
        // the card chosen earlier stays. The field is set directly, and RefreshWnd below does the
        // drawing.
        if (this.currentCard == null)
        {
            this.currentCard = this.cardListViewer.firstCard;
        }
        this.RefreshWnd();
        // Opening this window completes the Suit unlock and broadcasts the unlock's name so that
        // function button lists redraw.
        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.Suit);
        WinMsg.SendMsg(WinMsgType.RefreshFuncBtnList, new object[]
        {
            UnlockType.Suit.ToString()
        });
        // This += is balanced by the -= in OnPreClose.
        ItemMgr.onActivitedNewSuitAttr += new Action<RefSuitAttribute, CardInfo, int>(this.OnActivitedNewSuitAttr);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, new EventDelegate.Callback(this.OnReturn));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 72, new ProtolHandler.NetMessageHandler(this.OnTakedownEquip));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 71, new ProtolHandler.NetMessageHandler(this.OnPutonEquip));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 80, new ProtolHandler.NetMessageHandler(this.OnS0850_PutonEquipSpecial));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 6, new ProtolHandler.NetMessageHandler(this.OnBuyGridLimit));
        EquipWindow.onToggleCardDetail = (Action<CardInfo>)Delegate.Remove(EquipWindow.onToggleCardDetail, new Action<CardInfo>(this.OnToggleCardDetail));
        ItemMgr.onActivitedNewSuitAttr -= new Action<RefSuitAttribute, CardInfo, int>(this.OnActivitedNewSuitAttr);
        this.cardListViewer.OnPreClose();
    }

    protected override void OnClose()
    {
        base.OnClose();
        ModelPreviewManager.Instance.SetPreviewModifier(1f);
        this.slotView.StopEffect();
        this.cardListViewer.OnClose();
    }

    public void OpenWindow()
    {
        // Cleared so that OnOpen picks the first card of the list.
        this.currentCard = null;
        WindowManager.Instance.OpenAndRecordAllOpen<EquipWindow>(new BaseWindow[]
        {
            BaseWindowWrapper<EquipWindow>.instance,
            BaseWindowWrapper<PlayerResourceBarWindow>.instance
        });
    }

    private void RefreshWnd()
    {
        this.cardListViewer.RefreshCardList_Loop(this.currentCard);
        this.RefreshEquipNum();
        this.slotView.Refresh(this.currentCard);
        if (this.currentCard != null)
        {
            this.lblCurHeroName.text = this.currentCard.cardData.GetName();
        }
    }

    private void RefreshEquipNum()
    {
        int allUnEquipedCount = PluginSingleton<ItemMgr>.Instance.GetAllUnEquipedCount();
        int limitEquipNum = PluginSingleton<ItemMgr>.Instance.limitEquipNum;
        // Red when unequipped pieces exceed the limit, green otherwise. Example: 120 pieces with a
        // limit of 100 give "[FF0000]120[-]/100", while 100 of 100 stays green.
        string text = (allUnEquipedCount > limitEquipNum) ? "[FF0000]" : "[00FF00]";
        this.Lbl_EquipNum.text = text + allUnEquipedCount + "[-]/" + limitEquipNum;
    }

    private void OnCardChanged(object[] _objs)
    {
        if (_objs.Length < 1)
        {
            return;
        }
        CardInfo cardInfo = _objs[0] as CardInfo;
        if (cardInfo == null)
        {
            return;
        }
        // Assigns the field, not CurrentCard, so neither the name label nor the slot panel is
        // redrawn here. The next refresh uses this card.
        this.currentCard = cardInfo;
    }

    private void OnToggleCardDetail(CardInfo _card)
    {
        // Uses this window's cellIndex field, not the index of a clicked slot.
        BaseWindowWrapper<EquipDetailWindow>.instance.OpenWnd(_card, this.cellIndex, this.cardListViewer.cardInfoList);
    }

    private void OnTakedownEquip(NetworkPacket _msg)
    {
        S_TakedownEquip.data packetData = _msg.GetPacketData<S_TakedownEquip.data>();
        // A failed takedown is ignored without a tip, unlike the put-on replies.
        if (!packetData.success)
        {
            return;
        }
        this.slotView.Refresh(this.currentCard);
        this.RefreshEquipNum();
    }

    private void OnPutonEquip(NetworkPacket _msg)
    {
        S_PutonEquip.data packetData = _msg.GetPacketData<S_PutonEquip.data>();
        if (!packetData.success)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, new string[]
            {
                GameMessage.GetLang("TakeOnEquipTipsFail")
            });
            return;
        }
        this.slotView.Refresh(this.currentCard);
        this.RefreshEquipNum();
    }

    private void OnS0850_PutonEquipSpecial(NetworkPacket _msg)
    {
        S_PutonEquipSpecial.data packetData = _msg.GetPacketData<S_PutonEquipSpecial.data>();
        if (!packetData.success)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, new string[]
            {
                GameMessage.GetLang("TakeOnEquipTipsFail")
            });
            return;
        }
        this.slotView.Refresh(this.currentCard);
        this.RefreshEquipNum();
    }

    private void OnBuyGridLimit(NetworkPacket _msg)
    {
        this.RefreshEquipNum();
    }

    private void OnActivitedNewSuitAttr(RefSuitAttribute suitAttr, CardInfo _card, int _suidId)
    {
        if (suitAttr == null)
        {
            return;
        }
        // The tip is shown only when reference data for the suit is found.
        RefEquipSuit refEquipSuit = RefEquipSuit.GetRefEquipSuit(suitAttr.SuitID);
        if (refEquipSuit != null)
        {
            BaseWindowWrapper<FateTipWindow>.instance.AddSuccessiveTip(refEquipSuit.GetName(), suitAttr.GetSuitAttrTip(_card, _suidId));
        }
    }
}
