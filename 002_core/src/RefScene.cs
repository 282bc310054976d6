/*
 * Describes chapter rows keyed by SceneID. Each row holds the level ID lists for normal, difficult
 * and hell modes, star-reward data, the hell-mode unlock condition, and background and effect
 * names. GetScene looks a row up and logs on a miss, and the two text getters turn stored keys
 * into localized text.
 */
using System.Collections.Generic;

public class RefScene : RefBase
{

    public int SceneID;                 //关卡ID
    public string SectionNum;           //章节id
    public string Name;                 //关卡名称
    public List<int> LevelPrizeStar;    //每章星级奖励_条件
    public List<int> LevelPrize;    //每章星级奖励物品id
    public List<int> NormalLevelList;   //该章节包含的小关卡ID列表
    public List<int> DifficultLevelList;   //该章节包含的小关卡ID列表
    public List<int> HellLevelList;        //该章节包含的小关卡ID列表

    public int HellCondition;         // 开启炼狱难度的条件
    public string SceneBg;
    public string SceneEffect;

    public RefScene()
    {
    }
	
    public static Dictionary<int, RefScene> scene = new Dictionary<int, RefScene>();

    public override string GetFirstKeyName(){
        return "SceneID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
      
        SceneID = GetInt("SceneID");
        SectionNum = GetString("SectionNum");
        Name = GetString("Name");
        // LevelPrizeStar and LevelPrize are loaded as separate lists, and nothing in this class
        // checks that their lengths match.
        LevelPrizeStar = GetList<int>("LevelPrizeStar", typeof(int));
        LevelPrize = GetList<int>("LevelPrize", typeof(int));
        NormalLevelList = GetList<int>("NormalLevelList", typeof(int));
        DifficultLevelList = GetList<int>("DifficultLevelList", typeof(int));
        HellLevelList = GetList<int>("HellLevelList", typeof(int));
        HellCondition = GetInt("HellCondition");
        SceneBg = GetString("SceneBg");
        SceneEffect = GetString("SceneEffect");
    }

    //取关卡数据
    public static RefScene GetScene(int _sceneId)
    {
        // Returns null after logging when the ID is not in the table.
        RefScene _ref = null;
        if (!scene.TryGetValue(_sceneId, out _ref))
        {
            UnityEngine.Debug.LogError("doesn't exsit scene id : " + _sceneId);
        }
        return _ref;
    }

    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }

    public string GetSection()
    {
        // SectionNum is kept as a string, not a number, and is passed to RefLanguage as a language
        // key.
        return RefLanguage.GetLang(SectionNum);
    }
}
