/*
 * Logs in through the third-party platform SDK. DoGetToken subscribes OnThirdPlatformCheck to the
 * SDK login event and asks the SDK for a fresh login or a re-login. When the token arrives, it is
 * sent as the auth code, either at once or after a coroutine fetches the client ip and country.
 * The persisted LocalKey_NeedReLogin flag chooses the SDK path: ReLogin, Logout and mid-game SDK
 * logouts set it, and receiving a token clears it. A success reply stores the uid and session and
 * calls the stored callback. A mid-game SDK logout sends a logout and returns to the login stage
 * when the (1, 82) reply arrives.
 */
using CrystalNetClient;
using c2a;
using core;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using LoginResult = core.ProtoEnum.LoginResult;
using KickOutType = core.ProtoEnum.KickOutType;
using c2g;

public partial class Account_ThirdPlatform : Singleton<Account_ThirdPlatform>, IAccount {
    #region Private
    #region Const
    /// <summary>
    /// Persisted flag read by DoGetToken: true uses the SDK re-login path, false a fresh SDK login.
    /// </summary>
    public const string LocalKey_NeedReLogin = "ThirdPlatform_NeedReLogin";
    #endregion
    #endregion
    #region Public
    /// <summary>
    /// Passed to processSDKReLogin; it is reset to 0 whenever an SDK logout happens mid-game.
    /// </summary>
    public int reLoginStyle;
    public long UserID { get; set; }
    public string Token { get; set; }
    public string SessionCode { get; set; }
    #endregion
}

