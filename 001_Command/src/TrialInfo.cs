using System.Collections.Generic;

/// <summary>
/// The player's state in one trial (a TrialLevelType): whether it is open today, today's score and
/// the fetch status of each score prize (FetchStatus values, in prize table order), the best damage,
/// and the attempts used today.
/// </summary>
public class TrialInfo
{
    public TrialLevelType type;
    public bool open;
    public RefTrial refInfo;
    public int totalScore;
    public List<int> prizeStatusList = new List<int>();
    public int maxDamage;
    public int usedTimes;
    public int totalTimes;

    public void SetData(core.TrialLevelInfo.data _data)
    {
        type = (TrialLevelType)_data.trialTypeId;
        open = _data.open;
        refInfo = RefTrial.GetRef(_data.trialTypeId);
        totalScore = _data.totalScore;
        prizeStatusList.Clear();
        prizeStatusList.AddRange(_data.prizeStatusList);
        maxDamage = _data.maxDamage;
        usedTimes = _data.usedTimes;
        totalTimes = _data.totalTimes;
    }

    /// <summary>
    /// Attempts left today, never below 0.
    /// </summary>
    public int GetRemainTimes()
    {
        return totalTimes > usedTimes ? totalTimes - usedTimes : 0;
    }
}
