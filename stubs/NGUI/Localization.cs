// Stand-in for NGUI's Localization: Get(key) reads the table that ships with the game
// (Localization.csv beside the program: a KEY column, then one column a language) in the current
// language, falling back to the first language, then to the key itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class Localization
{
    static Dictionary<string, string[]> s_table;
    static string[] s_languages;

    /// <summary>The current language: a column name of the table.</summary>
    public static string language = "";

    public static string Get(string key)
    {
        Load();
        if (key == null || !s_table.TryGetValue(key, out string[] values))
        {
            return key;
        }
        int column = Array.IndexOf(s_languages, language);
        if (column >= 0 && column < values.Length && values[column] != "")
        {
            return values[column];
        }
        return values.Length > 0 && values[0] != "" ? values[0] : key;
    }

    static void Load()
    {
        if (s_table != null)
        {
            return;
        }
        s_table = new Dictionary<string, string[]>();
        s_languages = new string[0];
        string path = Path.Combine(AppContext.BaseDirectory, "Localization.csv");
        if (!File.Exists(path))
        {
            return;
        }
        string[] lines = File.ReadAllLines(path, Encoding.UTF8);
        for (int i = 0; i < lines.Length; i++)
        {
            List<string> cells = Split(lines[i]);
            if (cells.Count == 0 || cells[0] == "")
            {
                continue;
            }
            string[] values = cells.GetRange(1, cells.Count - 1).ToArray();
            if (i == 0)
            {
                s_languages = values;
                if (language == "" && values.Length > 0)
                {
                    language = values[0];
                }
            }
            else
            {
                s_table[cells[0]] = values;
            }
        }
    }

    /// <summary>One CSV line: cells split at commas outside double quotes; "" inside quotes is a quote and \n a line break.</summary>
    static List<string> Split(string line)
    {
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
            {
                cell.Append('"');
                i++;
            }
            else if (c == '"')
            {
                quoted = !quoted;
            }
            else if (c == ',' && !quoted)
            {
                cells.Add(cell.ToString().Replace("\\n", "\n"));
                cell.Clear();
            }
            else
            {
                cell.Append(c);
            }
        }
        cells.Add(cell.ToString().Replace("\\n", "\n"));
        return cells;
    }
}
