public class GuardianMgr : PluginSingleton<GuardianMgr>
{
}
