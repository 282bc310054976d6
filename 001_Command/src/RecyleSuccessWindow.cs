/*
 * Shows the result of a recycle or merge action as a scrolling list of reward tiles, with gold and
 * exp dust counters above it. A caller fills the pending state through OpenSuccessWindow for melt,
 * recast and sell results, or through OpenMergeResultWindow for merge results. Each entry point
 * resets gold, expDust, recyleType, success, cardList and rsList and then calls Open. On opening,
 * OnOpen runs RefrehsWnd, which sets the title from recyleType and success, lays out the counters,
 * and fills one grid with card tiles followed by item tiles. Tile groups are kept in two lists and
 * reused across openings, and spare ones are hidden rather than destroyed.
 */
using UnityEngine;
using System.Collections.Generic;


//成功会获得的道具列表
public class RecyleSuccessWindow : BaseWindowWrapper<RecyleSuccessWindow>
{
    /// <summary>
    /// Hidden template objects that are cloned for each reward tile; because they are static, every
    /// instance shares them, and they are replaced each time OnInitUIControlLogic runs.
    /// </summary>
    static GameObject reward_Item_Template;
    static GameObject reward_Card_Template;
    UILabelEx lblTitle;
    UIButton btnSure;

    UIPanel itemPanel;
    UIGrid itemTable;
    UIScrollView itemSv;

    UILabelEx lblGold;
    UILabelEx lblExpDust;

    UIGrid resourceGrid;
    GameObject uisvItem;

    /// <summary>
    /// Chooses the title in RefrehsWnd; only the Merge case also reads success.
    /// </summary>
    Recyle_Type recyleType;

    int gold = 0;
    int expDust = 0;

    /// <summary>
    /// Tile pools that grow to the longest list shown so far; index i of a pool is reused for entry
    /// i of the matching data list.
    /// </summary>
    List<RecyleRewardGroup> rewardItemGroupList = new List<RecyleRewardGroup>();
    List<CardItemGroup> cardGroupList = new List<CardItemGroup>();
    /// <summary>
    /// Only read for the Merge title; OpenSuccessWindow always sets it to true.
    /// </summary>
    bool success = true;
    /// <summary>
    /// Pending data written by the two Open methods and read by RefrehsWnd; both calls replace
    /// these lists with new ones, so entries from an earlier result never carry over.
    /// </summary>
    List<RewardStruct> rsList = new List<RewardStruct>();
    List<CardInfo> cardList = new List<CardInfo>();

    //成功获得的------------------
    //1.分解卡牌(羁绊，装备，材料，卡牌本身)b
    //2.碎片重铸b
    //3.出售卡牌b
    //4.合成道具
    //5.合成符文b
    public class CardItemGroup : UIGroup
    {
        public long sid = 0;
        public UILabelEx lblLevel;
        public UISprite sptIcon;
        public UISprite sptItemBg;
        public UISprite sptQuality;
        /// <summary>
        /// One slot per possible star, sized from MaxCardStarLevel when the group is created;
        /// InitGroup fills slot i from the child Spt_Star/Spt_Star(i+1), so slot 0 is Spt_Star1.
        /// </summary>
        public Transform[] starGroup = new Transform[PluginSingleton<GeneralDefine>.Instance.MaxCardStarLevel];

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            // Makes sure the tile root has a UIEventTrigger to use as its groupButton, adding one
            // only if it is missing.
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
            lblLevel = UnityEngineExtends.GetChildControl<UILabelEx>(_parent, "Lbl_Lv");
            sptIcon = UnityEngineExtends.GetChildControl<UISprite>(_parent, "Spt_Portrait");
            sptItemBg = UnityEngineExtends.GetChildControl<UISprite>(_parent, "Spt_Bg");
            sptQuality = UnityEngineExtends.GetChildControl<UISprite>(_parent, "Spt_Quality");
            for (int i = 0; i < starGroup.Length; i++)
            {
                starGroup[i] = UnityEngineExtends.GetChildControl<Transform>(_parent, "Spt_Star/Spt_Star" + (i + 1));
            }
        }

        /// <summary>
        /// Does nothing for a null card, so the tile keeps whatever it showed before.
        /// </summary>
        public virtual void SetGroupValue(CardInfo _card)
        {
            if (_card == null)
            {
                return;
            }
            lblLevel.SetActive(true);
            // The [b] prefix is NGUI markup that renders the level in bold.
            lblLevel.text = "[b]" + _card.level.ToString();
            RefIcon.SetSprite(sptIcon, RefModel.GetModel(_card.cardData.ModelID).GetIconID());
            // Awakened cards get the fixed FightAwakeIcon frame; all other cards get the icon for
            // their quality.
            RefIcon.SetSprite(sptQuality, _card.cardData.IsAwaken ? "FightAwakeIcon" : PluginSingleton<GeneralDefine>.Instance.GetCardQualityIcon(_card.quality));
            SetStar(_card.starLevel);
        }

