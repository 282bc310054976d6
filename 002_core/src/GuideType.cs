/// <summary>
/// Conditions of a guide step (RefGuide.GuideType).
/// Member order sets the values (0, 1, 2 ...).
/// </summary>
public enum GuideType
{
    Circle,
    Dialpgue,
    Enum_MapGuide,
    Force,
    Guide_Click,
    Weak,
}
