public class RichRiskMgr : PluginSingleton<RichRiskMgr>
{
}
