/*
 * Shows a notice for one trial type, which TrialSelectWindow opens when the chosen trial is not
 * open, together with that trial's reward list. OnInitUIControlLogic builds, for Hard and for
 * Difficult, a hidden notice container named by the enum's numeric value and a RewardGroup inside
 * it. Open stores the type and calls DoOpen, and OnOpen calls RefreshWnd. RefreshWnd hides both
 * notices, then shows only the one for which ChallengeMgr returns a TrialInfo and fills its
 * rewards from the trial's RewardID. RewardGroup keeps a list of ItemGroup rows cloned from a
 * hidden template and reuses them across refreshes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrailSelectNoticeWindow : BaseWindowWrapper<TrailSelectNoticeWindow>
{
    /// <summary>
    /// 试炼点类型对应Prefab中Container_Notice下标
    /// </summary>
    private TrialLevelType curTrialLevelType;

    /// <summary>
    /// 试炼点类型对应子节点
    /// </summary>
    Dictionary<TrialLevelType, GameObject> descriptionDict = new Dictionary<TrialLevelType, GameObject>();

    /// <summary>
    /// One RewardGroup per trial type, built over the Container_Reward inside that type's notice
    /// container.
    /// </summary>
    Dictionary<TrialLevelType, RewardGroup> rewardDict = new Dictionary<TrialLevelType, RewardGroup>();

	protected override void OnInitUIControlLogic ()
	{
		base.OnInitUIControlLogic ();
        InitDescriptionPanel(TrialLevelType.Hard);
        InitDescriptionPanel(TrialLevelType.Difficult);
	}

    void InitDescriptionPanel(TrialLevelType type)
    {
        // The child path is "Container_Notice" plus the enum's integer value; a type whose value
        // is 2 would map to "Container_Notice2". Only Hard and Difficult are registered here.
        descriptionDict[type] = uiPrefab.GetChildControl<Transform>("Container_Notice" + (int)type).gameObject;
        descriptionDict[type].SetActive(false);

        GameObject rewardGO = descriptionDict[type].GetChildControl<Transform>("Container_Reward").gameObject;
        rewardDict[type] = new RewardGroup();
        rewardDict[type].InitGroup(rewardGO);
        subUIPanels.Add(rewardGO.GetChildControl<UIPanel>("UISv_RewardList/Panel"));
    }

    protected override void OnPreOpen ()
    {
        base.OnPreOpen ();
    }

    protected override void OnPreClose ()
    {
        base.OnPreClose ();
    }

    protected override void OnOpen ()
    {
        base.OnOpen ();
        RefreshWnd ();
    }

    protected override void OnClose ()
    {
        base.OnClose ();
    }

    /// <summary>
    /// The type must be stored before DoOpen, because the refresh in OnOpen reads
    /// curTrialLevelType.
    /// </summary>
    public void Open(TrialLevelType _type)
    {
        curTrialLevelType = _type;
        DoOpen ();
    }

    private void RefreshWnd()
    { 
        RefreshTrialNotice(curTrialLevelType);
    }

    private void RefreshTrialNotice(TrialLevelType _type)
    {
        // Both notices are hidden first, so the one shown at a previous opening never stays
        // visible. When ChallengeMgr has no TrialInfo for the type, the window opens with neither
        // notice shown.
        descriptionDict[TrialLevelType.Difficult].SetActive(false);
        descriptionDict[TrialLevelType.Hard].SetActive(false);
            TrialInfo ti = PluginSingleton<ChallengeMgr>.Instance.GetTrialLevelType(_type);
        if(ti != null)
        {
            descriptionDict[_type].SetActive(true);
            rewardDict[_type].RefreshReward(ti.refInfo.RewardID);
        }
    }

    /// <summary>
    /// An icon slot for one reward. InitGroup puts a UIEventTrigger on the slot as groupButton and
    /// finds its Spt_Item sprite, and SetGroupValue stores the type and id that the tooltip uses.
    /// </summary>
    public class ItemGroup : UIGroup
    {
        public PrizeType itemType;

        public UISprite itemSprite;

        public ItemGroup()
        { 
        }

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
            itemSprite = _parent.GetChildControl<UISprite>("Spt_Item");
        }

        public void SetGroupValue(PrizeType _type, int _id)
        {
            sid = _id;
            // An id of 0 clears the slot unless the prize type is a currency, so a currency with
            // id 0 still shows its icon. sid is set before this check, so it holds 0 after the
            // slot is cleared.
            if (_id == 0 && !PluginSingleton<GeneralDefine>.Instance.IsCurrency(_type))
            {
                ClearGroup();
                return;
            }
            parent.SetActive(true);
            itemType = _type;
            RefIcon.SetSprite(itemSprite, RefUniformItem.GetItemIconID(_type, _id));
        }

        public void Show(bool _show)
        {
            parent.SetActive(_show);
        }

        public void OpenItemTip()
        {
            // The tooltip always describes a count of 1 of the stored type and id, anchored to the
            // right of the slot.
            Singleton<ItemToolTips>.Instance.ShowItemTips(parent, UIWidget.Pivot.Right, new RewardStruct(itemType, sid, 1));
        }
    }

    /// <summary>
    /// The reward list inside one notice; rewardUIList holds the spawned rows in the order of the
    /// reward's ItemList.
    /// </summary>
    class RewardGroup : UIGroup
    {
        public List<ItemGroup> rewardUIList = new List<ItemGroup>();

        int rewardID = 0;

        UIPanel rewardsPanel;
        UITable rewardsGrid;
        UIScrollView rewardsScrollView;

        GameObject rewardUITemplate = null;

        public RewardGroup()
        {
        }

        /// <summary>
        /// Empties the list and hides the template, which serves only as the source for clones. The
        /// table is set to alphabetical sorting, and the D8 row names below keep that order the
        /// same as the list order.
        /// </summary>
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            _parent.SetActive(true);
            rewardID = 0;
            rewardUIList.Clear();

            rewardUITemplate = _parent.GetChildControl<Transform>("UISpr_Reward_Template").gameObject;
            rewardUITemplate.SetActive(false);
            rewardsPanel = _parent.GetChildControl<UIPanel>("UISv_RewardList/Panel");
            rewardsGrid = rewardsPanel.gameObject.GetComponentInChildrenFast<UITable>();
            rewardsScrollView = rewardsPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();

            rewardsScrollView.Press(true);

            if (rewardsGrid != null)
            {
                rewardsGrid.sorting = UITable.Sorting.Alphabetic;
            }
        }

        public void RefreshReward(int _rewardId)
        {
            if (this.rewardID > 0 && this.rewardID == _rewardId)
            {
                return;
            }
            // The scroll view returns to its start before the rows change.
            rewardsScrollView.ResetPosition();
            RefReward refReward = RefReward.GetReward(_rewardId);
            // An unknown reward id leaves the existing rows as they are.
            if (refReward == null)
            {
                return;
            }

            // Existing rows are reused for the first entries and any extra rows are hidden; new
            // rows are made only for entries past the old count. Example: 3 old rows and 5 items
            // reuse rows 0 to 2 and create 2 more, while 5 old rows and 2 items update rows 0 and
            // 1 and hide rows 2 to 4.
            int newItemCount = refReward.ItemList.Count;
            int oldItemCount = this.rewardUIList.Count;
            RefUniformItem refItem = null;
            ItemGroup uiItem = null;
            for (int i = 0; i < oldItemCount; ++i)
            {
                uiItem = this.rewardUIList[i];
                if (i < newItemCount)
                {
                    refItem = RefUniformItem.GetRef(refReward.ItemList[i]);
                    uiItem.Show(true);
                    uiItem.SetGroupValue(refItem.ItemType, refItem.ItemID);
                }
                else
                {
                    uiItem.Show(false);
                }
            }

            for (int i = oldItemCount; i < newItemCount; ++i)
            {
                refItem = RefUniformItem.GetRef(refReward.ItemList[i]);
                // An item with no RefUniformItem entry gets no row.
                if (refItem == null)
                {
                    continue;
                }

                GameObject go = NGUITools.AddChild(this.rewardsGrid.gameObject, rewardUITemplate);
                // UIDragScrollView lets a drag that starts on a row scroll the list.
                NGUITools.AddMissingComponent<UIDragScrollView>(go);
                go.SetActive(true);
                // Zero-padded names, such as "00000003" for i = 3, so the table's alphabetical
                // sorting keeps the item order.
                go.name = i.ToString("D8");

                uiItem = new TrailSelectNoticeWindow.ItemGroup();
                uiItem.InitGroup(go);
                uiItem.Show(true);
                uiItem.SetGroupValue(refItem.ItemType, refItem.ItemID);
                this.rewardUIList.Add(uiItem);
                // Pressing a row shows its tooltip, and starting a drag or releasing hides it, so
                // scrolling the list does not leave a tooltip open.
                EventDelegate.Set(uiItem.groupButton.onPress, uiItem.OpenItemTip);
                EventDelegate.Set(uiItem.groupButton.onDragStart, Singleton<ItemToolTips>.Instance.HideToolTips);
                EventDelegate.Set(uiItem.groupButton.onRelease, Singleton<ItemToolTips>.Instance.HideToolTips);
            }

            this.rewardsGrid.repositionNow = true;
        }
    }
}
