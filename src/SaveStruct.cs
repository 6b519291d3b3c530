/*
 * Holds one save's progress, two sets of circuit data, three sets of car upgrade values and the
 * two volume levels, and serializes itself by hand through ISerializable. GetObjectData writes
 * each field, and each array element, as a named entry. The (SerializationInfo, StreamingContext)
 * constructor reads the same names back, while the parameterless constructor only sets defaults
 * for a new save. Array elements are named prefix plus index, so timeTrial[3] becomes
 * "HighScore3". A field that is added, resized or given a new key must be changed in both methods
 * together.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

/// <summary>
/// With ISerializable, a formatter that honors it stores only what GetObjectData adds and rebuilds
/// the object through the serialization constructor, so a public field left out of those two
/// methods is not saved.
/// </summary>
[Serializable]
public class SaveStruct : ISerializable
{
    //Educacion
    public int lastUnlock;
    /// <summary>
    /// Its length of 10 sets how many HighScore keys are written and read, so data written with a
    /// different length would not line up with the read loop.
    /// </summary>
    public float[] timeTrial = new float[10];
    //desafios
    public int allWin;
    //circuitos
    public int raceCircuit;
    public int lastUnlockedCircuit;
    // circuito 1
    public int championshipSession;
    /// <summary>
    /// Both championship arrays hold 20 entries, stored as circuitOrder0 to circuitOrder19 and
    /// circuitPoints0 to circuitPoints19.
    /// </summary>
    public int[] circuitOrder = new int[20];
    public int[] circuitPoints = new int[20];
    //Car
    public int saveCarPoints;
    public int saveCarMaxSpeed;
    public int saveCarAcceleration;
    public int saveCarBrake;
    public int saveCarKers;
    public int saveCarDrag;
    public int saveCarTraction;

    /*
    * User 2 Saves
    * */
    //Educacion
    public float[] timeTrial1 = new float[3];
    /// <summary>
    /// Each of these ten arrays holds three floats, keyed by its field name plus the index:
    /// timeTrial1[0] is "timeTrial10" while timeTrial10[0] is "timeTrial100", so the two sets of
    /// names stay distinct.
    /// </summary>
    public float[] timeTrial2 = new float[3];
    public float[] timeTrial3 = new float[3];
    public float[] timeTrial4 = new float[3];
    public float[] timeTrial5 = new float[3];
    public float[] timeTrial6 = new float[3];
    public float[] timeTrial7 = new float[3];
    public float[] timeTrial8 = new float[3];
    public float[] timeTrial9 = new float[3];
    public float[] timeTrial10 = new float[3];

    // circuito 2
    public int raceCircuit1;
    public int championshipSession1;
    /// <summary>
    /// These two arrays are saved under circuitOrderTwoPlayers and circuitPointsTwoPlayers keys,
    /// not under names built from the field names.
    /// </summary>
    public int[] circuitOrder1 = new int[20];
    public int[] circuitPoints1 = new int[20];
    //Player 1
    public int saveCarPoints1;
    /// <summary>
    /// This set and the set ending in 2 are keyed with a Player suffix, for example
    /// saveCarMaxSpeed1 is saved as "saveCarMaxSpeed1Player".
    /// </summary>
    public int saveCarMaxSpeed1;
    public int saveCarAcceleration1;
    public int saveCarBrake1;
    public int saveCarKers1;
    public int saveCarDrag1;
    public int saveCarTraction1;
    
    //Player2
    public int saveCarPoints2;
    public int saveCarMaxSpeed2;
    public int saveCarAcceleration2;
    public int saveCarBrake2;
    public int saveCarKers2;
    public int saveCarDrag2;
    public int saveCarTraction2;
    /// <summary>
    /// A new save starts with music at 0.5 and effects at 1.
    /// </summary>
    public float musicVolume;
    public float effectsVolume;
    
    /// <summary>
    /// Sets starting values for a new save; this body does not run on load, where the serialization
    /// constructor assigns every field from the stream.
    /// </summary>
    public SaveStruct()
    {
        lastUnlock = 0;
        for (int i = 0; i < timeTrial.Length; i++)
            timeTrial[i] = 0f;
       
        allWin = 0;
        raceCircuit = 0;
        lastUnlockedCircuit = 0;
        // The championship session counters start at 1 while the circuit indices start at 0.
        championshipSession = 1;
        for (int i = 0; i < circuitOrder.Length; i++)
            circuitOrder[i] = 0;
        for (int i = 0; i < circuitPoints.Length; i++)
            circuitPoints[i] = 0;
        saveCarPoints = 0;
        // Each car stat starts at 1 and the points field at 0; the two other car sets below use
        // the same defaults.
        saveCarMaxSpeed = 1;
        saveCarAcceleration = 1;
        saveCarBrake = 1;
        saveCarKers = 1;
        saveCarDrag = 1;
        saveCarTraction = 1;

        /*
        * User 2 Saves
        * */
        //Educacion
        timeTrial1 = new float[3];
        // Each array here gets three zeroed elements, the same length the read and write loops
        // expect.
        timeTrial2 = new float[3];
        timeTrial3 = new float[3];
        timeTrial4 = new float[3];
        timeTrial5 = new float[3];
        timeTrial6 = new float[3];
        timeTrial7 = new float[3];
        timeTrial8 = new float[3];
        timeTrial9 = new float[3];
        timeTrial10 = new float[3];
        // circuito 2
        raceCircuit1 = 0;
        championshipSession1 = 1;
        circuitOrder1 = new int[20];
        circuitPoints1 = new int[20];
        //
        saveCarPoints1 = 0;
        saveCarMaxSpeed1 = 1;
        saveCarAcceleration1 = 1;
        saveCarBrake1 = 1;
        saveCarKers1 = 1;
        saveCarDrag1 = 1;
        saveCarTraction1 = 1;
        //
        saveCarPoints2 = 0;
        saveCarMaxSpeed2 = 1;
        saveCarAcceleration2 = 1;
        saveCarBrake2 = 1;
        saveCarKers2 = 1;
        saveCarDrag2 = 1;
        saveCarTraction2 = 1;
        musicVolume = 0.5f;
        effectsVolume = 1;
        
    }

    /// <summary>
    /// Called by the formatter when saving, this writes one entry per scalar and one per array
    /// element, so with the default array lengths it adds 150 entries. The explicit typeof fixes
    /// the stored type that the reader asks for.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Several keys differ from their field names, such as LastUnlockInt here and HighScore for
        // timeTrial, so the read side must use exactly the same strings.
        info.AddValue("LastUnlockInt", lastUnlock, typeof(int));
        for (int i = 0; i < timeTrial.Length; i++)
            info.AddValue("HighScore" + i, timeTrial[i], typeof(float));
        info.AddValue("AllWin", allWin, typeof(int));
        info.AddValue("raceCircuit", raceCircuit, typeof(int));
        info.AddValue("lastUnlockedCircuit", lastUnlockedCircuit, typeof(int));
        info.AddValue("championshipSession", championshipSession, typeof(int));
        for (int i = 0; i < circuitOrder.Length; i++)
            info.AddValue("circuitOrder" + i, circuitOrder[i], typeof(int));
        for (int i = 0; i < circuitPoints.Length; i++)
            info.AddValue("circuitPoints" + i, circuitPoints[i], typeof(int));

        info.AddValue("saveCarPoints", saveCarPoints, typeof(int));
        info.AddValue("saveCarMaxSpeed", saveCarMaxSpeed, typeof(int));
        info.AddValue("saveCarAcceleration", saveCarAcceleration, typeof(int));
        info.AddValue("saveCarBrake", saveCarBrake, typeof(int));
        info.AddValue("saveCarKers", saveCarKers, typeof(int));
        info.AddValue("saveCarDrag", saveCarDrag, typeof(int));
        info.AddValue("saveCarTraction", saveCarTraction, typeof(int));

        /*
        * User 2 Saves
        * */
        //Educacion
        for (int i = 0; i < timeTrial1.Length; i++)
            info.AddValue("timeTrial1" + i, timeTrial1[i], typeof(float));
        for (int i = 0; i < timeTrial2.Length; i++)
            info.AddValue("timeTrial2" + i, timeTrial2[i], typeof(float));
        for (int i = 0; i < timeTrial3.Length; i++)
            info.AddValue("timeTrial3" + i, timeTrial3[i], typeof(float));
        for (int i = 0; i < timeTrial4.Length; i++)
            info.AddValue("timeTrial4" + i, timeTrial4[i], typeof(float));
        for (int i = 0; i < timeTrial5.Length; i++)
            info.AddValue("timeTrial5" + i, timeTrial5[i], typeof(float));
        for (int i = 0; i < timeTrial6.Length; i++)
            info.AddValue("timeTrial6" + i, timeTrial6[i], typeof(float));
        for (int i = 0; i < timeTrial7.Length; i++)
            info.AddValue("timeTrial7" + i, timeTrial7[i], typeof(float));
        for (int i = 0; i < timeTrial8.Length; i++)
            info.AddValue("timeTrial8" + i, timeTrial8[i], typeof(float));
        for (int i = 0; i < timeTrial9.Length; i++)
            info.AddValue("timeTrial9" + i, timeTrial9[i], typeof(float));
        for (int i = 0; i < timeTrial10.Length; i++)
            info.AddValue("timeTrial10" + i, timeTrial10[i], typeof(float));
        // circuito 2
        info.AddValue("raceCircuit1", raceCircuit1, typeof(int));
        info.AddValue("championshipSession1", championshipSession1, typeof(int));
        for (int i = 0; i < circuitOrder1.Length; i++)
            info.AddValue("circuitOrderTwoPlayers" + i, circuitOrder1[i], typeof(int));
        for (int i = 0; i < circuitPoints1.Length; i++)
            info.AddValue("circuitPointsTwoPlayers" + i, circuitPoints1[i], typeof(int));
        //
        info.AddValue("saveCarPoints1Player", saveCarPoints1, typeof(int));
        info.AddValue("saveCarMaxSpeed1Player", saveCarMaxSpeed1, typeof(int));
        info.AddValue("saveCarAcceleration1Player", saveCarAcceleration1, typeof(int));
        info.AddValue("saveCarBrake1Player", saveCarBrake1, typeof(int));
        info.AddValue("saveCarKers1Player", saveCarKers1, typeof(int));
        info.AddValue("saveCarDrag1Player", saveCarDrag1, typeof(int));
        info.AddValue("saveCarTraction1Player", saveCarTraction1, typeof(int));
        //
        info.AddValue("saveCarPoints2Player", saveCarPoints2, typeof(int));
        info.AddValue("saveCarMaxSpeed2Player", saveCarMaxSpeed2, typeof(int));
        info.AddValue("saveCarAcceleration2Player", saveCarAcceleration2, typeof(int));
        info.AddValue("saveCarBrake2Player", saveCarBrake2, typeof(int));
        info.AddValue("saveCarKers2Player", saveCarKers2, typeof(int));
        info.AddValue("saveCarDrag2Player", saveCarDrag2, typeof(int));
        info.AddValue("saveCarTraction2Player", saveCarTraction2, typeof(int));


        // The volumes are written last, but order does not matter to the reader, which looks every
        // entry up by name.
        info.AddValue("musicVolume", musicVolume, typeof(float));
        info.AddValue("effectsVolume", effectsVolume, typeof(float));
    }
    /// <summary>
    /// Runs instead of the parameterless constructor when the formatter rebuilds a save. Field
    /// initializers still run first, so every array already exists at its declared length (10, 3 or
    /// 20) and the loops fill it in place; the data must hold one entry per index at those lengths.
    /// GetValue throws a SerializationException when a name is missing, so one absent key stops the
    /// whole load.
    /// </summary>
    public SaveStruct(SerializationInfo info, StreamingContext context)
    {
        // Each cast unboxes the object GetValue returns, and the requested type matches the typeof
        // used when writing.
        lastUnlock = (int)info.GetValue("LastUnlockInt", typeof(int));
        // Reads HighScore0 to HighScore9 back into the array created by the field initializer.
        for (int i = 0; i < timeTrial.Length; i++)
            timeTrial[i] = (float)info.GetValue("HighScore" + i, typeof(float));
        allWin = (int)info.GetValue("AllWin", typeof(int));
        raceCircuit = (int)info.GetValue("raceCircuit", typeof(int));
        lastUnlockedCircuit = (int)info.GetValue("lastUnlockedCircuit", typeof(int));
        championshipSession = (int)info.GetValue("championshipSession", typeof(int));
        for (int i = 0; i < circuitOrder.Length; i++)
            circuitOrder[i] = (int)info.GetValue("circuitOrder" + i, typeof(int));
        for (int i = 0; i < circuitPoints.Length; i++)
            circuitPoints[i] = (int)info.GetValue("circuitPoints" + i, typeof(int));

        saveCarPoints = (int)info.GetValue("saveCarPoints", typeof(int));
        saveCarMaxSpeed = (int)info.GetValue("saveCarMaxSpeed", typeof(int));
        saveCarAcceleration = (int)info.GetValue("saveCarAcceleration", typeof(int));
        saveCarBrake = (int)info.GetValue("saveCarBrake", typeof(int));
        saveCarKers = (int)info.GetValue("saveCarKers", typeof(int));
        saveCarDrag = (int)info.GetValue("saveCarDrag", typeof(int));
        saveCarTraction = (int)info.GetValue("saveCarTraction", typeof(int));

        /*
        * User 2 Saves
        * */
        //Educacion
        for (int i = 0; i < timeTrial1.Length; i++)
            timeTrial1[i] = (float)info.GetValue("timeTrial1" + i, typeof(float));
        for (int i = 0; i < timeTrial2.Length; i++)
            timeTrial2[i] = (float)info.GetValue("timeTrial2" + i, typeof(float));
        for (int i = 0; i < timeTrial3.Length; i++)
            timeTrial3[i] = (float)info.GetValue("timeTrial3" + i, typeof(float));
        for (int i = 0; i < timeTrial4.Length; i++)
            timeTrial4[i] = (float)info.GetValue("timeTrial4" + i, typeof(float));
        for (int i = 0; i < timeTrial5.Length; i++)
            timeTrial5[i] = (float)info.GetValue("timeTrial5" + i, typeof(float));
        for (int i = 0; i < timeTrial6.Length; i++)
            timeTrial6[i] = (float)info.GetValue("timeTrial6" + i, typeof(float));
        for (int i = 0; i < timeTrial7.Length; i++)
            timeTrial7[i] = (float)info.GetValue("timeTrial7" + i, typeof(float));
        for (int i = 0; i < timeTrial8.Length; i++)
            timeTrial8[i] = (float)info.GetValue("timeTrial8" + i, typeof(float));
        for (int i = 0; i < timeTrial9.Length; i++)
            timeTrial9[i] = (float)info.GetValue("timeTrial9" + i, typeof(float));
        for (int i = 0; i < timeTrial10.Length; i++)
            timeTrial10[i] = (float)info.GetValue("timeTrial10" + i, typeof(float));
        // circuito 2
        raceCircuit1 = (int)info.GetValue("raceCircuit1", typeof(int));
        championshipSession1 = (int)info.GetValue("championshipSession1", typeof(int));
        // Reads from the TwoPlayers keys, not from names built from circuitOrder1 or
        // circuitPoints1.
        for (int i = 0; i < circuitOrder1.Length; i++)
            circuitOrder1[i] = (int)info.GetValue("circuitOrderTwoPlayers" + i, typeof(int));
        for (int i = 0; i < circuitPoints1.Length; i++)
            circuitPoints1[i] = (int)info.GetValue("circuitPointsTwoPlayers" + i, typeof(int));
        //
        saveCarPoints1 = (int)info.GetValue("saveCarPoints1Player", typeof(int));
        saveCarMaxSpeed1 = (int)info.GetValue("saveCarMaxSpeed1Player", typeof(int));
        saveCarAcceleration1 = (int)info.GetValue("saveCarAcceleration1Player", typeof(int));
        saveCarBrake1 = (int)info.GetValue("saveCarBrake1Player", typeof(int));
        saveCarKers1 = (int)info.GetValue("saveCarKers1Player", typeof(int));
        saveCarDrag1 = (int)info.GetValue("saveCarDrag1Player", typeof(int));
        saveCarTraction1 = (int)info.GetValue("saveCarTraction1Player", typeof(int));
        //
        saveCarPoints2 = (int)info.GetValue("saveCarPoints2Player", typeof(int));
        saveCarMaxSpeed2 = (int)info.GetValue("saveCarMaxSpeed2Player", typeof(int));
        saveCarAcceleration2 = (int)info.GetValue("saveCarAcceleration2Player", typeof(int));
        saveCarBrake2 = (int)info.GetValue("saveCarBrake2Player", typeof(int));
        saveCarKers2 = (int)info.GetValue("saveCarKers2Player", typeof(int));
        saveCarDrag2 = (int)info.GetValue("saveCarDrag2Player", typeof(int));
        saveCarTraction2 = (int)info.GetValue("saveCarTraction2Player", typeof(int));
        //

        
        musicVolume = (float)info.GetValue("musicVolume", typeof(float));
        effectsVolume = (float)info.GetValue("effectsVolume", typeof(float));
    }
}
