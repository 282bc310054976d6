/*
 * Runs the guild mercenary screen with two tabs: the player's own garrisoned cards and a list of
 * all mercenary cards. The own tab is a reusable pool of SelfMercenaryGroup rows. It shows one row
 * per card, then empty slots up to the VIP GarrisonCardNum limit, and hides any rows past that
 * limit. The all tab is delegated to a WrapCardListViewer sorted by card power. Server handlers
 * registered in OnPreOpen redraw one or both tabs, and each redraw returns early unless its toggle
 * is on.
 */
using System.Collections.Generic;
using UnityEngine;
using c2g;

public class GuildMercenaryWindow : BaseWindowWrapper<GuildMercenaryWindow>
{
    #region View

    UIButton buttonClose;
    UIButton buttonRule;

    UIToggle toggleSelf;
    UIToggle toggleAll;

    UILabelEx selfCount;
    UIButton selectMercenary;
    UIPanel selfPanel;
    UIScrollView selfScroll;
    UITable selfTable;
    GameObject selfPrefab;

    /// <summary>
    /// Pooled rows for the own tab; rows are only ever added, and surplus rows are hidden rather
    /// than destroyed.
    /// </summary>
    List<SelfMercenaryGroup> selfMercenaryList = new List<SelfMercenaryGroup>();

    /// <summary>
    /// One own-tab slot, showing either a garrisoned card under "Working" or an empty slot under
    /// "Before".
    /// </summary>
    public class SelfMercenaryGroup : UIGroup
    {
        public GameObject working;
        public UIBaseCardGroup cardGroup = new UIBaseCardGroup();
        public UILabelEx gainGold;
        public UILabelEx workTimes;
        public UIButton returnCard;

        public GameObject empty;
        public UIButton selectCard;

        MercenaryCard card;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            working = _parent.GetChildControl<Transform>("Working").gameObject;
            cardGroup.InitGroup(_parent.GetChildControl<Transform>("Working/Prefab_OwnCard").gameObject);
            gainGold = _parent.GetChildControl<UILabelEx>("Working/Lbl_Gold");
            workTimes = _parent.GetChildControl<UILabelEx>("Working/Lbl_Time");
            returnCard = _parent.GetChildControl<UIButton>("Working/Btn_Back");
            EventDelegate.Add(returnCard.onClick, ReturnCard);
            empty = _parent.GetChildControl<Transform>("Before").gameObject;
            selectCard = _parent.GetChildControl<UIButton>("Before/IfNo");
            // Binds to the window singleton's SelectMercenary, so the window instance must exist
            // by the time rows are built.
            EventDelegate.Add(selectCard.onClick, GuildMercenaryWindow.instance.SelectMercenary);
        }

        public void SetGroupValue(MercenaryCard _card)
        {
            // sid is 0 for an empty slot and the card's sId otherwise, and ReturnCard sends this
            // sid.
            sid = (_card != null) ? _card.sId : 0;
            // Re-shows a row that ViewSelfMercenary may have hidden on an earlier pass.
            parent.SetActive(true);
            working.SetActive(_card != null);
            empty.SetActive(_card == null);
            // The card group is given null as well, before the empty-slot branch returns.
            cardGroup.SetCardGroupValue(_card);
            card = _card;
            if (_card == null)
            {
                ClearGroup();
                return;
            }
            gainGold.text = _card.income.ToString();
            workTimes.text = TimeUtil.SecondsToTime_One(_card.garrPastTime);
        }

