/*
 * Plain base for a panel embedded in a window. OnInitUI must set the parent before Show, and Show
 * calls Refresh only when the panel becomes visible.
 */
using UnityEngine;

public class SubWindow
{
	public BaseWindow window;
	protected GameObject parent;
	public UIPanel rewardPanel;
	protected UITable rewardTable;
	protected UIScrollView rewardScroll;

	public SubWindow()
	{
	}

	public virtual void OnInitUI(GameObject _parent, BaseWindow _window)
	{
		parent = _parent;
		window = _window;
	}

	public virtual void Show(bool _show)
	{
		parent.SetActive(_show);
		if(_show)
		{
			Refresh();
		}
	}
	
	public virtual void Refresh()
	{}
}
