using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Base of every reference-table row. The loader hands each row to LoadByLine as a map from
/// column name to cell text; the Get* helpers read a column of that row. A column that is missing
/// or empty reads as the type's default (0, empty string, false, empty list).
/// Lists are written as "1,2,3" (brackets around them, as in "[1,2,3]", are allowed).
/// </summary>
public class RefBase
{
    protected Dictionary<string, string> values;
    protected int line;

    //主键列名
    public virtual string GetFirstKeyName()
    {
        return "ID";
    }

    //读取行数据
    public virtual void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        values = _value;
        line = _line;
    }

    protected string GetString(string _key)
    {
        string result;
        if (values == null || !values.TryGetValue(_key, out result) || result == null)
            return string.Empty;
        return result;
    }

    protected int GetInt(string _key)
    {
        string s = GetString(_key).Trim();
        if (s.Length == 0)
            return 0;
        int result;
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            return result;
        float f;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            return (int)f;
        Debug.LogError(string.Format("{0} line {1}: column {2} is not an int: {3}", GetType().Name, line, _key, s));
        return 0;
    }

    protected float GetFloat(string _key)
    {
        string s = GetString(_key).Trim();
        if (s.Length == 0)
            return 0f;
        float result;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            return result;
        Debug.LogError(string.Format("{0} line {1}: column {2} is not a float: {3}", GetType().Name, line, _key, s));
        return 0f;
    }

    protected bool GetBool(string _key)
    {
        string s = GetString(_key).Trim();
        return s == "1" || string.Compare(s, "true", true) == 0;
    }

    /// <summary>
    /// Reads the cell as a member of _type, by name or by number; the result is the boxed enum
    /// value, so callers cast it either to the enum or to int.
    /// </summary>
    protected object GetEnum(string _key, Type _type)
    {
        return ParseValue(GetString(_key).Trim(), _type);
    }

    /// <summary>
    /// Reads the column _key as a ','-separated list of _type values.
    /// </summary>
    protected List<T> GetList<T>(string _key, Type _type)
    {
        return GetList<T>(GetString(_key), _type, ',');
    }

    /// <summary>
    /// Splits the text itself (not a column) on _split and reads each part as a _type value.
    /// </summary>
    protected List<T> GetList<T>(string _text, Type _type, char _split)
    {
        List<T> result = new List<T>();
        if (string.IsNullOrEmpty(_text))
            return result;
        string s = _text.Trim().TrimStart('[').TrimEnd(']');
        string[] parts = s.Split(new char[] { _split }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i].Trim();
            if (part.Length == 0)
                continue;
            result.Add((T)ParseValue(part, _type));
        }
        return result;
    }

    /// <summary>
    /// Turns one cell into a value of _type (enum by name or number, string, bool, or a number).
    /// </summary>
    public static object ParseValue(string _text, Type _type)
    {
        if (_type == typeof(string))
            return _text ?? string.Empty;
        if (_type.IsEnum)
        {
            if (string.IsNullOrEmpty(_text))
                return Enum.ToObject(_type, 0);
            return Enum.Parse(_type, _text, true);
        }
        if (_type == typeof(bool))
            return _text == "1" || string.Compare(_text, "true", true) == 0;
        if (string.IsNullOrEmpty(_text))
            return Activator.CreateInstance(_type);
        if (_type == typeof(int))
        {
            int i;
            if (int.TryParse(_text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                return i;
            return (int)float.Parse(_text, CultureInfo.InvariantCulture);
        }
        return Convert.ChangeType(_text, _type, CultureInfo.InvariantCulture);
    }
}
