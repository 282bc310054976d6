using System.Collections.Generic;

/// <summary>
/// One finished round of a multi-round fight (ladder, guild war): both sides and their damage lists,
/// kept for the damage statistics window.
/// </summary>
public class DamageRecordInfo
{
    public string attackName;
    public string defenseName;
    public string attackServerName;
    public string defenseServerName;
    public int attackBattleScore;
    public int defenseBattleScore;
    public Dictionary<int, DamageInfo> atkDamageList;
    public Dictionary<int, DamageInfo> defDamageList;
    public bool isWin;

    public DamageRecordInfo(string _attackName, string _defenseName, string _attackServerName, string _defenseServerName,
        int _attackBattleScore, int _defenseBattleScore, Dictionary<int, DamageInfo> _atkDamageList,
        Dictionary<int, DamageInfo> _defDamageList, bool _isWin)
    {
        attackName = _attackName;
        defenseName = _defenseName;
        attackServerName = _attackServerName;
        defenseServerName = _defenseServerName;
        attackBattleScore = _attackBattleScore;
        defenseBattleScore = _defenseBattleScore;
        atkDamageList = _atkDamageList;
        defDamageList = _defDamageList;
        isWin = _isWin;
    }
}
