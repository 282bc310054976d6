// Stand-in for the Unity engine: the scene's objects, the script lifecycle and the frame loop.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    // The Host's one entry point: it calls RunFrame once per frame.
    public static class HostLoop
    {
        static string s_ResourcesRoot;

        // Folder Resources.Load reads from.
        public static string ResourcesRoot
        {
            get { return s_ResourcesRoot ?? System.IO.Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { s_ResourcesRoot = value; }
        }

        // Called with a scene's name when it has loaded: scenes are not written, so the Host puts in
        // the objects a scene holds.
        public static Action<string> SceneLoaded;

        // The text of the GUI.Label calls the last frame's OnGUI drew, in the order drawn.
        public static IList<string> GuiLabels { get { return GUI.s_Labels.AsReadOnly(); } }

        // Puts the pointer (the mouse) at this screen point, its left button down or up, from the next frame on.
        public static void SetPointer(Vector3 screenPosition, bool down)
        {
            if (down != Input.s_MouseDown) Input.s_MouseChangedFrame = Time.frameCount + 1;
            Input.s_MousePosition = screenPosition;
            Input.s_MouseDown = down;
        }

        // Runs one frame: pending Starts, FixedUpdate, Update, coroutines, Invokes, LateUpdate, OnGUI, end of frame, destroys.
        public static void RunFrame(float deltaSeconds)
        {
            Engine.RunFrame(deltaSeconds);
        }
    }

    internal static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static float s_FixedAccumulator;
        internal static bool s_Quitting;

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> r = new List<GameObject>(s_Objects.Count);
            foreach (GameObject go in s_Objects)
                if (!go.m_Destroyed && !go.m_IsAsset) r.Add(go);
            return r;
        }

        internal static List<GameObject> Roots()
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject go in s_Objects)
                if (!go.m_Destroyed && !go.m_IsAsset && go.transform.m_Parent == null) r.Add(go);
            return r;
        }

        internal static void SetAssetState(GameObject go, bool asset)
        {
            go.m_IsAsset = asset;
            if (!asset && !s_Objects.Contains(go)) s_Objects.Add(go);
            if (asset) s_Objects.Remove(go);
            foreach (Transform c in go.transform.m_Children) SetAssetState(c.m_GameObject, asset);
        }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                if (c.m_GameObject.activeInHierarchy) c.EngineEnable();
                return;
            }
            s_Behaviours.Add(mb);
            if (c.m_GameObject.activeInHierarchy) Activate(mb);
            else if (c.m_GameObject.m_IsPlaceholder && !c.m_GameObject.m_IsAsset)
            {
                // A component a placeholder makes stands for one its prefab held, which woke when the prefab was instantiated.
                mb.m_Awoken = true;
                Messages.Call(mb, "Awake");
            }
        }

        internal static void Track(MonoBehaviour mb) { s_Behaviours.Add(mb); }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.m_Destroyed || !mb.m_Enabled || mb.m_OnEnableCalled || !mb.m_GameObject.activeInHierarchy) return;
            mb.m_OnEnableCalled = true;
            Messages.Call(mb, "OnEnable");
            if (!mb.m_Started && !mb.m_StartQueued)
            {
                mb.m_StartQueued = true;
                s_PendingStart.Add(mb);
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            Messages.Call(mb, "OnDisable");
        }

        // The behaviours of an object and its children; with onlyActiveSelf, children switched off themselves are left out.
        static void CollectBehaviours(GameObject go, List<MonoBehaviour> into, bool onlyActiveSelf)
        {
            foreach (Component c in go.m_Components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed) into.Add(mb);
            }
            foreach (Transform t in go.transform.m_Children.ToArray())
                if (!onlyActiveSelf || t.m_GameObject.m_ActiveSelf) CollectBehaviours(t.m_GameObject, into, onlyActiveSelf);
        }

        static void CollectEngineComponents(GameObject go, List<Component> into)
        {
            foreach (Component c in go.m_Components)
                if (!(c is MonoBehaviour) && !(c is Transform) && !c.m_Destroyed) into.Add(c);
            foreach (Transform t in go.transform.m_Children.ToArray())
                if (t.m_GameObject.m_ActiveSelf) CollectEngineComponents(t.m_GameObject, into);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            CollectBehaviours(go, list, true);
            if (active)
            {
                foreach (MonoBehaviour mb in list)
                    if (mb.m_GameObject.activeInHierarchy) Activate(mb);
                List<Component> engineComponents = new List<Component>();
                CollectEngineComponents(go, engineComponents);
                foreach (Component c in engineComponents)
                    if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy) c.EngineEnable();
            }
            else
            {
                foreach (MonoBehaviour mb in list)
                {
                    Deactivate(mb);
                    Coroutines.StopAll(mb);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy) return;
            if (b.m_Enabled) Activate(mb);
            else Deactivate(mb);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + Mathf.Max(0f, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<MonoBehaviour> list = new List<MonoBehaviour>();
                CollectBehaviours(go, list, false);
                foreach (MonoBehaviour mb in list) Deactivate(mb);
                foreach (MonoBehaviour mb in list)
                {
                    if (mb.m_Awoken && !mb.m_Destroyed) Messages.Call(mb, "OnDestroy");
                }
                Transform t = go.transform;
                if (t.m_Parent != null)
                {
                    t.m_Parent.m_Children.Remove(t);
                    t.m_Parent = null;
                }
                MarkDestroyed(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Deactivate(mb);
                    if (mb.m_Awoken && !mb.m_Destroyed) Messages.Call(mb, "OnDestroy");
                    Coroutines.StopAll(mb);
                    Invokes.Cancel(mb, null);
                }
                if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
                return;
            }
            obj.m_Destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            s_Objects.Remove(go);
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Coroutines.StopAll(mb);
                    Invokes.Cancel(mb, null);
                }
            }
            foreach (Transform t in go.transform.m_Children) MarkDestroyed(t.m_GameObject);
        }

        // Destroys the scene's root objects that are not kept across loads.
        internal static void UnloadScene()
        {
            foreach (GameObject go in Roots())
                if (!go.m_DontDestroy) DestroyNow(go);
        }

        // ---- frame ----
        static bool Live(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            if (s_PendingStart.Count == 0) return;
            MonoBehaviour[] snapshot = s_PendingStart.ToArray();
            s_PendingStart.Clear();
            foreach (MonoBehaviour mb in snapshot)
            {
                mb.m_StartQueued = false;
                if (mb.m_Started || mb.m_Destroyed) continue;
                if (!Live(mb)) continue;
                mb.m_Started = true;
                Messages.Call(mb, "Start");
            }
        }

        static void CallAll(string message)
        {
            s_Behaviours.RemoveAll(x => x.m_Destroyed);
            MonoBehaviour[] snapshot = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (!mb.m_Started || !Live(mb)) continue;
                if (Messages.Has(mb, message)) Messages.Call(mb, message);
            }
        }

        // Sends a message to every awake behaviour (application events such as OnApplicationQuit).
        internal static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Awoken) continue;
                Messages.SendToObject(mb.m_GameObject, message, arg);
            }
        }

        internal static void RunFrame(float dt)
        {
            if (dt < 0f) dt = 0f;
            Time.BeginFrame(dt);
            SceneLoader.Run();
            RunStarts();
            s_FixedAccumulator += Time.deltaTime;
            int steps = 0;
            // At most 10 FixedUpdate passes run in one frame, and any time still owed after the
            // tenth is dropped; Unity instead limits catch-up through Time.maximumDeltaTime.
            while (s_FixedAccumulator >= Time.fixedDeltaTime && steps < 10)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                steps++;
                CallAll("FixedUpdate");
            }
            if (steps == 10) s_FixedAccumulator = 0f;
            RunStarts();
            CallAll("Update");
            RunTicks();
            Coroutines.RunUpdate();
            Invokes.Run();
            RunStarts();
            CallAll("LateUpdate");
            GUI.BeginFrame();
            // OnGUI runs once per frame here; Unity calls it several times a frame, once for each
            // GUI event such as layout and repaint.
            CallAll("OnGUI");
            Coroutines.RunEndOfFrame();
            RunDestroys();
        }

        static readonly List<Component> s_Ticking = new List<Component>();

        internal static void AddTicker(Component c) { s_Ticking.Add(c); }

        static void RunTicks()
        {
            s_Ticking.RemoveAll(c => c.m_Destroyed);
            foreach (Component c in s_Ticking.ToArray())
            {
                if (c.m_Destroyed || c.m_GameObject == null || !c.m_GameObject.activeInHierarchy) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.m_Enabled) continue;
                try
                {
                    c.EngineTick(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        static void RunDestroys()
        {
            if (s_PendingDestroy.Count == 0) return;
            float now = Time.time;
            KeyValuePair<Object, float>[] snapshot = s_PendingDestroy.ToArray();
            s_PendingDestroy.RemoveAll(p => p.Value <= now);
            foreach (KeyValuePair<Object, float> p in snapshot)
                if (p.Value <= now && !p.Key.m_Destroyed) DestroyNow(p.Key);
        }
    }
}
