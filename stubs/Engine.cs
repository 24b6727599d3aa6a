// Stand-in for the game engine (UnityEngine): objects, scripts, transforms, prefabs, coroutines,
// Invoke and destroys, with Host running the frames headless in the engine's place. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object o) => ReferenceEquals(this, o);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject is queued. Destroying a component queues null, which Kill ignores,
        /// whereas Unity removes the component. Removal waits for the end of a frame at or after t,
        /// as in Unity.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Host.destroys.Add((obj as GameObject, Time.time + t));

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Handles only a GameObject original; Unity also accepts a component and returns the
            // copy's component.
            GameObject copy = Host.Clone(original as GameObject);
            copy.transform.rotation = rotation;
            copy.transform.position = position;
            return copy as T;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, asset;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            if (withTransform) AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        bool ActiveInHierarchy => active && (transform.up == null || transform.up.gameObject.ActiveInHierarchy);
        GameObject Root => transform.up == null ? this : transform.up.gameObject.Root;
        internal bool InScene => !destroyed && !Root.asset && ActiveInHierarchy;

        /// <summary>
        /// Only the flag changes; OnEnable and OnDisable are not called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Matches the name only, taking the first in creation order; Unity's Find also takes a
        /// path such as "a/b".
        /// </summary>
        public static GameObject Find(string name) => Host.Scene.FirstOrDefault(g => g.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Scene.Where(g => g.tag == tag).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Returns nothing here; Unity returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);

        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));

        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    // World position and rotation; moving a transform moves its children.
    public class Transform : Component, IEnumerable
    {
        Vector3 pos;
        internal Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            get => pos;
            set
            {
                Vector3 d = value - pos;
                pos = value;
                // Only position is carried to children; rotation and localScale neither turn nor
                // scale them, unlike Unity's hierarchy.
                foreach (Transform c in children) c.position += d;
            }
        }

        public Transform parent
        {
            get => up;
            set
            {
                if (value == this) return;
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
            }
        }

        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public void Translate(Vector3 translation) => position += rotation * translation;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    // The engine's side the scripts never see: frames, prefab assets, the scene's reset.
    public static class Host
    {
        const float Eps = 1e-4f;
        internal static int frame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, float due)> destroys = new List<(GameObject, float)>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> Scene => objects.Where(g => g.InScene);

        // Keeps an object and its children out of the scene, as a prefab asset that Instantiate copies.
        public static GameObject Prefab(GameObject g)
        {
            g.asset = true;
            return g;
        }

        public static void Reset()
        {
            objects.Clear();
            destroys.Clear();
            invokes.Clear();
            routines.Clear();
            frame = 0;
            Random.rng = new System.Random(1);
            Input.touches = new Touch[0];
            Networking.NetworkServer.active = false;
            Barebones.MasterServer.MasterServer.Reset();
        }

        public static void Run(float seconds, Action afterFrame = null)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            {
                Frame();
                afterFrame?.Invoke();
            }
        }

        /// <summary>
        /// Each frame runs exactly one FixedUpdate and one Rigidbody2D step at a fixed 0.02 s,
        /// whereas Unity runs as many fixed steps as real time needs. Awake and OnEnable are never
        /// called here.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour s in Scripts(false))
            {
                s.started = true;
                Call(s, "Start");
            }
            foreach (MonoBehaviour s in Scripts(true)) Call(s, "FixedUpdate");
            foreach (GameObject g in Scene) g.GetComponent<Rigidbody2D>()?.Step();
            foreach (MonoBehaviour s in Scripts(true)) Call(s, "Update");
            foreach (var r in Due(routines, r => r.due))
                if (r.owner != null) Resume(r.owner, r.routine);
            foreach (var i in Due(invokes, i => i.due))
                if (i.owner != null) Call(i.owner, i.method);
            foreach (var d in Due(destroys, d => d.due)) Kill(d.obj);
            frame++;
        }

        // Takes out of pending what is due by this frame's time.
        static List<T> Due<T>(List<T> pending, Func<T, float> due)
        {
            List<T> now = pending.Where(p => due(p) <= Time.time + Eps).ToList();
            pending.RemoveAll(now.Contains);
            return now;
        }

        static List<MonoBehaviour> Scripts(bool started) =>
            Scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => s.enabled && s.started == started).ToList();

        static void Call(MonoBehaviour s, string method)
        {
            if (!methods.TryGetValue((s.GetType(), method), out MethodInfo m))
                methods[(s.GetType(), method)] = m = s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(s, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // Runs a coroutine to its next yield: WaitForSeconds waits game time, anything else one frame.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime)));
        }

        static void Kill(GameObject g)
        {
            if (g == null) return;
            foreach (Transform c in g.transform) Kill(c.gameObject);
            foreach (MonoBehaviour s in g.components.OfType<MonoBehaviour>()) Call(s, "OnDestroy");
            g.transform.parent = null;
            objects.Remove(g);
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
        }

        // Copies a hierarchy: public fields of scripts, all state of the engine's own components;
        // references inside the hierarchy point to the copy's own, lists and arrays are new ones.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>();
            var nodes = new List<GameObject>();
            Collect(original, nodes);
            foreach (GameObject g in nodes)
            {
                var copy = new GameObject(g.name, false) { tag = g.tag, layer = g.layer, active = g.active };
                map[g] = copy;
                foreach (Component k in g.components)
                {
                    var c = (Component)Activator.CreateInstance(k.GetType());
                    c.gameObject = copy;
                    copy.components.Add(c);
                    map[k] = c;
                }
            }
            foreach (Component k in nodes.SelectMany(g => g.components))
                for (Type t = k.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && (f.IsPublic || t.Assembly == typeof(Host).Assembly))
                            f.SetValue(map[k], Copy(f.GetValue(k), map));
            var root = (GameObject)map[original];
            root.name += "(Clone)";
            root.transform.up = null;
            foreach (GameObject g in nodes.Skip(1))
            {
                Transform t = ((GameObject)map[g]).transform;
                t.up.children.Add(t);
            }
            return root;
        }

        static void Collect(GameObject g, List<GameObject> nodes)
        {
            nodes.Add(g);
            foreach (Transform c in g.transform.children) Collect(c.gameObject, nodes);
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out object c) ? c : o;
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(Copy(e, map));
                return n;
            }
            return v;
        }
    }
}
