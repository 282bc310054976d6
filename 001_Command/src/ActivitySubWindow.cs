/*
 * Base class for activity subwindows: it turns on the fake background at init and calls the
 * virtual Refresh on each open, so subclasses only override Refresh.
 */
using UnityEngine;

public class ActivitySubWindow : BaseWindowWrapper<ActivitySubWindow>
{
	protected UIPanel rewardPanel;
	protected UITable rewardTable;
	protected UIScrollView rewardScroll;

	public ActivitySubWindow()
	{}

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        uiWindow.useFakeBg = true;
    }

	protected  override void OnOpen()
	{
		base.OnOpen();
		Refresh();
	}
	
	protected virtual void Refresh()
	{}
}
