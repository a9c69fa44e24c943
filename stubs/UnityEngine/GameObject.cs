// Stands in for the Unity engine: GameObject and Transform, with names, parent and child order,
// activation, and Awake/OnEnable/OnDisable sent as Unity sends them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components in order, with its Transform first, and registers scripts
    /// with EngineHost. It sends Awake and OnEnable or OnDisable whenever SetActive, AddComponent
    /// or a change of parent changes whether the object is active in the hierarchy.
    /// </summary>
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool activeSelfValue = true;
        /// <summary>Set on objects built from a prefab file: GetComponent adds what is missing, standing in for the prefab's own components.</summary>
        internal bool fromPrefab;
        /// <summary>A loaded prefab: kept out of the scene, never active.</summary>
        internal bool isTemplate;

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { owner = this };
            components.Add(transform);
            EngineHost.AddRoot(this);
        }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                for (GameObject g = this; g != null; g = g.transform.parent != null ? g.transform.parent.owner : null)
                    if (!g.activeSelfValue || g.isTemplate || g.destroyed) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (!was && now) Activate(this);
            else if (was && !now) Deactivate(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !Prefabs.InTemplate(this))
            {
                EngineHost.Register(mb);
                if (activeInHierarchy) Wake(mb);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            if (fromPrefab && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
                return (T)(object)Prefabs.AddMissing(this, typeof(T));
            return default(T);
        }

        /// <summary>The components the object carries, never adding one.</summary>
        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) found.Add(t);
            return found.ToArray();
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        /// <summary>
        /// Only whole names are compared in this stub; Unity's GameObject.Find also accepts a path
        /// with '/' separators.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in EngineHost.AllObjects())
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                mb.SendMessageNamed("Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.SendMessageNamed("OnEnable");
        }

        internal static void Activate(GameObject root)
        {
            foreach (GameObject g in Subtree(root))
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) Wake(mb);
            }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject g in Subtree(root))
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed)
                    {
                        EngineHost.StopCoroutines(mb);
                        mb.SendMessageNamed("OnDisable");
                    }
        }

        /// <summary>The object and its descendants, parents before children, in child order.</summary>
        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            var stack = new Stack<GameObject>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                GameObject g = stack.Pop();
                list.Add(g);
                for (int i = g.transform.children.Count - 1; i >= 0; i--) stack.Push(g.transform.children[i].owner);
            }
            return list;
        }
    }

    public class Transform : Component, IEnumerable<Transform>
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentValue;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        /// <summary>
        /// Only the parents' offsets are added in this stub; Unity also applies the parents'
        /// rotation and scale.
        /// </summary>
        public Vector3 position { get { return parentValue == null ? localPosition : parentValue.position + localPosition; } }

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public int GetSiblingIndex() { return parentValue == null ? 0 : parentValue.children.IndexOf(this); }

        /// <summary>
        /// Only a direct child with exactly this name matches in this stub; Unity's Transform.Find
        /// also follows a path with '/' separators.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform t in children)
                if (t.owner.name == n) return t;
            return null;
        }

        public void SetParent(Transform newParent)
        {
            if (newParent == parentValue) return;
            GameObject go = owner;
            bool was = go.activeInHierarchy;
            if (parentValue != null) parentValue.children.Remove(this);
            else EngineHost.RemoveRoot(go);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this);
            else EngineHost.AddRoot(go);
            bool now = go.activeInHierarchy;
            if (!was && now) GameObject.Activate(go);
            else if (was && !now) GameObject.Deactivate(go);
        }

        public IEnumerator<Transform> GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
