/*
 * Drives the collection window, which has a hero tab and an equipment tab and is switched by one
 * toggle. Each tab has filter buttons. Their setters store the choice, sync the toggles and call
 * RefreshWindow, which rebuilds the pooled tiles for the active tab from CardManualMgr data.
 * Between OnPreOpen and OnPreClose the window listens for network packets and manager events, and
 * patches single tiles in place rather than rebuilding the list. OnOpen resets every filter to its
 * default before the first refresh, so each opening starts from the same view.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CrystalNetClient;
///<summary>
/// 图鉴界面
///</summary>
public class CardManualWindow : BaseWindowWrapper<CardManualWindow>
{
		/// <summary>
		/// When on, RefreshWindow shows the hero list, count and camp buffs. When off, it shows the
		/// equipment list and count.
		/// </summary>
		private UIToggle tgeManual;      //英雄图鉴切换 关闭为装备图鉴

		//英雄图鉴
		private static GameObject CARD_TEMPLATE = null;      //英雄预制体

		private UILabelEx collectCount;       //收集数
		private UIButton[] btnElement = new UIButton[5];      //元素按钮
		private UIButton[] btnCamp = new UIButton[5];      //阵营按钮

		private Dictionary<ElementType, UIToggle> togElement = new Dictionary<ElementType, UIToggle>();    // 选择元素
		private Dictionary<CampType, UIToggle> togCamp = new Dictionary<CampType, UIToggle>();    // 选择阵营

		/// <summary>
		/// Pool of hero tiles indexed like cardsList. It grows when a filter returns more cards
		/// than before and never shrinks. Surplus tiles are hidden, not destroyed.
		/// </summary>
		private List<UIManualCardGroup> cardUIList = new List<UIManualCardGroup>();   //英雄列表UI组
		private UIPanel cardListPanel;   //卡牌Panel
		private UITable cardListTable;   //布局组件
		private UIScrollView scrollView;

		/// <summary>
		/// 当前选中的元素
		/// </summary>
		private ElementType toggleViewType = ElementType.None;
		/// <summary>
		/// 当前选中的阵营
		/// </summary>
		private CampType toggleCampType = CampType.Wei;

		private CampBuffGroup campBuffGroup = new CampBuffGroup();    //阵营光环组

		/// <summary>
		/// Result of the last filter. Tile click callbacks read this field when clicked, not when
		/// created, so they pass whatever list is current at that moment.
		/// </summary>
		private List<CardManualData> cardsList = new List<CardManualData>();

		private UIWidget roleContain;

		/// <summary>
		/// 是否展示英雄
		/// </summary>
		private bool showCard = false;


		/// <summary>
		/// Only a changed value does anything. The value must be one of the five keys added to
		/// togElement in init, or the dictionary lookup throws.
		/// </summary>
		public ElementType ToggleViewType
		{
				set
				{
						// Clicking the already selected filter does nothing here.
						// UnCheckOtherToggle also disables that button's collider.
						if (toggleViewType != value) {
								toggleViewType = value;
								//执行UI表现
								UnCheckOtherToggle(new List<UIToggle>(togElement.Values), togElement[toggleViewType]);
								RefreshWindow();
						}
				}
		}

		/// <summary>
		/// Same pattern as ToggleViewType, but it also re-syncs the element toggles so both filter
		/// rows match the stored fields before the refresh.
		/// </summary>
		public CampType ToggleCampType
		{
				set
				{
						if (toggleCampType != value) {
								toggleCampType = value;
								//执行UI表现
								UnCheckOtherToggle(new List<UIToggle>(togElement.Values), togElement[toggleViewType]);
								UnCheckOtherToggle(new List<UIToggle>(togCamp.Values), togCamp[toggleCampType]);
								RefreshWindow();
						}
				}
		}

		/// <summary>
		/// The collections are cleared first so a repeated init starts empty. Clearing cardUIList
		/// also drops the previous tiles from the pool.
		/// </summary>
		protected override void OnInitUIControlLogic ()
		{
				base.OnInitUIControlLogic();
				togElement.Clear();
				togCamp.Clear();
				cardUIList.Clear();

				tgeManual = uiPrefab.GetChildControl<UIToggle>("Tge_Manual");
				UIButtonEx btnBook = uiPrefab.GetChildControl<UIButtonEx>("Tge_Manual");
				// Runs on every tab click. When the toggle reads off (equipment tab), it re-syncs
				// the quality and slot buttons to the stored filters before redrawing.
				EventDelegate.Set(btnBook.onClick, delegate
				{
						if (!tgeManual.value) {
								//执行UI表现
								UnCheckOtherToggle(new List<UIToggle>(togQuality.Values), togQuality[qualityView]);
								UnCheckOtherToggle(new List<UIToggle>(togSlot.Values), togSlot[slot]);
						}
						// RefreshWindow reads tgeManual.value itself, so the tab it redraws is
						// decided by the toggle state at this point.
						RefreshWindow();
				});

				CARD_TEMPLATE = uiPrefab.GetChildControl<Transform>("RoleTemplate").gameObject;
				CARD_TEMPLATE.SetActive(false);

				collectCount = uiPrefab.GetChildControl<UILabelEx>("Container_Card/Lbl_CollectNumber");

				btnElement[0] = uiPrefab.GetChildControl<UIButton>("Container_Card/Element/Btn_ElementAll");
				EventDelegate.Set(btnElement[0].onClick, delegate
				{
						ToggleViewType = ElementType.None;
				});
				btnElement[1] = uiPrefab.GetChildControl<UIButton>("Container_Card/Element/Btn_ElementEarth");
				EventDelegate.Set(btnElement[1].onClick, delegate
				{
						ToggleViewType = ElementType.Earth;
				});
				btnElement[2] = uiPrefab.GetChildControl<UIButton>("Container_Card/Element/Btn_ElementWater");
				EventDelegate.Set(btnElement[2].onClick, delegate
				{
						ToggleViewType = ElementType.Water;
				});
				btnElement[3] = uiPrefab.GetChildControl<UIButton>("Container_Card/Element/Btn_ElementFire");
				EventDelegate.Set(btnElement[3].onClick, delegate
				{
						ToggleViewType = ElementType.Fire;
				});
				btnElement[4] = uiPrefab.GetChildControl<UIButton>("Container_Card/Element/Btn_ElementWind");
				EventDelegate.Set(btnElement[4].onClick, delegate
				{
						ToggleViewType = ElementType.Wind;
				});
				// Each filter value maps to the UIToggle on the same object as its button.
				// UnCheckOtherToggle looks toggles up through this map.
				togElement[ElementType.None] = btnElement[0].gameObject.GetComponent<UIToggle>();
				togElement[ElementType.Earth] = btnElement[1].gameObject.GetComponent<UIToggle>();
				togElement[ElementType.Water] = btnElement[2].gameObject.GetComponent<UIToggle>();
				togElement[ElementType.Fire] = btnElement[3].gameObject.GetComponent<UIToggle>();
				togElement[ElementType.Wind] = btnElement[4].gameObject.GetComponent<UIToggle>();

				btnCamp[0] = uiPrefab.GetChildControl<UIButton>("Container_Card/Type/Btn_ThreeKindom");
				EventDelegate.Set(btnCamp[0].onClick, delegate
				{
						ToggleCampType = CampType.Wei;
				});
				btnCamp[1] = uiPrefab.GetChildControl<UIButton>("Container_Card/Type/Btn_Eastern");
				EventDelegate.Set(btnCamp[1].onClick, delegate
				{
						ToggleCampType = CampType.West;
				});
				btnCamp[2] = uiPrefab.GetChildControl<UIButton>("Container_Card/Type/Btn_Western");
				EventDelegate.Set(btnCamp[2].onClick, delegate
				{
						ToggleCampType = CampType.Fight;
				});
				btnCamp[3] = uiPrefab.GetChildControl<UIButton>("Container_Card/Type/Btn_Frozen");
				EventDelegate.Set(btnCamp[3].onClick, delegate
				{
						ToggleCampType = CampType.Mystery;
				});
				btnCamp[4] = uiPrefab.GetChildControl<UIButton>("Container_Card/Type/Btn_Other");
				EventDelegate.Set(btnCamp[4].onClick, delegate
				{
						ToggleCampType = CampType.None;
				});
				togCamp[CampType.Wei] = btnCamp[0].gameObject.GetComponent<UIToggle>();
				togCamp[CampType.West] = btnCamp[1].gameObject.GetComponent<UIToggle>();
				togCamp[CampType.Fight] = btnCamp[2].gameObject.GetComponent<UIToggle>();
				togCamp[CampType.Mystery] = btnCamp[3].gameObject.GetComponent<UIToggle>();
				togCamp[CampType.None] = btnCamp[4].gameObject.GetComponent<UIToggle>();

				campBuffGroup.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Card/Container_Buff").gameObject);

				roleContain = uiPrefab.GetChildControl<UISprite>("Container_Card/UISv_RoleContain").GetComponent<UIWidget>();
				cardListPanel = uiPrefab.GetChildControl<UIPanel>("Container_Card/UISv_RoleContain/Panel");
				cardListTable = cardListPanel.gameObject.GetComponentInChildrenFast<UITable>();

				scrollView = cardListPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
				// Custom sorting is set, and after each layout the table calls ResetPosition to
				// snap the scroll view back. If no table is found, both steps are skipped.
				if (cardListTable != null) {
						cardListTable.sorting = UITable.Sorting.Custom;
						cardListTable.onReposition = scrollView.ResetPosition;
				}

				// Registers the list panel with the base class's subUIPanels collection, along
				// with the window's own panel.
				this.subUIPanels.Add(cardListPanel);

				//装备图鉴Panel
				InitEquipManual(uiPrefab);
		}

		/// <summary>
		/// Registers handlers for six (group, id) packet pairs and subscribes to manager and
		/// return-button events. OnPreClose must remove exactly the same pairs and delegates, or
		/// callbacks would keep reaching this window after it closes.
		/// </summary>
		protected override void OnPreOpen()
		{
				base.OnPreOpen();
				PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
						2,
						58,
						OnUnlockCard, false);
				PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
						8,
						50,
						OnAddCardchip, false);
				PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
						8,
						51,
						OnDelCardchip, false);
				PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
						2,
						60,
						C023c_UnlockEquip, false);
				PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
						8,
						18,
						OnAddEquipchip, false);
				PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
						8,
						19,
						OnDelEquipchip, false);
				BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.CardManual);
				

				CardManualMgr.onDelNewCardRecord += OnDelNewCardRecord;
				CardManualMgr.onDelNewEquipRecord += OnDelNewEquipRecord;
				EventDelegate.Add(Launch.OnClickReturn,OnReturn );
		}

		/// <summary>
		/// Mirror of OnPreOpen. Each RegisterHandler pair and each += there has a matching removal
		/// here.
		/// </summary>
		protected override void OnPreClose()
		{
				base.OnPreClose();
				PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
						2,
						58,
						OnUnlockCard);
				PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
						8,
						50,
						OnAddCardchip);
				PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
						8,
						51,
						OnDelCardchip);
				PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
						2,
						60,
						C023c_UnlockEquip);
				PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
						8,
						18,
						OnAddEquipchip);
				PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(
						8,
						19,
						OnDelEquipchip);

				CardManualMgr.onDelNewCardRecord -= OnDelNewCardRecord;
				CardManualMgr.onDelNewEquipRecord -= OnDelNewEquipRecord;
				EventDelegate.Remove(Launch.OnClickReturn,OnReturn );
		}

		/// <summary>
		/// Reset comes before refresh so the first draw uses the default filters, not the ones left
		/// from the last session.
		/// </summary>
		protected override void OnOpen()
		{
				base.OnOpen();
				ResetWindow();
				RefreshWindow();
		}

		protected override void OnClose()
		{
				// Resets before the base close, so the toggles are already at their defaults the
				// next time the window is shown.
				ResetWindow();
				base.OnClose();
		}

		/// <summary>
		/// Writes the backing fields directly, not through the setters, so RefreshWindow is not
		/// triggered for each change. It then syncs the toggles by hand. The camp defaults to Wei,
		/// or to Fight when the VersionMgr flag is set.
		/// </summary>
		private void ResetWindow()
		{
				tgeManual.value = true;
				toggleCampType = CampType.Wei;
				if (PluginSingleton<VersionMgr>.Instance.enCardManualShowWestern) {
						toggleCampType = CampType.Fight;
				}
				toggleViewType = ElementType.None;
				UnCheckOtherToggle(new List<UIToggle>(togCamp.Values), togCamp[toggleCampType]);
				UnCheckOtherToggle(new List<UIToggle>(togElement.Values), togElement[toggleViewType]);

				ResetEquipUIStatus();
		}

		/// <summary>
		/// Turns on only the given toggle and turns the rest off, comparing by reference. The
		/// selected one's collider is disabled so it cannot be clicked off. Every other button
		/// stays clickable. Example: with Earth selected, Earth is on and unclickable, and None,
		/// Water, Fire and Wind are off and clickable.
		/// </summary>
		private void UnCheckOtherToggle(List<UIToggle> togs, UIToggle toggle)
		{
				for (int i = 0; i < togs.Count; i++) {
						togs[i].value = togs[i] == toggle;
						togs[i].collider.enabled = (togs[i] != toggle);
				}
		}

		private void RefreshWindow()
		{
				if (tgeManual.value) {
						RefreshCardList();
						RefreshCollectCount();
						RefreshCampBuffGroup();
				} else {
						RefreshEquipList();
						RefreshEquipCollect();
				}
		}
		/// <summary>
		/// 刷新收集数
		/// </summary>
		/// <returns></returns>
		private void RefreshCollectCount()
		{
				// Unlocked count over total. For example, 12 unlocked of 80 heroes shows "12/80".
				collectCount.text = string.Format("{0}/{1}", PluginSingleton<CardManualMgr>.Instance.unlockCardsList.Count, PluginSingleton<CardManualMgr>.Instance.TotalHeroCard);
		}

		/// <summary>
		/// 刷新英雄列表
		/// </summary>
		/// <returns></returns>
		private void RefreshCardList()
		{
				// Resets the scroll view before the tiles are rebuilt so the new list starts from
				// the top.
				scrollView.Press(true);
				scrollView.ResetPosition();
				//获取当前阵营卡牌列表
				cardsList = PluginSingleton<CardManualMgr>.Instance.GetTargetElementCardList(toggleViewType);
				cardsList = PluginSingleton<CardManualMgr>.Instance.GetTargetCampCardList(cardsList, toggleCampType);
				List<int> _unlock = PluginSingleton<CardManualMgr>.Instance.unlockCardsList;

				for (int i = 0; i < cardsList.Count; i++) {
						CardManualData curCard = cardsList[i];
						UIManualCardGroup cardGroup = null;

						bool _isUnlock = _unlock.Contains(curCard.refCard.ID);
						//根据数量来获取当前Group 如果没有就生成并添加至UIList
						if (i >= cardUIList.Count) {
								cardGroup = new UIManualCardGroup();
								GameObject _go = NGUITools.AddChild(cardListTable.gameObject, CARD_TEMPLATE);
								cardGroup.InitGroup(_go);
								cardUIList.Add(cardGroup);
						}
						cardGroup = cardUIList[i];
						cardGroup.Show(true);		//显示
						//刷新当前Group内容
						cardGroup.SetCardGroupValue(curCard, _isUnlock);
						// cardGroup is declared inside the loop, so each callback keeps its own
						// tile and opens the details for that tile's cardData.
						cardGroup.SetOnClickCall(new EventDelegate.Callback(() =>
						{
								//打开详情界面
								BaseWindowWrapper<CardManualDetailWindow>.instance.OpenWindow(cardGroup.cardData, cardsList.ToArray());
						}), false);
						// Zero-padded index names, e.g. 5 becomes "00000005" and 10 becomes
						// "00000010". Name order then matches list order even past nine items.
						cardUIList[i].parent.name = i.ToString("D8");
				}
				// Hides pooled tiles beyond the current result count. Example: 30 tiles pooled and
				// 12 cards matched leaves tiles 12 to 29 hidden.
				for (int i = cardsList.Count; i < cardUIList.Count; i++) {
						cardUIList[i].Show(false);
				}
				// Asks the table to lay out again. Its onReposition then resets the scroll view.
				cardListTable.repositionNow = true;
		}

		/// <summary>
		/// For CampType.None the buff group is hidden and the list area is 700 high. Otherwise the
		/// group is shown and the area shrinks to 575. If the manager has no skill info for the
		/// camp, the method returns and leaves the previous visibility and height unchanged.
		/// </summary>
		private void RefreshCampBuffGroup()
		{
				if (toggleCampType == CampType.None) {
						campBuffGroup.Show(false);
						roleContain.height = 700;
						return;
				}
				CampSkillInfo _campInfo = PluginSingleton<CardManualMgr>.Instance.GetCampSkill(toggleCampType);
				if (_campInfo == null) {
						return;
				}
				campBuffGroup.Show(true);
				roleContain.height = 575;

				campBuffGroup.SetGroupValue(_campInfo.campSkill);
		}

		/// <summary>
		/// Linear scan over the whole pool, hidden tiles included, returning the first tile whose
		/// sid matches. It returns null when no tile has that id.
		/// </summary>
		private UIManualCardGroup GetUIManualCardGroup(int _cardID)
		{
				for (int i = 0; i < cardUIList.Count; i++) {
						if (cardUIList[i].sid == _cardID) {
								return cardUIList[i];
						}
				}

				return null;
		}
		#region Handler

		/// <summary>
		/// Ignores packets with success false. Otherwise it marks the card's tile as unlocked when
		/// one is pooled, and redraws the buff group for the selected camp.
		/// </summary>
		private void OnUnlockCard(NetworkPacket _msg)
		{
				c2g.S_UnlockCard.data msgData = _msg.GetPacketData<c2g.S_UnlockCard.data>();
				if (!msgData.success) {
						return;
				}
				CardManualData _cardData = PluginSingleton<CardManualMgr>.Instance.GetCardManualData(msgData.cardId);
				if (_cardData == null) {
						return;
				}

				UIManualCardGroup _group = this.GetUIManualCardGroup(msgData.cardId);
				if (_group != null) {
						_group.SetCardGroupValue(_cardData, true);
				}
				RefreshCampBuffGroup();
		}

		/// <summary>
		/// The packet's chipId is looked up directly as a card id, unlike the equipment handlers,
		/// which map chips to equipment through RefEquipChip.
		/// </summary>
		private void OnAddCardchip(NetworkPacket _msg)
		{
				c2g.S_AddCardchip.data msgData = _msg.GetPacketData<c2g.S_AddCardchip.data>();
				CardManualData _cardData = PluginSingleton<CardManualMgr>.Instance.GetCardManualData(msgData.chipId);
				if (_cardData == null) {
						return;
				}

				UIManualCardGroup _group = this.GetUIManualCardGroup(msgData.chipId);
				if (_group == null) {
						return;
				}
				// A fragment change updates the card's display and keeps its current unlock state.
				_group.SetCardGroupValue(_cardData, PluginSingleton<CardManualMgr>.Instance.unlockCardsList.Contains(_cardData.refCard.ID));
		}

		/// <summary>
		/// Same flow as OnAddCardchip: redraws the tile with its current unlock state from
		/// unlockCardsList.
		/// </summary>
		private void OnDelCardchip(NetworkPacket _msg)
		{
				c2g.S_DelCardchip.data msgData = _msg.GetPacketData<c2g.S_DelCardchip.data>();

				CardManualData _cardData = PluginSingleton<CardManualMgr>.Instance.GetCardManualData(msgData.chipId);
				if (_cardData == null) {
						return;
				}

				UIManualCardGroup _group = this.GetUIManualCardGroup(msgData.chipId);
				if (_group == null) {
						return;
				}
				_group.SetCardGroupValue(_cardData, PluginSingleton<CardManualMgr>.Instance.unlockCardsList.Contains(_cardData.refCard.ID));
		}

		/// <summary>
		/// 当New标记被清除的时候执行的方法。
		/// </summary>
		/// <param name="_refCard"></param>
		private void OnDelNewCardRecord(RefCard _refCard)
		{
				// Subscribed only while the window is open. If the card has no pooled tile,
				// nothing changes.
				UIManualCardGroup _group = GetUIManualCardGroup(_refCard.ID);
				if (_group != null) {
						_group.SetNewTag(false);
				}
		}

		/// <summary>
		/// 删除新装备记录
		/// </summary>
		/// <param name="refEquip"></param>
		private void OnDelNewEquipRecord(RefEquipInfo refEquip)
		{
				// Same as OnDelNewCardRecord, but looks the tile up by the equipment's EquipId.
				UIEquipManualGroup _group = GetUIEquipManualGroup(refEquip.EquipId);
				if (_group != null) {
						_group.SetNewTag(false);
				}
		}

		#endregion


		//<summary>
		//装备图鉴
		//</summary>
		private UIButton[] btnQuality = new UIButton[6];      //品质分类按钮
		/// <summary>
		/// Together with btnQuality, the filters for the equipment tab. The dictionaries map each
		/// filter value to its button's UIToggle, as the hero tab does.
		/// </summary>
		private UIButton[] btnSlot = new UIButton[5];				//部位按钮
		private Dictionary<CardQuality_Type, UIToggle> togQuality = new Dictionary<CardQuality_Type, UIToggle>();    // 选择品质
		private Dictionary<EquipType, UIToggle> togSlot = new Dictionary<EquipType, UIToggle>();    // 选择装备类型


		private UILabelEx equipColoect;      //收集进度

		private List<UIEquipManualGroup> equipUIList = new List<UIEquipManualGroup>();   //装备列表UI组
		private UIPanel equipListPanel;   //装备Panel
		private UITable equipListTable;   //布局组件
		private UIScrollView equipScroll;  //滚动条控件

		/// <summary>
		/// Default filters, restored by ResetEquipUIStatus.
		/// </summary>
		private CardQuality_Type qualityView = CardQuality_Type.CardQualityAll;
		private EquipType slot = EquipType.Equip_Weapon;

		/// <summary>
		/// Last filtered equipment list. Tile click callbacks read it when clicked.
		/// </summary>
		private List<EquipManualData> equipsList = new List<EquipManualData>();


		/// <summary>
		/// 切换品质中的ToggleButton
		/// </summary>
		public CardQuality_Type QualityView
		{
				// Same change-only pattern as the hero filters. The value must be one of the six
				// keys in togQuality.
				set
				{
						if (qualityView != value) {
								qualityView = value;
								//执行UI表现
								UnCheckOtherToggle(new List<UIToggle>(togQuality.Values), togQuality[qualityView]);
								RefreshWindow();
						}
				}
		}

		/// <summary>
		/// 切换部位中的ToggleButton
		/// </summary>
		public EquipType Slot
		{
				// Re-syncs the quality toggles as well as the slot toggles, so both rows match the
				// stored fields before the redraw.
				set
				{
						if (slot != value) {
								slot = value;
								UnCheckOtherToggle(new List<UIToggle>(togQuality.Values), togQuality[qualityView]);
								UnCheckOtherToggle(new List<UIToggle>(togSlot.Values), togSlot[slot]);
								RefreshWindow();
						}
				}
		}

		/// <summary>
		/// Called at the end of OnInitUIControlLogic. It wires the equipment tab the same way the
		/// hero tab is wired: buttons set a filter property, and toggles are mapped by filter
		/// value.
		/// </summary>
		protected void InitEquipManual(GameObject _parent)
		{
				togQuality.Clear();
				togSlot.Clear();
				equipUIList.Clear();

				equipColoect = _parent.GetChildControl<UILabelEx>("Container_Equip/Lbl_CollectNumber");


				btnQuality[0] = uiPrefab.GetChildControl<UIButton>("Container_Equip/All/Btn_All");
				EventDelegate.Set(btnQuality[0].onClick, delegate
			    {
						QualityView = CardQuality_Type.CardQualityAll;
				});
				btnQuality[1] = uiPrefab.GetChildControl<UIButton>("Container_Equip/All/Btn_Red");
				EventDelegate.Set(btnQuality[1].onClick, delegate
				{
						QualityView = CardQuality_Type.SSR;
				});
				btnQuality[2] = uiPrefab.GetChildControl<UIButton>("Container_Equip/All/Btn_Orange");
				EventDelegate.Set(btnQuality[2].onClick, delegate
				{
						QualityView = CardQuality_Type.SR;
				});
				btnQuality[3] = uiPrefab.GetChildControl<UIButton>("Container_Equip/All/Btn_Purple");
				EventDelegate.Set(btnQuality[3].onClick, delegate
				{
						QualityView = CardQuality_Type.R;
				});
				btnQuality[4] = uiPrefab.GetChildControl<UIButton>("Container_Equip/All/Btn_Blue");
				EventDelegate.Set(btnQuality[4].onClick, delegate
				{
						QualityView = CardQuality_Type.UR;
				});
				btnQuality[5] = uiPrefab.GetChildControl<UIButton>("Container_Equip/All/Btn_Green");
				EventDelegate.Set(btnQuality[5].onClick, delegate
				{
						QualityView = CardQuality_Type.Super;
				});
				togQuality[CardQuality_Type.CardQualityAll] = btnQuality[0].gameObject.GetComponent<UIToggle>();
				togQuality[CardQuality_Type.SSR] = btnQuality[1].gameObject.GetComponent<UIToggle>();
				togQuality[CardQuality_Type.SR] = btnQuality[2].gameObject.GetComponent<UIToggle>();
				togQuality[CardQuality_Type.R] = btnQuality[3].gameObject.GetComponent<UIToggle>();
				togQuality[CardQuality_Type.UR] = btnQuality[4].gameObject.GetComponent<UIToggle>();
				togQuality[CardQuality_Type.Super] = btnQuality[5].gameObject.GetComponent<UIToggle>();

				btnSlot[0] = uiPrefab.GetChildControl<UIButton>("Container_Equip/Type/Btn_Weapon");
				EventDelegate.Set(btnSlot[0].onClick, delegate
				{
						Slot = EquipType.Equip_Weapon;
				});
				btnSlot[1] = uiPrefab.GetChildControl<UIButton>("Container_Equip/Type/Btn_Head");
				EventDelegate.Set(btnSlot[1].onClick, delegate
				{
						Slot = EquipType.Equip_Helmet;
				});
				btnSlot[2] = uiPrefab.GetChildControl<UIButton>("Container_Equip/Type/Btn_Body");
				EventDelegate.Set(btnSlot[2].onClick, delegate
				{
						Slot = EquipType.Equip_Armor;
				});
				btnSlot[3] = uiPrefab.GetChildControl<UIButton>("Container_Equip/Type/Btn_Hand");
				EventDelegate.Set(btnSlot[3].onClick, delegate
				{
						Slot = EquipType.Equip_Ornaments;
				});
				btnSlot[4] = uiPrefab.GetChildControl<UIButton>("Container_Equip/Type/Btn_Special");
				EventDelegate.Set(btnSlot[4].onClick, delegate
				{
						Slot = EquipType.Equip_Artifact;
				});

				togSlot[EquipType.Equip_Weapon] = btnSlot[0].gameObject.GetComponent<UIToggle>();
				togSlot[EquipType.Equip_Helmet] = btnSlot[1].gameObject.GetComponent<UIToggle>();
				togSlot[EquipType.Equip_Armor] = btnSlot[2].gameObject.GetComponent<UIToggle>();
				togSlot[EquipType.Equip_Ornaments] = btnSlot[3].gameObject.GetComponent<UIToggle>();
				togSlot[EquipType.Equip_Artifact] = btnSlot[4].gameObject.GetComponent<UIToggle>();

				//装备层上的panel
				equipListPanel = uiPrefab.GetChildControl<UIPanel>("Container_Equip/UISv_RoleContain/Panel");
				// Same table setup as the hero list: custom sorting, and a scroll reset after each
				// reposition, skipped if no table is found.
				equipListTable = equipListPanel.gameObject.GetComponentInChildrenFast<UITable>();

				equipScroll = equipListPanel.gameObject.GetComponentInChildrenFast<UIScrollView>();
				if (equipListTable != null) {
						equipListTable.sorting = UITable.Sorting.Custom;
						equipListTable.onReposition = equipScroll.ResetPosition;
				}

				this.subUIPanels.Add(equipListPanel);
		}

		/// <summary>
		/// 刷新装备列表
		/// </summary>
		/// <returns></returns>
		private void RefreshEquipList()
		{
				//获取当前品质与部位的装备列表
				equipsList = PluginSingleton<CardManualMgr>.Instance.GetEquipManualDataList(qualityView);
				equipsList = PluginSingleton<CardManualMgr>.Instance.GetEquipManualDataList(equipsList, slot);
				List<int> _unlock = PluginSingleton<CardManualMgr>.Instance.unlockEquipsList;

				for (int i = 0; i < equipsList.Count; i++) {
						EquipManualData data = equipsList[i];
						UIEquipManualGroup cardGroup = null;
						//根据数量来获取当前Group 如果没有就生成并添加至UIList
						if (i >= equipUIList.Count) {
								cardGroup = new UIEquipManualGroup();
								GameObject _go = NGUITools.AddChild(equipListTable.gameObject, CARD_TEMPLATE);
								cardGroup.InitGroup(_go);
								equipUIList.Add(cardGroup);
						}

						equipUIList[i].Show(true);		//默认为显示
						bool _isUnlock = _unlock.Contains(data.refEquip.EquipId);
						//刷新装备Group内容及解锁状态
						equipUIList[i].SetGroupValue(data, _isUnlock);
						// data is a loop-local variable, so each callback opens its own item.
						// equipsList is the field, read when clicked.
						equipUIList[i].SetOnClickCall(new EventDelegate.Callback(() =>
						{
								//打开详情界面
								BaseWindowWrapper<EquipManualInfoWindow>.instance.OpenWindow(data, equipsList.ToArray());
						}), false);
						// Zero-padded index names, as in the hero list, keep name order equal to
						// list order.
						equipUIList[i].parent.name = i.ToString("D8");
				}
				for (int i = equipsList.Count; i < equipUIList.Count; i++) {
						equipUIList[i].Show(false);
				}
				// Unlike RefreshCardList, there is no explicit scroll reset before the rebuild.
				// The table's onReposition resets the scroll after layout.
				equipListTable.repositionNow = true;
		}

		/// <summary>
		/// 刷新装备收集数
		/// </summary>
		/// <returns></returns>
		private void RefreshEquipCollect()
		{
				// Unlocked equipment count over TotalEquip, e.g. "3/40".
				equipColoect.text = string.Format("{0}/{1}", PluginSingleton<CardManualMgr>.Instance.unlockEquipsList.Count, PluginSingleton<CardManualMgr>.Instance.TotalEquip);
		}


		/// <summary>
		/// 重置装备图鉴界面按钮status
		/// </summary>
		private void ResetEquipUIStatus()
		{
				// Sets the fields directly and only switches the first slot and quality toggles
				// on. Other toggles' values and colliders are left as they are until a setter or
				// the tab click re-syncs them.
				slot = EquipType.Equip_Weapon;
				qualityView = CardQuality_Type.CardQualityAll;
				btnSlot[0].GetComponent<UIToggle>().value = true;
				btnQuality[0].GetComponent<UIToggle>().value = true;
		}

		/// <summary>
		/// Linear scan matching each pooled tile's equipData.refEquip.EquipId, hidden tiles
		/// included. It returns null when nothing matches.
		/// </summary>
		private UIEquipManualGroup GetUIEquipManualGroup(int _equipID)
		{
				for (int i = 0; i < equipUIList.Count; i++) {
						if (equipUIList[i].equipData.refEquip.EquipId == _equipID) {
								return equipUIList[i];
						}
				}

				return null;
		}

		/// <summary>
		/// Ignores packets with success false. Otherwise it redraws the pooled tile for that
		/// equipment, if any, as unlocked.
		/// </summary>
		private void C023c_UnlockEquip(NetworkPacket _msg)
		{
				c2g.S_UnlockEquipe.data msgData = _msg.GetPacketData<c2g.S_UnlockEquipe.data>();
				if (!msgData.success) {
						return;
				}
				EquipManualData _equipData = PluginSingleton<CardManualMgr>.Instance.GetEquipManualData(msgData.equipeID);
				if (_equipData == null) {
						return;
				}

				UIEquipManualGroup _group = this.GetUIEquipManualGroup(msgData.equipeID);
				if (_group != null) {
						_group.SetGroupValue(_equipData, true);
				}
		}

		/// <summary>
		/// Converts the chip id to an equipment id with RefEquipChip.GetRef. It then redraws that
		/// equipment's tile with false as the unlock argument. It returns early if the chip, the
		/// data or the tile is missing.
		/// </summary>
		private void OnAddEquipchip(NetworkPacket _msg)
		{
				c2g.S_AddEquipchip.data msgData = _msg.GetPacketData<c2g.S_AddEquipchip.data>();
				RefEquipChip REF = RefEquipChip.GetRef(msgData.chipId);
				if (REF == null) {
						return;
				}

				EquipManualData _equipData = PluginSingleton<CardManualMgr>.Instance.GetEquipManualData(REF.EquipID);
				if (_equipData == null) {
						return;
				}

				UIEquipManualGroup _group = this.GetUIEquipManualGroup(REF.EquipID);
				if (_group == null) {
						return;
				}

				_group.SetGroupValue(_equipData, false);
		}

		/// <summary>
		/// Same lookup chain as OnAddEquipchip: chip to equipment, then data, then tile. It stops
		/// at the first missing link.
		/// </summary>
		private void OnDelEquipchip(NetworkPacket _msg)
		{
				c2g.S_DelEquipchip.data msgData = _msg.GetPacketData<c2g.S_DelEquipchip.data>();
				RefEquipChip REF = RefEquipChip.GetRef(msgData.chipId);
				if (REF == null) {
						return;
				}

				EquipManualData _equipData = PluginSingleton<CardManualMgr>.Instance.GetEquipManualData(REF.EquipID);
				if (_equipData == null) {
						return;
				}

				UIEquipManualGroup _group = this.GetUIEquipManualGroup(REF.EquipID);
				if (_group == null) {
						return;
				}

				_group.SetGroupValue(_equipData, false);
		}
}
