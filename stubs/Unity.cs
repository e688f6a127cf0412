// Stand-in for the Unity engine, which is not on these machines and is not rebuilt here: only the
// members that the project's files call, and the engine's part in running a scene (Awake then Start,
// Invoke, coroutines, game time that the host steps, scene loads recorded for the host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
    }

    public class Sprite
    {
        public string name;
    }

    public class AudioClip
    {
        public string name;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static readonly System.Random m_Random = new System.Random();
        // The upper bound is excluded, as for Unity's int overload.
        public static int Range(int min, int max)
        {
            return m_Random.Next(min, max);
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        // Game time in seconds; it moves only when the host calls EngineLoop.Step.
        public static float time;
    }

    public static class Application
    {
        // The data folder: PlayerPrefs and the engine's worlds live here.
        public static string persistentDataPath = ".";
    }

    /// <summary>
    /// Values kept in the file PlayerPrefs.txt of the data folder, written on each change so that
    /// they survive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> m_Values;
        static string m_File;

        static Dictionary<string, object> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (file != m_File)
            {
                m_File = file;
                m_Values = new Dictionary<string, object>();
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        // Each line is type, key and value, split by tabs.
                        string[] part = line.Split('\t', 3);
                        m_Values[part[1]] = (part[0] == "i") ? int.Parse(part[2]) : (part[0] == "f") ? float.Parse(part[2], CultureInfo.InvariantCulture) : (object)part[2];
                    }
                }
            }
            return m_Values;
        }

        static void Set(string key, object value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(m_File, m_Values.Select(pair => (pair.Value is int ? "i" : pair.Value is float ? "f" : "s") + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return (Values().TryGetValue(key, out value) && value is T) ? (T)value : defaultValue;
        }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    public class GameObject
    {
        public string name;
        public readonly Transform transform;
        readonly List<Component> m_Components = new List<Component>();
        bool m_Active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineLoop.Objects.Add(this);
        }

        public bool activeSelf { get { return m_Active; } }

        public void SetActive(bool value)
        {
            m_Active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            m_Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return m_Components.OfType<T>().FirstOrDefault();
        }

        public IEnumerable<Component> Components { get { return m_Components; } }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        readonly List<Transform> m_Children = new List<Transform>();
        Transform m_Parent;

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                if (m_Parent != null)
                {
                    m_Parent.m_Children.Remove(this);
                }
                m_Parent = value;
                if (value != null)
                {
                    value.m_Children.Add(this);
                }
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        // Looks among the direct children only, as Unity does for a name without a path.
        public Transform Find(string name)
        {
            return m_Children.Find(child => child.gameObject.name == name);
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            EngineLoop.Schedule(this, methodName, time, () => EngineLoop.Call(this, methodName));
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.Cancel(this, key => key.Equals(methodName));
        }

        // Runs the routine to its first yield at once; it resumes when its WaitForSeconds is over.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                EngineLoop.Schedule(this, routine, (wait == null) ? 0 : wait.seconds, () => StartCoroutine(routine));
            }
        }

        // Stops every coroutine of this behaviour, as Unity does; its Invokes stay.
        public void StopAllCoroutines()
        {
            EngineLoop.Cancel(this, key => key is IEnumerator);
        }
    }

    public class Animator : Behaviour
    {
        // No animation runs on the stand-in.
        public void Play(string stateName) { }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("Sound: " + clip.name);
        }
    }

    /// <summary>
    /// The engine's part in running a scene: the scene's objects, Awake and Start, and what is
    /// pending (Invokes and coroutines) on game time that the host steps.
    /// </summary>
    public static class EngineLoop
    {
        class Pending
        {
            public MonoBehaviour owner;
            public object key;
            public float due;
            public Action run;
        }

        public static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Pending> m_Pending = new List<Pending>();

        // Awake on every behaviour of the scene, then Start on each.
        public static void Run()
        {
            Send("Awake");
            Send("Start");
        }

        // Drops the scene's objects and all that is pending, as loading another scene does.
        public static void Clear()
        {
            Objects.Clear();
            m_Pending.Clear();
        }

        // Sends a message such as OnApplicationPause to every behaviour that has that method.
        public static void Send(string methodName, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Objects.SelectMany(o => o.Components).OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, methodName, args);
            }
        }

        internal static void Call(MonoBehaviour behaviour, string methodName, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        internal static void Schedule(MonoBehaviour owner, object key, float delay, Action run)
        {
            m_Pending.Add(new Pending { owner = owner, key = key, due = Time.time + delay, run = run });
        }

        internal static void Cancel(MonoBehaviour owner, Predicate<object> match)
        {
            m_Pending.RemoveAll(p => p.owner == owner && match(p.key));
        }

        // Lets game time run for the given seconds, running what falls due in order of time.
        public static void Step(float seconds)
        {
            float end = Time.time + seconds;
            while (true)
            {
                Pending next = null;
                foreach (Pending p in m_Pending)
                {
                    if (p.due <= end && (next == null || p.due < next.due))
                    {
                        next = p;
                    }
                }
                if (next == null)
                {
                    break;
                }
                m_Pending.Remove(next);
                Time.time = next.due;
                next.run();
            }
            Time.time = end;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Slider : Behaviour
    {
        public float minValue = 0;
        public float maxValue = 1;
        float m_Value;
        public float value
        {
            get { return m_Value; }
            set { m_Value = Math.Clamp(value, minValue, maxValue); }
        }
    }

    public class Scrollbar : Behaviour
    {
        float m_Value;
        public float value
        {
            get { return m_Value; }
            set { m_Value = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class ScrollRect : Behaviour
    {
        public Scrollbar verticalScrollbar;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene asked for ("0" for build index 0), left for the host to load.
        public static string sceneToLoad;

        public static void LoadScene(int sceneBuildIndex)
        {
            sceneToLoad = sceneBuildIndex.ToString();
        }

        public static void LoadScene(string sceneName)
        {
            sceneToLoad = sceneName;
        }
    }
}
