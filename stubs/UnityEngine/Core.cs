// Plain stand-in for the Unity engine, written from what src/ and the host call: objects and
// components, the Transform hierarchy, the MonoBehaviour lifecycle, coroutines and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>Clones a GameObject with its children and components.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Unity also accepts a component here, cloning its whole object and returning the
            // copied component; in this stub anything other than a GameObject fails this cast with
            // InvalidCastException.
            GameObject copy = ((GameObject)(Object)original).CloneTree();
            copy.name = original.name + "(Clone)";
            if (copy.activeInHierarchy) Engine.Activate(copy);
            return (T)(Object)copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was && !activeInHierarchy) Engine.Deactivate(this);
            if (!was && activeInHierarchy) Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                Engine.Register(b);
                if (activeInHierarchy) Engine.Enable(b);
            }
            return c;
        }

        private void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>Self first, then the children depth first; inactive objects are skipped unless includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(list, includeInactive);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list, bool includeInactive)
        {
            foreach (Component c in components)
                if (c is T) list.Add((T)(object)c);
            foreach (Transform child in transform.children)
                if (includeInactive || child.gameObject.active) child.gameObject.Collect(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            // Unity skips components on inactive objects in this search; this walk returns a match
            // from any object on the way up, active or not.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>Calls the method of that name on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // When no behaviour has the method, nothing happens; Unity's default options log an
            // error for a message with no receiver.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) Engine.Call((MonoBehaviour)c, methodName, value);
        }

        internal GameObject CloneTree()
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.active = active;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                // This is a memberwise copy, so fields that point at objects inside the original
                // tree still point there, whereas Unity repoints such references to the matching
                // clones.
                Component cc = c.Copy();
                copy.Attach(cc);
                if (cc is MonoBehaviour) Engine.Register((MonoBehaviour)cc);
            }
            foreach (Transform child in transform.children)
                child.gameObject.CloneTree().transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localEulerAngles;

        internal N.Quaternion Rotation()
        {
            Vector3 e = localEulerAngles * Mathf.Deg2Rad;
            N.Quaternion local = N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitY, e.y)
                * N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitX, e.x)
                * N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitZ, e.z);
            return parent == null ? local : parent.Rotation() * local;
        }

        internal static Vector3 Rotate(N.Quaternion q, Vector3 v)
        {
            N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q);
            return new Vector3(r.X, r.Y, r.Z);
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Rotate(parent.Rotation(), localPosition); }
            set { localPosition = parent == null ? value : Rotate(N.Quaternion.Inverse(parent.Rotation()), value - parent.position); }
        }

        /// <summary>Turns a root object so its forward axis points at the target, with no roll.</summary>
        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            if (d.magnitude < 1e-5f) return;
            float yaw = (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            float pitch = (float)Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
            localEulerAngles = new Vector3(pitch, yaw, 0);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            if (worldPositionStays) position = world;
            if (was && !gameObject.activeInHierarchy) Engine.Deactivate(gameObject);
            if (!was && gameObject.activeInHierarchy) Engine.Activate(gameObject);
        }

        /// <summary>
        /// For a root object this gives 0 and SetSiblingIndex does nothing, whereas Unity orders
        /// root objects among the scene's roots.
        /// </summary>
        public int GetSiblingIndex() { return parent == null ? 0 : parent.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(Math.Max(0, Math.Min(index, parent.children.Count)), this);
        }

        /// <summary>The children in sibling order, as they stand when the loop starts.</summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field: changing it calls neither OnEnable nor OnDisable, unlike Unity's
        /// property, and Runs only reads it each frame.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal int activation;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    public sealed class Coroutine { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public enum KeyCode { None, Escape, Space, Return }

    public static class Input
    {
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Touch[] touches { get { return touchList.ToArray(); } }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }

        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open url " + url); }

        public static void Quit()
        {
            Console.WriteLine("quit");
            // Sets a flag for the host instead of ending the program, as Unity does.
            Engine.QuitRequested = true;
        }
    }

    /// <summary>
    /// The engine's static state and the calls the host makes: Clear starts an empty world, Frame
    /// runs one frame, Touch and PressKey set the input of the next frame.
    /// </summary>
    public static class Engine
    {
        public const float FixedStep = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static double time;
        private static float fixedTime;
        private static int frame;

        public static bool QuitRequested;
        public static event Action Cleared;

        private class Routine
        {
            public MonoBehaviour owner;
            public int activation;
            public IEnumerator steps;
            public object wait;
            public int frame;
            public double until;
        }

        public static void Clear()
        {
            objects.Clear();
            behaviours.Clear();
            bodies.Clear();
            routines.Clear();
            time = 0;
            fixedTime = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.touchList.Clear();
            Input.keys.Clear();
            Physics.gravity = new Vector3(0, -9.81f, 0);
            EventSystems.EventSystem.current = null;
            QuitRequested = false;
            if (Cleared != null) Cleared();
        }

        public static void Touch(Vector2 position) { Input.touchList.Add(new Touch { position = position }); }

        public static void PressKey(KeyCode key) { Input.keys.Add(key); }

        /// <summary>
        /// One frame: Start where due, fixed steps of 0.02 s of scaled time (FixedUpdate, then
        /// rigidbody motion), Update, coroutines, end-of-frame coroutines; then the input is cleared.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frame++;
            float scaled = deltaTime * Time.timeScale;
            time += scaled;
            Time.time = (float)time;
            foreach (MonoBehaviour b in behaviours.ToArray()) if (Runs(b)) Begin(b);
            fixedTime += scaled;
            Time.deltaTime = FixedStep;
            // Unity caps the fixed steps run in one frame; here a long deltaTime runs as many 0.02
            // s steps as fit into it.
            while (fixedTime >= FixedStep - 1e-4f)
            {
                fixedTime -= FixedStep;
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (Runs(b)) { Begin(b); Call(b, "FixedUpdate", null); }
                foreach (Rigidbody body in bodies.ToArray())
                {
                    if (body.isKinematic || !body.gameObject.activeInHierarchy) continue;
                    // Motion here is gravity and velocity only, with no drag or collision
                    // response, both of which Unity's rigidbodies have.
                    body.velocity += Physics.gravity * FixedStep;
                    body.position += body.velocity * FixedStep;
                }
            }
            Time.deltaTime = scaled;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Runs(b)) { Begin(b); Call(b, "Update", null); }
            RunRoutines(false);
            RunRoutines(true);
            Input.touchList.Clear();
            Input.keys.Clear();
        }

        private static bool Runs(MonoBehaviour b) { return b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

        private static void Begin(MonoBehaviour b)
        {
            if (b.started) return;
            b.started = true;
            Call(b, "Start", null);
        }

        internal static void Register(MonoBehaviour b)
        {
            b.awoken = false;
            b.started = false;
            behaviours.Add(b);
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
            // This checks the object but not enabled, so a disabled behaviour under an object that
            // becomes active still gets OnEnable, which Unity calls only for enabled behaviours.
            if (b.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
        }

        /// <summary>Awake (first time) and OnEnable for the behaviours under an object that became active, in creation order.</summary>
        internal static void Activate(GameObject go)
        {
            HashSet<GameObject> tree = new HashSet<GameObject>();
            Subtree(go, tree);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (tree.Contains(b.gameObject) && b.gameObject.activeInHierarchy) Enable(b);
        }

        /// <summary>Stops the coroutines of the behaviours under an object that became inactive.</summary>
        internal static void Deactivate(GameObject go)
        {
            // Unity would also call OnDisable on these behaviours; here only the activation count
            // moves, and RunRoutines reads that count to drop their coroutines.
            HashSet<GameObject> tree = new HashSet<GameObject>();
            Subtree(go, tree);
            foreach (GameObject o in tree)
                foreach (Component c in o.components)
                    if (c is MonoBehaviour) ((MonoBehaviour)c).activation++;
        }

        private static void Subtree(GameObject go, HashSet<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelf) Subtree(child.gameObject, tree);
        }

        /// <summary>Calls a method of that name, private too, as Unity does; an exception is logged and play goes on.</summary>
        internal static void Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Find(b.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            try
            {
                // The return value is dropped, so a Start or other message written as an
                // IEnumerator does not run as a coroutine, though Unity would run it as one.
                m.Invoke(b, arg == null ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        private static MethodInfo Find(Type type, string name, int count)
        {
            string key = type.FullName + "." + name + count;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == count) { found = m; break; }
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Step(new Routine { owner = owner, activation = owner.activation, steps = steps });
            return new Coroutine();
        }

        private static void Step(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return;
            }
            r.wait = r.steps.Current;
            r.frame = frame;
            WaitForSeconds seconds = r.wait as WaitForSeconds;
            r.until = seconds == null ? 0 : time + seconds.seconds - 1e-6;
            routines.Add(r);
        }

        private static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.activation != r.activation || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                    continue;
                }
                if (endOfFrame != r.wait is WaitForEndOfFrame) continue;
                if (!endOfFrame && (r.frame == frame || time < r.until)) continue;
                routines.Remove(r);
                Step(r);
            }
        }
    }
}
