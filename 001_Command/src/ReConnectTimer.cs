using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reconnects sessions after a socket error. A session whose connection broke is put on the wait
/// list (WaitRetry); Launch calls Update every frame, which retries each waiting session once
/// RetryInterval seconds have passed, up to MaxRetry times. A session that is connected again
/// (isEndPointArrive) leaves the list; one that used up its tries is dropped and the player is
/// asked. EndRetry (the button of that prompt) empties the list. While the list is not empty
/// stage loads wait (WaitListExist).
/// </summary>
public class ReConnectTimer : PluginSingleton<ReConnectTimer>
{
    public const float RetryInterval = 3f;
    public const int MaxRetry = 3;

    private class RetryInfo
    {
        public Session session;
        public float nextTime;
        public int count;
    }

    private List<RetryInfo> waitList = new List<RetryInfo>();

    /// <summary>
    /// Set while another function shows the ConnectingWindow itself (only to grey the screen), so
    /// the reconnect does not treat that window as its own.
    /// </summary>
    public bool isOtherFunctionUsingConnectingWindow = false;

    public void WaitRetry(Session _session)
    {
        if (_session == null)
            return;

        for (int i = 0; i < waitList.Count; i++)
        {
            if (waitList[i].session == _session)
                return;
        }

        RetryInfo info = new RetryInfo();
        info.session = _session;
        info.nextTime = Time.realtimeSinceStartup + RetryInterval;
        info.count = 0;
        waitList.Add(info);
    }

    /// <summary>
    /// The first session still waiting to reconnect, or null when none is.
    /// </summary>
    public Session WaitListExist()
    {
        return waitList.Count > 0 ? waitList[0].session : null;
    }

    public void Update()
    {
        if (waitList.Count == 0)
            return;

        float now = Time.realtimeSinceStartup;
        for (int i = waitList.Count - 1; i >= 0; i--)
        {
            RetryInfo info = waitList[i];
            if (info.session.isEndPointArrive)
            {
                waitList.RemoveAt(i);
                continue;
            }

            if (now < info.nextTime)
                continue;

            if (info.count >= MaxRetry)
            {
                waitList.RemoveAt(i);
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ConnectServerAbnormal"), new EventDelegate.Callback(EndRetry), null, false);
                continue;
            }

            info.count++;
            info.nextTime = now + RetryInterval;
            Debug.LogWarning(CommTime.GetNowTimeString() + " ReConnectTimer retry " + info.count);
            info.session.Retry();
        }
    }

    public void EndRetry()
    {
        waitList.Clear();
    }
}
