/*
 * Shows one equipment item's refine state and lets the player ask for the next refine level.
 * OpenWindow stores the equipment id and opens the window. Refresh then looks the equipment up
 * again and fills in the name, enhance level, refine-level text, cost list and before/after
 * attribute rows. It enables the refine button only when a next level exists and every cost is
 * covered. The reply handler, registered only between OnPreOpen and OnPreClose, plays an effect on
 * success before refreshing, and item-update messages also trigger Refresh. Attribute rows come
 * from a fixed pool of nine widgets built at init, while cost widgets are cloned from a template
 * on demand and reused.
 */
using System.Collections.Generic;
using CrystalNetClient;
using UnityEngine;
using c2g;
using core;
using core.ProtoEnum;
using UnityUtility;

public class EquipRefiningWindow : BaseWindowWrapper<EquipRefiningWindow>
{
    private GameObject effectPlaceGo;
    private GameObject CostItemTmp;
    private UIWidget attrWeight;
    private EquipViewGroup viewEquipUI;
    private UISprite equipType;
    private UILabelEx equipName;
    private UILabelEx equipLevel;
    private UIGrid attrGrid;
    private UIPanel costPanel;
    private UIGrid costGrid;
    private UILabelEx lblRefineLvl;
    private UIButtonEx btnRefine;
    /// <summary>
    /// Fixed pool of nine rows built in OnInitUIControlLogic; Refresh indexes it by attribute
    /// position, so GetAttrShowInfoList must return at most nine entries or the indexing runs past
    /// the pool.
    /// </summary>
    private List<RefineAttrGroup> attrGroupList = new List<RefineAttrGroup>();
    /// <summary>
    /// Grows as longer cost lists appear and never shrinks; entries beyond the current cost count
    /// are hidden rather than destroyed.
    /// </summary>
    private List<ItemGroup> costGroupList = new List<ItemGroup>();

    /// <summary>
    /// Set by OpenWindow before DoOpen; Refresh and the reply handler both compare against or look
    /// up by this id.
    /// </summary>
    private long eqSId;
    private EquipInfo eq;
    /// <summary>
    /// Replaced on every Refresh; stays empty when the equipment is already at its highest refine
    /// level.
    /// </summary>
    private List<RewardStruct> nextLevelCost = new List<RewardStruct>();
    private static string refine_effect_name = "UI_Refining_1";

    /// <summary>
    /// 初始化窗口，最先调用
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        // Emptying the pools first keeps widgets from an earlier init from piling up if this runs
        // again.
        attrGroupList.Clear();
        costGroupList.Clear();

        CostItemTmp = uiPrefab.GetChildControl<Transform>("UISv_Cost/Prefab_Item").gameObject;

        UIButtonEx btnclose = uiPrefab.GetChildControl<UIButtonEx>("Btn_Close");

        viewEquipUI = new EquipViewGroup();
        viewEquipUI.InitGroup(uiPrefab.GetChildControl<Transform>("Equip").gameObject);
        effectPlaceGo = viewEquipUI.parent;

        equipType = uiPrefab.gameObject.GetChildControl<UISprite>("Info/Spt_Type");
        equipName = uiPrefab.gameObject.GetChildControl<UILabelEx>("Info/Lbl_Name");
        equipLevel = uiPrefab.gameObject.GetChildControl<UILabelEx>("Info/Lbl_Level");
        // Builds the nine row widgets from children Prefab_Effect1 to Prefab_Effect9, each hidden
        // at first by SetGroup(null).
        for (int i = 0; i < 9; i++)
        {
            RefineAttrGroup group = new RefineAttrGroup();
            string path = string.Format("Info/Effect/Prefab_Effect{0}", i + 1);
            group.InitGroup(uiPrefab.GetChildControl<Transform>(path).gameObject);
            group.SetGroup(null);
            attrGroupList.Add(group);
        }
        attrGrid = uiPrefab.GetChildControl<UIGrid>("Info/Effect");
        if (attrGrid != null)
        {
            // Refresh names rows "0000", "0001" and so on, so alphabetical sorting keeps them in
            // list order.
            attrGrid.sorting = UIGrid.Sorting.Alphabetic;
        }
        lblRefineLvl = uiPrefab.gameObject.GetChildControl<UILabelEx>("Lbl_RefineLevel");
        btnRefine = uiPrefab.GetChildControl<UIButtonEx>("Btn_Refining");
        costPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Cost/Panel");
        costGrid = uiPrefab.GetChildControl<UIGrid>("UISv_Cost/Panel/UIGrid");
        subUIPanels.Add(costPanel);

