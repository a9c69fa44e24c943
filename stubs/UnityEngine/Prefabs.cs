// Stands in for the Unity engine's prefabs and Resources. A prefab is a plain text file,
// Resources/<path>.prefab:
//   component UILogin                 one line per component on the root
//   array starting_objCircleList 3    the length of an array field
//   inactive objPageStarting          objects (by field name) that start inactive
//   under objPageLogin login_*        these fields' objects sit under objPageLogin ('*' ends a prefix)
//   point objTabGems.objPanel tableGems
//                                     objTabGems's field objPanel points at tableGems' object (built
//                                     beside it) instead of at a new child of its own
// Every null serialized field of a UnityEngine.Object type is filled with a child object named
// after the field, carrying that type; a field whose type an ancestor already carries points at
// that ancestor; an empty list given an `array` length is filled too, and a field of a [Serializable]
// class of the game's gets a new one. Instantiate copies a loaded prefab, or any object, field by field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        /// <summary>
        /// Only a prefab text file under the resources root is found here, unlike Unity's
        /// Resources.Load, which also returns textures, audio and other asset types.
        /// </summary>
        public static Object Load(string path) { return Prefabs.Load(path); }
    }

    internal static class Prefabs
    {
        private class Spec
        {
            public readonly List<string> components = new List<string>();
            public readonly Dictionary<string, int> arrays = new Dictionary<string, int>();
            public readonly List<string> inactive = new List<string>();
            public readonly List<KeyValuePair<string, string>> under = new List<KeyValuePair<string, string>>();
            public readonly Dictionary<string, string> point = new Dictionary<string, string>();
        }

        private static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static readonly Spec none = new Spec();

        internal static void ClearCache() { cache.Clear(); }

        public static GameObject Load(string path)
        {
            if (cache.TryGetValue(path, out GameObject found)) return found;
            string file = Path.Combine(EngineHost.ResourcesRoot, path + ".prefab");
            if (!File.Exists(file)) return null;
            var spec = new Spec();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                switch (words[0])
                {
                    case "component": spec.components.Add(words[1]); break;
                    case "array": spec.arrays[words[1]] = int.Parse(words[2]); break;
                    case "inactive": for (int i = 1; i < words.Length; i++) spec.inactive.Add(words[i]); break;
                    case "under": for (int i = 2; i < words.Length; i++) spec.under.Add(new KeyValuePair<string, string>(words[1], words[i])); break;
                    case "point": spec.point[words[1]] = words[2]; break;
                    default: throw new FormatException(file + ": unknown line '" + raw + "'");
                }
            }

            var root = new GameObject(Path.GetFileName(path)) { isTemplate = true, fromPrefab = true };
            EngineHost.RemoveRoot(root);
            var built = new List<KeyValuePair<GameObject, GameObject>>();
            var added = new List<Component>();
            foreach (string typeName in spec.components) added.Add(Quiet(root, FindType(typeName)));
            foreach (Component c in added) Fill(c, spec, built);
            // A rule reaches every object of that field name; its parent is the one built beside it
            // (for the same component's object), else the first of that name.
            foreach (var rule in spec.under)
                foreach (var pair in built.ToArray())
                {
                    if (!Matches(rule.Value, pair.Key.name)) continue;
                    GameObject target = Built(built, rule.Key, pair.Value);
                    if (target != null && target != pair.Key) pair.Key.transform.SetParent(target.transform);
                }
            // A pointed field, left empty by Fill, takes the object built for the other field beside it.
            foreach (var rule in spec.point)
                foreach (var pair in built)
                    foreach (Component c in pair.Key.components)
                        foreach (FieldInfo f in SerializedFields(c.GetType()))
                            if (pair.Key.name + "." + f.Name == rule.Key)
                            {
                                GameObject target = Built(built, rule.Value, pair.Value);
                                f.SetValue(c, f.FieldType == typeof(GameObject) ? target : (object)target.FindComponent(f.FieldType));
                            }
            foreach (string pattern in spec.inactive)
                foreach (var pair in built)
                    if (Matches(pattern, pair.Key.name)) pair.Key.SetActive(false);
            cache[path] = root;
            return root;
        }

        private static GameObject Built(List<KeyValuePair<GameObject, GameObject>> built, string name, GameObject owner)
        {
            GameObject first = null;
            foreach (var pair in built)
                if (pair.Key.name == name)
                {
                    if (pair.Value == owner) return pair.Key;
                    if (first == null) first = pair.Key;
                }
            return first;
        }

        private static bool Matches(string pattern, string name)
        {
            return pattern.EndsWith("*") ? name.StartsWith(pattern.Substring(0, pattern.Length - 1), StringComparison.Ordinal) : name == pattern;
        }

        private static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = a.GetType(name);
                if (t != null) break;
            }
            if (t == null) throw new TypeLoadException("No component type " + name);
            return types[name] = t;
        }

        /// <summary>GetComponent on a prefab-built object adds the component the real prefab carries.</summary>
        internal static Component AddMissing(GameObject go, Type type)
        {
            bool template = InTemplate(go);
            Component c = Quiet(go, type);
            Fill(c, none, new List<KeyValuePair<GameObject, GameObject>>());
            if (c is MonoBehaviour mb && !template)
            {
                EngineHost.Register(mb);
                if (go.activeInHierarchy) GameObject.Wake(mb);
            }
            return c;
        }

        internal static bool InTemplate(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.gameObject.isTemplate) return true;
            return false;
        }

        /// <summary>Adds a component without registering it or sending it messages.</summary>
        private static Component Quiet(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.owner = go;
            go.components.Add(c);
            return c;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), true)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
        }

        private static bool IsObjectType(Type t) { return typeof(Object).IsAssignableFrom(t); }

        private static void Fill(Component comp, Spec spec, List<KeyValuePair<GameObject, GameObject>> built)
        {
            foreach (FieldInfo f in SerializedFields(comp.GetType()))
            {
                object have = f.GetValue(comp);
                if (have != null && !(have is IList l && l.Count == 0 && spec.arrays.ContainsKey(f.Name))) continue;
                if (spec.point.ContainsKey(comp.gameObject.name + "." + f.Name)) continue;
                Type ft = f.FieldType;
                Type element = ft.IsArray ? ft.GetElementType()
                    : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                if (IsObjectType(ft)) f.SetValue(comp, Make(ft, f.Name, comp.gameObject, spec, built));
                else if (ft == typeof(string)) f.SetValue(comp, string.Empty);
                else if (Plain(ft)) f.SetValue(comp, NewPlain(ft));
                else if (element != null)
                {
                    spec.arrays.TryGetValue(f.Name, out int n);
                    if (!IsObjectType(element)) n = 0;
                    Array items = Array.CreateInstance(element, n);
                    for (int i = 0; i < n; i++) items.SetValue(Make(element, f.Name + "[" + i + "]", comp.gameObject, spec, built), i);
                    if (ft.IsArray) f.SetValue(comp, items);
                    else
                    {
                        var list = (IList)Activator.CreateInstance(ft);
                        foreach (object item in items) list.Add(item);
                        f.SetValue(comp, list);
                    }
                }
            }
        }

        /// <summary>A [Serializable] class of the game's own, which Unity's serializer never leaves null.</summary>
        private static bool Plain(Type t)
        {
            return t.IsClass && !IsObjectType(t) && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType
                && t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) != null;
        }

        private static object NewPlain(Type t)
        {
            object o = Activator.CreateInstance(t);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.FieldType == typeof(string) && f.GetValue(o) == null) f.SetValue(o, string.Empty);
            return o;
        }

        private static Object Make(Type type, string name, GameObject parent, Spec spec, List<KeyValuePair<GameObject, GameObject>> built)
        {
            if (type == typeof(GameObject)) return Child(name, parent, built);
            if (type == typeof(Transform)) return Child(name, parent, built).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                for (Transform t = parent.transform; t != null; t = t.parent)
                {
                    Component have = t.gameObject.FindComponent(type);
                    if (have != null) return have;
                }
                Component c = Quiet(Child(name, parent, built), type);
                Fill(c, spec, built);
                return c;
            }
            if (type.IsAssignableFrom(typeof(Texture2D))) return new Texture2D(2, 2) { name = name };
            return type.IsAbstract ? null : (Object)Activator.CreateInstance(type);
        }

        private static GameObject Child(string name, GameObject parent, List<KeyValuePair<GameObject, GameObject>> built)
        {
            var g = new GameObject(name) { fromPrefab = true };
            g.transform.SetParent(parent.transform);
            built.Add(new KeyValuePair<GameObject, GameObject>(g, parent));
            return g;
        }

        // ---- Instantiate

        public static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            copy.isTemplate = true;
            EngineHost.RemoveRoot(copy);
            if (parent != null) copy.transform.SetParent(parent);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            copy.isTemplate = false;
            if (parent == null) EngineHost.AddRoot(copy);
            foreach (GameObject g in GameObject.Subtree(copy))
                foreach (Component c in g.components)
                    if (c is MonoBehaviour mb) EngineHost.Register(mb);
            if (copy.activeInHierarchy) GameObject.Activate(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject from, Dictionary<Object, Object> map)
        {
            var to = new GameObject(from.name) { fromPrefab = from.fromPrefab };
            EngineHost.RemoveRoot(to);
            to.isTemplate = true;
            if (!from.activeSelf) to.SetActive(false);
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localScale = from.transform.localScale;
            map[from] = to;
            map[from.transform] = to.transform;
            foreach (Component c in from.components)
                if (!(c is Transform) && !c.destroyed) map[c] = Quiet(to, c.GetType());
            foreach (Transform child in from.transform.children)
            {
                GameObject copy = CopyTree(child.gameObject, map);
                copy.transform.SetParent(to.transform);
                copy.isTemplate = false;
            }
            return to;
        }

        /// <summary>
        /// Copies every field of the component: references into the copied tree point at their
        /// copies, arrays and lists are new; other reference objects keep the new component's own.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Unity's Instantiate copies only serialized fields, through its serializer, so
            // private unserialized fields start at their defaults and nested serializable objects
            // are copied in full; here every writable field except delegates is carried over, and
            // a [Serializable] object is copied only one level deep by MemberwiseClone.
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // MonoBehaviour's own fields say whether Awake and Start ran: a copy starts afresh.
                    if (f.IsInitOnly || t == typeof(MonoBehaviour)) continue;
                    object value = f.GetValue(from);
                    Type ft = f.FieldType;
                    if (value == null || typeof(Delegate).IsAssignableFrom(ft)) continue;
                    if (value is Object o) f.SetValue(to, map.TryGetValue(o, out Object mapped) ? mapped : o);
                    else if (value is Array array)
                    {
                        Array copy = Array.CreateInstance(ft.GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                        f.SetValue(to, copy);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var list = (IList)Activator.CreateInstance(ft);
                        foreach (object item in (IList)value) list.Add(Remap(item, map));
                        f.SetValue(to, list);
                    }
                    else if (ft.IsValueType || value is string) f.SetValue(to, value);
                    else if (Plain(value.GetType())) f.SetValue(to, value.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null));
                }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            return value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value;
        }
    }
}
