// Stand-in for UnityEngine.Resources: no assets ship, so a prefab is a placeholder (or a description under data/)
// and any other asset is a blank object of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    // A prefab description, data/<path>.json (e.g. data/Prefabs/UI/UISave.prefab.json):
    // {"name":"UISave", "active":true, "layer":0, "tag":"Untagged", "position":[x,y,z],
    //  "components":[{"type":"UILabel", "fields":{"text":"OK", "target":"@child/path"}}], "children":[{...}]}
    // Field values are JSON values, arrays for vectors/colors/lists, "@path" for an object of the prefab ("@" is its root).
    // A field set to null stays empty in copies (no blank child is made for it).
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly HashSet<Assembly> s_Scanned = new HashSet<Assembly>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string norm = path.Replace('\\', '/').TrimStart('/');
            string key = norm + "|" + systemTypeInstance.FullName;
            Object asset;
            if (s_Cache.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }
            asset = Create(norm, systemTypeInstance);
            s_Cache[key] = asset;
            return asset;
        }

        static Object Create(string path, Type type)
        {
            string ext = Path.GetExtension(path);
            string file = Path.GetFileNameWithoutExtension(path);
            string json = FindDescription(path, ext);
            if (type == typeof(GameObject) || (type == typeof(Object) && (ext == ".prefab" || json != null)))
            {
                // A prefab path with no description under the data folder still gives a
                // placeholder GameObject here, unlike Unity, which returns null when no asset
                // exists at the path.
                return json != null ? FromDescription(json) : Placeholder(file);
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
            {
                // Component types give null in this stub, unlike Unity, where loading a prefab as
                // a component type returns that component of its root object.
                return null;
            }
            // Any other concrete Object type yields a new blank instance named after the file,
            // whatever the path, unlike Unity, which returns null when no such asset exists.
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = file;
            return blank;
        }

        static string FindDescription(string path, string ext)
        {
            List<string> names = new List<string> { path + ".json" };
            if (ext == "")
            {
                names.Add(path + ".prefab.json");
            }
            foreach (string n in names)
            {
                string full = Path.Combine(Host.DataPath, n);
                if (File.Exists(full))
                {
                    return full;
                }
            }
            return null;
        }

        // A GameObject named after the file, with the game's MonoBehaviour of that name if there is one.
        static GameObject Placeholder(string name)
        {
            GameObject go = new GameObject(name, true);
            Type script = FindType(name, true);
            if (script != null)
            {
                Engine.AddComponent(go, script);
            }
            return go;
        }

        // Component classes by simple and full name, from the assemblies that use the stand-in; the game's classes win.
        static Type FindType(string name, bool scriptOnly)
        {
            Assembly stubs = typeof(GameObject).Assembly;
            string stubsName = stubs.GetName().Name;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!s_Scanned.Add(a))
                {
                    continue;
                }
                if (a == stubs || Array.Exists(a.GetReferencedAssemblies(), r => r.Name == stubsName))
                {
                    AddTypes(a, a == stubs);
                }
            }
            Type t;
            if (!s_Types.TryGetValue(name, out t))
            {
                return null;
            }
            if (scriptOnly && (t.Assembly == stubs || !typeof(MonoBehaviour).IsAssignableFrom(t)))
            {
                return null;
            }
            return t;
        }

        static void AddTypes(Assembly a, bool standIn)
        {
            Type[] types;
            try
            {
                types = a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = Array.FindAll(e.Types, x => x != null);
            }
            foreach (Type t in types)
            {
                if (t.IsAbstract || t.IsGenericTypeDefinition || !typeof(Component).IsAssignableFrom(t))
                {
                    continue;
                }
                foreach (string key in new[] { t.Name, t.FullName })
                {
                    Type old;
                    if (!s_Types.TryGetValue(key, out old) || (!standIn && old.Assembly == typeof(GameObject).Assembly))
                    {
                        s_Types[key] = t;
                    }
                }
            }
        }

        static GameObject FromDescription(string file)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
                GameObject root = Build(doc.RootElement, null, Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(file)), fields);
                foreach (KeyValuePair<Component, JsonElement> f in fields)
                {
                    foreach (JsonProperty p in f.Value.EnumerateObject())
                    {
                        SetMember(f.Key, p.Name, p.Value, root);
                    }
                }
                return root;
            }
        }

        static GameObject Build(JsonElement e, Transform parent, string defaultName, List<KeyValuePair<Component, JsonElement>> fields)
        {
            JsonElement v;
            string name = e.TryGetProperty("name", out v) ? v.GetString() : defaultName;
            GameObject go = new GameObject(name, true);
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            if (e.TryGetProperty("active", out v))
            {
                go.m_ActiveSelf = v.GetBoolean();
            }
            if (e.TryGetProperty("layer", out v))
            {
                go.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
            }
            if (e.TryGetProperty("tag", out v))
            {
                go.tag = v.GetString();
            }
            if (e.TryGetProperty("position", out v))
            {
                go.m_Transform.m_LocalPosition = (Vector3)Convert(v, typeof(Vector3), null);
            }
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type t = FindType(typeName, false);
                    if (t == null)
                    {
                        Debug.LogError("Prefab " + name + ": no component class " + typeName);
                        continue;
                    }
                    Component comp = Engine.AddComponent(go, t);
                    JsonElement f;
                    if (comp != null && c.TryGetProperty("fields", out f))
                    {
                        fields.Add(new KeyValuePair<Component, JsonElement>(comp, f));
                    }
                }
            }
            if (e.TryGetProperty("children", out v))
            {
                foreach (JsonElement c in v.EnumerateArray())
                {
                    Build(c, go.m_Transform, "GameObject", fields);
                }
            }
            return go;
        }

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static void SetMember(object target, string name, JsonElement value, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Flags | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType, root));
                    if (value.ValueKind == JsonValueKind.Null && target is Component c)
                    {
                        Cloner.KeepEmpty(c, name);
                    }
                    return;
                }
                PropertyInfo p = t.GetProperty(name, Flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Convert(value, p.PropertyType, root));
                    return;
                }
            }
            Debug.LogError("Prefab " + root.name + ": " + target.GetType().Name + " has no field " + name);
        }

        static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (v.ValueKind == JsonValueKind.String && v.GetString().StartsWith("@") && typeof(Object).IsAssignableFrom(type))
            {
                string path = v.GetString().Substring(1);
                Transform t = path.Length == 0 ? root.m_Transform : root.m_Transform.Find(path);
                if (t == null)
                {
                    return null;
                }
                // An Object field holds the GameObject itself, as when one is dragged onto it in Unity.
                if (type == typeof(GameObject) || type == typeof(Object))
                {
                    return t.m_GameObject;
                }
                return t.m_GameObject.GetComponent(type);
            }
            if (type == typeof(string))
            {
                return v.GetString();
            }
            if (type == typeof(bool))
            {
                return v.GetBoolean();
            }
            if (type.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
            }
            if (type.IsPrimitive)
            {
                return System.Convert.ChangeType(v.GetDouble(), type);
            }
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                Array array = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                {
                    array.SetValue(Convert(item, et, root), i++);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (JsonElement item in v.EnumerateArray())
                {
                    list.Add(Convert(item, type.GetGenericArguments()[0], root));
                }
                return list;
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                // Vectors and colors: their constructor from floats.
                List<object> args = new List<object>();
                foreach (JsonElement item in v.EnumerateArray())
                {
                    args.Add((float)item.GetDouble());
                }
                return Activator.CreateInstance(type, args.ToArray());
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object obj = Activator.CreateInstance(type, true);
                foreach (JsonProperty p in v.EnumerateObject())
                {
                    SetMember(obj, p.Name, p.Value, root);
                }
                return obj;
            }
            throw new ArgumentException("Prefab " + root.name + ": cannot read " + v + " as " + type.Name);
        }
    }
}
