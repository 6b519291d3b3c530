// Stand-in for the Unity engine: the host-facing part (not a Unity API). The program that plays
// Unity's part registers the scenes, starts scene 0, steps frames, drives the scripted input,
// plays the physics engine's part for triggers, clicks buttons, and prints the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<KeyValuePair<string, Action>> sceneList = new List<KeyValuePair<string, Action>>();

        public static TextWriter Output = Console.Out;
        public static string DataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static SystemLanguage SystemLanguage = SystemLanguage.English;
        public static bool QuitRequested;

        static readonly Dictionary<string, int> printedAt = new Dictionary<string, int>();

        // Prints a line of the log; a line that the last frame printed too is collapsed, as the
        // console's Collapse does, so a message logged every frame shows once.
        internal static void Print(string line)
        {
            int frame;
            bool repeated = printedAt.TryGetValue(line, out frame) && frame >= Time.frameCount - 1;
            printedAt[line] = Time.frameCount;
            if (!repeated)
                Output.WriteLine(line);
        }

        // ---- scenes

        public static void AddScene(string name, Action build)
        {
            sceneList.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static int SceneCount
        {
            get { return sceneList.Count; }
        }

        internal static int SceneIndex(string name)
        {
            return sceneList.FindIndex(s => s.Key == name);
        }

        internal static string SceneName(int index)
        {
            return sceneList[index].Key;
        }

        internal static void BuildScene(int index)
        {
            sceneList[index].Value();
        }

        public static string ActiveScene
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        // A prefab: an object tree that is in no scene and gets no messages until it is instantiated.
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        // An animation clip asset of the given length (a clip's length comes from its curves).
        public static AnimationClip AnimationClip(string name, float length)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.clipLength = length;
            return clip;
        }

        public static void AddResource(string path, Object asset)
        {
            Resources.assets[path] = asset;
        }

        public static void Start()
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.GetName().Name != "Assembly-CSharp")
                    continue;
                foreach (Type t in a.GetTypes())
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                            m.Invoke(null, null);
                    }
                }
            }
            Engine.LoadNow(0, LoadSceneMode.Single);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !QuitRequested; i++)
                Engine.Frame();
        }

        public static int Frame
        {
            get { return Time.frameCount; }
        }

        // ---- input: keys by KeyCode name, buttons and axes by the game's input names

        public static void Hold(string name)
        {
            Input.Hold(name);
        }

        public static void Release(string name)
        {
            Input.Release(name);
        }

        public static void Tap(string name)
        {
            Input.Tap(name);
        }

        public static void SetAxis(string name, float value)
        {
            Input.SetAxis(name, value);
        }

        public static void ReleaseAll()
        {
            Input.ReleaseAll();
        }

        public static string[] Joysticks
        {
            get { return Input.joysticks; }
            set { Input.joysticks = value; }
        }

        // ---- objects

        // An object by name or path; "name#n" is the n-th active one of that name (or path), in the
        // order they were made.
        public static GameObject Find(string path)
        {
            int hash = path.LastIndexOf('#');
            int n;
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n) && n > 0)
                return Engine.FindByName(path.Substring(0, hash), n - 1);
            GameObject go = Engine.FindByName(path);
            if (go != null)
                return go;
            foreach (GameObject g in Engine.Live())
            {
                if (g.name == path && !g.transform.root.gameObject.isAsset)
                    return g;
            }
            return null;
        }

        // A click, as the UI's input module would send it: a UI Button runs its onClick, any
        // other object gets the message OnClick (as NGUI's camera sends it).
        public static void Click(GameObject target)
        {
            UI.Button button = target.GetComponent<UI.Button>();
            if (button != null)
                button.onClick.Invoke();
            else
                target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        // The physics engine's part: mover enters, stays in or leaves the trigger. A mover that enters
        // is where the trigger is. The trigger hears of each of the mover's colliders (e.g. a car's
        // body and its chassis), the mover once; a disabled collider takes no part.
        public static void Trigger(GameObject mover, GameObject trigger, string message = "OnTriggerEnter")
        {
            Collider triggerCollider = trigger.GetComponentInChildren<Collider>(true);
            if (triggerCollider != null && !triggerCollider.enabled)
                return;
            if (message == "OnTriggerEnter")
                mover.transform.position = trigger.transform.position;
            foreach (Collider moverCollider in mover.GetComponentsInChildren<Collider>(true))
            {
                if (moverCollider.enabled)
                    Engine.Send(trigger, message, moverCollider, true);
            }
            Engine.Send(mover, message, triggerCollider, true);
            Rigidbody body = mover.GetComponentInParent<Rigidbody>();
            if (body != null && body.gameObject != mover)
                Engine.Send(body.gameObject, message, triggerCollider, true);
        }

        // The physics engine's part: a and b collide at the given relative speed (along a's forward).
        public static void Collide(GameObject a, GameObject b, float speed)
        {
            Vector3 velocity = a.transform.forward * speed;
            Engine.Send(a, "OnCollisionEnter", Hit(b, velocity), true);
            Engine.Send(b, "OnCollisionEnter", Hit(a, velocity), true);
        }

        static Collision Hit(GameObject other, Vector3 velocity)
        {
            Collision c = new Collision();
            c.hitCollider = other.GetComponentInChildren<Collider>(true);
            c.hitRelativeVelocity = velocity;
            c.hitImpulse = velocity;
            ContactPoint contact = new ContactPoint();
            contact.contactNormal = velocity.normalized * -1f;
            c.hitContacts = new[] { contact };
            return c;
        }

        // ---- the screen: the texts of the active, enabled components that show one

        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    Behaviour b = c as Behaviour;
                    if (b == null || !b.isEnabled || c.destroyed)
                        continue;
                    PropertyInfo p = c.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
                    if (p == null || p.PropertyType != typeof(string) || !p.CanRead)
                        continue;
                    string text = (string)p.GetValue(c);
                    if (!string.IsNullOrEmpty(text))
                        sb.Append(PathOf(go)).Append(": ").Append(text.Replace("\n", " | ")).Append('\n');
                }
            }
            return sb.ToString();
        }

        public static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                path = t.name + "/" + path;
            return path;
        }
    }
}
