// A plain stand-in for the Unity engine: its frame loop and scene loading, which the host (the
// example) drives, with the engine's log, quit, scene and inspector calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static string sceneToLoad;
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void AddScene(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        /// <summary>
        /// An object outside the scene, as a prefab is: never updated, never found by tag.
        /// </summary>
        public static GameObject Asset(string name)
        {
            var asset = new GameObject(name);
            scene.Remove(asset);
            return asset;
        }

        /// <summary>
        /// One frame: Start where it has not run, the host's input, Update, the destroys, then a scene load.
        /// </summary>
        public static void Frame(Action input = null)
        {
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            input?.Invoke();
            foreach (var behaviour in Behaviours())
            {
                behaviour.Call("Update");
            }
            scene.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (sceneToLoad != null)
            {
                scene.Clear();
                builders[sceneToLoad]();
                sceneToLoad = null;
                foreach (var loaded in scene.ToList())
                {
                    loaded.SendMessage("Awake");
                }
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Object.FindObjectsOfType<MonoBehaviour>().ToList();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }
    }
}