        EventDelegate.Set(btnclose.onClick, OnReturn);
        EventDelegate.Set(btnRefine.onClick, OnRefineEquip);
        GameObject attrWeightParent = uiPrefab.GetChildControl<Transform>("Info/Effect").gameObject;
        attrWeight = attrWeightParent.GetComponent<UIWidget>();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Reply handler for the refine request; it is unregistered in OnPreClose, so replies
        // arriving while closed are not handled here.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 18, S1112_RefineEquip, false);
        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 18, S1112_RefineEquip);
        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.EnhanceRefine);
        WinMsg.SendMsg(WinMsgType.GuideTrigger, new object[] { UnlockType.EnhanceRefine.ToString() });
        Refresh();
    }

    protected override void OnClose()
    {
        base.OnClose();
        foreach (RefineAttrGroup group in attrGroupList)
        {
            group.SetGroup(null);
        }
        foreach (ItemGroup costGroup in costGroupList)
        {
            costGroup.parent.SetActive(false);
        }
    }

    public override void OnReturn()
    {
        base.OnReturn();
    }

    /// <summary>
    /// Use this to open the window so eqSId is set before OnOpen calls Refresh.
    /// </summary>
    public void OpenWindow(long _eqSId)
    {
        eqSId = _eqSId;
        DoOpen();
    }

    /// <summary>
    /// Rereads the equipment each time so the view follows the latest item data. If the equipment
    /// or its next refine entry is missing, it logs and returns early, leaving the remaining
    /// widgets as the previous refresh left them.
    /// </summary>
    private void Refresh()
    {
        eq = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(eqSId);
        if (eq == null)
        {
            Debug.LogError("eq == null");
            return;
        }
        viewEquipUI.SetGroupValue(eq);
        RefIcon.SetSprite(equipType, GeneralDefine.GetEqTypeIconName(eq.refEquip.Index));
        equipName.text = eq.GetName();
        // Shows the enhance level only when positive, e.g. 3 gives "+3" and 0 gives an empty
        // label.
        equipLevel.text = eq.enhanceLevel > 0 ? string.Format("+{0}", eq.enhanceLevel) : string.Empty;
        int nextId = eq.GetNextRefineId();
        // A next refine id of -1 marks the top level: no cost is loaded and the button is
        // disabled.
        bool isMaxLevel = nextId == -1;
        nextLevelCost = new List<RewardStruct>();
        if (!isMaxLevel)
        {
            RefEquipRefine nextRefine = RefEquipRefine.GetRef(nextId);
            if (nextRefine == null)
            {
                Debug.LogError("refine == null,   curRefine.NextId:  " + nextId);
                return;
            }
            nextLevelCost.AddRange(nextRefine.GetCostItems());
        }
        // Enabled only below max level with every cost covered; CheckCostItem returns true for an
        // empty list, so the max-level check is what disables it there.
        btnRefine.isEnabled = !isMaxLevel && CheckCostItem(nextLevelCost);
        lblRefineLvl.text = RefLanguage.GetLang("EquipRefineLevelState", eq.refineLevel, eq.GetRefineMaxLevel());

        for (int i = 0; i < nextLevelCost.Count; i++)
        {
            if (i >= costGroupList.Count)
            {
                ItemGroup group = new ItemGroup();
                group.InitGroup(NGUITools.AddChild(costGrid.gameObject, CostItemTmp));
                costGroupList.Add(group);
            }
            RewardStruct reward = nextLevelCost[i];
            costGroupList[i].parent.SetActive(true);
            // Zero-padded to eight digits, e.g. index 2 becomes "00000002", so names compare in
            // index order.
            costGroupList[i].parent.name = i.ToString("D8");
            costGroupList[i].SetGroupValue(reward, false);
            costGroupList[i].UseItemTips(UIWidget.Pivot.Top);
            // Each cost count turns red when the held amount is below the required amount and
            // white otherwise.
            int count = ItemMgr.GetConsumeCount(reward.ItemType, reward.ItemID, eq.sId);
            costGroupList[i].itemNumber.color = count >= reward.count ? Color.white : Color.red;
        }
        // Hides pooled widgets left over from an earlier, longer cost list.
        for (int i = nextLevelCost.Count; i < costGroupList.Count; i++)
        {
            costGroupList[i].parent.SetActive(false);
        }
        costGrid.Reposition();

        List<AttrShowInfo> attrList = GetAttrShowInfoList(eq);
        int count1 = attrList.Count;
        for (int i = 0; i < count1; i++)
        {
            attrGroupList[i].SetGroup(attrList[i]);
            attrGroupList[i].parent.name = i.ToString("D4");
        }
        for (int i = attrList.Count; i < attrGroupList.Count; i++)
        {
            attrGroupList[i].SetGroup(null);
        }
        attrGrid.Reposition();
        // Each shown row is given 42 units of height, e.g. five rows make the widget 210 high.
        attrWeight.height = count1 * 42;
        attrWeight.Update();
    }

    /// <summary>
    /// Returns true only if every cost is held in full, stopping at the first shortfall; an empty
    /// list gives true, and a null eq passes 0 as the id.
    /// </summary>
    private bool CheckCostItem(List<RewardStruct> costItems)
    {
        bool flag = true;
        for (int i = 0; i < costItems.Count; i++)
        {
            RewardStruct item = costItems[i];
            int count = ItemMgr.GetConsumeCount(item.ItemType, item.ItemID, eq != null ? eq.sId : 0);
            if (count < item.count)
            {
                flag = false;
                break;
            }
        }
        return flag;
    }

    /// <summary>
    /// Builds the first rows from the current attributes, pairing each value now with its value
    /// after the next refine. Only positions below refEquip.AttributeType.Count take the next
    /// level's value, or 0 if that list is shorter or the item is at max. Later positions show the
    /// same value on both sides. It then adds one per-level-gain row per AttributeType entry. For
    /// example, two attribute types and three current attributes give 3 + 2 = 5 rows.
    /// </summary>
    private List<AttrShowInfo> GetAttrShowInfoList(EquipInfo eq)
    {
        List<AttrShowInfo> attrList = new List<AttrShowInfo>();
        if (eq == null)
        {
            return attrList;
        }
        List<EquipAttr> before = eq.GetCurAttrsList();
        List<float> upBefore = eq.GetUpValue(eq.curRefineId);
        List<EquipAttr> after = new List<EquipAttr>();
        List<float> upAfter = new List<float>();
        int nextId = eq.GetNextRefineId();
        bool isMaxLevel = nextId == -1;
        if (!isMaxLevel)
        {
            after = eq.GetAttrsList(nextId);
            upAfter = eq.GetUpValue(nextId);
        }
        for (int i = 0; i < before.Count; i++)
        {
            string spriteName = GeneralDefine.GetPropName(before[i].buffType);
            int val1, val2;
            val1 = val2 = 0;
            if (i < eq.refEquip.AttributeType.Count)
            {
                val1 = before[i].AttrValue;
                if (i < after.Count)
                {
                    val2 = after[i].AttrValue;
                }
            }
            else
            {
                val1 = before[i].AttrValue;
                val2 = val1;
            }
            attrList.Add(new AttrShowInfo(spriteName, val1, val2, isMaxLevel));
        }
        for (int i = 0; i < eq.refEquip.AttributeType.Count; i++)
        {
            BuffType type = eq.refEquip.AttributeType[i];
            string title = RefLanguage.GetLang("RefineAddPerLevel", GeneralDefine.GetPropName(type));
            // upBefore is read by AttributeType position, so it must hold at least as many entries
            // as there are attribute types.
            float val1 = upBefore[i];
            float val2 = i < upAfter.Count ? upAfter[i] : 0;
            attrList.Add(new AttrShowInfo(title, val1, val2, isMaxLevel));
        }
        return attrList;
    }

    /// <summary>
    /// Only sends the request; the view changes when S1112_RefineEquip handles the reply.
    /// </summary>
    private void OnRefineEquip()
    {
        if (eq == null)
        {
            return;
        }
        PluginSingleton<ItemMgr>.Instance.Send_C1112_RefineEquip(eq.sId);
    }

    /// <summary>
    /// On a successful reply for the shown equipment, it shades the UI and plays the refine effect
    /// at the equipment view. Unshading, refreshing and the max-level check wait until the effect
    /// finishes. Any other result, or a reply for another item, refreshes at once.
    /// </summary>
    private void S1112_RefineEquip(NetworkPacket _msg)
    {
        S_RefineEquip.data packet = _msg.GetPacketData<S_RefineEquip.data>();
        if (packet.result == GeneralErrorResult.RefineSuccess && eqSId == packet.sid)
        {
            UIEffectControl.Instance.ShadeNGUI(true);
            UINormalEffect effect = UINormalEffect.BeginEffect(this, refine_effect_name, effectPlaceGo, 0f, 1f, true);
            EventDelegate.Add(effect.OnFinished, () =>
            {
                UIEffectControl.Instance.ShadeNGUI(false);

                EquipInfo info = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(packet.sid);
                if (info == null)
                {
                    Debug.LogError("eq == null");
                    return;
                }
                Refresh();
                // Once the item has no next refine level, this window closes and a MiniBagShow
                // message is sent with the equipment info.
                if (info.GetNextRefineId() == -1)
                {
                    Close();
                    WinMsg.SendMsg(WinMsgType.MiniBagShow, new object[] { "EquipRedEquipWindow", info });
                }
            });
        }
        else
        {
            Refresh();
        }
    }

    private void OnUpdateItem(object[] objs)
    {
        Refresh();
    }
}

