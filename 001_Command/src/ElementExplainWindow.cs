/*
 * Closes this window when the shared return action fires, hooking it up only while the window is
 * open.
 */
using UnityEngine;

public class ElementExplainWindow : BaseWindowWrapper<ElementExplainWindow>
{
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
