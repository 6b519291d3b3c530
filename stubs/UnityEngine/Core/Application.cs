// Stand-in for the Unity engine: Application, answered by the host (data folder, language, quit).
namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get { return Host.DataPath; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return Host.SystemLanguage; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            // Fixed to WindowsPlayer in this stub whatever the host system; Unity reports the
            // platform it runs on.
            get { return RuntimePlatform.WindowsPlayer; }
        }

        public static bool CanStreamedLevelBeLoaded(string levelName)
        {
            return Host.SceneIndex(levelName) >= 0;
        }

        public static bool CanStreamedLevelBeLoaded(int levelIndex)
        {
            return levelIndex >= 0 && levelIndex < Host.SceneCount;
        }

        public static void Quit()
        {
            Host.Print("[quit]");
            Host.QuitRequested = true;
        }
    }
}
