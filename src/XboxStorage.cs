/*
 * Keeps the game's progress in a static SaveStruct and moves it to and from Xbox connected
 * storage, in a container whose name depends on the current game type. Saving runs StartSaving,
 * then Save, then OnConnectedAndSaveStorageCreated, then OnSubmitSaveDone. StartSaving copies a
 * PlayerProgression into the static SaveStruct, and the creation callback serializes it with
 * BinaryFormatter into a buffer named "NewBuffer" and submits it. Loading mirrors this:
 * StartLoading or Load opens the container, its callback sizes a read buffer of the same name, and
 * ReadAsyncReturns deserializes through a binder that admits only SaveStruct before handing the
 * result to PlayerProgression.LoadData. Both paths share mConnectedStorage, mUserId and mFlags, so
 * whichever Start call ran last decides the user and flags.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Users;
using Storage;
using UnityEngine;

public class XboxStorage: MonoBehaviour
{
	public bool AmDone
	{
		get
		{
			return amDone;
		}
	}

	/// <summary>
	/// Static, so every XboxStorage instance reads and writes the same SaveStruct; the save
	/// callback serializes whatever this holds when the container opens, not when StartSaving was
	/// called.
	/// </summary>
	public static SaveStruct GameProgress
	{
		get 
		{
			return gameProgress;
		}
		set 
		{
			gameProgress = value;
		}
	}
	
	public static XboxStorage Instance
	{
		get
		{
			return _instance;
		}
	}
	
	/// <summary>
	/// Builds the shared instance once, when the type is first used, with the parameterless
	/// constructor's defaults.
	/// </summary>
	static XboxStorage()
	{
		_instance = new XboxStorage();
	}
	
	/// <summary>
	/// Defaults to user -1 and AllowSaveOnLockedUser; the parameterised constructor and the Start
	/// methods default their flags to None instead.
	/// </summary>
	public XboxStorage()
	{
		mFlags = ConnectedStorageCreationFlags.AllowSaveOnLockedUser;
		mUserId = -1;
	}
	
	/// <summary>
	/// Writes default values into the current SaveStruct and then drops the static reference.
	/// Counters go to 0, time trials to 0.0f, championship sessions and car stats to 1, music to
	/// 0.5f and effects to 1. Because SaveStruct is compared with null it is a reference type, so
	/// any other holder of the same object keeps seeing these defaults.
	/// </summary>
	public static void ResetXboxStorage()
	{
		if(gameProgress != null){
			gameProgress.lastUnlock = 0;
			gameProgress.allWin = 0;
			for(int i = 0; i < gameProgress.timeTrial.Length; i++){
				gameProgress.timeTrial[i] = 0.0f;
			}
			gameProgress.raceCircuit = 0;
			gameProgress.lastUnlockedCircuit = 0;
			gameProgress.championshipSession = 1;
			for(int i = 0; i < gameProgress.circuitOrder.Length; i++){
				gameProgress.circuitOrder[i] = 0;
			}
			for(int i = 0; i < gameProgress.circuitPoints.Length; i++){
				gameProgress.circuitPoints[i] = 0;
			}
			gameProgress.saveCarPoints = 0;
			gameProgress.saveCarMaxSpeed = 1;
			gameProgress.saveCarAcceleration = 1;
			gameProgress.saveCarBrake = 1;
			gameProgress.saveCarKers = 1;
			gameProgress.saveCarDrag = 1;
			gameProgress.saveCarTraction = 1;
			
			for(int i = 0; i < gameProgress.timeTrial1.Length; i++){
				gameProgress.timeTrial1[i] = 0.0f;
			}
			for(int i = 0; i < gameProgress.timeTrial2.Length; i++){
				gameProgress.timeTrial2[i] = 0.0f;
			}
			for(int i = 0; i < gameProgress.timeTrial3.Length; i++){
				gameProgress.timeTrial3[i] = 0.0f;
			}
			for(int i = 0; i < gameProgress.timeTrial4.Length; i++){
				gameProgress.timeTrial4[i] = 0.0f;
			}
			for(int i = 0; i < gameProgress.timeTrial5.Length; i++){
				gameProgress.timeTrial5[i] = 0.0f;
			}
			for(int i = 0; i < gameProgress.timeTrial6.Length; i++){
				gameProgress.timeTrial6[i] = 0.0f;
			}
			for(int i = 0; i < gameProgress.timeTrial7.Length; i++){
				gameProgress.timeTrial7[i] = 0.0f;
			}
			for(int i = 0; i < gameProgress.timeTrial8.Length; i++){
				gameProgress.timeTrial8[i] = 0.0f;
			}
			for(int i = 0; i < gameProgress.timeTrial9.Length; i++){
				gameProgress.timeTrial9[i] = 0.0f;
			}
			for(int i = 0; i < gameProgress.timeTrial10.Length; i++){
				gameProgress.timeTrial10[i] = 0.0f;
			}
			gameProgress.raceCircuit1 = 0;
			gameProgress.championshipSession1 = 1;
			for(int i = 0; i < gameProgress.circuitOrder1.Length; i++){
				gameProgress.circuitOrder1[i] = 0;
			}
			for(int i = 0; i < gameProgress.circuitPoints1.Length; i++){
				gameProgress.circuitPoints1[i] = 0;
			}
			gameProgress.saveCarPoints1 = 0;
			gameProgress.saveCarMaxSpeed1 = 1;
			gameProgress.saveCarAcceleration1 = 1;
			gameProgress.saveCarBrake1 = 1;
			gameProgress.saveCarKers1 = 1;
			gameProgress.saveCarDrag1 = 1;
			gameProgress.saveCarTraction1 = 1;
			
			gameProgress.saveCarPoints2 = 0;
			gameProgress.saveCarMaxSpeed2 = 1;
			gameProgress.saveCarAcceleration2 = 1;
			gameProgress.saveCarBrake2 = 1;
			gameProgress.saveCarKers2 = 1;
			gameProgress.saveCarDrag2 = 1;
			gameProgress.saveCarTraction2 = 1;

			gameProgress.musicVolume = 0.5f;
			gameProgress.effectsVolume = 1;
		}
		OnScreenLog.Add("ResetXboxStorage: RESET DONE");
		// From here GameProgress reads null until AssignProgression(PlayerProgression) or the
		// setter supplies a new object.
		gameProgress = null;
	}
	
	/// <summary>
	/// Replaces the static SaveStruct with a fresh copy of the given PlayerProgression, field by
	/// field. Every loop takes its bound from the SaveStruct array, so each array in progress must
	/// be at least as long, or indexing throws.
	/// </summary>
	public void AssignProgression(PlayerProgression progress){
		gameProgress = new SaveStruct();
		gameProgress.lastUnlock = progress.lastUnlock;
		for(int i = 0; i < gameProgress.timeTrial.Length; i++){
			// The cast turns each source time into float for storage.
			gameProgress.timeTrial[i] = (float)progress.timeTrial[i];
		}
		gameProgress.allWin = progress.allWin;
		gameProgress.raceCircuit = progress.raceCircuit;
		gameProgress.lastUnlockedCircuit = progress.lastUnlockedCircuit;
		gameProgress.championshipSession = progress.championshipSession;
		for(int i = 0; i < gameProgress.circuitOrder.Length; i++){
			gameProgress.circuitOrder[i] = progress.circuitOrder[i];
		}
		for(int i = 0; i < gameProgress.circuitPoints.Length; i++){
			gameProgress.circuitPoints[i] = progress.circuitPoints[i];
		}
		gameProgress.saveCarPoints = progress.saveCarPoints;
		gameProgress.saveCarMaxSpeed = progress.saveCarMaxSpeed;
		gameProgress.saveCarAcceleration = progress.saveCarAcceleration;
		gameProgress.saveCarBrake = progress.saveCarBrake;
		gameProgress.saveCarKers = progress.saveCarKers;
		gameProgress.saveCarDrag = progress.saveCarDrag;
		gameProgress.saveCarTraction = progress.saveCarTraction;
	
		// Each of the ten numbered time-trial arrays is copied separately, with its own length as
		// the bound.
		for(int i = 0; i < gameProgress.timeTrial1.Length; i++){
			gameProgress.timeTrial1[i] = progress.timeTrial1[i];
		}
		for(int i = 0; i < gameProgress.timeTrial2.Length; i++){
			gameProgress.timeTrial2[i] = progress.timeTrial2[i];
		}
		for(int i = 0; i < gameProgress.timeTrial3.Length; i++){
			gameProgress.timeTrial3[i] = progress.timeTrial3[i];
		}
		for(int i = 0; i < gameProgress.timeTrial4.Length; i++){
			gameProgress.timeTrial4[i] = progress.timeTrial4[i];
		}
		for(int i = 0; i < gameProgress.timeTrial5.Length; i++){
			gameProgress.timeTrial5[i] = progress.timeTrial5[i];
		}
		for(int i = 0; i < gameProgress.timeTrial6.Length; i++){
			gameProgress.timeTrial6[i] = progress.timeTrial6[i];
		}
		for(int i = 0; i < gameProgress.timeTrial7.Length; i++){
			gameProgress.timeTrial7[i] = progress.timeTrial7[i];
		}
		for(int i = 0; i < gameProgress.timeTrial8.Length; i++){
			gameProgress.timeTrial8[i] = progress.timeTrial8[i];
		}
		for(int i = 0; i < gameProgress.timeTrial9.Length; i++){
			gameProgress.timeTrial9[i] = progress.timeTrial9[i];
		}
		for(int i = 0; i < gameProgress.timeTrial10.Length; i++){
			gameProgress.timeTrial10[i] = progress.timeTrial10[i];
		}
		gameProgress.raceCircuit1 = progress.raceCircuit1;
		gameProgress.championshipSession1 = progress.championshipSession1;
		for(int i = 0; i < gameProgress.circuitOrder1.Length; i++){
			gameProgress.circuitOrder1[i] = progress.circuitOrder1[i];
		}
		for(int i = 0; i < gameProgress.circuitPoints1.Length; i++){
			gameProgress.circuitPoints1[i] = progress.circuitPoints1[i];
		}
		gameProgress.saveCarPoints1 = progress.saveCarPoints1;
		gameProgress.saveCarMaxSpeed1 = progress.saveCarMaxSpeed1;
		gameProgress.saveCarAcceleration1 = progress.saveCarAcceleration1;
		gameProgress.saveCarBrake1 = progress.saveCarBrake1;
		gameProgress.saveCarKers1 = progress.saveCarKers1;
		gameProgress.saveCarDrag1 = progress.saveCarDrag1;
		gameProgress.saveCarTraction1 = progress.saveCarTraction1;
		
		gameProgress.saveCarPoints2 = progress.saveCarPoints2;
		gameProgress.saveCarMaxSpeed2 = progress.saveCarMaxSpeed2;
		gameProgress.saveCarAcceleration2 = progress.saveCarAcceleration2;
		gameProgress.saveCarBrake2 = progress.saveCarBrake2;
		gameProgress.saveCarKers2 = progress.saveCarKers2;
		gameProgress.saveCarDrag2 = progress.saveCarDrag2;
		gameProgress.saveCarTraction2 = progress.saveCarTraction2;

		gameProgress.musicVolume = progress.musicVolume;
		gameProgress.effectsVolume = progress.effectsVolume;
	}
	
	/// <summary>
	/// Goes the other way from the overload above: it copies a SaveStruct into a new
	/// PlayerProgression and passes it to PlayerProgression.LoadData. It leaves the static
	/// GameProgress untouched, so after a load that field still holds whatever it had before.
	/// </summary>
	public void AssignProgression(SaveStruct newSave){
		PlayerProgression progress = new PlayerProgression();
		progress.lastUnlock = newSave.lastUnlock;
		// Here the bounds come from the PlayerProgression arrays, so newSave must hold arrays at
		// least that long; a save written with shorter arrays makes this throw.
		for(int i = 0; i < progress.timeTrial.Length; i++){
			progress.timeTrial[i] = (float)newSave.timeTrial[i];
		}
		progress.allWin = newSave.allWin;
		progress.raceCircuit = newSave.raceCircuit;
		progress.lastUnlockedCircuit = newSave.lastUnlockedCircuit;
		progress.championshipSession = newSave.championshipSession;
		for(int i = 0; i < progress.circuitOrder.Length; i++){
			progress.circuitOrder[i] = newSave.circuitOrder[i];
		}
		for(int i = 0; i < progress.circuitPoints.Length; i++){
			progress.circuitPoints[i] = newSave.circuitPoints[i];
		}
		progress.saveCarPoints = newSave.saveCarPoints;
		progress.saveCarMaxSpeed = newSave.saveCarMaxSpeed;
		progress.saveCarAcceleration = newSave.saveCarAcceleration;
		progress.saveCarBrake = newSave.saveCarBrake;
		progress.saveCarKers = newSave.saveCarKers;
		progress.saveCarDrag = newSave.saveCarDrag;
		progress.saveCarTraction = newSave.saveCarTraction;
	
		for(int i = 0; i < progress.timeTrial1.Length; i++){
			progress.timeTrial1[i] = newSave.timeTrial1[i];
		}
		for(int i = 0; i < progress.timeTrial2.Length; i++){
			progress.timeTrial2[i] = newSave.timeTrial2[i];
		}
		for(int i = 0; i < progress.timeTrial3.Length; i++){
			progress.timeTrial3[i] = newSave.timeTrial3[i];
		}
		for(int i = 0; i < progress.timeTrial4.Length; i++){
			progress.timeTrial4[i] = newSave.timeTrial4[i];
		}
		for(int i = 0; i < progress.timeTrial5.Length; i++){
			progress.timeTrial5[i] = newSave.timeTrial5[i];
		}
		for(int i = 0; i < progress.timeTrial6.Length; i++){
			progress.timeTrial6[i] = newSave.timeTrial6[i];
		}
		for(int i = 0; i < progress.timeTrial7.Length; i++){
			progress.timeTrial7[i] = newSave.timeTrial7[i];
		}
		for(int i = 0; i < progress.timeTrial8.Length; i++){
			progress.timeTrial8[i] = newSave.timeTrial8[i];
		}
		for(int i = 0; i < progress.timeTrial9.Length; i++){
			progress.timeTrial9[i] = newSave.timeTrial9[i];
		}
		for(int i = 0; i < progress.timeTrial10.Length; i++){
			progress.timeTrial10[i] = newSave.timeTrial10[i];
		}
		progress.raceCircuit1 = newSave.raceCircuit1;
		progress.championshipSession1 = newSave.championshipSession1;
		for(int i = 0; i < progress.circuitOrder1.Length; i++){
			progress.circuitOrder1[i] = newSave.circuitOrder1[i];
		}
		for(int i = 0; i < progress.circuitPoints1.Length; i++){
			progress.circuitPoints1[i] = newSave.circuitPoints1[i];
		}
		progress.saveCarPoints1 = newSave.saveCarPoints1;
		progress.saveCarMaxSpeed1 = newSave.saveCarMaxSpeed1;
		progress.saveCarAcceleration1 = newSave.saveCarAcceleration1;
		progress.saveCarBrake1 = newSave.saveCarBrake1;
		progress.saveCarKers1 = newSave.saveCarKers1;
		progress.saveCarDrag1 = newSave.saveCarDrag1;
		progress.saveCarTraction1 = newSave.saveCarTraction1;
		
		progress.saveCarPoints2 = newSave.saveCarPoints2;
		progress.saveCarMaxSpeed2 = newSave.saveCarMaxSpeed2;
		progress.saveCarAcceleration2 = newSave.saveCarAcceleration2;
		progress.saveCarBrake2 = newSave.saveCarBrake2;
		progress.saveCarKers2 = newSave.saveCarKers2;
		progress.saveCarDrag2 = newSave.saveCarDrag2;
		progress.saveCarTraction2 = newSave.saveCarTraction2;

		progress.musicVolume = newSave.musicVolume;
		progress.effectsVolume = newSave.effectsVolume;

		// Hands the rebuilt progression back to the game; this is the only place a loaded save
		// reaches PlayerProgression.
		PlayerProgression.LoadData(progress);
	}
	
	/// <summary>
	/// Sets the user and flags and fills the static SaveStruct from progress, but does not start a
	/// save.
	/// </summary>
	public XboxStorage(PlayerProgression progress, int userId = -1, ConnectedStorageCreationFlags flags = ConnectedStorageCreationFlags.None)
	{
		mFlags = flags;
		mUserId = userId;
		
		AssignProgression(progress);
	}

	/// <summary>
	/// A negative userId, including the default -1, returns without doing anything, so no save
	/// starts. AssignProgression must run before Save because the creation callback serializes the
	/// static GameProgress.
	/// </summary>
	public void StartSaving(PlayerProgression progress, int userId = -1, ConnectedStorageCreationFlags flags = ConnectedStorageCreationFlags.None){
		if (userId >= 0)
		{
			mFlags = flags;
			mUserId = userId;

			AssignProgression(progress);
			Save();
		}
	}

	/// <summary>
	/// Picks the container name from the game type; any other GameType opens no container, and no
	/// callback follows.
	/// </summary>
	void Save(){
		switch(GameMaster.Instance.gameType){
			case GameType.RACE_N_ROLL:
				ConnectedStorage.CreateAsync(mUserId, "RnRSave", OnConnectedAndSaveStorageCreated, mFlags);
				break;
			case GameType.F1:
				ConnectedStorage.CreateAsync(mUserId, "F1Save", OnConnectedAndSaveStorageCreated, mFlags);
				break;
		}
	}

	/// <summary>
	/// On failure nothing is stored and mConnectedStorage keeps its previous value. On success the
	/// whole SaveStruct is written as a single buffer, and the load path asks for that buffer by
	/// the same name "NewBuffer".
	/// </summary>
	private void OnConnectedAndSaveStorageCreated(ConnectedStorage storage, CreateConnectedStorageOp op)
	{
		if (op.Success)
		{	
			mConnectedStorage = storage;

			mDataToSave = DataMap.Create();

			// Convert to byte[]
			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();

			// Serializes the static GameProgress, so a later change to that field before this
			// callback fires is included.
			bf.Serialize(ms, GameProgress);

			byte[] inData = new byte[ms.Length];
			inData = ms.ToArray();

			// Add one or more buffers to our DataMap object
			mDataToSave.AddOrReplaceBuffer("NewBuffer", inData);

			// The submit completion disposes the container, so mConnectedStorage must not be used
			// after OnSubmitSaveDone.
			mConnectedStorage.SubmitUpdatesAsync(
				mDataToSave, null, OnSubmitSaveDone);
			
		}
	}

	private void OnSubmitSaveDone(ContainerContext storage, SubmitDataMapUpdatesAsyncOp op)
	{
		// Disposes whether or not the submit succeeded; op is not inspected.
		mConnectedStorage.Dispose();

		GameObject.Find("Main Screen");
	}

	/// <summary>
	/// Unlike StartSaving, this does not check userId, so -1 is passed on to CreateAsync as is.
	/// </summary>
	public void StartLoading(int userId = -1, ConnectedStorageCreationFlags flags = ConnectedStorageCreationFlags.None){
		mFlags = flags;
		mUserId = userId;

		Load();
	}

	/// <summary>
	/// Uses the same container names as Save, so each game type reads back only what it wrote.
	/// </summary>
	public void Load(){
		switch(GameMaster.Instance.gameType){
			case GameType.RACE_N_ROLL:
				ConnectedStorage.CreateAsync(mUserId, "RnRSave", OnConnectedAndLoadStorageCreated, mFlags);
				break;
			case GameType.F1:
				ConnectedStorage.CreateAsync(mUserId, "F1Save", OnConnectedAndLoadStorageCreated, mFlags);
				break;
		}
	}		

	/// <summary>
	/// Opens a read of "NewBuffer" into a buffer whose size is the serialized length of a default
	/// SaveStruct. If creation fails, the first user in UsersManager gets Id -1.
	/// </summary>
	public void OnConnectedAndLoadStorageCreated(ConnectedStorage storage, CreateConnectedStorageOp op)
	{
		if (op.Success)
		{	
			//this will be used to read from XBOX Storage
			mConnectedStorage = storage;
			SaveStruct newSave = new SaveStruct();
			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();

			// The default SaveStruct is serialized only to measure its byte length for the read
			// buffer.
			bf.Serialize(ms, newSave);

			byte[] inData = new byte[ms.Length];
			inData = ms.ToArray();

			mReadAsyncMap = DataMap.Create();
			mReadAsyncMap.AddNewBuffer("NewBuffer", (int) ms.Length);
		
			mConnectedStorage.ReadAsync(mReadAsyncMap, ReadAsyncReturns);
		}
		else
		{
			UsersManager.Users[0].Id = -1;
		}
	}
	
	/// <summary>
	/// On success the bytes become a SaveStruct and reach PlayerProgression through
	/// AssignProgression. A failed read, a buffer that won't deserialize, or an unexpected type
	/// from the binder disposes the container and calls GameManager.Instance.DeleteData.
	/// </summary>
	private void ReadAsyncReturns(ContainerContext storage, ReadDataMapAsyncOp op)
    {
        if (op.Success)
        {
			try
			{
				byte[] contents = op.Map.GetBuffer("NewBuffer");
				MemoryStream ms = new MemoryStream();
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new SaveStructBinder();

				ms.Write(contents, 0, contents.Length);
				// Write leaves the position at the end of the stream; without rewinding,
				// Deserialize would start reading past the data.
				ms.Seek(0, SeekOrigin.Begin);
				SaveStruct newSave = (SaveStruct) bf.Deserialize(ms);
				AssignProgression(newSave);

				// Disposed only after AssignProgression succeeds; if it throws, the catch block
				// disposes instead.
				mConnectedStorage.Dispose();
			}
			catch(Exception e)
			{
				mConnectedStorage.Dispose();
				GameManager.Instance.DeleteData();
				OnScreenLog.Add("XS-ReadAsyncReturns: "+e);
			}
        }
		else
		{
			mConnectedStorage.Dispose();
			GameManager.Instance.DeleteData();
		}
    }

	
	/// <summary>
	/// Shared by the save and load paths; each container-creation callback overwrites it, and the
	/// completion callbacks dispose whatever it holds.
	/// </summary>
	private Storage.ConnectedStorage 		mConnectedStorage;
	private Storage.DataMap 				mDataToSave;
	/// <summary>
	/// -1 means no user; StartSaving refuses a negative id, while StartLoading passes it through.
	/// </summary>
	private int 							mUserId;
	private Storage.DataMap 				mReadAsyncMap;
	
	private bool 							amDone = false;

	private ConnectedStorageCreationFlags 	mFlags;
	private const int 						kBufferSize = 4 * 1024 * 1024;
	private static SaveStruct 				gameProgress;
	private static XboxStorage				_instance;

	/// <summary>
	/// Restricts deserialization to SaveStruct. Only the type name is compared and the assembly
	/// name is ignored, so a save written from another assembly still loads as long as the full
	/// type name matches.
	/// </summary>
	private sealed class SaveStructBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			if (typeName == typeof(SaveStruct).FullName)
			{
				return typeof(SaveStruct);
			}
			// The exception propagates out of Deserialize and is caught in ReadAsyncReturns, which
			// then deletes the data.
			throw new SerializationException("Unexpected type in save data: " + typeName);
		}
	}
}
