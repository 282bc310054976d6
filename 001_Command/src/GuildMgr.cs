public class GuildMgr : PluginSingleton<GuildMgr>
{
}
