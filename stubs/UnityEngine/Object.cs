// Stands in for the Unity engine: Object, Component, Behaviour and MonoBehaviour, with Unity's
// messages called by reflection, coroutines and Invoke run by the frame loop (EngineHost).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of all engine objects. The destroyed flag marks an object dead, and ==, != and the bool
    /// conversion treat a dead object as equal to null. MonoBehaviour finds messages such as Start
    /// by name through Messages and hands coroutines and Invoke to EngineHost.
    /// </summary>
    public class Object
    {
        private static int lastId;
        private readonly int instanceId = System.Threading.Interlocked.Increment(ref lastId);
        internal bool destroyed;
        private string objectName = string.Empty;

        /// <summary>Unique, and larger for a newer object.</summary>
        public int GetInstanceID() { return instanceId; }

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>Destroyed at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj)) return;
            EngineHost.QueueDestroy(obj);
        }

        /// <summary>
        /// Does nothing in this stub; Unity moves the object into a scene that survives scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>Builds a copy of a GameObject (a loaded prefab or a scene object) under the parent.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Prefabs.Clone(original, parent);
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Prefabs.Clone(original, null);
        }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = IsAlive(a), aliveB = IsAlive(b);
            if (!aliveA || !aliveB) return !aliveA && !aliveB;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return IsAlive(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !IsAlive(this); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                bool wasActive = isActiveAndEnabled;
                isEnabled = value;
                if (this is MonoBehaviour mb && owner != null && owner.activeInHierarchy && mb.awoken)
                {
                    if (!wasActive && isActiveAndEnabled) mb.SendMessageNamed("OnEnable");
                    else if (wasActive && !isActiveAndEnabled) mb.SendMessageNamed("OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && owner != null && owner.activeInHierarchy; } }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal object waitingOn;
        internal bool finished;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            if (m == null) throw new ArgumentException("Coroutine '" + methodName + "' couldn't be started");
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return StartCoroutine((IEnumerator)m.Invoke(this, args));
        }

        public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.finished = true; }

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }

        public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }

        internal void SendMessageNamed(string message, params object[] args)
        {
            MethodInfo m = Messages.Find(GetType(), message);
            if (m == null) return;
            EngineHost.Guard(() =>
            {
                object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
                // A message declared as IEnumerator (Start may be) runs as a coroutine, as in Unity.
                if (result is IEnumerator routine) StartCoroutine(routine);
            });
        }
    }

    /// <summary>Finds Unity's messages on a script type by name, private or inherited, once per type.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo Find(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && (found == null || m.GetParameters().Length < found.GetParameters().Length)) found = m;
                    if (found != null) break;
                }
                cache[(type, name)] = found;
                return found;
            }
        }
    }
}
