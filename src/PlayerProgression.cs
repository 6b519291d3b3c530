/*
 * Moves player progress between the live GameMaster.Instance and a serializable snapshot kept in
 * the static dataInstance field, which XboxStorage saves and loads for GameMaster's current user.
 * Saving copies GameMaster into a fresh snapshot in CreateDataInstance, hands it to
 * XboxStorage.Instance.StartSaving and then clears the field. Loading either asks storage to start
 * loading, when the field is null, or copies a supplied snapshot back into GameMaster, calls
 * UpdateData and clears the field. EraseSave sets GameMaster's fields to defaults and saves them,
 * while ResetPlayerProgression sets the snapshot's fields to the same defaults. Clearing
 * dataInstance after use is what sends the next parameterless LoadData back to storage.
 */
using System;
using UnityEngine;

/// <summary>
/// The class is marked serializable and all its fields are public so a snapshot can be written and
/// read as a whole. Every field has a matching member on GameMaster that is copied one by one, so
/// adding a field means adding it to CreateDataInstance, both copy blocks in LoadData, EraseSave
/// and ResetPlayerProgression.
/// </summary>
[System.Serializable]
public class PlayerProgression
{
    /// <summary>
    /// Ten floats. CreateDataInstance fills exactly these 10 entries from GameMaster.timeTrial, so
    /// GameMaster's array needs at least 10 entries. LoadData loops over GameMaster's length
    /// instead, so a loaded array must be at least as long as GameMaster's.
    /// </summary>
    public float[] timeTrial = new float[10];
    public int lastUnlock = 0;

    /// <summary>
    /// Stored as an int, while GameMaster uses a bool: 1 means true and 0 means false. LoadData
    /// leaves GameMaster.allWin unchanged for any other stored value, such as 2.
    /// </summary>
    public int allWin = 0;

    public int raceCircuit = 0;
    public int lastUnlockedCircuit = 0;
    /// <summary>
    /// Has no initializer, so a new instance holds 0; both reset paths use 1 as the starting value
    /// instead.
    /// </summary>
    public int championshipSession;

    /// <summary>
    /// Twenty slots each. CreateDataInstance bounds its loops by GameMaster's lengths, so a
    /// GameMaster array longer than 20 entries makes the copy throw IndexOutOfRangeException.
    /// </summary>
    public int[] circuitOrder = new int[20];
    public int[] circuitPoints = new int[20];

    public int saveCarPoints = 0;
    /// <summary>
    /// In a new instance the six stat fields of each car set start at 0. EraseSave and
    /// ResetPlayerProgression set each stat to 1 and the matching points field to 0.
    /// </summary>
    public int saveCarMaxSpeed;
    public int saveCarAcceleration;
    public int saveCarBrake;
    public int saveCarKers;
    public int saveCarDrag;
    public int saveCarTraction;

    /// <summary>
    /// Ten separate three-entry arrays, each copied by its own loop. When saving, each loop is
    /// bounded by this object's length of 3; when loading, it is bounded by GameMaster's length.
    /// </summary>
    public float[] timeTrial1 = new float[3];
    public float[] timeTrial2 = new float[3];
    public float[] timeTrial3 = new float[3];
    public float[] timeTrial4 = new float[3];
    public float[] timeTrial5 = new float[3];
    public float[] timeTrial6 = new float[3];
    public float[] timeTrial7 = new float[3];
    public float[] timeTrial8 = new float[3];
    public float[] timeTrial9 = new float[3];
    public float[] timeTrial10 = new float[3];

    /// <summary>
    /// A second championship group with the same shape and reset values as raceCircuit,
    /// championshipSession, circuitOrder and circuitPoints, but with no lastUnlockedCircuit
    /// counterpart.
    /// </summary>
    public int raceCircuit1 = 0;
    public int championshipSession1;

    /// <summary>
    /// CreateDataInstance saves these with two separate loops. LoadData reads them with one loop
    /// bounded by GameMaster.circuitOrder1.Length that also indexes circuitPoints1, so on load all
    /// four arrays must be at least that long.
    /// </summary>
    public int[] circuitOrder1 = new int[20];
    public int[] circuitPoints1 = new int[20];

    public int saveCarPoints1 = 0;
    public int saveCarMaxSpeed1; public int saveCarAcceleration1;
    public int saveCarBrake1; public int saveCarKers1; public int saveCarDrag1;
    public int saveCarTraction1;

    /// <summary>
    /// A third car set, treated the same way as the other two in every copy and reset.
    /// </summary>
    public int saveCarPoints2 = 0;
    public int saveCarMaxSpeed2; public int saveCarAcceleration2;
    public int saveCarBrake2; public int saveCarKers2; public int saveCarDrag2;
    public int saveCarTraction2;

    /// <summary>
    /// Both reset paths set music to 0.5 and effects to 1.0.
    /// </summary>
    public float musicVolume;
    public float effectsVolume;


