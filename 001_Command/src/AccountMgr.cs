/*
 * Picks one account implementation when Init runs and forwards to it. A third-party platform takes
 * precedence, then the fast-login flag, and otherwise the default account. Clear forwards only
 * once a choice exists.
 */
using UnityEngine;

public class AccountMgr : Singleton<AccountMgr>
{
    private IAccount accountObj;

    /// <summary>
    /// Stays null until Init runs, so callers must not use it before then.
    /// </summary>
    public IAccount AccountLogic
    {
        get { return accountObj; }
    }

    public void Init()
    {
        if (PluginSingleton<ThirdPlatformMgr>.Instance.IsThirdPlatform())
        {
            accountObj = Singleton<Account_ThirdPlatform>.Instance;
        }
        else if (PluginSingleton<VersionMgr>.Instance.fastLogin)
        {
            accountObj = Singleton<Account_FastLogin>.Instance;
        }
        else
        {
           accountObj = Singleton<Account_MJ>.Instance;
        }
        // Init runs on the chosen account after selection, so it runs once per Init call, even
        // when a later call picks the same singleton again.
        accountObj.Init();
    }

    public void Clear()
    {
        if (accountObj != null)
            accountObj.Clear();
    }
}
