// Stand-in for Unity's engine: the UI, event system, scene manager and navigation agent modules.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    /// <summary>
    /// onClick holds what the scene's OnClick list would call.
    /// </summary>
    public class Button : Behaviour
    {
        public bool interactable = true;
        public Action onClick;
    }

    public class AspectRatioFitter : Behaviour
    {
        public float aspectRatio = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        /// <summary>
        /// Whether the pointer is on a UI element; the start sets it for a UI press.
        /// </summary>
        public bool pointerOverUI;

        public EventSystem() => current = this;

        public bool IsPointerOverGameObject() => pointerOverUI;
        public bool IsPointerOverGameObject(int pointerId) => pointerOverUI;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene last asked for; the start shows it.
        /// </summary>
        public static string loadedScene;

        public static void LoadScene(string sceneName) => loadedScene = sceneName;
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Walks its object in a straight line to the destination at speed.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        internal void Walk(float deltaTime)
        {
            if (!hasPath) return;
            Vector3 way = destination - transform.position;
            float step = speed * deltaTime;
            transform.position = step >= way.magnitude ? destination : transform.position + way.normalized * step;
        }
    }
}
