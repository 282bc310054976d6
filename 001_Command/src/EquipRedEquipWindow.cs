/*
 * Lets the player convert an equipment item at refine level 5 into its linked red form. OpenWindow
 * stores the item, and OnOpen fills TransformGroup with the before and after equipment, the cost
 * items and the attribute changes, while SuccessGroup stays hidden. The transform button sends a
 * request. The reply handler and an item-update listener are registered in OnPreOpen and removed
 * in OnPreClose. A failed reply refreshes the transform view. A successful reply plays an effect
 * in a coroutine, then hides TransformGroup and shows SuccessGroup with the converted item. Static
 * fields hold the effect anchor and the cost-row template set during init.
 */
using c2g;
using core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EquipRedEquipWindow : BaseWindowWrapper<EquipRedEquipWindow>
{
    /// <summary>
    /// Static and assigned in OnInitUIControlLogic. TransformGroup reads CostItemTmp when it adds
    /// cost rows, so init must run before any SetGroupValue call that needs new rows.
    /// </summary>
    static GameObject effectPlaceGo;
    static string refine_effect_name = "UI_EquipRed";
    static string success_effect_name = "UI_Conversion";
    static GameObject CostItemTmp;

    /// <summary>
    /// Set only by OpenWindow. OnOpen, OnTransform, OnUpdateItem and the failure path of the reply
    /// handler all read it.
    /// </summary>
    EquipInfo equip;

    private TransformGroup transformGroup = new TransformGroup();
    private SuccessGroup successGroup = new SuccessGroup();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        UIButtonEx close = uiPrefab.GetChildControl<UIButtonEx>("RedEquip/Btn_Close");
        EventDelegate.Set(close.onClick, Close);

        effectPlaceGo = uiPrefab.GetChildControl<Transform>("EffectPlace").gameObject;
        CostItemTmp = uiPrefab.GetChildControl<Transform>("RedEquip/UISv_Cost/Prefab_Item").gameObject;

        transformGroup.InitGroup(uiPrefab.GetChildControl<Transform>("RedEquip").gameObject);
        subUIPanels.Add(transformGroup.costPanel);
        EventDelegate.Set(transformGroup.btnTransform.onClick, OnTransform);

        successGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Success").gameObject);
        // Passing null deactivates the success panel, so it starts hidden.
        successGroup.SetGroupValue(null);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);

        // Registered here and removed in OnPreClose, so replies are handled only while the window
        // is open.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 19, S1113_RedEquip, false);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 19, S1113_RedEquip);

        // Stops effects started on uiPrefab, including the success effect from PlayerEffect.
        UIWidgetEffect.StopEffect(uiPrefab);
    }


    protected override void OnOpen()
    {
        base.OnOpen();

        // Every open shows the transform view and hides the success view, which resets the window
        // after an earlier conversion.
        transformGroup.SetGroupValue(equip);
        successGroup.SetGroupValue(null);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public void OpenWindow(EquipInfo eq)
    {
        //装备精炼到5星 会给玩家弹出“是否将此装备转化为真红装？”
        if (eq == null || eq.refineLevel != 5)
            return;

        equip = eq;
        DoOpen();
    }

    void OnTransform()
    {
        if (equip == null)
            return;

        // Only sends the request; the UI changes when the reply reaches S1113_RedEquip.
        ItemMgr.Instance.Send_C1113_RedEquip(equip.sId);

    }

    void OnUpdateItem(object[] objs)
    {
        // objs[0] is cast to PrizeType; only equipment updates refresh the view, for example after
        // cost items change.
        PrizeType type = (PrizeType)objs[0];
        if (type == PrizeType.Equip)
        {
            transformGroup.SetGroupValue(equip);
        }
    }

    void S1113_RedEquip(CrystalNetClient.NetworkPacket _msg)
    {
        S_RedEquip.data data = _msg.GetPacketData<S_RedEquip.data>();

        if (data.result != core.ProtoEnum.GeneralErrorResult.SUCCESS)
        {
            // On failure, the stored item is passed in again; SetGroupValue re-reads it from
            // ItemMgr, so held counts and button state match the current inventory.
            transformGroup.SetGroupValue(equip);
            return;
        }

        // Looks up the item named in the reply, which is then shown as the converted result.
        EquipInfo eq = ItemMgr.Instance.GetEquipInfo(data.sid);
        if (eq == null)
            return;

        // Runs as a coroutine on uiWindow so the effect can wait before the panels are swapped.
        uiWindow.StartCoroutine(PlayerEffect(eq));
    }
    IEnumerator PlayerEffect(EquipInfo eq)
    {
        if (eq == null) yield break;

        UIEffectControl.Instance.ShadeNGUI(true);
        UINormalEffect effect = UINormalEffect.BeginEffect(this, refine_effect_name, effectPlaceGo, 0.0f, 3.0f, true);
        // Screen shading starts above and is turned off only through the effect's finish callback.
        EventDelegate.Add(effect.OnFinished, delegate() { UIEffectControl.Instance.ShadeNGUI(false); });
        effect.ForceBringToFront(10);

        // The panels are swapped 1.2 seconds after the effect begins.
        yield return new WaitForSeconds(1.2f);

        transformGroup.SetGroupValue(null);
        successGroup.SetGroupValue(eq);
        UIWidgetEffect.BeginEffect(this, success_effect_name, uiPrefab, false);
    }

    /// <summary>
    /// Equipment slot view that adds a refine-level sprite and a name label to EquipViewBase.
    /// </summary>
    public class EquipGroup : EquipViewBase
    {
        public UISprite sptRefineLvl;
        public UILabelEx lblName;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            sptRefineLvl = parent.GetChildControl<UISprite>("Spt_Refine");
            sptRefineLvl.gameObject.SetActive(true);
            lblName = parent.GetChildControl<UILabelEx>("Lbl_Name");
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
            RefIcon.SetSprite(sptRefineLvl, string.Empty);
            lblName.text = string.Empty;
        }

        public override void SetGroupValue(EquipInfo _equip)
        {
            base.SetGroupValue(_equip);

            if (_equip == null)
                return;

            // Refine level 0 clears the sprite, so the red preview, built with level 0, shows no
            // refine icon.
            RefIcon.SetSprite(sptRefineLvl, _equip.refineLevel == 0 ? string.Empty : GeneralDefine.GetRefineLevelIcon(_equip.refineLevel));
            lblName.text = _equip.refEquip.GetName();
        }

    }

    /// <summary>
    /// Before-and-after view: the current item, its red counterpart, the cost rows and up to six
    /// attribute rows.
    /// </summary>
    public class TransformGroup : UIGroup
    {
        public UIWidget attrWeight;
        public EquipGroup origEqGroup;
        public EquipGroup redEqGroup;
        public UIGrid attrGrid;
        public UIPanel costPanel;
        public UIGrid costGrid;
        public UIButtonEx btnTransform;

        public List<RefineAttrGroup> attrGroupList = new List<RefineAttrGroup>();
        public List<ItemGroup> costGroupList = new List<ItemGroup>();
        /// <summary>
        /// Holds the item as re-read from ItemMgr in SetGroupValue; GetAttrShowInfoList takes the
        /// ConnectionID from this field.
        /// </summary>
        public EquipInfo equip = null;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            attrGroupList.Clear();
            costGroupList.Clear();

            origEqGroup = new EquipGroup();
            origEqGroup.InitGroup(_parent.GetChildControl<Transform>("Equip").gameObject);

            redEqGroup = new EquipGroup();
            redEqGroup.InitGroup(_parent.GetChildControl<Transform>("RedEquip").gameObject);

            GameObject effect = _parent.GetChildControl<Transform>("Info/Effect").gameObject;
            attrWeight = effect.GetComponent<UIWidget>();

            btnTransform = _parent.GetChildControl<UIButtonEx>("Btn_Exchange");

            costPanel = _parent.GetChildControl<UIPanel>("UISv_Cost/Panel");
            costGrid = _parent.GetChildControl<UIGrid>("UISv_Cost/Panel/UIGrid");

            // Exactly six attribute rows, found by path as Prefab_Effect1 to Prefab_Effect6, each
            // hidden by SetGroup(null).
            for (int i = 0; i < 6; i++)
            {
                RefineAttrGroup proxy = new RefineAttrGroup();

                string path = string.Format("Info/Effect/Prefab_Effect{0}", (i + 1));
                proxy.InitGroup(_parent.GetChildControl<Transform>(path).gameObject);
                proxy.SetGroup(null);
                attrGroupList.Add(proxy);
            }
            attrGrid = _parent.GetChildControl<UIGrid>("Info/Effect");
            if (attrGrid != null)
                attrGrid.sorting = UIGrid.Sorting.Custom;
        }

        public void SetGroupValue(EquipInfo _equip)
        {
            // Null hides the whole group and stops.
            parent.gameObject.SetActive(_equip != null);

            if (_equip == null)
                return;

            //刷新数据
            equip = ItemMgr.Instance.GetEquipInfo(_equip.sId);
            // If ItemMgr no longer has the item, the method stops and leaves the previous contents
            // on screen.
            if (equip == null)
                return;

            origEqGroup.SetGroupValue(equip);

            //找出改变后的装备
            RefEquipInfo refRed = RefEquipInfo.GetRefEquip(equip.refEquip.ConnectionID);
            if (refRed != null)
            {
                // The preview is the result of Clone with the linked RefEquipInfo swapped in and
                // the refine level reset to 0.
                EquipInfo eq = equip.Clone();
                eq.refEquip = refRed;
                //移除精炼等级
                eq.refineLevel = 0;
                redEqGroup.SetGroupValue(eq);
            }
            else
            {
                Debug.Log("找不到RefEquipInfo, ConnectionID: " + equip.refEquip.ConnectionID);
            }

            //改变后装备的消耗材料
            List<RewardStruct> costItems = new List<RewardStruct>();
            // If no refine data is found, costItems stays empty, so CheckCostItem returns true and
            // every cost row is hidden.
            RefEquipRefine refeqr = RefEquipRefine.GetRef(equip.refEquip.RaiseToRedID);
            if (refeqr != null)
            {
                costItems = refeqr.GetCostItems();
            }
            else
            {
                Debug.Log("找不到转化到红装的数据,  RaiseToRedID：  " + equip.refEquip.RaiseToRedID);
            }

            //检查消耗材料是否足够
            btnTransform.isEnabled = CheckCostItem(equip, costItems);

            for (int i = 0; i < costItems.Count; i++)
            {
                //节点不够，则往下添加
                if (i >= costGroupList.Count)
                {
                    ItemGroup proxy = new ItemGroup();
                    proxy.InitGroup(NGUITools.AddChild(costGrid.gameObject, CostItemTmp));
                    costGroupList.Add(proxy);
                }
                RewardStruct item = costItems[i];
                costGroupList[i].parent.SetActive(true);
                // Row names are the zero-padded index, for example 3 becomes "00000003".
                costGroupList[i].parent.name = i.ToString("D8");
                costGroupList[i].SetGroupValue(item, false);
                costGroupList[i].UseItemTips( UIWidget.Pivot.Center);


                // The count turns red when the player holds less than required, for example 3 held
                // against 5 needed.
                int count = ItemMgr.GetConsumeCount(item.ItemType, item.ItemID, equip.sId);
                costGroupList[i].itemNumber.color = count >= item.count ? Color.white : Color.red;
            }
            //隐藏掉后面无用节点
            for (int i = costItems.Count; i < costGroupList.Count; i++)
            {
                costGroupList[i].parent.SetActive(false);
            }

            // Re-lays out the grid after rows were shown or hidden above.
            costGrid.Reposition();



            //设置属性变化
            List<AttrShowInfo> lstAttr = GetAttrShowInfoList(equip);
            int attrCount = lstAttr.Count;
            for (int i = 0; i < attrCount; i++)
            {
                attrGroupList[i].SetGroup(lstAttr[i]);
                attrGroupList[i].parent.name = i.ToString("D4");
            }

            //隐藏无用属性节点
            for (int i = lstAttr.Count; i < attrGroupList.Count; i++)
                attrGroupList[i].SetGroup(null);
            attrGrid.Reposition();
            // 42 units of height per shown attribute row, for example 4 rows give 168.
            attrWeight.height = attrCount * 42;
            attrWeight.Update();
        }

        /// <summary>
        /// Builds before/after rows: first one per current attribute, then one per refine attribute
        /// type showing the per-level gain.
        /// </summary>
        List<AttrShowInfo> GetAttrShowInfoList(EquipInfo eq)
        {
            List<AttrShowInfo> temp = new List<AttrShowInfo>();
            if (eq == null)
                return temp;

            //当前装备的属性
            List<EquipAttr> currentEqAttr = eq.GetCurAttrsList();
            //当前装备的属性 对应每个精炼等级提升的属性值
            List<float> currentEqUpValue = eq.GetUpValue(eq.curRefineId);

            //转化成红装的属性
            List<EquipAttr> attrForRedEq = new List<EquipAttr>();
            List<float> upValueForRedEq = new List<float>();

            RefEquipInfo refRed = RefEquipInfo.GetRefEquip(equip.refEquip.ConnectionID);
            // With no linked red data the list is empty, so every attribute row is hidden and the
            // area height becomes 0.
            if (refRed == null)
                return temp;
            EquipInfo eq1 = eq.Clone();
            eq1.refEquip = refRed;
            eq1.refineLevel = 0;
            attrForRedEq = eq1.GetCurAttrsList();
            upValueForRedEq = refRed.UpValue;

            for (int i = 0; i < currentEqAttr.Count; i++)
            {
                string AttrType = GeneralDefine.GetPropName(currentEqAttr[i].buffType);

                int beforeValue = 0;
                int afterValue = 0;
                // The first AttributeType.Count attributes take their after value from the red
                // form at the same index, or 0 if the red form has fewer. Later attributes keep
                // their value. Example: with 2 types and 3 attributes, index 2 shows the same
                // value before and after.
                if (i < eq.refEquip.AttributeType.Count)
                {
                    beforeValue = currentEqAttr[i].AttrValue;

                    if (i < attrForRedEq.Count)
                        afterValue = attrForRedEq[i].AttrValue;
                }
                else
                {
                    beforeValue = currentEqAttr[i].AttrValue;
                    afterValue = beforeValue;
                }
                AttrShowInfo proxy = new AttrShowInfo(AttrType, beforeValue, afterValue, false);

                temp.Add(proxy);
            }

            //精炼属性
            for (int i = 0; i < eq.refEquip.AttributeType.Count; i++)
            {
                BuffType type = eq.refEquip.AttributeType[i];
                // currentEqUpValue is read by AttributeType index, so it needs at least that many
                // entries; missing red gains show as 0.
                float beforeValue = currentEqUpValue[i];
                float afterValue = i < upValueForRedEq.Count ? upValueForRedEq[i] : 0;
                string AttrType = RefLanguage.GetLang("RefineAddPerLevel", GeneralDefine.GetPropName(type));
                AttrShowInfo proxy = new AttrShowInfo(AttrType, beforeValue, afterValue, false);

                temp.Add(proxy);
            }

            return temp;
        }

        /// <summary>
        /// Returns false at the first item the player holds too few of. An empty list returns true,
        /// and a null equip looks counts up with sId 0.
        /// </summary>
        private bool CheckCostItem(EquipInfo equip, List<RewardStruct> costItems)
        {
            bool enough = true;
            for (int i = 0; i < costItems.Count; i++)
            {
                RewardStruct item = costItems[i];
                int count = ItemMgr.GetConsumeCount(item.ItemType, item.ItemID, equip != null ? equip.sId : 0);
                if (count < item.count)
                {
                    enough = false;
                    break;
                }
            }

            return enough;
        }
    }


    /// <summary>
    /// Result view after a conversion: the new item's icon, type, name and enhance level, plus its
    /// current attribute values, not a comparison.
    /// </summary>
    public class SuccessGroup : UIGroup
    {
        UIWidget attrWeight;
        UISprite equipType;
        UILabelEx equipName;
        UILabelEx equipLevel;
        UIGrid attrGrid;
        EquipViewGroup viewEquipUI;

        EquipInfo eq;
        List<AttrGroup> attrGroupList = new List<AttrGroup>();

        /// <summary>
        /// Inside SuccessGroup this two-string class shadows the AttrShowInfo type used by
        /// TransformGroup.
        /// </summary>
        public class AttrShowInfo
        {
            public AttrShowInfo(string _title, string _content)
            {
                title = _title;
                content = _content;
            }
            public string title;
            public string content;
        }

        public class AttrGroup : UIGroup
        {
            public UILabelEx attrName;
            public UILabelEx attrValue;

            public override void InitGroup(GameObject _parent)
            {
                base.InitGroup(_parent);

                attrName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
                attrValue = _parent.GetChildControl<UILabelEx>("Lbl_After");
            }

            public void SetGroup(EquipRedEquipWindow.SuccessGroup.AttrShowInfo info)
            {
                // Null hides the row, which is how the unused rows of the six are cleared.
                if (info == null)
                {
                    parent.gameObject.SetActive(false);
                    return;
                }

                parent.gameObject.SetActive(true);
                attrName.text = info.title;
                attrValue.text = info.content;
            }
        }

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            attrGroupList.Clear();
            viewEquipUI = new EquipViewGroup();
            viewEquipUI.InitGroup(_parent.GetChildControl<Transform>("RedEquip").gameObject);
            equipType = _parent.gameObject.GetChildControl<UISprite>("Info/Spt_Type");
            equipName = _parent.gameObject.GetChildControl<UILabelEx>("Info/Lbl_Name");
            equipLevel = _parent.gameObject.GetChildControl<UILabelEx>("Info/Lbl_Level");

            for (int i = 0; i < 6; i++)
            {
                AttrGroup proxy = new AttrGroup();

                string path = string.Format("Info/Effect/Prefab_Effect{0}", (i+1));
                proxy.InitGroup(_parent.GetChildControl<Transform>(path).gameObject);
                attrGroupList.Add(proxy);
            }
            attrGrid = _parent.GetChildControl<UIGrid>("Info/Effect");
            if (attrGrid != null)
                attrGrid.sorting = UIGrid.Sorting.Custom;

            GameObject effect = _parent.GetChildControl<Transform>("Info/Effect").gameObject;
            attrWeight = effect.GetComponent<UIWidget>();
        }

        public void SetGroupValue(EquipInfo equip)
        {
            parent.gameObject.SetActive(equip != null);

            if (equip == null)
                return;

            //刷新数据
            eq = ItemMgr.Instance.GetEquipInfo(equip.sId);
            if (eq == null)
                return;
            viewEquipUI.SetGroupValue(eq);
            RefIcon.SetSprite(equipType, GeneralDefine.GetEqTypeIconName(eq.refEquip.Index));
            equipName.text = eq.GetName();
            // Enhance level 0 shows nothing; 7 shows "+7".
            equipLevel.text = eq.enhanceLevel > 0 ? string.Format("+{0}", eq.enhanceLevel) : string.Empty;
            

            List<AttrShowInfo> lstAttr = GetAttrShowInfoList(eq);
            int attrCount = lstAttr.Count;
            for (int i = 0; i < attrCount; i++)
            {
                attrGroupList[i].SetGroup(lstAttr[i]);
                attrGroupList[i].parent.name = i.ToString("D4");
            }

            //隐藏无用属性节点
            for (int i = lstAttr.Count; i < attrGroupList.Count; i++)
                attrGroupList[i].SetGroup(null);
            attrGrid.Reposition();
            attrWeight.height = attrCount * 42;
            attrWeight.Update();
        }

        /// <summary>
        /// Same row order as in TransformGroup, but each row shows one current value as text: base
        /// attributes first, then the per-level refine gains.
        /// </summary>
        List<AttrShowInfo> GetAttrShowInfoList(EquipInfo eq)
        {
            List<AttrShowInfo> temp = new List<AttrShowInfo>();
            if (eq == null)
                return temp;

            //当前装备的属性
            List<EquipAttr> currentEqAttr = eq.GetCurAttrsList();
            //当前装备的属性 对应每个精炼等级提升的属性值
            List<float> currentEqUpValue = eq.GetUpValue(eq.curRefineId);


            for (int i = 0; i < currentEqAttr.Count; i++)
            {
                string AttrType = currentEqAttr[i].GetName();

                string value = currentEqAttr[i].AttrValue.ToString();
               
                AttrShowInfo proxy = new AttrShowInfo(AttrType, value);
                temp.Add(proxy);
            }

            for (int i = 0; i < eq.refEquip.AttributeType.Count; i++)
            {
                BuffType type = eq.refEquip.AttributeType[i];
                string AttrType = RefLanguage.GetLang("RefineAddPerLevel", GeneralDefine.GetPropName(type));
                // Indexed by AttributeType position, so the up-value list must be at least that
                // long.
                string value = currentEqUpValue[i].ToString();
                AttrShowInfo proxy = new AttrShowInfo(AttrType, value);

                temp.Add(proxy);
            }

            return temp;
        }
    }
}