    /// <summary>
    /// The single snapshot shared by all the static methods. It holds a value only from the moment
    /// CreateDataInstance, LoadData(PlayerProgression) or LoadStorage sets it until SaveData or a
    /// successful LoadData clears it. A null value is what makes the parameterless LoadData go to
    /// storage.
    /// </summary>
    public static PlayerProgression dataInstance;

    static XboxStorage storage;


    /// <summary>
    /// Sets every field of the current snapshot to the same defaults EraseSave uses, then clears
    /// dataInstance. It neither touches GameMaster nor saves anything. Because the field is cleared
    /// right afterwards, the reset values survive only in other references to that same object.
    /// With a null snapshot, only the log line is written.
    /// </summary>
    public static void ResetPlayerProgression()
    {
        if (dataInstance != null)
        {
            dataInstance.lastUnlock = 0;

            dataInstance.allWin = 0;

            for (int i = 0; i < dataInstance.timeTrial.Length; i++)
            {
                dataInstance.timeTrial[i] = 0.0f;
            }

            dataInstance.raceCircuit = 0;
            dataInstance.lastUnlockedCircuit = 0;
            // Session counters restart at 1, the same value EraseSave uses.
            dataInstance.championshipSession = 1;

            for (int i = 0; i < dataInstance.circuitOrder.Length; i++)
            {
                dataInstance.circuitOrder[i] = 0;
            }

            for (int i = 0; i < dataInstance.circuitPoints.Length; i++)
            {
                dataInstance.circuitPoints[i] = 0;
            }

            // Points return to 0 while each stat returns to 1; the 1 and 2 car sets below follow
            // the same split.
            dataInstance.saveCarPoints = 0;

            dataInstance.saveCarMaxSpeed = 1;
            dataInstance.saveCarAcceleration = 1;
            dataInstance.saveCarBrake = 1;
            dataInstance.saveCarKers = 1;
            dataInstance.saveCarDrag = 1;
            dataInstance.saveCarTraction = 1;

            // Each three-entry array is zeroed in place, so the same array objects are kept.
            for (int i = 0; i < dataInstance.timeTrial1.Length; i++)
            {
                dataInstance.timeTrial1[i] = 0.0f;
            }

            for (int i = 0; i < dataInstance.timeTrial2.Length; i++)
            {
                dataInstance.timeTrial2[i] = 0.0f;
            }

            for (int i = 0; i < dataInstance.timeTrial3.Length; i++)
            {
                dataInstance.timeTrial3[i] = 0.0f;
            }

            for (int i = 0; i < dataInstance.timeTrial4.Length; i++)
            {
                dataInstance.timeTrial4[i] = 0.0f;
            }

            for (int i = 0; i < dataInstance.timeTrial5.Length; i++)
            {
                dataInstance.timeTrial5[i] = 0.0f;
            }

            for (int i = 0; i < dataInstance.timeTrial6.Length; i++)
            {
                dataInstance.timeTrial6[i] = 0.0f;
            }

            for (int i = 0; i < dataInstance.timeTrial7.Length; i++)
            {
                dataInstance.timeTrial7[i] = 0.0f;
            }

            for (int i = 0; i < dataInstance.timeTrial8.Length; i++)
            {
                dataInstance.timeTrial8[i] = 0.0f;
            }

            for (int i = 0; i < dataInstance.timeTrial9.Length; i++)
            {
                dataInstance.timeTrial9[i] = 0.0f;
            }

            for (int i = 0; i < dataInstance.timeTrial10.Length; i++)
            {
                dataInstance.timeTrial10[i] = 0.0f;
            }

            dataInstance.raceCircuit1 = 0;
            dataInstance.championshipSession1 = 1;

            // Fresh 20-entry arrays replace the existing ones, so any other holder of the old
            // arrays keeps the old values. The loop below then writes zeros into arrays that
            // already contain zeros.
            dataInstance.circuitOrder1 = new int[20];
            dataInstance.circuitPoints1 = new int[20];

            for (int i = 0; i < dataInstance.circuitOrder1.Length; i++)
            {
                dataInstance.circuitOrder1[i] = 0;
                dataInstance.circuitPoints1[i] = 0;
            }

            dataInstance.saveCarPoints1 = 0;

            dataInstance.saveCarMaxSpeed1 = 1;
            dataInstance.saveCarAcceleration1 = 1;
            dataInstance.saveCarBrake1 = 1;
            dataInstance.saveCarKers1 = 1;
            dataInstance.saveCarDrag1 = 1;
            dataInstance.saveCarTraction1 = 1;

            dataInstance.saveCarPoints2 = 0;

            dataInstance.saveCarMaxSpeed2 = 1;
            dataInstance.saveCarAcceleration2 = 1;
            dataInstance.saveCarBrake2 = 1;
            dataInstance.saveCarKers2 = 1;
            dataInstance.saveCarDrag2 = 1;
            dataInstance.saveCarTraction2 = 1;

            dataInstance.musicVolume = 0.5f;
            dataInstance.effectsVolume = 1.0f;
        }

        // Logged whether or not there was a snapshot to reset.
        OnScreenLog.Add("PlayerProgression: RESET DONE");

        dataInstance = null;
    }

