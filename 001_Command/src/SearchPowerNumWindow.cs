/*
 * Each time the window is pre-opened, fills a progress bar from 0 to full and writes the maze
 * energy total on its label. The label is set only when MazeMgr has maze info.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using core;
using ProtoBuf;

public class SearchPowerNumWindow : BaseWindowWrapper<SearchPowerNumWindow>
{
    private UIProgressBar progress;
    private UILabelEx power;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        progress = uiPrefab.GetChildControl<UIProgressBar>("UIPrg_Power");
        power = uiPrefab.GetChildControl<UILabelEx>("UIPrg_Power/Lbl_Content");
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        RefreshWnd();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    private void RefreshWnd()
    {
        progress.value = 0;
        CoDelegator.Coroutine(ChangeProgressBar());
        if (PluginSingleton<MazeMgr>.Instance.mazeInfo == null)
        {
            return;
        }

        power.text = string.Format("[FFFF00]{0}[-]/{1}", PluginSingleton<MazeMgr>.Instance.mazeInfo.sumEnergy, PluginSingleton<MazeMgr>.Instance.mazeInfo.sumEnergy);
    }

    IEnumerator ChangeProgressBar()
    {
        // With the bar at 0, each frame adds 0.01, so the fill takes about 100 frames. When the
        // step is not positive, the bar jumps straight to full.
        float interval = (1 - progress.value) / 100;
        if (interval > 0)
        {
            while (progress.value < 1)
            {
                progress.value += interval;
                yield return null;
            }
        }
        else
        {
            progress.value = 1;
        }
    }
}
