/*
 * Shows the rewards of an endless-tower sweep one floor at a time and lets the player claim them
 * all. OpenWnd stores the start floor and opens the window. OnOpen then starts ViewSweepReward,
 * which asks EndlessLevelMgr for the floors with rewards between startLevel and SweapMaxLevel,
 * fills one LayerRewardGroup per floor from that level's reward data, and plays each row's tween
 * before filling the next. The claim button closes the window and, if a sweep reward is still
 * waiting, sends the receive request. startLevel uses -1 as unset, and OnClose puts it back to -1
 * after destroying every row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using core;


public class ClimbTowerReward : BaseWindowWrapper<ClimbTowerReward>
{

    UIButton btnClaimReward;


    UIPanel rewardPanel;
    UITable rewardTable;

    UIScrollView scroll;

    /// <summary>
    /// One row of the list, holding a floor title, gold, another currency and an item grid built
    /// from the floor's level reward.
    /// </summary>
    public class LayerRewardGroup : UIGroup
    {
        UILabelEx lblTitle;//*层
        UILabelEx lblGold;//金币
        UILabelEx lblOther;
        UIGrid uigrid;

        public UITweener tween;

        List<BagItemGroup> itemGroupList = new List<BagItemGroup>();

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            lblTitle = parent.GetChildControl<UILabelEx>("Lbl_Title");
            lblGold = parent.GetChildControl<UILabelEx>("Lbl_Gold");
            lblOther = parent.GetChildControl<UILabelEx>("Lbl_Currency");
            uigrid = parent.GetChildControl<UIGrid>("Grid");
            // The tween is read from the row root itself, not from a child; ViewSweepReward waits
            // for its delay plus duration between rows.
            tween = _parent.GetComponent<UITweener>();
        }

        /// <summary>
        /// Destroys the item icons this row created, so a cleared row keeps no leftover
        /// BagItemGroups.
        /// </summary>
        protected override void ClearGroup()
        {
            base.ClearGroup();

            for (int i = 0; i < itemGroupList.Count; i++)
            {
                itemGroupList[i].parent.Destroy();
            }
            itemGroupList.Clear();
        }

        public void SetLayerRewardGroupValue(int _layer)
        {
            // A floor of 0 or below hides the row and drops its items instead of looking up any
            // data.
            parent.SetActive(_layer > 0);

            if (_layer <= 0)
            {
                ClearGroup();
                return;
            }
            
            // The floor number maps to an endless-level entry, whose LevelID leads to the level
            // and its reward id.
            RefEndlessLevel refEndlessLevel = RefEndlessLevel.GetRef(_layer);
            if (refEndlessLevel == null)
                return;
            RefLevel levelRef = RefLevel.GetRefLevel(refEndlessLevel.LevelID);
            if (levelRef == null)
                return;
            lblTitle.text = string.Format(GameMessage.GetLang("TheDreamLevel"), _layer);
            int gold = RefReward.GetValue(levelRef.Reward, PrizeType.PT_MONEY);
            lblGold.SetActive(gold > 0);//金币
            lblGold.text = gold.ToString();
            int OtherGold = RefReward.GetValue(levelRef.Reward, PrizeType.Other);
            // The other currency is doubled only when the double-drop activity is open and also
            // flagged for endless levels, so 50 shows as 100; gold is not doubled here.
            OtherGold = PluginSingleton<ActivityMgr>.Instance.doubleDropData.endlessLvOpen == 1 && PluginSingleton<ActivityMgr>.Instance.DoubleDropOpen ? OtherGold*2 : OtherGold;
            lblOther.SetActive(OtherGold > 0);
            lblOther.text = OtherGold.ToString();

            List<RewardStruct> rewards = RefReward.GetItemRewardList(levelRef.Reward);

            int itemCount = rewards.Count;
            uigrid.gameObject.SetActive(itemCount > 0);
            if (itemCount > 0)
            {
                for (int i = 0; i < itemCount; i++)
                {
                    RewardStruct reward = rewards[i];
                    var item = new BagItemGroup();
                    // Each reward gets a new copy of the shared item prefab under the grid, with
                    // its tip opening above the icon.
                    GameObject obj = NGUITools.AddChild(uigrid.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem);
                    item.InitGroup(obj);
                    item.SetGroupValue(reward, true);
                    item.UseItemTips(UIWidget.Pivot.Top);

                    itemGroupList.Add(item);
                }

                // Names the row with a 10-digit count down from int.MaxValue, so higher floors get
                // smaller names: floor 5 gives 2147483642 and floor 12 gives 2147483635. A table
                // that sorts by name therefore puts higher floors first.
                parent.name = (int.MaxValue - _layer).ToString("D10");
                uigrid.Reposition();
            }
            else
            {
                parent.name = (int.MaxValue - _layer).ToString("D10");
            }
        }
    }

    /// <summary>
    /// Rows built so far, in the same order as the floor list of the last ViewSweepReward run.
    /// </summary>
    List<LayerRewardGroup> layerRewardUIList = new List<LayerRewardGroup>();

    /// <summary>
    /// Hidden row template. NGUITools.AddChild copies it in its inactive state, and
    /// SetLayerRewardGroupValue activates the copies whose floor is above 0.
    /// </summary>
    static GameObject REWARD_PER_LEVEL;

    GameObject doneTip;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnClaimReward = uiPrefab.GetChildControl<UIButton>("Btn_AllReceive");
        EventDelegate.Set(btnClaimReward.onClick, OnClaimReward);

        rewardPanel = uiPrefab.GetChildControl<UIPanel>("Panel");

        scroll = uiPrefab.GetChildControl<UIScrollView>("Panel");

        rewardTable = uiPrefab.GetChildControl<UITable>("Panel/Table");
        subUIPanels.Add(rewardPanel);

        REWARD_PER_LEVEL = uiPrefab.GetChildControl<Transform>("Panel/Table/Container_Sweep").gameObject;
        REWARD_PER_LEVEL.SetActive(false);

        doneTip = uiPrefab.GetChildControl<Transform>("Panel/Table/Container_Extra").gameObject;
        doneTip.SetActive(false);
    }

    /// <summary>
    /// -1 means no start floor is set; OpenWnd refuses it, and OnOpen logs an error instead of
    /// building the list.
    /// </summary>
    public int startLevel = -1;
    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        // The return key closes the window only while it is open, because the handler is removed
        // again in OnPreClose.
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
        if (startLevel != -1)
            uiWindow.StartCoroutine(ViewSweepReward());
        else
            Debug.LogError("无尽关卡扫荡从0开始,起始层错误!");
    }

    protected override void OnClose()
    {
        base.OnClose();
        for (int i = 0; i < layerRewardUIList.Count; i++)
        {
            layerRewardUIList[i].parent.Destroy();
        }
        layerRewardUIList.Clear();
        startLevel = -1;
    }



    public void OpenWnd(int _startLevel)
    {
        if (_startLevel == -1)
            return;
        startLevel = _startLevel;
        Open();
    }


    public IEnumerator ViewSweepReward()
    {
        doneTip.SetActive(false);
        // Hides the end marker and moves the scroll view back to its start before any rows are
        // filled.
        scroll.ResetPosition();

        EndlessLevelInfo progressInfo = PluginSingleton<EndlessLevelMgr>.Instance.progressInfo;
        // Nothing is shown unless the progress data still marks a sweep reward as waiting.
        if (!progressInfo.data.waitSweepReward)
        {
            yield break;
        }

        List<int> layers = PluginSingleton<EndlessLevelMgr>.Instance.GetHasRewardLayerList(startLevel, PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.SweapMaxLevel);

        int layerCount = layers.Count;

        if (layerCount == 0)
            yield break;
        int uiCount = layerRewardUIList.Count;
        for (int i = 0; i < layerCount; i++)
        {
            // Existing rows are reused, and a new one is cloned from the template only when there
            // are fewer rows than floors.
            if (i >= uiCount)
            {
                LayerRewardGroup layerGroup = new LayerRewardGroup();
                GameObject ob = NGUITools.AddChild(rewardTable.gameObject, REWARD_PER_LEVEL);
                layerGroup.InitGroup(ob);
                layerRewardUIList.Add(layerGroup);
            }

            layerRewardUIList[i].SetLayerRewardGroupValue(layers[i]);

            layerRewardUIList[i].parent.ResetTween(true);
            layerRewardUIList[i].parent.BeginTween(true, true);

            // Waiting for delay plus duration lets each row finish its tween before the next is
            // filled; a delay of 0.1 and a duration of 0.3 give 0.4 s per row.
            yield return new WaitForSeconds(layerRewardUIList[i].tween.delay + layerRewardUIList[i].tween.duration);
        }

        doneTip.SetActive(true);
        // With 3 floors the marker is named 2147483634, which is int.MaxValue - 13.
        doneTip.name = (int.MaxValue - (layerCount + 10)).ToString("D10");

        rewardTable.Reposition();
    }
    void OnClaimReward()
    {
        // The window closes before the check, so the button always dismisses it, but the request
        // goes out only while a reward is waiting.
        Close();
        if (!PluginSingleton<EndlessLevelMgr>.Instance.progressInfo.data.waitSweepReward)
        {
            return;
        }
        PluginSingleton<EndlessLevelMgr>.Instance.Send_ReceiveSweepEndlessPrize();
    }
}
