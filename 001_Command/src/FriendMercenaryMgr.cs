public class FriendMercenaryMgr : PluginSingleton<FriendMercenaryMgr>
{
}