public partial class Account_ThirdPlatform : Singleton<Account_ThirdPlatform> {
    #region Mono/Unity API
    /// <summary>
    /// 初始化入口
    /// </summary>
    public void Init() {
        // Clear must remove this subscription; otherwise a logout event keeps reaching this
        // instance.
        PluginSingleton<ThirdPlatformMgr>.Instance.userLogoutCallBack += OnThirdPlatformLogout;
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(241, 80, OnReceiverLoginResult, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(241, 81, OnServerKickOut, true);
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void Clear() {
        PluginSingleton<ThirdPlatformMgr>.Instance.userLogoutCallBack -= OnThirdPlatformLogout;
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(241, 80, OnReceiverLoginResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(241, 81, OnServerKickOut);
    }
    #endregion

    #region Method

    #region 界面引导和数据发送

    /// <summary>
    /// 已经获取到Token
    /// </summary>
    private void OnThirdPlatformCheck(string _strTokenKey) {
        DebugLog.AddLog(string.Format("Account_ThirdPlatform.OnThirdPlatformCheck: {0}", _strTokenKey));
        Token = _strTokenKey;
        // When the switch is on, the login is sent later by the coroutine; otherwise it is sent
        // now with an empty ip and country.
        if (PluginSingleton<VersionMgr>.Instance.enUrlDownLoadIpAndCountry) {
            string shortUrl = GameMessage.GetLang("GetIPAndCountryURL");
            CoDelegator.Instance.StartCoroutine(LoadAndSendIpCountry(shortUrl));
        }
        else {
            Send_LoginMessage(PluginSingleton<ThirdPlatformMgr>.Instance.GetCurThirdPlatformName(),
                            PluginSingleton<ThirdPlatformMgr>.Instance.GetCurThirdPlatformChargeName(),
                                        Token, string.Empty, string.Empty);
        }
        // The subscription is dropped after the first token, so each subscription made by
        // DoGetToken or DoGetTokenSecondCheck leads to one login send.
        PluginSingleton<ThirdPlatformMgr>.Instance.userLoginCallBack -= OnThirdPlatformCheck;
        // Cleared so the next DoGetToken does a fresh SDK login, unless something sets the flag
        // again.
        LocalSave.SetBool(LocalKey_NeedReLogin, false);
    }

    public void OnThirdPlatformLogout() {
        // During the tutorial stage, the tutorial state is cleared and the jump message is sent
        // before logging out.
        if (Singleton<DungeonMgr>.Instance.CurDungeon != null && Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.TutorialStage) {
            Singleton<TeachMgr>.Instance.Clear();
            Send.SendMsg(SendType.TutorialStage_OnJump);
        }

        // 如果已经在登陆界面或登录大厅界面了, 不需要断开链接再登录了
        if (Singleton<StageMgr>.Instance.GameScene != GameStage.Login && Singleton<StageMgr>.Instance.GameScene != GameStage.StageLobby) {
            // Mid-game: the re-login flag is set, and a one-shot (1, 82) handler is registered
            // before the logout is sent, so it is in place when the reply comes.
            LocalSave.SetBool(LocalKey_NeedReLogin, true);
            Singleton<Account_ThirdPlatform>.Instance.reLoginStyle = 0;
            Singleton<LoginMgr>.Instance.loginStyle = LoginStyle.Fast;
            PluginSingleton<ProtolHandler>.Instance.RegisterHandler(1, 82, OnGoBackToLoginWnd, false);
            Launch.session.Send(make_C0152_Logout.Make());
        }
        else {
            // Already on a login screen: only the login cache is cleared, with no logout round
            // trip.
            Singleton<LoginMgr>.Instance.ClearLoginCache();
        }
    }

    private void OnGoBackToLoginWnd(NetworkPacket _msg) {
        // The handler removes itself, so it runs once for each logout.
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(1, 82, OnGoBackToLoginWnd);
        Singleton<Account_ThirdPlatform>.Instance.reLoginStyle = 0;
        Singleton<LoginMgr>.Instance.loginStyle = LoginStyle.Fast;
        // Player id and world boss state are reset before the login stage loads.
        PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id = 0;
        Singleton<WorldBossMgr>.Instance.InspiringTime = 0;
        Singleton<LoginMgr>.Instance.ClearLoginCache();
        Singleton<StageMgr>.Instance.LoadStage(GameStage.Login);
    }

    /// <summary>
    /// 切换账号
    /// </summary>
    public void OnThirdPlatformSwitchLogin() {
        // Only prompts; confirming hands off to the SDK's exit-game process.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("GameSwitchLogin"), PluginSingleton<ThirdPlatformMgr>.Instance.processExitGame);
    }

    /// <summary>
    /// 获取玩家Token
    /// </summary>
    private void DoGetToken() {
        DebugLog.AddLog("Account_ThirdPlatform.DoGetToken");
        PluginSingleton<ThirdPlatformMgr>.Instance.userLoginCallBack += OnThirdPlatformCheck;
        // A set flag selects the SDK re-login with reLoginStyle followed by the
        // return-to-login-screen call. Each path reports its own statistics code.
        if (LocalSave.GetBool(LocalKey_NeedReLogin)) {
            PluginSingleton<ThirdPlatformMgr>.Instance.processSDKReLogin(reLoginStyle);
            PluginSingleton<ThirdPlatformMgr>.Instance.processGameRetureLoginScreen();
            PluginSingleton<ThirdPlatformMgr>.Instance.statisticalInterface("12");
        }
        else {
            PluginSingleton<ThirdPlatformMgr>.Instance.processSDKLogin();
            PluginSingleton<ThirdPlatformMgr>.Instance.statisticalInterface("3");
        }
    }
    public void DoGetTokenSecondCheck() {
        // Only re-subscribes to the SDK login event without asking the SDK to log in, so a token
        // the SDK delivers later is still handled.
        PluginSingleton<ThirdPlatformMgr>.Instance.userLoginCallBack += OnThirdPlatformCheck;
    }

    /// <summary>
    /// 开始登录
    /// </summary>
    public void StartLogin(Action<string, long, string> callback) {
        tokenCallback = callback;
        DoGetToken();
    }
    public void ReLogin(Action<string, long, string> callback) {
        // Setting the flag first makes StartLogin take the SDK re-login path.
        LocalSave.SetBool(LocalKey_NeedReLogin, true);
        StartLogin(callback);
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void Logout() {
        LocalSave.SetBool(LocalKey_NeedReLogin, true);
        // Sets the re-login flag and calls the SDK re-login with style 1 before the exit prompt.
        PluginSingleton<ThirdPlatformMgr>.Instance.processSDKReLogin(1);
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("GameLogout"), PluginSingleton<ThirdPlatformMgr>.Instance.processExitGame);
    }

    public void OnGetToken() {
        // The user name is empty; identity comes from UserID and SessionCode.
        tokenCallback(string.Empty, UserID, SessionCode);
    }


    /// <summary>
    /// 获取Ip和国家
    /// </summary>
    /// <param name="_shortUrl"></param>
    private IEnumerator LoadAndSendIpCountry(string _shortUrl) {
        // Yielding the WWW suspends the coroutine until the download finishes.
        using (WWW www = new WWW(_shortUrl)) {
            yield return www;
            // An error is only logged; parsing and the login send still go ahead.
            if (www.error != null) {
                Debug.LogError("WWW download had an error:" + www.error);
            }
            String ip = String.Empty;
            String country = String.Empty;
            try {
                Debug.Log(www.text);
                // Expects "ip,country". For example, "a,b" gives ip "a" and country "b". Text "a"
                // sets ip "a", then tempstring[1] throws IndexOutOfRangeException, which the catch
                // handles, so country stays empty.
                string[] tempstring = www.text.Split(',');
                ip = tempstring[0];
                if (tempstring[1] != null && tempstring[1] != String.Empty) {
                    country = tempstring[1]; ;
                }
            }
            catch (SystemException e) {
                Debug.LogError("fail to get ip and country " + e);
            }
            // Runs after the try block in every case, so a login is sent even if parsing failed.
            Send_LoginMessage(PluginSingleton<ThirdPlatformMgr>.Instance.GetCurThirdPlatformName(), PluginSingleton<ThirdPlatformMgr>.Instance.GetCurThirdPlatformChargeName(),
                                        Token, ip, country);
        }
    }
    #endregion

    #region Net

    // 接收返回信息
    private void OnReceiverLoginResult(NetworkPacket _msg) {
        R_Login.data msg = _msg.GetPacketData<R_Login.data>();
        PluginSingleton<ThirdPlatformMgr>.Instance.LoginInfoStatistics(msg.status);
        switch (msg.result) {
            // For these failures, confirming the prompt reruns DoGetToken, which re-subscribes and
            // asks the SDK again. Results not listed are ignored.
            case LoginResult.NoSuchUser:
            case LoginResult.LoginDenyed:
            case LoginResult.UserAlreadyOnline:
            case LoginResult.Existed:
            case LoginResult.NoSuchUsername:
            case LoginResult.PasswordMismatching:
            case LoginResult.NoPassword:
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(msg.result.ToString()), DoGetToken);
                break;
            case LoginResult.Success:
                UserID = msg.uid;
                SessionCode = msg.sessionCode;
                OnGetToken();
                break;
            default:
                break;
        }

    }

    // 被踢
    private void OnServerKickOut(NetworkPacket _msg) {
        R_Kickout.data msg = _msg.GetPacketData<R_Kickout.data>();

        switch (msg.ko) {
            case KickOutType.DuplicatedLogin:
                break;
            case KickOutType.ReCalled:
                break;
            case KickOutType.ServerException:
                break;
            case KickOutType.Timeout:
                break;
            default:
                break;
        }
    }

    public void Send_LoginMessage(string _platformName, string _chargePlatformName, string _authcode, string _clientIP, string _country) {
        // The session socket address is sent as the ip. The user name is empty, and the SDK token
        // is the auth code.
        string ip = Launch.MJSession.SocketAddress;
        string device_only_id = PluginSingleton<ThirdPlatformMgr>.Instance.GetDeviceUniqueIdentifier();
        Launch.MJSession.Send(make_Af150_Login.Make(string.Empty, _authcode, ip, device_only_id, _platformName, _chargePlatformName, _clientIP, _country));
    }
    #endregion
    #endregion
}
