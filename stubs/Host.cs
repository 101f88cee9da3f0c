// Stand-in for the Unity player: the scene's life cycle and frame loop (Host, the engine's side, which
// the start drives), Time, Input, Resources, Application, Screen, Cursor, Debug, PlayerPrefs and the
// coroutine waits. A plain replacement so that the game's scripts run as Unity runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<MonoBehaviour> behaviours = new();
        static readonly List<Routine> routines = new();
        static readonly List<(Object obj, float time)> doomed = new();
        static bool loading;

        /// <summary>Set by Application.Quit: the start's loop ends.</summary>
        public static bool Quit;
        /// <summary>Every exception a script threw, as the console printed it.</summary>
        public static readonly List<Exception> Errors = new();
        internal static int FrameCount { get; private set; }

        public static IEnumerable<GameObject> Objects => objects.ToArray();
        public static void AddResource(string folder, Object asset) => Resources.assets.Add((folder, asset));
        public static void Key(KeyCode key, bool pressed) => Input.Set(key, pressed);
        public static void Mouse(Vector3 position) => Input.mousePosition = position;

        /// <summary>Builds a new scene: what is made inside build wakes only once all of it stands.</summary>
        public static void Load(Action build)
        {
            foreach (GameObject g in objects)
                foreach (Object o in g.components.Prepend<Object>(g))
                    o.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            doomed.Clear();
            Resources.assets.Clear();
            Input.Clear();
            Quit = false;
            FrameCount = 0;
            Time.Reset();
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components.ToArray())
                    Wake(c);
        }

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, end-of-frame coroutines, destruction.</summary>
        public static void Frame(float dt)
        {
            FrameCount++;
            Time.Step(dt);
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour m in behaviours.ToArray())
                {
                    if (!m.live || m.started)
                        continue;
                    m.started = any = true;
                    Send(m, "Start");
                }
            }
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (m.live && m.started && m.update != null)
                    Run(m.update);
            RunRoutines(false);
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (m.live && m.started && m.lateUpdate != null)
                    Run(m.lateUpdate);
            RunRoutines(true);
            foreach (var d in doomed.ToArray())
            {
                if (d.time > Time.time)
                    continue;
                doomed.Remove(d);
                Kill(d.obj);
            }
            Input.EndFrame();
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy);

        static Action Message(MonoBehaviour m, string name)
        {
            for (Type t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                    return (Action)Delegate.CreateDelegate(typeof(Action), m, method);
            }
            return null;
        }

        internal static void Send(MonoBehaviour m, string name)
        {
            Action message = Message(m, name);
            if (message != null)
                Run(message);
        }

        static void Run(Action message)
        {
            try
            {
                message();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine(e);
        }

        internal static void Wake(Component c)
        {
            if (loading || !(c is MonoBehaviour m) || m.destroyed || !m.gameObject.activeInHierarchy)
                return;
            if (!m.awoken)
            {
                m.awoken = true;
                m.update = Message(m, "Update");
                m.lateUpdate = Message(m, "LateUpdate");
                Send(m, "Awake");
            }
            if (!m.live && m.gameObject.activeInHierarchy)
            {
                m.live = true;
                Send(m, "OnEnable");
            }
        }

        // Deactivation and destruction stop the script's coroutines too.
        static void Sleep(MonoBehaviour m)
        {
            routines.RemoveAll(r => ReferenceEquals(r.owner, m));
            if (!m.live)
                return;
            m.live = false;
            Send(m, "OnDisable");
        }

        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (loading || was == g.activeInHierarchy)
                return;
            foreach (GameObject o in Tree(g).ToArray())
                foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (was)
                        Sleep(m);
                    else
                        Wake(m);
                }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null))
                doomed.Add((obj, Time.time + t));
        }

        static void Kill(Object o)
        {
            if (o.destroyed)
                return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray())
                    Kill(child.gameObject);
                foreach (Component c in g.components.ToArray())
                    Kill(c);
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour m)
                {
                    Sleep(m);
                    if (m.awoken)
                        Send(m, "OnDestroy");
                    behaviours.Remove(m);
                }
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        // Coroutines

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public object wait;
            public float until;
            public int frame;
        }

        internal static void StartRoutine(MonoBehaviour m, IEnumerator it)
        {
            Routine r = new() { owner = m, it = it };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.it.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.wait = r.it.Current;
            r.frame = FrameCount;
            r.until = r.wait is WaitForSeconds w ? Time.time + w.seconds
                : r.wait is WaitForSecondsRealtime rt ? Time.realtimeSinceStartup + rt.waitTime : 0f;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r))
                    continue;
                bool ready = r.wait switch
                {
                    WaitForEndOfFrame => endOfFrame,
                    WaitForSeconds => !endOfFrame && Time.time >= r.until,
                    WaitForSecondsRealtime => !endOfFrame && Time.realtimeSinceStartup >= r.until,
                    _ => !endOfFrame && r.frame < FrameCount
                };
                if (ready)
                    Step(r);
            }
        }

        internal static IEnumerator InvokeLater(MonoBehaviour m, string method, float time)
        {
            yield return new WaitForSeconds(time);
            Send(m, method);
        }

        // Instantiate

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new();
            GameObject root = Copy(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), typeof(Component), map);
            if (parent)
                root.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation;
            }
            foreach (GameObject g in Tree(root).ToArray())
                foreach (Component c in g.components.ToArray())
                    Wake(c);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            g.tag = source.tag;
            g.self = source.self;
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children)
            {
                GameObject copy = Copy(child.gameObject, map);
                copy.transform.SetParent(g.transform, false);
            }
            return g;
        }

        // Copies what Unity serializes: public or [SerializeField] fields of serializable types.
        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != stop && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray)
                return Serializable(t.GetElementType());
            if (t.IsGenericType)
                return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System";
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                case string:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    IList newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                        newList.Add(CopyValue(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum)
                return value;
            object result = Activator.CreateInstance(type, true);
            CopyFields(value, result, type, null, map);
            return result;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) => waitTime = time;
    }

    public sealed class WaitForEndOfFrame { }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Step(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = time = realtimeSinceStartup = 0f;
        }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new(), down = new(), up = new();

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        internal static void Set(KeyCode key, bool pressed)
        {
            if (pressed ? held.Add(key) : held.Remove(key))
                (pressed ? down : up).Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public static class Resources
    {
        internal static readonly List<(string folder, Object asset)> assets = new();

        public static T[] LoadAll<T>(string path) where T : Object =>
            assets.Where(a => path == "" || a.folder == path || a.folder.StartsWith(path + "/")).Select(a => a.asset).OfType<T>().ToArray();
    }

    public static class Application
    {
        // A Tomo_Data folder beside the exe, so that the game's saves land beside it.
        public static string dataPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tomo_Data").Replace('\\', '/');
        public static void Quit() => Host.Quit = true;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        // Kept in a file beside the exe, so values outlive a run.
        static string File => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, float> Read() => !System.IO.File.Exists(File) ? new()
            : System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture));

        public static float GetFloat(string key, float defaultValue) => Read().TryGetValue(key, out float value) ? value : defaultValue;

        public static void SetFloat(string key, float value)
        {
            Dictionary<string, float> values = Read();
            values[key] = value;
            System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
        }
    }
}
