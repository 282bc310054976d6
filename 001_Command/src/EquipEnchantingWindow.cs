/*
 * Drives the normal enchant panel for one equipment item: up to four enchant slots with per-slot
 * lock toggles, a diamond-priced and an item-priced enchant button, and a way into
 * EquipEnchantingHighestWindow. OpenWindow stores the item, and OnOpen clears the slots and calls
 * RefreshWnd. RefreshWnd ends with SetCost(-1), which rebuilds togggleList (1 = locked), the cost
 * labels and the enough flag that SendChant checks. Enchant results from the server go into
 * chantTmpAttrList; RefreshWnd here and in the highest window show that list ahead of the item's
 * chantingList, and closing this window empties it.
 */
using System.Collections.Generic;
using c2g;
using core.ProtoEnum;
using UnityEngine;

public class EquipEnchantingWindow : BaseWindowWrapper<EquipEnchantingWindow>
{
    /// <summary>
    /// Holds the color of the first slot's name label as loaded from the prefab. It is captured in
    /// OnInitUIControlLogic only if that label exists.
    /// </summary>
    public static Color orgiC;

    private UILabelEx[] lblBouns = new UILabelEx[] { null, null, null, null };

    private UILabelEx[] lblDelta = new UILabelEx[] { null, null, null, null };

    private UILabelEx[] lblWashLimit = new UILabelEx[] { null, null, null, null };

    private UIToggle[] togLock = new UIToggle[] { null, null, null, null };

    private GameObject effectPlaceGo;

    private UILabelEx equipName;

    private EquipViewGroup viewEquipUI;

    private UIButton btnChant;

    private UIButton btnStoneChant;

    private EquipInfo eqInfo;

    private UILabelEx lblCost;

    private UILabelEx lblStoneCost;

    private UISprite sprCost;

    private UISprite sprStoneCost;

    /// <summary>
    /// True when either the diamond cost or the item cost is affordable at the current lock count;
    /// SendChant checks it before sending.
    /// </summary>
    private bool enough;

    /// <summary>
    /// Number of slots unlocked by team level, counted by RefreshWnd. SetCost uses it to forbid
    /// locking every unlocked slot.
    /// </summary>
    private int unlockNum;

    /// <summary>
    /// Pending results from the last enchant reply. EquipEnchantingHighestWindow also reads this
    /// list and rewrites it.
    /// </summary>
    public List<EquipAttr> chantTmpAttrList = new List<EquipAttr>();

    private UIButton btnRule;

    private UIButton btnHighest;

    /// <summary>
    /// Holds one 0/1 entry per toggle, where 1 means locked. SetCost rebuilds it and the chant
    /// request sends it.
    /// </summary>
    private List<int> togggleList = new List<int>();

