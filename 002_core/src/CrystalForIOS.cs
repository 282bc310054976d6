/*
 * Stub implementation for iOS: every override does nothing, and those with results return 0 or an
 * empty string, so callers get neutral values without any native call.
 */
using UnityEngine;

public class CrystalForIOS : TThirdPlatform
{
    public override int processSDKVersionUpdate()
    {
        // Returning 0 gives callers the same value as the base default.
        return 0;
    }

    public override void BtnEnterGame(string accountMSG)
    {

    }

    public override void processSDKLogin()
    {

    }

    public override void processSDKReLogin(int isSwitchAccount)
    {

    }

    public override void processGameRetureLoginScreen()
    {

    }

    public override void processEnterCreationRole()
    {

    }

    public override void processEnterGame(string accountMSG)
    {

    }

    public override void processUserLevelUp(int level)
    {

    }

    public override int getSDKUserCenterAmount()
    {
        return 0;
    }

    public override string getSDKUserCenterCententForIndex(int index)
    {
        // string.Empty rather than null, so callers can use the result without a null check.
        return string.Empty;
    }

    public override void processSDKUserCenterForIndex(int index)
    {

    }

    public override int getIsOpenPlatformScreen(string payMSG)
    {
        return 0;
    }

    public override void setPlatformPayOrderID(string orderID)
    {

    }

    public override void processPlatformPay(string payMSG)
    {

    }

    public override void processExitGame()
    {

    }

    public override void statisticalInterface(string statisticalStr)
    {

    }

    public override string getSDKConfig(string configStr)
    {
        return string.Empty;
    }

    public override void pushLocalNotification(string content)
    {
    }

    /// <summary>
    /// This overrides the base no-op with another no-op, so behaviour is the same either way.
    /// </summary>
    public override void sendFaceBookSelectInfo(string info, int type)
    {
    }

    public override string getIPv6(string mHost, string mPort)
    {
        // Callers receive an empty address string here, as they would from the base class.
        return string.Empty;
    }

}
