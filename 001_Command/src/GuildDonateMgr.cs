public class GuildDonateMgr : PluginSingleton<GuildDonateMgr>
{
}
