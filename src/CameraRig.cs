/*
 * Splits the screen among one to four local racers. Start looks up the game singletons and the
 * race manager, and collects minimap cameras for rally, NASCAR and F1 races; for other race types
 * it calls Setup straight away. Setup orders the tagged player cars by PlayerNum and passes
 * GameManager.Players to SetupCameras, which gives each player slot a race camera, a HUD overlay,
 * viewport rects and a follow target. Update rotates the active audio listener every frame, hides
 * HUDs whose debug switch is off, and fades every HUD once when the race manager reports the
 * finish. The public Disable and Enable methods switch HUDs, race progress and minimaps off and on
 * again, using the same arrays and game-type rules as SetupCameras.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;
using System.Linq;
using RacingGameKit;

public class CameraRig : MonoBehaviour
{

    /// <summary>
    /// Set on the first frame Update sees IsRaceFinished. After that the finish branch does
    /// nothing, so the HUD fade runs only once per race.
    /// </summary>
    private bool ended;

    private GameManager gameManager;
    private GameMaster gameMaster;

    /// <summary>
    /// Every active object tagged "Player" when Setup ran. Setup reorders this array so that entry
    /// k stays paired with auxIds[k], in ascending PlayerNum order.
    /// </summary>
    private GameObject[] playerObjects;

    private Race_Manager raceManager;

    /// <summary>
    /// PlayerNum values copied from playerObjects after sorting, one per object and in the same
    /// order.
    /// </summary>
    private int[] playersId;
    /// <summary>
    /// Zero-based PlayerNum of each playerObjects entry, used only as the sort key. An object
    /// without a CarController keeps the default 0, so it sorts alongside player 1.
    /// </summary>
    private int[] auxIds;

    /// <summary>
    /// One race camera per player slot, 0 to 3. SetupCameras sets their rects and targets. The
    /// finish fade in Update loops over this array's length to choose which UI entries to hide, so
    /// UI needs at least as many entries as there are cameras.
    /// </summary>
    public Camera[] gameCameras;

    /// <summary>
    /// HUD roots by player slot. SetupCameras and Update expect each root to carry a UIPanel and a
    /// CarUI, with a Camera on the root or a child, and fetch them with GetComponent.
    /// </summary>
    public GameObject[] UI;
    /// <summary>
    /// Panels faded when a player's HUD is hidden in the multiplayer rally, NASCAR and F1 branch of
    /// Update. Update reads this array's length before any HUD handling, so it has to be assigned.
    /// </summary>
    public UIPanel[] UIPanels;

    public Transform raceProgress;

    /// <summary>
    /// Labels that receive a player's position text when that player's HUD is hidden in the
    /// multiplayer branch. Slots 1 to 3 are indexed directly, so each slot that can be hidden needs
    /// an entry here and in finishPosLabelNames.
    /// </summary>
    public UILabel[] finishPosLabels;
    public UILabel[] finishPosLabelNames;

    /// <summary>
    /// Listeners cycled by Update. audioListenerActiveCounter is the index enabled on the next
    /// frame; if it is set from outside, it must stay below the array length.
    /// </summary>
    public AudioListener[] audioListeners;
    public int audioListenerActiveCounter;

    /// <summary>
    /// Transforms whose local position SetupCameras resets to zero after it lays out the cameras.
    /// </summary>
    public Transform[] anchors;

    /// <summary>
    /// Minimap cameras. In rally, NASCAR and F1 races Start replaces the assigned array with
    /// cameras tagged "CameraMinimap", ordered by object name. Later code treats index 0 as the
    /// first map and index 1 as the second, and most minimap steps act only when at least two
    /// exist.
    /// </summary>
    public Camera[] minimapCamera;


    /// <summary>
    /// Becomes true only at the end of Setup, once cameras are laid out; nothing in this class sets
    /// it back.
    /// </summary>
    public bool isMultiplayerSetupDone;

    #region debugUI
    /// <summary>
    /// Per-slot HUD switches. Start forces all four to true. When one is set to false, Update hides
    /// that slot's HUD on every frame until the race ends, and EnableAllUI reads the switches to
    /// decide which HUDs to reactivate.
    /// </summary>
    public bool isUI0Enabled = true;
    public bool isUI1Enabled = true;
    public bool isUI2Enabled = true;
    public bool isUI3Enabled = true;
    #endregion

    void Awake()
    {
        // Runs in Awake, so the button manager, if the scene has one, refreshes its buttons before
        // this component's Start.
        Manager_ButtonImages mbi = FindObjectOfType<Manager_ButtonImages>();
        if (mbi != null)
        {
            mbi.UpdateButtons();
        }
    }

    // Use this for initialization
    void Start()
    {
        // Resets the switches so values set in the inspector never carry into a race; a switch can
        // only be turned off after Start.
        isUI0Enabled = true;
        isUI1Enabled = true;
        isUI2Enabled = true;
        isUI3Enabled = true;


        // Both singletons must exist before this Start runs. An object named "_RaceManager"
        // carrying a Race_Manager is also required, because Update reads IsRaceFinished from it
        // every frame.
        gameManager = GameManager.Instance;
        gameMaster = GameMaster.Instance;
        raceManager = GameObject.Find("_RaceManager").GetComponent<RacingGameKit.Race_Manager>();
        ended = false;

        // Rally, NASCAR and F1 use scene minimap cameras, so their count and order come from the
        // tagged objects rather than the inspector.
        if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR || gameMaster.gameType == GameType.F1)
        {
            minimapCamera = null;
             // Ordering by name gives each map a fixed index however FindGameObjectsWithTag
             // happens to return them.
             var objMinimapoCam = GameObject.FindGameObjectsWithTag("CameraMinimap").OrderBy(go => go.name).ToArray();

            // FindGameObjectsWithTag returns an empty array when nothing matches. In that case
            // minimapCamera stays null and every later minimap step is skipped.
            if (objMinimapoCam != null && objMinimapoCam.Length > 0)
            {
                minimapCamera = new Camera[objMinimapoCam.Length];

                for (int i = 0; i < objMinimapoCam.Length; i++)
                {

                    // An entry stays null when its tagged object has no Camera component.
                    minimapCamera[i] = objMinimapoCam[i].GetComponent<Camera>();

                    if (minimapCamera[i] != null)
                    {
                        // With the cup's minimap option off, the cameras are disabled here.
                        // SetupCameras and EnableAllMiniMap check the same option before enabling
                        // any map, so the maps stay off.
                        if (DirectorUp._cup.showMinimap == false)
                        {
                            minimapCamera[i].enabled = false;
                        }
                    }

                }
            }
        }

        // The other race types lay out cameras at once. For the three minimap types Start ends
        // without calling Setup, so their layout waits for a call to the public Setup.
        if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR && gameMaster.gameType != GameType.F1)
        {
            Setup();
            
        }

    }

    // Update is called once per frame
    void Update()
    {
        // While the log canvas is shown, Update does nothing, so listener rotation and HUD
        // handling pause.
        if (Manager_Input._logCanvas != null)
            if (Manager_Input._logCanvas.activeSelf == true)
                return;

        // With two or more listeners, one is enabled and all others disabled on each frame, and
        // the index then advances. With three listeners, frames enable 0, 1, 2, 0 and so on. A
        // single listener is left untouched.
        if (audioListeners != null)
        {
            if (audioListeners.Length > 1)
            {

                audioListeners[audioListenerActiveCounter].enabled = true;

                for (int i = 0; i < audioListeners.Length; i++)
                {
                    if (i != audioListenerActiveCounter)
                    {
                        audioListeners[i].enabled = false;
                    }
                }

                // The index advances after the enable pass, so the listener used on a frame is the
                // one the previous frame left in the field.
                audioListenerActiveCounter++;

                if (audioListenerActiveCounter >= audioListeners.Length)
                    audioListenerActiveCounter = 0;
            }
        }


        // HUD handling needs UIPanels to hold at least one entry; otherwise nothing below runs.
        if (UI != null)
        {
            if (UIPanels.Length > 0)
            {
                // Once the race manager reports the end, only the first frame acts. Later frames
                // take this branch with nothing to do, so per-slot hiding stops for good.
                if (raceManager.IsRaceFinished)
                {
                    if (!ended)
                    {
                        //Ponemos las UI en alpha cero
                        ended = true;

                        // Loops over the camera count rather than UI's length. Each slot that has
                        // a camera gets its panel faded to zero and its CarUI stopped.
                        for (int i = 0; i < gameCameras.Length; i++)
                        {
                            // Sets alpha to zero, which hides the panel, and stops its CarUI, but
                            // leaves the HUD object itself active.
                            UI[i].GetComponent<UIPanel>().alpha = 0;
                            UI[i].GetComponent<CarUI>().enabled = false;
                        }

                        // The minimap cameras are switched off only when there are at least two; a
                        // single map stays as it was.
                        if (minimapCamera != null)
                        {
                            if (minimapCamera.Length >= 2)
                            {
                                for (int i = 0; i < minimapCamera.Length; i++)
                                {
                                    minimapCamera[i].enabled = false;
                                }
                            }
                        }

                        return;
                    }

                }
                else
                {
                    // Hides slot 0's HUD on every frame its switch is off. The length check skips
                    // this when UI has no slot 0.
                    if (isUI0Enabled == false && UI.Length > 0)
                    {
                        { 
                            // In multiplayer rally, NASCAR and F1, the slot's UIPanels entry is
                            // hidden and the slot's position and name are copied into the finish
                            // labels, which are then shown. Every other case fades only the HUD
                            // root's own UIPanel.
                            if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR || gameMaster.gameType == GameType.F1)
                            {
                                if (gameManager.GameplayMode == GameMode.Multiplayer)
                                {

                                    if (UIPanels != null)
                                    {
                                        if (UIPanels.Length > 0)
                                        {
                                            UIPanels[0].alpha = 0;
                                        }
                                    }

                                    if (finishPosLabels != null)
                                    {
                                        if (finishPosLabels.Length > 0)
                                        {
                                            // Text is copied from the slot's CarUI labels on every
                                            // frame the switch is off, so the finish label shows
                                            // whatever those labels hold at that moment.
                                            finishPosLabels[0].text = UI[0].GetComponent<CarUI>().position.text;
                                            finishPosLabels[0].gameObject.SetActive(true);
                                        }
                                    }       
                                    
                                    if (finishPosLabelNames != null)
                                    {
                                        if (finishPosLabelNames.Length > 0)
                                        {
                                            finishPosLabelNames[0].text = UI[0].GetComponent<CarUI>().positionName.text;
                                        }
                                    }


                                }
                                else
                                {
                                    UI[0].GetComponent<UIPanel>().alpha = 0;
                                }
                            }
                            else
                            {
                                UI[0].GetComponent<UIPanel>().alpha = 0;
                            }
                        }


                        // CarUI is stopped in every case, after its texts have been read.
                        UI[0].GetComponent<CarUI>().enabled = false;
                    }

                    // Slots 1 to 3 repeat the slot 0 steps but index UIPanels, finishPosLabels and
                    // finishPosLabelNames directly. In multiplayer rally, NASCAR and F1, each of
                    // those arrays needs an entry for the slot.
                    if (isUI1Enabled == false && UI.Length > 1)
                    {
                        {
                            if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR || gameMaster.gameType == GameType.F1)
                            {
                                if (gameManager.GameplayMode == GameMode.Multiplayer)
                                {
                                    UIPanels[1].alpha = 0;
                                    finishPosLabels[1].text = UI[1].GetComponent<CarUI>().position.text;
                                    finishPosLabelNames[1].text = UI[1].GetComponent<CarUI>().positionName.text;
                                    finishPosLabels[1].gameObject.SetActive(true);
                                }
                                else
                                {
                                    UI[1].GetComponent<UIPanel>().alpha = 0;
                                }
                            }
                            else
                            {
                                UI[1].GetComponent<UIPanel>().alpha = 0;
                            }
                        }
                        UI[1].GetComponent<CarUI>().enabled = false;
                    }

                    if (isUI2Enabled == false && UI.Length > 2)
                    {
                        // Slot 2 fades its UIPanels entry before choosing a branch. In the
                        // non-multiplayer cases, both that panel and the HUD root's own panel
                        // therefore go to zero.
                        UIPanels[2].alpha = 0;

                        {
                            if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR || gameMaster.gameType == GameType.F1)
                            {
                                if (gameManager.GameplayMode == GameMode.Multiplayer)
                                {
                                    UIPanels[2].alpha = 0;
                            
                                    finishPosLabels[2].text = UI[2].GetComponent<CarUI>().position.text;
                                    finishPosLabelNames[2].text = UI[2].GetComponent<CarUI>().positionName.text;
                                    finishPosLabels[2].gameObject.SetActive(true);
                                }
                                else
                                {
                                    UI[2].GetComponent<UIPanel>().alpha = 0;
                                }
                            }
                            else
                            {
                                UI[2].GetComponent<UIPanel>().alpha = 0;
                            }
                        }


                        UI[2].GetComponent<CarUI>().enabled = false;
                    }


                    // Same handling for the fourth slot; it is reached only when UI has four
                    // entries.
                    if (isUI3Enabled == false && UI.Length > 3)
                    {
                        {
                            if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR || gameMaster.gameType == GameType.F1)
                            {
                                if (gameManager.GameplayMode == GameMode.Multiplayer)
                                {
                                    UIPanels[3].alpha = 0;
                        
                                    finishPosLabels[3].text = UI[3].GetComponent<CarUI>().position.text;
                                    finishPosLabelNames[3].text = UI[3].GetComponent<CarUI>().positionName.text;
                                    finishPosLabels[3].gameObject.SetActive(true);
                                }
                                else
                                {
                                    UI[3].GetComponent<UIPanel>().alpha = 0;
                                }
                            }
                            else
                            {
                                UI[3].GetComponent<UIPanel>().alpha = 0;
                            }
                        }





                        UI[3].GetComponent<CarUI>().enabled = false;
                    }
                }
            }
        }

    }


    /// <summary>
    /// Collects the player cars, sorts them by PlayerNum, logs the resulting order, lays out
    /// cameras for GameManager.Players players and marks setup done. SetupCameras indexes
    /// playerObjects by slot, so after sorting slot 0 holds the car with the lowest PlayerNum.
    /// </summary>
    public void Setup()
    {
        // Only cars that are active at this call are found, so they have to be spawned before
        // Setup runs.
        playerObjects = GameObject.FindGameObjectsWithTag("Player");

        auxIds = new int[playerObjects.Length];


        for (int i = 0; i < playerObjects.Length; i++)
        {
            if (playerObjects[i].GetComponent<CarController>())
            {
                // PlayerNum is stored zero-based, so PlayerNum 2 becomes 1.
                auxIds[i] = playerObjects[i].GetComponent<CarController>().PlayerNum - 1;
            }
        }


        // Exchange sort: for each i, any later smaller key is swapped in, so after the pass for i
        // the smallest remaining key sits at i. Keys 2, 0, 1 become 0, 2, 1 during i = 0 and then
        // 0, 1, 2 during i = 1. MovePosition keeps playerObjects in step, and equal keys are never
        // swapped.
        for (int i = 0; i < auxIds.Length; i++)
        {
            for (int j = i + 1; j < auxIds.Length; j++)
            {
                if (auxIds[j] < auxIds[i])
                {
                    MovePosition(i, j);
                }
            }
        }

        // Builds a space-separated list of PlayerNum in sorted order, such as "1 2 3 ", for the
        // on-screen log.
        string yy = "";
        for (int i = 0; i < playerObjects.Length; i++)
        {
            if (playerObjects[i].GetComponent<CarController>())
            {
                yy += playerObjects[i].GetComponent<CarController>().PlayerNum.ToString() + " ";
            }
        }

        OnScreenLog.Add(yy);

        // Both arrays have playerObjects.Length entries, so index stays below the length and each
        // PlayerNum lands at its sorted position. Every object here needs a CarController for the
        // read to succeed.
        playersId = new int[playerObjects.Length];
        int index = 0;
        for (int i = 0; i < playerObjects.Length; i++)
        {
            if (index < playersId.Length)
            {
                playersId[index] = playerObjects[i].GetComponent<CarController>().PlayerNum;
                index++;
            }
        }

        // Lays out cameras by the configured player count, not by the number of cars found.
        // SetupCameras reads playerObjects[0] up to playerObjects[count - 1], so at least that
        // many tagged cars must exist.
        SetupCameras(gameManager.Players);

        // && binds tighter than ||, so this reads as (AI included and more than one player) or
        // two-player mode. The inner check acts only when AI is included, so two-player mode
        // without AI changes nothing here.
        if (gameManager.IncludeIA && gameManager.Players > 1 || gameMaster.TwoPlayers)
        {
            if (gameManager.IncludeIA)
            {
                //dof: tilt para la ia
                Debug.Log("DOOOOOOOOOONE");
                // Turns off TiltShift on every race camera that has the effect, including cameras
                // the current layout leaves unused.
                for (int i = 0; i < gameCameras.Length; i++)
                {
                    TiltShift ts = gameCameras[i].GetComponent<TiltShift>();
                    if (ts)
                        ts.enabled = false;
                }
            }


        }

        isMultiplayerSetupDone = true;
    }

    /// <summary>
    /// Switches on the player count. One player fills the screen, two players are stacked top and
    /// bottom, and three or four use quarter-screen cells; any other count changes no camera. Each
    /// used slot gets its race camera and HUD camera enabled, with matching rects and a follow
    /// target, while rally and NASCAR keep the rects set in the scene. Rects are Unity's normalized
    /// x, y, width and height, with y measured from the bottom.
    /// </summary>
    void SetupCameras(int length)
    {
        switch (length)
        {
            case 1:
                gameCameras[0].enabled = true;


                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        // Full screen: origin at the bottom-left and width and height both 1.
                        gameCameras[0].rect = new Rect(0, 0, 1, 1);
                    }
                }

                {
                    // The default target is the "_CameraTarget" child of the first sorted car.
                    // Rally and NASCAR instead search for PlayerNum 1, so their target follows
                    // PlayerNum rather than array position.
                    Transform carCameraTarget = playerObjects[0].transform.Find("_CameraTarget");

                    if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                    {
                        foreach (GameObject item in playerObjects)
                        {
                            if (item.GetComponent<CarController>() != null)
                                if (item.GetComponent<CarController>().PlayerNum == 1)
                                {
                                    carCameraTarget = item.transform.Find("_CameraTarget");
                                    break;
                                }
                        }

                    }

                    // A car without a "_CameraTarget" child makes Transform.Find return null,
                    // which leaves the race camera with a null target.
                    gameCameras[0].GetComponent<Race_Camera>().target = carCameraTarget;
                }


                // Shows slot 0's HUD and enables the HUD's camera. That camera gets the same rect
                // as the race camera, so the overlay lines up with the view.
                UI[0].GetComponent<UIPanel>().alpha = 1;
                UI[0].GetComponentInChildren<Camera>().enabled = true;

                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        UI[0].GetComponentInChildren<Camera>().rect = new Rect(0, 0, 1, 1);
                    }
                }

                UI[0].GetComponent<CarUI>().enabled = true;


                //MINIMAPA______________________________
                if (minimapCamera != null)
                {
                    // Minimap layout needs at least two maps and the cup option on. In single
                    // player the second map is disabled and its object deactivated.
                    if (minimapCamera.Length >= 2 && DirectorUp._cup.showMinimap == true)
                    {
                        minimapCamera[0].enabled = true;


                        {
                            if (gameMaster.gameType != GameType.F1)
                            {
                                // F1 keeps the single map's scene rect. Other types place it at x
                                // 0.7 in the bottom half with width 0.5, so it runs to 1.2 and
                                // Unity crops it at the right edge.
                                minimapCamera[0].rect = new Rect(0.7f, 0f, 0.5f, 0.5f);
                            }
                        }


                        minimapCamera[1].enabled = false;
                        minimapCamera[1].gameObject.SetActive(false);
                    }

                }

                //______________________________________




                break;
            // Two players: slot 0 takes the top half (y 0.5, height 0.5) and slot 1 the bottom
            // half.
            case 2:

                gameCameras[0].enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        gameCameras[0].rect = new Rect(0, 0.5f, 1, 0.5f);
                    }
                }


                {
                    Transform carCameraTarget = playerObjects[0].transform.Find("_CameraTarget");

                    // Unlike the single-player case, F1 also searches by PlayerNum here.
                    if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR || gameMaster.gameType == GameType.F1)
                    {
                        foreach (GameObject item in playerObjects)
                        {
                            if (item.GetComponent<CarController>() != null)
                                if (item.GetComponent<CarController>().PlayerNum == 1)
                                {
                                    carCameraTarget = item.transform.Find("_CameraTarget");
                                    break;
                                }
                        }
                        
                    }

                    gameCameras[0].GetComponent<Race_Camera>().target = carCameraTarget;
                }

                gameCameras[0].GetComponent<Race_Camera>().enabled = true;


                UI[0].GetComponent<UIPanel>().alpha = 1;
                UI[0].GetComponentInChildren<Camera>().enabled = true;

                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        UI[0].GetComponentInChildren<Camera>().rect = new Rect(0, 0.5f, 1, 0.5f);
                    }
                }


                // The horizontal two-player option forces the top-half rects even for rally and
                // NASCAR, which the check above skips.
                if (DirectorUp._horizontal2PCamera == true)
                {
                    gameCameras[0].rect = new Rect(0, 0.5f, 1, 0.5f);
                    UI[0].GetComponentInChildren<Camera>().rect = new Rect(0, 0.5f, 1, 0.5f);

                }


                UI[0].GetComponent<CarUI>().enabled = true;

                //MINIMAPA______________________________
                if (minimapCamera != null)
                {
                    // Map 0's placement depends on the type. Other types put it on the right,
                    // starting 0.1 below the screen. Rally and NASCAR center a smaller map (x
                    // 0.28, width 0.45) and drop the second map. The horizontal option brings the
                    // second map back and moves map 0 to the right-hand rect.
                    if (minimapCamera.Length >= 2 && DirectorUp._cup.showMinimap == true)
                    {
                        
                        
                        minimapCamera[0].enabled = true;


                        {
                            if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                            {
                                minimapCamera[0].rect = new Rect(0.65f, -0.1f, 0.5f, 0.5f);
                            }

                            if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                            {
                                minimapCamera[0].rect = new Rect(0.28f, 0f, 0.45f, 0.45f);
                                minimapCamera[1].enabled = false;
                                minimapCamera[1].gameObject.SetActive(false);
                            }

                        }


                        if (DirectorUp._horizontal2PCamera == true)
                        {

                            minimapCamera[1].enabled = true;
                            minimapCamera[1].gameObject.SetActive(true);

                            minimapCamera[0].rect = new Rect(0.65f, -0.1f, 0.5f, 0.5f);
                        }

                    }
                }


                //______________________________________


                gameCameras[1].gameObject.SetActive(true);
                gameCameras[1].GetComponent<Race_Camera>().enabled = true;


                {
                    // Same target choice for slot 1, with the search looking for PlayerNum 2.
                    Transform carCameraTarget = playerObjects[1].transform.Find("_CameraTarget");

                    if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR || gameMaster.gameType == GameType.F1)
                    {
                        foreach (GameObject item in playerObjects)
                        {
                            if (item.GetComponent<CarController>() != null)
                                if (item.GetComponent<CarController>().PlayerNum == 2)
                                {
                                    carCameraTarget = item.transform.Find("_CameraTarget");
                                    break;
                                }
                        }

                    }

                    gameCameras[1].GetComponent<Race_Camera>().target = carCameraTarget;
                }

                gameCameras[1].enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        // Starting at y -0.01, slot 1's rect reaches 0.01 below the screen and
                        // ends at 0.49, leaving a strip 0.01 high below the top half, which begins
                        // at 0.5.
                        gameCameras[1].rect = new Rect(0, -0.01f, 1, 0.5f);
                    }
                }




                // Slot 1's HUD camera uses the same bottom rect, so its overlay lines up with the
                // race camera.
                UI[1].GetComponent<UIPanel>().alpha = 1;
                UI[1].GetComponentInChildren<Camera>().enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        UI[1].GetComponentInChildren<Camera>().rect = new Rect(0, -0.01f, 1, 0.5f);
                    }
                }


                if (DirectorUp._horizontal2PCamera == true)
                {
                    gameCameras[1].rect = new Rect(0, -0.01f, 1, 0.5f);
                    UI[1].GetComponentInChildren<Camera>().rect = new Rect(0, -0.01f, 1, 0.5f);
                }


                UI[1].GetComponent<CarUI>().enabled = true;


                //MINIMAPA______________________________
                if (minimapCamera != null)
                {

                    // Map 1 sits on the right of the upper half (x 0.65, y 0.5 to 0.9), while map
                    // 0 was placed on the right of the lower half.
                    if (minimapCamera.Length >= 2 && DirectorUp._cup.showMinimap == true)
                    {
                        {
                            if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                            {
                                minimapCamera[1].enabled = true;
                                minimapCamera[1].rect = new Rect(0.65f, 0.5f, 0.5f, 0.4f);
                            }
                        }
                        if (DirectorUp._horizontal2PCamera == true)
                        {
                            minimapCamera[1].enabled = true;
                            minimapCamera[1].rect = new Rect(0.65f, 0.5f, 0.5f, 0.4f);
                        }
                    }

                }
                //______________________________________

                break;
            // Three players: slot 0 top-left, slot 1 top-right and slot 2 bottom-left, with no
            // race camera in the bottom-right cell. Top cells start at y 0.51 and left cells are
            // 0.495 wide, which leaves thin gaps between cells.
            case 3:
            {

                gameCameras[0].enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        gameCameras[0].rect = new Rect(0, 0.51f, 0.495f, 0.5f);
                    }
                }

                Transform carCameraTarget = playerObjects[0].transform.Find("_CameraTarget");

                if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                {
                    foreach (GameObject item in playerObjects)
                    {
                        if (item.GetComponent<CarController>() != null)
                            if (item.GetComponent<CarController>().PlayerNum == 1)
                            {
                                carCameraTarget = item.transform.Find("_CameraTarget");
                                break;
                            }
                    }
                }

                gameCameras[0].GetComponent<Race_Camera>().target = carCameraTarget;
                gameCameras[0].GetComponent<Race_Camera>().enabled = true;


                UI[0].GetComponent<UIPanel>().alpha = 1;
                UI[0].GetComponentInChildren<Camera>().enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        UI[0].GetComponentInChildren<Camera>().rect = new Rect(0, 0.51f, 0.495f, 0.5f);
                    }
                }

                UI[0].GetComponent<CarUI>().enabled = true;


                //MINIMAPA______________________________

                if (minimapCamera != null)
                {
                    if (minimapCamera.Length >= 2 && DirectorUp._cup.showMinimap == true)
                    {
                        // Shows only map 0, in the bottom-right quarter the three views leave
                        // free, and drops map 1.
                        minimapCamera[0].enabled = true;
                        minimapCamera[0].rect = new Rect(0.5f, 0f, 0.5f, 0.5f);
                        minimapCamera[1].enabled = false;
                        minimapCamera[1].gameObject.SetActive(false);
                    }

                }




                //______________________________________



                gameCameras[1].gameObject.SetActive(true);

                gameCameras[1].GetComponent<Race_Camera>().enabled = true;
                // Reuses the same local variable for each slot, resetting it to the sorted car's
                // target before the rally and NASCAR search.
                carCameraTarget = playerObjects[1].transform.Find("_CameraTarget");

                if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                {
                    foreach (GameObject item in playerObjects)
                    {
                        if (item.GetComponent<CarController>() != null)
                            if (item.GetComponent<CarController>().PlayerNum == 2)
                            {
                                carCameraTarget = item.transform.Find("_CameraTarget");
                                break;
                            }
                    }
                }

                gameCameras[1].GetComponent<Race_Camera>().target = carCameraTarget;
                gameCameras[1].enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        gameCameras[1].rect = new Rect(0.5f, 0.51f, 0.5f, 0.5f);
                    }
                }


                UI[1].GetComponent<UIPanel>().alpha = 1;
                UI[1].GetComponentInChildren<Camera>().enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        // Slot 1's HUD camera starts at x 0.49 and is 0.51 wide, so it reaches
                        // 0.01 further left than its race camera at x 0.5.
                        UI[1].GetComponentInChildren<Camera>().rect = new Rect(0.49f, 0.51f, 0.51f, 0.5f);
                    }
                }


                UI[1].GetComponent<CarUI>().enabled = true;

                gameCameras[2].gameObject.SetActive(true);

                gameCameras[2].GetComponent<Race_Camera>().enabled = true;
                carCameraTarget = playerObjects[2].transform.Find("_CameraTarget");

                if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                {
                    foreach (GameObject item in playerObjects)
                    {
                        if (item.GetComponent<CarController>() != null)
                            if (item.GetComponent<CarController>().PlayerNum == 3)
                            {
                                carCameraTarget = item.transform.Find("_CameraTarget");
                                break;
                            }
                    }
                }

                gameCameras[2].GetComponent<Race_Camera>().target = carCameraTarget;
                gameCameras[2].enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        gameCameras[2].rect = new Rect(0, 0, 0.495f, 0.5f);
                    }
                }


                UI[2].GetComponent<UIPanel>().alpha = 1;
                UI[2].GetComponentInChildren<Camera>().enabled = true;

                // Slot 2's HUD rect is set for every type. Rally and NASCAR get an exact
                // bottom-left quarter; other types get the -0.01 offset used by the lower views.
                if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                {
                    UI[2].GetComponentInChildren<Camera>().rect = new Rect(0, 0, 0.5f, 0.5f);
                }
                else
                {
                    UI[2].GetComponentInChildren<Camera>().rect = new Rect(0, -0.01f, 0.492f, 0.5f);
                }


                UI[2].GetComponent<CarUI>().enabled = true;

                break;
            }
            // Four players: quadrants in reading order, with slot 3 bottom-right at x 0.5, y 0.
            case 4:
            {

                gameCameras[0].enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        gameCameras[0].rect = new Rect(0, 0.51f, 0.495f, 0.5f);
                    }
                }


                Transform carCameraTarget = playerObjects[0].transform.Find("_CameraTarget");

                if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                {
                    foreach (GameObject item in playerObjects)
                    {
                        if (item.GetComponent<CarController>() != null)
                            if (item.GetComponent<CarController>().PlayerNum == 1)
                            {
                                carCameraTarget = item.transform.Find("_CameraTarget");
                                break;
                            }
                    }
                }

                gameCameras[0].GetComponent<Race_Camera>().target = carCameraTarget;
                gameCameras[0].GetComponent<Race_Camera>().enabled = true;


                UI[0].GetComponent<UIPanel>().alpha = 1;
                UI[0].GetComponentInChildren<Camera>().enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        UI[0].GetComponentInChildren<Camera>().rect = new Rect(0, 0.51f, 0.495f, 0.5f);
                    }
                }
                UI[0].GetComponent<CarUI>().enabled = true;


                //MINIMAPA______________________________

                if (minimapCamera != null)
                {
                    // Four views leave no free quarter. Rally and NASCAR show map 0 in the center,
                    // spanning 0.28 to 0.73 on both axes; other types hide both maps.
                    if (minimapCamera.Length >= 2 && DirectorUp._cup.showMinimap == true)
                    {
                        if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                        {
                            minimapCamera[0].enabled = true;
                            minimapCamera[0].gameObject.SetActive(true);

                            minimapCamera[0].rect = new Rect(0.28f, 0.28f, 0.45f, 0.45f);
                        }
                        else
                        {
                            minimapCamera[0].enabled = false;
                            minimapCamera[0].gameObject.SetActive(false);
                        }

                        minimapCamera[1].enabled = false;
                        minimapCamera[1].gameObject.SetActive(false);
                    }

                }

                //______________________________________



                gameCameras[1].gameObject.SetActive(true);

                gameCameras[1].GetComponent<Race_Camera>().enabled = true;
                carCameraTarget = playerObjects[1].transform.Find("_CameraTarget");

                if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                {
                    foreach (GameObject item in playerObjects)
                    {
                        if (item.GetComponent<CarController>() != null)
                            if (item.GetComponent<CarController>().PlayerNum == 2)
                            {
                                carCameraTarget = item.transform.Find("_CameraTarget");
                                break;
                            }
                    }
                }

                gameCameras[1].GetComponent<Race_Camera>().target = carCameraTarget;
                gameCameras[1].enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        gameCameras[1].rect = new Rect(0.5f, 0.51f, 0.5f, 0.5f);
                    }
                }

                UI[1].GetComponent<UIPanel>().alpha = 1;
                UI[1].GetComponentInChildren<Camera>().enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        UI[1].GetComponentInChildren<Camera>().rect = new Rect(0.49f, 0.51f, 0.51f, 0.5f);
                    }
                }


                UI[1].GetComponent<CarUI>().enabled = true;

                gameCameras[2].gameObject.SetActive(true);

                gameCameras[2].GetComponent<Race_Camera>().enabled = true;
                carCameraTarget = playerObjects[2].transform.Find("_CameraTarget");

                if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                {
                    foreach (GameObject item in playerObjects)
                    {
                        if (item.GetComponent<CarController>() != null)
                            if (item.GetComponent<CarController>().PlayerNum == 3)
                            {
                                carCameraTarget = item.transform.Find("_CameraTarget");
                                break;
                            }
                    }
                }

                gameCameras[2].GetComponent<Race_Camera>().target = carCameraTarget;
                gameCameras[2].enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        gameCameras[2].rect = new Rect(0, 0, 0.495f, 0.5f);
                    }
                }

                UI[2].GetComponent<UIPanel>().alpha = 1;
                UI[2].GetComponentInChildren<Camera>().enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        UI[2].GetComponentInChildren<Camera>().rect = new Rect(0, -0.01f, 0.492f, 0.5f);
                    }
                }


                UI[2].GetComponent<CarUI>().enabled = true;

                gameCameras[3].gameObject.SetActive(true);

                gameCameras[3].GetComponent<Race_Camera>().enabled = true;

                carCameraTarget = playerObjects[3].transform.Find("_CameraTarget");

                if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                {
                    foreach (GameObject item in playerObjects)
                    {
                        if (item.GetComponent<CarController>() != null)
                            if (item.GetComponent<CarController>().PlayerNum == 4)
                            {
                                carCameraTarget = item.transform.Find("_CameraTarget");
                                break;
                            }
                    }
                }

                gameCameras[3].GetComponent<Race_Camera>().target = carCameraTarget;
                gameCameras[3].enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        // Slot 3 covers the exact bottom-right quarter, with no offset.
                        gameCameras[3].rect = new Rect(0.5f, 0, 0.5f, 0.5f);
                    }
                }

                UI[3].GetComponent<UIPanel>().alpha = 1;
                UI[3].GetComponentInChildren<Camera>().enabled = true;
                //Correccion del aspect ratio, solo desactivado para los juegos con Minimapa
                {
                    if (gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR)
                    {
                        UI[3].GetComponentInChildren<Camera>().rect = new Rect(0.5f, 0, 0.5f, 0.5f);
                    }
                }


                UI[3].GetComponent<CarUI>().enabled = true;
                break;
            }
        }

        // Runs after any layout, including counts outside one to four, and moves each anchor to
        // its parent's origin.
        for (int i = 0; i < anchors.Length; i++)
            anchors[i].localPosition = Vector3.zero;

    }

    /// <summary>
    /// Swaps two entries in playerObjects and in auxIds together, so each car stays paired with its
    /// sort key. Despite the parameter names, the exchange is symmetric.
    /// </summary>
    void MovePosition(int from, int to)
    {
        GameObject aux = null;
        aux = playerObjects[from];
        playerObjects[from] = playerObjects[to];
        playerObjects[to] = aux;
        int auxId = auxIds[from];
        auxIds[from] = auxIds[to];
        auxIds[to] = auxId;
    }

    /// <summary>
    /// Acts only when there are at least two maps. In single-player rally and NASCAR only map 0 is
    /// switched off, and the method returns whether or not map 0 was on. In every other case all
    /// maps are disabled. Maps are only disabled, not deactivated, so EnableAllMiniMap can turn
    /// them back on.
    /// </summary>
    public void DisableAllMinimap()
    {
        if (minimapCamera != null)
        {
            if (minimapCamera.Length >= 2)
            {
                if (gameMaster.TwoPlayers == false)
                {
                    //Esto solo para juegos Rally, Nascar (Legacy Y No Legacy)
                    {
                        if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                        {
                            //Esto lo incluyo para arreglar el error que deja pasar cuando solo hay 1 Player en Rally y en Nascar
                            {

                                if (minimapCamera[0].enabled == true)
                                {
                                    minimapCamera[0].enabled = false;
                                }
                                else
                                {
                                    return;
                                }
                            }

                            //En esta condición forzamos a que la minimapa 0 se desactive siempre que sea
                            //para juegos de Rally y para cocnreto cuando solo sea un player.

                            return;



                        }

                    }             
                }


                {
                    {
                        //Esto se aplica siempre o al menos para los juegos que NO son Rally y Nascar y para esos dos 
                        //juegos cuando tengan 2Jugadores.
                        for (int i = 0; i < minimapCamera.Length; i++)
                        {
                            // Covers any number of maps, whereas the enabling code touches only
                            // indices 0 and 1.
                            minimapCamera[i].enabled = false;
                        }
                    }
                }

                

            }
        }
    }

    /// <summary>
    /// Deactivates every HUD root regardless of player count, then hides the race progress bar.
    /// EnableAllUI restores only the slots below the player count.
    /// </summary>
    public void DisableAllUI()
    {
        for (int i = 0; i < UI.Length; i++)
        {
            UI[i].SetActive(false);
        }

        DisableRaceProgress();
    }


    /// <summary>
    /// If no race progress is assigned, this only writes a log line.
    /// </summary>
    public void DisableRaceProgress()
    {
        if (raceProgress != null)
            raceProgress.gameObject.SetActive(false);
        else
            Debug.Log("race progress NOT FOUND");
    }

    /// <summary>
    /// Re-enables maps only when at least two exist and the cup option is on. Single-player rally
    /// and NASCAR turn on only map 0 and return. When that path runs in multiplayer gameplay mode,
    /// map 0 also gets depth 100, so it renders after cameras with lower depth.
    /// </summary>
    public void EnableAllMiniMap()
    {
        Debug.Log("Despausado");
        //MINIMAPA______________________________
        //Codigo que enciende todas las camaras cuando salimos de la pausa
        if (minimapCamera != null)
        {
            if (minimapCamera.Length >= 2 && DirectorUp._cup.showMinimap == true)
            {
                if (gameMaster.TwoPlayers == false)
                {
                    //Esto sólo para juegos Rally, Nascar (Legacy Y No Legacy)
                    {
                        if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                        {
                            //Esto lo incluyo para arreglar el error que deja pasar cuando solo hay 1 Player en Rally y en Nascar
                            {
                                if (minimapCamera[0].enabled == false)
                                {
                                    minimapCamera[0].enabled = true;
                                }
                            }

                            if (gameManager.GameplayMode == GameMode.Multiplayer)
                            {
                                //Mejora del aspect ratio, problemas de los bordes.
                                minimapCamera[0].depth = 100;
                            }

                            //Evitamos que siempre se enciendan.

                            return;


                        }
                    }
                }


                // Otherwise the player count picks the maps: one player gets map 0, two or three
                // players get maps 0 and 1, and four or any other count changes nothing. A map
                // whose object SetupCameras deactivated stays hidden, because only the component
                // is enabled here.
                switch (gameManager.Players)
                {
                    case 1:
                        minimapCamera[0].enabled = true;
                        break;
                    case 2:
                        minimapCamera[0].enabled = true;
                        minimapCamera[1].enabled = true;
                        break;
                    case 3:
                        minimapCamera[0].enabled = true;
                        minimapCamera[1].enabled = true;
                        break;
                    default:
                        break;
                }
            }

        }
        //______________________________________
    }

    /// <summary>
    /// Reactivates HUD roots for slots below GameManager.Players, each according to its debug
    /// switch, so a slot switched off stays inactive. Slots at or above the count keep their
    /// current state. With Players 2 and isUI1Enabled false, UI[0] becomes active and UI[1]
    /// inactive.
    /// </summary>
    public void EnableAllUI()
    {
        for (int i = 0; i < UI.Length; i++)
        {
            if (i < gameManager.Players)
            {
                bool tmpIsUIEnabled = true;

                #region debugUI
                // Slots beyond the fourth have no switch and default to active.
                switch (i)
                {
                    case 0:
                        tmpIsUIEnabled = isUI0Enabled;
                        break;
                    case 1:
                        tmpIsUIEnabled = isUI1Enabled;
                        break;
                    case 2:
                        tmpIsUIEnabled = isUI2Enabled;
                        break;
                    case 3:
                        tmpIsUIEnabled = isUI3Enabled;
                        break;
                    default:
                        break;
                }
                #endregion
                UI[i].SetActive(tmpIsUIEnabled);
            }
        }

        // Race progress visibility follows the cup option rather than always being turned back on.
        if (raceProgress != null)
            raceProgress.gameObject.SetActive(DirectorUp._cup.showRaceProgress);
    }
}
