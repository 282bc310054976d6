/*
 * Logs in by user name and password and keeps up to three remembered accounts in local storage.
 * The account names and passwords sit in two newline-joined strings whose lines match by position.
 * GetUser rebuilds accountList from these strings and loads the last used credentials. StartLogin
 * either sends those credentials at once or opens the login window. On a success reply, RecordUser
 * moves the account to the front of the saved lists, and OnGetToken passes the name, uid and
 * session to the stored callback. A successful registration logs in with the credentials that
 * RegAccount or Send_RegisterUser stored.
 */
using System;
using CrystalNetClient;
using c2a;
using System.Text;
using core;
using System.IO;
using System.Collections.Generic;
using LoginResult = core.ProtoEnum.LoginResult;
using KickOutType = core.ProtoEnum.KickOutType;
using RegUserResult = core.ProtoEnum.RegUserResult;

public partial class Account_MJ : Singleton<Account_MJ>, IAccount {
    #region Private
    #endregion
    #region Public

    /// <summary>
    /// Line i of RecordAccount pairs with line i of RecordPsw, so both are always rewritten
    /// together.
    /// </summary>
    private string RecordAccount {
        get { return LocalSave.GetString("RecordAccount"); }
        set { LocalSave.SetString("RecordAccount", value); }
    }
    private string RecordPsw {
        get { return LocalSave.GetString("RecordPsw"); }
        set { LocalSave.SetString("RecordPsw", value); }
    }

    /// <summary>
    /// These keys hold the last used credentials, which are kept apart from the remembered list.
    /// </summary>
    private const string LocalKey_MJUser = "MJUser";
    private const string LocalKey_MJPsw = "MJPsw";
    /// <summary>
    /// Maps each account name to its password; GetUser loads at most three entries.
    /// </summary>
    public Dictionary<string, string> accountList = new Dictionary<string, string>();
    public string MJUser { get; set; }
    public string MJPsw { get; set; }
    public long MJUID { get; set; }
    public string MJSessionCode { get; set; }
    #endregion
}

public partial class Account_MJ : Singleton<Account_MJ> {
    #region Mono/Unity API

