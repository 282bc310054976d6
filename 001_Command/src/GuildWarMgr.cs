public class GuildWarMgr : PluginSingleton<GuildWarMgr>
{
}
