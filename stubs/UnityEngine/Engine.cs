// Stand-in for the Unity engine (UnityEngine): the player loop, scenes, resources, time, logging,
// PlayerPrefs and the application. Engine is the one part Unity doesn't have: the host's calls to
// build scenes, register prefabs and run a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour m_owner;
            public IEnumerator m_routine;
            public int m_frame;
            public float m_wakeAt;
        }

        static List<GameObject> s_roots = new List<GameObject>();
        static List<Object> s_toDestroy = new List<Object>();
        static List<Routine> s_routines = new List<Routine>();
        static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
        static Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();
        static string s_nextScene;
        static LoadSceneMode s_nextMode;
        static int s_building;
        static int s_frame;

        // What Debug wrote, and whether Application.Quit was called.
        public static readonly List<string> log = new List<string>();
        public static bool hasQuit;

        public static void RegisterScene(string name, Action build)
        {
            s_scenes[name] = build;
        }

        // Takes the object out of the scene, as a prefab asset; a resource path makes
        // Resources.Load find it.
        public static GameObject Prefab(GameObject go, string resourcePath = null)
        {
            RemoveRoot(go);
            go.m_asset = true;
            if (resourcePath != null)
            {
                s_resources[resourcePath] = go;
            }
            return go;
        }

        // Builds objects with no messages sent until the whole batch exists, as a scene loads.
        public static void Build(Action build)
        {
            s_building++;
            try
            {
                build();
            }
            finally
            {
                s_building--;
            }
            foreach (GameObject root in s_roots.ToArray())
            {
                Refresh(root);
            }
        }

        /// <summary>
        /// Unity also sends LateUpdate and FixedUpdate every frame, but this loop sends only Start
        /// and Update, so those methods never run here.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            s_frame++;

            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject root in s_roots.ToArray())
            {
                Walk(root, go => { foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) live.Add(b); });
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.m_onEnabled && !b.m_started)
                {
                    b.m_started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.m_onEnabled && b.m_started)
                {
                    Send(b, "Update");
                }
            }
            foreach (Routine r in s_routines.ToArray())
            {
                if (!r.m_owner || !r.m_owner.gameObject.activeInHierarchy)
                {
                    s_routines.Remove(r);
                }
                else if (r.m_frame < s_frame && Time.time >= r.m_wakeAt)
                {
                    Step(r);
                }
            }

            foreach (Object o in s_toDestroy.ToArray())
            {
                DestroyNow(o);
            }
            s_toDestroy.Clear();

            if (s_nextScene != null)
            {
                string scene = s_nextScene;
                s_nextScene = null;
                if (s_nextMode == LoadSceneMode.Single)
                {
                    foreach (GameObject root in s_roots.ToArray())
                    {
                        if (!root.m_keep)
                        {
                            DestroyNow(root);
                        }
                    }
                }
                Build(s_scenes[scene]);
            }
        }

        // Destroys every object, forgets scenes, prefabs, coroutines, the log and time.
        public static void Reset()
        {
            foreach (GameObject root in s_roots.ToArray())
            {
                DestroyNow(root);
            }
            s_roots.Clear();
            s_toDestroy.Clear();
            s_routines.Clear();
            s_scenes.Clear();
            s_resources.Clear();
            s_nextScene = null;
            log.Clear();
            hasQuit = false;
            Time.time = 0;
            PlayerPrefs.s_path = null;
        }

        internal static void LoadScene(string name, LoadSceneMode mode)
        {
            s_nextScene = name;
            s_nextMode = mode;
        }

        internal static Object LoadResource(string path)
        {
            Object o;
            if (s_resources.TryGetValue(path, out o))
            {
                return o;
            }
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            foreach (string file in Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0])
            {
                // Every matching file becomes a TextAsset that holds the file's text, whereas
                // Unity loads an image or other asset as its own type.
                TextAsset asset = new TextAsset(File.ReadAllText(file));
                asset.name = Path.GetFileName(path);
                return asset;
            }
            return null;
        }

        /// <summary>
        /// Unity's player closes after OnApplicationQuit and writes PlayerPrefs to disk, but this
        /// only sets hasQuit: the program goes on running, and PlayerPrefs stay unsaved until Save
        /// is called.
        /// </summary>
        internal static void Quit()
        {
            foreach (GameObject root in s_roots.ToArray())
            {
                Walk(root, go => { foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) if (b.m_awoken) Send(b, "OnApplicationQuit"); });
            }
            hasQuit = true;
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go.m_asset && !s_roots.Contains(go))
            {
                s_roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_roots.Remove(go);
        }

        internal static void Walk(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Walk(child.gameObject, action);
            }
        }

        internal static GameObject FindActive(string name)
        {
            GameObject found = null;
            foreach (GameObject root in s_roots.ToArray())
            {
                Walk(root, go => { if (found == null && go.name == name && !go.m_destroyed && go.activeInHierarchy) found = go; });
            }
            return found;
        }

        // Sends Awake, OnEnable and OnDisable as the objects' active and enabled states now ask.
        internal static void Refresh(GameObject go)
        {
            if (s_building > 0 || go.transform.root.gameObject.m_asset || go.m_destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                if (active && !b.m_awoken)
                {
                    b.m_awoken = true;
                    Send(b, "Awake");
                }
                bool on = active && b.enabled && !b.m_destroyed && go.activeInHierarchy;
                if (on && !b.m_onEnabled)
                {
                    b.m_onEnabled = true;
                    Send(b, "OnEnable");
                }
                else if (!on && b.m_onEnabled)
                {
                    b.m_onEnabled = false;
                    Send(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        /// <summary>
        /// Only a method with no parameters is found, and its return value is dropped, so a Start
        /// written as an IEnumerator, which Unity runs as a coroutine, runs none of its body here.
        /// </summary>
        static void Send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            string key = type.FullName + "." + message;
            MethodInfo method;
            if (!s_messages.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_messages[key] = method;
            }
            if (method != null)
            {
                try
                {
                    method.Invoke(b, null);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj && !s_toDestroy.Contains(obj))
            {
                s_toDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                EndComponent(c);
                c.gameObject.m_components.Remove(c);
                return;
            }
            Walk(go, g => { foreach (Component c in g.m_components.ToArray()) EndComponent(c); g.m_destroyed = true; });
            if (go.transform.m_parent != null)
            {
                go.transform.m_parent.m_children.Remove(go.transform);
            }
            RemoveRoot(go);
        }

        static void EndComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.m_onEnabled)
            {
                b.m_onEnabled = false;
                Send(b, "OnDisable");
            }
            if (b != null && b.m_awoken)
            {
                Send(b, "OnDestroy");
            }
            c.m_destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine();
            r.m_owner = owner;
            r.m_routine = routine;
            s_routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            if (!r.m_routine.MoveNext())
            {
                s_routines.Remove(r);
                return;
            }
            // Only WaitForSeconds delays a routine; any other yielded value, including a Coroutine
            // that Unity would wait for, resumes it on the next frame.
            WaitForSeconds wait = r.m_routine.Current as WaitForSeconds;
            r.m_frame = s_frame;
            r.m_wakeAt = wait == null ? 0 : Time.time + wait.m_seconds;
        }

        // Copies the hierarchy and its components; references inside the copy point at the copies.
        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            s_building++;
            try
            {
                copy = CopyTree(original, map);
                copy.name = original.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                copy.transform.SetParent(parent);
            }
            finally
            {
                s_building--;
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            Refresh(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, src.transform is RectTransform);
            dst.m_active = src.m_active;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.m_components)
            {
                if (c != src.transform && !c.m_destroyed)
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType());
                    n.m_gameObject = dst;
                    dst.m_components.Add(n);
                    map[c] = n;
                }
            }
            foreach (Transform child in src.transform.m_children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.m_parent = dst.transform;
                dst.transform.m_children.Add(childCopy.transform);
            }
            return dst;
        }

        // Engine components copy all their state, scripts their public and [SerializeField] fields.
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    f.SetValue(dst, MapValue(f.GetValue(src), map));
                }
            }
            if (src is Behaviour)
            {
                ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
            }
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (!ReferenceEquals(o, null))
            {
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(MapValue(copy.GetValue(i), map), i);
                }
                return copy;
            }
            return value;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        // Host-registered prefabs, else a text asset from the Resources folder beside the program.
        public static Object Load(string path)
        {
            return Engine.LoadResource(path);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Engine.LoadResource(path);
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        // Assets are plain objects here; the next Load reads them again.
        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// This is always false here; Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Engine.log.Add(message == null ? "Null" : message.ToString());
        }

        /// <summary>
        /// Warnings and errors go into the same log as plain messages, with nothing to tell them
        /// apart as Unity's console does.
        /// </summary>
        public static void LogWarning(object message)
        {
            Log(message);
        }

        public static void LogError(object message)
        {
            Log(message);
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer,
        OSXPlayer,
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public enum SystemLanguage
    {
        ChineseSimplified,
        Dutch,
        English,
        French,
        German,
        Hungarian,
        Italian,
        Japanese,
        Korean,
        Polish,
        Portuguese,
        Russian,
        Spanish,
        Swedish,
        Turkish,
        Ukrainian,
        Unknown
    }

    public static class Application
    {
        // The host sets the data folder and, for a phone, the platform.
        public static string persistentDataPath { get; set; }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static void Quit()
        {
            Engine.Quit();
        }
    }

    // Kept in a file under Application.persistentDataPath, written by Save.
    public static class PlayerPrefs
    {
        internal static string s_path;
        static Dictionary<string, string> s_values = new Dictionary<string, string>();

        static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (s_path != path)
                {
                    s_path = path;
                    s_values.Clear();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            string[] kv = line.Split('\t');
                            s_values[kv[0]] = kv[1];
                        }
                    }
                }
                return s_values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v;
            return Values.TryGetValue(key, out v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in Values)
            {
                lines.Add(kv.Key + "\t" + kv.Value);
            }
            File.WriteAllLines(s_path, lines);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        // Acts at the end of the frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.LoadScene(sceneName, mode);
        }
    }
}
