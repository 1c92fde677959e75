// Stand-in for the Unity engine's player loop (not the engine): the host registers scene
// builders and calls Frame(); a frame runs Start, Update, OnGUI, Rigidbody2D gravity, trigger
// enters, invokes, coroutines, destroys and scene loads, in that order, at a fixed time step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class Pending { public MonoBehaviour owner; public string method; public float due; }
        class Routine { public GameObject owner; public MonoBehaviour starter; public IEnumerator body; public float wakeAt; public int startFrame; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroys = new List<GameObject>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingLevel;
        static bool loading;
        static int frameCount;

        /// <summary>The scene's objects, templates left out; a destroyed object leaves the list.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects; } }

        static IEnumerable<GameObject> Active() { return objects.Where(o => o.activeInHierarchy); }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Takes an object and its children out of the scene: a prefab for Instantiate.</summary>
        public static void MakeTemplate(GameObject go)
        {
            go.template = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MakeTemplate(child.gameObject);
        }

        /// <summary>A touch that begins in the next frame.</summary>
        public static void Touch() { Input.touches = new[] { new Touch { phase = TouchPhase.Began } }; }

        /// <summary>Drops every object, pending call, stored pref and input, and reseeds Random.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear(); destroys.Clear(); invokes.Clear(); routines.Clear();
            pendingLevel = null; frameCount = 0; Time.time = 0;
            Application.loadedLevelName = "";
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Input.touches = new Touch[0];
            PlayerPrefs.DeleteAll();
            Random.generator = new System.Random(0);
        }

        public static void Frame()
        {
            frameCount++;
            Time.time = frameCount * Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
                if (b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            // Each behaviour gets OnGUI once a frame, right after every Update, with no GUI
            // events. Unity calls OnGUI several times a frame, at least for layout and repaint.
            foreach (string message in new[] { "Update", "OnGUI" })
                foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
                    if (b.gameObject.activeInHierarchy) Call(b, message);
            Physics();
            foreach (Pending p in invokes.Where(p => p.due <= Time.time + 0.0001f).OrderBy(p => p.due).ToList())
            {
                invokes.Remove(p);
                if (p.owner.alive) Call(p.owner, p.method);
            }
            foreach (Routine r in routines.ToList())
                if (r.startFrame < frameCount && r.wakeAt <= Time.time + 0.0001f) Step(r);
            Input.touches = new Touch[0];
            foreach (GameObject go in destroys.ToList()) DestroyNow(go);
            destroys.Clear();
            if (pendingLevel != null) Load();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();
        }

        static void Load()
        {
            string level = pendingLevel;
            pendingLevel = null;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) DestroyNow(root);
            routines.RemoveAll(r => r.owner.destroyed);
            invokes.RemoveAll(p => !p.owner.alive);
            Application.loadedLevelName = level;
            loading = true;
            scenes[level]();
            loading = false;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList()) AwakeActive(root);
        }

        static void DestroyNow(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
        }

        internal static void AwakeActive(GameObject go)
        {
            if (loading || go.template || go.destroyed || !go.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (Transform child in go.transform.children.ToList()) AwakeActive(child.gameObject);
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject go = new GameObject(source.name);
            go.SetActive(source.activeSelf);
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components.Skip(1))
            {
                Component copy = (Component)c.Copy();
                copy.gameObject = go;
                if (copy is MonoBehaviour m) m.awoken = m.started = false;
                go.components.Add(copy);
            }
            foreach (Transform child in source.transform.children) Clone(child.gameObject, go.transform);
            return go;
        }

        /// <summary>Calls a method by name, private ones included, as the engine's messages do.</summary>
        internal static bool Call(MonoBehaviour target, string name, object value = null)
        {
            (Type, string) key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return false;
            object result;
            try { result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) StartCoroutine(target.gameObject, routine, target);
            return true;
        }

        /// <summary>Runs a coroutine owned by an object: it stops when the object is destroyed or inactive.</summary>
        public static object StartCoroutine(GameObject owner, IEnumerator body, MonoBehaviour starter = null)
        {
            if (!owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine routine = new Routine { owner = owner, starter = starter, body = body, startFrame = frameCount };
            routines.Add(routine);
            Step(routine);
            return routine;
        }

        internal static void StopCoroutines(MonoBehaviour starter) { routines.RemoveAll(r => ReferenceEquals(r.starter, starter)); }

        static void Step(Routine r)
        {
            if (r.owner.destroyed || !r.owner.activeInHierarchy || !r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.wakeAt = Time.time + (wait == null ? 0 : wait.seconds);
        }

        static void Physics()
        {
            List<Rigidbody2D> bodies = Active().Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
            foreach (Rigidbody2D body in bodies.Where(b => !b.isKinematic))
            {
                body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * Time.deltaTime;
            }
            List<Collider2D> colliders = Active().Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            foreach (Rigidbody2D body in bodies)
            {
                Collider2D own = body.GetComponent<Collider2D>();
                if (body.isKinematic || own == null)
                {
                    body.touching.Clear();
                    continue;
                }
                foreach (Collider2D other in colliders.Where(c => c.gameObject != body.gameObject))
                {
                    if (!own.Overlaps(other) || !other.gameObject.activeInHierarchy)
                        body.touching.Remove(other);
                    else if (body.touching.Add(other) && body.gameObject.activeInHierarchy)
                        foreach (MonoBehaviour b in body.gameObject.components.OfType<MonoBehaviour>().ToList())
                            Call(b, "OnTriggerEnter2D", other);
                }
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s, so every frame lasts the same. In Unity, deltaTime is the measured
        /// length of the last frame and varies.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Only two values here. Unity's enum also has ReachableViaCarrierDataNetwork.
    /// </summary>
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void LoadLevel(string name)
        {
            if (EngineHost.scenes.ContainsKey(name)) EngineHost.pendingLevel = name;
            else Debug.LogError("Level '" + name + "' couldn't be loaded");
        }
    }

    /// <summary>
    /// Only Began exists here. Unity's TouchPhase also has Moved, Stationary, Ended and Canceled.
    /// </summary>
    public enum TouchPhase { Began }

    /// <summary>
    /// Carries only the phase, unlike Unity's Touch, which also gives fingerId, position,
    /// deltaPosition and more.
    /// </summary>
    public struct Touch { public TouchPhase phase; }

    public static class Input
    {
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
    }
}
