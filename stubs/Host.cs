// Stand-in of the Unity engine, not the real one. Host is the host side that Unity itself would be:
// it runs frames in Unity's order, sends messages, pointer events and pauses, loads scenes and
// empties the scene between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static double now, levelStart, fixedTime;
        internal static int frame;
        internal static string pendingLevel;

        /// <summary>Runs one frame: Start, a fixed step with its triggers, Update, Invokes and
        /// coroutines, end of frame, deferred destroys and a pending scene load.</summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            frame++;
            Time.deltaTime = deltaTime;
            now += deltaTime;
            foreach (Behaviour b in Behaviours())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            for (; fixedTime + Time.fixedDeltaTime <= now + 1e-6; fixedTime += Time.fixedDeltaTime)
            {
                Each("FixedUpdate");
                Triggers();
                Resume(c => c.wait is WaitForFixedUpdate);
            }
            Each("Update");
            foreach (var i in invokes.Where(i => i.at <= now + 1e-6).OrderBy(i => i.at).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) Send(i.owner, i.method);
            }
            Resume(c => c.yieldFrame < frame && (c.wait is WaitForSeconds ? now >= c.resumeAt - 1e-6 : !(c.wait is YieldInstruction)));
            Resume(c => c.wait is WaitForEndOfFrame);
            while (toDestroy.Count > 0)
            {
                var batch = toDestroy.ToList();
                toDestroy.Clear();
                batch.ForEach(DestroyNow);
            }
            if (pendingLevel != null) LoadLevel();
            Input.down = Input.up = false;
            Input.keys.Clear();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / 0.02f - 1e-3); n > 0; n--) Frame();
        }

        /// <summary>Empties the whole scene, kept objects too, and resets the engine's clock and input.</summary>
        public static void Reset()
        {
            objects.ForEach(g => { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); });
            objects.Clear(); invokes.Clear(); routines.Clear(); toDestroy.Clear(); contacts.Clear();
            now = levelStart = fixedTime = 0;
            Time.deltaTime = 0.02f;
            frame = 0;
            pendingLevel = null;
            Application.loadedLevelName = "";
            SceneManager.sceneLoaded = null;
            Debug.logger.logEnabled = true;
            Input.mousePosition = Vector3.zero;
            Input.down = Input.up = false;
            Input.keys.Clear();
        }

        // Pointer and key input, as a player gives it. Events go to the target's enabled handlers.
        public static void Point(Vector2 position) => Input.mousePosition = position;
        /// <summary>
        /// Unlike Unity, moving a pressed pointer never starts a drag here; drag events come only
        /// from BeginDrag, Drag and EndDrag.
        /// </summary>
        public static void Press(Vector2 position, GameObject target = null)
        {
            Point(position);
            Input.down = true;
            Handlers<IPointerDownHandler>(target, h => h.OnPointerDown(Data(position)));
        }
        public static void Release(Vector2 position, GameObject target = null)
        {
            Point(position);
            Input.up = true;
            Handlers<IPointerUpHandler>(target, h => h.OnPointerUp(Data(position)));
        }
        public static void BeginDrag(GameObject target, Vector2 position) { Point(position); Handlers<IBeginDragHandler>(target, h => h.OnBeginDrag(Data(position))); }
        public static void Drag(GameObject target, Vector2 position) { Point(position); Handlers<IDragHandler>(target, h => h.OnDrag(Data(position))); }
        public static void EndDrag(GameObject target, Vector2 position) { Point(position); Handlers<IEndDragHandler>(target, h => h.OnEndDrag(Data(position))); }
        public static void Key(KeyCode key) => Input.keys.Add(key);

        public static void Pause(bool paused)
        {
            foreach (Behaviour b in Behaviours()) if (b.go.activeInHierarchy) Send(b, "OnApplicationPause", paused);
        }

        static PointerEventData Data(Vector2 position) => new PointerEventData { position = position };

        static void Handlers<T>(GameObject target, Action<T> call)
        {
            // Events reach only the target passed in, with no raycast and no bubbling to parents,
            // and a null target gets nothing. Unity's EventSystem raycasts and passes an event up
            // to the nearest ancestor that handles it.
            if (target is null) return;
            foreach (Component c in target.components.ToList())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) call(h);
        }

        static IEnumerable<Behaviour> Behaviours() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static void Each(string message)
        {
            foreach (Behaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Send(b, message);
        }

        internal static MethodInfo Method(Type type, string name, int arity)
        {
            if (methods.TryGetValue((type, name, arity), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arity);
            return methods[(type, name, arity)] = found;
        }

        /// <summary>Calls a message such as Start or OnTriggerEnter2D, found by name, if the behaviour has it.</summary>
        internal static void Send(Behaviour b, string message, params object[] args)
        {
            if (!(b is MonoBehaviour) || b.destroyed) return;
            MethodInfo m = Method(b.GetType(), message, args.Length);
            // An exception thrown by a message is rethrown and ends the frame and the run, whereas
            // Unity logs it and goes on with the other scripts.
            try { m?.Invoke(b, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Awaken(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.isActiveAndEnabled) Send(b, "OnEnable");
        }

        /// <summary>Sends Awake/OnEnable or OnDisable through a subtree whose activeInHierarchy changed.</summary>
        internal static void ActiveChanged(GameObject g, bool before)
        {
            if (g.activeInHierarchy == before) return;
            Walk(g, o =>
            {
                foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
                {
                    if (before && b.awoken && b.isEnabled) Send(b, "OnDisable");
                    else if (!before) Awaken(b);
                }
                if (before) routines.Where(c => c.owner.go == o).ToList().ForEach(c => { c.done = true; routines.Remove(c); });
            });
        }

        static void Walk(GameObject g, Action<GameObject> visit)
        {
            visit(g);
            foreach (Transform child in g.transform) if (child.gameObject.activeSelf) Walk(child.gameObject, visit);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in routines.FindAll(which)) c.done = true;
            routines.RemoveAll(which);
        }

        static void Resume(Func<Coroutine, bool> due)
        {
            foreach (Coroutine c in routines.Where(due).ToList()) Step(c);
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            if (!c.routine.MoveNext() || c.done)
            {
                c.done = true;
                routines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.yieldFrame = frame;
            if (c.wait is WaitForSeconds w) c.resumeAt = now + w.seconds;
        }

        /// <summary>Copies a hierarchy with its components' fields; references into the original point at the copy.</summary>
        internal static Dictionary<Object, Object> Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                // Every field is copied, private and non-serialized ones too, unlike Unity's
                // Instantiate, which copies only serialized fields.
                for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, MapValue(f.GetValue(from), map));
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeSelf) ActiveChanged(copy, false);
            return map;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeFlag = original.activeFlag };
            var from = (RectTransform)original.transform;
            var to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta; to.offsetMin = from.offsetMin; to.offsetMax = from.offsetMax;
            map[original] = copy;
            map[from] = to;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                if (c is Behaviour b) ((Behaviour)n).isEnabled = b.isEnabled;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in original.transform)
            {
                GameObject childCopy = Copy(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) array.SetValue(MapValue(a.GetValue(i), map), i);
                    return array;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list) newList.Add(MapValue(item, map));
                    return newList;
                // A dictionary is copied with its entries, which are not remapped to the clone.
                // Unity does not serialize dictionaries, so there a clone keeps what its field
                // initializer gives.
                case IDictionary dict: return Activator.CreateInstance(dict.GetType(), dict);
                default: return value;
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && b.isActiveAndEnabled) Send(b, "OnDisable");
                if (c is Behaviour d && d.awoken) Send(d, "OnDestroy");
                c.go.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var g = (GameObject)obj;
            bool wasActive = g.activeInHierarchy;
            var all = new List<GameObject>();
            Collect(g, all);
            if (wasActive) { g.activeFlag = false; ActiveChanged(g, true); }
            foreach (GameObject o in all)
                foreach (Behaviour b in o.components.OfType<Behaviour>().ToList()) if (b.awoken) Send(b, "OnDestroy");
            g.transform.parent?.children.Remove(g.transform);
            foreach (GameObject o in all)
            {
                o.destroyed = true;
                o.components.ForEach(x => x.destroyed = true);
                objects.Remove(o);
                routines.RemoveAll(r => r.owner.go == o);
                invokes.RemoveAll(i => i.owner.go == o);
            }
        }

        static void Collect(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (Transform child in g.transform) Collect(child.gameObject, all);
        }

        static void LoadLevel()
        {
            string level = pendingLevel;
            pendingLevel = null;
            objects.Where(g => g.transform.parent is null && !g.kept).ToList().ForEach(DestroyNow);
            contacts.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
            Application.loadedLevelName = level;
            levelStart = now;
            // No scene file is read: the new scene's objects come only from the sceneLoaded
            // callback, which gets just the level name.
            SceneManager.sceneLoaded?.Invoke(level);
        }

        /// <summary>Sends OnTriggerEnter2D/OnTriggerExit2D as enabled colliders on active objects start or stop overlapping.</summary>
        static void Triggers()
        {
            // Any two enabled colliders on active objects count, with no Rigidbody2D or trigger
            // flag needed, unlike Unity.
            var colliders = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].Overlaps(colliders[j])) touching.Add(colliders[i].id < colliders[j].id ? (colliders[i], colliders[j]) : (colliders[j], colliders[i]));
            foreach (var pair in contacts.Where(p => !touching.Contains(p)).ToList())
            {
                contacts.Remove(pair);
                Tell(pair.Item1, pair.Item2, "OnTriggerExit2D");
                Tell(pair.Item2, pair.Item1, "OnTriggerExit2D");
            }
            foreach (var pair in touching.Where(p => !contacts.Contains(p)).ToList())
            {
                contacts.Add(pair);
                Tell(pair.Item1, pair.Item2, "OnTriggerEnter2D");
                Tell(pair.Item2, pair.Item1, "OnTriggerEnter2D");
            }
        }

        static void Tell(Collider2D self, Collider2D other, string message)
        {
            foreach (Behaviour b in self.go.components.OfType<Behaviour>().ToList())
                if (self.go.activeInHierarchy) Send(b, message, other);
        }

        internal static Collider2D ColliderAt(Vector2 point) =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider2D>().LastOrDefault(c => c.enabled && c.Contains(point));
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        /// <summary>
        /// Fixed at 0.02 s and read-only, unlike Unity's settable value; deltaTime is whatever
        /// Frame was given, with no time scale.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float time => (float)Host.now;
        public static float timeSinceLevelLoad => (float)(Host.now - Host.levelStart);
    }

    public static class Input
    {
        internal static bool down, up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 ever reads as pressed, and touchCount is always 0.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => new Touch();
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>As in Unity, the load happens at the end of the current frame.</summary>
        public static void LoadLevel(string name) => Host.pendingLevel = name;
    }

    public class Logger { public bool logEnabled = true; }

    public static class Debug
    {
        public static Logger logger { get; } = new Logger();
        public static void Log(object message) { if (logger.logEnabled) Console.WriteLine(message); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// NextDouble never reaches 1, so max is never returned, unlike Unity's float Range and
        /// value, which include it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static float value => (float)random.NextDouble();
    }

    /// <summary>Screen and world points are the same.</summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public struct RaycastHit2D { public Collider2D collider; }

    public static class Physics2D
    {
        /// <summary>
        /// The direction is ignored: this returns the last enabled collider, in object order, whose
        /// box contains the origin, where Unity casts a ray along the direction.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D { collider = Host.ColliderAt(origin) };
    }
}
