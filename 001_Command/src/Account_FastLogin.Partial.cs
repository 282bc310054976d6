/*
 * Logs in by device identity. Send_LoginMessage builds an auth code from the device id saved at
 * the last successful login and the live device id, then sends it with the region tag from
 * GetPlatformName. Init registers the login, kick-out and registration reply handlers, and Clear
 * removes them. StartLogin or ReLogin must store the callback first, because a success reply saves
 * the session data and calls it through OnGetToken. A RequireRegister reply, or a successful
 * registration, sends the login again.
 */
using System;
using CrystalNetClient;
using c2a;
using core;
using LoginResult = core.ProtoEnum.LoginResult;
using KickOutType = core.ProtoEnum.KickOutType;
using RegUserResult = core.ProtoEnum.RegUserResult;

public partial class Account_FastLogin : Singleton<Account_FastLogin>, IAccount {
    #region Private
    private string platformName;
    /// <summary>
    /// Local storage key for the device id saved on each successful login; Send_LoginMessage reads
    /// it as the previous id.
    /// </summary>
    private string DeviceID_KEY = "DeviceID_KEY";
    #endregion
    #region Public

    /// <summary>
    /// MJSessionCode and UID are filled only from a success reply and then handed to the token
    /// callback.
    /// </summary>
    public string MJSessionCode { get; set; }

    public long UID { get; set; }

    /// <summary>
    /// RU is checked before Jp, so "ruuser" wins if both match. Any other region sends an empty
    /// platform name.
    /// </summary>
    public string GetPlatformName() {
        if (PluginSingleton<ThirdPlatformMgr>.Instance.IsCurrentRegion(ThirdPlatformAccessType.RU)) {
            return "ruuser";
        }
        if (PluginSingleton<ThirdPlatformMgr>.Instance.IsCurrentRegion(ThirdPlatformAccessType.Jp)) {
            return "jpuser";
        }
        return string.Empty;
    }
    #endregion
}

public partial class Account_FastLogin : Singleton<Account_FastLogin> {
    #region Mono/Unity API

    /// <summary>
    /// 初始化入口
    /// </summary>
    public void Init() {
        // Each (241, n) pair here must match one in Clear, so that Clear removes every handler
        // registered here.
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
    /// 开始登录
    /// </summary>
    public void StartLogin(Action<string, long, string> callback) {
        // The callback must be set before the reply arrives, because OnReceiverLoginResult calls
        // it on success with no null check.
        tokenCallback = callback;
        Send_LoginMessage();
    }

    public void ReLogin(Action<string, long, string> callback) {
        tokenCallback = callback;
        Send_LoginMessage();
        // Unlike StartLogin, ReLogin also opens the login window right after sending.
        BaseWindowWrapper<JpGameLoginWindow>.Open();
    }
    public void Logout() {
        // Only shows a prompt whose confirm quits the application; no local data is cleared.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("GameLogout"), UnityEngine.Application.Quit);
    }

    private void OnGetToken() {
        // The user-name argument is always empty because this login is keyed by device, not by
        // name.
        tokenCallback(string.Empty, UID, MJSessionCode);
    }
    #endregion

    #region Private
    private Action<string, long, string> tokenCallback;

    #endregion

    #region Method

    // 接收返回信息
    private void OnReceiverLoginResult(NetworkPacket _msg) {
        // The status is reported for statistics before the result is checked, so failed replies
        // are counted too.
        R_Login.data msg = _msg.GetPacketData<R_Login.data>();
        PluginSingleton<ThirdPlatformMgr>.Instance.LoginInfoStatistics(msg.status);
        switch (msg.result) {
            case LoginResult.Success:
                MJSessionCode = msg.sessionCode;
                UID = msg.uid;
                // The live device id saved here becomes the "previous" id in the next
                // Send_LoginMessage. If the device id changes later, the next auth code pairs the
                // old and new ids.
                LocalSave.SetString(DeviceID_KEY, PluginSingleton<ThirdPlatformMgr>.Instance.GetDeviceUniqueIdentifier());
                OnGetToken();
                break;
            case LoginResult.RequireRegister:
                // Confirming this prompt sends the same device login again; no registration window
                // is opened.
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(msg.result.ToString()), Send_LoginMessage);
                break;
            default:
                // Any other result shows the localized text whose key is the enum member's name.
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
                // Registration succeeded, so the registration window closes and the login is
                // retried.
                BaseWindowWrapper<MJRegWindow>.Close();
                Send_LoginMessage();
                break;
            default:
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(msg.result.ToString()));
                break;
        };
    }

    #endregion

    #region Interface
    public void Send_LoginMessage() {
        string ip = Launch.MJSession.SocketAddress;
        // The key is reset before the reads below, so both ids get whatever prefix LocalSave now
        // returns for it.
        LocalSave.SetString("TestAcount", string.Empty);    //清除之前保存的账号
        string deviceid = LocalSave.GetString("TestAcount") + (LocalSave.GetString(DeviceID_KEY));
        string deviceid_now = LocalSave.GetString("TestAcount") + (PluginSingleton<ThirdPlatformMgr>.Instance.GetDeviceUniqueIdentifier());

        // No id has been saved yet, as on a first login, so the previous id is taken to be the
        // live one.
        if (string.IsNullOrEmpty(deviceid)) {
            deviceid = deviceid_now;
        }

        // Example: saved "A" and live "B" give "A_B". Saved "A" and live "A" give just "A".
        string authcode = deviceid + "_" + deviceid_now;
        if (deviceid.Equals(deviceid_now)) {
            authcode = deviceid_now;
        }

        // The user name and the last two fields are sent empty; the auth code carries the
        // identity.
        Launch.MJSession.Send(make_Af150_Login.Make(string.Empty, authcode, ip, deviceid_now, GetPlatformName(),
            PluginSingleton<ThirdPlatformMgr>.Instance.GetCurThirdPlatformChargeName(), string.Empty, string.Empty));
    }
    /// <summary>
    /// The password is sent as an MD5 hash, together with the live device id.
    /// </summary>
    public void Send_RegisterUser(string _username, string _password) {
        string ip = Launch.MJSession.SocketAddress;
        string deviceid = PluginSingleton<ThirdPlatformMgr>.Instance.GetDeviceUniqueIdentifier();
        string pwd = Converter.getMD5Hash(_password);
        Launch.MJSession.Send(make_Af170_UserRegistration.Make(_username, pwd, ip, deviceid));
    }

    /// <summary>
    /// Only sends the name-check request; no reply handler for it is registered in this class.
    /// </summary>
    public void Send_ChenckName(string _username) {
        Launch.MJSession.Send(make_Af160_UsernameCheck.Make(_username));
    }


    #endregion
}
