// Stand-in for the platform SDK's Android activity: the methods CrystalForAndroid calls on
// currentActivity. Sign-in, billing, sharing and statistics services are not rebuilt: sign-in answers
// with the device's own account, billing always answers unpaid, a share always fails, the user
// centre offers switching account, the rest does nothing.
using UnityEngine;

namespace com.unity3d.player
{
    public class SdkActivity
    {
        /// <summary> The game object the game's bridge (TThirdPlatform) sits on; answers go there. </summary>
        const string Receiver = "ThirdPlatformAccess";

        /// <summary> What the SDK shows the player when a payment does not go through. </summary>
        const string PaymentNotCompleted = "Payment was not completed.";

        /// <summary> 0: no SDK update to run. </summary>
        public int processSDKVersionUpdate()
        {
            return 0;
        }

        /// <summary> Signs in with the device's own account: the token is the device id. </summary>
        public void processSDKLogin()
        {
            UnityPlayer.UnitySendMessage(Receiver, "OnLoginCallBack", SystemInfo.deviceUniqueIdentifier);
        }

        /// <summary>
        /// Logging out or switching account: the SDK first reports the logout to the game, then
        /// signs in again with the same device account.
        /// </summary>
        public void processSDKReLogin(int isSwitchAccount)
        {
            UnityPlayer.UnitySendMessage(Receiver, "OnLogoutAccountCallBack", SystemInfo.deviceUniqueIdentifier);
            processSDKLogin();
        }

        public void processGameRetureLoginScreen()
        {
        }

        public void processEnterCreationRole()
        {
        }

        public void processEnterGame(string accountMSG)
        {
        }

        public void processUserLevelUp(int level)
        {
        }

        /// <summary> The user centre's entries: switching account is the one this SDK runs. </summary>
        static readonly string[] UserCenter = { "Switch account" };

        public int getSDKUserCenterAmount()
        {
            return UserCenter.Length;
        }

        public string getSDKUserCenterCententForIndex(int index)
        {
            return index >= 0 && index < UserCenter.Length ? UserCenter[index] : string.Empty;
        }

        /// <summary> Entry 0, switching account: the logout is reported, then the device signs in again. </summary>
        public void processSDKUserCenterForIndex(int index)
        {
            if (index == 0)
            {
                processSDKReLogin(1);
            }
        }

        /// <summary> 0: the SDK has no pay screen of its own; the game opens its shop window. </summary>
        public int getIsOpenPlatformScreen(string payMSG)
        {
            return 0;
        }

        public void setPlatformPayOrderID(string orderID)
        {
        }

        /// <summary>
        /// Billing: the payment never goes through. The SDK tells the player so through the game's
        /// showMessage and sends no order callback (onGooglePayOrderIDCallBack), so the game
        /// reports no order to its server and nothing is granted.
        /// </summary>
        public void processPlatformPay(string payMSG)
        {
            UnityPlayer.UnitySendMessage(Receiver, "showMessage", PaymentNotCompleted);
        }

        public void processExitGame()
        {
            Application.Quit();
        }

        public void statisticalInterface(string statisticalMSG)
        {
        }

        /// <summary>
        /// No configuration values. A share ("15_7..." from the task, level-up or card windows) cannot
        /// reach the social network, so the SDK reports the share dialog as not shared ("0").
        /// </summary>
        public string getSDKConfig(string configStr)
        {
            if (configStr.StartsWith("15_7"))
            {
                UnityPlayer.UnitySendMessage(Receiver, "OnFBShareViewCallBack", "0");
            }
            return string.Empty;
        }

        public void pushLocalNotification(string content)
        {
        }
    }
}
