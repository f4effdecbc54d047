// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject and Transform, with Unity's lifecycle order (Awake and OnEnable on
// activation, OnDisable on deactivation, Start before the first Update), Instantiate and DestroyImmediate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool m_isDestroyed;

        public static implicit operator bool(Object o) => !(o is null) && !o.m_isDestroyed;
        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Those on active objects, as Unity's FindObjectsOfType.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return GameObject.s_all.Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Called on assets such as materials: the object then equals null.
        /// </summary>
        public static void DestroyImmediate(Object obj) => obj.m_isDestroyed = true;

        /// <summary>
        /// Copies the hierarchy and points every reference inside it at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (Component component in map.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                        else if (value is Object[] references)
                        {
                            var array = (Object[])references.Clone();
                            for (int i = 0; i < array.Length; i++)
                            {
                                if (array[i] is Object element && map.TryGetValue(element, out Object mappedElement)) array[i] = mappedElement;
                            }
                            field.SetValue(component, array);
                        }
                    }
                }
            }

            if (original.activeSelf)
            {
                copy.SetActive(true);
            }
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.m_parent = parent;
            parent?.m_children.Add(copy.transform);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            copy.m_activeSelf = parent != null && source.activeSelf;

            foreach (Component component in source.m_Components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, serialized or not, and leaves lists shared
                // with the original, while Unity's Instantiate copies only serialized fields and
                // gives the copy its own lists.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.m_isAwake = behaviour.m_isStarted = false;
                }
                copy.m_Components.Add(clone);
                map[component] = clone;
            }

            foreach (Transform child in source.transform.m_children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }
    }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_activeSelf = true;

        public GameObject(string name = "GameObject") : this(name, true) { }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            m_activeSelf = active;
            m_Components.Add(new Transform { gameObject = this });
            s_all.Add(this);
        }

        public Transform transform => (Transform)m_Components[0];
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            m_Components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.OnActivated(true);
            }
            return component;
        }

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            if (wasActive != activeInHierarchy)
            {
                ActiveInHierarchyChanged(activeInHierarchy);
            }
        }

        internal void ActiveInHierarchyChanged(bool active)
        {
            foreach (MonoBehaviour behaviour in m_Components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.OnActivated(active);
            }
            foreach (Transform child in transform.m_children.ToList().Where(c => c.gameObject.activeSelf))
            {
                child.gameObject.ActiveInHierarchyChanged(active);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour behaviour && gameObject.activeInHierarchy)
                {
                    behaviour.Send(value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_isAwake, m_isStarted;

        internal void OnActivated(bool active)
        {
            if (active)
            {
                if (!m_isAwake)
                {
                    m_isAwake = true;
                    Send("Awake");
                }
                if (enabled) Send("OnEnable");
            }
            else
            {
                if (enabled) Send("OnDisable");
                Engine.StopCoroutines(this, null);
            }
        }

        /// <summary>
        /// Calls a message method by name, declared here or in a base class, public or not.
        /// </summary>
        internal object Send(string message)
        {
            return FindMethod(message)?.Invoke(this, null);
        }

        private MethodInfo FindMethod(string message)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null) return method;
            }
            return null;
        }

        public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, (IEnumerator)Send(methodName), methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent => m_parent;
        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];
        public Vector3 eulerAngles => rotation.eulerAngles;

        /// <summary>
        /// World position: the parent's plus the local one.
        /// </summary>
        public Vector3 position
        {
            // Adds only the parent's position and ignores its rotation and scale, which Unity
            // applies to the local position.
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        /// <summary>
        /// Moves along the world axes; Unity's Translate with three floats moves along the object's
        /// own rotated axes.
        /// </summary>
        public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);

        /// <summary>
        /// Keeps the world position; a change of activeInHierarchy sends OnEnable or OnDisable.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            bool wasActive = gameObject.activeInHierarchy;
            m_parent?.m_children.Remove(this);
            m_parent = newParent;
            newParent?.m_children.Add(this);
            position = worldPosition;
            if (wasActive != gameObject.activeInHierarchy)
            {
                gameObject.ActiveInHierarchyChanged(!wasActive);
            }
        }
    }
}
