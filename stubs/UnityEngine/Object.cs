/*
 * Stand-in for Unity's engine core, not Unity itself: objects that compare equal to null once
 * destroyed, game objects with their components, behaviours and transforms, coroutines, and the
 * Engine that plays Unity's part for the player: it runs frames, sends the messages and loads the
 * scenes that the player registers.
 */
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

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o) => Engine.destroyQueue.Add(o);

        public static void DontDestroyOnLoad(Object o)
        {
            (o as GameObject ?? ((Component)o).gameObject).kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        /// <summary>
        /// Matches the exact object name only, with no slash paths as Unity's Find accepts, and
        /// returns the first match in creation order.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, which calls Awake and OnEnable inside AddComponent on an active
            // object, this adds the component silently; its Awake comes at the next Engine.Frame
            // or SetActive.
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            active = value;
            foreach (var go in transform.Tree())
            {
                Engine.Sync(go);
            }
        }

        /// <summary>
        /// Calls the named message on every behaviour of this object; one that returns IEnumerator
        /// runs as a coroutine.
        /// </summary>
        public void SendMessage(string message, object value)
        {
            // A behaviour without the method is skipped, and nothing is logged when no component
            // receives the message, where Unity's SendMessage by default logs an error.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (Engine.Call(behaviour, message, value) is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                if (this is MonoBehaviour b && b.awake)
                {
                    Engine.Sync(b);
                }
            }
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        private Vector3 euler;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Degrees, each kept in 0..360 as Unity reports them.</summary>
        public Vector3 localEulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public void Rotate(float x, float y, float z)
        {
            localEulerAngles = new Vector3(euler.x + x, euler.y + y, euler.z + z);
        }

        private static float Wrap(float angle) => (angle % 360 + 360) % 360;

        /// <summary>This object and all below it, parents first.</summary>
        public IEnumerable<GameObject> Tree()
        {
            return new[] { gameObject }.Concat(children.ToList().SelectMany(c => c.Tree()));
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool stopped;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, live, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Call(this, methodName, null));
        }

        public void StopCoroutine(Coroutine coroutine) => coroutine.stopped = true;
    }

    /// <summary>
    /// Unity's part, for the player and the tests: the scene builders by build index, the objects,
    /// and the frame that sends the messages in Unity's order.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<int, System.Action> scenes = new Dictionary<int, System.Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static double time, levelStart;
        internal static int frameCount;
        internal static int? pendingScene;
        internal static AsyncOperation loading;
        private static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent == null);

        /// <summary>Destroys every object, kept ones too, and clears time, input and loads.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(DestroyNow);
            coroutines.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            loading = null;
            Time.timeScale = 1;
            Input.Clear();
            Application.hasQuit = false;
        }

        public static void LoadNow(int buildIndex)
        {
            objects.Where(g => !Root(g).kept).ToList().ForEach(DestroyNow);
            levelStart = time;
            scenes[buildIndex]();
        }

        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            objects.ToList().ForEach(Sync);
            var behaviours = objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => b.live && !b.started))
            {
                b.started = true;
                Call(b, "Start", null);
            }
            foreach (var b in behaviours.Where(b => b.live && b.started))
            {
                Call(b, "Update", null);
            }
            foreach (var c in coroutines.ToList())
            {
                if (c.wait is WaitForSeconds ? time >= c.until : !(c.wait is WaitForEndOfFrame) && frameCount > c.frame)
                {
                    Step(c);
                }
            }
            foreach (var c in coroutines.ToList().Where(c => c.wait is WaitForEndOfFrame))
            {
                Step(c);
            }
            foreach (var o in destroyQueue.ToList())
            {
                if (o is GameObject go)
                {
                    go.transform.Tree().ToList().ForEach(DestroyNow);
                }
                else
                {
                    Kill(o);
                }
            }
            destroyQueue.Clear();
            Input.EndFrame();
            EndLoads();
        }

        private static void EndLoads()
        {
            int? scene = pendingScene;
            pendingScene = null;
            if (scene != null)
            {
                LoadNow(scene.Value);
            }
            var op = loading;
            if (op != null && op.progress < 0.9f)
            {
                op.progress = System.Math.Min(0.9f, op.progress + 0.3f);
            }
            else if (op != null && op.allowSceneActivation)
            {
                loading = null;
                LoadNow(op.buildIndex);
                op.progress = 1;
                op.isDone = true;
            }
        }

        internal static GameObject Root(GameObject go) => go.transform.parent == null ? go : Root(go.transform.parent.gameObject);

        private static void DestroyNow(GameObject go)
        {
            go.transform.parent = null;
            objects.Remove(go);
            go.components.ToList().ForEach(Kill);
            go.destroyed = true;
        }

        private static void Kill(Object o)
        {
            var component = (Component)o;
            component.destroyed = true;
            component.gameObject.components.Remove(component);
            if (component is MonoBehaviour b)
            {
                Sync(b);
            }
        }

        /// <summary>
        /// Brings each behaviour of the object in line with its state: Awake once the object is
        /// active, then OnEnable or OnDisable as it turns on or off; coroutines stop when the
        /// object is deactivated or the behaviour destroyed.
        /// </summary>
        internal static void Sync(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                Sync(b);
            }
        }

        internal static void Sync(MonoBehaviour b)
        {
            bool active = !b.destroyed && b.gameObject.activeInHierarchy;
            if (active && !b.awake)
            {
                b.awake = true;
                Call(b, "Awake", null);
            }
            bool live = active && b.enabled && !b.destroyed;
            if (live != b.live && b.awake)
            {
                b.live = live;
                Call(b, live ? "OnEnable" : "OnDisable", null);
            }
            if (!active)
            {
                coroutines.Where(c => c.owner == b).ToList().ForEach(c => c.stopped = true);
            }
        }

        internal static void Step(Coroutine c)
        {
            if (c.stopped || !c.routine.MoveNext())
            {
                coroutines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            c.until = time + ((c.wait as WaitForSeconds)?.seconds ?? 0) - 1e-6;
        }

        internal static object Call(MonoBehaviour b, string message, object value)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                methods[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            var args = method?.GetParameters().Length == 1 ? new[] { value } : null;
            return method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
