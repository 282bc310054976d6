/// <summary>
/// Where on an actor an effect is bound (RefBuffInfo EffectPos values).
/// </summary>
public enum EffectPos
{
    EffectPos_Foot = 0,
    EffectPos_Middle = 1,
    EffectPos_Head = 2,
}
