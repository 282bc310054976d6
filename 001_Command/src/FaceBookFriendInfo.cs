/// <summary>
/// One Facebook friend as the platform reports it; isPlayer is set for friends who play the game.
/// </summary>
public class FaceBookFriendInfo
{
    public string id = string.Empty;
    public string name = string.Empty;
    public string iconUrl = string.Empty;
    public bool isPlayer;
}
