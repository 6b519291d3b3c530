/*
 * Builds and edits a racing track in the scene from a list of piece descriptions. Each Piece
 * record in piecesList is kept paired with a spawned prefab at the same index in listaPiezas, and
 * consecutive pieces are chained by snapping a piece's "entrada" child onto the previous piece's
 * "salida" child. Editing entry points change the selection or the lists, then RedrawTrack re-lays
 * the following pieces, CurveAutoScript assigns terrain settings to curve segments, and
 * GenerarWaypoints rebuilds the waypoints under the "_WayPoints" object. Many methods share the
 * public editing fields (angle, direction, size, scale, terrain and object fields) and
 * selectedPieceNumber, and the redraw loops overwrite those fields with each piece's stored
 * values. Tracks round-trip through a line-per-piece text format, and a second group of methods
 * lays out a grid of quads used to name and take screenshots.
 */
using System.Collections.Generic;
using System.Globalization;
using RacingGameKit;
using UnityEngine;

public class TrackGenerator : MonoBehaviour
{
    /// <summary>
    /// Order matters: the right-hand buttons sit at index 6 plus the matching ANGLE value, which
    /// AutoSelectPieceOnOverwrite relies on (R30 = 1 + 6 = 7, R180 = 6 + 6 = 12). The left-hand
    /// buttons run in reverse angle order, so they need an explicit mapping.
    /// </summary>
    public enum BUTTON_ANGLE { L180, L90, L75, L60, L45, L30, _0_, R30, R45, R60, R75, R90, R180 };
    /// <summary>
    /// The integer value is written to the track text and, minus one, indexes the curve prefab
    /// arrays. For example, _45 (2) selects element 1 of a size's Left array. _0 is handled as a
    /// straight and never indexes those arrays.
    /// </summary>
    public enum ANGLE { _0, _30, _45, _60, _75, _90, _180, };
    public enum DIRECTION { LEFT, RIGHT };
    /// <summary>
    /// The integer value indexes pieceSet.Straight and every TerrainSettings array, so each of
    /// those arrays needs one entry per size, in this order.
    /// </summary>
    public enum SIZE { SHORT, MEDIUM, LARGE, VERYLARGE, XL, XXL };
    /// <summary>
    /// Maps to the width multipliers in ScalePiece. NORMAL leaves the scale at one.
    /// </summary>
    public enum SCALE { NARROWER, NARROW, NORMAL, WIDE, WIDER };

    /// <summary>
    /// The integer value indexes pieceSet.Material, MaterialSide and MaterialNames, and is cast
    /// straight to ChangeTerrain.TERRAIN_TYPE, so all of these must list terrains in the same
    /// order.
    /// </summary>
    public enum TERRAIN_TYPE { Road, Grass, Snow, Sand, Glass };
    /// <summary>
    /// Picks which group of TerrainSettings arrays ChangeScriptTramoCurva copies onto a curve
    /// segment.
    /// </summary>
    enum TIPO_SCRIPT { TRANSITION, INSIDE, INIEND };
    /// <summary>
    /// Role of a curve piece within a run of consecutive curve pieces: the first, a middle one, the
    /// last, or a lone curve.
    /// </summary>
    enum TIPO_CURVA { ENTRADA, CENTRO, SALIDA, SUELTA }
    /// <summary>
    /// NONE is 0, and the code tests "objectType &gt; NONE" to mean the piece carries an object.
    /// The integer value is also what gets serialized.
    /// </summary>
    public enum OBJECT_TYPE { NONE, OBSTACLE, RAMP, MODIFIER, TURBO };

    /// <summary>
    /// Plain data for one piece. Because it is a struct, changing a stored element means copying it
    /// out of piecesList, editing the copy and putting it back, as AddObject and AddHoleFenceObject
    /// do.
    /// </summary>
    [System.Serializable]
    public struct Piece
    {
        public ANGLE angle;
        public DIRECTION direction;
        public SIZE size;
        public SCALE scale;
        public TERRAIN_TYPE center;
        public TERRAIN_TYPE left;
        public TERRAIN_TYPE right;
        public OBJECT_TYPE objectType;
        public int objectVariant;
        public Vector3 objectScale;
        public Vector3 objectPosition;
        public bool objectMirror;
        public bool start;
        /// <summary>
        /// A signed count: its sign picks which end of the piece the count starts from, and
        /// right-turning pieces flip that sign again (see PutHoleObstacle). The two fence counts
        /// follow the same rule.
        /// </summary>
        public int holeCount;
        public int noFenceLeftCount;
        public int noFenceRightCount;

        /// <summary>
        /// Object and hole fields start cleared. Note that objectScale defaults to Vector3.one
        /// here, not the (1, 0.25, 1) used by the editor field.
        /// </summary>
        public Piece(ANGLE angle, DIRECTION direction, SIZE size, SCALE scale, TERRAIN_TYPE center, TERRAIN_TYPE left, TERRAIN_TYPE right)
        {
            this.angle = angle;
            this.direction = direction;
            this.size = size;
            this.scale = scale;
            this.center = center;
            this.left = left;
            this.right = right;
            objectType = OBJECT_TYPE.NONE;
            objectVariant = 0;
            objectScale = Vector3.one;
            objectPosition = Vector3.zero;
            objectMirror = false;
            holeCount = 0;
            noFenceLeftCount = 0;
            noFenceRightCount = 0;
            start = false;
        }
    }

    /// <summary>
    /// Supplies every piece prefab, the start and finish prefabs, and the terrain materials and tag
    /// names.
    /// </summary>
    public PieceSet pieceSet;

    /// <summary>
    /// Set from one of the four data assets below according to objectType. Its prefab array decides
    /// what gets spawned and how many variants exist.
    /// </summary>
    public ObstacleData currentObjectData = null;
    public ObstacleData obstacleData = null;
    public ObstacleData rampData = null;
    public ObstacleData modifierData = null;
    public ObstacleData turboData = null;// Rendimiento, Boost
    public GameObject nextSignalTriggerPrefab = null;
    public GameObject trafficConePrefab = null;

    [Header("")]
    [Space(10)]
    public bool updateCamera = false;
    /// <summary>
    /// These editing fields describe the next piece to place. RedrawTrack and the loader also
    /// overwrite them with each stored piece's values as they walk the track.
    /// </summary>
    public ANGLE angle = ANGLE._0;

    public DIRECTION direction = DIRECTION.LEFT;
    public SIZE size = SIZE.SHORT;
    public TERRAIN_TYPE terrainCenter = TERRAIN_TYPE.Road;

    public TERRAIN_TYPE terrainLeft = TERRAIN_TYPE.Grass;

    public TERRAIN_TYPE terrainRight = TERRAIN_TYPE.Grass;

    public OBJECT_TYPE objectType = OBJECT_TYPE.NONE;
    /// <summary>
    /// AddObject compares the stored type of the selected piece against objectType. Only when they
    /// differ does it tear down the old object and load default position and scale.
    /// </summary>
    public OBJECT_TYPE oldObjectType = OBJECT_TYPE.NONE;

    public int objectVariant = 0;
    public int oldObjectVariant = 0;

    public bool objectMirror = false;
    public bool oldObjectMirror = false;

    public int holeCount = 0;
    public int noFenceLeftCount = 0;
    public int noFenceRightCount = 0;

    public int oldHoleCount = 0;
    public int oldNoFenceLeftCount = 0;
    public int oldNoFenceRightCount = 0;

    /// <summary>
    /// Kept in step with angle and direction by AutoSelectPieceOnOverwrite.
    /// </summary>
    public BUTTON_ANGLE buttonAngle = BUTTON_ANGLE._0_;

    public SCALE scale = SCALE.NORMAL;

    /// <summary>
    /// Parent for every spawned piece. NewTrack creates it, named after trackName, when it is
    /// missing.
    /// </summary>
    public GameObject padre;
    /// <summary>
    /// Same length and order as listaPiezas. Index 0 is the start piece.
    /// </summary>
    public List<Piece> piecesList;
    public List<GameObject> listaPiezas;
    public List<Vector3> listaPostions;
    public List<Quaternion> listaRotations;
    public int insertModeIndx;
    /// <summary>
    /// True: AddPiece inserts after the selection. False: AddPiece replaces the selected piece.
    /// </summary>
    public bool insertMode;
    /// <summary>
    /// Shared cursor into piecesList and listaPiezas. Object and hole methods act on whichever
    /// piece it points to, so loops set it temporarily.
    /// </summary>
    public int selectedPieceNumber;
    /// <summary>
    /// Child count of "_WayPoints" after the last GenerarWaypoints call.
    /// </summary>
    public int numWaypoints;
    /// <summary>
    /// Path length summed over every collected waypoint position, including positions that wpRatio
    /// skips when creating items.
    /// </summary>
    public float longitud;
    public GameObject selectedPiece;
    public Vector3 objectScale = new Vector3(1f, 0.25f, 1f);
    public Vector3 oldObjectScale = new Vector3(1f, 0.25f, 1f);
    public Vector3 objectPosition = Vector3.zero;
    public Vector3 oldObjectPosition = Vector3.zero;
    public Material selectedMaterial;
    /// <summary>
    /// A recoloured clone of the selected piece, named "SelectedPiece" and parented to this object.
    /// </summary>
    public GameObject selectedPieceHighlight;
    public string fileTrackName = "";
    public string trackName = "NewTrack";
    public bool autoSelectPiece = true;
    public bool showObstacleSignal = true;
    public bool autoPlaceTrafficCones = true;

    /// <summary>
    /// The traffic cone settings below are read only by PonerConos.
    /// </summary>
    [Range(1, 15)] public int trafficConeNumber = 5;
    public int trafficConeRepeats = 1;
    [Range(2, 15)] public float trafficConeDistance = 10;
    public Vector2 trafficConeOffset = Vector2.zero;
    public Vector2 trafficConeRandomPosition = Vector2.zero;
    public float trafficConeRandomRotation = 20;

    public AnimationCurve trafficConeCurve = AnimationCurve.Linear(0, 0, 1, 1);

    [Header("Waypoint options")]
    [Space(5)]
    public int wpRatio = 0;
    public float NewWaypointWiderWidth = 5f;
    public bool addF1Waypoint = true;
    public F1WayPoint.WayPointPosition WayPointPosition = F1WayPoint.WayPointPosition.RANDOM;
    public F1WayPoint.WayPointLogic WayPointLogic = F1WayPoint.WayPointLogic.PREVIOUS;
    public float F1WayPointDistance = 4F;


    [Header("Screenshot options")]
    [Space(5)]
    public GameObject camerasRoot;
    public Camera cameraForScreenshots;
    public Light[] lights;
    public Light ScreenshotLight = null;
    /// <summary>
    /// -1 means no camera is chosen. Screenshot names use quadList[currentCamera - 1], so the
    /// screenshot cameras count from 1.
    /// </summary>
    public int currentCamera = -1;
    public string screenshotName = "screenshot";
    public string screenshotPath = "Assets/project_resources/WorldRally/Screenshots/";
    public int multiplicador = 8;
    public int superSample = 1;
    public bool joinLeftAndRight = true;
    public bool autoUpdateScripts = true;
    public int currentResolutionX = 2048;
    public int currentResolutionY = 2048;
    /// <summary>
    /// GenerarGrid overwrites this with the number of rows that contained colliders.
    /// </summary>
    public int gridSize = 8;
    /// <summary>
    /// Upper bound for both the row and the column loops in GenerarGrid.
    /// </summary>
    int maxGridSize = 128;
    public int oldGridSize = 8;
    /// <summary>
    /// Edge length of each grid quad, and also the side of the box used to test it for colliders.
    /// </summary>
    public int quadSize = 256;
    public int oldQuadSize = 256;
    /// <summary>
    /// x is the world x of the grid origin and y is its world z.
    /// </summary>
    public Vector2Int gridPosition = Vector2Int.zero;
    public Vector2Int oldGridPosition = Vector2Int.zero;


    [Header("Script curve data prefabs - short, medium, large, very large, xl, xxl")]
    [Space(5)]

    #region combos_de_datos_por_seccion

    public TerrainSettings[] road_inside;
    public TerrainSettings[] grass_inside;
    public TerrainSettings[] snow_inside;
    public TerrainSettings[] sand_inside;
    public TerrainSettings[] glass_inside;

    [Space(5)]
    public TerrainSettings[] road_transition;
    public TerrainSettings[] grass_transition;
    public TerrainSettings[] snow_transition;
    public TerrainSettings[] sand_transition;
    public TerrainSettings[] glass_transition;

