// Stand-in for the Unity engine's Resources: prefabs are built from the placeholder files
// Resources/<path>.json beside the program (structure only, no art), any other file is a Texture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private static readonly string[] s_Namespaces = { "UnityEngine", "UnityEngine.UI", "Qarth", "SydaTia.Game" };

        public static Object Load(string path)
        {
            if (s_Cache.TryGetValue(path, out Object cached))
                return cached;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(file);
            Object result = null;
            if (File.Exists(file + ".json"))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file + ".json")))
                    result = Build(doc.RootElement, Path.GetFileName(path), null);
                Bind((GameObject)result);
            }
            else if (Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Length > 0)
            {
                // Any other file with this name gives a bare Texture, whatever the file holds,
                // whereas Unity loads the asset as its own type.
                result = new Texture { name = Path.GetFileName(path) };
            }
            return s_Cache[path] = result;
        }

        private static GameObject Build(JsonElement e, string name, Transform parent)
        {
            var go = new GameObject(Text(e, "name") ?? name, false);
            go.tag = Text(e, "tag") ?? go.tag;
            go.layer = e.TryGetProperty("layer", out JsonElement layer) ? layer.GetInt32() : 0;
            go.m_Active = !e.TryGetProperty("active", out JsonElement active) || active.GetBoolean();
            go.transform.localPosition = Vec(e, "pos");
            go.transform.localRotation = Quaternion.Euler(Vec(e, "rot"));
            go.transform.Attach(parent);
            if (e.TryGetProperty("components", out JsonElement components))
                foreach (JsonElement c in components.EnumerateArray())
                    go.AddComponent(FindType(c.GetString()));
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement c in children.EnumerateArray())
                    Build(c, "GameObject", go.transform);
            return go;
        }

        private static string Text(JsonElement e, string key)
        {
            return e.TryGetProperty(key, out JsonElement v) ? v.GetString() : null;
        }

        private static Vector3 Vec(JsonElement e, string key)
        {
            if (!e.TryGetProperty(key, out JsonElement v))
                return Vector3.zero;
            float[] f = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
            return new Vector3(f[0], f[1], f[2]);
        }

        private static Type FindType(string name)
        {
            if (!s_Types.TryGetValue(name, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .First(t => t.Name == name && s_Namespaces.Contains(t.Namespace));
                s_Types[name] = type;
            }
            return type;
        }

        // Each null serialized field of a GameObject or Component type is bound to the descendant of
        // the field's name; where the file lists none, a blank child of that name is added.
        private static void Bind(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                foreach (FieldInfo f in Engine.SerializedFields(c.GetType()))
                {
                    Type type = f.FieldType;
                    if (f.GetValue(c) is not null || !(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
                        continue;
                    GameObject child = go.Tree().Skip(1).FirstOrDefault(g => g.name == f.Name);
                    if (child is null)
                    {
                        child = new GameObject(f.Name, false);
                        child.transform.Attach(go.transform);
                    }
                    if (type == typeof(GameObject))
                        f.SetValue(c, child);
                    else
                        f.SetValue(c, child.m_Components.FirstOrDefault(type.IsInstanceOfType) ?? child.AddComponent(type));
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                Bind(child.gameObject);
        }
    }
}
