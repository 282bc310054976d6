/*
 * Shows VIP reward information in two views: a scrolling list of per-level gift rows built from
 * the welfare awards in ActivityMgr, and two fixed panels showing the award entries around the
 * player's current VIP level. OnInitUIControlLogic binds the controls, hides the row template and
 * creates both fixed panels. OnOpen copies and sorts the gift list, then shows the list view. The
 * two toggle buttons switch between the views. Row objects are cloned from the template once and
 * reused on later refreshes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class VipGiftRewardRuleWindow : BaseWindowWrapper<VipGiftRewardRuleWindow>
{
    #region member variables

    private UIButton close;
    private UIButton btn_Week;
    private UIButton btn_Daily;

    private UITable listGrid;
    private UIPanel listPanel;
    private UIScrollView scroll;
    private GameObject welGroup;

    private List<WelfareRewardGroup> rwdGroupList = new List<WelfareRewardGroup>();
    private List<VipGiftInfo> welfareGiftList = new List<VipGiftInfo>();

    public class WelfareRewardGroup : UIGroup
    {
        public VipGiftInfo rwdInfo;
        public UILabel lbl_Vip;
        public UISprite spt_BGMid;

        /// <summary>
        /// Six fixed slots, bound to the children Prefab_Reward1 to Prefab_Reward6 in InitGroup.
        /// </summary>
        public BagItemGroup[] itemGroupList = new BagItemGroup[6];

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            for (int i = 0; i < itemGroupList.Length; ++i)
            {
                itemGroupList[i] = new BagItemGroup();
                string childPath = string.Format("Prefab_Reward{0}", i + 1);
                itemGroupList[i].InitGroup(_parent.GetChildControl<Transform>(childPath).gameObject);
            }
            lbl_Vip = _parent.GetChildControl<UILabel>("Lbl_Vip");
            spt_BGMid = _parent.GetChildControl<UISprite>("Spt_BGMid");
        }

        public void SetGroupValue(VipGiftInfo _rwdInfo)
        {
            if (_rwdInfo == null)
            {
                return;
            }
            rwdInfo = _rwdInfo;
            List<RewardStruct> rewardItems = _rwdInfo.rwdItemList;
            // Rewards fill the last slots. With 6 slots and 4 rewards, index is 4, so slots 2 to 5
            // show rewards 0 to 3 and slots 0 and 1 are hidden. Rewards past the sixth are not
            // shown.
            int index = Mathf.Min(itemGroupList.Length, rewardItems.Count);
            for (int i = itemGroupList.Length - index; i < itemGroupList.Length; i++)
            {
                itemGroupList[i].parent.SetActive(true);
                itemGroupList[i].SetData(rewardItems[i - (itemGroupList.Length - index)], false);
                itemGroupList[i].SetCount(rewardItems[i - (itemGroupList.Length - index)].count.ToString(), false);
                // Counts above 99999 get the smaller font size, 32 instead of 40.
                itemGroupList[i].itemNumber.fontSize = rewardItems[i - (itemGroupList.Length - index)].count > 99999 ? 32 : 40;
                itemGroupList[i].UseItemTips(UIWidget.Pivot.Right);
            }
            for (int i = 0; i < itemGroupList.Length - index; i++)
            {
                itemGroupList[i].parent.SetActive(false);
            }
            int vipLevel = _rwdInfo.rewardID % 1000;
            lbl_Vip.text = PluginSingleton<GeneralDefine>.Instance.GetVIPIcon(vipLevel);
        }
    }

    private HonorRewardGroup[] honorGift = new HonorRewardGroup[2];

    public class HonorRewardGroup : UIGroup
    {
        public UILabel lbl_Vip;
        public UISprite spt_BGMid;

        public UIPanel listPanel;
        public UIScrollView listScroll;
        public UITable listTable;
        /// <summary>
        /// Grows on demand in SetGroupValue, and entries are reused on later calls rather than
        /// recreated.
        /// </summary>
        public List<BagItemGroup> itemGroupList = new List<BagItemGroup>();

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            lbl_Vip = _parent.GetChildControl<UILabel>("Lbl_Vip");
            spt_BGMid = _parent.GetChildControl<UISprite>("Spt_BGMid");
            itemGroupList.Clear();
            listPanel = parent.GetChildControl<UIPanel>("Panel");
            listScroll = parent.GetChildControl<UIScrollView>("Panel");
            listTable = parent.GetChildControl<UITable>("Panel/UIGrid");
        }

        public void SetGroupValue(RefVipAward _rwdInfo)
        {
            if (_rwdInfo == null)
            {
                return;
            }

            // Items and counts are paired by index, so the shorter of the two lists sets how many
            // entries are shown.
            int length = Mathf.Min(_rwdInfo.ItemList.Count, _rwdInfo.ItemCountList.Count);

            for (int i = 0; i < length; ++i)
            {
                if (i >= itemGroupList.Count)
                {
                    BagItemGroup itemGroup = new BagItemGroup();
                    itemGroup.InitGroup(NGUITools.AddChild(listTable.gameObject, Singleton<CommonControlMgr>.Instance.PrefabItem));
                    itemGroupList.Add(itemGroup);
                }

                itemGroupList[i].parent.SetActive(true);
                RewardStruct rwd = new RewardStruct(RefUniformItem.GetRef(_rwdInfo.ItemList[i]), _rwdInfo.ItemCountList[i]);
                itemGroupList[i].SetData(rwd, false);
                itemGroupList[i].itemNumber.fontSize = rwd.count > 99999 ? 32 : 40;
                itemGroupList[i].UseItemTips(UIWidget.Pivot.Top);
            }
            for (int i = length; i < itemGroupList.Count; i++)
            {
                itemGroupList[i].parent.SetActive(false);
            }
            int vipLevel = _rwdInfo.VipLV % 1000;
            lbl_Vip.text = PluginSingleton<GeneralDefine>.Instance.GetVIPIcon(vipLevel);
            // The table is laid out before the scroll position is reset, so the reset works on the
            // final content size.
            listTable.Reposition();
            listScroll.ResetPosition();
        }
    }

    #endregion
    #region system function
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        close = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        if (close != null)
        {
            EventDelegate.Set(close.onClick, delegate()
            {
                DoClose();
            });
        }
        btn_Daily = uiPrefab.GetChildControl<UIButton>("Btn_Daily");
        btn_Week = uiPrefab.GetChildControl<UIButton>("Btn_Week");

        EventDelegate.Set(btn_Daily.onClick, ShowHonorGift);
        EventDelegate.Set(btn_Week.onClick, ShowWelfareGift);

        listPanel = uiPrefab.GetChildControl<UIPanel>("UISv_WelfareGift/Panel");
        scroll = uiPrefab.GetChildControl<UIScrollView>("UISv_WelfareGift/Panel");
        listGrid = uiPrefab.GetChildControl<UITable>("UISv_WelfareGift/Panel/UIGrid");

        // Template row that RefreshPanel clones. Each clone is switched on by RefreshPanel, while
        // the template itself stays hidden.
        welGroup = uiPrefab.gameObject.GetChildControl<Transform>("UISv_WelfareGift/Container_Reward").gameObject;
        welGroup.SetActive(false);

        for (int i = 0; i < honorGift.Length; i++)
        {
            honorGift[i] = new HonorRewardGroup();
            honorGift[i].InitGroup(uiPrefab.GetChildControl<Transform>("UISv_VipGift/Spt_" + (i + 1)).gameObject);
            // Each panel's scroll panel is added to subUIPanels, along with the welfare list panel
            // below.
            subUIPanels.Add(honorGift[i].listPanel);
        }
        subUIPanels.Add(listPanel);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        listPanel.gameObject.SetActive(true);
        // Works on a copy of the award values, so sorting does not reorder the manager's
        // collection.
        welfareGiftList = new List<VipGiftInfo>(PluginSingleton<ActivityMgr>.Instance.welfareAwards.Values);
        welfareGiftList.Sort(VipGiftInfo.SortByLevel);
        ShowWelfareGift();
    }

    protected override void OnClose()
    {
        base.OnClose();
        listPanel.gameObject.SetActive(false);
    }
    #endregion
    private void ShowWelfareGift()
    {
        btn_Week.GetComponent<UIToggle>().value = true;
        RefreshPanel(welfareGiftList);
    }

    private void ShowHonorGift()
    {
        btn_Daily.GetComponent<UIToggle>().value = true;
        RefVIP vipInfo = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo();
        List<RefVipAward> vipGifts = new List<RefVipAward>();
        // At the maximum level the window shows the previous and current awards; otherwise it
        // shows the current and next. For level 5 below the maximum, the ids are 2005 and 2006.
        if (vipInfo.IsMaxLv)
        {
            vipGifts.Add(RefVipAward.GetVipAward(2000 + vipInfo.VIPLevel - 1));
            vipGifts.Add(RefVipAward.GetVipAward(2000 + vipInfo.VIPLevel));
        }
        else
        {
            vipGifts.Add(RefVipAward.GetVipAward(2000 + vipInfo.VIPLevel));
            vipGifts.Add(RefVipAward.GetVipAward(2000 + vipInfo.VIPLevel + 1));
        }

        // honorGift and vipGifts both hold two entries, so panel i shows award i.
        for (int i = 0; i < honorGift.Length; ++i)
        {
            honorGift[i].SetGroupValue(vipGifts[i]);
        }
    }

    private void RefreshPanel(List<VipGiftInfo> _giftList)
    {
        int vipLevel = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().VIPLevel;

        for (int i = 0, max = _giftList.Count; i < max; ++i)
        {
            if (i >= rwdGroupList.Count)
            {
                GameObject obj = NGUITools.AddChild(listGrid.gameObject, welGroup);
                WelfareRewardGroup rGroup = new WelfareRewardGroup();
                rGroup.InitGroup(obj);
                rwdGroupList.Add(rGroup);
            }
            rwdGroupList[i].parent.SetActive(true);
            rwdGroupList[i].SetGroupValue(_giftList[i]);
            // The index is zero-padded to eight digits, so 3 becomes "00000003" and the
            // alphabetical order of the names matches the list order.
            rwdGroupList[i].parent.name = i.ToString("D8");
            // The highlighted row is counted from the end of the list. With 16 gifts and VIP level
            // 5, the row at i = 10 gets Box01_03 and every other row gets Box01_01.
            RefIcon.SetSprite(rwdGroupList[i].spt_BGMid, vipLevel == _giftList.Count - i - 1 ? "Box01_03" : "Box01_01");
        }
        listGrid.Reposition();
        
        // The scroll is reset to its start and then offset by whole rows, using the template
        // height plus a 4-unit gap.
        scroll.ResetPosition();
        int height = welGroup.GetComponent<UIWidget>().height;
        int spacey = 4;
        int lvl = 0;
        // The offset is (maxlv - lvl) rows, where lvl is capped at maxlv. With 16 gifts, a row
        // height of 100 and level 5, maxlv is 13, so the list moves 104 * 8 = 832. At level 15 or
        // above, lvl is 13 and the offset is 0.
        int maxlv = _giftList.Count - 3;
        if (vipLevel > maxlv)
        {
            lvl = maxlv;
        }
        else
        {
            lvl = vipLevel;
        }
        scroll.MoveRelative(new Vector3(0, (height + spacey) * (maxlv - lvl), 0));
    }
}