    private static string wash_effect_name = "UI_Refining_1";

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        UIButtonEx btnOut = uiPrefab.GetChildControl<UIButtonEx>("Btn_Out");
        EventDelegate.Set(btnOut.onClick, new EventDelegate.Callback(this.DoClose));
        this.btnChant = uiPrefab.GetChildControl<UIButton>("Btn_Do");
        this.btnStoneChant = uiPrefab.GetChildControl<UIButton>("Btn_Stone");
        // Btn_Do sends cost type 1 and shows the diamond price; Btn_Stone sends 0 and shows the
        // CostItem price. Both prices are filled by SetCost.
        EventDelegate.Set(this.btnChant.onClick, delegate()
        {
            this.SendChant(1);
        });
        EventDelegate.Set(this.btnStoneChant.onClick, delegate()
        {
            this.SendChant(0);
        });
        this.equipName = uiPrefab.GetChildControl<UILabelEx>("Equip/Lbl_Name");
        this.lblCost = uiPrefab.GetChildControl<UILabelEx>("Btn_Do/Lbl_Cost");
        this.lblStoneCost = uiPrefab.GetChildControl<UILabelEx>("Btn_Stone/Lbl_Cost");
        this.sprCost = uiPrefab.GetChildControl<UISprite>("Btn_Do/Lbl_Cost/Spt_Icon");
        this.sprStoneCost = uiPrefab.GetChildControl<UISprite>("Btn_Stone/Lbl_Cost/Spt_Icon");
        for (int i = 0; i < 4; i++)
        {
            string path = string.Format("Info/Container_{0}", i + 1);
            this.lblBouns[i] = uiPrefab.gameObject.GetChildControl<UILabelEx>(path + "/Lbl_Name");
            this.lblDelta[i] = uiPrefab.gameObject.GetChildControl<UILabelEx>(path + "/Lbl_Value");
            this.lblWashLimit[i] = uiPrefab.gameObject.GetChildControl<UILabelEx>(path + "/Lbl_Max");
            this.togLock[i] = uiPrefab.gameObject.GetChildControl<UIToggle>(path + "/Tge_Lock");
        }
        // Each lock change reprices both buttons and may undo the change if it would lock every
        // unlocked slot.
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
        if (this.lblBouns[0] != null)
        {
            EquipEnchantingWindow.orgiC = this.lblBouns[0].color;
        }
        this.viewEquipUI = new EquipViewGroup();
        this.viewEquipUI.InitGroup(uiPrefab.GetChildControl<Transform>("Equip").gameObject);
        this.viewEquipUI.SetGroupValue(null);
        this.effectPlaceGo = this.viewEquipUI.parent;
        this.btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Set(this.btnRule.onClick, delegate()
        {
            BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.RT_Chant);
        });
        this.btnHighest = uiPrefab.GetChildControl<UIButton>("Btn_Highest");
        EventDelegate.Set(this.btnHighest.onClick, delegate()
        {
            // Advanced enchant needs at least one stored enchant attribute, so an item with an
            // empty chantingList gets a prompt instead.
            if (this.eqInfo.chantingList.Count == 0)
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("EnCanNotChantByNoNormalChant"), null, null, false);
            }
            else
            {
                BaseWindowWrapper<EquipEnchantingHighestWindow>.instance.OpenWindow(this.eqInfo);
            }
        });
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Group 17, id 20 routes the chant reply to S1114_ChantEquip; OnPreClose removes the same
        // pairing.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 20, new ProtolHandler.NetMessageHandler(this.S1114_ChantEquip), true);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 20, new ProtolHandler.NetMessageHandler(this.S1114_ChantEquip));
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        this.Clear();
        this.RefreshWnd();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Because pending results are dropped on close, the next open shows the item's stored
        // chantingList.
        this.chantTmpAttrList.Clear();
        this.togggleList.Clear();
    }

    public void OpenWindow(EquipInfo _eqInfo)
    {
        this.eqInfo = _eqInfo;
        this.DoOpen();
    }

    /// <summary>
    /// Hides the value, max marker and toggle of every slot and zeroes unlockNum so RefreshWnd
    /// counts from scratch.
    /// </summary>
    private void Clear()
    {
        for (int i = 0; i < 4; i++)
        {
            this.lblBouns[i].SetActive(true);
            this.lblDelta[i].SetActive(false);
            this.lblWashLimit[i].SetActive(false);
            this.togLock[i].gameObject.SetActive(false);
            this.togLock[i].value = false;
        }
        this.unlockNum = 0;
    }

    /// <summary>
    /// Each locked slot doubles every cost: no locks gives ×1, one lock ×2 and two locks ×4. For
    /// example, with CostCount 3 and two locks the item label shows 12.
    /// </summary>
    private void SetCost(int index)
    {
        this.togggleList.Clear();
        RefEnchantCost refEnchantCost = RefEnchantCost.EnchantCost(this.eqInfo.refEquip.Quality);
        int costMultiplier = 1;
        RefIcon.SetSprite(this.sprCost, PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(PrizeType.PT_Diamond));
        RefIcon.SetSprite(this.sprStoneCost, RefItem.GetRefItem(refEnchantCost.CostItem).IconID);
        for (int i = 0; i < this.togLock.Length; i++)
        {
            if (this.togLock[i].value)
            {
                costMultiplier *= 2;
                this.togggleList.Add(1);
            }
            else
            {
                this.togggleList.Add(0);
            }
        }
        // Blocks locking every unlocked slot. With three unlocked slots, locking the third gives 8
        // ≥ 2^3, so that toggle is switched back off and the labels are left as they were. Only a
        // toggle that was just switched on is undone.
        if (index != -1 && (float)costMultiplier >= Mathf.Pow(2f, (float)this.unlockNum) && this.togLock[index].value)
        {
            this.togLock[index].value = false;
            // togggleList was already filled with the rejected lock, so its entry is set back to
            // match the toggle.
            this.togggleList[index] = 0;
            GameMessage.ShowMessage("enCanNotLockAll", new object[0]);
            return;
        }
        this.lblStoneCost.text = (refEnchantCost.CostCount * costMultiplier).ToString();
        bool stoneEnough = PluginSingleton<ItemMgr>.Instance.GetItemCount(refEnchantCost.CostItem) >= refEnchantCost.CostCount * costMultiplier;
        this.lblStoneCost.color = (stoneEnough ? Color.white : Color.red);
        // Only the item button is disabled when stock is short; the diamond button stays enabled
        // and the enough check in SendChant gates it.
        this.btnStoneChant.isEnabled = stoneEnough;
        this.lblCost.text = (refEnchantCost.Crystal * costMultiplier).ToString();
        this.enough = ItemMgr.CheckItemCount(PrizeType.PT_Diamond, costMultiplier * refEnchantCost.Crystal, 0, false, 0);
        this.lblCost.color = (this.enough ? Color.white : Color.red);
        // From here, enough is true if either cost is affordable, whichever button is clicked
        // next.
        this.enough = (this.enough || stoneEnough);
    }

    /// <summary>
    /// Public so the highest window can redraw this one after its own reply. It adds to unlockNum
    /// for each unlocked slot, so it relies on unlockNum already being zeroed, as Clear and the
    /// chant reply callback do.
    /// </summary>
    public void RefreshWnd()
    {
        if (this.eqInfo == null)
        {
            return;
        }
        this.viewEquipUI.SetGroupValue(this.eqInfo);
        this.viewEquipUI.Show(true);
        this.equipName.text = this.eqInfo.refEquip.GetName();
        List<EquipAttr> attrList;
        // Shows pending results when there are any, otherwise the item's stored attributes.
        if (this.chantTmpAttrList.Count != 0)
        {
            attrList = new List<EquipAttr>(this.chantTmpAttrList);
        }
        else
        {
            attrList = this.eqInfo.chantingList;
        }
        for (int i = 0; i < 4; i++)
        {
            this.lblWashLimit[i].SetActive(false);
            // Legend items use enchant info rows 5–8, and other items rows 1–4.
            int infoOffset = (this.eqInfo.refEquip.Quality != CardQuality_Type.CQT_Legend) ? 0 : 4;
            RefEnchantInfo refEnchantInfo = RefEnchantInfo.EnchantInfo(i + 1 + infoOffset);
            if (refEnchantInfo.unlockLevel <= PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel)
            {
                this.unlockNum++;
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
                            // Uses the same tier ranges as the highest window, each open below and
                            // closed above. A value equal to valueList[5] also shows the max
                            // marker.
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
        // Passing -1 rebuilds togggleList and the costs without running the lock-all check.
        this.SetCost(-1);
    }

    /// <summary>
    /// Returns true when any slot that is not locked shows the max marker, meaning a slot already
    /// at its top value is not locked.
    /// </summary>
    private bool OnCheckSelectConfigByOne()
    {
        bool result = false;
        for (int i = 0; i < 4; i++)
        {
            if (!this.togLock[i].value && this.lblWashLimit[i].gameObject.activeSelf)
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Checks affordability first, then warns when an unlocked slot is at its maximum. In that
    /// warning prompt, one action does nothing and the other sends the same request.
    /// </summary>
    private void SendChant(int costType)
    {
        if (!this.enough)
        {
            // When funds are short, the prompt's second action opens the recharge window instead
            // of sending.
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("NoEnough_Crystal"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"), new EventDelegate.Callback(UnityEngineExtends.DoNothing), new EventDelegate.Callback(DefaultOpen.OpenRechargeWindow), false);
            return;
        }
        if (this.OnCheckSelectConfigByOne())
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("EnCanNotChantByOneIsMax"), GameMessage.GetLang("Cancel"), GameMessage.GetLang("GotoNow"), new EventDelegate.Callback(UnityEngineExtends.DoNothing), delegate()
            {
                PluginSingleton<ItemMgr>.Instance.Send_C1114_ChantEquip(this.eqInfo.sId, this.togggleList, costType);
            }, false);
        }
        else
        {
            PluginSingleton<ItemMgr>.Instance.Send_C1114_ChantEquip(this.eqInfo.sId, this.togggleList, costType);
        }
    }

    /// <summary>
    /// A reply that is not a success changes nothing.
    /// </summary>
    private void S1114_ChantEquip(CrystalNetClient.NetworkPacket _msg)
    {
        S_EnchantEquip.data packetData = _msg.GetPacketData<S_EnchantEquip.data>();
        EnchantEquip result = packetData.result;
        if (result == EnchantEquip.Success)
        {
            // The list is replaced rather than merged, so it holds exactly the attributes from
            // this reply.
            this.chantTmpAttrList.Clear();
            for (int i = 0; i < packetData.attrs.Count; i++)
            {
                EquipAttr equipAttr = new EquipAttr();
                equipAttr.SetValue(packetData.attrs[i]);
                this.chantTmpAttrList.Add(equipAttr);
            }
            UINormalEffect effect = UINormalEffect.BeginEffect(this, EquipEnchantingWindow.wash_effect_name, this.effectPlaceGo, 0f, 1f, true);
            EventDelegate.Add(effect.OnFinished, delegate()
            {
                // unlockNum is zeroed just before RefreshWnd counts the unlocked slots again, so
                // the lock limit in SetCost matches the current slot count.
                this.unlockNum = 0;
                this.RefreshWnd();
            });
        }
    }
}