    [Space(5)]
    public TerrainSettings[] road_iniend;
    public TerrainSettings[] grass_iniend;
    public TerrainSettings[] snow_iniend;
    public TerrainSettings[] sand_iniend;
    public TerrainSettings[] glass_iniend;

    #endregion combos_de_datos_por_seccion

    [Header("Editor options")]
    [Space(5)]
    public bool showDefaultInspector = false;
    public bool hideObjectsInScene = true;
    public bool hideTrackInScene = false;
    public int currentTab = 0;
    public int lastTab = 0;
    public int currentObjectTab = 0;
    public int lastObjectTab = 0;
    /// <summary>
    /// Unsaved-changes flag. The navigation methods save and restore it so that browsing leaves it
    /// as it was.
    /// </summary>
    public bool cambiosSinGuardar = false;
    public GameObject currentQuad;
    /// <summary>
    /// Quads kept by GenerarGrid. Their names become screenshot file suffixes.
    /// </summary>
    public List<GameObject> quadList;

    /// <summary>
    /// Appends the finish prefab after the current last piece and then deactivates this whole
    /// object. AddFinishPiece needs padre and at least one entry in listaPiezas at this point.
    /// </summary>
    private void Awake()
    {
        AddFinishPiece();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns a button into an angle and direction pair. The straight button resets the direction to
    /// LEFT, and the default branch leaves both fields unchanged.
    /// </summary>
    public void UpdateButtonActions(BUTTON_ANGLE button)
    {
        switch (button)
        {
            case BUTTON_ANGLE.L30:
                angle = ANGLE._30;
                direction = DIRECTION.LEFT;
                break;
            case BUTTON_ANGLE.L45:
                angle = ANGLE._45;
                direction = DIRECTION.LEFT;
                break;
            case BUTTON_ANGLE.L60:
                angle = ANGLE._60;
                direction = DIRECTION.LEFT;
                break;
            case BUTTON_ANGLE.L75:
                angle = ANGLE._75;
                direction = DIRECTION.LEFT;
                break;
            case BUTTON_ANGLE.L90:
                angle = ANGLE._90;
                direction = DIRECTION.LEFT;
                break;
            case BUTTON_ANGLE.L180:
                angle = ANGLE._180;
                direction = DIRECTION.LEFT;
                break;
            case BUTTON_ANGLE._0_:
                angle = ANGLE._0;
                direction = DIRECTION.LEFT;
                break;
            case BUTTON_ANGLE.R30:
                angle = ANGLE._30;
                direction = DIRECTION.RIGHT;
                break;
            case BUTTON_ANGLE.R45:
                angle = ANGLE._45;
                direction = DIRECTION.RIGHT;
                break;
            case BUTTON_ANGLE.R60:
                angle = ANGLE._60;
                direction = DIRECTION.RIGHT;
                break;
            case BUTTON_ANGLE.R75:
                angle = ANGLE._75;
                direction = DIRECTION.RIGHT;
                break;
            case BUTTON_ANGLE.R90:
                angle = ANGLE._90;
                direction = DIRECTION.RIGHT;
                break;
            case BUTTON_ANGLE.R180:
                angle = ANGLE._180;
                direction = DIRECTION.RIGHT;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Starts a fresh track: containers are created if null, waypoints and every piece are
    /// destroyed, and a start piece is spawned using the current terrain fields. Insert mode is
    /// switched on, so the next placed piece goes after the start piece.
    /// </summary>
    public void NewTrack()
    {
        if (padre == null)
        {
            padre = new GameObject(trackName);
        }

        if (listaPiezas == null)
        {
            listaPiezas = new List<GameObject>();
        }

        if (piecesList == null)
        {
            piecesList = new List<Piece>();
        }

        insertMode = true;
        insertModeIndx = 0;

        DeleteOldWaypoints();
        DeleteAll();
        AddStartPiece();

        GenerarWaypoints();

        // Only the start piece exists here, so this selects index 0.
        selectedPieceNumber = listaPiezas.Count - 1;
        selectedPiece = listaPiezas[selectedPieceNumber];

        HighlightPiece(selectedPiece);

        if (updateCamera)
        {
            UpdateCamera(selectedPiece);
        }

        cambiosSinGuardar = true;
    }

    /// <summary>
    /// AddPiece leaves selectedPieceNumber on the new piece. Redrawing from there re-snaps it and
    /// every following piece onto their predecessors, which realigns the track after an insert or
    /// replacement.
    /// </summary>
    public void PonerPieza()
    {
        if (padre != null)
        {
            AddPiece(true);
            RedrawTrack(selectedPieceNumber);
            GenerarWaypoints();
            HighlightPiece(selectedPiece);

            if (updateCamera)
            {
                UpdateCamera(selectedPiece);
            }
        }
    }

    /// <summary>
    /// Does nothing unless at least two pieces exist. After deletion the selection points at the
    /// piece that moved into the freed slot, or at the previous piece when the last was removed,
    /// and the redraw re-anchors the track from there.
    /// </summary>
    public void EliminarPieza()
    {
        if (listaPiezas.Count > 1)
        {
            DeletePieceAt(selectedPieceNumber);
            RedrawTrack(selectedPieceNumber);
            GenerarWaypoints();
            HighlightPiece(selectedPiece);
            if (updateCamera)
            {
                UpdateCamera(selectedPiece);
            }
        }
    }

    /// <summary>
    /// Steps the selection forward. In overwrite mode with autoSelectPiece on, the piece's geometry
    /// is copied into the editing fields so a replacement starts from the same shape. The stored
    /// object and hole settings are then reloaded into the editor fields.
    /// </summary>
    public void SiguientePieza()
    {
        bool lastChange = cambiosSinGuardar;

        if (selectedPieceNumber < listaPiezas.Count - 1 && listaPiezas.Count > 0)
        {
            selectedPieceNumber++;
            selectedPiece = listaPiezas[selectedPieceNumber];
            if (!insertMode && autoSelectPiece)
            {
                AutoSelectPieceOnOverwrite(selectedPieceNumber);
            }
            HighlightPiece(selectedPiece);
            if (updateCamera)
            {
                UpdateCamera(selectedPiece);
            }
            UpdateSelectedObject();
            UpdateHoleFenceObject();
        }

        cambiosSinGuardar = lastChange;
    }

    public void AnteriorPieza()
    {
        bool lastChange = cambiosSinGuardar;

        // The lower bound is 1, so stepping back never reaches the start piece at index 0.
        if (selectedPieceNumber > 1)
        {
            selectedPieceNumber--;
            selectedPiece = listaPiezas[selectedPieceNumber];
            if (!insertMode && autoSelectPiece)
            {
                AutoSelectPieceOnOverwrite(selectedPieceNumber);
            }
            HighlightPiece(selectedPiece);
            if (updateCamera)
            {
                UpdateCamera(selectedPiece);
            }
            UpdateSelectedObject();
            UpdateHoleFenceObject();
        }

        cambiosSinGuardar = lastChange;
    }

    /// <summary>
    /// Toggles between the two ends. From anywhere other than the last piece it jumps to the last
    /// piece and turns insert mode on. From the last piece it jumps to piece 1.
    /// </summary>
    public void UltimaPieza()
    {
        bool lastChange = cambiosSinGuardar;

        if (listaPiezas.Count > 0)
        {
            if (selectedPieceNumber != listaPiezas.Count - 1)
            {
                selectedPieceNumber = listaPiezas.Count - 1;
                selectedPiece = listaPiezas[selectedPieceNumber];
                insertModeIndx = 0;
                insertMode = true;
            }
            else
            {
                selectedPieceNumber = 1;
                selectedPiece = listaPiezas[selectedPieceNumber];
            }
            HighlightPiece(selectedPiece);
            if (updateCamera)
            {
                UpdateCamera(selectedPiece);
            }
            UpdateSelectedObject();
            UpdateHoleFenceObject();
        }
        cambiosSinGuardar = lastChange;
    }

    /// <summary>
    /// true applies the current terrain fields to the start piece, false applies them to the
    /// selected piece. Either way the selection then advances by one.
    /// </summary>
    public void UpdateTerrenoPieza(bool startPiece = false)
    {
        if (startPiece)
        {
            UpdateStartTerrain();
        }
        else
        {
            UpdateTerrain();
        }
    }

    /// <summary>
    /// Rebuilds the whole track by serializing it and parsing the text back without append, which
    /// runs NewTrack and re-spawns every piece. The old selection index is then restored, so the
    /// rebuilt track must still have that many pieces.
    /// </summary>
    public void RefreshTrack()
    {
        int cachePieza = selectedPieceNumber;
        StringToTrackData(TrackDataToString(), false);
        selectedPieceNumber = cachePieza;
        selectedPiece = listaPiezas[selectedPieceNumber];
        HighlightPiece(selectedPiece);

        if (updateCamera)
        {
            UpdateCamera(selectedPiece);
        }

        UpdateSelectedObject();
        UpdateHoleFenceObject();
    }

    public void PonerObjeto()
    {
        if (padre != null)
        {
            AddObject();
        }
    }

    /// <summary>
    /// Empties both lists without destroying anything. NewTrack runs DeleteAll first, so no piece
    /// objects are left behind. The start piece is never snapped to anything and always records
    /// SHORT, NORMAL and angle 0.
    /// </summary>
    private void AddStartPiece()
    {
        listaPiezas.Clear();
        piecesList.Clear();

        GameObject go = Instantiate(pieceSet.StartPiece, padre.transform);

        UpdateTerrain(go, DIRECTION.LEFT, terrainCenter, terrainLeft, terrainRight);

        listaPiezas.Add(go);
        piecesList.Add(new Piece(ANGLE._0, DIRECTION.LEFT, SIZE.SHORT, SCALE.NORMAL, terrainCenter, terrainLeft, terrainRight));
    }

    /// <summary>
    /// Chooses the prefab: for a straight, Straight[(int)size]; for a curve, the size's Left array
    /// at angle - 1. For example, LARGE with _60 gives LargeLeft[2]. Right curves reuse the left
    /// prefab and are mirrored by RotatePiece. ScalePiece reads the angle and scale fields, so
    /// these must hold the new piece's values.
    /// </summary>
    private void AddPiece(bool replace)
    {
        GameObject pieza = pieceSet.Straight[0];
        Piece newPiece = new Piece(angle, direction, size, scale, terrainCenter, terrainLeft, terrainRight);

        if (angle == ANGLE._0)
        {
            pieza = pieceSet.Straight[(int)size];
        }
        else
        {
            switch (size)
            {
                case SIZE.SHORT:
                    pieza = pieceSet.ShortLeft[(int)angle - 1];
                    break;
                case SIZE.MEDIUM:
                    pieza = pieceSet.MediumLeft[(int)angle - 1];
                    break;
                case SIZE.LARGE:
                    pieza = pieceSet.LargeLeft[(int)angle - 1];
                    break;
                case SIZE.VERYLARGE:
                    pieza = pieceSet.VeryLargeLeft[(int)angle - 1];
                    break;
                case SIZE.XL:
                    pieza = pieceSet.XL_Left[(int)angle - 1];
                    break;
                case SIZE.XXL:
                    pieza = pieceSet.XXL_Left[(int)angle - 1];
                    break;
                default:
                    break;
            }
        }
        GameObject go = Instantiate(pieza, padre.transform);
        ScalePiece(go);
        if (direction == DIRECTION.RIGHT)
        {
            RotatePiece(go, angle);
        }

        // This placement against the piece before the selection is provisional. PonerPieza follows
        // with RedrawTrack from the new index, which re-snaps it onto its real predecessor. On the
        // start piece (index 0) neither terrain nor position is applied here.
        if (selectedPieceNumber > 0)
        {
            UpdateTerrain(go, direction, terrainCenter, terrainLeft, terrainRight);
            UpdatePosition(go, listaPiezas[selectedPieceNumber - 1], direction);
        }

        selectedPiece = go;
        // In insert mode, or when the start piece is selected, the new piece goes right after the
        // selection and the selection moves onto it. With 3 selected, it lands at 4 and the old 4
        // shifts to 5. Otherwise the selected piece is destroyed and the new one takes its index.
        if (insertMode || selectedPieceNumber == 0)
        {
            selectedPieceNumber++;
        }
        else
        {
            DestroyImmediate(listaPiezas[selectedPieceNumber]);
            listaPiezas.RemoveAt(selectedPieceNumber);
            piecesList.RemoveAt(selectedPieceNumber);
        }
        listaPiezas.Insert(selectedPieceNumber, selectedPiece);
        piecesList.Insert(selectedPieceNumber, newPiece);
    }

    /// <summary>
    /// The finish piece is snapped after the last listed piece but is not added to either list, so
    /// it is not serialized. If a "_FinishPoint" object exists, it is moved onto the finish piece's
    /// pose. The terrain uses the current editing fields.
    /// </summary>
    public void AddFinishPiece()
    {
        GameObject go = Instantiate(pieceSet.FinishPiece, padre.transform);
        UpdateTerrain(go, direction, terrainCenter, terrainLeft, terrainRight);
        UpdatePosition(go, listaPiezas[listaPiezas.Count - 1], direction);

        GameObject finishPoint = GameObject.Find("_FinishPoint");
        if (finishPoint != null)
        {
            finishPoint.transform.SetPositionAndRotation(go.transform.position, go.transform.rotation);
        }
    }

    /// <summary>
    /// The "FinishPiece" tag sits on a child of the finish prefab, so the tagged object's parent is
    /// the one destroyed.
    /// </summary>
    public void RemoveFinishPiece()
    {
        GameObject go = GameObject.FindGameObjectWithTag("FinishPiece");
        if (go != null)
        {
            go = go.transform.parent.gameObject;
        }
        if (go != null)
        {
            DestroyImmediate(go);
        }
    }

    /// <summary>
    /// Removes the entry from both lists. The piecesList removal is guarded because the lists can
    /// differ in length while a track is torn down. The selection is then clamped: past the end it
    /// steps back by one, with a single piece left it becomes 0, and with none left it is not
    /// touched.
    /// </summary>
    private void DeletePieceAt(int index)
    {
        if (listaPiezas[index] != null)
        {
            DestroyImmediate(listaPiezas[index]);
        }

        listaPiezas.RemoveAt(index);
        if (piecesList.Count > index)
        {
            piecesList.RemoveAt(index);
        }

        if (listaPiezas.Count > 1)
        {
            if (selectedPieceNumber == listaPiezas.Count)
            {
                selectedPieceNumber--;
            }
            selectedPiece = listaPiezas[selectedPieceNumber];
            HighlightPiece(selectedPiece);
        }
        else if (listaPiezas.Count > 0)
        {
            selectedPieceNumber = 0;
            selectedPiece = listaPiezas[selectedPieceNumber];
            HighlightPiece(selectedPiece);
        }
    }

    /// <summary>
    /// Deleting from the end means each removal leaves the remaining indices unchanged. The
    /// highlight clone is destroyed as well, and the selection returns to 0.
    /// </summary>
    private void DeleteAll()
    {
        while (listaPiezas.Count > 0)
        {
            DeletePieceAt(listaPiezas.Count - 1);
        }
        if (selectedPieceHighlight != null)
        {
            DestroyImmediate(selectedPieceHighlight);
        }
        selectedPieceNumber = 0;
    }

    /// <summary>
    /// Width changes on x. Curves also scale z by the same factor, while straights keep their
    /// length. For example, WIDE gives (1.25, 1, 1.25) on a curve and (1.25, 1, 1) on a straight.
    /// It reads the angle and scale fields, not the piece's record.
    /// </summary>
    private void ScalePiece(GameObject pieza)
    {
        Vector3 scaleMultiplier = Vector3.one;

        switch (scale)
        {
            case SCALE.NARROWER:
                scaleMultiplier = new Vector3(.5f, 1f, (angle == ANGLE._0) ? 1 : .5f);
                break;
            case SCALE.NARROW:
                scaleMultiplier = new Vector3(.75f, 1f, (angle == ANGLE._0) ? 1 : .75f);
                break;
            case SCALE.WIDE:
                scaleMultiplier = new Vector3(1.25f, 1f, (angle == ANGLE._0) ? 1 : 1.25f);
                break;
            case SCALE.WIDER:
                scaleMultiplier = new Vector3(1.5f, 1f, (angle == ANGLE._0) ? 1 : 1.5f);
                break;
            default:
                break;
        }

        pieza.transform.localScale = scaleMultiplier;
    }

    /// <summary>
    /// Converts a freshly spawned left curve into a right curve. The order of the waypoint
    /// children's local poses is reversed and each waypoint is turned 180 degrees. The piece's yaw
    /// changes by rotationNeeded - 180 (for example, -90 for a 90-degree curve and -150 for a
    /// 30-degree one). The entrada and salida local poses are then swapped and each turned 180
    /// degrees, so the track is entered from the former exit. The child edits belong to the prefab
    /// copy, so this runs once per spawned object.
    /// </summary>
    private void RotatePiece(GameObject pieza, ANGLE angle)
    {
        int rotationNeeded = 0;

        switch (angle)
        {
            case ANGLE._30:
                rotationNeeded = 30;
                break;
            case ANGLE._45:
                rotationNeeded = 45;
                break;
            case ANGLE._60:
                rotationNeeded = 60;
                break;
            case ANGLE._75:
                rotationNeeded = 75;
                break;
            case ANGLE._90:
                rotationNeeded = 90;
                break;
            case ANGLE._180:
                rotationNeeded = 180;
                break;
            default:
                break;
        }

        //realizamos un cambio de referencia en el entrada y salida
        Transform entrada = pieza.transform.Find("entrada");
        Transform salida = pieza.transform.Find("salida");

        //realizamos un cambio de referencia en los waypoint, del más interior a menos interior
        List<Transform> waypointTransforms = new List<Transform>();
        // Only children whose names contain "waypoint" are collected, in child order, so the
        // reversal below follows the prefab's child order.
        int it, i;
        int numhijos = pieza.transform.childCount;
        for (it = 0; it < numhijos; it++)
        {
            if (pieza.transform.GetChild(it).name.Contains("waypoint"))
            {
                waypointTransforms.Add(pieza.transform.GetChild(it).transform);
            }
        }
        //A continuacion invertimos y simetrizamos la lista de wp respecto a la porcion actual
        for (i = 0; i < waypointTransforms.Count / 2; i++)
        {
            Transform waypointActual = waypointTransforms[i];
            Transform waypointRemoto = waypointTransforms[waypointTransforms.Count - i - 1];

            //De el valor del waypoint simetrico se lo asignamos al waypoint actual, y viceversa
            Vector3 remotoLocalPosition = waypointRemoto.localPosition;
            Vector3 actualLocalPosition = waypointActual.localPosition;

            waypointActual.localPosition = remotoLocalPosition;
            waypointRemoto.localPosition = actualLocalPosition;

            Quaternion remotoLocalRotation = waypointRemoto.localRotation;
            Quaternion actualLocalRotation = waypointActual.localRotation;

            waypointActual.localRotation = remotoLocalRotation;
            waypointRemoto.localRotation = actualLocalRotation;
        }
        //Es necesario volver a rotar el eje local de los waypoint, respecto a la tangente en dicho punto
        for (int cw = 0; cw < waypointTransforms.Count; cw++)
        {
            waypointTransforms[cw].localEulerAngles = new Vector3(waypointTransforms[cw].localEulerAngles.x,
                                waypointTransforms[cw].localEulerAngles.y + 180, waypointTransforms[cw].localEulerAngles.z);
        }

        //Presuponemos que la pieza es de criva 30º, y simetriza toda la pieza respecto al centro de la misma
        //El resto de piezas que tienen distintas garadaciones, hay que realinearlas a la izquierda
        pieza.transform.localEulerAngles = new Vector3(pieza.transform.localEulerAngles.x, pieza.transform.localEulerAngles.y - 180 + rotationNeeded, pieza.transform.localEulerAngles.z);

        //reasignamos los valores invertidos

        Transform preTransformEntrada = entrada.transform;
        Transform preTransformSalida = salida.transform;

        Vector3 PreEntradaLocalPosition = entrada.transform.localPosition;
        Vector3 PreSalidaLocalPosition = salida.transform.localPosition;

        //position simetrica
        preTransformEntrada.localPosition = PreSalidaLocalPosition;
        preTransformSalida.localPosition = PreEntradaLocalPosition;

        Quaternion preEntradaRotation = entrada.transform.localRotation;
        Quaternion preSalidaRotation = salida.transform.localRotation;

        preTransformEntrada.localRotation = preSalidaRotation;
        preTransformSalida.localRotation = preEntradaRotation;

        entrada.transform.localEulerAngles = new Vector3(entrada.transform.localEulerAngles.x, entrada.transform.localEulerAngles.y + 180, entrada.transform.localEulerAngles.z);
        salida.transform.localEulerAngles = new Vector3(salida.transform.localEulerAngles.x, salida.transform.localEulerAngles.y + 180, salida.transform.localEulerAngles.z);
    }

    /// <summary>
    /// Applies only the yaw part of RotatePiece. RedrawTrack uses it on pieces whose children were
    /// already mirrored at spawn time, after their rotation has been reset to identity.
    /// </summary>
    private void PreRotatePiece(GameObject pieza, ANGLE angle)
    {
        int rotationNeeded = 0;

        switch (angle)
        {
            case ANGLE._30:
                rotationNeeded = 30;
                break;
            case ANGLE._45:
                rotationNeeded = 45;
                break;
            case ANGLE._60:
                rotationNeeded = 60;
                break;
            case ANGLE._75:
                rotationNeeded = 75;
                break;
            case ANGLE._90:
                rotationNeeded = 90;
                break;
            case ANGLE._180:
                rotationNeeded = 180;
                break;
            default:
                break;
        }

        pieza.transform.localEulerAngles = new Vector3(pieza.transform.localEulerAngles.x, pieza.transform.localEulerAngles.y - 180 + rotationNeeded, pieza.transform.localEulerAngles.z);
    }

    /// <summary>
    /// The piece's rotation is composed with the predecessor's salida world rotation, which keeps
    /// any pre-applied yaw. Its position becomes salida minus entrada in world space. That lands
    /// entrada exactly on salida only when the piece sat at the world origin before the call, which
    /// RedrawTrack ensures by resetting the transform first.
    /// </summary>
    private void UpdatePosition(GameObject current, GameObject last, DIRECTION direction)
    {
        Transform entrada;
        Transform salida;

        //realizamos un cambio de referencia en el entrada y salida
        entrada = current.transform.Find("entrada");
        salida = last.transform.Find("salida");

        current.transform.rotation *= salida.rotation;
        current.transform.position = salida.position - entrada.position;

    }

    /// <summary>
    /// Sorts each renderer by a case-insensitive name match for section_left, section_right or
    /// section_center, in that order of precedence. Renderers matching none are skipped. Sides get
    /// MaterialSide and the center gets Material, each with the matching tag, and any ChangeTerrain
    /// component gets the terrain type.
    /// </summary>
    private void UpdateTerrain(GameObject current, DIRECTION direction, TERRAIN_TYPE center, TERRAIN_TYPE left, TERRAIN_TYPE right)
    {
        MeshRenderer[] mrs = current.GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer mr in mrs)
        {
            string section = "";
            string ocurrence = mr.gameObject.name.ToLower();
            if (ocurrence.Contains("section_left"))
            {
                section = "section_left";
            }
            else if (ocurrence.Contains("section_right"))
            {
                section = "section_right";
            }
            else if (ocurrence.Contains("section_center"))
            {
                section = "section_center";
            }

            // A right piece is a mirrored left prefab, so its named left and right sections sit on
            // the opposite physical sides and the terrains are swapped to match.
            if (direction == DIRECTION.RIGHT)
            {
                if (section == "section_left")
                {
                    section = "section_right";
                }
                else if (section == "section_right")
                {
                    section = "section_left";
                }
            }

            switch (section)
            {
                case "section_left":
                    mr.material = pieceSet.MaterialSide[(int)left];
                    mr.tag = pieceSet.MaterialNames[(int)left];
                    if (mr.gameObject.GetComponent<ChangeTerrain>() != null)
                    {
                        mr.gameObject.GetComponent<ChangeTerrain>().sectionTerrain = (ChangeTerrain.TERRAIN_TYPE)left;
                    }
                    break;
                case "section_right":

                    mr.material = pieceSet.MaterialSide[(int)right];
                    mr.tag = pieceSet.MaterialNames[(int)right];
                    if (mr.gameObject.GetComponent<ChangeTerrain>() != null)
                    {
                        mr.gameObject.GetComponent<ChangeTerrain>().sectionTerrain = (ChangeTerrain.TERRAIN_TYPE)right;
                    }
                    break;
                case "section_center":
                    mr.material = pieceSet.Material[(int)center];
                    mr.tag = pieceSet.MaterialNames[(int)center];
                    if (mr.gameObject.GetComponent<ChangeTerrain>() != null)
                    {
                        mr.gameObject.GetComponent<ChangeTerrain>().sectionTerrain = (ChangeTerrain.TERRAIN_TYPE)center;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Writes the current terrain fields into the selected piece's record and repaints its object.
    /// The selection then advances by one unless it is on the last piece, so repeated calls paint
    /// consecutive pieces.
    /// </summary>
    private void UpdateTerrain()
    {
        piecesList[selectedPieceNumber] = UpdateTerrainPiece(piecesList[selectedPieceNumber]);

        UpdateTerrain(
            listaPiezas[selectedPieceNumber],
            piecesList[selectedPieceNumber].direction,
            piecesList[selectedPieceNumber].center,
            piecesList[selectedPieceNumber].left,
            piecesList[selectedPieceNumber].right);


        if (selectedPieceNumber < piecesList.Count - 1)
        {
            selectedPieceNumber++;
        }

        selectedPiece = listaPiezas[selectedPieceNumber];

        HighlightPiece(selectedPiece);
        if (updateCamera)
        {
            UpdateCamera(selectedPiece);
        }
    }

    /// <summary>
    /// Paints the start piece, and then, through UpdateTerrain, leaves the selection on piece 1
    /// when there is one.
    /// </summary>
    private void UpdateStartTerrain()
    {
        selectedPieceNumber = 0;
        UpdateTerrain();
    }

    private Piece UpdateTerrainPiece(Piece piece)
    {
        piece.center = terrainCenter;
        piece.left = terrainLeft;
        piece.right = terrainRight;

        return piece;
    }

    /// <summary>
    /// Any previous highlight is destroyed, whether found through the field or as a child named
    /// "SelectedPiece". The piece is then cloned under this object, the clone's obstacle and cone
    /// children are stripped, and every renderer in it is set to selectedMaterial. Passing null
    /// only clears the old highlight.
    /// </summary>
    private void HighlightPiece(GameObject piece)
    {
        if (selectedPieceHighlight != null)
        {
            DestroyImmediate(selectedPieceHighlight);
        }


        if (transform.Find("SelectedPiece") != null)
        {
            selectedPieceHighlight = transform.Find("SelectedPiece").gameObject;
            if (selectedPieceHighlight != null)
            {
                DestroyImmediate(selectedPieceHighlight);
            }
        }

        if (piece == null)
        {
            return;
        }

        selectedPieceHighlight = Instantiate(piece, this.gameObject.transform) as GameObject;
        selectedPieceHighlight.name = "SelectedPiece";

        // The bool cast uses Unity's object truthiness, so a missing child yields false.
        if ((bool)selectedPieceHighlight.transform.Find("obstacle"))
        {
            DestroyImmediate(selectedPieceHighlight.transform.Find("obstacle").gameObject);
        }

        if ((bool)selectedPieceHighlight.transform.Find("obstacleMirror"))
        {
            DestroyImmediate(selectedPieceHighlight.transform.Find("obstacleMirror").gameObject);
        }

        if ((bool)selectedPieceHighlight.transform.Find("conos"))
        {
            DestroyImmediate(selectedPieceHighlight.transform.Find("conos").gameObject);
        }

        if ((bool)selectedPieceHighlight.transform.Find("conosMirror"))
        {
            DestroyImmediate(selectedPieceHighlight.transform.Find("conosMirror").gameObject);
        }

        MeshRenderer[] mrs = selectedPieceHighlight.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in mrs)
        {
            mr.material = selectedMaterial;
        }
    }
    /// <summary>
    /// The start piece at index 0 is ignored. For right curves the button is angle + 6; for
    /// example, _75 (4) gives 10, which is R75.
    /// </summary>
    private void AutoSelectPieceOnOverwrite(int selected)
    {
        if (selected > 0)
        {
            angle = piecesList[selected].angle;
            direction = piecesList[selected].direction;
            size = piecesList[selected].size;
            scale = piecesList[selected].scale;

            if (angle == ANGLE._0)
            {
                buttonAngle = BUTTON_ANGLE._0_;
            }
            else
            {
                if (direction == DIRECTION.RIGHT)
                {
                    buttonAngle = (BUTTON_ANGLE)((int)angle + 6);
                }
                else
                {
                    switch (angle)
                    {
                        case ANGLE._30:
                            buttonAngle = BUTTON_ANGLE.L30;
                            break;
                        case ANGLE._45:
                            buttonAngle = BUTTON_ANGLE.L45;
                            break;
                        case ANGLE._60:
                            buttonAngle = BUTTON_ANGLE.L60;
                            break;
                        case ANGLE._75:
                            buttonAngle = BUTTON_ANGLE.L75;
                            break;
                        case ANGLE._90:
                            buttonAngle = BUTTON_ANGLE.L90;
                            break;
                        case ANGLE._180:
                            buttonAngle = BUTTON_ANGLE.L180;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    private void UpdateCamera(GameObject piece)
    {
    }

    /// <summary>
    /// Loads the selected piece's object type and variant into the editing fields and picks the
    /// matching data asset. If that asset or its prefab array is null, position, scale and mirror
    /// keep their previous values (NONE also clears mirror). Otherwise they are loaded from the
    /// record and the old* copies are made equal to them.
    /// </summary>
    private void UpdateSelectedObject()
    {
        objectType = piecesList[selectedPieceNumber].objectType;
        objectVariant = piecesList[selectedPieceNumber].objectVariant;
        switch (objectType)
        {
            case OBJECT_TYPE.NONE:
                currentObjectData = null;
                objectMirror = false;
                break;
            case OBJECT_TYPE.OBSTACLE:
                currentObjectData = obstacleData;
                break;
            case OBJECT_TYPE.RAMP:
                currentObjectData = rampData;
                break;
            case OBJECT_TYPE.MODIFIER:
                currentObjectData = modifierData;
                break;
            case OBJECT_TYPE.TURBO:
                currentObjectData = turboData;
                break;
        }

        if (null == currentObjectData || currentObjectData.prefab == null)
        {
            return;
        }

        objectPosition = piecesList[selectedPieceNumber].objectPosition;
        objectScale = piecesList[selectedPieceNumber].objectScale;
        objectMirror = piecesList[selectedPieceNumber].objectMirror;
        oldObjectPosition = objectPosition;
        oldObjectScale = objectScale;
        oldObjectMirror = objectMirror;
    }

    /// <summary>
    /// Reloads the stored hole and fence counts and re-applies them to the piece's children, which
    /// also refreshes the highlight.
    /// </summary>
    private void UpdateHoleFenceObject()
    {
        holeCount = piecesList[selectedPieceNumber].holeCount;
        noFenceLeftCount = piecesList[selectedPieceNumber].noFenceLeftCount;
        noFenceRightCount = piecesList[selectedPieceNumber].noFenceRightCount;
        AddHoleFenceObject();
    }

    /// <summary>
    /// Re-lays pieces from index onward by reusing their existing objects: each transform is reset,
    /// right pieces get their yaw, and the piece is repainted and snapped onto its predecessor.
    /// Index 0 is refused because the start piece is the anchor. Each piece's localScale is
    /// untouched, so the width set at spawn is kept.
    /// </summary>
    private void RedrawTrack(int index)
    {
        if (index < 1)
        {
            return;
        }

        int cachePieza = selectedPieceNumber;

        for (int i = index; i < piecesList.Count; i++)
        {
            direction = piecesList[i].direction;
            angle = piecesList[i].angle;
            terrainCenter = piecesList[i].center;
            terrainLeft = piecesList[i].left;
            terrainRight = piecesList[i].right;
            // Resetting to the origin and identity is what UpdatePosition needs. Without it the
            // rotation composition in UpdatePosition would add up over repeated redraws.
            listaPiezas[i].transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);

            if (direction == DIRECTION.RIGHT)
            {
                PreRotatePiece(listaPiezas[i], angle);
            }

            UpdateTerrain(listaPiezas[i], direction, terrainCenter, terrainLeft, terrainRight);
            UpdatePosition(listaPiezas[i], listaPiezas[i - 1], direction);

            // Object, hole and signal helpers all work on the selected index, so the cursor is
            // moved to each piece in turn and restored after the loop.
            selectedPieceNumber = i;
            if (piecesList[i].objectType > OBJECT_TYPE.NONE)
            {
                // UpdateSelectedObject sets objectType to the stored type, so AddObject sees no
                // type change. It then reuses the existing "obstacle" child and only re-places it
                // on the moved piece.
                UpdateSelectedObject();
                PonerObjeto();
            }
            UpdateHoleFenceObject();

            UpdateNextSignal(listaPiezas[i], direction, angle, piecesList[i].objectType);
        }

        selectedPieceNumber = cachePieza;
        if (autoUpdateScripts)
        {
            CurveAutoScript();
        }
    }

    /// <summary>
    /// Spawns objects for records that have none. Without append it starts at 1, since NewTrack
    /// already made the start piece. With append it starts at the current object count, so records
    /// past the spawned ones are built. Each new object is added to the end of listaPiezas and
    /// snapped to the one before it, which keeps the two lists paired only if they matched up to
    /// the starting index.
    /// </summary>
    private void RedrawTrack(bool append)
    {
        GameObject pieza = pieceSet.StartPiece;

        int inicio = 1;
        if (append)
        {
            inicio = listaPiezas.Count;
        }

        int cachePieza = selectedPieceNumber;

        for (int i = inicio; i < piecesList.Count; i++)
        {
            // The size, scale and angle fields are set here because ScalePiece reads them rather
            // than the record.
            angle = piecesList[i].angle;
            direction = piecesList[i].direction;
            size = piecesList[i].size;
            scale = piecesList[i].scale;
            terrainCenter = piecesList[i].center;
            terrainLeft = piecesList[i].left;
            terrainRight = piecesList[i].right;

            if (angle == ANGLE._0)
            {
                pieza = pieceSet.Straight[(int)size];
            }
            else
            {
                switch (size)
                {
                    case SIZE.SHORT:
                        pieza = pieceSet.ShortLeft[(int)angle - 1];
                        break;
                    case SIZE.MEDIUM:
                        pieza = pieceSet.MediumLeft[(int)angle - 1];
                        break;
                    case SIZE.LARGE:
                        pieza = pieceSet.LargeLeft[(int)angle - 1];
                        break;
                    case SIZE.VERYLARGE:
                        pieza = pieceSet.VeryLargeLeft[(int)angle - 1];
                        break;
                    case SIZE.XL:
                        pieza = pieceSet.XL_Left[(int)angle - 1];
                        break;
                    case SIZE.XXL:
                        pieza = pieceSet.XXL_Left[(int)angle - 1];
                        break;
                    default:
                        break;
                }
            }

            GameObject go = Instantiate(pieza, padre.transform);
            ScalePiece(go);
            if (direction == DIRECTION.RIGHT)
            {
                RotatePiece(go, angle);
            }

            UpdateTerrain(go, direction, terrainCenter, terrainLeft, terrainRight);
            UpdatePosition(go, listaPiezas[listaPiezas.Count - 1], direction);

            listaPiezas.Add(go);
            selectedPieceNumber = i;
            if (piecesList[i].objectType > OBJECT_TYPE.NONE)
            {
                UpdateSelectedObject();
                PonerObjeto();
            }
            UpdateHoleFenceObject();

            UpdateNextSignal(go, direction, angle, piecesList[i].objectType);
        }

        if (autoUpdateScripts)
        {
            CurveAutoScript();
        }

        selectedPieceNumber = cachePieza;
    }

    /// <summary>
    /// Replaces any existing "NextSignalTrigger" child with a fresh trigger placed on the piece's
    /// entrada. Straights announce their object type, and curves announce direction plus angle and
    /// ignore the object. If the prefab is not set, an error is logged and nothing changes.
    /// </summary>
    private void UpdateNextSignal(GameObject pieza, DIRECTION direction, ANGLE angle, OBJECT_TYPE objectType)
    {
        if (nextSignalTriggerPrefab == null)
        {
            Debug.LogError("ERROR: Next Signal Trigger Prefab not set");
            return;
        }

        Transform entrada = pieza.transform.Find("entrada");

        if ((bool)pieza.transform.Find("NextSignalTrigger"))
        {
            DestroyImmediate(pieza.transform.Find("NextSignalTrigger").gameObject);
        }

        GameObject go;
        NextSignalTrigger nextSignalTrigger;
        go = Instantiate(nextSignalTriggerPrefab, pieza.transform);
        go.name = "NextSignalTrigger";
        go.transform.position = entrada.position;
        go.transform.rotation = entrada.rotation;

        nextSignalTrigger = go.GetComponent<NextSignalTrigger>();

        if (angle == ANGLE._0)
        {
            switch (objectType)
            {
                case OBJECT_TYPE.NONE:
                    nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.NONE;
                    break;
                case OBJECT_TYPE.TURBO:
                    nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.TURBO;
                    break;
                case OBJECT_TYPE.MODIFIER:
                    nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.MODIFIER;
                    break;
                case OBJECT_TYPE.OBSTACLE:
                    nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.OBSTACLE;
                    break;
                case OBJECT_TYPE.RAMP:
                    nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.RAMP;
                    break;
                default:
                    break;
            }
        }
        else
        {
            if (direction == DIRECTION.LEFT)
            {
                switch (angle)
                {
                    case ANGLE._30:
                        nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.LEFT_30;
                        break;
                    case ANGLE._45:
                        nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.LEFT_45;
                        break;
                    case ANGLE._60:
                        nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.LEFT_60;
                        break;
                    case ANGLE._75:
                        nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.LEFT_75;
                        break;
                    case ANGLE._90:
                        nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.LEFT_90;
                        break;
                    case ANGLE._180:
                        nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.LEFT_180;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (angle)
                {
                    case ANGLE._30:
                        nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.RIGHT_30;
                        break;
                    case ANGLE._45:
                        nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.RIGHT_45;
                        break;
                    case ANGLE._60:
                        nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.RIGHT_60;
                        break;
                    case ANGLE._75:
                        nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.RIGHT_75;
                        break;
                    case ANGLE._90:
                        nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.RIGHT_90;
                        break;
                    case ANGLE._180:
                        nextSignalTrigger.signalType = NavigationSystem.SIGNAL_TYPE.RIGHT_180;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Groups consecutive curve pieces, skipping the start piece. The loop runs one index past the
    /// end so that a run reaching the last piece is still flushed. For angles [start, 0, 30, 45,
    /// 45, 0, 90]: pieces 2, 3 and 4 become ENTRADA, CENTRO and SALIDA, and piece 6 becomes SUELTA
    /// when i reaches the count.
    /// </summary>
    public void CurveAutoScript()
    {
        List<int> curvas = new List<int>();

        for (int i = 1; i <= piecesList.Count; i++)
        {
            if (i < piecesList.Count && piecesList[i].angle > 0)
            {
                curvas.Add(i);
            }
            else
            {
                if (curvas.Count > 1)
                {
                    ChangeScriptCurve(curvas[0], TIPO_CURVA.ENTRADA);
                    for (int j = 1; j < curvas.Count - 1; j++)
                    {
                        ChangeScriptCurve(curvas[j], TIPO_CURVA.CENTRO);
                    }
                    ChangeScriptCurve(curvas[curvas.Count - 1], TIPO_CURVA.SALIDA);
                }
                else if (curvas.Count == 1)
                {
                    ChangeScriptCurve(curvas[0], TIPO_CURVA.SUELTA);
                }
                curvas.Clear();
            }
        }
    }

    /// <summary>
    /// Collects the piece's leading children whose names contain "curve" and stops at the first
    /// child that does not match, so curve segments must come first among the children. The
    /// segments that border a neighbouring curve get INSIDE settings, and the far end keeps the
    /// prefab's own settings.
    /// </summary>
    private void ChangeScriptCurve(int numPieza, TIPO_CURVA tipoCurva)
    {
        SIZE size = piecesList[numPieza].size;
        DIRECTION direction = piecesList[numPieza].direction;
        List<GameObject> tramos = new List<GameObject>();

        for (int i = 0; i < listaPiezas[numPieza].transform.childCount; i++)
        {
            GameObject tramo = listaPiezas[numPieza].transform.GetChild(i).gameObject;
            if (tramo.name.ToLower().Contains("curve"))
            {
                tramos.Add(tramo);
            }
            else
            {
                break;
            }
        }

        // - procesamos los tramos y guardamos el tipo según el tamaño de la curva

        if (tipoCurva == TIPO_CURVA.ENTRADA && direction == DIRECTION.LEFT || (tipoCurva == TIPO_CURVA.SALIDA && direction == DIRECTION.RIGHT))
        {
            if (tramos.Count > 3)
            {
                ChangeScriptTramoCurva(tramos[tramos.Count - 1], size, TIPO_SCRIPT.INSIDE);
                ChangeScriptTramoCurva(tramos[tramos.Count - 2], size, TIPO_SCRIPT.INSIDE);
            }
            else if (tramos.Count == 3)
            {
                ChangeScriptTramoCurva(tramos[tramos.Count - 1], size, TIPO_SCRIPT.INSIDE);
            }
            else if (tramos.Count == 2)
            {
                ChangeScriptTramoCurva(tramos[tramos.Count - 1], size, TIPO_SCRIPT.TRANSITION);
            }
        }
        else if (tipoCurva == TIPO_CURVA.CENTRO)
        {
            ChangeScriptTramoCurva(tramos[0], size, TIPO_SCRIPT.INSIDE);

            if (tramos.Count > 1)
            {
                ChangeScriptTramoCurva(tramos[1], size, TIPO_SCRIPT.INSIDE);
            }

            if (tramos.Count > 2)
            {
                ChangeScriptTramoCurva(tramos[tramos.Count - 1], size, TIPO_SCRIPT.INSIDE);
                ChangeScriptTramoCurva(tramos[tramos.Count - 2], size, TIPO_SCRIPT.INSIDE);
            }
        }
        else if ((tipoCurva == TIPO_CURVA.SALIDA && direction == DIRECTION.LEFT) || (tipoCurva == TIPO_CURVA.ENTRADA && direction == DIRECTION.RIGHT))
        {
            if (tramos.Count > 3)
            {
                ChangeScriptTramoCurva(tramos[0], size, TIPO_SCRIPT.INSIDE);
                ChangeScriptTramoCurva(tramos[1], size, TIPO_SCRIPT.INSIDE);
            }
            else if (tramos.Count == 3)
            {
                ChangeScriptTramoCurva(tramos[0], size, TIPO_SCRIPT.INSIDE);
            }
            else if (tramos.Count == 2)
            {
                ChangeScriptTramoCurva(tramos[0], size, TIPO_SCRIPT.TRANSITION);
            }
        }
        else if (tipoCurva == TIPO_CURVA.SUELTA)
        {
            if (tramos.Count > 3)
            {
                ChangeScriptTramoCurva(tramos[0], size, TIPO_SCRIPT.INIEND);
                ChangeScriptTramoCurva(tramos[1], size, TIPO_SCRIPT.TRANSITION);
                ChangeScriptTramoCurva(tramos[tramos.Count - 2], size, TIPO_SCRIPT.TRANSITION);
                ChangeScriptTramoCurva(tramos[tramos.Count - 1], size, TIPO_SCRIPT.INIEND);

                for (int i = 2; i < tramos.Count - 3; i++)
                {
                    ChangeScriptTramoCurva(tramos[i], size, TIPO_SCRIPT.INSIDE);
                }
            }
            else if (tramos.Count == 3)
            {
                ChangeScriptTramoCurva(tramos[0], size, TIPO_SCRIPT.INIEND);
                ChangeScriptTramoCurva(tramos[1], size, TIPO_SCRIPT.TRANSITION);
                ChangeScriptTramoCurva(tramos[2], size, TIPO_SCRIPT.INIEND);
            }
            else if (tramos.Count == 2)
            {
                ChangeScriptTramoCurva(tramos[0], size, TIPO_SCRIPT.INIEND);
                ChangeScriptTramoCurva(tramos[1], size, TIPO_SCRIPT.INIEND);
            }
        }
    }

    /// <summary>
    /// Copies the five terrain settings from the chosen group onto every ChangeTerrain under the
    /// segment, indexed by size. For example, LARGE reads element 2 of each array.
    /// </summary>
    private void ChangeScriptTramoCurva(GameObject tramo, SIZE size, TIPO_SCRIPT tipoScript)
    {
        ChangeTerrain[] changerList = tramo.GetComponentsInChildren<ChangeTerrain>();
        foreach (var changer in changerList)
        {
            switch (tipoScript)
            {
                case TIPO_SCRIPT.TRANSITION:
                    changer.SettingsRoad = road_transition[(int)size];
                    changer.SettingsGrass = grass_transition[(int)size];
                    changer.SettingsSnow = snow_transition[(int)size];
                    changer.SettingsSand = sand_transition[(int)size];
                    changer.SettingsGlass = glass_transition[(int)size];

                    break;
                case TIPO_SCRIPT.INSIDE:
                    changer.SettingsRoad = road_inside[(int)size];
                    changer.SettingsGrass = grass_inside[(int)size];
                    changer.SettingsSnow = snow_inside[(int)size];
                    changer.SettingsSand = sand_inside[(int)size];
                    changer.SettingsGlass = glass_inside[(int)size];
                    break;
                case TIPO_SCRIPT.INIEND:
                    changer.SettingsRoad = road_iniend[(int)size];
                    changer.SettingsGrass = grass_iniend[(int)size];
                    changer.SettingsSnow = snow_iniend[(int)size];
                    changer.SettingsSand = sand_iniend[(int)size];
                    changer.SettingsGlass = glass_iniend[(int)size];
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Curves cannot carry objects, so the type is forced to NONE. On a straight, a changed type
    /// marks the track unsaved, destroys the old object, its mirror and its cones, and loads the
    /// new asset's default position and scale. The object is then created or re-placed, its cones
    /// are rebuilt, and the mirror copy is kept or dropped. Finally the editing fields are written
    /// back into the piece's record.
    /// </summary>
    private void AddObject()
    {
        bool anadirConos = false;

        if (this.piecesList[selectedPieceNumber].angle > ANGLE._0)
        {
            objectType = OBJECT_TYPE.NONE;
            oldObjectType = OBJECT_TYPE.NONE;
        }
        else
        {
            GameObject currentObject = null;
            GameObject mirrorObject = null;

            oldObjectType = piecesList[selectedPieceNumber].objectType;
            oldObjectVariant = piecesList[selectedPieceNumber].objectVariant;

            if (listaPiezas[selectedPieceNumber].transform.Find("obstacle") != null)
            {
                currentObject = listaPiezas[selectedPieceNumber].transform.Find("obstacle").gameObject;
            }

            if (listaPiezas[selectedPieceNumber].transform.Find("obstacleMirror") != null)
            {
                mirrorObject = listaPiezas[selectedPieceNumber].transform.Find("obstacleMirror").gameObject;
            }

            if (oldObjectType != objectType)
            {
                cambiosSinGuardar = true;
                oldObjectType = objectType;
                oldObjectVariant = objectVariant;

                if (currentObject != null)
                {
                    if ((bool)currentObject.transform.parent.Find("conos"))
                    {
                        DestroyImmediate(currentObject.transform.parent.Find("conos").gameObject);
                    }

                    if ((bool)currentObject.transform.parent.Find("conosMirror"))
                    {
                        DestroyImmediate(currentObject.transform.parent.Find("conosMirror").gameObject);
                    }

                    DestroyImmediate(currentObject);
                }

                if (mirrorObject != null)
                {
                    DestroyImmediate(mirrorObject);
                }
                switch (objectType)
                {
                    case OBJECT_TYPE.NONE:
                        currentObjectData = null;
                        break;
                    case OBJECT_TYPE.OBSTACLE:
                        currentObjectData = obstacleData;
                        break;
                    case OBJECT_TYPE.RAMP:
                        currentObjectData = rampData;
                        break;
                    case OBJECT_TYPE.MODIFIER:
                        currentObjectData = modifierData;
                        break;
                    case OBJECT_TYPE.TURBO:
                        currentObjectData = turboData;
                        break;
                }
                if (null != currentObjectData && currentObjectData.prefab != null)
                {
                    objectPosition = currentObjectData.positionDefault;
                    objectScale = currentObjectData.scaleDefault;
                }
            }

            if (null != currentObjectData && currentObjectData.prefab != null && currentObjectData.prefab.Length > 0)
            {
                if (objectType == OBJECT_TYPE.OBSTACLE)
                {
                    anadirConos = autoPlaceTrafficCones;
                }
                // Clamps a variant that the current asset does not have. With three prefabs,
                // variant 5 becomes 0.
                if ((currentObjectData.prefab.Length - 1 < objectVariant))
                {
                    objectVariant = 0;
                    oldObjectVariant = objectVariant;
                }

                // An existing object is only moved, not respawned, so a new variant of the same
                // type needs ChangeObjectVariant instead.
                if (currentObject == null)
                {
                    currentObject = Instantiate(currentObjectData.prefab[objectVariant], listaPiezas[selectedPieceNumber].transform) as GameObject;
                    currentObject.name = "obstacle";
                }
                // The offset is measured from half of salida's local position. With salida at (0,
                // 0, 40) and objectPosition (3, 0, 0), the object sits at (3, 0, 20).
                Vector3 newPosicion = objectPosition + listaPiezas[selectedPieceNumber].transform.Find("salida").localPosition / 2f;
                currentObject.transform.localPosition = newPosicion;
                currentObject.transform.GetChild(0).localScale = objectScale;

                // A second child named "diagonal" is moved to child 0's "BottomLeft" point, and
                // its x scale becomes one tenth of child 0's x scale.
                if (currentObject.transform.childCount > 1 && currentObject.transform.GetChild(1).name.ToLower() == "diagonal")
                {
                    currentObject.transform.GetChild(1).position = currentObject.transform.GetChild(0).Find("BottomLeft").position;
                    currentObject.transform.GetChild(1).localScale = new Vector3(currentObject.transform.GetChild(0).localScale.x / 10, currentObject.transform.GetChild(1).localScale.y, currentObject.transform.GetChild(1).localScale.z);
                }


                // The object is flipped on x when it sits right of center. Its x scale is also
                // divided by the piece's width multiplier so that widening the piece does not
                // stretch it: on a piece scaled 1.25 and placed at x > 0, localScale.x becomes
                // -0.8.
                if (newPosicion.x > 0)
                {
                    currentObject.transform.localScale = new Vector3(-1f / listaPiezas[selectedPieceNumber].transform.localScale.x, 1, 1);
                }
                else
                {
                    currentObject.transform.localScale = new Vector3(1f / listaPiezas[selectedPieceNumber].transform.localScale.x, 1, 1);
                }

                // Cones are rebuilt on every call, so old cone groups are removed even when none
                // will be added.
                if ((bool)currentObject.transform.parent.Find("conos"))
                {
                    DestroyImmediate(currentObject.transform.parent.Find("conos").gameObject);
                }

                if ((bool)currentObject.transform.parent.Find("conosMirror"))
                {
                    DestroyImmediate(currentObject.transform.parent.Find("conosMirror").gameObject);
                }

                if (anadirConos)
                {
                    PonerConos(objectPosition, objectScale, currentObject.transform);
                }

                // The mirror copy uses the same variant and scale at the negated x offset, and
                // gets its own cones.
                if (objectMirror)
                {
                    if (mirrorObject == null)
                    {
                        mirrorObject = Instantiate(currentObjectData.prefab[objectVariant], listaPiezas[selectedPieceNumber].transform) as GameObject;
                        mirrorObject.name = "obstacleMirror";
                    }
                    Vector3 posicionMirror = new Vector3(-objectPosition.x, objectPosition.y, objectPosition.z) + listaPiezas[selectedPieceNumber].transform.Find("salida").localPosition / 2f;
                    mirrorObject.transform.localPosition = posicionMirror;
                    mirrorObject.transform.GetChild(0).localScale = objectScale;

                    if (mirrorObject.transform.childCount > 1 && mirrorObject.transform.GetChild(1).name.ToLower() == "diagonal")
                    {
                        mirrorObject.transform.GetChild(1).position = mirrorObject.transform.GetChild(0).Find("BottomLeft").position;
                        mirrorObject.transform.GetChild(1).localScale = new Vector3(mirrorObject.transform.GetChild(0).localScale.x / 10, mirrorObject.transform.GetChild(1).localScale.y, mirrorObject.transform.GetChild(1).localScale.z);
                    }

                    if (posicionMirror.x > 0)
                    {
                        mirrorObject.transform.localScale = new Vector3(-1f / listaPiezas[selectedPieceNumber].transform.localScale.x, 1, 1);
                    }
                    else
                    {
                        mirrorObject.transform.localScale = new Vector3(1f / listaPiezas[selectedPieceNumber].transform.localScale.x, 1, 1);
                    }

                    if (anadirConos)
                    {
                        PonerConos(new Vector3(-objectPosition.x, objectPosition.y, objectPosition.z), objectScale, mirrorObject.transform, true);
                    }
                }
                else
                {
                    if (mirrorObject != null)
                    {
                        DestroyImmediate(mirrorObject);
                    }
                }

            }
        }

        Piece tmpPiece = this.piecesList[selectedPieceNumber];
        tmpPiece.objectType = objectType;
        tmpPiece.objectVariant = objectVariant;
        tmpPiece.objectPosition = objectPosition;
        tmpPiece.objectScale = objectScale;
        tmpPiece.objectMirror = objectMirror;

        this.piecesList.RemoveAt(selectedPieceNumber);
        this.piecesList.Insert(selectedPieceNumber, tmpPiece);
    }

    /// <summary>
    /// Applies the counts first, because the Put methods may clamp the editing fields when a piece
    /// has fewer segments or fences than requested. Only after that are the counts stored in the
    /// record. Re-highlighting makes the clone show the hidden parts.
    /// </summary>
    public void AddHoleFenceObject()
    {
        PutHoleObstacle(holeCount);
        PutNoFenceObstacle(noFenceLeftCount, false);
        PutNoFenceObstacle(noFenceRightCount, true);

        Piece tmpPiece = this.piecesList[selectedPieceNumber];
        tmpPiece.holeCount = holeCount;
        tmpPiece.noFenceLeftCount = noFenceLeftCount;
        tmpPiece.noFenceRightCount = noFenceRightCount;
        this.piecesList.RemoveAt(selectedPieceNumber);
        this.piecesList.Insert(selectedPieceNumber, tmpPiece);

        HighlightPiece(listaPiezas[selectedPieceNumber]);
    }

    /// <summary>
    /// Hides the "section" children of the first |holeCount| segments (children named straight or
    /// curve) and re-enables them on the rest. Counting starts from the first child, or from the
    /// last when the adjusted count is negative. A right piece flips the sign because it is
    /// mirrored, so +2 on a right piece hides the last two segments. If a left piece with three
    /// segments is asked for 5, all three are hidden and the field becomes 3.
    /// </summary>
    private void PutHoleObstacle(int holeCount)
    {
        int currentHoleCount = 0;
        int childIndex = 0;
        int numHijos = listaPiezas[selectedPieceNumber].transform.childCount;

        if (piecesList[selectedPieceNumber].direction == DIRECTION.RIGHT)
        {
            holeCount = -holeCount;
        }

        bool isInvertedDirection = (holeCount < 0);

        holeCount = Mathf.Abs(holeCount);

        for (int i = 0; i < numHijos; i++)
        {
            if (!isInvertedDirection)
            {
                childIndex = i;
            }
            else
            {
                childIndex = numHijos - 1 - i;
            }

            GameObject newTramo = listaPiezas[selectedPieceNumber].transform.GetChild(childIndex).gameObject;

            if (newTramo.name.ToLower().Contains("straight") || newTramo.name.ToLower().Contains("curve"))
            {
                if (holeCount > currentHoleCount)
                {
                    currentHoleCount++;

                    for (int j = 0; j < newTramo.transform.childCount; j++)
                    {
                        GameObject newTerrain = newTramo.transform.GetChild(j).gameObject;

                        if (newTerrain.name.ToLower().Contains("section"))
                        {
                            newTerrain.SetActive(false);
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < newTramo.transform.childCount; j++)
                    {
                        GameObject newTerrain = newTramo.transform.GetChild(j).gameObject;

                        if (newTerrain.name.ToLower().Contains("section"))
                        {
                            newTerrain.SetActive(true);
                        }
                    }
                }
            }
        }

        if (holeCount > currentHoleCount)
        {
            this.holeCount = (isInvertedDirection) ? -currentHoleCount : currentHoleCount;
        }
    }

    /// <summary>
    /// Works like PutHoleObstacle but counts individual fence children whose names contain
    /// "fence_left" or "fence_right", not segments. A right piece swaps which named side stands for
    /// the physical left or right, and also flips the count's sign. Extra requested fences are
    /// clamped into the matching field.
    /// </summary>
    private void PutNoFenceObstacle(int noFenceCount, bool right)
    {
        int currentFenceCount = 0;
        int childIndex = 0;
        int numHijos = listaPiezas[selectedPieceNumber].transform.childCount;

        if (piecesList[selectedPieceNumber].direction == DIRECTION.RIGHT)
        {
            noFenceCount = -noFenceCount;
        }

        bool isInvertedDirection = (noFenceCount < 0);

        noFenceCount = Mathf.Abs(noFenceCount);

        string fenceTag;

        if (piecesList[selectedPieceNumber].direction == DIRECTION.LEFT)
        {
            fenceTag = (right) ? "_right" : "_left";
        }
        else
        {
            fenceTag = (right) ? "_left" : "_right";
        }

        for (int i = 0; i < numHijos; i++)
        {
            if (!isInvertedDirection)
            {
                childIndex = i;
            }
            else
            {
                childIndex = numHijos - 1 - i;
            }

            GameObject newTramo = listaPiezas[selectedPieceNumber].transform.GetChild(childIndex).gameObject;

            if (newTramo.name.ToLower().Contains("straight") || newTramo.name.ToLower().Contains("curve"))
            {
                for (int j = 0; j < newTramo.transform.childCount; j++)
                {
                    GameObject newFence = newTramo.transform.GetChild(j).gameObject;

                    if (newFence.name.ToLower().Contains("fence" + fenceTag))
                    {

                        if (noFenceCount > currentFenceCount)
                        {
                            currentFenceCount++;

                            newFence.SetActive(false);
                        }
                        else
                        {
                            newFence.SetActive(true);
                        }
                    }
                }
            }
        }

        if (noFenceCount > currentFenceCount && right)
        {
            this.noFenceRightCount = (isInvertedDirection) ? -currentFenceCount : currentFenceCount;
        }
        if (noFenceCount > currentFenceCount && !right)
        {
            this.noFenceLeftCount = (isInvertedDirection) ? -currentFenceCount : currentFenceCount;
        }
    }

    /// <summary>
    /// Always destroys the current object and its mirror and respawns them with objectVariant,
    /// using the position and scale stored in the record rather than the asset defaults. Unlike
    /// AddObject, it leaves cone groups and the object's own localScale as they are. The result is
    /// written back into the record.
    /// </summary>
    public void ChangeObjectVariant()
    {
        if (this.piecesList[selectedPieceNumber].angle > ANGLE._0)
        {
            objectType = OBJECT_TYPE.NONE;
        }
        else
        {
            GameObject currentObject = null;
            GameObject mirrorObject = null;
            if (listaPiezas[selectedPieceNumber].transform.Find("obstacle") != null)
            {
                currentObject = listaPiezas[selectedPieceNumber].transform.Find("obstacle").gameObject;
            }

            if (listaPiezas[selectedPieceNumber].transform.Find("obstacleMirror") != null)
            {
                mirrorObject = listaPiezas[selectedPieceNumber].transform.Find("obstacleMirror").gameObject;
            }

            if (currentObject != null)
            {
                DestroyImmediate(currentObject);
            }

            if (mirrorObject != null)
            {
                DestroyImmediate(mirrorObject);
            }
            switch (objectType)
            {
                case OBJECT_TYPE.NONE:
                    currentObjectData = null;
                    break;
                case OBJECT_TYPE.OBSTACLE:
                    currentObjectData = obstacleData;
                    break;
                case OBJECT_TYPE.RAMP:
                    currentObjectData = rampData;
                    break;
                case OBJECT_TYPE.MODIFIER:
                    currentObjectData = modifierData;
                    break;
                case OBJECT_TYPE.TURBO:
                    currentObjectData = turboData;
                    break;
            }
            if (null != currentObjectData && currentObjectData.prefab != null)
            {
                objectPosition = piecesList[selectedPieceNumber].objectPosition;
                objectScale = piecesList[selectedPieceNumber].objectScale;
            }

            if (null != currentObjectData && currentObjectData.prefab != null && currentObjectData.prefab.Length > 0)
            {
                if ((currentObjectData.prefab.Length - 1 < objectVariant))
                {
                    objectVariant = 0;
                    oldObjectVariant = objectVariant;
                }

                if (currentObject == null)
                {
                    currentObject = Instantiate(currentObjectData.prefab[objectVariant], listaPiezas[selectedPieceNumber].transform) as GameObject;
                    currentObject.name = "obstacle";
                }
                Vector3 newPosicion = objectPosition + listaPiezas[selectedPieceNumber].transform.Find("salida").localPosition / 2f;
                currentObject.transform.localPosition = newPosicion;
                currentObject.transform.GetChild(0).localScale = objectScale;

                if (objectMirror)
                {
                    if (mirrorObject == null)
                    {
                        mirrorObject = Instantiate(currentObjectData.prefab[objectVariant], listaPiezas[selectedPieceNumber].transform) as GameObject;
                        mirrorObject.name = "obstacleMirror";
                    }
                    Vector3 posicionMirror = new Vector3(-objectPosition.x, objectPosition.y, objectPosition.z) + listaPiezas[selectedPieceNumber].transform.Find("salida").localPosition / 2f;
                    mirrorObject.transform.localPosition = posicionMirror;
                    mirrorObject.transform.GetChild(0).localScale = objectScale;
                }
                else
                {
                    if (mirrorObject != null)
                    {
                        DestroyImmediate(mirrorObject);
                    }
                }

            }
        }
        Piece tmpPiece = this.piecesList[selectedPieceNumber];
        tmpPiece.objectType = objectType;
        tmpPiece.objectVariant = objectVariant;
        tmpPiece.objectPosition = objectPosition;
        tmpPiece.objectScale = objectScale;
        tmpPiece.objectMirror = objectMirror;

        this.piecesList.RemoveAt(selectedPieceNumber);
        this.piecesList.Insert(selectedPieceNumber, tmpPiece);
    }

    /// <summary>
    /// Builds a "conos" or "conosMirror" group under the piece, posed like the obstacle, holding
    /// trafficConeNumber cones that step back along -z by trafficConeDistance. A centered obstacle
    /// (offset.x of 0) gets no cones. A repeat count of 0 is rewritten as 1 in the field.
    /// </summary>
    private void PonerConos(Vector3 offset, Vector3 scale, Transform padre, bool isMirror = false)
    {
        if (offset.x == 0)
        {
            return;
        }

        float divergence = 10f + scale.x / 2f + trafficConeOffset.x;
        GameObject conos;

        if (isMirror)
        {
            conos = new GameObject("conosMirror");
        }
        else
        {
            conos = new GameObject("conos");
        }

        conos.transform.parent = padre.transform.parent;
        conos.transform.SetPositionAndRotation(padre.position, padre.rotation);
        // direction is -1 for an obstacle right of center and 1 otherwise, so the cone x offsets
        // are mirrored to its side.
        int direction = offset.x > 0 ? -1 : 1;

        // Example: offset.x -3 and scale.x 4 with a zero cone offset give divergence 10 + 2 - 3 =
        // 9.
        divergence -= Mathf.Abs(offset.x);

        if (trafficConeRepeats == 0)
        {
            trafficConeRepeats = 1;
        }

        for (int i = 0; i < trafficConeNumber; i++)
        {
            // The first trafficConeRepeats cones share the starting x position, and each later
            // cone steps sideways by one more unit. With 2 repeats, cones 0 and 1 get 0, cone 2
            // gets 1 and cone 3 gets 2.
            int repeatCount = i > trafficConeRepeats - 1 ? i - (trafficConeRepeats - 1) : 0;

            GameObject newCono = Instantiate(trafficConePrefab, conos.transform) as GameObject;

            // Continuing the example with 5 cones, 1 repeat and distance 10: the step is 9 / 5 =
            // 1.8, so x runs 2, 0.2, -1.6, -3.4, -5.2 while z runs 0, -10, ... minus scale.z / 2.
            Vector3 offsetPosition = new Vector3(
                direction * (trafficConeOffset.x + (-repeatCount * (divergence / (trafficConeNumber - (trafficConeRepeats - 1)))) + scale.x / 2f),
                0,
                -(trafficConeOffset.y + i * trafficConeDistance) - scale.z / 2f
                );

            newCono.transform.localPosition += offsetPosition;

            if (trafficConeRandomRotation > 0)
            {
                newCono.transform.localEulerAngles = new Vector3(0, Random.Range(0, trafficConeRandomRotation), 0);
            }

            if (trafficConeRandomPosition != Vector2.zero)
            {
                newCono.transform.localPosition += new Vector3(Random.Range(-trafficConeRandomPosition.x, trafficConeRandomPosition.x), 0, Random.Range(-trafficConeRandomPosition.y, trafficConeRandomPosition.y));
            }
        }
    }

    /// <summary>
    /// Does nothing unless an object named "_WayPoints" exists. Its children are cleared and, if it
    /// has a WayPointManager, each piece's "waypoint" children are collected in child order
    /// followed by its salida, piece by piece. Waypoint items are then created from that list. Near
    /// a one-sided obstacle the points are pushed sideways away from it.
    /// </summary>
    public void GenerarWaypoints()
    {
        int numHijos;
        GameObject go = GameObject.Find("_WayPoints");

        if (go != null)
        {
            DeleteOldWaypoints();
            longitud = 0f;
            WayPointManager WPManager;
            if (go.TryGetComponent(out WPManager))
            {
                listaPostions = new List<Vector3>();
                listaRotations = new List<Quaternion>();

                for (int p = 0; p < listaPiezas.Count; p++)
                {
                    numHijos = listaPiezas[p].transform.childCount;
                    string msg = "";
                    bool isobstacle = false;
                    bool isLeft = true;
                    int trackWidth = 10;
                    float absoluteOffset = 0;
                    float offset = 0;
                    float trackLength = 0;
                    Transform obstacle = null;

                    // Mirrored obstacles block both sides, so only one-sided obstacles shift the
                    // path. isLeft is true for an obstacle left of center.
                    if (piecesList[p].objectType == OBJECT_TYPE.OBSTACLE && !piecesList[p].objectMirror)
                    {
                        isobstacle = true;
                        isLeft = piecesList[p].objectPosition.x < 0 ? true : false;
                        obstacle = listaPiezas[p].transform.Find("obstacle");
                        trackLength = Vector3.Distance(listaPiezas[p].transform.Find("salida").transform.position, listaPiezas[p].transform.Find("entrada").transform.position);
                    }

                    for (int c = 0; c < numHijos; c++)
                    {
                        Transform child = listaPiezas[p].transform.GetChild(c);
                        if (child.name.Contains("waypoint"))
                        {
                            Vector3 wpPosition = child.position;
                            if (isobstacle && obstacle != null)
                            {
                                absoluteOffset = Mathf.Abs(piecesList[p].objectPosition.x) - piecesList[p].objectScale.x / 2;
                                //asumo que el waypoint es cuadrado, y que se trata del mismo ProBuilder (escalado x10)
                                offset = child.InverseTransformPoint(obstacle.position).z;

                                msg += string.Format("{0}_distance {1}: {2}; {3}\n", p, c, (Mathf.Round(absoluteOffset * 1000)) / 1000, (Mathf.Round(offset * 1000)) / 1000);

                                // The shift is half the free width on the far side, applied toward
                                // that side. An obstacle at x -3 with width 2 gives an inner edge
                                // of 2, so the shift is (10 - 2) / 2 = 4 toward +x.
                                float trackInflate = (trackWidth - absoluteOffset) / 2 * (isLeft ? 1 : -1);

                                // offset is the obstacle's z in the waypoint's own frame. With
                                // obstacle depth 4 the test is |z| - 2 < 2, so only points within
                                // 4 units along z are shifted.
                                if (Mathf.Abs(offset) - 2 < piecesList[p].objectScale.z / 2)
                                {
                                    wpPosition = listaPiezas[p].transform.TransformPoint(new Vector3(child.localPosition.x + trackInflate, child.localPosition.y, child.localPosition.z));
                                }
                            }

                            listaPostions.Add(wpPosition);
                            listaRotations.Add(listaPiezas[p].transform.GetChild(c).transform.rotation);
                        }
                    }

                    // Each piece's exit point gets the same obstacle test, measured in salida's
                    // frame.
                    Vector3 salidaPosition = listaPiezas[p].transform.Find("salida").transform.position;
                    if (isobstacle && obstacle != null)
                    {
                        absoluteOffset = Mathf.Abs(piecesList[p].objectPosition.x) - piecesList[p].objectScale.x / 2;
                        //asumo que el waypoint es cuadrado, y que se trata del mismo ProBuilder (escalado x10)

                        Transform t = listaPiezas[p].transform.Find("salida");

                        offset = t.InverseTransformPoint(obstacle.position).z;

                        msg += string.Format("{0}_distance s: {1}; {2}; size: {3}\n", p, (Mathf.Round(absoluteOffset * 1000)) / 1000, (Mathf.Round(offset * 1000)) / 1000, trackLength);

                        float trackInflate = (trackWidth - absoluteOffset) / 2 * (isLeft ? 1 : -1);
                        if (Mathf.Abs(offset) - 2 < piecesList[p].objectScale.z / 2)
                        {
                            salidaPosition = listaPiezas[p].transform.TransformPoint(new Vector3(t.localPosition.x + trackInflate, t.localPosition.y, t.localPosition.z));
                        }
                    }

                    listaPostions.Add(salidaPosition);
                    listaRotations.Add(listaPiezas[p].transform.Find("salida").transform.rotation);
                }

                for (int i = 0; i < listaPostions.Count; i++)
                {
                    if (i > 0)
                    {
                        longitud += Vector3.Distance(listaPostions[i], listaPostions[i - 1]);
                    }

                    // With wpRatio 2, items are created only at indices 0, 3, 6 and so on, while
                    // longitud still sums every segment.
                    if (wpRatio == 0 || i % (wpRatio + 1) == 0)
                    {
                        CreateWaypointItem(WPManager, listaPostions[i], listaRotations[i]);
                    }
                }
            }
            numWaypoints = go.transform.childCount;
        }
    }
    /// <summary>
    /// Sums the straight-line distances through the waypoint children and salida of the pieces
    /// before pieceNumber, without any obstacle shifts. The sum starts at piece 0's first waypoint,
    /// and 0 pieces give 0. It overwrites listaPostions and listaRotations as a side effect.
    /// </summary>
    public float DistanceFromStart(int pieceNumber)
    {
        float dist = 0;
        int numHijos;

        listaPostions = new List<Vector3>();
        listaRotations = new List<Quaternion>();

        for (int p = 0; p < pieceNumber; p++)
        {

            numHijos = listaPiezas[p].transform.childCount;

            for (int c = 0; c < numHijos; c++)
            {
                if (listaPiezas[p].transform.GetChild(c).name.Contains("waypoint"))
                {
                    listaPostions.Add(listaPiezas[p].transform.GetChild(c).transform.position);
                    listaRotations.Add(listaPiezas[p].transform.GetChild(c).transform.rotation);
                }
            }

            listaPostions.Add(listaPiezas[p].transform.Find("salida").transform.position);
            listaRotations.Add(listaPiezas[p].transform.Find("salida").transform.rotation);
        }

        for (int i = 1; i < listaPostions.Count; i++)
        {
            dist += Vector3.Distance(listaPostions[i], listaPostions[i - 1]);
        }

        return dist;
    }

    /// <summary>
    /// The name is the count of existing WayPointItem components plus one, padded to two digits, so
    /// with six items the new one is "07" and with 120 it is "121". Both widths take
    /// NewWaypointWiderWidth, the F1 settings are copied when enabled, and the item is aligned to
    /// the terrain.
    /// </summary>
    private void CreateWaypointItem(WayPointManager WPManager, Vector3 position, Quaternion rotation)
    {
        string name = null;
        while (name == null)
        {
            name = GetWaypointName(WPManager.gameObject).ToString();
            if (name.Length < 2)
            {
                name = "0" + name;
            }
            if (WPManager.gameObject.transform.Find(name) != null)
            {
                name = null;
            }
        }

        GameObject layer = new GameObject(name);
        WayPointItem component = layer.AddComponent<WayPointItem>();
        layer.transform.parent = WPManager.gameObject.transform;
        layer.transform.SetPositionAndRotation(position, rotation);

        component.LeftWide = NewWaypointWiderWidth;
        component.RightWide = NewWaypointWiderWidth;

        if (addF1Waypoint)
        {
            F1WayPoint wp = layer.AddComponent<F1WayPoint>();
            wp.distance = F1WayPointDistance;
            wp.logic = WayPointLogic;
            wp.position = WayPointPosition;
        }

        component.AlignToTerrain();
    }

    private static int GetWaypointName(GameObject WPManager)
    {
        // GetComponentsInChildren also includes the manager object itself.
        return new List<Component>(WPManager.GetComponentsInChildren(typeof(WayPointItem))).Count + 1;
    }

    private void DeleteOldWaypoints()
    {
        GameObject go = GameObject.Find("_WayPoints");
        if (go != null)
        {
            // Destroying from the last index down keeps the indices of the children still to be
            // visited valid.
            for (int i = go.transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(go.transform.GetChild(i).gameObject);
            }
        }
    }

    public void FirstScreenShotCamera()
    {
        // Screenshot cameras count from 1 because TakeScreenShot reads quadList[currentCamera -
        // 1].
        if (currentCamera > 1)
        {
            currentCamera = 1;
            ChangeResolution();
        }
    }

    public void LastScreenShotCamera()
    {
        if (currentCamera < camerasRoot.transform.childCount - 1)
        {
            currentCamera = camerasRoot.transform.childCount - 1;
            ChangeResolution();
        }
    }

    /// <summary>
    /// Advances up to the last child index of camerasRoot, or pulls an out-of-range index back to
    /// that bound.
    /// </summary>
    public void NextScreenShotCamera()
    {
        if (currentCamera < camerasRoot.transform.childCount - 1)
        {
            currentCamera++;
            ChangeResolution();
        }
        else if (currentCamera > camerasRoot.transform.childCount - 1)
        {
            currentCamera = camerasRoot.transform.childCount - 1;
            ChangeResolution();
        }
    }

    /// <summary>
    /// Pulls an out-of-range index back to the last child index, otherwise steps back but not below
    /// 1.
    /// </summary>
    public void PreviousScreenShotCamera()
    {
        if (currentCamera > camerasRoot.transform.childCount - 1)
        {
            currentCamera = camerasRoot.transform.childCount - 1;
            ChangeResolution();
        }
        else if (currentCamera > 1)
        {
            currentCamera--;
            ChangeResolution();
        }
    }

    public void ChangeResolution()
    {
    }

    public void TakeAllScreenShots()
    {
        // Starting from 0, the loop's first NextScreenShotCamera moves to camera 1. The call
        // returns before the captures finish because the loop is async void.
        currentCamera = 0;

        TakeScreenShotMultipleEditor();
    }

    /// <summary>
    /// The file suffix is the quad's name without "Quad", prefixed according to the hide flags, and
    /// nothing is captured when neither flag is set. With both flags set and quad "Quad_02_03", the
    /// file is screenshotName + "_full_02_03.png" under screenshotPath.
    /// </summary>
    public void TakeScreenShot()
    {
        if (currentCamera != -1)
        {
            string camName = quadList[currentCamera - 1].name.Replace("Quad", "");

            if (hideObjectsInScene && hideTrackInScene)
            {
                camName = "_full" + camName;
            }
            else if (hideObjectsInScene)
            {
                camName = "_Objects" + camName;
            }
            else if (hideTrackInScene)
            {
                camName = "_Track" + camName;
            }
            else
            {
                return;
            }

            ScreenCapture.CaptureScreenshot(screenshotPath + "/" + screenshotName + camName + ".png");
        }
    }

    private async void TakeScreenShotMultipleEditor()
    {
        // One capture per camera with a one-second wait between them. ScreenCapture writes at the
        // end of a frame, so the wait spaces captures apart from the next camera change.
        while (currentCamera < camerasRoot.transform.childCount - 1)
        {
            NextScreenShotCamera();
            TakeScreenShot();
            await System.Threading.Tasks.Task.Delay(1000);
        }
    }

    /// <summary>
    /// Clears earlier quads, both those listed and any renderer under camerasRoot whose name
    /// contains "quad". It then scans rows of maxGridSize columns and keeps only the quads whose
    /// box overlaps a collider. The first row with no hits stops the scan and becomes gridSize. If
    /// every row has hits, gridSize is left as it was.
    /// </summary>
    public void GenerarGrid()
    {
        if (quadList.Count > 0)
        {
            foreach (GameObject quad in quadList)
            {
                DestroyImmediate(quad);
            }
            quadList.Clear();
        }

        MeshRenderer[] mrs = camerasRoot.transform.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in mrs)
        {
            if (mr.gameObject.name.ToLower().Contains("quad"))
            {
                DestroyImmediate(mr.gameObject);
            }
        }

        for (int y = 0; y < maxGridSize; y++)
        {
            int colliderCount = 0;
            for (int x = 0; x < maxGridSize; x++)
            {
                GameObject quad = GenerateQuad(x, y);
                if (CheckGridCollider(quad.transform.position))
                {
                    quadList.Add(quad);
                    colliderCount++;
                }
                else
                {
                    DestroyImmediate(quad);
                }
            }
            if (colliderCount == 0)
            {
                gridSize = y;
                break;
            }
        }
    }

    private bool CheckGridCollider(Vector3 quadPosition)
    {
        bool isCollider = false;
        // The half-extent uses integer division, so 256 gives a 256-unit cube and an odd 255 gives
        // 127 per side.
        Collider[] hitColliders = Physics.OverlapBox(quadPosition, new Vector3(quadSize / 2, quadSize / 2, quadSize / 2));
        if (hitColliders.Length > 0)
        {
            isCollider = true;
        }
        return isCollider;
    }

    /// <summary>
    /// Columns run toward -x and rows toward +z from gridPosition, just below ground at y -0.5,
    /// turned to lie flat. With quadSize 256, x 2 and y 0, the quad is named "Quad_01_03" and
    /// placed at (gridPosition.x - 512, -0.5, gridPosition.y).
    /// </summary>
    private GameObject GenerateQuad(int x, int y)
    {
        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Quad);
        go.name = string.Format("Quad_{0:00}_{1:00}", y + 1, x + 1);
        go.transform.position = new Vector3(gridPosition.x + x * -quadSize, -.5f, gridPosition.y + y * (quadSize));
        go.transform.localEulerAngles = new Vector3(90f, 0, 0);
        go.transform.localScale = new Vector3(quadSize, quadSize, quadSize);
        go.transform.parent = camerasRoot.transform;

        return go;
    }

    /// <summary>
    /// Writes one line per piece: "angle direction size scale center left right". A piece with an
    /// object appends "type-variant sx sy sz px py pz mirror", and every piece after the start
    /// appends " hole_left_right " with a trailing space. A medium right 45-degree road piece with
    /// grass sides and no object gives "2 1 1 2 0 1 1 0_0_0 ", while the start piece gives "0 0 0 2
    /// 0 1 1".
    /// </summary>
    public string TrackDataToString()
    {
        string data = "";
        for (int i = 0; i < piecesList.Count; i++)
        {
            data += (int)piecesList[i].angle + " " +
                    (int)piecesList[i].direction + " " +
                    (int)piecesList[i].size + " " +
                    (int)piecesList[i].scale + " " +
                    (int)piecesList[i].center + " " +
                    (int)piecesList[i].left + " " +
                    (int)piecesList[i].right;
            if (piecesList[i].objectType > OBJECT_TYPE.NONE)
            {
                data += " " +
                    (int)piecesList[i].objectType + "-" +
                    piecesList[i].objectVariant + " " +
                    FloatToString(piecesList[i].objectScale.x) + " " +
                    FloatToString(piecesList[i].objectScale.y) + " " +
                    FloatToString(piecesList[i].objectScale.z) + " " +
                    FloatToString(piecesList[i].objectPosition.x) + " " +
                    FloatToString(piecesList[i].objectPosition.y) + " " +
                    FloatToString(piecesList[i].objectPosition.z) + " " +
                    (piecesList[i].objectMirror ? "1" : "0");
            }
            if (i > 0)
            {
                data += " " +
                    piecesList[i].holeCount + "_" +
                    piecesList[i].noFenceLeftCount + "_" +
                    piecesList[i].noFenceRightCount + " ";
            }
            data += "\n";
        }
        return data;
    }

    /// <summary>
    /// The first line describes the start piece. Without append, its terrains seed NewTrack, which
    /// rebuilds the start piece. With append, the first line is used only to detect the format.
    /// Every later line up to the first empty one becomes a record, and the records are then
    /// spawned, waypoints rebuilt and the last piece selected.
    /// </summary>
    public void StringToTrackData(string trackData, bool append)
    {
        string[] dataLines = trackData.Split('\n');
        bool isNewData = false;
        SCALE pieceScale = SCALE.NORMAL;
        // The current format has seven fields per line, with scale at index 3. The older format
        // has no scale field, so its terrains sit at 3 to 5 and an object type at 6.
        if (dataLines[0].Split(' ').Length > 6)
        {
            isNewData = true;
        }
        if (!append)
        {
            string[] header = dataLines[0].Split(' ');
            if (isNewData)
            {
                pieceScale = (SCALE)int.Parse(header[3]);
                terrainCenter = (TERRAIN_TYPE)int.Parse(header[4]);
                terrainLeft = (TERRAIN_TYPE)int.Parse(header[5]);
                terrainRight = (TERRAIN_TYPE)int.Parse(header[6]);
            }
            else
            {
                terrainCenter = (TERRAIN_TYPE)int.Parse(header[3]);
                terrainLeft = (TERRAIN_TYPE)int.Parse(header[4]);
                terrainRight = (TERRAIN_TYPE)int.Parse(header[5]);
            }

            NewTrack();
        }
        for (int i = 1; i < dataLines.Length; i++)
        {
            // The trailing newline written by TrackDataToString leaves an empty last element,
            // which ends the loop.
            if (dataLines[i].Equals(""))
            {
                break;
            }
            var data = dataLines[i].Split(' ');
            if (isNewData)
            {
                pieceScale = (SCALE)int.Parse(data[3]);
                terrainCenter = (TERRAIN_TYPE)int.Parse(data[4]);
                terrainLeft = (TERRAIN_TYPE)int.Parse(data[5]);
                terrainRight = (TERRAIN_TYPE)int.Parse(data[6]);
            }
            else
            {
                terrainCenter = (TERRAIN_TYPE)int.Parse(data[3]);
                terrainLeft = (TERRAIN_TYPE)int.Parse(data[4]);
                terrainRight = (TERRAIN_TYPE)int.Parse(data[5]);
            }

            Piece newPiece = new Piece((ANGLE)int.Parse(data[0]), (DIRECTION)int.Parse(data[1]), (SIZE)int.Parse(data[2]), pieceScale, terrainCenter, terrainLeft, terrainRight);
            if (!isNewData && data.Length > 6)
            {
                newPiece.objectType = (OBJECT_TYPE)int.Parse(data[6]);
                newPiece.objectScale = new Vector3(StringToFloat(data[7]), StringToFloat(data[8]), StringToFloat(data[9]));
                newPiece.objectPosition = new Vector3(StringToFloat(data[10]), StringToFloat(data[11]), StringToFloat(data[12]));
            }
            else if (data.Length > 7)
            {
                if (data[7].Contains("_"))
                {
                    newPiece.holeCount = int.Parse(data[7].Split('_')[0]);
                    newPiece.noFenceLeftCount = int.Parse(data[7].Split('_')[1]);
                    newPiece.noFenceRightCount = int.Parse(data[7].Split('_')[2]);
                }
                else
                {
                    if (data[7].Contains("-"))
                    {
                        newPiece.objectType = (OBJECT_TYPE)int.Parse(data[7].Split('-')[0]);
                        newPiece.objectVariant = int.Parse(data[7].Split('-')[1]);
                    }
                    else
                    {
                        newPiece.objectType = (OBJECT_TYPE)int.Parse(data[7]);
                        newPiece.objectVariant = 0;
                    }
                    newPiece.objectScale = new Vector3(StringToFloat(data[8]), StringToFloat(data[9]), StringToFloat(data[10]));
                    newPiece.objectPosition = new Vector3(StringToFloat(data[11]), StringToFloat(data[12]), StringToFloat(data[13]));
                    if (data.Length > 14)
                    {
                        newPiece.objectMirror = int.Parse(data[14]) == 1;
                    }
                }
                if (data.Length > 15 && data[15].Contains("_"))
                {
                    newPiece.holeCount = int.Parse(data[15].Split('_')[0]);
                    newPiece.noFenceLeftCount = int.Parse(data[15].Split('_')[1]);
                    newPiece.noFenceRightCount = int.Parse(data[15].Split('_')[2]);
                }
            }
            piecesList.Add(newPiece);
        }
        RedrawTrack(append);

        GenerarWaypoints();

        selectedPieceNumber = listaPiezas.Count - 1;
        selectedPiece = listaPiezas[selectedPieceNumber];

        HighlightPiece(selectedPiece);

        if (updateCamera)
        {
            UpdateCamera(selectedPiece);
        }

    }

    /// <summary>
    /// Invariant culture reads "1.5" the same way regardless of the machine's decimal separator,
    /// matching FloatToString.
    /// </summary>
    private float StringToFloat(string numString)
    {
        return float.Parse(numString, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Writes with invariant culture so that StringToFloat can read the value back on any machine.
    /// </summary>
    private string FloatToString(float value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }
}