    /// <summary>
    /// Resets GameMaster's live progress to defaults and then calls SaveData, so the stored data
    /// for the current user is overwritten with those defaults. When currentUser is -1, SaveData
    /// does nothing and the erase stays in memory only, although the log line below is still
    /// written.
    /// </summary>
    public static void EraseSave()
    {
        GameMaster.Instance.lastUnlock = 0;
        for(int i = 0; i < GameMaster.Instance.timeTrial.Length; i++)
        {
            GameMaster.Instance.timeTrial[i] = 0.0f;
        }

        // GameMaster keeps this flag as a bool; CreateDataInstance turns false into the stored
        // value 0.
        GameMaster.Instance.allWin = false;

        GameMaster.Instance.raceCircuit = 0;
        GameMaster.Instance.lastUnlockedCircuit = 0;
        GameMaster.Instance.championshipSession = 1;

        for (int i = 0; i < GameMaster.Instance.circuitOrder.Length; i++)
        {
            GameMaster.Instance.circuitOrder[i] = 0;
        }

        for (int i = 0; i < GameMaster.Instance.circuitPoints.Length; i++)
        {
            GameMaster.Instance.circuitPoints[i] = 0;
        }

        GameMaster.Instance.saveCarPoints = 0;

        GameMaster.Instance.saveCarMaxSpeed = 1;
        GameMaster.Instance.saveCarAcceleration = 1;
        GameMaster.Instance.saveCarBrake = 1;
        GameMaster.Instance.saveCarKers = 1;
        GameMaster.Instance.saveCarDrag = 1;
        GameMaster.Instance.saveCarTraction = 1;

        for (int i = 0; i < GameMaster.Instance.timeTrial1.Length; i++)
        {
            GameMaster.Instance.timeTrial1[i] = 0.0f;
        }

        for (int i = 0; i < GameMaster.Instance.timeTrial2.Length; i++)
        {
            GameMaster.Instance.timeTrial2[i] = 0.0f;
        }

        for (int i = 0; i < GameMaster.Instance.timeTrial3.Length; i++)
        {
            GameMaster.Instance.timeTrial3[i] = 0.0f;
        }

        for (int i = 0; i < GameMaster.Instance.timeTrial4.Length; i++)
        {
            GameMaster.Instance.timeTrial4[i] = 0.0f;
        }

        for (int i = 0; i < GameMaster.Instance.timeTrial5.Length; i++)
        {
            GameMaster.Instance.timeTrial5[i] = 0.0f;
        }

        for (int i = 0; i < GameMaster.Instance.timeTrial6.Length; i++)
        {
            GameMaster.Instance.timeTrial6[i] = 0.0f;
        }

        for (int i = 0; i < GameMaster.Instance.timeTrial7.Length; i++)
        {
            GameMaster.Instance.timeTrial7[i] = 0.0f;
        }

        for (int i = 0; i < GameMaster.Instance.timeTrial8.Length; i++)
        {
            GameMaster.Instance.timeTrial8[i] = 0.0f;
        }

        for (int i = 0; i < GameMaster.Instance.timeTrial9.Length; i++)
        {
            GameMaster.Instance.timeTrial9[i] = 0.0f;
        }

        for (int i = 0; i < GameMaster.Instance.timeTrial10.Length; i++)
        {
            GameMaster.Instance.timeTrial10[i] = 0.0f;
        }

        GameMaster.Instance.raceCircuit1 = 0;
        GameMaster.Instance.championshipSession1 = 1;

        // The new arrays take the length of the old ones, so the length is kept while the contents
        // start at zero. Any other holder of the old arrays keeps the old values.
        GameMaster.Instance.circuitOrder1 = new int[GameMaster.Instance.circuitOrder1.Length];
        GameMaster.Instance.circuitPoints1 = new int[GameMaster.Instance.circuitPoints1.Length];

        for (int i = 0; i < GameMaster.Instance.circuitOrder1.Length; i++)
        {
            GameMaster.Instance.circuitOrder1[i] = 0;
            GameMaster.Instance.circuitPoints1[i] = 0;
        }

        GameMaster.Instance.saveCarPoints1 = 0;

        GameMaster.Instance.saveCarMaxSpeed1 = 1;
        GameMaster.Instance.saveCarAcceleration1 = 1;
        GameMaster.Instance.saveCarBrake1 = 1;
        GameMaster.Instance.saveCarKers1 = 1;
        GameMaster.Instance.saveCarDrag1 = 1;
        GameMaster.Instance.saveCarTraction1 = 1;

        GameMaster.Instance.saveCarPoints2 = 0;

        GameMaster.Instance.saveCarMaxSpeed2 = 1;
        GameMaster.Instance.saveCarAcceleration2 = 1;
        GameMaster.Instance.saveCarBrake2 = 1;
        GameMaster.Instance.saveCarKers2 = 1;
        GameMaster.Instance.saveCarDrag2 = 1;
        GameMaster.Instance.saveCarTraction2 = 1;

        GameMaster.Instance.musicVolume = 0.5f;
        GameMaster.Instance.effectsVolume = 1.0f;

        // Must come after every reset, because SaveData takes its snapshot of GameMaster at the
        // moment it is called.
        SaveData();

        // currentUser is logged even if SaveData skipped the save because it was -1.
        OnScreenLog.Add("PlayerProgression: all data erased [" + GameMaster.Instance.currentUser.ToString() + "]");
    }

