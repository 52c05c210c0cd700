using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Reads the config tables: Resources/Config/&lt;row class&gt;.json holds a JSON array of rows whose keys
/// are the row's public field names. Each table is read once.
/// </summary>
public class ConfigManager
{
    private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

    private Dictionary<Type, Array> _tables = new Dictionary<Type, Array>();

    /// <summary>
    /// All rows of table T, or null when there is no such table.
    /// </summary>
    public T[] GetAllConfig<T>() where T : ConfigBase
    {
        Array rows;
        if (!_tables.TryGetValue(typeof(T), out rows))
        {
            TextAsset text = Resources.Load<TextAsset>("Config/" + typeof(T).Name);
            rows = text == null ? null : JsonSerializer.Deserialize<T[]>(text.text, _options);
            _tables[typeof(T)] = rows;
        }
        return (T[])rows;
    }
}