        /// <summary>
        /// Shows the first _starLevel slots and hides the rest; with five slots and _starLevel 3,
        /// slots 0 to 2 become active and slots 3 and 4 inactive. Null slots, left by a missing
        /// child object, are skipped.
        /// </summary>
        void SetStar(int _starLevel)
        {
            for (int i = 0; i < _starLevel; i++)
            {
                if (starGroup[i] != null)
                {
                    starGroup[i].gameObject.SetActive(true);
                }
            }
            for (int i = _starLevel; i < starGroup.Length; i++)
            {
                if (starGroup[i] != null)
                {
                    starGroup[i].gameObject.SetActive(false);
                }
            }
        }
    }

    //正常的进行分解
    public void OpenSuccessWindow(SellResultData _resultData)
    {
        // Called for non-merge results; it turns the server item info into CardInfo entries and
        // RewardStruct entries, one tile per entry, and then opens the window.
        gold = _resultData.itemInfo.gold;
        expDust = _resultData.itemInfo.expDust;
        recyleType = _resultData.type;
        success = true;

        cardList = new List<CardInfo>();
        //卡牌的处理
        if (_resultData.itemInfo.refId != 0)
        {
            //返回的是存放的英雄数量,是现有英雄的数量+分解的数量

            int allCardCount = _resultData.itemInfo.refCount + 1;
            // The single refId card is added refCount + 1 times, so refCount 2 gives three level-1
            // tiles; a card id with no RefCard data produces no tiles.
            for (int i = 0; i < allCardCount; i++)
            {
                RefCard cardData = RefCard.GetCardData(_resultData.itemInfo.refId);
                if (cardData == null)
                {
                    continue;
                }
                CardInfo g = new CardInfo();
                g.level = 1;
                g.cardData = cardData;
                // Each tile shows the first entry of the card's StarLevel table as its star count.
                g.starLevel = g.cardData.StarLevel[0];
                cardList.Add(g);
            }
        }
        // refCardId and refCardCount are parallel lists read with the same index, so the count
        // list must be at least as long as the id list. Each copy becomes its own tile, so id 7
        // with count 3 adds three tiles.
        for (int i = 0; i < _resultData.itemInfo.refCardId.Count; i++)
        {
            int id = _resultData.itemInfo.refCardId[i];
            int count = _resultData.itemInfo.refCardCount[i];
            for (int j = 0; j < count; j++)
            {
                RefCard cardData = RefCard.GetCardData(id);
                if (cardData == null)
                {
                    continue;
                }

                CardInfo g = new CardInfo();
                g.level = 1;
                g.cardData = cardData;
                g.starLevel = g.cardData.StarLevel[0];
                cardList.Add(g);
            }
        }

        rsList = new List<RewardStruct>();
        if (_resultData.itemInfo.equipRefId != 0)
        {
            rsList.Add(new RewardStruct(PrizeType.EquipItem, _resultData.itemInfo.equipRefId, 1));
        }
        // Equipment is expanded the same way as cards, as one RewardStruct of quantity 1 per copy,
        // which gives one tile each. Runes and items below instead keep their whole count in a
        // single entry.
        for (int i = 0; i < _resultData.itemInfo.refEquipId.Count; i++)
        {
            int id = _resultData.itemInfo.refEquipId[i];
            int count = _resultData.itemInfo.refEquipCount[i];
            for (int j = 0; j < count; j++)
            {
                rsList.Add(new RewardStruct(PrizeType.EquipItem, id, 1));
            }
        }
        
        // Each of these fixed entries is added only when its count is positive, so a zero count
        // shows no tile.
        if (_resultData.itemInfo.soulCrystalCount > 0)
        {
            rsList.Add(new RewardStruct(RefUniformItem.GetRef(10), _resultData.itemInfo.soulCrystalCount));
        }
        if (_resultData.itemInfo.evolveStoneCount > 0)
        {
            rsList.Add(new RewardStruct(PrizeType.Item, 100, _resultData.itemInfo.evolveStoneCount));
        }
        if (_resultData.itemInfo.refBroadBeanCount > 0)
        {
            rsList.Add(new RewardStruct(PrizeType.Item, 91, _resultData.itemInfo.refBroadBeanCount));
        }
        if (_resultData.itemInfo.guardianRope > 0)
        {
            rsList.Add(new RewardStruct(PrizeType.GuardianRope , 0 , _resultData.itemInfo.guardianRope));
        }

        // Runes, items and uniform items each read an id list and a count list with the same
        // index, and each count list must be at least as long as its id list; one entry holding
        // the full count is added per id.
        for (int i = 0; i < _resultData.itemInfo.runeIdList.Count; i++)
        {
            int runeId = _resultData.itemInfo.runeIdList[i];
            int count = _resultData.itemInfo.runeCountList[i];
            rsList.Add(new RewardStruct(PrizeType.Rune, runeId, count));
        }

        for (int i = 0; i < _resultData.itemInfo.itemIdList.Count; i++)
        {
            int id = _resultData.itemInfo.itemIdList[i];
            int count = _resultData.itemInfo.itemCountList[i];
            rsList.Add(new RewardStruct(PrizeType.Item, id, count));
        }

        for (int i = 0; i < _resultData.itemInfo.uniformItemIdList.Count; i++)
        {
            // Ids with no RefUniformItem definition are skipped, so there can be fewer tiles than
            // ids.
            RefUniformItem refUniformItem = RefUniformItem.GetRef(_resultData.itemInfo.uniformItemIdList[i]);
            if (refUniformItem == null)
            {
                continue;
            }
            int count = _resultData.itemInfo.uniformItemCountList[i];
            rsList.Add(new RewardStruct(refUniformItem, count));
        }

        // Open leads to OnOpen and then RefrehsWnd, so all of the state above must be set before
        // this call.
        Open();
    }

    /// <summary>
    /// Shows a composite result as one tile for the produced object, taken from successobjid when
    /// success is true and from failedobjid otherwise, plus one chip tile when chipnum is positive.
    /// Rune composites use PrizeType.Rune for both tiles; other types use EquipItem for the object
    /// and Equipchip for the chips. Exp dust is forced to 0, so only gold can appear among the
    /// counters.
    /// </summary>
    public void OpenMergeResultWindow(c2g.S_CompositeItem.data _res)
    {
        gold = _res.gold;
        expDust = 0;
        recyleType = Recyle_Type.Merge;
        success = _res.success;
        cardList = new List<CardInfo>();
        rsList = new List<RewardStruct>();
        if (_res.success)
        {
            if (_res.type == core.ProtoEnum.ItemCompositeType.Rune)
            {
                rsList.Add(new RewardStruct(PrizeType.Rune, _res.successobjid, 1));
            }
            else
            {
                rsList.Add(new RewardStruct(PrizeType.EquipItem, _res.successobjid, 1));
            }
        }
        else
        {
            if (_res.type == core.ProtoEnum.ItemCompositeType.Rune)
            {
                rsList.Add(new RewardStruct(PrizeType.Rune, _res.failedobjid, 1));
            }
            else
            {
                rsList.Add(new RewardStruct(PrizeType.EquipItem, _res.failedobjid, 1));
            }
        }
        if(_res.chipnum > 0)
        {
            if(_res.type == core.ProtoEnum.ItemCompositeType.Rune)
            {
                rsList.Add(new RewardStruct(PrizeType.Rune, _res.failedchip, _res.chipnum));
            }
            else
            {
                rsList.Add(new RewardStruct(PrizeType.Equipchip, _res.failedchip, _res.chipnum));
            }
        }
        Open();
    }

    /// <summary>
    /// Rebuilds every visible part from the pending state; a recyleType outside the four cases
    /// leaves the title text unchanged.
    /// </summary>
    void RefrehsWnd()
    {
        switch (recyleType)
        {
            case Recyle_Type.Melt:
                lblTitle.text = GameMessage.GetLang("Recyle_Melt_Success");
                break;
            case Recyle_Type.Recast:
                lblTitle.text = GameMessage.GetLang("Recyle_Recast_Success");
                break;
            case Recyle_Type.Sell:
                lblTitle.text = GameMessage.GetLang("Recyle_Sell_Success");
                break;
            case Recyle_Type.Merge:
                if (success)
                {
                    lblTitle.text = GameMessage.GetLang("Recyle_Merge_Success");
                }
                else
                {
                    lblTitle.text = GameMessage.GetLang("Recyle_Merge_Faild");
                }
                break;
        }

        // Moves the list down to y -25 when either counter is visible and up to y 15 when both are
        // hidden, so the list stays clear of the counter row.
        if (gold > 0 || expDust > 0)
        {
            uisvItem.transform.localPosition = new Vector3(0, -25, 0);
        }
        else
        {
            uisvItem.transform.localPosition = new Vector3(0, 15, 0);
        }
        lblGold.text = gold.ToString();
        lblGold.SetActive(gold > 0);

        lblExpDust.SetActive(expDust > 0);
        lblExpDust.text = expDust.ToString();

        // Resets the scroll view so a new result starts at the top of the list rather than at the
        // last scroll position.
        itemSv.Press(true);
        itemSv.ResetPosition();

        // order numbers the tiles across both loops, so cards come before items. ToString("D8")
        // pads the number to eight digits, turning 9 into 00000009 and 10 into 00000010, so name
        // order matches number order if the grid sorts by name.
        int order = 0;
        //刷新
        for (int i = 0; i < cardList.Count; i++)
        {
            CardItemGroup group = null;
            // A new tile is cloned from the card template only when the pool is shorter than the
            // list; otherwise the existing tile at index i is reused.
            if (i >= cardGroupList.Count)
            {
                group = new CardItemGroup();
                group.InitGroup(NGUITools.AddChild(itemTable.gameObject, reward_Card_Template));
                cardGroupList.Add(group);
            }
            cardGroupList[i].parent.gameObject.SetActive(true);
            cardGroupList[i].SetGroupValue(cardList[i]);
            cardGroupList[i].parent.name = order.ToString("D8");
            order++;
        }
        // Pooled tiles past the end of the current list are hidden, not destroyed, so a later and
        // longer result can reuse them.
        for (int i = cardList.Count; i < cardGroupList.Count; i++)
        {
            cardGroupList[i].parent.SetActive(false);
        }

        for (int i = 0; i < rsList.Count; i++)
        {
            RecyleRewardGroup group = null;
            if (i >= rewardItemGroupList.Count)
            {
                group = new RecyleRewardGroup();
                group.InitGroup(NGUITools.AddChild(itemTable.gameObject, reward_Item_Template));
                rewardItemGroupList.Add(group);
            }
            group = rewardItemGroupList[i];
            group.parent.SetActive(true);
            group.SetData(rsList[i]);
            group.parent.name = order.ToString("D8");
            order++;
        }
        for (int i = rsList.Count; i < rewardItemGroupList.Count; i++)
        {
            rewardItemGroupList[i].parent.SetActive(false);
        }

        // Both grids are flagged to reposition because tile and counter visibility may have
        // changed.
        itemTable.repositionNow = true;
        resourceGrid.repositionNow = true;
    }

    //初始化UI以及组件  -------------------------------
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        // Clearing the pools makes RefrehsWnd clone fresh tiles under the itemTable found below,
        // instead of reusing groups bound to earlier objects.
        rewardItemGroupList.Clear();
        cardGroupList.Clear();
        lblTitle = uiPrefab.gameObject.GetChildControl<UILabelEx>("Spt_Bg/Lbl_Title");
        btnSure = uiPrefab.gameObject.GetChildControl<UIButton>("Btn_Sure");

        itemPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Item/Panel");
        itemTable = itemPanel.gameObject.GetComponentInChildrenFast<UIGrid>();
        itemSv = itemPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
        uisvItem = uiPrefab.GetChildControl<Transform>("UISv_Item").gameObject;

        subUIPanels.Add(itemPanel);

        lblGold = uiPrefab.GetChildControl<UILabelEx>("Resources/Lbl_Gold");
        lblExpDust = uiPrefab.GetChildControl<UILabelEx>("Resources/Lbl_Exp");
        resourceGrid = uiPrefab.GetChildControl<UIGrid>("Resources");

        EventDelegate.Set(btnSure.onClick, Close); // 关闭窗口

        // The templates are deactivated so they never show; the clones made from them are
        // activated one by one in RefrehsWnd.
        reward_Item_Template = uiPrefab.GetChildControl<Transform>("UISv_Item/Prefab_Item").gameObject;
        reward_Item_Template.SetActive(false);

        reward_Card_Template = uiPrefab.GetChildControl<Transform>("UISv_Item/Prefab_Hero").gameObject;
        reward_Card_Template.SetActive(false);

    }

    /// <summary>
    /// DoClose is added to the return button here and removed in OnPreClose, so it is attached only
    /// once while the window is up.
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        //名单返回按钮-----------------
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);

    }
    protected override void OnOpen()
    {
        base.OnOpen();
        // The list is refilled on every opening from whatever state the last Open call left
        // behind.
        RefrehsWnd();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }
}
