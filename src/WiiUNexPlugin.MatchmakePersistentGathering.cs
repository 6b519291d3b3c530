/*
 * Wraps native matchmaking calls for persistent gatherings. Each public method copies its managed
 * arguments into unmanaged memory from Marshal.AllocHGlobal, passes the pointers to a matching
 * ...Int method, and then releases what it allocated. Matchmake_ExchangePersistentInt flattens a
 * WUNP_MATCHMAKEPERSISTENT into a WUNP_MATCHMAKEPERSISTENT_INT whose optional parts live in
 * separate blocks, and the create and update wrappers read that struct back to free each block.
 * The search wrappers first build empty result entries with Matchmake_MakePersistentResult and let
 * the native call fill them. They convert the entries with Matchmake_ExchangePersistentResult only
 * when the call returns true, then free every entry. The Async variants take an id from
 * PublishAsyncId before the call and hand it back through asyncId.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class WiiUNexPlugin : MonoBehaviour
{
//-------------------------------
	private static void Matchmake_ExchangePersistentInt(ref System.IntPtr pDst, ref WUNP_MATCHMAKEPERSISTENT pSrc)
	{
		// Builds a WUNP_MATCHMAKEPERSISTENT_INT from pSrc, allocating one block for the struct and
		// further blocks for the password, the attributes and each optional part that is enabled.
		// The struct block is returned through pDst, and the caller owns every block. It must read
		// the struct back to reach the sub-blocks before freeing pDst, or they stay allocated.
		int size;
		int size2;
		// The unmanaged size of one WUNP_DATETIME, used for both the start block and the end
		// block.
		size2 = Marshal.SizeOf(typeof(WUNP_DATETIME));
		WUNP_MATCHMAKEPERSISTENT_INT persistent;

		persistent = new WUNP_MATCHMAKEPERSISTENT_INT();
		persistent.persistentType = pSrc.persistentType;
		// Booleans cross into native code as the integers 0 or 1 rather than as managed bool.
		if (pSrc.usePassword==false)
		{
			persistent.usePassword = 0;
		}
		else
		{
			persistent.usePassword = 1;
		}

		// パスワード
		size = sizeof(char) * 256;
		// The password always gets a 256-char block, which is 512 bytes because char is two bytes,
		// even when usePassword is false.
		persistent.pPassword = Marshal.AllocHGlobal(size);
		// A NUL is appended and the copy is capped at 256 chars. A 5-char password copies 6 chars,
		// while a 300-char one becomes 301 chars of which the first 256 are copied. A null
		// password concatenates to a lone NUL.
		char[] str = (pSrc.password + "\0").ToCharArray();
		int copySize = str.Length;
		if (copySize > 256)
		{
			copySize = 256;
		}
		Marshal.Copy(str, 0, persistent.pPassword, copySize);

		// マッチメイクアトリビュート
		persistent.attributeCnt = pSrc.attributeCnt;
		System.IntPtr point;
		System.IntPtr point2;
		uint data;
		data = 0;
		// Both attribute arrays get attributeCnt slots of 4 bytes each. Because the count comes
		// from the caller, useAttribute and attribute must each hold at least that many elements
		// or the loop throws.
		size = sizeof(uint) * (int)persistent.attributeCnt;
		persistent.pUseAttribute = Marshal.AllocHGlobal(size);
		persistent.pAttribute = Marshal.AllocHGlobal(size);
		point = new System.IntPtr( ((System.IntPtr)persistent.pUseAttribute).ToInt32() );
		point2 = new System.IntPtr( ((System.IntPtr)persistent.pAttribute).ToInt32() );

		// Each flag goes into pUseAttribute as the uint 0 or 1, and each attribute value goes into
		// pAttribute at successive 4-byte offsets.
		for (int i = 0; i < (int)persistent.attributeCnt; i++)
		{
			data = 0;
			if (pSrc.useAttribute[i] == true)
			{
				data = 1;
			}
			Marshal.StructureToPtr(data, point, false);
			point = new System.IntPtr(point.ToInt32() + 1);
			Marshal.StructureToPtr(pSrc.attribute[i], point2, false);
			point2 = new System.IntPtr(point2.ToInt32() + 4);
		}

		// 自由に設定できるバッファ    
		if (pSrc.useAppBuf==false)
		{
			persistent.useAppBuf = 0;
			persistent.appBufSize = 0;
		}
		else
		{
			persistent.useAppBuf = 1;
			persistent.appBufSize = pSrc.appBufSize;

			if (persistent.appBufSize > 0)
			{
				persistent.pAppBuf = Marshal.AllocHGlobal((int)persistent.appBufSize);
				// Copies appBufSize bytes from appBuf, so appBuf must hold at least that many
				// bytes.
				Marshal.Copy(pSrc.appBuf, 0, persistent.pAppBuf, (int)persistent.appBufSize);
			}
		}

		// 開PI・終Iの日時   
		if (pSrc.useStart==false)
		{
			persistent.useStart = 0;
		}
		else
		{
			persistent.useStart = 1;
			persistent.pStart = Marshal.AllocHGlobal(size2);
			Marshal.StructureToPtr(pSrc.start, persistent.pStart, false);
		}
		if (pSrc.useEnd==false)
		{
			persistent.useEnd = 0;
		}
		else
		{
			persistent.useEnd = 1;
			persistent.pEnd = Marshal.AllocHGlobal(size2);
			Marshal.StructureToPtr(pSrc.end, persistent.pEnd, false);
		}
		persistent.sessionCount = pSrc.sessionCount;
		persistent.participationCount = pSrc.participationCount;

		// 公開データ 
		persistent.gatheringId = pSrc.gatheringId;
		// The description uses the same 256-char block with an appended NUL and a capped copy as
		// the password does, but it is allocated only when useDescription is set.
		if (pSrc.useDescription==false)
		{
			persistent.useDescription = 0;
		}
		else
		{
			persistent.useDescription = 1;

			// ギャザリング説明   
			size = sizeof(char) * 256;
			persistent.pDescription = Marshal.AllocHGlobal(size);
			char[] str2 = (pSrc.description + "\0").ToCharArray();
			copySize = str2.Length;
			if (copySize > 256)
			{
				copySize = 256;
			}
			Marshal.Copy(str2, 0, persistent.pDescription, copySize);
		}
		persistent.ownerPrincipalId = pSrc.ownerPrincipalId;
		persistent.hostPrincipalId = pSrc.hostPrincipalId;
		persistent.minParticipants = pSrc.minParticipants;
		persistent.maxParticipants = pSrc.maxParticipants;
		persistent.flag = pSrc.flag;

		// WUNP_MATCHMAKEPERSISTENT_INTのメモリサイズ
		size = Marshal.SizeOf(persistent);
		pDst = Marshal.AllocHGlobal(size);
		Marshal.StructureToPtr(persistent, pDst, false);
	}
	/// <summary>
	/// Writes a WUNP_MATCHMAKEPERSISTENT_INT at pDst whose pointer fields all refer to newly
	/// allocated blocks, so native code can fill one search result entry in place. pDst must
	/// already point at room for one such struct. The password, description and app buffer blocks
	/// are zero-filled, while the attribute and date blocks are left as allocated.
	/// </summary>
	private static void Matchmake_MakePersistent(ref System.IntPtr pDst)
	{
		int size;
		int size2;
		int size3;
		int size4;
		int size5;
		// The text blocks are 256 chars, the same size Matchmake_ExchangePersistentInt uses for
		// the password and description.
		size = sizeof(char) * 256;
		char[] clear = new char[256];
		for (int i = 0; i < 256; i++)
		{
			clear[i] = '\0';
		}

		// 参加条件   
		// マッチメイクアトリビュート
		size2 = sizeof(uint) * 6;

		// 自由に設定できるバッファ    
		size3 = sizeof(byte) * WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE;
		// The app buffer holds WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE bytes, all set
		// to zero before the copy.
		byte[] clearByte = new byte[WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE];
		for (int i = 0; i < WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE; i++)
		{
			clearByte[i] = 0;
		}
		// 開PI・終Iの日時   
		size4 = Marshal.SizeOf(typeof(WUNP_DATETIME));

		// 公開データ    
		size5 = sizeof(char) * 256;
		char[] clear2 = new char[256];
		for (int i = 0; i < 256; i++)
		{
			clear2[i] = '\0';
		}

		WUNP_MATCHMAKEPERSISTENT_INT persistent;
		persistent = new WUNP_MATCHMAKEPERSISTENT_INT();

		// 参加条件   
		// パスワード
		persistent.pPassword = Marshal.AllocHGlobal(size);
		Marshal.Copy(clear, 0, persistent.pPassword, 256);
		// マッチメイクアトリビュート
		persistent.pUseAttribute = Marshal.AllocHGlobal(size2);
		// Both attribute blocks hold six uint values. This fixed count, set in size2 above,
		// differs from the caller-given count in Matchmake_ExchangePersistentInt.
		persistent.pAttribute = Marshal.AllocHGlobal(size2);
		// 自由に設定できるバッファ    
		persistent.pAppBuf = Marshal.AllocHGlobal(size3);
		Marshal.Copy(clearByte, 0, persistent.pAppBuf, WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE);
		// 開PI・終Iの日時   
		persistent.pStart = Marshal.AllocHGlobal(size4);
		persistent.pEnd = Marshal.AllocHGlobal(size4);
		// 公開データ    
		// ギャザリング説明   
		persistent.pDescription = Marshal.AllocHGlobal(size5);
		Marshal.Copy(clear2, 0, persistent.pDescription, 256);

		// fDeleteOld is false because pDst is a slot inside the entry array from
		// Matchmake_MakePersistentResult, and that slot holds no earlier struct.
		Marshal.StructureToPtr(persistent, pDst, false);
	}
//-------------------------------
	public static bool Matchmake_CreatePersistentGathering(
		ref WUNP_MATCHMAKEPERSISTENT pPersistentParam,		// [in]    wunp	
		ref uint pGatheringId,			// [out]   ギャザリング番号
		string pStrMsg,				// [in]    メッセージ			
		ref uint pNetErrCode,			// [out]   ネットエラーコード	
		ref int pReturnCode				// [out]   リターンコード		
		)
	{
		// Converts the parameters, makes the native create call, and then frees every block that
		// Matchmake_ExchangePersistentInt allocated. The same use flags on pPersistentParam that
		// chose which optional blocks to allocate now choose which ones to free.
		System.IntPtr pPointer;
		pPointer = new System.IntPtr();
		Matchmake_ExchangePersistentInt(ref pPointer, ref pPersistentParam);

		// メッセージ
		int buffsize;
		char[] buff;
		buffsize = sizeof(char) * 256;
		// The message gets its own 256-char block, with a NUL appended and the copy capped at 256
		// chars. It is freed as soon as the call returns.
		System.IntPtr pMsgPointer = Marshal.AllocHGlobal(buffsize);

		buff = (pStrMsg + "\0").ToCharArray();
		Marshal.Copy(buff, 0, pMsgPointer, Math.Min(buff.Length, 256));


		bool ret = Matchmake_CreatePersistentGatheringInt(
			pPointer , 
			ref pGatheringId , 
			pMsgPointer ,  
			ref pNetErrCode ,            
			ref pReturnCode
			); 

		Marshal.FreeHGlobal(pMsgPointer);

		WUNP_MATCHMAKEPERSISTENT_INT persistent;
		persistent = new WUNP_MATCHMAKEPERSISTENT_INT();
		// Reading the struct back recovers the sub-block pointers, so they can still be freed
		// after the struct block itself is released on the next line.
		persistent = (WUNP_MATCHMAKEPERSISTENT_INT)Marshal.PtrToStructure(pPointer, typeof(WUNP_MATCHMAKEPERSISTENT_INT));
		Marshal.FreeHGlobal(pPointer);

		if (pPersistentParam.useDescription==true)
			Marshal.FreeHGlobal(persistent.pDescription);
		if (pPersistentParam.useEnd==true)
			Marshal.FreeHGlobal(persistent.pEnd);
		if (pPersistentParam.useStart==true)
			Marshal.FreeHGlobal(persistent.pStart);
		if (pPersistentParam.useAppBuf==true)
		{
			// appBufSize is checked again because pAppBuf was allocated only for a positive size.
			if (persistent.appBufSize > 0)
				Marshal.FreeHGlobal(persistent.pAppBuf);
		}
		// The password block and both attribute blocks are allocated in every case, so they are
		// freed without any condition.
		Marshal.FreeHGlobal(persistent.pAttribute);
		Marshal.FreeHGlobal(persistent.pUseAttribute);
		Marshal.FreeHGlobal(persistent.pPassword);
		return ret;
	}
//-------------------------------
	public static bool Matchmake_CreatePersistentGatheringAsync(
		ref WUNP_MATCHMAKEPERSISTENT pPersistentParam,		// [in]    wunp	
		string pStrMsg,			// [in]    メッセージ			
		ref uint asyncId				// [out]   非同期結果取得用ID
		)
	{
		System.IntPtr pPointer;
		pPointer = new System.IntPtr();
		Matchmake_ExchangePersistentInt(ref pPointer, ref pPersistentParam);

		// メッセージ
		int buffsize;
		char[] buff;
		buffsize = sizeof(char) * 256;
		System.IntPtr pMsgPointer = Marshal.AllocHGlobal(buffsize);

		buff = (pStrMsg + "\0").ToCharArray();
		Marshal.Copy(buff, 0, pMsgPointer, Math.Min(buff.Length, 256));

		// The id is stored in asyncId before the call, so the caller holds it even when the call
		// returns false.
		asyncId = PublishAsyncId();

		bool ret = Matchmake_CreatePersistentGatheringAsyncInt(
			pPointer , 
			pMsgPointer ,
			asyncId
			); 

		Marshal.FreeHGlobal(pMsgPointer);

		WUNP_MATCHMAKEPERSISTENT_INT persistent;
		persistent = new WUNP_MATCHMAKEPERSISTENT_INT();
		persistent = (WUNP_MATCHMAKEPERSISTENT_INT)Marshal.PtrToStructure(pPointer, typeof(WUNP_MATCHMAKEPERSISTENT_INT));
		Marshal.FreeHGlobal(pPointer);

		if (pPersistentParam.useDescription==true)
			Marshal.FreeHGlobal(persistent.pDescription);
		if (pPersistentParam.useEnd==true)
			Marshal.FreeHGlobal(persistent.pEnd);
		if (pPersistentParam.useStart==true)
			Marshal.FreeHGlobal(persistent.pStart);
		if (pPersistentParam.useAppBuf==true)
		{
			if (persistent.appBufSize > 0)
				Marshal.FreeHGlobal(persistent.pAppBuf);
		}
		Marshal.FreeHGlobal(persistent.pAttribute);
		Marshal.FreeHGlobal(persistent.pUseAttribute);
		Marshal.FreeHGlobal(persistent.pPassword);
		return ret;
	}
//-------------------------------
	public static bool Matchmake_UpdatePersistentGathering(
		ref WUNP_MATCHMAKEPERSISTENT pPersistentParam,	// [in]   パラメータ
		ref uint pNetErrCode,				// [out]  ネットエラーコード	
		ref int pReturnCode					// [out]  リターンコード		
		)
	{
		System.IntPtr pPointer;
		pPointer = new System.IntPtr();
		// Follows the same convert, call, read back and free sequence as the create wrapper,
		// without a message block.
		Matchmake_ExchangePersistentInt(ref pPointer, ref pPersistentParam);
		bool ret = Matchmake_UpdatePersistentGatheringInt(
			pPointer , 
			ref pNetErrCode ,            
			ref pReturnCode
			); 

		WUNP_MATCHMAKEPERSISTENT_INT persistent;
		persistent = new WUNP_MATCHMAKEPERSISTENT_INT();
		persistent = (WUNP_MATCHMAKEPERSISTENT_INT)Marshal.PtrToStructure(pPointer, typeof(WUNP_MATCHMAKEPERSISTENT_INT));
		Marshal.FreeHGlobal(pPointer);

		if (pPersistentParam.useDescription==true)
			Marshal.FreeHGlobal(persistent.pDescription);
		if (pPersistentParam.useEnd==true)
			Marshal.FreeHGlobal(persistent.pEnd);
		if (pPersistentParam.useStart==true)
			Marshal.FreeHGlobal(persistent.pStart);
		if (pPersistentParam.useAppBuf==true)
		{
			if (persistent.appBufSize > 0)
				Marshal.FreeHGlobal(persistent.pAppBuf);
		}
		Marshal.FreeHGlobal(persistent.pAttribute);
		Marshal.FreeHGlobal(persistent.pUseAttribute);
		Marshal.FreeHGlobal(persistent.pPassword);
		return ret;
	}
//-------------------------------
	public static bool Matchmake_UpdatePersistentGatheringAsync(
		ref WUNP_MATCHMAKEPERSISTENT pPersistentParam,	// [in]    パラメータ
		ref uint asyncId					// [out]   非同期結果取得用ID
		)
	{
		System.IntPtr pPointer;
		pPointer = new System.IntPtr();
		Matchmake_ExchangePersistentInt(ref pPointer, ref pPersistentParam);

		// As with create, the id is handed out before the update request is issued.
		asyncId = PublishAsyncId();
		bool ret = Matchmake_UpdatePersistentGatheringAsyncInt(
			pPointer ,
			asyncId
			); 

		WUNP_MATCHMAKEPERSISTENT_INT persistent;
		persistent = new WUNP_MATCHMAKEPERSISTENT_INT();
		persistent = (WUNP_MATCHMAKEPERSISTENT_INT)Marshal.PtrToStructure(pPointer, typeof(WUNP_MATCHMAKEPERSISTENT_INT));
		Marshal.FreeHGlobal(pPointer);

		if (pPersistentParam.useDescription==true)
			Marshal.FreeHGlobal(persistent.pDescription);
		if (pPersistentParam.useEnd==true)
			Marshal.FreeHGlobal(persistent.pEnd);
		if (pPersistentParam.useStart==true)
			Marshal.FreeHGlobal(persistent.pStart);
		if (pPersistentParam.useAppBuf==true)
		{
			if (persistent.appBufSize > 0)
				Marshal.FreeHGlobal(persistent.pAppBuf);
		}
		Marshal.FreeHGlobal(persistent.pAttribute);
		Marshal.FreeHGlobal(persistent.pUseAttribute);
		Marshal.FreeHGlobal(persistent.pPassword);
		return ret;
	}
//-------------------------------
	public static void Matchmake_ExchangePersistentResult(
		ref WUNP_MATCHMAKEPERSISTENTRESULT pDst ,
		System.IntPtr pSrc
		)
	{
		// Result entries lie back to back, each Marshal.SizeOf(WUNP_MATCHMAKEPERSISTENT_INT) bytes
		// long, so the walk below steps by that size.
		int size = Marshal.SizeOf(typeof(WUNP_MATCHMAKEPERSISTENT_INT));

		WUNP_MATCHMAKEPERSISTENTRESULT_INT persistent;
		persistent = new WUNP_MATCHMAKEPERSISTENTRESULT_INT();
		persistent = (WUNP_MATCHMAKEPERSISTENTRESULT_INT)Marshal.PtrToStructure( pSrc, typeof(WUNP_MATCHMAKEPERSISTENTRESULT_INT) );

		pDst.count = persistent.count;
		// When count is zero, pDst.result is left as it was rather than replaced with an empty
		// array.
		if (pDst.count > 0)
		{
			pDst.result = new WUNP_MATCHMAKEPERSISTENT[pDst.count];
			System.IntPtr pPointer;
			pPointer = persistent.pResult;

			for (int i = 0; i < (int)pDst.count; i++ )
			{
				// Matchmake_ExchangePersistent converts the single entry at pPointer into the
				// managed element.
				Matchmake_ExchangePersistent(ref pDst.result[i] , pPointer);
				pPointer = new System.IntPtr(pPointer.ToInt32() + size);
			}
		}
	}
//-------------------------------
	private static void Matchmake_MakePersistentResult(
		ref System.IntPtr pDst , 
		int count
		)
	{
		// Allocates an array of count entries, gives each entry its own sub-blocks through
		// Matchmake_MakePersistent, and then wraps the array pointer in a
		// WUNP_MATCHMAKEPERSISTENTRESULT_INT block returned through pDst. For count 3 and an entry
		// size S, the array is 3*S bytes and the entries start at offsets 0, S and 2*S.
		int size;

		// マッチメイクパラメータ
		WUNP_MATCHMAKEPERSISTENTRESULT_INT persistent;
		persistent = new WUNP_MATCHMAKEPERSISTENTRESULT_INT();
		size = Marshal.SizeOf(typeof(WUNP_MATCHMAKEPERSISTENT_INT));
		size = size * count;
		persistent.pResult = Marshal.AllocHGlobal(size);
		System.IntPtr point;
		point = new System.IntPtr( ((System.IntPtr)persistent.pResult).ToInt32() );
		// size is reset from the whole array length to one entry, to serve as the step.
		size = Marshal.SizeOf(typeof(WUNP_MATCHMAKEPERSISTENT_INT));
		for (int i = 0 ; i < count ; i++)
		{
			Matchmake_MakePersistent(ref point);
			point = new System.IntPtr(point.ToInt32() + size);
		}


		size = Marshal.SizeOf(typeof(WUNP_MATCHMAKEPERSISTENTRESULT_INT));
		pDst = Marshal.AllocHGlobal(size);
		Marshal.StructureToPtr(persistent, pDst , false);
	}
//-------------------------------
	public static bool Matchmake_FindOfficialPersistentGathering(
		bool isAvailableOnly ,						// [in]    マッチした条件を
		ref WUNP_MATCHMAKERESULTRANGE pRange,		// [in]    検索範囲
		ref WUNP_MATCHMAKEPERSISTENTRESULT pResult,	// [out]   匹K結果
		ref uint pNetErrCode,						// [out]   ネットエラーコード	
		ref int pReturnCode							// [out]   リターンコード		
	)
	{
		bool ret;
		uint isAvailableOnlyInt = 0;
		// The flag is passed to native code as the uint 0 or 1.
		if (isAvailableOnly) isAvailableOnlyInt = 1;

		// 取得結果の格納先メモリ
		System.IntPtr pPointer;
		pPointer = new System.IntPtr();
		// pRange.size decides how many empty entries are prepared. The release loop below reads
		// pRange.size again, so the two counts agree.
		Matchmake_MakePersistentResult( ref pPointer , (int) pRange.size );

		// 取得範囲
		int size;
		size = Marshal.SizeOf(typeof(WUNP_MATCHMAKERESULTRANGE));
		System.IntPtr pRangePointer = Marshal.AllocHGlobal(size);
		Marshal.StructureToPtr(pRange, pRangePointer, false);


		// 取得呼び出し
		ret = Matchmake_FindOfficialPersistentGatheringInt(
			isAvailableOnlyInt , 
			pRangePointer ,
			pPointer , 
			ref pNetErrCode ,            
			ref pReturnCode
			);

		// 取得範囲メモリの解放
		Marshal.FreeHGlobal( pRangePointer);

		// 取得結果のクラスへの変換
		if (ret)
		{
			// Conversion happens only on success. On failure pResult keeps whatever it held
			// before.
			Matchmake_ExchangePersistentResult( ref pResult , pPointer);
		}

		WUNP_MATCHMAKEPERSISTENTRESULT_INT persistent;
		persistent = new WUNP_MATCHMAKEPERSISTENTRESULT_INT();
		// The wrapper is read back to reach the entry array pointer that
		// Matchmake_MakePersistentResult stored in it.
		persistent = (WUNP_MATCHMAKEPERSISTENTRESULT_INT)Marshal.PtrToStructure( pPointer , typeof(WUNP_MATCHMAKEPERSISTENTRESULT_INT) );
		int size2;
		size2 = Marshal.SizeOf(typeof(WUNP_MATCHMAKEPERSISTENT_INT));

		// 結果を格納したメモリ領域の破棄
		System.IntPtr point;
		point = new System.IntPtr( ((System.IntPtr)persistent.pResult).ToInt32() );
		// Every prepared entry is released whatever ret is, because Matchmake_MakePersistent
		// allocated all seven sub-blocks for each entry. The counter runs downward but only counts
		// iterations, while point moves forward from the first entry.
		for (int i = ((int) pRange.size)-1; 0 <= i; i--)
		{
			WUNP_MATCHMAKEPERSISTENT_INT persistent2;
			persistent2 = new WUNP_MATCHMAKEPERSISTENT_INT();
			persistent2 = (WUNP_MATCHMAKEPERSISTENT_INT)Marshal.PtrToStructure( point , typeof(WUNP_MATCHMAKEPERSISTENT_INT) );

			Marshal.FreeHGlobal(persistent2.pDescription);
			Marshal.FreeHGlobal(persistent2.pEnd);
			Marshal.FreeHGlobal(persistent2.pStart);
			Marshal.FreeHGlobal(persistent2.pAppBuf);
			Marshal.FreeHGlobal(persistent2.pAttribute);
			Marshal.FreeHGlobal(persistent2.pUseAttribute);
			Marshal.FreeHGlobal(persistent2.pPassword);

			point = new System.IntPtr(point.ToInt32() + size2);
		}
		Marshal.FreeHGlobal( pPointer );
		return ret;
	}
//-------------------------------
	public static bool Matchmake_FindOfficialPersistentGatheringAsync(
		bool isAvailableOnly , 						// [in]    マッチした条件を    
		ref WUNP_MATCHMAKERESULTRANGE pRange,		// [in]    検索範囲	
		ref uint asyncId							// [out]   非同期結果取得用ID
		)
	{
		uint isAvailableOnlyInt = 0;
		// The flag is passed as the uint 0 or 1, as in the synchronous search.
		if (isAvailableOnly) isAvailableOnlyInt = 1;

		// 取得範囲
		int size;
		size = Marshal.SizeOf(typeof(WUNP_MATCHMAKERESULTRANGE));
		System.IntPtr pRangePointer = Marshal.AllocHGlobal(size);
		Marshal.StructureToPtr(pRange, pRangePointer, false);

		// The id is issued before the search request, so the caller can match the result to it
		// later.
		asyncId = PublishAsyncId();
		return Matchmake_FindOfficialPersistentGatheringAsyncInt(
			isAvailableOnlyInt , 
			pRangePointer ,
			asyncId
			);
	}
//-------------------------------
	public static bool Matchmake_FindPersistentGatheringByGatheringId(
		ref uint[] pGatheringIdList,	// [in]    ギャザリング配列
		uint gatheringIdListCnt,	// [in]    数
		ref WUNP_MATCHMAKEPERSISTENTRESULT pResult,	// [out]   匹K結果
		ref uint pNetErrCode,		// [out]   ネットエラーコード	
		ref int pReturnCode			// [out]   リターンコード		
	)
	{
		System.IntPtr pGatheringIdPointer;
		// The ids are copied into a packed uint array of gatheringIdListCnt elements, so
		// pGatheringIdList must hold at least that many.
		pGatheringIdPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(uint)) * (int)gatheringIdListCnt);
		System.IntPtr pPointer = new System.IntPtr(pGatheringIdPointer.ToInt32());
		for (int i = 0; i < (int)gatheringIdListCnt; i++ )
		{
			Marshal.StructureToPtr(pGatheringIdList[i], pPointer, false);
			pPointer = new System.IntPtr(pPointer.ToInt32() + sizeof(uint));
		}

		// 取得結果の格納先メモリ
		System.IntPtr pResultPointer;
		pResultPointer = new System.IntPtr();
		// One empty result entry is prepared for each requested id, and the release loop below
		// walks the same count.
		Matchmake_MakePersistentResult( ref pResultPointer , (int) gatheringIdListCnt);



		bool ret;
		// 取得呼び出し
		ret = Matchmake_FindPersistentGatheringByGatheringIdInt(
			pGatheringIdPointer , 
			gatheringIdListCnt ,
			pResultPointer , 
			ref pNetErrCode ,            
			ref pReturnCode
			);
		// 取得結果のクラスへの変換
		if (ret)
		{
			// Converted only on success, as in the official search.
			Matchmake_ExchangePersistentResult( ref pResult , pResultPointer);
		}

		// 結果を格納したメモリ領域の破棄
		WUNP_MATCHMAKEPERSISTENTRESULT_INT persistent;
		persistent = new WUNP_MATCHMAKEPERSISTENTRESULT_INT();
		persistent = (WUNP_MATCHMAKEPERSISTENTRESULT_INT)Marshal.PtrToStructure( pResultPointer , typeof(WUNP_MATCHMAKEPERSISTENTRESULT_INT) );
		int size2;
		size2 = Marshal.SizeOf(typeof(WUNP_MATCHMAKEPERSISTENT_INT));

		pPointer = new System.IntPtr(((System.IntPtr)persistent.pResult).ToInt32());
		// Counts down over the same number of entries that were prepared, while pPointer, now
		// reused for the result array, steps forward.
		for (int i = ((int)gatheringIdListCnt) - 1; 0 <= i; i--)
		{
			WUNP_MATCHMAKEPERSISTENT_INT persistent2;
			persistent2 = new WUNP_MATCHMAKEPERSISTENT_INT();
			persistent2 = (WUNP_MATCHMAKEPERSISTENT_INT)Marshal.PtrToStructure( pPointer , typeof(WUNP_MATCHMAKEPERSISTENT_INT) );

			Marshal.FreeHGlobal(persistent2.pDescription);
			Marshal.FreeHGlobal(persistent2.pEnd);
			Marshal.FreeHGlobal(persistent2.pStart);
			Marshal.FreeHGlobal(persistent2.pAppBuf);
			Marshal.FreeHGlobal(persistent2.pAttribute);
			Marshal.FreeHGlobal(persistent2.pUseAttribute);
			Marshal.FreeHGlobal(persistent2.pPassword);

			pPointer = new System.IntPtr(pPointer.ToInt32() + size2);
		}
		Marshal.FreeHGlobal( pResultPointer );
		// The id array is freed last, after all the result memory.
		Marshal.FreeHGlobal( pGatheringIdPointer );
		return ret;
	}
//-------------------------------
	public static bool Matchmake_FindPersistentGatheringByGatheringIdAsync(
		ref uint[] pGatheringIdList,	// [in]    ギャザリング配列
		uint gatheringIdListCnt,	// [in]    数
		ref uint asyncId			// [out]   非同期結果取得用ID
		)
	{
		System.IntPtr pGatheringIdPointer;
		// The id list is packed the same way as in the synchronous lookup and freed once the call
		// returns.
		pGatheringIdPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(uint)) * (int)gatheringIdListCnt);
		System.IntPtr pPointer = new System.IntPtr(pGatheringIdPointer.ToInt32());
		for (int i = 0; i < (int)gatheringIdListCnt; i++)
		{
			Marshal.StructureToPtr(pGatheringIdList[i], pPointer, false);
			pPointer = new System.IntPtr(pPointer.ToInt32() + sizeof(uint));
		}

		bool ret;

		// The id is handed out before the lookup request.
		asyncId = PublishAsyncId();
		// 取得呼び出し
		ret = Matchmake_FindPersistentGatheringByGatheringIdAsyncInt(
			pGatheringIdPointer , 
			gatheringIdListCnt ,
			asyncId
			);

		Marshal.FreeHGlobal( pGatheringIdPointer );
		return ret;
	}
//-------------------------------
	public static bool Matchmake_FindPersistentGatheringByParticipant(
		uint principalId , 							// [in]    参加PQ
		ref WUNP_MATCHMAKERESULTRANGE pRange,		// [in]    検索範囲
		ref WUNP_MATCHMAKEPERSISTENTRESULT pResult,	// [out]   匹K結果
		ref uint pNetErrCode,						// [out]   ネットエラーコード	
		ref int pReturnCode							// [out]   リターンコード		
	)
	{
		bool ret;
		// 取得範囲
		int size;
		size = Marshal.SizeOf(typeof(WUNP_MATCHMAKERESULTRANGE));
		System.IntPtr pRangePointer = Marshal.AllocHGlobal(size);
		Marshal.StructureToPtr(pRange, pRangePointer, false);

		// 取得結果の格納先メモリ
		System.IntPtr pPointer;
		pPointer = new System.IntPtr();
		// One empty entry is prepared per pRange.size, matching the count of the release loop
		// below.
		Matchmake_MakePersistentResult( ref pPointer , (int) pRange.size );


		// 取得呼び出し
		ret = Matchmake_FindPersistentGatheringByParticipantInt(
			principalId , 
			pRangePointer ,
			pPointer , 
			ref pNetErrCode ,            
			ref pReturnCode
			);
		// 取得結果のクラスへの変換
		if (ret)
		{
			// Converted only when the native search reports success.
			Matchmake_ExchangePersistentResult( ref pResult , pPointer);
		}

		// 結果を格納したメモリ領域の破棄
		WUNP_MATCHMAKEPERSISTENTRESULT_INT persistent;
		persistent = new WUNP_MATCHMAKEPERSISTENTRESULT_INT();
		persistent = (WUNP_MATCHMAKEPERSISTENTRESULT_INT)Marshal.PtrToStructure(pPointer, typeof(WUNP_MATCHMAKEPERSISTENTRESULT_INT));
		int size2;
		size2 = Marshal.SizeOf(typeof(WUNP_MATCHMAKEPERSISTENT_INT));

		System.IntPtr point;
		point = new System.IntPtr(((System.IntPtr)persistent.pResult).ToInt32());
		// Counts down over pRange.size entries while point moves forward, freeing each entry's
		// seven sub-blocks.
		for (int i = ((int)pRange.size)-1; 0 <= i; i--)
		{
			WUNP_MATCHMAKEPERSISTENT_INT persistent2;
			persistent2 = new WUNP_MATCHMAKEPERSISTENT_INT();
			persistent2 = (WUNP_MATCHMAKEPERSISTENT_INT)Marshal.PtrToStructure(point, typeof(WUNP_MATCHMAKEPERSISTENT_INT));

			Marshal.FreeHGlobal(persistent2.pDescription);
			Marshal.FreeHGlobal(persistent2.pEnd);
			Marshal.FreeHGlobal(persistent2.pStart);
			Marshal.FreeHGlobal(persistent2.pAppBuf);
			Marshal.FreeHGlobal(persistent2.pAttribute);
			Marshal.FreeHGlobal(persistent2.pUseAttribute);
			Marshal.FreeHGlobal(persistent2.pPassword);

			point = new System.IntPtr(point.ToInt32() + size2);
		}
		// Here the range block is freed after the result memory, while the official search frees
		// it right after its call.
		Marshal.FreeHGlobal( pPointer );

		// 取得範囲メモリの解放
		Marshal.FreeHGlobal( pRangePointer);
		return ret;
	}
//-------------------------------
	public static bool Matchmake_FindPersistentGatheringByParticipantAsync(
		uint principalId , 						// [in]    参加PQ
		ref WUNP_MATCHMAKERESULTRANGE pRange,	// [in]    検索範囲	
		ref uint asyncId						// [out]   非同期結果取得用ID
		)
	{
		bool ret;

		// 取得範囲
		int size;
		size = Marshal.SizeOf(typeof(WUNP_MATCHMAKERESULTRANGE));
		System.IntPtr pRangePointer = Marshal.AllocHGlobal(size);
		Marshal.StructureToPtr(pRange, pRangePointer, false);

		// The id is handed out before the search request, and the range block is freed once the
		// call returns.
		asyncId = PublishAsyncId();
		// 取得呼び出し
		ret = Matchmake_FindPersistentGatheringByParticipantAsyncInt(
			principalId , 
			pRangePointer ,
			asyncId
			);

		// 取得範囲メモリの解放
		Marshal.FreeHGlobal( pRangePointer);
		return ret;
	}
//-------------------------------
	public static bool Matchmake_JoinPersistentGathering(
		uint gatheringId ,			// [in]    参加させたい永続的ギャザリングの識別子
		string pStrMsg ,			// [in]    メッセージ
		string pStrPass ,			// [in]    パスワード
		ref uint pNetErrCode ,		// [out]   ネットエラーコード	
		ref int pReturnCode			// [out]   リターンコード		
		)
	{
		// メッセージ
		int buffsize;
		// The message and password each get a 256-char block with a NUL appended and the copy
		// capped at 256 chars, and buffsize serves both. A null string becomes a lone NUL.
		char[] buff;
		buffsize = sizeof(char) * 256;
		System.IntPtr pMsgPointer = Marshal.AllocHGlobal(buffsize);

		buff = (pStrMsg + "\0").ToCharArray();
		Marshal.Copy(buff, 0, pMsgPointer, Math.Min(buff.Length, 256));

		// パスワード
		System.IntPtr pPassPointer = Marshal.AllocHGlobal(buffsize);

		buff = (pStrPass + "\0").ToCharArray();
		Marshal.Copy(buff, 0, pPassPointer, Math.Min(buff.Length, 256));

		bool ret = Matchmake_JoinPersistentGatheringInt(	
			gatheringId ,
			pMsgPointer ,
			pPassPointer ,
			ref pNetErrCode ,            
			ref pReturnCode           
			);

		// Both blocks are freed once the native join returns, whatever its result.
		Marshal.FreeHGlobal(pPassPointer);
		Marshal.FreeHGlobal(pMsgPointer);

		return ret;
	}
}
