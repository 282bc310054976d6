/*
 * Plays back the results of a sweep. Each entry of the sweep data except the last becomes an
 * animated row, and the last entry fills a separate extra-reward block. ViewSweepResult stores the
 * data and opens the window. OnOpen then starts the ViewSweepReward coroutine, which reveals the
 * rows one at a time, reports when the item the level needs has dropped, and then shows the extra
 * block. Closing destroys the rows and extra cells. The finish of the close tween starts a chain:
 * the limited-time shop window, then the level-up window, then the boss-appear window.
 */
using UnityEngine;
using System.Collections;
using core;
using System.Collections.Generic;
using c2g;

public class SweepResultWindow : BaseWindowWrapper<SweepResultWindow>
{
    /// <summary>
    /// One sweep row: a count label, gold and experience totals, a grid of item cells, and a tip
    /// that is shown when no items dropped.
    /// </summary>
    public class UISweepGroup : UIGroup
    {
        public UILabelEx sweepTimes;
        public UILabelEx goldLabel;
        public UILabelEx expLabel;
        public UIGrid rewardGrid;
        public GameObject tip;
        public UITweener tween;
        private int gold;
        private int exp;

        //列表对象
        public List<ItemGroup> itemList = new List<ItemGroup>();

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            sweepTimes = _parent.GetChildControl<UILabelEx>("Lbl_SweepTime");
            goldLabel = _parent.GetChildControl<UILabelEx>("Lbl_Gold");
            expLabel = _parent.GetChildControl<UILabelEx>("Lbl_Exp");
            rewardGrid = _parent.GetChildControl<UIGrid>("Grid");
            // The tip is a GameObject that is toggled on its own, not a label.
            tip = _parent.GetChildControl<Transform>("Lbl_Tip").gameObject;
            // The tween is read from the row root. Its delay plus duration sets how long the
            // coroutine waits before showing the next row.
            tween = _parent.GetComponent<UITweener>();
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();

            //销毁
            for (int i = 0; i < itemList.Count; i++)
            {
                // Destroys each cell's GameObject before the list is emptied, so no cells are left
                // orphaned under the grid.
                itemList[i].parent.Destroy();
            }

            itemList.Clear();
        }

