/*
 * Shows where an item can be obtained: a header with the item's name, count, icon and quality, and
 * a scrolling table with one row per production source. OnInitUIControlLogic must run first,
 * because it finds the controls, hides the row template and links table layout to the scroll view.
 * OpenWnd then fills the header through IAItemGroup. It reuses or clones a ProduceProxy row for
 * each nonzero source ID, hides any leftover rows, and asks the table to reposition before the
 * window opens.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;









public class ItemAccessWindow : BaseWindowWrapper<ItemAccessWindow>
{
    /// <summary>
    /// Row template that each new row is cloned from; it is set inactive so the template itself
    /// never shows up as a row.
    /// </summary>
    GameObject ACCESS_GROUP_TEMPLATE;
    UIPanel panel;
    UITable table;
    UIScrollView scrollView;
    UISprite sptTip;
    UIButton btnClose;
    /// <summary>
    /// Row pool kept across openings. It grows to the largest source count seen and never shrinks,
    /// and rows beyond the current count are hidden instead.
    /// </summary>
    List<ProduceProxy> approachList = new List<ProduceProxy>();
    IAItemGroup itemGroup = new IAItemGroup();



    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        approachList.Clear();
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(btnClose.onClick, Close);
        sptTip = uiPrefab.GetChildControl<UISprite>("Spt_IfNo");
        sptTip.gameObject.GetChildControl<UILabel>("Lbl_Tip").text = GameMessage.GetLang("$Win_AccessDetial_NoWay");
        ACCESS_GROUP_TEMPLATE = uiPrefab.GetChildControl<Transform>("UISv_Activity/Panel/ActivityOne").gameObject;
        ACCESS_GROUP_TEMPLATE.SetActive(false);
        itemGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Role_Head").gameObject);
        panel = uiPrefab.GetChildControl<UIPanel>("UISv_Activity/Panel");
        table = panel.gameObject.GetComponentInChildrenFast<UITable>();
        scrollView = panel.gameObject.GetComponentInChildrenFast<UIScrollView>();
        if (table != null)
        {
            table.sorting = UITable.Sorting.Custom;
            // After each layout pass the scroll view returns to its start, so a new, shorter list
            // is not left scrolled part way down.
            table.onReposition = scrollView.ResetPosition;
        }

        subUIPanels.Add(panel);
    }

    public void OpenWnd(RewardStruct itemData)
    {
        if (itemData == null)
        {
            return;
        }

        itemGroup.SetGroupValue(itemData);
        List<int> produceIDList = itemData.uniformData.ProduceIdList;
        // Removes zero IDs from the item's own list in place, so the empty tip and the row loop
        // only count real source IDs.
        produceIDList.RemoveAll((int f) => {return f == 0;});

        // The tip depends on the ID count only. A row that SetData hides because its record is
        // missing or unavailable still counts, so the tip can stay hidden while no row is visible.
        sptTip.gameObject.SetActive(produceIDList.Count == 0);
        for (int i = 0; i < produceIDList.Count; i++)
        {
            if (i >= approachList.Count)
            {
                // New rows are made only when the pool is short. For example, 5 IDs with 3 pooled
                // rows clone 2 new rows, and 2 IDs with 3 pooled rows clone none and hide the
                // third.
                ProduceProxy proxy = new ProduceProxy(NGUITools.AddChild(table.gameObject, ACCESS_GROUP_TEMPLATE));
                approachList.Add(proxy);
            }
            approachList[i].go.SetActive(true);
            approachList[i].SetData(produceIDList[i],itemData.uniformData);
            // Zero-padded names keep text order the same as index order: row 10 becomes 00000010
            // and follows 00000009, where plain 10 would sort before 9.
            approachList[i].go.name = i.ToString("D8");
        }
        for (int i = produceIDList.Count; i < approachList.Count; i++)
        {
            approachList[i].go.SetActive(false);
        }
        // The table repositions after the rows change, and that triggers the scroll reset set up
        // above.
        table.repositionNow = true;
        DoOpen();
    }



    public class IAItemGroup : UIGroup
    {
        /// <summary>
        /// Header showing the item being looked up: name, count, icon, quality frame, background
        /// and card stars.
        /// </summary>
        public UILabelEx lblName, lblNum;
        public UISprite sptIcon,sptQuality,sptBg;
        /// <summary>
        /// Sized once from the maximum card star level; InitGroup fills each slot from Spt_Star1 up
        /// to Spt_StarN.
        /// </summary>
        public Transform[] stars = new Transform[PluginSingleton<GeneralDefine>.Instance.MaxCardStarLevel];
        public bool isChip;


        public RewardStruct itemData;
       
        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            lblName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
            lblNum = _parent.GetChildControl<UILabelEx>("Lbl_Number");
            sptIcon = _parent.GetChildControl<UISprite>("Spt_Icon");
            sptQuality = _parent.GetChildControl<UISprite>("Spt_Quality");
            sptBg = _parent.GetChildControl<UISprite>("Spt_Bg");
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = _parent.GetChildControl<Transform>("Spt_Star/Spt_Star" + (i + 1));
            }
        }
        protected override void ClearGroup()
        {
        }

      
        public void SetGroupValue(RewardStruct itemData)
        {
            lblName.text = itemData.itemName;
            // The count shown comes from ItemMgr.GetConsumeCount for this type and ID, called with
            // 0 as its last argument.
            int num = ItemMgr.GetConsumeCount(itemData.ItemType, itemData.ItemID, 0);
            lblNum.text = num.ToString();
            // SetIcon has to run before SetQuality, because it sets isChip, and isChip decides
            // between the chip and normal quality icons.
            SetIcon(itemData.ItemType, itemData.ItemID);
            SetQuality(itemData.quality);
        }
        void SetIcon(PrizeType _type, int _id)
        {
            isChip = RefUniformItem.IsChip(_type, _id);
            // Chip items use a Filled sprite type for the icon and background; other items use
            // Simple.
            sptIcon.type = isChip ? UIBasicSprite.Type.Filled : UIBasicSprite.Type.Simple;
            if(sptBg!= null)
                sptBg.type = isChip ? UIBasicSprite.Type.Filled : UIBasicSprite.Type.Simple;
            RefIcon.SetSprite(sptIcon, RefUniformItem.GetItemIconID(_type, _id));
        }
        public void SetQuality(int _quality)
        {
            if (sptQuality == null) 
                return;
            // sptQuality is optional. When it is missing, the quality frame is skipped and the
            // rest of the header still fills.
            RefIcon.SetSprite(sptQuality, isChip ? PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon(_quality) 
                : PluginSingleton<GeneralDefine>.Instance.GetQualityIcon(_quality));
        }
        void SetStar()
        {
            // All stars are hidden first, so non-card items and cards without star data show none.
            for (int i = 0; i < stars.Length; i++)
                stars[i].gameObject.SetActive(false);

            if (itemData.ItemType != PrizeType.Card)
                return;

            var card = RefCard.GetCardData(itemData.ItemID);
            if (card == null || card.StarLevel.Count < 2)
                return;

            // StarLevel[1] is the number of stars lit. For example, a value of 3 with 5 slots
            // lights slots 0 to 2 and leaves slots 3 and 4 hidden.
            for (int i = 0; i < card.StarLevel[1]; i++)
            {
                if (stars[i] != null)
                    stars[i].gameObject.SetActive(true);
            }
            for (int i = card.StarLevel[1]; i < stars.Length; i++)
            {
                if (stars[i] != null)
                    stars[i].gameObject.SetActive(false);
            }
        }
    }
}
