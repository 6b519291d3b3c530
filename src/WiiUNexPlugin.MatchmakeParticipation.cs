/*
 * Wraps the native matchmaking participation calls. Managed arguments are marshalled into
 * unmanaged HGlobal memory, the matching *Int native function is called, results are copied back
 * into managed structs, and the unmanaged memory is released. Each *Async variant takes a fresh id
 * from PublishAsyncId, hands it to the caller through ref asyncId and passes it to the native
 * call. The blocking getters preallocate 128-entry unmanaged result arrays with zeroed nested
 * buffers for the native side to fill. The Exchange* helpers then walk those arrays entry by
 * entry, one struct size at a time, to build the managed results; that conversion must finish
 * before the buffers are freed.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

public partial class WiiUNexPlugin : MonoBehaviour
{

	// Function calls
	public static bool Matchmake_JoinSession(uint gatheringId,
											 ref byte[] pSessionKey,
											 string pStrMsg,
											 ref uint pNetErrCode,
											 ref int pReturnCode)
	{
		// Zeroes the caller's key array before it is copied out, so the native side starts from a
		// zeroed 32-byte key. pSessionKey must hold at least 32 bytes or the indexing throws.
		for (int i = 0; i < 32; ++i)
		{
			pSessionKey[i] = 0;
		}
		// This unmanaged key buffer is copied back into pSessionKey only when the call succeeds.
		// On failure the caller keeps the zeroed array from the loop above.
		IntPtr pSessionKeyAry = Marshal.AllocHGlobal((Marshal.SizeOf(typeof(byte)) * 32));
		Marshal.Copy(pSessionKey, 0, pSessionKeyAry, 32);

		// 256 UTF-16 chars (sizeof(char) is 2 bytes), so the buffer is 512 bytes. It is
		// zero-filled first, so any slot the message does not overwrite acts as a terminator.
		IntPtr pStrMsgBuf = Marshal.AllocHGlobal((sizeof(char) * 256));
		char[] strBuffer = new char[256];
		for (int i = 0; i < 256; ++i)
		{
			strBuffer[i] = '\0';
		}
		Marshal.Copy(strBuffer, 0, pStrMsgBuf, 256);
		
		// Set input string
		strBuffer = (pStrMsg + '\0').ToCharArray();
		// For example, "Hi" becomes 3 chars with the appended '\0', and all 3 are copied. A
		// 300-char message becomes 301 chars, only the first 255 are copied, and slot 255 keeps
		// the '\0' from the zero fill. A null pStrMsg concatenates as empty and copies just the
		// terminator.
		Marshal.Copy(strBuffer, 0, pStrMsgBuf, Math.Min(strBuffer.Length, 255));

		// Both codes are passed by ref, so the native side writes them straight into the caller's
		// variables.
		bool ret = Matchmake_JoinSessionInt(gatheringId,
											pSessionKeyAry,
											pStrMsgBuf,
											ref pNetErrCode,
											ref pReturnCode);
		if (ret)
		{
			// Copy the gathering session key to the managed world.
			Marshal.Copy(pSessionKeyAry, pSessionKey, 0, 32);
		}

		// Freed only after the key has been copied back; reversing the order would read released
		// memory.
		Marshal.FreeHGlobal(pStrMsgBuf);
		Marshal.FreeHGlobal(pSessionKeyAry);

		return ret;
	}

	/// <summary>
	/// Builds the same zero-filled 256-char message buffer as Matchmake_JoinSession but passes no
	/// key buffer. The outcome comes later under the published async id instead of through ref
	/// codes.
	/// </summary>
	public static bool Matchmake_JoinSessionAsync(uint gatheringId,
												  string pStrMsg,
												  ref uint asyncId)
	{
		IntPtr pStrMsgBuf = Marshal.AllocHGlobal((sizeof(char) * 256));
		char[] strBuffer = new char[256];
		for (int i = 0; i < 256; ++i)
		{
			strBuffer[i] = '\0';
		}
		Marshal.Copy(strBuffer, 0, pStrMsgBuf, 256);
		
		// Set input string
		strBuffer = (pStrMsg + '\0').ToCharArray();
		Marshal.Copy(strBuffer, 0, pStrMsgBuf, Math.Min(strBuffer.Length, 255));

		// asyncId is assigned before the native call, so the caller holds the id even when ret is
		// false.
		asyncId = PublishAsyncId();
		bool ret = Matchmake_JoinSessionAsyncInt(gatheringId,
												 pStrMsgBuf,
												 asyncId);
		Marshal.FreeHGlobal(pStrMsgBuf);
		return ret;
	}

	/// <summary>
	/// Same message marshalling as the join calls; the native result and the two codes come back
	/// synchronously.
	/// </summary>
	public static bool Matchmake_EndParticipation(uint gatheringId,
												  string pStrMsg,
												  ref uint pNetErrCode,
												  ref int pReturnCode)
	{
		IntPtr pStrMsgBuf = Marshal.AllocHGlobal((sizeof(char) * 256));
		char[] strBuffer = new char[256];
		for (int i = 0; i < 256; ++i)
		{
			strBuffer[i] = '\0';
		}
		Marshal.Copy(strBuffer, 0, pStrMsgBuf, 256);
		
		// Set input string
		strBuffer = (pStrMsg + '\0').ToCharArray();
		Marshal.Copy(strBuffer, 0, pStrMsgBuf, Math.Min(strBuffer.Length, 255));

		bool ret = Matchmake_EndParticipationInt(gatheringId,
												 pStrMsgBuf,
												 ref pNetErrCode,
												 ref pReturnCode);
		Marshal.FreeHGlobal(pStrMsgBuf);
		return ret;
	}

	/// <summary>
	/// Asynchronous form of Matchmake_EndParticipation. The message buffer is built the same way
	/// and the outcome is tied to the published id.
	/// </summary>
	public static bool Matchmake_EndParticipationAsync(uint gatheringId,
													   string pStrMsg,
													   ref uint asyncId)
	{
		IntPtr pStrMsgBuf = Marshal.AllocHGlobal((sizeof(char) * 256));
		char[] strBuffer = new char[256];
		for (int i = 0; i < 256; ++i)
		{
			strBuffer[i] = '\0';
		}
		Marshal.Copy(strBuffer, 0, pStrMsgBuf, 256);
		
		// Set input string
		strBuffer = (pStrMsg + '\0').ToCharArray();
		Marshal.Copy(strBuffer, 0, pStrMsgBuf, Math.Min(strBuffer.Length, 255));

		asyncId = PublishAsyncId();
		bool ret = Matchmake_EndParticipationAsyncInt(gatheringId,
													  pStrMsgBuf,
													  asyncId);
		Marshal.FreeHGlobal(pStrMsgBuf);
		return ret;
	}

	/// <summary>
	/// Only publishes an id and forwards the gathering id; no unmanaged memory is involved.
	/// </summary>
	public static bool Matchmake_OpenParticipationAsync(uint gatheringId,
														ref uint asyncId)
	{
		asyncId = PublishAsyncId();
		bool ret = Matchmake_OpenParticipationAsyncInt(gatheringId,
													   asyncId);
		return ret;
	}

	/// <summary>
	/// Same shape as Matchmake_OpenParticipationAsync: publish an id, then forward.
	/// </summary>
	public static bool Matchmake_CloseParticipationAsync(uint gatheringId,
														 ref uint asyncId)
	{
		asyncId = PublishAsyncId();
		bool ret = Matchmake_CloseParticipationAsyncInt(gatheringId,
														asyncId);
		return ret;
	}

	/// <summary>
	/// Same shape as the other id-only async wrappers.
	/// </summary>
	public static bool Matchmake_UnregisterGatheringAsync(uint gatheringId,
														  ref uint asyncId)
	{
		asyncId = PublishAsyncId();
		bool ret = Matchmake_UnregisterGatheringAsyncInt(gatheringId,
														 asyncId);
		return ret;
	}

	/// <summary>
	/// Changes a single attribute by index. The index and value are passed through unchanged with
	/// no range check here.
	/// </summary>
	public static bool Matchmake_ModifyMatchmakeSessionAttributeAsync(uint gatheringId,
																	  uint attribIndex,
																	  uint newValue,
																	  ref uint asyncId)
	{
		asyncId = PublishAsyncId();
		bool ret = Matchmake_ModifyMatchmakeSessionAttributeAsyncInt(gatheringId,
																	 attribIndex,
																	 newValue,
																	 asyncId);
		return ret;
	}

	public static bool Matchmake_UpdateMatchmakeSessionAttribute(uint gatheringId,
																 uint[] attributes,
																 ref uint pNetErrCode,
																 ref int pReturnCode)
	{
		// Packs six uints contiguously, 4 bytes each, so element i lands at byte offset 4*i
		// (element 5 at byte 20). attributes must hold at least six entries or attributes[i]
		// throws.
		IntPtr pAttributes = Marshal.AllocHGlobal((Marshal.SizeOf(typeof(uint)) * 6));
		IntPtr pData = new IntPtr(pAttributes.ToInt32());
		for (int i = 0; i < 6; ++i)
		{
			// fDeleteOld is false because freshly allocated memory holds no earlier structure to
			// release.
			Marshal.StructureToPtr(attributes[i], pData, false);
			pData = new IntPtr(pData.ToInt32() + 4);
		}

		bool ret = Matchmake_UpdateMatchmakeSessionAttributeInt(gatheringId,
																pAttributes,
																ref pNetErrCode,
																ref pReturnCode);
		Marshal.FreeHGlobal(pAttributes);
		return ret;
	}
	
	/// <summary>
	/// Same six-uint packing as the blocking variant, followed by publishing an async id.
	/// </summary>
	public static bool Matchmake_UpdateMatchmakeSessionAttributeAsync(uint gatheringId,
																	  uint[] attributes,
																	  ref uint asyncId)
	{
		// 24 bytes: six uints of 4 bytes each.
		IntPtr pAttributes = Marshal.AllocHGlobal((Marshal.SizeOf(typeof(uint)) * 6));
		IntPtr pData = new IntPtr(pAttributes.ToInt32());
		for (int i = 0; i < 6; ++i)
		{
			Marshal.StructureToPtr(attributes[i], pData, false);
			pData = new IntPtr(pData.ToInt32() + 4);
		}
		
		asyncId = PublishAsyncId();
		bool ret = Matchmake_UpdateMatchmakeSessionAttributeAsyncInt(gatheringId,
																	 pAttributes,
																	 asyncId);
		Marshal.FreeHGlobal(pAttributes);
		return ret;
	}
	
	public static bool Matchmake_UpdateApplicationBuffer(uint gatheringId,
														 byte[] pBuf,
														 uint bufLen,
														 ref uint pNetErrCode,
														 ref int pReturnCode)
	{
		// Copies exactly bufLen bytes from pBuf, so pBuf must be at least bufLen long or
		// Marshal.Copy throws. The length is passed to native alongside the pointer.
		IntPtr pAppBuffer = Marshal.AllocHGlobal((Marshal.SizeOf(typeof(byte)) * (int)bufLen));
		Marshal.Copy(pBuf, 0, pAppBuffer, (int)bufLen);
		
		bool ret = Matchmake_UpdateApplicationBufferInt(gatheringId,
														pAppBuffer,
														bufLen,
														ref pNetErrCode,
														ref pReturnCode);
		Marshal.FreeHGlobal(pAppBuffer);
		return ret;
	}

	public static bool Matchmake_UpdateApplicationBufferAsync(uint gatheringId,
															  byte[] pBuf,
															  uint bufLen,
															  ref uint asyncId)
	{
		// Same copy as the blocking variant; the buffer is freed once the async call returns.
		IntPtr pAppBuffer = Marshal.AllocHGlobal((Marshal.SizeOf(typeof(byte)) * (int)bufLen));
		Marshal.Copy(pBuf, 0, pAppBuffer, (int)bufLen);
		
		asyncId = PublishAsyncId();
		bool ret = Matchmake_UpdateApplicationBufferAsyncInt(gatheringId,
															 pAppBuffer,
															 bufLen,
															 asyncId);
		Marshal.FreeHGlobal(pAppBuffer);
		return ret;
	}

	public static bool Matchmake_UpdatePrivacySetting(bool onlineStatus,
													  bool participation,
													  ref uint pNetErrCode,
													  ref int pReturnCode)
	{
		// The native side takes flags as uint, so each bool becomes 1 for true and 0 for false.
		uint onlineStatusFlag = 0;
		if (onlineStatus)
		{
			onlineStatusFlag = 1;
		}

		uint participationFlag = 0;
		if (participation)
		{
			participationFlag = 1;
		}
		
		bool ret = Matchmake_UpdatePrivacySettingInt(onlineStatusFlag,
													 participationFlag,
													 ref pNetErrCode,
													 ref pReturnCode);
		return ret;
	}

	public static bool Matchmake_UpdatePrivacySettingAsync(bool onlineStatus,
														   bool participation,
														   ref uint asyncId)
	{
		// Same bool-to-uint mapping as Matchmake_UpdatePrivacySetting.
		uint onlineStatusFlag = 0;
		if (onlineStatus)
		{
			onlineStatusFlag = 1;
		}

		uint participationFlag = 0;
		if (participation)
		{
			participationFlag = 1;
		}
		
		asyncId = PublishAsyncId();
		bool ret = Matchmake_UpdatePrivacySettingAsyncInt(onlineStatusFlag,
														  participationFlag,
														  asyncId);
		return ret;
	}

	/// <summary>
	/// Turns an unmanaged playing-session result at pSrc into pDst. It reads the header, sizes the
	/// managed array by the header's count, then walks pResult one WUNP_MATCHMAKEPLAYINGSESSION_INT
	/// at a time. The nested session of each entry is handed to Matchmake_ExchangeSession.
	/// </summary>
	public static void Matchmake_ExchangePlayingSession(ref WUNP_MATCHMAKEPLAYINGSESSIONRESULT pDst, IntPtr pSrc)
	{
		WUNP_MATCHMAKEPLAYINGSESSIONRESULT_INT structSrc;
		structSrc = new WUNP_MATCHMAKEPLAYINGSESSIONRESULT_INT();

		structSrc = (WUNP_MATCHMAKEPLAYINGSESSIONRESULT_INT) Marshal.PtrToStructure(
				pSrc,
				typeof(WUNP_MATCHMAKEPLAYINGSESSIONRESULT_INT)
			);

		// Setup marshal params
		WUNP_MATCHMAKEPLAYINGSESSION_INT mpsResultData;
		mpsResultData = new WUNP_MATCHMAKEPLAYINGSESSION_INT();
		int playingSessionSize	= Marshal.SizeOf(typeof(WUNP_MATCHMAKEPLAYINGSESSION_INT));

		// Copy data from unmanaged struct
		pDst.count = structSrc.count;
		// The managed array length follows the count read back from unmanaged memory after the
		// native call, not the 128 entries allocated.
		pDst.result = new WUNP_MATCHMAKEPLAYINGSESSION[pDst.count];
		
		IntPtr pPlayingSessions = structSrc.pResult;
		ulong totalCount = pDst.count;
		
		// Entry i is read at pResult + i * playingSessionSize, the same stride
		// Matchmake_GetPlayingSession used to write the entries.
		for (int i = 0; i < (int) totalCount; ++i)
		{
			mpsResultData = (WUNP_MATCHMAKEPLAYINGSESSION_INT) Marshal.PtrToStructure(
					pPlayingSessions,
					typeof(WUNP_MATCHMAKEPLAYINGSESSION_INT)
				);

			// Copy down principal id
			pDst.result[i].principalId = mpsResultData.principalId;
			
			// Copy down matchmake session
			Matchmake_ExchangeSession(ref pDst.result[i].session,
									  mpsResultData.pSession);

			// Update play session node pointer

			pPlayingSessions = new IntPtr(
					pPlayingSessions.ToInt32() + playingSessionSize
				);
		}

	}

	/// <summary>
	/// Preallocates room for 128 playing sessions, each with its own session struct and zeroed
	/// attribute, app-buffer and description blocks. It then calls native and converts the filled
	/// result before freeing everything.
	/// </summary>
	public static bool Matchmake_GetPlayingSession(ref uint[] pPrincipalIdList,
												   uint principalIdListCount,
												   ref WUNP_MATCHMAKEPLAYINGSESSIONRESULT pResult,
												   ref uint pNetErrCode,
												   ref int pReturnCode)
	{
		bool ret;

		// Principal ids are packed as 4-byte uints. pPrincipalIdList needs at least
		// principalIdListCount entries.
		IntPtr pIdBuf = Marshal.AllocHGlobal((Marshal.SizeOf(typeof(uint)) * (int)principalIdListCount));
		IntPtr pIdBufPtr = new IntPtr(pIdBuf.ToInt32());
		for (int i = 0; i < principalIdListCount; ++i)
		{
			Marshal.StructureToPtr(pPrincipalIdList[i], pIdBufPtr, false);
			pIdBufPtr = new IntPtr(pIdBufPtr.ToInt32() + 4);
		}

		int   totalCount;
		// Capacity of the result array handed to native; the header's count is set to this value
		// before the call.
		totalCount = 128;

		// Setup unmanaged WUNP_MATCHMAKEPLAYINGSESSIONRESULT.
		WUNP_MATCHMAKEPLAYINGSESSIONRESULT_INT mpsResult;
		WUNP_MATCHMAKEPLAYINGSESSION_INT[] mpsResultData;
		mpsResult = new WUNP_MATCHMAKEPLAYINGSESSIONRESULT_INT();
		mpsResult.count  = (uint)totalCount;
		mpsResultData    = new WUNP_MATCHMAKEPLAYINGSESSION_INT[totalCount];

		int playingSessionSize	= Marshal.SizeOf(typeof(WUNP_MATCHMAKEPLAYINGSESSION_INT));
		mpsResult.pResult       = Marshal.AllocHGlobal(playingSessionSize * totalCount);

		// Setup WUNP_MATCHMAKESESSION buffers
		int   sessionAttributeArraySize;
		// Each session gets two six-int blocks, one for pUseAttribute and one for pAttribute, both
		// zero-filled from attributeAry.
		sessionAttributeArraySize = (Marshal.SizeOf(typeof(int)) * 6);

		int[] attributeAry;
		byte[]  msData;
		char[]  description;
		int     descriptionMemSize;
		int     descriptionSize;
		descriptionSize		    = sizeof(char);
		descriptionMemSize      = (descriptionSize * 256);
		attributeAry		    = new int[6];
		for (int i = 0; i < 6; i++)
		{
			attributeAry[i] = 0;
		}
		
		int sModificationDataSize;
		// The named constant serves as both the byte size of each session's app buffer and the
		// number of zero bytes copied into it.
		sModificationDataSize   = Marshal.SizeOf(typeof(byte)) * WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE;
		msData					= new byte[WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE];
		for (int i = 0; i < WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE; i++)
		{
			msData[i] = 0;
		}
		
		description = new char[256];
		for (int j = 0; j < 256; j++)
		{
			description[j] = '\0';
		}

		// Copy down structs
		pIdBufPtr = new IntPtr(((System.IntPtr)mpsResult.pResult).ToInt32());
		WUNP_MATCHMAKESESSION_INT[] mpsSession;
		mpsSession = new WUNP_MATCHMAKESESSION_INT[totalCount];
		int matchmakeSessionSize;
		matchmakeSessionSize = Marshal.SizeOf(typeof(WUNP_MATCHMAKESESSION_INT));
		for (int i = 0; i < totalCount; i++)
		{
			// Each entry starts with its own index as principalId.
			// Matchmake_ExchangePlayingSession copies whatever value the entry holds after the
			// call.
			mpsResultData[i].principalId = (uint)i;
			
			// Write attributes to unmanaged memory
			mpsSession[i].pUseAttribute = Marshal.AllocHGlobal(sessionAttributeArraySize);
			Marshal.Copy(attributeAry, 0, mpsSession[i].pUseAttribute, 6);
			
			mpsSession[i].pAttribute = Marshal.AllocHGlobal(sessionAttributeArraySize);
			Marshal.Copy(attributeAry, 0, mpsSession[i].pAttribute, 6);

			mpsSession[i].pAppBuf = Marshal.AllocHGlobal(sModificationDataSize);
			Marshal.Copy(msData, 0, mpsSession[i].pAppBuf, WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE);
			
			mpsSession[i].pDescription  = Marshal.AllocHGlobal(descriptionMemSize);
			Marshal.Copy(description, 0, mpsSession[i].pDescription, 256);
			
			// The session struct gets its own block. Its nested pointers refer to the four buffers
			// allocated just above, and its address is stored in the entry.
			mpsResultData[i].pSession	= Marshal.AllocHGlobal(matchmakeSessionSize);
			Marshal.StructureToPtr(mpsSession[i], mpsResultData[i].pSession, false);
			
			// Writes entry i and advances by playingSessionSize. With 128 entries the cursor ends
			// at pResult + 128 * playingSessionSize, the end of the allocation.
			Marshal.StructureToPtr(mpsResultData[i], pIdBufPtr, false);
			pIdBufPtr = new IntPtr(pIdBufPtr.ToInt32() + playingSessionSize);
		}

		IntPtr structData;
		// The header (count and pResult) is itself copied to unmanaged memory, so native receives
		// one pointer to the whole result tree.
		structData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_MATCHMAKEPLAYINGSESSIONRESULT_INT)));
		Marshal.StructureToPtr(mpsResult, structData, false);

		ret = Matchmake_GetPlayingSessionInt(
				pIdBuf,
				principalIdListCount,
				structData,
				ref pNetErrCode,
				ref pReturnCode
			);

		if (ret)
		{
			// Converted only on success; on failure pResult is left as the caller passed it.
			Matchmake_ExchangePlayingSession(ref pResult, structData);
		}
		// Released only after conversion, because Matchmake_ExchangePlayingSession reads through
		// these blocks.
		Marshal.FreeHGlobal(structData);

		// Frees the nested blocks using the pointers kept in the managed arrays, not values read
		// back from unmanaged memory. The reverse order mirrors allocation.
		for (int i = totalCount - 1; i >= 0; i--)
		{
			Marshal.FreeHGlobal(mpsResultData[i].pSession);
			Marshal.FreeHGlobal(mpsSession[i].pDescription);
			Marshal.FreeHGlobal(mpsSession[i].pAppBuf);
			Marshal.FreeHGlobal(mpsSession[i].pAttribute);
			Marshal.FreeHGlobal(mpsSession[i].pUseAttribute);
		}
		Marshal.FreeHGlobal(mpsResult.pResult);
		Marshal.FreeHGlobal(pIdBuf);


		return ret;
	}

	/// <summary>
	/// Packs the id list the same way as the blocking call. Results arrive later under the
	/// published async id, so no result buffers are allocated.
	/// </summary>
	public static bool Matchmake_GetPlayingSessionAsync(ref uint[] pPrincipalIdList,
														uint principalIdListCount,
														ref uint asyncId)
	{
		IntPtr pIdBuf = Marshal.AllocHGlobal((Marshal.SizeOf(typeof(uint)) * (int)principalIdListCount));
		IntPtr pIdBufPtr = new IntPtr(pIdBuf.ToInt32());
		for (int i = 0; i < principalIdListCount; ++i)
		{
			Marshal.StructureToPtr(pPrincipalIdList[i], pIdBufPtr, false);
			pIdBufPtr = new IntPtr(pIdBufPtr.ToInt32() + 4);
		}

		asyncId = PublishAsyncId();
		bool ret = Matchmake_GetPlayingSessionAsyncInt(pIdBuf,
													   principalIdListCount,
													   asyncId);
		Marshal.FreeHGlobal(pIdBuf);
		return ret;
	}

	/// <summary>
	/// Copies one participant from unmanaged memory. nameLen and msgLen are char counts passed to
	/// PtrToStringUni, so a length of 5 reads 10 bytes. A length of zero gives an empty string
	/// without touching the pointer.
	/// </summary>
	public static void Matchmake_ExchangeParticipantDetails(ref WUNP_MATCHMAKEPARTICIPANTDETAILS pDst, IntPtr pSrc)
	{
		WUNP_MATCHMAKEPARTICIPANTDETAILS_INT structData;
		structData = new WUNP_MATCHMAKEPARTICIPANTDETAILS_INT();

		structData = (WUNP_MATCHMAKEPARTICIPANTDETAILS_INT) Marshal.PtrToStructure(pSrc,
																					typeof(WUNP_MATCHMAKEPARTICIPANTDETAILS_INT));

		// Copy down Participant Names
		pDst.principalId = structData.principalId;
		
		pDst.nameLen = structData.nameLen;
		if (structData.nameLen <= 0)
		{
			pDst.name = "";
		}
		else
		{
			// The string is exactly nameLen chars long, so any '\0' chars inside that length
			// remain in the result.
			pDst.name = Marshal.PtrToStringUni(structData.pName, (int)structData.nameLen);
		}
		
		pDst.msgLen = structData.msgLen;
		if (structData.msgLen <= 0)
		{
			pDst.msg = "";
		}
		else
		{
			pDst.msg = Marshal.PtrToStringUni(structData.pMsg, (int)structData.msgLen);
		}
	}

	/// <summary>
	/// Reads the result header at pSrc, sizes pDst.result by its count, and converts each
	/// participant at a stride of one WUNP_MATCHMAKEPARTICIPANTDETAILS_INT.
	/// </summary>
	public static void Matchmake_ExchangeGetDetailParticipant(ref WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT pDst, IntPtr pSrc)
	{
		int participantDetailsSize;
		participantDetailsSize = Marshal.SizeOf(typeof(WUNP_MATCHMAKEPARTICIPANTDETAILS_INT));

		// Resolve structure
		WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT_INT source;
		source = new WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT_INT();
		
		source = (WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT_INT) Marshal.PtrToStructure(pSrc,
																						typeof(WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT_INT));
		
		// Cranking array length...
		pDst.count = source.count;
		// The array length follows the count present after the native call, not the 128 entries
		// allocated.
		pDst.result = new WUNP_MATCHMAKEPARTICIPANTDETAILS[pDst.count];
		
		// Next we assemble array value calls
		IntPtr pParticipant;
		pParticipant = source.pResult;
		
		ulong totalCount;
		totalCount = pDst.count;
		for (int i = 0; i < (int)totalCount; ++i)
		{
			Matchmake_ExchangeParticipantDetails(ref pDst.result[i], pParticipant);

			// Update pointer
			pParticipant = new IntPtr(pParticipant.ToInt32() + participantDetailsSize);
		}

	}

	/// <summary>
	/// Allocates 128 participant entries, each with zero-filled 256-char name and message buffers.
	/// It calls native with them, converts the result on success, then frees every block it
	/// allocated.
	/// </summary>
	public static bool Matchmake_GetDetailedParticipants(uint gatheringId,
														 ref WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT pResult,
														 ref uint pNetErrCode,
														 ref int pReturnCode,
														 bool onlyActive = true)
	{
		// Resulting success
		bool ret;

		int   totalCount;
		totalCount		   = 128;
		
		// Setup result structs for unmanaged call
		WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT_INT getDetailedParticipantsData;
		getDetailedParticipantsData = new WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT_INT();
		getDetailedParticipantsData.count = (uint)totalCount;
		
		WUNP_MATCHMAKEPARTICIPANTDETAILS_INT[] participantData;
		int participantDetailsSize;
		int participantBufferSize;
		participantDetailsSize	= Marshal.SizeOf(typeof(WUNP_MATCHMAKEPARTICIPANTDETAILS_INT));
		participantBufferSize	= participantDetailsSize * totalCount;
		
		getDetailedParticipantsData.pResult = Marshal.AllocHGlobal(participantBufferSize);
		participantData = new WUNP_MATCHMAKEPARTICIPANTDETAILS_INT[totalCount];
		
		IntPtr pgdpd;
		pgdpd = new IntPtr(getDetailedParticipantsData.pResult.ToInt32());		
		for (int i = 0; i < totalCount; ++i)
		{
			// nameLen and msgLen are set to 256 here as buffer sizes. The same fields are read
			// back as string lengths by Matchmake_ExchangeParticipantDetails.
			participantData[i].nameLen = 256;
			participantBufferSize	= sizeof(char) * (int)participantData[i].nameLen;
			participantData[i].pName= Marshal.AllocHGlobal(participantBufferSize);
			char[] str;
			str = new char[participantData[i].nameLen];
			for (int j = 0; j < participantData[i].nameLen; j++)
			{
				str[j] = '\0';
			}
			// Copies 256 chars, that is 512 bytes, matching the allocation made two lines above.
			Marshal.Copy(str, 0, participantData[i].pName, (int)participantData[i].nameLen);

			participantData[i].msgLen = 256;
			participantBufferSize	= sizeof(char) * (int)participantData[i].msgLen;
			participantData[i].pMsg = Marshal.AllocHGlobal(participantBufferSize);
			str = new char[participantData[i].msgLen];
			for (int j = 0; j < participantData[i].msgLen; j++)
			{
				str[j] = '\0';
			}
			Marshal.Copy(str, 0, participantData[i].pMsg, (int)participantData[i].msgLen);
		
			// Entry i is written at pResult + i * participantDetailsSize, the stride
			// Matchmake_ExchangeGetDetailParticipant reads with.
			Marshal.StructureToPtr(participantData[i], pgdpd, false);
			pgdpd = new IntPtr(pgdpd.ToInt32() + participantDetailsSize);
		}

		int getDetailedParticipantsDataSize;
		getDetailedParticipantsDataSize = Marshal.SizeOf(typeof(WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT_INT));

		IntPtr pParticipantDetail;
		pParticipantDetail = Marshal.AllocHGlobal(getDetailedParticipantsDataSize);
		
		// The header goes into its own block, so native gets a single pointer to count and
		// pResult.
		Marshal.StructureToPtr(getDetailedParticipantsData,
							   pParticipantDetail,
							   false);
		
		// Only active participants?
		uint state;
		// onlyActive maps to state 1 and false maps to 0. The default argument makes active-only
		// the usual request.
		state = 0;
		if (onlyActive)
		{
			state = 1;
		}
		
		ret = Matchmake_GetDetailedParticipantsInt(gatheringId,
												   pParticipantDetail,
												   ref pNetErrCode,
												   ref pReturnCode,
												   state);

		if (ret)
		{
			// Converted only when the call succeeds; otherwise pResult is left unchanged.
			Matchmake_ExchangeGetDetailParticipant(ref pResult, pParticipantDetail);
		}
		// Released only after conversion, since conversion reads the header and the name and
		// message buffers through these pointers.
		Marshal.FreeHGlobal(pParticipantDetail);


		// Frees the per-entry buffers from the managed copies of their pointers, then frees the
		// entry array itself.
		for (int i = totalCount - 1; i >= 0; i--)
		{
			Marshal.FreeHGlobal(participantData[i].pMsg);
			Marshal.FreeHGlobal(participantData[i].pName);
		}
		Marshal.FreeHGlobal(getDetailedParticipantsData.pResult);


		return ret;
	}

	public static bool Matchmake_GetDetailedParticipantsAsync(uint gatheringId,
															  bool onlyActive,
															  ref uint asyncId)
	{
		// Same bool-to-state mapping as the blocking call, but nothing is preallocated; results
		// come back later under asyncId.
		uint state = 0;
		if (onlyActive)
		{
			state = 1;
		}
		
		asyncId = PublishAsyncId();
		return Matchmake_GetDetailedParticipantsAsyncInt(gatheringId,
														 state,
														 asyncId);
	}

	/// <summary>
	/// The candidate ids are packed as 4-byte uints and passed with their count.
	/// </summary>
	public static bool Matchmake_MigrateGatheringOwnership(uint gatheringId,
														   ref uint[] pPrincipalIdList,
														   uint principalIdListCount,
														   ref uint pNetErrCode,
														   ref int pReturnCode)
	{
		IntPtr pIdBuf = Marshal.AllocHGlobal((Marshal.SizeOf(typeof(uint)) * (int)principalIdListCount));
		IntPtr pIdBufPtr = new IntPtr(pIdBuf.ToInt32());
		for (int i = 0; i < principalIdListCount; ++i)
		{
			Marshal.StructureToPtr(pPrincipalIdList[i], pIdBufPtr, false);
			pIdBufPtr = new IntPtr(pIdBufPtr.ToInt32() + 4);
		}

		bool ret = Matchmake_MigrateGatheringOwnershipInt(gatheringId,
														  pIdBuf,
														  principalIdListCount,
														  ref pNetErrCode,
														  ref pReturnCode);

		Marshal.FreeHGlobal(pIdBuf);
		return ret;
	}

	/// <summary>
	/// Same id packing as the blocking call, followed by publishing an async id.
	/// </summary>
	public static bool Matchmake_MigrateGatheringOwnershipAsync(uint gatheringId,
																ref uint[] pPrincipalIdList,
																uint principalIdListCount,
																ref uint asyncId)
	{
		IntPtr pIdBuf = Marshal.AllocHGlobal((Marshal.SizeOf(typeof(uint)) * (int)principalIdListCount));
		IntPtr pIdBufPtr = new IntPtr(pIdBuf.ToInt32());
		for (int i = 0; i < principalIdListCount; ++i)
		{
			Marshal.StructureToPtr(pPrincipalIdList[i], pIdBufPtr, false);
			pIdBufPtr = new IntPtr(pIdBufPtr.ToInt32() + 4);
		}
		
		asyncId = PublishAsyncId();
		bool ret = Matchmake_MigrateGatheringOwnershipAsyncInt(gatheringId,
															   pIdBuf,
															   principalIdListCount,
															   asyncId);
		Marshal.FreeHGlobal(pIdBuf);
		return ret;
	}

	/// <summary>
	/// Only publishes an id and forwards the gathering id.
	/// </summary>
	public static bool Matchmake_UpdateSessionHostAsync(uint gatheringId,
														ref uint asyncId)
	{
		asyncId = PublishAsyncId();
		bool ret = Matchmake_UpdateSessionHostAsyncInt(gatheringId,
													   asyncId);
		return ret;
	}

	/// <summary>
	/// Mirrors an unmanaged persistent-gathering struct into pDst. Each optional part (password,
	/// attributes, app buffer, start, end, description) is read only when its use flag or size
	/// allows.
	/// </summary>
	public static void Matchmake_ExchangePersistent(ref WUNP_MATCHMAKEPERSISTENT pDst, IntPtr pSrc)
	{
		WUNP_MATCHMAKEPERSISTENT_INT structData;
		structData = new WUNP_MATCHMAKEPERSISTENT_INT();
		
		// Mirror the unmanaged struct back into pResult
		structData = (WUNP_MATCHMAKEPERSISTENT_INT)Marshal.PtrToStructure(pSrc,
																		  typeof(WUNP_MATCHMAKEPERSISTENT_INT));

		pDst.persistentType = structData.persistentType;

		// Copy pass stuff
		if (structData.usePassword == 0)
		{
			pDst.usePassword	 = false;
			pDst.password		 = "";
			pDst.passwordSize	 = 0;
		}
		else
		{
			pDst.usePassword = true;
			// When usePassword is nonzero, passwordSize is the char count read from pPassword; a
			// size of zero yields an empty string.
			pDst.passwordSize = structData.passwordSize;

			if (pDst.passwordSize <= 0)
			{
				pDst.password	 = "";
			}
			else
			{
				pDst.password = Marshal.PtrToStringUni(structData.pPassword,
														(int)pDst.passwordSize);
			}
		}
		
		// Reads two parallel arrays of 4-byte values. Any nonzero use value becomes true. When
		// attributeCnt is 0, the useAttribute and attribute arrays in pDst are not touched.
		pDst.attributeCnt = structData.attributeCnt;
		if (pDst.attributeCnt > 0)
		{
			pDst.useAttribute = new bool[pDst.attributeCnt];
			pDst.attribute    = new uint[pDst.attributeCnt];

			IntPtr usePtr,attPtr;
			usePtr = new IntPtr(((System.IntPtr)structData.pUseAttribute).ToInt32());
			attPtr = new IntPtr(((System.IntPtr)structData.pAttribute).ToInt32());
			for (int i = 0; i < pDst.attributeCnt; ++i)
			{
				uint usageVal;
				usageVal = (uint)Marshal.PtrToStructure(usePtr, typeof(uint));

				pDst.useAttribute[i] = false;
				if (usageVal != 0)
				{
					pDst.useAttribute[i] = true;
				}
				// Both cursors advance 4 bytes per element, so attribute i is read at offset 4*i
				// in each array.
				usePtr = new IntPtr(usePtr.ToInt32() + 4);
				
				pDst.attribute[i]	 = (uint)Marshal.PtrToStructure(attPtr, typeof(uint));
				attPtr = new IntPtr(attPtr.ToInt32() + 4);
			}
		}

		// App buffer
		if (structData.useAppBuf == 0)
		{
			pDst.useAppBuf = false;
		}
		else
		{
			pDst.useAppBuf = true;
		}

		// The app buffer is copied whenever appBufSize is above zero, regardless of useAppBuf.
		// With size zero, pDst.appBuf keeps whatever it held before.
		pDst.appBufSize = structData.appBufSize;
		if (pDst.appBufSize > 0)
		{
			pDst.appBuf = new byte[pDst.appBufSize];
			Marshal.Copy(structData.pAppBuf, pDst.appBuf, 0, (int)pDst.appBufSize);
		}

		// Start data
		if (structData.useStart == 0)
		{
			pDst.useStart = false;
		}
		else
		{
			pDst.useStart = true;
			// The date is read only when useStart is nonzero; otherwise pDst.start keeps its
			// previous value.
			pDst.start    = (WUNP_DATETIME)Marshal.PtrToStructure(structData.pStart, typeof(WUNP_DATETIME));
		}

		// End data
		if (structData.useEnd == 0)
		{
			pDst.useEnd = false;
		}
		else
		{
			pDst.useEnd = true;
			// Same rule as start: pEnd is dereferenced only when useEnd is nonzero.
			pDst.end    = (WUNP_DATETIME)Marshal.PtrToStructure(structData.pEnd, typeof(WUNP_DATETIME));
		}

		pDst.sessionCount		 = structData.sessionCount;
		pDst.participationCount  = structData.participationCount;
		pDst.gatheringId		 = structData.gatheringId;
		// A zero useDescription clears both the text and its size. Otherwise descriptionSize chars
		// are read from pDescription, as with the password.
		if (structData.useDescription == 0)
		{
			// Copy down normal stuff
			pDst.useDescription = false;
			pDst.description	= "";
			pDst.descriptionSize = 0;
		}
		else
		{
			pDst.useDescription		= true;
			pDst.descriptionSize	= structData.descriptionSize;
			if (pDst.descriptionSize <= 0)
			{
				pDst.description	= "";
			}
			else
			{
				pDst.description = Marshal.PtrToStringUni(structData.pDescription,
														   (int)pDst.descriptionSize);
			}
		}

		// The remaining fields are copied directly with no conversion.
		pDst.ownerPrincipalId    = structData.ownerPrincipalId;
		pDst.hostPrincipalId     = structData.hostPrincipalId;
		pDst.minParticipants	 = structData.minParticipants;
		pDst.maxParticipants     = structData.maxParticipants;
		pDst.flag				 = structData.flag;
	}
}
