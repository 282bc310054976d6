/*
 * Lets the player pick how many of one fragment item to convert, showing the yield per unit, the
 * owned count and the total yield. OpenWindow reads the per-unit yield from the chip table for the
 * item's type, picks the currency icon, starts at the full owned count and wires the slider and
 * buttons. Slider moves and the +/- buttons all go through SelectNum, which clamps the value and
 * rewrites labels and enabled states. Confirm closes the window and broadcasts the chosen count
 * and total as a SELECT_NUM message.
 */
using UnityEngine;
using c2g;

public class SelectNumWindow : BaseWindowWrapper<SelectNumWindow>
{
        #region window ------
        private UILabelEx lblItemObtain;
        private UISprite sptMoneyIcon_1;

        private ItemGroup useItem;       // 物品组件

        private UILabelEx lblMinNum;    // Slider最小数量
        private UILabelEx lblMaxNum;    // Slider最大数量
        private UILabelEx lblCurNum;      // 当前Slider显示的数量
        private UILabelEx lblTotalNum;  // 共计
        private UISprite sptMoneyIcon_2;

        private UISliderEx sldNum;
        private UIButton btnReduce;     // 左滑按钮
        private UIButton btnAdd;        // 右滑按钮
        private UIButton btnClose;      // 关闭按钮
        private UIButton btnComfirm;    // 兑换按钮

        /// <summary>
        /// Owned count; 0 sends SelectNum into its all-disabled branch.
        /// </summary>
        private int curTotalNum;        // 当前拥有的数量
        private int curNum;        // 当前选择的数量
        /// <summary>
        /// Set only in OpenWindow and multiplied by curNum to give the total.
        /// </summary>
        private int obtainPer;          // 单次获得的灵魂石个数
        /// <summary>
        /// The entry passed to OpenWindow, sent back with the chosen count on confirm.
        /// </summary>
        private RecyleItemGroup meltItem;

        #endregion

        #region initialize
        protected override void OnInitUIControlLogic()
        {
                lblItemObtain = uiPrefab.GetChildControl<UILabelEx>("Lbl_Donate");
                sptMoneyIcon_1 = uiPrefab.GetChildControl<UISprite>("Lbl_Donate/Spt_Icon");

                lblMinNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Lbl_Min");
                lblMaxNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Lbl_Max");
                lblCurNum = uiPrefab.GetChildControl<UILabelEx>("Slider_Num/Thumb/Lbl_Num");
                lblTotalNum = uiPrefab.GetChildControl<UILabelEx>("Lbl_Get");
                sptMoneyIcon_2 = uiPrefab.GetChildControl<UISprite>("Lbl_Get/Spt_Icon");

                sldNum = uiPrefab.GetChildControl<UISliderEx>("Slider_Num");
                btnReduce = uiPrefab.GetChildControl<UIButton>("Slider_Num/Btn_Less");
                btnAdd = uiPrefab.GetChildControl<UIButton>("Slider_Num/Btn_More");
                btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
                btnComfirm = uiPrefab.GetChildControl<UIButton>("Btn_Use");

                useItem = new ItemGroup();
                useItem.InitGroup(uiPrefab.GetChildControl<Transform>("Spt_Item").gameObject);

                EventDelegate.Set(btnClose.onClick, DoClose);
                EventDelegate.Set(btnComfirm.onClick, OnBtnComfirm);
        }
        #endregion

