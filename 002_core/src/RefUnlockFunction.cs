/*
 * Holds one row of the unlock-function table and stores rows in a static dictionary keyed by
 * UnlockType. LoadByLine reads each column of the row after the base call. GetUnlockData does a
 * plain lookup in that dictionary and returns null, without logging, for a type that has no entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class RefUnlockFunction : RefBase
{
    //---------Origin-------------------
    public UnlockType UnlockType;
    public int UnlockLevel;
    public string UnlockName;
    public string UnlockIcon;
    public bool NeedFunction;

    static public Dictionary<UnlockType, RefUnlockFunction> unlockFunction = new Dictionary<UnlockType, RefUnlockFunction>();

    public override string GetFirstKeyName()
    {
        return "UnlockType";
    }

    //override to initilize value
    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        UnlockType = (UnlockType)(int)GetEnum("UnlockType", typeof(UnlockType));
        UnlockLevel = GetInt("UnlockLevel");
        UnlockName = GetString("UnlockName");
        UnlockIcon = GetString("UnlockIcon");
        NeedFunction = GetBool("NeedFunction");
    }

    static public RefUnlockFunction GetUnlockData(UnlockType _type)
    {
        RefUnlockFunction _ref = null;
        unlockFunction.TryGetValue(_type, out _ref);
        return _ref;
    }
}