    /// <summary>
    /// 初始化入口
    /// </summary>
    public void Init() {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(241, 80, OnReceiverLoginResult, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(241, 81, OnServerKickOut, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(241, 112, OnGetRegisterResult, true);
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void Clear() {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(241, 80, OnReceiverLoginResult);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(241, 81, OnServerKickOut);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(241, 112, OnGetRegisterResult);
    }
    #endregion

    #region Account Mgr API

    /// <summary>
    /// 开始输入账号
    /// </summary>
    public void StartLogin(Action<string, long, string> callback) {
        tokenCallback = callback;
        GetUser();
        // Both saved values are present, so the login is sent without showing the window. In
        // fast-login test mode, GetUser has already filled them in.
        if (string.IsNullOrEmpty(MJUser) == false && string.IsNullOrEmpty(MJPsw) == false) {
            ConfirmLogin();
        }
        else {
            BaseWindowWrapper<MJLoginWindow>.Open();
        }
    }

    public void OnGetToken() {
        // The window is closed only after the callback returns.
        tokenCallback(MJUser, MJUID, MJSessionCode);
        BaseWindowWrapper<MJLoginWindow>.Close();
    }

    /// <summary>
    /// Writes the given account first and the others after it in dictionary order, so the most
    /// recent account heads both strings. Example: saved list "a","b" and RecordUser("b") give
    /// lines "b","a". The dictionary itself is not capped here; GetUser caps it at three when
    /// reading.
    /// </summary>
    public void RecordUser(string _user, string _psw) {
        accountList[_user] = _psw;
        StringBuilder _acc = new StringBuilder();
        StringBuilder _pwd = new StringBuilder();
        _acc.AppendLine(_user);
        _pwd.AppendLine(_psw);
        foreach (var _t in accountList.Keys) {
            if (!_t.Equals(_user)) {
                _acc.AppendLine(_t);
                _pwd.AppendLine(accountList[_t]);
            }
        }
        RecordAccount = _acc.ToString();
        RecordPsw = _pwd.ToString();
        MJUser = _user;
        MJPsw = _psw;
        LocalSave.SetString(LocalKey_MJUser, _user);
        LocalSave.SetString(LocalKey_MJPsw, _psw);
    }

    /// <summary>
    /// Reloads from storage first, so the removal works on the saved list. The last used
    /// credentials under MJUser and MJPsw are left untouched.
    /// </summary>
    public void DeleteUser(string _user) {
        GetUser();
        accountList.Remove(_user);
        StringBuilder _acc = new StringBuilder();
        StringBuilder _pwd = new StringBuilder();
        foreach (var _t in accountList.Keys) {
            _acc.AppendLine(_t);
            _pwd.AppendLine(accountList[_t]);
        }
        RecordAccount = _acc.ToString();
        RecordPsw = _pwd.ToString();
    }

    /// <summary>
    /// Clears only the remembered list; the last used credentials stay.
    /// </summary>
    public void ClearRecord() {
        accountList.Clear();
        RecordAccount = string.Empty;
        RecordPsw = string.Empty;
    }

    public void GetUser() {
        accountList.Clear();
        var _strA = new StringReader(RecordAccount);
        var _strP = new StringReader(RecordPsw);
        // Peek returns -1 at the end of the text, so the loop stops as soon as either string runs
        // out.
        while (_strA.Peek() > 0 && _strP.Peek() > 0) {
            var _tmpA = _strA.ReadLine();
            var _tmpP = _strP.ReadLine();
            // A blank line in either string skips both lines, which keeps names and passwords
            // paired.
            if (string.IsNullOrEmpty(_tmpA) || string.IsNullOrEmpty(_tmpP)) continue;
            accountList[_tmpA] = _tmpP;
            // Only the first three pairs are kept; because RecordUser writes the newest first, the
            // newest accounts survive.
            if (accountList.Count == 3) break;
        }
        MJUser = LocalSave.GetString(LocalKey_MJUser);
        MJPsw = LocalSave.GetString(LocalKey_MJPsw);
        //测试模式快速登录
        if (PluginSingleton<VersionMgr>.Instance.fastLogin) {
            // Only when either value is missing: a random number from 10000000 to 99999998 becomes
            // both name and password. It is saved so later starts reuse it.
            if (MJUser.Length == 0 || MJPsw.Length == 0) {
                MJUser = UnityEngine.Random.Range(10000000, 99999999).ToString();
                MJPsw = MJUser;
                LocalSave.SetString(LocalKey_MJUser, MJUser);
                LocalSave.SetString(LocalKey_MJPsw, MJUser);
            }
        }
    }

    public void ReLogin(Action<string, long, string> callback) {
        tokenCallback = callback;
        // Always opens the login window, with no automatic login.
        BaseWindowWrapper<MJLoginWindow>.Open();
    }

    public void Logout() {
        // Removing the last used credentials makes the next StartLogin open the window. The
        // remembered list is kept.
        LocalSave.DeleteKey(LocalKey_MJUser);
        LocalSave.DeleteKey(LocalKey_MJPsw);
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("GameLogout"), PluginSingleton<ThirdPlatformMgr>.Instance.processExitGame);
    }
    #endregion

    #region Private
    private Action<string, long, string> tokenCallback;

    #endregion

    #region Method
    public void ConfirmLogin() {
        if (MJUser.Equals(string.Empty) || MJPsw.Equals(string.Empty)) {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("PasswordNoEmpty"));
        }
        else {
            Send_LoginMessage(MJUser, MJPsw);
        }
    }
    /// <summary>
    /// The credentials are stored first, so that ConfirmLogin can use them after the registration
    /// success reply.
    /// </summary>
    public void RegAccount(string user, string psw) {
        MJUser = user;
        MJPsw = psw;
        Send_RegisterUser(user, psw);
    }
    // 接收返回信息
    private void OnReceiverLoginResult(NetworkPacket _msg) {
        R_Login.data msg = _msg.GetPacketData<R_Login.data>();
        PluginSingleton<ThirdPlatformMgr>.Instance.LoginInfoStatistics(msg.status);
        switch (msg.result) {
            case LoginResult.Success:
                MJUID = msg.uid;
                MJSessionCode = msg.sessionCode;
                // Credentials are saved to the remembered list only after the server accepts them.
                RecordUser(MJUser, MJPsw);
                OnGetToken();
                break;
            case LoginResult.RequireRegister:
                // Confirming this prompt retries ConfirmLogin with the same stored credentials.
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(msg.result.ToString()), ConfirmLogin);
                break;
            default:
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(msg.result.ToString()));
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
    private void OnGetRegisterResult(NetworkPacket _msg) {
        R_UserRegistration.data msg = _msg.GetPacketData<R_UserRegistration.data>();
        switch (msg.result) {
            case RegUserResult.Success:
                BaseWindowWrapper<MJRegWindow>.Close();
                ConfirmLogin();
                break;
            default:
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(msg.result.ToString()));
                break;
        };
    }

    #endregion
    #region Interface
    public void Send_LoginMessage(string _username, string _password) {
        string ip = Launch.MJSession.SocketAddress;

        string device_only_id = PluginSingleton<ThirdPlatformMgr>.Instance.GetDeviceUniqueIdentifier();
        // Auth code = SHA-256 of (user name + MD5(password) + MD5(user name + a fixed salt
        // string)), so the password itself is not sent.
        string authcode = Converter.getSHA256Hash(_username + Converter.getMD5Hash(_password) + Converter.getMD5Hash(_username + "LOGIN_SALT_PLACEHOLDER"));
        // The socket address fills both the ip slot and the client-ip slot. The platform name is
        // sent empty.
        Launch.MJSession.Send(make_Af150_Login.Make(_username, authcode, ip, device_only_id, string.Empty,
            PluginSingleton<ThirdPlatformMgr>.Instance.GetCurThirdPlatformChargeName(),
            Launch.MJSession.SocketAddress, string.Empty));
    }
    public void Send_RegisterUser(string _username, string _password) {
        string ip = Launch.MJSession.SocketAddress;
        string deviceid = PluginSingleton<ThirdPlatformMgr>.Instance.GetDeviceUniqueIdentifier();
        // The password is sent as an MD5 hash. The plain values are kept in MJUser and MJPsw for
        // the login that follows registration.
        string pwd = Converter.getMD5Hash(_password);
        MJUser = _username;
        MJPsw = _password;
        Launch.MJSession.Send(make_Af170_UserRegistration.Make(_username, pwd, ip, deviceid));
    }

    public void Send_ChenckName(string _username) {
        Launch.MJSession.Send(make_Af160_UsernameCheck.Make(_username));
    }

    #endregion
}
