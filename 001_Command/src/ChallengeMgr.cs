using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// The challenge hall: the trials (state of each trial type, this week's and today's hero bonuses)
/// and the red-tag counts that the other challenges report, summed for the main window's badge.
/// </summary>
public class ChallengeMgr : PluginSingleton<ChallengeMgr>
{
    public core.TrialHeroInfo.data trialHeroInfo = new core.TrialHeroInfo.data();
    public Dictionary<TrialLevelType, TrialInfo> trialInfoRecordDict = new Dictionary<TrialLevelType, TrialInfo>();
    Dictionary<ChallengeWindow.ChallengeType, int> redTags = new Dictionary<ChallengeWindow.ChallengeType, int>();

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 82, OnQueryTrialInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 84, OnTrialHeroRefresh, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 82, OnQueryTrialInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 84, OnTrialHeroRefresh);
        trialHeroInfo = new core.TrialHeroInfo.data();
        trialInfoRecordDict.Clear();
        redTags.Clear();
    }

    /// <summary>
    /// The trial's state; null until the trial info has arrived.
    /// </summary>
    public TrialInfo GetTrialLevelType(TrialLevelType _type)
    {
        TrialInfo info;
        trialInfoRecordDict.TryGetValue(_type, out info);
        return info;
    }

    /// <summary>
    /// Attempts left today over all open trials.
    /// </summary>
    public int GetTrialTotalChance()
    {
        int total = 0;
        foreach (TrialInfo info in trialInfoRecordDict.Values)
        {
            if (info.open)
            {
                total += info.GetRemainTimes();
            }
        }
        return total;
    }

    /// <summary>
    /// Records how many things wait in a challenge (rewards to fetch, resets left, ...).
    /// </summary>
    public void SetRedTag(ChallengeWindow.ChallengeType _type, int _count)
    {
        redTags[_type] = _count;
    }

    /// <summary>
    /// Everything that waits in the challenge hall: the reported red tags and the trial attempts left.
    /// </summary>
    public int CaluChallengeCnt()
    {
        int count = 0;
        foreach (int value in redTags.Values)
        {
            count += value;
        }
        return count + GetTrialTotalChance();
    }

    void OnQueryTrialInfo(NetworkPacket _msg)
    {
        S_QueryTrialInfo.data data = _msg.GetPacketData<S_QueryTrialInfo.data>();
        foreach (core.TrialLevelInfo.data trialData in data.trialList)
        {
            TrialInfo info = GetTrialLevelType((TrialLevelType)trialData.trialTypeId);
            if (info == null)
            {
                info = new TrialInfo();
                trialInfoRecordDict[(TrialLevelType)trialData.trialTypeId] = info;
            }
            info.SetData(trialData);
        }
        if (data.heroInfo != null)
        {
            trialHeroInfo = data.heroInfo;
        }
    }

    void OnTrialHeroRefresh(NetworkPacket _msg)
    {
        S_TrialHeroRefresh.data data = _msg.GetPacketData<S_TrialHeroRefresh.data>();
        if (data.heroInfo != null)
        {
            trialHeroInfo = data.heroInfo;
        }
    }

    /// <summary>
    /// Asks for one trial's state, or for all trials with TrialLevelType.None.
    /// </summary>
    public void Query_TrialInfo(TrialLevelType _type = TrialLevelType.None)
    {
        Session.session.Send(make_C0552_QueryTrialInfo.Make((int)_type));
    }

    public void PickUpTrialScorePrize(TrialLevelType _type, IEnumerable<int> _prizeIds)
    {
        Session.session.Send(make_C0553_PickUpTrialScorePrize.Make((int)_type, new List<int>(_prizeIds)));
    }

    public void SendSweepTrialLevel(int _type, int _difficulty)
    {
        Session.session.Send(make_C0555_SweepTrialLevel.Make(_type, _difficulty));
    }
}
