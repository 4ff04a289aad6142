// Stand-in for the Unity engine: GameObject, the node of the scene that carries components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        // A placeholder stands for what a scene or prefab file would hold: Find below it and
        // GetComponent on it yield blank objects instead of null.
        internal bool m_Placeholder;
        // An asset (a loaded prefab) is not part of the scene: it gets no frame calls.
        internal bool m_IsAsset;
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool placeholder, bool asset = false)
        {
            this.name = name;
            m_Placeholder = placeholder;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Transform.name = name;
            m_Components.Add(m_Transform);
            if (!asset) Engine.RegisterRoot(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any int is stored as the layer in this stub, unlike Unity, which accepts only layers 0
        /// to 31 and logs an error for other values.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset) return false;
                for (var t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        // obsolete Unity 3 names
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            bool after = activeInHierarchy;
            if (before != after) Engine.OnActiveChanged(this, after);
        }


        // ---- components ----
        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType, false);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            var t = Engine.FindType(className);
            return t == null ? null : AddComponent(t);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            if (m_Placeholder && !m_Destroyed) return Placeholders.AddBlankComponent(this, type);
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            var t = Engine.FindType(type);
            return t == null ? null : GetComponent(t);
        }

        internal Component GetExistingComponent(Type type)
        {
            foreach (var c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            return m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T[] GetComponents<T>()
        {
            return m_Components.Where(c => !c.m_Destroyed && c is T).Cast<T>().ToArray();
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (var go in m_Transform.SelfAndDescendants(includeInactive))
            {
                var c = go.GetExistingComponent(type);
                if (c != null) return c;
            }
            return BlankIfPlaceholder(type);
        }

        // On a placeholder a component asked for and not found is one the prefab would hold.
        Component BlankIfPlaceholder(Type type)
        {
            return m_Placeholder && !m_Destroyed ? Placeholders.AddBlankComponent(this, type) : null;
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            foreach (var go in m_Transform.SelfAndDescendants(includeInactive))
                list.AddRange(go.m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)));
            if (list.Count == 0 && (includeInactive || activeInHierarchy))
            {
                var blank = BlankIfPlaceholder(type);
                if (blank != null) list.Add(blank);
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }



        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (m_Destroyed) return;
            bool received = Engine.SendMessageTo(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }


        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (m_Destroyed) return;
            bool received = false;
            foreach (var go in m_Transform.SelfAndDescendants(false).ToList())
                received |= Engine.SendMessageTo(go, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }


        // ---- obsolete shortcut properties ----
        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        // ---- search ----
        public static GameObject Find(string name)
        {
            return Engine.FindGameObject(name);
        }



    }
}
