// Stand-in for the Unity engine (not the engine): objects, components and the hierarchy, with
// messages sent by reflection as described in DESIGN.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        /// <summary>
        /// Destruction happens at once here, with OnDisable and OnDestroy sent during the call,
        /// unlike Unity, which removes the object only after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (var component in go.components.ToArray()) Destroy(component);
                go.transform.parent?.children.Remove(go.transform);
                PlayerLoop.objects.Remove(go);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour mb && mb.awoken)
                {
                    if (PlayerLoop.Live(mb)) PlayerLoop.Send(mb, "OnDisable");
                    PlayerLoop.Send(mb, "OnDestroy");
                }
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            PlayerLoop.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self_active = true;
        internal bool kept;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            PlayerLoop.objects.Add(this);
            PlayerLoop.created?.Add(this);
            foreach (var type in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        public bool activeSelf => self_active;
        public bool activeInHierarchy => self_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (self_active == value) return;
            bool was_active = activeInHierarchy;
            self_active = value;
            if (PlayerLoop.created == null && was_active != activeInHierarchy) Propagate(value);
        }

        void Propagate(bool value)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
            {
                if (value) PlayerLoop.Wake(mb);
                else if (mb.awoken && mb.enabled) PlayerLoop.Send(mb, "OnDisable");
            }
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.self_active) child.gameObject.Propagate(value);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour mb && PlayerLoop.created == null && activeInHierarchy) PlayerLoop.Wake(mb);
            return component;
        }

        /// <summary>
        /// A message that no MonoBehaviour handles is passed over silently here, while Unity by
        /// default logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string method_name, object value)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray()) PlayerLoop.Send(mb, method_name, value);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            PlayerLoop.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string method_name, float time) => PlayerLoop.invokes.Add((this, method_name, PlayerLoop.now + time));
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parent_transform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.Euler(0, 0, 0);

        public Transform parent
        {
            get => parent_transform;
            set
            {
                var world = position;
                parent_transform?.children.Remove(this);
                parent_transform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// The world position here is the parent's position plus localPosition, ignoring the
        /// parent's rotation and scale, which Unity applies.
        /// </summary>
        public Vector3 position
        {
            get => parent_transform == null ? localPosition : parent_transform.position + localPosition;
            set => localPosition = parent_transform == null ? value : value - parent_transform.position;
        }

        /// <summary>
        /// rotation is only localRotation in this stub, unlike Unity, where it is the world
        /// rotation combined with every parent's rotation.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string name) => children.FirstOrDefault(child => child.name == name);
    }

    public class RectTransform : Transform { }

    /// <summary>The host's side of the engine: the world, the frame and the messages.</summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static List<GameObject> created;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static double now, fixed_time;
        public static bool quit { get; internal set; }
        public static IReadOnlyList<GameObject> all_objects => objects;

        /// <summary>Destroys every object and forgets the scenes, for a new start.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(go => go.transform.parent == null).ToArray()) Object.Destroy(go);
            invokes.Clear();
            SceneManager.Reset();
            now = fixed_time = 0;
            quit = false;
        }

        /// <summary>Builds objects as a scene does: Awake and OnEnable run once all are built.</summary>
        public static void Build(Action build)
        {
            var list = created = new List<GameObject>();
            build();
            created = null;
            foreach (var go in list)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (go.activeInHierarchy) Wake(mb);
        }

        public static void Frame()
        {
            SceneManager.LoadPending();
            foreach (var mb in Behaviours())
                if (Live(mb) && !mb.started) { mb.started = true; Send(mb, "Start"); }
            // In this stub's frame, Update runs before FixedUpdate, while Unity runs FixedUpdate
            // and the physics step before Update.
            Call("Update");
            fixed_time += Time.deltaTime;
            while (fixed_time >= 0.02 - 1e-9) { fixed_time -= 0.02; Call("FixedUpdate"); }
            Call("LateUpdate");
            now += Time.deltaTime;
            foreach (var invoke in invokes.Where(i => i.due <= now + 1e-6).ToArray())
            {
                invokes.Remove(invoke);
                if (!invoke.target.destroyed) Send(invoke.target, invoke.method);
            }
        }

        /// <summary>Sends a message to every live MonoBehaviour (OnApplicationPause, OnApplicationQuit).</summary>
        public static void Broadcast(string method_name, params object[] args)
        {
            foreach (var mb in Behaviours()) if (Live(mb)) Send(mb, method_name, args);
        }

        static List<MonoBehaviour> Behaviours() => objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        static void Call(string method_name)
        {
            foreach (var mb in Behaviours()) if (Live(mb) && mb.started) Send(mb, method_name);
        }

        internal static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        /// <summary>Calls a method of that name, private ones too, if the object has one; an exception is logged as the engine does.</summary>
        public static void Send(Object target, string method_name, params object[] args)
        {
            var key = (target.GetType(), method_name, args.Length);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == method_name && m.GetParameters().Length <= args.Length);
            if (method == null) return;
            try { method.Invoke(target, args.Take(method.GetParameters().Length).ToArray()); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }
    }
}
