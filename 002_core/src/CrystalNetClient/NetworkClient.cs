using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace CrystalNetClient
{
    /// <summary>
    /// One TCP connection. Connect runs on a background thread that then reads frames; the
    /// handlers below are called on that thread, so their owner queues what they report.
    /// A close by the peer or a failed read or write reports onError; Close reports nothing.
    /// </summary>
    public class NetworkClient
    {
        public NetEventHandler onConnected;
        public NetEventHandler onError;
        public NetMessageHandler onMessage;

        private TcpClient client;
        private NetworkStream stream;
        private Thread thread;
        private volatile bool closed;
        private readonly object sendLock = new object();

        public bool Connected
        {
            get { return stream != null && !closed; }
        }

        /// <summary>
        /// Address of this end of the socket, empty until connected.
        /// </summary>
        public string LocalAddress
        {
            get
            {
                try
                {
                    if (client != null && client.Client != null && client.Client.LocalEndPoint is System.Net.IPEndPoint)
                    {
                        System.Net.IPAddress address = ((System.Net.IPEndPoint)client.Client.LocalEndPoint).Address;
                        return (address.IsIPv4MappedToIPv6 ? address.MapToIPv4() : address).ToString();
                    }
                }
                catch (ObjectDisposedException)
                {
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The server address the platform SDK gives on an IPv6-only network (its config key
        /// OP_SET_IPV6_ADDRESS); while set, connections dial it in place of the host name.
        /// </summary>
        public static string ipv6Address = string.Empty;

        /// <summary>
        /// Called with the address the platform SDK resolved for the servers on an IPv6-only network.
        /// </summary>
        public static void GetIPv6CallBack(string _address)
        {
            ipv6Address = _address ?? string.Empty;
        }

        public void Connect(string host, int port)
        {
            if (!string.IsNullOrEmpty(ipv6Address))
            {
                host = ipv6Address;
            }
            closed = false;
            thread = new Thread(() => Run(host, port));
            thread.IsBackground = true;
            thread.Name = "NetworkClient " + host + ":" + port;
            thread.Start();
        }

        private void Run(string host, int port)
        {
            TcpClient tcp = new TcpClient();
            client = tcp;
            try
            {
                tcp.NoDelay = true;
                tcp.Connect(host, port);
                stream = tcp.GetStream();
            }
            catch (SocketException ex)
            {
                Fail(ex);
                return;
            }
            catch (Exception)
            {
                Fail(new SocketException((int)SocketError.HostNotFound));
                return;
            }

            if (closed)
            {
                return;
            }
            if (onConnected != null)
            {
                onConnected(this, null);
            }

            try
            {
                while (!closed)
                {
                    NetworkPacket packet = NetworkPacket.ReadFrame(stream);
                    if (packet == null)
                    {
                        Fail(new SocketException((int)SocketError.ConnectionReset));
                        return;
                    }
                    if (onMessage != null)
                    {
                        onMessage(packet);
                    }
                }
            }
            catch (Exception ex)
            {
                Fail(ToSocketException(ex));
            }
        }

        public void Send(NetworkPacket packet)
        {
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
                Fail(ToSocketException(ex));
            }
        }

        public void Close()
        {
            closed = true;
            if (client != null)
            {
                client.Close();
            }
            client = null;
            stream = null;
        }

        private void Fail(SocketException ex)
        {
            if (closed)
            {
                return;
            }
            Close();
            if (onError != null)
            {
                onError(this, ex);
            }
        }

        private static SocketException ToSocketException(Exception ex)
        {
            SocketException socketEx = ex as SocketException;
            if (socketEx == null && ex.InnerException != null)
            {
                socketEx = ex.InnerException as SocketException;
            }
            return socketEx ?? new SocketException((int)SocketError.ConnectionReset);
        }
    }
}
