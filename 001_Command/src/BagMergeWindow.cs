/*
 * Shows a crafting window that turns a stack of card, equipment or rune fragments into the item
 * they make, and sends the craft request to the server. OpenWindow opens the window and then calls
 * SetData, which looks up the per-craft fragment count and gold cost for the fragment type and
 * hands them to SetGeneralData. That fills the shared fields curTotalNum, needOneItemNum and
 * oneMergeCost, which the slider, the gold label and OnMerge read later. Response handlers are
 * registered in OnPreOpen and removed in OnPreClose. A successful response stores the result in
 * synthesisItem and plays two effects; when the bright effect ends, the reward window opens and
 * this one closes.
 */
using core;
using UnityEngine;
using System.Collections.Generic;
using c2g;
using CrystalNetClient;
using ProtoEnum = core.ProtoEnum;

public class BagMergeWindow : BaseWindowWrapper<BagMergeWindow>
{
    /// <summary>
    /// Caps how many crafts can be chosen at once; SetGeneralData clamps curTotalNum to it, so 45
    /// fragments needing 2 each give 20 crafts, not 22.
    /// </summary>
    private const int MaxMergeNumLimit = 20;

    private UIButton btnMerge;
    private UILabelEx lblBeforeNum;

    private UILabelEx lblSpendGold;

    private UILabelEx lblTip;

    private UIButton btnClose;

    private BagItemGroup beforeItem;

    private BagItemGroup afterItem;

    // 选中的物品
    private RewardStruct selectItemInfo;

    // 最大可合成数量
    private int curTotalNum;

    // 一次合成花费
    private int oneMergeCost;

    /// <summary>
    /// Label colors are read once in OnInitUIControlLogic, so code that paints a label red can
    /// restore the prefab's own color later.
    /// </summary>
    private Color numColor;

    private Color goldColor;

    private GameObject mergeBg;
    private UIPanel itemPanel;

    /// <summary>
    /// Result of the last successful craft, set by a response handler before the effect starts and
    /// read by the callback that opens the reward window.
    /// </summary>
    private RewardStruct synthesisItem;

    /// <summary>
    /// Finds every child control by its prefab path and wires the button and slider callbacks;
    /// SetData relies on these fields already being set.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        //************************新版合成界面控件***************//
        btnMerge = uiPrefab.GetChildControl<UIButton>("Btn_Merge");
        lblSpendGold = uiPrefab.GetChildControl<UILabelEx>("Btn_Merge/Lbl_Gold");
        lblBeforeNum = uiPrefab.GetChildControl<UILabelEx>("Spt_Piece/Lbl_Num");
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        lblTip = uiPrefab.GetChildControl<UILabelEx>("Lbl_Tip");

        var beforeGameObject = uiPrefab.GetChildControl<Transform>("Spt_Piece").gameObject;
        var thisGameObject = uiPrefab.GetChildControl<Transform>("Spt_Item").gameObject;
        beforeItem = new BagItemGroup(); beforeItem.InitGroup(beforeGameObject);
        afterItem = new BagItemGroup(); afterItem.InitGroup(thisGameObject);

        // Captured before any SetData call, so these are the prefab colors and not the red warning
        // color.
        goldColor = lblSpendGold.color;
        numColor = lblBeforeNum.color;

        EventDelegate.Set(btnClose.onClick, DoClose);
        EventDelegate.Set(btnMerge.onClick, OnMerge);

        mergeBg = uiPrefab.GetChildControl<Transform>("Container_BG/Spt_Bg2").gameObject;

        itemPanel = uiPrefab.GetChildControl<UIPanel>("Spt_Item");

        lblTip.gameObject.SetActive(false);

        subUIPanels.Add(itemPanel);
        subUIPanels.Add(itemPanel);

