// Stand-in for the YunVa voice-chat SDK: the command channel its native callbacks name (YvCallBack).
namespace YunvaIM
{
    public enum CmdChannel
    {
    }
}
