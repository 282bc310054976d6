/*
 * Runs the client login flow from account token to entering the game. Init registers the network
 * and broadcast handlers, and Clear removes them. StartLogin wipes cached player state and opens a
 * login window. Login asks the account logic for a token, which arrives in GetToken and triggers a
 * server-list request. The list reply fills serverList and serverPages, recomputes the preferred
 * servers in last and preselects one. LoginSever connects the game session to the chosen server,
 * and EnterGameResult handles the server's answer. userId, userName, sessionCode and selectServer
 * are shared by these steps and must be set before EnterGame is called.
 */
using CrystalNetClient;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginMgr : Singleton<LoginMgr>
{
	/// <summary>
	/// LocalSave key holding the recently used server ids as a comma-separated string, oldest
	/// first.
	/// </summary>
	public const string LocalKey_LastServerId = "LastServerId";

	/// <summary>
	/// Picks the path Login takes. ReLogin is used once and then reset to Normal. EnterGameResult
	/// sets it to ReLogin on an LR_ReAuth result.
	/// </summary>
	public LoginStyle loginStyle;

	public long userId;

	/// <summary>
	/// Token delivered by the account logic through GetToken and sent with the enter-game request.
	/// It is reset to empty whenever credentials are cleared.
	/// </summary>
	private string sessionCode = string.Empty;

	public string userName = string.Empty;

	public int newestServerId;

	public int selectServer;

	/// <summary>
	/// Raw recommended-id string from the last server-list reply, with ids separated by ';'. While
	/// it is null, GetRecommentServerId returns null.
	/// </summary>
	private string recommentServerList;

	public const string KEY_COPYRIGHT_Jajp = "JP_COPYRIGHT_SHOWED";

	public const string KEY_COPYRIGHT_KOKR = "KOKR_COPYRIGHT_SHOWED";

	/// <summary>
	/// Maximum number of servers per page. For example, 23 listed servers give pages of 10, 10 and
	/// 3.
	/// </summary>
	public const int PAGE_COUNT = 10;

	public List<List<ServerInfo>> serverPages = new List<List<ServerInfo>>();

	/// <summary>
	/// Server id to display data, rebuilt from scratch by each server-list handler.
	/// </summary>
	public Dictionary<int, ServerInfo> serverList = new Dictionary<int, ServerInfo>();

	/// <summary>
	/// Server ids in preferred order, built by ResetLastLoginServer. The first entry is the server
	/// preselected in the login window.
	/// </summary>
	public List<int> last = new List<int>();

	/// <summary>
	/// Indexes serverList directly, so it throws KeyNotFoundException while selectServer is not in
	/// the list. GetServerInfo() returns null instead.
	/// </summary>
	public string serverName
	{
		get
		{
			return this.serverList[this.selectServer].name;
		}
	}

	/// <summary>
	/// Must run before any login so that the kick, enter-game, server-list and account-remove
	/// replies reach this class. On the Korean third-party path the server-list and account-remove
	/// handlers are not registered; the SDK config "9" is requested instead.
	/// </summary>
	public void Init()
	{
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(1, 0x51, new ProtolHandler.NetMessageHandler(this.OnKickout), true);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 0, new ProtolHandler.NetMessageHandler(this.EnterGameResult), true);
		if (PluginSingleton<VersionMgr>.Instance.thirdplatformserverlist && PluginSingleton<ThirdPlatformMgr>.Instance.thirdPlatformAccessType == ThirdPlatformAccessType.THIRDPLATFORM_ACCESS_VALNONEX_KOREA)
		{
			PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("9");
		}
		else
		{
			PluginSingleton<ProtolHandler>.Instance.RegisterHandler(241, 0, new ProtolHandler.NetMessageHandler(this.OnGetSeverListResult), true);
			if (PluginSingleton<VersionMgr>.Instance.fastLogin && PluginSingleton<ThirdPlatformMgr>.Instance.thirdPlatformAccessType == ThirdPlatformAccessType.THIRDPLATFORM_ACCESS_GLOBAL_FULI)
			{
				PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("12");
			}
			PluginSingleton<ProtolHandler>.Instance.RegisterHandler(241, 0x53, new ProtolHandler.NetMessageHandler(this.OnAccount), true);
		}
		// Lets a third-party broadcast rebuild the server list from ThirdServerListMgr.
		WinMsg.RegisterMsg(WinMsgType.GetSeverListFromThirdPlatForm, new BroadcastCallBack(this.OnGetSeverListFromThirdPlatForm));
	}

	/// <summary>
	/// Removes each handler Init can register, including the two Init skips on the Korean
	/// third-party path.
	/// </summary>
	public void Clear()
	{
		WinMsg.UnregisterMsg(WinMsgType.GetSeverListFromThirdPlatForm, new BroadcastCallBack(this.OnGetSeverListFromThirdPlatForm));
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(1, 0x51, new ProtolHandler.NetMessageHandler(this.OnKickout));
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 0, new ProtolHandler.NetMessageHandler(this.EnterGameResult));
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(241, 0, new ProtolHandler.NetMessageHandler(this.OnGetSeverListResult));
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(241, 0x53, new ProtolHandler.NetMessageHandler(this.OnAccount));
	}

	public string GetSessionCode()
	{
		return this.sessionCode;
	}

	/// <summary>
	/// Player cache and game session are cleared before a login window opens, so nothing from the
	/// previous account remains when the new token arrives.
	/// </summary>
	public void StartLogin()
	{
		this.ClearPlayerCache();
		Launch.session.Logout();
		if (!PluginSingleton<VersionMgr>.Instance.closeYunvaVoice && PluginSingleton<ThirdPlatformMgr>.Instance.IsCurrentRegion(ThirdPlatformAccessType.THIRDPLATFORM_ACCESS_YUNVA))
		{
			PluginSingleton<YunVaLogicMgr>.Instance.Clear();
		}
		if (PluginSingleton<VersionMgr>.Instance.fastLogin)
		{
			bool @bool = LocalSave.GetBool("JP_COPYRIGHT_SHOWED");
			BaseWindowWrapper<JpGameLoginWindow>.Open();
			if (!@bool)
			{
				BaseWindowWrapper<RightProtectWindow>.Open();
			}
		}
		else
		{
			BaseWindowWrapper<GameLoginWindow>.Open();
		}
		this.Login();
	}

	/// <summary>
	/// Both branches deliver their result to GetToken. Any login style other than Normal or ReLogin
	/// does nothing.
	/// </summary>
	public void Login()
	{
		if (this.loginStyle == LoginStyle.Normal)
		{
			LocalSave.SetBool("ThirdPlatform_NeedReLogin", false);
			Singleton<AccountMgr>.Instance.AccountLogic.StartLogin(new Action<string, long, string>(this.GetToken));
		}
		else if (this.loginStyle == LoginStyle.ReLogin)
		{
			Singleton<AccountMgr>.Instance.AccountLogic.ReLogin(new Action<string, long, string>(this.GetToken));
			this.loginStyle = LoginStyle.Normal;
		}
	}

	/// <summary>
	/// If the login window was clicked, relogin is handed to the SDK. Otherwise credentials are
	/// cleared and the window's third-party-return flag is reset before a new token is requested.
	/// </summary>
	public void ReLogin()
	{
		if (BaseWindowWrapper<GameLoginWindow>.instance.isGameLoginWindowClick)
		{
			PluginSingleton<ThirdPlatformMgr>.Instance.processSDKReLogin(1);
		}
		else
		{
			BaseWindowWrapper<GameLoginWindow>.instance.isthirdPlatformRetrun = false;
			this.userId = 0L;
			this.userName = string.Empty;
			this.sessionCode = string.Empty;
			Singleton<AccountMgr>.Instance.AccountLogic.ReLogin(new Action<string, long, string>(this.GetToken));
		}
	}

	/// <summary>
	/// Clears credentials before the third-party account runs its second token check.
	/// </summary>
	public void ReloginSecondCheck()
	{
		this.userId = 0L;
		this.userName = string.Empty;
		this.sessionCode = string.Empty;
		Singleton<Account_ThirdPlatform>.Instance.DoGetTokenSecondCheck();
	}

	/// <summary>
	/// When Facebook is enabled, the bind info and its check flag are also dropped, so they are
	/// fetched again for the next account.
	/// </summary>
	public void ClearLoginCache()
	{
		this.userId = 0L;
		this.userName = string.Empty;
		this.sessionCode = string.Empty;
		if (PluginSingleton<VersionMgr>.Instance.enFaceBook)
		{
			PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo = null;
			PluginSingleton<PlayerInforMgr>.Instance.isCheckBindStatue = false;
		}
	}

	public void Logout()
	{
		Singleton<AccountMgr>.Instance.AccountLogic.Logout();
	}

	/// <summary>
	/// Routes to whichever login window StartLogin opened for the current fastLogin setting.
	/// </summary>
	public void ShowSelectSever(ServerInfo _sever)
	{
		if (PluginSingleton<VersionMgr>.Instance.fastLogin)
		{
			BaseWindowWrapper<JpGameLoginWindow>.instance.ShowSelectSever(_sever);
		}
		else
		{
			BaseWindowWrapper<GameLoginWindow>.instance.ShowSelectSever(_sever);
		}
	}

	/// <summary>
	/// Callback from the account logic. The server-list request goes out before the credentials are
	/// stored; its reply is handled asynchronously by OnGetSeverListResult.
	/// </summary>
	private void GetToken(string user, long uid, string token)
	{
		this.Send_RequireSeverList();
		this.userId = uid;
		this.userName = user;
		this.sessionCode = token;
		BaseWindowWrapper<GameLoginWindow>.instance.isthirdPlatformRetrun = true;
		if (PluginSingleton<VersionMgr>.Instance.notice_BeforeGame.HasNotice)
		{
			bool @bool = LocalSave.GetBool("JP_COPYRIGHT_SHOWED");
			if (@bool || !PluginSingleton<VersionMgr>.Instance.fastLogin)
			{
				BaseWindowWrapper<NoticeWindow>.instance.OpenWnd(SysNoticeType.NoticeOfBeforGame);
			}
		}
	}

	/// <summary>
	/// Drops queued packets and hooks the socket-error prompt and the dynamic-key send before
	/// connecting. The serverList lookup throws for an unknown id after both hooks have been added.
	/// </summary>
	public void LoginSever(int _id)
	{
		Launch.session.ClearSendPackage();
		List<EventDelegate> socketErrorList = Launch.session.onSocketError;
		EventDelegate.Add(socketErrorList, new EventDelegate.Callback(LoginMgr.OnLoginSocketError), true);
		EventDelegate.Add(Launch.session.onConnectCallback, new EventDelegate.Callback(Singleton<ClientVersionMgr>.Instance.SendDynamicKey));
		ServerInfo serverInfo = this.serverList[_id];
		Launch.session.domainName = serverInfo.ip;
		Launch.session.port = serverInfo.port;
		Launch.session.Connect(serverInfo.ip, serverInfo.port);
		// selectServer is only updated after Connect is called. The voice login below reads it
		// together with the stored user id and name.
		this.selectServer = _id;
		PluginSingleton<PlayerInforMgr>.Instance.selectServer = _id;
		if (!PluginSingleton<VersionMgr>.Instance.closeYunvaVoice && PluginSingleton<ThirdPlatformMgr>.Instance.IsCurrentRegion(ThirdPlatformAccessType.THIRDPLATFORM_ACCESS_YUNVA))
		{
			PluginSingleton<YunVaLogicMgr>.Instance.Login(this.userId, this.userName, this.selectServer, null);
		}
	}

	/// <summary>
	/// Connects to an explicit host and port without using serverList, so _id need not be a listed
	/// server. Once connected, it sends a debug login built from the DebugNet values.
	/// </summary>
	public void DebugLoginSever(string Force_ServerIP, string Force_ServerPort, int _id)
	{
		List<EventDelegate> socketErrorList = Launch.session.onSocketError;
		EventDelegate.Add(socketErrorList, new EventDelegate.Callback(LoginMgr.OnDebugLoginSocketError), true);
		EventDelegate.Add(Launch.session.onConnectCallback, delegate
		{
			Launch.session.Send(c2g.make_C0153_DebugLogin.Make(DebugNet.Force_UserName, DebugNet.Force_Pid, DebugNet.Force_LoginPsw, string.Empty));
		}, true);
		Launch.session.domainName = Force_ServerIP;
		Launch.session.port = Force_ServerPort;
		Launch.session.Connect(Force_ServerIP, Force_ServerPort);
		this.selectServer = _id;
		PluginSingleton<PlayerInforMgr>.Instance.selectServer = _id;
	}

	/// <summary>
	/// Returns null when the selected id is not in the current list.
	/// </summary>
	public ServerInfo GetServerInfo()
	{
		ServerInfo result = null;
		this.serverList.TryGetValue(this.selectServer, out result);
		return result;
	}

	/// <summary>
	/// Sent on the account session; the reply is handled by OnAccount.
	/// </summary>
	public void AccountRemove()
	{
		string deviceUniqueIdentifier = PluginSingleton<ThirdPlatformMgr>.Instance.GetDeviceUniqueIdentifier();
		Launch.MJSession.Send(c2a.make_Af153_AccountRemove.Make(deviceUniqueIdentifier, Singleton<Account_FastLogin>.Instance.GetPlatformName()));
	}

	public ServerInfo GetServerInfo(int id)
	{
		ServerInfo result = null;
		this.serverList.TryGetValue(id, out result);
		return result;
	}

	/// <summary>
	/// Runs on the first successful entry. It stores the server as last used, which also logs out
	/// the account session, and then asks for the protocol version check and the role list.
	/// </summary>
	private void OnEnter()
	{
		this.SaveLastLogin(this.selectServer);
		Singleton<ClientVersionMgr>.Instance.Send_CheckProtoVersion();
		PluginSingleton<PlayerInforMgr>.Instance.Send_RequireRoleList();
	}

	/// <summary>
	/// Resets per-player state across managers, including the session encryption code. It
	/// broadcasts RemoveCache so other listeners can drop their own data.
	/// </summary>
	private void ClearPlayerCache()
	{
		PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo = new GuardianInfo();
		CardTeamMgr.unlockCheer.Clear();
		Singleton<WorldBossMgr>.Instance.Reset();
		Singleton<SkyArenaMgr>.Instance.initWinNum = false;
		CardStarLang.InitWin = false;
		PluginSingleton<PlayerInforMgr>.Instance.playerInfo = new PlayerInfo();
		Session.encryptCopde = 0;
		PluginSingleton<GuildMgr>.Instance.guildInfo = new GuildInfo();
		Singleton<ChatMgr>.Instance.ClearChatData();
		PluginSingleton<GuildTDMgr>.Instance.ClearPlayerCache();
		Singleton<GameGuideMgr>.Instance.SetGuideData(0, string.Empty, string.Empty);
		PluginSingleton<FriendMercenaryMgr>.Instance.rewardList.Clear();
		WinMsg.SendMsg(WinMsgType.RemoveCache, new object[0]);
		if (!PluginSingleton<VersionMgr>.Instance.closeYunvaVoice && PluginSingleton<VersionMgr>.Instance.suppportVoice)
		{
			PluginSingleton<YunVaLogicMgr>.Instance.Clear();
		}
		PluginSingleton<GuardianMgr>.Instance.ClearCached();
		PluginSingleton<MazeMgr>.Instance.ClearCached();
	}

	/// <summary>
	/// Shows the localized kick reason; confirming the prompt quits the application.
	/// </summary>
	private void OnKickout(NetworkPacket _msg)
	{
		c2g.S_Kickout.data packetData = _msg.GetPacketData<c2g.S_Kickout.data>();
		BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(packetData.ko.ToString()), new EventDelegate.Callback(Application.Quit), null, false);
	}

	/// <summary>
	/// On success the account is logged in again and a confirmation is shown. Otherwise the error
	/// enum name is used as the message key.
	/// </summary>
	private void OnAccount(NetworkPacket _msg)
	{
		c2a.R_AccountRemove.data packetData = _msg.GetPacketData<c2a.R_AccountRemove.data>();
		if (packetData.ret != core.ProtoEnum.GeneralErrorResult.GE_Result)
		{
			GameMessage.ShowMessage(packetData.ret.ToString(), new object[0]);
		}
		else
		{
			this.ReLogin();
			GameMessage.ShowMessage("ClearUserInfo", new object[0]);
		}
	}

	/// <summary>
	/// All socket-error handlers are removed first, including the prompt added by LoginSever.
	/// </summary>
	private void EnterGameResult(NetworkPacket _msg)
	{
		c2g.S_EnterGame.data packetData = _msg.GetPacketData<c2g.S_EnterGame.data>();
		Launch.session.onSocketError.Clear();
		switch (packetData.result)
		{
		case core.ProtoEnum.LoginResult.LR_Success:
			// With packets waiting in the session, they are flushed via EnterGamePackage. A player
			// already loaded then also requests the language setting. With nothing waiting,
			// OnEnter runs only if no player is loaded yet.
			if (Launch.session.WaitCount > 0)
			{
				Launch.session.EnterGamePackage();
				if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id != 0L && PluginSingleton<VersionMgr>.Instance.useTimestampCheck)
				{
					PluginSingleton<GameSettingMgr>.Instance.SendRequestClientData(GameSettingMgr.eGameSetting.egs_lang);
				}
			}
			else if (PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id == 0L)
			{
				this.OnEnter();
			}
			break;
		// Shows the queue position; the cancel button ends reconnect retries.
		case core.ProtoEnum.LoginResult.LR_Queued:
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("QueueNumber", new object[]
			{
				packetData.enterLevel
			}), string.Empty, "$CacelLogin", null, new EventDelegate.Callback(PluginSingleton<ReConnectTimer>.Instance.EndRetry), false);
			break;
		// Any other result drops queued packets and credentials. LR_ReAuth also makes the next
		// Login take the ReLogin path.
		default:
			Launch.session.ClearSendPackage();
			this.ClearLoginCache();
			if (packetData.result == core.ProtoEnum.LoginResult.LR_ReAuth)
			{
				Singleton<Account_ThirdPlatform>.Instance.reLoginStyle = 1;
				this.loginStyle = LoginStyle.ReLogin;
			}
			BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(packetData.result.ToString()), new EventDelegate.Callback(PluginSingleton<ReConnectTimer>.Instance.EndRetry), null, false);
			break;
		}
	}

	/// <summary>
	/// Servers are sorted by ascending id, so newestServerId ends as the highest accepted id. In
	/// Korean id mode, KaKao keeps ids of 1000 and above and other logins keep ids below 1000, and
	/// neither fills serverPages. For example, ids 5, 1002 and 1003 with KaKao give serverList
	/// {1002, 1003} and newestServerId 1003.
	/// </summary>
	private void OnGetSeverListResult(NetworkPacket _msg)
	{
		DebugLog.AddLog("OnGetSeverListResult");
		c2a.R_ServerList.data packetData = _msg.GetPacketData<c2a.R_ServerList.data>();
		packetData.servers.Sort(new Comparison<core.ServerInfo.data>(this.Compare));
		this.serverList.Clear();
		this.newestServerId = 0;
		this.serverPages.Clear();
		List<ServerInfo> list = new List<ServerInfo>();
		foreach (core.ServerInfo.data current in packetData.servers)
		{
			ServerInfo serverInfo = new ServerInfo();
			if (PluginSingleton<VersionMgr>.Instance.krServerIDShowType)
			{
				if (PluginSingleton<VersionMgr>.Instance.krKaKao)
				{
					if (current.id >= 1000)
					{
						serverInfo.SetData(current);
						this.serverList[serverInfo.id] = serverInfo;
						this.newestServerId = serverInfo.id;
					}
				}
				else if (current.id < 1000)
				{
					serverInfo.SetData(current);
					this.serverList[serverInfo.id] = serverInfo;
					this.newestServerId = serverInfo.id;
				}
			}
			else
			{
				serverInfo.SetData(current);
				this.serverList[serverInfo.id] = serverInfo;
				this.newestServerId = serverInfo.id;
				list.Add(serverInfo);
				if (list.Count >= PAGE_COUNT)
				{
					this.serverPages.Add(new List<ServerInfo>(list));
					list.Clear();
				}
			}
		}
		// Flushes the final partial page.
		if (list.Count > 0)
		{
			this.serverPages.Add(new List<ServerInfo>(list));
			list.Clear();
		}
		this.recommentServerList = packetData.recommendServerIDs;
		this.ResetLastLoginServer();
		// In list-test mode, the list just built is replaced by the third-party list, optionally
		// initialized first from the localized text.
		if (PluginSingleton<VersionMgr>.Instance.thirdplatformserverlisttest)
		{
			string lang = GameMessage.GetLang("entestserverList");
			if (!string.IsNullOrEmpty(lang))
			{
				PluginSingleton<ThirdServerListMgr>.Instance.Init(lang);
			}
			Singleton<LoginMgr>.Instance.GetSeverListFromThirdPlatForm();
		}
	}

	/// <summary>
	/// Rebuilds serverList and serverPages from ThirdServerListMgr, keyed by each entry's own id. A
	/// repeated id makes Dictionary.Add throw. newestServerId becomes the last id enumerated, not
	/// necessarily the highest.
	/// </summary>
	public void GetSeverListFromThirdPlatForm()
	{
		DebugLog.AddLog("OnGetSeverListResult");
		this.serverList.Clear();
		this.newestServerId = 0;
		ICollection keys = PluginSingleton<ThirdServerListMgr>.Instance.crystalServerList.Keys;
		this.serverPages.Clear();
		List<ServerInfo> list = new List<ServerInfo>();
		foreach (int current in keys)
		{
			int num = PluginSingleton<ThirdServerListMgr>.Instance.crystalServerList[current].id;
			ServerInfo serverInfo = PluginSingleton<ThirdServerListMgr>.Instance.crystalServerList[current];
			// Overrides status and load on the shared ServerInfo objects themselves, so
			// ThirdServerListMgr's entries change too.
			if (PluginSingleton<VersionMgr>.Instance.thirdplatformserverlist && DebugBasic.forceShowServer)
			{
				serverInfo.status = ServerStatus.ServerStatusLoadNormal;
				serverInfo.load = ServerLoadState.Smooth;
			}
			this.newestServerId = num;
			this.serverList.Add(num, serverInfo);
			list.Add(serverInfo);
			if (list.Count >= PAGE_COUNT)
			{
				this.serverPages.Add(new List<ServerInfo>(list));
				list.Clear();
			}
		}
		if (list.Count > 0)
		{
			this.serverPages.Add(new List<ServerInfo>(list));
			list.Clear();
		}
		this.ResetLastLoginServer();
	}

	/// <summary>
	/// Orders server records by ascending id.
	/// </summary>
	private int Compare(core.ServerInfo.data t1, core.ServerInfo.data t2)
	{
		return t1.id.CompareTo(t2.id);
	}

	/// <summary>
	/// For "3; 7;x;12", this parses 3, 7, 0 and 12 and skips the 0. It keeps only ids present in
	/// serverList whose status is LoadNormal or LoadNew.
	/// </summary>
	public List<int> GetRecommentServerId()
	{
		string text = this.recommentServerList;
		if (text == null)
		{
			return null;
		}
		List<int> list = new List<int>();
		string[] array = text.Trim().Split(new char[]
		{
			';'
		});
		string[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			string s = array2[i];
			int num = 0;
			int.TryParse(s.Trim(), out num);
			if (num != 0)
			{
				ServerInfo serverInfo = this.GetServerInfo(num);
				if (serverInfo != null)
				{
					if (serverInfo.status == ServerStatus.ServerStatusLoadNormal || serverInfo.status == ServerStatus.ServerStatusLoadNew)
					{
						list.Add(num);
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Returns saved ids oldest first. With nothing saved, it returns newestServerId, or the
	/// recommended ids reversed when there are any. For example, recommended [3, 7, 12] gives [12,
	/// 7, 3]. In third-platform list mode, the recommendations come from ThirdServerListMgr
	/// instead.
	/// </summary>
	private List<int> GetLastLoginServerIdList()
	{
		string @string = LocalSave.GetString("LastServerId");
		List<int> list = new List<int>();
		List<int> recommentServerId = this.GetRecommentServerId();
		if (!string.IsNullOrEmpty(@string))
		{
			string[] array = @string.Split(new char[]
			{
				','
			});
			for (int i = 0; i < array.Length; i++)
			{
				string s = array[i];
				list.Add(int.Parse(s));
			}
		}
		else
		{
			list.Add(this.newestServerId);
		}
		if (PluginSingleton<VersionMgr>.Instance.thirdplatformserverlist)
		{
			recommentServerId = PluginSingleton<ThirdServerListMgr>.Instance.enRecommentLast;
		}
		if (string.IsNullOrEmpty(@string) && recommentServerId.Count != 0)
		{
			list.Clear();
			for (int j = recommentServerId.Count - 1; j >= 0; j--)
			{
				list.Add(recommentServerId[j]);
			}
		}
		return list;
	}

	private void OnGetSeverListFromThirdPlatForm(object[] _objs)
	{
		Singleton<LoginMgr>.Instance.GetSeverListFromThirdPlatForm();
	}

	/// <summary>
	/// An id already present is moved to the end without trimming. A new id is appended and the
	/// oldest is dropped past two entries. For example, "4,9" plus 12 gives "9,12", and "4,9" plus
	/// 4 gives "9,4". The account session is logged out after saving.
	/// </summary>
	public void SaveLastLogin(int _id)
	{
		List<int> list = this.GetLastLoginServerIdList();
		if (list.Contains(_id))
		{
			list.Remove(_id);
			list.Add(_id);
		}
		else
		{
			list.Add(_id);
			if (list.Count > 2)
			{
				list.RemoveAt(0);
			}
		}
		List<string> list2 = new List<string>();
		for (int i = 0; i < list.Count; i++)
		{
			list2.Add(list[i].ToString());
		}
		LocalSave.SetString("LastServerId", string.Join(",", list2.ToArray()));
		Launch.MJSession.Logout();
	}

	/// <summary>
	/// Saved ids found in serverList are inserted at the front, so the most recent comes first;
	/// "9,12" gives last = [12, 9].
	/// </summary>
	private void ResetLastLoginServer()
	{
		this.last.Clear();
		List<int> lastLoginServerIdList = this.GetLastLoginServerIdList();
		foreach (int current in lastLoginServerIdList)
		{
			if (this.serverList.ContainsKey(current))
			{
				this.last.Insert(0, current);
			}
		}
		// Collects every listed id, reversed from dictionary enumeration order.
		List<int> list = new List<int>();
		if (this.serverList.Count > 0)
		{
			foreach (ServerInfo current2 in this.serverList.Values)
			{
				list.Insert(0, current2.id);
			}
		}
		// With fewer than two usable saved ids, the full id list is appended twice.
		if (this.last.Count < 2)
		{
			this.last.AddRange(list);
			this.last.AddRange(list);
		}
		// Preselects last[0] only while the login stage is active.
		if (Singleton<StageMgr>.Instance.GameScene == GameStage.Login && this.last.Count >= 1)
		{
			this.ShowSelectSever(this.serverList[this.last[0]]);
		}
	}

	/// <summary>
	/// Sent on the game session with selectServer as the target; the reply arrives in
	/// EnterGameResult.
	/// </summary>
	public void Send_RequireEnterGame(string _username, long _uid, string _sessionCode, string _denvo, string _os, string _platform, string _version, string _device)
	{
		string version = Config.GetConfig("Config").version;
		Launch.session.Send(c2g.make_C0200_EnterGame.Make(_username, _uid, _sessionCode, _denvo, _os, _platform, version, _device, this.selectServer));
	}

	/// <summary>
	/// Requires GetToken and LoginSever to have run so that the credentials and selectServer are
	/// set.
	/// </summary>
	public void EnterGame()
	{
		this.Send_RequireEnterGame(this.userName, this.userId, this.sessionCode, PluginSingleton<ThirdPlatformMgr>.Instance.GetDeviceUniqueIdentifier(), SystemInfo.operatingSystem, PluginSingleton<ThirdPlatformMgr>.Instance.GetCurThirdPlatformType().ToString(), Config.GetConfig("Config").version, PluginSingleton<ThirdPlatformMgr>.Instance.GetDeviceName());
	}

	/// <summary>
	/// Sent on the account session; the reply goes to OnGetSeverListResult when that handler is
	/// registered.
	/// </summary>
	public void Send_RequireSeverList()
	{
		Launch.MJSession.Send(c2a.make_Af100_ServerList.Make());
	}

	/// <summary>
	/// The account name is the saved "TestAcount" string followed by the device identifier.
	/// </summary>
	public void Send_AccountMoveIn(string _password)
	{
		string deviceUniqueIdentifier = PluginSingleton<ThirdPlatformMgr>.Instance.GetDeviceUniqueIdentifier();
		Launch.MJSession.Send(c2a.make_Af152_AccountMoveIn.Make(LocalSave.GetString("TestAcount") + deviceUniqueIdentifier, _password));
	}

	public string GetServerName(int serverId)
	{
		if (!this.serverList.ContainsKey(serverId))
		{
			return string.Empty;
		}
		return this.serverList[serverId].name;
	}

	public string GetServerNumber(int serverId)
	{
		if (!this.serverList.ContainsKey(serverId))
		{
			return string.Empty;
		}
		return this.serverList[serverId].number;
	}

	/// <summary>
	/// Returns "number name", or an empty string for an unknown id, like the two lookups above.
	/// </summary>
	public string GetIdAndServerName(int serverId)
	{
		if (!this.serverList.ContainsKey(serverId))
		{
			return string.Empty;
		}
		return this.serverList[serverId].number + " " + this.serverList[serverId].name;
	}

	/// <summary>
	/// Shows the connection-failure prompt; confirming it ends reconnect retries.
	/// </summary>
	private static void OnLoginSocketError()
	{
		BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ConnectServerAbnormal"), new EventDelegate.Callback(PluginSingleton<ReConnectTimer>.Instance.EndRetry), null, false);
	}

	private static void OnDebugLoginSocketError()
	{
		BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ConnectServerAbnormal"), new EventDelegate.Callback(PluginSingleton<ReConnectTimer>.Instance.EndRetry), null, false);
	}
}