    /// <summary>
    /// Stores the given snapshot and applies it to GameMaster; it has the same effect as
    /// LoadStorage.
    /// </summary>
    public static void LoadData(PlayerProgression newData)
    {
        dataInstance = newData;

        LoadData();
    }
    /// <summary>
    /// Applies dataInstance to GameMaster. With no snapshot, it only asks XboxStorage to start
    /// loading for the current user and returns, so GameMaster is unchanged when it returns. With a
    /// snapshot, it copies every field, calls UpdateData, tells the Main Screen's XboxPressStart
    /// that loading can proceed, and clears the snapshot.
    /// </summary>
    public static void LoadData()
    {
        // b is true on the only path that reaches the copy below, because the null case returns
        // first.
        bool b = false;

        if (dataInstance == null)
        {
            OnScreenLog.Add("dataInstance is null");
            // Uses the same UnlockContainer flag as SaveStorage, so loading and saving open the
            // container the same way.
            XboxStorage.Instance.StartLoading(GameMaster.Instance.currentUser, Storage.ConnectedStorageCreationFlags.UnlockContainer);
            return;
        }
        else
        {
            OnScreenLog.Add("dataInstance is not null");
            b = true;
        }

        if (b)
        {
            // Any exception during the copy or the Main Screen lookup goes to the catch block,
            // which repeats the copy if the snapshot is still set.
            try
            {
                GameMaster.Instance.lastUnlock = dataInstance.lastUnlock;
                // Bounded by GameMaster's length, so a saved array shorter than GameMaster's
                // throws here and control jumps to the catch block. Fields already copied before
                // the throw keep their new values.
                for (int i = 0; i < GameMaster.Instance.timeTrial.Length; i++)
                {
                    GameMaster.Instance.timeTrial[i] = dataInstance.timeTrial[i];
                }

                // Values other than 0 or 1 leave GameMaster.allWin as it was.
                if (dataInstance.allWin == 1)
                {
                    GameMaster.Instance.allWin = true;
                }
                else if (dataInstance.allWin == 0)
                {
                    GameMaster.Instance.allWin = false;
                }

                GameMaster.Instance.raceCircuit = dataInstance.raceCircuit;
                GameMaster.Instance.lastUnlockedCircuit = dataInstance.lastUnlockedCircuit;
                GameMaster.Instance.championshipSession = dataInstance.championshipSession;

                for (int i = 0; i < GameMaster.Instance.circuitOrder.Length; i++)
                {
                    GameMaster.Instance.circuitOrder[i] = dataInstance.circuitOrder[i];
                }

                for (int i = 0; i < GameMaster.Instance.circuitPoints.Length; i++)
                {
                    GameMaster.Instance.circuitPoints[i] = dataInstance.circuitPoints[i];
                }

                GameMaster.Instance.saveCarPoints = dataInstance.saveCarPoints;

                GameMaster.Instance.saveCarMaxSpeed = dataInstance.saveCarMaxSpeed;
                GameMaster.Instance.saveCarAcceleration = dataInstance.saveCarAcceleration;
                GameMaster.Instance.saveCarBrake = dataInstance.saveCarBrake;
                GameMaster.Instance.saveCarKers = dataInstance.saveCarKers;
                GameMaster.Instance.saveCarDrag = dataInstance.saveCarDrag;
                GameMaster.Instance.saveCarTraction = dataInstance.saveCarTraction;

                for (int i = 0; i < GameMaster.Instance.timeTrial1.Length; i++)
                {
                    GameMaster.Instance.timeTrial1[i] = dataInstance.timeTrial1[i];
                }

                for (int i = 0; i < GameMaster.Instance.timeTrial2.Length; i++)
                {
                    GameMaster.Instance.timeTrial2[i] = dataInstance.timeTrial2[i];
                }

                for (int i = 0; i < GameMaster.Instance.timeTrial3.Length; i++)
                {
                    GameMaster.Instance.timeTrial3[i] = dataInstance.timeTrial3[i];
                }

                for (int i = 0; i < GameMaster.Instance.timeTrial4.Length; i++)
                {
                    GameMaster.Instance.timeTrial4[i] = dataInstance.timeTrial4[i];
                }

                for (int i = 0; i < GameMaster.Instance.timeTrial5.Length; i++)
                {
                    GameMaster.Instance.timeTrial5[i] = dataInstance.timeTrial5[i];
                }

                for (int i = 0; i < GameMaster.Instance.timeTrial6.Length; i++)
                {
                    GameMaster.Instance.timeTrial6[i] = dataInstance.timeTrial6[i];
                }

                for (int i = 0; i < GameMaster.Instance.timeTrial7.Length; i++)
                {
                    GameMaster.Instance.timeTrial7[i] = dataInstance.timeTrial7[i];
                }

                for (int i = 0; i < GameMaster.Instance.timeTrial8.Length; i++)
                {
                    GameMaster.Instance.timeTrial8[i] = dataInstance.timeTrial8[i];
                }

                for (int i = 0; i < GameMaster.Instance.timeTrial9.Length; i++)
                {
                    GameMaster.Instance.timeTrial9[i] = dataInstance.timeTrial9[i];
                }

                for (int i = 0; i < GameMaster.Instance.timeTrial10.Length; i++)
                {
                    GameMaster.Instance.timeTrial10[i] = dataInstance.timeTrial10[i];
                }

                GameMaster.Instance.raceCircuit1 = dataInstance.raceCircuit1;
                GameMaster.Instance.championshipSession1 = dataInstance.championshipSession1;

                // A single loop bounded by circuitOrder1's length copies both arrays.
                for (int i = 0; i < GameMaster.Instance.circuitOrder1.Length; i++)
                {
                    GameMaster.Instance.circuitOrder1[i] = dataInstance.circuitOrder1[i];
                    GameMaster.Instance.circuitPoints1[i] = dataInstance.circuitPoints1[i];
                }

                GameMaster.Instance.saveCarPoints1 = dataInstance.saveCarPoints1;

                GameMaster.Instance.saveCarMaxSpeed1 = dataInstance.saveCarMaxSpeed1;
                GameMaster.Instance.saveCarAcceleration1 = dataInstance.saveCarAcceleration1;
                GameMaster.Instance.saveCarBrake1 = dataInstance.saveCarBrake1;
                GameMaster.Instance.saveCarKers1 = dataInstance.saveCarKers1;
                GameMaster.Instance.saveCarDrag1 = dataInstance.saveCarDrag1;
                GameMaster.Instance.saveCarTraction1 = dataInstance.saveCarTraction1;

                GameMaster.Instance.saveCarPoints2 = dataInstance.saveCarPoints2;

                GameMaster.Instance.saveCarMaxSpeed2 = dataInstance.saveCarMaxSpeed2;
                GameMaster.Instance.saveCarAcceleration2 = dataInstance.saveCarAcceleration2;
                GameMaster.Instance.saveCarBrake2 = dataInstance.saveCarBrake2;
                GameMaster.Instance.saveCarKers2 = dataInstance.saveCarKers2;
                GameMaster.Instance.saveCarDrag2 = dataInstance.saveCarDrag2;
                GameMaster.Instance.saveCarTraction2 = dataInstance.saveCarTraction2;

                GameMaster.Instance.musicVolume = dataInstance.musicVolume;
                GameMaster.Instance.effectsVolume = dataInstance.effectsVolume;

                // Called only after every field has been copied, so GameMaster works from a
                // complete set of values.
                GameMaster.Instance.UpdateData();

                OnScreenLog.Add("PP-LoadData, exist: storage successful [" + GameMaster.Instance.currentUser.ToString() + "]");

                // GameObject.Find returns null when no object has this name. The call then throws
                // before the snapshot is cleared, so the catch block finds dataInstance still set
                // and repeats the copy.
                GameObject.Find("Main Screen").GetComponent<XboxPressStart>().CanLoad();

                // Clearing the snapshot makes the next parameterless LoadData go to storage
                // instead of applying this one again.
                if (dataInstance != null)
                {
                    OnScreenLog.Add("deleting dataInstance");

                    dataInstance = null;
                }
                else
                {
                    OnScreenLog.Add("ya estaba eliminado");
                }
            }
            catch (Exception e)
            {
                // The exception text is logged before any retry.
                OnScreenLog.Add("PP-LoadData, exist: " + e);

                // Retries only while the snapshot is still set; if it is null, only the log line
                // below is written.
                if (dataInstance != null)
                {
                    GameMaster.Instance.lastUnlock = dataInstance.lastUnlock;
                    // Unlike the try block, this assigns the array reference itself.
                    // GameMaster.timeTrial becomes the snapshot's own array, with the snapshot's
                    // length, instead of receiving element copies.
                    GameMaster.Instance.timeTrial = dataInstance.timeTrial;

                    if (dataInstance.allWin == 1)
                    {
                        GameMaster.Instance.allWin = true;
                    }
                    else if (dataInstance.allWin == 0)
                    {
                        GameMaster.Instance.allWin = false;
                    }

                    GameMaster.Instance.raceCircuit = dataInstance.raceCircuit;
                    GameMaster.Instance.lastUnlockedCircuit = dataInstance.lastUnlockedCircuit;
                    GameMaster.Instance.championshipSession = dataInstance.championshipSession;

                    // These loops have the same bounds as in the try block. An exception thrown
                    // here is not caught within this method.
                    for (int i = 0; i < GameMaster.Instance.circuitOrder.Length; i++)
                    {
                        GameMaster.Instance.circuitOrder[i] = dataInstance.circuitOrder[i];
                    }

                    for (int i = 0; i < GameMaster.Instance.circuitPoints.Length; i++)
                    {
                        GameMaster.Instance.circuitPoints[i] = dataInstance.circuitPoints[i];
                    }

                    GameMaster.Instance.saveCarPoints = dataInstance.saveCarPoints;

                    GameMaster.Instance.saveCarMaxSpeed = dataInstance.saveCarMaxSpeed;
                    GameMaster.Instance.saveCarAcceleration = dataInstance.saveCarAcceleration;
                    GameMaster.Instance.saveCarBrake = dataInstance.saveCarBrake;
                    GameMaster.Instance.saveCarKers = dataInstance.saveCarKers;
                    GameMaster.Instance.saveCarDrag = dataInstance.saveCarDrag;
                    GameMaster.Instance.saveCarTraction = dataInstance.saveCarTraction;

                    for (int i = 0; i < GameMaster.Instance.timeTrial1.Length; i++)
                    {
                        GameMaster.Instance.timeTrial1[i] = dataInstance.timeTrial1[i];
                    }

                    for (int i = 0; i < GameMaster.Instance.timeTrial2.Length; i++)
                    {
                        GameMaster.Instance.timeTrial2[i] = dataInstance.timeTrial2[i];
                    }

                    for (int i = 0; i < GameMaster.Instance.timeTrial3.Length; i++)
                    {
                        GameMaster.Instance.timeTrial3[i] = dataInstance.timeTrial3[i];
                    }

                    for (int i = 0; i < GameMaster.Instance.timeTrial4.Length; i++)
                    {
                        GameMaster.Instance.timeTrial4[i] = dataInstance.timeTrial4[i];
                    }

                    for (int i = 0; i < GameMaster.Instance.timeTrial5.Length; i++)
                    {
                        GameMaster.Instance.timeTrial5[i] = dataInstance.timeTrial5[i];
                    }

                    for (int i = 0; i < GameMaster.Instance.timeTrial6.Length; i++)
                    {
                        GameMaster.Instance.timeTrial6[i] = dataInstance.timeTrial6[i];
                    }

                    for (int i = 0; i < GameMaster.Instance.timeTrial7.Length; i++)
                    {
                        GameMaster.Instance.timeTrial7[i] = dataInstance.timeTrial7[i];
                    }

                    for (int i = 0; i < GameMaster.Instance.timeTrial8.Length; i++)
                    {
                        GameMaster.Instance.timeTrial8[i] = dataInstance.timeTrial8[i];
                    }

                    for (int i = 0; i < GameMaster.Instance.timeTrial9.Length; i++)
                    {
                        GameMaster.Instance.timeTrial9[i] = dataInstance.timeTrial9[i];
                    }

                    for (int i = 0; i < GameMaster.Instance.timeTrial10.Length; i++)
                    {
                        GameMaster.Instance.timeTrial10[i] = dataInstance.timeTrial10[i];
                    }

                    GameMaster.Instance.raceCircuit1 = dataInstance.raceCircuit1;
                    GameMaster.Instance.championshipSession1 = dataInstance.championshipSession1;

                    for (int i = 0; i < GameMaster.Instance.circuitOrder1.Length; i++)
                    {
                        GameMaster.Instance.circuitOrder1[i] = dataInstance.circuitOrder1[i];
                        GameMaster.Instance.circuitPoints1[i] = dataInstance.circuitPoints1[i];
                    }

                    GameMaster.Instance.saveCarPoints1 = dataInstance.saveCarPoints1;

                    GameMaster.Instance.saveCarMaxSpeed1 = dataInstance.saveCarMaxSpeed1;
                    GameMaster.Instance.saveCarAcceleration1 = dataInstance.saveCarAcceleration1;
                    GameMaster.Instance.saveCarBrake1 = dataInstance.saveCarBrake1;
                    GameMaster.Instance.saveCarKers1 = dataInstance.saveCarKers1;
                    GameMaster.Instance.saveCarDrag1 = dataInstance.saveCarDrag1;
                    GameMaster.Instance.saveCarTraction1 = dataInstance.saveCarTraction1;

                    GameMaster.Instance.saveCarPoints2 = dataInstance.saveCarPoints2;

                    GameMaster.Instance.saveCarMaxSpeed2 = dataInstance.saveCarMaxSpeed2;
                    GameMaster.Instance.saveCarAcceleration2 = dataInstance.saveCarAcceleration2;
                    GameMaster.Instance.saveCarBrake2 = dataInstance.saveCarBrake2;
                    GameMaster.Instance.saveCarKers2 = dataInstance.saveCarKers2;
                    GameMaster.Instance.saveCarDrag2 = dataInstance.saveCarDrag2;
                    GameMaster.Instance.saveCarTraction2 = dataInstance.saveCarTraction2;

                    GameMaster.Instance.musicVolume = dataInstance.musicVolume;
                    GameMaster.Instance.effectsVolume = dataInstance.effectsVolume;

                    // Unlike the try path, this path neither notifies Main Screen nor clears
                    // dataInstance, so the snapshot stays set after a retry.
                    GameMaster.Instance.UpdateData();
                }
                else
                {
                    OnScreenLog.Add("DEMASIADO TARDE");
                }
            }
        }
    }

