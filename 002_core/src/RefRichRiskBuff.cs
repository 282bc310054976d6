/*
 * Reads RichRiskBuff rows into the static richRiskBuff dictionary by ID, and GetNodeBuff looks up
 * one row by that ID.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the RichRiskBuff table, keyed by ID; the loader fills it and the static dictionary holds every row.
/// </summary>
public class RefRichRiskBuff : RefBase
{
    public int ID;
    /// <summary>
    /// Held as long, but LoadByLine reads it as an int and widens it.
    /// </summary>
    public long BuffId;
    public int IconId;
    public int Quality;
    public string BuffDesc;
    public string BuffName;
    public RichRiskBuffType BuffType;
    public int Value;

    public static Dictionary<int, RefRichRiskBuff> richRiskBuff = new Dictionary<int, RefRichRiskBuff>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        BuffId = (long)GetInt("BuffId");
        IconId = GetInt("IconId");
        Quality = GetInt("Quality");
        BuffDesc = GetString("BuffDesc");
        BuffName = GetString("BuffName");
        // BuffType is read as a plain int and cast, so it is not checked against the enum's names.
        BuffType = (RichRiskBuffType)GetInt("BuffType");
        Value = GetInt("Value");
    }

    /// <summary>
    /// Returns null when no row has this ID.
    /// </summary>
    public static RefRichRiskBuff GetNodeBuff(int _arg0)
    {
        RefRichRiskBuff _ref = null;
        richRiskBuff.TryGetValue(_arg0, out _ref);
        return _ref;
    }
}
