public class ActivityTowerMgr : Singleton<ActivityTowerMgr>
{
}
