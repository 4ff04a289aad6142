// Stand-in for the Unity engine: the base of all engine objects (UnityEngine.Object, ScriptableObject).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_NextId = 1;
        readonly int m_InstanceId = s_NextId++;
        string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_DestroyPending;

        public string name
        {
            get { return GetName(); }
            set { SetName(value ?? ""); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }


        internal bool IsAlive { get { return !m_Destroyed; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other == null) return m_Destroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return m_InstanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- creation ----
        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null, null);
        }

        // ---- destruction ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }


        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c) go = c.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- search ----
        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in Engine.SceneObjectsOfType(type)) return o;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }



        // Called by the engine when the object goes away for good.
        internal virtual void OnEngineDestroy() { m_Destroyed = true; }
    }

    public partial class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Engine.InvokeMessage(so, "Awake");
            Engine.InvokeMessage(so, "OnEnable");
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }
}
