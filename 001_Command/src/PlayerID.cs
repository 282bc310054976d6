/// <summary>
/// A player across servers: character id and server id. Two ids are equal when both match.
/// </summary>
public class PlayerID
{
    public long cid;
    public int serverId;

    public PlayerID()
    {
    }

    public PlayerID(long _cid, int _serverId)
    {
        cid = _cid;
        serverId = _serverId;
    }

    /// <summary>The player himself (his character on the server he plays).</summary>
    public bool IsSelf()
    {
        return cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id && serverId == Singleton<LoginMgr>.Instance.selectServer;
    }

    public override bool Equals(object obj)
    {
        PlayerID other = obj as PlayerID;
        return other != null && other.cid == cid && other.serverId == serverId;
    }

    public override int GetHashCode()
    {
        return cid.GetHashCode() ^ serverId;
    }
}
