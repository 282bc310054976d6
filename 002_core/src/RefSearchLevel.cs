/*
 * Describes search-level rows keyed by ID. Each row names the next level's ID, the level at which
 * it opens and two reward tip strings. A lookup returns a row and logs when the ID is missing.
 */
using System.Collections.Generic;

public class RefSearchLevel : RefBase
{

    public int ID;
    public int NextID;
    public string Name;
    public int OpenLv;
    public string LevelRewardTip;
    public string BossRewradTip;

    public RefSearchLevel(){
    }
	
    public static Dictionary<int, RefSearchLevel> searchLevel = new Dictionary<int, RefSearchLevel>();

    public override string GetFirstKeyName(){
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
      
        ID = GetInt("ID");
        NextID = GetInt("NextID");
        Name = GetString("Name");
        OpenLv = GetInt("OpenLv");
        LevelRewardTip = GetString("LevelRewardTip");
        // The column key is spelled BossRewardTip while the field is BossRewradTip, so renaming
        // the field does not change which column loads.
        BossRewradTip = GetString("BossRewardTip");
    }

    public static RefSearchLevel GetSearchLevel(int _id)
    { 
        RefSearchLevel _ref = null;
        if (!searchLevel.TryGetValue(_id, out _ref))
        { 
           UnityEngine.Debug.LogError("SearchLevel  ID = "+_id+" 不存在");
        }
        return _ref;     
    }

    public string GetName()
    { 
        return RefLanguage.GetLang(Name);
    }
}
