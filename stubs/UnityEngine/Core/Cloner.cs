// Stand-in for Unity's Instantiate: copies a GameObject tree with its components, field by field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Copied as Unity serializes: the public and [SerializeField] fields of the game's scripts (not delegates),
    // every field of the stand-ins; references to objects of the copied tree point at the copies; lists, arrays
    // and [Serializable] classes are copied; other references are shared. Fields that are not copied keep the
    // values the constructor gave them.
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_StubAssembly = typeof(Cloner).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src = original as GameObject;
            if (src == null && original is Component comp)
            {
                src = comp.m_GameObject;
            }
            if (src == null)
            {
                Object asset = original.ShallowClone();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform) || pair.Key is RectTransform)
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            copy.name = src.name + "(Clone)";
            Transform t = copy.m_Transform;
            if ((object)parent != null && parent.m_Destroyed)
            {
                parent = null;
            }
            if (parent == null || worldSpace)
            {
                t.m_LocalPosition = src.m_Transform.position;
                t.m_LocalRotation = src.m_Transform.rotation;
                t.m_LocalScale = src.m_Transform.lossyScale;
            }
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (worldSpace)
                {
                    t.m_Parent = null;
                    Vector3 pos = t.m_LocalPosition;
                    Quaternion rot = t.m_LocalRotation;
                    t.m_Parent = parent;
                    t.position = pos;
                    t.rotation = rot;
                }
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            if (src.m_Asset)
            {
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    HashSet<string> keep;
                    if (pair.Key is Component from && s_KeepEmpty.TryGetValue(from, out keep))
                    {
                        s_KeepEmpty.AddOrUpdate((Component)pair.Value, keep);
                    }
                }
                // Unity's Instantiate has no such step and leaves null object fields null, while
                // here copies of prefab assets get placeholder children for them.
                FillBlankFields(copy, 0);
            }
            MakeLive(copy);
            if (original is GameObject)
            {
                return copy;
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = NewDetached(src.name);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            map[src] = dst;
            if (src.m_Transform is RectTransform)
            {
                Engine.MakeRectTransform(dst);
            }
            dst.m_Transform.CopyLocal(src.m_Transform);
            map[src.m_Transform] = dst.m_Transform;
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component from = src.m_Components[i];
                Component c = (Component)Activator.CreateInstance(from.GetType(), true);
                c.m_GameObject = dst;
                dst.m_Components.Add(c);
                if (c is Behaviour b)
                {
                    b.m_Enabled = ((Behaviour)from).m_Enabled;
                }
                map[from] = c;
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                GameObject cc = CloneTree(child.m_GameObject, map);
                cc.m_Transform.m_Parent = dst.m_Transform;
                dst.m_Transform.m_Children.Add(cc.m_Transform);
            }
            return dst;
        }

        // A GameObject that is not in the world yet (a clone being built).
        internal static GameObject NewDetached(string name)
        {
            GameObject go = new GameObject(name, true);
            go.m_Asset = false;
            return go;
        }

        // The copy enters the world: its scripts get Awake/OnEnable if it is active.
        internal static void MakeLive(GameObject go)
        {
            SetLive(go);
            if (go.m_Transform.m_Parent == null)
            {
                Engine.AddRoot(go);
            }
            if (go.IsLiveActive)
            {
                Engine.ActivationChanged(go, true);
            }
        }

        static void SetLive(GameObject go)
        {
            go.m_Live = true;
            go.m_Asset = false;
            foreach (Component c in go.m_Components)
            {
                Engine.Register(c);
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                SetLive(child.m_GameObject);
            }
        }

        static bool IsStandIn(Type type)
        {
            return type.Assembly == s_StubAssembly;
        }

        static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        // The fields that a copy takes over, per type.
        static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] fields;
            if (s_Fields.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && !IsCoreType(t); t = t.BaseType)
            {
                bool standIn = IsStandIn(t);
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (standIn || (IsSerialized(f) && IsSerializableType(f.FieldType, 0)))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly)
            {
                return false;
            }
            if (f.IsPublic)
            {
                return true;
            }
            foreach (CustomAttributeData a in f.CustomAttributes)
            {
                if (a.AttributeType.Name == "SerializeField" || a.AttributeType.Name == "SerializeFieldAttribute")
                {
                    return true;
                }
            }
            return false;
        }

        // The types Unity serializes: values, strings, objects, arrays and lists of them, [Serializable] classes.
        static bool IsSerializableType(Type t, int depth)
        {
            // Any struct passes, and a nested collection such as List<List<int>> reaches int at
            // depth 2 and passes too, whereas Unity serializes only its built-in and
            // [Serializable] structs and no nested lists or arrays.
            if (t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (depth > 1)
            {
                return false;
            }
            if (t.IsArray)
            {
                return IsSerializableType(t.GetElementType(), depth + 1);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
            }
            string ns = t.Namespace ?? "";
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && ns != "System" && !ns.StartsWith("System.");
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in FieldsOf(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null stays null, though Unity gives a copied field or element of a [Serializable]
            // class type a new instance, since its serializer stores no null for such classes.
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type type = value.GetType();
            // Structs come back whole, so references to the copied tree inside a struct still
            // point at the originals and lists inside it stay shared; Unity's copy remaps and
            // copies those too.
            if (type.IsValueType || value is string || depth > 10)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, depth + 1));
                }
                return list;
            }
            string ns = type.Namespace ?? "";
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && ns != "System" && !ns.StartsWith("System."))
            {
                // made with its field initializers; only the fields Unity serializes are copied
                bool init = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
                object copy = init ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }

        // Prefab placeholders: null object fields of the game's scripts get a blank child named after the field
        // (or the child of that name that the prefab's description made).
        static void FillBlankFields(GameObject root, int depth)
        {
            List<Component> scripts = new List<Component>();
            CollectScripts(root.m_Transform, scripts);
            foreach (Component c in scripts)
            {
                FillFields(c, depth);
            }
        }

        static void CollectScripts(Transform t, List<Component> into)
        {
            foreach (Component c in t.m_GameObject.m_Components)
            {
                if (!IsStandIn(c.GetType()))
                {
                    into.Add(c);
                }
            }
            foreach (Transform child in t.m_Children)
            {
                CollectScripts(child, into);
            }
        }

        // A child of that name made by a prefab description, if there is one.
        static Transform FindDescendant(Transform t, string name)
        {
            foreach (Transform child in t.m_Children)
            {
                if (child.name == name)
                {
                    return child;
                }
                Transform found = FindDescendant(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // Fields that a prefab description sets to null, per component of the prefab: copies leave them empty.
        static readonly ConditionalWeakTable<Component, HashSet<string>> s_KeepEmpty = new ConditionalWeakTable<Component, HashSet<string>>();

        internal static void KeepEmpty(Component c, string field)
        {
            s_KeepEmpty.GetOrCreateValue(c).Add(field);
        }

        static void FillFields(Component c, int depth)
        {
            for (Type t = c.GetType(); t != null && !IsStandIn(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    Type ft = f.FieldType;
                    bool isGo = ft == typeof(GameObject);
                    if (!isGo && !typeof(Component).IsAssignableFrom(ft))
                    {
                        continue;
                    }
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerialized(f) || ft.IsAbstract || (object)f.GetValue(c) != null)
                    {
                        continue;
                    }
                    HashSet<string> keep;
                    if (s_KeepEmpty.TryGetValue(c, out keep) && keep.Contains(f.Name))
                    {
                        continue;
                    }
                    // links to objects of the script's own kind (neighbours, parents) stay empty
                    if (ft.IsAssignableFrom(c.GetType()) || c.GetType().IsAssignableFrom(ft))
                    {
                        continue;
                    }
                    Transform found = FindDescendant(c.transform, f.Name);
                    GameObject child = found != null ? found.m_GameObject : null;
                    if (child == null)
                    {
                        child = NewDetached(f.Name);
                        child.m_Transform.m_Parent = c.transform;
                        c.transform.m_Children.Add(child.m_Transform);
                    }
                    object value = child;
                    if (ft == typeof(RectTransform))
                    {
                        value = Engine.MakeRectTransform(child);
                    }
                    else if (!isGo)
                    {
                        Component added = child.GetComponent(ft) ?? Engine.AddComponent(child, ft);
                        value = added;
                        if (added != null && !IsStandIn(ft) && depth < 2)
                        {
                            FillFields(added, depth + 1);
                        }
                    }
                    f.SetValue(c, value);
                }
            }
        }
    }
}
