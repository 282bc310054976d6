/*
 * Runs the card rebreak window: it shows the card's current break property, a pending rerolled
 * one, the owned amounts of cost items and each reroll option's cost, then sends reroll and save
 * requests and redraws on the server's replies. Each ToggleCost binds one option's toggle, button
 * and up to two cost slots; clicking an option only records its CardRebreakType in rebreakType,
 * and Btn_Reset checks the costs and sends the recorded type. Replies come through protocol
 * handlers registered in OnPreOpen and removed in OnPreClose: a reroll reply stores tempBreakInfo,
 * a save reply promotes it to curBreakInfo, and both end in Refresh, which rebuilds the labels
 * from breakCondition. A static onCostTypeChanged delegate carries the ingot-to-soul-stone
 * fallback from ToggleCost back to the window.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CrystalNetClient;
using c2g;
using core;
using ProtoEnum = core.ProtoEnum;

public class UnderstandWindow
    : BaseWindowWrapper<UnderstandWindow>
{
    /// <summary>
    /// Upper bound on cost slots per option; binding, display and the cost check all stop at this
    /// index, so entries beyond the second get no slot of their own.
    /// </summary>
    private const int Max_Cost_Count = 2;

    /// <summary>
    /// Binds one reroll option: the toggle and button on its root object, plus label and icon pairs
    /// at Lbl_Expend1 and Lbl_Expend2 and their Spt_Icon children.
    /// </summary>
    public class ToggleCost : UIGroup
    {
        public UIToggle toggle;

        public UIButtonEx btn;

        public CardRebreakType rebreakType;

        public List<UILabelEx> lblCosts = new List<UILabelEx>();

        public List<UISprite> sptCostType = new List<UISprite>();

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            toggle = _parent.GetComponent<UIToggle>();
            btn = _parent.GetComponent<UIButtonEx>();

            for (int i = 0; i < Max_Cost_Count; i++)
            {
                string path = string.Format("Lbl_Expend{0}", i+1);
                lblCosts.Add(_parent.GetChildControl<UILabelEx>(path));
                path = string.Format("Lbl_Expend{0}/Spt_Icon", i + 1);
                sptCostType.Add(_parent.GetChildControl<UISprite>(path));
            }
        }

        /// <summary>
        /// Shows the option and fills one slot per cost entry, red when the player lacks it. If an
        /// ingot entry is short, the slot switches to the list's last entry and reports SoulStone;
        /// e.g. with two entries whose first (ingot) is unaffordable, slot 0 shows the last entry's
        /// icon and count and turns red only if that is also short.
        /// </summary>
        public void SetGroupValue(List<RewardStruct> costItems)
        {
            parent.SetActive(true);

            for (int i = 0; i < costItems.Count; i++)
            {
                if (i >= Max_Cost_Count) break;

                // Reactivated because an earlier call with fewer entries may have hidden this
                // slot.
                lblCosts[i].gameObject.SetActive(true);
                RewardStruct item = costItems[i];
                
                bool hasEnough = ItemMgr.CheckItemCount(item.ItemType, item.count, item.ItemID, false, 0);

                lblCosts[i].color = Color.white;
                if (!hasEnough && item.ItemType == PrizeType.PRIZE_INGOT)
                {
                    item = costItems[costItems.Count - 1];
                    if (onCostTypeChanged != null) onCostTypeChanged(PrizeType.SoulStone);
                    hasEnough = ItemMgr.CheckItemCount(item.ItemType, item.count, item.ItemID, false, 0);
                }

                RefIcon.SetSprite(sptCostType[i], RefUniformItem.GetItemIconID(item.ItemType, item.ItemID));
                lblCosts[i].text = item.count.ToString();
                lblCosts[i].color = hasEnough ? Color.white : Color.red;
            }

            // Hides slots past the entry count; with one cost entry, the second label and its
            // child icon go inactive.
            for (int i = costItems.Count; i < lblCosts.Count; i++)
            {
                lblCosts[i].gameObject.SetActive(false);
            }
        }
    }


    #region Delegate

    /// <summary>
    /// Static so that ToggleCost, which holds no reference to the window, can notify it; the window
    /// adds OnCostTypeChanged in OnPreOpen and removes it in OnPreClose.
    /// </summary>
    private static Action<PrizeType> onCostTypeChanged;

    #endregion Delegate

    #region UI

    /// <summary>
    /// 特效挂载点
    /// </summary>
    private Transform effectPlace;

    /// <summary>
    /// 保存
    /// </summary>
    private UIButtonEx btnSave;

    /// <summary>
    /// 重置
    /// </summary>
    private UIButtonEx btnUnderstand;

    /// <summary>
    /// 当前属性
    /// </summary>
    private UILabelEx lblCurProName;

    /// <summary>
    /// 当前属性详述
    /// </summary>
    private UILabelEx lblCurProDetail;

    /// <summary>
    /// 无临时属性
    /// </summary>
    private GameObject goEmptyPro;

    /// <summary>
    /// 临时属性
    /// </summary>
    private UILabelEx lblTempProName;

    /// <summary>
    /// 临时属性详述
    /// </summary>
    private UILabelEx lblTempProDetail;

    /// <summary>
    /// NPC提示
    /// </summary>
    private UILabelEx lblNpcTip;

    /// <summary>
    /// 高级轮回切换
    /// </summary>
    private UIToggle tgeHighReBreak;

    // 消耗

    /// <summary>
    /// 普通轮回消耗
    /// </summary>
    private ToggleCost normalRebreak = new ToggleCost();

    /// <summary>
    /// Options bound to Tge_High, Tge_Crystal and, only when enSuperRebreak is set, Tge_Refine;
    /// each one's button only sets rebreakType.
    /// </summary>
    private ToggleCost advanceRebreak = new ToggleCost();

    private ToggleCost extremeRebreak = new ToggleCost();

    private ToggleCost scrollRebreak = new ToggleCost();

    // 现有

    private UILabelEx[] lblTotal = new UILabelEx[3];

    /// <summary>
    /// Owned-amount labels and icons for Lbl_Money1 to Lbl_Money3; index i matches entry i of
    /// breakCondition.ReBreakCostItemList.
    /// </summary>
    private UISprite[] sptTotalType = new UISprite[3];

    /// <summary>
    /// Set to ingot again in OnOpen; the CostType setter compares against this value to detect the
    /// switch from ingot to soul stone.
    /// </summary>
    private PrizeType costType = PrizeType.PRIZE_INGOT;
    #endregion UI

    #region Data

    /// <summary>
    /// Card being reworked; set by OpenWindow and used for the condition id and the save request.
    /// </summary>
    private CardInfo card;

    /// <summary>
    /// 当前锻造属性
    /// </summary>
    private CardBreakInfo curBreakInfo;

    /// <summary>
    /// 补充锻造属性
    /// </summary>
    private CardBreakInfo tempBreakInfo;

    // 极限毁灭之卷提示相关
    private UILabel lblEnSuperRebreakCost;

    private UISprite sptEnSuperRebreakCost;

    #region New Add For SuperRebreak

    /// <summary>
    /// 当前卡牌锻造条件
    /// </summary>
    private RefCardBreakCondition breakCondition;

    /// <summary>
    /// 当前选择快速锻造类型
    /// </summary>
    private CardRebreakType rebreakType;

    /// <summary>
    /// Button for the inherit-scroll reroll; bound only when enSuperRebreak is set, and every use
    /// of it sits behind the same check.
    /// </summary>
    private UIButton btnExtremeRebreak;

    private UILabel lblExtremeRebreak;

    #endregion New Add For SuperRebreak

    #endregion Data

    #region 保存特效
    /// <summary>
    /// Effect played over effectPlace after a successful save; Refresh waits until it finishes.
    /// </summary>
    static string save_effect_name = @"UI_Recasting";
    #endregion 保存特效

    /// <summary>
    /// 生成处理数据
    /// </summary>
    public PrizeType CostType
    {
        // Write-only: plays the NPC tip tween only on a change from ingot to soul stone, so
        // repeated SoulStone reports from later refreshes do not replay it until OnOpen sets
        // costType back to ingot.
        set
        {
            PrizeType temp = costType;
            costType = value;
            
            // 变为魂石消耗提示
            if (temp == PrizeType.PRIZE_INGOT && costType == PrizeType.SoulStone)
            {
                lblNpcTip.gameObject.ResetTween(true);
                lblNpcTip.gameObject.BeginTween(true, true);
            }
        }
    }

    /// <summary>
    /// Binds controls once; the Tge_Refine option, Btn_Again and Lbl_Money4 are enabled and bound
    /// only when VersionMgr.enSuperRebreak is set, and the code that reads those fields checks the
    /// same flag.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        // Common
        UIButtonEx btnClose = uiPrefab.GetChildControl<UIButtonEx>("Btn_Close");
        UIButtonEx btnRule = uiPrefab.GetChildControl<UIButtonEx>("Btn_Rule");
        EventDelegate.Set(btnRule.onClick,new EventDelegate.Callback(()=>
        	{
        		BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.RuleCardBreak);
        	}));
        btnSave = uiPrefab.GetChildControl<UIButtonEx>("Btn_Save");
        btnUnderstand = uiPrefab.GetChildControl<UIButtonEx>("Btn_Reset");

        lblCurProName = uiPrefab.GetChildControl<UILabelEx>("Lbl_CurrentPro");
        lblCurProDetail = uiPrefab.GetChildControl<UILabelEx>("Lbl_CurrentPro/Lbl_Detailed");
        goEmptyPro = uiPrefab.GetChildControl<Transform>("Lbl_EmptyPro").gameObject;

        lblTempProName = uiPrefab.GetChildControl<UILabelEx>("Lbl_TempPro");
        lblTempProDetail = uiPrefab.GetChildControl<UILabelEx>("Lbl_TempPro/Lbl_Detailed");

        lblNpcTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_Tip");
        lblNpcTip.gameObject.SetActive(true);

        // 普通轮回
        normalRebreak.InitGroup(uiPrefab.GetChildControl<Transform>("Tge_Common").gameObject);
        // Option buttons only record the chosen type; nothing is sent until Btn_Reset runs
        // OnReUnderstand.
        EventDelegate.Set(normalRebreak.btn.onClick, new EventDelegate.Callback(() => { rebreakType = CardRebreakType.RBT_Normal; }));

        // 高级轮回
        advanceRebreak.InitGroup(uiPrefab.GetChildControl<Transform>("Tge_High").gameObject);
        EventDelegate.Set(advanceRebreak.btn.onClick, new EventDelegate.Callback(() => { rebreakType = CardRebreakType.RBT_Advanced; }));

        // 水晶燃烧
        extremeRebreak.InitGroup(uiPrefab.GetChildControl<Transform>("Tge_Crystal").gameObject);
        EventDelegate.Set(extremeRebreak.btn.onClick, new EventDelegate.Callback(() => { rebreakType = CardRebreakType.RBT_Reserved; }));

        if (PluginSingleton<VersionMgr>.Instance.enSuperRebreak)
        {
            // 极限毁灭
            uiPrefab.GetChildControl<Transform>("Tge_Refine").gameObject.SetActive(true);
            uiPrefab.GetChildControl<UIButton>("Btn_Again").gameObject.SetActive(true);
            scrollRebreak.InitGroup(uiPrefab.GetChildControl<Transform>("Tge_Refine").gameObject);
            EventDelegate.Set(scrollRebreak.btn.onClick, new EventDelegate.Callback(() => { rebreakType = CardRebreakType.RBT_EnSuperScroll; }));

            btnExtremeRebreak = uiPrefab.GetChildControl<UIButton>("Btn_Again");
            EventDelegate.Set(btnExtremeRebreak.onClick, new EventDelegate.Callback(OnExtremeRebreak));
            lblExtremeRebreak = uiPrefab.GetChildControl<UILabel>("Btn_Again/Lbl_SpendOne");

            lblEnSuperRebreakCost = uiPrefab.GetChildControl<UILabel>("Lbl_Money4");
            sptEnSuperRebreakCost = uiPrefab.GetChildControl<UISprite>("Lbl_Money4/Spt_Icon");
        }
        
        // Binds the three owned-amount slots; Lbl_Money4, the scroll count, is bound separately
        // above.
        for (int i = 0; i < lblTotal.Length; i++)
        {
            string lblpath = string.Format("Lbl_Money{0}", i + 1);
            lblTotal[i] = uiPrefab.GetChildControl<UILabelEx>(lblpath);
            string sptpath = string.Format("Lbl_Money{0}/Spt_Icon", i + 1);
            sptTotalType[i] = uiPrefab.GetChildControl<UISprite>(sptpath);
        }

        lblCurProName.color = Color.white;
        lblTempProName.color = Color.white;

        // Event
        EventDelegate.Set(btnClose.onClick, OnHandlerClose);
        EventDelegate.Set(btnSave.onClick, OnSave);
        EventDelegate.Set(btnUnderstand.onClick, OnReUnderstand);

        // effect
        effectPlace = uiPrefab.GetChildControl<Transform>("EffectPlace");
    }

    /// <summary>
    /// Registers the four reply handlers and the item-update message on each open; OnPreClose
    /// removes the same set, so replies are handled only while the window is open.
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)CGCardSid.DEFID, (ushort)(CGCardSid.S0338_CardReBreak), S0338_CardReBreak);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)CGCardSid.DEFID, (ushort)(CGCardSid.S0339_CardReBreakComplete), S0339_CardReBreakComplete);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)CGItemSId.DEFID, (ushort)(CGItemSId.S020b_PlayerSoulStoneChange), OnPlayerSoulStoneChange);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((ushort)CGCardSid.DEFID, (ushort)(CGCardSid.S033a_CardReBreakEx), S033a_CardReBreakEx);

        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        onCostTypeChanged += OnCostTypeChanged;
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Assigns the field rather than CostType, so reopening plays no tip tween; every opening
        // starts on the normal option.
        costType = PrizeType.PRIZE_INGOT;
        rebreakType = CardRebreakType.RBT_Normal;
        normalRebreak.toggle.value = true;
        Refresh();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)CGCardSid.DEFID, (ushort)(CGCardSid.S0338_CardReBreak), S0338_CardReBreak);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)CGCardSid.DEFID, (ushort)(CGCardSid.S0339_CardReBreakComplete), S0339_CardReBreakComplete);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)CGItemSId.DEFID, (ushort)(CGItemSId.S020b_PlayerSoulStoneChange), OnPlayerSoulStoneChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((ushort)CGCardSid.DEFID, (ushort)(CGCardSid.S033a_CardReBreakEx), S033a_CardReBreakEx);

        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        onCostTypeChanged -= OnCostTypeChanged;
    }

    protected override void OnClose()
    {
        base.OnClose();

        // Discards any unsaved reroll, so the next opening starts with no pending property.
        tempBreakInfo = null;
    }

    /// <summary>
    /// 处理
    /// </summary>
    /// <param name="_obj"></param>
    protected override void OnClickEmptyCloseWindow(GameObject _obj)
    {
        OnHandlerClose();
    }

    /// <summary>
    /// 显示轮回界面
    /// </summary>
    public void OpenWindow(CardInfo _card, CardBreakInfo _info)
    {
        // Stored before DoOpen because Refresh, run from OnOpen, reads both values.
        card = _card;
        curBreakInfo = _info;

        DoOpen();
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    private void Refresh()
    {
        #region ReadyData

        // Without a current break, or without a matching condition row, Refresh returns and the
        // labels keep their earlier content.
        if (curBreakInfo == null)
        {
            return;
        }

        // Condition rows are keyed by ConnectionID * 100 + break id; e.g. ConnectionID 12 and bId
        // 3 give 1203, so the id stays distinct only while bId is below 100.
        int conditionId = card.cardData.ConnectionID * 100 + (int)curBreakInfo.bId;
        breakCondition = RefCardBreakCondition.GetRef(conditionId);

        if (breakCondition == null)
        {
            return;
        }

        #endregion ReadyData

        // 当前属性
        lblCurProName.text = curBreakInfo.GetBreakProName();
        lblCurProDetail.text = curBreakInfo.GetBreakProDetail();

        // 临时属性
        goEmptyPro.gameObject.SetActive(tempBreakInfo == null);
        // The empty placeholder and the pending property are shown one at a time, chosen by
        // whether tempBreakInfo exists.
        lblTempProName.gameObject.SetActive(tempBreakInfo != null);
        
        if (tempBreakInfo != null)
        {
            lblTempProName.text = tempBreakInfo.GetBreakProName();
            lblTempProDetail.text = tempBreakInfo.GetBreakProDetail();

            // Restarts the tween so each new pending result animates in.
            lblTempProName.gameObject.ResetTween(true);
            lblTempProName.gameObject.BeginTween(true, true);
        }

        // Saving is possible only while a reroll result is pending.
        btnSave.isEnabled = tempBreakInfo != null;

        // 转换属性
        SetCurrentHas();
        SetReBreakCost();
    }

    void SetCurrentHas()
    {
        #region SetCostItemList

        // Fills the owned amount and icon for each listed cost item; the list index selects the
        // Lbl_Money slot.
        for (int i = 0; i < breakCondition.ReBreakCostItemList.Count; i++)
        {
            RefUniformItem uItem = RefUniformItem.GetRef(breakCondition.ReBreakCostItemList[i]);
            RefIcon.SetSprite(sptTotalType[i], RefUniformItem.GetItemIconID(uItem.ItemType, uItem.ItemID));

            lblTotal[i].text = ItemMgr.GetItemCount(uItem.ItemType, uItem.ItemID).ToString();
        }

        // Hides the trailing slots below Max_Cost_Count, counted from the length of the count
        // list; with one entry, slot 1 is hidden.
        for (int i = breakCondition.ReBreakCostCountList.Count; i < Max_Cost_Count; i++)
        {
            lblTotal[i].gameObject.SetActive(false);
            sptTotalType[i].gameObject.SetActive(false);
        }

        #endregion SetCostItemList

        #region SetEnSuperRebreakItem

        // 极限毁灭之卷当前拥有数
        if (PluginSingleton<VersionMgr>.Instance.enSuperRebreak)
        {
            // The first cost entry of the scroll option is the item whose owned count appears in
            // Lbl_Money4.
            RewardStruct enSuperItem = breakCondition.GetReBreakCostItems(CardRebreakType.RBT_EnSuperScroll)[0];

            lblEnSuperRebreakCost.text = ItemMgr.GetItemCount(enSuperItem.ItemType, enSuperItem.ItemID).ToString();

            RefIcon.SetSprite(sptEnSuperRebreakCost, RefUniformItem.GetItemIconID(enSuperItem.ItemType, enSuperItem.ItemID));
        }

        #endregion SetEnSuperRebreakItem
    }

    /// <summary>
    /// 设置界面
    /// </summary>
    void SetReBreakCost()
    {
        // 目前该方式不应该在发生
        if (breakCondition == null)
            return;

        // Each option gets the cost list for its own CardRebreakType; SetGroupValue may swap an
        // ingot cost for the list's last entry.
        List<RewardStruct> normalCost = breakCondition.GetReBreakCostItems(CardRebreakType.RBT_Normal);
        List<RewardStruct> highCost = breakCondition.GetReBreakCostItems(CardRebreakType.RBT_Advanced);
        List<RewardStruct> reservedCost = breakCondition.GetReBreakCostItems(CardRebreakType.RBT_Reserved);        

        normalRebreak.SetGroupValue(normalCost);
        advanceRebreak.SetGroupValue(highCost);
        extremeRebreak.SetGroupValue(reservedCost);

        if (PluginSingleton<VersionMgr>.Instance.enSuperRebreak)
        {
            List<RewardStruct> enSuperCost = breakCondition.GetReBreakCostItems(CardRebreakType.RBT_EnSuperScroll);

            scrollRebreak.SetGroupValue(enSuperCost);

            // 继承极限毁灭之卷
            RewardStruct enInheritItem = breakCondition.GetReBreakCostItems(CardRebreakType.RBT_EnSuperInheritScroll)[0];

            // 更新继承极限毁灭之卷
            lblExtremeRebreak.text = enInheritItem.count.ToString();

            // The inherit-scroll button is enabled only when the first inherit cost entry is
            // affordable; otherwise its count turns red.
            bool hasEnough = ItemMgr.CheckItemCount(enInheritItem.ItemType, enInheritItem.count, enInheritItem.ItemID, false, 0);

            lblExtremeRebreak.color = hasEnough ? Color.white : Color.red;
            btnExtremeRebreak.isEnabled = hasEnough; 
        }


        // Re-enables the reroll button that DoSendReBreak disabled; every Refresh and every item
        // or soul-stone update passes through here.
        btnUnderstand.isEnabled = true;
    }

    void DoSendReBreak()
    {
        // Sends the break slot and the current rebreakType as an int; the reroll button stays
        // disabled until a reply leads to Refresh.
        PluginSingleton<CardListMgr>.Instance.Send_C033a_CardReBreakEx(curBreakInfo.cardSid, curBreakInfo.bId, (int)rebreakType);

        btnUnderstand.isEnabled = false;
        
    }

    /// <summary>
    /// Before replacing a pending result, asks the player when that result has a higher quality
    /// than the current one or is at least RPQ_Animus; otherwise the reroll goes out at once.
    /// </summary>
    private void DoCheckBetterRebreak()
    {
        if (tempBreakInfo != null)
        {
            if (((int)tempBreakInfo.proQuality > (int)curBreakInfo.proQuality) || (int)tempBreakInfo.proQuality >= (int)RebreakPropQuality.RPQ_Animus)
            {
                // Captured now because OnExtremeRebreak restores rebreakType as soon as this
                // method returns, before the prompt is answered; the callback swaps the captured
                // type in for the send and restores the field afterwards.
                CardRebreakType sendType = rebreakType;
                // The other callback saves the pending result instead of rerolling.
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("HasBetterBreakInfo", tempBreakInfo.GetBreakProName(), tempBreakInfo.GetBreakProDetail()), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), () => { var ra = rebreakType; rebreakType = sendType; DoSendReBreak(); rebreakType = ra; }, OnSave);

                return;
            }
        }

        DoSendReBreak();
    }

    #region Handler

    /// <summary>
    /// 关闭处理
    /// </summary>
    private void OnHandlerClose()
    {
        // OnClose discards a pending reroll, so the player is asked first; one choice does nothing
        // and the other closes.
        if (tempBreakInfo != null)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("SaveBreakInfoTip"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"), UnityEngineExtends.DoNothing, DoClose);
        }
        else
        {
            DoClose();
        }
    }

    private void OnSave()
    {
        // Stays disabled until the save reply; on failure S0339 re-enables it if a pending result
        // remains.
        btnSave.isEnabled = false;
        
        PluginSingleton<CardListMgr>.Instance.Send_C0339_CardReBreakComplete(card.sId, tempBreakInfo.bId);
    }

    private void OnReUnderstand()
    {
        // 目前该方式不应该在发生
        if (breakCondition == null)
            return;

        // 确认消耗存在
        List<RewardStruct> costItems = breakCondition.GetReBreakCostItems(rebreakType);

        bool hasEnough = true;
        for (int i = 0; i < costItems.Count; i++)
        {
            if (i >= Max_Cost_Count)
            {
                break;
            }

            RewardStruct item = costItems[i];

			// The fourth argument is false only for an ingot entry; the fallback check on the last
			// entry passes true.
			bool result = ItemMgr.CheckItemCount(item.ItemType, item.count, item.ItemID, (item.ItemType == PrizeType.PRIZE_INGOT ? false : true), 0);

            // 魂石，水晶不足处理
            if (!result && item.ItemType == PrizeType.PRIZE_INGOT)
            {
                item = costItems[costItems.Count - 1];
                result = ItemMgr.CheckItemCount(item.ItemType, item.count, item.ItemID, true, 0);
            }
            // One short entry makes hasEnough false and blocks the send; no message is shown here.
            hasEnough &= result;
        }

        if (hasEnough)
        {
            DoCheckBetterRebreak();
        }
    }

    private void OnExtremeRebreak()
    {
        // On confirmation, switches rebreakType to RBT_EnSuperInheritScroll for the better-result
        // check and the send, then restores the option the player had selected.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(
            GameMessage.GetLang("ExtremeScrollConfirm"),
            () => { var ra = rebreakType; rebreakType = CardRebreakType.RBT_EnSuperInheritScroll; DoCheckBetterRebreak(); rebreakType = ra; },
            UnityEngineExtends.DoNothing);
    }
    #endregion Handler

    #region Protocol

    /// <summary>
    /// 获取随机属性洗练信息
    /// </summary>
    private void S0338_CardReBreak(NetworkPacket _msg)
    {
        c2g.S_CardReBreak.data data = _msg.GetPacketData<c2g.S_CardReBreak.data>();

        // On failure tempBreakInfo keeps its earlier value, but Refresh still runs and re-enables
        // the reroll button.
        if (data.res == ProtoEnum.GeneralErrorResult.GER_Result_True)
        {
            tempBreakInfo = new CardBreakInfo(data.cardBreakInfo);
        }

        Refresh();
    }

    private void S0339_CardReBreakComplete(NetworkPacket _msg)
    {
        c2g.S_CardReBreakComplete.data data = _msg.GetPacketData<c2g.S_CardReBreakComplete.data>();

        if (data.res == ProtoEnum.GeneralErrorResult.GER_Result_True)
        {
            tempBreakInfo = null;
            // The saved property becomes current; Refresh waits for the save effect, and the NGUI
            // shade is lifted in the same callback.
            curBreakInfo = new CardBreakInfo(data.cardBreakInfo);

            UIEffectControl.Instance.ShadeNGUI(true);

            UINormalEffect effect = UINormalEffect.BeginEffect(this, save_effect_name, effectPlace.gameObject, 0f, 1f, true);
            EventDelegate.Add(effect.OnFinished, () =>
            {
                Refresh();
                UIEffectControl.Instance.ShadeNGUI(false);
            });
        }
        else
        {
            // Restores the save button that OnSave disabled, as long as a pending result still
            // exists.
            btnSave.isEnabled = tempBreakInfo != null;
        }
    }

    private void S033a_CardReBreakEx(NetworkPacket _msg)
    {
        c2g.S_CardReBreakEx.data data = _msg.GetPacketData<c2g.S_CardReBreakEx.data>();

        // Handled like S0338_CardReBreak: store the result on success, refresh either way.
        if (data.res == ProtoEnum.GeneralErrorResult.GER_Result_True)
        {
            tempBreakInfo = new CardBreakInfo(data.cardBreakInfo);
        }

        Refresh();
    }

    private void OnPlayerSoulStoneChange(NetworkPacket _msg)
    {
        // Redraws only the option costs and their affordability colours.
        SetReBreakCost();
    }

    private void OnUpdateItem(params object[] _objs)
    {
        // Item updates can change both the owned amounts and affordability, so both parts are
        // redrawn.
        SetCurrentHas();
        SetReBreakCost();
    }

    private void OnCostTypeChanged(PrizeType _prizeType)
    {
        // Goes through the CostType setter so the tip tween can fire.
        CostType = _prizeType;
    }

    #endregion Protocol
}
