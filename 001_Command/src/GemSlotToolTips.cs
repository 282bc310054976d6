/*
 * Builds and places one reusable gem tooltip. The prefab is created once under the window manager,
 * and its title, attribute, spacer and element-type rows are cloned from hidden template children
 * and pooled across calls. ShowGemTips fills an original section, with one gem's stats or the
 * summed stats of many, and a current-gem section, with attributes grouped per element slot. Each
 * row gets an increasing eight-digit name so the table's alphabetic sort keeps insertion order.
 * The summed row heights size the background; the tip is then placed at a pivot of the parent and
 * clamped inside the panel view.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class GemSlotToolTips : Singleton<GemSlotToolTips>
{
    /// <summary>
    /// Null until InitWidget succeeds; ShowGemTips and HideToolTips call InitWidget whenever it is
    /// still null.
    /// </summary>
    GameObject gemTip = null;
    Transform container = null;
    UISprite tipsBg = null;
    TweenAlpha tweenTip = null;
    /// <summary>
    /// Templates hidden in InitWidget; every pooled row is a clone of one of these four.
    /// </summary>
    GameObject GEM_NAME_TMP = null;
    GameObject GEM_ATTR_GROUP_TMP = null;
    GameObject Space_Tmp = null;
    GameObject Arena_Tmp = null;
    UITable uiTable = null;
    /// <summary>
    /// Pooled rows of the original section; pools only grow, and rows beyond what a call needs are
    /// deactivated.
    /// </summary>
    GemTitleGroup origGemName = null;
    List<GemAttrBase> origAttrGroupList = new List<GemAttrBase>();
    GemTitleGroup curGemName = null;
    /// <summary>
    /// Keyed by element slot index; each slot has its own pool of attribute rows.
    /// </summary>
    Dictionary<int, List<GemAttrBase>> curAttrGroupList = new Dictionary<int, List<GemAttrBase>>();
    /// <summary>
    /// One header row per element slot, indexed like curAttrGroupList's keys.
    /// </summary>
    List<GemArenaGroup> arenaList = new List<GemArenaGroup>();
    /// <summary>
    /// Spacer row, shown only when both sections are visible.
    /// </summary>
    GameObject space = null;

    /// <summary>
    /// Reused scratch value, first a world position and then a local position.
    /// </summary>
    Vector3 offset = Vector3.zero;

    public void ShowGemTips(GameObject _parent, UIWidget.Pivot _pivot, bool _isAll, GemInfo _curGem, int _toIdx, List<GemInfo> _origGemList)
    {
        if (gemTip == null)
            InitWidget();
        // A null parent fades the tip to alpha 0 over 0.15 and deactivates it when the fade ends,
        // before any layout.
        if (_parent == null)
        {
            tweenTip = TweenAlpha.Begin(gemTip, 0.15f, 0f);
            EventDelegate.Add(tweenTip.onFinished, HideGameObject);
            return;
        }

        gemTip.SetActive(true);
        tweenTip = TweenAlpha.Begin(gemTip, 0.15f, 1f);
        // Removes the hide callback an earlier fade-out may have left on the tween, so the fade-in
        // does not end by hiding the tip.
        EventDelegate.Remove(tweenTip.onFinished, HideGameObject);
        tweenTip.from = 0;
        float height = 0f;
        Bounds bounds;
        // Row sequence number. "D8" turns 3 into "00000003", so alphabetic sorting matches the
        // order rows are added.
        int idx = 0;
        if (_origGemList != null)
        {
            string origTitle = string.Empty;
            List<AttrInfo> origAttrs = new List<AttrInfo>();
            if (_isAll)
            {
                origTitle = RefLanguage.GetLang("GemAttrDetail");
                origTitle = string.Format("{0}{1}[-]", PluginSingleton<GeneralDefine>.Instance.SignetTooltipTitleColor, origTitle);
                // Sums the stats of every gem by buff type. GetSelfAttrs gives new AttrInfo copies,
                // so the first of each type takes the later values and no gem's own data changes.
                Dictionary<BuffType, AttrInfo> tempDic = new Dictionary<BuffType, AttrInfo>();
                for (int i = 0; i < _origGemList.Count; i++)
                {
                    GemInfo g = _origGemList[i];
                    if (g == null) continue;
                    List<AttrInfo> attrs = g.GetSelfAttrs();
                    for (int j = 0; j < attrs.Count; j++)
                    {
                        AttrInfo att = attrs[j];
                        if (tempDic.ContainsKey(att.buffType))
                        {
                            tempDic[att.buffType].AttrValue += att.AttrValue;
                        }
                        else
                        {
                            tempDic[att.buffType] = att;
                        }
                    }
                }
                origAttrs = new List<AttrInfo>(tempDic.Values);
            }
            else
            {
                // Without _isAll, exactly one gem is expected; any other count logs an error and
                // leaves an empty title and no attributes.
                if (_origGemList.Count == 1)
                {
                    GemInfo _origGem = _origGemList[0];
                    origTitle = RefLanguage.GetLang("Gem_Attr_Title", _origGem.refData.GetName());
                    origTitle = string.Format("{0}{1}[-]", _origGem.refData.GetNameColor(), origTitle);
                    List<AttrInfo> attrs = _origGem.GetSelfAttrs();
                    origAttrs = attrs;
                }
                else
                {
                    Debug.LogError("Error!!!参数有问题！");
                }
            }

            // Sorts in place; in the single-gem case that is the list GetSelfAttrs returned.
            origAttrs.Sort(delegate(AttrInfo l, AttrInfo r)
            {
                return AttrInfoBase.Sort(l, r);
            });
            if (origGemName == null)
            {
                origGemName = new GemTitleGroup();
                origGemName.InitGroup(NGUITools.AddChild(uiTable.gameObject, GEM_NAME_TMP));
            }
            origGemName.parent.SetActive(true);
            origGemName.SetGroup(origTitle, "[FFFFFF]");
            origGemName.parent.name = idx.ToString("D8");
            ++idx;
            bounds = NGUIMath.CalculateRelativeWidgetBounds(origGemName.parent.transform);
            height += bounds.size.y;

            for (int i = 0; i < origAttrs.Count; i++)
            {
                if (i >= origAttrGroupList.Count)
                {
                    GemAttrGroup attrGroup = new GemAttrGroup();
                    attrGroup.InitGroup(NGUITools.AddChild(uiTable.gameObject, GEM_ATTR_GROUP_TMP));
                    origAttrGroupList.Add(attrGroup);
                }
                origAttrGroupList[i].parent.SetActive(true);
                // The second argument is false for every original row; in the current section it
                // is true for every slot except the destination.
                origAttrGroupList[i].SetGroup(origAttrs[i], false);
                origAttrGroupList[i].parent.name = idx.ToString("D8");
                ++idx;
                bounds = NGUIMath.CalculateRelativeWidgetBounds(origAttrGroupList[i].parent.transform);
                height += bounds.size.y;
            }
            // Hides pooled rows left over from a longer earlier list.
            for (int i = origAttrs.Count; i < origAttrGroupList.Count; i++)
            {
                origAttrGroupList[i].parent.SetActive(false);
            }
        }
        else
        {
            // With no original gems, the section is hidden if it was ever built.
            if (origGemName != null)
            {
                origGemName.parent.SetActive(false);
                for (int i = 0; i < origAttrGroupList.Count; i++)
                {
                    origAttrGroupList[i].parent.SetActive(false);
                }
            }
        }
        if (_curGem != null)
        {
            // The spacer appears only when the original section is showing above the current one.
            if (origGemName != null && origGemName.parent.activeSelf)
            {
                if (space == null)
                    space = NGUITools.AddChild(uiTable.gameObject, Space_Tmp);
                space.gameObject.SetActive(true);
                space.name = idx.ToString("D8");
                ++idx;
                bounds = NGUIMath.CalculateRelativeWidgetBounds(space.transform);
                height += bounds.size.y;
            }
            else
            {
                if (space != null)
                    space.gameObject.SetActive(false);
            }
            if (curGemName == null)
            {
                curGemName = new GemTitleGroup();
                curGemName.InitGroup(NGUITools.AddChild(uiTable.gameObject, GEM_NAME_TMP));
            }
            curGemName.parent.SetActive(true);
            string curTitle = string.Format("{0}{1}[-]", _curGem.refData.GetNameColor(), _curGem.refData.GetName());
            curGemName.SetGroup(curTitle, "[FFFFFF]");
            curGemName.parent.name = idx.ToString("D8");
            ++idx;
            bounds = NGUIMath.CalculateRelativeWidgetBounds(curGemName.parent.transform);
            height += bounds.size.y;

            int _toSlot = RefGem.SlotIndexArena(_toIdx);

            List<GemViewAttr> curAttrs = _curGem.refData.GetAllViewAttr();
            for (int i = 0; i < curAttrs.Count; i++)
            {
                GemViewAttr gv = curAttrs[i];

                if (i >= arenaList.Count)
                {
                    GemArenaGroup arenaGroup = new GemArenaGroup();
                    arenaGroup.InitGroup(NGUITools.AddChild(uiTable.gameObject, Arena_Tmp));
                    arenaList.Add(arenaGroup);
                }
                arenaList[i].parent.SetActive(true);
                // The header label comes from a key per slot, e.g. slot 2 uses ElementPointType_2.
                string tmpKey = string.Format("ElementPointType_{0}", i);
                arenaList[i].SetGroup(RefLanguage.GetLang(tmpKey));
                arenaList[i].parent.name = idx.ToString("D8");
                idx++;
                bounds = NGUIMath.CalculateRelativeWidgetBounds(arenaList[i].parent.transform);
                height += bounds.size.y;

                if (!curAttrGroupList.ContainsKey(i))
                {
                    curAttrGroupList[i] = new List<GemAttrBase>();
                }

                List<AttrInfo> currList = gv.attrs;
                List<GemAttrBase> cList = curAttrGroupList[i];

                for (int j = 0; j < currList.Count; j++)
                {
                    if (j >= cList.Count)
                    {
                        GemAttrGroup attrGroup = new GemAttrGroup();
                        attrGroup.InitGroup(NGUITools.AddChild(uiTable.gameObject, GEM_ATTR_GROUP_TMP));
                        cList.Add(attrGroup);
                    }
                    cList[j].parent.SetActive(true);
                    cList[j].SetGroup(currList[j], i != _toSlot);
                    cList[j].parent.name = idx.ToString("D8");
                    ++idx;
                    bounds = NGUIMath.CalculateRelativeWidgetBounds(cList[j].parent.transform);
                    height += bounds.size.y;
                }
                for (int j = currList.Count; j < cList.Count; j++)
                {
                    cList[j].parent.SetActive(false);
                }
            }
            // Hides the headers and rows of slots beyond this gem's slot count.
            for (int i = curAttrs.Count; i < arenaList.Count; i++)
            {
                arenaList[i].parent.SetActive(false);
                if (curAttrGroupList.ContainsKey(i))
                {
                    foreach (GemAttrBase v in curAttrGroupList[i])
                    {
                        v.parent.SetActive(false);
                    }
                }
            }
        }
        else
        {
            // With no current gem, that section and the spacer are hidden if they were ever built.
            if (curGemName != null)
            {
                if (space != null)
                    space.gameObject.SetActive(false);
                curGemName.parent.SetActive(false);
                for (int i = 0; i < arenaList.Count; i++)
                {
                    arenaList[i].parent.SetActive(false);
                }
                foreach (int key in curAttrGroupList.Keys)
                {
                    List<GemAttrBase> l = curAttrGroupList[key];
                    foreach (GemAttrBase v in l)
                    {
                        v.parent.SetActive(false);
                    }
                }
            }
        }
        uiTable.repositionNow = true;
        Vector2 pivotOffset = NGUIMath.GetPivotOffset(_pivot);
        bounds = NGUIMath.CalculateRelativeWidgetBounds(container);
        // Background height is the summed row height plus 100; rows totalling 240 give 340.
        tipsBg.height = (int)height + 100;
        tipsBg.Update();
        UIWidget pWidget = _parent.GetComponent<UIWidget>();
        // The min and max over the four world corners give the parent widget's axis-aligned box.
        if (pWidget != null)
        {
            Vector3 cornerMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 cornerMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            Vector3 corner;
            Vector3[] worldCorners = pWidget.worldCorners;
            for (int i = 0; i < 4; i++)
            {
                corner = worldCorners[i];
                if (corner.x > cornerMax.x)
                {
                    cornerMax.x = corner.x;
                }
                if (corner.y > cornerMax.y)
                {
                    cornerMax.y = corner.y;
                }
                if (corner.z > cornerMax.z)
                {
                    cornerMax.z = corner.z;
                }
                if (corner.x < cornerMin.x)
                {
                    cornerMin.x = corner.x;
                }
                if (corner.y < cornerMin.y)
                {
                    cornerMin.y = corner.y;
                }
                if (corner.z < cornerMin.z)
                {
                    cornerMin.z = corner.z;
                }
            }
            bounds = new Bounds(cornerMin, Vector3.zero);
            bounds.Encapsulate(cornerMax);
        }
        else
        {
            // A parent without a UIWidget uses the absolute bounds of its widget hierarchy.
            bounds = NGUIMath.CalculateAbsoluteWidgetBounds(_parent.transform);
        }
        Vector2 pp = Vector2.zero;
        if (pWidget != null)
        {
            pp = NGUIMath.GetPivotOffset(pWidget.pivot);
        }
        // Moves from the parent's pivot to the requested pivot. Example: requested Bottom (0.5, 0)
        // on a Center parent (0.5, 0.5) gives an x shift of 0 and a y shift of -0.5 times the
        // parent's height, which is the parent's bottom edge.
        offset.x = _parent.transform.position.x + bounds.size.x * (pivotOffset.x - pp.x);
        offset.y = _parent.transform.position.y + bounds.size.y * (pivotOffset.y - pp.y);
        gemTip.transform.position = offset;
        // Clamping works in the panel's local space, so the world position set above is read back
        // as local.
        offset = gemTip.transform.localPosition;
        Vector2 cont = UIPanel.Find(gemTip.transform).GetViewSize();
        // Keeps the background inside the view. Example: view width 1000, background width 300 and
        // pivot x 0.5 clamp x to between -350 and 350.
        offset.x = Mathf.Clamp(offset.x, -cont.x / 2 + tipsBg.width * (1 - pivotOffset.x), cont.x / 2 - tipsBg.width * pivotOffset.x);
        offset.y = Mathf.Clamp(offset.y, -cont.y / 2 + tipsBg.height * (1 - pivotOffset.y), cont.y / 2 - tipsBg.height * pivotOffset.y);
        gemTip.transform.localPosition = offset;
        // Example: a background with a centre pivot under a requested Bottom pivot gives (0,
        // -0.5), so the background moves down by half its height.
        Vector2 offsetg = (tipsBg.pivotOffset - (Vector2.one - pivotOffset));
        tipsBg.transform.localPosition = new Vector3(offsetg.x * tipsBg.width, offsetg.y * tipsBg.height, 0);
    }
    /// <summary>
    /// Wraps one gem in a list; a null gem passes a null list, which hides the original section.
    /// </summary>
    public void ShowGemTips(GameObject _parent, UIWidget.Pivot _pivot, bool _isAll, GemInfo _curGem, int _toIdx, GemInfo _origGem)
    {
        List<GemInfo> _origGemList = null;
        if (_origGem != null)
        {
            _origGemList = new List<GemInfo>();
            _origGemList.Add(_origGem);
        }

        ShowGemTips(_parent, _pivot, _isAll, _curGem, _toIdx, _origGemList);
    }

    public void HideToolTips()
    {
        if (gemTip == null)
            InitWidget();
        // With a null parent only the fade-out path runs, so the other arguments have no effect.
        ShowGemTips(null, UIWidget.Pivot.Bottom, false, null, 0, new List<GemInfo>());
    }

    private void InitWidget()
    {
        // If the prefab does not load, gemTip stays null and the next call tries again.
        GameObject _assetPrefab = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("SignetDetailTips.prefab");
        if (_assetPrefab == null)
        {
            return;
        }
        gemTip = NGUITools.AddChild(WindowManager.Instance.gameObject, _assetPrefab);
        tipsBg = gemTip.GetChildControl<UISprite>("Spt_MainBg");
        container = gemTip.GetChildControl<Transform>("Spt_MainBg/Container");
        uiTable = gemTip.GetChildControl<UITable>("Spt_MainBg/Container/Effect");
        if (uiTable != null)
        {
            // Alphabetic sorting pairs with the "D8" row names set in ShowGemTips.
            uiTable.sorting = UITable.Sorting.Alphabetic;
        }
        GEM_NAME_TMP = gemTip.GetChildControl<Transform>("Spt_MainBg/Container/Prefab_Title").gameObject;
        GEM_NAME_TMP.gameObject.SetActive(false);
        GEM_ATTR_GROUP_TMP = gemTip.GetChildControl<Transform>("Spt_MainBg/Container/Prefab_Effect").gameObject;
        GEM_ATTR_GROUP_TMP.gameObject.SetActive(false);
        Space_Tmp = gemTip.GetChildControl<Transform>("Spt_MainBg/Container/Prefab_Space").gameObject;
        Space_Tmp.gameObject.SetActive(false);
        Arena_Tmp = gemTip.GetChildControl<Transform>("Spt_MainBg/Container/Prefab_Type").gameObject;
        Arena_Tmp.gameObject.SetActive(false);
    }
    void HideGameObject()
    {
        gemTip.SetActive(false);
    }
}
