// Stand-in for the Unity engine API (UnityEngine): plain behaviour that lets the game's scripts run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// An object in a scene: name, tag, layer, active state and its components (the first is its Transform).
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] internal bool m_KeepOnLoad;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            tag = "Untagged";
            Transform t = rectTransform ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            Host.Register(this);
        }

        /// <summary>
        /// Any string is stored here, so an undefined tag is kept as given; Unity throws when the
        /// tag is not defined in the tag manager.
        /// </summary>
        public string tag { get; set; }
        /// <summary>
        /// Any int is stored; Unity accepts only layers 0 to 31 and reports an error for values
        /// outside that range.
        /// </summary>
        public int layer { get; set; }
        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return !m_Destroyed && !m_IsAsset && ActiveChain; } }

        /// activeSelf of this object and of every ancestor (ignores the asset flag).
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_Parent)
                    if (!t.gameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        internal bool PendingDestroy
        {
            get
            {
                for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_Parent)
                    if (t.gameObject.m_PendingDestroy) return true;
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Lifecycle.Activate(this);
            else if (was && !now) Lifecycle.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(T) == typeof(RectTransform)) return (T)(Component)ToRectTransform();
            var c = (Component)Activator.CreateInstance(typeof(T), true);
            c.m_GameObject = this;
            m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (!ReferenceEquals(mb, null) && activeInHierarchy) Lifecycle.Wake(mb);
            return (T)c;
        }

        /// Adding a RectTransform replaces the Transform, as in Unity.
        RectTransform ToRectTransform()
        {
            Transform old = transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            rt.m_Children = old.m_Children;
            foreach (Transform child in rt.m_Children) child.m_Parent = rt;
            if (!ReferenceEquals(rt.m_Parent, null))
            {
                List<Transform> siblings = rt.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            m_Components[0] = rt;
            old.m_Destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T && !c.m_Destroyed) return (T)(object)c;
            return default(T);
        }

        /// This object or a descendant, depth first, skipping inactive objects.
        public T GetComponentInChildren<T>()
        {
            if (!ActiveChain) return default(T);
            return FindInChildren<T>(this);
        }

        static T FindInChildren<T>(GameObject go)
        {
            T found = go.GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in go.transform.m_Children)
            {
                if (!child.gameObject.m_ActiveSelf) continue;
                found = FindInChildren<T>(child.gameObject);
                if (found != null) return found;
            }
            return default(T);
        }

        /// This object or an ancestor, skipping inactive objects.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (!t.gameObject.ActiveChain) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var result = new List<T>();
            if (ActiveChain) CollectInChildren(this, result);
            return result.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, List<T> result)
        {
            foreach (Component c in go.m_Components)
                if (c is T && !c.m_Destroyed) result.Add((T)(object)c);
            foreach (Transform child in go.transform.m_Children)
                if (child.gameObject.m_ActiveSelf) CollectInChildren(child.gameObject, result);
        }

        /// <summary>
        /// A plain string comparison: a tag that is not defined just gives false in this stub,
        /// whereas Unity also reports an error for it.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        /// Calls a message (any access, on the script's type or its bases) on each script of this object.
        internal void SendMessageToScripts(string method, object arg)
        {
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!ReferenceEquals(mb, null) && !mb.m_Destroyed) Messages.Call(mb, method, arg, true);
            }
        }
    }
}
