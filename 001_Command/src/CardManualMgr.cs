public class CardManualMgr : PluginSingleton<CardManualMgr>
{
}
