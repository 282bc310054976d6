/// <summary>
/// Progress of the Seven tower entrance; the tower dungeon reads the star buffs from it.
/// </summary>
public class SevenMgr : PluginSingleton<SevenMgr>
{
    public SevenProgressInfo progressInfo = new SevenProgressInfo();
}
