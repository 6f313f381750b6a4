// Stand-in for the Unity engine (UnityEngine), which is not on this machine and no registry serves.
// It holds only the members that the scripts in src/ call, with the behaviour they rely on, and Engine,
// the host's side: the example and the tests run frames, press keys and start afresh through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object target)
        {
            // Here the object and its children are removed at once and a component passed in is
            // ignored. Unity instead destroys later in the same frame and also accepts a
            // component.
            if (target is GameObject gameObject) Engine.Remove(gameObject);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject gameObject) gameObject.keptOnLoad = true;
        }

        public static GameObject Instantiate(GameObject original) => original.Copy(original.name + "(Clone)", null);

        public static T FindObjectOfType<T>() where T : Object => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// Unlike Unity, no Awake or OnEnable runs here, and SetActive sends no OnEnable or
        /// OnDisable. Frame calls only Start and Update.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        // Inactive objects are searched too: the scripts write to cells that they have just hidden.
        public T GetComponentInChildren<T>() => Tree(true).SelectMany(o => o.GetComponents<T>()).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => Tree(false).SelectMany(o => o.GetComponents<T>()).ToArray();

        internal IEnumerable<GameObject> Tree(bool withInactive)
        {
            if (!withInactive && !activeInHierarchy) return Enumerable.Empty<GameObject>();
            return transform.children.SelectMany(child => child.gameObject.Tree(withInactive)).Prepend(this);
        }

        internal GameObject Copy(string copyName, Transform parent)
        {
            GameObject copy = new GameObject(copyName) { activeSelf = activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => !(c is Transform))) copy.components.Add(component.CopyTo(copy));
            foreach (Transform child in transform.children.ToList()) child.gameObject.Copy(child.name, copy.transform);
            return copy;
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

        // As in Unity, the routine runs at once up to its first yield.
        public void StartCoroutine(IEnumerator routine)
        {
            if (Engine.Advance(routine)) Engine.coroutines.Add((this, routine));
        }
    }

    /// <summary>The host's side of the engine: frames, keys, and a fresh start.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        internal static double time;
        internal static KeyCode? pressed;

        /// <summary>The key reads as pressed for the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed = key;

        /// <summary>One frame: Start for new behaviours, Update, due Invokes, then coroutines.</summary>
        public static void Frame(float deltaTime)
        {
            time += deltaTime;
            List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (MonoBehaviour behaviour in live)
            {
                if (behaviour != null && started.Add(behaviour)) Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in live)
            {
                if (behaviour != null) Call(behaviour, "Update");
            }
            foreach (var due in invokes.Where(i => i.at <= time).ToList())
            {
                invokes.Remove(due);
                if (due.owner != null) Call(due.owner, due.method);
            }
            // Unlike Unity, a coroutine keeps running while its object is inactive and stops only
            // once its owner is destroyed. Any yielded value other than an unfinished WWW resumes
            // on the next frame.
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.routine.Current is WWW www && !www.isDone && coroutine.owner != null) continue;
                if (coroutine.owner == null || !Advance(coroutine.routine)) coroutines.Remove(coroutine);
            }
            pressed = null;
        }

        /// <summary>Destroys every object and forgets pending calls, as a new start of the program.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Remove);
            invokes.Clear();
            coroutines.Clear();
            started.Clear();
            time = 0;
            pressed = null;
            Application.quitRequested = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        internal static void Remove(GameObject gameObject)
        {
            gameObject.transform.SetParent(null);
            foreach (GameObject o in gameObject.Tree(true).ToList())
            {
                o.MarkDestroyed();
                objects.Remove(o);
            }
        }

        internal static bool Advance(IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            try
            {
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }

    public static class Application
    {
        /// <summary>Set by the host: the scenes in build order, and what builds one when it loads.</summary>
        public static string[] scenes = new string[0];
        public static Action<string> buildScene = name => { };
        /// <summary>Read by the host: Quit was called.</summary>
        public static bool quitRequested;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int loadedLevel { get; private set; }

        public static void LoadLevel(string name)
        {
            // Old roots are removed and the new scene is built during this call, while Unity loads
            // it on the next frame.
            Engine.objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToList().ForEach(Engine.Remove);
            loadedLevel = Array.IndexOf(scenes, name);
            buildScene(name);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            // Only sets a flag that the host reads, while Unity closes the player.
            quitRequested = true;
        }

        /// <summary>
        /// Prints the address instead of opening it, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.pressed == key;
    }

    /// <summary>Kept in the file that PLAYERPREFS_FILE names (playerprefs.json by default), so the next start sees them.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unlike Unity, which keeps values in memory until a save or quit, every Set here rewrites
        /// this JSON file at once.
        /// </summary>
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";

        static Dictionary<string, string> Load() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        static void Save(string key, string value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }

        public static int GetInt(string key) => Load().TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : 0;

        public static void SetInt(string key, int value) => Save(key, value.ToString());

        public static string GetString(string key, string defaultValue) => Load().TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value) => Save(key, value);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Set by the host: the asset that Load gives under that name; a GameObject leaves the scene.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject gameObject) gameObject.Tree(true).ToList().ForEach(o => Engine.objects.Remove(o));
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }

    public static class Random
    {
        static readonly System.Random dice = new System.Random();

        public static int Range(int min, int max) => dice.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine(message);

        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
    }

    public struct Vector3
    {
        public float x, y, z;

        public static Vector3 one => new Vector3 { x = 1, y = 1, z = 1 };
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Prints the clip's name instead of playing sound.
        /// </summary>
        public void Play() => Console.WriteLine(name + " plays " + clip?.name);

        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine(name + " plays " + oneShot?.name);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>A real HTTP GET; the system proxy setting (http_proxy) is honoured.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task request;

        public WWW(string url)
        {
            this.url = url;
            request = Get();
        }

        public string url { get; }
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public bool isDone => request.IsCompleted;

        async Task Get()
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(url);
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
