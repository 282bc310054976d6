/*
 * Lets a guide step own a UIPanel and forward clicks. OnClick runs the onClick delegates. When the
 * guide-step-finish message arrives or the object is disabled, FinishGuideClick destroys the panel
 * and this component, then calls CreatePanel on every child widget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// vd组件,用来提升引导界面之上,以及单阻断处理,
/// vd组件以上不再托管
/// </summary>
public class DialogueGuideComponent : MonoBehaviour
{
    [NonSerialized]
    public UIPanel panel;
    [NonSerialized]
    public int guideID;


    [NonSerialized]
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public void ForceRebuildPanel()
    {
        var widgets = GetComponentsInChildren<UIWidget>();
        foreach (var widget in widgets)
        {
            if (widget.panel != null)
            {
                // Each widget is detached from its old panel and its reference cleared first, so
                // CreatePanel starts from a widget with no panel assigned.
                widget.panel.RemoveWidget(widget);
                widget.panel = null;
            }
            widget.CreatePanel();
        }
    }

    public void OnGuideEnd(object[] _objs)
    {
        FinishGuideClick();
        WinMsg.UnregisterMsg(WinMsgType.GUIDE_STEP_FINISH, OnGuideEnd);
    }

    public void FinishGuideClick()
    {
        // With no panel assigned, nothing is destroyed or rebuilt.
        if (panel != null)
        {
            UnityEngineExtends.Destroy(panel);
            UnityEngineExtends.Destroy(this);
            ForceRebuildPanel();
        }
    }

    void OnDisable()
    {
        FinishGuideClick();
        WinMsg.UnregisterMsg(WinMsgType.GUIDE_STEP_FINISH, OnGuideEnd);
    }

    void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}
