// Stand-in for the game engine, written from this project's calls: the frame loop that the host and
// the tests drive, scene loading, messages, coroutines, Invoke, Instantiate and time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>One frame is this much game time at timeScale 1, and one physics step.</summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool building;
        private static string pendingScene;
        private static double physicsClock;
        private static long frame;
        internal static double clock;

        public static string SceneName { get; private set; } = "";
        public static bool QuitRequested { get; internal set; }

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public long frame;
        }

        /// <summary>The host's builder composes the scene's objects when the scene loads.</summary>
        public static void RegisterScene(string name, Action build) => builders[name] = build;

        /// <summary>Ends the scene and puts time, input and audio back as they are at launch.</summary>
        public static void Reset()
        {
            Unload();
            SceneName = "";
            clock = physicsClock = 0;
            Time.timeScale = 1f;
            AudioListener.pause = false;
            QuitRequested = false;
            pendingScene = null;
            Input.Clear();
        }

        /// <summary>The scene's object of that name, active or not.</summary>
        public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name);

        /// <summary>Takes an object out of the scene, as an asset that Instantiate copies.</summary>
        public static void MakePrefab(GameObject go) => objects.Remove(go);

        internal static void RequestLoad(string name)
        {
            if (builders.ContainsKey(name)) pendingScene = name;
            else Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
        }

        public static void Frame()
        {
            frame++;
            // deltaTime is always FrameTime times timeScale, 0.02 at scale 1, never the measured
            // length of a real frame as in Unity.
            Time.deltaTime = FrameTime * Time.timeScale;
            clock += Time.deltaTime;
            foreach (var b in LiveBehaviours()) if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
            for (physicsClock += Time.deltaTime; physicsClock > FrameTime / 2; physicsClock -= FrameTime)
            {
                SendStarted("FixedUpdate");
                Physics2D.Step(FrameTime);
            }
            SendStarted("Update");
            foreach (var r in routines.ToList())
            {
                if (!r.owner) routines.Remove(r);
                else if (r.frame < frame && clock >= r.resumeAt - 1e-6) Step(r);
            }
            foreach (var i in invokes.Where(i => clock >= i.at - 1e-6).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Send(i.owner, i.method);
            }
            foreach (var a in Live<AudioSource>()) a.Advance(FrameTime);
            Input.EndFrame();
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null) Load();
        }

        /// <summary>Sends a message to every started behaviour that is still live when its turn comes.</summary>
        private static void SendStarted(string message)
        {
            foreach (var b in LiveBehaviours()) if (b.started && Live(b)) Send(b, message);
        }

        private static void Load()
        {
            string name = pendingScene;
            pendingScene = null;
            Unload();
            SceneName = name;
            building = true;
            try { builders[name](); }
            finally { building = false; }
            Activate(objects.ToList());
        }

        private static void Unload()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Physics2D.Clear();
        }

        private static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is Component c)
            {
                Changed(c.gameObject, () => { c.destroyed = true; c.gameObject.components.Remove(c); });
                return;
            }
            var tree = Tree((GameObject)o).ToList();
            var was = Behaviours(tree).Where(Live).ToList();
            foreach (var g in tree)
            {
                g.destroyed = true;
                g.components.ForEach(x => x.destroyed = true);
                objects.Remove(g);
            }
            ((GameObject)o).transform.SetParent(null);
            foreach (var b in was) Send(b, "OnDisable");
        }

        /// <summary>Runs a change to activity or components, then sends Awake, OnEnable and OnDisable.</summary>
        internal static void Changed(GameObject go, Action change)
        {
            var was = Behaviours(Tree(go)).Where(Live).ToList();
            change();
            if (building || !objects.Contains(go)) return;
            foreach (var b in Behaviours(Tree(go)))
            {
                Wake(b);
                if (Live(b) && !was.Contains(b)) Send(b, "OnEnable");
                else if (!Live(b) && was.Contains(b)) Send(b, "OnDisable");
            }
        }

        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            bool wasBuilding = building;
            building = true;
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.position = position;
            copy.transform.localScale = original.transform.localScale;
            // Unlike Unity's Instantiate, this copies components only from the object itself, not
            // from its children. It copies every field shallowly, serialized or not. References to
            // the original's objects and components are left pointing at the original rather than
            // remapped to the copy.
            foreach (var c in original.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(n, f.GetValue(c));
                if (n is MonoBehaviour mb) mb.awoken = mb.started = false;
                n.gameObject = copy;
                copy.components.Add(n);
            }
            building = wasBuilding;
            if (!building) Activate(new List<GameObject> { copy });
            return copy;
        }

        private static void Activate(List<GameObject> gos)
        {
            foreach (var b in Behaviours(gos))
            {
                Wake(b);
                if (Live(b)) Send(b, "OnEnable");
            }
        }

        private static void Wake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        private static bool Live(MonoBehaviour b) => b.awoken && !b.destroyed && b.isActiveAndEnabled;

        private static List<MonoBehaviour> LiveBehaviours() => Behaviours(objects).Where(Live).ToList();

        private static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.Children.SelectMany(c => Tree(c.gameObject))).ToList();

        private static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> gos) =>
            gos.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Components of type T on the scene's active objects.</summary>
        internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        internal static void StopCoroutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

        private static void Step(Routine r)
        {
            r.frame = frame;
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            // Only WaitForSeconds delays here. Any other yielded value, such as WaitForEndOfFrame
            // or a nested coroutine, resumes on the next frame. Unity instead waits for the end of
            // the current frame or for the nested coroutine to finish.
            if (!more) routines.Remove(r);
            else r.resumeAt = r.body.Current is WaitForSeconds w ? clock + w.seconds : 0;
        }

        /// <summary>Calls the named method if the behaviour has one, private ones too.</summary>
        internal static bool Send(MonoBehaviour b, string name, object arg = null)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            var ps = m.GetParameters();
            try
            {
                object value = ps.Length == 0 || arg == null || ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType);
                m.Invoke(b, ps.Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            return true;
        }

        internal static bool Message(GameObject go, string name, object arg)
        {
            bool any = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) any |= Send(b, name, arg);
            return any;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.clock;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