    /// <summary>
    /// Hands the current snapshot to XboxStorage for the current user. dataInstance must already be
    /// filled; SaveData does that through CreateDataInstance just before calling this.
    /// </summary>
    public static void SaveStorage()
    {
        XboxStorage.Instance.StartSaving(dataInstance, GameMaster.Instance.currentUser,
            Storage.ConnectedStorageCreationFlags.UnlockContainer);
    }

    /// <summary>
    /// Same effect as LoadData(PlayerProgression): stores the given snapshot and applies it to
    /// GameMaster.
    /// </summary>
    public static void LoadStorage(PlayerProgression newData)
    {
        dataInstance = newData;

        LoadData();
    }

    /// <summary>
    /// Saves GameMaster's state for the current user. A currentUser of -1 skips everything,
    /// including the log and the Main Screen notification. The order matters: the snapshot is
    /// built, handed to storage and only then cleared, so a later parameterless LoadData reads from
    /// storage rather than from this in-memory copy.
    /// </summary>
    public static void SaveData()
    {
        if(GameMaster.Instance.currentUser != -1)
        {
            CreateDataInstance();

            SaveStorage();
            // The field is cleared here; the object itself was already passed to StartSaving.
            dataInstance = null;

            OnScreenLog.Add("PP-SaveData: storage successful [" + GameMaster.Instance.currentUser.ToString() + "]");

            // Unity's implicit bool conversion makes this false when no object has that name, so
            // the notification is skipped instead of throwing.
            if (GameObject.Find("Main Screen"))
            {
                GameObject.Find("Main Screen").GetComponent<XboxPressStart>().CanLoad();
            }
        }
    }

