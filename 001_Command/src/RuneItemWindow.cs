/*
 * Shows one rune for a hero's rune slot: its icon, owned count, attribute lines and level tip,
 * with buttons to close, open the merge recipe, see where to get it, or equip it. Refresh works
 * out an equip state from owned count, merge availability and hero level, then SetData lays out
 * the buttons for that state and hands the rune to the RuneGetWayProxy merge panel. Network
 * handlers and the rune-count message are registered in OnOpen and removed in OnClose. Equip
 * requests go out through ItemMgr and are answered in OnPutonRune. The merge panel's chain of
 * selected runes is saved at close and put back by Refresh when isOpen is false.
 */
using System.Collections.Generic;
using UnityEngine;
using c2g;
using core;

// ------------------------------------------------------
// - 名       称：符文窗口
// ------------------------------------------------------

public class RuneItemWindow : BaseWindowWrapper<RuneItemWindow>
{
    private RuneGetWayProxy getWayProxy;  // 获得途径代理

    private BagItemGroup itemProxy; // 符文组件
    private UIButtonEx btnSure;     // 确认
    private UIButtonEx btnMergeFormula;     // 合成配方
    private UIButtonEx btnGetWay;   // 获得途径
    private UIButtonEx btnEquip;    // 装备

    private UILabelEx lblCurNum;   //拥有符文数量
    private UILabelEx lblTip;       // 提示（符文碎片）
    private UILabelEx lblTipNeedLv; // 提示（英雄达到多少级）
    private UILabelEx lblAttribute; // 符文属性

    //tween panel
    private TweenPosition runeDetailTweenPos;       // 详细信息的TweenPos
    private TweenAlpha mergeTweenAlpha;             // 合成配方的TweenAlpha
    private TweenPosition mergeTweenPos;            // 合成配方的TweenPosition
    private UIPanel panelTop;

    /// <summary>
    /// Hero whose slot is being filled; Refresh does nothing while it is null, so nothing is laid
    /// out until SetData has supplied it.
    /// </summary>
    private CardInfo cardInfo;
    /// <summary>
    /// Slot index, passed unchanged to Send_PutonRune.
    /// </summary>
    private int selectIndex;
    /// <summary>
    /// Current display state; both RefreshNum and Refresh skip their work when it is
    /// RUNE_STATE_MULTI.
    /// </summary>
    private RuneEquipState curState;

    /// <summary>
    /// Copy of the merge panel's selected-rune chain, taken in OnClose so that a later Refresh can
    /// rebuild that chain.
    /// </summary>
    List<int> lastTopSelectRuneIdList = new List<int>();
    private bool isOpen;
    /// <summary>
    /// When set, Refresh forces RUNE_STATE_EMPTY, RefreshNum leaves the equip button alone, and
    /// OnMergeFormula shows the close button instead of equip.
    /// </summary>
    public bool onlyNoRune;

    public void OpenWindow()
    {
        // Set before DoOpen, so the Refresh run during opening sees isOpen as true and does not
        // restore the saved chain.
        isOpen = true;
        ResetTween();
        DoOpen();
    }

