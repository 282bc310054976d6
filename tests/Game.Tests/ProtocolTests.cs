/*
 * Checks how NetworkPacket frames are written and read, and how NetworkClient handles a frame cut
 * short. OneByteStream hands over one byte per Read, as a socket may, so ReadFrame must keep
 * reading until each frame is whole. ReadFrame returns null when the stream ends cleanly between
 * frames, and throws EndOfStreamException when it ends inside a frame. The second test plays the
 * same bytes from a loopback peer that then closes. NetworkClient should pass the whole frame to
 * onMessage, report the cut one through onError as ConnectionReset, and then be disconnected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CrystalNetClient;
using Xunit;

namespace Game.Tests
{
    /// <summary>The wire frames (NetworkPacket) and how the socket (NetworkClient) reads them and reports a break.</summary>
    public class ProtocolTests
    {
        /// <summary>A stream that gives at most one byte per Read, as a socket may.</summary>
        class OneByteStream : MemoryStream
        {
            public OneByteStream(byte[] bytes) : base(bytes)
            {
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                // Capping count at 1 makes every call return at most one byte; the base stream
                // returns 0 once its bytes run out.
                return base.Read(buffer, offset, Math.Min(count, 1));
            }
        }

        /// <summary>
        /// Concatenates the arrays in order, so frames sit back to back as they would on the wire.
        /// </summary>
        static byte[] Join(params byte[][] parts)
        {
            List<byte> all = new List<byte>();
            foreach (byte[] part in parts)
            {
                all.AddRange(part);
            }
            return all.ToArray();
        }

        static byte[] AddItemFrame()
        {
            return NetworkPacket.Create(0x08, 0x02, new c2g.S_AddItem.data { itemId = 104, gainTimeS = 1700000000, count = 3 }).ToFrame();
        }

        static void AssertAddItem(NetworkPacket packet)
        {
            Assert.Equal(0x08, packet.mainType);
            Assert.Equal(0x02, packet.subType);
            c2g.S_AddItem.data item = packet.GetPacketData<c2g.S_AddItem.data>();
            Assert.Equal(104, item.itemId);
            Assert.Equal(1700000000, item.gainTimeS);
            Assert.Equal(3, item.count);
        }

        [Fact]
        public void FramesArrivingByteByByteAndBackToBackAreReadWholeInOrder()
        {
            // The second frame has an empty body: a message with no fields set.
            Stream stream = new OneByteStream(Join(AddItemFrame(), NetworkPacket.Create(0x0c, 0x11, null).ToFrame()));

            AssertAddItem(NetworkPacket.ReadFrame(stream));
            NetworkPacket empty = NetworkPacket.ReadFrame(stream);
            Assert.Equal(0x0c, empty.mainType);
            Assert.Equal(0x11, empty.subType);
            Assert.Empty(empty.body);
            // Both frames have been read, and the stream ends exactly on a frame boundary, so the
            // result is null rather than an exception.
            Assert.Null(NetworkPacket.ReadFrame(stream));
        }

        [Fact]
        public void AStreamEndingMidFrameFailsAndTheClientReportsAReset()
        {
            byte[] frame = AddItemFrame();
            // Dropping the frame's last two bytes leaves a second frame that starts normally but
            // can never be completed.
            byte[] half = new byte[frame.Length - 2];
            Array.Copy(frame, half, half.Length);

            Stream stream = new MemoryStream(Join(frame, half));
            AssertAddItem(NetworkPacket.ReadFrame(stream));
            Assert.Throws<EndOfStreamException>(() => NetworkPacket.ReadFrame(stream));
            // Two zero bytes are not a whole frame either, so they throw rather than return null.
            Assert.Throws<EndOfStreamException>(() => NetworkPacket.ReadFrame(new MemoryStream(new byte[] { 0, 0 })));

            // The same bytes from a peer that then closes: the whole frame is handed on, the cut one reported as a reset.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
            // the client connects.
            listener.Start();
            try
            {
                List<NetworkPacket> received = new List<NetworkPacket>();
                SocketException error = null;
                ManualResetEventSlim failed = new ManualResetEventSlim();
                NetworkClient client = new NetworkClient();
                client.onMessage = (packet) => received.Add(packet);
                // onError sets the event so the test thread can wait for the failure, with a time
                // limit.
                client.onError = (sender, ex) => { error = ex; failed.Set(); };
                client.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    // Disposing the peer closes the connection right after the write, so the
                    // client's stream ends inside the cut frame.
                    peer.GetStream().Write(Join(frame, half), 0, frame.Length + half.Length);
                }

                Assert.True(failed.Wait(5000));
                Assert.Equal(SocketError.ConnectionReset, error.SocketErrorCode);
                // Exactly one packet is delivered: the whole frame, and nothing from the cut one.
                AssertAddItem(Assert.Single(received));
                Assert.False(client.Connected);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
