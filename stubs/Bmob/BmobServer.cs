// Stand-in for the game's Bmob cloud server: in-memory tables (name matched ignoring case) of JSON rows: at start the server's own rows (ServerRows.json, the rows the game reads by a fixed id), then what the game writes or a test's own call puts in; Engine.Reset sets them back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using cn.bmob.io;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class BmobServer
{
    private static readonly Dictionary<string, List<JObject>> _tables = new Dictionary<string, List<JObject>>(StringComparer.OrdinalIgnoreCase);
    private static int _lastId;

    static BmobServer()
    {
        Engine.OnReset += Clear;
        Clear();
    }

    /// <summary>
    /// For tests: puts a row into the table and gives its objectId. The row is a table object
    /// (its public fields) or any object whose public members are the columns, for example
    /// AddRow("CDKeys", new { key = "ABC123", content = "1|2:0|0:100|10" }).
    /// </summary>
    public static string AddRow(string tableName, object row)
    {
        return Insert(tableName, null, ToRow(row));
    }

    /// <summary>For tests: copies of the rows of the table, in the order they were put in.</summary>
    public static List<JObject> Rows(string tableName)
    {
        List<JObject> copies = new List<JObject>();
        List<JObject> table;
        if (_tables.TryGetValue(tableName, out table))
        {
            foreach (JObject row in table)
            {
                copies.Add((JObject)row.DeepClone());
            }
        }
        return copies;
    }

    /// <summary>Back to the server's own rows: ServerRows.json (built into this library), table name to its rows.</summary>
    public static void Clear()
    {
        _tables.Clear();
        _lastId = 0;
        foreach (JProperty table in JObject.Parse(new StreamReader(typeof(BmobServer).Assembly.GetManifestResourceStream("ServerRows.json")).ReadToEnd()).Properties())
        {
            foreach (JObject row in table.Value)
            {
                Insert(table.Name, (string)row["objectId"], row);
            }
        }
    }

    internal static string Insert(string tableName, string objectId, JObject row)
    {
        List<JObject> table;
        if (!_tables.TryGetValue(tableName, out table))
        {
            table = new List<JObject>();
            _tables.Add(tableName, table);
        }
        if (objectId == null)
        {
            objectId = (++_lastId).ToString("x8");
        }
        else
        {
            table.RemoveAll(r => (string)r["objectId"] == objectId);
        }
        row["objectId"] = objectId;
        table.Add(row);
        return objectId;
    }

    internal static JObject Read(string tableName, string objectId)
    {
        List<JObject> table;
        if (_tables.TryGetValue(tableName, out table))
        {
            JObject row = table.Find(r => (string)r["objectId"] == objectId);
            if (row != null)
            {
                return row;
            }
        }
        throw new BmobException("object not found for " + objectId + ".");
    }

    /// <summary>Sets the columns the update carries; the others keep their values.</summary>
    internal static void Change(string tableName, string objectId, JObject columns)
    {
        JObject row = Read(tableName, objectId);
        foreach (JProperty column in columns.Properties())
        {
            row[column.Name] = column.Value.DeepClone();
        }
    }

    internal static void Remove(string tableName, string objectId)
    {
        JObject row = Read(tableName, objectId);
        _tables[tableName].Remove(row);
    }

    internal static List<JObject> Match(string tableName, List<KeyValuePair<string, object>> equalTo)
    {
        List<JObject> found = new List<JObject>();
        List<JObject> table;
        if (!_tables.TryGetValue(tableName, out table))
        {
            return found;
        }
        foreach (JObject row in table)
        {
            bool matches = true;
            foreach (KeyValuePair<string, object> condition in equalTo)
            {
                JToken value = row[condition.Key];
                if (value == null || !JToken.DeepEquals(value, ToToken(condition.Value)))
                {
                    matches = false;
                    break;
                }
            }
            if (matches)
            {
                found.Add(row);
            }
        }
        return found;
    }

    internal static JObject FindUser(string username, string password)
    {
        foreach (JObject row in Match(BmobUser.TABLE, new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("username", username) }))
        {
            if (password == null || (string)row["password"] == password)
            {
                return row;
            }
        }
        return null;
    }

    /// <summary>
    /// The columns of a row object: the public instance fields of a table class below
    /// BmobTable (null ones are not sent), or the public members of any other object.
    /// </summary>
    internal static JObject ToRow(object data)
    {
        JObject row = new JObject();
        if (data is BmobTable)
        {
            foreach (FieldInfo field in ColumnFields(data.GetType()))
            {
                object value = field.GetValue(data);
                if (value != null)
                {
                    row[field.Name] = ToToken(value);
                }
            }
            return row;
        }
        foreach (JProperty property in JObject.FromObject(data).Properties())
        {
            row[property.Name] = property.Value;
        }
        return row;
    }

    /// <summary>A table object filled from a row: objectId and each column that has a field.</summary>
    internal static T FromRow<T>(JObject row) where T : BmobTable, new()
    {
        T data = new T();
        data.objectId = (string)row["objectId"];
        foreach (FieldInfo field in ColumnFields(typeof(T)))
        {
            JToken value = row[field.Name];
            if (value == null || value.Type == JTokenType.Null)
            {
                continue;
            }
            if (field.FieldType == typeof(BmobInt))
            {
                field.SetValue(data, new BmobInt((int)value));
            }
            else
            {
                field.SetValue(data, value.ToObject(field.FieldType));
            }
        }
        return data;
    }

    private static IEnumerable<FieldInfo> ColumnFields(Type type)
    {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.DeclaringType != typeof(BmobTable) && !field.IsInitOnly)
            {
                yield return field;
            }
        }
    }

    private static JToken ToToken(object value)
    {
        BmobInt number = value as BmobInt;
        if (number != null)
        {
            return new JValue(number.Get());
        }
        return value == null ? JValue.CreateNull() : JToken.FromObject(value);
    }
}
