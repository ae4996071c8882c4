// Stand-in for the Unity player (UnityEngine): the scene, the lifecycle messages, the frame loop
// with coroutines and box-collider physics, Instantiate and Destroy, time, input, the log and
// PlayerPrefs. Not Unity's code: written from what src/, example/ and tests/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The player loop. Load runs Awake and OnEnable over the built scene; Frame plays one frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly Dictionary<(int, int), (Collider, Collider)> touching = new Dictionary<(int, int), (Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loaded;

        // Exceptions thrown by the scripts; Unity logs them and plays on.
        public static readonly List<string> Errors = new List<string>();

        public static void Reset()
        {
            roots.Clear();
            coroutines.Clear();
            doomed.Clear();
            touching.Clear();
            Errors.Clear();
            loaded = false;
            Time.time = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Input.Finger = false;
            Input.Next();
            Application.targetFrameRate = -1;
            Application.ClearLog();
            PlayerPrefs.DeleteAll();
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
            UnityEngine.Purchasing.UnityPurchasing.SetPaying(false);
        }

        public static void Load()
        {
            loaded = true;
            foreach (Transform r in roots.ToList())
                Activate(r.gameObject);
        }

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Tree(c.gameObject))
                    yield return d;
        }
        public static IEnumerable<GameObject> Objects() => roots.ToList().SelectMany(r => Tree(r.gameObject));

        internal static void Activate(GameObject g)
        {
            if (!loaded)
                return;
            foreach (GameObject o in Tree(g).Where(o => o.activeInHierarchy).ToList())
                foreach (Component c in o.components.ToList())
                    if (o.activeInHierarchy)
                        Wake(c);
        }
        internal static void Wake(Component c)
        {
            if (!loaded || !(c is MonoBehaviour m))
                return;
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            if (m.enabled && m.gameObject.activeInHierarchy)
                Send(m, "OnEnable");
        }

        internal static void Send(MonoBehaviour m, string message, object arg = null)
        {
            if (!methods.TryGetValue((m.GetType(), message), out MethodInfo mi))
                methods[(m.GetType(), message)] = mi = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (mi == null)
                return;
            try
            {
                mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
            }
        }
        static void Fail(Exception e)
        {
            Errors.Add(e.ToString());
            Console.Error.WriteLine(e);
        }

        static bool Live(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;

        public static void Frame()
        {
            // Each frame advances by a fixed step: 1/targetFrameRate, or 1/30 of a second when no
            // rate is set. Unity measures the real time between frames instead.
            Time.unscaledDeltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Time.deltaTime = Time.timeScale * Time.unscaledDeltaTime;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Input.Next();
            List<MonoBehaviour> all = Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour m in all.Where(m => Live(m) && !m.started))
            {
                m.started = true;
                Send(m, "Start");
            }
            foreach (MonoBehaviour m in all.Where(m => Live(m) && m.started))
                Send(m, "Update");
            foreach (Coroutine c in coroutines.ToList())
                Step(c);
            foreach (MonoBehaviour m in all.Where(m => Live(m) && m.started))
                Send(m, "LateUpdate");
            // Overlaps are checked once a frame, after LateUpdate. Unity steps physics on its own
            // fixed timestep, before Update.
            Physics();
            // Destroyed objects get no OnDisable or OnDestroy here, unlike Unity.
            foreach (GameObject g in doomed.Where(g => !g.destroyed))
            {
                foreach (GameObject o in Tree(g).ToList())
                {
                    o.destroyed = true;
                    o.components.ForEach(c => c.destroyed = true);
                }
                (g.transform.parent == null ? roots : g.transform.parent.children).Remove(g.transform);
            }
            doomed.Clear();
        }

        internal static void Step(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
            {
                coroutines.Remove(c);
                return;
            }
            if (Time.frameCount < c.frame || Time.time + 1e-4f < c.until)
                return;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Fail(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            c.frame = Time.frameCount + 1;
            // Only WaitForSeconds delays past the next frame. Any other yielded value resumes next
            // frame, including a nested IEnumerator or Coroutine that Unity would wait on.
            c.until = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        // Box colliders meet when their world bounds overlap; one side needs a Rigidbody.
        static void Physics()
        {
            List<BoxCollider> cols = Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();
            var now = new Dictionary<(int, int), (Collider, Collider)>();
            foreach (BoxCollider a in cols.Where(c => c.GetComponent<Rigidbody>() != null))
                foreach (BoxCollider b in cols)
                    if (a != b && a.Overlaps(b))
                        now[(Math.Min(a.id, b.id), Math.Max(a.id, b.id))] = a.id < b.id ? (a, b) : (b, a);
            // Only OnTriggerEnter, OnTriggerExit and OnCollisionEnter are sent here, while Unity
            // also sends the Stay messages and OnCollisionExit.
            foreach (var p in now.Where(p => !touching.ContainsKey(p.Key)).ToList())
            {
                (Collider a, Collider b) = p.Value;
                if (a.isTrigger || b.isTrigger)
                {
                    Tell(a, "OnTriggerEnter", b);
                    Tell(b, "OnTriggerEnter", a);
                }
                else
                {
                    Tell(a, "OnCollisionEnter", new Collision(b));
                    Tell(b, "OnCollisionEnter", new Collision(a));
                }
            }
            foreach (var p in touching.Where(p => !now.ContainsKey(p.Key)).ToList())
            {
                (Collider a, Collider b) = p.Value;
                if ((a.isTrigger || b.isTrigger) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Tell(a, "OnTriggerExit", b);
                    Tell(b, "OnTriggerExit", a);
                }
            }
            touching.Clear();
            foreach (var p in now)
                touching[p.Key] = p.Value;
        }
        static void Tell(Collider c, string message, object arg)
        {
            foreach (MonoBehaviour m in c.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!m.destroyed)
                    Send(m, message, arg);
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject g)
                doomed.Add(g);
            else if (obj is Component c)
            {
                // A component is removed at once here, while Unity destroys it at the end of the
                // frame.
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        // Copies a whole hierarchy: public and [SerializeField] fields, with references into the
        // copied hierarchy pointed at the copies.
        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map);
            foreach (var p in map.Where(p => p.Key is Component).ToList())
                CopyFields(p.Key, p.Value, map);
            clone.name = source.name + "(Clone)";
            clone.transform.SetParent(parent, false);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (clone.activeInHierarchy)
                Activate(clone);
            return (T)map[original];
        }
        static GameObject CloneTree(GameObject s, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(s.name, s.transform.GetType()) { tag = s.tag, active = s.active };
            map[s] = g;
            map[s.transform] = g.transform;
            foreach (Component c in s.components.Where(c => !(c is Transform)))
                map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in s.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }
        static void CopyFields(object s, object d, Dictionary<object, object> map)
        {
            for (Type t = s.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized)
                        f.SetValue(d, Copy(f.GetValue(s), map));
        }
        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null)
                return null;
            if (map.TryGetValue(v, out object mapped))
                return mapped;
            if (v is Object || v is string || v.GetType().IsValueType)
                return v;
            if (v is Delegate d)
                return d.Target != null && map.TryGetValue(d.Target, out object target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    n.SetValue(Copy(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l)
                    n.Add(Copy(e, map));
                return n;
            }
            // Instances of non-serializable classes are shared with the clone here. Unity does not
            // serialize such fields, so its clone keeps its own value.
            if (!v.GetType().IsSerializable)
                return v;
            object copy = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, map);
            return copy;
        }
    }

    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time, timeScale = 1;
        public static int frameCount;
    }

    public static class Input
    {
        // The player's finger on the screen, put down and lifted by the example's hold and release.
        public static bool Finger;
        static bool was, down, up;

        internal static void Next()
        {
            down = Finger && !was;
            up = !Finger && was;
            was = Finger;
        }
        /// <summary>
        /// Only button 0, the finger, is modelled here; other buttons always read false, unlike
        /// Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, LinuxPlayer = 13 }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Only Windows or Linux is reported here, so on macOS this gives LinuxPlayer where Unity
        /// gives OSXPlayer.
        /// </summary>
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Only logs the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        internal static void Log(string message) => logMessageReceived?.Invoke(message, "", LogType.Log);
        internal static void ClearLog() => logMessageReceived = null;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
            Application.Log(message + "");
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are kept, and they stay in memory until Save writes them to FilePath. Unity
        /// also stores floats and strings, and writes to its own storage.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        // The plain file that Save writes and Load reads; the example sets it.
        public static string FilePath;

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
        public static void Save() => File.WriteAllLines(FilePath, ints.Select(p => p.Key + "=" + p.Value));
        public static void Load()
        {
            ints.Clear();
            if (File.Exists(FilePath))
                foreach (string line in File.ReadAllLines(FilePath))
                    ints[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
        }
    }
}
