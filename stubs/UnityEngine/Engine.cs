// Stand-in for the Unity player loop: the scene's objects, the messages sent to scripts by name,
// frames, coroutines, Invoke timers, copies made by Instantiate and Destroy at the end of a frame.
// Not a Unity API; the stand-in Player and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal float resumeTime;
    }

    public static class Engine
    {
        /// <summary>The scene's root objects, in the order they became roots.</summary>
        internal static readonly List<GameObject> roots = new List<GameObject>();
        public static IReadOnlyList<GameObject> Roots => roots;
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time, float rate)> timers = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        /// <summary>The script whose OnGUI runs now, so that GUI.Label knows the object it draws for.</summary>
        internal static Component current;

        /// <summary>While true, as when a scene is built, scripts get no messages; Load sends them.</summary>
        public static bool loading;

        /// <summary>Drops every object, timer and pending message, and starts a new, empty scene.</summary>
        public static void Reset()
        {
            foreach (var c in components) { c.destroyed = true; if (c.owner != null) c.owner.destroyed = true; }
            roots.Clear(); components.Clear(); coroutines.Clear(); timers.Clear(); destroyQueue.Clear();
            Resources.registry.Clear();
            PlayerPrefs.values.Clear();
            Physics2D.touching.Clear();
            Input.touches.Clear();
            GUI.labels.Clear();
            Time.Reset();
            Application.isQuitting = false;
            loading = true;
        }

        /// <summary>Ends the scene's building: every active object gets Awake and OnEnable.</summary>
        public static void Load()
        {
            loading = false;
            foreach (var root in roots.ToList()) Refresh(root);
        }

        /// <summary>Keeps an object out of the scene, as a prefab that only copies of it enter.</summary>
        public static void MakePrefab(GameObject go)
        {
            roots.Remove(go);
            SetInScene(go.transform, false);
        }

        internal static void SetInScene(Transform t, bool inScene)
        {
            t.gameObject.inScene = inScene;
            foreach (var child in t.children) SetInScene(child, inScene);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
            components.Add(c);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            Refresh(c);
            return c;
        }

        public static IEnumerable<GameObject> Walk(IEnumerable<GameObject> from)
        {
            foreach (var go in from.ToList())
            {
                yield return go;
                foreach (var child in Walk(go.transform.children.Select(t => t.gameObject)))
                    yield return child;
            }
        }
        internal static List<GameObject> FindAllActive(Func<GameObject, bool> match) =>
            Walk(roots).Where(go => go.activeInHierarchy && match(go)).ToList();
        internal static GameObject FindActive(Func<GameObject, bool> match) => FindAllActive(match).FirstOrDefault();
        internal static Object FindObjectOfType(Type type) =>
            components.FirstOrDefault(c => !c.destroyed && c.owner.inScene && c.owner.activeInHierarchy && type.IsInstanceOfType(c));
        /// <summary>The scene's components, on active objects and enabled, in the order they were added.</summary>
        public static List<Component> Live() => components.Where(c => c.live).ToList();

        /// <summary>
        /// Brings a component's messages in line with its object: Awake once it is first active in
        /// the scene, then OnEnable or OnDisable as it becomes live or stops being so.
        /// </summary>
        internal static void Refresh(Component c)
        {
            var go = c.owner;
            bool active = !loading && go.inScene && go.activeInHierarchy && !c.destroyed;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            bool live = active && c.awoken && (!(c is Behaviour b) || b.enabled);
            if (live == c.live) return;
            c.live = live;
            if (!live && !go.activeInHierarchy) coroutines.RemoveAll(r => r.owner == (object)c);
            Send(c, live ? "OnEnable" : "OnDisable");
        }
        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.components.ToList()) Refresh(c);
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        static MethodInfo FindMessage(Type type, string name, int arguments)
        {
            if (messages.TryGetValue((type, name, arguments), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
            return messages[(type, name, arguments)] = found;
        }

        /// <summary>Calls the named method on the most derived class that declares it, private ones too.
        /// An exception is logged and the game goes on, as in Unity.</summary>
        public static void Send(Component c, string message, params object[] args)
        {
            var method = FindMessage(c.GetType(), message, args.Length);
            if (method == null) return;
            try
            {
                var result = method.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        public static void LogException(Exception e)
        {
            var at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Debug.LogError($"{e.GetType().Name}: {e.Message} {at}");
        }

        /// <summary>
        /// One frame: pending Starts, Update, coroutines and Invoke timers, LateUpdate, triggers,
        /// OnGUI, then the frame's Destroys.
        /// </summary>
        public static void Frame()
        {
            Time.Advance();
            List<Component> pending;
            while ((pending = components.Where(c => c.live && !c.started).ToList()).Count > 0)
                foreach (var c in pending)
                    if (c.live && !c.started) { c.started = true; Send(c, "Start"); }
            foreach (var c in Live()) if (c.live) Send(c, "Update");
            StepCoroutines();
            StepTimers();
            foreach (var c in Live()) if (c.live) Send(c, "LateUpdate");
            Physics2D.Step();
            GUI.labels.Clear();
            foreach (var c in Live())
                if (c.live) { current = c; Send(c, "OnGUI"); current = null; }
            FlushDestroys();
            Input.EndFrame();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more) { coroutines.Remove(co); return; }
            co.resumeFrame = Time.frameCount + 1;
            co.resumeTime = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        static void StepCoroutines()
        {
            foreach (var co in coroutines.ToList())
                if (coroutines.Contains(co) && Time.frameCount >= co.resumeFrame && Time.time >= co.resumeTime)
                    Step(co);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float rate) =>
            timers.Add((owner, method, Time.time + time, rate));

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            timers.RemoveAll(t => t.owner == owner && t.method == method);

        static void StepTimers()
        {
            for (int i = 0; i < timers.Count; i++)
            {
                var (owner, method, time, rate) = timers[i];
                if (owner.destroyed) { timers.RemoveAt(i--); continue; }
                if (Time.time < time) continue;
                if (rate > 0) timers[i] = (owner, method, time + rate, rate);
                else timers.RemoveAt(i--);
                Send(owner, method);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed || destroyQueue.Contains(obj)) return;
            destroyQueue.Add(obj);
        }

        /// <summary>Carries out the Destroys asked for so far: OnDisable, then OnDestroy, children too.</summary>
        public static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.destroyed) continue;
                var doomed = obj is GameObject go
                    ? Walk(new[] { go }).SelectMany(g => g.components).ToList()
                    : new List<Component> { (Component)obj };
                foreach (var c in doomed) { c.destroyed = true; Refresh(c); }
                foreach (var c in doomed) if (c.awoken) Send(c, "OnDestroy");
                foreach (var c in doomed)
                {
                    components.Remove(c);
                    c.owner.components.Remove(c);
                    coroutines.RemoveAll(r => r.owner == (object)c);
                }
                if (obj is GameObject dead)
                {
                    foreach (var g in Walk(new[] { dead })) g.destroyed = true;
                    var parent = dead.transform.parent;
                    if (parent is null) roots.Remove(dead); else parent.children.Remove(dead.transform);
                }
            }
        }

        /// <summary>
        /// Copies a GameObject tree: a new instance of each component type, public and
        /// [SerializeField] fields copied, references into the tree pointed at the copies and
        /// UnityEvents left fresh. The copy is named "X(Clone)" and gets its messages when active.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            bool wasLoading = loading;
            loading = true;
            GameObject CopyTree(GameObject from, Transform into)
            {
                var to = new GameObject(from.name, from.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
                to.tag = from.tag;
                to.layer = from.layer;
                to.activeSelfField = from.activeSelfField;
                map[from] = to;
                pairs.Add((from.transform, to.transform));
                foreach (var c in from.components.Where(c => !(c is Transform)))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    Attach(to, copy);
                    pairs.Add((c, copy));
                }
                if (into != null) to.transform.SetParent(into, false);
                foreach (var child in from.transform.children) CopyTree(child.gameObject, to.transform);
                return to;
            }
            var root = CopyTree(original, null);
            foreach (var (from, to) in pairs) map[from] = to;
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            root.name = original.name + "(Clone)";
            loading = wasLoading;
            if (parent != null) root.transform.SetParent(parent, false);
            Refresh(root);
            return root;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly
                        || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Map(f.GetValue(from), map));
                }
        }

        static object Map(object value, Dictionary<object, object> map)
        {
            if (value is Array array && !array.GetType().GetElementType().IsPrimitive)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
                return copy;
            }
            return value != null && map.TryGetValue(value, out var mapped) ? mapped : value;
        }
    }
}
