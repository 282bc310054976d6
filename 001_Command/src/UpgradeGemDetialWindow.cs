/*
 * Shows a window comparing a gem at its current level with its next level. OpenWindow stores the
 * gem and opens the window, and OnOpen calls RefreshWindow. RefreshWindow fills the "before"
 * detail and, when GetNextLevel returns a gem, the "after" detail; otherwise it hides the after
 * column. Each UIGemDetail builds rows lazily by cloning three static templates under its table: a
 * title, a heading per attribute group, and a row per attribute. It reuses rows across calls,
 * names them with zero-padded indexes and sizes its background from their measured heights.
 * OnClose hides the rows of both details.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeGemDetialWindow : BaseWindowWrapper<UpgradeGemDetialWindow>
{
    private Transform container;
    private UIGrid uiGrid;

    /// <summary>
    /// Static so the nested UIGemDetail can clone them; OnInitUIControlLogic sets them, so it must
    /// run before any SetGroupValue.
    /// </summary>
    private static GameObject GEM_NAME_TMP;
    private static GameObject GEM_ATTR_GROUP_TMP;
    private static GameObject Arena_Tmp;

    private UIGemDetail curGemDetail;
    private UIGemDetail nextGemDetail;
    private GameObject nextGemParent;

    private GemInfo gem;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        uiGrid = uiPrefab.GetChildControl<UIGrid>("Grid");

        GEM_NAME_TMP = uiPrefab.GetChildControl<Transform>("GO_Tmp/Prefab_Title").gameObject;
        GEM_ATTR_GROUP_TMP = uiPrefab.GetChildControl<Transform>("GO_Tmp/Prefab_Effect").gameObject;
        Arena_Tmp = uiPrefab.GetChildControl<Transform>("GO_Tmp/Prefab_Type").gameObject;

        curGemDetail = new UIGemDetail();
        curGemDetail.InitGroup(uiPrefab.GetChildControl<Transform>("Grid/Before/Container").gameObject);

        nextGemDetail = new UIGemDetail();
        // Set before InitGroup; it makes this detail draw attribute text in green instead of
        // white.
        nextGemDetail.isNextGem = true;
        nextGemDetail.InitGroup(uiPrefab.GetChildControl<Transform>("Grid/After/Container").gameObject);
        nextGemParent = uiPrefab.GetChildControl<Transform>("Grid/After").gameObject;
    }

    #region OnOpen
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshWindow();
    }

    protected override void OnClose()
    {
        base.OnClose();

        if (curGemDetail != null)
            curGemDetail.Clear();

        if (nextGemDetail != null)
            nextGemDetail.Clear();
    }

    public void OpenWindow(GemInfo _gem)
    {
        // A null gem is ignored: the window stays closed and the previous gem is kept.
        if (_gem == null)
            return;

        gem = _gem;
        Open();
    }


    private void RefreshWindow()
    {
        if (gem == null)
            return;

        curGemDetail.SetGroupValue(gem);

        GemInfo nextLevelGem = gem.GetNextLevel();
        // At the highest level GetNextLevel returns null, and the whole after column is hidden.
        nextGemParent.gameObject.SetActive(nextLevelGem != null ? true : false);
        if (nextLevelGem != null)
        {
            nextGemDetail.SetGroupValue(nextLevelGem);
        }

        uiGrid.repositionNow = true;
    }

    #endregion

    public class UIGemDetail : UIGroup
    {
        public UISprite tipsBg;
        public UITable uiTable;

        public GemTitleGroup gemName;
        public List<GemArenaGroup> arenaList = new List<GemArenaGroup>();
        /// <summary>
        /// Keyed by attribute-group index, starting at 0 and added in order; each list of rows is
        /// kept and reused across calls.
        /// </summary>
        public Dictionary<int, List<GemAttrBase>> arenaAttrGroupList = new Dictionary<int, List<GemAttrBase>>();

        public bool isNextGem = false;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            tipsBg = _parent.GetChildControl<UISprite>("Spt_Bg");
            uiTable = _parent.GetChildControl<UITable>("Effect");

            if (uiTable != null)
            {
                uiTable.sorting = UITable.Sorting.Custom;
            }
        }

        public void SetGroupValue(GemInfo gem)
        {
            if (gem == null)
            {
                // A null gem hides every row instead of building any.
                Clear();
                return;
            }

            // Running total of the measured heights of the rows shown, used to size the
            // background.
            float height = 0;

            if (gemName == null)
            {
                gemName = new GemTitleGroup();
                gemName.InitGroup(NGUITools.AddChild(uiTable.gameObject, UpgradeGemDetialWindow.GEM_NAME_TMP));
            }

            gemName.parent.SetActive(true);
            int nIndex = 0;
            string gemNameStr = string.Format("{0}{1}[-]", gem.refData.GetNameColor(), gem.refData.GetName());
            gemName.SetGroup(gemNameStr, "[FFFFFF]");
            // The zero-padded name follows build order: the title is "00000000", the first heading
            // "00000001", and its attributes "00000002" onward.
            gemName.parent.name = nIndex.ToString("D8");
            nIndex++;

            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(gemName.parent.transform);
            height += bounds.size.y;

            List<GemViewAttr> arenaViewAttrs = gem.refData.GetAllViewAttr();

            for (int i = 0; i < arenaViewAttrs.Count; i++)
            {
                GemViewAttr arenaAttr = arenaViewAttrs[i];
                if (i >= arenaList.Count)
                {
                    GemArenaGroup arenaTitle = new GemArenaGroup();
                    arenaTitle.InitGroup(NGUITools.AddChild(uiTable.gameObject, UpgradeGemDetialWindow.Arena_Tmp));
                    arenaList.Add(arenaTitle);
                }

                arenaList[i].parent.SetActive(true);
                // Heading text comes from the language key ElementPointType_0, _1 and so on,
                // chosen by position, not from the GemViewAttr data.
                string arenaName = string.Format("ElementPointType_{0}", i);
                arenaList[i].SetGroup(RefLanguage.GetLang(arenaName));
                arenaList[i].parent.name = nIndex.ToString("D8");
                nIndex++;

                bounds = NGUIMath.CalculateRelativeWidgetBounds(arenaList[i].parent.transform);
                height += bounds.size.y;

                if (!arenaAttrGroupList.ContainsKey(i))
                {
                    arenaAttrGroupList[i] = new List<GemAttrBase>();
                }

                List<AttrInfo> attrInfos = arenaAttr.attrs;
                List<GemAttrBase> attrGroups = arenaAttrGroupList[i];

                for (int j = 0; j < attrInfos.Count; j++)
                {
                    if (j >= attrGroups.Count)
                    {
                        GemAttrGroup attrGroup = new GemAttrGroup();
                        attrGroup.InitGroup(NGUITools.AddChild(uiTable.gameObject, UpgradeGemDetialWindow.GEM_ATTR_GROUP_TMP));
                        attrGroups.Add(attrGroup);
                    }

                    attrGroups[j].parent.SetActive(true);
                    // Next-level attribute values use the green color, current-level ones white.
                    string desColor = isNextGem ? PluginSingleton<GeneralDefine>.Instance.GreenColor : PluginSingleton<GeneralDefine>.Instance.WhiteColor;
                    attrGroups[j].SetGroup(attrInfos[j], desColor);
                    attrGroups[j].parent.name = nIndex.ToString("D8");
                    nIndex++;

                    bounds = NGUIMath.CalculateRelativeWidgetBounds(attrGroups[j].parent.transform);
                    height += bounds.size.y;
                }

                // Hides attribute rows left over from a gem with more attributes in this group.
                for (int j = attrInfos.Count; j < attrGroups.Count; j++)
                {
                    attrGroups[j].parent.SetActive(false);
                }
            }    

            uiTable.repositionNow = true;
            // The background is 50 units taller than the summed rows; for example, heights of 30,
            // 24, 20 and 20 total 94, giving a height of 144.
            tipsBg.height = (int)height + 50;
            tipsBg.Update();
        }

        public void Clear()
        {
            if (gemName != null)
                gemName.parent.SetActive(false);

            for (int i = 0; i < arenaList.Count; i++)
            {
                arenaList[i].parent.SetActive(false);
            }

            // Reads keys 0 to Count − 1, which matches because SetGroupValue adds keys
            // consecutively from 0.
            for (int i = 0; i < arenaAttrGroupList.Count; i++)
            {
                List<GemAttrBase> attrGroups = arenaAttrGroupList[i];
                for (int j = 0; j < attrGroups.Count; j++)
                {
                    attrGroups[j].parent.SetActive(false);
                }
            }
        }
    }
}
