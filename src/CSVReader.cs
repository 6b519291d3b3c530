/*
 * Read loads a text asset from Resources, strips a leading byte-order mark and passes the text to
 * Parse. Parse walks it one character at a time, tracking whether it is inside quotes, and EndLine
 * closes each line. Read then keys each row by its first field.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// Reads a CSV file of Resources/ (RFC 4180: commas, quoted fields with "" and line breaks).
// The first line names the columns; each other row is returned under its first field,
// as a dictionary of the row's other fields by column name.
public static class CSVReader
{
    public static Dictionary<string, Dictionary<string, object>> Read(string file)
    {
        TextAsset asset = Resources.Load<TextAsset>(file);
        // A missing file gives null, while a file with no lines gives an empty dictionary, so
        // callers must handle both.
        if (asset == null)
        {
            Debug.Log("CSVReader: file " + file + " not found in Resources");
            return null;
        }

        List<List<string>> lines = Parse(asset.text.TrimStart('\uFEFF'));
        Dictionary<string, Dictionary<string, object>> data = new Dictionary<string, Dictionary<string, object>>();
        if (lines.Count == 0)
        {
            return data;
        }

        List<string> header = lines[0];
        for (int i = 1; i < lines.Count; i++)
        {
            List<string> fields = lines[i];
            if (fields[0] == "")
            {
                continue;
            }

            Dictionary<string, object> row = new Dictionary<string, object>();
            // Starts at 1 because column 0 is the key. Short rows leave later columns absent and
            // extra fields are dropped: header "id,a,b" with row "x,1" gives x mapped to {a: "1"}.
            for (int j = 1; j < header.Count && j < fields.Count; j++)
            {
                row[header[j]] = fields[j];
            }
            // A repeated key overwrites the earlier row.
            data[fields[0]] = row;
        }
        return data;
    }

    private static List<List<string>> Parse(string text)
    {
        List<List<string>> lines = new List<List<string>>();
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;

        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            // Inside quotes, commas and line breaks stay in the field; "" adds one quote and a
            // lone quote ends quoting.
            if (quoted)
            {
                if (c != '"')
                {
                    field.Append(c);
                }
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else
                {
                    quoted = false;
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
            {
                fields.Add(field.ToString());
                field.Length = 0;
            }
            else if (c == '\n' || c == '\r')
            {
                // Treats \r\n as one break; a bare \r also ends the line.
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                EndLine(lines, fields, field);
                // A new list is needed because EndLine has stored the old one.
                fields = new List<string>();
            }
            else
            {
                field.Append(c);
            }
        }
        // Flushes the last line when the text does not end with a break.
        EndLine(lines, fields, field);
        return lines;
    }

    private static void EndLine(List<List<string>> lines, List<string> fields, StringBuilder field)
    {
        fields.Add(field.ToString());
        field.Length = 0;
        // Drops a blank line (one empty field), but keeps a line of only commas.
        if (fields.Count > 1 || fields[0] != "")
        {
            lines.Add(fields);
        }
    }
}
