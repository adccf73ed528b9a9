// Stand-in for the Unity player loop, which the start (play/) and the tests drive: Awake at
// creation, Start before the first Update, then Update, coroutines and LateUpdate each frame for
// active components, and deferred Destroy at the frame's end. Time.deltaTime is one fixed step.
// Nothing is drawn: the engine prints a line instead (Print).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float DeltaTime = 1f / 60f;
        public static TextWriter Out = Console.Out;
        internal static int frame;
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> destroyQueue = new List<Object>();

        public static IEnumerable<GameObject> SceneObjects => sceneObjects.Where(go => !go.destroyed);

        public static void Print(string line) => Out.WriteLine(line);

        internal static void Report(Exception ex)
        {
            string where = ex.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => !l.StartsWith("at System.")) ?? "";
            Print($"exception: {ex.GetType().Name}: {ex.Message} {where}");
        }

        // Empties the scene and the clock, for a new scene in the same process.
        public static void Reset()
        {
            sceneObjects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            frame = 0;
            Time.time = 0;
            Input.EndFrame();
            Camera.main = null;
        }

        internal static void Register(GameObject go) => sceneObjects.Add(go);

        // Takes a built object out of the scene: it becomes an asset, as a prefab is, that only
        // Instantiate uses.
        public static GameObject MakeAsset(GameObject go)
        {
            go.inScene = false;
            sceneObjects.Remove(go);
            foreach (Component c in go.components)
                if (c is MonoBehaviour b)
                    behaviours.Remove(b);
            foreach (Transform child in go.transform.children)
                MakeAsset(child.gameObject);
            return go;
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b && c.gameObject.inScene)
            {
                behaviours.Add(b);
                Awake(b);
            }
            if (c is Camera cam && Camera.main is null)
                Camera.main = cam;
        }

        /// <summary>
        /// Only Awake is sent when a script wakes. This stub never sends OnEnable, OnDisable or
        /// OnDestroy, while Unity does.
        /// </summary>
        private static void Awake(MonoBehaviour b)
        {
            if (!b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                b.Call("Awake");
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (wasActive == go.activeInHierarchy || !go.inScene)
                return;
            foreach (MonoBehaviour b in go.GetComponentsInChildrenAll<MonoBehaviour>())
            {
                if (go.activeInHierarchy)
                    Awake(b);
                else
                    b.StopAllCoroutines();
            }
        }

        private static T[] GetComponentsInChildrenAll<T>(this GameObject go)
        {
            List<T> all = new List<T>(go.components.OfType<T>());
            foreach (Transform child in go.transform.children)
                all.AddRange(child.gameObject.GetComponentsInChildrenAll<T>());
            return all.ToArray();
        }

        internal static void QueueDestroy(Object obj) => destroyQueue.Add(obj);

        private static void DestroyNow(GameObject go)
        {
            go.destroyed = true;
            sceneObjects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour b)
                {
                    b.StopAllCoroutines();
                    behaviours.Remove(b);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
                DestroyNow(child.gameObject);
        }

        // Runs a coroutine from where it stands up to its next yield.
        internal static void Resume(Coroutine c)
        {
            c.waitFor = null;
            c.resumeTime = -1;
            while (true)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Report(ex);
                    c.done = true;
                    return;
                }
                if (c.done)
                    return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is WaitForSeconds w)
                    c.resumeTime = Time.time + w.seconds;
                else if (yielded is Coroutine other)
                {
                    if (other.done)
                        continue;
                    c.waitFor = other;
                }
                else if (yielded is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                else
                    c.resumeFrame = frame + 1;
                return;
            }
        }

        private static bool Running(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.inScene;

        public static void Frame()
        {
            frame++;
            Time.time = frame * DeltaTime;
            List<MonoBehaviour> now = behaviours.ToList();
            foreach (MonoBehaviour b in now)
                if (Running(b) && !b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
            foreach (MonoBehaviour b in now)
                if (Running(b) && b.started)
                    b.Call("Update");
            // A disabled script's coroutines are skipped here, so they pause. In Unity, disabling
            // a script leaves its coroutines running; only deactivating or destroying its object
            // stops them.
            foreach (MonoBehaviour b in now)
            {
                if (!Running(b))
                    continue;
                foreach (Coroutine c in b.routines.ToList())
                    if (!c.done && c.Ready)
                        Resume(c);
                b.routines.RemoveAll(c => c.done);
            }
            foreach (MonoBehaviour b in now)
                if (Running(b) && b.started)
                    b.Call("LateUpdate");
            foreach (Object obj in destroyQueue.ToList())
            {
                if (obj is GameObject go)
                {
                    go.transform.parent?.children.Remove(go.transform);
                    DestroyNow(go);
                }
                else if (obj is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    if (c is MonoBehaviour b)
                    {
                        b.StopAllCoroutines();
                        behaviours.Remove(b);
                    }
                }
            }
            destroyQueue.Clear();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / DeltaTime);
            for (int i = 0; i < frames; i++)
                Frame();
        }

        // Instantiate: the clone's fields copy the original's, and references that point inside
        // the original's hierarchy point at the clone's own parts.
        internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach ((Component from, Component to) in pairs)
            {
                for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                {
                    bool builtIn = t.Assembly == typeof(Object).Assembly;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Private fields of game scripts are never copied here, even with
                        // SerializeField, while Unity's Instantiate copies those too.
                        if (f.IsInitOnly || (!builtIn && !f.IsPublic) || f.IsDefined(typeof(NonSerializedAttribute)))
                            continue;
                        if (Copy(f.GetValue(from), f.FieldType, map, out object value))
                            f.SetValue(to, value);
                    }
                }
                to.ClonedFrom(from);
            }
            foreach ((Component _, Component to) in pairs)
                Added(to);
            return root;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name) { active = source.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                map[c] = clone;
                pairs.Add((c, clone));
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        private static bool Copy(object value, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (value is Object o)
                result = map.TryGetValue(o, out Object mapped) ? mapped : o;
            else if (value is IList list && (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                if (type.IsArray && type.GetArrayRank() != 1)
                    return false;
                IList copy = type.IsArray ? Array.CreateInstance(element, list.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < list.Count; i++)
                {
                    Copy(list[i], element, map, out object item);
                    if (type.IsArray)
                        copy[i] = item;
                    else
                        copy.Add(item);
                }
                result = copy;
            }
            else if (value != null && !type.IsValueType && type != typeof(string) && type.Assembly != typeof(Object).Assembly)
                return false;
            return true;
        }
    }
}
