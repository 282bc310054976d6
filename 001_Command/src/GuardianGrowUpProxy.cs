/*
 * Shows a guardian's growth panel: the current and next growth level, the two costs of the next
 * step, and five attributes with current and preview values. OnInitUI binds the labels and the two
 * cost slots once. OnSetValue then reads the guardian currently selected in GuardianMgr and fills
 * the whole panel. OnSetValue must run before the upgrade button is clicked, because OnUpgrade
 * reads the guardian info, guardian data and chip flag that it stores. Clicking upgrade either
 * sends the grow-up request or, when chips are short, opens the card manual window for that
 * guardian.
 */
using CrystalNetClient;
using core;
using System.Collections.Generic;
using UnityEngine;
using c2g;

//宠物成长界面
public class GuardianGrowUpProxy : SubWindow
{
    /// <summary>
    /// Set by OnSetValue from GuardianMgr.curGuardianInfo; OnUpgrade sends its data.sid.
    /// </summary>
    private GuardianInfo giInfo;
    /// <summary>
    /// Written only when the guardian is below the max growth level, and used to decide whether the
    /// upgrade button is enabled.
    /// </summary>
    private bool isDrugEnough = false;//进阶材料是否足够
    /// <summary>
    /// Does not disable the button; OnUpgrade reads it to choose between opening the card manual
    /// and sending the request.
    /// </summary>
    private bool isChipEnough = false;//是否碎片足够
    /// <summary>
    /// Kept from the last OnSetValue so OnUpgrade can pass it to the card manual window.
    /// </summary>
    private RefGuardian guadian;//宠物数据

    #region 控件定义
    private UILabelEx lblCurLv;
    private UILabelEx lblNextLv;

    private UILabelEx[] lblBounsName = new UILabelEx[10];
    /// <summary>
    /// All four arrays use the index order set in OnSetValue: 0 physics attack, 1 magic defense, 2
    /// physics defense, 3 dodge ratio, 4 critical hit ratio.
    /// </summary>
    private UILabelEx[] lblBaseAttr = new UILabelEx[5];//基础值
    private UILabelEx[] lblNextBaseAttr = new UILabelEx[5];//预览基础值
    private UILabelEx[] lblGrowAttr = new UILabelEx[5];//成长值
    private UILabelEx[] lblNextGrowAttr = new UILabelEx[5];//预览成长值


    private UIButton btnUpgrade;
    private GameObject objCostDes;
    private UILabelEx lblPrompt;
    private List<BagItemGroup> itemCost = new List<BagItemGroup>();
    #endregion

    /// <summary>
    /// A growth level at or above this counts as maxed, which hides the next-level label, the
    /// preview labels, the costs and the upgrade button.
    /// </summary>
    private int MaxGrowUpLevel = 6;

