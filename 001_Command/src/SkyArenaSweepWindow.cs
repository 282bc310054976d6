/*
 * Plays an animated list of sky-arena sweep rewards, one row per fight. On open, a coroutine walks
 * SkyArenaMgr.sweepReward. For each fight it clones the hidden Container_Sweep template into the
 * table, fills in the gold and one item, and waits for that row's tween to finish before starting
 * the next row. After the last row it shows the extra-reward container with the win-count prizes.
 * It then clears winCountPrize and resets isSweeped on SkyArenaWindow. On close, every row and
 * extra item is destroyed so the next open builds them again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using core;

public class SkyArenaSweepWindow : BaseWindowWrapper<SkyArenaSweepWindow>
{
    #region 界面控件对象

    /// <summary>
    /// One row for a single sweep fight. itemList keeps the item widgets this row created, so
    /// ClearGroup can destroy them.
    /// </summary>
    public class UISweepGroup : UIGroup
    {
        public UILabelEx sweepTimes;
        public UILabelEx goldLabel;
        public UIGrid rewardGrid;
        public List<ItemGroup> itemList = new List<ItemGroup>();
        public UITweener tween;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            sweepTimes = _parent.GetChildControl<UILabelEx>("Lbl_SweepTime");
            goldLabel = _parent.GetChildControl<UILabelEx>("Lbl_Gold");
            rewardGrid = _parent.GetChildControl<UIGrid>("Grid");
            tween = _parent.GetComponent<UITweener>();
        }

        protected override void ClearGroup()
        {
            base.ClearGroup();
            for (int i = 0; i < itemList.Count; i++)
            {
                UnityEngineExtends.Destroy(itemList[i].parent);
            }
            itemList.Clear();
        }

        /// <summary>
        /// _fight is a zero-based index into the parallel lists golds, itemIds and itemCounts. A
        /// negative index hides and clears the row. The label shows _fight + 1, so index 0 reads as
        /// fight 1.
        /// </summary>
        public void SetGroupValue(int _fight)
        {
            parent.SetActive(_fight >= 0);
            if (_fight < 0)
            {
                ClearGroup();
                return;
            }

            sweepTimes.text = GameMessage.GetLang("$Win_SkyArena_Sweet", _fight + 1);
            int gold = Singleton<SkyArenaMgr>.Instance.sweepReward.golds[_fight];
            goldLabel.text = gold.ToString();

            int itemID = Singleton<SkyArenaMgr>.Instance.sweepReward.itemIds[_fight];
            int itemNum = Singleton<SkyArenaMgr>.Instance.sweepReward.itemCounts[_fight];
            RefUniformItem refItem = RefUniformItem.GetRef(itemID);

            ItemGroup item = new ItemGroup();
            GameObject go = NGUITools.AddChild(rewardGrid.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem);
            item.InitGroup(go);

            item.SetGroupValue(new RewardStruct(refItem,itemNum), false);
            item.UseItemTips(UIWidget.Pivot.Top);
            itemList.Add(item);
            // Row names shrink as the index grows: fight 0 gets "2147483647" and fight 1 gets
            // "2147483646". The table's name-based ordering therefore follows this value.
            parent.name = (int.MaxValue - _fight).ToString("D10");
            rewardGrid.Reposition();
        }
    }

    UIButton buttonClose;
    UITweener closeTween;
    GameObject extraReward;
    UILabel extraSweepReward;
    UILabel extraGold;
    UIGrid extraGrid;
    UIPanel rewardPanel;
    UIScrollView scroll;
    UITable rewardTable;
    GameObject tempSweep;

    #endregion

    #region 数据定义

    List<UISweepGroup> sweepList = new List<UISweepGroup>();
    List<ItemGroup> extraItem = new List<ItemGroup>();

    #endregion

    #region 界面操作

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        buttonClose = uiPrefab.GetChildControl<UIButton>("Container_Ok/Btn_OK");
        closeTween = uiPrefab.GetChildControl<UITweener>("Container_Ok");
        // A UIEventTrigger is added to the container so that clicking it closes the window, the
        // same as the OK button.
        UIEventTrigger closeTrigger = NGUITools.AddMissingComponent< UIEventTrigger>(closeTween.gameObject);
        
        EventDelegate.Add(buttonClose.onClick, OnReturn);
        EventDelegate.Add(closeTrigger.onClick, OnReturn);

        extraReward = uiPrefab.GetChildControl<Transform>("Panel/Table/Container_Extra").gameObject;
        extraReward.SetActive(false);
        extraSweepReward = uiPrefab.GetChildControl<UILabel>("Panel/Table/Container_Extra/Lbl_SweepReward");
        extraGold = uiPrefab.GetChildControl<UILabel>("Panel/Table/Container_Extra/Lbl_Gold");
        extraGrid = uiPrefab.GetChildControl<UIGrid>("Panel/Table/Container_Extra/Grid");

        rewardPanel = uiPrefab.GetChildControl<UIPanel>("Panel");
        scroll = uiPrefab.GetChildControl<UIScrollView>("Panel");
        rewardTable = uiPrefab.GetChildControl<UITable>("Panel/Table");
        tempSweep = uiPrefab.GetChildControl<Transform>("Panel/Table/Container_Sweep").gameObject;
        // The template stays hidden. Its clones start hidden as well, and ViewSweepReward
        // activates each one before filling it.
        tempSweep.SetActive(false);

        subUIPanels.Add(rewardPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        uiWindow.StartCoroutine(ViewSweepReward());
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    protected override void OnClose()
    {
        base.OnClose();

        //清理数据
        for (int i = 0; i < sweepList.Count; i++)
        {
            UnityEngineExtends.Destroy(sweepList[i].parent);
        }
        // After the list is emptied, ViewSweepReward finds no existing rows and clones fresh ones
        // on the next open.
        sweepList.Clear();
        for (int i = 0; i < extraItem.Count; i++)
        {
            UnityEngineExtends.Destroy(extraItem[i].parent);
        }
        extraItem.Clear();
    }

    IEnumerator ViewSweepReward()
    {
        scroll.ResetPosition();
        extraReward.SetActive(false);
        // The number of fights is taken from itemIds.Count. golds and itemCounts are indexed with
        // the same value, so they need at least that many entries.
        for (int i = 0; i < Singleton<SkyArenaMgr>.Instance.sweepReward.itemIds.Count; i++)
        {
            // A row is reused when one already exists at this index; otherwise a new one is cloned
            // from the template.
            if (sweepList.Count <= i)
            {
                UISweepGroup sweep = new UISweepGroup();
                GameObject go = NGUITools.AddChild(rewardTable.gameObject, tempSweep);
                sweep.InitGroup(go);
                sweepList.Add(sweep);
            }
            sweepList[i].parent.SetActive(true);
            sweepList[i].SetGroupValue(i);
            rewardTable.Reposition();
            sweepList[i].parent.ResetTween();
            sweepList[i].parent.BeginTween();
            // Each row's wait is its tween's delay plus duration. For example, a delay of 0.2 and
            // a duration of 0.5 means the next row starts 0.7 s later.
            yield return new WaitForSeconds(sweepList[i].tween.delay + sweepList[i].tween.duration);
        }

        extraReward.SetActive(true);
        List<FightPrize.data> winCountPrize = Singleton<SkyArenaMgr>.Instance.winCountPrize;
        for (int i = 0; i < winCountPrize.Count; i++)
        {
            FightPrize.data prize = winCountPrize[i];
            ItemGroup item = new ItemGroup();
            // A gold prize only sets the label, so a later gold prize overwrites an earlier one.
            // Every other prize type gets its own item widget in extraGrid.
            if ((PrizeType)prize.prizeType == PrizeType.Gold)
            {
                extraGold.text = prize.amount.ToString();
            }
            else
            {
                GameObject go = NGUITools.AddChild(extraGrid.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem);
                item.InitGroup(go);

                item.SetGroupValue(new RewardStruct((PrizeType)prize.prizeType, prize.prizeID, prize.amount), false);
                item.UseItemTips(UIWidget.Pivot.Top);
                extraItem.Add(item);
            }
            // The extra container's name is one below the last row's name. With 3 fights the rows
            // are 2147483647 to 2147483645 and the extra container is 2147483644.
            extraReward.name = (int.MaxValue - Singleton<SkyArenaMgr>.Instance.sweepReward.itemIds.Count).ToString("D10");
        }

        extraGrid.Reposition();
        rewardTable.Reposition();
        extraReward.ResetTween();
        extraReward.BeginTween();

        // The extra-reward text is built from the number of sweep fights.
        extraSweepReward.text = GameMessage.GetLang("$Win_SkyArenaSweepWindow_ExtraReward", Singleton<SkyArenaMgr>.Instance.sweepReward.itemIds.Count);

        // These run only after the whole sequence has played. Emptying winCountPrize means the
        // same prizes are not added again on a later open.
        Singleton<SkyArenaMgr>.Instance.winCountPrize.Clear();
        BaseWindowWrapper<SkyArenaWindow>.instance.isSweeped = false;
    }

    #endregion
}
