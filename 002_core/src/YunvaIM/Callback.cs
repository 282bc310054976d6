/*
 * Declares the native command callback signature and a one-argument generic callback.
 */
namespace YunvaIM {
    public delegate void YvCallBack(CmdChannel type, uint cmdid, uint parser, uint context);

    public delegate void Callback<T>(T arg1);
}
