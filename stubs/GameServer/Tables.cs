// Stand-in for the game's servers: reads the shipped tables (Game/Resources/Data/<Name>.txt, tab
// separated, first line the column names) that some replies are built from.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public static class Tables
    {
        /// <summary> Game/Resources, from the setting or found above the program's folder. </summary>
        public static string Root = string.Empty;

        public static void Init(string setting)
        {
            if (!string.IsNullOrEmpty(setting))
            {
                Root = Path.GetFullPath(setting);
                return;
            }
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "Game", "Resources");
                if (Directory.Exists(candidate))
                {
                    Root = candidate;
                    return;
                }
            }
        }

        /// <summary> The whole text of table `name`; empty if it is not shipped. </summary>
        public static string Text(string name)
        {
            string file = Path.Combine(Root, "Data", name + ".txt");
            return Root.Length != 0 && File.Exists(file) ? File.ReadAllText(file) : string.Empty;
        }

        /// <summary> The row of table `name` whose column `key` equals `value`; null if none (or no table). </summary>
        public static Dictionary<string, string> Row(string name, string key, string value)
        {
            foreach (Dictionary<string, string> row in Rows(name))
            {
                string cell;
                if (row.TryGetValue(key, out cell) && cell == value)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary> All rows of table `name` in file order (none if it is not shipped). </summary>
        public static List<Dictionary<string, string>> Rows(string name)
        {
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            string file = Path.Combine(Root, "Data", name + ".txt");
            if (Root.Length == 0 || !File.Exists(file))
            {
                return rows;
            }
            string[] lines = File.ReadAllLines(file);
            if (lines.Length == 0)
            {
                return rows;
            }
            string[] columns = lines[0].Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0)
                {
                    continue;
                }
                string[] cells = lines[i].Split('\t');
                Dictionary<string, string> row = new Dictionary<string, string>();
                for (int c = 0; c < columns.Length; c++)
                {
                    row[columns[c].Trim()] = c < cells.Length ? cells[c].Trim() : string.Empty;
                }
                rows.Add(row);
            }
            return rows;
        }

        /// <summary> An integer cell of a row (the first number of a list such as "1,5"); fallback if missing. </summary>
        public static int Int(Dictionary<string, string> row, string column, int fallback)
        {
            string cell;
            int value;
            if (row != null && row.TryGetValue(column, out cell) && int.TryParse(cell.Split(',')[0], out value))
            {
                return value;
            }
            return fallback;
        }
    }
}
