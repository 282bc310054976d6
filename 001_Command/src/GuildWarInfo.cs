using System;

/// <summary>
/// The state of the guild war for the player's guild (GuildWarMgr.guildWarInfo): the stage, when
/// it ends, the strongholds signed up this stage and the guild's score.
/// </summary>
public class GuildWarInfo
{
    public GuildWarState state = GuildWarState.Close;
    public int signupCount;
    public long score;
    /// <summary>Local time at which the current stage ends.</summary>
    public DateTime stageDueTime = DateTime.Now;

    public void SetData(c2g.S_GuildWar_QueryGuildWarInfo.data _data)
    {
        state = (GuildWarState)_data.state;
        signupCount = _data.signupCount;
        score = _data.score;
        stageDueTime = DateTime.Now.AddSeconds(_data.remainTime);
    }

    /// <summary>Whole seconds left in the current stage; 0 once it has ended.</summary>
    public int GetRemainTime()
    {
        return Math.Max(0, (int)stageDueTime.Subtract(DateTime.Now).TotalSeconds);
    }
}
