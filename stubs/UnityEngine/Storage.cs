// Stand-in for the Unity engine (4.x API), not the engine itself: Resources.Load reads
// "<resources folder>/<path>.json" into a new instance of the type asked for (public and
// [SerializeField] fields, as Unity serializes them); PlayerPrefs live in a JSON file in
// Application.persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();
        static string _loadedFrom;

        public static Object Load(string path)
        {
            // This asks for the base Object type, so the result here is a bare Object with only
            // its name set, not an asset of its own type as Unity returns.
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>Null when there is no such file; the same instance on every later call.</summary>
        public static Object Load(string path, Type type)
        {
            if (_loadedFrom != Host.ResourcesPath)
            {
                Loaded.Clear();
                _loadedFrom = Host.ResourcesPath;
            }
            Object asset;
            if (Loaded.TryGetValue(path, out asset) && asset != null && type.IsInstanceOfType(asset))
                return asset;
            string file = Path.Combine(Host.ResourcesPath, path + ".json");
            if (!File.Exists(file) || type.IsAbstract)
                return null;
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileName(path);
                Populate(asset, document.RootElement);
            }
            Loaded[path] = asset;
            if (asset is ScriptableObject)
                Engine.Message(asset, "OnEnable");
            return asset;
        }

        /// <summary>
        /// Frees nothing and returns nothing here; Unity unloads assets that are no longer
        /// referenced and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }

        static void Populate(object target, JsonElement json)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    JsonElement value;
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsDefined(typeof(NonSerializedAttribute), false)
                        && json.TryGetProperty(field.Name, out value))
                        field.SetValue(target, Read(value, field.FieldType));
                }
            }
        }

        static object Read(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string))
                return json.GetString();
            if (type.IsEnum)
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt64());
            if (type.IsPrimitive)
                return Convert.ChangeType(json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False
                    ? (object)json.GetBoolean() : json.GetDouble(), type, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(type))
                return Load(json.GetString(), type);
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, json.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in json.EnumerateArray())
                    array.SetValue(Read(item, element), i++);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray())
                    list.Add(Read(item, type.GetGenericArguments()[0]));
                return list;
            }
            // As Unity, a serialized class needs no parameterless constructor.
            object instance = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            Populate(instance, json);
            return instance;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> _values;
        static string _file;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (_values == null || _file != file)
                {
                    _file = file;
                    _values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Written to disk on every set here; Unity writes on quit or when Save is called.
            Save();
        }

        static string Get(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : null;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float value;
            return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key) ?? defaultValue;
        }

        public static void Save()
        {
            Dictionary<string, string> values = Values;
            File.WriteAllText(_file, JsonSerializer.Serialize(values));
        }
    }
}
