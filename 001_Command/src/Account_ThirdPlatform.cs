using System;

public partial class Account_ThirdPlatform : Singleton<Account_ThirdPlatform>
{
    /// <summary>
    /// Who gets the account once the platform SDK has logged in (set by StartLogin, called by
    /// OnGetToken with the user name, uid and session code).
    /// </summary>
    private Action<string, long, string> tokenCallback;
}
