// Part of the stand-in for the Unity engine: GameObject (components, activation, tags, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_IsActive = true;
        internal bool m_DontDestroy;
        internal readonly bool isAsset;
        string m_Tag = "Untagged";

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components) : this(name, bare: true)
        {
            Type transformType = typeof(Transform);
            foreach (var t in components) if (typeof(Transform).IsAssignableFrom(t)) transformType = t;
            Attach((Component)Activator.CreateInstance(transformType, true));
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        /// <summary>A GameObject without a Transform yet (the copier attaches one).</summary>
        internal GameObject(string name, bool bare)
        {
            this.name = name;
            isAsset = Engine.assetMode;
            Engine.Register(this);
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity rejects a tag that is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
        public bool activeSelf => m_IsActive;
        public bool activeInHierarchy => m_IsActive && (m_Transform?.parent == null || m_Transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_IsActive == value) return;
            bool was = activeInHierarchy;
            m_IsActive = value;
            Engine.ActiveChanged(this, was);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            if (c is Transform t && m_Transform == null) { m_Transform = t; components.Insert(0, t); }
            else components.Add(c);
            if (c is MonoBehaviour mb && !isAsset) Engine.behaviours.Add(mb);
        }

        // ---- AddComponent ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform)) ReplaceTransform(new RectTransform());
                return componentType.IsInstanceOfType(m_Transform) ? m_Transform : null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Serializer.Normalize(c);
            Attach(c);
            if (c is MonoBehaviour mb) Engine.WakeOne(mb);
            return c;
        }

        /// <summary>Adding a RectTransform turns the Transform into one, as in Unity.</summary>
        void ReplaceTransform(RectTransform rt)
        {
            Transform old = m_Transform;
            rt.m_GameObject = this;
            rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
            rt.TakeHierarchyOf(old);
            components[0] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
        }

        // ---- GetComponent ----
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.m_Destroyed) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components) if (c is T t && !c.m_Destroyed) list.Add(t);
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (var go in Engine.objects)
                if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }

        // ---- SendMessage ----
        /// <summary>Calls methodName (with one parameter that takes value, or none) on every MonoBehaviour of this active object.</summary>
        internal void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
                MethodInfo m = Engine.FindMessage(mb.GetType(), methodName, value);
                // A method name that no script defines is silently skipped here, while Unity's
                // SendMessage with its default RequireReceiver option logs an error when nothing
                // receives the message.
                if (m != null) Engine.Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
        }
    }
}
