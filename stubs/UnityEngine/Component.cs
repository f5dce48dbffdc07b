// Stand-in for the Unity engine API (UnityEngine): plain behaviour that lets the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// A part of a GameObject.
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }
    }

    /// A component that can be enabled and disabled.
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (ReferenceEquals(mb, null) || !mb.m_Awoken || m_Destroyed || !gameObject.activeInHierarchy) return;
                if (value) Lifecycle.Wake(mb);
                else Lifecycle.Disable(mb);
            }
        }
    }

    /// Base of the game's scripts: messages are found by name, coroutines run on the host's frames.
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_EnableCalled;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_StartQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scheduler.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, false);
            return Scheduler.Start(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        /// Stops the coroutines of this script that were started by that name.
        public void StopCoroutine(string methodName) { Scheduler.Stop(this, methodName); }

        public void StopAllCoroutines() { Scheduler.Stop(this, null); }
    }

    /// Awake / OnEnable / OnDisable as objects become active or inactive in the hierarchy.
    internal static class Lifecycle
    {
        /// go has just become active in the hierarchy: Awake (first time) then OnEnable, per script, parent first.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                MonoBehaviour mb = c as MonoBehaviour;
                if (!ReferenceEquals(mb, null) && !mb.m_Destroyed) Wake(mb);
            }
            if (!go.activeInHierarchy) return;
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_EnableCalled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_EnableCalled = true;
                Host.QueueStart(mb);
                Messages.Call(mb, "OnEnable");
            }
        }

        /// go has just become inactive in the hierarchy: OnDisable, and its scripts' coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (ReferenceEquals(mb, null)) continue;
                Disable(mb);
                Scheduler.Stop(mb, null);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_EnableCalled) return;
            mb.m_EnableCalled = false;
            Messages.Call(mb, "OnDisable");
        }
    }

    /// Finds and calls messages by name, whatever their access, on the script's type or its bases.
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static object Call(MonoBehaviour mb, string name) { return Call(mb, name, null, false); }

        internal static object Call(MonoBehaviour mb, string name, object arg, bool withArg)
        {
            MethodInfo m = Find(mb.GetType(), name, withArg);
            if (m == null) return null;
            object[] args = withArg ? new object[] { arg } : null;
            try
            {
                return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Host.ReportException(e, mb.GetType().Name + "." + name);
                return null;
            }
        }

        /// The most derived method of that name with no parameter (or, if withArg, one parameter).
        internal static MethodInfo Find(Type type, string name, bool withArg)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_Cache.TryGetValue(type, out byName)) s_Cache[type] = byName = new Dictionary<string, MethodInfo>();
            string key = withArg ? name + "/1" : name;
            MethodInfo found;
            if (byName.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name && m.GetParameters().Length == (withArg ? 1 : 0)) found = m;
            byName[key] = found;
            return found;
        }
    }
}
