/// <summary>
/// Effect group of a buff; ALL matches every group (RefBuffInfo EffectType).
/// </summary>
public enum EffectType
{
    ALL = 0,
}
