// Stand-in for the Unity engine: the player loop. It keeps the live objects, sends the Unity
// messages (found by name on any access level), runs coroutines and Invoke, clones objects,
// destroys them at the end of the frame and builds the scenes that the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const int DontDestroyScene = -1;
        internal static int ActiveSceneHandle;
        internal static int deferAwake;
        static int buildingScene;
        static int creation;
        static bool inFixed;

        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
        internal static readonly List<SceneInfo> scenes = new List<SceneInfo>();
        static readonly List<PendingLoad> loads = new List<PendingLoad>();
        static int nextSceneHandle = 1;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public float repeat;
            public bool cancelled;
        }

        internal class SceneInfo
        {
            public int handle;
            public string name;
            public int buildIndex;
        }

        class PendingLoad
        {
            public int index;
            public LoadSceneMode mode;
            public AsyncOperation op;
        }

        internal static bool InFixedUpdate
        {
            get { return inFixed; }
        }

        // ---- registry

        internal static void Register(GameObject go)
        {
            all.Add(go);
            go.sceneHandle = buildingScene != 0 ? buildingScene : ActiveSceneHandle;
        }

        internal static GameObject[] Live()
        {
            List<GameObject> list = new List<GameObject>(all.Count);
            foreach (GameObject go in all)
            {
                if (!go.destroyed)
                    list.Add(go);
            }
            return list.ToArray();
        }

        internal static bool IsTypeNamed(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.Name == name || t.FullName == name)
                    return true;
            }
            return false;
        }

        internal static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go.components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    found.Add(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                CollectInChildren(child.gameObject, type, includeInactive, found);
        }

        internal static List<Object> FindObjects(Type type, bool includeInactive, bool includeAssets = false)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Live())
            {
                bool asset = go.transform.root.gameObject.isAsset;
                if (asset && !includeAssets)
                    continue;
                if (!includeInactive && !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                        found.Add(c);
                }
            }
            return found;
        }

        // The first active object at the path, or the one after `skip` others there.
        internal static GameObject FindByName(string path, int skip = 0)
        {
            bool fromRoot = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in Live())
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
                    continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!fromRoot || t.parent == null) && skip-- == 0)
                    return go;
            }
            return null;
        }

        static List<Component> ActiveComponents()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in Live())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (c is Behaviour && !c.destroyed)
                        list.Add(c);
                }
            }
            list.Sort(CompareOrder);
            return list;
        }

        static int CompareOrder(Component a, Component b)
        {
            // Ties go by creation count here, so scripts with the same execution order run in the
            // order they were added; Unity makes no promise about that order.
            int d = ExecutionOrder(a.GetType()).CompareTo(ExecutionOrder(b.GetType()));
            return d != 0 ? d : a.seq.CompareTo(b.seq);
        }

        static int ExecutionOrder(Type t)
        {
            int order;
            if (!executionOrder.TryGetValue(t, out order))
            {
                DefaultExecutionOrder a = (DefaultExecutionOrder)Attribute.GetCustomAttribute(t, typeof(DefaultExecutionOrder), true);
                order = a == null ? 0 : a.order;
                executionOrder[t] = order;
            }
            return order;
        }

        // ---- messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> cache;
            if (!methods.TryGetValue(type, out cache))
            {
                cache = new Dictionary<string, MethodInfo>();
                methods[type] = cache;
            }
            MethodInfo found;
            if (cache.TryGetValue(name, out found))
                return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            cache[name] = found;
            return found;
        }

        internal static bool Invoke(object target, string name, object arg, bool hasArg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
                return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                object value = arg;
                if (!hasArg || (value != null && !ps[0].ParameterType.IsInstanceOfType(value)))
                    value = ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null;
                args = new object[] { value };
            }
            try
            {
                object result = m.Invoke(target, args);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && target is MonoBehaviour)
                    StartCoroutine((MonoBehaviour)target, routine, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static bool Send(GameObject go, string name, object arg, bool hasArg)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                    received |= Invoke(c, name, arg, hasArg);
            }
            return received;
        }

        internal static bool Broadcast(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy)
                return false;
            bool received = Send(go, name, arg, arg != null);
            foreach (Transform child in go.transform.children.ToArray())
                received |= Broadcast(child.gameObject, name, arg);
            return received;
        }

        // ---- life cycle

        internal static void ComponentAdded(Component c)
        {
            c.seq = ++creation;
            InitSerialized(c, 0);
            if (deferAwake == 0 && c.gameObject.activeInHierarchy)
                AwakeAndEnable(c);
        }

        static void AwakeAndEnable(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy)
                return;
            if (!c.awoken)
            {
                c.awoken = true;
                Invoke(c, "Awake", null, false);
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.isEnabled && !c.onEnableCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.onEnableCalled = true;
                Invoke(c, "OnEnable", null, false);
            }
        }

        static void DisableComponent(Component c)
        {
            if (c.onEnableCalled)
            {
                c.onEnableCalled = false;
                Invoke(c, "OnDisable", null, false);
            }
        }

        static void Subtree(GameObject go, bool activeOnly, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (!activeOnly || child.gameObject.active)
                    Subtree(child.gameObject, activeOnly, list);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (deferAwake > 0)
                return;
            List<GameObject> list = new List<GameObject>();
            Subtree(go, true, list);
            foreach (GameObject g in list)
            {
                foreach (Component c in g.components.ToArray())
                    AwakeAndEnable(c);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            Subtree(go, true, list);
            foreach (GameObject g in list)
            {
                foreach (Component c in g.components.ToArray())
                {
                    DisableComponent(c);
                    if (c is MonoBehaviour)
                        StopCoroutines((MonoBehaviour)c, x => true);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || !b.awoken || b.destroyed || !b.go.activeInHierarchy)
                return;
            if (b.isEnabled)
                AwakeAndEnable(b);
            else
                DisableComponent(b);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (comp is Transform)
                go = comp.gameObject;
            if (go != null)
            {
                List<GameObject> list = new List<GameObject>();
                Subtree(go, false, list);
                if (go.activeInHierarchy)
                    Deactivate(go);
                foreach (GameObject g in list)
                {
                    foreach (Component c in g.components.ToArray())
                        DestroyComponent(c);
                    g.destroyed = true;
                    all.Remove(g);
                }
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
            }
            else if (comp != null)
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
            else
            {
                Invoke(obj, "OnDisable", null, false);
                Invoke(obj, "OnDestroy", null, false);
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            DisableComponent(c);
            if (c.awoken)
                Invoke(c, "OnDestroy", null, false);
            c.destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, x => true);
                CancelInvokes(mb, null);
            }
        }

        // ---- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.root = routine;
            c.method = method;
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.waitFor = null;
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    break;
                }
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    break;
                }
                if (c.done)
                    break;
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    c.stack.Push((IEnumerator)y);
                    continue;
                }
                c.waitFor = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds)
                    c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                break;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner && match(c))
                    c.done = true;
            }
        }

        static void ResumeCoroutines(int phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                    continue;
                if (c.owner.destroyed || c.owner.gameObject == null || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                object w = c.waitFor;
                bool ready;
                if (w is WaitForEndOfFrame)
                    ready = phase == 2;
                else if (w is WaitForFixedUpdate)
                    ready = phase == 0;
                else if (phase != 1)
                    ready = false;
                else if (w is WaitForSeconds)
                    ready = Time.frameCount > c.yieldFrame && Time.time >= c.resumeAt;
                else if (w is Coroutine)
                    ready = ((Coroutine)w).done;
                else if (w is AsyncOperation)
                    ready = ((AsyncOperation)w).isDone;
                else
                    ready = Time.frameCount > c.yieldFrame;
                if (ready)
                    Step(c);
            }
            coroutines.RemoveAll(x => x.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            Invocation i = new Invocation();
            i.owner = owner;
            i.method = method;
            i.at = Time.time + time;
            i.repeat = repeat;
            invokes.Add(i);
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in invokes)
            {
                if (i.owner == (object)owner && (method == null || i.method == method))
                    i.cancelled = true;
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in invokes)
            {
                if (!i.cancelled && i.owner == (object)owner && (method == null || i.method == method))
                    return true;
            }
            return false;
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.cancelled || i.owner.destroyed)
                {
                    i.cancelled = true;
                    continue;
                }
                if (Time.time < i.at)
                    continue;
                if (i.repeat > 0f)
                    i.at += i.repeat;
                else
                    i.cancelled = true;
                Invoke(i.owner, i.method, null, false);
            }
            invokes.RemoveAll(x => x.cancelled);
        }

        // ---- cloning

        internal static Object Clone(Object original, Transform parent, int mode, Vector3 position, Quaternion rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = original as GameObject;
            if (root == null && original is Component)
                root = ((Component)original).gameObject;
            if (root == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            deferAwake++;
            GameObject clone;
            try
            {
                clone = CloneTree(root, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, map);
                }
                Transform ct = clone.transform;
                if (parent != null)
                {
                    ct.parentTransform = parent;
                    parent.children.Add(ct);
                }
                if (mode == 0)
                {
                    ct.position = root.transform.position;
                    ct.rotation = root.transform.rotation;
                }
                else if (mode == 2)
                {
                    ct.position = position;
                    ct.rotation = rotation;
                }
            }
            finally
            {
                deferAwake--;
            }
            clone.name = root.name + "(Clone)";
            if (clone.activeInHierarchy)
                Activate(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.isStatic = src.isStatic;
            dst.active = src.activeSelf;
            if (src.transform is RectTransform)
                dst.ReplaceTransform(new RectTransform());
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform)
                CopyFields(src.transform, dst.transform, map);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = dst;
                dst.components.Add(copy);
                copy.seq = ++creation;
                if (c is Behaviour)
                    ((Behaviour)copy).isEnabled = ((Behaviour)c).isEnabled;
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed)
                    continue;
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(object);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !IsSerialized(f))
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, engine, 0));
                }
            }
        }

        // As Unity's serializer does for a new object: serialized strings are "", arrays and
        // lists are empty, and fields of [Serializable] classes hold an instance, never null.
        internal static void InitSerialized(object obj, int depth)
        {
            if (obj.GetType().Assembly == typeof(Object).Assembly || depth > 7)
                return;
            for (Type t = obj.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.FieldType.IsValueType || f.GetValue(obj) != null)
                        continue;
                    object value = NewSerialized(f.FieldType, depth);
                    if (value != null)
                        f.SetValue(obj, value);
                }
            }
        }

        static object NewSerialized(Type type, int depth)
        {
            if (type == typeof(string))
                return "";
            if (type.IsArray)
                return type.GetArrayRank() == 1 ? Array.CreateInstance(type.GetElementType(), 0) : null;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (typeof(Object).IsAssignableFrom(type) || !type.IsSerializable || type.IsAbstract || type.IsInterface
                || (type.Namespace != null && type.Namespace.StartsWith("System"))
                || typeof(Delegate).IsAssignableFrom(type) || type.IsGenericType
                || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return null;
            object value = Activator.CreateInstance(type, true);
            InitSerialized(value, depth + 1);
            return value;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized || f.Name.IndexOf('<') >= 0)
                return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool engine, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType)
                return v;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : v;
            }
            if (depth > 10)
                return v;
            Type type = v.GetType();
            Array array = v as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, engine, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)v;
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                    copy.Add(CopyValue(item, map, engine, depth + 1));
                return copy;
            }
            if (type.IsSerializable && !(v is Delegate))
            {
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : FormatterServices.GetUninitializedObject(type);
                bool eng = type.Assembly == typeof(Object).Assembly;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (eng || IsSerialized(f))
                            f.SetValue(copy, CopyValue(f.GetValue(v), map, eng, depth + 1));
                    }
                }
                return copy;
            }
            return engine ? v : null;
        }

        // ---- scenes

        internal static void RequestLoad(int index, LoadSceneMode mode, AsyncOperation op)
        {
            PendingLoad p = new PendingLoad();
            p.index = index;
            p.mode = mode;
            p.op = op;
            loads.Add(p);
        }

        internal static void ProcessLoads()
        {
            while (loads.Count > 0)
            {
                PendingLoad p = loads.Find(x => x.op == null || x.op.allowSceneActivation);
                if (p == null)
                    return;
                loads.Remove(p);
                LoadNow(p.index, p.mode);
                if (p.op != null)
                    p.op.Finish();
            }
        }

        internal static void LoadNow(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Live())
                {
                    if (go.transform.parent == null && !go.isAsset && go.sceneHandle != DontDestroyScene && !go.destroyed)
                        DestroyNow(go);
                }
                scenes.Clear();
                Time.OnLevelLoad();
            }
            SceneInfo info = new SceneInfo();
            info.handle = nextSceneHandle++;
            info.name = Host.SceneName(index);
            info.buildIndex = index;
            scenes.Add(info);
            if (mode == LoadSceneMode.Single)
                ActiveSceneHandle = info.handle;
            Host.Print("[scene] " + info.name);
            buildingScene = info.handle;
            deferAwake++;
            try
            {
                Host.BuildScene(index);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                deferAwake--;
                buildingScene = 0;
            }
            List<Component> pending = new List<Component>();
            foreach (GameObject go in Live())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (!c.awoken)
                        pending.Add(c);
                }
            }
            pending.Sort(CompareOrder);
            foreach (Component c in pending)
                AwakeAndEnable(c);
            SceneManager.RaiseLoaded(new Scene(info.handle), mode);
        }

        // ---- the frame

        internal static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            foreach (Component c in ActiveComponents())
            {
                Behaviour b = (Behaviour)c;
                if (!c.started && c.awoken && b.isEnabled && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Invoke(c, "Start", null, false);
                }
            }
            // No physics step runs between these calls here, so the loop moves no body and
            // collision messages come only from the host; Unity simulates physics after each
            // FixedUpdate.
            while (Time.NextFixedStep())
            {
                inFixed = true;
                Call("FixedUpdate");
                inFixed = false;
                ResumeCoroutines(0);
            }
            Call("Update");
            RunInvokes();
            ResumeCoroutines(1);
            Call("LateUpdate");
            // End-of-frame coroutines resume right after LateUpdate here, as nothing is rendered;
            // Unity resumes them after the frame has been rendered.
            ResumeCoroutines(2);
            // Destruction here comes after the end-of-frame coroutines, which therefore still see
            // objects destroyed this frame; Unity completes destruction before rendering, and so
            // before those coroutines.
            foreach (KeyValuePair<Object, float> pair in toDestroy.ToArray())
            {
                if (pair.Value <= Time.time)
                {
                    toDestroy.Remove(pair);
                    DestroyNow(pair.Key);
                }
            }
            ProcessLoads();
        }

        static void Call(string message)
        {
            foreach (Component c in ActiveComponents())
            {
                if (c.started && !c.destroyed && ((Behaviour)c).isEnabled && c.gameObject.activeInHierarchy && FindMethod(c.GetType(), message) != null)
                    Invoke(c, message, null, false);
            }
        }
    }
}
