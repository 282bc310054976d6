/*
 * Shows an explanation panel for a locked element, with the card chip rewards of that element's
 * first listed level. Four tip groups, one per element, are built once at init and all hidden.
 * OpenWindow stores the element, and opening then shows only that element's tip. Reward rows are
 * cloned from a hidden template inside the prefab and reused by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElementSelectNoticeWindow : BaseWindowWrapper<ElementSelectNoticeWindow>
{
	ElementType elementType;
	Dictionary<ElementType,ElementExplainTip> explainTipTable = new Dictionary<ElementType, ElementExplainTip>();
	/// <summary>
	/// Static so that the nested tip class can clone it; it is replaced on each init and is null
	/// before the first one.
	/// </summary>
	public static GameObject REWARDUI_TEMPLATE = null;

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		explainTipTable.Clear();
		REWARDUI_TEMPLATE = uiPrefab.GetChildControl<Transform>("UISpr_Reward_Template").gameObject;
		// The template itself stays inactive so it never appears in the list; clones are activated
		// when they are filled.
		REWARDUI_TEMPLATE.SetActive(false);

		var item = new ElementExplainTip();
		item.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Notice0").gameObject);
		item.type = ElementType.Earth;
		explainTipTable[ElementType.Earth] = item;
		// Each tip's scroll panel is registered as a sub panel of the window.
		this.subUIPanels.Add(item.uipanel);

		item = new ElementExplainTip();
		item.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Notice1").gameObject);
		item.type = ElementType.Water;
		explainTipTable[ElementType.Water] = item;
		this.subUIPanels.Add(item.uipanel);

		item = new ElementExplainTip();
		item.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Notice2").gameObject);
		item.type = ElementType.Fire;
		explainTipTable[ElementType.Fire] = item;
		this.subUIPanels.Add(item.uipanel);

		item = new ElementExplainTip();
		item.InitGroup(uiPrefab.GetChildControl<Transform>("Container_Notice3").gameObject);
		item.type = ElementType.Wind;
		explainTipTable[ElementType.Wind] = item;
		this.subUIPanels.Add(item.uipanel);

		foreach (var group in explainTipTable.Values) {
			group.Show(false);
		}
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		this.RefreshWnd();
	}
	public void OpenWindow(ElementType _type)
	{
		this.elementType = _type;
		DoOpen();
	}
	void RefreshWnd()
	{
		foreach (var type in explainTipTable.Keys) {
			var isSelect = type == this.elementType;
			explainTipTable[type].Show(isSelect);
			if(isSelect){
				// Rewards come from the first level in the order GetElementLevelList returns, with
				// no sorting here; an element with no levels leaves its tip rows unchanged.
				var elementLevelList = Singleton<ElementLevelMgr>.Instance.GetElementLevelList(elementType);
				if(elementLevelList.Count > 0){
					var rewardList = Singleton<ElementLevelMgr>.Instance.GetCardChipRewardList(elementLevelList[0]);
					explainTipTable[type].SetGroupValue(rewardList);
				}
			}
		}
	}

	public class ElementExplainTip : UIGroup
	{
		public UIPanel uipanel;
		UITable uiTable;
		public ElementType type;
		List<RewardItemGroup> itemGroupList = new List<RewardItemGroup>();
		public override void InitGroup (GameObject _parent)
		{
			base.InitGroup (_parent);
			itemGroupList.Clear();
			uipanel = _parent.GetChildControl<UIPanel>("Container_Reward/UISv_RewardList/Panel");
			uiTable = uipanel.gameObject.GetComponentInChildrenFast<UITable>();
			if(uiTable !=null){
				uiTable.sorting = UITable.Sorting.Alphabetic;
			}
		}
		protected override void ClearGroup ()
		{
			base.ClearGroup ();
			foreach (var item in this.itemGroupList) {
				item.Clear();
			}
		}

		public void SetGroupValue(List<RewardStruct> _rsList)
		{
			// A null or empty list calls Clear on every existing row and skips the layout refresh.
			if(_rsList == null || _rsList.Count == 0){
				this.ClearGroup();
				return;
			}
			for (int i = 0; i < _rsList.Count; i++) {
				RewardItemGroup itemGroup = null;
				if(i >= itemGroupList.Count){
					itemGroup = new RewardItemGroup();
					var child = NGUITools.AddChild(uiTable.gameObject,ElementSelectNoticeWindow.REWARDUI_TEMPLATE);
					// Restores the template's scale on the clone, since AddChild resets the
					// child's scale.
					child.transform.localScale = ElementSelectNoticeWindow.REWARDUI_TEMPLATE.transform.localScale;
					itemGroup.InitGroup(child);
					this.itemGroupList.Add(itemGroup);
				}
				itemGroup = itemGroupList[i];
				itemGroup.parent.SetActive(true);
				itemGroup.SetData(_rsList[i]);
				// The count text is emptied so that only the item is shown.
				itemGroup.SetCount(string.Empty);
				itemGroup.UseItemTips(UIWidget.Pivot.Right);
			}
			// Rows beyond the new list length are hidden and kept for reuse.
			for (int i = _rsList.Count; i < itemGroupList.Count; i++) {
				itemGroupList[i].parent.SetActive(false);
			}
			this.uiTable.repositionNow = true;
		}

		public void Show(bool _show)
		{
			parent.SetActive(_show);
		}
	}
}
