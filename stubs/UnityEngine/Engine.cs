// Stand-in for Unity's player loop: messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy),
// coroutines, destruction, scene loading and real-time frames. Engine also holds the settings the
// player (player/) gives the stand-in: the app package folder, the data folder, the network and the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Object>> toDestroy = new List<KeyValuePair<float, Object>>();
        static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static long orderCounter;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame;

        /// <summary>While a scene builder runs, messages wait until the whole scene is there.</summary>
        public static bool Loading;
        /// <summary>Scene builders by build index, registered by the player.</summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        /// <summary>The app package folder (Application.dataPath) and the player's data folder (persistentDataPath).</summary>
        public static string DataPath = "", PersistentDataPath = "";
        /// <summary>The device has no network.</summary>
        public static bool Offline;
        /// <summary>A folder holding one folder per web host name: requests to that host read files from it.</summary>
        public static string WebRoot;
        /// <summary>The speed of the connection to those hosts (0: no limit).</summary>
        public static int WebBytesPerSecond;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        public static int FrameMilliseconds = 20;

        /// <summary>The APK path forms (jar:file://&lt;dataPath&gt;!/assets/x, &lt;dataPath&gt;!assets/x) as the file in &lt;dataPath&gt;/assets.</summary>
        public static string PackagePath(string path)
        {
            if (path.StartsWith("jar:file://")) path = path.Substring("jar:file://".Length);
            return path.Replace("!/assets/", "/assets/").Replace("!assets/", "/assets/");
        }

        internal static long NextOrder() { return ++orderCounter; }

        public static List<GameObject> Roots() { return objects.Where(o => !o.destroyed && o.transform.parent == null).ToList(); }
        internal static IEnumerable<Component> AllComponents()
        {
            return objects.Where(o => !o.destroyed).SelectMany(o => o.components).Where(c => !c.destroyed).OrderBy(c => c.order).ToList();
        }
        static List<MonoBehaviour> Behaviours() { return AllComponents().OfType<MonoBehaviour>().ToList(); }

        /// <summary>The object at a path of names (a/b/c), preferring active objects.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject root in Roots().OrderBy(r => r.activeInHierarchy ? 0 : 1))
            {
                if (root.name != parts[0]) continue;
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // ---- messages ----
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

        internal static object Call(object target, string method, object arg)
        {
            string key = target.GetType().FullName + ":" + method;
            if (!methods.TryGetValue(key, out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == method && m.GetParameters().Length <= 1));
                methods[key] = found = list.ToArray();
            }
            foreach (MethodInfo m in found)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) continue;
                try { return m.Invoke(target, ps.Length == 0 ? null : new[] { arg }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            }
            return null;
        }

        static void Message(MonoBehaviour mb, string method)
        {
            object result = Call(mb, method, null);
            if (result is IEnumerator routine) StartCoroutine(mb, routine);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
            if (mb.enabled && !mb.enableSent && mb.gameObject.activeInHierarchy) { mb.enableSent = true; Message(mb, "OnEnable"); }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableSent) return;
            mb.enableSent = false;
            Message(mb, "OnDisable");
        }

        internal static Dictionary<GameObject, bool> ActiveStates(GameObject g)
        {
            var states = new Dictionary<GameObject, bool>();
            Collect(g, states);
            return states;
        }
        static void Collect(GameObject g, Dictionary<GameObject, bool> states)
        {
            states[g] = g.activeInHierarchy;
            foreach (Transform child in g.transform.children) Collect(child.gameObject, states);
        }

        internal static void ApplyActiveChanges(Dictionary<GameObject, bool> before)
        {
            if (Loading) return;
            foreach (var pair in before)
            {
                bool now = pair.Key.activeInHierarchy;
                if (now == pair.Value) continue;
                foreach (MonoBehaviour mb in pair.Key.components.OfType<MonoBehaviour>().ToList())
                {
                    if (now) Wake(mb);
                    else { Disable(mb); StopCoroutines(mb); }
                }
            }
        }

        /// <summary>Awake and OnEnable for what a scene builder or Instantiate made, in creation order.</summary>
        public static void ActivateTree(GameObject root)
        {
            foreach (MonoBehaviour mb in ActiveStates(root).Keys.SelectMany(g => g.components).OfType<MonoBehaviour>().OrderBy(c => c.order).ToList())
                if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)mb) c.stopped = true;
        }

        internal static IEnumerator Later(MonoBehaviour mb, string method, float time)
        {
            yield return new WaitForSeconds(time);
            Call(mb, method, null);
        }

        static bool Waiting(Coroutine co)
        {
            object w = co.waitingOn;
            if (w == null) return false;
            if (w is WaitForSeconds s) return Time.time < s.until;
            if (w is Coroutine c) return !c.done;
            if (w is AsyncOperation op) return !op.isDone;
            if (w is CustomYieldInstruction y) return y.keepWaiting;
            return false;
        }

        static void Step(Coroutine co)
        {
            co.waitingOn = null;
            while (!co.stopped && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.stopped = true; break; }
                if (!more) { co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (current is WaitForSeconds s) s.until = Time.time + s.seconds;
                co.waitingOn = current ?? co;
                if (current == null || current is int || current is WaitForFixedUpdate || current is WaitForEndOfFrame) co.waitingOn = null;
                return;
            }
            co.done = true;
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object o, float t) { toDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, o)); }

        /// <summary>Runs an action after a number of scaled seconds (the Animator's clip events).</summary>
        public static void After(float seconds, Action action) { timers.Add(new KeyValuePair<float, Action>(Time.time + seconds, action)); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToList()) DestroyNow(c);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
                kept.Remove(g);
                return;
            }
            if (o is MonoBehaviour mb)
            {
                if (mb.gameObject.activeInHierarchy) Disable(mb);
                StopCoroutines(mb);
                if (mb.awoken) Call(mb, "OnDestroy", null);
            }
            o.destroyed = true;
        }

        // ---- frames ----
        public static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            float delta = (float)Math.Min(now - lastFrame, 0.25);
            if (lastFrame == 0) delta = 0.02f;
            lastFrame = now;
            Time.unscaledDeltaTime = delta;
            Time.deltaTime = delta * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) { mb.started = true; Message(mb, "Start"); }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "Update", null);
            foreach (Coroutine co in coroutines.ToList())
                if (!co.stopped && !co.done && !Waiting(co)) Step(co);
            coroutines.RemoveAll(c => c.stopped || c.done);
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "LateUpdate", null);
            foreach (var timer in timers.Where(t => t.Key <= Time.time).ToList()) { timers.Remove(timer); timer.Value(); }
            foreach (var entry in toDestroy.Where(d => d.Key <= Time.time).ToList()) { toDestroy.Remove(entry); DestroyNow(entry.Value); }
            SceneManagement.SceneManager.Advance();
            Input.EndFrame();
        }

        /// <summary>Runs frames in real time for a number of seconds.</summary>
        public static void Run(double seconds)
        {
            var watch = Stopwatch.StartNew();
            do
            {
                Frame();
                Thread.Sleep(FrameMilliseconds);
            } while (watch.Elapsed.TotalSeconds < seconds && !QuitRequested);
        }

        /// <summary>Destroys the scene's objects (not those DontDestroyOnLoad keeps), builds the scene, wakes it.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject root in Roots().Where(r => !kept.Contains(r))) DestroyNow(root);
            SceneManagement.SceneManager.activeIndex = index;
            var before = new HashSet<GameObject>(objects);
            Loading = true;
            try { if (Scenes.TryGetValue(index, out Action build)) build(); }
            finally { Loading = false; }
            foreach (MonoBehaviour mb in objects.Where(o => !before.Contains(o)).SelectMany(o => o.components).OfType<MonoBehaviour>().OrderBy(c => c.order).ToList())
                if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        /// <summary>The app goes to the background or comes back (OnApplicationPause), or is closed (OnApplicationQuit).</summary>
        public static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in Behaviours()) if (mb.awoken) Call(mb, message, arg);
        }

        /// <summary>Forgets every object and setting between tests.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            objects.Clear(); kept.Clear(); coroutines.Clear(); toDestroy.Clear(); timers.Clear();
            Time.timeScale = 1; QuitRequested = false; Offline = false; WebBytesPerSecond = 0;
            PlayerPrefs.Reload();
            AudioListener.pause = false;
            SceneManagement.SceneManager.activeIndex = -1;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal bool stopped, done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds, until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
    }
}
