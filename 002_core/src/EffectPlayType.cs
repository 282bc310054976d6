/// <summary>
/// How a skill effect is played: held until the actor's attack animation fires it, or at once.
/// Spellings used by different files are aliases of one value.
/// </summary>
public enum EffectPlayType
{
    /// <summary> Attack phase: waits for the attack animation's event. </summary>
    Normal = 0,
    EffectPlayType_Attack = Normal,

    /// <summary> Played at once. </summary>
    InstantCast = 1,
    EffectPlayType_Normal = InstantCast,
}
