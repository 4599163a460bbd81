// Replacement for NGUI's Localization: texts by key from the CSV asset "Localization" (header
// KEY,<language>,..., RFC 4180 quoting) for the language the game sets; the key itself when there is no text.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    private static string[] mLanguages;                       // header columns after KEY
    private static Dictionary<string, string[]> mRows;         // key -> cells after KEY
    private static string mLanguage;

    /// <summary>The language name (a column of the CSV); the first column until the game sets one.</summary>
    public static string language
    {
        get
        {
            if (mLanguage == null && Load())
                mLanguage = mLanguages.Length > 0 ? mLanguages[0] : "";
            return mLanguage;
        }
        set { mLanguage = value; }
    }

    /// <summary>The text of the key in the current language, or the key when there is none.</summary>
    public static string Get(string key)
    {
        if (key == null || !Load())
            return key;
        int col = System.Array.IndexOf(mLanguages, language);
        string[] cells;
        if (col < 0 || !mRows.TryGetValue(key, out cells) || col >= cells.Length || string.IsNullOrEmpty(cells[col]))
            return key;
        return cells[col];
    }

    /// <summary>Reads the asset the first time it is there.</summary>
    private static bool Load()
    {
        if (mRows != null)
            return true;
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
            return false;
        List<List<string>> rows = ParseCsv(asset.text);
        Dictionary<string, string[]> table = new Dictionary<string, string[]>();
        string[] languages = new string[0];
        for (int i = 0; i < rows.Count; i++)
        {
            List<string> row = rows[i];
            string[] rest = row.GetRange(1, row.Count - 1).ToArray();
            if (i == 0)
                languages = rest;
            else if (row[0].Length > 0)
                table[row[0]] = rest;
        }
        mLanguages = languages;
        mRows = table;
        return true;
    }

    /// <summary>RFC 4180: comma separated; a quoted cell may hold commas, line breaks and doubled quotes.</summary>
    private static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false, rowHasData = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                        quoted = false;
                }
                else
                    cell.Append(c);
            }
            else if (c == '"')
            {
                quoted = true;
                rowHasData = true;
            }
            else if (c == ',')
            {
                row.Add(cell.ToString());
                cell.Length = 0;
                rowHasData = true;
            }
            else if (c == '\r' || c == '\n')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    i++;
                if (rowHasData || cell.Length > 0)
                {
                    row.Add(cell.ToString());
                    rows.Add(row);
                }
                row = new List<string>();
                cell.Length = 0;
                rowHasData = false;
            }
            else
            {
                cell.Append(c);
                rowHasData = true;
            }
        }
        if (rowHasData || cell.Length > 0)
        {
            row.Add(cell.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
