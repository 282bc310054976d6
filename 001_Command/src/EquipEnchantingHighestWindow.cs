/*
 * Drives the advanced enchant panel for one equipment item: it shows up to four enchant slots,
 * lets the player select slots, prices the two advanced enchant options and sends the request.
 * OpenWindow stores the item and opens the window. OnOpen clears the slots and calls RefreshWnd,
 * which fills them and ends with SetCost(-1); that call rebuilds toggleList, the per-slot 0/1
 * selection later sent to the server. Slot values come from EquipEnchantingWindow's
 * chantTmpAttrList when it is non-empty, otherwise from the item's chantingList, so the two
 * windows share pending results. The reply handler is registered only between OnPreOpen and
 * OnPreClose. On success it writes the returned attributes into that shared list and, once the
 * effect finishes, redraws both windows.
 */
using System.Collections.Generic;
using c2g;
using core.ProtoEnum;
using UnityEngine;

public class EquipEnchantingHighestWindow : BaseWindowWrapper<EquipEnchantingHighestWindow>
{
    private UILabelEx equipName;

    private EquipViewGroup viewEquipUI;

    private GameObject effectPlaceGo;

    private UISprite sprHighCost;

    private UISprite sprHighestCost;

    private UILabelEx lblHighCost;

    private UILabelEx lblHighestCost;

    private UIButton btnHigh;

    private UIButton btnHigest;

    private UIButton btnClose;

    private EquipInfo eqInfo;

    private UILabelEx lblCurHigh;

    private UILabelEx lblCurHighest;

    private UISprite sprCurHigh;

    private UISprite sprCurHighest;

    private UIButton btnRule;

    /// <summary>
    /// Four entries, one per enchant slot. Index i maps to the prefab container
    /// Info/Container_{i+1} and to the i-th attribute shown.
    /// </summary>
    private UILabelEx[] lblBouns = new UILabelEx[] { null, null, null, null };

    private UILabelEx[] lblDelta = new UILabelEx[] { null, null, null, null };

    private UILabelEx[] lblWashLimit = new UILabelEx[] { null, null, null, null };

    private UIToggle[] togLock = new UIToggle[] { null, null, null, null };

    /// <summary>
    /// Counts the slots whose unlock level the team has reached. RefreshWnd adds to it without
    /// resetting it, so Clear and the reply handler zero it before each new count.
    /// </summary>
    private int unlockNum;

    /// <summary>
    /// Holds one 0/1 entry per toggle, where 1 means selected. Each SetCost call rebuilds it, the
    /// advanced enchant request sends it as is, and it is cleared on close.
    /// </summary>
    private List<int> toggleList = new List<int>();

