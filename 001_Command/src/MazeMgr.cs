public class MazeMgr : PluginSingleton<MazeMgr>
{
}
