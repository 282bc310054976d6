/// <summary>
/// How the platform SDK is asked to log in again (ThirdPlatformMgr.processSDKReLogin, and
/// Account_ThirdPlatform.reLoginStyle): a plain re-login of the same account, or switching to
/// another account.
/// </summary>
public enum SDK_ACCOUNT_TYPE
{
    A_METHOD_RELOGIN = 0,
    A_METHOD_ACCOUNTSWITCH = 1,
}
