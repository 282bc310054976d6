public class ActivityMgr : PluginSingleton<ActivityMgr>
{
}