        void ReturnCard()
        {
            if (card != null)
            {
                // A return is refused until the card has been garrisoned for at least
                // MinReturnTime, compared in garrPastTime's units.
                if (card.garrPastTime < PluginSingleton<GeneralDefine>.Instance.MinReturnTime)
                {
                    GameMessage.ShowMessage("TimeNotEnough");
                    return;
                }
                // The request is only sent here, and the row is redrawn when the server's return
                // reply arrives.
                PluginSingleton<GuildMercenaryMgr>.Instance.Send_GuildMercenaryGarrisonReturn(sid);
            }
        }
    }

    WrapCardListViewer<UIMercenaryCardGroup> allMercenaryList = new WrapCardListViewer<UIMercenaryCardGroup>();

    #endregion

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(buttonClose.onClick, DoClose);
        buttonRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Add(buttonRule.onClick, GuildMercenaryRuleWindow.Open);

        toggleSelf = uiPrefab.GetChildControl<UIToggle>("Tge_My");
        // onChange fires on deselection as well as selection, which is why both view methods check
        // the toggle's value first. Selecting the own tab also resets its layout and scroll.
        EventDelegate.Add(toggleSelf.onChange, delegate() { ViewSelfMercenary(true); });
        toggleAll = uiPrefab.GetChildControl<UIToggle>("Tge_All");
        EventDelegate.Add(toggleAll.onChange, ViewAllMercenary);

        selfCount = uiPrefab.GetChildControl<UILabelEx>("Container_My/Lbl_Num");
        selectMercenary = uiPrefab.GetChildControl<UIButton>("Container_My/Btn_Send");
        EventDelegate.Add(selectMercenary.onClick, SelectMercenary);
        selfPanel = uiPrefab.GetChildControl<UIPanel>("Container_My/UISv_Friend/Panel");
        selfScroll = uiPrefab.GetChildControl<UIScrollView>("Container_My/UISv_Friend/Panel");
        selfTable = uiPrefab.GetChildControl<UITable>("Container_My/UISv_Friend/Panel/UIGrid");
        selfPrefab = uiPrefab.GetChildControl<Transform>("Container_My/Prefab_Temp").gameObject;
        selfMercenaryList.Clear();

        #region allView

        allMercenaryList.Init(uiPrefab.GetChildControl<UIPanel>("Container_All/UISv_Friend/Panel"));
        allMercenaryList.viewCardType = OwnCardType.Mercenary;
        allMercenaryList.Sort = CardInfo.ComparePower;
        // No filter is applied, so every mercenary card the viewer holds is listed, ordered by
        // power.
        allMercenaryList.Predicate = null;
        allMercenaryList.ItemClickEvent = ClickMercenary;

        #endregion

        subUIPanels.Add(selfPanel);
        subUIPanels.Add(allMercenaryList.cardListPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PT_Major.GUILD_MERCENARY, (int)core.ProtoGuildMercenaryErrorCode.GML_GET, S1130_GuildMercenaryList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PT_Major.GUILD_MERCENARY, (int)core.ProtoGuildMercenaryErrorCode.GML_GARRISON, S1131_GuildMercenaryGarrison);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PT_Major.GUILD_MERCENARY, (int)core.ProtoGuildMercenaryErrorCode.GML_GARRISON_RETURN, S1132_GuildMercenaryGarrisonReturn);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PT_Major.GUILD_MERCENARY, (int)core.ProtoGuildMercenaryErrorCode.GML_CARD_ADD_OR_UPDATE, S1133_GuildMercenaryCardAddOrUpdate);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(PT_Major.GUILD_MERCENARY, (int)core.ProtoGuildMercenaryErrorCode.GML_CARD_REMOVE, S1134_GuildMercenaryCardRemove);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Setting the own toggle fires its onChange, which draws the own tab with a position
        // reset.
        toggleSelf.value = true;
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PT_Major.GUILD_MERCENARY, (int)core.ProtoGuildMercenaryErrorCode.GML_GET, S1130_GuildMercenaryList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PT_Major.GUILD_MERCENARY, (int)core.ProtoGuildMercenaryErrorCode.GML_GARRISON, S1131_GuildMercenaryGarrison);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PT_Major.GUILD_MERCENARY, (int)core.ProtoGuildMercenaryErrorCode.GML_GARRISON_RETURN, S1132_GuildMercenaryGarrisonReturn);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PT_Major.GUILD_MERCENARY, (int)core.ProtoGuildMercenaryErrorCode.GML_CARD_ADD_OR_UPDATE, S1133_GuildMercenaryCardAddOrUpdate);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(PT_Major.GUILD_MERCENARY, (int)core.ProtoGuildMercenaryErrorCode.GML_CARD_REMOVE, S1134_GuildMercenaryCardRemove);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void SelectMercenary()
    {
        GuildSelectMercenaryWindow.Open();
    }

    #region Gengxin

    /// <summary>
    /// For example, with 2 cards, a limit of 4 and 5 pooled rows, rows 0–1 show cards, rows 2–3
    /// show empty slots and row 4 is hidden. New rows are cloned from the template only when the
    /// pool is too short.
    /// </summary>
    void ViewSelfMercenary(bool _resetPos)
    {
        if (!toggleSelf.value)
            return;
        RefVIP vipInfo = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo();
        for (int i = 0; i < PluginSingleton<GuildMercenaryMgr>.Instance.selfMercenaryList.Count; ++i)
        {
            if (selfMercenaryList.Count <= i)
            {
                SelfMercenaryGroup tempGroup = new SelfMercenaryGroup();
                tempGroup.InitGroup(selfTable.gameObject.AddChild(selfPrefab));
                selfMercenaryList.Add(tempGroup);
            }
            // The "as" cast yields null for an entry that is not a MercenaryCard, so that entry is
            // drawn as an empty slot.
            selfMercenaryList[i].SetGroupValue(PluginSingleton<GuildMercenaryMgr>.Instance.selfMercenaryList[i] as MercenaryCard);
        }

        for (int i = PluginSingleton<GuildMercenaryMgr>.Instance.selfMercenaryList.Count; i < vipInfo.GarrisonCardNum; ++i)
        {
            if (selfMercenaryList.Count <= i)
            {
                SelfMercenaryGroup tempGroup = new SelfMercenaryGroup();
                tempGroup.InitGroup(selfTable.gameObject.AddChild(selfPrefab));
                selfMercenaryList.Add(tempGroup);
            }
            selfMercenaryList[i].SetGroupValue(null);
        }

        // Starts at the limit rather than the card count, so rows filled with cards beyond the
        // limit are hidden too.
        for (int i = vipInfo.GarrisonCardNum; i < selfMercenaryList.Count; ++i)
            selfMercenaryList[i].parent.SetActive(false);
        // The count turns red once the limit is reached; for example, 4 of 4 gives
        // "[FF0000]4[-]/4", where "[-]" ends the NGUI color.
        string color = PluginSingleton<GuildMercenaryMgr>.Instance.selfMercenaryList.Count >= vipInfo.GarrisonCardNum ? "[FF0000]" : "[FFFFFF]";
        selfCount.text = string.Format("{0}{1}[-]/{2}", color, PluginSingleton<GuildMercenaryMgr>.Instance.selfMercenaryList.Count, vipInfo.GarrisonCardNum);
        // The send button is shown only while a slot is free.
        selectMercenary.gameObject.SetActive(PluginSingleton<GuildMercenaryMgr>.Instance.selfMercenaryList.Count < vipInfo.GarrisonCardNum);

        // Layout and scroll are reset only on request; single-card updates pass false to keep the
        // player's scroll position.
        if (_resetPos)
        {
            selfTable.Reposition();
            selfScroll.ResetPosition();
        }
    }

    void ViewAllMercenary()
    {
        if (!toggleAll.value)
            return;
        allMercenaryList.RefreshListView();
    }

    #endregion

    void ClickMercenary(UIMercenaryCardGroup _group, CardInfo _card, int _index)
    {
        CardTipsWindow.instance.OpenCardTips(_card, TeamType.Normal);
    }

    /// <summary>
    /// A full list reply redraws both tabs and resets the own tab's scroll.
    /// </summary>
    void S1130_GuildMercenaryList(CrystalNetClient.NetworkPacket _msg)
    {
        ViewSelfMercenary(true);
        ViewAllMercenary();
    }

    void S1131_GuildMercenaryGarrison(CrystalNetClient.NetworkPacket _msg)
    {
        S_GuildMercenaryGarrison.data data = _msg.GetPacketData<S_GuildMercenaryGarrison.data>();
        if (data.result != core.ProtoEnum.GeneralErrorResult.SUC)
        {
            // On failure, the result's enum name is used as the message key and the view is left
            // unchanged.
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
        ViewSelfMercenary(false);
    }

    void S1132_GuildMercenaryGarrisonReturn(CrystalNetClient.NetworkPacket _msg)
    {
        S_GuildMercenaryGarrisonReturn.data data = _msg.GetPacketData<S_GuildMercenaryGarrisonReturn.data>();
        if (data.result != core.ProtoEnum.GeneralErrorResult.SUC)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
        // Shows the hire and garrison income in the reward window before redrawing the own tab.
        MercenaryRewardWindow.instance.MercenaryRewardView(data.incomeHire, data.incomeGarrison);
        ViewSelfMercenary(false);
    }

    void S1133_GuildMercenaryCardAddOrUpdate(CrystalNetClient.NetworkPacket _msg)
    {
        // An add or update only redraws the all tab.
        ViewAllMercenary();
    }

    void S1134_GuildMercenaryCardRemove(CrystalNetClient.NetworkPacket _msg)
    {
        // A removal can change both tabs, so both are redrawn.
        ViewSelfMercenary(false);
        ViewAllMercenary();
    }
}
