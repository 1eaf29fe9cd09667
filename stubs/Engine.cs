/*
 * Stand-in of the Unity engine's player loop, no Unity member: it holds the loaded objects, sends
 * the scripts' messages (Awake, Start, Update, OnApplicationQuit, OnDisable) by name
 * as Unity does, loads the scenes that the host registers and runs the frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static string activeScene = "";
        internal static string sceneToLoad;
        internal static bool quitRequested;
        public static bool hasQuit { get; private set; }

        public static void Reset()
        {
            roots.Clear();
            scenes.Clear();
            activeScene = "";
            sceneToLoad = null;
            quitRequested = hasQuit = false;
            Input.down.Clear();
            SceneManager.Reset();
            LeanTween.cancelAll();
        }

        public static IEnumerable<GameObject> Hierarchy(GameObject gameObject)
        {
            return new[] { gameObject }.Concat(gameObject.transform.children.SelectMany(c => Hierarchy(c.gameObject)));
        }

        // The scene's objects, then those kept by DontDestroyOnLoad, each in hierarchy order.
        public static IEnumerable<GameObject> AllObjects()
        {
            return roots.Where(r => !r.persistent).Concat(roots.Where(r => r.persistent)).SelectMany(Hierarchy).ToList();
        }

        internal static void Awaken(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        public static void Send(Component component, string message)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                method?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs what a script throws and goes on with the frame.
                Console.Error.WriteLine(e.InnerException);
            }
        }

        static List<MonoBehaviour> Running()
        {
            return AllObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        // One frame of deltaTime seconds; true when it loaded a scene.
        public static bool Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> running = Running();
            foreach (MonoBehaviour behaviour in running.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in running)
                Send(behaviour, "Update");
            LeanTween.update();
            Input.down.Clear();
            if (quitRequested && !hasQuit)
                Quit();
            if (sceneToLoad == null || hasQuit)
                return false;
            roots.RemoveAll(r => !r.persistent);
            activeScene = sceneToLoad;
            sceneToLoad = null;
            scenes[activeScene]();
            SceneManager.Loaded();
            return true;
        }

        public static void Quit()
        {
            hasQuit = true;
            List<MonoBehaviour> running = Running();
            foreach (string message in new[] { "OnApplicationQuit", "OnDisable" })
                foreach (MonoBehaviour behaviour in running)
                    Send(behaviour, message);
        }

        public static void PressKey(KeyCode key)
        {
            Input.down.Add(key);
        }
    }
}
