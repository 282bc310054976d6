public class GuildDungeonMgr : PluginSingleton<GuildDungeonMgr>
{
}
