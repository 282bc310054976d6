using UnityEngine;

/// <summary>
/// Local notifications of the game (e.g. energy full): scheduled on the device when the client
/// goes to the background and withdrawn when it comes back. This build has no notification
/// service, so nothing is scheduled and BeginNotification only marks that they are on.
/// </summary>
public class CrystalNotify : PluginSingleton<CrystalNotify>
{
    public bool notifying = false;

    public void BeginNotification()
    {
        notifying = true;
    }

    public void ClearNotification()
    {
        notifying = false;
    }
}
