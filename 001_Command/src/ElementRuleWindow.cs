/*
 * Shows a static window that is closed by its exit button or by the shared return action, which is
 * hooked only between open and close.
 */
using UnityEngine;

public class ElementRuleWindow : BaseWindowWrapper<ElementRuleWindow>
{
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		UIButton btn = uiPrefab.GetChildControl<UIButton>("Btn_Out");
		EventDelegate.Set(btn.onClick,Close);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		EventDelegate.Add(Launch.OnClickReturn,DoClose);
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		EventDelegate.Remove(Launch.OnClickReturn,DoClose);
	}
}
