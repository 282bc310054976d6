/*
 * Controls the login screen where the player picks an account and a server and confirms entry.
 * OnInitUIControlLogic wires the buttons and chooses layouts from VersionMgr and ThirdPlatformMgr
 * flags. ShowSelectSever stores the server ID that ConfirmLoginSever later uses. The drop-down
 * account list is rebuilt from Account_MJ's saved accounts whenever handler 241/80 fires, plus an
 * extra another-account row. Each row's nested UIUserGroup calls back into the window instance to
 * select, delete or relogin. The public flags isGameLoginWindowClick and isthirdPlatformRetrun
 * gate ReLogin, OnAccountClear and ConfirmLoginSever.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 注册页面控制
/// </summary>
public class GameLoginWindow : BaseWindowWrapper<GameLoginWindow>
{
	UIButton buttonLogin;
	UIButton btnPlayCG;
	UIButton buttonReLogin;
	UIButton buttonAccount;
	UIButton buttonEnterGame;
	UIButton buttonChange;

	UILabelEx userName;//账号名称
	UILabelEx serverName;//服务器名称
	UILabelEx recommend;//是否推荐服务器
	UILabelEx currentAccount;

	TweenAlpha listPanel;
	UITable listTable;
	/// <summary>
	/// Maps each displayed name to its row. It also holds the another-account row under its
	/// localized label, so Count is one more than the number of saved accounts.
	/// </summary>
	Dictionary<string, UIUserGroup> userList = new Dictionary<string, UIUserGroup>();
	UISprite userBg;
	GameObject userPrefab;

	GameObject thirdBg;//根据sdk平台不同开启的底图

	/// <summary>
	/// Server chosen in ShowSelectSever; used as the key into LoginMgr.serverList when confirming.
	/// </summary>
	int serverID = 0;
	/// <summary>
	/// Must be true before ConfirmLoginSever will log in; ReLogin sets it to false.
	/// </summary>
	public bool isthirdPlatformRetrun = false;//是否已经平台返回
	/// <summary>
	/// Set by ReLogin on its first press. While it is set, another ReLogin goes to the SDK account
	/// switch, and OnAccountClear runs LoginMgr's second check and then clears it.
	/// </summary>
	public bool isGameLoginWindowClick = false;
	/// <summary>
	/// 初始化页面数据，和获得控件
	/// </summary>
	protected override void OnInitCfg()
	{
		base.OnInitCfg();

	}

	/// <summary>
	/// UI控件上的事件监听绑定
	/// </summary>
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic();

		buttonLogin = uiPrefab.GetChildControl<UIButtonEx>("Btn_Login");
		// With the Facebook flag, the login button requests SDK config instead of logging in.
		// OnGetFacebookIDCallBack later calls ConfirmLoginSever.
		if (PluginSingleton<VersionMgr>.Instance.enFaceBook)
        {
			EventDelegate.Set(buttonLogin.onClick, () =>
			{
				PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("15_1");//主动调用二次登录流程
			});
		}
        else
        {
			EventDelegate.Set(buttonLogin.onClick, ConfirmLoginSever);//确认登陆
		}

		buttonReLogin = uiPrefab.GetChildControl<UIButtonEx>("Btn_ReLogin");
		EventDelegate.Set(buttonReLogin.onClick, ReLogin);//重新登陆
		// The relogin button is hidden on the Kakao build, but ReLogin stays reachable from the
		// last row of the account list.
		if (PluginSingleton<VersionMgr>.Instance.krKaKao)
		{
			buttonReLogin.gameObject.SetActive(false);

		}

		btnPlayCG = uiPrefab.GetChildControl<UIButtonEx>("Btn_PlayCG");
		EventDelegate.Set(btnPlayCG.onClick, OnPlayCG);
		btnPlayCG.gameObject.SetActive(Launch.SupportCG());


		buttonAccount = uiPrefab.GetChildControl<UIButtonEx>("Spt_Current");

		buttonChange = uiPrefab.GetChildControl<UIButton>("Btn_ChangeSever");
		userName = uiPrefab.GetChildControl<UILabelEx>("Lbl_CurrentUser");
		serverName = uiPrefab.GetChildControl<UILabelEx>("Lbl_ServerName");
		recommend = uiPrefab.GetChildControl<UILabelEx>("Lbl_Status");
		currentAccount = uiPrefab.GetChildControl<UILabelEx>("Lbl_CurrentAccount");
		listPanel = uiPrefab.GetChildControl<TweenAlpha>("Spt_ListBg");
		// The list starts at the tween's beginning; SelectUser and ReLogin play it in reverse to
		// return it there.
		listPanel.ResetToBeginning();
		listTable = uiPrefab.GetChildControl<UITable>("Spt_ListBg/UIGrid");
		// Whenever the table repositions, the list background is resized to the table's height.
		listTable.onReposition = ResizeBg;
		userBg = uiPrefab.GetChildControl<UISprite>("Spt_ListBg/Spt_Bg");
		thirdBg = uiPrefab.GetChildControl<Transform>("Spt_Bg").gameObject;
		userPrefab = uiPrefab.GetChildControl<Transform>("Spt_ListBg/Container_User").gameObject;


		serverName.text = string.Empty;
		recommend.text = string.Empty;

		// Third-party platforms hide the local account controls and show the platform background;
		// other builds do the reverse.
		if (PluginSingleton<ThirdPlatformMgr>.Instance.IsThirdPlatform())
		{
			buttonAccount.gameObject.SetActive(false);
			userName.gameObject.SetActive(false);
			currentAccount.gameObject.SetActive(false);
			thirdBg.gameObject.SetActive(true);
		}
        else
        {
			buttonAccount.gameObject.SetActive(true);
			userName.gameObject.SetActive(true);
			currentAccount.gameObject.SetActive(true);
			thirdBg.gameObject.SetActive(false);
		}

		EventDelegate.Set(buttonChange.onClick, () =>
		{					
			BaseWindowWrapper<SeverListWindow>.Open();//打开选服界面
		});

	}

	/// <summary>
	/// 打开页面前，将事件监听绑定在WinMsg中
	/// </summary>
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		// Mirrored in OnPreClose. The Facebook message is registered and removed under the same
		// flag, so that flag must not change while the window is open.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(241, 80, OnReceiverLoginResult, false);
		WinMsg.RegisterMsg(WinMsgType.USClearAccount, OnAccountClear);

		
		if (PluginSingleton<VersionMgr>.Instance.enFaceBook)
		{
			WinMsg.RegisterMsg(WinMsgType.GetFacebookIDCallBack, OnGetFacebookIDCallBack);//facebook成功回调用户名、ID
		}

	}

	protected override void OnOpen()
	{
		base.OnOpen();
	}

	/// <summary>
	/// 打开后解除WinMsg上的监听
	/// </summary>
	protected override void OnPreClose()
	{
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(241, 80, OnReceiverLoginResult);
		WinMsg.UnregisterMsg(WinMsgType.USClearAccount, OnAccountClear);

		if (PluginSingleton<VersionMgr>.Instance.enFaceBook)
		{
			WinMsg.UnregisterMsg(WinMsgType.GetFacebookIDCallBack, OnGetFacebookIDCallBack);//facebook成功回调用户名、ID
		}
		base.OnPreClose();
	}

	/// <summary>
	/// 释放资源（如：场景上的特效GameObject）
	/// </summary>
	protected override void OnClose()
	{
		base.OnClose();
		// Row GameObjects are destroyed on close and rebuilt by RefreshUserList on the next login
		// result.
		foreach (UIUserGroup data in userList.Values)
		{
			data.parent.Destroy();
		}
		userList.Clear();
	}

	//更新用户组表
	void RefreshUserList()
	{
		// Destroys the existing rows, then adds one row per saved account, each with a delete
		// button and a click that selects. A final row carries the another-account label, with no
		// delete button and a click that relogins. If a saved account has that same name, Add
		// throws on the duplicate key.
		foreach (UIUserGroup data in userList.Values)
		{
			data.parent.Destroy();
		}
		List<string> listUser = new List<string>(Singleton<Account_MJ>.Instance.accountList.Keys);
		UIUserGroup targetUser = null;
		userList.Clear();
		for (int i = 0; i < listUser.Count; i++)
		{
			targetUser = new UIUserGroup();
			targetUser.InitGroup(NGUITools.AddChild(listTable.gameObject, userPrefab));
			targetUser.SetGroupValue(listUser[i], true);
			userList.Add(listUser[i], targetUser);
		}

		targetUser = new UIUserGroup();
		targetUser.InitGroup(NGUITools.AddChild(listTable.gameObject, userPrefab));
		targetUser.SetGroupValue(GameMessage.GetLang("AnotherAccountLogin"), false);
		userList.Add(GameMessage.GetLang("AnotherAccountLogin"), targetUser);

		// Requests a layout pass, which calls ResizeBg through onReposition.
		listTable.repositionNow = true;
	}

	void ResizeBg()
	{
		userBg.height = (int)(NGUIMath.CalculateRelativeWidgetBounds(listTable.transform).size.y);
	}

	/// <summary>
	/// Removes the account from Account_MJ and drops its row. If more than the another-account row
	/// remains, it then selects the first key the dictionary enumerates. _name must be a key of
	/// userList, or the indexer throws.
	/// </summary>
	void DeleteUser(string _name)
	{
		Singleton<Account_MJ>.Instance.DeleteUser(_name);
		userList[_name].parent.Destroy();
		userList.Remove(_name);
		listTable.repositionNow = true;

		//删除后默认选择另一个用户
		if (userList.Count > 1)
		{
			foreach (string key in userList.Keys)
			{
				SelectUser(key);
				break;
			}
		}
	}

	void OnAccountClear(params object[] _objs)
	{
		// Acts only when ReLogin has set the click flag. The flag is cleared before the check, so
		// a repeated clear message does nothing.
		if (BaseWindowWrapper<GameLoginWindow>.instance.isGameLoginWindowClick)
        {
			BaseWindowWrapper<GameLoginWindow>.instance.isGameLoginWindowClick = false;
			Singleton<LoginMgr>.Instance.ReloginSecondCheck();
		}			
	}

	void ReLogin()
	{
		// The first press sets the click flag, marks the platform as not returned, sets the
		// relogin style to account switch, hides the list and restarts login through LoginMgr. Any
		// press while the flag is still set goes straight to the SDK account-switch relogin.
		if (BaseWindowWrapper<GameLoginWindow>.instance.isGameLoginWindowClick)
        {
			PluginSingleton<ThirdPlatformMgr>.Instance.processSDKReLogin((int)SDK_ACCOUNT_TYPE.A_METHOD_ACCOUNTSWITCH);
		}
        else
        {
			BaseWindowWrapper<GameLoginWindow>.instance.isthirdPlatformRetrun = false;//平台已返回设置
			isGameLoginWindowClick = true;
			Singleton<Account_ThirdPlatform>.Instance.reLoginStyle = (int)SDK_ACCOUNT_TYPE.A_METHOD_ACCOUNTSWITCH;//1为切换账号
			listPanel.PlayReverse();
			Singleton<LoginMgr>.Instance.ReLogin();
		}			
    }

    void OnPlayCG()
    {
        Launch.PlayCG();
    }


	void SelectUser(string _name)
	{
		// Always hides the list, and picking the name already shown does nothing more. Otherwise
		// it copies that name's saved password into Account_MJ and logs in, so the name must be a
		// key of accountList.
		listPanel.PlayReverse();
		if (userName.text == _name)
		{
			return;
		}
		userName.text = _name;
		Singleton<Account_MJ>.Instance.MJUser = _name;
		Singleton<Account_MJ>.Instance.MJPsw = Singleton<Account_MJ>.Instance.accountList[_name];
		Singleton<Account_MJ>.Instance.ConfirmLogin();
	}

	/// <summary>
	/// 确认登陆服务器
	/// </summary>
	public void ConfirmLoginSever()
	{
		// Checks run in order. With no session it restarts login. A maintaining server (when the
		// platform server-list flag is on) or a closed server shows a prompt. An SDK that has not
		// returned also shows a prompt. Only then does it log in, send a statistics line and
		// close. Any exception, such as serverID missing from serverList, falls back to ReLogin.
		try
		{
			//session为空时，返回登陆界面尝试登陆
			if (string.IsNullOrEmpty(Singleton<LoginMgr>.Instance.GetSessionCode()))
			{
				//当session为空时，返回首次登录状态->MJUser账户名为空等等
				Singleton<LoginMgr>.Instance.StartLogin();
				return;
			}

			ServerInfo sever = Singleton<LoginMgr>.Instance.serverList[serverID];

			if (sever.status == ServerStatus.ServerStatus_Maintaining && PluginSingleton<VersionMgr>.Instance.thirdplatformserverlist)
			{
				string serExtention = GameMessage.GetLang("ThridPlatformServerMaintaining");
				BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(serExtention, null);//"维护中");
				return;
			}
			if (sever.status == ServerStatus.ServerStatus_Close)
			{
				// A future open time appears in the prompt, either as month-day-hour-minute text
				// or, with the global format flag, as the area-specific full time. A past open
				// time gets the generic maintenance message.
				if (sever.openTime > DateTime.Now)
				{
					string stime = sever.openTime.ToString("MM月dd日HH时mm分");
					if (PluginSingleton<VersionMgr>.Instance.globalTimeFormat)
					{
						stime = TimeUtil.GetFullTimeStringByArea(sever.openTime, GameMessage.GetLang("AREAKEY"));
					}
					string serExtention = GameMessage.GetLang("ServerMaintaining", stime);
					BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(serExtention, null);//"维护中");

				}
				else
				{
					BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("$maintenance"), null);//"维护中");
				}				
				return;
			}
			if (!isthirdPlatformRetrun)
			{
				BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("sdkHadNotReturn"), null);//"sdk返回后才可重新登陆"
				return;
			}
			Singleton<LoginMgr>.Instance.LoginSever(serverID);
			// Statistics line fields, separated by semicolons: 4, the platform user ID, the
			// LoginMgr user ID, the server ID and the server name.
			string content = string.Format("4;{0};{1};{2};{3}", Singleton<Account_ThirdPlatform>.Instance.UserID, Singleton<LoginMgr>.Instance.userId, serverID, sever.name);
			PluginSingleton<ThirdPlatformMgr>.Instance.statisticalInterface(content);
			DoClose();
		}
		catch
		{
			this.ReLogin();
		}
	}

	//选服后，返回UI显示
	public void ShowSelectSever(ServerInfo sever)
	{
		userName.text = Singleton<Account_MJ>.Instance.MJUser;
		// The default text is the number and name separated by spaces. The short form formats the
		// ID instead, subtracting 1000 from IDs over 1000, so 1005 shows as 5 and 1000 stays 1000.
		serverName.text = (sever.number+"       "+sever.name);
		if (PluginSingleton<VersionMgr>.Instance.severNumberShowInShortType)
        {
			serverName.text = string.Format(GameMessage.GetLang("SERVER_NAME"),(sever.id > 1000?sever.id-1000:sever.id));
		}
		recommend.text = SeverListWindow.GetServerLoadStateDesc(sever.load);
		// Stored for ConfirmLoginSever; the label and this ID are updated together.
		serverID = sever.id;
	}

	void OnReceiverLoginResult(CrystalNetClient.NetworkPacket _msg)
	{

		// The packet body is not read; the login result only triggers a rebuild of the account
		// list.
		RefreshUserList();
	}

	public void OnGetFacebookIDCallBack(object[] _objs)
	{
		ConfirmLoginSever();
	}

	/// <summary>
	/// 用户切换组
	/// </summary>
	public class UIUserGroup : UIGroup
	{
		public UILabelEx userName;
		public UIButton clearAccount;

		/// <summary>
		/// groupButton is an event trigger added to the row root if missing; the label and clear
		/// button are found under that root.
		/// </summary>
		public override void InitGroup(GameObject _parent)
		{
			base.InitGroup(_parent);
			groupButton = _parent.AddMissingComponent<UIEventTrigger>();
			userName = _parent.GetChildControl<UILabelEx>("Lbl_Content");
			clearAccount = _parent.GetChildControl<UIButton>("Btn_Clear");
		}


		/// <summary>
		/// Each call replaces the click handlers, which capture _name. Rows with _useClose show the
		/// delete button and select the account on click. Other rows hide the button and start a
		/// relogin, though their delete handler is still set.
		/// </summary>
		public void SetGroupValue(string _name, bool _useClose)
		{
			parent.SetActive(true);
			userName.text = _name;
			clearAccount.gameObject.SetActive(_useClose);

			EventDelegate.Set(clearAccount.onClick, () =>
			{
				GameLoginWindow.instance.DeleteUser(_name);
			});

			//是否有关闭按钮
			if (_useClose)
			{
				EventDelegate.Set(groupButton.onClick, () =>
				{
					GameLoginWindow.instance.SelectUser(_name);
				});
			}
			else
			{
				EventDelegate.Set(groupButton.onClick, () =>
				{
					GameLoginWindow.instance.ReLogin();
				});
			}
		}
	}
}
