/*
 * Reads a server constant chosen by the FaceBook check flag and, when it is non-empty, passes it
 * to the third-party platform's getSDKConfig; otherwise it does nothing.
 */
using UnityEngine;

public class CheckCheatMgr : Singleton<CheckCheatMgr>
{
    public void CheckCheat()
    {
        string strBase = Singleton<ServerConstMgr>.Instance.GetValue(VersionMgr.hasFBCheckCheat ? DBConstGameType.ENUM_CONST_GAME_TYPE_FaceBook : DBConstGameType.ENUM_CONST_GAME_TYPE_MTJ);
        if (string.IsNullOrEmpty(strBase))
        {
            return;
        }

        PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig(strBase);
    }
}
