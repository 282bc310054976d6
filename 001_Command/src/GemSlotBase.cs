using UnityEngine;

/// <summary>
/// One of the signet's gem slots (Point1..Point9), shown only: index is the slot's number, matched
/// against GemSlotInfo.index. It shows the gem set into the slot, or an empty slot.
/// </summary>
public class GemSlotBase : UIGroup
{
    public int index;
    public GemSlotInfo slotInfo;

    public UISprite gemIcon;

    public override void InitGroup(GameObject _parent, params object[] objs)
    {
        InitGroup(_parent);
        if (objs.Length > 0)
        {
            index = (int)objs[0];
        }
    }

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        gemIcon = _parent.GetChildControl<UISprite>("Spt_Icon");
    }

    /// <summary>
    /// Shows the slot's gem; null or a slot without a gem shows it empty.
    /// </summary>
    public void SetGroup(GemSlotInfo _slotInfo)
    {
        slotInfo = _slotInfo;
        RefGem gemData = _slotInfo != null && _slotInfo.gemSid != 0 ? RefGem.GetRef(_slotInfo.gemRefId, false) : null;
        RefIcon.SetSprite(gemIcon, gemData != null ? gemData.Icon : string.Empty);
    }

    /// <summary>
    /// Empties the slot and drops its handlers.
    /// </summary>
    public void Clear()
    {
        ClearGroup();
        SetGroup(null);
    }
}
