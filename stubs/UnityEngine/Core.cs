// Stand-in for the Unity engine: game objects, components, the frame loop, time, input and scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's side of the engine: the loaded scene and one call a frame.
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static string scene;
        // builds the scene of the given name
        public static Action<string> build;
        internal static string next;

        public static void Load(string name)
        {
            objects.Clear();
            Physics2D.contacts.Clear();
            scene = name;
            build(name);
        }

        public static void Frame(params KeyCode[] keys)
        {
            Input.before = Input.held;
            Input.held = keys;
            // Awake waits for the next frame here, while Unity calls it as soon as the component
            // is added to an active object.
            Each("Awake");
            Each("Start");
            // FixedUpdate runs exactly once a frame here; Unity may run it zero or several times.
            Each("FixedUpdate");
            Physics2D.Step();
            Each("Update");
            Time.fixedTime += Time.deltaTime;
            if (next != null)
            {
                string name = next;
                next = null;
                Load(name);
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour script in Active<MonoBehaviour>().ToList())
            {
                if (!script.gameObject.activeInHierarchy || (message == "Awake" ? script.awoken : !script.enabled || message == "Start" && script.started))
                {
                    continue;
                }
                script.awoken = true;
                script.started |= message == "Start";
                Call(script, message, null);
            }
        }

        internal static IEnumerable<T> Active<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
        }

        // calls the named method, private or not, as the engine does
        internal static void Call(MonoBehaviour script, string message, object argument)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new[] { argument }, null);
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag: unlike Unity, no OnEnable or OnDisable message is sent.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children are included here, while Unity's default skips them.
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    // Position only: a child keeps its offset from its parent.
    public class Transform : Component
    {
        private Transform parentTransform;
        private Vector3 localPosition;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 keep = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keep;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 for every frame; in Unity it is the measured time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedTime { get; internal set; }
    }

    public enum KeyCode
    {
        None, Space, UpArrow, RightArrow, LeftArrow
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public Vector2 rawPosition;
        public TouchPhase phase;
    }

    // The host sets the held keys (through Engine.Frame) and the touches of each frame.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        internal static KeyCode[] held = new KeyCode[0], before = new KeyCode[0];

        public static bool anyKeyDown => held.Any(k => !before.Contains(k));

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKey(key) && !before.Contains(key);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // the scene is swapped at the end of the frame
        public static void LoadScene(string sceneName)
        {
            Engine.next = sceneName;
        }
    }
}
