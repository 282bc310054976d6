/*
 * Describes one level row. LoadByLine copies its many columns into fields, including int lists,
 * enums and float map positions. GetRefLevel finds a row by id in the static dictionary, and the
 * getters turn the stored language ids for the name, the intro and the hell conditions into text
 * in the current language.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Level table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefLevel : RefBase
{
    public int ID;
    public List<int> MobSkillList;
    public int ElementType;
    public int LevelID;
    public int Energy;
    public int DayRepeat;
    public List<int> Monsters;
    public int BossID;
    public int Reward;
    public int ClearLevelReward;
    public LevelType LevelType;
    public List<int> ConditionList;
    public string StaticPos;
    public string BirthPos;
    public string SceneName;
    public float LevelPosX;
    public float LevelPosY;
    public string Name;
    public string Intro;
    public string HellConditionIntro;
    public bool Repeated;
    public CampType UseCampType;

    /// <summary>
    /// Keyed by the row's ID column; LevelID is a separate column and is not the key.
    /// </summary>
    public static Dictionary<int, RefLevel> level = new Dictionary<int, RefLevel>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    /// <summary>
    /// The base call comes first because the Get helpers take only a column name, so they read the
    /// row the base stores. After it, each field is fetched by name, so the order of the
    /// assignments below does not matter.
    /// </summary>
    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        Repeated = GetBool("Repeated");
        UseCampType = (CampType)(int)GetEnum("UseCampType", typeof(CampType));
        Name = GetString("Name");
        Intro = GetString("Intro");
        HellConditionIntro = GetString("HellConditionIntro");
        ID = GetInt("ID");
        MobSkillList = GetList<int>("MobSkillList", typeof(int));
        ElementType = GetInt("ElementType");
        LevelID = GetInt("LevelID");
        Energy = GetInt("Energy");
        DayRepeat = GetInt("DayRepeat");
        Monsters = GetList<int>("Monsters", typeof(int));
        BossID = GetInt("BossID");
        Reward = GetInt("Reward");
        ClearLevelReward = GetInt("ClearLevelReward");
        LevelType = (LevelType)(int)GetEnum("LevelType", typeof(LevelType));
        ConditionList = GetList<int>("ConditionList", typeof(int));
        StaticPos = GetString("StaticPos");
        BirthPos = GetString("BirthPos");
        SceneName = GetString("SceneName");
        LevelPosX = GetFloat("LevelPosX");
        LevelPosY = GetFloat("LevelPosY");
    }

    /// <summary>
    /// Returns null for an unknown id; no fallback row is chosen.
    /// </summary>
    public static RefLevel GetRefLevel(int _arg0)
    {
        RefLevel _ref = null;
        level.TryGetValue(_arg0, out _ref);
        return _ref;
    }

    /// <summary>
    /// Name, Intro and HellConditionIntro store language ids. Each getter resolves one of them
    /// through RefLanguage.GetLang without format arguments, so the text matches the language that
    /// is current when it is called.
    /// </summary>
    public string GetName()
    {
        return RefLanguage.GetLang(Name);
    }

    /// <summary>
    /// Text of the conditions a hell level sets.
    /// </summary>
    public string GetHellConditionIntro()
    {
        return RefLanguage.GetLang(HellConditionIntro);
    }

    /// <summary>
    /// Text introducing the level.
    /// </summary>
    public string GetIntro()
    {
        return RefLanguage.GetLang(Intro);
    }
}
