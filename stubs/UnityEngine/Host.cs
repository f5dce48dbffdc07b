// Stand-in for the Unity engine's player loop (not Unity API): the host side that example/ and tests drive.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// Does Unity's part for example/ and tests: scenes, prefabs, resources, frames, keys and pointer events.
    public static class Host
    {
        /// One frame of unscaled time (the game sets targetFrameRate 60).
        public const float FrameTime = 1f / 60f;

        /// Every line printed through Print (Debug.Log, sounds, OpenURL, ...).
        public static readonly List<string> Output = new List<string>();

        /// Set by Application.Quit.
        public static bool QuitRequested { get; set; }

        /// Build index of the scene loaded last (-1 before any).
        public static int CurrentScene { get; private set; } = -1;

        internal static int Frame;
        internal static int Phase;
        internal static int s_PendingLoad = -1;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly Dictionary<int, Func<IEnumerable<GameObject>>> s_Scenes = new Dictionary<int, Func<IEnumerable<GameObject>>>();
        static readonly List<MonoBehaviour> s_PendingStarts = new List<MonoBehaviour>();
        static readonly List<Object> s_PendingDestroys = new List<Object>();
        static Vector2 s_PointerPosition;

        /// Registers the builder of a scene: it makes inactive roots, fills their fields and returns the roots,
        /// which the load then activates in that order.
        public static void RegisterScene(int buildIndex, Func<IEnumerable<GameObject>> build) { s_Scenes[buildIndex] = build; }

        /// Turns a freshly built, inactive object into a prefab asset: outside every scene, kept across loads,
        /// no messages or coroutines; activeSelf becomes true so that Instantiate makes active copies.
        public static GameObject MakeAsset(GameObject go)
        {
            MarkAsset(go);
            go.m_ActiveSelf = true;
            return go;
        }

        static void MarkAsset(GameObject go)
        {
            go.m_IsAsset = true;
            foreach (Transform child in go.transform.m_Children) MarkAsset(child.gameObject);
        }

        /// What Resources.Load(path) returns (call MakeAsset first for a GameObject prefab).
        public static void RegisterResource(string path, Object asset) { Resources.s_Assets[path] = asset; }

        /// Sets a field by name, whatever its access, searching base types.
        public static void Set(object target, string field, object value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, flags);
                if (f == null) continue;
                f.SetValue(target, value);
                return;
            }
        }

        /// Loads scene 0 now.
        public static void LoadFirstScene() { LoadSceneNow(0); }

        /// One frame of FrameTime unscaled seconds:
        /// (1) pending Start; (2) if timeScale > 0, the physics step, then WaitForFixedUpdate waiters;
        /// (3) coroutines waiting on null, WaitForSeconds(Realtime), WaitUntil, CustomYieldInstruction;
        /// (4) animators; (5) WaitForEndOfFrame waiters; (6) key reset, pending destroys, pending scene load.
        public static void Step()
        {
            Frame++;
            Time.s_UnscaledDelta = FrameTime;
            Time.s_Delta = FrameTime * Time.s_TimeScale;
            Time.s_RealTime += FrameTime;
            Time.s_Time += Time.s_Delta;
            Input.s_Down.Clear();
            Input.s_Down.UnionWith(Input.s_Pressed);
            Input.s_Pressed.Clear();
            float dt = Time.s_Delta;

            Phase = 1;
            RunPendingStarts();

            Phase = Scheduler.PhaseFixed;
            if (dt > 0f)
            {
                Time.s_FixedDelta = dt;
                try { Physics2D.Step(dt); }
                catch (Exception e) { ReportException(e, "Physics2D.Step"); }
                Scheduler.Resume(Scheduler.PhaseFixed);
            }

            Phase = Scheduler.PhaseUpdate;
            Scheduler.Resume(Scheduler.PhaseUpdate);

            Phase = 4;
            try { Animator.StepAll(dt); }
            catch (Exception e) { ReportException(e, "Animator.StepAll"); }

            Phase = Scheduler.PhaseEndOfFrame;
            Scheduler.Resume(Scheduler.PhaseEndOfFrame);

            Phase = 6;
            Input.s_Down.Clear();
            ProcessDestroys();
            if (s_PendingLoad >= 0)
            {
                int index = s_PendingLoad;
                s_PendingLoad = -1;
                LoadSceneNow(index);
            }
            Phase = 0;
        }

        /// Frames until that much unscaled time has passed.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// Input.GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key) { Input.s_Pressed.Add(key); }

        public static void PointerDown(Vector2 screen)
        {
            s_PointerPosition = screen;
            var data = new PointerEventData { position = screen };
            foreach (IPointerDownHandler h in ActiveComponents<IPointerDownHandler>())
                Dispatch(() => h.OnPointerDown(data), h, "OnPointerDown");
        }

        public static void PointerMove(Vector2 screen)
        {
            Vector2 delta = screen - s_PointerPosition;
            s_PointerPosition = screen;
            var data = new PointerEventData { position = screen, delta = delta };
            foreach (IDragHandler h in ActiveComponents<IDragHandler>())
                Dispatch(() => h.OnDrag(data), h, "OnDrag");
        }

        public static void PointerUp()
        {
            var data = new PointerEventData { position = s_PointerPosition };
            foreach (IPointerUpHandler h in ActiveComponents<IPointerUpHandler>())
                Dispatch(() => h.OnPointerUp(data), h, "OnPointerUp");
        }

        static void Dispatch(Action call, object handler, string what)
        {
            try { call(); }
            catch (Exception e) { ReportException(e, handler.GetType().Name + "." + what); }
        }

        /// What the engine and the stand-ins show: written to Console.Out and kept in Output.
        public static void Print(string line)
        {
            Console.Out.WriteLine(line);
            Output.Add(line);
        }

        /// For tests: destroys every object (kept ones and assets too), forgets scenes and resources, clears
        /// Output, time and QuitRequested, and makes PlayerPrefs read its file again.
        public static void Reset()
        {
            // OnDisable / OnDestroy may make new objects (lazy singletons): destroy those too.
            for (int pass = 0; pass < 10 && s_Objects.Count > 0; pass++)
                foreach (GameObject go in s_Objects.ToArray())
                    if (!go.m_Destroyed && ReferenceEquals(go.transform.m_Parent, null)) DestroyNow(go);
            foreach (GameObject go in s_Objects)
            {
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            s_Objects.Clear();
            Scheduler.Clear();
            s_PendingStarts.Clear();
            s_PendingDestroys.Clear();
            s_PendingLoad = -1;
            s_Scenes.Clear();
            Resources.s_Assets.Clear();
            Output.Clear();
            Time.Reset();
            Frame = 0;
            Phase = 0;
            QuitRequested = false;
            CurrentScene = -1;
            Input.s_Pressed.Clear();
            Input.s_Down.Clear();
            s_PointerPosition = Vector2.zero;
            PlayerPrefs.DropCache();
        }

        /// Live components of type T on objects active in the hierarchy, in creation order
        /// (Behaviours: only enabled ones).
        public static IEnumerable<T> ActiveComponents<T>()
        {
            var result = new List<T>();
            foreach (GameObject go in s_Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    if (!(c is T) || c.m_Destroyed) continue;
                    Behaviour b = c as Behaviour;
                    if (!ReferenceEquals(b, null) && !b.m_Enabled) continue;
                    result.Add((T)(object)c);
                }
            }
            return result;
        }

        /// The first live scene object (active or not) with that name.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in s_Objects)
                if (!go.m_IsAsset && go.name == name) return go;
            return null;
        }

        // ---- inside the stand-in ----

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static void ReportException(Exception e, string where)
        {
            Print(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
            Console.Error.WriteLine(e.StackTrace);
        }

        internal static void QueueStart(MonoBehaviour mb)
        {
            if (mb.m_Started || mb.m_StartQueued) return;
            mb.m_StartQueued = true;
            s_PendingStarts.Add(mb);
        }

        static void RunPendingStarts()
        {
            for (int i = 0; i < s_PendingStarts.Count; i++)
            {
                MonoBehaviour mb = s_PendingStarts[i];
                mb.m_StartQueued = false;
                if (mb.m_Started || mb.m_Destroyed || !mb.m_EnableCalled || !mb.gameObject.activeInHierarchy) continue;
                if (mb.m_PendingDestroy || mb.gameObject.PendingDestroy) continue;
                mb.m_Started = true;
                System.Collections.IEnumerator routine = Messages.Call(mb, "Start") as System.Collections.IEnumerator;
                if (routine != null) Scheduler.Start(mb, routine, null);
            }
            s_PendingStarts.Clear();
        }

        internal static void QueueDestroy(Object obj)
        {
            obj.m_PendingDestroy = true;
            s_PendingDestroys.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (s_PendingDestroys.Count > 0)
            {
                Object[] batch = s_PendingDestroys.ToArray();
                s_PendingDestroys.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
        }

        /// Destroys now: OnDisable, then OnDestroy on scripts that woke, stops coroutines, detaches.
        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (!ReferenceEquals(go, null))
            {
                if (go.m_Destroyed) return;
                DestroyTree(go);
                Transform t = go.transform;
                if (!ReferenceEquals(t.m_Parent, null)) t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
                return;
            }
            Component c = (Component)obj;
            MonoBehaviour mb = c as MonoBehaviour;
            if (!ReferenceEquals(mb, null))
            {
                Lifecycle.Disable(mb);
                if (mb.m_Awoken) Messages.Call(mb, "OnDestroy");
                Scheduler.Stop(mb, null);
            }
            c.m_Destroyed = true;
            c.gameObject.m_Components.Remove(c);
        }

        static void DestroyTree(GameObject go)
        {
            Component[] components = go.m_Components.ToArray();
            foreach (Component c in components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!ReferenceEquals(mb, null) && !mb.m_Destroyed) Lifecycle.Disable(mb);
            }
            foreach (Component c in components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (ReferenceEquals(mb, null) || mb.m_Destroyed) continue;
                if (mb.m_Awoken) Messages.Call(mb, "OnDestroy");
                Scheduler.Stop(mb, null);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (!child.gameObject.m_Destroyed) DestroyTree(child.gameObject);
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        /// Destroys every scene object not kept by DontDestroyOnLoad, builds the scene and activates its roots.
        static void LoadSceneNow(int index)
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && !go.m_IsAsset && !go.m_KeepOnLoad && ReferenceEquals(go.transform.m_Parent, null))
                    DestroyNow(go);
            CurrentScene = index;
            var roots = new List<GameObject>(s_Scenes[index]());
            foreach (GameObject root in roots) root.SetActive(true);
        }
    }
}
