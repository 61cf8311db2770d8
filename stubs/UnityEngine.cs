// Stand-in for the Unity engine (UnityEngine), which can't be had here: the members the game's scripts call,
// and Host, the engine's own loop, which loads scenes, runs frames and delivers triggers to the scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only queues the object. Host.Step removes queued GameObjects and their children at frame
        /// end without sending OnDestroy, and never removes a queued component, unlike Unity.
        /// </summary>
        public static void Destroy(Object obj) => Host.destroyed.Add(obj);

        /// <summary>
        /// Searches only enabled scripts on active objects, so a type such as Rigidbody always
        /// gives null here, whereas Unity searches every active loaded object of that type.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object => Host.Scripts().OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Host.objects.Add(this);
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components.Where(type => type != typeof(RectTransform)))
                AddComponent(type);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; Unity would also send OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Matches the name only; Unity also accepts a path such as Parent/Child.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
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
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Host.timers.Add((this, methodName, Host.clock + time, repeatRate));

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        Vector3 ownPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Quaternion rotation;

        /// <summary>
        /// Stored as given; unlike Unity's world position, it does not follow a parent's movement.
        /// </summary>
        public virtual Vector3 position { get => ownPosition; set => ownPosition = value; }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;

        /// <summary>
        /// Only the getter is overridden, so assigning position on a RectTransform does not change
        /// what this getter returns, unlike Unity.
        /// </summary>
        public override Vector3 position
        {
            get
            {
                Vector3 origin = parent == null ? new Vector3() : parent.position;
                return new Vector3(origin.x + anchoredPosition.x, origin.y + anchoredPosition.y, origin.z);
            }
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);

        public static float Min(params float[] values) => values.Min();

        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static bool HasKey(string key) => ints.ContainsKey(key);

        /// <summary>
        /// Writes nothing; values live in memory for this process only, whereas Unity keeps them on
        /// disk.
        /// </summary>
        public static void Save()
        {
        }

        public static void DeleteAll() => ints.Clear();
    }

    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime => Host.frame * timeScale;
    }

    public static class Application
    {
        public static int loadedLevel => Host.index;

        public static void LoadLevel(string name) => Host.pending = name;

        public static void LoadLevel(int index) => Host.pending = Host.names[index];

        public static void Quit()
        {
            Host.quit = true;
            Console.WriteLine("application quits");
        }

        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.key == key;

        /// <summary>
        /// Same as GetKey here: both are true only in the frame Host.Step was given that key,
        /// whereas Unity's GetKey stays true while the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Host.key == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
    }

    public class AudioSource : Behaviour
    {
        public void Play()
        {
        }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider : Component
    {
    }

    // The engine's loop: the scenes in build order, the loaded scene's objects, frames, timers and triggers.
    // Unity calls a script's private Awake, Start, Update and OnTrigger methods by name; so does Send.
    public static class Host
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<string> names = new List<string>();
        static readonly List<Action> builders = new List<Action>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        internal static readonly List<Object> destroyed = new List<Object>();
        internal static readonly List<(MonoBehaviour owner, string method, float due, float rate)> timers = new List<(MonoBehaviour, string, float, float)>();
        internal static int index;
        internal static string pending;
        internal static float frame, clock;
        internal static KeyCode? key;
        public static bool quit;

        public static string scene => names[index];

        public static void AddScene(string name, Action build)
        {
            names.Add(name);
            builders.Add(build);
        }

        public static void Load(string name)
        {
            pending = null;
            int found = names.IndexOf(name);
            if (found < 0)
            {
                Console.WriteLine("no scene named " + name);
                return;
            }
            index = found;
            foreach (MonoBehaviour script in started)
                Send(script, "OnDestroy");
            objects.Clear();
            started.Clear();
            timers.Clear();
            clock = 0;
            builders[index]();
            foreach (MonoBehaviour script in Scripts())
                Send(script, "Awake");
            StartScripts();
            RunTimers();
        }

        // One frame of the given time: Start where due, Update, timers, then destroys and a load asked for in it.
        public static void Step(float seconds, KeyCode? down = null)
        {
            frame = seconds;
            key = down;
            clock += Time.deltaTime;
            StartScripts();
            foreach (MonoBehaviour script in Scripts())
                Send(script, "Update");
            RunTimers();
            foreach (GameObject gameObject in destroyed.OfType<GameObject>())
                Remove(gameObject);
            destroyed.Clear();
            key = null;
            if (pending != null)
                Load(pending);
        }

        public static void Trigger(GameObject trigger, GameObject other, string message)
        {
            foreach (MonoBehaviour script in trigger.components.OfType<MonoBehaviour>())
                Send(script, message, other.GetComponent<Collider>());
        }

        public static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(s => s.enabled).ToList();

        // Calls the script's method, public or not, where it has one; an exception is printed, as Unity's console does.
        public static void Send(object script, string method, params object[] args)
        {
            try
            {
                script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
            }
            catch (Exception e)
            {
                Console.WriteLine((e.InnerException ?? e).ToString());
            }
        }

        static void StartScripts()
        {
            foreach (MonoBehaviour script in Scripts())
                if (started.Add(script))
                    Send(script, "Start");
        }

        static void RunTimers()
        {
            for (int i = 0; i < timers.Count; i++)
                while (timers[i].due <= clock)
                {
                    var timer = timers[i];
                    timers[i] = (timer.owner, timer.method, timer.due + timer.rate, timer.rate);
                    Send(timer.owner, timer.method);
                }
        }

        static void Remove(GameObject gameObject)
        {
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
                Remove(child.gameObject);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;

        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
