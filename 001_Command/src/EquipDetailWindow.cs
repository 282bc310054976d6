/*
 * Drives the equipment screen for one card: a row of equipment slots, a list of the items that fit
 * the selected slot, a detail panel for the previewed item and, when slot 7 is picked, a signet
 * panel in its place. OpenWnd stores the card, slot and card list before opening, and OnOpen then
 * calls RefreshWnd, which ends in either SignetDetialGroup.SetData or RefreshWnd_IgnoreModel
 * (FocusViewEquip, ShowEquipList, EquipDetailGroup.Refresh). The server replies that OnPreOpen
 * registers, and that OnPreClose removes again, re-read ItemMgr and redraw the affected parts. The
 * window-level fields currentCard, cellIndex, viewEquip, equipedEq, eqInfoList and isShowSuit hold
 * the state that these paths share. Upgrade tips are queued by AddTips and shown one at a time by
 * Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using core;
using core.ProtoEnum;
using c2g;
using CrystalNetClient;
using System.Collections;

/// <summary>
/// 卡牌装备详细窗口
/// </summary>
public class EquipDetailWindow : BaseWindowWrapper<EquipDetailWindow>
{
    #region 静态
    /// <summary>
    /// Effect played by PlayerUpgradeEffect when an enhance reply carries exactly one result
    /// record.
    /// </summary>
    const string EffectName_Single = "EquipBagWindow_1";
    /// <summary>
    /// Effect played by PlayerUpgradeEffect when an enhance reply carries several result records.
    /// </summary>
    const string EffectName_Multi = "EquipBagWindow_2";
    const string EffectName_EquipSignet = "UI_Element_01";

    /// <summary>
    /// 自动查找套装的消息句柄
    /// </summary>
    public static Action<CardInfo, int, int> onAutoFindSuitPart;
    #endregion

    /// <summary>
    /// Holds the widgets of the equipment detail panel. Init must run first, because every widget
    /// field is resolved there by child path and the other methods use them without null checks.
    /// Refresh fills the panel for one previewed item. SetEquipBtnState decides which action
    /// buttons show. ShowDetail hides or shows the whole panel at once.
    /// </summary>
    public class EquipDetailGroup
    {
        /// <summary>
        /// Owning window, passed on to suitView.Refresh so the suit panel can work with it.
        /// </summary>
        public BaseWindow window;
        public GameObject parent;
        /// <summary>
        /// Public so the window can wire its click to OnToggleSuitView. The button is hidden by
        /// moving it, not by deactivating it (see ShowSuitViewButton).
        /// </summary>
        public UIButtonEx btnSuitView;
        public UIButtonEx btnCloseSuitView;

        UISprite equipType;
        UILabelEx equipName;
        UILabelEx equipLevel;
        UILabelEx heroName;
        UILabelEx lblDesc;

        UISprite contentBg;
        UISprite contentBg2;
        UILabelEx lblNextValueTitle;

        /// <summary>
        /// Seven attribute rows. Row i shows the i-th entry of the viewed item's GetCurAttrsList.
        /// lblBounsCompares and sptArrows use the same index for the matching comparison with the
        /// equipped item.
        /// </summary>
        UILabelEx[] lblBouns = new UILabelEx[7];
        UILabelEx[] lblBounsCompares = new UILabelEx[7];
        UISprite[] sptArrows = new UISprite[7];
        /// <summary>
        /// Two "next level" lines, one for each of the first two AttributeType entries of the item.
        /// </summary>
        UILabelEx[] nextLvAddAttrLable = new UILabelEx[2];

        GameObject costParent;
        UILabelEx costValue;

        public UIButton btnUpgrade;
        public UIButton btnAutoUpgrade;
        public UIButton btnEquip;
        public UIButton btnUnEquip;
        public UIButton btnWash;
        public UIButton btnChant;
        public UIButton btnRefine;
        public UIButton btnRedEquip;

        UILabelEx lblWashOpenTip;
        UILabelEx lblRefineOpenTip;

        UISprite texIfNoEquip;

        /// <summary>
        /// Public so the window can read its parent tween and its item panel during
        /// OnInitUIControlLogic.
        /// </summary>
        public SuitViewGroup suitView = new SuitViewGroup();
        EquipViewGroup viewEquipUI = new EquipViewGroup();

        /// <summary>
        /// Local Y of the suit button as laid out in the prefab. It is captured once in Init so
        /// that ShowSuitViewButton can restore the button after moving it away.
        /// </summary>
        float origY;

        /// <summary>
        /// Resolves every widget under _parent by path and sets the starting visibility. Wash tip,
        /// refine button, refine tip, empty-slot image and red-equip button all start hidden until
        /// Refresh or ShowDetail decide.
        /// </summary>
        public void Init(GameObject _parent, BaseWindow _window)
        {
            parent = _parent;
            window = _window;
            equipType = parent.GetChildControl<UISprite>("Spt_Type");
            equipName = parent.GetChildControl<UILabelEx>("Lbl_Name");
            equipLevel = parent.GetChildControl<UILabelEx>("Lbl_Name/Lbl_Level");

            viewEquipUI.InitGroup(parent.GetChildControl<Transform>("Weapon").gameObject);
            suitView.InitGroup(parent.GetChildControl<Transform>("Container_Suit").gameObject);
            btnSuitView = parent.GetChildControl<UIButtonEx>("Btn_Suit");
            // Must be read before any call to ShowSuitViewButton moves the button, or the restored
            // position would be the moved one.
            origY = btnSuitView.gameObject.transform.localPosition.y;
            btnCloseSuitView = parent.GetChildControl<UIButtonEx>("Container_Suit/Btn_Close");

            // Builds paths EquipEffect/Attr_1 to Attr_7 for the seven attribute rows. The first
            // two passes also fetch Lbl_NextValue1 and Lbl_NextValue2.
            for (int i = 0; i < 7; i++)
            {
                if (i < 2)
                {
                    nextLvAddAttrLable[i] = parent.GetChildControl<UILabelEx>(string.Format("Lbl_NextValue{0}", i + 1));
                }
                string path = string.Format("EquipEffect/Attr_" + (i + 1));
                lblBouns[i] = parent.GetChildControl<UILabelEx>(path + "/Lbl_EnhanceValue");
                lblBouns[i].color = Color.white;
                lblBounsCompares[i] = parent.GetChildControl<UILabelEx>(path + "/Lbl_EffectAfter");
                lblBounsCompares[i].color = Color.white;
                sptArrows[i] = parent.GetChildControl<UISprite>(path + "/Spt_Arrow");
            }

            lblDesc = parent.GetChildControl<UILabelEx>("Lbl_Introduce");

            contentBg = parent.GetChildControl<UISprite>("Container_Bg/Spt_Content");
            contentBg2 = parent.GetChildControl<UISprite>("Container_Bg/Spt_Content2");
            lblNextValueTitle = parent.GetChildControl<UILabelEx>("Container_Bg/Lbl_NextValueTitle");

            heroName = parent.GetChildControl<UILabelEx>("Lbl_HeroName");
            costParent = parent.GetChildControl<Transform>("Container_Spend").gameObject;
            costValue = parent.GetChildControl<UILabelEx>("Container_Spend/Lbl_Cost");

            // The suit button stays active from here on. Only its position changes later.
            NGUITools.SetActive(btnSuitView.gameObject, true);
            btnUpgrade = parent.GetChildControl<UIButton>("Btn_Upgrade");
            btnAutoUpgrade = parent.GetChildControl<UIButton>("Btn_AutoUpgrade");
            btnEquip = parent.GetChildControl<UIButton>("Btn_Equip");
            btnUnEquip = parent.GetChildControl<UIButton>("Btn_UnEquip");
            btnWash = parent.GetChildControl<UIButton>("Btn_Wash");
            lblWashOpenTip = parent.GetChildControl<UILabelEx>("Wash_OpenLevel");
            NGUITools.SetActive(lblWashOpenTip.gameObject, false);

            btnRefine = parent.GetChildControl<UIButton>("Btn_Refining");
            btnRefine.gameObject.SetActive(false);
            lblRefineOpenTip = parent.GetChildControl<UILabelEx>("Refining_OpenLevel");
            NGUITools.SetActive(lblRefineOpenTip.gameObject, false);

            texIfNoEquip = parent.GetChildControl<UISprite>("Tex_IfNoEquip");
            texIfNoEquip.gameObject.SetActive(false);

            btnRedEquip = parent.GetChildControl<UIButton>("Btn_RedEquip");
            btnRedEquip.gameObject.SetActive(false);

            // btnChant is assigned only when chanting is enabled and otherwise stays null. This is
            // why ShowDetail null-checks it and why the window wires its click under the same
            // flag.
            if (PluginSingleton<VersionMgr>.Instance.enOpenChanting)
            {
                btnChant = parent.GetChildControl<UIButton>("Btn_Enchanting");
                btnChant.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Fills the panel for _viewEq and compares it against _equipedEq, the item worn in the
        /// slot. If either _card or _viewEq is null it returns at once and leaves the previous
        /// contents on screen.
        /// </summary>
        public void Refresh(CardInfo _card, EquipInfo _viewEq, EquipInfo _equipedEq, bool _isShowSuit)
        {
            if (_card == null || _viewEq == null)
                return;

            // For example, enhanceLevel 3 shows "+3" and level 0 shows nothing.
            equipLevel.text = _viewEq.enhanceLevel > 0 ? string.Format("+{0}", _viewEq.enhanceLevel) : string.Empty;

            // upgradeValue is indexed in parallel with refEquip.AttributeType. Only the first two
            // entries are shown, as "name+value" per level.
            List<float> upgradeValue = _viewEq.GetUpValue(_viewEq.curRefineId);
            int k = 0;
            int cnt = _viewEq.refEquip.AttributeType.Count;
            // With one attribute type (cnt = 1), pass 0 shows a line, and pass 1 hides the second
            // line and then breaks.
            for (; k < 2; k++)
            {
                NGUITools.SetActive(nextLvAddAttrLable[k].gameObject, k < cnt);
                if (k >= cnt)
                    break;
                BuffType buff = _viewEq.refEquip.AttributeType[k];
                nextLvAddAttrLable[k].text = string.Format("{0}+{1}", GeneralDefine.GetPropName(buff), upgradeValue[k]);
            }

            // Attributes beyond the seventh are not shown. The second loop hides the rows left
            // over when the list is shorter, for example rows 3 to 6 when there are three
            // attributes.
            List<EquipAttr> attrList = _viewEq.GetCurAttrsList();
            for (int i = 0; i < attrList.Count; i++)
            {
                if (i >= lblBouns.Length)
                    break;
                EquipAttr attr = attrList[i];
                lblBouns[i].SetActive(true);
                lblBouns[i].text = attr.GetContent(true);
            }
            for (int i = attrList.Count; i < lblBouns.Length; i++)
            {
                lblBouns[i].SetActive(false);
            }

            // All comparison rows and arrows are hidden first, so rows from a previously viewed
            // item cannot stay visible.
            for (int i = 0; i < 7; i++)
            {
                lblBounsCompares[i].SetActive(false);
                sptArrows[i].gameObject.SetActive(false);
            }

            //对比属性
            if (_equipedEq != null && _equipedEq.sId != _viewEq.sId)
            {
                // Comparison runs only when a different item than the viewed one is equipped. Row
                // i takes the equipped item's i-th attribute and looks for the same buffType among
                // the viewed item's attributes.
                List<EquipAttr> inforAttrList = _equipedEq.GetCurAttrsList();
                for (int i = 0; i < 7; i++)
                {
                    if (i >= inforAttrList.Count)
                        break;

                    lblBounsCompares[i].SetActive(true);
                    sptArrows[i].gameObject.SetActive(true);
                    EquipAttr corpseAttrInfo = inforAttrList[i];
                    int diffValue = 0;
                    bool isContain = false;
                    // The whole list is scanned without breaking, so if a buffType appears twice
                    // the last match sets diffValue.
                    for (int j = 0; j < attrList.Count; j++)
                    {
                        EquipAttr atAttrInfo = attrList[j];
                        if (atAttrInfo.buffType == corpseAttrInfo.buffType)
                        {
                            isContain = true;
                            // The difference is viewed minus equipped. With viewed 120 and
                            // equipped 100 the difference is +20: green arrow turned 180 degrees
                            // and "add" colour. With a difference of -15: red arrow at 0 degrees,
                            // "cut" colour, and the label shows 15 via Mathf.Abs.
                            diffValue = atAttrInfo.AttrValue - corpseAttrInfo.AttrValue;
                        }
                    }
                    if (isContain)
                    {
                        if (diffValue >= 0)
                        {
                            sptArrows[i].color = PluginSingleton<GeneralDefine>.Instance.GreenArrow;
                            sptArrows[i].gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                        }
                        else
                        {
                            sptArrows[i].color = PluginSingleton<GeneralDefine>.Instance.RedArrow;
                            sptArrows[i].gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                        }
                        string contentColor = diffValue >= 0 ? PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Add
                           : PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Cut;
                        // In NGUI markup "[-]" ends the colour that contentColor opens, so only
                        // this text takes the colour.
                        lblBounsCompares[i].text = string.Format("{0}{1}{2}[-]",
                            contentColor, GeneralDefine.GetPropName(corpseAttrInfo.buffType), Mathf.Abs(diffValue));
                    }
                    else
                    {
                        // The viewed item lacks this attribute, so the equipped item's full value
                        // is shown as a loss with a red arrow.
                        sptArrows[i].color = PluginSingleton<GeneralDefine>.Instance.RedArrow;
                        sptArrows[i].gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                        string contentColor = PluginSingleton<GeneralDefine>.Instance.EquipAttrColor_Cut;
                        lblBounsCompares[i].text = string.Format("{0}{1}{2}[-]",
                            contentColor, GeneralDefine.GetPropName(corpseAttrInfo.buffType), corpseAttrInfo.AttrValue);
                    }
                }
            }

            RefIcon.SetSprite(equipType, GeneralDefine.GetEqTypeIconName(_viewEq.refEquip.Index));
            viewEquipUI.SetGroupValue(_viewEq);
            viewEquipUI.Show(true);
            equipName.text = _viewEq.GetName();
            lblDesc.text = _viewEq.refEquip.GetDescription();
            // The wearer's name is coloured by that card's quality. If the wearing card cannot be
            // found, heroN stays empty, but the "EquipBy" text is still used because equipCardId
            // is non-zero.
            string heroN = string.Empty;
            if (_viewEq.equipCardId > 0)
            {
                CardInfo cInfo = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(_viewEq.equipCardId);
                if (cInfo != null)
                {
                    string cardQualityColor = PluginSingleton<GeneralDefine>.Instance.GetCardQualityColor(cInfo.quality);
                    heroN = cInfo.cardData.GetName().FormatColorString(cardQualityColor);
                }
            }
            heroName.text = _viewEq.equipCardId != 0 ? GameMessage.GetLang("EquipBy", heroN) : string.Empty;

            // The cost is written as a plain integer string, because RefreshPriceColor parses the
            // label text back with int.Parse.
            costValue.text = EquipInfo.GetEquipUpgradeGoldCost(_viewEq).ToString();
            RefreshPriceColor();

            // Suit handling and button states come last so that they see the text already set
            // above.
            RefreshEquipSuitView(_card, _viewEq, _isShowSuit);

            SetEquipBtnState(_viewEq, _equipedEq);
        }
        /// <summary>
        /// 设置左下角按钮显示
        /// </summary>
        public void SetEquipBtnState(EquipInfo _viewEq, EquipInfo _equipedEq)
        {
            // 设置卸载 装备按钮状态
            bool active = true;
            // Equip is offered when nothing is worn and an item is viewed, or when the viewed item
            // differs from the worn one. Otherwise Unequip is shown. If both are null, Unequip
            // shows. When something is worn, _viewEq must be non-null because its sId is read.
            if (_equipedEq == null)
            {
                active &= _viewEq != null;
            }
            else
            {
                active &= _viewEq.sId != _equipedEq.sId;
            }
            btnEquip.gameObject.SetActive(active);
            btnUnEquip.gameObject.SetActive(!active);

            // 设置洗练按钮状态
            bool state = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.EquipWash, false);
            // The wash unlock-level tip shows only while wash is locked. Its text is set every
            // time from the unlock data's level.
            NGUITools.SetActive(lblWashOpenTip.gameObject, !state);
            lblWashOpenTip.text = GameMessage.GetLang("OpenPositionLevel", RefUnlockFunction.GetUnlockData(UnlockType.EquipWash).UnlockLevel);
            btnWash.gameObject.SetActive(state);
            // Once wash is unlocked, the button stays visible but is disabled unless the viewed
            // item passes the wash quality check.
            if (state)
            {
                // 检查品质是否满足
                btnWash.isEnabled = _viewEq != null && _viewEq.CheckWashQualityRequire(EquipWashType.Wash);
            }

            // 设置精炼按钮状态
            state = PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.EquipRefining, false);
            NGUITools.SetActive(lblRefineOpenTip.gameObject, !state);
            lblRefineOpenTip.text = GameMessage.GetLang("OpenPositionLevel", RefUnlockFunction.GetUnlockData(UnlockType.EquipRefining).UnlockLevel);
            // Refine shows only when refining is unlocked, the item can be refined and its
            // refineLevel is below 5. The red-equip button needs refineLevel exactly 5 and a
            // quality other than Red, so the two buttons never show together.
            btnRefine.gameObject.SetActive(state && _viewEq != null && _viewEq.CheckCanRefine(false) && _viewEq.refineLevel < 5);
            btnRedEquip.gameObject.SetActive(state && _viewEq != null && _viewEq.refEquip.Quality != CardQuality_Type.Red && _viewEq.refineLevel == 5);
        }

        /// <summary>
        /// Colours the cost label white when the player's gold covers the cost and red otherwise.
        /// It is also called from the money-change reply, so the colour follows the player's gold.
        /// </summary>
        public void RefreshPriceColor() 
        {
            if (string.IsNullOrEmpty(costValue.text))
                return;

            int cost = int.Parse(costValue.text);
            // The fourth argument is false here, while DoEquipUpgrade passes true in the same
            // position before sending a request.
            bool enough = ItemMgr.CheckItemCount(PrizeType.Gold, cost, 0, false, 0);
            costValue.color = enough ? Color.white : Color.red;
        }

        /// <summary>
        /// 显示装备详情
        /// </summary>
        public void ShowDetail(bool _show)
        {
            // Shows or hides every widget of the panel together. It is used with false when the
            // slot has no items, so the panel is replaced by texIfNoEquip.
            equipType.gameObject.SetActive(_show);
            equipName.SetActive(_show);
            equipLevel.SetActive(_show);
            lblDesc.SetActive(_show);
            heroName.SetActive(_show);
            costParent.SetActive(_show);
            viewEquipUI.Show(_show);
            for(int i = 0; i < 7; ++ i)
            {
                if(i < 2)
                {
                    nextLvAddAttrLable[i].SetActive(_show);
                }
                lblBouns[i].SetActive(_show);
                sptArrows[i].gameObject.SetActive(_show);
                lblBounsCompares[i].SetActive(_show);
            }
            contentBg.gameObject.SetActive(_show);
            contentBg2.gameObject.SetActive(_show);

            btnUpgrade.gameObject.SetActive(_show);
            btnAutoUpgrade.gameObject.SetActive(_show);
            // With _show true this makes all the action buttons visible. RefreshWnd_IgnoreModel
            // calls Refresh straight afterwards, which hands the final choice to SetEquipBtnState.
            btnEquip.gameObject.SetActive(_show);
            btnUnEquip.gameObject.SetActive(_show);
            btnWash.gameObject.SetActive(_show);
            btnRefine.gameObject.SetActive(_show);
            btnRedEquip.gameObject.SetActive(_show);
            lblRefineOpenTip.gameObject.SetActive(_show);
            texIfNoEquip.gameObject.SetActive(_show);
            lblNextValueTitle.SetActive(_show);
            lblWashOpenTip.gameObject.SetActive(_show);
            ShowSuitViewButton(_show);

            // Overrides the earlier SetActive on the same object: the empty-slot image always ends
            // in the opposite state to _show.
            texIfNoEquip.gameObject.SetActive(!_show);
            // btnChant exists only when chanting was enabled at Init.
            if (btnChant != null)
            {
                btnChant.gameObject.SetActive(_show && PluginSingleton<VersionMgr>.Instance.enOpenChanting);
            }
        }

        /// <summary>
        /// 刷新套装界面
        /// </summary>
        void RefreshEquipSuitView(CardInfo _card, EquipInfo _eq, bool _isShowSuit)
        {
            // Shows the suit button only for items whose SuitID is non-zero, 0 meaning no suit.
            if (_eq == null)
                return;
            bool suit = _eq.refEquip.SuitID != 0;
            ShowSuitViewButton(suit);
            // 如果打开着套装界面，无任何套装界面的装备情况下自动关闭套装界面
            if (_isShowSuit)
            {
                if (!suit)
                {
                    // The suit view is open but the new item has no suit. Sending OnClick to the
                    // button runs the same onClick handlers as a user tap, which the window wires
                    // to OnToggleSuitView, so isShowSuit flips and the suit view closes.
                    btnSuitView.SendMessage("OnClick");
                }
                else if (_eq != null)
                {
                    // The suit view is already open, so it is redrawn for the new item's suit.
                    suitView.Refresh(_card, _eq.refEquip.SuitID, window);
                }
            }
        }

        void ShowSuitViewButton(bool isSuit)
        {
            // Moves the button to local Y 1500 instead of deactivating it, and moves it back to
            // origY for suit items.
            btnSuitView.gameObject.transform.localPosition = btnSuitView.gameObject.transform.localPosition.SetY(isSuit ? origY : 1500);
        }
    }

    /// <summary>
    /// Drives the signet panel shown for slot 7. It holds a scrolling list of every signet (one
    /// SignetGroup row each), the selected signet's detail view, a locked variant, nine gem slots
    /// and a list of condition rows. InitGroup must run before SetData. Selection flows through
    /// CurRefId, which redraws the detail and the row highlight.
    /// </summary>
    public class SignetDetialGroup
    {
        /// <summary>
        /// Static templates, so every instance shares them and the last InitGroup call decides
        /// which objects are used.
        /// </summary>
        public static GameObject attrGroupTmp;
        public static GameObject signetGroupTmp;

        public GameObject parent;
        public GameObject lockParent;

        public SignetBaseGroup signetGroup;
        public SignetBaseGroup lockSignetGroup;
        public UIButtonEx btnGoToSetGam;

        public UIPanel attrPanel;
        public UITable attrTable;
        public UIScrollView attrScroll;
        public UIPanel signetPanel;
        public UITable signetTable;
        public UIScrollView signetScroll;

        private CardInfo card;
        private CardSignetInfo cardSignetInfo;
        /// <summary>
        /// Reference id of the selected signet. 0 means nothing is selected yet, and SetData then
        /// picks the first signet.
        /// </summary>
        private int curRefId;

        /// <summary>
        /// Nine gem slot views bound to Point1 to Point9. SetDetail fills them by index from the
        /// card's slot info list.
        /// </summary>
        public GemSlotBase[] slotGroupList = new GemSlotBase[9];
        public List<SignetCnndGroup> cnndGroupList = new List<SignetCnndGroup>();
        public List<SignetGroup> signetGroupList = new List<SignetGroup>();

        /// <summary>
        /// Only a change of value has an effect: it redraws the detail via SetDetail and then
        /// updates row selection. Writing 0 through the setter (as CurrentCard does) calls
        /// SetDetail(0), which clears the panel when no signet info exists for 0.
        /// </summary>
        public int CurRefId
        {
            set
            {
                if (curRefId != value)
                {
                    curRefId = value;
                    SetDetail(curRefId);
                    OnSelectedSignet();
                }
            }
        }

        /// <summary>
        /// Captures and hides the two row templates, builds the normal and locked signet views and
        /// the nine slots, and registers both scroll panels as sub-panels of the owning window.
        /// </summary>
        public void InitGroup(GameObject _parent, BaseWindow _window)
        {
            parent = _parent;
            attrGroupTmp = _parent.GetChildControl<Transform>("UISv_Effect/Prefab_Effect").gameObject;
            attrGroupTmp.gameObject.SetActive(false);
            signetGroupTmp = _parent.GetChildControl<Transform>("UISv_Signet/Prefab_Signet").gameObject;
            signetGroupTmp.gameObject.SetActive(false);

            lockParent = _parent.GetChildControl<Transform>("WeaponLock").gameObject;
            signetGroup = new SignetBaseGroup();
            signetGroup.InitGroup(_parent.GetChildControl<Transform>("Weapon").gameObject);
            lockSignetGroup = new SignetBaseGroup();
            lockSignetGroup.InitGroup(_parent.GetChildControl<Transform>("WeaponLock/Weapon").gameObject);

            string path = string.Empty;
            for (int i = 0; i < 9; i++)
            {
                path = string.Format("Btn_SignetEffect/ElementStoneNum/Point{0}", i + 1);
                slotGroupList[i] = new GemSlotBase();
                // Slots are numbered from 1, matching the Point1 to Point9 names.
                slotGroupList[i].InitGroup(_parent.GetChildControl<Transform>(path).gameObject, i + 1);
                slotGroupList[i].Clear();
            }

            path = "UISv_Effect/Panel";
            attrPanel = _parent.GetChildControl<UIPanel>(path);
            attrTable = _parent.GetChildControl<UITable>(path + "/UIGrid");
            attrScroll = _parent.GetChildControl<UIScrollView>(path);
            _window.subUIPanels.Add(attrPanel);
            if (attrTable != null)
            {
                // Alphabetic sorting orders rows by object name. Rows are named with zero-padded
                // indices so that the order follows list order: "0000000002" sorts before
                // "0000000010", while plain "2" would sort after "10".
                attrTable.sorting = UITable.Sorting.Alphabetic;
            }

            path = "UISv_Signet/Panel";
            signetPanel = _parent.GetChildControl<UIPanel>(path);
            signetTable = _parent.GetChildControl<UITable>(path + "/UIGrid");
            signetScroll = _parent.GetChildControl<UIScrollView>(path);
            _window.subUIPanels.Add(signetPanel);
            if (signetTable != null)
            {
                signetTable.sorting = UITable.Sorting.Alphabetic;
                // After each layout pass, every row's use and selection state is refreshed against
                // the current ids.
                signetTable.onReposition = OnSignetTableReposition;
            }

            btnGoToSetGam = _parent.GetChildControl<UIButtonEx>("Btn_SignetEffect");
            // EventDelegate.Set replaces any earlier listeners on the button.
            EventDelegate.Set(btnGoToSetGam.onClick, OnGoToSetGem);
        }

        /// <summary>
        /// Resets the main signet view and all nine slots and hides every condition row. The list
        /// rows and the locked view are left as they are.
        /// </summary>
        public void ClearAll()
        {
            signetGroup.Clear();
            foreach (GemSlotBase slot in slotGroupList)
            {
                slot.Clear();
            }
            for (int i = 0; i < cnndGroupList.Count; i++)
            {
                cnndGroupList[i].parent.SetActive(false);
            }
        }

        /// <summary>
        /// Used when the window closes. curRefId is reset directly, not through the setter, so no
        /// redraw happens, and the next SetData chooses the first signet again.
        /// </summary>
        public void OnClose()
        {
            ClearAll();
            for (int i = 0; i < signetGroupList.Count; i++)
            {
                signetGroupList[i].Clear();
            }
            curRefId = 0;
        }

        /// <summary>
        /// 设置装备详情
        /// </summary>
        public void SetData(CardInfo card)
        {
            // The sort works in place, so ItemMgr's shared signetList itself is reordered by this
            // card's comparer.
            this.card = card;
            cardSignetInfo = card.cardSignet;
            List<SignetInfo> infoList = PluginSingleton<ItemMgr>.Instance.signetList;
            infoList.Sort(cardSignetInfo.SortSignet);

            // Rows are pooled. A row is created from the template only when there are more signets
            // than existing rows, and surplus rows are hidden in the loop below.
            for (int i = 0; i < infoList.Count; i++)
            {
                if (i >= signetGroupList.Count)
                {
                    SignetGroup group = new SignetGroup();
                    group.InitGroup(NGUITools.AddChild(signetTable.gameObject, signetGroupTmp));
                    signetGroupList.Add(group);
                }
                signetGroupList[i].parent.SetActive(true);
                signetGroupList[i].SetGroup(card, infoList[i], cardSignetInfo.useSignetRefId);
                // Zero-padded names keep the alphabetic table in sort order.
                signetGroupList[i].parent.name = i.ToString("D10");
                int id = infoList[i].refId;
                // The refId is copied to a local first. The loop variable i is shared by all
                // iterations, so a lambda that read infoList[i] would see a later value.
                signetGroupList[i].SetOnClickCall(() => CurRefId = id, false);
            }
            for (int i = infoList.Count; i < signetGroupList.Count; i++)
            {
                signetGroupList[i].parent.SetActive(false);
            }
            // With nothing selected, the first sorted signet is chosen through the setter, which
            // also redraws. Otherwise the current selection is redrawn in place. With an empty
            // list and nothing selected, SetDetail(0) runs.
            if (curRefId == 0 && infoList.Count > 0)
            {
                CurRefId = infoList[0].refId;
            }
            else
            {
                SetDetail(curRefId);
            }
            // The set-gem button is enabled only when at least one signet exists.
            btnGoToSetGam.isEnabled = infoList.Count > 0;
            // Requests a layout on the table's next update, which in turn calls
            // OnSignetTableReposition.
            signetTable.repositionNow = true;
        }

        /// <summary>
        /// Passes the card's in-use signet id and the selected id to every row, including hidden
        /// rows.
        /// </summary>
        void UpdateState(int _useRefId, int _curRefId)
        {
            foreach (SignetGroup signet in signetGroupList)
            {
                signet.UpdateState(_useRefId, _curRefId);
            }
        }

        void OnSignetTableReposition()
        {
            UpdateState(cardSignetInfo.useSignetRefId, curRefId);
        }

        /// <summary>
        /// Redraws the detail for refId. An unknown refId clears the panel. A locked signet shows
        /// the lock view and hides the set-gem button and the normal view.
        /// </summary>
        public void SetDetail(int refId)
        {
            SignetInfo signetInfo = PluginSingleton<ItemMgr>.Instance.GetSignetInfo(refId);
            if (signetInfo == null)
            {
                ClearAll();
                return;
            }
            lockParent.gameObject.SetActive(!signetInfo.isUnlock);
            btnGoToSetGam.gameObject.SetActive(signetInfo.isUnlock);
            signetGroup.parent.SetActive(signetInfo.isUnlock);
            signetGroup.SetGroup(card, signetInfo, card.cardSignet.useSignetRefId);
            signetGroup.UseItemTips(UIWidget.Pivot.Left);
            lockSignetGroup.SetGroup(card, signetInfo, card.cardSignet.useSignetRefId);
            // True when the shown signet is the one the card currently uses. It decides below
            // whether matched conditions play their tween.
            bool isUseCurSignet = card.cardSignet.useSignetRefId == refId;

            // Slots are filled by index, so the slot info list can hold at most nine entries, the
            // size of slotGroupList.
            List<GemSlotInfo> infoList = cardSignetInfo.slotInfoList;
            for (int i = 0; i < infoList.Count; i++)
            {
                slotGroupList[i].SetGroup(infoList[i]);
            }

            // Condition rows are pooled like the signet rows, named with eight-digit padding, and
            // filled from the signet's reference conditions.
            List<SignetCondition> cndList = signetInfo.refData.conditions;
            for (int i = 0; i < cndList.Count; i++)
            {
                if (i >= cnndGroupList.Count)
                {
                    SignetCnndGroup lvGroup = new SignetCnndGroup();
                    GameObject lvParent = NGUITools.AddChild(attrTable.gameObject, attrGroupTmp);
                    lvGroup.InitGroup(lvParent);
                    cnndGroupList.Add(lvGroup);
                }
                cnndGroupList[i].parent.SetActive(true);
                cnndGroupList[i].parent.name = i.ToString("D8");
                cnndGroupList[i].SetGroup(cndList[i], cardSignetInfo);
                bool match = cndList[i].IsMatch(cardSignetInfo);
                // The tween is reset on every row. It is started again only for conditions the
                // card already meets on a signet that is not the one in use.
                cnndGroupList[i].attrDesc.gameObject.ResetTween(true);
                if (!isUseCurSignet && match)
                {
                    cnndGroupList[i].attrDesc.gameObject.BeginTween(true, true);
                }
            }
            for (int i = cndList.Count; i < cnndGroupList.Count; i++)
            {
                cnndGroupList[i].parent.SetActive(false);
            }
            // The condition table is laid out immediately instead of waiting for the next update.
            attrTable.Reposition();
        }

        /// <summary>
        /// Tells every row which signet is in use and which is selected.
        /// </summary>
        public void OnSelectedSignet()
        {
            foreach (SignetGroup group in signetGroupList)
            {
                group.OnSelected(cardSignetInfo.useSignetRefId, curRefId);
            }
        }

        /// <summary>
        /// Opens the gem setting window for the card, but only when the card has a signet in use
        /// (useSignetRefId non-zero). Otherwise it shows the "NoEquipSignetYet" prompt.
        /// </summary>
        void OnGoToSetGem()
        {
            if (card == null)
                return;
            if (card.cardSignet.useSignetRefId == 0)
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("NoEquipSignetYet"), null, null, false);
                return;
            }
            BaseWindowWrapper<SignetEquipWindow>.instance.OpenWindow(card);
        }
    }

    /// <summary>
    /// 提示方式
    /// </summary>
    public enum TipType { Pop, FlyUp }
    /// <summary>
    /// 提示
    /// </summary>
    public class Tip
    {
        /// <summary>
        /// 提示内容
        /// </summary>
        public string content;
        /// <summary>
        /// 提示方式
        /// </summary>
        public TipType moveType;

        /// <summary>
        /// Pop tips are drawn from the lbllevelTip template and FlyUp tips from lblfadeTip (see
        /// ShowTip).
        /// </summary>
        public Tip(string _content, TipType _moveType)
        {
            content = _content;
            moveType = _moveType;
        }
    }

    #region 属性
    /// <summary>
    /// 当前卡牌
    /// </summary>
    public CardInfo CurrentCard
    {
        get { return currentCard; }
        // Switching to a different card object stops the running effect, clears the preview so
        // that FocusViewEquip chooses a new one, resets the signet selection and redraws the whole
        // window. The previous and next card buttons change the card through here.
        set
        {
            if (!ReferenceEquals(currentCard, value))
            {
                currentCard = value;
                UINormalEffect.StopEffect(effectPlaceGo);

                viewEquip = null;
                // Goes through the setter, so if a signet was selected this also clears the signet
                // detail before RefreshWnd.
                signetDetailGroup.CurRefId = 0;
                RefreshWnd();
            }
        }
    }
    /// <summary>
    /// 当前目录
    /// </summary>
    public int CellIdx
    {
        get { return cellIndex; }
        // Slot 7 is the signet slot. When moving to it with the suit view open, the suit button is
        // clicked to close the suit view first. The preview is cleared so that the new slot
        // chooses its own item.
        set
        {
            if (cellIndex != value)
            {
                cellIndex = value;
                UINormalEffect.StopEffect(effectPlaceGo);

                viewEquip = null;
                bool isSignet = cellIndex == 7;
                if (isSignet && isShowSuit)
                {
                    eqDetailGroup.btnSuitView.SendMessage("OnClick");
                }
                OnViewSignetDetail(isSignet);
                slotView.Refresh(currentCard);
            }
        }
    }
    /// <summary>
    /// 预览装备
    /// </summary>
    public EquipInfo PreViewEquip
    {
        get { return viewEquip; }
        // Before switching, the previously previewed item's list row and slot view are
        // re-rendered. The new item is then highlighted, the worn item for this slot is re-read
        // and the detail panel is refreshed. currentCard must be set, because its sId is used.
        set
        {
            if (!ReferenceEquals(viewEquip, value))
            {
                if (viewEquip != null)
                {
                    EquipGroup eq = GetEquipGroup(viewEquip.sId);
                    if (eq != null) eq.SetGroupValue(viewEquip, currentCard);
                    slotView.SetSlotGroup(viewEquip, cellIndex);
                }
                viewEquip = value;
                OnSelectedItem(viewEquip);
                equipedEq = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(currentCard.sId, cellIndex);
                eqDetailGroup.Refresh(currentCard, viewEquip, equipedEq, isShowSuit);
            }
        }
    }
    #endregion

    #region 字段
    /// <summary>
    /// Seconds between two queued tips shown by Update.
    /// </summary>
    const float intervalTime = 0.5f;

    /// <summary>
    /// Set to the window's panel object. Running effects on it are stopped when the card or slot
    /// changes.
    /// </summary>
    GameObject effectPlaceGo;
    EquipSlotView slotView = new EquipSlotView();
    UILabelEx Lbl_EquipNum;
    UIButton btnAddEquipNum;

    GameObject detailParent;

    TweenPosition detailGroupPoint;
    TweenPosition viewCardGroupPoint;
    TweenAlpha viewCardAlpha;
    TweenScale viewCardScale;

    ViewCardGroup viewCardGroup = new ViewCardGroup();
    UIButton btnPreCard;
    UIButton btnNextCard;

    EquipDetailGroup eqDetailGroup = new EquipDetailGroup();
    SignetDetialGroup signetDetailGroup = new SignetDetialGroup();

    /// <summary>
    /// Hidden template cloned for each row of the equipment list.
    /// </summary>
    GameObject EQUIP_GROUP_TEMPLATE;
    UITable table;
    UIScrollView equipScrollView;
    UIPanel equipListPanel;
    /// <summary>
    /// Pooled rows of the equipment list. Rows are reused and hidden, never removed.
    /// </summary>
    List<EquipGroup> equipUIList = new List<EquipGroup>();

    /// <summary>
    /// FIFO queue of pending tips. Update removes and shows the front entry.
    /// </summary>
    List<Tip> tips = new List<Tip>();
    GameObject tipParent;
    GameObject lbllevelTip;
    GameObject lblfadeTip;
    /// <summary>
    /// Countdown in seconds until the next tip may show. It can go negative while the queue is
    /// empty.
    /// </summary>
    float currentTime = 0f;

    CardInfo currentCard;
    /// <summary>
    /// Selected slot index. 7 means the signet slot, and 0 is treated as unset by OnOpen.
    /// </summary>
    int cellIndex;
    /// <summary>
    /// Item shown in the detail panel. Null lets FocusViewEquip choose one.
    /// </summary>
    EquipInfo viewEquip;
    /// <summary>
    /// Item worn by currentCard in cellIndex, re-read from ItemMgr after each change.
    /// </summary>
    EquipInfo equipedEq;
    /// <summary>
    /// Cards the previous and next buttons cycle through, copied in OpenWnd.
    /// </summary>
    List<CardInfo> cards = new List<CardInfo>();
    List<EquipInfo> eqInfoList = new List<EquipInfo>();
    /// <summary>
    /// True while the suit view replaces the card model view.
    /// </summary>
    bool isShowSuit = false;
    /// <summary>
    /// True while an upgrade effect is waiting out its delay, so a second reply does not start
    /// another effect.
    /// </summary>
    bool isPlayerEffect = false;
    #endregion

    #region BaseWindow
    /// <summary>
    /// Runs once to resolve widgets, build the sub-groups and wire click handlers. The sub-groups
    /// must be initialised before their buttons are wired, because the buttons are fetched during
    /// their Init.
    /// </summary>
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        equipUIList.Clear();
        cards.Clear();
        eqInfoList.Clear();

        Lbl_EquipNum = uiPrefab.GetChildControl<UILabelEx>("Lbl_EquipNum");
        btnAddEquipNum = uiPrefab.gameObject.GetChildControl<UIButton>("Lbl_EquipNum/Btn_Add");
        EventDelegate.Set(btnAddEquipNum.onClick, DefaultOpen.PopToBuyEquipNum);

        detailParent = uiPrefab.GetChildControl<Transform>("EquipDetial").gameObject;
        slotView.InitGroup(uiPrefab.GetChildControl<Transform>("EquipSlots").gameObject);

        eqDetailGroup.Init(uiPrefab.GetChildControl<Transform>("EquipDetial/Equip").gameObject, this);
        signetDetailGroup.InitGroup(uiPrefab.GetChildControl<Transform>("EquipDetial/Signet").gameObject, this);

        viewCardGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Prefab_CardView").gameObject);
        btnPreCard = uiPrefab.gameObject.GetChildControl<UIButton>("EquipDetial/Btn_Left");
        btnNextCard = uiPrefab.gameObject.GetChildControl<UIButton>("EquipDetial/Btn_Right");
        EventDelegate.Set(btnPreCard.onClick, OnViewPreCard);
        EventDelegate.Set(btnNextCard.onClick, OnViewNextCard);

        EventDelegate.Set(eqDetailGroup.btnUpgrade.onClick, OnUpgradeEquip);
        EventDelegate.Set(eqDetailGroup.btnAutoUpgrade.onClick, OnAutoUpgradeEquip);
        EventDelegate.Set(eqDetailGroup.btnEquip.onClick, OnEquip);
        EventDelegate.Set(eqDetailGroup.btnUnEquip.onClick, OnUnEquip);
        EventDelegate.Set(eqDetailGroup.btnWash.onClick, OnOpenEquipWashWindow);
        // The suit button and the suit view's close button both toggle the same flag. They are
        // wired with Add, which appends to existing listeners, unlike the Set calls above that
        // replace them.
        EventDelegate.Add(eqDetailGroup.btnSuitView.onClick, OnToggleSuitView);
        EventDelegate.Add(eqDetailGroup.btnCloseSuitView.onClick, OnToggleSuitView);
        EventDelegate.Add(eqDetailGroup.btnRefine.onClick, OnGoToRefineEquip);
        EventDelegate.Add(eqDetailGroup.btnRedEquip.onClick, OnTransformToRedEquip);

        if (PluginSingleton<VersionMgr>.Instance.enOpenChanting)
        {
            // Wired under the same flag that decides whether btnChant exists.
            EventDelegate.Set(eqDetailGroup.btnChant.onClick, OnOpenEquipChantWindow);
        }

        EQUIP_GROUP_TEMPLATE = uiPrefab.GetChildControl<Transform>("EquipDetial/Equip/UISv_AllWeapon/Spt_EquipTemplate").gameObject;
        EQUIP_GROUP_TEMPLATE.SetActive(false);
        equipListPanel = uiPrefab.GetChildControl<UIPanel>("EquipDetial/Equip/UISv_AllWeapon/Panel");
        table = equipListPanel.gameObject.GetComponentInChildrenFast<UITable>();
        equipScrollView = equipListPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
        if (table != null)
        {
            table.sorting = UITable.Sorting.Alphabetic;
            // After each table layout, the scroll view is reset to its start position.
            table.onReposition = equipScrollView.ResetPosition;
        }

        for (int i = 0; i < slotView.slotGroups.Length; i++)
        {
            EquipSlotGroup slot = slotView.slotGroups[i];
            // slot is declared inside the loop body, so each lambda captures its own slot and
            // switches to that slot's cellIndex.
            slot.SetOnClickCall(() => CellIdx = slot.cellIndex, false);
        }
        // Copied to a local so the lambda keeps the signet slot's index.
        int cIdx = slotView.slotSignetGroup.cellIndex;
        slotView.slotSignetGroup.SetOnClickCall(() => CellIdx = cIdx, false);
        
        effectPlaceGo = uiPanel.gameObject;
        tipParent = uiPrefab.GetChildControl<Transform>("TipParent").gameObject;
        lbllevelTip = uiPrefab.GetChildControl<Transform>("Lbl_up").gameObject;
        lbllevelTip.SetActive(false);
        lblfadeTip = uiPrefab.GetChildControl<Transform>("Lbl_FateTips").gameObject;
        lblfadeTip.SetActive(false);

        // Cached for TweensReverse on close. The detail tween is taken from the suit view's parent
        // object.
        detailGroupPoint = eqDetailGroup.suitView.parent.GetComponent<TweenPosition>();
        viewCardGroupPoint = viewCardGroup.parent.GetComponent<TweenPosition>();
        viewCardAlpha = viewCardGroup.parent.GetComponent<TweenAlpha>();
        viewCardScale = viewCardGroup.parent.GetComponent<TweenScale>();

        // Registered as sub-panels of this window, like the signet panels in SignetDetialGroup.
        subUIPanels.Add(equipListPanel);
        subUIPanels.Add(eqDetailGroup.suitView.itemPanel);

        // Registered once here. On a cache clear the preview and worn item are dropped.
        WinMsg.RegisterMsg(WinMsgType.ClearPlayerCache, OnClearPlayerCache);
    }

    /// <summary>
    /// Registers the server reply handlers and events for the time the window is open. OnPreClose
    /// removes each one with the same arguments and under the same chanting condition.
    /// </summary>
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PlayerResourceBarWindow.instance.SwitchWindow(ToggleWindow.ToggleEquip);
        EventDelegate.Add(Launch.OnClickReturn, OnReturn);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MsgDefine.C2G_Equip, SMsgDefine.S0849_EnhanceEquip, S0849_EnhanceEquip);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MsgDefine.C2G_Money, SMsgDefine.S0203_PlayerDataMoney, OnPlayerMoneyChange);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MsgDefine.C2G_SystemCtrl, SMsgDefine.S0b06_BuyGridLimit, OnBuyGridLimit);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MsgDefine.C2G_Equip, SMsgDefine.S0848_TakedownEquip, OnTakedownEquip);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MsgDefine.C2G_Equip, SMsgDefine.S0847_PutonEquip, OnPutonEquip);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MsgDefine.C2G_Equip, SMsgDefine.S0850_PutonEquipSpecial, OnS0850_PutonEquipSpecial);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MsgDefine.C2G_Wash, SMsgDefine.S1111_WashEquipAccept, S1111_WashEquipAccept);

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MsgDefine.C2G_Signet, SMsgDefine.S1605_ActiveSignet, S1605_ActiveSignet);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MsgDefine.C2G_Signet, SMsgDefine.S1607_EquipSignet, S1607_EquipSignet);

        // This handler is registered with a numeric message code, and OnPreClose unregisters it
        // with the same value.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MsgDefine.C2G_Equip, 75, OnDelEquip);

        //洗练
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MsgDefine.C2G_Wash, SMsgDefine.S1112_RefineEquip, S1112_RefineEquip);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MsgDefine.C2G_Wash, SMsgDefine.S1113_RedEquip, S1113_RedEquip);

        if (PluginSingleton<VersionMgr>.Instance.enOpenChanting)
        {
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MsgDefine.C2G_Wash, SMsgDefine.S1114_ChantEquip, S1114_ChantEquip);
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(MsgDefine.C2G_Wash, SMsgDefine.S1115_AdvancedEnchant, S1115_AdvancedEnchant);
        }

        // Update runs each frame through the window manager only while the window is open.
        EventDelegate.Add(WindowManager.Instance.onUpdate, Update);

        // Subscribes to the static suit-finder action and to ItemMgr's suit activation event. Both
        // are removed in OnPreClose.
        onAutoFindSuitPart += OnAutoFindSuitPartHandle;
        ItemMgr.onActivitedNewSuitAttr += OnActivitedNewSuitAttr;
    }
    /// <summary>
    /// Plays the opening tweens and then redraws with the state OpenWnd set. An unset slot of 0
    /// becomes slot 1 so that a slot is always selected. The suit view and effect flags always
    /// start off.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();
        PlayOpenAnim();
        if (cellIndex == 0)
        {
            cellIndex = 1;
        }
        isShowSuit = false;
        isPlayerEffect = false;

        RefreshWnd();
    }
    /// <summary>
    /// Reports the current card through the TopEquip message and plays the opening tweens in
    /// reverse.
    /// </summary>
    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, OnReturn);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MsgDefine.C2G_Equip, SMsgDefine.S0849_EnhanceEquip, S0849_EnhanceEquip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MsgDefine.C2G_Money, SMsgDefine.S0203_PlayerDataMoney, OnPlayerMoneyChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MsgDefine.C2G_SystemCtrl, SMsgDefine.S0b06_BuyGridLimit, OnBuyGridLimit);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MsgDefine.C2G_Equip, SMsgDefine.S0848_TakedownEquip, OnTakedownEquip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MsgDefine.C2G_Equip, SMsgDefine.S0847_PutonEquip, OnPutonEquip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MsgDefine.C2G_Equip, SMsgDefine.S0850_PutonEquipSpecial, OnS0850_PutonEquipSpecial);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MsgDefine.C2G_Wash, SMsgDefine.S1111_WashEquipAccept, S1111_WashEquipAccept);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MsgDefine.C2G_Signet, SMsgDefine.S1605_ActiveSignet, S1605_ActiveSignet);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MsgDefine.C2G_Signet, SMsgDefine.S1607_EquipSignet, S1607_EquipSignet);

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MsgDefine.C2G_Equip, 75, OnDelEquip);
        //洗练
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MsgDefine.C2G_Wash, SMsgDefine.S1112_RefineEquip, S1112_RefineEquip);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MsgDefine.C2G_Wash, SMsgDefine.S1113_RedEquip, S1113_RedEquip);

        if (PluginSingleton<VersionMgr>.Instance.enOpenChanting)
        {
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MsgDefine.C2G_Wash, SMsgDefine.S1114_ChantEquip, S1114_ChantEquip);
            PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(MsgDefine.C2G_Wash, SMsgDefine.S1115_AdvancedEnchant, S1115_AdvancedEnchant);
        }
        
        WinMsg.SendMsg(WinMsgType.TopEquip, new object[] { currentCard });
        EventDelegate.Remove(WindowManager.Instance.onUpdate, Update);

        onAutoFindSuitPart -= OnAutoFindSuitPartHandle;
        ItemMgr.onActivitedNewSuitAttr -= OnActivitedNewSuitAttr;

        TweensReverse();
    }

    /// <summary>
    /// The return action sends the same TopEquip message as closing does.
    /// </summary>
    public override void OnReturn()
    {
        base.OnReturn();
        WinMsg.SendMsg(WinMsgType.TopEquip, new object[] { currentCard });
    }

    /// <summary>
    /// Drops the card model, pending tips, preview and signet state. currentCard, cellIndex and
    /// cards are kept.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
        ClearCardView();
        tips.Clear();
        viewEquip = null;
        signetDetailGroup.OnClose();
    }

    #endregion

    #region 方法
    /// <summary>
    /// 实时更新UI
    /// </summary>
    public void Update()
    {
        // Shows one queued tip per half second. With three tips queued after an idle period,
        // currentTime is already below zero, so the first shows at once, the second 0.5 s later
        // and the third 0.5 s after that.
        currentTime -= RealTime.deltaTime;
        if (tips.Count > 0 && currentTime <= 0)
        {
            Tip tip = tips[0];
            ShowTip(tip);
            currentTime = intervalTime;
            tips.RemoveAt(0);
        }
    }

    /// <summary>
    /// 打开窗口
    ///
    /// - 在其他窗口调用此窗口的打开方法
    /// - 必须要先设置好 CardInfo 和 EquipCell
    /// </summary>
    public void OpenWnd(CardInfo _card, int _cellIdx, List<CardInfo> _list)
    {
        // The fields are set before the window opens, so OnOpen's RefreshWnd sees this card and
        // slot. The list is copied, so later changes to _list do not affect cycling.
        currentCard = _card;
        cellIndex = _cellIdx;
        cards.Clear();
        cards.AddRange(_list);
        WindowManager.Instance.OpenAndRecordAllOpen<EquipDetailWindow>(instance, PlayerResourceBarWindow.instance);
    }

    /// <summary>
    /// Full redraw for currentCard: slot row, selection, card cycling buttons (only when there is
    /// more than one card), card model, the panel for the slot, and the equipment count.
    /// </summary>
    void RefreshWnd()
    {
        if (currentCard == null)
            return;
        slotView.Refresh(currentCard);
        slotView.SetSelected(cellIndex);
        int cardCnt = cards.Count;
        btnPreCard.gameObject.SetActive(cardCnt > 1);
        btnNextCard.gameObject.SetActive(cardCnt > 1);
        RefreshViewCard();
        OnViewSignetDetail(cellIndex == 7);
        RefreshEquipNum();
    }

    /// <summary>
    /// Redraws the list and detail panel without touching the card model. _reSort rebuilds
    /// eqInfoList from ItemMgr before the preview is chosen. For the signet slot the list highlight
    /// is skipped.
    /// </summary>
    void RefreshWnd_IgnoreModel(bool _reSort)
    {
        FocusViewEquip(_reSort);
        ShowEquipList(eqInfoList);

        // With no items of this type, the detail widgets are hidden and the empty-slot image
        // shows.
        eqDetailGroup.ShowDetail(eqInfoList.Count > 0);
        eqDetailGroup.Refresh(currentCard, viewEquip, equipedEq, isShowSuit);
        if(cellIndex < 7)
        {
            OnSelectedItem(viewEquip);
        }
    }

    /// <summary>
    /// Shows unequipped items against the bag limit. For example, 45 of 50 gives "[00FF00]45[-]/50"
    /// in green. Reaching the limit stays green, and 51 of 50 turns red.
    /// </summary>
    void RefreshEquipNum()
    {
        int curEqNum = PluginSingleton<ItemMgr>.Instance.GetAllUnEquipedCount();
        int limitNum = PluginSingleton<ItemMgr>.Instance.limitEquipNum;
        string colorValue = curEqNum <= limitNum ? "[00FF00]": "[FF0000]";
        this.Lbl_EquipNum.text = colorValue + curEqNum + "[-]/" + limitNum;
    }

    /// <summary>
    /// 显示印记详情
    /// </summary>
    public void OnViewSignetDetail(bool _view)
    {
        // Shows the signet panel or the equipment panel, never both. Showing the signet panel also
        // marks the signet unlock as finished and broadcasts its name.
        if (currentCard == null)
            return;
        eqDetailGroup.parent.SetActive(!_view);
        signetDetailGroup.parent.SetActive(_view);
        if (_view)
        {
            signetDetailGroup.SetData(currentCard);

            slotView.slotSignetGroup.OnSelected(true);

            PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.UnlockSignet);
            WinMsg.SendMsg(WinMsgType.CasualUnlockFunction, new object[] { UnlockType.UnlockSignet.ToString() });
        }
        else
        {
            RefreshWnd_IgnoreModel(true);
        }
    }

    /// <summary>
    /// Chooses the preview: the item worn in this slot always wins. Otherwise an existing viewEquip
    /// is kept. Otherwise the first unworn item of the sorted list is used, and failing that the
    /// first item. For example, with list [worn by another card, free, free], the second entry is
    /// chosen.
    /// </summary>
    void FocusViewEquip(bool _reSort)
    {
        if (_reSort)
        {
            EquipType _equipType = ItemMgr.CellIndexToEquipType(cellIndex);
            eqInfoList = ItemMgr.GetSortedEquipList(currentCard, PluginSingleton<ItemMgr>.Instance.GetAllEquipsByType(_equipType));
        }
        equipedEq = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(currentCard.sId, cellIndex);
        if (equipedEq != null)
        {
            viewEquip = equipedEq;
        }
        else
        {
            if (viewEquip == null && eqInfoList.Count > 0)
            {
                foreach (var info in eqInfoList)
                {
                    if (info.equipCardId == 0L)
                    {
                        viewEquip = info;
                        break;
                    }
                }
                if (viewEquip == null)
                {
                    viewEquip = eqInfoList[0];
                }
            }
        }
    }

    /// <summary>
    /// Pools list rows: it creates rows from the template only when needed, fills and names them in
    /// list order, hides the surplus and asks the table to lay out on its next update.
    /// </summary>
    void ShowEquipList(List<EquipInfo> _eqInfoList)
    {
        for (int i = 0; i < _eqInfoList.Count; i++)
        {
            if (i >= equipUIList.Count)
            {
                EquipGroup bINew = new EquipGroup();
                bINew.InitGroup(NGUITools.AddChild(table.gameObject, EQUIP_GROUP_TEMPLATE));
                equipUIList.Add(bINew);
            }
            equipUIList[i].Show(true);
            equipUIList[i].parent.name = i.ToString("D10");
            equipUIList[i].SetGroupValue(_eqInfoList[i], currentCard);
        }
        for (int i = _eqInfoList.Count; i < equipUIList.Count; i++)
        {
            equipUIList[i].Show(false);
        }
        table.repositionNow = true;
    }

    /// <summary>
    /// Highlights the row whose sid matches the item. With null, every row is unselected.
    /// </summary>
    void OnSelectedItem(EquipInfo _equip)
    {
        for (int i = 0; i < equipUIList.Count; i++)
        {
            equipUIList[i].OnSelected(_equip != null && _equip.sId == equipUIList[i].sid);
        }
    }

    /// <summary>
    /// Redraws the card model for currentCard with the default animation and triggers its avatar
    /// click.
    /// </summary>
    void RefreshViewCard()
    {
        viewCardGroup.defaultAnim = true;
        viewCardGroup.SetCardGroupValue(currentCard, this);
        viewCardGroup.preview.ClickAvatar(true);
    }
    void ClearCardView()
    {
        // Clears the card model by passing a null card.
        viewCardGroup.SetCardGroupValue(null, this);
    }

    /// <summary>
    /// 打开动画
    /// </summary>
    void PlayOpenAnim()
    {
        // Resets each tween to its start before playing forward, so reopening replays the full
        // animation.
        var p1 = detailParent.GetComponent<TweenPosition>();
        p1.ResetToBeginning();
        p1.PlayForward();

        var p2 = viewCardGroup.parent.GetComponent<TweenPosition>();
        var alpha = viewCardGroup.parent.GetComponent<TweenAlpha>();
        var scale = viewCardGroup.parent.GetComponent<TweenScale>();

        p2.ResetToBeginning();
        p2.PlayForward();
        alpha.ResetToBeginning();
        alpha.PlayForward();
        scale.ResetToBeginning();
        scale.PlayForward();
    }

    void PlayCloseAnim()
    {

    }

    /// <summary>
    /// Shows a suit activation tip in FateTipWindow. It needs both the suit attribute and a
    /// matching suit reference entry, and otherwise does nothing.
    /// </summary>
    void OnActivitedNewSuitAttr(RefSuitAttribute suitAttr, CardInfo _card, int _suidId)
    {
        if (null == suitAttr)
        {
            return;
        }

        RefEquipSuit refEquipSuit = RefEquipSuit.GetRefEquipSuit(suitAttr.SuitID);
        if (null != refEquipSuit)
        {
            // 显示激活提示
            BaseWindowWrapper<FateTipWindow>.instance.AddSuccessiveTip(refEquipSuit.GetName(),
                suitAttr.GetSuitAttrTip(_card, _suidId));
        }
    }

    /// <summary>
    /// 执行装备升级
    /// </summary>
    void DoEquipUpgrade(bool _cycle)
    {
        // Checks in order: an item and a card exist, the card may wear equipment, the next level
        // does not exceed the team level, and gold covers the cost. Only then does it send the
        // request.
        if (viewEquip == null)
            return;
        if (currentCard == null)
            return;

        // 低于卡片的强化等级开放限制，给出提示
        if (!currentCard.IsCanWearEquipment())
        {
            string s = GameMessage.GetLang("$Win_WearEquipmentLvlLimt", PluginSingleton<GeneralDefine>.Instance.CardEquipLvLimit);
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, s);
            return;
        }

        int hLv = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel;
        // For example, with team level 30, an item at level 30 is refused (31 > 30), while one at
        // level 29 may go ahead.
        if (viewEquip.enhanceLevel + 1 > hLv)
        {
            //未达到强化等级
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("noneEnoughEnhanceLevel"));
            return;
        }

        int cost = EquipInfo.GetEquipUpgradeGoldCost(viewEquip);
        if (ItemMgr.CheckItemCount(PrizeType.Gold, cost, 0, true, 0))
        {
            // Auto-upgrade passes the team level as the second argument, and a single upgrade
            // passes 1.
            PluginSingleton<ItemMgr>.Instance.Send_EnhanceEquip(viewEquip.sId, _cycle? hLv : 1);
        }
    }

    /// <summary>
    /// Coroutine started from the enhance reply. No records means nothing happens, not even a
    /// refresh. One record plays the single effect and waits 0.8 s, several play the multi effect
    /// and wait 2 s. If an effect is already waiting, its tips are queued at once without waiting.
    /// The equipment views are refreshed last.
    /// </summary>
    IEnumerator PlayerUpgradeEffect(S_EnhanceEquip.data data)
    {
        if (data.infos.Count == 0)
        {
            yield break;
        }
        if (data.infos.Count == 1)
        {
            if (!isPlayerEffect)
            {
                isPlayerEffect = true;
                var effect = UINormalEffect.BeginEffect(this, EffectName_Single, uiPrefab, 0, 1.5f, true);
                effect.ForceBringToFront(10);
                yield return new WaitForSeconds(0.8f);
                isPlayerEffect = false;
            }
            FlyUpgradeTip(data.infos[0]);
        }
        else
        {

            if (!isPlayerEffect)
            {
                isPlayerEffect = true;
                var effect = UINormalEffect.BeginEffect(this, EffectName_Multi, uiPrefab, 0, 2.5f, true);
                effect.ForceBringToFront(10);
                yield return new WaitForSeconds(2f);
                isPlayerEffect = false;
            }
            FlyUpgradeTip(data.infos);
        }
        RefreshUpgradedEquip(data);
    }

    /// <summary>
    /// Tips for a single record. A non-zero result returns before any tip is added. The level gain
    /// gives a Pop tip such as "up3".
    /// </summary>
    void FlyUpgradeTip(EnhanceEquipInfo.data _info)
    {
        if (_info.result != 0) { return; }
        int upValue = _info.enhanceLevel - _info.oldEnhanceLevel;
        if (upValue > 0)
        {

            AddTips(new Tip(string.Format("up{0}", upValue), TipType.Pop));
        }

        // Per-level values come from viewEquip, the item in the detail panel, at its current
        // refine id.
        List<float> addValue = viewEquip.GetUpValue(viewEquip.curRefineId);

        for (int i = 0; i < 7; i++)
        {
            if (i >= viewEquip.refEquip.AttributeType.Count)
            {
                break;
            }
            // For example, a gain of 3 levels with a per-level value of 12.5 gives "Name+37.5".
            float num = upValue * addValue[i];
            BuffType type = viewEquip.refEquip.AttributeType[i];
            string content = string.Format("{0}+{1}", GeneralDefine.GetPropName(type), num);
            AddTips(new Tip(content, TipType.FlyUp));
        }
    }

    /// <summary>
    /// Sums the level gains of the records with result 0 only. For example, records 3→4 and 4→5
    /// plus one with a non-zero result give 2.
    /// </summary>
    void FlyUpgradeTip(List<EnhanceEquipInfo.data> _infoList)
    {
        int upValue = 0;
        for (int i = 0; i < _infoList.Count; i++)
        {
            EnhanceEquipInfo.data info = _infoList[i];
            if (info.result != 0)
                continue;
            upValue += info.enhanceLevel - info.oldEnhanceLevel;
        }

        if (upValue > 0)
        {
            // Each digit gets its own "up" prefix. For a gain of 12, content becomes "up{0}up{1}"
            // and is formatted with '1' and '2' into "up1up2".
            char[] chars = upValue.ToString().ToCharArray();
            var obs = new object[chars.Length];
            string content = string.Empty;
            for (int i = 0; i < chars.Length; i++)
            {
                content += "up{" + i + "}";
                obs[i] = chars[i];
            }

            AddTips(new Tip(string.Format(content, obs), TipType.Pop));
        }

        for (int i = 0; i < 7; i++)
        {
            if (i >= viewEquip.refEquip.AttributeType.Count)
            {
                break;
            }
            // Here the per-level value is read from refEquip.UpValue, not from GetUpValue as in
            // the single-record version.
            float num = upValue * viewEquip.refEquip.UpValue[i];
            BuffType type = viewEquip.refEquip.AttributeType[i];
            string content = string.Format("{0}+{1}", GeneralDefine.GetPropName(type), num);
            AddTips(new Tip(content, TipType.FlyUp));
        }
    }

    /// <summary>
    /// Re-reads the upgraded item from ItemMgr and redraws the detail panel only if it is the
    /// previewed item. It then updates its list row, if the row is shown, and the slot view.
    /// </summary>
    void RefreshUpgradedEquip(S_EnhanceEquip.data data)
    {
        if (currentCard == null)
            return;
        EquipInfo equipInfo = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(data.sId);
        if (equipInfo == null)
            return;
        equipedEq = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(currentCard.sId, cellIndex);
        // 刷新右边
        if (viewEquip != null && viewEquip.sId == data.sId)
        {
            eqDetailGroup.Refresh(currentCard, equipInfo, equipedEq, isShowSuit);
        }

        EquipGroup equipGroup = GetEquipGroup(data.sId);
        if (equipGroup != null)
            equipGroup.SetGroupValue(equipInfo, currentCard);
        slotView.SetSlotGroup(equipInfo, cellIndex);
    }

    /// <summary>
    /// Linear search over the pooled rows. Returns the first row with that sid, or null when no row
    /// shows that item.
    /// </summary>
    EquipGroup GetEquipGroup(long _sId)
    {
        for (int i = 0; i < equipUIList.Count; i++)
        {
            if (equipUIList[i].sid == _sId)
            {
                return equipUIList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Plays the cached opening tweens backwards for closing.
    /// </summary>
    void TweensReverse()
    {
        detailGroupPoint.PlayReverse();
        viewCardGroupPoint.PlayReverse();
        viewCardAlpha.PlayReverse();
        viewCardScale.PlayReverse();
    }

    /// <summary>
    /// Starts a chain of three effects, each launched from the previous one's OnFinished. Shading
    /// is turned on here and turned off only at the end of the third effect.
    /// </summary>
    void EquipSignetSuccess(int _signetId)
    {
        UIEffectControl.Instance.ShadeNGUI(true);
        var eff1 = UINormalEffect.BeginEffect(this, "UI_UnlockFunction_1", signetDetailGroup.signetGroup.parent, 0, 0.9f, true);
        EventDelegate.Add(eff1.OnFinished, () =>
        {
            FlyEffect(_signetId);
        });
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    void FlyEffect(int _signetId)
    {
        // Each point of the "SignetEquip" path is multiplied by the window ratio before the path
        // effect moves along it for 1 second.
        var paths = iTweenPath.GetPath("SignetEquip");
        for (int i = 0; i < paths.Length; i++)
        {
            paths[i] = paths[i] * uiWindow.Ratio;
        }

        var eff2 = UIPathEffect.BeginEffect(this, "UI_UnlockFunction_2",
            signetDetailGroup.signetGroup.parent, iTween.Hash("path", paths, "time", 1f), true);
        EventDelegate.Add(eff2.OnFinished, () =>
        {
            PlayerEffect(_signetId);
        });
    }

    /// <summary>
    /// When the last effect ends, it selects the newly equipped signet, rebuilds the signet list
    /// and slot row, and removes the shade.
    /// </summary>
    void PlayerEffect(int _signetId)
    {
        var eff3 = UINormalEffect.BeginEffect(this, "UI_UnlockFunction_3", slotView.slotSignetGroup.parent, 0, 1f, true);
        EventDelegate.Add(eff3.OnFinished, () =>
        {
            signetDetailGroup.CurRefId = _signetId;
            signetDetailGroup.SetData(currentCard);
            signetDetailGroup.OnSelectedSignet();
            slotView.Refresh(currentCard);
            UIEffectControl.Instance.ShadeNGUI(false);
        });
    }

    /// <summary>
    /// Appends tips in the given order. A null or empty array is ignored.
    /// </summary>
    void AddTips(params Tip[] _tips)
    {
        if (_tips == null || _tips.Length <= 0)
            return;
        for (int i = 0; i < _tips.Length; i++)
        {
            tips.Add(_tips[i]);
        }
    }

    /// <summary>
    /// Clones the template that matches the tip type into tipParent, sets the text on every label
    /// and destroys the clone once its tweens are done.
    /// </summary>
    void ShowTip(Tip _tip)
    {
        GameObject tipGo = null;
        float lifetime = 0f;

        switch (_tip.moveType)
        {
            case TipType.Pop:
                tipGo = NGUITools.AddChild(tipParent, lbllevelTip);
                tipGo.SetActive(true);
                tipGo.transform.localPosition = lbllevelTip.transform.localPosition;
                float delay1 = 0;
                float delay2 = 0;
                TweenAlpha alpha = tipGo.GetComponent<TweenAlpha>();
                if (alpha != null)
                {
                    alpha.PlayForward();
                    delay1 = alpha.delay + alpha.duration;
                }
                TweenScale scale = tipGo.GetComponent<TweenScale>();
                if (scale != null)
                {
                    scale.PlayForward();
                    delay2 = scale.delay + scale.duration;
                }
                // Lifetime is the later end of the alpha and scale tweens. For example, alpha
                // delay 0.2 plus duration 0.8 gives 1.0, and scale 0 plus 0.5 gives 0.5, so the
                // clone lives 1.0 s.
                lifetime = Mathf.Max(delay1, delay2);
                break;
            case TipType.FlyUp:
                // This 1.5 s is replaced below by the later end of the alpha and position tweens,
                // which is 0 if neither tween exists.
                lifetime = 1.5f;
                tipGo = NGUITools.AddChild(tipParent, lblfadeTip);
                tipGo.SetActive(true);
                tipGo.transform.localPosition = lblfadeTip.transform.localPosition;
                tipGo.ResetTween(true);
                tipGo.BeginTween(true, true);
                float delay3 = 0;
                float delay4 = 0;
                TweenAlpha alpha1 = tipGo.GetComponent<TweenAlpha>();
                if (alpha1 != null)
                {
                    delay3 = alpha1.delay + alpha1.duration;
                }
                TweenPosition tpos = tipGo.GetComponent<TweenPosition>();
                if (tpos != null)
                {
                    delay4 = tpos.delay + tpos.duration;
                }
                lifetime = Mathf.Max(delay3, delay4);
                break;
        }

        UILabelEx[] labels = tipGo.GetComponentsInChildren<UILabelEx>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].text = _tip.content;
            if (_tip.moveType == TipType.FlyUp)
            {
                // Only fly-up tips are recoloured green. Pop tips keep the template colour.
                labels[i].color = Color.green;
            }
        }
        tipGo.Destroy(lifetime);
    }

    void ResetToStart()
    {
        eqDetailGroup.parent.transform.localPosition = new Vector3(-440, 1100, 0);
        viewCardGroup.parent.transform.localPosition = new Vector3(0, 48, 0);
        viewCardGroup.parent.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        viewCardGroup.parent.GetComponent<UIWidget>().alpha = 0;
        btnNextCard.gameObject.transform.localPosition = new Vector3(1500, 345, 0);
        btnPreCard.gameObject.transform.localPosition = new Vector3(-600, 345, 0);
    }

    #region 接收数据刷新
    // 清楚装备缓存 同时需要将预览装备清空
    void OnClearPlayerCache(params object[] _objs)
    {
        // Only the references are dropped. The next redraw chooses the preview again through
        // FocusViewEquip.
        viewEquip = null;
        equipedEq = null;
    }

    void OnToggleSuitView()
    {
        // The suit view and the card model share the space. Opening the suit view clears the model
        // and draws the previewed item's suit, and closing it restores the model.
        isShowSuit = !isShowSuit;
        if (isShowSuit)
        {
            ClearCardView();
            if (viewEquip != null)
            {
                eqDetailGroup.suitView.Refresh(currentCard, viewEquip.refEquip.SuitID, this);
            }
        }
        else
        {
            RefreshViewCard();
            eqDetailGroup.suitView.Clear();
        }
    }

    void OnGoToRefineEquip()
    {
        if (viewEquip == null)
            return;
        // Opens the refine window for the previewed item's sId.
        EquipRefiningWindow.instance.OpenWindow(viewEquip.sId);
    }

    void OnTransformToRedEquip()
    {
        if (viewEquip == null)
            return;
        // Opens the red-equipment window for the previewed item.
        EquipRedEquipWindow.instance.OpenWindow(viewEquip);
    }

    void OnViewPreCard()
    {
        // Steps back with wraparound. With three cards, index 0 goes to 2. If currentCard is not
        // in the list, IndexOf gives -1, so -2 wraps to the last card.
        int idx = cards.IndexOf(currentCard) - 1;
        if (idx < 0)
        {
            idx = cards.Count - 1;
        }
        CurrentCard = cards[idx];
    }

    void OnViewNextCard()
    {
        // Steps forward with wraparound. The last card goes to 0, and a card missing from the list
        // (-1 + 1) also goes to 0.
        int idx = cards.IndexOf(currentCard) + 1;
        if (idx > cards.Count - 1)
        {
            idx = 0;
        }
        CurrentCard = cards[idx];
    }

    void OnUpgradeEquip()
    {
        DoEquipUpgrade(false);
    }

    void OnAutoUpgradeEquip()
    {
        DoEquipUpgrade(true);
    }

    /// <summary>
    /// Does nothing without a preview or when the item already sits on this card in this slot. A
    /// free item is sent straight away. An item worn by another card first asks for confirmation,
    /// naming that card, and sends only on OK.
    /// </summary>
    void OnEquip()
    {
        if (viewEquip == null) { return; }

        // 低于卡片的强化等级开放限制，给出提示
        if (!currentCard.IsCanWearEquipment())
        {
            string s = string.Format(GameMessage.GetLang("$Win_WearEquipmentLvlLimt"), PluginSingleton<GeneralDefine>.Instance.CardEquipLvLimit);
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, s);
            return;
        }

        if (viewEquip.equipCardId == currentCard.sId &&
            viewEquip.cellIndex == cellIndex)
        {
            // viewEquip已经在穿戴在当前位置了
            return;
        }
        if (viewEquip.equipCardId == 0)
        {
            PluginSingleton<ItemMgr>.Instance.Send_0850_PutonEquipSpecial(viewEquip.sId, currentCard.sId, cellIndex);
        }
        else
        {
            CardInfo cInfo = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(viewEquip.equipCardId);
            string tip = string.Format(GameMessage.GetLang("ReplaceEquipTips"), viewEquip.GetName(), cInfo.cardData.GetName());

            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(tip, GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"),
            DelegateExtends.DoNothing, () =>
            {
                PluginSingleton<ItemMgr>.Instance.Send_0850_PutonEquipSpecial(viewEquip.sId, currentCard.sId, cellIndex);

            }, false);
        }
    }

    void OnUnEquip()
    {
        // Sends the takedown for the item worn in this slot, not for the preview.
        if (equipedEq == null) { return; }
        PluginSingleton<ItemMgr>.Instance.Send_TakedownEquip(equipedEq.sId);
    }

    void OnOpenEquipWashWindow()
    {
        // The unlock check runs with true here, unlike the false used for button visibility in
        // SetEquipBtnState.
        if (viewEquip == null)
            return;
        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.EquipWash, true))
            return;
        EquipWashWindow.instance.OpenWindow(viewEquip);
    }

    void OnOpenEquipChantWindow()
    {
        if (viewEquip == null) { return; }

        if (!PluginSingleton<UnlockFunctionMgr>.Instance.IsReadyOrUnlock(UnlockType.EquipChant, true))
        {
            return;
        }

        // Items whose numeric quality is below 4 are refused with the "enChantingQualityLow"
        // message.
        if ((int)viewEquip.refEquip.Quality < 4)
        {
            GameMessage.ShowMessage("enChantingQualityLow");
            return;
        }

        EquipEnchantingWindow.instance.OpenWindow(viewEquip);
    }

    /// <summary>
    /// Successful enhance replies start the effect coroutine on the window's behaviour. Failures
    /// are ignored here.
    /// </summary>
    void S0849_EnhanceEquip(NetworkPacket _msg)
    {
        S_EnhanceEquip.data data = _msg.GetPacketData<S_EnhanceEquip.data>();
        if (data.res != EnhanceEquipResult.EnhanceEquipResult_Success)
            return;

        uiWindow.StartCoroutine(PlayerUpgradeEffect(data));
    }

    void OnPlayerMoneyChange(NetworkPacket _msg)
    {
        // Gold changed, so the cost label may need to change colour.
        eqDetailGroup.RefreshPriceColor();
    }

	void OnBuyGridLimit(NetworkPacket _packet)
	{
		// The bag limit changed, so the count label is redrawn.
		RefreshEquipNum();
	}

    /// <summary>
    /// After a successful wash, the detail panel is redrawn for the washed item (looked up by sid),
    /// whether or not it is the previewed one.
    /// </summary>
    void S1111_WashEquipAccept(NetworkPacket _msg)
    {
        S_WashEquipAccept.data data = _msg.GetPacketData<S_WashEquipAccept.data>();
        if (!data.succ) { return; }
        EquipInfo _eq = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(data.sid);
        if (_eq != null)
        {
            equipedEq = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(currentCard.sId, cellIndex);
            eqDetailGroup.Refresh(currentCard, _eq, equipedEq, isShowSuit);
        }
    }

    void S1114_ChantEquip(NetworkPacket _msg)
    {
        // After a successful enchant, the detail panel is redrawn for that item, with the worn
        // item re-read for comparison.
        S_EnchantEquip.data data = _msg.GetPacketData<S_EnchantEquip.data>();
        if (data.result != EnchantEquip.EnchantEquip_Succussed)
        {
            return;
        }

        EquipInfo equipInfo = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(data.sid);
        if (equipInfo != null)
        {
            equipedEq = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(currentCard.sId, cellIndex);
            eqDetailGroup.Refresh(currentCard, equipInfo, equipedEq, isShowSuit);
        }
    }

    void S1115_AdvancedEnchant(NetworkPacket _msg)
    {
        // Same redraw as the plain enchant reply, for the advanced enchant reply.
        S_AdvancedEnchant.data data = _msg.GetPacketData<S_AdvancedEnchant.data>();
        if (data.result != EnchantEquip.EnchantEquip_Succussed)
        {
            return;
        }

        EquipInfo equipInfo = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(data.sid);
        if (equipInfo != null)
        {
            equipedEq = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(currentCard.sId, cellIndex);
            eqDetailGroup.Refresh(currentCard, equipInfo, equipedEq, isShowSuit);
        }
    }

    void OnTakedownEquip(NetworkPacket _msg)
    {
        // After a successful takedown, the slot row, the re-sorted list and detail, and the bag
        // count are redrawn.
        S_TakedownEquip.data entry = _msg.GetPacketData<S_TakedownEquip.data>();
        if (!entry.success) { return; }
        slotView.Refresh(currentCard);

        RefreshWnd_IgnoreModel(true);

        RefreshEquipNum();
    }

    void OnPutonEquip(NetworkPacket _msg)
    {
        // A failed put-on shows the "TakeOnEquipTipsFail" fade tip. Success redraws like a
        // takedown.
        S_PutonEquip.data entry = _msg.GetPacketData<S_PutonEquip.data>();
        if (!entry.success)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("TakeOnEquipTipsFail"));
            return;
        }
        slotView.Refresh(currentCard);
        RefreshWnd_IgnoreModel(true);

        RefreshEquipNum();
    }
    void OnS0850_PutonEquipSpecial(NetworkPacket _msg)
    {
        // The reply to the put-on request sent by OnEquip, handled the same way as OnPutonEquip.
        S_PutonEquipSpecial.data entry = _msg.GetPacketData<S_PutonEquipSpecial.data>();
        if (!entry.success)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("TakeOnEquipTipsFail"));
            return;
        }
        slotView.Refresh(currentCard);
        RefreshWnd_IgnoreModel(true);
        RefreshEquipNum();
    }

    void S1605_ActiveSignet(NetworkPacket _msg)
    {
        // After a successful activation, the signet list and detail are rebuilt.
        S_ActiveSignet.data data = _msg.GetPacketData<S_ActiveSignet.data>();
        if (data.result == GeneralErrorResult.GeneralErrorResult_Succuss)
        {
            signetDetailGroup.SetData(currentCard);
        }
    }

    void S1607_EquipSignet(NetworkPacket _msg)
    {
        // A successful equip starts the three-step effect chain, which ends by selecting the
        // equipped signet.
        S_EquipSignet.data data = _msg.GetPacketData<S_EquipSignet.data>();
        if (data.result == GeneralErrorResult.GeneralErrorResult_Succuss)
        {
            EquipSignetSuccess(data.signetRefid);
        }
    }

    void OnDelEquip(NetworkPacket _msg)
    {
        // Rebuilds the list for the current slot and keeps viewEquip as it is. The detail panel
        // text is not refreshed here, only its visibility.
        EquipType _equipType = ItemMgr.CellIndexToEquipType(cellIndex);
        eqInfoList = ItemMgr.GetSortedEquipList(currentCard, PluginSingleton<ItemMgr>.Instance.GetAllEquipsByType(_equipType));
        ShowEquipList(eqInfoList);
        eqDetailGroup.ShowDetail(eqInfoList.Count > 0);
        OnSelectedItem(viewEquip);
    }

    void S1112_RefineEquip(NetworkPacket _msg)
    {
        S_RefineEquip.data data = _msg.GetPacketData<S_RefineEquip.data>();
        if (data.result != GeneralErrorResult.GeneralErrorResult_Succuss) { return; }

        // The list row for data.sid is redrawn with viewEquip. The detail panel is then refreshed
        // with viewEquip too, provided the item still exists in ItemMgr.
        EquipGroup equipGroup = GetEquipGroup(data.sid);
        if (equipGroup != null)
        {
            equipGroup.SetGroupValue(viewEquip, currentCard);
        }

        EquipInfo equipInfo = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(data.sid);
        if (equipInfo != null)
        {
            equipedEq = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(currentCard.sId, cellIndex);
            eqDetailGroup.Refresh(currentCard, viewEquip, equipedEq, isShowSuit);
        }
        slotView.Refresh(currentCard);
    }

    void S1113_RedEquip(NetworkPacket _msg)
    {
        S_RedEquip.data data = _msg.GetPacketData<S_RedEquip.data>();
        if (data.result != GeneralErrorResult.GeneralErrorResult_Succuss) { return; }

        // Same refresh as the refine reply, for conversion to red equipment.
        EquipGroup equipGroup = GetEquipGroup(data.sid);
        if (equipGroup != null)
        {
            equipGroup.SetGroupValue(viewEquip, currentCard);
        }

        EquipInfo equipInfo = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(data.sid);
        if (equipInfo != null)
        {
            equipedEq = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(currentCard.sId, cellIndex);
            eqDetailGroup.Refresh(currentCard, viewEquip, equipedEq, isShowSuit);
        }
        slotView.Refresh(currentCard);
    }

    /// <summary>
    /// 自动查找套装的消息句柄
    /// </summary>
    ///<param name="_card"> 查找指定卡牌 </param>
    /// <param name="_cellIdx"> 装备位 </param>
    /// <param name="_equipId"> 装备编号 </param>
    void OnAutoFindSuitPartHandle(CardInfo _card, int _cellIdx, int _equipId)
    {
        // Switches to the requested slot and previews a suit piece. It does nothing if that slot
        // is already selected.
        if (cellIndex == _cellIdx)
            return;

        // 切换装备位
        CellIdx = _cellIdx;
        
        // 刷新装备列表
        EquipType _equipType = ItemMgr.CellIndexToEquipType(cellIndex);
        // The list is built for _card, while the worn item below is read for currentCard.
        List<EquipInfo> _list = ItemMgr.GetSortedEquipList(_card, PluginSingleton<ItemMgr>.Instance.GetAllEquipsByType(_equipType));
        ShowEquipList(_list);
        slotView.SetSelected(cellIndex);

        // 显示该套装当前装备
        equipedEq = PluginSingleton<ItemMgr>.Instance.GetEquipInfo(currentCard.sId, cellIndex);
        List<EquipInfo> matchList = new List<EquipInfo>();
        foreach (EquipInfo equip in _list)
        {
            // A piece matches by EquipId, or, for Red quality, by ConnectionID equal to _equipId.
            if (equip.refEquip.EquipId == _equipId
                || (equip.refEquip.Quality == CardQuality_Type.Red && equip.refEquip.ConnectionID == _equipId))
            {
                matchList.Add(equip);
            }
        }
        

        EquipInfo curEquip = null;
        // 寻找本卡牌穿戴或未被使用的装备
        foreach (EquipInfo equip in matchList)
        {
            // In list order, the first match worn by _card or not worn at all is taken. Otherwise
            // the first match is used, so at least one match must exist.
            if (equip.equipCardId == _card.sId)
            {
                curEquip = equip;
                break;
            }
            if (equip.equipCardId == 0L)
            {
                curEquip = equip;
                break;
            }
        }

        if (curEquip == null)
            curEquip = matchList[0];

        // Goes through the PreViewEquip setter, which highlights the row and refreshes the detail
        // panel.
        PreViewEquip = curEquip;
    }
    #endregion
    #endregion
}
