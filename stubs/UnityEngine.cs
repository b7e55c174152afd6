// Stand-in for the Unity engine: only the members that the scripts, the example and the tests call.
// There is no frame loop: messages and Invoke run at once, found by name as Unity finds them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Only a GameObject can be passed here: a component throws InvalidCastException, whereas
        /// Unity keeps the component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        static readonly List<GameObject> sceneObjects = new List<GameObject>();

        readonly List<Component> components = new List<Component>();
        internal bool kept;

        public string name;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            sceneObjects.Add(this);
        }

        public static GameObject Find(string name)
        {
            // Only the object's own active flag is checked here; Unity's Find also skips objects
            // under an inactive parent.
            return sceneObjects.Find(o => o.activeSelf && o.name == name);
        }

        // LoadScene drops the old scene's objects, but those kept by DontDestroyOnLoad.
        internal static void UnloadScene()
        {
            sceneObjects.RemoveAll(o => !o.kept);
        }

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                foreach (Component component in components.ToArray())
                {
                    component.Send(value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            component.Send("Awake");
            if (activeSelf)
            {
                component.Send("OnEnable");
                component.Send("Start");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // Calls the message's method by its name, private ones too, where the script has it.
        internal void Send(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, null);
        }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        {
            Send(methodName);
        }
    }

    public class Transform
    {
        readonly List<Transform> children = new List<Transform>();

        public GameObject gameObject { get; internal set; }
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            // The old parent keeps this transform among its children here, unlike Unity, which
            // moves it. A null parent throws here, while Unity detaches the transform.
            parent = newParent;
            newParent.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static int GetInt(string key)
        {
            ints.TryGetValue(key, out int value);
            return value;
        }

        public static void Save()
        {
        }
    }

    public static class Application
    {
        /// <summary>
        /// This can be set here so tests can change it; in Unity, productName is read-only and
        /// comes from the player settings.
        /// </summary>
        public static string productName = "Coin Shop";
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static string activeSceneName = string.Empty;

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeSceneName };
        }

        public static void LoadScene(string sceneName)
        {
            GameObject.UnloadScene();
            activeSceneName = sceneName;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}
