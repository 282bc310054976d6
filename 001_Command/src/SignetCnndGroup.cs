using UnityEngine;

/// <summary>
/// One resonance condition of a signet: the attribute it adds, shown bright when the card's set
/// gems meet the condition and grey when not.
/// </summary>
public class SignetCnndGroup : UIGroup
{
    public UILabelEx attrDesc;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        attrDesc = _parent.GetChildControl<UILabelEx>("Lbl_Desc");
    }

    public virtual void SetGroup(SignetCondition _condition, CardSignetInfo _cardSignet)
    {
        if (attrDesc == null)
        {
            return;
        }
        if (_condition == null)
        {
            attrDesc.text = string.Empty;
            return;
        }
        attrDesc.text = _condition.attr.GetDesc();
        attrDesc.color = _cardSignet != null && _condition.IsMatch(_cardSignet) ? Color.white : Color.gray;
    }
}
