using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the GuardianTrainingCrit table, keyed by Type (the kind of training, a TrainingType);
/// BaseExp is the experience one training of that kind gives; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefGuardianTrainingCrit : RefBase
{
    public int ID;
    public TrainingType Type;
    public int BaseExp;

    public static Dictionary<TrainingType, RefGuardianTrainingCrit> trainExpMap = new Dictionary<TrainingType, RefGuardianTrainingCrit>();

    public override string GetFirstKeyName()
    {
        return "Type";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        Type = (TrainingType)(int)GetEnum("Type", typeof(TrainingType));
        BaseExp = GetInt("BaseExp");
    }
}