        #region pro update
        public void OpenWindow(RecyleItemGroup _info)
        {
                meltItem = _info;
                RewardStruct reward = meltItem.recyleItem.item;
                // The per-unit yield comes from the card, equipment or guardian chip table, chosen
                // by item type. For any other type, or a missing row, obtainPer keeps its previous
                // value.
                if (reward.ItemType == PrizeType.Cardchip)
                {
                        RefCardChip chip = RefCardChip.GetRefCardChip(reward.ItemID);
                        if (chip != null)
                        {
                                obtainPer = chip.SoulStone;
                        }
                }
                else if (reward.ItemType == PrizeType.Equipchip)
                {
                        RefEquipChip refChip = RefEquipChip.GetRef(reward.ItemID);
                        if (refChip != null)
                        {
                                obtainPer = refChip.SoulStone;
                        }
                }
                else if (reward.ItemType == PrizeType.GuardianChip)
                {
                        RefGuardianchip chip = RefGuardianchip.GetRefGuardianchip(reward.ItemID);
                        if (chip != null)
                        {
                                obtainPer = chip.BeastSoul;
                        }
                }
                lblItemObtain.text = GameMessage.GetLang("$Win_Donate_SoulT", obtainPer);

                useItem.SetGroupValue(reward);
                int numCnt = ItemMgr.GetItemCount(reward.ItemType, reward.ItemID);
                // A zero count is wrapped in a red NGUI color tag.
                string str = numCnt > 0 ? numCnt.ToString() : string.Format("[FF0000]{0}[-]", numCnt);
                useItem.itemNumber.text = GameMessage.GetLang("HadOwnNumbers", str);

                // Dragon-slave entries yield fuel and all others soul stones; both icons always
                // show the same currency.
                if (_info.recyleItem.itemType == Recyle_ItemType.Recyle_Item_DragonSlave)
                {
                        RefIcon.SetSprite(sptMoneyIcon_1, PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(PrizeType.FUELNUM));
                        RefIcon.SetSprite(sptMoneyIcon_2, PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(PrizeType.FUELNUM));
                }
                else
                {
                        RefIcon.SetSprite(sptMoneyIcon_1, PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(PrizeType.SoulStone));
                        RefIcon.SetSprite(sptMoneyIcon_2, PluginSingleton<GeneralDefine>.Instance.GetCurrencyIcon(PrizeType.SoulStone));
                }

                curTotalNum = ItemMgr.GetItemCount(reward.ItemType, reward.ItemID);
                // The selection starts at the full owned count.
                SelectNum(curTotalNum);
                // Set replaces earlier handlers, so reopening the window does not stack them.
                EventDelegate.Set(sldNum.onChange, OnSldChange);
                EventDelegate.Set(btnReduce.onClick, OnReduce);
                EventDelegate.Set(btnAdd.onClick, OnAdd);

                DoOpen();
        }
        private void SelectNum(int value = 1)
        {
                // With nothing owned, every control is disabled. lblTotalNum and curNum are reset
                // to zero.
                if (curTotalNum == 0)
                {
                        sldNum.value = 0;
                        curNum = 0;
                        lblTotalNum.text = "0";
                        lblMinNum.text = "0";
                        lblCurNum.text = "0";
                        lblMaxNum.text = "0";
                        sldNum.enabled = false;
                        btnAdd.enabled = false;
                        btnReduce.enabled = false;
                }
                else
                {
                        // The slider position is (value-1)/(curTotalNum-1): with 5 owned and value
                        // 3 it is 2/4 = 0.5. A single owned item has no range, so the slider sits
                        // at 1. Out-of-range input, such as 0 from OnReduce, is clamped to 1.
                        int totalNum = curTotalNum - 1;
                        value = Mathf.Min(value, curTotalNum);
                        value = Mathf.Max(1, value);

                        sldNum.value = totalNum > 0 ? (value - 1) * 1f / totalNum : 1f;
                        curNum = value;
                        lblCurNum.text = value.ToString();
                        lblMinNum.text = "1";
                        lblMaxNum.text = curTotalNum.ToString();
                        sldNum.enabled = true;
                        // Each step button is disabled at its own end of the range.
                        btnAdd.enabled = value < curTotalNum;
                        btnReduce.enabled = value > 1;
                        // The total yield, e.g. 3 selected at 10 each shows 30. Confirm reads this
                        // label back.
                        lblTotalNum.text = (curNum * obtainPer).ToString();
                }
        }

        private void OnBtnComfirm()
        {
                // The window closes before the message is sent. The total is parsed back from the
                // label and stays 0 if parsing fails.
                DoClose();
                int obtainNum = 0;
                int.TryParse(lblTotalNum.text, out obtainNum);
                WinMsg.SendMsg(WinMsgType.SELECT_NUM, meltItem, curNum, obtainNum);
        }

        private void OnSldChange()
        {
                // This is the inverse of the slider mapping, with truncation: with 5 owned, a
                // slider at 0.6 gives (int)2.4 + 1 = 3. When nothing is owned the value becomes 0
                // and SelectNum takes its empty branch.
                int value = (int)(sldNum.value * (curTotalNum - 1)) + 1;
                value = Mathf.Max(1, value);
                value = curTotalNum == 0 ? 0 : value;
                lblCurNum.text = value.ToString();
                SelectNum(value);
        }

        private void OnReduce()
        {
                // The label holds the current value; stepping below 1 is handled by SelectNum's
                // clamp.
                int value = int.Parse(lblCurNum.text);
                --value;
                SelectNum(value);
        }

        private void OnAdd()
        {
                // Stepping past the owned count is likewise clamped by SelectNum.
                int value = int.Parse(lblCurNum.text);
                ++value;
                SelectNum(value);
        }
        #endregion
}
