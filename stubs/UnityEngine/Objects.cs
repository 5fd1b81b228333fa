// Stand-in for the Unity engine: objects, components, transforms and the scene they live in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original) => new GameObject(original.name + "(Clone)", original);

        // Removes the object with its children from the scene; they get no more calls.
        public static void Destroy(GameObject obj)
        {
            if (obj == null)
                return;
            obj.m_Destroyed = true;
            obj.transform.Detach();
        }
    }

    public class GameObject : Object
    {
        // The roots of the loaded scene; prefabs and destroyed objects are not among them.
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Destroyed;
        bool m_Active = true;

        public GameObject(string name) : this(name, null) { }

        internal GameObject(string name, GameObject original)
        {
            this.name = name;
            s_Roots.Add(this);
            if (original == null)
            {
                AddComponent<RectTransform>();
                return;
            }
            foreach (Component c in original.m_Components)
                m_Components.Add(c.CopyTo(this));
            foreach (Transform child in original.transform.m_Children)
                new GameObject(child.gameObject.name, child.gameObject) { m_Active = child.gameObject.m_Active }.transform.Attach(transform);
        }

        public Transform transform => (Transform)m_Components[0];
        public bool active => m_Active;
        public bool activeInHierarchy => !m_Destroyed && m_Active &&
            (transform.m_Parent == null ? s_Roots.Contains(this) : transform.m_Parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => m_Active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            m_Components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => m_Components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() where T : class => Tree().SelectMany(g => g.m_Components.OfType<T>()).ToArray();

        public static GameObject Find(string name) => Scene.FirstOrDefault(g => g.name == name);

        // This object and its active descendants.
        IEnumerable<GameObject> Tree() => transform.m_Children.Where(c => c.gameObject.m_Active)
            .SelectMany(c => c.gameObject.Tree()).Prepend(this);

        // Every object active in the hierarchy of the loaded scene.
        internal static List<GameObject> Scene => s_Roots.Where(r => r.m_Active).SelectMany(r => r.Tree()).ToList();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal virtual Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Vector3 m_LocalEulerAngles;
        public Vector3 localScale = Vector3.one;

        // World position: a child's local position turns and moves with its parent.
        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + Rotate(m_LocalPosition, m_Parent.eulerAngles.z);
            set => m_LocalPosition = m_Parent == null ? value : Rotate(value - m_Parent.position, -m_Parent.eulerAngles.z);
        }

        public Vector3 eulerAngles
        {
            get => m_Parent == null ? m_LocalEulerAngles : m_LocalEulerAngles + new Vector3(0, 0, m_Parent.eulerAngles.z);
            set => m_LocalEulerAngles = m_Parent == null ? value : value - new Vector3(0, 0, m_Parent.eulerAngles.z);
        }

        public Vector3 right => Rotate(new Vector3(1, 0, 0), eulerAngles.z);

        public Transform GetChild(int index) => m_Children[index];

        public void SetParent(Transform parent)
        {
            Vector3 worldPosition = position, worldAngles = eulerAngles;
            Attach(parent);
            position = worldPosition;
            eulerAngles = worldAngles;
        }

        internal void Attach(Transform parent)
        {
            Detach();
            m_Parent = parent;
            if (parent == null)
                GameObject.s_Roots.Add(gameObject);
            else
                parent.m_Children.Add(this);
        }

        internal void Detach()
        {
            GameObject.s_Roots.Remove(gameObject);
            m_Parent?.m_Children.Remove(this);
        }

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (Transform)base.CopyTo(owner);
            copy.m_Parent = null;
            copy.m_Children = new List<Transform>();
            return copy;
        }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            float a = degrees * Mathf.Deg2Rad;
            return new Vector3(v.x * MathF.Cos(a) - v.y * MathF.Sin(a), v.x * MathF.Sin(a) + v.y * MathF.Cos(a), v.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => position;
            set => position = new Vector3(value.x, value.y, position.z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool m_Started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, (IEnumerator)Engine.Send(this, methodName), methodName);

        public void StopCoroutine(string methodName) => Engine.StopCoroutine(this, methodName);

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CopyTo(owner);
            copy.m_Started = false;
            return copy;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
