using UnityEngine;

/// <summary>
/// A gem slot of the signet that can be pressed and selected (the signet window's slots); the
/// display is GemSlotBase's.
/// </summary>
public class GemSlotGroup : GemSlotBase
{
    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
    }

    /// <summary>
    /// The one handler run when the slot is pressed.
    /// </summary>
    public void SetOnPressCall(EventDelegate.Callback _callback, bool oneShot = false)
    {
        if (groupButton != null)
        {
            groupButton.onPress.Clear();
            EventDelegate.Add(groupButton.onPress, _callback, oneShot);
        }
    }
}
