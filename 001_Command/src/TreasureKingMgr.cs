public class TreasureKingMgr : PluginSingleton<TreasureKingMgr>
{
}
