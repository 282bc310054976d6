/// <summary>
/// A guardian model's clips, as indices into GuardianObject.animTypeArray.
/// </summary>
public enum GuardianAnimationType
{
    IDLE = 0,
    SKILL,
    RUN,
    RANDOM_IDLE,
}
