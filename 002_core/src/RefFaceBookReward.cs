using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the FaceBookReward table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefFaceBookReward : RefBase
{
    public int ID;
    public int Type;
    public int Reward;
    public int Level;

    public static Dictionary<int, RefFaceBookReward> faceBookReward = new Dictionary<int, RefFaceBookReward>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Type = GetInt("Type");
        Reward = GetInt("Reward");
        Level = GetInt("Level");
    }

    public static RefFaceBookReward GetRef(int _arg0)
    {
        RefFaceBookReward _ref = null;
        faceBookReward.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
