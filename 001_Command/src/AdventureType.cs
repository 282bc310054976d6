/// <summary>
/// The kind of adventure (story level) map: normal, elite (difficult) and hell levels, plus the
/// expedition levels. The code names the same kind in two spellings (NORMAL and Normal, Main,
/// General and Copy for the normal map; DIFFICULTY, Elite and Hero for the elite map; HELL and Hell),
/// so the spellings share one value. ERROR marks an empty slot.
/// </summary>
public enum AdventureType
{
    ERROR = -1,
    NORMAL = 0,
    Normal = NORMAL,
    Main = NORMAL,
    General = NORMAL,
    Copy = NORMAL,
    DIFFICULTY = 1,
    Elite = DIFFICULTY,
    Hero = DIFFICULTY,
    HELL = 2,
    Hell = HELL,
    Expedition = 3,
}
