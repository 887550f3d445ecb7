// Stand-in for the Unity engine, not Unity itself: objects, components and their messages, scenes
// and a frame loop on simulated time, enough to run the game's scripts without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Holds scene objects, their components and a frame loop on simulated time. Unlike Unity,
    /// Object does not overload ==, so a destroyed object or component still compares non-null here
    /// and can only be told apart by its destroyed flag.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Engine.Clone(original, parent);
        }

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            Engine.pendingDestroy.Add(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        /// <summary>A new object is a root of the loaded scene.</summary>
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene)
            {
                Engine.roots.Add(transform);
            }
        }

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null ? Engine.roots.Contains(transform) : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelf = value;
            if (Engine.building || was == activeInHierarchy)
            {
                return;
            }
            if (value)
            {
                Engine.Activate(this);
            }
            else
            {
                Engine.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!Engine.building && Engine.IsLive(this))
            {
                Engine.Register(this);
                if (activeInHierarchy)
                {
                    Engine.Activate(this);
                }
            }
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return GetComponent(typeof(T)) as T;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        /// <summary>A name, or a path "a/b/c" whose first part may stand anywhere; active objects only.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (Transform start in Engine.Walk(Engine.roots, true).Where(t => t.name == parts[0]))
            {
                Transform t = start;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    t = t.children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeSelf);
                }
                if (t != null)
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        [NonSerialized] internal bool awoken, enableSent, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy)
                {
                    Engine.SendEnable(this, value);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        /// <summary>The parent's position plus the local one: no rotation or scale.</summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;

        /// <summary>
        /// This keeps localPosition, so the world position moves with the new parent. Unity's
        /// SetParent(parent) keeps the world position by default. No OnEnable or OnDisable is sent
        /// when the move changes whether the object is active in the hierarchy, as Unity would
        /// send.
        /// </summary>
        public void SetParent(Transform value)
        {
            if (parentTransform == null)
            {
                Engine.roots.Remove(this);
            }
            else
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = value;
            if (value == null)
            {
                Engine.roots.Add(this);
            }
            else
            {
                value.children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>Finds inactive children too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => c.name == part);
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    /// <summary>What Unity does around the scripts: scenes, messages, frames, Invoke and Destroy.</summary>
    public static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static bool building;
        internal static string activeScene;
        private static string pendingScene;
        private static readonly List<Behaviour> live = new List<Behaviour>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static Type[] scriptOrder = new Type[0];
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static float deltaTime = 0.02f;
        public static float time;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Listed scripts get their messages first, in this order, as Script Execution Order does.</summary>
        public static void SetScriptOrder(params Type[] types)
        {
            scriptOrder = types;
        }

        /// <summary>Takes an object built by the scene out of it, as a prefab asset that only Instantiate copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go.transform);
            return go;
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        /// <summary>Destroys the scene, builds the named one, then gives Awake and OnEnable in script order.</summary>
        public static void LoadScene(string name)
        {
            foreach (Transform root in roots.ToList())
            {
                DestroyNow(root.gameObject);
            }
            live.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            DG.Tweening.DOTween.KillAll();
            activeScene = name;
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (Transform root in roots.ToList())
            {
                Register(root.gameObject);
            }
            foreach (Behaviour b in Ordered())
            {
                if (!b.awoken && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                    if (b.enabled && b.gameObject.activeInHierarchy)
                    {
                        SendEnable(b, true);
                    }
                }
            }
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - deltaTime / 2; t += deltaTime)
            {
                Frame();
            }
        }

        /// <summary>Pending Starts, Updates, due Invokes, tweens, then destroys and a scene load.</summary>
        public static void Frame()
        {
            time += deltaTime;
            List<Behaviour> list = Ordered();
            foreach (Behaviour b in list.Where(b => !b.started && b.enableSent && !b.destroyed).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (Behaviour b in list.Where(b => b.started))
            {
                if (b.enableSent && !b.destroyed)
                {
                    Send(b, "Update");
                }
            }
            foreach (var call in invokes.Where(i => i.time <= time).ToList())
            {
                invokes.Remove(call);
                if (!call.target.destroyed)
                {
                    Send(call.target, call.method);
                }
            }
            DG.Tweening.DOTween.Step(deltaTime);
            foreach (Object obj in pendingDestroy.ToList())
            {
                // A component passed to Destroy takes its whole GameObject with it here, unlike
                // Unity, which removes only that component.
                DestroyNow(obj as GameObject ?? (obj as Component).gameObject);
            }
            pendingDestroy.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        internal static IEnumerable<Transform> Walk(IEnumerable<Transform> from, bool activeOnly)
        {
            foreach (Transform t in from.ToList())
            {
                if (activeOnly && !t.gameObject.activeSelf)
                {
                    continue;
                }
                yield return t;
                foreach (Transform c in Walk(t.children, activeOnly))
                {
                    yield return c;
                }
            }
        }

        internal static bool IsLive(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return roots.Contains(t);
        }

        internal static void Register(GameObject go)
        {
            foreach (Transform t in Walk(new[] { go.transform }, false))
            {
                live.AddRange(t.gameObject.components.OfType<Behaviour>().Where(b => !live.Contains(b)));
            }
        }

        private static List<Behaviour> Ordered()
        {
            live.RemoveAll(b => b.destroyed);
            return live.OrderBy(b =>
            {
                int i = Array.IndexOf(scriptOrder, b.GetType());
                return i < 0 ? scriptOrder.Length : i;
            }).ToList();
        }

        internal static void Activate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (!b.awoken && go.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled && go.activeInHierarchy)
                {
                    SendEnable(b, true);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                SendEnable(b, false);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Deactivate(child.gameObject);
            }
        }

        /// <summary>OnEnable once on the way in; OnDisable only after an OnEnable.</summary>
        internal static void SendEnable(Behaviour b, bool value)
        {
            if (b.enableSent == value)
            {
                return;
            }
            b.enableSent = value;
            Send(b, value ? "OnEnable" : "OnDisable");
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            // Only OnDisable is sent and OnDestroy is never called, unlike Unity, which calls
            // OnDestroy on the destroyed scripts.
            Deactivate(go);
            foreach (Transform t in Walk(new[] { go.transform }, false))
            {
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(c => c.destroyed = true);
            }
            if (go.transform.parent == null)
            {
                roots.Remove(go.transform);
            }
            else
            {
                go.transform.parent.children.Remove(go.transform);
            }
        }

        /// <summary>Calls a message by name whatever its access, as Unity does.</summary>
        private static void Send(Behaviour b, string message)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                for (Type t = b.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(b.GetType(), message)] = method;
            }
            try
            {
                // The return value is dropped, so a Start or other message written as an
                // IEnumerator never runs its body here, while Unity would run it as a coroutine.
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>A deep copy with the field values of every component; references into the copied
        /// hierarchy, arrays too, point at the copies.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Private fields are copied as well, unlike Unity, which copies only
                        // public fields and those marked SerializeField.
                        if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly)
                        {
                            continue;
                        }
                        object value = f.GetValue(pair.Key);
                        if (value is Object o)
                        {
                            f.SetValue(pair.Value, map.TryGetValue(o, out Object m) ? m : o);
                        }
                        else if (value is Array a)
                        {
                            Array b = (Array)a.Clone();
                            for (int i = 0; i < b.Length; i++)
                            {
                                if (b.GetValue(i) is Object e && map.TryGetValue(e, out Object m2))
                                {
                                    b.SetValue(m2, i);
                                }
                            }
                            f.SetValue(pair.Value, b);
                        }
                        else if (value == null || value is string || f.FieldType.IsValueType)
                        {
                            f.SetValue(pair.Value, value);
                        }
                    }
                }
            }
            copy.transform.SetParent(parent);
            if (IsLive(copy))
            {
                Register(copy);
                if (copy.activeInHierarchy)
                {
                    Activate(copy);
                }
            }
            return copy;
        }

        private static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, false);
            copy.SetActive(original.activeSelf);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.gameObject = copy;
                copy.components.Add(d);
                map[c] = d;
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject c = Copy(child.gameObject, map);
                c.transform.parentTransform = copy.transform;
                copy.transform.children.Add(c.transform);
            }
            return copy;
        }
    }
}
