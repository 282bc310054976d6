public class LadderArenaMgr : PluginSingleton<LadderArenaMgr>
{
}
