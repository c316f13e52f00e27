// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): plain C#, only what the game's scripts and the Player use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate copies a tree's components and public fields and remaps references into the
    /// copy, and a destroyed object compares equal to null, as in Unity; unlike Unity, a copy keeps
    /// the original's name with no "(Clone)" suffix, and private serialized fields are not copied.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool m_Destroyed;

        // As in Unity, a destroyed object compares equal to null.
        static bool IsNull(Object o) => o is null || o.m_Destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Copies a GameObject (or a component's GameObject) with its children and components. Public
        /// fields are copied, and each reference into the original points at its copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            (original as GameObject ?? ((Component)(object)original).gameObject).CloneTree(map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
            {
                foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object value = field.GetValue(pair.Key);
                    if (value is Array array)
                    {
                        array = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            array.SetValue(Map(array.GetValue(i)), i);
                        }
                        value = array;
                    }
                    field.SetValue(pair.Value, Map(value));
                }
            }
            foreach (var behaviour in map.Values.OfType<MonoBehaviour>())
            {
                PlayerLoop.Add(behaviour);
            }
            return (T)map[original];

            object Map(object value) => value != null && map.TryGetValue(value, out var copy) ? copy : value;
        }

        /// <summary>
        /// Destroy takes effect at once, detaching and marking the whole tree so that == null is
        /// true straight away; Unity defers destruction to the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.SetParent(null);
                go.DestroyTree();
            }
            else if (obj is Component component)
            {
                component.gameObject.m_Components.Remove(component);
            }
            obj.m_Destroyed = true;
        }

        /// <summary>
        /// The live, active behaviours of a type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) => PlayerLoop.Behaviours.Where(b => type.IsInstanceOfType(b) && b.isActiveAndEnabled).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private bool m_Active = true;

        public Transform transform { get; }

        /// <summary>
        /// A GameObject made with a UI type (a Graphic or RectTransform) gets a RectTransform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool ui = components.Any(t => t == typeof(RectTransform) || typeof(UI.Graphic).IsAssignableFrom(t));
            transform = Attach(ui ? new RectTransform() : new Transform());
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only a flag changes here: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => m_Active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return transform;
            }
            var component = Attach((Component)Activator.CreateInstance(type));
            if (component is MonoBehaviour behaviour)
            {
                PlayerLoop.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

        private T Attach<T>(T component) where T : Component
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            return component;
        }

        internal GameObject CloneTree(Dictionary<object, object> map)
        {
            var copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { m_Active = m_Active };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var component in m_Components.Where(c => !(c is Transform)))
            {
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (var child in transform.m_Children)
            {
                child.gameObject.CloneTree(map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        internal void DestroyTree()
        {
            m_Destroyed = true;
            m_Components.ForEach(c => c.m_Destroyed = true);
            transform.m_Children.ForEach(c => c.gameObject.DestroyTree());
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && !m_Destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => routine.m_Done = true;
    }

    /// <summary>
    /// Positions are in screen pixels; a child's position is its parent's plus its local position.
    /// </summary>
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent => m_Parent;
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];

        public Vector3 position
        {
            // The parent's scale is ignored here, unlike Unity, which applies each parent's scale
            // and rotation to a world position.
            get => m_Parent == null ? localPosition : m_Parent.position + localPosition;
            set => localPosition = m_Parent == null ? value : value - m_Parent.position;
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var world = position;
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public void SetAsLastSibling()
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent?.m_Children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            // The anchored position is just the local position here; Unity measures it from the
            // anchors and pivot.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
