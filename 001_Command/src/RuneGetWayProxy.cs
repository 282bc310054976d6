/*
 * Drives a rune panel that shows either a merge recipe or the ways to obtain the current rune,
 * with a trail of visited runes along the top. SelectRune appends a rune to topSelectRuneIdList,
 * and TopSelectRune cuts the trail back to an earlier entry. Both rebuild the trail through
 * SetTopRuneData and then call SetData. SetData shows RefreshMergeDetail when the rune's RefRune
 * has cost materials and RefreshGetWay otherwise. RefreshMergeDetail fills lackList with
 * shortfalls, which OnMerge reads to either send the synthesis request or point the tip label at a
 * missing material. MergeSuccessEffect animates the materials and then steps back one trail entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 符文合成途径代理
/// </summary>
public class RuneGetWayProxy
{
    /// <summary>
    /// Table that holds the trail items cloned from prefabTopItem.
    /// </summary>
    private UITable topItemGrid;
    /// <summary>
    /// 合成最多符文数目
    /// </summary>
    private const int MaxMergeNum = 4;
    /// <summary>
    /// 箭头物体
    /// </summary>
    private GameObject[] arrowList = new GameObject[MaxMergeNum];
    /// <summary>
    /// 原料代理
    /// </summary>
    private BagItemGroup[] matProxyList = new BagItemGroup[MaxMergeNum];
    /// <summary>
    /// 原料飞行动效代理
    /// </summary>
    private FlyItemGroup[] matFlyProxyList = new FlyItemGroup[MaxMergeNum];
    /// <summary>
    /// 最终符文代理
    /// </summary>
    private BagItemGroup runProxy = new BagItemGroup();
    /// <summary>
    /// 获取符文的代理
    /// </summary>
    private BagItemGroup runGetWayProxy = new BagItemGroup();
    /// <summary>
    /// 上面栏目的符文列表
    /// </summary>
    private List<TopRuneProxy> topRunePorxyList = new List<TopRuneProxy>();
    /// <summary>
    /// 上面栏目选中符文列表
    /// </summary>
    public List<int> topSelectRuneIdList = new List<int>();
    /// <summary>
    /// 合成列表
    /// </summary>
    private UIGrid mergeGrid;
    /// <summary>
    /// 缺少的符文物品id
    /// </summary>
    private Dictionary<int, int> lackList = new Dictionary<int, int>();
    /// <summary>
    /// 滚动控件
    /// </summary>
    private UIScrollViewEx scrollView;
    /// <summary>
    /// 花费的金币
    /// </summary>
    private UILabelEx lblCost;
    /// <summary>
    /// 提示文字
    /// </summary>
    private UILabelEx lblTip;
    /// <summary>
    /// 获取途径持有的数目
    /// </summary>
    private UILabelEx lblGetWayCurNum;
    /// <summary>
    /// 提示文字的动效
    /// </summary>
    private TweenAlpha tweenAlpha;
    /// <summary>
    /// 每个产出途径
    /// </summary>
    private List<ProduceProxy> approachList = new List<ProduceProxy>();
    /// <summary>
    /// 合成按钮
    /// </summary>
    private UIButtonEx btnMerge;
    /// <summary>
    /// 返回按钮
    /// </summary>
    private UIButtonEx btnBack;
    private GameObject prefabTopItem;
    /// <summary>
    /// 最终选择的符文id
    /// </summary>
    public int finalSelectRuneId;
    private RefRune refRune;
    private RewardStruct itemInfo;
    private GameObject mergeDetailGo;
    private GameObject getWayGo;
    private UITable approachGrid;
    private GameObject approachPrefab;

    public RuneGetWayProxy(GameObject go)
    {
        runProxy.InitGroup(go.GetChildControl<Transform>("Container_MergeDetail/Spt_Rune").gameObject);
        runGetWayProxy.InitGroup(go.GetChildControl<Transform>("Container_Way/Container_GetWay/Spt_RuneIcon").gameObject);

        for (int i = 0; i < MaxMergeNum; i++)
        {
            // Arrow number n is the one shown when the recipe uses exactly n materials
            // (RefreshMergeDetail enables arrowList[count - 1]).
            arrowList[i] = go.GetChildControl<Transform>("Container_MergeDetail/Arrow" + (i + 1)).gameObject;
        }
        mergeGrid = go.GetChildControl<UIGrid>("Container_MergeDetail/Grid");
        topItemGrid = go.GetChildControl<UITable>("UISv_Rune/Panel/UIGrid");
        btnBack = go.GetChildControl<UIButtonEx>("Container_Way/Btn_Back");

        // Child names are numbered from 1, so index i - 1 pairs each material slot with the
        // flight-effect object of the same position.
        for (int i = 1; i <= MaxMergeNum; i++)
        {
            GameObject matGo = go.GetChildControl<Transform>("Container_MergeDetail/Grid/Spt_Mat" + i).gameObject;
            BagItemGroup group = new BagItemGroup();
            group.InitGroup(matGo);
            matProxyList[i - 1] = group;

            GameObject matFlyGo = go.GetChildControl<Transform>("Container_MergeDetail/Spt_FlyMat" + i).gameObject;
            FlyItemGroup group2 = new FlyItemGroup();
            group2.InitGroup(matFlyGo);
            matFlyProxyList[i - 1] = group2;
        }

        lblCost = go.GetChildControl<UILabelEx>("Container_MergeDetail/Lbl_Spend");
        lblTip = go.GetChildControl<UILabelEx>("Container_MergeDetail/Lbl_Tip");
        // The tip label and its alpha tween sit on the same object, so hiding the label and
        // resetting the tween always go together.
        tweenAlpha = go.GetChildControl<TweenAlpha>("Container_MergeDetail/Lbl_Tip");
        btnMerge = go.GetChildControl<UIButtonEx>("Container_MergeDetail/Btn_Merge");
        prefabTopItem = go.GetChildControl<Transform>("UISv_Rune/Tge_Rune").gameObject;
        mergeDetailGo = go.GetChildControl<Transform>("Container_MergeDetail").gameObject;
        getWayGo = go.GetChildControl<Transform>("Container_Way").gameObject;
        lblGetWayCurNum = go.GetChildControl<UILabelEx>("Container_Way/Container_GetWay/Lbl_Num");
        approachPrefab = go.GetChildControl<Transform>("Container_Way/Container_GetWay/UISv_Way/Prefab_Way").gameObject;
        approachGrid = go.GetChildControl<UITable>("Container_Way/Container_GetWay/UISv_Way/Panel/UIGrid");
        scrollView = go.GetChildControl<UIScrollViewEx>("Container_Way/Container_GetWay/UISv_Way/Panel");
        EventDelegate.Set(btnMerge.onClick, new EventDelegate.Callback(this.OnMerge));
        EventDelegate.Set(btnBack.onClick, new EventDelegate.Callback(this.OnBackClick));
        approachGrid.sorting = UITable.Sorting.Custom;

        topRunePorxyList.Clear();
        topSelectRuneIdList.Clear();
        lackList.Clear();
        approachList.Clear();
    }

    /// <summary>
    /// 刷新符文数据（比如拥有的数目变化）
    /// </summary>
    public void RefreshData(RewardStruct _itemInfo)
    {
        // Does nothing until SetData has shown an item, and ignores updates for any other item ID.
        // It then re-renders with the same branch rule as SetData, without first hiding the other
        // container.
        if (itemInfo == null) return;
        if (itemInfo.ItemID == _itemInfo.ItemID)
        {
            itemInfo = _itemInfo;
            runProxy.SetData(itemInfo);
            if (refRune != null && refRune.CostMaterialList.Count == 0)
            {
                RefreshGetWay();
            }
            else
            {
                RefreshMergeDetail();
            }
        }
    }
    /// <summary>
    /// Resets only the trail ids and shortfalls; trail objects, finalSelectRuneId and the panels
    /// stay as they are until the next SelectRune.
    /// </summary>
    public void ClearData()
    {
        topSelectRuneIdList.Clear();
        lackList.Clear();
    }
    /// <summary>
    /// 添加选中符文
    /// </summary>
    public void SelectRune(int _runeId)
    {
        // An id already in the trail is rejected with an error log, so the trail never holds the
        // same rune twice; TopSelectRune is the way back to it.
        foreach (int id in topSelectRuneIdList)
        {
            if (id == _runeId)
            {
                Debug.LogError("重复:" + _runeId);
                return;
            }
        }
        this.topSelectRuneIdList.Add(_runeId);
        finalSelectRuneId = _runeId;
        SetTopRuneData();
        // The owned count is read from ItemMgr at selection time, so the panel starts from current
        // holdings.
        RewardStruct reward = new RewardStruct(PrizeType.Rune, _runeId, PluginSingleton<ItemMgr>.Instance.GetRuneCount(_runeId));
        SetData(reward);
    }

    /// <summary>
    /// Rebuilds the trail up to and including the chosen id and drops everything after it. For
    /// example, [A, B, C] with B chosen becomes [A, B], and B is shown. If the id is absent, the
    /// list ends up unchanged and nothing is refreshed.
    /// </summary>
    public void TopSelectRune(int _selectRuneId)
    {
        List<int> tmpList = new List<int>(this.topSelectRuneIdList);
        this.topSelectRuneIdList.Clear();
        foreach (int tmpRuneId in tmpList)
        {
            this.topSelectRuneIdList.Add(tmpRuneId);
            if (_selectRuneId == tmpRuneId)
            {
                finalSelectRuneId = _selectRuneId;
                SetTopRuneData();
                RewardStruct reward = new RewardStruct(PrizeType.Rune, _selectRuneId, PluginSingleton<ItemMgr>.Instance.GetRuneCount(_selectRuneId));
                SetData(reward);
                return;
            }
        }
    }

    /// <summary>
    /// Reuses trail objects by position and creates new ones only past the pool size; surplus
    /// objects are hidden, not destroyed.
    /// </summary>
    private void SetTopRuneData()
    {
        int curCount = topSelectRuneIdList.Count;
        int listCount = topRunePorxyList.Count;
        foreach (TopRuneProxy rune in topRunePorxyList)
        {
            rune.go.SetActive(false);
        }
        for (int i = 0; i < curCount; i++)
        {
            int runeId = topSelectRuneIdList[i];
            TopRuneProxy rune;
            if (i < listCount)
            {
                rune = topRunePorxyList[i];
                rune.SetData(runeId);
                rune.go.SetActive(true);
                // runeId is declared inside the loop, so each closure captures its own id; Set
                // replaces the handler left from an earlier use of this object.
                EventDelegate.Set(rune.btnSelect.onClick, () => { TopSelectRune(runeId); });
            }
            else
            {
                rune = new TopRuneProxy(NGUITools.AddChild(topItemGrid.gameObject, prefabTopItem));
                rune.go.SetActive(true);
                rune.SetData(runeId);
                EventDelegate.Set(rune.btnSelect.onClick, () => { TopSelectRune(runeId); });
                topRunePorxyList.Add(rune);
            }
            // The last entry is the rune on display, so it shows the checkmark instead of an
            // arrow.
            if (i == curCount - 1)
            {
                rune.ShowArrow(false);
            }
            else
            {
                rune.ShowArrow(true);
            }
        }
        topItemGrid.repositionNow = true;
    }

    /// <summary>
    /// Hides the tip and resets its fade before switching runes. When no RefRune exists, only the
    /// main icon changes and both containers keep their earlier visibility.
    /// </summary>
    private void SetData(RewardStruct _itemInfo)
    {
        lblTip.gameObject.SetActive(false);
        tweenAlpha.ResetToBeginning();
        itemInfo = _itemInfo;
        runProxy.SetData(itemInfo);
        runProxy.SetName(PluginSingleton<GeneralDefine>.Instance.GetRuneQualityColor(_itemInfo.quality) + runProxy.itemData.itemName + "[-]");
        refRune = RefRune.GetRef(_itemInfo.ItemID);
        if (refRune == null) return;
        // Both containers are hidden first so that exactly one is shown afterwards.
        mergeDetailGo.SetActive(false);
        getWayGo.SetActive(false);
        if (refRune.CostMaterialList.Count == 0)
        {
            RefreshGetWay();
        }
        else
        {
            RefreshMergeDetail();
        }
    }

    private void RefreshMergeDetail()
    {
        mergeDetailGo.SetActive(true);
        if (refRune == null) return;
        lackList.Clear();
        // Every slot and arrow is hidden, then only the first count are shown again; recipes
        // longer than MaxMergeNum are cut to the first four materials.
        for (int i = 0; i < MaxMergeNum; i++)
        {
            arrowList[i].SetActive(false);
            matProxyList[i].Show(false);
        }
        int count = Mathf.Min(refRune.CostMaterialList.Count, MaxMergeNum);
        if (count == 0) { return; }
        arrowList[count - 1].SetActive(true);
        for (int i = 0; i < count; i++)
        {
            matProxyList[i].Show(true);
            int costRuneId = refRune.CostMaterialList[i];
            // CostCountList is indexed in parallel with CostMaterialList.
            int needCount = refRune.CostCountList[i];
            matProxyList[i].SetData(PrizeType.Rune, refRune.CostMaterialList[i]);
            // Clicking a material drills into it, adding it to the trail.
            matProxyList[i].SetOnClickCall(() => { SelectRune(costRuneId); });
            int ownCount = PluginSingleton<ItemMgr>.Instance.GetRuneCount(costRuneId);
            string color;
            if (ownCount < needCount)
            {
                // Stores the missing amount. For example, needing 3 while owning 1 records 2 and
                // shows a red "1" followed by "/3".
                lackList.Add(costRuneId, needCount - ownCount);
                color = PluginSingleton<GeneralDefine>.Instance.RedColor;
            }
            else
            {
                color = PluginSingleton<GeneralDefine>.Instance.WhiteColor;
            }
            matProxyList[i].SetCount(color + ownCount + "[-]" + "/" + needCount);
        }
        RefreshCostGold();
        mergeGrid.repositionNow = true;
    }

    /// <summary>
    /// 刷新金币消耗（玩家数据金币变更时候调用）
    /// </summary>
    public void RefreshCostGold()
    {
        string goldColor;
        // Red when the player's money is below the cost, white when it is equal or greater.
        if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.money < refRune.CostGold)
        {
            goldColor = PluginSingleton<GeneralDefine>.Instance.RedColor;
        }
        else
        {
            goldColor = PluginSingleton<GeneralDefine>.Instance.WhiteColor;
        }
        lblCost.text = goldColor + refRune.CostGold;
    }

    /// <summary>
    /// Shows the owned count and, when the trail has a parent rune, appends how many of this rune
    /// the parent's recipe needs.
    /// </summary>
    private void RefreshGetWay()
    {
        getWayGo.SetActive(true);
        if (refRune == null) return;
        runGetWayProxy.SetData(itemInfo);
        runGetWayProxy.SetName(PluginSingleton<GeneralDefine>.Instance.GetRuneQualityColor(itemInfo.quality) + runProxy.itemData.itemName + "[-]");

        string color = itemInfo.count == 0 ? PluginSingleton<GeneralDefine>.Instance.RedColor : PluginSingleton<GeneralDefine>.Instance.WhiteColor;
        lblGetWayCurNum.text = string.Format(GameMessage.GetLang("OwnNumbers"), color + itemInfo.count + "[-]");
        if (topSelectRuneIdList.Count > 1)
        {
            int needCount = 0;
            // The second-to-last trail entry is the rune whose recipe led here. For a trail [A,
            // B], A's materials are searched for B, and if A needs 2 of B a yellow 2 is appended.
            // A needCount of 0 means B was not found, and nothing is added.
            int lastRuneId = topSelectRuneIdList[topSelectRuneIdList.Count - 2];
            RefRune lastRuneRef = RefRune.GetRef(lastRuneId);
            int costNum = lastRuneRef.CostMaterialList.Count;
            for (int i = 0; i < costNum; i++)
            {
                int tmpRuneId = lastRuneRef.CostMaterialList[i];
                int tmpCount = lastRuneRef.CostCountList[i];
                if (tmpRuneId == finalSelectRuneId)
                {
                    needCount = tmpCount;
                    break;
                }
            }
            if (needCount != 0)
            {
                string yellow = PluginSingleton<GeneralDefine>.Instance.YellowColor;
                string text = string.Format(GameMessage.GetLang("NeedNumbers"), yellow + needCount + "[-]");
                lblGetWayCurNum.text += text;
            }
        }

        foreach (ProduceProxy pro in approachList)
        {
            pro.go.SetActive(false);
        }
        lblTip.gameObject.SetActive(false);
        RefUniformItem uniformRef = RefUniformItem.GetRef(itemInfo.UniformID);
        if (uniformRef == null) return;
        // The tip label doubles as the "no source" message, shown only when the item lists no
        // produce routes.
        lblTip.gameObject.SetActive(uniformRef.ProduceIdList.Count == 0);
        if (uniformRef.ProduceIdList.Count == 0) { return; }
        // Existing route items are reused in order and new ones are created only past the pool.
        // Unlike trail items, surplus route items are destroyed.
        List<ProduceProxy> tmpApproachList = new List<ProduceProxy>(approachList);
        approachList.Clear();
        int i2 = 0;
        int tmpApproachListCount = tmpApproachList.Count;
        foreach (int produceId in uniformRef.ProduceIdList)
        {
            if (tmpApproachListCount > i2)
            {
                ProduceProxy pro = tmpApproachList[i2];
                pro.SetData(produceId, uniformRef);
                approachList.Add(pro);
            }
            else
            {
                AddApproach(produceId, uniformRef);
            }
            // Names the item 1000 plus its position when its lblTipOpen is active, and 2000 plus
            // its position otherwise. For example, the third route with an inactive tip becomes
            // "2002". This works for reused and new items alike because both end up last in
            // approachList.
            approachList[approachList.Count - 1].go.name = (approachList[approachList.Count - 1].lblTipOpen.gameObject.activeSelf ? 1000 : 2000) + i2 + "";
            i2++;
        }
        for (int j = i2; j < tmpApproachListCount; j++)
        {
            ProduceProxy pro = tmpApproachList[j];
            pro.go.Destroy();
        }
        approachGrid.repositionNow = true;
        // Resets the scroll view only after the table has finished laying out the new items.
        approachGrid.onReposition = () => { this.scrollView.ResetPosition(); };
    }

    /// <summary>
    /// Appends to approachList, which RefreshGetWay relies on to name the item it just added.
    /// </summary>
    public void AddApproach(int produceId, RefUniformItem _uniformItem)
    {
        GameObject spt = NGUITools.AddChild(approachGrid.gameObject, approachPrefab);
        ProduceProxy pro = new ProduceProxy(spt);
        pro.SetData(produceId, _uniformItem);
        approachGrid.repositionNow = true;
        approachList.Add(pro);
    }

    /// <summary>
    /// With no shortfall, the gold check runs and, if it passes, one synthesis is requested.
    /// Otherwise every shortfall must pass CanMergeRuneEnough, or a message is shown. When all
    /// pass, the tip fades in over the slot of the first lacking material found while walking
    /// lackList.
    /// </summary>
    void OnMerge()
    {
        if (lackList.Count == 0)
        {
            if (PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.ePrize_Money, refRune.CostGold, true))
            {
                PluginSingleton<ItemMgr>.Instance.Send_SynthesisRune(refRune.ID, 1);
            }
            return;
        }
        int lackId = 0;
        foreach (KeyValuePair<int, int> pair in lackList)
        {
            if (!PluginSingleton<ItemMgr>.Instance.CanMergeRuneEnough(pair.Key, pair.Value))
            {
                GameMessage.ShowMessage("GetAllMat");
                return;
            }
            if (lackId == 0)
            {
                lackId = pair.Key;
            }
        }
        if (lackId == 0) return;
        foreach (BagItemGroup bag in matProxyList)
        {
            if (bag == null) continue;
            if (bag.itemData.ItemID == lackId)
            {
                lblTip.gameObject.SetActive(true);
                // Only the x coordinate moves, placing the tip over the lacking material's slot at
                // its usual height.
                lblTip.transform.position = lblTip.transform.position.SetX(bag.parent.transform.position.x);
                tweenAlpha.ResetToBeginning();
                tweenAlpha.PlayForward();
                break;
            }
        }
    }

    private void OnBackClick()
    {
        if (topSelectRuneIdList.Count > 1)
        {
            this.TopSelectRune(topSelectRuneIdList[topSelectRuneIdList.Count - 2]);
        }
        else
        {
            BaseWindowWrapper<RuneItemWindow>.instance.DoClose();
        }
    }

    /// <summary>
    /// Flies a copy of each visible material from its slot to the result rune, then starts
    /// BackHandle.
    /// </summary>
    public void MergeSuccessEffect()
    {
        for (int i = 0; i < matProxyList.Length; i++)
        {
            if (matProxyList[i].parent.activeSelf)
            {
                matFlyProxyList[i].SetData(matProxyList[i].itemData);
                matFlyProxyList[i].MoveTo(matProxyList[i].parent.transform.position, runProxy.parent.transform.position);
            }
        }
        Launch.Coroutine(BackHandle());
    }

    /// <summary>
    /// After 0.3 seconds, returns to the parent rune when the trail has one; at the root, the panel
    /// stays on the merged rune.
    /// </summary>
    IEnumerator BackHandle()
    {
        yield return new WaitForSeconds(0.3f);
        if (topSelectRuneIdList.Count > 1)
        {
            this.TopSelectRune(topSelectRuneIdList[topSelectRuneIdList.Count - 2]);
        }
    }
}

/// <summary>
/// Wraps one trail button: its icon, the arrow leading to the next entry, and the checkmark for the
/// current entry.
/// </summary>
public class TopRuneProxy
{
    public GameObject go;
    public int runeId;
    public UIButton btnSelect;
    UISprite sptIcon;
    UISprite sptArrow;
    UISprite sptCheckmark;
    public TopRuneProxy(GameObject _go)
    {
        go = _go;
        sptIcon = _go.GetChildControl<UISprite>("Background/Spt_Icon");
        sptArrow = _go.GetChildControl<UISprite>("Spt_Arrow");
        sptCheckmark = _go.GetChildControl<UISprite>("Checkmark");
        btnSelect = _go.GetComponent<UIButton>();
    }

    /// <summary>
    /// Stores the id and updates only the icon; click handling is attached by the owner.
    /// </summary>
    public void SetData(int _runeId)
    {
        runeId = _runeId;
        RefIcon.SetSprite(sptIcon, RefUniformItem.GetItemIconID(PrizeType.Rune, runeId));
    }

    /// <summary>
    /// The arrow and the checkmark are always in opposite states.
    /// </summary>
    public void ShowArrow(bool show)
    {
        sptArrow.gameObject.SetActive(show);
        sptCheckmark.gameObject.SetActive(!show);
    }
}
