using UnityEngine;

/// <summary>
/// A resonance condition with the number of gems of each element it asks for (Lbl_Count1..4 in
/// the order of the condition's units); units asking for none are hidden.
/// </summary>
public class SignetCnndGroupEx : SignetCnndGroup
{
    public UILabelEx[] counts = new UILabelEx[4];

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        for (int i = 0; i < counts.Length; i++)
        {
            counts[i] = _parent.GetChildControl<UILabelEx>(string.Format("Lbl_Count{0}", i + 1));
        }
    }

    public override void SetGroup(SignetCondition _condition, CardSignetInfo _cardSignet)
    {
        base.SetGroup(_condition, _cardSignet);
        for (int i = 0; i < counts.Length; i++)
        {
            if (counts[i] == null)
            {
                continue;
            }
            bool show = _condition != null && i < _condition.condUnits.Count && _condition.condUnits[i].count > 0;
            counts[i].gameObject.SetActive(show);
            if (show)
            {
                counts[i].text = _condition.condUnits[i].count.ToString();
            }
        }
    }
}
