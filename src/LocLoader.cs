/*
 * Reads comma-separated translation tables from Resources assets. The first row holds language
 * codes, and each later row holds a key followed by one text per language. LoadCSV must run before
 * GetDictionaryValues, which reads both assets.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocLoader
{
    public TextAsset csvFile;
    public TextAsset nationCsvFile;
    public char lineSeparator = '\n';
    public char fieldSeparator = ',';

    public void LoadCSV()
    {
        csvFile = Resources.Load<TextAsset>("Loc");
        nationCsvFile = Resources.Load<TextAsset>("NationLoc");
    }
    
    /// <summary>
    /// Finds the column whose header equals attributeId, then maps each row's first field to that
    /// column. Rows with a single field or a blank key are skipped. A duplicate key, including one
    /// shared by the two tables, makes Dictionary.Add throw. The code must match a header cell
    /// exactly, or the index is -1.
    /// </summary>
    public Dictionary<string, string> GetDictionaryValues(string attributeId)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        string[] lines = csvFile.text.Split(lineSeparator);
        string[] attributes = lines[0].Split(fieldSeparator);
        int attributeIndex = System.Array.IndexOf(attributes, attributeId);

        for (int i = 1; i < lines.Length; i++)
        {
            string[] fields = lines[i].Split(fieldSeparator);
            if (fields.Length > 1 && !string.IsNullOrWhiteSpace(fields[0]))
            {
                dictionary.Add(fields[0], fields[attributeIndex]);
            }
        }

        // Entries from the nation table are added for every code except "en".
        if (attributeId != "en")
        {
            lines = nationCsvFile.text.Split(lineSeparator);
            attributes = lines[0].Split(fieldSeparator);
            attributeIndex = System.Array.IndexOf(attributes, attributeId);
            for (int i = 1; i < lines.Length; i++)
            {
                string[] fields = lines[i].Split(fieldSeparator);
                if (fields.Length > 1 && !string.IsNullOrWhiteSpace(fields[0]))
                {
                    dictionary.Add(fields[0], fields[attributeIndex]);
                }
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Strips one pair of surrounding double quotes, so "\"Hello\"" becomes Hello. A field that is
    /// just quote marks of length two or less becomes empty.
    /// </summary>
    public string GetTextFromField(string field)
    {
        if(field.StartsWith("\"") && field.EndsWith("\""))
        {
            if (field.Length > 2)
            {
                field = field.Substring(1, field.Length - 2);
            }
            else
            {
                field = "";
            }
        }
        return field;
    }
}
