/*
 * Holds one player's card fields, filled by SetData overloads from friend rows, arena defender
 * data or plain values, and offers two comparisons for sorting lists of players.
 */
using System.Collections.Generic;

/// <summary>
/// A player as the player cards (friends, arena sides, blacklist) show it.
/// </summary>
public class ArenaInfo
{
    public long cid;
    public int serverId;
    public string name = string.Empty;
    public string guildName = string.Empty;
    public int icon;
    public int borderId;
    public int teamLevel;
    public int vipLevel;
    public int fightPower;
    public long score;
    public bool isSelf;

    /// <summary>
    /// Sets only cid, name and teamLevel; the other fields keep whatever an earlier SetData left.
    /// </summary>
    public void SetData(core.FriendInfo.data _data)
    {
        cid = _data.cid;
        name = _data.name;
        teamLevel = _data.teamLevel;
        isSelf = IsSelf();
    }

    public void SetData(long _cid, string _name, string _guildName, int _teamLevel, int _vipLevel, int _icon)
    {
        cid = _cid;
        name = _name;
        guildName = _guildName;
        teamLevel = _teamLevel;
        vipLevel = _vipLevel;
        icon = _icon;
        isSelf = IsSelf();
    }

    public void SetData(core.TJArenaDefender.data _data)
    {
        cid = _data.cid;
        name = _data.name;
        icon = _data.icon;
        teamLevel = _data.teamLevel;
        score = _data.score;
        isSelf = IsSelf();
    }

    /// <summary>
    /// Compares against the logged-in player's id; each SetData stores the answer in isSelf at fill
    /// time.
    /// </summary>
    public bool IsSelf()
    {
        return cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id;
    }

    /// <summary>
    /// Arena opponents by ranking, best (lowest number) first.
    /// </summary>
    public static int AscendingOrder(core.ArenaPlayerInfo.data _a, core.ArenaPlayerInfo.data _b)
    {
        // Example: rankings 3 and 1 compare as positive, so 1 sorts first.
        return _a.ranking.CompareTo(_b.ranking);
    }

    /// <summary>
    /// Higher score first.
    /// </summary>
    public static int DescendingOrder(ArenaOpponentInfo _a, ArenaOpponentInfo _b)
    {
        // The operands are swapped: scores 500 and 800 give a positive result, so 800 sorts first.
        return _b.score.CompareTo(_a.score);
    }
}
