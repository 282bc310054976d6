// Stand-in for the game's servers: a loopback listener that reads the client's frames
// (CrystalNetClient.NetworkPacket) and hands each to the handler registered for its (main, sub).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CrystalNetClient;

namespace GameServer
{
    /// <summary> One client connection; State holds what the server knows about it. </summary>
    public class Connection
    {
        public readonly int id;
        public readonly string server;
        private readonly NetworkStream stream;
        private readonly object sendLock = new object();
        public Account account;
        public Player player;

        public Connection(int _id, string _server, NetworkStream _stream)
        {
            id = _id;
            server = _server;
            stream = _stream;
        }

        public void Send(NetworkPacket packet)
        {
            if (packet == null)
            {
                return;
            }
            Console.WriteLine(string.Format("{0}#{1} <- {2:x2}/{3:x2} {4} bytes", server, id, packet.mainType, packet.subType, packet.body.Length));
            byte[] frame = packet.ToFrame();
            try
            {
                lock (sendLock)
                {
                    stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(server + "#" + id + " send failed: " + ex.Message);
            }
        }

        /// <summary> Sends a message (the nested `data` object of one of the client's message classes) under the given id. </summary>
        public void Send(int main, int sub, object body)
        {
            Send(NetworkPacket.Create((ushort)main, (ushort)sub, body));
        }

        /// <summary> Answers a request under the request's own id. </summary>
        public void Reply(NetworkPacket request, object body)
        {
            Send(request.mainType, request.subType, body);
        }
    }

    /// <summary> Accepts connections on one port and dispatches their frames, one at a time. </summary>
    public abstract class Listener
    {
        public delegate void Handler(Connection conn, NetworkPacket packet);

        private readonly Dictionary<int, Handler> handlers = new Dictionary<int, Handler>();
        private readonly Dictionary<int, string> names = new Dictionary<int, string>();
        private readonly string name;
        private readonly string builderPrefix;
        private int nextId;

        /// <summary> All handlers of both servers run under this lock, so the store needs no other. </summary>
        public static readonly object Gate = new object();

        protected Listener(string _name, string _builderPrefix)
        {
            name = _name;
            builderPrefix = _builderPrefix;
        }

        /// <summary> Registers a handler for (main, sub). </summary>
        protected void On(int main, int sub, string request, Handler handler)
        {
            handlers[(main << 16) | sub] = handler;
            names[(main << 16) | sub] = request;
        }

        /// <summary>
        /// Registers a handler for the request whose client builder is make_{prefix}MMSS_{request};
        /// the id is read from the builder's name (for requests whose id only the builder carries).
        /// </summary>
        protected void On(string request, Handler handler)
        {
            foreach (Type t in typeof(NetworkPacket).Assembly.GetTypes())
            {
                if (t.Name.StartsWith("make_" + builderPrefix) && t.Name.EndsWith("_" + request) && t.Name.Length == 11 + request.Length)
                {
                    On(Convert.ToInt32(t.Name.Substring(6, 2), 16), Convert.ToInt32(t.Name.Substring(8, 2), 16), request, handler);
                    return;
                }
            }
            Console.WriteLine("  ! " + name + ": no client builder make_" + builderPrefix + "????_" + request + " yet; request not answered");
        }

        public void Start(string host, int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Parse(host), port);
            listener.Start();
            Console.WriteLine(name + " listening on " + host + ":" + port + " (" + handlers.Count + " requests answered)");
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    client.NoDelay = true;
                    Connection conn = new Connection(Interlocked.Increment(ref nextId), name, client.GetStream());
                    Thread reader = new Thread(() => Serve(client, conn));
                    reader.IsBackground = true;
                    reader.Start();
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private void Serve(TcpClient client, Connection conn)
        {
            Console.WriteLine(name + "#" + conn.id + " connected");
            try
            {
                while (true)
                {
                    NetworkPacket packet = NetworkPacket.ReadFrame(client.GetStream());
                    if (packet == null)
                    {
                        break;
                    }
                    Dispatch(conn, packet);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(name + "#" + conn.id + " read failed: " + ex.Message);
            }
            client.Close();
            lock (Gate)
            {
                Closed(conn);
            }
            Console.WriteLine(name + "#" + conn.id + " closed");
        }

        private void Dispatch(Connection conn, NetworkPacket packet)
        {
            int key = (packet.mainType << 16) | packet.subType;
            Handler handler;
            string request;
            names.TryGetValue(key, out request);
            Console.WriteLine(string.Format("{0}#{1} -> {2:x2}/{3:x2} {4}", name, conn.id, packet.mainType, packet.subType, request ?? "(not answered)"));
            if (!handlers.TryGetValue(key, out handler))
            {
                return;
            }
            lock (Gate)
            {
                try
                {
                    handler(conn, packet);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("  ! " + request + " failed: " + ex);
                }
            }
        }

        /// <summary> Called when a connection ends. </summary>
        protected virtual void Closed(Connection conn)
        {
        }
    }
}
