/*
 * Displays the activity notice text held by ActivityMgr inside a clipped scroll panel. A More
 * button appears only when the text is taller than the panel, and each click springs the panel by
 * at most one panel height.
 */
using UnityEngine;

public class ActivityNotice : ActivitySubWindow
{
	private UILabelEx content;

	private UIButton btnMore;

	private UIPanel panel;

	private UIScrollView scroll;

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		content = uiPrefab.GetChildControl<UILabelEx>("UISv_Content/Panel/Lbl_Content");
		btnMore = uiPrefab.GetChildControl<UIButton>("Btn_More");
		EventDelegate.Add(btnMore.onClick, ScrollMove);
		panel = uiPrefab.GetChildControl<UIPanel>("UISv_Content/Panel");
		scroll = uiPrefab.GetChildControl<UIScrollView>("UISv_Content/Panel");
		subUIPanels.Add(panel);
	}

	protected override void Refresh()
	{
		base.Refresh();
		// The stored text holds literal backslash-n sequences, which are turned into real line
		// breaks before display.
		content.text = PluginSingleton<ActivityMgr>.Instance.wonderfulContent.Replace("\\n", "\n");
		btnMore.gameObject.SetActive(panel.height < (float)content.height);
		scroll.ResetPosition();
	}

	private void ScrollMove()
	{
		Vector3[] worldCorners = content.worldCorners;
		// Corners 0 and 3 are the bottom-left and bottom-right corners, so this averages to the
		// bottom-centre of the content. The gap to the panel's own bottom-centre, measured in
		// panel space, is how far is left to scroll.
		Vector3 lhs = (worldCorners[0] + worldCorners[3]) * 0.5f;
		worldCorners = panel.worldCorners;
		Vector3 rhs = (worldCorners[0] + worldCorners[3]) * 0.5f;
		lhs = panel.cachedTransform.InverseTransformPoint(lhs);
		rhs = panel.cachedTransform.InverseTransformPoint(rhs);
		Vector3 vector = rhs - lhs;
		vector.x = 0f;
		vector.z = 0f;
		// Only vertical motion is kept. The step is clamped so that, for example, a 900-unit gap
		// in a 300-high panel moves 300 per click.
		vector.y = Mathf.Min(Mathf.Abs(vector.y), panel.height);
		SpringPanel.Begin(panel.cachedGameObject, panel.cachedTransform.localPosition + vector, 8f);
	}
}
