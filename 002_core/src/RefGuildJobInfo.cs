using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuildJobInfo table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// A row is one guild job: its rank (GuildJobID, lower is higher), how many members may hold it,
/// and the rights it gives (a right column is non-zero when the job has it).
/// </summary>
public class RefGuildJobInfo : RefBase
{
    public int ID;
    public int JobAmount;
    public string JobName;
    public GuildJob GuildJob;
    public int GuildJobID;
    public bool ShowName;
    public int ViewGuildManage;
    public int UpgradeGuild;
    public int ChangeNotice;
    public int DealRequest;
    public int ChangeIcon;
    public int ChangeGuildName;
    public int DissoveGuild;
    public int FireMember;
    public int OpenGuildDungeon;
    public int SignGuildWar;
    public int SortPointTeam;
    public int FirePointTeam;

    public static Dictionary<int, RefGuildJobInfo> guildJobInfo = new Dictionary<int, RefGuildJobInfo>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        JobAmount = GetInt("JobAmount");
        JobName = GetString("JobName");
        GuildJob = (GuildJob)(int)GetEnum("GuildJob", typeof(GuildJob));
        GuildJobID = GetInt("GuildJobID");
        ShowName = GetBool("ShowName");
        ViewGuildManage = GetInt("ViewGuildManage");
        UpgradeGuild = GetInt("UpgradeGuild");
        ChangeNotice = GetInt("ChangeNotice");
        DealRequest = GetInt("DealRequest");
        ChangeIcon = GetInt("ChangeIcon");
        ChangeGuildName = GetInt("ChangeGuildName");
        DissoveGuild = GetInt("DissoveGuild");
        FireMember = GetInt("FireMember");
        OpenGuildDungeon = GetInt("OpenGuildDungeon");
        SignGuildWar = GetInt("SignGuildWar");
        SortPointTeam = GetInt("SortPointTeam");
        FirePointTeam = GetInt("FirePointTeam");
    }

    public static RefGuildJobInfo GetGuildJobInfo(int _arg0)
    {
        RefGuildJobInfo _ref = null;
        guildJobInfo.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
