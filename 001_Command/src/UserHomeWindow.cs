/*
 * Lists the SDK user-center entries as buttons in a scrolling table. On each open, RefreshGrid
 * reads the entry count from the main window and each entry's label from the third-party platform
 * manager. It reuses existing button groups, clones the hidden prefab for extra ones and hides any
 * surplus. Each button's GameObject is named after its index, and a click parses that name to pass
 * the index back to the platform manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserHomeWindow : BaseWindowWrapper<UserHomeWindow>
{
	UIButton btnClose;
	UIPanel panel;
	UITable table;
	GameObject prefabBtn;
	List<BtnGroup> btnList = new List<BtnGroup>();

	protected override void OnInitUIControlLogic ()
	{
		base.OnInitUIControlLogic();
		btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
		EventDelegate.Set(btnClose.onClick,DoClose);

		panel = uiPrefab.GetChildControl<UIPanel>("UISv_Button/Panel");
		subUIPanels.Add(panel);
		table = uiPrefab.GetChildControl<UITable>("UISv_Button/Panel/UIGrid");
		prefabBtn = uiPrefab.GetChildControl<Transform>("UISv_Button/Panel/Prefab_Butoon").gameObject;
		// The template stays hidden; only its clones under the table are shown.
		prefabBtn.gameObject.SetActive(false);

		btnList.Clear();
	}

	protected override void OnOpen ()
	{
		RefreshGrid();
	}

	void RefreshGrid()
	{
		int count = MainWindow.instance.userCenterChildCount;
		int existChildCount = btnList.Count;
		BtnGroup child = null;
		// With more entries than groups, existing groups are refilled and the rest created; for
		// example, 2 groups and 4 entries refill indices 0-1 and add 2-3. Otherwise the first
		// count groups are refilled and the remainder hidden.
		if (count > existChildCount)
		{
			for (int i = 0; i != count; i++)
			{
				string str = PluginSingleton<ThirdPlatformMgr>.Instance.getSDKUserCenterCententForIndex(i);
				if (i < existChildCount)
				{
					child = btnList[i];
					child.Show(true);
					child.SetGroupValue(str);
				}
				else
				{
					GameObject chilePrefab = NGUITools.AddChild(table.gameObject,prefabBtn);
					// SetOnBtn parses this name back into the index, so it must stay a plain
					// integer.
					chilePrefab.name = i.ToString();
					child = new BtnGroup();
					btnList.Add(child);
					child.InitGroup(chilePrefab);
					child.Show(true);
					child.SetGroupValue(str);
				}
			}
		}
		else
		{
			for (int i = 0; i != existChildCount; i++)
			{
				child = btnList[i];
				if (i < count)
				{
					string str = PluginSingleton<ThirdPlatformMgr>.Instance.getSDKUserCenterCententForIndex(i);
					child.Show(true);
					child.SetGroupValue(str);
				}
				else
				{
					child.Show(false);
				}
			}
		}

		table.repositionNow = true;
	}

	public class BtnGroup : UIGroup
	{
		UIButton btnSet;
		UILabelEx lbl;
		public override void InitGroup (GameObject _parent)	
		{
			base.InitGroup (_parent);
			btnSet = _parent.GetChildControl<UIButton>("Btu_Butoon");
			lbl = _parent.GetChildControl<UILabelEx>("Btu_Butoon/Lbl_Content");
			EventDelegate.Set(btnSet.onClick,SetOnBtn);
		}

		void SetOnBtn()
		{
			PluginSingleton<ThirdPlatformMgr>.Instance.processSDKUserCenterForIndex(int.Parse(parent.name));
		}

		public void Show(bool _show)
		{
			parent.gameObject.SetActive(_show);
		}

		public void SetGroupValue(string text)
		{
			lbl.text = text;
		}
	}
}
