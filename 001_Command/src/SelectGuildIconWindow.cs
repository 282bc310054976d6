/*
 * Lets the player pick a guild icon from the GuildIconList config and hands the choice to a
 * caller-supplied delegate. At init, one tile per config entry is cloned from a template and keyed
 * by its index. The selection is that index, not the icon id, and a ring is reparented onto the
 * chosen tile. OpenSelectIconWindow sets the starting index before DoOpen, and OnOpen looks that
 * index up, so it must be within the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectGuildIconWindow : BaseWindowWrapper<SelectGuildIconWindow>
{
	private Dictionary<int,GuildIconGroup>iconList=new Dictionary<int, GuildIconGroup>();
	private UIButton buttonClose;
	private UIButton buttonConfirm;

	private UIPanel iconPanel;
	private UITable iconTable;
	private UIScrollView iconScroll;
	private GameObject iconPrefab;

	private Transform selectCircle;

	private int currentSelect;
	public SelectResult confirmSelect;

	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Return");
		EventDelegate.Add(buttonClose.onClick, new EventDelegate.Callback(DoClose));
		buttonConfirm = uiPrefab.GetChildControl<UIButton>("Btn_Confirm");
		EventDelegate.Add(buttonConfirm.onClick, new EventDelegate.Callback(ConfirmSelect));

		iconPanel=uiPrefab.GetChildControl<UIPanel>("Panel_Icon");
		iconTable=uiPrefab.GetChildControl<UITable>("Panel_Icon/UIGrid");
		iconScroll=uiPrefab.GetChildControl<UIScrollView>("Panel_Icon");
		iconPrefab=uiPrefab.GetChildControl<Transform>("Spt_GuldIcon").gameObject;
		selectCircle=uiPrefab.GetChildControl<Transform>("Panel_Icon/Spt_Select");

		var iconIDs=PluginSingleton<GeneralDefine>.Instance.GuildIconList;
		var count=iconIDs.Length;

		iconList.Clear();
		for(int i=0;i<count;++i)
		{
			var groupValue=iconIDs[i];
			var group=new GuildIconGroup();
			// Clones are made while the template is still active; the template itself is hidden
			// after the loop so only the clones show.
			group.InitGroup(NGUITools.AddChild(iconTable.gameObject,iconPrefab));
			group.SetGroupValue(i,groupValue);
			iconList.Add(i,group);
		}
		iconPrefab.SetActive(false);
		subUIPanels.Add(iconPanel);
	}

	protected override void OnPreOpen()
	{
		base.OnPreOpen();

		EventDelegate.Add(Launch.OnClickReturn,DoClose);
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		iconTable.Reposition();
		// Throws if currentSelect is not a key, meaning it falls outside 0 to count-1.
		ChangeSelect(currentSelect,iconList[currentSelect].parent);
		iconScroll.ResetPosition();
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();

		EventDelegate.Remove(Launch.OnClickReturn,DoClose);
	}

	protected override void OnClose()
	{
		base.OnClose();
	}

	private void ChangeSelect(int _cardId,GameObject _parent)
	{
		currentSelect=_cardId;
		// The ring follows its tile by becoming the tile's child, with a zero local offset so it
		// sits at the tile's centre.
		selectCircle.parent=_parent.transform;
		selectCircle.localPosition=Vector3.zero;
	}

	private void ConfirmSelect()
	{
		// confirmSelect is a public field set by callers. When none is set, confirming just closes
		// the window.
		if(confirmSelect!=null)
		{
			confirmSelect(currentSelect);
		}
		DoClose();
	}

	public void OpenSelectIconWindow(int _defaultIocn)
	{
		currentSelect=_defaultIocn;
		DoOpen();
	}

	public delegate void SelectResult(int _selectId);

	public class GuildIconGroup:UIGroup
	{
		public UISprite icon;
		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);

			groupButton=parent.AddMissingComponent<UIEventTrigger>();
			icon=_parent.GetChildControl<UISprite>("Spt_Icon");
		}

		public void SetGroupValue(int _icon,string _iconID)
		{
			sid=_icon;
			// Empty ids clear the tile and bind no click, so that index can only be selected as
			// the starting value.
			if(string.IsNullOrEmpty(_iconID))
			{
				ClearGroup();
				return;
			}
			RefIcon.SetSprite(icon,_iconID);

			SetOnClickCall(new EventDelegate.Callback(SelectIcon),false);
		}

		public void SelectIcon()
		{
			// Tiles reach the window through the shared instance, passing their own index and
			// object.
			BaseWindowWrapper<SelectGuildIconWindow>.instance.ChangeSelect((int)sid,parent);
		}
	}
}
