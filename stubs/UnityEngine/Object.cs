// Stand-in for Unity's scene objects: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour. Find sees active scene objects only, Destroy waits for the end of the frame,
// Instantiate clones a hierarchy and points references inside it at the clone's own parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be cloned here, and passing a component throws an
            // InvalidCastException. Unity instead clones the component's object and returns the
            // copied component.
            GameObject source = (GameObject)(Object)original;
            return (T)(Object)Engine.Clone(source, source.transform.position, source.transform.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Clone((GameObject)original, position, rotation);

        // Like Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool inScene = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.Register(this);
        }

        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active)
                return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (inScene)
                Engine.Print((value ? "show: " : "hide: ") + name);
            Engine.ActiveChanged(this, wasActive);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            if (destroyed)
                throw new MissingReferenceException("The object of type 'GameObject' named " + name + " has been destroyed but you are still trying to access it.");
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy)
                return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, found);
        }

        /// <summary>
        /// The name is matched whole, so "Canvas/InGame" finds only an object literally named so.
        /// Unity reads a slash as a hierarchy path.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.sceneObjects.FirstOrDefault(go => go.name == name && !go.destroyed && go.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        internal virtual void ClonedFrom(Component source) { }
    }

    public class Transform : Component
    {
        private Vector3 local;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // World position is the parent's plus the local offset, ignoring the parent's rotation
            // and scale, unlike Unity.
            get => parentTransform is null ? local : parentTransform.position + local;
            set => local = parentTransform is null ? value : value - parentTransform.position;
        }

        public Vector3 localPosition { get => local; set => local = value; }

        // Setting the parent keeps the world position, as Unity does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime = -1;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready => waitFor != null ? waitFor.done : resumeTime >= 0 ? Time.time >= resumeTime - 1e-4f : Engine.frame >= resumeFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();
        internal bool awoken, started;

        /// <summary>
        /// The routine starts and runs its first step even on an inactive object. Unity refuses to
        /// start a coroutine there and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            routines.Add(c);
            Engine.Resume(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines)
                c.done = true;
            routines.Clear();
        }

        private readonly Dictionary<string, Action> messages = new Dictionary<string, Action>();

        internal void Call(string method)
        {
            if (!messages.TryGetValue(method, out Action call))
            {
                MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                call = messages[method] = m == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), this, m);
            }
            if (call == null)
                return;
            try
            {
                call();
            }
            catch (Exception ex)
            {
                Engine.Report(ex);
            }
        }
    }
}
