/*
 * Base component that both platform classes derive from. Its virtual outgoing SDK methods default
 * to doing nothing or returning 0 or an empty string. Its public callback methods each take at
 * most one string and turn it into effects elsewhere: fields on the ThirdPlatformMgr,
 * PlayerInforMgr and VersionMgr singletons, packets sent through Session.session, or window
 * messages posted through WinMsg. The static configValueMap is shared by every instance and
 * subclass. Several Facebook callbacks read PlayerInforMgr.facebookBindInfo, so an earlier
 * callback that sets it must have run first.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using c2g;

public class TThirdPlatform : MonoBehaviour, IThirdPlatform
{
    /// <summary>
    /// Keyed by config ids 0 to 3 from OnGetSDKConfigCallBack, holding the parsed int value. Being
    /// static, it is shared across all platform instances and lasts for the life of the app domain.
    /// </summary>
    public static Dictionary<int, int> configValueMap = new Dictionary<int, int>();

    public virtual int processSDKVersionUpdate()
    {
        return 0;
    }

    public virtual void processSDKLogin()
    {

    }

    public virtual void processSDKReLogin(int isSwitchAccount)
    {

    }

    public virtual void processGameRetureLoginScreen()
    {

    }

    public virtual void processEnterCreationRole()
    {

    }

    public virtual void processEnterGame(string accountMSG)
    {

    }

    public virtual void processUserLevelUp(int level)
    {
    }

    public virtual int getSDKUserCenterAmount()
    {
        return 0;
    }

    public virtual string getSDKUserCenterCententForIndex(int index)
    {
        return string.Empty;
    }

    public virtual void processSDKUserCenterForIndex(int index)
    {

    }

    public virtual int getIsOpenPlatformScreen(string payMSG)
    {
        return 0;
    }

    public virtual void setPlatformPayOrderID(string orderID)
    {

    }

    public virtual void processPlatformPay(string payMSG)
    {

    }

    public virtual void processExitGame()
    {


    }

    public virtual void statisticalInterface(string statisticalMSG)
    {

    }


    public virtual string getSDKConfig(string content)
    {
        return string.Empty;
    }

    public virtual void pushLocalNotification(string content)
    {

    }

    public virtual string getIPv6(string mHost, string mPort)
    {
        return string.Empty;
    }

    public virtual void BtnEnterGame(string accountMSG)
    {

    }

    public virtual void sendFaceBookSelectInfo(string info, int type)
    {

    }

    #region 第三方接口回调

    public void OnSDKInitFinishCallBack(string _flag)
    {
        int s = 0;
        // When TryParse fails, it leaves s at 0, so a null or non-numeric flag is stored as 0.
        int.TryParse(_flag, out s);
        PluginSingleton<ThirdPlatformMgr>.Instance.initSDKFlag = s;
    }

    /// <summary>
    /// 当SDK更新成功后处理
    /// </summary>
    public void OnSDKVersionUpdateFinishCallBack()
    {
        // This clears a static flag on ThirdPlatformMgr; it is not a field on the singleton
        // instance.
        ThirdPlatformMgr.checkSDKUpdate = false;
    }

    /// <summary>
    /// GooglePlaySdk登录成功，获取token并发给服务器进行验证访问
    /// </summary>
    /// <param name="_strTokenKey">成功获取token类型,并进行相应处理</param>
    public void OnLoginCallBack(string _strTokenKey)
    {
        DebugLog.AddLog("TThirdPlatform.OnLoginCallBack");
        PluginSingleton<ThirdPlatformMgr>.Instance.OnLoginCallBack(_strTokenKey);
    }

    /// <summary>
    /// 退出登录
    /// </summary>
    public void OnLogoutCallBack()
    {
        PluginSingleton<ThirdPlatformMgr>.Instance.OnLogoutCallBack();
    }

    public void OnLogoutAccountCallBack(string callBack)
    {

        // The callBack text is ignored; the handling is identical to OnLogoutCallBack.
        PluginSingleton<ThirdPlatformMgr>.Instance.OnLogoutCallBack();
    }

    /// <summary>
    /// 显示提示窗口
    /// </summary>
    /// <param name="showMSG">Show M.</param>
    public void showMessage(string showMSG)
    {
        GameMessage.ShowSystemNotice(showMSG, MessageWindowType.SystemPrompt);
    }

    /// <summary>
    /// 谷歌支付回调OrderID，作为支付成功的通知
    /// </summary>
    /// <param name="_orderIDCallBack">Order ID</param>
    public void onGooglePayOrderIDCallBack(string _orderIDCallBack)
    {
        // The callback name itself is the separator, matched case-insensitively. For example,
        // "AonGooglePayOrderIDCallBackBonGooglePayOrderIDCallBackC" splits into "A", "B" and "C".
        string[] get_MSG = Regex.Split(_orderIDCallBack, "onGooglePayOrderIDCallBack", RegexOptions.IgnoreCase);
        // Exactly two separators are needed; any other count is logged and the purchase notice is
        // dropped without sending a packet.
        if (get_MSG.Length != 3)
        {
            Debug.LogError("onGooglePayOrderIDCallBack _orderIDCallBack Error: " + _orderIDCallBack);
            return;
        }
        string _OneStore = get_MSG[0];
        string _orderID = get_MSG[1];
        string _productId = get_MSG[2];

        // The fields go to the packet in order: store, order ID, product ID.
        Session.session.Send(make_C0974_NotifyBuyCrystal.Make(_OneStore, _orderID, _productId));
    }

    /// <summary>
    /// 通知naverpay充值操作
    /// </summary>
    /// <param name="_orderIDCallBack"></param>
    public void onNaverPayOrderIDCallBack(string _orderIDCallBack)
    {
        Debug.Log("unity-------------------------callback:" + _orderIDCallBack);
        // One separator gives two parts, product first. For example,
        // "P1onNaverPayOrderIDCallBackO9" yields product "P1" and order "O9".
        string[] get_MSG = Regex.Split(_orderIDCallBack, "onNaverPayOrderIDCallBack", RegexOptions.IgnoreCase);
        if (get_MSG.Length != 2)
        {
            Debug.LogError("onNaverPayOrderIDCallBack _orderIDCallBack Error: " + _orderIDCallBack);
            return;
        }

        string _productId = get_MSG[0];
        string _orderID = get_MSG[1];

        Session.session.Send(make_C097A_NaverNotifyBuyCrystal.Make(_productId, _orderID));
    }

    /// <summary>
    /// 腾讯支付后的回调
    /// </summary>
    /// <param name="payMSG">Pay M.</param>
    public void onTencentPayCallBack(string payMSG)
    {
        WinMsg.SendMsg(WinMsgType.GetTencentPayBalance, payMSG);
    }

    /// <summary>
    /// 选择登陆类型回调
    /// </summary>
    /// <param name="showMSG">Pay M.</param>
    public void SelectLoginType(string showMSG)
    {
        WinMsg.SendMsg(WinMsgType.EnterGameQQWindow, showMSG);
    }

    /// <summary>
    /// 重启游戏回调
    /// </summary>
    /// <param name="msg">Msg.</param>
    public void RestartGame(string msg)
    {
        // Reloads the scene at build index 0; the msg argument is unused.
        Application.LoadLevel(0);
    }

    public void OnCheckAppProcessCallBack(string appName)
    {
        // A null or empty name sends nothing.
        if (string.IsNullOrEmpty(appName))
        {
            return;
        }
        Session.session.Send(make_C1103_PlayerCheat.Make(appName));
    }

    /// <summary>
    //外国第三方服务器列表
    /// </summary>
    /// <param name="serverList"></param>
    public void OnWesternServerListCallBack(string serverList)
    {
        PluginSingleton<ThirdServerListMgr>.Instance.Init(serverList);
        WinMsg.SendMsg(WinMsgType.GetSeverListFromThirdPlatForm);
    }

    /// <summary>
    //获得用户绑定gamecenter或是facebook
    /// </summary>
    public void OnGetBindTypeInfoCallBack(string m_type)
    {
        Debug.Log("----------------------m_type:" + m_type);
        // m_type is read as a three-character flag string: a middle '1' triggers the Facebook bind
        // request, and a leading '1' triggers the GTA one. For example, "110" triggers both, and
        // the last character plays no part.
        if (m_type == "010" || m_type == "110" || m_type == "011" || m_type == "111")
            PluginSingleton<PlayerInforMgr>.Instance.C1301_FacebookAccountBind();
        if (m_type == "100" || m_type == "110" || m_type == "111" || m_type == "101")
            PluginSingleton<PlayerInforMgr>.Instance.C1302_GTAAccountBind();
    }

    // 获取玩家绑定的Facebook玩家信息回调
    public void OnGetUserFbIdCallBack(string userFbId)
    {
        Debug.Log("----------------------OnGetUserFbIdCallBack" + userFbId);
        // This window message is posted before the value is examined, whatever it is.
        WinMsg.SendMsg(WinMsgType.GetFacebookIDCallBack);
        // "-1" clears the bind info. "1" clears it and sets isFacebookBindAndUnLogin. Any other id
        // creates the info only when none exists, so an existing one is left unchanged.
        if (userFbId != "-1")
        {
            if (userFbId != "1" && PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo == null)
            {
                PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo = new FaceBookBindInfo();
                PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.facebookID = userFbId;
                PluginSingleton<PlayerInforMgr>.Instance.isFacebookBindAndUnLogin = false;
            }
            else if (userFbId == "1")
            {
                PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo = null;
                PluginSingleton<PlayerInforMgr>.Instance.isFacebookBindAndUnLogin = true;
            }
        }
        else
            PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo = null;
    }

    /// <summary>
    //获取在通知界面是否喜欢回调
    /// </summary>
    public void OnFacebookLikeCallBack(string is_FacebookLike)
    {
        Debug.Log("----------------------is_FacebookLike:" + is_FacebookLike);
        if (is_FacebookLike.Equals("1"))
            PluginSingleton<PlayerInforMgr>.Instance.C1303_FacebookOnLike();
    }

    /// <summary>
    //获取是否登录
    /// </summary>
    public void OnShowLoginCallBack(string bindType)
    {
        Debug.Log("----------------------bindType:" + bindType);
        // A Facebook entry must carry the id after a comma, as in "Facebook,123", because
        // bindlist[1] is read.
        string[] bindlist = bindType.Split(',');
        if (bindlist[0] == "Facebook")
        {
            PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo = new FaceBookBindInfo();
            PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.facebookID = bindlist[1];
            PluginSingleton<PlayerInforMgr>.Instance.isFacebookBindAndUnLogin = false;
            PluginSingleton<PlayerInforMgr>.Instance.C1301_FacebookAccountBind();
        }
        // This compares the whole string, not bindlist[0], so only the exact text "GTA" triggers
        // the GTA bind.
        if (bindType == "GTA")
            PluginSingleton<PlayerInforMgr>.Instance.C1302_GTAAccountBind();
    }

    /// <summary>
    //设置fb弹框页面回调
    /// </summary>
    public void OnFBAlertViewCallBack(string is_toShowFacebookPage)
    {
        Debug.Log("----------------------is_toShowFacebookPage:" + is_toShowFacebookPage);
        if (is_toShowFacebookPage.Equals("1"))
            PluginSingleton<PlayerInforMgr>.Instance.C1303_FacebookOnLike();
    }

    /// <summary>
    //分享回调
    /// </summary>
    public void OnFBShareViewCallBack(string is_facebookShareDialog)
    {
        Debug.Log("----------------------is_facebookShareDialog:" + is_facebookShareDialog);
        if (is_facebookShareDialog.Equals("1"))
        {
            // The daily share packet is sent only when GetTaskShare is true, but the reward
            // message is posted on every "1".
            if (PluginSingleton<PlayerInforMgr>.Instance.GetTaskShare())
                Session.session.Send(c2g.make_C1300_FacebookShareDaily.Make());

            WinMsg.SendMsg(WinMsgType.GetfacebookShareReward);
        }
    }

    //获取facebook invite好友回调
    public void OnLoadinvitableFriendsListCallBack(string InvitableFBFriends)
    {
        Debug.Log(" sdk  OnLoadinvitableFriendsListCallBack" + InvitableFBFriends);
        if (InvitableFBFriends != "-1")
        {
            // facebookBindInfo must already be set by OnGetUserFbIdCallBack or
            // OnShowLoginCallBack; "-1" skips the call.
            PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.SetFaceBookUnPlayerFriendInfo(InvitableFBFriends);
        }
    }

    //获取facebook朋友的回调
    public void OnLoadFriendsListCallBack(string facebookFriends)
    {
        Debug.Log("sdk OnLoadFriendsListCallBack" + facebookFriends);
        if (facebookFriends != "-1")
        {
            PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.SetFaceBookFriendInfo(facebookFriends);
        }
        else
            getSDKConfig("15_9");
    }

    public void OnIOSUserCenterContentList(string content)
    {
        PluginSingleton<ThirdPlatformMgr>.Instance.SetUserCenterCentent(content);
    }

    public void onIOSNotificationPushDeviceToken(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            // An empty token is ignored, so the previously stored push id is kept.
            PluginSingleton<PlayerInforMgr>.Instance.iosPushId = str;
            Debug.Log("----------------------onIOSNotificationPushDeviceToken:" + str);
        }

    }

    /// <summary>
    /// t谷歌支付回调OrderID，作为支付成功的通知
    /// </summary>
    /// <param name="_orderIDCallBack">Order ID</param>
    public void onTStorePayOrderIDCallBack(string _orderIDCallBack)
    {
        string[] get_MSG = Regex.Split(_orderIDCallBack, "onTStorePayOrderIDCallBack", RegexOptions.IgnoreCase);
        if (get_MSG.Length != 3)
        {
            Debug.LogError("onTStorePayOrderIDCallBack _orderIDCallBack Error: " + _orderIDCallBack);
            return;
        }
        string _OneStore = get_MSG[0];
        string _orderID = get_MSG[1];
        string _productId = get_MSG[2];
        Session.session.Send(make_C097B_TStoreNotifyBuyCrystal.Make(_OneStore, _orderID, _productId));
    }

    /// <summary>
    /// ios充值相关
    /// </summary>
    /// <param name="_orderIDCallBack"></param>
    public void onAppStorePayOrderIDCallBack(string _orderIDCallBack)
    {
        // The whole string is forwarded unparsed as the receipt payload.
        Session.session.Send(make_C0979_IosNotifyBuyCrystal.Make(_orderIDCallBack));
    }


    /// <summary>
    /// ios广告平台使用
    /// </summary>
    /// <param name="iosIDFA"></param>
    public void OnGetIOSIDFA(string iosIDFA)
    {
        PluginSingleton<ThirdPlatformMgr>.Instance.IosIdfa = iosIDFA;
    }

    /// <summary>
    /// 获取opID
    /// </summary>
    /// <param name="opID"></param>
    public void OnGetOpIDCallBack(string opID)
    {
        Debug.Log("----------------------opID:" + opID);
        PluginSingleton<ThirdPlatformMgr>.Instance.enopid = opID;
        Debug.Log("----------------------enopid:" + PluginSingleton<ThirdPlatformMgr>.Instance.enopid);
    }

    public void OnGetSDKConfigCallBack(string content)
    {
        var intKey = -1;
        // For example, "2@callback@1" splits into "2" and "1", giving key 2 and isRecording set to
        // true. Empty content leaves the key at -1 and falls to default. int.Parse throws on a
        // non-numeric first part.
        var result = content.Split(new[] { "@callback@" }, System.StringSplitOptions.RemoveEmptyEntries);
        intKey = result.Length > 0 ? int.Parse(result[0]) : intKey;

        switch (intKey)
        {
            case 0: // OP_SHARE
                // The parsed value is stored first, and the flag is derived from it; only exactly
                // 1 counts as enabled, so 2 or 0 both turn the feature off.
                configValueMap[intKey] = int.Parse(result[1]);
                PluginSingleton<VersionMgr>.Instance.supportShare = configValueMap[intKey] == 1;
                break;
            case 1: // OP_WE_REC
                configValueMap[intKey] = int.Parse(result[1]);
                PluginSingleton<VersionMgr>.Instance.supportWeRec = configValueMap[intKey] == 1;
                break;
            case 2: // OP_RECORDING
                configValueMap[intKey] = int.Parse(result[1]);
                PluginSingleton<VersionMgr>.Instance.isRecording = configValueMap[intKey] == 1;
                break;
            case 3: // OP_VOICE
                configValueMap[intKey] = int.Parse(result[1]);
                PluginSingleton<VersionMgr>.Instance.suppportVoice = configValueMap[intKey] == 1;
                break;
            case 4: // OP_SET_IPV6_ADDRESS
                // Key 4 is not stored in configValueMap; its text goes directly to the network
                // client as an address.
                Debug.LogError("ipv6set:" + result[1]);
                CrystalNetClient.NetworkClient.GetIPv6CallBack(result[1]);
                break;
            default:
                break;
        }
    }

    /// <summary>
    //获取facebookInvite好友回调
    /// </summary>
    public void OnInvitebleFriendsModeCallBack(string InvitebleFriendsMode)
    {
        Debug.Log("OnInvitebleFriendsModeCallBack" + InvitebleFriendsMode);
        if (InvitebleFriendsMode.Equals("1"))
        {
            Debug.Log("sendmake_C1305_FacebookInviteFriend");
            // Requires a non-null facebookBindInfo; the same holds for the two handlers below,
            // which differ only in the first SendSession argument (2 and 3).
            PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.SendSession(1, 0);
        }
    }

    /// <summary>
    //获取facebook请求体力
    /// </summary>
    public void OnRequestForLivesModeCallBack(string requestForLivesMode)
    {
        Debug.Log("OnRequestForLivesModeCallBack" + requestForLivesMode);
        if (requestForLivesMode.Equals("1"))
        {
            Debug.Log("sendmake_C1307_FacebookAskEnergy");
            PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.SendSession(2, 0);
        }
    }

    //获取facebook赠送体力
    public void OnSendLivesModeCallBack(string sendLivesMode)
    {
        Debug.Log("OnSendLivesModeCallBack" + sendLivesMode);
        if (sendLivesMode.Equals("1"))
        {
            Debug.Log("sendmake_C1306_FacebookTaskSendEnergy");
            PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.SendSession(3, 0);
        }
    }

    #endregion

}
