/// <summary>
/// How the attacker's element stands to the target's. Spellings used by different files are
/// aliases of one value.
/// </summary>
public enum ElementResult
{
    /// <summary> Neither restrains the other. </summary>
    eqs = 0,
    NORMAL = eqs,

    /// <summary> The attacker's element restrains the target's: more damage. </summary>
    Restrain = 1,
    ElementResult_Restraint = Restrain,

    /// <summary> The attacker's element is restrained by the target's: less damage. </summary>
    RestraintBy = 2,
    ElementResult_Restrained = RestraintBy,
}
