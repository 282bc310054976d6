/// <summary>
/// The part of TrialSelectWindow that shows each trial as open or locked, from the trial state
/// ChallengeMgr keeps (refreshed by the trial info reply).
/// </summary>
public partial class TrialSelectWindow
{
    void RefreshWnd()
    {
        foreach (var pair in btnDict)
        {
            TrialInfo ti = PluginSingleton<ChallengeMgr>.Instance.GetTrialLevelType(pair.Key);
            bool open = ti != null && ti.open;
            pair.Value.gameObject.SetActive(open);
            if (lockBtnDict.ContainsKey(pair.Key))
                lockBtnDict[pair.Key].gameObject.SetActive(!open);
        }
    }
}
