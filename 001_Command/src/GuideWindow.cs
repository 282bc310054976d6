/*
 * Builds a highlight layer for a guide step by copying named widgets of another window into this
 * one, keeping only their visuals and making each copy follow its original. Each guide ID gets one
 * group object, built once and cached in guideMap, and opening shows only the current guide's
 * group. A background click closes the window and sends the guide-end message for the stored
 * guide.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideWindow : BaseWindowWrapper<GuideWindow>
{
    UIEventTrigger bgEvent;
    Dictionary<int, GameObject> guideMap = new Dictionary<int, GameObject>();
    RefGuide guide;

    int clickCount = 0;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        bgEvent = NGUITools.AddMissingComponent<UIEventTrigger>(uiPrefab.GetChildControl<Transform>("Container_Clone").gameObject);
        EventDelegate.Add(bgEvent.onClick, ClickBg);
    }
    void ClickBg()
    {
        clickCount++;
        if (clickCount >= 1)
        {
            // Closed before the end message, which may open this window again for the next step.
            DoClose();
            WinMsg.SendMsg((WinMsgType)WinMsgDef.WMSG_GUIDE_END, guide.ID);
        }
    }
    public void OpenGuide(RefGuide _guide)
    {
        // The group is rebuilt when the ID is new or its cached object has been destroyed, which
        // Unity reports as null.
        if (!guideMap.ContainsKey(_guide.ID) || guideMap[_guide.ID] == null)
        {
            BaseWindow window = WindowManager.Instance.GetWindow(_guide.ClickWindow);
            // The group parent is found or created by the GroupConditionValue name, so guides with
            // the same value share one parent.
            Transform parent = uiPrefab.GetChildControl<Transform>(_guide.GroupConditionValue);
            if (parent == null)
            {
                parent = NGUITools.AddChild(uiPrefab).transform;
                parent.name = _guide.GroupConditionValue;
            }
            guideMap[_guide.ID] = parent.gameObject;
            // ClickWidget lists semicolon-separated child paths in the target window; empty
            // entries are dropped.
            string[] widgetName = _guide.ClickWidget.Split(new char[]{ ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < widgetName.Length; i++)
            {
                GameObject widget = window.uiWindow.gameObject.GetChildControl<Transform>(widgetName[i]).gameObject;
                GameObject go = NGUITools.AddChild(parent.gameObject, widget);
                List<Component> components = new List<Component>();
                components.AddRange(go.GetComponents<Component>());
                components.AddRange(go.GetComponentsInChildren<Component>());
                // Only UIWidget-derived and Transform components survive; colliders, scripts and
                // all other components are destroyed immediately, so the copy draws but cannot
                // take clicks or run logic.
                for (int j = 0; j < components.Count; j++)
                {
                    if (!(components[j] is UIWidget) &&
                        !(components[j] is Transform))
                    {
                        components[j].DestroyImmediate();
                    }
                }
                NormalFollowObject follow = go.AddMissingComponent<NormalFollowObject>();
                follow.SetFollowObject(widget);
            }
        }
        // Only the current guide's group stays active; destroyed entries are skipped.
        foreach (var item in guideMap)
        {
            if (item.Value != null)
                item.Value.SetActive(item.Value == guideMap[_guide.ID]);
        }
        guide = _guide;
        clickCount = 0;
        DoOpen();
    }
}
