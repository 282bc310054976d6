/// <summary>
/// One friend of the player's KaKao account, as the platform reports it: ids, names, and whether
/// the friend can be invited or sent messages.
/// </summary>
public class KaKaoFriend
{
    public string kakaoID = string.Empty;
    public string kakaoUserID = string.Empty;
    public string kakaoName = string.Empty;
    public string kakaoNickName = string.Empty;
    public bool isAllowToRecvMsg;
    public bool isSupportEquip;
    public bool canNotInvite;
}
