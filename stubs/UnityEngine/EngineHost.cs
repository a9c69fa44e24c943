// Stands in for the Unity engine's player loop. The host (the player, or a test) calls RunFrame or
// Run on one main thread; everything the game does runs there: Start and Update, coroutines,
// Invoke, actions posted from other threads, and Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Runs the whole stub on one thread. Each RunFrame advances Time and runs the actions that
    /// Post queued from any thread. It then sends Start or Update to live scripts, fires the Invoke
    /// entries that are due, and steps coroutines, with end-of-frame waiters going last. Finally it
    /// destroys what Destroy queued.
    /// </summary>
    public static class EngineHost
    {
        private class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
        }

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static double lastFrame;

        /// <summary>Where Resources.Load finds its prefab files.</summary>
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>The folder of the prefs file (the player's --data).</summary>
        public static string DataPath = Path.Combine(AppContext.BaseDirectory, "data");
        public const float FrameSeconds = 1f / 30f;

        /// <summary>Runs the action on the main thread at the start of the next frame.</summary>
        public static void Post(Action action) { posted.Enqueue(action); }

        /// <summary>Lets frames run, about 30 a second, for the given real time.</summary>
        public static void Run(float seconds)
        {
            var until = clock.Elapsed.TotalSeconds + seconds;
            do
            {
                double start = clock.Elapsed.TotalSeconds;
                RunFrame();
                int rest = (int)((FrameSeconds - (clock.Elapsed.TotalSeconds - start)) * 1000);
                if (rest > 0) Thread.Sleep(rest);
            } while (clock.Elapsed.TotalSeconds < until);
        }

        public static void RunFrame()
        {
            double now = clock.Elapsed.TotalSeconds;
            Time.deltaTime = lastFrame == 0 ? FrameSeconds : (float)Math.Min(now - lastFrame, 0.5);
            lastFrame = now;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            while (posted.TryDequeue(out Action action)) Guard(action);

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.isActiveAndEnabled || !mb.awoken) continue;
                if (!mb.started)
                {
                    mb.started = true;
                    mb.SendMessageNamed("Start");
                    // Because of this continue, a script's first Update comes one frame after its
                    // Start in this stub, while Unity sends Update in the same frame right after
                    // Start.
                    continue;
                }
                // Only Start and Update are sent in this stub; Unity also sends FixedUpdate and
                // LateUpdate every frame.
                mb.SendMessageNamed("Update");
            }

            RunInvokes();
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.finished || c.waitingOn is WaitForEndOfFrame) continue;
                if (Ready(c)) Step(c);
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.finished && c.waitingOn is WaitForEndOfFrame) Step(c);
            coroutines.RemoveAll(c => c.finished);
            DestroyQueued();
        }

        /// <summary>Runs game code; an exception is logged, as Unity logs it, and the caller goes on.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace ?? string.Empty, LogType.Exception);
            }
        }

        /// <summary>Every object in the scene, parents before children.</summary>
        public static List<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) list.AddRange(GameObject.Subtree(root));
            return list;
        }

        /// <summary>The path of names from the scene root, joined by '/'.</summary>
        public static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
            return path;
        }

        /// <summary>Empties the scene and the loop, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) Object.Destroy(root);
            DestroyQueued();
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            while (posted.TryDequeue(out _)) { }
            Prefabs.ClearCache();
            TouchScreenKeyboard.Clear();
            Prefs.Reload();
        }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }

        internal static void QueueDestroy(Object obj)
        {
            if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        private static void DestroyQueued()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj.destroyed) continue;
                // A queued Transform falls to the last branch and is only marked destroyed in this
                // stub, while Unity refuses to destroy a Transform, logs an error and leaves it in
                // place.
                if (obj is GameObject go) DestroyObject(go);
                else if (obj is Component c && !(c is Transform)) DestroyComponent(c);
                else obj.destroyed = true;
            }
        }

        private static void DestroyObject(GameObject go)
        {
            if (go.activeInHierarchy) GameObject.Deactivate(go);
            List<GameObject> all = GameObject.Subtree(go);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken) mb.SendMessageNamed("OnDestroy");
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour mb) Forget(mb);
                }
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken && mb.isActiveAndEnabled) mb.SendMessageNamed("OnDisable");
                if (mb.awoken) mb.SendMessageNamed("OnDestroy");
                Forget(mb);
            }
            c.destroyed = true;
            c.owner.components.Remove(c);
        }

        private static void Forget(MonoBehaviour mb)
        {
            behaviours.Remove(mb);
            StopCoroutines(mb);
            invokes.RemoveAll(i => i.owner == mb);
        }

        /// <summary>Tells every active script that the application pauses or resumes.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.isActiveAndEnabled) mb.SendMessageNamed("OnApplicationPause", paused);
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Application.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!", string.Empty, LogType.Error);
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner && c.root == routine) c.finished = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner) c.finished = true;
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.waitingOn)
            {
                case WaitForSeconds w: return Time.time >= w.until;
                case Coroutine other: return other.finished;
                case WWW www: return www.isDone;
                default: return true;
            }
        }

        private static void Step(Coroutine c)
        {
            while (!c.finished)
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.finished = true; return; }
                IEnumerator top = c.stack.Peek();
                bool more = false;
                Guard(() => more = top.MoveNext());
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.finished = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (current is WaitForSeconds w) w.until = Time.time + w.seconds;
                c.waitingOn = current;
                return;
            }
        }

        // ---- Invoke

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && i.method == method);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(i => i.owner == owner && i.method == method);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (!invokes.Contains(entry) || Time.time < entry.due) continue;
                if (entry.repeat > 0) entry.due += entry.repeat;
                else if (entry.repeat == 0) entry.due = Time.time;
                else invokes.Remove(entry);
                var m = Messages.Find(entry.owner.GetType(), entry.method);
                if (m == null)
                {
                    Application.Log("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.method + " couldn't be called.", string.Empty, LogType.Error);
                    continue;
                }
                Guard(() => m.Invoke(entry.owner, null));
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static int frameCount;
    }
}