/// <summary>
/// One attribute row: its title, the value before and after the next refine, and whether the item
/// is at max level, which hides the arrow and the after value.
/// </summary>
public class AttrShowInfo
{
    public string title;
    public float from;
    public float to;
    public bool reachMax;
    public AttrShowInfo(string title, float from, float to, bool _reach)
    {
        this.title = title;
        this.from = from;
        this.to = to;
        this.reachMax = _reach;
    }
}

public class RefineAttrGroup : UIGroup
{
    public UILabelEx attrName;
    public UILabelEx attrBefore;
    public UILabelEx attrAfter;
    public UISprite sptArrow;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        attrName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        attrBefore = _parent.GetChildControl<UILabelEx>("Lbl_Before");
        attrAfter = _parent.GetChildControl<UILabelEx>("Lbl_After");
        sptArrow = _parent.GetChildControl<UISprite>("Spt_Arrow");
    }

    /// <summary>
    /// Passing null hides the row.
    /// </summary>
    public void SetGroup(AttrShowInfo _info)
    {
        parent.SetActive(_info != null);
        if (_info == null)
        {
            return;
        }
        attrName.text = _info.title;
        // Whole numbers show with no decimals and others with one, e.g. 12.0 shows "12" and 7.46
        // shows "7.5".
        attrBefore.text = _info.from - (int)_info.from == 0 ? ((int)_info.from).ToString() : _info.from.ToString("0.0");
        attrAfter.text = _info.to - (int)_info.to == 0 ? ((int)_info.to).ToString() : _info.to.ToString("0.0");
        sptArrow.gameObject.SetActive(!_info.reachMax);
        attrAfter.gameObject.SetActive(!_info.reachMax);
    }
}
