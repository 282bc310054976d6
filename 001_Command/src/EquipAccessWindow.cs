/*
 * Shows one piece of equipment: its name, up to two base attributes with upgrade text, owned chips
 * against chips needed, its fate panel and a scrolling list of ways to obtain it. Callers pass
 * either the equipment or its chip to an OpenTheWindow overload, which fills both fields and then
 * opens the window. OnOpen then calls RefreshWnd, which reads those fields. The merge button
 * closes this window and opens BagMergeWindow. The obtain-route rows (ProduceProxy) are kept in
 * approachList and reused on later refreshes.
 */
using UnityEngine;
using core;
using System.Collections.Generic;
using c2g;
using CrystalNetClient;


public class EquipAccessWindow : BaseWindowWrapper<EquipAccessWindow>
{
    UILabelEx equipName;
    UILabelEx alreadyHas;

    private BagItemGroup itemGroup;

    private UIButton btnMerge;

    private UIScrollViewEx scrollView;
    private UITable approachTable;
    private UIPanel approachPanel;
    private GameObject  approachPrefab;

    private UIToggle fateTog;
    //------Fate-------------------
    private TweenPosition tpContainInfo;
    private TweenPosition tpContainFate;
    private TweenAlpha taContainFate;
    private RefEquipInfo equip;
    private RefEquipChip equipChip;
    /// <summary>
    /// Both label arrays hold exactly two slots, matching the two attribute rows found during
    /// initialisation.
    /// </summary>
    private UILabelEx[] nextLvAddAttrLable = new UILabelEx[2];//装备强化加的属性
    private UILabelEx[] lblBouns = new UILabelEx[2];//装备基础的属性
    /// <summary>
    /// Rows currently shown in the obtain-route table. RefreshWnd reuses them in order, creates
    /// more when needed and destroys any left over.
    /// </summary>
    private List<ProduceProxy> approachList = new List<ProduceProxy>();
    private EquipFateUI fateGroup = new EquipFateUI();
    public EquipAccessWindow()
        : base()
    { 
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        equipName = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_Name");
        alreadyHas = uiPrefab.GetChildControl<UILabelEx>("Container_Info/Lbl_Own");
        btnMerge = uiPrefab.GetChildControl<UIButton>("Container_Info/Btn_Sure");

        EventDelegate.Add(btnMerge.onClick, OpenMerge);
        itemGroup = new BagItemGroup();
        itemGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Info/Prefab_Item").gameObject);

        for (int i = 0; i < 2; i++)
        {
            // Builds the paths Lbl_Add1 and Lbl_Add2. Each upgrade label is the Lbl_Name child of
            // its attribute label.
            lblBouns[i] = uiPrefab.gameObject.GetChildControl<UILabelEx>(string.Format("Container_Info/GoodsNatureAdd/Lbl_Add{0}", (i + 1)));
            nextLvAddAttrLable[i] = lblBouns[i].gameObject.GetChildControl<UILabelEx>("Lbl_Name");
        }

        approachPrefab = uiPrefab.GetChildControl<Transform>("Container_Info/UISv_Activity/Panel/ActivityOne").gameObject;

        approachTable = uiPrefab.GetChildControl<UITable>("Container_Info/UISv_Activity/Panel/UITable");
        approachPanel = uiPrefab.GetChildControl<UIPanel>("Container_Info/UISv_Activity/Panel");
        scrollView = uiPrefab.GetChildControl<UIScrollViewEx>("Container_Info/UISv_Activity/Panel");

        //--------Fate------
        fateGroup.OnInit(uiPrefab.GetChildControl<Transform>("Container_Fate").gameObject);
        subUIPanels.Add(fateGroup.panel);
        subUIPanels.Add(approachPanel);
        tpContainInfo = uiPrefab.GetChildControl<TweenPosition>("Container_Info");
        tpContainFate = uiPrefab.GetChildControl<TweenPosition>("Container_Fate");
        taContainFate = uiPrefab.GetChildControl<TweenAlpha>("Container_Fate");
       
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshWnd();
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        // Plays the info and fate tweens backwards on close, so the next opening starts from their
        // initial pose.
        ReserveViewFate();
    }

    /// <summary>
    /// A null argument does nothing and the window is not opened. Both fields are set before Open
    /// so that RefreshWnd sees them.
    /// </summary>
    public void OpenTheWindow(RefEquipInfo _refEquip)
    {
        if (_refEquip == null)
            return;
        this.equip = _refEquip;
        equipChip = RefEquipChip.GetEquipChipByEquipId(_refEquip.EquipId);
        BaseWindowWrapper<EquipAccessWindow>.Open();
    }

    public void OpenTheWindow(RefEquipChip _eqiupChip)
    {
        if (_eqiupChip == null)
            return;
        this.equipChip = _eqiupChip;
        equip = RefEquipInfo.GetRefEquip(_eqiupChip.EquipID);
        BaseWindowWrapper<EquipAccessWindow>.Open();
    }

