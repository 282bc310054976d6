/// <summary>
/// Game constants the server sets (ServerConstMgr): the server's list of values is in this order,
/// entry i being the constant numbered i+1.
/// </summary>
public enum DBConstGameType
{
    /// <summary> Cheat-check settings for the default (MTJ) release. </summary>
    ENUM_CONST_GAME_TYPE_MTJ = 1,
    /// <summary> Cheat-check settings for the Facebook release. </summary>
    ENUM_CONST_GAME_TYPE_FaceBook = 2,
    /// <summary> "1" turns the online rewards on. </summary>
    OnlineRewardSwitch = 3,
    /// <summary> Whether the online reward package is offered. </summary>
    _CT_ONLINE_PACKAGE_OPEN = 4,
}
