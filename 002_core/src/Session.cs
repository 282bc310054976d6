using System;
using System.Collections.Generic;
using System.Net.Sockets;
using CrystalNetClient;
using UnityEngine;

/// <summary>
/// A connection to one server: MJSession to the center (account) server, session to the game
/// server. The socket runs on its own thread; what it reports (connected, error, packets) is
/// queued and handed on by DiapatchAllMessage on the frame loop, so every callback and packet
/// handler runs on the main thread.
/// A packet sent while the socket is not up waits in the send list (WaitCount) until
/// EnterGamePackage sends it; ClearSendPackage drops it. A send on a session that was logged out
/// connects it again to the server it last connected to.
/// </summary>
public class Session
{
    public delegate void TooltipOneText(string _content, EventDelegate.Callback _call_right, EventDelegate.Callback _call_left, bool _showClose);
    public delegate void TooltipThreeTexts(string _content, string _btnText_left, string _btnText_right, EventDelegate.Callback _call_left, EventDelegate.Callback _call_right, bool _showClose);

    public static Session MJSession;
    public static Session session;

    /// <summary> Called once a second by Launch. </summary>
    public static EventDelegate.Callback TimerInSecond;
    /// <summary> Executed every frame by DiapatchAllMessage. </summary>
    public static List<EventDelegate> onUpdate = new List<EventDelegate>();

    public static TooltipOneText ShowTooltip1;
    public static TooltipThreeTexts ShowTooltip2;
    public static Func<string, bool> CheckWindowHasOpen;

    /// <summary> Key set from the player id after login and reset on logout. </summary>
    public static int encryptCopde = 0;
    /// <summary> Remote switch read by VersionMgr. </summary>
    public static bool openencrypt = false;

    private static readonly List<Session> sessions = new List<Session>();

    public readonly bool isGameSession;
    public readonly string name;

    /// <summary> Address and port that Retry connects to. </summary>
    public string domainName = string.Empty;
    public string port = string.Empty;

    public List<EventDelegate> onConnectCallback = new List<EventDelegate>();
    public List<EventDelegate> onSocketError = new List<EventDelegate>();

    /// <summary> True from the first successful connect of this session. </summary>
    public bool isEndPointArrive = false;

    private NetworkClient client;
    private string lastIp;
    private string lastPort;
    private readonly List<NetworkPacket> sendList = new List<NetworkPacket>();

    private struct NetEvent
    {
        public NetMsgType type;
        public NetworkClient client;
        public NetworkPacket packet;
        public SocketException error;
    }

    private readonly Queue<NetEvent> events = new Queue<NetEvent>();

    public Session(bool _isGameSession, string _name)
    {
        isGameSession = _isGameSession;
        name = _name;
        lock (sessions)
        {
            sessions.Add(this);
        }
    }

    /// <summary> Packets waiting in the send list. </summary>
    public int WaitCount
    {
        get { return sendList.Count; }
    }

    /// <summary> Local address of the socket, empty while not connected. </summary>
    public string SocketAddress
    {
        get { return client != null ? client.LocalAddress : string.Empty; }
    }

    public bool IsConnected
    {
        get { return client != null && client.Connected; }
    }

    /// <summary>
    /// Drops any current connection and connects to ip:_port. onConnectCallback runs when the
    /// socket is up, onSocketError when it fails or later breaks.
    /// </summary>
    public void Connect(string ip, string _port)
    {
        Close();
        lastIp = ip;
        lastPort = _port;
        int portNumber;
        if (!int.TryParse(_port, out portNumber))
        {
            Debug.LogError(name + " bad port: " + _port);
            Enqueue(new NetEvent { type = NetMsgType.MsgType_Error, error = new SocketException((int)SocketError.AddressNotAvailable) });
            return;
        }
        NetworkClient newClient = new NetworkClient();
        newClient.onConnected = (sender, ex) => Enqueue(new NetEvent { type = NetMsgType.MsgType_Connected, client = newClient });
        newClient.onError = (sender, ex) => Enqueue(new NetEvent { type = NetMsgType.MsgType_Error, client = newClient, error = ex });
        newClient.onMessage = (msg) => Enqueue(new NetEvent { type = NetMsgType.MsgType_Data, client = newClient, packet = msg });
        client = newClient;
        Debug.Log(name + " connect " + ip + ":" + _port);
        newClient.Connect(ip, portNumber);
    }

    /// <summary>
    /// Connects again to domainName:port (used as a one-shot socket error handler).
    /// </summary>
    public void Retry()
    {
        Connect(domainName, port);
    }

    /// <summary>
    /// Sends now when the socket is up; otherwise the packet waits in the send list, and a
    /// logged-out session connects again (onConnectCallback then sends what waits).
    /// </summary>
    public void Send(NetworkPacket packet)
    {
        if (packet == null)
        {
            return;
        }
        if (IsConnected)
        {
            client.Send(packet);
        }
        else
        {
            sendList.Add(packet);
            if (client == null && lastIp != null)
            {
                Connect(lastIp, lastPort);
            }
        }
    }

    /// <summary>
    /// Sends the packets waiting in the send list, in order, if the socket is up.
    /// </summary>
    public void EnterGamePackage()
    {
        if (!IsConnected)
        {
            return;
        }
        List<NetworkPacket> waiting = new List<NetworkPacket>(sendList);
        sendList.Clear();
        for (int i = 0; i < waiting.Count; i++)
        {
            client.Send(waiting[i]);
        }
    }

    public void ClearSendPackage()
    {
        sendList.Clear();
    }

    /// <summary>
    /// Closes the socket without reporting an error; queued events of the old socket are dropped.
    /// </summary>
    public void Logout()
    {
        Close();
    }

    public static void LogoutAll()
    {
        foreach (Session s in AllSessions())
        {
            s.Logout();
        }
    }

    /// <summary>
    /// On the frame loop: for each session, runs the connect and error callbacks and hands each
    /// received packet to ProtolHandler, then executes onUpdate.
    /// </summary>
    public static void DiapatchAllMessage()
    {
        foreach (Session s in AllSessions())
        {
            s.DispatchMessage();
        }
        EventDelegate.Execute(onUpdate);
    }

    private void DispatchMessage()
    {
        while (true)
        {
            NetEvent e;
            lock (events)
            {
                if (events.Count == 0)
                {
                    return;
                }
                e = events.Dequeue();
            }
            if (e.client != client && e.client != null)
            {
                continue;
            }
            switch (e.type)
            {
                case NetMsgType.MsgType_Connected:
                    isEndPointArrive = true;
                    Debug.Log(name + " connected");
                    EventDelegate.Execute(onConnectCallback);
                    break;
                case NetMsgType.MsgType_Error:
                    Debug.LogWarning(name + " socket error: " + (e.error != null ? e.error.SocketErrorCode.ToString() : string.Empty));
                    EventDelegate.Execute(onSocketError);
                    break;
                case NetMsgType.MsgType_Data:
                    PluginSingleton<ProtolHandler>.Instance.Dispatch(e.packet);
                    break;
            }
        }
    }

    private void Enqueue(NetEvent e)
    {
        lock (events)
        {
            events.Enqueue(e);
        }
    }

    private void Close()
    {
        if (client != null)
        {
            client.Close();
            client = null;
        }
        lock (events)
        {
            events.Clear();
        }
    }

    private static Session[] AllSessions()
    {
        lock (sessions)
        {
            return sessions.ToArray();
        }
    }
}
