// Stand-in for UnityEngine: Resources.Load of prefabs and data assets from JSON files, one GameObject a file.
// A file holds optional "active", "position", "rotation" (Euler angles) and "scale"; "components", which maps
// full type names to their fields in the JsonUtility form; and "children" by name, each in the same form.
// A GameObject, Transform or component field takes a path from the file's root ("" is the root itself);
// a ScriptableObject field takes an inline object: a new instance with those fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static void Clear()
        {
            cache.Clear();
        }

        public static Object Load(string path)
        {
            return Load<GameObject>(path);
        }

        // Sprites and clips are blank named placeholders: the art and sound are missing.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip))
            {
                var key = typeof(T).Name + ":" + path;
                if (!cache.TryGetValue(key, out var placeholder))
                {
                    placeholder = (Object)Activator.CreateInstance(typeof(T), true);
                    placeholder.name = Path.GetFileName(path);
                    cache[key] = placeholder;
                }
                return (T)placeholder;
            }
            if (!cache.TryGetValue(path, out var asset))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                asset = File.Exists(file) ? Build(Path.GetFileName(path), JsonNode.Parse(File.ReadAllText(file)).AsObject()) : null;
                cache[path] = asset;
            }
            var root = (GameObject)asset;
            if (root == null)
                return null;
            return root as T ?? root.GetComponent<T>();
        }

        // The original stays outside the world: no messages, not findable, in no scene.
        static GameObject Build(string name, JsonObject json)
        {
            var fills = new List<(Component, JsonObject)>();
            var root = Make(name, json, null, fills);
            foreach (var (component, values) in fills)
                Serializer.ReadFields(component, values, (type, node) => Reference(root, type, node));
            return root;
        }

        static GameObject Make(string name, JsonObject json, Transform parent, List<(Component, JsonObject)> fills)
        {
            var go = new GameObject(name, true);
            var t = go.transform;
            if (parent != null)
                t.Attach(parent);
            go.SetActiveRaw(json["active"]?.GetValue<bool>() ?? true);
            if (json["position"] != null)
                t.localPosition = (Vector3)Serializer.Read(typeof(Vector3), json["position"], null);
            if (json["rotation"] != null)
                t.localEulerAngles = (Vector3)Serializer.Read(typeof(Vector3), json["rotation"], null);
            if (json["scale"] != null)
                t.localScale = (Vector3)Serializer.Read(typeof(Vector3), json["scale"], null);
            foreach (var pair in json["components"]?.AsObject() ?? new JsonObject())
            {
                var type = FindType(pair.Key);
                var component = typeof(Transform).IsAssignableFrom(type) ? t : go.AddComponent(type);
                fills.Add((component, pair.Value.AsObject()));
            }
            foreach (var pair in json["children"]?.AsObject() ?? new JsonObject())
                Make(pair.Key, pair.Value.AsObject(), t, fills);
            return go;
        }

        // A path from the root ("" is the root) for objects in the file; an inline object for a ScriptableObject.
        static object Reference(GameObject root, Type type, JsonNode node)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var asset = (ScriptableObject)Activator.CreateInstance(type, true);
                asset.name = type.Name;
                Serializer.ReadFields(asset, node.AsObject(), (t, n) => Reference(root, t, n));
                return asset;
            }
            var path = node.GetValue<string>();
            var target = path.Length == 0 ? root.transform : root.transform.Find(path);
            if (target == null)
                throw new InvalidDataException("Resources " + root.name + ": no object at \"" + path + "\"");
            if (type == typeof(GameObject))
                return target.gameObject;
            return target.gameObject.GetComponent(type)
                ?? throw new InvalidDataException("Resources " + root.name + ": no " + type.Name + " at \"" + path + "\"");
        }

        static Type FindType(string fullName)
        {
            if (types.TryGetValue(fullName, out var type))
                return type;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                if ((type = assembly.GetType(fullName)) != null)
                    return types[fullName] = type;
            throw new InvalidDataException("Resources: no component type " + fullName);
        }
    }
}