        containerMergeMore = uiPrefab.GetChildControl<UIWidgetContainer>("Container_MergeMore");
        lblMergeMoreName = uiPrefab.GetChildControl<UILabel>("Container_MergeMore/Spt_Piece/Lbl_Name");
        lblMergeMoreHasNum = uiPrefab.GetChildControl<UILabel>("Container_MergeMore/Spt_Piece/Lbl_Num");
        lblMergeMoreMaxNum = uiPrefab.GetChildControl<UILabel>("Container_MergeMore/Slider_Num/Lbl_Max");
        lblMergeMoreCurNum = uiPrefab.GetChildControl<UILabel>("Container_MergeMore/Slider_Num/Thumb/Lbl_Num");
        slider = uiPrefab.GetChildControl<UISlider>("Container_MergeMore/Slider_Num");
        // The slider's change callback recomputes curMergeNum; SetGeneralData also calls
        // OnSliderChange directly after setting the slider value.
        EventDelegate.Set(slider.onChange, OnSliderChange);
    }
    private UIWidgetContainer containerMergeMore;

    private UILabel lblMergeMoreName;

    private UILabel lblMergeMoreHasNum;

    private UILabel lblMergeMoreMaxNum;

    private UILabel lblMergeMoreCurNum;

    private UISlider slider;

    /// <summary>
    /// Fragments owned, taken from the count of the RewardStruct passed to SetData.
    /// </summary>
    private int curItemNum;

    /// <summary>
    /// Fragments needed for the currently chosen number of crafts, kept as needOneItemNum *
    /// curMergeNum.
    /// </summary>
    private int needItemNum;

    /// <summary>
    /// Fragments that one craft consumes.
    /// </summary>
    private int needOneItemNum;

    /// <summary>
    /// Crafts chosen on the slider; OnMerge sends this number and RefreshGoldNum prices it.
    /// </summary>
    private int curMergeNum;

    /// <summary>
    /// True only while the multi-craft slider panel is shown; cards always set it false, and
    /// SetGeneralData also clears it unless more than one craft is possible.
    /// </summary>
    private bool useMergeMore = false;

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
		// These response handlers exist only while the window is open; each is removed with the
		// same ids in OnPreClose.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 52, OnSynthesisCard, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 70, OnSynthesisEquip, false);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(8, 98, OnSynthesisRune, false);
        // While the window is open, the global return action closes it.
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Coin-count changes refresh the gold label color while the window is open.
        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItemCout);

    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 52, OnSynthesisCard);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 70, OnSynthesisEquip);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(8, 98, OnSynthesisRune);
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnClose()
    {
        base.OnClose();

        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItemCout);

    }

    /// <summary>
    /// Opens first so the window is live before SetData writes to its controls.
    /// </summary>
    public void OpenWindow(RewardStruct _info)
    {
        Open();
        SetData(_info);
    }

    /// <summary>
    /// Only coin updates matter here; the first argument is cast to PrizeType and other item types
    /// are ignored.
    /// </summary>
    private void OnUpdateItemCout(params object[] _objs)
    {
        PrizeType type = (PrizeType)(int)_objs[0];
        if (type == PrizeType.PRIZE_COIN)
        {
            RefreshGoldNum();
        }
    }

    /// <summary>
    /// Maps slider position 0..1 onto 1..curTotalNum. With curTotalNum 7 and value 0.5, 3.5
    /// truncates to 3; value 0 still gives 1 because of the Max; when nothing can be crafted the
    /// result is forced to 0. needItemNum and the labels are then refreshed.
    /// </summary>
    private void OnSliderChange()
    {
        curMergeNum = (int)(slider.value * curTotalNum);
        curMergeNum = Mathf.Max(1, curMergeNum);
        curMergeNum = curTotalNum == 0 ? 0 : curMergeNum;
        lblMergeMoreCurNum.text = curMergeNum.ToString();
        needItemNum = needOneItemNum * curMergeNum;
        RefreshCurCostNum();
    }

    /// <summary>
    /// Checks coins against the number on the gold label, which RefreshGoldNum keeps in step with
    /// curMergeNum, then sends the request for the fragment type. Equipment and runes are requested
    /// by the id of the item to be produced together with curMergeNum; cards send the fragment id
    /// with a count of 1. A missing table row returns without sending.
    /// </summary>
    private void OnMerge()
    {
        // If CheckItemCount returns false, the method stops here before any request is sent.
        if (!ItemMgr.CheckItemCount(PrizeType.PRIZE_COIN, int.Parse(lblSpendGold.text)))
        {
            return;
        }
        // 判断数量
        if (curTotalNum == 0)
        {
            GameMessage.ShowMessage("CanNotMerge");
            return;
        }

        switch (selectItemInfo.ItemType)
        {
            case PrizeType.Equipchip:
                RefEquipChip refEquipChip = RefEquipChip.GetRef(selectItemInfo.ItemID);
                if (refEquipChip == null)
                {
                    return;
                }
                PluginSingleton<ItemMgr>.Instance.Send_SynthesisEquip(refEquipChip.EquipID, curMergeNum);
                break;
            case PrizeType.Cardchip:
                PluginSingleton<ItemMgr>.Instance.Send_SynthesisCard(selectItemInfo.ItemID, 1);
                break;
            case PrizeType.PRIZE_RUNE_CHIP:
                RefRune refRune = RefRune.GetRef(selectItemInfo.ItemID);
                if (refRune == null)
                {
                    return;
                }
                RefRune refRuneNext = refRune.GetChipToRune();
                if (refRuneNext == null)
                {
                    return;
                }
                PluginSingleton<ItemMgr>.Instance.Send_SynthesisRune(refRuneNext.ID, curMergeNum);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Looks up the fragments needed per craft and the gold per craft for the fragment type, shows
    /// the resulting item in afterItem, then passes the numbers to SetGeneralData. If the table row
    /// is missing, it returns early and the shared fields keep their previous values.
    /// </summary>
    public void SetData(RewardStruct _info)
    {
        selectItemInfo = _info;
        beforeItem.SetData(_info);
        useMergeMore = true;
        int needCount = 0; //合成需要数量
        int oneCost = 0;
        switch (_info.ItemType)
        {
            case PrizeType.Cardchip:
				useMergeMore = false;
                RefCardChip refCardChip = RefCardChip.GetRefCardChip(_info.ItemID);
                if (refCardChip == null)
                {
                    return;
                }
                needCount = refCardChip.ChipCount;
                oneCost = refCardChip.CostGold;

                // With this flag on, the shown result card has its quality raised by one.
                if (PluginSingleton<VersionMgr>.Instance.openMaxStarAight)
                {
                    RewardStruct star = new RewardStruct(PrizeType.Card, refCardChip.CardID);
                    star.quality++;
                    afterItem.SetData(star);
                }
                else
                {
                    afterItem.SetData(new RewardStruct(PrizeType.Card, refCardChip.CardID));
                }
                break;
            case PrizeType.Equipchip:
                RefEquipChip refEquipChip = RefEquipChip.GetRef(_info.ItemID);
                if (refEquipChip == null)
                {
                    return;
                }
                needCount = refEquipChip.ChipCount;
                oneCost = refEquipChip.CostGold;

                afterItem.SetData(new RewardStruct(PrizeType.Equip, refEquipChip.EquipID));
                break;
            case PrizeType.PRIZE_RUNE_CHIP:
                RefRune refRuneChip = RefRune.GetRef(_info.ItemID);
                // Rune fragments and runes are looked up in the same table, so the row must be a
                // fragment before it is mapped to the rune it makes.
                if (refRuneChip == null || !refRuneChip.IsChip())
                {
                    return;
                }
                RefRune refRune = refRuneChip.GetChipToRune();
                if (refRune == null)
                {
                    return;
                }
                // The needed count comes from the target rune, keyed by this fragment's id.
                needCount = refRune.GetMergeNeedCount(refRuneChip.ID);
                oneCost = refRune.CostGold;
                afterItem.SetData(new RewardStruct(PrizeType.Rune, refRune.ID));
                break;
            default:
                break;
        }

        SetGeneralData(needCount, _info.count, oneCost);
    }

    /// <summary>
    /// Derives how many crafts are possible: 45 owned divided by 4 needed is 11 by integer
    /// division, then capped at MaxMergeNumLimit. Zero possible crafts turns the count red and
    /// shows the tip. The slider is set to full, so the window starts at the maximum count.
    /// </summary>
    private void SetGeneralData(int needCount, int curCount, int oneCost)
    {
        needItemNum = needCount;
        needOneItemNum = needCount;
        curItemNum = curCount;
        beforeItem.SetCount(curCount + "/" + needCount);
        curTotalNum = curCount / needCount;
        curTotalNum = Mathf.Min(MaxMergeNumLimit, curTotalNum);
        lblBeforeNum.color = (curTotalNum == 0) ? Color.red : numColor;
        oneMergeCost = oneCost;

        lblTip.gameObject.SetActive(curTotalNum == 0);
        RefreshGoldNum();

        // The multi-craft panel replaces the single fragment view only when more than one craft is
        // possible.
        useMergeMore = useMergeMore && curTotalNum>1 ;
        beforeItem.parent.SetActive(!useMergeMore);
        containerMergeMore.gameObject.SetActive(useMergeMore);

        lblMergeMoreMaxNum.text = curTotalNum.ToString();
        // Copies the name that beforeItem.SetData already filled in, so beforeItem must be set
        // first.
        lblMergeMoreName.text = beforeItem.lblName.text;
		// The direct call after this recomputes curMergeNum from the full slider and refreshes the
		// count and gold labels.
		slider.value = 1f;
        OnSliderChange();
    }

    /// <summary>
    /// Shows owned/needed for the chosen count, prefixed by a red or white color string depending
    /// on whether any craft is possible.
    /// </summary>
    private void RefreshCurCostNum()
    {
        lblMergeMoreHasNum.text = RefLanguage.GetLang("$Win_Buy_OwenNum") + ((curTotalNum == 0) ? PluginSingleton<GeneralDefine>.Instance.RedColor : PluginSingleton<GeneralDefine>.Instance.WhiteColor) +
            curItemNum + "/" + needItemNum;

        RefreshGoldNum();
    }
    /// <summary>
    /// Price is oneMergeCost times curMergeNum, except for cards, which cost one craft. The Max
    /// keeps it at least one craft, so 0 chosen still shows the cost of one. It turns red when
    /// above the player's money, and OnMerge later parses this text.
    /// </summary>
    private void RefreshGoldNum()
    {
        int goldNum = oneMergeCost * curMergeNum;
        if (selectItemInfo.ItemType == PrizeType.Cardchip)
        {
            goldNum = oneMergeCost;
        }
        goldNum = Mathf.Max(oneMergeCost, goldNum);

        lblSpendGold.color = goldNum > PluginSingleton<PlayerInforMgr>.Instance.playerInfo.money ? Color.red : goldColor;
        lblSpendGold.text = goldNum.ToString();
    }

    /// <summary>
    /// Resets only the two item count texts to placeholder values.
    /// </summary>
    public void Clear()
    {
        beforeItem.SetCount("0/0");
        afterItem.SetCount("1");
    
    }

    /// <summary>
    /// Dims the UI, plays one effect on the background and one on the item panel, and attaches the
    /// given callback to the background effect's finish event.
    /// </summary>
    private void OnSynthesisSuccess(EventDelegate.Callback _call)
    {
        UIEffectControl.Instance.ShadeNGUI(true);
        UINormalEffect brightEffect = UINormalEffect.BeginEffect(this, "UI_PatchCombine_2", mergeBg, 0f, 2.5f, true);
        UINormalEffect splitEffect = UINormalEffect.BeginEffect(this, "UI_PatchCombine_1", itemPanel.gameObject, 0f, 2.5f, true);
        EventDelegate.Add(brightEffect.OnFinished, _call);
    }

    /// <summary>
    /// Undoes the dimming from OnSynthesisSuccess, shows synthesisItem in the reward window and
    /// closes this window; the equipment and rune versions below do the same.
    /// </summary>
    private void SynthesisCard()
    {
        UIEffectControl.Instance.ShadeNGUI(false);
        List<RewardStruct> rewards = new List<RewardStruct>();
        rewards.Add(synthesisItem);
        BaseWindowWrapper<GetRewardWindow>.Open();
        GetRewardWindow.instance.SetData(rewards);
        DoClose();
    }

    private void SynthesisEquip()
    {
        UIEffectControl.Instance.ShadeNGUI(false);
        List<RewardStruct> rewards = new List<RewardStruct>();
        rewards.Add(synthesisItem);
        BaseWindowWrapper<GetRewardWindow>.Open();
        GetRewardWindow.instance.SetData(rewards);
        DoClose();
    }
    private void SynthesisRune()
    {
        UIEffectControl.Instance.ShadeNGUI(false);
        List<RewardStruct> rewards = new List<RewardStruct>();
        rewards.Add(synthesisItem);
        BaseWindowWrapper<GetRewardWindow>.Open();
        GetRewardWindow.instance.SetData(rewards);
        DoClose();
    }

	#region NetMsg

	/// <summary>
	/// Only success is handled; the card id comes from the fragment row, so a missing row means no
	/// reward and no effect.
	/// </summary>
	private void OnSynthesisCard(NetworkPacket _msg)
	{
		var data = _msg.GetPacketData<S_SynthesisCard.data>();
		switch (data.res)
		{
			case ProtoEnum.GeneralErrorResult.SUCCEED:
                RefCardChip refCard = RefCardChip.GetRefCardChip(data.chipId);
                if (refCard == null)
                {
                    return;
                }
                synthesisItem = new RewardStruct(PrizeType.Card, refCard.CardID, data.count);
                OnSynthesisSuccess(SynthesisCard);
				break;
			default:
				break;
		}
	}

	private void OnSynthesisEquip(NetworkPacket _msg)
	{
        var data = _msg.GetPacketData<S_SynthesisEquip.data>();
        switch (data.res)
        {
            case ProtoEnum.GeneralErrorResult.SUCCEED:
                synthesisItem = new RewardStruct(PrizeType.Equip, data.equipId, data.count);
                OnSynthesisSuccess(SynthesisEquip);
                break;
            default:
                break;
        }
	}

	/// <summary>
	/// On success the rune is shown as the reward. On any other result, the server's current
	/// material list is searched for the selected fragment, and the first match reloads the window
	/// through SetData with the count ItemMgr now reports; the inner break ends the search.
	/// </summary>
	private void OnSynthesisRune(NetworkPacket _msg)
	{
		var data = _msg.GetPacketData<S_SynthesisRune.data>();
		switch (data.res)
		{
			case ProtoEnum.GeneralErrorResult.SUCCEED:
                synthesisItem = new RewardStruct(PrizeType.Rune, data.runeId, data.count);
                OnSynthesisSuccess(SynthesisRune);
				break;
			default:
                for (int i = 0; i < data.currMaterial.Count; i++)
                {
                    UniformItem.data item = data.currMaterial[i];
                    if (item.itemID == selectItemInfo.ItemID)
                    {
                        SetData(new RewardStruct(PrizeType.Rune, item.itemID, PluginSingleton<ItemMgr>.Instance.GetRuneCount(item.itemID)));
                        break;
                    }
                }
				break;
		}
	}

	#endregion
}
