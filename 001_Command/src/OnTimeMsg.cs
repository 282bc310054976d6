using System.Collections.Generic;

/// <summary>
/// Timer message bus: listeners register by OnTimeMsgType and SendMsg calls every listener of
/// that type with the sender's arguments.
/// </summary>
public class OnTimeMsg
{
    private static Dictionary<OnTimeMsgType, List<BroadcastCallBack>> listeners = new Dictionary<OnTimeMsgType, List<BroadcastCallBack>>();

    public static void RegisterMsg(OnTimeMsgType _type, BroadcastCallBack _callBack)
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

    public static void UnregisterMsg(OnTimeMsgType _type, BroadcastCallBack _callBack)
    {
        List<BroadcastCallBack> list = null;
        if (listeners.TryGetValue(_type, out list))
        {
            list.Remove(_callBack);
        }
    }

    public static void SendMsg(OnTimeMsgType _type, params object[] _objs)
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
