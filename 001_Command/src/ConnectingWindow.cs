/*
 * Loads this window from local assets and keeps it out of open/close records and sorting.
 */
using UnityEngine;


public class ConnectingWindow : BaseWindowWrapper<ConnectingWindow>
{
    protected override void OnInitCfg()
    {
        base.OnInitCfg();
        fromLocal = true;//不需要消息就显示，从本地加载

        recordClose = false;
        recordOpen = false;
        sortWindow = false;
    }
}
