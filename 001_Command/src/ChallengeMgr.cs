public class ChallengeMgr : PluginSingleton<ChallengeMgr>
{
}
