using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads the data tables shipped as text in Resources/Data/&lt;table&gt;. A table is tab separated:
/// the first line names the fields, every later non-blank line is one row. Cells fill the public
/// fields of the same name: int, float, bool (true/false or 1/0), string (a written \n becomes a
/// line break) and enums by member name. Empty cells and columns without a field keep the field's
/// default.
/// </summary>
public static class DataReader
{
    private const string DataFolder = "Data/";

    public static List<T> LoadImportData<T>(string tableName) where T : new()
    {
        List<T> rows = new List<T>();

        TextAsset table = Resources.Load<TextAsset>(DataFolder + tableName);
        if (table == null || string.IsNullOrEmpty(table.text))
        {
            Debug.LogError("DataReader: can not load table " + tableName);
            return rows;
        }

        string[] lines = table.text.Replace("\r", string.Empty).Split('\n');

        int headerLine = 0;
        while (headerLine < lines.Length && lines[headerLine].Trim().Length == 0)
        {
            headerLine++;
        }
        if (headerLine >= lines.Length)
        {
            Debug.LogError("DataReader: table " + tableName + " has no header");
            return rows;
        }

        // One field per column; null where the row type has no field of that name.
        string[] names = lines[headerLine].TrimStart('\uFEFF').Split('\t');
        FieldInfo[] fields = new FieldInfo[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            string name = names[i].Trim();
            if (name.Length == 0)
            {
                continue;
            }
            fields[i] = typeof(T).GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (fields[i] == null)
            {
                Debug.LogWarning("DataReader: " + typeof(T).Name + " has no field " + name + " (table " + tableName + ")");
            }
        }

        for (int line = headerLine + 1; line < lines.Length; line++)
        {
            if (lines[line].Trim().Length == 0)
            {
                continue;
            }

            string[] cells = lines[line].Split('\t');
            T row = new T();
            for (int i = 0; i < cells.Length && i < fields.Length; i++)
            {
                if (fields[i] == null)
                {
                    continue;
                }

                object value;
                if (TryParse(cells[i], fields[i].FieldType, out value))
                {
                    // Boxed so that struct rows are filled too.
                    object boxed = row;
                    fields[i].SetValue(boxed, value);
                    row = (T)boxed;
                }
                else
                {
                    Debug.LogWarning(string.Format("DataReader: bad value '{0}' for {1} in table {2}, line {3}",
                        cells[i], fields[i].Name, tableName, line + 1));
                }
            }
            rows.Add(row);
        }

        return rows;
    }

    /// <summary>
    /// The rows of the table keyed by the value of keyField, in table order. A repeated key keeps
    /// the first row.
    /// </summary>
    public static Dictionary<TKey, T> LoadTable<TKey, T>(string tableName, string keyField) where T : new()
    {
        Dictionary<TKey, T> table = new Dictionary<TKey, T>();

        FieldInfo keyInfo = typeof(T).GetField(keyField, BindingFlags.Public | BindingFlags.Instance);
        if (keyInfo == null || !typeof(TKey).IsAssignableFrom(keyInfo.FieldType))
        {
            Debug.LogError("DataReader: " + typeof(T).Name + " has no " + typeof(TKey).Name + " field " + keyField);
            return table;
        }

        List<T> rows = LoadImportData<T>(tableName);
        for (int i = 0; i < rows.Count; i++)
        {
            TKey key = (TKey)keyInfo.GetValue(rows[i]);
            if (table.ContainsKey(key))
            {
                Debug.LogWarning("DataReader: repeated " + keyField + " " + key + " in table " + tableName);
                continue;
            }
            table.Add(key, rows[i]);
        }

        return table;
    }

    /// <summary>
    /// An empty cell gives the type's default and counts as parsed.
    /// </summary>
    private static bool TryParse(string cell, Type type, out object value)
    {
        string text = cell.Trim();
        value = null;

        if (type == typeof(string))
        {
            value = text.Replace("\\n", "\n");
            return true;
        }

        if (text.Length == 0)
        {
            value = type.IsValueType ? Activator.CreateInstance(type) : null;
            return true;
        }

        if (type == typeof(int))
        {
            int result;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                value = result;
                return true;
            }
            return false;
        }

        if (type == typeof(long))
        {
            long result;
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                value = result;
                return true;
            }
            return false;
        }

        if (type == typeof(float))
        {
            float result;
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                value = result;
                return true;
            }
            return false;
        }

        if (type == typeof(double))
        {
            double result;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                value = result;
                return true;
            }
            return false;
        }

        if (type == typeof(bool))
        {
            string lower = text.ToLowerInvariant();
            if (lower == "true" || lower == "1")
            {
                value = true;
                return true;
            }
            if (lower == "false" || lower == "0")
            {
                value = false;
                return true;
            }
            return false;
        }

        if (type.IsEnum)
        {
            // Member names only; a number would silently accept values outside the enum.
            foreach (string name in Enum.GetNames(type))
            {
                if (string.Equals(name, text, StringComparison.OrdinalIgnoreCase))
                {
                    value = Enum.Parse(type, name);
                    return true;
                }
            }
            return false;
        }

        return false;
    }
}