    //初始化控件
    public override void OnInitUI(GameObject _parent, BaseWindow _window)
    {
        base.OnInitUI(_parent, _window);
        lblCurLv = _parent.GetChildControl<UILabelEx>("Bg/Spt_NewName/Lbl_Star/Lbl_Start");
        lblNextLv = _parent.GetChildControl<UILabelEx>("Bg/Spt_NewName/Lbl_Star/Lbl_End");

        // Children "Value/1" to "Value/5" hold the base rows and "Value/6" to "Value/10" hold the
        // growth rows, each with a Start (current) and an End (preview) label; for example, i = 2
        // binds Value/2 and Value/7.
        for (var i = 1; i <= 5; i++)
        {
            lblBaseAttr[i - 1] = _parent.GetChildControl<UILabelEx>("Value/" + i + "/Lbl_Start");
            lblNextBaseAttr[i - 1] = _parent.GetChildControl<UILabelEx>("Value/" + i + "/Lbl_End");
            lblGrowAttr[i - 1] = _parent.GetChildControl<UILabelEx>("Value/" + (i + 5) + "/Lbl_Start");
            lblNextGrowAttr[i - 1] = _parent.GetChildControl<UILabelEx>("Value/" + (i + 5) + "/Lbl_End");
        }

        // Binds exactly two cost slots: Spt_Item1 for the growth material and Spt_Item2 for the
        // guardian chips. Both stay hidden until OnSetValue decides they apply.
        for (var i = 1; i < 3; i++)
        {
            BagItemGroup group = new BagItemGroup();
            group.InitGroup(_parent.GetChildControl<Transform>("Spt_Item" + i).gameObject);
            group.parent.SetActive(false);
            itemCost.Add(group);
        }
        btnUpgrade = _parent.GetChildControl<UIButton>("Btn_Up");
        EventDelegate.Set(btnUpgrade.onClick, OnUpgrade);

        objCostDes = _parent.GetChildControl<Transform>("Bg/Lbl_NewName").gameObject;
        lblPrompt = _parent.GetChildControl<UILabelEx>("Lbl_Prompt");
    }
    //显示成长前后的属性和进阶材料前后的属性
    public void OnSetValue()
    {
        giInfo = PluginSingleton<GuardianMgr>.Instance.curGuardianInfo;
        int curLv = giInfo.data.growLevel;
        bool isMaxLv = curLv >= MaxGrowUpLevel;
        lblCurLv.text = giInfo.data.growLevel.ToString();
        lblNextLv.gameObject.SetActive(!isMaxLv);
        // The row for the current growth level and rating supplies the level requirement, both
        // costs and the current growth rate.
        RefGuardiangrowup refGrowUp = RefGuardiangrowup.getGuardiangrowupBylevel(giInfo.data.growLevel, giInfo.guardian.Rating);
        // If this fails, the prompt names the required level, and the costs stay hidden.
        bool isLevelOk = giInfo.data.level >= refGrowUp.NeedLevel;//达到进阶等级
        objCostDes.SetActive(isLevelOk && !isMaxLv);

        lblPrompt.gameObject.SetActive(!isLevelOk);

        if (!isLevelOk)
        {
            lblPrompt.text = GameMessage.GetLang("guardianNeedLevel", RefGuardianLevel.GetGuardianLevel(refGrowUp.NeedLevel).GetName());
        }

        if (!isMaxLv)
        {
            lblNextLv.text = (giInfo.data.growLevel + 1).ToString();
            //进阶材料
            RefUniformItem refDrug = RefUniformItem.GetRef(refGrowUp.costItemList[0]);
            if (refDrug == null)
            {
                Debug.LogError("宠物成长消耗物品配置错误");
            }
            RewardStruct itemDrug = new RewardStruct(refDrug, refGrowUp.costItemCount[0]);
            int curCount = PluginSingleton<ItemMgr>.Instance.GetItemCount(refDrug.ItemID);
            // An amount owned below the amount required turns the number red; for example, needing
            // 5 and owning 3 gives red and a disabled button.
            isDrugEnough = refGrowUp.costItemCount[0] <= curCount;
            itemCost[0].SetData(itemDrug, false);
            itemCost[0].itemNumber.color = isDrugEnough ? Color.white : Color.red;
            itemCost[0].UseItemTips(UIWidget.Pivot.Top);
            itemCost[0].parent.SetActive(isLevelOk);

            // Chips are the guardian's own chip item, looked up by its ID, and counted through
            // GuardianMgr rather than the item bag.
            RefUniformItem RefChip = RefUniformItem.GetRef(PrizeType.GuardianChip, giInfo.guardian.ID, true);
            RewardStruct ChipItem = new RewardStruct(RefChip, refGrowUp.cardChipCount);
            curCount = PluginSingleton<GuardianMgr>.Instance.GetGuardianChip(RefChip.ItemID).count;
            isChipEnough = refGrowUp.cardChipCount <= curCount;
            itemCost[1].SetData(ChipItem, false);
            itemCost[1].itemNumber.color = isChipEnough ? Color.white : Color.red;
            itemCost[1].UseItemTips(UIWidget.Pivot.Top);
            itemCost[1].parent.SetActive(isLevelOk);
        }
        // Sets the final visibility: both slots show only when the guardian is below max and the
        // level requirement is met. This also covers the max-level case, where the block above is
        // skipped.
        for (var i = 0; i < itemCost.Count; i++)
        {
            itemCost[i].parent.SetActive(isMaxLv == false && isLevelOk);
        }

        guadian = giInfo.guardian;
        Dictionary<BuffType, int> curFixedAttrDic = giInfo.growUpAttrValueDic;
        Dictionary<BuffType, int> curRatioAttrDic = giInfo.growUpAttrProportionDic;

        // Fetched even at max level, but read only inside the branch below.
        RefGuardiangrowup refGrowUpNext = RefGuardiangrowup.getGuardiangrowupBylevel(giInfo.data.growLevel + 1, giInfo.guardian.Rating);

        Dictionary<BuffType, int> nextFixedAttrDic = new Dictionary<BuffType, int>();
        Dictionary<BuffType, int> nextRatioAttrDic = new Dictionary<BuffType, int>();
        if (!isMaxLv)
        {
            // Previews use the next growth rate with guardianLevel.Level as the second
            // argument.
            nextFixedAttrDic = guadian.GetCurGrowUpAttrDic(refGrowUpNext.GrowthRate, giInfo.guardianLevel.Level);
            nextRatioAttrDic = guadian.GetCurGrowUpAttrProportionDic(refGrowUpNext.GrowthRate, giInfo.guardianLevel.Level);
            lblNextBaseAttr[0].text = nextFixedAttrDic[BuffType.FixedPhysicsAtk].ToString();
            lblNextBaseAttr[1].text = nextFixedAttrDic[BuffType.FixedMagicDefense].ToString();
            lblNextBaseAttr[2].text = nextFixedAttrDic[BuffType.FixedPhysicsDefense].ToString();
            // Ratios are stored in ten-thousandths; for example, 1500 / 10000 = 0.15, which "P2"
            // prints as 15.00%.
            lblNextBaseAttr[3].text = (nextRatioAttrDic[BuffType.DodgeRatio] / 10000f).ToString("P2");
            lblNextBaseAttr[4].text = (nextRatioAttrDic[BuffType.CriticalHitRatio] / 10000f).ToString("P2");

            // Growth value = bonus × growth rate / 10000; for example, a bonus of 200 and a rate
            // of 12000 give 240.
            lblNextGrowAttr[0].text = ((guadian.GrowBounsDic[BuffType.FixedPhysicsAtk] * refGrowUpNext.GrowthRate) / 10000f).ToString();
            lblNextGrowAttr[1].text = ((guadian.GrowBounsDic[BuffType.FixedMagicDefense] * refGrowUpNext.GrowthRate) / 10000f).ToString();
            lblNextGrowAttr[2].text = ((guadian.GrowBounsDic[BuffType.FixedPhysicsDefense] * refGrowUpNext.GrowthRate) / 10000f).ToString();
            // Proportion bonuses get a second division by 10000 to become a fraction: 500 × 12000
            // / 10000 / 10000 = 0.06, shown as 6.00%.
            lblNextGrowAttr[3].text = ((guadian.GrowBounsProportionDic[BuffType.DodgeRatio] * refGrowUpNext.GrowthRate) / 10000f / 10000f).ToString("P2");
            lblNextGrowAttr[4].text = ((guadian.GrowBounsProportionDic[BuffType.CriticalHitRatio] * refGrowUpNext.GrowthRate) / 10000f / 10000f).ToString("P2");
        }
        for (var i = 0; i < lblNextBaseAttr.Length; i++)
        {
            lblNextBaseAttr[i].gameObject.SetActive(!isMaxLv);
        }
        for (var i = 0; i < lblNextGrowAttr.Length; i++)
        {
            lblNextGrowAttr[i].gameObject.SetActive(!isMaxLv);
        }


        // Current values are read from the guardian info's growth dictionaries, not recomputed
        // from the rate.
        lblBaseAttr[0].text = curFixedAttrDic[BuffType.FixedPhysicsAtk].ToString();
        lblBaseAttr[1].text = curFixedAttrDic[BuffType.FixedMagicDefense].ToString();
        lblBaseAttr[2].text = curFixedAttrDic[BuffType.FixedPhysicsDefense].ToString();
        lblBaseAttr[3].text = (curRatioAttrDic[BuffType.DodgeRatio] / 10000f).ToString("P2");
        lblBaseAttr[4].text = (curRatioAttrDic[BuffType.CriticalHitRatio] / 10000f).ToString("P2");

        // Uses the same formula as the preview, but with the current level's growth rate.
        lblGrowAttr[0].text = ((guadian.GrowBounsDic[BuffType.FixedPhysicsAtk] * refGrowUp.GrowthRate) / 10000f).ToString();
        lblGrowAttr[1].text = ((guadian.GrowBounsDic[BuffType.FixedMagicDefense] * refGrowUp.GrowthRate) / 10000f).ToString();
        lblGrowAttr[2].text = ((guadian.GrowBounsDic[BuffType.FixedPhysicsDefense] * refGrowUp.GrowthRate) / 10000f).ToString();
        lblGrowAttr[3].text = ((guadian.GrowBounsProportionDic[BuffType.DodgeRatio] * refGrowUp.GrowthRate) / 10000f / 10000f).ToString("P2");
        lblGrowAttr[4].text = ((guadian.GrowBounsProportionDic[BuffType.CriticalHitRatio] * refGrowUp.GrowthRate) / 10000f / 10000f).ToString("P2");

        // A chip shortage does not disable the button; OnUpgrade handles it instead.
        btnUpgrade.isEnabled = isLevelOk && isDrugEnough;
        btnUpgrade.gameObject.SetActive(!isMaxLv);
    }
    //进阶
    private void OnUpgrade()
    {
        if (!isChipEnough)//碎片不足，则打开图鉴对应界面
        {
            BaseWindowWrapper<CardManualAccessWindow>.instance.OpenTheWindow(guadian);
            return;
        }
        // The level and material checks were already applied by enabling the button, so this only
        // sends the guardian's sid.
        PluginSingleton<GuardianMgr>.Instance.Send_C11a5_GuardianGrowUp(giInfo.data.sid);
    }
}
