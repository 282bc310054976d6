public class LevelMgr : PluginSingleton<LevelMgr>
{
}