    private void RefreshWnd()
    {
        equipName.text = GameMessage.GetLang(equip.Name);
        // Merge stays disabled unless a chip record exists and enough chips are owned. For
        // example, 8 of 10 leaves it disabled and 10 of 10 enables it.
        btnMerge.isEnabled = false;
        RefEquipChip refChip = null;
        RefEquipChip.equipChip.TryGetValue(equip.EquipId, out refChip);

        int count = 0, big = 0;
        if (refChip != null)
        {
            count = PluginSingleton<ItemMgr>.Instance.GetEquipChipCount(equip.EquipId);
            big = refChip.ChipCount;
            btnMerge.isEnabled = count >= big;
        }

        int i = 0, big_count = equip.AttributeType.Count;
        // With one attribute, row 0 is filled and row 1 is hidden. BaseValue is cast to int, so a
        // value of 12.7 shows as 12.
        for (; i < 2; i++)
        {
            NGUITools.SetActive(lblBouns[i].gameObject, i < big_count);
            if (i >= big_count)
                continue;


            BuffType type = equip.AttributeType[i];
            int value = (int)equip.BaseValue[i];
            lblBouns[i].text = string.Format("{0}+{1}", GeneralDefine.GetPropName(type), value);
            NGUITools.SetActive(nextLvAddAttrLable[i].gameObject, i < big_count);
            nextLvAddAttrLable[i].text = string.Format(GameMessage.GetLang("$EquipLvUpTip"), equip.UpValue[i]);
        }

        // This count is looked up by the chip's own ID through ItemMgr.GetItemCount, while the
        // merge check above uses GetEquipChipCount with the equipment id.
        int equipChipCount = equipChip != null ? ItemMgr.GetItemCount(PrizeType.Equipchip, equipChip.ID) : 0;
        int targetCount = 0;
        if (refChip != null)
        {
            targetCount = refChip.ChipCount;
        }
        else
        {
            UnityEngine.Debug.LogError("该装备没有碎片");
        }
        // Colour rule with a target of 10: 0 owned shows red, 1 to 10 show uncoloured, and 12
        // shows green.
        string str = equipChipCount > 0 ? equipChipCount > targetCount ? GameMessage.GetLang("$OwnChipNum", string.Format("[00FF00]{0}[-]", equipChipCount), targetCount) : GameMessage.GetLang("$OwnChipNum", equipChipCount, targetCount) : GameMessage.GetLang("$OwnChipNum", string.Format("[FF0000]{0}[-]", equipChipCount), targetCount);
        alreadyHas.text = str;
        fateGroup.SetData(equip.EquipId);

        // The icon is drawn with count 0 and its number label is hidden.
        itemGroup.SetGroupValue(new RewardStruct(PrizeType.Equip, equip.EquipId, 0),false);
        itemGroup.itemNumber.gameObject.SetActive(false);

        scrollView.ResetPosition();
        // All rows are hidden first, so the early returns below leave an empty route list.
        foreach (ProduceProxy var in approachList)
        {
            var.go.SetActive(false);
        }
        RefUniformItem refItem = RefUniformItem.GetRef(PrizeType.Equip, equip.EquipId, true);
        if (refItem == null)
        {
            return;
        }
        if (refItem.ProduceIdList.Count == 0)
        {
            return;
        }
        // Example: with 3 existing rows and 2 produce ids, two rows are reused and the third is
        // destroyed. With 1 row and 3 ids, one row is reused and two are created through
        // AddApproach.
        List<ProduceProxy> list = new List<ProduceProxy>(approachList);
        approachList.Clear();

        int p = 0,
            count_num = list.Count;
        foreach (int produceId in refItem.ProduceIdList)
        {
            if (count_num > p)
            {
                ProduceProxy proxy = list[p];
                proxy.SetData(produceId, refItem);
                approachList.Add(proxy);
            }
            else
            {
                AddApproach(produceId, refItem);
            }
            ++p;
        }
        for (int j = p; j < count_num; j++)
        {
            ProduceProxy proxy = list[j];
            UnityEngine.UnityEngineExtends.Destroy(proxy.go);
        }

        // Asks the table to lay its rows out again after rows were added or removed.
        approachTable.repositionNow = true;
        
    }

    public void AddApproach(int produceId, RefUniformItem _uniformItem)
    {
        // Clones the route-row prefab under the table, fills it, and appends it to approachList.
        GameObject go = NGUITools.AddChild(approachTable.gameObject, approachPrefab);
        ProduceProxy proxy = new ProduceProxy(go);
        proxy.SetData(produceId, _uniformItem);
        approachTable.repositionNow = true;
        approachList.Add(proxy); 
        
    }

    private void ReserveViewFate()
    {
        tpContainInfo.PlayReverse();
        tpContainFate.PlayReverse();
        taContainFate.PlayReverse();
    }

    void OpenMerge()
    {
        // The window is closed before the merge window opens. The merge data is keyed by EquipId
        // and carries the owned chip count.
        DoClose();
        if (equip != null)
        {
            BaseWindowWrapper<BagMergeWindow>.Open();
            BaseWindowWrapper<BagMergeWindow>.instance.SetData(new RewardStruct(PrizeType.Equipchip, equip.EquipId, PluginSingleton<ItemMgr>.Instance.GetEquipChipCount(equip.EquipId)));
        }
    }
}
