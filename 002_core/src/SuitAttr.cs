/// <summary>
/// One attribute of an equipment suit as its tip shows it: the attribute and value the suit
/// gives, and the extra value red parts add (fireExtra when that extra is in force).
/// </summary>
public class SuitAttr : AttrInfo
{
    public bool fireExtra;
    public int extraAttrValue;

    /// <summary>
    /// "name+value", followed by the extra in red when it is in force.
    /// </summary>
    public string GetSuitDesc()
    {
        string desc = GetDesc();
        if (fireExtra && extraAttrValue > 0)
        {
            desc += string.Format("[ff0000]{0}[-]", GetValue(extraAttrValue, true));
        }
        return desc;
    }

    /// <summary>
    /// As GetSuitDesc; with _useColor the base text is green when the suit is in force (_canUse)
    /// and grey when it is not.
    /// </summary>
    public string GetSuitAttrDesc(bool _canUse, bool _useColor)
    {
        string desc = GetDesc();
        if (_useColor)
        {
            desc = string.Format(_canUse ? "[00ff00]{0}[-]" : "[999999]{0}[-]", desc);
        }
        if (fireExtra && extraAttrValue > 0)
        {
            string extra = GetValue(extraAttrValue, true);
            desc += _useColor ? string.Format("[ff0000]{0}[-]", extra) : extra;
        }
        return desc;
    }
}
