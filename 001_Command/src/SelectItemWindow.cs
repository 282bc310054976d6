/*
 * Lets the player pick one reward out of a selectable item's reward list. SetData(id, num)
 * resolves the item's first reward list and builds one cell per reward, with counts scaled by the
 * number being used. Tapping a cell records it and moves a highlight sprite over it. Confirm sends
 * the item id, the chosen reward and the count to ItemMgr and closes; without a pick it shows a
 * prompt. The grid container is resized to fit its cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectItemWindow : BaseWindowWrapper<SelectItemWindow>
{
    public UIButton close;

	UIWidget parent;
	UITable itemGrid;
	UIPanel itemPanel;

	List<BagItemGroup> rewardList = new List<BagItemGroup>();

    BagItemGroup selectReward;
    int selectItemId;
    /// <summary>
    /// Number of selector items being used; each reward count is multiplied by it.
    /// </summary>
    int selectNum = 1;
    UISprite sptSelect;

    protected override void OnInitUIControlLogic()
	{
        close = uiPrefab.GetChildControl<UIButton>("Btn_OK");
		parent = uiPrefab.GetChildControl<UIWidget>("AttachmentExample");
		itemGrid = uiPrefab.GetChildControl<UITable>("AttachmentExample/ItemGrid");
		itemPanel = uiPrefab.GetChildControl<UIPanel>("AttachmentExample");
        sptSelect = uiPrefab.GetChildControl<UISprite>("Spt_Select");

        EventDelegate.Set(close.onClick, OnSureClick);
		subUIPanels.Add(itemPanel);
        subUIPanels.Add(itemPanel);

		rewardList.Clear();
	}

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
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
        // Clears the pick on every open, so a choice from an earlier use is not sent again.
        selectReward = null;
        sptSelect.enabled = false;
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public void SetData(int _selectItemId, int _selectNum)
    {
        selectItemId = _selectItemId;
        selectNum = _selectNum;

        // An unknown item or an empty reward list logs an error and leaves the previous cells in
        // place.
        RefItem refItem = RefItem.GetRefItem(selectItemId);
        if (refItem == null)
        {
            Debug.LogError("无效的物品表");
            return;
        }
        if (refItem.RewardList.Count == 0)
        {
            Debug.LogError("无可选物品");
            return;
        }
        // Only the first reward list of the item is offered.
        SetData(RefReward.GetRewardList(refItem.RewardList[0]));
    }

    public void SetData(List<RewardStruct> rewardStructList)
    {
        // An empty list returns before the old cells are cleared, so they stay visible.
        if (rewardStructList.Count == 0)
        {
            return;
        }

        // Stops effects and destroys old cells, including highlights added by ResizeHeight, before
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
            // For example, a reward of 10 with selectNum 3 is shown as 30.
            reward.count *= selectNum;

            BagItemGroup rewardGroup = new BagItemGroup();
            rewardGroup.InitGroup(NGUITools.AddChild(itemGrid.gameObject, CommonControlMgr.Instance.PrefabItem));
            rewardGroup.SetData(reward, false);
            rewardGroup.UseItemTips();

            // rewardGroup is declared inside the loop, so each cell's callback captures its own
            // group.
            rewardGroup.SetOnClickCall(() =>
            {
                selectReward = rewardGroup;
                sptSelect.enabled = true;
                sptSelect.transform.position = rewardGroup.parent.transform.position;
            });

            rewardList.Add(rewardGroup);
        }

        // Lays the cells out first, because ResizeHeight measures their bounds.
        itemGrid.Reposition();

		ResizeHeight();
    }

    void ResizeHeight()
	{
		Bounds gridBounds = NGUIMath.CalculateRelativeWidgetBounds(itemGrid.transform);
		// Adds 60 of padding to the grid height, e.g. a grid 180 tall gives 240; an empty grid
		// gives 0.
		int height = gridBounds.size.y > 0 ? 60 + (int)gridBounds.size.y : 0;
		parent.height = height;

		Vector2 parentPivotOffset = NGUIMath.GetPivotOffset(UIWidget.Pivot.Top);
		Vector2 localPivotOffset = parent.pivotOffset;
		// Vector from the container's own pivot to its top-centre point, scaled by its size. For a
		// centre pivot of 400×240, this gives (0, 120).
		Vector2 newPivot = new Vector2((parentPivotOffset.x - localPivotOffset.x) * parent.width, (parentPivotOffset.y - localPivotOffset.y) * parent.height);
		// Subtracting the half-width centres the grid horizontally, and 30 (half the padding) sits
		// it below the top. In the example above the grid lands at (−extents.x, 90).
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

    void OnSureClick()
    {
        // The confirm button does nothing but prompt until a cell has been tapped.
        if (selectReward == null)
        {
            GameMessage.ShowMessage("SelectItemFirst");
            return;
        }

        ItemMgr.Instance.Send_SelectItem(selectItemId, selectReward.itemData, selectNum);
        DoClose();
    }
}