    private static string wash_effect_name = "UI_Refining_1";

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        this.equipName = uiPrefab.GetChildControl<UILabelEx>("Equip/Lbl_Name");
        this.viewEquipUI = new EquipViewGroup();
        this.viewEquipUI.InitGroup(uiPrefab.GetChildControl<Transform>("Equip").gameObject);
        // The group starts with no item; RefreshWnd fills it once eqInfo is set.
        this.viewEquipUI.SetGroupValue(null);
        this.effectPlaceGo = this.viewEquipUI.parent;
        this.sprHighCost = uiPrefab.GetChildControl<UISprite>("Btn_High1/Lbl_Cost/Spt_Icon");
        this.sprHighestCost = uiPrefab.GetChildControl<UISprite>("Btn_High2/Lbl_Cost/Spt_Icon");
        this.lblHighCost = uiPrefab.GetChildControl<UILabelEx>("Btn_High1/Lbl_Cost");
        this.lblHighestCost = uiPrefab.GetChildControl<UILabelEx>("Btn_High2/Lbl_Cost");
        this.btnHigh = uiPrefab.GetChildControl<UIButton>("Btn_High1");
        this.btnHigest = uiPrefab.GetChildControl<UIButton>("Btn_High2");
        this.btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        this.lblCurHigh = uiPrefab.GetChildControl<UILabelEx>("Lbl_Cost1");
        this.lblCurHighest = uiPrefab.GetChildControl<UILabelEx>("Lbl_Cost2");
        this.sprCurHigh = uiPrefab.GetChildControl<UISprite>("Lbl_Cost1/Spt_Icon");
        this.sprCurHighest = uiPrefab.GetChildControl<UISprite>("Lbl_Cost2/Spt_Icon");
        this.btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(this.btnRule.onClick, delegate()
        {
            BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.RT_Chant);
        });
        // The toggles are switched off here, before the onChange handlers below are attached, so
        // this reset does not run SetCost.
        for (int i = 0; i < 4; i++)
        {
            string path = string.Format("Info/Container_{0}", i + 1);
            this.lblBouns[i] = uiPrefab.gameObject.GetChildControl<UILabelEx>(path + "/Lbl_Name");
            this.lblDelta[i] = uiPrefab.gameObject.GetChildControl<UILabelEx>(path + "/Lbl_Value");
            this.lblWashLimit[i] = uiPrefab.gameObject.GetChildControl<UILabelEx>(path + "/Lbl_Max");
            this.togLock[i] = uiPrefab.gameObject.GetChildControl<UIToggle>(path + "/Tge_Select");
            this.togLock[i].value = false;
        }
        // Each toggle change reprices both buttons. The index lets SetCost turn that toggle back
        // off if the change leaves nothing selected.
        EventDelegate.Set(this.togLock[0].onChange, delegate()
        {
            this.SetCost(0);
        });
        EventDelegate.Set(this.togLock[1].onChange, delegate()
        {
            this.SetCost(1);
        });
        EventDelegate.Set(this.togLock[2].onChange, delegate()
        {
            this.SetCost(2);
        });
        EventDelegate.Set(this.togLock[3].onChange, delegate()
        {
            this.SetCost(3);
        });
        EventDelegate.Set(this.btnHigh.onClick, delegate()
        {
            this.OnhighChant();
        });
        EventDelegate.Set(this.btnHigest.onClick, delegate()
        {
            this.OnhighestChant();
        });
        EventDelegate.Set(this.btnClose.onClick, new EventDelegate.Callback(this.DoClose));
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Group 17, id 21 routes the advanced enchant reply to S1115_AdvancedEnchant. OnPreClose
        // removes the same pairing.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 21, new ProtolHandler.NetMessageHandler(this.S1115_AdvancedEnchant), true);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 21, new ProtolHandler.NetMessageHandler(this.S1115_AdvancedEnchant));
    }

    public void OpenWindow(EquipInfo _eqInfo)
    {
        // eqInfo must be set before DoOpen, because OnOpen calls RefreshWnd, which reads it and
        // returns early while it is null.
        this.eqInfo = _eqInfo;
        this.DoOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Clear runs first so that slots shown for an earlier item start hidden again and
        // unlockNum starts at zero before RefreshWnd counts again.
        this.Clear();
        this.RefreshWnd();
    }

    protected override void OnClose()
    {
        base.OnClose();
        this.toggleList.Clear();
    }

    private void Clear()
    {
        for (int i = 0; i < 4; i++)
        {
            // Every slot is reset to show only its name. The value, max marker and toggle stay
            // hidden until RefreshWnd finds an attribute for that slot.
            this.lblBouns[i].SetActive(true);
            this.lblDelta[i].SetActive(false);
            this.lblWashLimit[i].SetActive(false);
            this.togLock[i].gameObject.SetActive(false);
            this.togLock[i].value = false;
        }
        this.unlockNum = 0;
    }

    /// <summary>
    /// Prices both advanced options from the item quality; each cost is the per-slot count times
    /// the number of selected slots. For example, with HighCostCount 5 and two slots selected, the
    /// label shows 10. It is white and the button enabled when at least 10 are held, and red and
    /// disabled otherwise. index is the toggle that changed, or -1 when called from RefreshWnd.
    /// </summary>
    private void SetCost(int index)
    {
        // SelectConfig appends to toggleList, so the list must be emptied first or it would grow
        // past four entries.
        this.toggleList.Clear();
        RefEnchantCost refEnchantCost = RefEnchantCost.EnchantCost(this.eqInfo.refEquip.Quality);
        int selectedCount = this.SelectConfig();
        RefIcon.SetSprite(this.sprHighCost, RefItem.GetRefItem(refEnchantCost.HighCostItem).IconID);
        RefIcon.SetSprite(this.sprHighestCost, RefItem.GetRefItem(refEnchantCost.SuperCostItem).IconID);
        this.lblHighCost.text = (refEnchantCost.HighCostCount * selectedCount).ToString();
        bool highEnough = PluginSingleton<ItemMgr>.Instance.GetItemCount(refEnchantCost.HighCostItem) >= refEnchantCost.HighCostCount * selectedCount;
        this.lblHighCost.color = (highEnough ? Color.white : Color.red);
        // With nothing selected the cost is 0, which any stock covers, so the selectedCount check
        // is what keeps the button disabled.
        this.btnHigh.isEnabled = (highEnough && selectedCount != 0);
        this.lblHighestCost.text = (refEnchantCost.SuperCostCount * selectedCount).ToString();
        bool highestEnough = PluginSingleton<ItemMgr>.Instance.GetItemCount(refEnchantCost.SuperCostItem) >= refEnchantCost.SuperCostCount * selectedCount;
        this.lblHighestCost.color = (highestEnough ? Color.white : Color.red);
        this.btnHigest.isEnabled = (highestEnough && selectedCount != 0);
        this.lblCurHigh.text = PluginSingleton<ItemMgr>.Instance.GetItemCount(refEnchantCost.HighCostItem).ToString();
        RefIcon.SetSprite(this.sprCurHigh, RefItem.GetRefItem(refEnchantCost.HighCostItem).IconID);
        this.lblCurHighest.text = PluginSingleton<ItemMgr>.Instance.GetItemCount(refEnchantCost.SuperCostItem).ToString();
        RefIcon.SetSprite(this.sprCurHighest, RefItem.GetRefItem(refEnchantCost.SuperCostItem).IconID);
        // Only a toggle change reports an empty selection; the -1 call from RefreshWnd stays
        // silent.
        if (selectedCount == 0 && index != -1)
        {
            this.togLock[index].value = false;
            GameMessage.ShowMessage("enCanNotSelectNull", new object[0]);
        }
    }

    /// <summary>
    /// Returns how many slots are selected. As a side effect it appends one entry per toggle to
    /// toggleList, in slot order.
    /// </summary>
    private int SelectConfig()
    {
        int count = 0;
        for (int i = 0; i < this.togLock.Length; i++)
        {
            if (this.togLock[i].value)
            {
                count++;
                this.toggleList.Add(1);
            }
            else
            {
                this.toggleList.Add(0);
            }
        }
        return count;
    }

    /// <summary>
    /// Returns true when any selected slot shows the max marker, meaning its value equals the top
    /// threshold valueList[5] that RefreshWnd checked.
    /// </summary>
    private bool OnCheckSelectConfigByOne()
    {
        bool result = false;
        for (int i = 0; i < 4; i++)
        {
            if (this.togLock[i].value && this.lblWashLimit[i].gameObject.activeSelf)
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Sends the request with 0 as its last argument. If a selected slot is already at its maximum,
    /// a prompt appears instead: one of its actions does nothing and the other sends the same
    /// request.
    /// </summary>
    private void OnhighChant()
    {
        if (this.OnCheckSelectConfigByOne())
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("EnCanNotChantByOneIsMax"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"), new EventDelegate.Callback(UnityEngineExtends.DoNothing), delegate()
            {
                PluginSingleton<ItemMgr>.Instance.Send_C1115_AdvancedEnchant(this.eqInfo.sId, this.toggleList, 0);
            }, false);
        }
        else
        {
            PluginSingleton<ItemMgr>.Instance.Send_C1115_AdvancedEnchant(this.eqInfo.sId, this.toggleList, 0);
        }
    }

    /// <summary>
    /// Works the same way as OnhighChant but passes 1 as the last request argument.
    /// </summary>
    private void OnhighestChant()
    {
        if (this.OnCheckSelectConfigByOne())
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("EnCanNotChantByOneIsMax"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"), new EventDelegate.Callback(UnityEngineExtends.DoNothing), delegate()
            {
                PluginSingleton<ItemMgr>.Instance.Send_C1115_AdvancedEnchant(this.eqInfo.sId, this.toggleList, 1);
            }, false);
        }
        else
        {
            PluginSingleton<ItemMgr>.Instance.Send_C1115_AdvancedEnchant(this.eqInfo.sId, this.toggleList, 1);
        }
    }

    private void RefreshWnd()
    {
        if (this.eqInfo == null)
        {
            return;
        }
        this.viewEquipUI.SetGroupValue(this.eqInfo);
        this.viewEquipUI.Show(true);
        this.equipName.text = this.eqInfo.refEquip.GetName();
        List<EquipAttr> attrList;
        // Pending results held by EquipEnchantingWindow take priority over the item's stored list.
        // The copy keeps later edits to that shared list from changing attrList.
        if (BaseWindowWrapper<EquipEnchantingWindow>.instance.chantTmpAttrList.Count != 0)
        {
            attrList = new List<EquipAttr>(BaseWindowWrapper<EquipEnchantingWindow>.instance.chantTmpAttrList);
        }
        else
        {
            attrList = this.eqInfo.chantingList;
        }
        for (int i = 0; i < 4; i++)
        {
            this.lblWashLimit[i].SetActive(false);
            // Legend items read enchant info rows 5–8 and other items rows 1–4. For example, slot
            // i=2 uses row 7 for a Legend item and row 3 otherwise.
            int infoOffset = (this.eqInfo.refEquip.Quality != CardQuality_Type.CQT_Legend) ? 0 : 4;
            RefEnchantInfo refEnchantInfo = RefEnchantInfo.EnchantInfo(i + 1 + infoOffset);
            // A slot counts as unlocked once the team level reaches its unlock level. Locked slots
            // show the required level instead of an attribute.
            if (refEnchantInfo.unlockLevel <= PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel)
            {
                this.unlockNum++;
                // An unlocked slot with no attribute yet shows a placeholder and keeps its toggle
                // hidden.
                if (i < attrList.Count)
                {
                    this.togLock[i].gameObject.SetActive(true);
                    this.lblDelta[i].SetActive(true);
                    this.lblBouns[i].text = GeneralDefine.GetPropName(attrList[i].buffType);
                    this.lblDelta[i].text = attrList[i].AttrValue.ToString();
                    List<RefEnchantValue> listValues = RefEnchantValue.GetEnchantValue(refEnchantInfo.unlockLevel, this.eqInfo.refEquip.Quality);
                    for (int j = 0; j < listValues.Count; j++)
                    {
                        if (listValues[j].cardQuality_Type == this.eqInfo.refEquip.Quality && listValues[j].enchantBufferType == attrList[i].buffType)
                        {
                            RefEnchantValue refEnchantValue = listValues[j];
                            // The tier comes from thresholds valueList[0..5], each range open
                            // below and closed above. With thresholds 10,20,30,40,50,60, a value
                            // of 25 is blue, and 60 is red and also shows the max marker. A value
                            // of 0 or above valueList[5] matches no branch and keeps the label's
                            // previous color.
                            if (0 < attrList[i].AttrValue && attrList[i].AttrValue <= refEnchantValue.valueList[0])
                            {
                                this.lblDelta[i].color = Color.white;
                            }
                            else if (refEnchantValue.valueList[0] < attrList[i].AttrValue && attrList[i].AttrValue <= refEnchantValue.valueList[1])
                            {
                                this.lblDelta[i].color = Color.green;
                            }
                            else if (refEnchantValue.valueList[1] < attrList[i].AttrValue && attrList[i].AttrValue <= refEnchantValue.valueList[2])
                            {
                                this.lblDelta[i].color = Color.blue;
                            }
                            else if (refEnchantValue.valueList[2] < attrList[i].AttrValue && attrList[i].AttrValue <= refEnchantValue.valueList[3])
                            {
                                this.lblDelta[i].color = new Color(167f / 255f, 0f, 1f);
                            }
                            else if (refEnchantValue.valueList[3] < attrList[i].AttrValue && attrList[i].AttrValue <= refEnchantValue.valueList[4])
                            {
                                this.lblDelta[i].color = Color.yellow;
                            }
                            else if (refEnchantValue.valueList[4] < attrList[i].AttrValue && attrList[i].AttrValue <= refEnchantValue.valueList[5])
                            {
                                this.lblDelta[i].color = Color.red;
                                // Only an exact hit on the top threshold shows the max marker;
                                // OnCheckSelectConfigByOne later reads that marker.
                                if (attrList[i].AttrValue == refEnchantValue.valueList[5])
                                {
                                    this.lblWashLimit[i].SetActive(true);
                                }
                            }
                        }
                    }
                }
                else
                {
                    this.lblBouns[i].text = "????";
                }
            }
            else
            {
                this.lblBouns[i].text = GameMessage.GetLang("enChantingUnlockLevel", new object[]
                {
                    refEnchantInfo.unlockLevel
                });
            }
        }
        // Passing -1 makes toggleList and both prices match the current toggles without raising
        // the empty-selection message.
        this.SetCost(-1);
    }

    /// <summary>
    /// Handles the advanced enchant reply. A result other than success changes nothing on screen.
    /// </summary>
    private void S1115_AdvancedEnchant(CrystalNetClient.NetworkPacket _msg)
    {
        // Zeroed here because the RefreshWnd call made after the effect adds to unlockNum again.
        this.unlockNum = 0;
        S_AdvancedEnchant.data packetData = _msg.GetPacketData<S_AdvancedEnchant.data>();
        EnchantEquip result = packetData.result;
        if (result == EnchantEquip.Success)
        {
            // The new values go into the normal window's shared list, which both windows'
            // RefreshWnd read ahead of the item's chantingList.
            BaseWindowWrapper<EquipEnchantingWindow>.instance.chantTmpAttrList.Clear();
            for (int i = 0; i < packetData.attrs.Count; i++)
            {
                EquipAttr equipAttr = new EquipAttr();
                equipAttr.SetValue(packetData.attrs[i]);
                BaseWindowWrapper<EquipEnchantingWindow>.instance.chantTmpAttrList.Add(equipAttr);
            }
            UINormalEffect effect = UINormalEffect.BeginEffect(this, EquipEnchantingHighestWindow.wash_effect_name, this.effectPlaceGo, 0f, 1f, true);
            // The redraw waits until the effect finishes. Refreshing both windows keeps the normal
            // window showing the same new values.
            EventDelegate.Add(effect.OnFinished, delegate()
            {
                this.RefreshWnd();
                BaseWindowWrapper<EquipEnchantingWindow>.instance.RefreshWnd();
            });
        }
    }
}
