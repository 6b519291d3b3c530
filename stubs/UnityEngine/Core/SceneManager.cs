// Stand-in for the Unity engine: UnityEngine.SceneManagement. Scenes are built by the host from
// its list of scenes (by name or build index); a load happens at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        readonly int handle;

        internal Scene(int handle)
        {
            this.handle = handle;
        }

        Engine.SceneInfo Info
        {
            get
            {
                int h = handle;
                return Engine.scenes.Find(s => s.handle == h);
            }
        }

        public string name
        {
            get { return handle == Engine.DontDestroyScene ? "DontDestroyOnLoad" : Info == null ? null : Info.name; }
        }

        public int buildIndex
        {
            get { return Info == null ? -1 : Info.buildIndex; }
        }

        public bool isLoaded
        {
            get { return Info != null || handle == Engine.DontDestroyScene; }
        }

        public bool IsValid()
        {
            return handle != 0;
        }

        public int rootCount
        {
            get { return GetRootGameObjects().Length; }
        }

        public GameObject[] GetRootGameObjects()
        {
            System.Collections.Generic.List<GameObject> roots = new System.Collections.Generic.List<GameObject>();
            // Here an invalid scene gives an empty array, and a scene that is not loaded gives
            // whatever live objects still carry its handle; Unity throws an ArgumentException in
            // both cases.
            if (handle == 0)
                return roots.ToArray();
            foreach (GameObject go in Engine.Live())
            {
                if (go.transform.parent == null && !go.isAsset && go.sceneHandle == handle)
                    roots.Add(go);
            }
            return roots.ToArray();
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.handle == b.handle;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.handle != b.handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene && ((Scene)other).handle == handle;
        }

        public override int GetHashCode()
        {
            return handle;
        }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded != null)
                sceneLoaded(scene, mode);
        }

        public static int sceneCountInBuildSettings
        {
            get { return Host.SceneCount; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveSceneHandle);
        }

        static int IndexOf(string sceneName)
        {
            int index = Host.SceneIndex(sceneName);
            if (index < 0)
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return index;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            int index = IndexOf(sceneName);
            if (index >= 0)
                Engine.RequestLoad(index, mode, null);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            Engine.RequestLoad(sceneBuildIndex, mode, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            int index = IndexOf(sceneName);
            if (index < 0)
                return null;
            return LoadSceneAsync(index, mode);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestLoad(sceneBuildIndex, mode, op);
            return op;
        }
    }
}
