// Stand-in for the platform SDK's Android activity: the methods CrystalForAndroid calls on
// currentActivity. Sign-in, billing and statistics services are not rebuilt: sign-in answers with
// the device's own account, billing always answers unpaid, the rest does nothing.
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

        /// <summary> No user-centre entries. </summary>
        public int getSDKUserCenterAmount()
        {
            return 0;
        }

        public string getSDKUserCenterCententForIndex(int index)
        {
            return string.Empty;
        }

        public void processSDKUserCenterForIndex(int index)
        {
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

        /// <summary> No configuration values and no asynchronous config answers. </summary>
        public string getSDKConfig(string configStr)
        {
            return string.Empty;
        }

        public void pushLocalNotification(string content)
        {
        }
    }
}
