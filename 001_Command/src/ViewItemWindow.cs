/*
 * Read-only popup that lists rewards under a settable title. SetData replaces the grid cells with
 * one item cell per reward and lays them out. ResizeHeight then sizes and positions the container
 * to fit and adds a highlight to high-quality items. It uses the same layout steps as the
 * selection window, but has no selection, confirm or return-button handling.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewItemWindow : BaseWindowWrapper<ViewItemWindow>
{
    UILabelEx title;
    UIWidget parent;
	UITable itemGrid;
	UIPanel itemPanel;

	List<ItemGroup> rewardList = new List<ItemGroup>();

    protected override void OnInitUIControlLogic()
	{
        title = uiPrefab.GetChildControl<UILabelEx>("Container_PopUpBG/Lbl_Title");
		parent = uiPrefab.GetChildControl<UIWidget>("AttachmentExample");
		itemGrid = uiPrefab.GetChildControl<UITable>("AttachmentExample/ItemGrid");
		itemPanel = uiPrefab.GetChildControl<UIPanel>("AttachmentExample");

		subUIPanels.Add(itemPanel);
        subUIPanels.Add(itemPanel);

		rewardList.Clear();
	}

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public void SetTitle(string _title)
    {
        title.text = _title;
    }

    public void SetData(List<RewardStruct> rewardStructList)
    {
        // An empty list returns before the old cells are removed, so the previous content stays
        // shown.
        if (rewardStructList.Count == 0)
        {
            return;
        }

        // Stops the highlight effects started by ResizeHeight and destroys the old cells before
        // rebuilding.
        for (int i = 0; i < rewardList.Count; i++)
        {
            UIWidgetEffect.StopEffect(rewardList[i].parent);
            UnityEngineExtends.Destroy(rewardList[i].parent);
        }
        rewardList.Clear();

        for (int i = 0; i < rewardStructList.Count; i++)
        {
            RewardStruct reward = rewardStructList[i];

            ItemGroup rewardGroup = new ItemGroup();
            rewardGroup.InitGroup(NGUITools.AddChild(itemGrid.gameObject, CommonControlMgr.Instance.PrefabItem));
            // Counts are shown as given, with no multiplier.
            rewardGroup.SetGroupValue(reward, false);
            rewardGroup.UseItemTips();

            rewardList.Add(rewardGroup);
        }

        // Positions the cells before ResizeHeight measures their bounds.
        itemGrid.Reposition();

		ResizeHeight();
    }

    void ResizeHeight()
	{
		Bounds gridBounds = NGUIMath.CalculateRelativeWidgetBounds(itemGrid.transform);
		// Grid height plus 60 of padding, e.g. 180 gives 240; an empty grid collapses the
		// container to 0.
		int height = gridBounds.size.y > 0 ? 60 + (int)gridBounds.size.y : 0;
		parent.height = height;

		Vector2 parentPivotOffset = NGUIMath.GetPivotOffset(UIWidget.Pivot.Top);
		Vector2 localPivotOffset = parent.pivotOffset;
		Vector2 newPivot = new Vector2((parentPivotOffset.x - localPivotOffset.x) * parent.width, (parentPivotOffset.y - localPivotOffset.y) * parent.height);
		// Centres the grid horizontally on the container's top-centre point and places it 30 below
		// the top edge.
		itemGrid.transform.localPosition = new Vector3(newPivot.x - gridBounds.extents.x, newPivot.y - 30);

		for (int i = 0; i < rewardList.Count; i++)
        {
			int quality = rewardList[i].itemData.quality;
            // Items of quality 4 and above get the highlight effect.
            if (quality >= 4)
            {
                UIWidgetEffect.BeginEffect(this, "UI_Card_TopArticle", rewardList[i].parent, false);
            }
		}
	}
}
