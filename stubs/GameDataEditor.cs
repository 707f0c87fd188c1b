// Replacement for the GameDataEditor runtime: loads the game's data file (a JSON object of entries,
// each naming its schema in "_gdeSchema"), lists keys by schema, and fills the game's data classes
// from an entry by their field names. One data object per key, so a change is seen by the next
// reader until the data is loaded again.
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
    public static class GDEDataManager
    {
        public static Dictionary<string, object> DataDictionary = new Dictionary<string, object>();
        static Dictionary<string, object> loaded = new Dictionary<string, object>();
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static bool Init(string dataFilePath)
        {
            TextAsset data = Resources.Load<TextAsset>(dataFilePath);
            if (data == null) return false;
            DataDictionary = new Dictionary<string, object>();
            loaded = new Dictionary<string, object>();
            foreach (JsonProperty entry in JsonDocument.Parse(data.text).RootElement.EnumerateObject())
            {
                DataDictionary[entry.Name] = entry.Value.Clone();
            }
            return true;
        }

        public static bool GetAllDataKeysBySchema(string schema, out List<string> keys)
        {
            keys = new List<string>();
            foreach (KeyValuePair<string, object> entry in DataDictionary)
            {
                if (((JsonElement)entry.Value).GetProperty("_gdeSchema").GetString() == schema) keys.Add(entry.Key);
            }
            return keys.Count > 0;
        }

        public static bool TryGetCustom<T>(this Dictionary<string, object> data, string key, out T value) where T : class, new()
        {
            value = null;
            if (loaded.TryGetValue(key, out object cached))
            {
                value = cached as T;
                return value != null;
            }
            if (!data.TryGetValue(key, out object entry)) return false;
            value = new T();
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                if (((JsonElement)entry).TryGetProperty(field.Name, out JsonElement v)) field.SetValue(value, v.Deserialize(field.FieldType, options));
            }
            typeof(T).GetField("Key").SetValue(value, key);
            loaded[key] = value;
            return true;
        }
    }
}
