public class GuildTDMgr : PluginSingleton<GuildTDMgr>
{
}
