public enum FBWInShowType
{
    /// <summary>
    /// Implicit values 0, 1, 2; order matters.
    /// </summary>
    InvintFriend = 0,//邀请好友
    RequestStrength,//请求体力
    GiveStrength,//赠送体力
} 