    /// <summary>
    /// Builds a new snapshot from GameMaster, replacing any earlier one in dataInstance. The
    /// timeTrial and timeTrial1 to timeTrial10 loops are bounded by the snapshot's fixed lengths of
    /// 10 and 3. The circuitOrder and circuitPoints loops, and their 1 versions, are bounded by
    /// GameMaster's lengths against the snapshot's 20 slots.
    /// </summary>
    static void CreateDataInstance()
    {
        dataInstance = new PlayerProgression();

        dataInstance.lastUnlock = GameMaster.Instance.lastUnlock;
        for (int i = 0; i < dataInstance.timeTrial.Length; i++)
        {
            dataInstance.timeTrial[i] = GameMaster.Instance.timeTrial[i];
        }
        // Turns the bool into the stored int, true to 1 and false to 0, so a snapshot written here
        // always matches one of LoadData's two cases.
        if (GameMaster.Instance.allWin)
        {
            dataInstance.allWin = 1;
        }
        else
        {
            dataInstance.allWin = 0;
        }
        dataInstance.raceCircuit = GameMaster.Instance.raceCircuit;
        dataInstance.lastUnlockedCircuit = GameMaster.Instance.lastUnlockedCircuit;
        // A new instance holds 0 here until this copy runs, so a snapshot built any other way
        // keeps 0 rather than the reset value of 1.
        dataInstance.championshipSession = GameMaster.Instance.championshipSession;
        for (int i = 0; i < GameMaster.Instance.circuitOrder.Length; i++)
        {
            dataInstance.circuitOrder[i] = GameMaster.Instance.circuitOrder[i];
        }
        for (int i = 0; i < GameMaster.Instance.circuitPoints.Length; i++)
        {
            dataInstance.circuitPoints[i] = GameMaster.Instance.circuitPoints[i];
        }
        dataInstance.saveCarPoints = GameMaster.Instance.saveCarPoints;
        dataInstance.saveCarMaxSpeed = GameMaster.Instance.saveCarMaxSpeed;
        dataInstance.saveCarAcceleration = GameMaster.Instance.saveCarAcceleration;
        dataInstance.saveCarBrake = GameMaster.Instance.saveCarBrake;
        dataInstance.saveCarKers = GameMaster.Instance.saveCarKers;
        dataInstance.saveCarDrag = GameMaster.Instance.saveCarDrag;
        dataInstance.saveCarTraction = GameMaster.Instance.saveCarTraction;

        for (int i = 0; i < dataInstance.timeTrial1.Length; i++)
        {
            dataInstance.timeTrial1[i] = GameMaster.Instance.timeTrial1[i];
        }

        for (int i = 0; i < dataInstance.timeTrial2.Length; i++)
        {
            dataInstance.timeTrial2[i] = GameMaster.Instance.timeTrial2[i];
        }

        for (int i = 0; i < dataInstance.timeTrial3.Length; i++)
        {
            dataInstance.timeTrial3[i] = GameMaster.Instance.timeTrial3[i];
        }

        for (int i = 0; i < dataInstance.timeTrial4.Length; i++)
        {
            dataInstance.timeTrial4[i] = GameMaster.Instance.timeTrial4[i];
        }

        for (int i = 0; i < dataInstance.timeTrial5.Length; i++)
        {
            dataInstance.timeTrial5[i] = GameMaster.Instance.timeTrial5[i];
        }

        for (int i = 0; i < dataInstance.timeTrial6.Length; i++)
        {
            dataInstance.timeTrial6[i] = GameMaster.Instance.timeTrial6[i];
        }

        for (int i = 0; i < dataInstance.timeTrial7.Length; i++)
        {
            dataInstance.timeTrial7[i] = GameMaster.Instance.timeTrial7[i];
        }

        for (int i = 0; i < dataInstance.timeTrial8.Length; i++)
        {
            dataInstance.timeTrial8[i] = GameMaster.Instance.timeTrial8[i];
        }

        for (int i = 0; i < dataInstance.timeTrial9.Length; i++)
        {
            dataInstance.timeTrial9[i] = GameMaster.Instance.timeTrial9[i];
        }

        for (int i = 0; i < dataInstance.timeTrial10.Length; i++)
        {
            dataInstance.timeTrial10[i] = GameMaster.Instance.timeTrial10[i];
        }

        dataInstance.raceCircuit1 = GameMaster.Instance.raceCircuit1;
        dataInstance.championshipSession1 = GameMaster.Instance.championshipSession1;
        // Points are copied before order, in two separate loops. Loading uses one combined loop
        // instead; the copied values come out the same either way.
        for (int i = 0; i < GameMaster.Instance.circuitPoints1.Length; i++)
        {
            dataInstance.circuitPoints1[i] = GameMaster.Instance.circuitPoints1[i];
        }
        for (int i = 0; i < GameMaster.Instance.circuitOrder1.Length; i++)
        {
            dataInstance.circuitOrder1[i] = GameMaster.Instance.circuitOrder1[i];
        }
        dataInstance.saveCarPoints1 = GameMaster.Instance.saveCarPoints1;
        dataInstance.saveCarMaxSpeed1 = GameMaster.Instance.saveCarMaxSpeed1;
        dataInstance.saveCarAcceleration1 = GameMaster.Instance.saveCarAcceleration1;
        dataInstance.saveCarBrake1 = GameMaster.Instance.saveCarBrake1;
        dataInstance.saveCarKers1 = GameMaster.Instance.saveCarKers1;
        dataInstance.saveCarDrag1 = GameMaster.Instance.saveCarDrag1;
        dataInstance.saveCarTraction1 = GameMaster.Instance.saveCarTraction1;

        dataInstance.saveCarPoints2 = GameMaster.Instance.saveCarPoints2;
        dataInstance.saveCarMaxSpeed2 = GameMaster.Instance.saveCarMaxSpeed2;
        dataInstance.saveCarAcceleration2 = GameMaster.Instance.saveCarAcceleration2;
        dataInstance.saveCarBrake2 = GameMaster.Instance.saveCarBrake2;
        dataInstance.saveCarKers2 = GameMaster.Instance.saveCarKers2;
        dataInstance.saveCarDrag2 = GameMaster.Instance.saveCarDrag2;
        dataInstance.saveCarTraction2 = GameMaster.Instance.saveCarTraction2;

        // Volumes are copied unchanged as floats.
        dataInstance.musicVolume = GameMaster.Instance.musicVolume;
        dataInstance.effectsVolume = GameMaster.Instance.effectsVolume;
    }
}
