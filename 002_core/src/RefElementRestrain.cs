using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the ElementRestrain table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefElementRestrain : RefBase
{
    public int ID;
    public ElementType AttackElement;
    public ElementType DefendElement;
    /// <summary> Damage factor in ten-thousandths: above 10000 the attacker restrains. </summary>
    public int Restrain;

    public static Dictionary<int, RefElementRestrain> elementRestrain = new Dictionary<int, RefElementRestrain>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        AttackElement = (ElementType)(int)GetEnum("AttackElement", typeof(ElementType));
        DefendElement = (ElementType)(int)GetEnum("DefendElement", typeof(ElementType));
        Restrain = GetInt("Restrain");
    }

    /// <summary>
    /// Damage factor of an attacker of element _attack on a target of element _defend; a pair
    /// with no row is an even match (1).
    /// </summary>
    public static float GetValue(ElementType _attack, ElementType _defend)
    {
        foreach (RefElementRestrain row in elementRestrain.Values)
        {
            if (row.AttackElement == _attack && row.DefendElement == _defend)
            {
                return row.Restrain / 10000f;
            }
        }
        return 1f;
    }
}
