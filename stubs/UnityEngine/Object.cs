// Stand-in for Unity's engine: the object model (objects, components, transforms, behaviours).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Clones the object, its components and its children; references to parts of the original
        /// point to the matching parts of the clone. The clone is active and in the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(original, null, map);
            clone.name = original.name + "(Clone)";
            // The clone is always made active here, unlike Unity, which gives the clone the same
            // active state as the original.
            clone.activeSelf = true;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    // Only public instance fields are copied here, and a non-Object reference such
                    // as a list ends up shared by original and clone; Unity copies serialized
                    // private fields as well, and copies their data.
                    foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        object value = field.GetValue(from);
                        if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                        field.SetValue(pair.Value, value);
                    }
                }
            }
            foreach (var pair in map)
            {
                if (pair.Value is AudioSource source && source.playOnAwake && source.gameObject.activeInHierarchy) source.Play();
            }
            return clone;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(original.name);
            clone.activeSelf = original.activeSelf;
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.rotation = original.transform.rotation;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform.children)
            {
                clone.transform.children.Add(CloneTree(child.gameObject, clone.transform, map).transform);
            }
            return clone;
        }

        /// <summary>
        /// Removes a component from its object, or a whole object with its children from the scene.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            // Destruction takes effect at once in this stub, while Unity waits until the end of
            // the current frame before it destroys the object.
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            else if (obj is GameObject go)
            {
                Engine.scene.Remove(go);
                foreach (Component part in go.components) part.destroyed = true;
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
            }
        }

        /// <summary>
        /// Every component of type T on the active objects of the scene.
        /// </summary>
        public static T[] FindObjectsOfType<T>()
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.scene)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is T t) found.Add(t);
                }
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        /// <summary>
        /// A new object is in the scene; Engine.MakeAsset takes a prefab out of it.
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>
    /// A child keeps its offset from its parent's position; rotation is not inherited.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // The world position is the parent's position plus the offset, ignoring the parent's
            // rotation and scale, unlike Unity, where a parent's rotation and scale move its
            // children.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            float flat = MathF.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3(-MathF.Atan2(d.y, flat) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }

        /// <summary>
        /// The unit vectors that the rotation's pitch and yaw turn forward, right and up to (roll is
        /// left out).
        /// </summary>
        internal void Axes(out Vector3 forward, out Vector3 right, out Vector3 up)
        {
            Vector3 e = eulerAngles * Mathf.Deg2Rad;
            forward = new Vector3(MathF.Cos(e.x) * MathF.Sin(e.y), -MathF.Sin(e.x), MathF.Cos(e.x) * MathF.Cos(e.y));
            right = new Vector3(MathF.Cos(e.y), 0, -MathF.Sin(e.y));
            up = new Vector3(forward.y * right.z - forward.z * right.y, forward.z * right.x - forward.x * right.z, forward.x * right.y - forward.y * right.x);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// Start, Update, invoked methods and coroutines are found by name, as Unity does, and called by
    /// the engine's frame.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal static MethodInfo Method(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                if (m != null) return m;
            }
            return null;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, Method(GetType(), methodName), Time.time + time));
        }

        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Method(GetType(), methodName).Invoke(this, null);
            if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }
}
