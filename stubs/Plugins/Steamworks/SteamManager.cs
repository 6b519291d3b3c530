// Stand-in for the SteamManager script of the Steamworks.NET sample, with the project's added
// activeInputHandle. Reading Initialized creates the manager if the scene has none; its Awake starts
// the Steam API (which succeeds here) and keeps it across scenes; its Update runs the callbacks.
using UnityEngine;
using Steamworks;

public class SteamManager : MonoBehaviour
{
    public static InputHandle_t activeInputHandle;

    private static SteamManager s_instance;
    private bool m_bInitialized;

    private static SteamManager Instance
    {
        get
        {
            if (s_instance == null)
                return new GameObject("SteamManager").AddComponent<SteamManager>();
            return s_instance;
        }
    }

    public static bool Initialized
    {
        get { return Instance.m_bInitialized; }
    }

    private void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;

        DontDestroyOnLoad(gameObject);

        m_bInitialized = SteamAPI.Init();
    }

    private void OnDestroy()
    {
        if (s_instance == this)
            s_instance = null;
    }

    private void Update()
    {
        if (!m_bInitialized)
            return;

        SteamAPI.RunCallbacks();
    }
}
