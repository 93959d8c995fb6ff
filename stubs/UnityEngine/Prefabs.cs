// Stand-in for Unity's engine (UnityEngine): Resources (files beside the binaries), prefab assets read from JSON descriptions,
// and Instantiate (a fresh tree from a prefab's description, or a clone of a live object with its references remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class Resources
    {
        internal static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] extensions = { ".prefab", ".txt", ".json", ".png", ".wav" };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = LoadAsset(path);
            if (asset == null || systemTypeInstance.IsInstanceOfType(asset))
                return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
                return go.GetComponent(systemTypeInstance);
            return null;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(root, path);
            if (!Directory.Exists(dir))
                return new T[0];
            return Directory.GetFiles(dir).Select(f => Path.GetFileNameWithoutExtension(f)).Distinct()
                .Select(n => Load<T>(path.TrimEnd('/') + "/" + n)).Where(a => a != null).ToArray();
        }

        static Object LoadAsset(string path)
        {
            if (cache.TryGetValue(path, out Object cached) && cached != null)
                return cached;
            string name = Path.GetFileName(path);
            foreach (string ext in extensions)
            {
                string file = Path.Combine(root, path + ext);
                if (!File.Exists(file))
                    continue;
                if (ext == ".prefab")
                    return Prefabs.LoadAsset(name, File.ReadAllText(file), a => cache[path] = a);
                byte[] data = File.ReadAllBytes(file);
                switch (ext)
                {
                    case ".png":
                        var tex = new Texture2D(2, 2) { name = name };
                        tex.LoadImage(data);
                        return cache[path] = tex;
                    case ".wav":
                        return cache[path] = AudioClip.FromBytes(name, data);
                    default:
                        return cache[path] = new TextAsset(data) { name = name };
                }
            }
            return null;
        }
    }

    /// <summary>Builds prefab assets and instances from their JSON description and clones live objects.</summary>
    internal static class Prefabs
    {
        internal sealed class Description
        {
            public JsonElement json;
        }

        /// <summary>
        /// Built children and copied values stop nesting after six levels here, whereas Unity's
        /// serializer stops at a depth of ten.
        /// </summary>
        const int MaxDepth = 6;
        static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly Dictionary<(Type, bool), FieldInfo[]> fieldCache = new Dictionary<(Type, bool), FieldInfo[]>();

        internal static GameObject LoadAsset(string name, string json, Action<GameObject> register)
        {
            JsonElement desc = JsonDocument.Parse(json, options).RootElement.Clone();
            Engine.building++;
            try
            {
                var go = new GameObject(name) { prefab = new Description { json = desc } };
                register(go);
                Fill(go, desc, 0, new List<Type>(), null);
                return go;
            }
            finally
            {
                Engine.building--;
            }
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
                return original.CloneAsset();
            GameObject copy;
            Engine.building++;
            try
            {
                // A loaded prefab asset is rebuilt from its JSON description, so changes made to
                // that asset object at runtime never reach the copy. Unity's Instantiate clones
                // the object's current state instead.
                if (src.prefab != null)
                {
                    copy = new GameObject(src.name);
                    Fill(copy, src.prefab.json, 0, new List<Type>(), null);
                }
                else
                {
                    var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                    copy = CloneTree(src, map, null);
                    foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
                        CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            finally
            {
                Engine.building--;
            }
            copy.name = src.name + "(Clone)";
            if (parent != null)
                copy.transform.SetParent(parent, false);
            foreach (Transform t in copy.GetComponentsInChildren<Transform>(true))
            {
                GameObject g = t.gameObject;
                g.isAsset = false;
                Engine.objects.Add(g);
                Engine.behaviours.AddRange(g.components.OfType<MonoBehaviour>());
            }
            Engine.RefreshTree(copy);
            return original is Component c ? copy.components.ElementAtOrDefault(src.components.IndexOf(c)) : copy;
        }

        // ---- building from a description
        static void Fill(GameObject go, JsonElement desc, int depth, List<Type> path, Type fieldType)
        {
            if (Prop(desc, "components") is JsonElement comps)
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    Type t = FindType(c.GetString());
                    if (t == null)
                        Debug.LogError("Prefab " + go.name + ": no component type " + c.GetString());
                    else if (t != typeof(Transform))
                        go.AddComponent(t);
                }
            if (fieldType != null && fieldType != typeof(GameObject) && go.GetComponent(fieldType) == null)
                go.AddComponent(fieldType);
            if (Prop(desc, "active") is JsonElement active && active.ValueKind == JsonValueKind.False)
                go.m_active = false;
            JsonElement? fields = Prop(desc, "fields");
            var used = new HashSet<string>();
            foreach (Component comp in go.components.ToArray())
            {
                if (comp is Transform)
                    continue;
                foreach (FieldInfo f in Fields(comp.GetType(), false))
                {
                    if (fields?.TryGetProperty(f.Name, out JsonElement spec) == true && used.Add(f.Name))
                        f.SetValue(comp, Value(spec, f.FieldType, go, f.Name, depth, path));
                    else if (f.GetValue(comp) == null && Blank(f.FieldType) && depth < MaxDepth && !path.Contains(f.FieldType))
                        f.SetValue(comp, Child(go, f.Name, default(JsonElement), f.FieldType, depth, path));
                }
            }
            if (fields != null)
                foreach (JsonProperty p in fields.Value.EnumerateObject().Where(p => !used.Contains(p.Name)))
                    Debug.LogWarning("Prefab " + go.name + ": no field " + p.Name);
            if (Prop(desc, "set") is JsonElement set)
                foreach (JsonProperty p in set.EnumerateObject())
                    SetMember(go, p.Name, p.Value, depth, path);
        }

        static JsonElement? Prop(JsonElement e, string name) =>
            e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out JsonElement v) ? v : (JsonElement?)null;

        static bool Blank(Type t) => t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);

        static object Child(GameObject parent, string name, JsonElement desc, Type type, int depth, List<Type> path)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            Fill(child, desc, depth + 1, new List<Type>(path) { type }, type);
            return type == typeof(GameObject) ? child : child.GetComponent(type);
        }

        static object Value(JsonElement v, Type type, GameObject owner, string name, int depth, List<Type> path)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            switch (v.ValueKind)
            {
                case JsonValueKind.Object:
                    if (Prop(v, "prefab") is JsonElement p)
                        return Resources.Load(p.GetString(), type);
                    return Child(owner, name, v, type, depth, path);
                case JsonValueKind.String:
                    return Convert.ChangeType(v.GetString(), type, CultureInfo.InvariantCulture);
                case JsonValueKind.Number:
                    return Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
                default:
                    return v.GetBoolean();
            }
        }

        static void SetMember(GameObject go, string name, JsonElement v, int depth, List<Type> path)
        {
            foreach (object target in go.components.Cast<object>().Append(go))
            {
                Type t = target.GetType();
                FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.Instance);
                if (f != null && !f.IsInitOnly)
                {
                    f.SetValue(target, Value(v, f.FieldType, go, name, depth, path));
                    return;
                }
                PropertyInfo p = t.GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(x => x.Name == name && x.SetMethod?.IsPublic == true);
                if (p != null)
                {
                    p.SetValue(target, Value(v, p.PropertyType, go, name, depth, path));
                    return;
                }
            }
            Debug.LogWarning("Prefab " + go.name + ": nothing to set named " + name);
        }

        internal static Type FindType(string name)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out Type t))
                    return t;
                t = Search(name);
                if (t == null)
                {
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().ToArray())
                        foreach (AssemblyName r in a.GetReferencedAssemblies())
                            try { Assembly.Load(r); } catch (Exception) { }
                    t = Search(name);
                }
                if (t != null)
                    types[name] = t;
                return t;
            }
        }
        static Type Search(string name) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);

        /// <summary>Serialized fields (public or [SerializeField], incl. inherited); with backing fields of public auto-properties when cloning.</summary>
        static FieldInfo[] Fields(Type type, bool forClone)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue((type, forClone), out FieldInfo[] cached))
                    return cached;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
                            continue;
                        bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                        // Unity's serializer skips the backing field of an auto-property unless
                        // that field is marked for serialization. When cloning, this stub copies
                        // the backing field of any auto-property that has a public setter.
                        if (!serialized && forClone && f.Name.EndsWith(">k__BackingField"))
                            serialized = t.GetProperty(f.Name.Substring(1, f.Name.IndexOf('>') - 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)?.SetMethod?.IsPublic == true;
                        if (serialized)
                            list.Add(f);
                    }
                return fieldCache[(type, forClone)] = list.ToArray();
            }
        }

        // ---- cloning a live object (or a part of an asset)
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            var g = new GameObject(src.name) { m_active = src.m_active };
            map[src] = g;
            map[src.transform] = g.transform;
            // Only local position and scale are copied to the clone. Unity's Instantiate also
            // keeps the Transform's rotation.
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localScale = src.transform.localScale;
            if (parent != null)
                g.transform.SetParent(parent, false);
            foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component n = g.AddRaw(c.GetType());
                if (c is Behaviour b)
                    ((Behaviour)n).m_enabled = b.m_enabled;
                map[c] = n;
            }
            foreach (Transform child in src.transform.children.ToArray())
                CloneTree(child.gameObject, map, g.transform);
            return g;
        }

        static readonly object Skip = new object();
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType(), true))
            {
                object v = CopyValue(f.GetValue(src), map, depth);
                if (v != Skip)
                    f.SetValue(dst, v);
            }
        }
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object r) ? r : o;
                case string _:
                case ValueType _:
                    return v;
                case Delegate _:
                    return Skip;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        object e = CopyValue(a.GetValue(i), map, depth);
                        na.SetValue(e == Skip ? null : e, i);
                    }
                    return na;
            }
            Type t = v.GetType();
            if (depth >= MaxDepth)
                return Skip;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    object c = CopyValue(e, map, depth + 1);
                    nl.Add(c == Skip ? null : c);
                }
                return nl;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false))
                return Skip;
            object n = Activator.CreateInstance(t, true);
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }
}
