/*
 * Shows and upgrades a guardian's tame level, taking its data from GuardianMgr.curGuardianInfo.
 * OnSetValue reads the current level and looks up the RefGuardiantame row for the guardian's
 * Rating and that level. It uses the row's NeedGrowLevel to decide whether the cost items or the
 * prompt appear. It then fills the current values through OnSetCurAttr and, below MaxTameLevel,
 * the next-level values through OnSetNextAttr. OnUpgrade checks gold against the goldCost left by
 * the last OnSetValue before sending the tame request with the guardian's sid.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 神兽名分
/// </summary>
public class GuardianDomesticationProxy : SubWindow
{
    private UILabelEx lblCurLv;
    private UILabelEx lblNextLv;

    private UILabelEx[] lblAttrName = new UILabelEx[7];
    private UILabelEx[] lblAttr = new UILabelEx[7];
    private UILabelEx[] lblBounsValue = new UILabelEx[7];
    private GameObject[] objAttrLock = new GameObject[7];
    private UILabelEx[] lblAttrUnlockLv = new UILabelEx[7];

    private UILabelEx lblAdditionName;
    private UILabelEx lblAdditionValue;
    private UILabelEx lblAdditionNextValue;

    private UILabelEx lblPrompt;
    private GameObject objCostDes;
    private List<BagItemGroup> itemCost = new List<BagItemGroup>();
    private UIButton btnUpgrade;

    /// <summary>
    /// Reset to true at the start of each OnSetValue and cleared by any non-gold cost item the
    /// player holds too few of; it decides whether the upgrade button is enabled.
    /// </summary>
    private bool isEnough = false;
    private int tameLevel = 0;
    private GuardianInfo guardianInfo = null;

    /// <summary>
    /// Levels at or above this count as maxed: the next-level labels, the cost text and the upgrade
    /// button are hidden.
    /// </summary>
    private int MaxTameLevel = 20;

    /// <summary>
    /// Set only when the level's cost list has a gold entry; otherwise it keeps the value from an
    /// earlier OnSetValue.
    /// </summary>
    private int goldCost;//金币消耗

    public override void OnInitUI(GameObject _parent, BaseWindow _window)
    {
        base.OnInitUI(_parent, _window);
        lblCurLv = _parent.GetChildControl<UILabelEx>("Lbl_Lv/Lbl_Start");
        lblNextLv = _parent.GetChildControl<UILabelEx>("Lbl_Lv/Lbl_End");
        lblPrompt = _parent.GetChildControl<UILabelEx>("Lbl_Prompt");
        objCostDes = _parent.GetChildControl<Transform>("Bg/Lbl_1").gameObject;

        // Builds seven rows, numbered 1 to 7 under Battle, each with a name, current value, next
        // value, lock sprite and unlock text.
        for (int i = 1; i < 8; i++)
        {
            lblAttrName[i - 1] = _parent.GetChildControl<UILabelEx>("Battle/" + i);
            lblAttr[i - 1] = _parent.GetChildControl<UILabelEx>("Battle/" + i + "/Lbl_Current");
            lblBounsValue[i - 1] = _parent.GetChildControl<UILabelEx>("Battle/" + i + "/Lbl_Next");
            objAttrLock[i - 1] = _parent.GetChildControl<Transform>("Battle/" + i + "/Spt_Lock").gameObject;
            lblAttrUnlockLv[i - 1] = _parent.GetChildControl<UILabelEx>("Battle/" + i + "/Spt_Lock/Lbl_NewName");
        }

        lblAdditionName = _parent.GetChildControl<UILabelEx>("Battle/Addition");
        lblAdditionValue = _parent.GetChildControl<UILabelEx>("Battle/Addition/Lbl_Current");
        lblAdditionNextValue = _parent.GetChildControl<UILabelEx>("Battle/Addition/Lbl_Next");

        // Only two cost slots are built (Spt_Item1 and Spt_Item2), so costItemList may have at
        // most two entries.
        for (int i = 1; i < 3; i++)
        {
            BagItemGroup _item = new BagItemGroup();
            _item.InitGroup(_parent.GetChildControl<Transform>("Spt_Item" + i).gameObject);
            itemCost.Add(_item);
        }
        btnUpgrade = _parent.GetChildControl<UIButton>("Btn_Up");

        EventDelegate.Set(btnUpgrade.onClick, OnUpgrade);
    }

    public void OnSetValue()
    {
        isEnough = true;
        guardianInfo = PluginSingleton<GuardianMgr>.Instance.curGuardianInfo;
        tameLevel = guardianInfo.data.tameLevel;
        RefGuardiantame refguardiantame = RefGuardiantame.OnGetGuardiantameByLv(guardianInfo.guardian.Rating, tameLevel);
        
        // Taming at this level needs the guardian's growLevel to reach NeedGrowLevel. Until then
        // the prompt shows that requirement and the costs stay hidden.
        bool isunLock = PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.data.growLevel >= refguardiantame.NeedGrowLevel;
        objCostDes.SetActive(isunLock && tameLevel < MaxTameLevel);
        lblPrompt.gameObject.SetActive(!isunLock);

        lblPrompt.text = GameMessage.GetLang("guardianTameNeedGrowLV", refguardiantame.NeedGrowLevel);
        
        for (int i = 0; i < refguardiantame.costItemList.Count; i++)
        {
            RefUniformItem refUniformItem = RefUniformItem.GetRef(refguardiantame.costItemList[i]);
            RewardStruct reward = new RewardStruct(refUniformItem, refguardiantame.costItemCount[i]);
            int num = ItemMgr.GetItemCount(refUniformItem.ItemType, refUniformItem.ItemID);
            // Gold is left out of this check because it is tested against the player's currency
            // below and again in OnUpgrade.
            if (refguardiantame.costItemCount[i] > num && reward.ItemType != PrizeType.Gold)
            {
                isEnough = false;
            }

            itemCost[i].SetData(reward, false);
            itemCost[i].itemNumber.color = !isEnough ? Color.red : Color.white;
            itemCost[i].UseItemTips(UIWidget.Pivot.Top);
            itemCost[i].parent.gameObject.SetActive(isunLock);

            // For gold, the colour set above is replaced by the result of a CheckCurrency test
            // against the cost.
            if (reward.ItemType == PrizeType.Gold)
            {
                this.goldCost = refguardiantame.costItemCount[i];
                itemCost[i].itemNumber.color = !PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Gold, this.goldCost, false) ? Color.red : Color.white;
            }
            
        }

        // Runs after the cost loop, so every slot's visibility is reset from the list count and
        // unlock state; the next loop then hides slots beyond the list.
        for (int i = 0; i < itemCost.Count; i++)
        {
            itemCost[i].parent.gameObject.SetActive(refguardiantame.costItemList.Count != 0 && isunLock);
        }

        for (int i = refguardiantame.costItemList.Count; i < itemCost.Count; i++)
        {
            itemCost[i].parent.SetActive(false);
        }

        OnSetCurAttr();

        if (tameLevel < MaxTameLevel)
        {
            // Next-level row for the same Rating, used here only for its ShieldAddition.
            RefGuardiantame nextLevel = RefGuardiantame.OnGetGuardiantameByLv(guardianInfo.guardian.Rating, tameLevel+1);
            OnSetNextAttr();

            lblNextLv.text = (tameLevel + 1).ToString();
            // ShieldAddition is divided by 10000 and formatted with P2, so 250 becomes 0.025 and
            // shows as 2.50 percent.
            lblAdditionNextValue.text = ((float)nextLevel.ShieldAddition / 10000f).ToString("P2");            
        }
        lblNextLv.gameObject.SetActive(tameLevel < MaxTameLevel);
        lblAdditionNextValue.gameObject.SetActive(tameLevel < MaxTameLevel);


        lblAdditionName.text = GeneralDefine.GetPropName(BuffType.ShieldAddition);
        lblAdditionValue.text = ((float)refguardiantame.ShieldAddition / 10000f).ToString("P2");

        // Below the grow requirement the button is always disabled; otherwise it follows isEnough.
        // At MaxTameLevel it is hidden anyway.
        if (isunLock)
        {
            btnUpgrade.isEnabled = isEnough;
        }
        else
        {
            btnUpgrade.isEnabled = false;
        }
        btnUpgrade.gameObject.SetActive(tameLevel < MaxTameLevel);
    }



    private void OnUpgrade()
    {
        // Unlike the colour checks, this passes true to CheckCurrency, and it gates the request on
        // the gold cost recorded by OnSetValue.
        if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Gold, this.goldCost, true))
        {
            PluginSingleton<GuardianMgr>.Instance.Send_C11a6_GuardianTame(PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.data.sid);
        }
    }


    private void OnSetCurAttr()
    {
        lblCurLv.text = tameLevel.ToString();
        for (int i = 0; i < guardianInfo.guardian.TeamValueType.Count; i++)
        {
            lblAttrName[i].text = GeneralDefine.GetPropName(guardianInfo.guardian.TeamValueType[i]);
            // The value grows linearly with tame level: base 100 and growth 20 at level 3 give
            // 160, which shows as 1.60 percent.
            int value = guardianInfo.guardian.TeamBaseValue[i] + guardianInfo.guardian.TeamGrowthValue[i] * tameLevel;
            lblAttr[i].text = ((float)value / 10000f).ToString("P2");

            // isLock is true once tameLevel has reached the row's unlock grade, so a true value
            // hides the lock sprite and shows the current and next values.
            bool isLock = tameLevel >= guardianInfo.guardian.TeamBuffUnlockGrade[i];
            objAttrLock[i].SetActive(!isLock);
            lblBounsValue[i].gameObject.SetActive(isLock && tameLevel < MaxTameLevel);
            lblAttr[i].gameObject.SetActive(isLock);
            lblAttrUnlockLv[i].text = GameMessage.GetLang("guardianGradeUnLockLv", guardianInfo.guardian.TeamBuffUnlockGrade[i]);
        }
    }

    private void OnSetNextAttr()
    {
        for (int i = 0; i < guardianInfo.guardian.TeamValueType.Count; i++)
        {
            // Same formula one level up, wrapped in an NGUI colour tag that the [-] closes.
            int value = guardianInfo.guardian.TeamBaseValue[i] + guardianInfo.guardian.TeamGrowthValue[i] * (tameLevel + 1);
            lblBounsValue[i].text = "[00FF7F]" + ((float)value / 10000f).ToString("P2") + "[-]";
        }
    }
}
