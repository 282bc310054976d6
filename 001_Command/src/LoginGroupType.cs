/// <summary>
/// Login prize groups (LoginPrizeInfo.id): Normal is the seven-day login, any other id a
/// festival login.
/// </summary>
public enum LoginGroupType
{
    Normal = 1,
}
