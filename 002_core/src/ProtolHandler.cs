using System;
using System.Collections.Generic;
using CrystalNetClient;

/// <summary>
/// Routes each received packet to the handlers registered for its main and sub id. Ids come as
/// numbers or as members of the id enums; all are reduced to the 16-bit main and sub ids of the
/// frame. Several handlers may share an id; the same handler registered twice runs twice.
/// </summary>
public class ProtolHandler : PluginSingleton<ProtolHandler>
{
    public delegate void NetMessageHandler(NetworkPacket msg);

    private readonly Dictionary<int, List<NetMessageHandler>> handlers = new Dictionary<int, List<NetMessageHandler>>();

    /// <summary>
    /// A handler registered with _first set runs before the handlers registered without it.
    /// </summary>
    public void RegisterHandler(int main, int sub, NetMessageHandler handler, bool _first = false)
    {
        List<NetMessageHandler> list;
        int key = Key(main, sub);
        if (!handlers.TryGetValue(key, out list))
        {
            list = new List<NetMessageHandler>();
            handlers.Add(key, list);
        }
        if (_first)
        {
            list.Insert(0, handler);
        }
        else
        {
            list.Add(handler);
        }
    }

    public void RegisterHandler(uint main, uint sub, NetMessageHandler handler, bool _first = false)
    {
        RegisterHandler((int)main, (int)sub, handler, _first);
    }

    public void RegisterHandler(Enum main, int sub, NetMessageHandler handler, bool _first = false)
    {
        RegisterHandler(Convert.ToInt32(main), sub, handler, _first);
    }

    public void RegisterHandler(Enum main, uint sub, NetMessageHandler handler, bool _first = false)
    {
        RegisterHandler(Convert.ToInt32(main), (int)sub, handler, _first);
    }

    public void RegisterHandler(int main, Enum sub, NetMessageHandler handler, bool _first = false)
    {
        RegisterHandler(main, Convert.ToInt32(sub), handler, _first);
    }

    public void RegisterHandler(Enum main, Enum sub, NetMessageHandler handler, bool _first = false)
    {
        RegisterHandler(Convert.ToInt32(main), Convert.ToInt32(sub), handler, _first);
    }

    /// <summary>
    /// Removes one registration of the handler (a delegate equal to it) for the id.
    /// </summary>
    public void UnregisterHandler(int main, int sub, NetMessageHandler handler)
    {
        List<NetMessageHandler> list;
        if (handlers.TryGetValue(Key(main, sub), out list))
        {
            list.Remove(handler);
        }
    }

    public void UnregisterHandler(uint main, uint sub, NetMessageHandler handler)
    {
        UnregisterHandler((int)main, (int)sub, handler);
    }

    public void UnregisterHandler(Enum main, int sub, NetMessageHandler handler)
    {
        UnregisterHandler(Convert.ToInt32(main), sub, handler);
    }

    public void UnregisterHandler(Enum main, uint sub, NetMessageHandler handler)
    {
        UnregisterHandler(Convert.ToInt32(main), (int)sub, handler);
    }

    public void UnregisterHandler(int main, Enum sub, NetMessageHandler handler)
    {
        UnregisterHandler(main, Convert.ToInt32(sub), handler);
    }

    public void UnregisterHandler(Enum main, Enum sub, NetMessageHandler handler)
    {
        UnregisterHandler(Convert.ToInt32(main), Convert.ToInt32(sub), handler);
    }

    /// <summary>
    /// Calls the handlers of the packet's id in order; a packet nobody registered for is dropped.
    /// A handler that registers or unregisters while running changes only later packets.
    /// </summary>
    public void Dispatch(NetworkPacket packet)
    {
        List<NetMessageHandler> list;
        if (!handlers.TryGetValue(Key(packet.mainType, packet.subType), out list) || list.Count == 0)
        {
            return;
        }
        NetMessageHandler[] copy = list.ToArray();
        for (int i = 0; i < copy.Length; i++)
        {
            copy[i](packet);
        }
    }

    private static int Key(int main, int sub)
    {
        return ((main & 0xffff) << 16) | (sub & 0xffff);
    }
}
