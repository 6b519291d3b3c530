using System;
using System.Runtime.InteropServices;
using UnityEngine;



/// <summary>
/// Wii U NEX primitive class 
/// </summary>

public partial class WiiUNexPlugin : MonoBehaviour {
#region native imports
	/// <summary>
	/// Resets the data store rating information.
	/// </summary>
	/// <returns><c>true</c> if the function completes successfully, otherwise <c>false</c>.</returns>
	/// <param name="pTarget">Indicates the targeted data.</param>
	/// <param name="pNetErrCode">If the function fails, the network error code is set here.</param>
	/// <param name="pReturnCode">If the function fails, the return code is set here, or 0 if its been set to the network error code.</param>
	/// <param name="accessPassword">specifies the access key for using this function. in general, you are not required to specify an access key except in special cases.</param>
	public static bool DataStore_ResetRating(ref WUNP_DATASTORERATINGTARGET pTarget, ref uint pNetErrCode, ref int pReturnCode, ulong accessPassword = 0) {
		// pTarget is input only. It is copied into unmanaged memory and never read back, so the
		// caller's struct is unchanged.
		IntPtr pTargetTmp = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_DATASTORERATINGTARGET)));
		// false because the block is freshly allocated and holds no earlier structure whose nested
		// allocations would need releasing.
		Marshal.StructureToPtr(pTarget, pTargetTmp, false);

		bool ret = DataStore_ResetRatingInt(pTargetTmp, ref pNetErrCode, ref pReturnCode, accessPassword);

		Marshal.FreeHGlobal(pTargetTmp);

		return ret;
	}

	/// <summary>
	/// Resets the data store rating information asynchronously. Please use the WUNP_FUNC_DATASTORE_RESETRATING WUNP_ASYNCRESULT_ID to call WUNP_FUNC_CANCEL_ASYNC.
	/// </summary>
	/// <returns><c>true</c> if the operation succeeds, otherwise <c>false</c>. Note that this can succeed even if the request fails. If this returns false, any provided callbacks will be invalid.</returns>
	/// <param name="pTarget">Specifies the target for resetting the rating.</param>
	/// <param name="accessPassword">Specifies the access key for using this function. in general, you are not required to specify an access key except in special cases.</param>
	/// <param name="asyncId">If the function succeeds, this async id should be used to call CancelAsync. This is the same Id that will be stored in the result structure.</param>
	public static bool DataStore_ResetRatingAsync(ref WUNP_DATASTORERATINGTARGET pTarget, ulong accessPassword, ref uint asyncId) {
		IntPtr pTargetTmp = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_DATASTORERATINGTARGET)));
		Marshal.StructureToPtr(pTarget, pTargetTmp, false);

		// The id is assigned before the native call, so asyncId is overwritten even when the call
		// returns false.
		asyncId = PublishAsyncId();
		bool ret = DataStore_ResetRatingAsyncInt(pTargetTmp, accessPassword, asyncId);

		Marshal.FreeHGlobal(pTargetTmp);

		return ret;
	}

	/// <summary>
	/// Acquires persistence information about data.
	/// </summary>
	/// <returns><c>true</c> if the function completes successfully, otherwise <c>false</c>.</returns>
	/// <param name="principalId">Specifies the NNID of the data owner.</param>
	/// <param name="slotId">Specifies the slot number of the target data.</param>
	/// <param name="pResult">structure that stores persistence information about the target.</param>
	/// <param name="pNetErrCode">If the function fails, the network error code is set here.</param>
	/// <param name="pReturnCode">If the function fails, the return code is set here, or 0 if its been set to the network error code.</param>
	public static bool DataStore_GetPersistenceInfo(uint principalId, ushort slotId, ref WUNP_DATASTOREPERSISTENCEINFO pResult, ref uint pNetErrCode, ref int pReturnCode) {
		IntPtr pResultTmp = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_DATASTOREPERSISTENCEINFO)));
		// The caller's current pResult is copied in first, so the native side starts from those
		// values rather than from uninitialised memory.
		Marshal.StructureToPtr(pResult, pResultTmp, false);

		bool ret = DataStore_GetPersistenceInfoInt(principalId, slotId, pResultTmp, ref pNetErrCode, ref pReturnCode);

		// On failure pResult keeps the caller's values.
		if (ret) {
			pResult = (WUNP_DATASTOREPERSISTENCEINFO)Marshal.PtrToStructure(pResultTmp, typeof(WUNP_DATASTOREPERSISTENCEINFO));
		}
		Marshal.FreeHGlobal(pResultTmp);

		return ret;
	}

	/// <summary>
	/// Acquires persistence information about data asynchronously. Please use the WUNP_FUNC_DATASTORE_GETPERSISTENCEINFO WUNP_ASYNCRESULT_ID to call WUNP_FUNC_CANCEL_ASYNC.
	/// </summary>
	/// <returns><c>true</c> if the operation succeeds, otherwise <c>false</c>. Note that this can succeed even if the request fails. If this returns false, any provided callbacks will be invalid.</returns>
	/// <param name="principalId">Specifies the NNID of the data owner.</param>
	/// <param name="slotId">Specifies the slot number of the target data.</param>
	/// <param name="asyncId">If the function succeeds, this async id should be used to call CancelAsync. This is the same Id that will be stored in the result structure.</param>
	public static bool DataStore_GetPersistenceInfoAsync(uint principalId, ushort slotId, ref uint asyncId) {
		asyncId = PublishAsyncId();
		return DataStore_GetPersistenceInfoAsyncInt(principalId, slotId, asyncId);
	}

	/// <summary>
	/// Makes data persistent asynchronously. Please use the WUNP_FUNC_DATASTORE_PERPETUATEOBJECT WUNP_ASYNCRESULT_ID to call WUNP_FUNC_CANCEL_ASYNC.
	/// </summary>
	/// <returns><c>true</c> if the operation succeeds, otherwise <c>false</c>. Note that this can succeed even if the request fails. If this returns false, any provided callbacks will be invalid.</returns>
	/// <param name="slotId">Specifies the save slot number that stores persistent flags on the NN side Valid range 0 - 65535.</param>
	/// <param name="dataId">Specifies the data to be made persistent.</param>
	/// <param name="deleteFlag">Specifies whether data is deleted. True: data is deleted false: data is not deleted </param>
	/// <param name="asyncId">If the function succeeds, this async id should be used to call CancelAsync. This is the same Id that will be stored in the result structure.</param>
	public static bool DataStore_PerpetuateObjectAsync(ushort slotId, ulong dataId, bool deleteFlag, ref uint asyncId) {
		asyncId = PublishAsyncId();
		return DataStore_PerpetuateObjectAsyncInt(slotId, dataId, deleteFlag, asyncId);
	}

	/// <summary>
	/// Makes data non-persistent asynchronously. Please use the WUNP_FUNC_DATASTORE_UNPERPETUATEOBJECT WUNP_ASYNCRESULT_ID to call WUNP_FUNC_CANCEL_ASYNC.
	/// </summary>
	/// <returns><c>true</c> if the operation succeeds, otherwise <c>false</c>. Note that this can succeed even if the request fails. If this returns false, any provided callbacks will be invalid.</returns>
	/// <param name="slotId">Specifies the save slot number that stores persistent flags on the NN side Valid range 0 - 65535.</param>
	/// <param name="deleteFlag">Specifies whether data is deleted. True: data is deleted false: data is not deleted </param>
	/// <param name="asyncId">If the function succeeds, this async id should be used to call CancelAsync. This is the same Id that will be stored in the result structure.</param>
	public static bool DataStore_UnperpetuateObjectAsync(ushort slotId, bool deleteFlag, ref uint asyncId) {
		asyncId = PublishAsyncId();
		return DataStore_UnperpetuateObjectAsyncInt(slotId, deleteFlag, asyncId);
	}

	/// <summary>
	/// Acquires password information about the data.
	/// </summary>
	/// <returns><c>true</c> if the function completes successfully, otherwise <c>false</c>.</returns>
	/// <param name="dataId">Specifies the data ID of the target data.</param>
	/// <param name="pResult">structure that stores password information.</param>
	/// <param name="pNetErrCode">If the function fails, the network error code is set here.</param>
	/// <param name="pReturnCode">If the function fails, the return code is set here, or 0 if its been set to the network error code.</param>
	public static bool DataStore_GetPasswordInfo(ulong dataId, ref WUNP_DATASTOREPASSWORDINFO pResult, ref uint pNetErrCode, ref int pReturnCode) {
		IntPtr pResultTmp = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_DATASTOREPASSWORDINFO)));
		// Same pattern as the persistence query: the caller's values go in first and come back out
		// only on success.
		Marshal.StructureToPtr(pResult, pResultTmp, false);

		bool ret = DataStore_GetPasswordInfoInt(dataId, pResultTmp, ref pNetErrCode, ref pReturnCode);

		if (ret) {
			pResult = (WUNP_DATASTOREPASSWORDINFO)Marshal.PtrToStructure(pResultTmp, typeof(WUNP_DATASTOREPASSWORDINFO));
		}
		Marshal.FreeHGlobal(pResultTmp);

		return ret;
	}

	/// <summary>
	/// Acquires password information about the data asynchronously. Please use the WUNP_FUNC_DATASTORE_GETPASSWORDINFO WUNP_ASYNCRESULT_ID to call WUNP_FUNC_CANCEL_ASYNC.
	/// </summary>
	/// <returns><c>true</c> if the operation succeeds, otherwise <c>false</c>. Note that this can succeed even if the request fails. If this returns false, any provided callbacks will be invalid.</returns>
	/// <param name="dataId">Specifies the data ID of the target data.</param>
	/// <param name="asyncId">If the function succeeds, this async id should be used to call CancelAsync. This is the same Id that will be stored in the result structure.</param>
	public static bool DataStore_GetPasswordInfoAsync(ulong dataId, ref uint asyncId) {
		asyncId = PublishAsyncId();
		return DataStore_GetPasswordInfoAsyncInt(dataId, asyncId);
	}


	/// <summary>
	/// Converts a matchmaking session from unmanaged memory into its managed form.
	/// </summary>
	/// <param name="pDst">Receives the converted session.</param>
	/// <param name="pSrc">Pointer to the unmanaged session.</param>
	public static void Matchmake_ExchangeSession(ref WUNP_MATCHMAKESESSION pDst, IntPtr pSrc) {
		// Reads only. pSrc must point to a WUNP_MATCHMAKESESSION_INT whose attribute, app buffer
		// and description pointers are valid for their stated counts. Nothing at pSrc is freed
		// here.
		WUNP_MATCHMAKESESSION_INT pSrcTmp = new WUNP_MATCHMAKESESSION_INT();

		pSrcTmp = (WUNP_MATCHMAKESESSION_INT)Marshal.PtrToStructure(pSrc, typeof(WUNP_MATCHMAKESESSION_INT));

		pDst.gameMode = pSrcTmp.gameMode;

		// convert arrays
		pDst.attributeCnt = pSrcTmp.attributeCnt;
		// With a zero count, useAttribute and attribute keep whatever pDst already held. The same
		// goes for appBuf when appBufSize is zero.
		if (pDst.attributeCnt > 0) {
			pDst.useAttribute = new bool[pDst.attributeCnt];
			pDst.attribute = new uint[pDst.attributeCnt];

			IntPtr ptr1 = new IntPtr(pSrcTmp.pUseAttribute.ToInt32());
			IntPtr ptr2 = new IntPtr(pSrcTmp.pAttribute.ToInt32());
			for (int index = 0; index < pDst.attributeCnt; index++) {
				uint tmpUint = (uint)Marshal.PtrToStructure(ptr1, typeof(uint));

				pDst.useAttribute[index] = false;
				// Any nonzero flag reads as true, so the native side may use values other than 1.
				if (tmpUint != 0) {
					pDst.useAttribute[index] = true;
				}
				// Advance the flag pointer by one uint in unmanaged memory
				ptr1 = new IntPtr(ptr1.ToInt32() + 4);

				pDst.attribute[index] = (uint)Marshal.PtrToStructure(ptr2, typeof(uint));
				// Advance pointer into pointer in unmanaged memory
				ptr2 = new IntPtr(ptr2.ToInt32() + 4);
			}

		}

		pDst.usePolicyArg = pSrcTmp.usePolicyArg;
		pDst.systemType = pSrcTmp.systemType;
		pDst.policyArg = pSrcTmp.policyArg;
		pDst.useAppBuf = pSrcTmp.useAppBuf;
		pDst.appBufSize = pSrcTmp.appBufSize;
		if (pDst.appBufSize > 0) {
			pDst.appBuf = new byte[pDst.appBufSize];
			// Copies appBufSize bytes from pAppBuf, which must be readable for that whole length.
			Marshal.Copy(pSrcTmp.pAppBuf, pDst.appBuf, 0, (int)pDst.appBufSize);
		}
		pDst.openParticipation = pSrcTmp.openParticipation;
		pDst.gatheringId = pSrcTmp.gatheringId;
		pDst.useDescription = pSrcTmp.useDescription;
		pDst.descriptionSize = pSrcTmp.descriptionSize;
		if (pDst.descriptionSize <= 0) {
			pDst.description = "";
		} else {
			// descriptionSize is read as a count of UTF-16 characters, and PtrToStringUni keeps
			// every one of them, including any null among them.
			pDst.description = Marshal.PtrToStringUni(pSrcTmp.pDescription, (int)pDst.descriptionSize);
		}
		pDst.ownerPrincipalId = pSrcTmp.ownerPrincipalId;
		pDst.hostPrincipalId = pSrcTmp.hostPrincipalId;
		pDst.minParticipants = pSrcTmp.minParticipants;
		pDst.maxParticipants = pSrcTmp.maxParticipants;
		pDst.flag = pSrcTmp.flag;
	}

	/// <summary>
	/// Builds an unmanaged copy of pSrc and returns it through pDst. The caller owns the structure
	/// block and the nested description, attribute, flag and app buffers, and must free all of them
	/// once the native call is done. The callers in this class do this by reading pDst back with
	/// PtrToStructure.
	/// </summary>
	private static void Matchmake_ExchangeSessionInt(ref IntPtr pDst, ref WUNP_MATCHMAKESESSION pSrc) {
		int len;

		WUNP_MATCHMAKESESSION_INT pDstTmp = new WUNP_MATCHMAKESESSION_INT();

		pDstTmp.gameMode = pSrc.gameMode;

		pDstTmp.attributeCnt = pSrc.attributeCnt;
		// Allocate and Initialize arrays
		uint tmpUint = 0;
		// Both arrays are allocated even when attributeCnt is zero, which is why every caller
		// frees pAttribute and pUseAttribute without a count test. With 3 attributes, len is 4 * 3
		// = 12 bytes per array.
		len = sizeof(uint) * (int)pDstTmp.attributeCnt;
		pDstTmp.pUseAttribute = Marshal.AllocHGlobal(len);
		pDstTmp.pAttribute = Marshal.AllocHGlobal(len);

		IntPtr ptr1 = new IntPtr(pDstTmp.pUseAttribute.ToInt32());
		IntPtr ptr2 = new IntPtr(pDstTmp.pAttribute.ToInt32());
		for (int num = 0; num < pDstTmp.attributeCnt; num++) {
			// Write each value into the next value into unmanaged memory
			tmpUint = 0;
			// useAttribute and attribute must each hold at least attributeCnt elements, or this
			// loop throws IndexOutOfRangeException.
			if (pSrc.useAttribute[num]) {
				tmpUint = 1;
			}
			// Each flag is written as a 4-byte uint, 1 for true and 0 for false, matching the uint
			// reads in Matchmake_ExchangeSession.
			Marshal.StructureToPtr(tmpUint, ptr1, false);
			ptr1 = new IntPtr(ptr1.ToInt32() + sizeof(uint));

			Marshal.StructureToPtr(pSrc.attribute[num], ptr2, false);
			ptr2 = new IntPtr(ptr2.ToInt32() + sizeof(uint));
		}

		pDstTmp.usePolicyArg = pSrc.usePolicyArg;
		pDstTmp.systemType = pSrc.systemType;
		pDstTmp.policyArg = pSrc.policyArg;
		pDstTmp.useAppBuf = pSrc.useAppBuf;
		pDstTmp.appBufSize = pSrc.appBufSize;
		// pAppBuf stays IntPtr.Zero when appBufSize is zero. Otherwise appBuf must hold at least
		// appBufSize bytes, or Marshal.Copy throws.
		if (pDstTmp.appBufSize > 0) {
			pDstTmp.pAppBuf = Marshal.AllocHGlobal((int)pDstTmp.appBufSize);
			Marshal.Copy(pSrc.appBuf, 0, pDstTmp.pAppBuf, (int)pDstTmp.appBufSize);
		}
		pDstTmp.openParticipation = pSrc.openParticipation;
		pDstTmp.gatheringId = pSrc.gatheringId;
		pDstTmp.useDescription = pSrc.useDescription;

		// The description buffer is a fixed 256 UTF-16 characters (512 bytes) and is allocated
		// even when useDescription is false.
		len = sizeof(char) * 256;
		pDstTmp.pDescription = Marshal.AllocHGlobal(len);
		// The appended terminator is counted in cnt, so "abc" copies 4 characters and sets
		// descriptionSize to 4. A null description becomes just the terminator, because
		// concatenating null with a string yields that string. Capping at 256 keeps the copy
		// inside the 512-byte buffer.
		char[] desc = (pSrc.description + "\0").ToCharArray();
		int cnt = desc.Length;
		if (cnt > 256) {
			cnt = 256;
		}
		Marshal.Copy(desc, 0, pDstTmp.pDescription, cnt);
		// descriptionSize is a character count, not a byte count, and it includes the terminator
		// whenever the terminator fits.
		pDstTmp.descriptionSize = (uint)cnt;
		pDstTmp.ownerPrincipalId = pSrc.ownerPrincipalId;
		pDstTmp.hostPrincipalId = pSrc.hostPrincipalId;
		pDstTmp.minParticipants = pSrc.minParticipants;
		pDstTmp.maxParticipants = pSrc.maxParticipants;
		pDstTmp.flag = pSrc.flag;

		// StructureToPtr copies the pointer fields as values, so the block at pDst refers to the
		// buffers above rather than duplicating them.
		len = Marshal.SizeOf(pDstTmp);
		pDst = Marshal.AllocHGlobal(len);
		Marshal.StructureToPtr(pDstTmp, pDst, false);
	}

	/// <summary>
	/// Creates a matchmaking session and starts eager matching.
	/// </summary>
	/// <returns><c>true</c> if the function completes successfully, otherwise <c>false</c>.</returns>
	/// <param name="pSrcParam">Settings for matchmaking operations.</param>
	/// <param name="pResult">Stores information about the created matchmaking session.</param>
	/// <param name="pSessionKey">Stores the Aria ID if joining a room as the first participant, or the secret key if alreadyly joined to the room.</param>
	/// <param name="pStrMsg">Stores the message that is delivered to room participants.</param>
	/// <param name="pNetErrCode">If the function fails, the network error code is set here.</param>
	/// <param name="pReturnCode">If the function fails, the return code is set here, or 0 if its been set to the network error code.</param>
	public static bool Matchmake_AutoMatchmake(WUNP_MATCHMAKESESSION pSrcParam, ref WUNP_MATCHMAKESESSION pResult, ref byte[] pSessionKey, string pStrMsg, ref uint pNetErrCode, ref int pReturnCode) {
		// pSrcParam is converted into an unmanaged copy owned by this method. It is freed at the
		// end by reading the block back for its nested pointers.
		IntPtr pSrcParamTmp = new IntPtr();
		Matchmake_ExchangeSessionInt(ref pSrcParamTmp, ref pSrcParam);

		//Allocate
		int sizeOfInt = Marshal.SizeOf(typeof(int)) * 6;
		int[] intArray1;
		intArray1 = new int[6];
		for (int i = 0; i < 6; i++) {
			intArray1[i] = 0;
		}

		int sizeOfInt2 = Marshal.SizeOf(typeof(byte)) * WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE;
		byte[] byteArray1;
		byteArray1 = new byte[WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE];
		for (int i = 0; i < WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE; i++) {
			byteArray1[i] = 0;
		}

		int sizeOfInt3 = sizeof(char) * 256;
		char[] charArray;
		charArray = new char[256];
		for (int i = 0; i < 256; i++) {
			charArray[i] = '\0';
		}

		// The native call writes its result into this pre-built structure, so every nested buffer
		// is allocated and zeroed up front. That means 6 ints for each attribute array,
		// WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE bytes for the app buffer and 256
		// characters for the description. Its counts and sizes stay zero until the native side
		// fills them.
		WUNP_MATCHMAKESESSION_INT pSrcParamInt = new WUNP_MATCHMAKESESSION_INT();
		pSrcParamInt.pUseAttribute = Marshal.AllocHGlobal(sizeOfInt);
		Marshal.Copy(intArray1, 0, pSrcParamInt.pUseAttribute, 6);
		pSrcParamInt.pAttribute = Marshal.AllocHGlobal(sizeOfInt);
		Marshal.Copy(intArray1, 0, pSrcParamInt.pAttribute, 6);

		pSrcParamInt.pAppBuf = Marshal.AllocHGlobal(sizeOfInt2);
		Marshal.Copy(byteArray1, 0, pSrcParamInt.pAppBuf, WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE);
		pSrcParamInt.pDescription = Marshal.AllocHGlobal(sizeOfInt3);
		Marshal.Copy(charArray, 0, pSrcParamInt.pDescription, 256);
		// This block is the output argument passed after the source parameters.
		// Matchmake_ExchangeSession reads pResult from it only on success.
		IntPtr pSrcParamPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_MATCHMAKESESSION_INT)));
		Marshal.StructureToPtr(pSrcParamInt, pSrcParamPtr, false);

		// pSessionKey must hold at least 32 bytes. It is cleared first, so after a failed call it
		// holds all zeros rather than earlier contents.
		for (int i = 0; i < 32; i++) {
			pSessionKey[i] = 0;
		}
		// Allocate
		IntPtr pSessionKeyPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(byte)) * 32);
		Marshal.Copy(pSessionKey, 0, pSessionKeyPtr, 32);

		// Allocate
		IntPtr pStrPtr = Marshal.AllocHGlobal(sizeof(char) * 256);
		char[] charMsg = (pStrMsg + "\0").ToCharArray();
		// The buffer holds 256 UTF-16 characters, so "hi" copies 3 characters including the
		// terminator. A null pStrMsg sends just a terminator.
		Marshal.Copy(charMsg, 0, pStrPtr, Math.Min(charMsg.Length, 256));

		bool ret = Matchmake_AutoMatchmakeInt(pSrcParamTmp, pSrcParamPtr, pSessionKeyPtr, pStrPtr, ref pNetErrCode, ref pReturnCode);

		if (ret) {
			// pResult and pSessionKey are only overwritten when the native call succeeds. On
			// failure pResult keeps the caller's values.
			Matchmake_ExchangeSession(ref pResult, pSrcParamPtr);
			Marshal.Copy(pSessionKeyPtr, pSessionKey, 0, 32);
		}

		// The result has already been converted by this point, which matters because
		// Matchmake_ExchangeSession reads through the nested pointers freed next.
		Marshal.FreeHGlobal(pStrPtr);
		Marshal.FreeHGlobal(pSessionKeyPtr);
		Marshal.FreeHGlobal(pSrcParamPtr);
		Marshal.FreeHGlobal(pSrcParamInt.pDescription);
		Marshal.FreeHGlobal(pSrcParamInt.pAppBuf);
		Marshal.FreeHGlobal(pSrcParamInt.pAttribute);
		Marshal.FreeHGlobal(pSrcParamInt.pUseAttribute);

		WUNP_MATCHMAKESESSION_INT pSrcParamTmpInt = new WUNP_MATCHMAKESESSION_INT();
		// The block passed to the native call is read back here only to recover the nested
		// pointers that Matchmake_ExchangeSessionInt allocated. They are held nowhere else, so the
		// block has to be read before it is freed below.
		pSrcParamTmpInt = (WUNP_MATCHMAKESESSION_INT)Marshal.PtrToStructure(pSrcParamTmp, typeof(WUNP_MATCHMAKESESSION_INT));
		Marshal.FreeHGlobal(pSrcParamTmp);
		Marshal.FreeHGlobal(pSrcParamTmpInt.pDescription);
		// Matchmake_ExchangeSessionInt allocates pAppBuf only when appBufSize is above zero, while
		// pDescription, pAttribute and pUseAttribute are always allocated, so only the app buffer
		// free is conditional.
		if (pSrcParamTmpInt.appBufSize > 0) {
			Marshal.FreeHGlobal(pSrcParamTmpInt.pAppBuf);
		}
		Marshal.FreeHGlobal(pSrcParamTmpInt.pAttribute);
		Marshal.FreeHGlobal(pSrcParamTmpInt.pUseAttribute);

		return ret;
	}

	/// <summary>
	/// Creates a matchmaking session and starts eager matching asynchronously. Please use the WUNP_FUNC_MATCHMAKE_AUTOMATCHMAKE WUNP_ASYNCRESULT_ID to call WUNP_FUNC_CANCEL_ASYNC.
	/// </summary>
	/// <returns><c>true</c> if the function completes successfully, otherwise <c>false</c>. Note that this can succeed even if the request fails. If this returns false, any provided callbacks will be invalid.</returns>
	/// <param name="pSrcParam">Settings for matchmaking operations.</param>
	/// <param name="pStrMsg">Stores the message that is delivered to room participants.</param>
	/// <param name="asyncId">If the function succeeds, this async id should be used to call CancelAsync. This is the same Id that will be stored in the result structure.</param>
	public static bool Matchmake_AutoMatchmakeAsync(WUNP_MATCHMAKESESSION pSrcParam, string pStrMsg, ref uint asyncId) {
		IntPtr pSrcParamTmp = new IntPtr();
		Matchmake_ExchangeSessionInt(ref pSrcParamTmp, ref pSrcParam);

		IntPtr pStrPtr = Marshal.AllocHGlobal(sizeof(char) * 256);
		char[] charMsg = (pStrMsg + "\0").ToCharArray();
		Marshal.Copy(charMsg, 0, pStrPtr, Math.Min(charMsg.Length, 256));

		asyncId = PublishAsyncId();
		bool ret = Matchmake_AutoMatchmakeAsyncInt(pSrcParamTmp, pStrPtr, asyncId);

		// The message and parameter buffers are released as soon as the async call returns,
		// whatever its result.
		Marshal.FreeHGlobal(pStrPtr);

		WUNP_MATCHMAKESESSION_INT pSrcParamTmpInt = new WUNP_MATCHMAKESESSION_INT();
		pSrcParamTmpInt = (WUNP_MATCHMAKESESSION_INT)Marshal.PtrToStructure(pSrcParamTmp, typeof(WUNP_MATCHMAKESESSION_INT));
		Marshal.FreeHGlobal(pSrcParamTmp);
		Marshal.FreeHGlobal(pSrcParamTmpInt.pDescription);
		if (pSrcParamTmpInt.appBufSize > 0) {
			Marshal.FreeHGlobal(pSrcParamTmpInt.pAppBuf);
		}
		Marshal.FreeHGlobal(pSrcParamTmpInt.pAttribute);
		Marshal.FreeHGlobal(pSrcParamTmpInt.pUseAttribute);

		return ret;
	}

	/// <summary>
	/// Starts a search to find matchmaking sessions, and if none are found sets up a new session.
	/// </summary>
	/// <returns><c>true</c> if the function completes successfully, otherwise <c>false</c>.</returns>
	/// <param name="pSearchParam">Search criteria.</param>
	/// <param name="pCreateParam">Settings for matchmaking operations.</param>
	/// <param name="pResult">Stores information about the created matchmaking session.</param>
	/// <param name="pSessionKey">If a new session is created this stores the secret key.</param>
	/// <param name="pStrMsg">Stores the message that is delivered to room participants.</param>
	/// <param name="pNetErrCode">If the function fails, the network error code is set here.</param>
	/// <param name="pReturnCode">If the function fails, the return code is set here, or 0 if its been set to the network error code.</param>
	public static bool Matchmake_AutoSearchMatchmake(WUNP_MATCHMAKESEARCHCRITERIA pSearchParam, WUNP_MATCHMAKESESSION pCreateParam, ref WUNP_MATCHMAKESESSION pResult, ref byte[] pSessionKey, string pStrMsg, ref uint pNetErrCode, ref int pReturnCode) {
		// Converts both parameter sets into unmanaged copies owned by this method. They are freed
		// at the end by reading each block back for its nested pointers.
		IntPtr pSearchParamTmp = new IntPtr();
		Matchmake_ExchangeSearchParamInt(ref pSearchParamTmp, ref pSearchParam);

		IntPtr pCreateParamTmp = new IntPtr();
		Matchmake_ExchangeSessionInt(ref pCreateParamTmp, ref pCreateParam);

		//Allocate
		int sizeOfInt = Marshal.SizeOf(typeof(int)) * 6;
		int[] intArray1;
		intArray1 = new int[6];
		for (int i = 0; i < 6; i++) {
			intArray1[i] = 0;
		}

		int sizeOfInt2 = Marshal.SizeOf(typeof(byte)) * WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE;
		byte[] byteArray1;
		byteArray1 = new byte[WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE];
		for (int i = 0; i < WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE; i++) {
			byteArray1[i] = 0;
		}

		int sizeOfInt3 = sizeof(char) * 256;
		char[] charArray;
		charArray = new char[256];
		for (int i = 0; i < 256; i++) {
			charArray[i] = '\0';
		}

		WUNP_MATCHMAKESESSION_INT pResultInt = new WUNP_MATCHMAKESESSION_INT();
		pResultInt.pUseAttribute = Marshal.AllocHGlobal(sizeOfInt);
		Marshal.Copy(intArray1, 0, pResultInt.pUseAttribute, 6);
		pResultInt.pAttribute = Marshal.AllocHGlobal(sizeOfInt);
		Marshal.Copy(intArray1, 0, pResultInt.pAttribute, 6);

		pResultInt.pAppBuf = Marshal.AllocHGlobal(sizeOfInt2);
		Marshal.Copy(byteArray1, 0, pResultInt.pAppBuf, WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE);
		pResultInt.pDescription = Marshal.AllocHGlobal(sizeOfInt3);
		Marshal.Copy(charArray, 0, pResultInt.pDescription, 256);
		// The search and create parameters are inputs. This zeroed structure is the one that
		// receives the found or created session.
		IntPtr pResultPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_MATCHMAKESESSION_INT)));
		Marshal.StructureToPtr(pResultInt, pResultPtr, false);

		// pSessionKey must hold at least 32 bytes. It is cleared first, so a failed call leaves it
		// all zeros.
		for (int i = 0; i < 32; i++) {
			pSessionKey[i] = 0;
		}
		// Allocate
		IntPtr pSessionKeyPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(byte)) * 32);
		Marshal.Copy(pSessionKey, 0, pSessionKeyPtr, 32);

		// Allocate
		IntPtr pStrPtr = Marshal.AllocHGlobal(sizeof(char) * 256);
		char[] charMsg = (pStrMsg + "\0").ToCharArray();
		Marshal.Copy(charMsg, 0, pStrPtr, Math.Min(charMsg.Length, 256));

		bool ret = Matchmake_AutoSearchMatchmakeInt(pSearchParamTmp, pCreateParamTmp, pResultPtr, pSessionKeyPtr, pStrPtr, ref pNetErrCode, ref pReturnCode);

		if (ret) {
			// Converted only on success, before the result buffers are freed below.
			Matchmake_ExchangeSession(ref pResult, pResultPtr);
			Marshal.Copy(pSessionKeyPtr, pSessionKey, 0, 32);
		}

		Marshal.FreeHGlobal(pStrPtr);
		Marshal.FreeHGlobal(pSessionKeyPtr);
		Marshal.FreeHGlobal(pResultPtr);
		Marshal.FreeHGlobal(pResultInt.pDescription);
		Marshal.FreeHGlobal(pResultInt.pAppBuf);
		Marshal.FreeHGlobal(pResultInt.pAttribute);
		Marshal.FreeHGlobal(pResultInt.pUseAttribute);

		WUNP_MATCHMAKESEARCHCRITERIA_INT pSearchParamTmpInt = new WUNP_MATCHMAKESEARCHCRITERIA_INT();
		// The criteria block is read back before it is freed, so the attribute arrays it points to
		// can still be released.
		pSearchParamTmpInt = (WUNP_MATCHMAKESEARCHCRITERIA_INT)Marshal.PtrToStructure(pSearchParamTmp, typeof(WUNP_MATCHMAKESEARCHCRITERIA_INT));
		Marshal.FreeHGlobal(pSearchParamTmp);
		if (pSearchParamTmpInt.attributeCnt > 0) {
			Marshal.FreeHGlobal(pSearchParamTmpInt.pAttribute1);
			Marshal.FreeHGlobal(pSearchParamTmpInt.pAttribute0);
			Marshal.FreeHGlobal(pSearchParamTmpInt.pAttributeType);
		}

		WUNP_MATCHMAKESESSION_INT pCreateParamTmpInt = new WUNP_MATCHMAKESESSION_INT();
		// Read back for the same reason as the criteria block: its nested buffers are reachable
		// only through it.
		pCreateParamTmpInt = (WUNP_MATCHMAKESESSION_INT)Marshal.PtrToStructure(pCreateParamTmp, typeof(WUNP_MATCHMAKESESSION_INT));
		Marshal.FreeHGlobal(pCreateParamTmp);
		Marshal.FreeHGlobal(pCreateParamTmpInt.pDescription);
		if (pCreateParamTmpInt.appBufSize > 0) {
			Marshal.FreeHGlobal(pCreateParamTmpInt.pAppBuf);
		}
		Marshal.FreeHGlobal(pCreateParamTmpInt.pAttribute);
		Marshal.FreeHGlobal(pCreateParamTmpInt.pUseAttribute);

		return ret;
	}

	/// <summary>
	/// Starts a search to find matchmaking sessions, and if none are found sets up a new sessioni asynchronously. Please use the WUNP_FUNC_MATCHMAKE_AUTOSEARCHMATCHMAKE WUNP_ASYNCRESULT_ID to call WUNP_FUNC_CANCEL_ASYNC.
	/// </summary>
	/// <returns><c>true</c> if the function completes successfully, otherwise <c>false</c>. Note that this can succeed even if the request fails. If this returns false, any provided callbacks will be invalid.</returns>
	/// <param name="pSearchParam">Search criteria</param>
	/// <param name="pCreateParam">Settings for matchmaking operations.</param>
	/// <param name="pStrMsg">Stores the message that is delivered to room participants.</param>
	/// <param name="asyncId">If the function succeeds, this async id should be used to call CancelAsync. This is the same Id that will be stored in the result structure.</param>
	public static bool Matchmake_AutoSearchMatchmakeAsync(WUNP_MATCHMAKESEARCHCRITERIA pSearchParam, WUNP_MATCHMAKESESSION pCreateParam, string pStrMsg, ref uint asyncId) {
		IntPtr pSearchParamTmp = new IntPtr();
		Matchmake_ExchangeSearchParamInt(ref pSearchParamTmp, ref pSearchParam);

		IntPtr pCreateParamTmp = new IntPtr();
		Matchmake_ExchangeSessionInt(ref pCreateParamTmp, ref pCreateParam);

		IntPtr pStrPtr = Marshal.AllocHGlobal(sizeof(char) * 256);
		char[] charMsg = (pStrMsg + "\0").ToCharArray();
		Marshal.Copy(charMsg, 0, pStrPtr, Math.Min(charMsg.Length, 256));

		asyncId = PublishAsyncId();
		bool ret = Matchmake_AutoSearchMatchmakeAsyncInt(pSearchParamTmp, pCreateParamTmp, pStrPtr, asyncId);

		Marshal.FreeHGlobal(pStrPtr);

		WUNP_MATCHMAKESEARCHCRITERIA_INT pSearchParamTmpInt = new WUNP_MATCHMAKESEARCHCRITERIA_INT();
		pSearchParamTmpInt = (WUNP_MATCHMAKESEARCHCRITERIA_INT)Marshal.PtrToStructure(pSearchParamTmp, typeof(WUNP_MATCHMAKESEARCHCRITERIA_INT));
		Marshal.FreeHGlobal(pSearchParamTmp);
		if (pSearchParamTmpInt.attributeCnt > 0) {
			Marshal.FreeHGlobal(pSearchParamTmpInt.pAttribute1);
			Marshal.FreeHGlobal(pSearchParamTmpInt.pAttribute0);
			Marshal.FreeHGlobal(pSearchParamTmpInt.pAttributeType);
		}

		WUNP_MATCHMAKESESSION_INT pCreateParamTmpInt = new WUNP_MATCHMAKESESSION_INT();
		pCreateParamTmpInt = (WUNP_MATCHMAKESESSION_INT)Marshal.PtrToStructure(pCreateParamTmp, typeof(WUNP_MATCHMAKESESSION_INT));
		Marshal.FreeHGlobal(pCreateParamTmp);
		Marshal.FreeHGlobal(pCreateParamTmpInt.pDescription);
		if (pCreateParamTmpInt.appBufSize > 0) {
			Marshal.FreeHGlobal(pCreateParamTmpInt.pAppBuf);
		}
		Marshal.FreeHGlobal(pCreateParamTmpInt.pAttribute);
		Marshal.FreeHGlobal(pCreateParamTmpInt.pUseAttribute);

		return ret;
	}

	/// <summary>
	/// Create a new online room with the specified matchmaking options.
	/// </summary>
	/// <returns><c>true</c> if the function completes successfully, otherwise <c>false</c>.</returns>
	/// <param name="pGatheringId">If the session is successfully created, the session GatheringID is set here.</param>
	/// <param name="pSessionKey">The secret key supplied to join this session.</param>
	/// <param name="pStrMsg">Stores the message that is delivered to room participants.</param>
	/// <param name="pNetErrCode">If the function fails, the network error code is set here.</param>
	/// <param name="pReturnCode">If the function fails, the return code is set here, or 0 if its been set to the network error code.</param>
	/// <param name="pCreateParam">The settings for the session, this should include the desired matchmaking settings flags and the communication ID of the game.</param>
	public static bool Matchmake_CreateSession(WUNP_MATCHMAKESESSION pCreateParam, ref uint pGatheringId, ref byte[] pSessionKey, string pStrMsg, ref uint pNetErrCode, ref int pReturnCode) {

		IntPtr pCreateParamTmp = new IntPtr();
		Matchmake_ExchangeSessionInt(ref pCreateParamTmp, ref pCreateParam);

		for (int i = 0; i < 32; i++) {
			pSessionKey[i] = 0;
		}
		// Allocate
		IntPtr pSessionKeyPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(byte)) * 32);
		Marshal.Copy(pSessionKey, 0, pSessionKeyPtr, 32);

		// Allocate
		IntPtr pStrPtr = Marshal.AllocHGlobal(sizeof(char) * 256);
		char[] charMsg = (pStrMsg + "\0").ToCharArray();
		Marshal.Copy(charMsg, 0, pStrPtr, Math.Min(charMsg.Length, 256));

		// pGatheringId goes straight to the native call by reference. This method never resets it.
		bool ret = Matchmake_CreateSessionInt(pCreateParamTmp, ref pGatheringId, pSessionKeyPtr, pStrPtr, ref pNetErrCode, ref pReturnCode);

		if (ret) {
			// On failure the key stays all zeros from the clearing above.
			Marshal.Copy(pSessionKeyPtr, pSessionKey, 0, 32);
		}

		Marshal.FreeHGlobal(pStrPtr);
		Marshal.FreeHGlobal(pSessionKeyPtr);

		WUNP_MATCHMAKESESSION_INT pCreateParamTmpInt = new WUNP_MATCHMAKESESSION_INT();
		pCreateParamTmpInt = (WUNP_MATCHMAKESESSION_INT)Marshal.PtrToStructure(pCreateParamTmp, typeof(WUNP_MATCHMAKESESSION_INT));
		Marshal.FreeHGlobal(pCreateParamTmp);
		Marshal.FreeHGlobal(pCreateParamTmpInt.pDescription);
		if (pCreateParamTmpInt.appBufSize > 0) {
			Marshal.FreeHGlobal(pCreateParamTmpInt.pAppBuf);
		}
		Marshal.FreeHGlobal(pCreateParamTmpInt.pAttribute);
		Marshal.FreeHGlobal(pCreateParamTmpInt.pUseAttribute);

		return ret;
	}

	/// <summary>
	/// Create a new online room with the specified matchmaking options asynchronously. Please use the WUNP_FUNC_MATCHMAKE_CREATESESSION WUNP_ASYNCRESULT_ID to call WUNP_FUNC_CANCEL_ASYNC.
	/// </summary>
	/// <returns><c>true</c> if the operation succeeds, otherwise <c>false</c>. Note that this can succeed even if the request fails. If this returns false, any provided callbacks will be invalid.</returns>
	/// <param name="pCreateParam">The settings for the session, this should include the desired matchmaking settings flags and the communication ID of the game.</param>
	/// <param name="pStrMsg">Stores the message that is delivered to room participants.</param>
	/// <param name="asyncId">If the function succeeds, this async id should be used to call CancelAsync. This is the same Id that will be stored in the result structure.</param>
	public static bool Matchmake_CreateSessionAsync(WUNP_MATCHMAKESESSION pCreateParam, string pStrMsg, ref uint asyncId) {
		IntPtr pCreateParamTmp = new IntPtr();
		Matchmake_ExchangeSessionInt(ref pCreateParamTmp, ref pCreateParam);

		IntPtr pStrPtr = Marshal.AllocHGlobal(sizeof(char) * 256);
		char[] charMsg = (pStrMsg + "\0").ToCharArray();
		// The message buffer is freed right after the call, together with the parameter copy.
		Marshal.Copy(charMsg, 0, pStrPtr, Math.Min(charMsg.Length, 256));

		asyncId = PublishAsyncId();
		bool ret = Matchmake_CreateSessionAsyncInt(pCreateParamTmp, pStrPtr, asyncId);

		Marshal.FreeHGlobal(pStrPtr);

		WUNP_MATCHMAKESESSION_INT pCreateParamTmpInt = new WUNP_MATCHMAKESESSION_INT();
		pCreateParamTmpInt = (WUNP_MATCHMAKESESSION_INT)Marshal.PtrToStructure(pCreateParamTmp, typeof(WUNP_MATCHMAKESESSION_INT));
		Marshal.FreeHGlobal(pCreateParamTmp);
		Marshal.FreeHGlobal(pCreateParamTmpInt.pDescription);
		if (pCreateParamTmpInt.appBufSize > 0) {
			Marshal.FreeHGlobal(pCreateParamTmpInt.pAppBuf);
		}
		Marshal.FreeHGlobal(pCreateParamTmpInt.pAttribute);
		Marshal.FreeHGlobal(pCreateParamTmpInt.pUseAttribute);

		return ret;
	}
	#endregion
}
