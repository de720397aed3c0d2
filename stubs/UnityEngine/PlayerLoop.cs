// Stand-in for the Unity engine: the frame loop, time, input, logging, quitting and sound. The
// host (example/) fills the build list, sets the input and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<Object> destroyed = new List<Object>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();

        // One frame: a scene load asked for in the last frame, Awake then Start for new
        // components, Update, touching colliders, then the frame's Destroy calls.
        public static void RunFrame()
        {
            SceneManager.LoadPending();
            Time.Advance();
            StartNew();
            foreach (Component component in Object.FindObjectsOfType<Component>().Where(c => c.started))
            {
                if (component.gameObject.activeInHierarchy)
                {
                    Send(component, "Update");
                }
            }
            Physics.SendCollisionStay();
            foreach (GameObject gameObject in destroyed.OfType<GameObject>().ToList())
            {
                Remove(gameObject);
            }
            destroyed.Clear();
            Input.keysDown.Clear();
        }

        // Clears every object and setting, as a new start of the player would find them.
        public static void Reset()
        {
            GameObject.all.Clear();
            destroyed.Clear();
            kept.Clear();
            SceneManager.pending = -1;
            Time.timeScale = 1.0f;
            Time.time = 0.0f;
            Input.axes.Clear();
            Input.keysDown.Clear();
            AudioListener.volume = 1.0f;
        }

        static void StartNew()
        {
            List<Component> fresh;
            while ((fresh = Object.FindObjectsOfType<Component>().Where(c => !c.awoken).ToList()).Count > 0)
            {
                fresh.ForEach(c => c.awoken = true);
                fresh.ForEach(c => Send(c, "Awake"));
                fresh.ForEach(c => c.started = true);
                fresh.ForEach(c => Send(c, "Start"));
            }
        }

        // The engine finds its messages by name, private ones too. An exception is logged and the
        // frame goes on, as in Unity.
        internal static void Send(Component component, string message, params object[] args)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        internal static void Remove(GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            gameObject.transform.Attach(null);
            GameObject.all.Remove(gameObject);
        }
    }

    public static class Time
    {
        const float frameTime = 1.0f / 60.0f;

        public static float timeScale = 1.0f;
        public static float deltaTime { get; private set; }
        public static float time { get; internal set; }

        internal static void Advance()
        {
            deltaTime = frameTime * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        // Set by the host for the frames that an axis is held, such as "Vertical" at 1 for W.
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        // Set by the host for the frame of a key press.
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0.0f;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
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
        // The host listens here and ends the player.
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1.0f;
    }

    public class Animator : Component
    {
    }
}
