/*
 * Shows the four element dungeon buttons, marks which ones are open, and routes a click to the
 * difficulty window or to a notice. Opening requests level info if ElementLevelMgr has none yet,
 * and each reply redraws the button states. With jpElement set, only the element of the current
 * activity is open; otherwise every element in ElementLevelMgr.elements is open.
 */
using UnityEngine;
using System.Collections.Generic;
using c2g;
using CrystalNetClient;

public class ElementSelectWindow : BaseWindowWrapper<ElementSelectWindow>
{
	/// <summary>
	/// One button group per element, keyed by ElementType. RefreshWnd indexes this map with values
	/// from ElementLevelMgr, so those values must be one of the four keys.
	/// </summary>
	Dictionary<ElementType,UIButtonGroup> elementWards = new Dictionary<ElementType,UIButtonGroup>();
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();
		var child = uiPrefab.GetChildControl<Transform>("Elements/00/Btn_Earth").gameObject;
		UIButtonGroup group = new UIButtonGroup();
		group.InitGroup(child);
		group.SetGroupValue(this,ElementType.Earth);
		this.elementWards[ElementType.Earth] = group;
		this.subUIPanels.Add(group.panelLock);

		child = uiPrefab.GetChildControl<Transform>("Elements/01/Btn_Water").gameObject;
		group = new UIButtonGroup();
		group.InitGroup(child);
		group.SetGroupValue(this,ElementType.Water);
		this.elementWards[ElementType.Water] = group;
		this.subUIPanels.Add(group.panelLock);

		child = uiPrefab.GetChildControl<Transform>("Elements/02/Btn_Fire").gameObject;
		group = new UIButtonGroup();
		group.InitGroup(child);
		group.SetGroupValue(this,ElementType.Fire);
		this.elementWards[ElementType.Fire] = group;
		this.subUIPanels.Add(group.panelLock);


		child = uiPrefab.GetChildControl<Transform>("Elements/03/Btn_Wind").gameObject;
		group = new UIButtonGroup();
		group.InitGroup(child);
		group.SetGroupValue(this,ElementType.Wind);
		this.elementWards[ElementType.Wind] = group;
		this.subUIPanels.Add(group.panelLock);
	}
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		// Switches the shared resource bar to its element select mode before the window shows.
		BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.ElementSelect);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 96, this.S0560_QueryElemLevelInfo);
		EventDelegate.Add(Launch.OnClickReturn,OnReturn);
		// Sends the info query only while hasQuery is false; otherwise OnOpen draws from the data
		// ElementLevelMgr already holds.
		if(!Singleton<ElementLevelMgr>.Instance.hasQuery){
			Singleton<ElementLevelMgr>.Instance.Send_C0560_QueryElemLevelInfo();
		}
	}

	protected override void OnPreClose()
	{
		base.OnPreClose();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 96, this.S0560_QueryElemLevelInfo);
		EventDelegate.Remove(Launch.OnClickReturn,OnReturn);
	}
	protected override void OnOpen()
	{
		base.OnOpen();
		this.RefreshWnd();
		// OnOpen draws the buttons first, then runs the reward check matching jpElement, marks the
		// element unlock step finished, and fires the guide trigger named after
		// UnlockType.Element.
		if(PluginSingleton<VersionMgr>.Instance.jpElement){
			Singleton<ElementLevelMgr>.Instance.DoCheckHasReward_JP();
		}else{
			Singleton<ElementLevelMgr>.Instance.DoCheckHasReward();
		}
		PluginSingleton<UnlockFunctionMgr>.Instance.FinishUnlock(UnlockType.Element);
		WinMsg.SendMsg (WinMsgType.GuideTrigger, new object[]{UnlockType.Element.ToString()});
	}

	protected override void OnClose()
	{
		base.OnClose();
		foreach (var item in this.elementWards.Values) {
			item.SetState(false);
			item.StopEffect();
		}
	}


	void RefreshWnd()
	{
		// Every button first gets its effect and a locked state, so any element not named below
		// stays locked.
		foreach (var item in this.elementWards.Keys) {
			this.elementWards[item].PlayerEffect();
			this.elementWards[item].SetState(false);
		}

		if(PluginSingleton<VersionMgr>.Instance.jpElement){
			if(Singleton<ElementLevelMgr>.Instance.elementActivityInfo != null){
			    // The activity type is cast directly to ElementType; a null activity info leaves
			    // all four buttons locked.
			    this.elementWards[(ElementType)Singleton<ElementLevelMgr>.Instance.elementActivityInfo.type].SetState(true);
			}
		}else{
			foreach (var item in Singleton<ElementLevelMgr>.Instance.elements) {
				this.elementWards[item].SetState(true);
			}
		}
	}
	void S0560_QueryElemLevelInfo(NetworkPacket _packet)
	{
		RefreshWnd();
	}

	public class UIButtonGroup : UIGroup
	{
		public BaseWindow window;
		public ElementType element;
		public UISprite sptLockTag;
		public UISprite sptOpenTag;
		public bool isUnlock;
		public UIPanel panelLock;
		public override void InitGroup (GameObject _parent)
		{
			base.InitGroup (_parent);
			this.groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
			this.sptLockTag = _parent.GetChildControl<UISprite>("Spt_Lock");
			this.sptOpenTag = _parent.GetChildControl<UISprite>("Spt_Open");
			this.SetOnClickCall(this.OnSelectedElementDungeon,false);
			// panelLock is the UIPanel on the lock sprite, which the window registers as a sub
			// panel.
			this.panelLock  = this.sptLockTag.GetComponent<UIPanel>();
		}

		public void SetGroupValue(BaseWindow _window,ElementType _element)
		{
			window = _window;
			element = _element;
		}

		public void SetState(bool _isUnlock)
		{
			isUnlock = _isUnlock;
			sptLockTag.gameObject.SetActive(!_isUnlock);
			sptOpenTag.gameObject.SetActive(_isUnlock);
		}

		public void PlayerEffect()
		{
			string effectName = string.Empty;
			// Each element has its own effect name; an unknown element passes an empty name.
			switch (element) {
			case ElementType.Earth: effectName = "UI_yuansushi_green"; break;
			case ElementType.Water: effectName = "UI_yuansushi_blue";  break;
			case ElementType.Fire: effectName = "UI_yuansushi_red"; break;
			case ElementType.Wind: effectName = "UI_yuansushi_yellow"; break;
			default:break;
			}
			UINormalEffect.BeginEffect(window,effectName,parent.gameObject,0,10000,true);
		}
		public override void StopEffect()
		{
			UINormalEffect.StopEffect(parent.gameObject);
		}

		void OnSelectedElementDungeon()
		{
			// A locked element shows a system notice when jpElement is set, and otherwise opens
			// the notice window for that element.
			if (!isUnlock) {
				if(PluginSingleton<VersionMgr>.Instance.jpElement){
					GameMessage.ShowSystemNotice(GameMessage.GetLang("JPELEMENT_NOTOPEN"), MessageWindowType.Warning);
				}else{
					BaseWindowWrapper<ElementSelectNoticeWindow>.instance.OpenWindow(element);
				}
				return;
			}
			int leftCount = Singleton<ElementLevelMgr>.Instance.GetLeftCount(element);
			// With no attempts left today, a fade tip is shown and the difficulty window is not
			// opened.
			if (leftCount == 0) {
				BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("TodayNoChance"));
				return;
			}
			BaseWindowWrapper<ElementSelectDiffcultWindow>.instance.OpenWindow(element);
		}
	}
}
