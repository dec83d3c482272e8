// Stand-in for the Unity engine: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        [NonSerialized] internal bool m_Destroyed;

        static bool IsNull(Object o) => o is null || o.m_Destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, position, rotation, null);

        /// <summary>Clones the original's whole hierarchy, placed at a world position and rotation.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = Host.Clone(original as GameObject ?? (original as Component).gameObject, map);
            root.name += "(Clone)";
            root.transform.SetParent(parent);
            root.transform.position = position;
            root.transform.rotation = rotation;
            Host.Wake(root);
            return (T)map[original];
        }

        public static void Destroy(Object obj, float t = 0f) => Host.s_Destroys.Add((obj, Time.time + t));

        public static T[] FindObjectsOfType<T>() where T : Object => Host.Live<T>().ToArray();
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        [NonSerialized] internal bool m_Active = true;
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.s_Objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeInHierarchy => m_Active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// In Unity, SetActive also calls OnEnable or OnDisable on the object's behaviours; this
        /// stub only sets the flag.
        /// </summary>
        public void SetActive(bool value) => m_Active = value;

        /// <summary>Adds a component; a behaviour gets Awake at the next frame, as when a scene loads.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls Awake inside AddComponent; this stub only registers the component and
            // leaves Awake to the host's next frame.
            var c = new T();
            c.m_GameObject = this;
            Host.InitLists(c);
            m_Components.Add(c);
            return c;
        }

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public bool CompareTag(string tag) => m_GameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// In Unity, setting enabled calls OnEnable or OnDisable; in this stub it only stores the
        /// flag.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;

        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 position
        {
            get => m_Parent is null ? localPosition : m_Parent.position + m_Parent.rotation * localPosition;
            set => localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent is null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Transform parent { get => m_Parent; set => SetParent(value); }

        /// <summary>Changes the parent and keeps the world position and rotation.</summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            position = pos;
            rotation = rot;
        }

        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.magnitude > 1e-5f)
            {
                rotation = Quaternion.LookRotation(dir);
            }
        }
    }
}
