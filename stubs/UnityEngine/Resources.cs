// Stand-in for Unity's engine: Resources.Load from the Resources folder beside the running
// program, the assets it gives (TextAsset, Sprite, AudioClip, prefabs) and the stand-in's plain
// prefab format (see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// Missing gives null; the same path gives the same asset each time.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            // The requested type picks which file is looked for, so a Load with Object or any
            // other type outside these four finds only a .prefab file; Unity looks up whatever
            // asset sits at the path and then checks its type.
            string kind = typeof(TextAsset).IsAssignableFrom(type) ? "text"
                : typeof(Sprite).IsAssignableFrom(type) ? "sprite"
                : typeof(Texture).IsAssignableFrom(type) ? "texture"
                : typeof(AudioClip).IsAssignableFrom(type) ? "audio"
                : "prefab";
            string key = kind + ":" + path;
            Object asset;
            if (!assets.TryGetValue(key, out asset))
            {
                asset = LoadFile(path, kind);
                if (asset == null)
                {
                    return null;
                }
                assets[key] = asset;
            }
            if (asset is GameObject go && type != typeof(GameObject) && type != typeof(Object))
            {
                return go.GetComponent(type);
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        private static Object LoadFile(string path, string kind)
        {
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            switch (kind)
            {
                case "text":
                    // Only .json and .txt files load as text here; Unity's TextAsset also covers
                    // other extensions such as .bytes, .xml and .csv.
                    foreach (string ext in new[] { ".json", ".txt" })
                    {
                        if (File.Exists(basePath + ext))
                        {
                            return new TextAsset(File.ReadAllText(basePath + ext)) { name = name };
                        }
                    }
                    return null;
                case "texture":
                case "sprite":
                    // Only a .png file is read here; Unity also imports other image formats such
                    // as .jpg.
                    if (!File.Exists(basePath + ".png"))
                    {
                        return null;
                    }
                    Texture2D texture = new Texture2D(2, 2);
                    texture.LoadImage(File.ReadAllBytes(basePath + ".png"));
                    texture.name = name;
                    return kind == "texture" ? texture : new Sprite(texture) { name = name };
                case "audio":
                    // Only a .wav file counts, and the clip carries no audio data from it; Unity
                    // also imports formats such as .ogg and .mp3 and loads their samples.
                    return File.Exists(basePath + ".wav") ? new AudioClip { name = name } : null;
                default:
                    return File.Exists(basePath + ".prefab") ? PrefabReader.Read(File.ReadAllText(basePath + ".prefab"), name) : null;
            }
        }
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }
    }

    public class Sprite : Object
    {
        private readonly Texture2D spriteTexture;

        /// <summary>
        /// This stub builds a sprite with a public constructor; Unity's Sprite has none, and
        /// sprites are made with Sprite.Create.
        /// </summary>
        public Sprite(Texture2D texture)
        {
            spriteTexture = texture;
        }

        public Texture2D texture
        {
            get { return spriteTexture; }
        }
    }

    /// <summary>
    /// The clip here holds no length, samples or channels, unlike Unity's AudioClip.
    /// </summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Builds a prefab asset from the plain JSON format: "type" names the root component, every
    /// other key sets one serialized field of it (or a settable property of it or of its
    /// RectTransform); a number or true/false sets the value; a string sets a string field or
    /// loads the field's type from Resources at that path ("@root" is the root's own component);
    /// an array of numbers sets a vector or colour, any other array fills an array or List item by
    /// item; an object builds a child GameObject; null leaves the field null. A GameObject or
    /// Component field left unset gets a child named after it carrying that component, filled the
    /// same way. The reserved keys "name" and "active" name a GameObject and set it inactive. A key
    /// "@field" inside any object sets that field of the prefab's root component, building its
    /// child inside that object.
    /// </summary>
    internal static class PrefabReader
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static Component prefabRoot;

        internal static GameObject Read(string json, string name)
        {
            bool wasBuilding = Engine.buildingAsset;
            Component outerRoot = prefabRoot;
            Engine.buildingAsset = true;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return Build(doc.RootElement, name, null, 0);
                }
            }
            finally
            {
                Engine.buildingAsset = wasBuilding;
                prefabRoot = outerRoot;
            }
        }

        private static GameObject Build(JsonElement node, string name, Type componentType, int depth)
        {
            JsonElement value;
            if (node.ValueKind == JsonValueKind.Object && node.TryGetProperty("type", out value))
            {
                componentType = FindType(value.GetString());
            }
            if (node.ValueKind == JsonValueKind.Object && node.TryGetProperty("name", out value))
            {
                name = value.GetString();
            }
            GameObject go = new GameObject(name);
            if (node.ValueKind == JsonValueKind.Object && node.TryGetProperty("active", out value))
            {
                go.isActive = value.GetBoolean();
            }
            Component root = go.transform;
            if (componentType != null && componentType != typeof(GameObject) && !componentType.IsAssignableFrom(typeof(RectTransform)))
            {
                root = go.AddComponentInternal(componentType);
            }
            if (depth == 0)
            {
                prefabRoot = root;
            }
            Fill(root, node, depth);
            return go;
        }

        private static void Fill(Component root, JsonElement node, int depth)
        {
            var set = new HashSet<string>();
            FieldInfo[] fields = Engine.SerializedFields(root.GetType());
            if (node.ValueKind == JsonValueKind.Object)
            {
                foreach (JsonProperty property in node.EnumerateObject())
                {
                    if (property.Name == "type" || property.Name == "name" || property.Name == "active")
                    {
                        continue;
                    }
                    string key = property.Name.TrimStart('@');
                    Component owner = key == property.Name ? root : prefabRoot;
                    set.Add(key);
                    FieldInfo field = Array.Find(Engine.SerializedFields(owner.GetType()), f => f.Name == key);
                    if (field != null)
                    {
                        field.SetValue(owner, ReadValue(property.Value, field.FieldType, key, root, depth));
                        continue;
                    }
                    object target = root;
                    PropertyInfo setter = root.GetType().GetProperty(property.Name);
                    if (setter == null || !setter.CanWrite)
                    {
                        target = root.transform;
                        setter = typeof(RectTransform).GetProperty(property.Name);
                    }
                    if (setter == null || !setter.CanWrite)
                    {
                        throw new FormatException(string.Format("{0} has no serialized field '{1}'", root.GetType(), property.Name));
                    }
                    setter.SetValue(target, ReadValue(property.Value, setter.PropertyType, property.Name, root, depth));
                }
            }
            if (depth > 8)
            {
                return;
            }
            foreach (FieldInfo field in fields)
            {
                Type t = field.FieldType;
                bool isSceneType = t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
                if (isSceneType && !set.Contains(field.Name) && field.GetValue(root) == null)
                {
                    field.SetValue(root, Child(default(JsonElement), field.Name, t, root, depth));
                }
            }
        }

        private static object ReadValue(JsonElement value, Type type, string key, Component root, int depth)
        {
            switch (value.ValueKind)
            {
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return value.GetBoolean();
                case JsonValueKind.Number:
                    return type.IsEnum ? Enum.ToObject(type, value.GetInt32()) : Convert.ChangeType(value.GetDouble(), type);
                case JsonValueKind.String:
                    string text = value.GetString();
                    if (type == typeof(string))
                    {
                        return text;
                    }
                    if (text == "@root")
                    {
                        return type == typeof(GameObject) ? (object)root.gameObject : root.gameObject.GetComponent(type);
                    }
                    Object asset = Resources.Load(text, type);
                    if (asset == null)
                    {
                        throw new FormatException(string.Format("Resources has no {0} at '{1}'", type.Name, text));
                    }
                    return asset;
                case JsonValueKind.Array:
                    return ReadArray(value, type, key, root, depth);
                default:
                    return Child(value, key, type, root, depth);
            }
        }

        private static object ReadArray(JsonElement value, Type type, string key, Component root, int depth)
        {
            var items = new List<JsonElement>(value.EnumerateArray());
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
            {
                float[] n = items.ConvertAll(i => i.GetSingle()).ToArray();
                if (type == typeof(Vector2))
                {
                    return new Vector2(n[0], n[1]);
                }
                return type == typeof(Vector3) ? (object)new Vector3(n[0], n[1], n[2]) : new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
            }
            Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            IList list = type.IsArray ? Array.CreateInstance(itemType, items.Count) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < items.Count; i++)
            {
                object item = ReadValue(items[i], itemType, key, root, depth);
                if (type.IsArray)
                {
                    list[i] = item;
                }
                else
                {
                    list.Add(item);
                }
            }
            return list;
        }

        private static object Child(JsonElement node, string name, Type type, Component root, int depth)
        {
            GameObject child = Build(node, name, type, depth + 1);
            child.transform.parentTransform = root.transform;
            root.transform.children.Add(child.transform);
            return type == typeof(GameObject) ? (object)child : child.GetComponent(type);
        }

        private static Type FindType(string fullName)
        {
            Type type;
            if (types.TryGetValue(fullName, out type))
            {
                return type;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(fullName);
                if (type != null)
                {
                    break;
                }
            }
            if (type == null)
            {
                throw new FormatException(string.Format("No type '{0}'", fullName));
            }
            types[fullName] = type;
            return type;
        }
    }
}
