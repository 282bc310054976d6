/*
 * Wraps the platform SDK behind one manager reached through
 * PluginSingleton<ThirdPlatformMgr>.Instance. Init fixes the access type, creates the
 * IThirdPlatform component on a persistent GameObject and sends an initial config request; most
 * public methods then forward to that component. Forwarding is gated by two predicates over
 * thirdPlatformAccessType: the combined check used by most wrappers skips only DeMo, while calls
 * such as processSDKLogin check IsThirdPlatform alone and so also skip the JP and RU types.
 * Replies come back through OnLoginCallBack and OnLogoutCallBack, which raise the C# events and
 * post WinMsg messages. Init must run before any forwarding call, since thridPlatform stays null
 * until then.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 第三方接入平台管理
/// </summary>
public class ThirdPlatformMgr : PluginSingleton<ThirdPlatformMgr>
{
    /// <summary>
    /// 第三方接入类型
    /// </summary>
    public ThirdPlatformAccessType thirdPlatformAccessType;
    /// <summary>
    /// 第三方平台接口
    /// </summary>
    private IThirdPlatform thridPlatform = null;

    public bool updateSDKFinish = false;
    public static bool checkSDKUpdate = false;

    public bool hasInitWeRec = false;

    /// <summary>
    /// Read by getSDKInitFlag, which forces it to 0 when IsThirdPlatform is false; nothing else in
    /// this class sets it.
    /// </summary>
    public int   initSDKFlag = 0;

    public string IosIdfa { get; set; }
    public string enopid;

    /// <summary>
    /// Filled by SetUserCenterCentent, which replaces the text rather than appending.
    /// </summary>
    private string _iosUserCenterContentList = string.Empty;

    // 玩家redis账号id保存
    public static string IdentificationCode
    {
        // Static and stored through LocalSave under the key "IdentificationCode", so it is not
        // tied to any instance of the manager.
        set { LocalSave.SetString("IdentificationCode", value); }
        get
        {
            return LocalSave.GetString("IdentificationCode");
        }
    }


    public delegate void UserLoginCallBack(string _strTokenKey);
    public delegate void UserLogoutCallBack();

    /// <summary>
    /// Raised synchronously by OnLoginCallBack and OnLogoutCallBack. A throwing subscriber stops
    /// later subscribers and skips the steps after the call.
    /// </summary>
    public event UserLoginCallBack userLoginCallBack;
    public event UserLogoutCallBack userLogoutCallBack;

    #region public

    public void Init()
    {
        // The access type is fixed to SuperSDKForAndroid here, overwriting any value set on the
        // field before Init.
        thirdPlatformAccessType = ThirdPlatformAccessType.SuperSDKForAndroid;
        if (thirdPlatformAccessType == ThirdPlatformAccessType.DeMo)
        {
            return;
        }
        // thridPlatform is assigned only here in this class.
        thridPlatform = CreatePlatformInstance();
        PluginSingleton<VersionMgr>.Instance.nameThirdPlatformAccessType = thirdPlatformAccessType.ToString();
        // The reply to this config request is discarded.
        getSDKConfig("18");
        
    }

    public int processSDKVersionUpdate()
    {
        int result = 0;
        // Both predicates are false only for DeMo. IsHaveThirdPlatformInterface covers the five
        // JP/RU types, and IsThirdPlatform covers every type outside those five and DeMo. So this
        // guard forwards for every other type and returns 0 for DeMo.
        if (IsHaveThirdPlatformInterface() == false
           && IsThirdPlatform() == false)
        {
            return result;
        }
        result = thridPlatform.processSDKVersionUpdate();
        return result;
    }

    public void BtnEnterGame(string _accountMSG)
    {
        // This wrapper checks IsThirdPlatform alone, so the JP and RU types also return without
        // calling the SDK.
        if (IsThirdPlatform() == false)
        {
            return;
        }
        thridPlatform.BtnEnterGame(_accountMSG);
    }

    public int getSDKInitFlag()
    {
        if (IsThirdPlatform() == false)
        {
            // Non-third-party types always report 0, and the stored flag is reset to match.
            initSDKFlag = 0;
        }
        return initSDKFlag;
    }

    /// <summary>
    /// SDK登入
    /// </summary>
    public void processSDKLogin()
    {
        if (IsThirdPlatform() == false)
        {
            return;
        }

        Debug.LogWarning("SDK_processSDKLogin");
        thridPlatform.processSDKLogin();
    }
    public void processSDKReLogin(int  isSwitchAccount)
    {
        if (IsThirdPlatform() == false)
        {
            return;
        }
        Debug.LogWarning("SDK_processSDKReLogin:"+isSwitchAccount);
        thridPlatform.processSDKReLogin(isSwitchAccount);
    }

    /// <summary>
    /// 返回登入界面
    /// </summary>
    public void processGameRetureLoginScreen()
    {
        if (IsHaveThirdPlatformInterface() == false
           && IsThirdPlatform() == false)
        {
            return;
        }
        thridPlatform.processGameRetureLoginScreen();
    }

    /// <summary>
    /// 进入角色创建界面
    /// </summary>
    public void processEnterCreationRole()
    {
        if (IsHaveThirdPlatformInterface() == false
           && IsThirdPlatform() == false)
        {
            return;
        }
        thridPlatform.processEnterCreationRole();
    }

    /// <summary>
    /// 进入游戏
    /// </summary>
    public void processEnterGame(string accountMSG)
    {
        if (IsHaveThirdPlatformInterface() == false
           && IsThirdPlatform() == false)
        {
            return;
        }
        thridPlatform.processEnterGame(accountMSG);
    }

    /// <summary>
    /// 玩家升级
    /// </summary>
    public void processUserLevelUp(int level)
    {
        if (IsHaveThirdPlatformInterface() == false
           && IsThirdPlatform() == false)
        {
            return;
        }
        thridPlatform.processUserLevelUp(level);
    }

    /// <summary>
    /// 获取用户中心的个数
    /// </summary>
    public int getSDKUserCenterAmount()
    {
        int amount = 0;
        if (IsHaveThirdPlatformInterface() == false
           && IsThirdPlatform() == false)
        {
            return amount;
        }
        amount = thridPlatform.getSDKUserCenterAmount();
        return amount;
    }
    /// <summary>
    /// 根据不同的index获取内容
    /// </summary>
    public string getSDKUserCenterCententForIndex(int index)
    {
        string result = string.Empty;
        if (IsHaveThirdPlatformInterface() == false
           && IsThirdPlatform() == false)
        {
            return result;
        }
        result = thridPlatform.getSDKUserCenterCententForIndex(index);
        return result;
    }

    /// <summary>
    /// 根据Index跳转到不同的界面
    /// </summary>
    public void processSDKUserCenterForIndex(int index)
    {
        if (IsHaveThirdPlatformInterface() == false
           && IsThirdPlatform() == false)
        {
            return;
        }
        thridPlatform.processSDKUserCenterForIndex(index);
    }
    /// <summary>
    /// 是否打开用户支付选择界面
    /// 返回的支付类型
    /// 1:支付前确认界面
    /// 2:支付类型选择界面
    /// 3:直接支付
    /// </summary>
    public int getIsOpenPlatformScreen(string payMSG)
    {
        int result = 0;
        if (IsHaveThirdPlatformInterface() == false
           && IsThirdPlatform() == false)
        {
            // DeMo gets 0, which lies outside the documented 1 to 3 range.
            return result;
        }
        result = thridPlatform.getIsOpenPlatformScreen(payMSG);
        return result;
    }
    /// <summary>
    /// 提前设置好平台的单号
    /// </summary>
    public void setPlatformPayOrderID(string orderID)
    {
        if (IsHaveThirdPlatformInterface() == false
           && IsThirdPlatform() == false)
        {
            return;
        }
        thridPlatform.setPlatformPayOrderID(orderID);
    }

    /// <summary>
    /// 平台支付
    /// </summary>
    public void processPlatformPay(string payMSG)
    {
        if (IsHaveThirdPlatformInterface() == false
            && IsThirdPlatform() == false)
        {
            return;
        }
        Debug.LogWarning("SDK_processPlatformPay:" + payMSG);

        thridPlatform.processPlatformPay(payMSG);
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void processExitGame()
    {
        if (IsHaveThirdPlatformInterface() == false
           && IsThirdPlatform() == false)
        {
            // With DeMo there is no SDK to hand off to, so the application quits directly;
            // otherwise the SDK component handles the exit.
            Application.Quit();
            return;
        }
        thridPlatform.processExitGame();
    }

    public void statisticalInterface(string statisticalMSG)
    {
        if (IsHaveThirdPlatformInterface() == false
           && IsThirdPlatform() == false)
        {
            return;
        }
        thridPlatform.statisticalInterface(statisticalMSG);
    }
    public string getSDKConfig(string content)
    {
        // Passes a request string to the SDK and returns its reply, or an empty string for DeMo.
        // Init and ThirdServerListMgr.CallTheThirdServerList send fixed request codes through this
        // path.
        string result = string.Empty;
        if (IsHaveThirdPlatformInterface() == false
           && IsThirdPlatform() == false)
        {
            return result;
        }
        result = thridPlatform.getSDKConfig(content);
        return result;
    }
    public void pushLocalNotification(string content)
    {
        if (IsHaveThirdPlatformInterface() == false
           && IsThirdPlatform() == false)
        {
            return;
        }
        thridPlatform.pushLocalNotification(content);
    }


    /// <summary>
    /// Cases 0, 2, 4 and 5 only apply their guards and do no further work. Cases 1 and 3 defer
    /// while hasInitWeRec is false: InitWeRec is started and, after its wait, calls this method
    /// again with the same type. That repeats the deferral for as long as the flag stays false.
    /// Nothing in this class sets hasInitWeRec.
    /// </summary>
    public void WeRecSDKInterface(int type)
    {
        switch (type)
        {
            case 0://player (IdleView)
                  break;
            case 1://cut in
                if (hasInitWeRec == false)
                {
                    CoDelegator.Coroutine(InitWeRec(delegate
                    {
                        WeRecSDKInterface(1);
                    }));
                }
                break;
            case 2://leave
                if (hasInitWeRec == false)
                {
                    return;
                }
                break;
            case 3://change status
                if (hasInitWeRec == false)
                {
                    CoDelegator.Coroutine(InitWeRec(delegate
                    {
                        WeRecSDKInterface(3);
                    }));
                }
                break;
            case 4://change scale
                if (hasInitWeRec == false)
                {
                    return;
                }
                break;
            case 5://init
                if (hasInitWeRec == true)
                {
                    return;
                }
                break;
        }
    }

    /// <summary>
    /// Runs case 5 first, waits GeneralDefine's InitWeRecTime seconds, then invokes callBack. It
    /// must be started through a coroutine runner such as CoDelegator.Coroutine, because calling it
    /// directly only creates the iterator.
    /// </summary>
    IEnumerator InitWeRec(System.Action callBack)
    {
        WeRecSDKInterface(5);
        yield return new WaitForSeconds(PluginSingleton<GeneralDefine>.Instance.InitWeRecTime);
        callBack();
    }
    /// <summary>
    /// 是否为三方平台
    /// </summary>
    public bool IsThirdPlatform()
    {
        bool isThird = false;
        // True for every type except DeMo and the five JP/RU types listed.
        if (thirdPlatformAccessType != ThirdPlatformAccessType.DeMo 
            && thirdPlatformAccessType != ThirdPlatformAccessType.JPForAndroid 
            && thirdPlatformAccessType != ThirdPlatformAccessType.JPAppStoreForIOS
            && thirdPlatformAccessType != ThirdPlatformAccessType.RUAppStoreForIOS
            && thirdPlatformAccessType != ThirdPlatformAccessType.RUGoogleForAndroid
            && thirdPlatformAccessType != ThirdPlatformAccessType.RUGoogleBBSForAndroid
            )
        {
            isThird = true;
        }
        return isThird;
    }

    public bool IsHaveThirdPlatformInterface()
    {
        bool isHave = false;
        // True only for the five JP and RU store types; DeMo is false for both this and
        // IsThirdPlatform.
        if (thirdPlatformAccessType == ThirdPlatformAccessType.JPAppStoreForIOS 
            || thirdPlatformAccessType == ThirdPlatformAccessType.JPForAndroid
            || thirdPlatformAccessType == ThirdPlatformAccessType.RUAppStoreForIOS 
            || thirdPlatformAccessType == ThirdPlatformAccessType.RUGoogleForAndroid
            || thirdPlatformAccessType == ThirdPlatformAccessType.RUGoogleBBSForAndroid)
        {
            isHave = true;
        }
        return isHave;
    }

    /// <summary>
    /// 设备唯一标识
    /// 取决于ruCancellationAccount
    /// </summary>
    public string GetDeviceUniqueIdentifier()
    {
        // When ruCancellationAccount is on, a saved IdentificationCode takes precedence, and the
        // hardware identifier is the fallback when the code is null or empty.
        if (PluginSingleton<VersionMgr>.Instance.ruCancellationAccount)
        {
            if (string.IsNullOrEmpty(ThirdPlatformMgr.IdentificationCode))
            {
                return SystemInfo.deviceUniqueIdentifier;
            }
            return ThirdPlatformMgr.IdentificationCode;
        }
        else
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }

    /// <summary>
    /// 当前三方平台
    /// </summary>
    public ThirdPlatformAccessType GetCurThirdPlatformType()
    {
        return thirdPlatformAccessType;
    }

    public string GetCurThirdPlatformName()
    {
        var _temp = thirdPlatformAccessType;
        // Joins the type name and enopid with "||". A null enopid concatenates as empty, e.g.
        // "SuperSDKForAndroid||".
        return _temp.ToString()+"||"+this.enopid;
    }

    public string GetCurThirdPlatformChargeName()
    {
        // Type name alone, without enopid; LoginInfoStatistics uses it as the platform field.
        return thirdPlatformAccessType.ToString();
    }

    /// <summary>
    /// 登录第三方平台返回
    /// </summary>
    public void OnLoginCallBack(string _strTokenKey)
    {
        // USClearAccount is posted before subscribers see the token, whereas logout notifies
        // subscribers first and posts its message last.
        WinMsg.SendMsg(WinMsgType.USClearAccount);
        if (userLoginCallBack != null)
        {
            userLoginCallBack(_strTokenKey);
        }
        Debug.LogWarning("SDK_OnLoginCallBack:" + _strTokenKey);
    }

    /// <summary>
    /// 登出游戏返回(只有三方平台切换账号的时候会调用)
    /// </summary>
    public void OnLogoutCallBack()
    {
        if (userLogoutCallBack != null)
        {
            userLogoutCallBack();
        }
        Debug.LogWarning("SDK_OnLogoutCallBack");

        WinMsg.SendMsg(WinMsgType.LogoutCallBack);
    }

    public void SetUserCenterCentent(string msg)
    {
        _iosUserCenterContentList = msg;
    }
    #endregion

    #region private

    private IThirdPlatform CreatePlatformInstance()
    {
        IThirdPlatform thridPlatformInstance = null;
        // The host object is kept across scene loads by DontDestroyOnLoad, so the SDK component
        // outlives scene changes.
        var gameObject = new GameObject();
        gameObject.name = "ThirdPlatformAccess";
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        // The component is always CrystalForAndroid, whatever the access type.
        thridPlatformInstance = NGUITools.AddMissingComponent<CrystalForAndroid>(gameObject);
        return thridPlatformInstance;
    }

    #endregion

    /// <summary>
    /// 当前平台是否属于指定区域
    /// </summary>
    public bool IsCurrentRegion(ThirdPlatformAccessType type)
    {
        // True only when the current type's numeric value lies strictly between type and type +
        // 999. With a marker of value R, current values R+1 to R+998 match, while R itself and
        // R+999 do not.
        if (type < thirdPlatformAccessType && (int)type + 999 > (int)thirdPlatformAccessType)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 玩家数据登陆统计
    /// </summary>
    public void LoginInfoStatistics(int status)
    {       
        string deviceID = string.Empty;
        string platFormType = string.Empty;
        // Device id and platform name are sent only for the RU region; elsewhere both stay empty,
        // e.g. status 1 gives "15;;;1".
        if (PluginSingleton<ThirdPlatformMgr>.Instance.IsCurrentRegion(ThirdPlatformAccessType.ru_RU_REGION))
        {
            deviceID = GetDeviceUniqueIdentifier();
            platFormType = GetCurThirdPlatformChargeName();
        }
        // Goes through the guarded wrapper, so DeMo sends nothing.
        statisticalInterface("15;" + deviceID + ";" + platFormType + ";" + status.ToString());
    }
    public string GetDeviceName()
    {
        return SystemInfo.deviceModel;
    }

    public void SendFaceBookSelectInfo(string _info,int type)
    {
        if (IsThirdPlatform() == false)
        {
            return;
        }
        // Calls the component directly rather than the getSDKConfig wrapper and discards its
        // reply. The payload is "38_" + type + "@fbselectinfo@" + info, e.g. type 2 and info "a"
        // give "38_2@fbselectinfo@a".
        thridPlatform.getSDKConfig("38_" + type + "@fbselectinfo@" + _info);
        Debug.Log("---------SendFaceBookSelectInfo string " + _info +" index:"+type);
        Debug.Log("---------SendFaceBookSelectInfo string " + _info + " index:" + type);
    }

    /// <summary>
    /// 传入paramsList（测试域名:測試服ip）
    /// </summary>
    public string getIPv6(string mHost, string mPort)
    {
        if (IsThirdPlatform() == false)
        {
            return string.Empty;
        }
        return string.Empty;
    }
}