    #region override

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // The return key closes this window only while it is open; OnPreClose removes the same
        // handler.
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
        Refresh();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);      
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // The three protocol handlers and the rune-count message are registered on each open and
        // removed again in OnClose.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)GmdHeader.PROTO_REQ_CMD, (int)req_cmd.PROTO_SYNTHESIS_RUNE, OnSynthesisRune);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)GmdHeader.PROTO_REQ_CMD, (int)req_cmd.PROTO_PUTON_RUNE, OnPutonRune);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler((int)GmdHeader.PROTO_PLAYER, (int)core.player_cmd.PROTO_RESOURCE, OnPlayerMoneyChange);
        WinMsg.RegisterMsg(WinMsgType.UpdateRuneCount, OnUpdateRuneCount);
    }

    protected override void OnClose()
    {
        base.OnClose();
        isOpen = false;
        // The snapshot is a new list, so later changes to the proxy's own list do not alter it.
        lastTopSelectRuneIdList = new List<int>(getWayProxy.topSelectRuneIdList);
        WinMsg.UnregisterMsg(WinMsgType.UpdateRuneCount, OnUpdateRuneCount);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)GmdHeader.PROTO_PLAYER, (int)core.player_cmd.PROTO_RESOURCE, OnPlayerMoneyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)GmdHeader.PROTO_REQ_CMD, (int)req_cmd.PROTO_SYNTHESIS_RUNE, OnSynthesisRune);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler((int)GmdHeader.PROTO_REQ_CMD, (int)req_cmd.PROTO_PUTON_RUNE, OnPutonRune);
    }

    protected override void OnInitUIControlLogic()
    {
        // The merge panel proxy is built on the Container_Merge object, the same object the merge
        // tweens below animate.
        getWayProxy = new RuneGetWayProxy(uiPrefab.GetChildControl<Transform>("Container_Merge").gameObject);

        btnSure = uiPrefab.GetChildControl<UIButtonEx>("Container_RuneDetial/Btn_Sure");
        btnMergeFormula = uiPrefab.GetChildControl<UIButtonEx>("Container_RuneDetial/Btn_MergeFormula");
        btnGetWay = uiPrefab.GetChildControl<UIButtonEx>("Container_RuneDetial/Btn_GetWay");
        btnEquip = uiPrefab.GetChildControl<UIButtonEx>("Container_RuneDetial/Btn_Equip");
        itemProxy = new BagItemGroup();
        itemProxy.InitGroup(uiPrefab.GetChildControl<Transform>("Container_RuneDetial/Spt_RuneIcon").gameObject);
        lblCurNum = uiPrefab.GetChildControl<UILabelEx>("Container_RuneDetial/Lbl_Num");
        lblTip = uiPrefab.GetChildControl<UILabelEx>("Container_RuneDetial/Lbl_Tip");
        lblTipNeedLv = uiPrefab.GetChildControl<UILabelEx>("Container_RuneDetial/Lbl_TipNeedLv");
        lblAttribute = uiPrefab.GetChildControl<UILabelEx>("Container_RuneDetial/Lbl_Effect");

        runeDetailTweenPos = uiPrefab.GetChildControl<TweenPosition>("Container_RuneDetial");
        mergeTweenPos = uiPrefab.GetChildControl<TweenPosition>("Container_Merge");
        mergeTweenAlpha = uiPrefab.GetChildControl<TweenAlpha>("Container_Merge");

        // Set replaces any handler already on the button, while the merge button uses Add, which
        // appends.
        EventDelegate.Set(btnSure.onClick, DoClose);
        EventDelegate.Set(btnEquip.onClick, OnEquipClick);
        EventDelegate.Add(btnMergeFormula.onClick, OnMergeFormula);

        panelTop = uiPrefab.GetChildControl<UIPanel>("Container_Merge/UISv_Rune/Panel");
        subUIPanels.Add(panelTop);
    }

    #endregion

    /// <summary>
    /// Returns the detail and merge panels to the start of their tweens, the state OnMergeFormula
    /// plays forward from.
    /// </summary>
    public void ResetTween()
    {
        runeDetailTweenPos.ResetToBeginning();
        mergeTweenPos.ResetToBeginning();
        mergeTweenAlpha.ResetToBeginning();
    }

    // 设置数据
    public void SetData(RuneEquipState state, RefRune refRune, CardInfo _cardInfo, int _selectIndex, bool _autoClick = false)
    {
        // curState must be stored before SetItemData, because RefreshNum inside it checks the
        // state. Every button is hidden first and only those for the state are shown again;
        // RefreshNum may re-show equip when the count is above zero. With _autoClick, the
        // merge-capable states open the recipe panel at once.
        cardInfo = _cardInfo;
        curState = state;
        selectIndex = _selectIndex;
        lblCurNum.enabled = true;
        lblTip.enabled = true;
        lblTipNeedLv.enabled = false;
        btnSure.gameObject.SetActive(false);
        btnMergeFormula.gameObject.SetActive(false);
        btnGetWay.gameObject.SetActive(false);
        btnEquip.gameObject.SetActive(false);
        SetItemData(refRune.ID);

        switch (state)
        {
            case RuneEquipState.RUNE_STATE_EMPTY:
                // A rune with no cost materials can't be merged, so it gets the get-way button
                // instead of the recipe.
                if (refRune.CostMaterialList.Count == 0)
                {
                    btnGetWay.gameObject.SetActive(true);
                }
                else
                {
                    btnMergeFormula.gameObject.SetActive(true);

                    if (_autoClick)
                    {
                        OnMergeFormula();
                    }
                }

                // In both the empty and merge-capable states, the merge panel is cleared and
                // pointed at this rune.
                getWayProxy.ClearData();
                getWayProxy.SelectRune(refRune.ID);
                break;
            // Owned runes need no extra button here, because RefreshNum has already set equip
            // visibility.
            case RuneEquipState.RUNE_STATE_LOWLV:
            case RuneEquipState.RUNE_STATE_OWN:
                break;
            case RuneEquipState.RUNE_STATE_CAN_MERGE:
                btnMergeFormula.gameObject.SetActive(true);
                getWayProxy.ClearData();
                getWayProxy.SelectRune(refRune.ID);

                if (_autoClick)
                {
                    OnMergeFormula();
                }

                break;
            // The multi state only offers the close button.
            case RuneEquipState.RUNE_STATE_MULTI:
                btnSure.gameObject.SetActive(true);
                break;
        }

        RefreshAttribute();
    }
    /// <summary>
    /// Compares the hero's level with the rune's required level; when the level is too low, the
    /// plain tip is swapped for the level message. The else branch only re-enables lblTip, since
    /// hiding lblTipNeedLv is done in SetData.
    /// </summary>
    private void RefreshTip()
    {
        int lv = RefRune.GetNeedLv(itemProxy.itemData.ItemID);
        if (cardInfo.level < lv)
        {
            lblTip.enabled = false;
            lblTipNeedLv.enabled = true;
            lblTipNeedLv.text = string.Format(GameMessage.GetLang("NeedHeroLv"), lv);
        }
        else
        {
            lblTip.enabled = true;
        }
    }

    /// <summary>
    /// Reloads the owned count from ItemMgr and feeds it to the icon group. The name is colored by
    /// quality with an NGUI color tag closed by [-], then the count and level tip are refreshed.
    /// OnUpdateRuneCount calls this on its own when the count changes.
    /// </summary>
    private void SetItemData(int runeId)
    {
        int count = PluginSingleton<ItemMgr>.Instance.GetRuneCount(runeId);
        RewardStruct r = new RewardStruct(PrizeType.Rune, runeId, count);
        itemProxy.SetData(r, false);
        itemProxy.SetName(PluginSingleton<GeneralDefine>.Instance.GetRuneQualityColor(r.quality) + itemProxy.itemData.itemName + "[-]");
        RefreshNum();
        RefreshTip();
    }

    // 装备
    private void OnEquipClick()
    {
        // The level is checked on the client before sending, with the same message key as the tip.
        // The outcome comes back in OnPutonRune.
        int lv = RefRune.GetNeedLv(itemProxy.itemData.ItemID);
        if (cardInfo.level < lv)
        {
            GameMessage.ShowMessage("NeedHeroLv", lv);
            return;
        }
        PluginSingleton<ItemMgr>.Instance.Send_PutonRune(cardInfo.sId, itemProxy.itemData.ItemID, selectIndex);
    }

    // 合成配方
    private void OnMergeFormula()
    {
        // Plays the detail and merge tweens forward to bring in the recipe panel. The recipe
        // button is then swapped for close (onlyNoRune) or for an equip button that is shown but
        // disabled.
        runeDetailTweenPos.PlayForward();
        mergeTweenPos.PlayForward();
        mergeTweenAlpha.PlayForward();
        btnMergeFormula.gameObject.SetActive(false);
        if (onlyNoRune)
        {
            btnSure.gameObject.SetActive(true);
        }
        else
        {
            btnEquip.gameObject.SetActive(true);
            btnEquip.enabled = false;
        }
    }

    //刷新属性
    private void RefreshAttribute()
    {
        // Builds one line per attribute, with the name in one color and a green +value, joined by
        // CRLF with none after the last. For example, two attributes give two lines.
        // AttributeValue is read at the same index as AttributeType, and with no table row the
        // label keeps its old text.
        RefRune refR = RefRune.GetRef(itemProxy.itemData.ItemID);
        if (refR == null)
            return;

        int count = refR.AttributeType.Count;
        string text = string.Empty;
        for (int i = 0; i < count; i++)
        {
            BuffType type = refR.AttributeType[i];
            int val = refR.AttributeValue[i];
            text += "[fff3da]" + RefUniformItem.GetAttributeName(type) + "[-]";
            text += "[00ff36]+" + RefUniformItem.GetRuneAttributeValue(type, val) + "[-]";

            if (i != (count - 1))
            {
                text += "\r\n";
            }
        }

        lblAttribute.text = text;
    }

    //刷新数量
    private void RefreshNum()
    {
        // A zero count shows in red, any other count in yellow. Multi and onlyNoRune return before
        // the equip button is touched; otherwise equip is shown and enabled only when at least one
        // rune is owned.
        string s = itemProxy.itemData.count == 0 ? PluginSingleton<GeneralDefine>.Instance.RedColor : PluginSingleton<GeneralDefine>.Instance.YellowColor;
        lblCurNum.text = string.Format(GameMessage.GetLang("OwnNumbers"), s + itemProxy.itemData.count + "[-]");
        if (curState == RuneEquipState.RUNE_STATE_MULTI)
            return;

        if (onlyNoRune)
        {
            return;
        }

        btnEquip.enabled = !(itemProxy.itemData.count == 0);
        btnEquip.gameObject.SetActive(!(itemProxy.itemData.count == 0));
    }

    #region network
    private void OnSynthesisRune(CrystalNetClient.NetworkPacket _msg)
    {
        // Only a successful merge triggers the effect; other results are ignored here. Count
        // changes arrive separately through UpdateRuneCount.
        var msg = _msg.GetPacketData<S_SynthesisRune.data>();
        if (msg.res == core.ProtoEnum.GeneralErrorResult.eGeneralErrorResult_OK)
        {
            getWayProxy.MergeSuccessEffect();
        }
    }

    private void OnPutonRune(CrystalNetClient.NetworkPacket _msg)
    {
        var msg = _msg.GetPacketData<S_PutonRune.data>();
        // On success, each attribute is shown as a floating tip and the window closes. A missing
        // table row returns before the window closes.
        if (msg.success)
        {
            // 显示属性+符文属性
            RefRune refR = RefRune.GetRef(itemProxy.itemData.ItemID);
            if (refR == null)
                return;

            int count = refR.AttributeType.Count;
            string[] tips = new string[count];
            for (int i = 0; i < count; i++)
            {
                BuffType type = refR.AttributeType[i];
                int val = refR.AttributeValue[i];
                tips[i] = RefUniformItem.GetAttributeName(type) + "+" + RefUniformItem.GetRuneAttributeValue(type, val);
            }

            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, tips);

            DoClose();
        }
        else
        {
            GameMessage.ShowMessage("EquipRuneFail");
        }
    }

    private void OnUpdateRuneCount(object[] objs)
    {
        // objs[0] carries the changed rune id, and the shown rune is refreshed only when the ids
        // match.
        int itemID = (int)objs[0];
        if (itemProxy.itemData.ItemID == itemID)
        {
            SetItemData(itemID);
            getWayProxy.RefreshData(itemProxy.itemData);
        }

        // 额外处理一个顶部符文合成的情况
        if (getWayProxy.finalSelectRuneId == itemID)
        {
            // The changed rune is itself the final selection, so it is selected again through
            // TopSelectRune.
            getWayProxy.TopSelectRune(getWayProxy.finalSelectRuneId);
        }
        else if (getWayProxy.finalSelectRuneId == 0)
        {
            // An id of 0 means the panel has no final selection.
            return;
        }
        else
        {
            RefRune refR = RefRune.GetRef(getWayProxy.finalSelectRuneId);
            if (refR == null)
                return;

            // Otherwise the selection is refreshed only if the changed rune is one of its cost
            // materials; the first match is enough.
            for (int i = 0; i < refR.CostMaterialList.Count; i++)
            {
                int runeId = refR.CostMaterialList[i];

                if (runeId == itemID)
                {
                    getWayProxy.TopSelectRune(getWayProxy.finalSelectRuneId);
                    break;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Recomputes the state. Owned runes become LOWLV or OWN depending on the hero's level against
    /// NeedLevel; unowned ones become CAN_MERGE when one can be merged, else EMPTY. For example, 0
    /// owned and mergeable gives CAN_MERGE, and SetData then opens the recipe panel by itself.
    /// Nothing is done without a hero, in MULTI state, or without a table row.
    /// </summary>
    private void Refresh()
    {
        if (cardInfo == null)
        {
            return;
        }
        if (curState == RuneEquipState.RUNE_STATE_MULTI)
        {
            return;
        }

        RefRune refRune = RefRune.GetRef(itemProxy.itemData.ItemID);
        if (refRune == null)
        {
            return;
        }

        bool hasOwn = PluginSingleton<ItemMgr>.Instance.GetRuneCount(itemProxy.itemData.ItemID) > 0;
        bool canMerge = PluginSingleton<ItemMgr>.Instance.CanMergeRuneEnough(itemProxy.itemData.ItemID, 1);

        if (hasOwn)
        {
            if (cardInfo.level < refRune.NeedLevel)
            {
                curState = RuneEquipState.RUNE_STATE_LOWLV;
            }
            else
            {
                curState = RuneEquipState.RUNE_STATE_OWN;
            }
        }
        else
        {
            if (canMerge)
            {
                curState = RuneEquipState.RUNE_STATE_CAN_MERGE;
            }
            else
            {
                curState = RuneEquipState.RUNE_STATE_EMPTY;
            }
        }

        if (onlyNoRune)
        {
            curState = RuneEquipState.RUNE_STATE_EMPTY;
        }
        SetData(curState, refRune, cardInfo, selectIndex, true);

        // This runs only when isOpen is false and the saved chain holds more than one id. The ids
        // after the first are appended to the proxy's chain, and the final selection becomes its
        // second-last entry; a saved chain of three ids appends the last two.
        if (!isOpen && lastTopSelectRuneIdList.Count > 1)
        {
            for (int i = 1; i < lastTopSelectRuneIdList.Count; i++)
            {
                getWayProxy.topSelectRuneIdList.Add(lastTopSelectRuneIdList[i]);
            }

            getWayProxy.finalSelectRuneId = getWayProxy.topSelectRuneIdList[getWayProxy.topSelectRuneIdList.Count - 2];
        }

        // The final selection is applied whether or not a chain was restored.
        getWayProxy.TopSelectRune(getWayProxy.finalSelectRuneId);
    }

    /// <summary>
    /// Resource updates only refresh the gold cost shown in the merge panel.
    /// </summary>
    private void OnPlayerMoneyChange(CrystalNetClient.NetworkPacket _msg)
    {
        getWayProxy.RefreshCostGold();
    }
}
