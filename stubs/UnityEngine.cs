// A plain stand-in for the Unity engine, a host that is not here: only the members that are called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Gives the bare name, unlike Unity, whose Object.ToString appends the type in
        /// parentheses.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        { get { return gameObject.transform; } }

        public override string name
        { get { return gameObject.name; } }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled
        { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Animator : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    public class GameObject : Object
    {
        private readonly List<Component> Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Runs the new component's Awake, public or not, as the engine does.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T Added = new T();
            Added.gameObject = this;
            Components.Add(Added);
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(Added, null);
            return Added;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }
    }

    // Enumerates its direct children in the order they were parented.
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> Children = new List<Transform>();

        public Transform parent { get; private set; }

        public void SetParent(Transform parent)
        {
            this.parent?.Children.Remove(this);
            this.parent = parent;
            parent?.Children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return Children.GetEnumerator();
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public static Vector2 one
        { get { return new Vector2 { x = 1, y = 1 }; } }
    }

    public struct Vector2Int
    {
        public int x;
        public int y;
    }

    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here; Unity keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public static class Debug
    {
        /// <summary>
        /// Writes "Warning: " plus the message to Console.Out, unlike Unity, which sends it to its
        /// own log; the tests read this output.
        /// </summary>
        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action Listeners;

        public void AddListener(Action call)
        {
            Listeners += call;
        }

        public void Invoke()
        {
            Listeners?.Invoke();
        }
    }
}
