/*
 * Its Start runs early through execution order -1000, initializing SaveManager and then marking
 * its save as initialized and ready.
 */
using UnityEngine;

[DefaultExecutionOrder(-1000)]
public class XboxPlayerPrefInitializeAsync : MonoBehaviour
{
    private void Start()
    {
        SaveManager.Initialize();
        SaveManager.MicrosftSaveIsInitialized = true;
        SaveManager.MicrosftSaveIsReady = true;
    }
}
