using UnityEngine;

/// <summary>
/// How many of the signet's slots hold a gem, e.g. "3/9".
/// </summary>
public class GemCountGroup : UIGroup
{
    public UILabelEx count;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        count = _parent.GetChildControl<UILabelEx>("Lbl_Num");
    }

    public void SetGroup(CardSignetInfo _cardSignet)
    {
        if (count == null)
        {
            return;
        }
        count.text = _cardSignet != null
            ? string.Format("{0}/{1}", _cardSignet.GetSetSlotNum(), _cardSignet.slotInfoList.Count)
            : string.Empty;
    }
}
