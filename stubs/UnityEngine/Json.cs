// Stand-in for UnityEngine: Unity's field serialization (copying and JSON), JsonUtility and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    // What Unity serializes: public non-static non-readonly fields without [NonSerialized], and [SerializeField]
    // fields, of the class and its bases, whose types are serializable.
    internal static class Serializer
    {
        static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> Fields(Type type)
        {
            if (fields.TryGetValue(type, out var list))
                return list;
            list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                int at = 0;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType))
                        list.Insert(at++, f);
            }
            fields[type] = list;
            return list;
        }

        static bool IsSerializable(Type t)
        {
            var element = ElementType(t);
            if (element != null)
                t = element;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsComposite(t);
        }

        static bool IsComposite(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && !t.IsPrimitive && !t.IsEnum
                && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        // The element type of a T[] or List<T>, else null.
        static Type ElementType(Type t)
        {
            if (t.IsArray)
                return t.GetElementType();
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        // What Unity puts where a serialized value is missing: empty strings, arrays, lists and objects.
        static object Blank(Type t)
        {
            if (t == typeof(string))
                return "";
            if (t.IsArray)
                return Array.CreateInstance(t.GetElementType(), 0);
            if (typeof(Object).IsAssignableFrom(t))
                return null;
            return Activator.CreateInstance(t, true);
        }

        internal static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (var f in Fields(source.GetType()))
                f.SetValue(target, Copy(f.GetValue(source), f.FieldType, map));
        }

        // Deep copy of a serialized value; references to objects in map are redirected to their copies.
        static object Copy(object value, Type t, Dictionary<object, object> map)
        {
            if (typeof(Object).IsAssignableFrom(t))
                return value != null && map != null && map.TryGetValue(value, out var mapped) ? mapped : value;
            if (value == null)
                return Blank(t);
            if (t.IsValueType || t == typeof(string))
                return value;
            var element = ElementType(t);
            if (t.IsArray)
            {
                var source = (Array)value;
                var array = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Copy(source.GetValue(i), element, map), i);
                return array;
            }
            if (element != null)
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)value)
                    list.Add(Copy(item, element, map));
                return list;
            }
            var copy = Activator.CreateInstance(t, true);
            CopyFields(value, copy, map);
            return copy;
        }

        // Reads JSON into the serialized fields; refs resolves fields that hold engine objects.
        internal static void ReadFields(object target, JsonObject json, Func<Type, JsonNode, object> refs)
        {
            foreach (var f in Fields(target.GetType()))
            {
                if (json.TryGetPropertyValue(f.Name, out var node))
                    f.SetValue(target, Read(f.FieldType, node, refs));
                else if (f.GetValue(target) == null)
                    f.SetValue(target, Blank(f.FieldType));
            }
        }

        internal static object Read(Type t, JsonNode node, Func<Type, JsonNode, object> refs)
        {
            if (typeof(Object).IsAssignableFrom(t))
                return refs?.Invoke(t, node);
            if (node == null)
                return Blank(t);
            if (t == typeof(string))
                return node.GetValue<string>();
            if (t == typeof(bool))
                return node.GetValue<bool>();
            if (t.IsEnum)
                return node.GetValueKind() == JsonValueKind.String ? Enum.Parse(t, node.GetValue<string>()) : Enum.ToObject(t, (long)node.GetValue<double>());
            if (t.IsPrimitive)
                return Convert.ChangeType(node.GetValue<double>(), t, CultureInfo.InvariantCulture);
            var element = ElementType(t);
            if (element != null)
            {
                var items = node.AsArray();
                var list = t.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    var item = Read(element, items[i], refs);
                    if (t.IsArray)
                        list[i] = item;
                    else
                        list.Add(item);
                }
                return list;
            }
            var value = Activator.CreateInstance(t, true);
            ReadFields(value, node.AsObject(), refs);
            return value;
        }

        // Engine-object references are left out, as JsonUtility cannot express them here.
        internal static void Write(Utf8JsonWriter w, Type t, object value)
        {
            if (value == null)
                value = Blank(t);
            if (t == typeof(string))
                w.WriteStringValue((string)value);
            else if (t == typeof(bool))
                w.WriteBooleanValue((bool)value);
            else if (t == typeof(float))
                w.WriteNumberValue((float)value);
            else if (t.IsPrimitive || t.IsEnum)
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else if (ElementType(t) != null)
            {
                w.WriteStartArray();
                foreach (var item in (IEnumerable)value)
                    Write(w, ElementType(t), item);
                w.WriteEndArray();
            }
            else
            {
                w.WriteStartObject();
                foreach (var f in Fields(t))
                {
                    if (typeof(Object).IsAssignableFrom(f.FieldType))
                        continue;
                    w.WritePropertyName(f.Name);
                    Write(w, f.FieldType, f.GetValue(value));
                }
                w.WriteEndObject();
            }
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null)
                return "";
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream))
                Serializer.Write(writer, obj.GetType(), obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            object value = Activator.CreateInstance(typeof(T), true);
            Serializer.ReadFields(value, JsonNode.Parse(json).AsObject(), null);
            return (T)value;
        }
    }

    // Kept in <persistentDataPath>/playerprefs.json, written on each change.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Only int and float values are stored, while Unity's PlayerPrefs also keeps strings.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath))
                return;
            var json = JsonNode.Parse(File.ReadAllText(FilePath)).AsObject();
            foreach (var pair in json["int"].AsObject())
                values[pair.Key] = (int)pair.Value.GetValue<double>();
            foreach (var pair in json["float"].AsObject())
                values[pair.Key] = (float)pair.Value.GetValue<double>();
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            // The file is rewritten on every Set call. Unity holds changes in memory until Save is
            // called or the application quits.
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
            Save();
        }

        public static void Save()
        {
            var ints = new JsonObject();
            var floats = new JsonObject();
            foreach (var pair in values)
            {
                if (pair.Value is int i)
                    ints[pair.Key] = i;
                else
                    floats[pair.Key] = (float)pair.Value;
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, new JsonObject { ["int"] = ints, ["float"] = floats }.ToJsonString());
        }
    }
}
