/// <summary>
/// Where a boss's warning effect is put: at the boss or at the centre of its target area.
/// </summary>
public enum AlertEffectPos
{
    Self,
    Center,
}
