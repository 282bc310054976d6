using System.Collections.Generic;

/// <summary>
/// Message bus between windows and managers: listeners register by WinMsgType and SendMsg calls
/// every listener of that type with the sender's arguments, in the order they registered.
/// Registering the same listener twice calls it twice; UnregisterMsg removes one registration.
/// </summary>
public class WinMsg
{
    private static Dictionary<WinMsgType, List<BroadcastCallBack>> listeners = new Dictionary<WinMsgType, List<BroadcastCallBack>>();

    public static void RegisterMsg(WinMsgType _type, BroadcastCallBack _callBack)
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

    public static void UnregisterMsg(WinMsgType _type, BroadcastCallBack _callBack)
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
    public static void SendMsg(WinMsgType _type, params object[] _objs)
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
