/*
 * Declares the callback shapes for socket errors and for received network packets.
 */
namespace CrystalNetClient
{
    public delegate void NetEventHandler( object sender, System.Net.Sockets.SocketException ex );
    public delegate void NetMessageHandler( NetworkPacket msg );
}
