/// <summary>
/// The tabs of the card detail window. The other names open the tab that holds their view: the
/// base info, level and star panels are on the hero tab.
/// </summary>
public enum CardDetailType
{
    Hero = 0,
    Detail = 1,
    Skill = 2,
    Break = 3,
    Base = Hero,
    Info = Hero,
    CardDetail_Info = Hero,
    Star = Hero,
    StarLevel = Hero,
    PromoteStarLevel = Hero,
}
