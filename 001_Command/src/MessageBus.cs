using System.Collections.Generic;

/// <summary>
/// A message bus keyed by T: listeners register by message type and SendMsg calls every listener
/// of that type with the sender's arguments, in the order they registered. Registering the same
/// listener twice calls it twice; UnregisterMsg removes one registration. Each T has its own
/// listeners (WinMsg, Send, Req and OnTimeMsg).
/// </summary>
public class MessageBus<T>
{
    private static Dictionary<T, List<BroadcastCallBack>> listeners = new Dictionary<T, List<BroadcastCallBack>>();

    public static void RegisterMsg(T _type, BroadcastCallBack _callBack)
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

    public static void UnregisterMsg(T _type, BroadcastCallBack _callBack)
    {
        List<BroadcastCallBack> list = null;
        if (listeners.TryGetValue(_type, out list))
        {
            list.Remove(_callBack);
        }
    }

    /// <summary>
    /// Listeners may register or unregister while the message is sent: the ones registered when
    /// SendMsg starts are called.
    /// </summary>
    public static void SendMsg(T _type, params object[] _objs)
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
