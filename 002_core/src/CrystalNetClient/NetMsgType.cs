/*
 * Lists the kinds of network client messages: none, connected, error and data.
 */
namespace CrystalNetClient
{
    public enum NetMsgType
    {
        MsgType_None,
        MsgType_Connected,
        MsgType_Error,
        MsgType_Data,
    }

}
