using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads table text: tab-separated lines, one row a line. Line nameLine holds the column names,
/// rows start at line dataLine (lines before are notes); blank lines are skipped. The table is
/// returned as rows keyed by their line number, each row a map from column name to cell text.
/// </summary>
public static class D2TableMgr
{
    public static Dictionary<string, Dictionary<string, string>> LoadTableByText(string _name, string _text, int _nameLine = 0, int _dataLine = 1)
    {
        Dictionary<string, Dictionary<string, string>> table = new Dictionary<string, Dictionary<string, string>>();
        if (string.IsNullOrEmpty(_text))
        {
            Debug.LogError("D2TableMgr: table " + _name + " is empty");
            return table;
        }

        string[] lines = _text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
        if (lines.Length <= _nameLine)
        {
            Debug.LogError("D2TableMgr: table " + _name + " has no column names");
            return table;
        }

        string[] names = lines[_nameLine].Split('\t');
        for (int i = 0; i < names.Length; i++)
            names[i] = names[i].Trim();

        for (int l = _dataLine; l < lines.Length; l++)
        {
            if (lines[l].Trim().Length == 0)
                continue;
            string[] cells = lines[l].Split('\t');
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int c = 0; c < names.Length; c++)
            {
                if (names[c].Length == 0 || row.ContainsKey(names[c]))
                    continue;
                row.Add(names[c], c < cells.Length ? cells[c].Trim() : string.Empty);
            }
            table.Add((l + 1).ToString(), row);
        }
        return table;
    }

    /// <summary>
    /// Builds one T per row with LoadByLine and adds it to _dict under the cell of the column that
    /// T.GetFirstKeyName names. A later row with the same key replaces the earlier one.
    /// </summary>
    public static void LoadByTable<K, T>(Dictionary<K, T> _dict, Dictionary<string, Dictionary<string, string>> _table) where T : RefBase, new()
    {
        foreach (KeyValuePair<string, Dictionary<string, string>> pair in _table)
        {
            T item = new T();
            int line = 0;
            int.TryParse(pair.Key, out line);
            try
            {
                item.LoadByLine(pair.Value, line);
                string keyText;
                pair.Value.TryGetValue(item.GetFirstKeyName(), out keyText);
                K key = (K)RefBase.ParseValue(keyText == null ? string.Empty : keyText.Trim(), typeof(K));
                _dict[key] = item;
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("D2TableMgr: {0} line {1}: {2}", typeof(T).Name, line, e));
            }
        }
    }
}
