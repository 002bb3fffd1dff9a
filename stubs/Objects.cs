// Stand-in of the Unity engine, not the real one: objects, components, transforms and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        internal readonly int id = ++lastId;
        static int lastId;

        public virtual string name { get => objectName; set => objectName = value; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            return (T)Host.Clone(source, position, rotation)[original];
        }

        public static void Destroy(Object obj) => Host.Destroy(obj);

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool kept;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here, unlike Unity, where only UI objects have one
            // and the rest get a plain Transform.
            transform = new RectTransform { go = this };
            this.components.Add(transform);
            Host.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool before = activeInHierarchy;
            activeFlag = value;
            Host.ActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (activeInHierarchy && c is Behaviour b) Host.Awaken(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform)
                if (child.gameObject.activeInHierarchy && (found = child.gameObject.GetComponentInChildren<T>()) != null) return found;
            return default;
        }

        /// <summary>Finds an active object by name, or by a path such as "Canvas/Footer/TrashBin".</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject g in Host.objects)
            {
                if (!g.activeInHierarchy) continue;
                Transform t = g.transform;
                int i = path.Length - 1;
                while (i >= 0 && !(t is null) && t.name == path[i]) { t = t.parent; i--; }
                if (i < 0) return g;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true, awoken, started;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && go.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => isEnabled && !destroyed && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            var routine = (IEnumerator)Host.Method(GetType(), methodName, args.Length).Invoke(this, args);
            return Host.StartRoutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) => Host.StopRoutines(c => c.owner == this && c.methodName == methodName);
        public void StopCoroutine(Coroutine routine) => Host.StopRoutines(c => c == routine);
        public void StopAllCoroutines() => Host.StopRoutines(c => c.owner == this);
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.now + time));
        public void CancelInvoke() => Host.invokes.RemoveAll(i => i.owner == this);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object wait;
        internal double resumeAt;
        internal int yieldFrame;
        internal bool done;
    }

    /// <summary>World position is the parent's world position plus the local position; rotations add up.</summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public int GetSiblingIndex() => parentTransform is null ? Host.objects.FindAll(o => o.transform.parent is null).IndexOf(go) : parentTransform.children.IndexOf(this);
        /// <summary>
        /// A root object is not moved here, unlike Unity, which also reorders root objects in the
        /// scene.
        /// </summary>
        public void SetAsLastSibling() { if (!(parentTransform is null)) { parentTransform.children.Remove(this); parentTransform.children.Add(this); } }
        /// <summary>
        /// Only direct children with that exact name are matched. Unity's Transform.Find also
        /// follows paths such as "a/b".
        /// </summary>
        public Transform Find(string n) => children.Find(c => c.name == n);
        public Transform FindChild(string n) => Find(n);

        public Vector3 position
        {
            // Parent rotation and scale are ignored here. Unity rotates and scales the local
            // position by the parent before adding it.
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }
        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public void Translate(Vector3 translation) => localPosition += rotation * translation;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool before = go.activeInHierarchy;
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            // Only position and rotation are restored. Unity also adjusts the local scale to keep
            // the world scale.
            if (worldPositionStays) { position = pos; rotation = rot; }
            Host.ActiveChanged(go, before);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta, offsetMin, offsetMax;
        /// <summary>
        /// The rect is built only from sizeDelta and centred on the origin. Unity also takes the
        /// anchors and pivot into account.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
