/*
 * Searches the loaded scenes for GameObjects that match a set of ids by exact or partial name or
 * tag, by layer or by component type, then enables or disables every match at one selected Unity
 * callback. Its settings come from the Group2 fields of DirectorUp._cup in Awake. When that object
 * is null or enableSceneObjectsModifierGroup2 is false, the host GameObject is switched off
 * instead. Each callback that matches the selection calls GetGameObjectsBySearchConditions to
 * refresh the gameObjectsFounded field, and then PerformActionOnObjects to act on it. The action
 * depends on the search having run first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SceneObjectsModifierGroup2 : MonoBehaviour
{
    #region Explorer Fields
    [Header("GENERAL Settings")]
    [Space(5)]
    public TYPE_OF_SEARCH typeOfSearch;
    public ACTION action;
    public ACTION_EVENT_FUNCTION actionEventFunction;

    [Space(5)]
    [Header("GameObjects Search IDs")]
    [Space(5)]
    public string[] searchIds;

    [Space(20)]
    [Header("DEBUG")]
    [Space(5)]
    public List<GameObject> gameObjectsFounded;
    #endregion






    #region Systems
    /// <summary>
    /// Shared by all four First* callbacks to make their work happen a single time. It is public
    /// and never cleared here.
    /// </summary>
    public bool firstSearchPerformed;

    private void Awake()
    {
        // A null DirectorUp._cup or a false enableSceneObjectsModifierGroup2 deactivates this
        // GameObject, and Awake exits without searching.
        if (DirectorUp._cup != null && DirectorUp._cup.enableSceneObjectsModifierGroup2)
        {
            typeOfSearch = DirectorUp._cup.typeOfSearchGroup2;
            action = DirectorUp._cup.actionGroup2;
            actionEventFunction = DirectorUp._cup.actionEventFunctionGroup2;
            searchIds = DirectorUp._cup.searchIdsGroup2;
        }
        else
        {
            gameObject.SetActive(false);
            return;
        }

        // Event-bound options such as Awake, Start and OnDestroy act whenever Unity invokes that
        // callback. OnEnable and OnDisable can therefore fire many times.
        if (actionEventFunction.Equals(ACTION_EVENT_FUNCTION.Awake))
        {
            GetGameObjectsBySearchConditions();
            PerformActionOnObjects();
        }
    }
    private void OnEnable()
    {
        if (actionEventFunction.Equals(ACTION_EVENT_FUNCTION.OnEnable))
        {
            GetGameObjectsBySearchConditions();
            PerformActionOnObjects();
        }
    }
    private void Start()
    {
        if (actionEventFunction.Equals(ACTION_EVENT_FUNCTION.Start))
        {
            GetGameObjectsBySearchConditions();
            PerformActionOnObjects();
        }
    }
    private void FixedUpdate()
    {
        // First-call options act only once. Example: with FirstUpdate the first Update searches
        // and acts, sets the flag, and every later frame skips the block.
        if (actionEventFunction.Equals(ACTION_EVENT_FUNCTION.FirstFixedUpdate))
        {
            if (!firstSearchPerformed)
            {
                GetGameObjectsBySearchConditions();
                PerformActionOnObjects();
                firstSearchPerformed = true;
            }
        }
    }
    private void Update()
    {
        if (actionEventFunction.Equals(ACTION_EVENT_FUNCTION.FirstUpdate))
        {
            if (!firstSearchPerformed)
            {
                GetGameObjectsBySearchConditions();
                PerformActionOnObjects();
                firstSearchPerformed = true;
            }
        }
    }
    private void LateUpdate()
    {
        if (actionEventFunction.Equals(ACTION_EVENT_FUNCTION.FirstLateUpdate))
        {
            if (!firstSearchPerformed)
            {
                GetGameObjectsBySearchConditions();
                PerformActionOnObjects();
                firstSearchPerformed = true;
            }
        }
    }
    private void OnDisable()
    {
        if (actionEventFunction.Equals(ACTION_EVENT_FUNCTION.OnDisable))
        {
            GetGameObjectsBySearchConditions();
            PerformActionOnObjects();
        }
    }
    private void OnDestroy()
    {
        if (actionEventFunction.Equals(ACTION_EVENT_FUNCTION.OnDestroy))
        {
            GetGameObjectsBySearchConditions();
            PerformActionOnObjects();
        }
    }
    private void OnGUI()
    {
        if (actionEventFunction.Equals(ACTION_EVENT_FUNCTION.FirstOnGUI))
        {
            if (!firstSearchPerformed)
            {
                GetGameObjectsBySearchConditions();
                PerformActionOnObjects();
                firstSearchPerformed = true;
            }
        }
    }
    /// <summary>
    /// Picks one search method by typeOfSearch and keeps its result only when it contains an
    /// object. A None search or an empty result leaves the field untouched.
    /// </summary>
    public void GetGameObjectsBySearchConditions()
    {
        List<GameObject> gameObjectsFounded = new List<GameObject>();
        List<GameObject> gameObjectsByCriteria = new List<GameObject>();

        switch (typeOfSearch)
        {
            case TYPE_OF_SEARCH.ByNames:
                gameObjectsByCriteria = GetGameObjectsByNames();
                break;
            case TYPE_OF_SEARCH.ByPartialNames:
                gameObjectsByCriteria = GetGameObjectsByPartialNames();
                break;
            case TYPE_OF_SEARCH.ByTags:
                gameObjectsByCriteria = GetGameObjectsByTags();
                break;
            case TYPE_OF_SEARCH.ByPartialTags:
                gameObjectsByCriteria = GetGameObjectsByPartialTags();
                break;
            case TYPE_OF_SEARCH.ByLayer:
                gameObjectsByCriteria = GetGameObjectsByLayers();
                break;
            case TYPE_OF_SEARCH.ByTypes:
                gameObjectsByCriteria = GetGameObjectsByTypes();
                break;
            case TYPE_OF_SEARCH.None:
                break;
        }

        if (gameObjectsByCriteria != new List<GameObject>() && gameObjectsByCriteria.Count() > 0)
        {
            gameObjectsFounded.AddRange(gameObjectsByCriteria);
        }

        if (gameObjectsFounded != new List<GameObject>() && gameObjectsFounded.Count() > 0)
        {
            // This writes the field, not the same-named local, and replaces the list held there.
            this.gameObjectsFounded = gameObjectsFounded;
        }
    }
    public List<GameObject> GetGameObjectsByNames()
    {
        List<GameObject> gameObjectsFounded = new List<GameObject>();

        foreach (string name in searchIds)
        {
            // Resources.FindObjectsOfTypeAll includes inactive GameObjects, so disabled targets
            // can still be found and enabled. A scene rootCount of zero filters out objects not
            // placed in a loaded scene. Duplicates appear when several ids match the same object.
            foreach (var go in Resources.FindObjectsOfTypeAll<GameObject>().Where(obj => obj.scene.rootCount != 0 && obj.name.Equals(name)))
            {
                gameObjectsFounded.Add(go);
            }
        }

        return gameObjectsFounded;
    }
    public List<GameObject> GetGameObjectsByPartialNames()
    {
        List<GameObject> gameObjectsFounded = new List<GameObject>();

        foreach (string name in searchIds)
        {
            // Ordinal substring match: "Lamp" finds "Lamp_A" and "StreetLamp" but not "lamp". An
            // empty id matches everything.
            foreach (var go in Resources.FindObjectsOfTypeAll<GameObject>().Where(obj => obj.scene.rootCount != 0 && obj.name.Contains(name)))
            {
                gameObjectsFounded.Add(go);            
            }
        }

        return gameObjectsFounded;
    }
    public List<GameObject> GetGameObjectsByTags()
    {
        List<GameObject> gameObjectsFounded = new List<GameObject>();

        foreach (string tag in searchIds)
        {
            foreach (var go in Resources.FindObjectsOfTypeAll<GameObject>().Where(obj => obj.scene.rootCount != 0 && obj.tag.Equals(tag)))
            {
                gameObjectsFounded.Add(go);
            }
        }

        return gameObjectsFounded;
    }
    public List<GameObject> GetGameObjectsByPartialTags()
    {
        List<GameObject> gameObjectsFounded = new List<GameObject>();

        foreach (string tag in searchIds)
        {
            // The same case-sensitive substring rule applies to tags, so "Ene" matches both
            // "Enemy" and "EnemyBoss".
            foreach (var go in Resources.FindObjectsOfTypeAll<GameObject>().Where(obj => obj.scene.rootCount != 0 && obj.tag.Contains(tag)))
            {
                gameObjectsFounded.Add(go);
            }
        }

        return gameObjectsFounded;
    }
    public List<GameObject> GetGameObjectsByLayers()
    {
        List<GameObject> gameObjectsFounded = new List<GameObject>();

        foreach (string layer in searchIds)
        {
            // An unknown layer name gives -1 from NameToLayer, which no object's layer equals.
            foreach (var go in Resources.FindObjectsOfTypeAll<GameObject>().Where(obj => obj.scene.rootCount != 0 && obj.layer.Equals(LayerMask.NameToLayer(layer))))
            {
                gameObjectsFounded.Add(go);
            }
        }

        return gameObjectsFounded;
    }
    public List<GameObject> GetGameObjectsByTypes()
    {
        List<GameObject> gameObjectsFounded = new List<GameObject>();

        foreach (string type in searchIds)
        {
            // A type name with no matching attached component makes GetComponent return null, so
            // the object is skipped.
            foreach (var go in Resources.FindObjectsOfTypeAll<GameObject>().Where(obj => obj.scene.rootCount != 0 && obj.GetComponent(type) != null))
            {
                gameObjectsFounded.Add(go);
            }
        }

        return gameObjectsFounded;
    }
    /// <summary>
    /// Sets every found object active for Enable or inactive for Disable. Nothing happens for None,
    /// or when the list is null or has no entries.
    /// </summary>
    public void PerformActionOnObjects()
    {
        if (gameObjectsFounded != null && gameObjectsFounded != new List<GameObject>() && gameObjectsFounded.Count() > 0)
        {
            switch (action)
            {
                case ACTION.None:
                    break;
                case ACTION.Enable:

                    foreach (GameObject go in gameObjectsFounded)
                    {
                        go.SetActive(true);
                    }

                    break;
                case ACTION.Disable:
                    foreach (GameObject go in gameObjectsFounded)
                    {
                        go.SetActive(false);
                    }
                    break;
            }
        }
    }
    #endregion

    #region Enums
    /// <summary>
    /// These nested enums are separate types from those in SceneObjectsModifier, even though their
    /// members match. Their numeric order is what Unity stores for these fields.
    /// </summary>
    public enum TYPE_OF_SEARCH
    {
        None,
        ByNames,
        ByPartialNames,
        ByTags,
        ByPartialTags,
        ByLayer,
        ByTypes
    }
    public enum ACTION
    {
        None,
        Enable,
        Disable
    }
    /// <summary>
    /// Selecting None means no callback ever searches or acts.
    /// </summary>
    public enum ACTION_EVENT_FUNCTION
    {
        None,
        Awake,
        OnEnable,
        Start,
        FirstFixedUpdate,
        FirstUpdate,
        FirstLateUpdate,
        FirstOnGUI,
        OnDisable,
        OnDestroy
    }
    #endregion
}
