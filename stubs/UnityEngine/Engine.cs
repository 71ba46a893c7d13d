// Stand-in for Unity's engine: the scene, the frame loop, time, input, the screen and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part that the start plays: it holds the scene and runs one frame at a time.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(MonoBehaviour behaviour, MethodInfo method, float due)> invokes = new List<(MonoBehaviour, MethodInfo, float)>();
        internal static readonly List<(MonoBehaviour behaviour, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static float realTime;

        /// <summary>
        /// Empties the scene and sets time, input and the UI pointer back, as a newly loaded game has them.
        /// </summary>
        public static void Reset()
        {
            scene.Clear();
            invokes.Clear();
            coroutines.Clear();
            realTime = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.mousePresent = true;
            Input.mousePosition = Vector3.zero;
            Input.leftButton = Input.heldBefore = false;
            Input.touches = new Touch[0];
            EventSystems.EventSystem.current = null;
            SceneManagement.SceneManager.loadedScene = null;
        }

        /// <summary>
        /// Takes a prefab and its children out of the scene: an asset is never updated or found, only
        /// cloned.
        /// </summary>
        public static void MakeAsset(GameObject prefab)
        {
            scene.Remove(prefab);
            foreach (Transform child in prefab.transform.children) MakeAsset(child.gameObject);
        }

        /// <summary>
        /// One frame of realStep seconds: Start then Update of each running behaviour, the due
        /// invokes, the coroutines, and the agents' walk.
        /// </summary>
        public static void Frame(float realStep)
        {
            realTime += realStep;
            Time.deltaTime = realStep * Time.timeScale;
            Time.time += Time.deltaTime;
            var routines = coroutines.ToArray();
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours)
            {
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (Runs(b) && b.started) Send(b, "Update");
            }
            foreach (var invoke in invokes.Where(i => i.due <= Time.time).ToArray())
            {
                invokes.Remove(invoke);
                if (invoke.behaviour) invoke.method.Invoke(invoke.behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            foreach (var r in routines)
            {
                if (!r.behaviour || !r.behaviour.gameObject.activeInHierarchy || !r.routine.MoveNext()) coroutines.Remove(r);
            }
            foreach (AI.NavMeshAgent agent in Object.FindObjectsOfType<AI.NavMeshAgent>())
            {
                if (agent.enabled) agent.Walk(Time.deltaTime);
            }
            Input.heldBefore = Input.leftButton;
        }

        static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        static void Send(MonoBehaviour b, string message)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo m))
            {
                messages[(b.GetType(), message)] = m = MonoBehaviour.Method(b.GetType(), message);
            }
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public static class Time
    {
        /// <summary>
        /// The frame's real step times timeScale.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        public static bool mousePresent { get; set; } = true;
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Whether the left mouse button is held this frame; the start sets it.
        /// </summary>
        public static bool leftButton { get; set; }
        internal static bool heldBefore;
        public static Touch[] touches { get; set; } = new Touch[0];

        public static bool GetButton(string buttonName) => buttonName == "Left Click" && leftButton;
        public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && !heldBefore;
        public static Touch GetTouch(int index) => touches[index];
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public int fingerId;
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
