/*
 * A modal window that shows a title and body text for activity rules. It closes on its close
 * button or on the return event, and listens to the return event only between OnPreOpen and
 * OnPreClose.
 */
using UnityEngine;

public class ActivityRuleWindow : BaseWindowWrapper<ActivityRuleWindow>
{
	private UIButton buttonClose;

	private UILabelEx ruleTitle;

	private UILabelEx ruleContent;

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
		EventDelegate.Add(buttonClose.onClick, DoClose);
		ruleTitle = uiPrefab.GetChildControl<UILabelEx>("Container_Bg/Lbl_Title");
		ruleContent = uiPrefab.GetChildControl<UILabelEx>("UISv_Rule/Panel/UIGrid/Lbl_Content");
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		// The handler is added on each open and removed on close, so repeated opens do not stack
		// handlers.
		EventDelegate.Add(Launch.OnClickReturn, DoClose);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		EventDelegate.Remove(Launch.OnClickReturn, DoClose);
	}

	protected override void OnClose()
	{
		base.OnClose();
	}

	/// <summary>
	/// The text is set before DoOpen, so the window appears with its content already filled.
	/// </summary>
	public void OpenRuleWindow(string _title, string _content)
	{
		ruleTitle.text = _title;
		ruleContent.text = _content;
		DoOpen();
	}
}
