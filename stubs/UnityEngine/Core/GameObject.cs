// Stand-in for the Unity engine: GameObject, with its name, tag, layer, active state,
// components and transform tree, the look-ups by name and tag, and the messages.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Imitates a Unity GameObject: a component list headed by its Transform, activity worked out
    /// up the parent chain, and look-ups, messages and tag searches that go through the internal
    /// Engine class.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal int sceneHandle;
        internal bool isAsset;
        internal bool active = true;
        Transform tr;

        /// <summary>
        /// Any string can be stored here, whereas Unity throws when a tag that is not defined in
        /// the project's tag list is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public bool isStatic;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            tr = rect ? new RectTransform() : new Transform();
            tr.gameObject = this;
            this.components.Add(tr);
            Engine.Register(this);
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform) && t != typeof(Transform))
                    AddComponent(t);
            }
        }

        public Transform transform
        {
            get { return tr; }
        }

        internal void ReplaceTransform(Transform t)
        {
            t.CopyFrom(tr);
            components[components.IndexOf(tr)] = t;
            tr = t;
            t.gameObject = this;
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Scene scene
        {
            get { return new Scene(tr.root.gameObject.isAsset ? 0 : tr.root.gameObject.sceneHandle); }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed)
                    return false;
                Transform p = tr.parent;
                if (p == null)
                    return !isAsset;
                return p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == active)
                return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (!was && now)
                Engine.Activate(this);
            else if (was && !now)
                Engine.Deactivate(this);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                if (componentType == typeof(RectTransform) && !(tr is RectTransform))
                    ReplaceTransform(new RectTransform());
                return tr;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                    return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && Engine.IsTypeNamed(c.GetType(), type))
                    return c;
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                    results.Add(t);
            }
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    list.Add(c);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Engine.CollectInChildren(this, type, includeInactive, list);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            List<Component> found = new List<Component>();
            Engine.CollectInChildren(this, typeof(T), includeInactive, found);
            foreach (Component c in found)
                results.Add((T)(object)c);
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInChildren(false, results);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            Engine.CollectInChildren(this, type, includeInactive, found);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                    continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                // No activity check is made here, unlike Unity, whose GetComponentInParent(Type)
                // without includeInactive skips components on inactive objects.
                Component c = t.gameObject.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            for (Transform t = tr; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                    list.AddRange(t.gameObject.GetComponents<T>());
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.Send(this, methodName, value, value != null) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            for (Transform t = tr; t != null; t = t.parent)
                received |= Engine.Send(t.gameObject, methodName, value, value != null);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = Engine.Broadcast(this, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            return Engine.FindByName(name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws for an
            // undefined tag.
            foreach (GameObject go in Engine.Live())
            {
                if (go.tag == tag && go.activeInHierarchy)
                    return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here, where Unity throws instead.
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.Live())
            {
                if (go.tag == tag && go.activeInHierarchy)
                    list.Add(go);
            }
            return list.ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            // Every shape but Sphere gets a BoxCollider, and the MeshFilter gets no mesh. Unity
            // gives Capsule and Cylinder a CapsuleCollider and Plane and Quad a MeshCollider, and
            // it also assigns the built-in mesh and a default material.
            if (type == PrimitiveType.Sphere)
                go.AddComponent<SphereCollider>();
            else
                go.AddComponent<BoxCollider>();
            return go;
        }
    }
}
