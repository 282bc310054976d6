using System;

/// <summary>
/// One game server of the login server list: filled from the center server's R_ServerList entry
/// (SetData) or converted from the platform SDK's list (ThirdServerListMgr).
/// </summary>
public class ServerInfo
{
    public int id;

    /// <summary>
    /// Shown before the name in the list, e.g. "12服"; empty for servers from the SDK list.
    /// </summary>
    public string number = string.Empty;

    public string name = string.Empty;

    public string ip = string.Empty;

    public string port = string.Empty;

    public ServerStatus status;

    public ServerLoadState load;

    /// <summary>
    /// When a closed or maintained server opens again, as local time; 1970 when the server sent none.
    /// </summary>
    public DateTime openTime = TimeUtil.FromUTC(0L);

    /// <summary>
    /// Copies one entry of the server list; the wire's status and load names are the client's.
    /// </summary>
    public void SetData(core.ServerInfo.data _data)
    {
        this.id = _data.id;
        this.number = _data.number;
        this.name = _data.name;
        this.ip = _data.ip;
        this.port = _data.port;
        this.status = (ServerStatus)Enum.Parse(typeof(ServerStatus), _data.status.ToString());
        this.load = (ServerLoadState)Enum.Parse(typeof(ServerLoadState), _data.load.ToString());
        this.openTime = TimeUtil.FromUTC(_data.openTime);
    }
}
