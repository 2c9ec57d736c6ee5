// Stand-in for the Unity engine's PlayerPrefs (in memory, optionally kept in a JSON file) and
// JsonUtility (public and [SerializeField] fields, case-sensitive, unknown keys ignored).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
        internal static string file;

        public static IEnumerable<KeyValuePair<string, object>> All => values;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void DeleteAll() => values.Clear();

        public static void Save()
        {
            // With no file set, Save writes nothing, unlike Unity, whose PlayerPrefs.Save writes
            // the prefs to the platform's storage.
            if (file == null) return;
            File.WriteAllText(file, "{" + string.Join(",", values.Select(kv => "\n  " + JsonSerializer.Serialize(kv.Key) + ": " +
                (kv.Value is float f ? f.ToString("0.0######", CultureInfo.InvariantCulture) : kv.Value.ToString()))) + "\n}\n");
        }

        internal static void Read()
        {
            values.Clear();
            if (file == null || !File.Exists(file)) return;
            foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
            {
                string raw = p.Value.GetRawText();
                values[p.Name] = raw.Contains('.') || raw.Contains('e') ? (object)p.Value.GetSingle() : p.Value.GetInt32();
            }
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// This also reads public properties and never reads private fields marked SerializeField,
        /// unlike Unity's JsonUtility, which reads fields only, private SerializeField ones
        /// included.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

        /// <summary>Fills the given object's fields from the JSON; fields the JSON lacks keep their values.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            object read = JsonSerializer.Deserialize(json, objectToOverwrite.GetType(), options);
            using JsonDocument document = JsonDocument.Parse(json);
            foreach (JsonProperty p in document.RootElement.EnumerateObject())
            {
                var field = objectToOverwrite.GetType().GetField(p.Name);
                if (field != null) field.SetValue(objectToOverwrite, field.GetValue(read));
            }
        }
    }
}
