/*
 * Lets the player place gems into the nine slots of the signet equipped on one card, then shows
 * the resulting attributes and signet condition effects. OpenWindow stores the card and signet and
 * records which conditions already hold. OnOpen clears the selection and calls Refresh, which
 * redraws the signet details, the slots and the gem list. Picking a slot through the Slot setter
 * shows the gem list, and clicking a gem sets GemView. Gem-setting messages, registered only while
 * the window is open, play an effect and then redraw. Slot contents live in
 * card.cardSignet.slotInfoList and are sent to the server in a single request when the window
 * closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class SignetEquipWindow : BaseWindowWrapper<SignetEquipWindow>
{
    /// <summary>
    /// 属性道具父物体
    /// </summary>
    private GameObject Attr_Tmp;

    /// <summary>
    /// 没有任何宝石解释
    /// </summary>
    private UILabel lblIfNOGem;

    /// <summary>
    /// 升级宝石按钮
    /// </summary>
    private UIButton btnUpdate;

    /// <summary>
    /// 宝石所有者文本信息,英雄名称
    /// </summary>
    private UILabelEx lblGemUser;

    /// <summary>
    /// 选中图片
    /// </summary>
    private UISprite gemSelect;

    /// <summary>
    /// 印玺效果名称文本信息
    /// </summary>
    private UILabelEx lblCnndTitle;

    /// <summary>
    /// 一键卸下按钮
    /// </summary>
    private UIButton btnUnEquipAll;

    /// <summary>
    /// 效果列表父物体
    /// </summary>
    private GameObject gemListParent;

    /// <summary>
    /// 效果列表
    /// </summary>
    private UITable attrTable;

    /// <summary>
    /// 提示信息文本信息
    /// </summary>
    private UILabelEx lblTip;

    /// <summary>
    /// Attr的滑动框
    /// </summary>
    private UIScrollView attrScroll;

    //装备该印玺的卡
    private CardInfo card;

    //装备的印玺
    private SignetInfo signet;

    //当前选中查看的宝石
    private GemInfo gemView;

    //当前操作的槽位
    private GemSlotInfo slot;

    /// <summary>
    /// Effect name played on the slot group that is currently selected; the Slot setter starts and
    /// stops it.
    /// </summary>
    private string SlotSelectedEffect = "UI_Element_02";

    //宝石列表
    private WrapGemListViewer<GemGroupEx> gemListViewer = new WrapGemListViewer<GemGroupEx>();

    //槽群组
    private Dictionary<int, GemSlotGroup> slotGroupList = new Dictionary<int, GemSlotGroup>();

    //装备宝石数
    private GemCountGroup equipedGemNum = new GemCountGroup();

    //属性列表
    private List<GemAttrBase> attrGroupList = new List<GemAttrBase>();

    //印玺列表
    private List<SignetCnndGroupEx> cnndGroupList = new List<SignetCnndGroupEx>();

    //印玺属性激活状态
    private bool[] activeAttrList = new bool[4];

    //设置宝石到祭坛的特效
    private static string SetGemToSlotEffect = "UI_Element_04";

    #region UI消息获取和 设置相关

    /// <summary>
    /// Reacts only when a different instance is assigned, so assigning the gem already being viewed
    /// does not redraw the detail labels.
    /// </summary>
    public GemInfo GemView
    {
        set
        {
            if (!object.ReferenceEquals(gemView, value))
            {
                gemView = value;
                SetGemViewDetail(gemView);
            }
        }
    }

    /// <summary>
    /// Compares by reference, so re-selecting the same slot object does nothing; null means no slot
    /// is selected.
    /// </summary>
    public GemSlotInfo Slot
    {
        set
        {
            if (!object.ReferenceEquals(slot, value))
            {
                GemSlotInfo preSlot = slot;
                slot = value;

                #region 设置槽的选择状态

                foreach (GemSlotGroup group in slotGroupList.Values)
                {
                    // Stops the highlight on the previous slot before starting it on the new one,
                    // so at most one slot glows at a time.
                    if (preSlot != null && preSlot.index == group.index)
                    {
                        group.StopEffect();
                    }

                    if (slot != null && slot.index == group.index)
                    {
                        group.PlayEffect(this, SlotSelectedEffect, 1f);
                    }
                }

                #endregion

                // The gem list is visible only while a slot is chosen, and the unequip-all button
                // only while none is; upgrade needs a slot.
                gemListParent.gameObject.SetActive(slot != null);
                btnUnEquipAll.gameObject.SetActive(slot == null);
                btnUpdate.isEnabled = slot != null;

                //之前的禁用
                if (preSlot != null && preSlot.gemSid != 0)
                {
                    // The list entry of the gem in the previously selected slot is marked with a
                    // null slot, so it no longer shows as the target of the old slot.
                    GemInfo gem = ItemMgr.Instance.GetGemInfo(preSlot.gemSid);
                    if (gem != null)
                    {
                        GemGroupEx group = gemListViewer.GetItemGroup(gem);
                        if (group != null)
                        {
                            group.OnSelected(null, card);
                        }
                    }
                }

                //当前选择的场上的
                if (gemView != null && gemView.gemSid != 0)
                {
                    // The gem being viewed is re-marked with the new slot, so its entry reflects
                    // the slot it would now go into.
                    GemGroupEx group = gemListViewer.GetItemGroup(gemView);
                    if (group != null)
                    {
                        group.OnSelected(slot, card);
                    }
                }
            }
        }
    }

    #endregion

    #region 界面打开、关闭等相关

    /// <summary>
    /// Builds the controls and pools; the three collections are cleared first, so a repeated init
    /// does not add a second set of slot, attribute or condition groups.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        #region 信息初始化

        slotGroupList.Clear();
        attrGroupList.Clear();
        cnndGroupList.Clear();

        #endregion

        #region 子物体赋值

        Attr_Tmp = uiPrefab.GetChildControl<Transform>("Container_Effect/UISv_ElementStoneEffect/Prefab_Effect").gameObject;
        Attr_Tmp.gameObject.SetActive(false);
        gemListParent = uiPrefab.GetChildControl<Transform>("UISv_ElementStone").gameObject;

        // The list viewer reports scroll-out, scroll-in, click and press through these callbacks;
        // the view state they use is gemView, slot and gemSelect.
        gemListViewer.Init(uiPrefab.GetChildControl<UIPanel>("UISv_ElementStone/Panel"));
        gemListViewer.ItemWrapOutEvent = GemOutListView;
        gemListViewer.ItemWrapEnterEvent = GemEnterListView;
        gemListViewer.ItemClickEvent = ClickGemGroup;
        gemListViewer.ItemPressEvent = PressGemGroup;
        EventDelegate.Set(gemListViewer.RefreshCallback, OnRefreshCallBack);
        // GemSort decides the order of the gem list; it reads card, so it is only valid after
        // OpenWindow has set one.
        gemListViewer.Sort = this.GemSort;
        subUIPanels.Add(gemListViewer.uiPanel);

        lblIfNOGem = uiPrefab.GetChildControl<UILabelEx>("UISv_ElementStone/Lbl_IfNoGem");
        UIButton btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(btnClose.onClick, this.OnReturn);
        UIButton btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(btnRule.onClick,
        () =>
        {
            BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.RT_Signet);//印玺规则
        }
        );

        btnUpdate = uiPrefab.GetChildControl<UIButtonEx>("Container_Effect/Btn_Upgrade");
        lblGemUser = uiPrefab.GetChildControl<UILabelEx>("Lbl_HeroName");
        lblGemUser.gameObject.SetActive(false);
        gemSelect = uiPrefab.GetChildControl<UISprite>("UISv_ElementStone/Spt_Select");

        lblCnndTitle = uiPrefab.GetChildControl<UILabelEx>("Container_Effect/SignetEffect/Lbl_Name");
        btnUnEquipAll = uiPrefab.GetChildControl<UIButtonEx>("Btn_OneKeyUnEquip");
        lblTip = uiPrefab.GetChildControl<UILabelEx>("UISv_ElementStone/Lbl_Tip");
        EventDelegate.Set(btnUpdate.onClick, this.OnGoToUpgrade);
        EventDelegate.Set(btnUnEquipAll.onClick, this.OnUnEquipAllGem);

        //装备槽
        string path = string.Empty;
        // Creates nine slot groups keyed 1 to 9, matching the children Point1 to Point9;
        // SetGemSlotList finds a group by slotInfo.index, so slot indices outside 1..9 are logged
        // and skipped.
        for (int i = 0; i < 9; i++)
        {
            path = string.Format("Point/Point{0}", i + 1);
            GemSlotGroup group = new GemSlotGroup();
            group.InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject, i + 1);
            group.Clear();
            slotGroupList.Add(i + 1, group);
        }

        //各属性取得总数
        equipedGemNum.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Effect/ElementStoneNum").gameObject);

        path = "Container_Effect/UISv_ElementStoneEffect/Panel";
        attrTable = uiPrefab.GetChildControl<UITable>(path + "/UIGrid");
        attrScroll = uiPrefab.GetChildControl<UIScrollView>(path);
        subUIPanels.Add(uiPrefab.GetChildControl<UIPanel>(path));

        if (attrTable != null)
        {
            // Alphabetic sorting works together with the zero-padded names set in SetSignetDetail:
            // "00000002" sorts before "00000010", whereas "2" would sort after "10".
            attrTable.sorting = UITable.Sorting.Alphabetic;
            // After each reposition the scroll view is reset so the attribute list starts at its
            // top.
            attrTable.onReposition = attrScroll.ResetPosition;
        }

        //当前印玺效果
        for (int i = 0; i < 4; i++)
        {
            // Four condition display groups exist; SetSignetDetail indexes them by condition
            // index.
            path = string.Format("Container_Effect/SignetEffect/Prefab_Effect_{0}", i + 1);
            SignetCnndGroupEx group = new SignetCnndGroupEx();
            group.InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
            cnndGroupList.Add(group);
        }

        #endregion
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Handlers are added here and removed in OnPreClose, so messages reach this window only
        // while it is open.
        EventDelegate.Add(Launch.OnClickReturn, this.OnReturn);
        WinMsg.RegisterMsg(WinMsgType.SignetActivationAttr, OnSignetActivationAttr);
        WinMsg.RegisterMsg(WinMsgType.GemSetting, OnGemSetting);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, this.OnReturn);
        WinMsg.UnregisterMsg(WinMsgType.SignetActivationAttr, OnSignetActivationAttr);
        WinMsg.UnregisterMsg(WinMsgType.GemSetting, OnGemSetting);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // The fields are cleared directly instead of through the setters, so no slot effect is
        // stopped and no list entry is touched; the next three lines apply what the Slot setter
        // would do for null.
        slot = null;
        gemView = null;
        gemListParent.gameObject.SetActive(slot != null);
        btnUnEquipAll.gameObject.SetActive(slot == null);
        btnUpdate.isEnabled = slot != null;
        SetGemViewDetail(gemView);
        Refresh();
        // Marks the signet unlock step as finished and sends a message carrying the unlock type
        // name.
        UnlockFunctionMgr.Instance.FinishUnlock(UnlockType.UT_Signet);
        WinMsg.SendMsg(WinMsgType.WinMsg_UpdateTip, UnlockType.UT_Signet.ToString());
    }

    protected override void OnClose()
    {
        // Goes through the setters so the slot effect stops and list entries are deselected before
        // the slot groups are emptied.
        GemView = null;
        Slot = null;
        foreach (GemSlotGroup group in slotGroupList.Values)
        {
            group.SetGroup(null);
        }
        // Sends the current slot layout; card must already be set, which OpenWindow ensures before
        // the window can open.
        DoSaveGemSetting();
        base.OnClose();
    }

    #endregion

    #region  打开窗口

    public void OpenWindow(CardInfo _card)
    {
        // Returns without opening when there is no card or the card has no signet equipped (refId
        // 0); a failed signet lookup also returns.
        if (_card == null || _card.cardSignet.useSignetRefId == 0)
        {
            Debug.LogError("card == null || card.cardSignet.useSignetRefId == 0");
            return;
        }

        card = _card;
        signet = ItemMgr.Instance.GetSignetInfo(_card.cardSignet.useSignetRefId);
        if (signet == null)
        {
            Debug.LogError("signetInfo == null, refId:  " + _card.cardSignet.useSignetRefId);
            return;
        }

        List<SignetCondition> conditionList = signet.refData.conditions;
        // Seeds activeAttrList with the current match state, so SetSignetDetail sends an
        // activation tip only for conditions that become met after opening.
        for (int i = 0; i < conditionList.Count; i++)
        {
            bool match = conditionList[i].IsMatch(card.cardSignet);
            activeAttrList[i] = match;
        }
        WindowManager.Instance.OpenAndRecordAllOpen<SignetEquipWindow>(instance);
    }

    #endregion

    #region 界面刷新相关

    private void Refresh()
    {
        // Order matters: signet details first, then slots, then the gem list, which is sorted with
        // GemSort.
        SetSignetDetail();
        SetGemSlotList();
        SetGemList();
        // Unequip-all is enabled only when GetSetSlotNum reports at least one occupied slot.
        btnUnEquipAll.isEnabled = card.cardSignet.GetSetSlotNum() > 0;
    }

    private void SetGemList()
    {
        // Passes a new list built from the values of gemInfoList.
        gemListViewer.RefreshListView(card, new List<GemInfo>(ItemMgr.Instance.gemInfoList.Values));
    }

    private void SetGemSlotList()
    {
        // slotInfo is declared inside the loop body, so each click and press closure captures its
        // own slot.
        for (int i = 0; i < card.cardSignet.slotInfoList.Count; i++)
        {
            GemSlotInfo slotInfo = card.cardSignet.slotInfoList[i];
            GemSlotGroup slotGroup = null;
            slotGroupList.TryGetValue(slotInfo.index, out slotGroup);
            if (slotGroup == null)
            {
                Debug.LogError("找不到对应的槽位, index:  " + slotInfo.index);
                continue;
            }

            slotGroup.SetGroup(slotInfo);
            // A click selects the slot and, when a gem sits in it, clicks that gem's list entry so
            // GemView follows the slot.
            slotGroup.SetOnClickCall(() =>
            {
                Slot = slotInfo;
                if (slotInfo.gemSid != 0)
                {
                    GemInfo gemInfo = ItemMgr.Instance.GetGemInfo(slotInfo.gemSid);
                    if (gemInfo != null)
                    {
                        gemListViewer.ClickItem(gemInfo);
                    }
                }
            }, false);

            //设置长按的tips
            slotGroup.SetOnPressCall(() =>
            {
                // A long press shows tips only when the slot's gem sid resolves to a gem; an empty
                // slot (sid 0) is expected to find none.
                GemInfo info = ItemMgr.Instance.GetGemInfo(slotInfo.gemSid);
                if (info != null)
                {
                    //长按绘制tips
                    Singleton<GemSlotToolTips>.Instance.ShowGemTips(
                        slotGroup.parent,
                        UIWidget.Pivot.Left,
                        false,
                        null,
                        slotInfo.index,
                        info);
                }
            }, false);
        }
    }

    private void SetSignetDetail()
    {
        // Does nothing until OpenWindow has set both card and signet.
        if (card == null || signet == null)
        {
            return;
        }

        //set all gem attr
        List<AttrInfo> attrList = card.cardSignet.GetAllGemAttrs();
        // Attribute rows are pooled: new rows are cloned from Attr_Tmp only when there are more
        // attributes than rows. For example, 3 attributes and 5 existing rows show rows 0 to 2 and
        // hide rows 3 and 4.
        for (int i = 0; i < attrList.Count; i++)
        {
            if (i >= attrGroupList.Count)
            {
                GemAttrBase group = new GemAttrBase();
                group.InitGroup(NGUITools.AddChild(attrTable.gameObject, Attr_Tmp));
                attrGroupList.Add(group);
            }

            attrGroupList[i].parent.SetActive(true);
            attrGroupList[i].SetGroup(attrList[i], false);
            attrGroupList[i].parent.name = i.ToString("D8");
        }
        for (int i = attrList.Count; i < attrGroupList.Count; i++)
        {
            attrGroupList[i].parent.SetActive(false);
        }
        // Reposition runs after the visibility changes, so hidden rows take no space and the
        // table's callback resets the scroll.
        attrTable.Reposition();

        //set gem num
        equipedGemNum.SetGroup(card.cardSignet);

        //set signet cnnd and attr
        List<SignetCondition> conditionList = signet.refData.conditions;
        // Relies on the condition count being no larger than the four condition groups and the
        // four flags.
        for (int i = 0; i < conditionList.Count; i++)
        {
            cnndGroupList[i].parent.SetActive(true);
            cnndGroupList[i].parent.name = i.ToString("D8");
            cnndGroupList[i].SetGroup(conditionList[i], card.cardSignet);

            //激活印玺属性,从无到有提示一次
            bool match = conditionList[i].IsMatch(card.cardSignet);
            // Acts only on a change of state: a condition going from unmet to met sends one
            // activation message, while going from met to unmet only records false.
            if (match != activeAttrList[i])
            {
                activeAttrList[i] = match;
                if (match)
                {
                    AttrInfo attr = conditionList[i].attr;
                    WinMsg.SendMsg(WinMsgType.SignetActivationAttr, signet, attr);
                }
            }
        }
        for (int i = conditionList.Count; i < cnndGroupList.Count; i++)
        {
            cnndGroupList[i].parent.SetActive(false);
        }

        // The title is always rewritten with the signet name, even when no condition changed.
        lblCnndTitle.text = GameMessage.GetLang("Signet_Attr_Title", signet.refData.GetName());
    }

    private void SetGemViewDetail(GemInfo gem)
    {
        // With no gem, only the hint label is shown. A gem without a user name keeps the user
        // label hidden.
        lblTip.gameObject.SetActive(gem == null);
        if (gem == null)
        {
            lblGemUser.gameObject.SetActive(false);
            gemSelect.gameObject.SetActive(false);
            return;
        }

        string gemUser = gem.GetGemUserName();
        lblGemUser.text = GameMessage.GetLang("Gem_Equiped_Hero", gemUser);
        lblGemUser.gameObject.SetActive(!string.IsNullOrEmpty(gemUser));
    }

    /// <summary>
    /// Builds one sid per slot in list order, including 0 for empty slots, and sends it with the
    /// signet refId and card sid in one request.
    /// </summary>
    private void DoSaveGemSetting()
    {
        List<long> gemSidList = new List<long>();
        foreach (GemSlotInfo slotInfo in card.cardSignet.slotInfoList)
        {
            gemSidList.Add(slotInfo.gemSid);
        }
        ItemMgr.Instance.Send_C1603_SettingGemToSignet(gemSidList, card.cardSignet.useSignetRefId, card.sId);
    }

    /// <summary>
    /// 排序宝石列表
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    private int GemSort(GemInfo x, GemInfo y)
    {
        // The order is gems on this card first, then unequipped gems before gems on other cards,
        // then higher Level, higher exp and higher ID. bool.CompareTo ranks false below true, so x
        // on the card and y not gives false.CompareTo(true) = -1 and x comes first.
        int ret = 0;
        ret = (y.equipedCardSid == card.sId).CompareTo(x.equipedCardSid == card.sId);
        if (ret == 0)
        {
            // Here x equipped elsewhere and y free gives true.CompareTo(false) = 1, which puts the
            // free gem y first.
            ret = (x.equipedCardSid != 0).CompareTo(y.equipedCardSid != 0);

            if (ret == 0)
            {
                ret = y.refData.Level.CompareTo(x.refData.Level);
                if (ret == 0)
                {
                    ret = y.exp.CompareTo(x.exp);
                    if (ret == 0)
                        ret = y.refData.ID.CompareTo(x.refData.ID);
                }
            }
        }
        return ret;
    }

    #endregion

    #region 按钮触发的事件   

    private void OnGoToUpgrade()
    {
        // Requires a selected slot; the slot's gem sid is passed as it is.
        if (slot == null)
        {
            return;
        }
        DefaultOpen.OpenUpgradeWindow(UpgradeType.Gem, slot.gemSid);
    }

    /// <summary>
    /// 一键卸下所有宝石
    /// </summary>
    private void OnUnEquipAllGem()
    {
        // Changes only local data: each occupied slot's gem loses its card and index, and the
        // slot's sid and refId become 0. No request is sent here; the server sees the change when
        // DoSaveGemSetting runs on close.
        for (int i = 0; i < card.cardSignet.slotInfoList.Count; i++)
        {
            long gemSid = card.cardSignet.slotInfoList[i].gemSid;
            if (gemSid == 0)
            {
                continue;
            }

            GemInfo gemInfo = ItemMgr.Instance.GetGemInfo(gemSid);
            if (gemInfo != null)
            {
                gemInfo.equipedCardSid = 0;
                gemInfo.equipedIdx = 0;
            }
            card.cardSignet.slotInfoList[i].gemSid = 0;
            card.cardSignet.slotInfoList[i].gemRefId = 0;
        }
        Refresh();
    }

    /// <summary>
    /// 离开uigrid回调
    /// </summary>
    /// <param name="_group">群组</param>
    /// <param name="_gem">回调数据</param>
    /// <param name="_index">索引</param>
    private void GemOutListView(GemGroupEx _group, GemInfo _gem, int _index)
    {
        // The list reuses entry objects, so when the viewed gem scrolls out, its marker is hidden
        // and the entry is unmarked before the object is reused.
        if (object.ReferenceEquals(_gem, gemView))
        {
            gemSelect.gameObject.SetActive(false);
            _group.OnSelected(null, card);
        }
    }

    /// <summary>
    /// 进入uigrid回调
    /// </summary>
    /// <param name="_group">群组</param>
    /// <param name="_gem">回调数据</param>
    /// <param name="_index">索引</param>
    private void GemEnterListView(GemGroupEx _group, GemInfo _gem, int _index)
    {
        // When the viewed gem scrolls back in, the marker moves onto its entry. A reused entry
        // that still holds the marker for another gem hides it instead.
        if (object.ReferenceEquals(_gem, gemView))
        {
            gemSelect.transform.parent = _group.parent.transform;
            gemSelect.transform.localPosition = Vector3.zero;
            gemSelect.gameObject.SetActive(true);
            _group.OnSelected(slot, card);
        }
        else if (gemSelect.transform.parent == _group.parent.transform)
        {
            gemSelect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 点击宝石按钮回调
    /// </summary>
    /// <param name="_group">群组</param>
    /// <param name="_gem">回调数据</param>
    /// <param name="_index">索引</param>
    private void ClickGemGroup(GemGroupEx _group, GemInfo _gem, int _index)
    {
        GemView = _gem;

        #region  设置选中效果

        // Visible entries are re-marked before the marker moves, so only the clicked entry carries
        // the slot.
        UpdateGemGroupButtons(_group);

        // The marker is attached only when the index lies in the visible range [FirstItemIndex,
        // LastItemIndex); otherwise it is hidden.
        if (_index >= gemListViewer.wrapGrid.FirstItemIndex &&
            _index < gemListViewer.wrapGrid.LastItemIndex)
        {
            gemSelect.gameObject.SetActive(true);
            gemSelect.transform.parent = _group.parent.transform;
            gemSelect.transform.localPosition = Vector3.zero;
        }
        else
        {
            gemSelect.gameObject.SetActive(false);
        }

        #endregion
    }

    /// <summary>
    /// 长按宝石按钮回调
    /// </summary>
    /// <param name="_group">群组</param>
    /// <param name="_gem">回调数据</param>
    /// <param name="_index">索引</param>
    private void PressGemGroup(GemGroupEx _group, GemInfo _gem, int _index)
    {
        // Pressing a gem shows a comparison only while a slot is selected and the gem is not
        // already in that slot.
        if (slot == null)
        {
            return;
        }

        //宝石已装备
        if (slot.gemSid != 0 &&
            slot.gemSid == _gem.gemSid)
        {
            return;
        }

        // For an empty slot this lookup uses sid 0, and the tips receive whatever it returns as
        // the current gem.
        GemInfo slotGemInfo = ItemMgr.Instance.GetGemInfo(slot.gemSid);

        //长按绘制tips
        Singleton<GemSlotToolTips>.Instance.ShowGemTips(
            _group.parent, 
            UIWidget.Pivot.TopLeft, 
            false,
            _gem, 
            slot.index, 
            slotGemInfo);
    }

    /// <summary>
    /// 刷新已经生成的item数据
    /// </summary>
    private void UpdateGemGroupButtons(GemGroupEx _group)
    {
        if (_group == null)
        {
            return;
        }

        // Walks only the visible range of entries, marking the clicked group with the current slot
        // and the rest with null.
        for (int i = gemListViewer.wrapGrid.FirstItemIndex; i < gemListViewer.wrapGrid.LastItemIndex; i++)
        {
            GemGroupEx group = gemListViewer.gemGroupList[i];
            group.OnSelected(object.ReferenceEquals(group, _group) ? slot : null, card);
        }
    }

    /// <summary>
    /// 刷新后的回调
    /// </summary>
    private void OnRefreshCallBack()
    {
        // The "no gem" label shows only when the viewer's gem list is empty after a refresh.
        lblIfNOGem.gameObject.SetActive(gemListViewer.gemInfoList.Count == 0);
    }

    /// <summary>
    /// 激活印玺属性效果提示
    /// </summary>
    /// <param name="objs"></param>
    private void OnSignetActivationAttr(object[] objs)
    {
        // The payload order matches the SendMsg in SetSignetDetail: signet first, then the newly
        // active attribute.
        SignetInfo currSignet = objs[0] as SignetInfo;
        AttrInfo activationAttr = objs[1] as AttrInfo;

        BaseWindowWrapper<FateTipWindow>.instance.AddSuccessiveTip(
            GameMessage.GetLang("Signet_Attr_Title", currSignet.refData.GetName()),
            activationAttr.GetDesc());
    }

    /// <summary>
    /// 设置宝石
    /// </summary>
    /// <param name="objs">0 GemSettingType, 1 gemSid, 2 EquipGemInfo</param>
    private void OnGemSetting(object[] objs)
    {
        // Ignored unless a slot is selected and has a slot group.
        if (slot == null)
        {
            return;
        }

        GemSlotGroup slotGroup = null;
        slotGroupList.TryGetValue(slot.index, out slotGroup);
        if (slotGroup == null)
        {
            return;
        }

        // objs[0] must be a boxed int; it is unboxed and then converted to the enum.
        GemSettingType eType = (GemSettingType)(int)objs[0];

        //卸下
        if (eType == GemSettingType.OnGemSetting_UnEquip)
        {
            // Unequipping redraws at once, with no effect.
            onGemSetting(objs);
        }
        else//设置
        {
            // The NGUI shade is turned on for the effect and turned off in its finish callback.
            UIEffectControl.Instance.ShadeNGUI(true);

            UINormalEffect effect = UINormalEffect.BeginEffect(
                this,
                SetGemToSlotEffect,
                slotGroup.parent,
                0, 1.0f, true);
            // The redraw is deferred until the effect finishes, so the slot changes after the
            // animation.
            EventDelegate.Add(effect.OnFinished, () =>
            {
                UIEffectControl.Instance.ShadeNGUI(false);

                //设置效果改变
                if (objs != null && objs.Length > 2)
                {
                    // objs[1] is read as a long here, and objs[2] as a GemInfo; the change window
                    // opens only when three or more items were sent.
                    long signetSid = (long)objs[1];
                    GemInfo currGem = objs[2] as GemInfo;
                    //获取旧的印玺属性
                    BaseWindowWrapper<SignetEffectChangeWindow>.instance.OpenWindow(signetSid, currGem);
                }
                onGemSetting(objs);
            });
        }
    }

    /// <summary>
    /// Clears the viewed gem, refreshes the list entry of the gem in objs[1], then redraws signet
    /// details and slots. The gem list itself is not rebuilt or re-sorted.
    /// </summary>
    private void onGemSetting(object[] objs)
    {
        //去除最后查看的gem
        if (gemView != null)
        {
            GemGroupEx gemGroup = gemListViewer.GetItemGroup(gemView);
            if (gemGroup != null)
            {
                gemGroup.OnSelected(null, card);
                gemGroup.SetGroup(gemView, card);
            }
            GemView = null;
        }

        //设置槽
        if (objs != null && objs.Length > 1)
        {
            long gemSid = (long)objs[1];
            GemInfo gemInfo = ItemMgr.Instance.GetGemInfo(gemSid);
            if (gemInfo != null)
            {
                GemGroupEx gemGroup = gemListViewer.GetItemGroup(gemInfo);
                // Passes a null card when refreshing this entry.
                if (gemGroup != null) { gemGroup.SetGroup(gemInfo, null); }
            }
        }

        SetSignetDetail();
        SetGemSlotList();
    }

    #endregion
}
