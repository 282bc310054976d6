using System.Collections.Generic;

/// <summary>
/// Request bus from the views (actors, windows, input) to the combat logic: listeners register by ReqType and SendMsg calls every
/// listener of that type with the sender's arguments, in the order they registered (the same
/// rules as WinMsg: a listener registered twice is called twice; UnregisterMsg removes one).
/// </summary>
public class Req
{
    private static Dictionary<ReqType, List<BroadcastCallBack>> listeners = new Dictionary<ReqType, List<BroadcastCallBack>>();

    public static void RegisterMsg(ReqType _type, BroadcastCallBack _callBack)
    {
        if (_callBack == null)
            return;

        List<BroadcastCallBack> list = null;
        if (!listeners.TryGetValue(_type, out list))
        {
            list = new List<BroadcastCallBack>();
            listeners.Add(_type, list);
        }
        list.Add(_callBack);
    }

    public static void UnregisterMsg(ReqType _type, BroadcastCallBack _callBack)
    {
        List<BroadcastCallBack> list = null;
        if (listeners.TryGetValue(_type, out list))
        {
            list.Remove(_callBack);
        }
    }

    /// <summary>
    /// The listeners registered when SendMsg starts are called, even if one of them registers or
    /// unregisters others meanwhile.
    /// </summary>
    public static void SendMsg(ReqType _type, params object[] _objs)
    {
        List<BroadcastCallBack> list = null;
        if (!listeners.TryGetValue(_type, out list) || list.Count == 0)
            return;

        BroadcastCallBack[] callBacks = list.ToArray();
        for (int i = 0; i < callBacks.Length; i++)
        {
            callBacks[i](_objs);
        }
    }
}