        /// <summary>
        /// 设置奖励组队值
        /// </summary>
        /// <param name="_reward"></param>
        public void SetGroupValue(CleanSweepingPrize.data _reward)
        {
            //对象是否可用
            parent.SetActive(_reward == null ? false : true);
            // A null entry hides the row and destroys its cells.
            if (null == _reward)
            {
                ClearGroup();
                return;
            }

            //设置扫荡次数
            sweepTimes.text = GameMessage.GetLang("$sweeptimes", _reward.sweepingIndex + 1);

            //过滤
            gold = 0;
            exp = 0;
            int count = 0;
            // Gold and TeamExp amounts are summed into the two labels, and any other prize type
            // becomes a cell. For example, an entry with gold 100, gold 50 and one item shows 150
            // gold and one cell. The count label shows sweepingIndex + 1, so index 0 reads as
            // sweep 1.
            for (int i = 0; i < _reward.prizeList.Count; i++)
            {
                FightPrize.data data = _reward.prizeList[i];
                if (data.prizeType == (int)PrizeType.Gold)
                {
                    gold += data.amount;
                }
                else if (data.prizeType == (int)PrizeType.TeamExp)
                {
                    exp += data.amount;
                }
                else
                {
                    ++count;

                    ItemGroup item = new ItemGroup();
                    GameObject go = NGUITools.AddChild(rewardGrid.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem);

                    item.InitGroup(go);
                    item.SetGroupValue(new RewardStruct((PrizeType)data.prizeType, data.prizeID, data.amount), false);
                    item.UseItemTips(UIWidget.Pivot.Top);

                    itemList.Add(item);
                }
            }

            goldLabel.text = gold.ToString();
            expLabel.text = exp.ToString();
            tip.gameObject.SetActive(count == 0);

            // The name is a ten-digit number that falls as the index rises: index 0 gives
            // 2147483647 and index 2 gives 2147483645. Any ordering by name therefore puts later
            // sweeps first.
            parent.name = ((uint)int.MaxValue - _reward.sweepingIndex).ToString("D10");
            rewardGrid.Reposition();
        }
    }

    //关闭按钮
    private UIButton buttonClose;

    //奖励面板
    private UIPanel rewardPanel;
    private UIScrollView scroll;
    private UITable rewardTable;
    private GameObject tempSweep;

    //额外奖励
    private GameObject extraReward;
    private UIGrid extraGrid;
    private GameObject extraTip;
    private UILabelEx extraExp;
    private UILabelEx extraGold;

    //闭合动画
    private UITweener closeTween;

    //列表对象
    private List<UISweepGroup> sweepList = new List<UISweepGroup>();
    private List<ItemGroup> extraItem = new List<ItemGroup>();
    private S_CleanSweeping.data sweepData;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        buttonClose = uiPrefab.GetChildControl<UIButton>("Container_Ok/Btn_OK");
        closeTween = uiPrefab.GetChildControl<UITweener>("Container_Ok");
        // Adds an event trigger to Container_Ok if it has none. A click anywhere on that container
        // then goes to OnReturn, the same as the OK button.
        UIEventTrigger trigger = closeTween.AddMissingComponent<UIEventTrigger>();

        EventDelegate.Add(buttonClose.onClick, OnReturn);
        EventDelegate.Add(trigger.onClick, OnReturn);

        extraReward = uiPrefab.GetChildControl<Transform>("Panel/Table/Container_Extra").gameObject;
        extraReward.SetActive(false);
        extraGrid = uiPrefab.GetChildControl<UIGrid>("Panel/Table/Container_Extra/Grid");
        extraTip = uiPrefab.GetChildControl<Transform>("Panel/Table/Container_Extra/Lbl_RewardTip").gameObject;
        extraExp = uiPrefab.GetChildControl<UILabelEx>("Panel/Table/Container_Extra/Lbl_Exp");
        extraGold = uiPrefab.GetChildControl<UILabelEx>("Panel/Table/Container_Extra/Lbl_Gold");

        rewardPanel = uiPrefab.GetChildControl<UIPanel>("Panel");
        scroll = uiPrefab.GetChildControl<UIScrollView>("Panel");
        rewardTable = uiPrefab.GetChildControl<UITable>("Panel/Table");
        tempSweep = uiPrefab.GetChildControl<Transform>("Panel/Table/Container_Sweep").gameObject;

        // 参与SubUi激活管理队列
        subUIPanels.Add(rewardPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        //更新列表
        uiWindow.StartCoroutine(ViewSweepReward());
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        // Resets the boss counter as soon as closing begins.
        BossLevelMgr.Instance.newBossCount = 0;
    }

    protected override void OnClose()
    {
        base.OnClose();

        // Destroys the row objects and the extra cells. The next opening then builds new rows,
        // because the coroutine only creates a row when sweepList is shorter than the current
        // index.
        for (int i = 0; i < sweepList.Count; i++)
        {
            sweepList[i].parent.Destroy();
        }
        sweepList.Clear();
        for (int i = 0; i < extraItem.Count; ++i)
        {
            extraItem[i].parent.Destroy();
        }
        extraItem.Clear();
    }

    IEnumerator ViewSweepReward()
    {
        int gold = 0;
        // Gold starts from zero, while experience starts from the sweep-wide addExp value.
        int exp = sweepData.addExp;
        extraReward.SetActive(false);
        scroll.ResetPosition();

        //获得关卡消耗物品
        RefUniformItem needItem = LevelInfoWindow.instance.currentItem;
        bool getNeedItem = false;
        if (needItem != null && !RefUniformItem.IsChip(needItem.ItemType, needItem.ItemID))
        {
            if (needItem.ItemType == PrizeType.Card)
            {
                RefCardChip cardChip = RefCardChip.GetRef(needItem.ItemID);
                if (cardChip != null)
                {
                    needItem = RefUniformItem.GetRef(PrizeType.Cardchip, cardChip.ID);
                }
            }
            else if (needItem.ItemType == PrizeType.Equip)
            {
                RefEquipChip equipChip = RefEquipChip.GetEquipChipByEquipId(needItem.ItemID);
                if (equipChip != null)
                {
                    needItem = RefUniformItem.GetRef(PrizeType.Equipchip, equipChip.ID);
                }
            }
        }

        // Counts to Count - 1, so the final entry is left for the extra block. For example, with
        // four entries, indices 0 to 2 become rows and index 3 becomes the extra block.
        for (int i = 0; i < sweepData.sweepPrizeList.Count - 1; ++i)
        {
            CleanSweepingPrize.data sweepPrize = sweepData.sweepPrizeList[i];
            // Rows are reused when they already exist and created from the Container_Sweep
            // template only when missing.
            if (sweepList.Count <= i)
            {
                //添加目标到奖励组
                UISweepGroup uiGroup = new UISweepGroup();
                GameObject go = NGUITools.AddChild(rewardTable.gameObject, tempSweep);

                uiGroup.InitGroup(go);
                sweepList.Add(uiGroup);
            }
            sweepList[i].SetGroupValue(sweepPrize);
            sweepList[i].parent.ResetTween(true);
            sweepList[i].parent.BeginTween(true, true);

            for (int prizeIndex = 0; prizeIndex < sweepPrize.prizeList.Count; ++prizeIndex)
            {
                // The needed item counts as dropped if any row has a prize with the same type and
                // id. Only the row entries are searched here.
                if (needItem != null && (int)needItem.ItemType == sweepPrize.prizeList[prizeIndex].prizeType && needItem.ItemID == sweepPrize.prizeList[prizeIndex].prizeID)
                {
                    getNeedItem = true;
                }
            }

            // Waits for this row's tween to finish before the next row appears, so the rows reveal
            // one after another.
            yield return new WaitForSeconds(sweepList[i].tween.delay + sweepList[i].tween.duration);
        }

        if (getNeedItem)
        {
            string itemName = RefUniformItem.GetItemName(needItem.ItemType, needItem.ItemID);
            string itemCount = ItemMgr.GetItemCount(needItem.ItemType, needItem.ItemID).ToString();
            // Chips show owned and required counts, for example "3/10". Other types show only the
            // amount owned.
            if (needItem.ItemType == PrizeType.Cardchip)
            {
                RefCardChip cardChip = RefCardChip.GetRefCardChip(needItem.ItemID);
                itemCount = string.Format("{0}/{1}", ItemMgr.GetItemCount(needItem.ItemType, needItem.ItemID), cardChip.ChipCount);
            }
            else if (needItem.ItemType == PrizeType.Equipchip)
            {
                RefEquipChip equipChip = RefEquipChip.GetRef(needItem.ItemID);
                itemCount = string.Format("{0}/{1}", ItemMgr.GetItemCount(needItem.ItemType, needItem.ItemID), equipChip.ChipCount);
            }
            else if (needItem.ItemType == PrizeType.ITEM_TYPE_ACCESSORY_CHIP)
            {
                RefRune rune = RefRune.GetRef(needItem.ItemID);
                // Material runes show only the amount owned. Other rune types are converted to
                // their target rune, whose merge requirement gives the required count.
                if (rune.RuneType == RuneMaterialType.Material)
                {
                    itemCount = ItemMgr.GetItemCount(needItem.ItemType, needItem.ItemID).ToString();
                }
                else
                {
                    RefRune runeChip = RefRune.GetRef(needItem.ItemID);
                    rune = runeChip.GetChipToRune();
                    itemCount = string.Format("{0}/{1}", ItemMgr.GetItemCount(needItem.ItemType, needItem.ItemID), rune.GetMergeNeedCount(runeChip.ID));
                }
            }

            GameMessage.ShowMessage("SweepGetNeedItem", itemName, itemCount);
        }

        int count = 0;
        extraReward.SetActive(true);
        // Starts at the last index, so the body runs once, over the final entry.
        for (int i = sweepData.sweepPrizeList.Count - 1; i < sweepData.sweepPrizeList.Count; ++i)
        {
            CleanSweepingPrize.data sweepPrize = sweepData.sweepPrizeList[i];
            for (int j = 0; j < sweepPrize.prizeList.Count; j++)
            {
                FightPrize.data prize = sweepPrize.prizeList[j];
                if (prize.prizeType == (int)PrizeType.Gold)
                {
                    gold += prize.amount;
                }
                else if (prize.prizeType == (int)PrizeType.TeamExp)
                {
                    exp += prize.amount;
                }
                else
                {
                    ++count;

                    ItemGroup item = new ItemGroup();
                    GameObject go = NGUITools.AddChild(extraGrid.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem);
                    item.InitGroup(go);
                    item.SetGroupValue(new RewardStruct((PrizeType)prize.prizeType, prize.prizeID, prize.amount), false);
                    item.UseItemTips(UIWidget.Pivot.Top);
                    extraItem.Add(item);
                }
            }

            // 刷新
            extraExp.text = exp.ToString();
            // The extra labels show the gold and experience totalled in this loop, with experience
            // starting from sweepData.addExp.
            extraGold.text = gold.ToString();

            // Uses the same descending-name scheme as the rows, so the extra block sorts against
            // them by its own sweepingIndex.
            extraReward.name = ((uint)int.MaxValue - sweepPrize.sweepingIndex).ToString("D10");
        }
        // Shows the empty-rewards tip when the extra entry produced no cells.
        extraTip.gameObject.SetActive(count == 0);
        extraGrid.Reposition();
        // The extra block is animated only after every row has finished its wait.
        extraReward.ResetTween(true);
        extraReward.BeginTween(true, true);
    }

    private void BossLevelAppear()
    {
        // The last step of the close chain: it sends focus elsewhere, then opens the boss window
        // only if the boss counter is still positive.
        WinMsg.SendMsg(WinMsgType.FocusOther, uiPrefab);
        if (BossLevelMgr.Instance.newBossCount > 0)
        {
            BossAppearWindow.instance.OpenBossAppear(false);
        }
    }

    private void CheckUpgrade()
    {
        // Shows the level-up window first if the team level changed, then continues to the boss
        // step from its callback.
        if (PluginSingleton<PlayerInforMgr>.Instance.levelChange)
        {
            LevelUpWindow.instance.OpenLevelChangeWindow(BossLevelAppear);
        }
        else
        {
            BossLevelAppear();
        }
    }

    public void ViewSweepResult(S_CleanSweeping.data _data)
    {
        // The stored data is what the coroutine reads once DoOpen triggers OnOpen, so it must be
        // set before opening.
        sweepData = _data;

        //启动动画等待播放
        uiPrefab.ResetTween(false);
        // A one-shot handler, so each opening adds one run of the close chain and it does not
        // build up across openings.
        EventDelegate.Add(closeTween.onFinished, CheckTriggerTimeLimitGoods, true);

        DoOpen();
    }

    private void CheckTriggerTimeLimitGoods()
    {
        // If the shop has goods to show, the upgrade check waits until that shop window closes.
        // Otherwise it runs at once.
        if (PluginSingleton<ShopMarketMgr>.Instance.viewGoods != null)
        {
            ShoperAppearWindow.instance.OpenWindow(PluginSingleton<ShopMarketMgr>.Instance.viewGoods);
            EventDelegate.Add(ShoperAppearWindow.instance.OnCloseCallBack, CheckUpgrade, true);
        }
        else
        {
            CheckUpgrade();
        }
    }
}
