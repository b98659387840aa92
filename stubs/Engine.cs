// Stand-in for the Unity engine's runtime (not Unity's code): the frame loop, messages, scenes,
// time, input and logging that the game's scripts use, and the few calls the console host makes
// (Engine: build list, load, step a frame, press the pointer).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's side of the engine.</summary>
    public static class Engine
    {
        /// <summary>The build list: scene names by build index, each built in code by the host.</summary>
        public static List<KeyValuePair<string, Action>> BuildList = new List<KeyValuePair<string, Action>>();
        /// <summary>Called at the end of a frame right before a scene is replaced.</summary>
        public static Action BeforeLoad;
        public static bool Quitting;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        static readonly List<KeyValuePair<Object, int>> doomed = new List<KeyValuePair<Object, int>>();
        static int frame;
        internal static string activeScene = "";
        internal static bool unloading;
        static int pendingLoad = -1;
        internal static AsyncOperation pendingAsync;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Ends every object, prefabs and kept ones too, and loads the scene at once.</summary>
        public static void Start(int buildIndex)
        {
            foreach (GameObject go in objects)
                foreach (Object o in go.components.Prepend<Object>(go))
                    o.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            Physics.touching.Clear();
            Input.held = Input.down = Quitting = false;
            BaseVRDevice.GetDevice().backButtonPressed = false;
            frame = 0;
            pendingLoad = buildIndex;
            Load();
        }

        /// <summary>Sets the left mouse button and the pointer for the next frames.</summary>
        public static void Pointer(bool held, Vector3 position)
        {
            Input.down = held && !Input.held;
            Input.held = held;
            Input.mousePosition = position;
        }

        /// <summary>
        /// One frame: Awake for what became active, Start, physics and navigation, Update,
        /// coroutines, then the destructions and the scene load that are due.
        /// </summary>
        public static void Step()
        {
            WakeAll();
            MonoBehaviour[] scripts = Scripts().ToArray();
            foreach (MonoBehaviour b in scripts.Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            Physics.Step();
            foreach (MonoBehaviour b in scripts)
                if (!b.destroyed && b.gameObject.activeInHierarchy) Send(b, "Update");
            foreach (var c in coroutines.ToArray())
                if (c.Key.destroyed || !c.Key.gameObject.activeInHierarchy || !c.Value.MoveNext())
                    coroutines.Remove(c);
            foreach (var d in doomed.Where(d => d.Value <= frame).ToArray())
            {
                doomed.Remove(d);
                End(d.Key);
            }
            objects.RemoveAll(go => go.destroyed);
            Input.down = false;
            frame++;
            Load();
        }

        static void Load()
        {
            if (pendingLoad < 0) return;
            if (BeforeLoad != null && objects.Count > 0) BeforeLoad();
            unloading = true;
            foreach (GameObject go in objects.Where(go => !go.Root.kept && !go.Root.isPrefab && go.transform.parent == null).ToArray())
                End(go);
            unloading = false;
            objects.RemoveAll(go => go.destroyed);
            var scene = BuildList[pendingLoad];
            pendingLoad = -1;
            activeScene = scene.Key;
            scene.Value();
            WakeAll();
            if (pendingAsync != null) pendingAsync.isDone = true;
            pendingAsync = null;
        }

        internal static void LoadScene(int buildIndex) { pendingLoad = buildIndex; }

        /// <summary>Marks the hierarchy's root as a prefab: outside every scene, never woken.</summary>
        public static void Prefab(GameObject go) { go.Root.isPrefab = true; }

        /// <summary>Active objects in play (not prefabs), in the order they were made.</summary>
        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(go => !go.destroyed && !go.Root.isPrefab && go.activeInHierarchy);
        }

        static IEnumerable<MonoBehaviour> Scripts()
        {
            return Live().SelectMany(go => go.components.OfType<MonoBehaviour>());
        }

        static void WakeAll()
        {
            foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToArray())
                Wake(go);
        }

        /// <summary>Awake, once, for every script of an active hierarchy in play.</summary>
        internal static void Wake(GameObject go)
        {
            if (go.destroyed || go.Root.isPrefab || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                if (!b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            foreach (Transform child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        internal static void SendToObject(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                if (b.started && !b.destroyed) Send(b, message, argument);
        }

        /// <summary>Calls the message's method by name, private or not, as Unity does.</summary>
        static void Send(MonoBehaviour b, string message, object argument = null)
        {
            string key = b.GetType().FullName + "." + message;
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static GameObject GameObjectOf(Object obj)
        {
            return obj as GameObject ?? ((Component)obj).gameObject;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null))
                doomed.Add(new KeyValuePair<Object, int>(obj, frame + (int)Math.Round(t / Time.deltaTime)));
        }

        /// <summary>Destroys now: a component alone, or an object with its children.</summary>
        static void End(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (!(obj is GameObject go))
            {
                var c = (Component)obj;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                return;
            }
            foreach (Transform child in go.transform.children)
                End(child.gameObject);
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
                if (b.awoken) Send(b, "OnDestroy");
            foreach (Component c in go.components)
                c.destroyed = true;
        }
    }

    public static class Time
    {
        /// <summary>Fixed: 60 frames a second.</summary>
        public static readonly float deltaTime = 1f / 60f;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "minecart")).FullName;
        /// <summary>Ends the host's loop.</summary>
        public static void Quit() { Engine.Quitting = true; }
    }

    public static class SystemInfo
    {
        /// <summary>False, as in the editor on a desktop; a test may set it.</summary>
        public static bool supportsGyroscope;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude = Quaternion.identity;
    }

    public static class Input
    {
        internal static bool held, down;
        public static Vector3 mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        public static readonly Gyroscope gyro = new Gyroscope();

        /// <summary>Only the left button, 0: true on the frame it is pressed.</summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        /// <summary>False while the scene is being replaced.</summary>
        public bool isLoaded;
    }

    public static class SceneManager
    {
        /// <summary>Replaces the scene at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
            return Engine.pendingAsync = Engine.pendingAsync ?? new AsyncOperation();
        }

        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene, isLoaded = !Engine.unloading }; }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Stand-in: the scripts name this namespace and use none of it.</summary>
    public class EventSystem { }
}
