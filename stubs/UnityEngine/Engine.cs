// Stand-in for the game engine's own loop, which the start program drives: loading a scene (fields
// wired first, then Awake), a simulated clock, and frames that run Start, Update, due Invokes and
// coroutines, then the destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double wakeAt;
            public int wakeFrame;
            public bool stopped;
        }

        class Pending
        {
            public double at;
            public MonoBehaviour target;
            public string method;
        }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const double Epsilon = 1e-6;

        /// <summary>Seconds of simulated time since the scene was loaded.</summary>
        static double time;
        static int frameCount;
        public static float deltaTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);

        /// <summary>Every object of the loaded scene, depth first in child order.</summary>
        public static List<GameObject> Objects()
        {
            var all = new List<GameObject>();
            void Walk(GameObject go)
            {
                all.Add(go);
                foreach (Transform child in go.transform.children) Walk(child.gameObject);
            }
            roots.ForEach(Walk);
            return all;
        }

        /// <summary>Ends the scene that is loaded, if any: its objects count as destroyed.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects()) MarkDestroyed(go);
            roots.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear();
            time = 0; frameCount = 0;
        }

        public static void Load(params GameObject[] sceneRoots)
        {
            foreach (GameObject go in sceneRoots) { go.isRoot = true; roots.Add(go); }
            foreach (GameObject go in sceneRoots) Awaken(go);
        }

        /// <summary>Calls Awake once on each script of this object and its children that is active in the scene.</summary>
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.awoken) { b.awoken = true; Call(b, "Awake", new object[0]); }
            foreach (Transform child in go.transform.children.ToArray()) Awaken(child.gameObject);
        }

        static List<MonoBehaviour> Running() =>
            Objects().Where(go => go.activeInHierarchy).SelectMany(go => go.components)
                .OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Calls Start on the running scripts that have not started yet.</summary>
        public static void RunStarts()
        {
            foreach (MonoBehaviour b in Running())
                if (!b.started && Runs(b)) { b.started = true; Call(b, "Start", new object[0]); }
        }

        public static void Frame()
        {
            time += deltaTime;
            frameCount++;
            RunStarts();
            foreach (MonoBehaviour b in Running())
                if (b.started && Runs(b)) Call(b, "Update", new object[0]);
            foreach (Pending p in invokes.Where(p => p.at <= time + Epsilon).OrderBy(p => p.at).ToList())
            {
                if (invokes.Remove(p) && !p.target.destroyed) Call(p.target, p.method, new object[0]);
            }
            foreach (Routine r in routines.ToList())
                if (!r.stopped && (r.wakeFrame > 0 ? r.wakeFrame <= frameCount : r.wakeAt <= time + Epsilon)) Step(r);
            Flush();
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(double seconds)
        {
            for (long i = (long)Math.Round(seconds / deltaTime); i > 0; i--) Frame();
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay) =>
            invokes.Add(new Pending { at = time + delay, target = target, method = method });

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(p => ReferenceEquals(p.target, target) && p.method == method);

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (body == null) return;
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more = false;
            try { more = !r.owner.destroyed && r.body.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); }
            if (!more) { Stop(r); return; }
            if (r.body.Current is WaitForSeconds wait) { r.wakeAt = time + wait.seconds; r.wakeFrame = 0; }
            else r.wakeFrame = frameCount + 1;
        }

        static void Stop(Routine r)
        {
            r.stopped = true;
            routines.Remove(r);
        }

        /// <summary>Stops the coroutines of the scripts on this object and its children.</summary>
        internal static void StopCoroutines(GameObject go)
        {
            foreach (Routine r in routines.ToList())
                for (Transform t = r.owner.transform; t != null; t = t.parent)
                    if (ReferenceEquals(t.gameObject, go)) { Stop(r); break; }
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null)) doomed.Add(obj);
        }

        /// <summary>Carries out the destroys asked for so far.</summary>
        public static void Flush()
        {
            foreach (Object obj in doomed.ToList())
            {
                if (obj is GameObject go)
                {
                    go.transform.parent = null;
                    roots.Remove(go);
                    MarkDestroyed(go);
                }
                else if (obj is Component c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
            doomed.Clear();
            routines.RemoveAll(r => r.owner.destroyed);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Sends OnApplicationQuit to every script in the scene.</summary>
        public static void Quit()
        {
            foreach (GameObject go in Objects()) go.SendMessage("OnApplicationQuit");
        }

        /// <summary>The method of that name and number of parameters, private and inherited ones too.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        /// <summary>Calls the method if the script has it. As in the engine, an exception is printed
        /// and the frame goes on.</summary>
        internal static object Call(MonoBehaviour target, string name, object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            try { return m?.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
    }
}
