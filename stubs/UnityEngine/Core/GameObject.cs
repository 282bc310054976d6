// Stand-in for the Unity engine: GameObject, its components, activation, tags and layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroy;
        // An asset (loaded from Resources or a bundle): outside the scene, its components get no messages.
        internal bool m_IsAsset;
        // A blank stand-in for an asset that is not there: Find creates children, GetComponent adds.
        internal bool m_IsPlaceholder;
        string m_Tag = "Untagged";
        int m_Layer;
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            Init(name, false);
        }

        public GameObject(string name, params Type[] components)
        {
            Init(name, false);
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            Init(name, asset);
        }

        void Init(string n, bool asset)
        {
            this.name = n;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) Engine.Register(this);
        }

        public Transform transform { get { return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        // The old shortcut to the object's collider.
        public Collider collider { get { return GetComponent<Collider>(); } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset) return false;
                Transform t = m_Transform;
                while (t != null)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                    t = t.m_Parent;
                }
                return true;
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }


        public string tag
        {
            get { return m_Tag; }
            // Any string is stored, and null becomes "Untagged", whereas Unity throws when the tag
            // is not defined in the tag manager.
            set { m_Tag = value ?? "Untagged"; }
        }

        public int layer
        {
            get { return m_Layer; }
            // Any int is stored here, whereas Unity rejects a layer outside 0 to 31 with an error.
            set { m_Layer = value; }
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            bool after = activeInHierarchy;
            if (before != after) Engine.HierarchyActiveChanged(this, after);
        }

        public void SetActiveRecursively(bool state)
        {
            SetActive(state);
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.SetActiveRecursively(state);
        }

        /// <summary>
        /// This is a plain string compare, so a tag that was never defined just gives false,
        /// whereas Unity logs an error for an undefined tag.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        // ---- components ----
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            Component c = (Component)Activator.CreateInstance(componentType, true);
            return Attach(c, true);
        }

        internal Component Attach(Component c, bool runLifecycle)
        {
            c.m_GameObject = this;
            c.name = name;
            m_Components.Add(c);
            if (runLifecycle) Engine.ComponentAdded(c);
            return c;
        }

        internal Component FindComponent(Type type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            // Unity's GetComponent never adds a component. Here only placeholders do, and only for
            // concrete Component types, so a placeholder asked for an interface or abstract type
            // still gives null.
            if (c == null && m_IsPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
                c = AddComponent(type);
            return c;
        }

        public Component GetComponent(string type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && c.GetType().Name == type) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T) r.Add((T)(object)c);
            return r.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> r = new List<Component>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
            return r.ToArray();
        }

        public T GetComponentInChildren<T>() { return m_Transform.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_Transform.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return m_Transform.GetComponentInChildren(type); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return m_Transform.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_Transform.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_Transform.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { m_Transform.GetComponentsInChildren<T>(includeInactive, result); }
        public Component[] GetComponentsInChildren(Type type) { return m_Transform.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_Transform.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return m_Transform.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return m_Transform.GetComponentInParent(type); }
        public T[] GetComponentsInParent<T>() { return m_Transform.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return m_Transform.GetComponentsInParent<T>(includeInactive); }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = Messages.SendToObject(this, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                any |= Messages.SendToObject(t.m_GameObject, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = Broadcast(this, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            if (!go.activeInHierarchy) return false;
            bool any = Messages.SendToObject(go, methodName, parameter);
            Transform t = go.m_Transform;
            for (int i = 0; i < t.m_Children.Count; i++)
                any |= Broadcast(t.m_Children[i].m_GameObject, methodName, parameter);
            return any;
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') >= 0)
            {
                bool rooted = name[0] == '/';
                string path = rooted ? name.Substring(1) : name;
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (!go.activeInHierarchy) continue;
                    if (rooted && go.m_Transform.m_Parent != null) continue;
                    if (go.name != first) continue;
                    if (rest == null) return go;
                    Transform t = go.m_Transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }


        /// <summary>
        /// A tag that no object carries gives null here, whereas Unity throws when the tag is not
        /// defined at all.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy && go.m_Tag == tag) return go;
            return null;
        }

        /// <summary>
        /// An undefined tag gives an empty array here, whereas Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy && go.m_Tag == tag) r.Add(go);
            return r.ToArray();
        }
    }
}
