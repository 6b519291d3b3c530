/*
 * Converts managed data-store post parameters into unmanaged memory, calls the native-side
 * counterparts ending in "Int", and then frees what it allocated. Login, unique-ID and logout
 * requests, plus the asynchronous meta post, first take a fresh id from PublishAsyncId, which
 * advances the shared static counter m_AsyncId, and return that id to the caller through asyncId.
 * The three post methods build the same tree of AllocHGlobal blocks: name, two permission structs
 * with their recipient-id arrays, tags, rating inits, meta bytes and persistence. Each ends by
 * writing a top-level parameter struct that points at those blocks. Everything is released after
 * the native call returns, and the synchronous versions copy the data id back only when the call
 * reports success.
 */
using System;
using System.Runtime.InteropServices;

using UnityEngine;

public partial class WiiUNexPlugin : MonoBehaviour
{
  /// <summary>
  /// Increments the shared counter and hands out the new value, so each asynchronous request gets
  /// its own id, which the caller can match to its later result.
  /// </summary>
  private static uint PublishAsyncId()
  {
    ++m_AsyncId;
    // 値が上限に達したら初期化する
    if(m_AsyncId >= System.UInt32.MaxValue)
    {
      m_AsyncId = 1;
    }
    WUNP_LOG( string.Format( "Publish AsyncId:{0}", m_AsyncId ) );
    return m_AsyncId;
  }

  /// <summary>
  /// The id is published and written to asyncId before the native call, so the caller holds an id
  /// even when the call returns false.
  /// </summary>
  public static bool NGSLoginAsync(WUNP_NGSINFO info, ref uint pNetErrCode, ref int pReturnCode, ref uint asyncId)
  {
    asyncId = PublishAsyncId();
    return NGSLoginAsyncInt(info, ref pNetErrCode, ref pReturnCode, asyncId);
  }

  public static bool GetNexUniqueIDAsync(ref uint asyncId)
  {
    asyncId = PublishAsyncId();
    return GetNexUniqueIDAsyncInt(asyncId);
  }

  /// <summary>
  /// Same pattern as login: the new id goes out through asyncId first, and then the error and
  /// return codes are passed by ref to the native call.
  /// </summary>
  public static bool NGSLogoutAsync(ref uint pNetErrCode, ref int pReturnCode, ref uint asyncId)
  {
    asyncId = PublishAsyncId();
    return NGSLogoutAsyncInt(ref pNetErrCode, ref pReturnCode, asyncId);
  }

  /// <summary>
  /// Writes the message to the standard console output, one message per line.
  /// </summary>
  static private void WUNP_LOG(string str)
  {
    Console.WriteLine(str);
  }

	/// <summary>
	/// Synchronous post of metadata only: marshals every part of pUpParam, calls
	/// DataStore_PostMetaInt, and on success replaces pDataID with the value written to the
	/// unmanaged 8-byte block.
	/// </summary>
	public static bool DataStore_PostMeta(
		ref WUNP_DATASTOREPOSTPARAM pUpParam,
		ref UInt64 pDataID,
		ref uint pNetErrCode, ref int pReturnCode)
	{
		// 引数用構造体に変換する
		WUNP_DATASTOREPOSTPARAM_INT upParam = new WUNP_DATASTOREPOSTPARAM_INT();
		// A meta-only post sends a size of 0, while DataStore_PostObject copies the caller's size
		// here.
		upParam.size = 0;
		// pName
		string name = pUpParam.name + "\0";	// char 配列プラス文字列終端コード
		// The name is cut to 64 UTF-16 chars, which is 128 bytes; "abc" becomes "abc\0", 4 chars,
		// so nameByte is 8 and 4 chars are copied.
		if(name.Length > 64)
		{
			name = name.Remove(64);
		}
		int nameByte = sizeof(Char) * name.Length;
		upParam.pName = Marshal.AllocHGlobal(nameByte);
		Char[] name2 = name.ToCharArray(0, name.Length);
		Marshal.Copy(name2, 0, upParam.pName, name2.Length);
		upParam.dataType = pUpParam.dataType;
		upParam.period = pUpParam.period;
		// AccessPermission
		WUNP_DATASTOREPERMISSION_INT accessPermission = new WUNP_DATASTOREPERMISSION_INT();
		accessPermission.permission = pUpParam.accessPermission.permission;
		accessPermission.recipientIdCount = pUpParam.accessPermission.recipientIdCount;
		// A count of 0 leaves pRecipientIds as IntPtr.Zero; any other count gets its own block,
		// which is freed at the end only under the same condition.
		if(accessPermission.recipientIdCount > 0)
		{
			// Each recipient id takes a 4-byte slot, so 3 ids need 12 bytes, written at offsets 0,
			// 4 and 8; recipientIds must hold at least recipientIdCount elements.
			int accessPermissionRecipientIdsSize = 4 * (int)accessPermission.recipientIdCount;
			accessPermission.pRecipientIds = Marshal.AllocHGlobal(accessPermissionRecipientIdsSize);
			IntPtr accessPermissionRecipientIdsPtr = new IntPtr(accessPermission.pRecipientIds.ToInt32());
			for(int i = 0;i < (int)accessPermission.recipientIdCount;i++)
			{
				Marshal.StructureToPtr(pUpParam.accessPermission.recipientIds[i], accessPermissionRecipientIdsPtr, false);
				accessPermissionRecipientIdsPtr = new IntPtr(accessPermissionRecipientIdsPtr.ToInt32() + 4);
			}
		}
		else
		{
			accessPermission.pRecipientIds = System.IntPtr.Zero;
		}
		// The permission struct gets its own unmanaged block, and upParam keeps only the pointer
		// to it, so the recipient-id pointer must already be set before StructureToPtr copies the
		// struct.
		int accessPermissionSize = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
		upParam.pAccessPermission = Marshal.AllocHGlobal(accessPermissionSize);
		Marshal.StructureToPtr(accessPermission, upParam.pAccessPermission, false);
		// UpdatePermission
		WUNP_DATASTOREPERMISSION_INT updatePermission = new WUNP_DATASTOREPERMISSION_INT();
		updatePermission.permission = pUpParam.updatePermission.permission;
		updatePermission.recipientIdCount = pUpParam.updatePermission.recipientIdCount;
		if(updatePermission.recipientIdCount > 0)
		{
			int updatePermissionRecipientIdsSize = 4 * (int)updatePermission.recipientIdCount;
			updatePermission.pRecipientIds = Marshal.AllocHGlobal(updatePermissionRecipientIdsSize);
			IntPtr updatePermissionRecipientIdsPtr = new IntPtr(updatePermission.pRecipientIds.ToInt32());
			for(int i = 0;i < (int)updatePermission.recipientIdCount;i++)
			{
				Marshal.StructureToPtr(pUpParam.updatePermission.recipientIds[i], updatePermissionRecipientIdsPtr, false);
				updatePermissionRecipientIdsPtr = new IntPtr(updatePermissionRecipientIdsPtr.ToInt32() + 4);
			}
		}
		else
		{
			updatePermission.pRecipientIds = System.IntPtr.Zero;
		}
		// The size measured for the access permission is reused here, which matches because both
		// permission structs are WUNP_DATASTOREPERMISSION_INT.
		upParam.pUpdatePermission = Marshal.AllocHGlobal(accessPermissionSize);
		Marshal.StructureToPtr(updatePermission, upParam.pUpdatePermission, false);
		// その他プロパティ
		upParam.dataFlag = pUpParam.dataFlag;
		// tags
		int tagsSize = 48;
		upParam.tagsCount = pUpParam.tagsCount;
		// Tags are laid out as fixed 48-byte slots; 3 tags need 144 bytes, and the slot for tag i
		// starts at byte 48 * i.
		int tagsByteSize = tagsSize * (int)upParam.tagsCount;
		if( tagsByteSize > 0 )
		{
			upParam.pTags = Marshal.AllocHGlobal(tagsByteSize);
		}
		else
		{
			upParam.pTags = System.IntPtr.Zero;
		}
		// When there are no tags, the pointer is IntPtr.Zero and the loop body never runs, so
		// nothing is written through it.
		IntPtr tagsPtr = new IntPtr(upParam.pTags.ToInt32());
		for( ulong i = 0;i< upParam.tagsCount;++i)
		{
			// char 配列プラス文字列終端コード
			string tag = pUpParam.tags[i]+"\0";
			// Cutting the tag at 24 chars keeps it within one slot, because 24 chars at 2 bytes
			// each is 48 bytes; "ab" becomes "ab\0" and fills the first 6 bytes of its slot.
			if(tag.Length > 24)
			{
				tag = tag.Remove(24);
			}
			Char[] tag2 = tag.ToCharArray(0, tag.Length);
			Marshal.Copy(tag2, 0, tagsPtr, tag2.Length);
			tagsPtr = new IntPtr(tagsPtr.ToInt32() + tagsSize);
		}
		// ratingInit
		int ratingInitSize = Marshal.SizeOf(typeof(WUNP_DATASTORERATINGINIT));
		upParam.ratingInitCount = pUpParam.ratingInitCount;
		if( upParam.ratingInitCount > 0 )
		{
			// The rating inits are packed back to back, with a stride equal to the marshaled size
			// of WUNP_DATASTORERATINGINIT.
			upParam.pRatingInit = Marshal.AllocHGlobal(ratingInitSize * (int)upParam.ratingInitCount);
		}
		else
		{
			upParam.pRatingInit = System.IntPtr.Zero;
		}
		IntPtr ratingInitPtr = new IntPtr(upParam.pRatingInit.ToInt32());
		for( ulong i = 0;i< upParam.ratingInitCount;++i)
		{
			Marshal.StructureToPtr(pUpParam.ratingInit[i], ratingInitPtr, false);
			ratingInitPtr = new IntPtr(ratingInitPtr.ToInt32() + ratingInitSize);
		}

		// meta
		upParam.metaCount = pUpParam.metaCount;
		int metasize = (int)upParam.metaCount;
		// The meta bytes are copied as they are, one byte per count. When the count is 0 no block
		// is allocated, pMeta keeps its default value, and the matching free below is skipped.
		if( metasize > 0 )
		{
			upParam.pMeta = Marshal.AllocHGlobal(metasize);
			Marshal.Copy(pUpParam.meta, 0, upParam.pMeta, (int)upParam.metaCount);
		}

		// persistence
		int persistenceSize = Marshal.SizeOf(typeof(WUNP_DATASTOREPERSISTENCE));
		// Persistence is always allocated, whatever the counts are, and is always freed.
		upParam.pPersistence = Marshal.AllocHGlobal(persistenceSize);
		Marshal.StructureToPtr(pUpParam.persistence, upParam.pPersistence, false);

		// 引数用構造体
		int upParamSize = Marshal.SizeOf<WUNP_DATASTOREPOSTPARAM_INT>(upParam);
		IntPtr upParamPtr = Marshal.AllocHGlobal(upParamSize);
		Marshal.StructureToPtr(upParam, upParamPtr, false);
		// call function
		int sizeUInt64 = 8;
    // pDataID goes through an 8-byte unmanaged block, so the native call reads and writes the id
    // through a pointer.
    IntPtr pDataIDPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeUInt64);
    Marshal.StructureToPtr(pDataID, pDataIDPtr, false);
    bool ret = DataStore_PostMetaInt(upParamPtr, pDataIDPtr, ref pNetErrCode, ref pReturnCode);
		// On failure the caller's pDataID keeps the value it had before the call.
		if( ret )
		{
      pDataID = (UInt64) System.Runtime.InteropServices.Marshal.PtrToStructure( pDataIDPtr, typeof(UInt64) );
		}
    Marshal.FreeHGlobal(pDataIDPtr);
		// 引数用構造体のメモリ解放
		Marshal.FreeHGlobal(upParamPtr);
		Marshal.FreeHGlobal(upParam.pPersistence);
		if( metasize > 0 )
		{
			Marshal.FreeHGlobal(upParam.pMeta);
		}
		if(upParam.ratingInitCount > 0)
		{
			Marshal.FreeHGlobal(upParam.pRatingInit);
		}
		if( tagsByteSize > 0 )
		{
			Marshal.FreeHGlobal(upParam.pTags);
		}
		Marshal.FreeHGlobal(upParam.pUpdatePermission);
		if(updatePermission.recipientIdCount > 0)
		{
			Marshal.FreeHGlobal(updatePermission.pRecipientIds);
		}
		Marshal.FreeHGlobal(upParam.pAccessPermission);
		if(accessPermission.recipientIdCount > 0)
		{
			Marshal.FreeHGlobal(accessPermission.pRecipientIds);
		}
		Marshal.FreeHGlobal(upParam.pName);
		return ret;
	}

	/// <summary>
	/// Asynchronous meta post: marshals pUpParam exactly as DataStore_PostMeta does, issues a new
	/// id, and passes the struct pointer with that id; no data id or error codes come back here.
	/// </summary>
	public static bool DataStore_PostMetaAsync(
		ref WUNP_DATASTOREPOSTPARAM pUpParam,
		ref uint asyncId)
	{
		// 引数用構造体に変換する
		WUNP_DATASTOREPOSTPARAM_INT upParam = new WUNP_DATASTOREPOSTPARAM_INT();
		upParam.size = 0;
		// pName
		string name = pUpParam.name + "\0";	// char 配列プラス文字列終端コード
		if(name.Length > 64)
		{
			name = name.Remove(64);
		}
		int nameByte = sizeof(Char) * name.Length;
		upParam.pName = Marshal.AllocHGlobal(nameByte);
		Char[] name2 = name.ToCharArray(0, name.Length);
		Marshal.Copy(name2, 0, upParam.pName, name2.Length);
		upParam.dataType = pUpParam.dataType;
		upParam.period = pUpParam.period;
		// AccessPermission
		WUNP_DATASTOREPERMISSION_INT accessPermission = new WUNP_DATASTOREPERMISSION_INT();
		accessPermission.permission = pUpParam.accessPermission.permission;
		accessPermission.recipientIdCount = pUpParam.accessPermission.recipientIdCount;
		if(accessPermission.recipientIdCount > 0)
		{
			int accessPermissionRecipientIdsSize = 4 * (int)accessPermission.recipientIdCount;
			accessPermission.pRecipientIds = Marshal.AllocHGlobal(accessPermissionRecipientIdsSize);
			IntPtr accessPermissionRecipientIdsPtr = new IntPtr(accessPermission.pRecipientIds.ToInt32());
			for(int i = 0;i < (int)accessPermission.recipientIdCount;i++)
			{
				Marshal.StructureToPtr(pUpParam.accessPermission.recipientIds[i], accessPermissionRecipientIdsPtr, false);
				accessPermissionRecipientIdsPtr = new IntPtr(accessPermissionRecipientIdsPtr.ToInt32() + 4);
			}
		}
		else
		{
			accessPermission.pRecipientIds = System.IntPtr.Zero;
		}
		int accessPermissionSize = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
		upParam.pAccessPermission = Marshal.AllocHGlobal(accessPermissionSize);
		Marshal.StructureToPtr(accessPermission, upParam.pAccessPermission, false);
		// UpdatePermission
		WUNP_DATASTOREPERMISSION_INT updatePermission = new WUNP_DATASTOREPERMISSION_INT();
		updatePermission.permission = pUpParam.updatePermission.permission;
		updatePermission.recipientIdCount = pUpParam.updatePermission.recipientIdCount;
		if(updatePermission.recipientIdCount > 0)
		{
			int updatePermissionRecipientIdsSize = 4 * (int)updatePermission.recipientIdCount;
			updatePermission.pRecipientIds = Marshal.AllocHGlobal(updatePermissionRecipientIdsSize);
			IntPtr updatePermissionRecipientIdsPtr = new IntPtr(updatePermission.pRecipientIds.ToInt32());
			for(int i = 0;i < (int)updatePermission.recipientIdCount;i++)
			{
				Marshal.StructureToPtr(pUpParam.updatePermission.recipientIds[i], updatePermissionRecipientIdsPtr, false);
				updatePermissionRecipientIdsPtr = new IntPtr(updatePermissionRecipientIdsPtr.ToInt32() + 4);
			}
		}
		else
		{
			updatePermission.pRecipientIds = System.IntPtr.Zero;
		}
		upParam.pUpdatePermission = Marshal.AllocHGlobal(accessPermissionSize);
		Marshal.StructureToPtr(updatePermission, upParam.pUpdatePermission, false);
		// その他プロパティ
		upParam.dataFlag = pUpParam.dataFlag;
		// tags
		int tagsSize = 48;
		upParam.tagsCount = pUpParam.tagsCount;
		int tagsByteSize = tagsSize * (int)upParam.tagsCount;
		if( tagsByteSize > 0 )
		{
			upParam.pTags = Marshal.AllocHGlobal(tagsByteSize);
		}
		else
		{
			upParam.pTags = System.IntPtr.Zero;
		}
		IntPtr tagsPtr = new IntPtr(upParam.pTags.ToInt32());
		for( ulong i = 0;i< upParam.tagsCount;++i)
		{
			// char 配列プラス文字列終端コード
			string tag = pUpParam.tags[i]+"\0";
			if(tag.Length > 24)
			{
				tag = tag.Remove(24);
			}
			Char[] tag2 = tag.ToCharArray(0, tag.Length);
			Marshal.Copy(tag2, 0, tagsPtr, tag2.Length);
			tagsPtr = new IntPtr(tagsPtr.ToInt32() + tagsSize);
		}
		// ratingInit
		int ratingInitSize = Marshal.SizeOf(typeof(WUNP_DATASTORERATINGINIT));
		upParam.ratingInitCount = pUpParam.ratingInitCount;
		if( upParam.ratingInitCount > 0 )
		{
			upParam.pRatingInit = Marshal.AllocHGlobal(ratingInitSize * (int)upParam.ratingInitCount);
		}
		else
		{
			upParam.pRatingInit = System.IntPtr.Zero;
		}
		IntPtr ratingInitPtr = new IntPtr(upParam.pRatingInit.ToInt32());
		for( ulong i = 0;i< upParam.ratingInitCount;++i)
		{
			Marshal.StructureToPtr(pUpParam.ratingInit[i], ratingInitPtr, false);
			ratingInitPtr = new IntPtr(ratingInitPtr.ToInt32() + ratingInitSize);
		}

		// meta
		upParam.metaCount = pUpParam.metaCount;
		int metasize = (int)upParam.metaCount;
		if( metasize > 0 )
		{
			upParam.pMeta = Marshal.AllocHGlobal(metasize);
			Marshal.Copy(pUpParam.meta, 0, upParam.pMeta, (int)upParam.metaCount);
		}

		// persistence
		int persistenceSize = Marshal.SizeOf(typeof(WUNP_DATASTOREPERSISTENCE));
		upParam.pPersistence = Marshal.AllocHGlobal(persistenceSize);
		Marshal.StructureToPtr(pUpParam.persistence, upParam.pPersistence, false);

		// 引数用構造体
		int upParamSize = Marshal.SizeOf<WUNP_DATASTOREPOSTPARAM_INT>(upParam);
		IntPtr upParamPtr = Marshal.AllocHGlobal(upParamSize);
		Marshal.StructureToPtr(upParam, upParamPtr, false);
    // call function
		asyncId = PublishAsyncId();
		bool ret = DataStore_PostMetaAsyncInt(upParamPtr, asyncId);

		// 引数用構造体のメモリ解放
		Marshal.FreeHGlobal(upParamPtr);
		Marshal.FreeHGlobal(upParam.pPersistence);
		if( metasize > 0 )
		{
			Marshal.FreeHGlobal(upParam.pMeta);
		}
		if(upParam.ratingInitCount > 0)
		{
			Marshal.FreeHGlobal(upParam.pRatingInit);
		}
		if( tagsByteSize > 0 )
		{
			Marshal.FreeHGlobal(upParam.pTags);
		}
		Marshal.FreeHGlobal(upParam.pUpdatePermission);
		if(updatePermission.recipientIdCount > 0)
		{
			Marshal.FreeHGlobal(updatePermission.pRecipientIds);
		}
		Marshal.FreeHGlobal(upParam.pAccessPermission);
		if(accessPermission.recipientIdCount > 0)
		{
			Marshal.FreeHGlobal(accessPermission.pRecipientIds);
		}
		Marshal.FreeHGlobal(upParam.pName);
		return ret;
	}

	/// <summary>
	/// Synchronous post of metadata plus a payload: the elements of array are packed into one
	/// unmanaged buffer of pUpParam.size bytes, which is sent next to the parameter struct, and the
	/// data id is copied back on success.
	/// </summary>
	public static bool DataStore_PostObject<T>(
		ref WUNP_DATASTOREPOSTPARAM pUpParam,
		ref UInt64 pDataID,
		ref T[] array ,
		ref uint pNetErrCode, ref int pReturnCode) where T : struct
	{
		// 引数用構造体に変換する
		WUNP_DATASTOREPOSTPARAM_INT upParam = new WUNP_DATASTOREPOSTPARAM_INT();
		// Unlike the meta-only posts, the caller's size is sent, and the same value sets the
		// payload buffer length below.
		upParam.size = pUpParam.size;
		// pName
		string name = pUpParam.name + "\0";	// char 配列プラス文字列終端コード
		if(name.Length > 64)
		{
			name = name.Remove(64);
		}
		int nameByte = sizeof(Char) * name.Length;
		upParam.pName = Marshal.AllocHGlobal(nameByte);
		Char[] name2 = name.ToCharArray(0, name.Length);
		Marshal.Copy(name2, 0, upParam.pName, name2.Length);
		upParam.dataType = pUpParam.dataType;
		upParam.period = pUpParam.period;
		// AccessPermission
		WUNP_DATASTOREPERMISSION_INT accessPermission = new WUNP_DATASTOREPERMISSION_INT();
		accessPermission.permission = pUpParam.accessPermission.permission;
		accessPermission.recipientIdCount = pUpParam.accessPermission.recipientIdCount;
		if(accessPermission.recipientIdCount > 0)
		{
			int accessPermissionRecipientIdsSize = 4 * (int)accessPermission.recipientIdCount;
			accessPermission.pRecipientIds = Marshal.AllocHGlobal(accessPermissionRecipientIdsSize);
			IntPtr accessPermissionRecipientIdsPtr = new IntPtr(accessPermission.pRecipientIds.ToInt32());
			for(int i = 0;i < (int)accessPermission.recipientIdCount;i++)
			{
				Marshal.StructureToPtr(pUpParam.accessPermission.recipientIds[i], accessPermissionRecipientIdsPtr, false);
				accessPermissionRecipientIdsPtr = new IntPtr(accessPermissionRecipientIdsPtr.ToInt32() + 4);
			}
		}
		else
		{
			accessPermission.pRecipientIds = System.IntPtr.Zero;
		}
		int accessPermissionSize = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
		upParam.pAccessPermission = Marshal.AllocHGlobal(accessPermissionSize);
		Marshal.StructureToPtr(accessPermission, upParam.pAccessPermission, false);
		// UpdatePermission
		WUNP_DATASTOREPERMISSION_INT updatePermission = new WUNP_DATASTOREPERMISSION_INT();
		updatePermission.permission = pUpParam.updatePermission.permission;
		updatePermission.recipientIdCount = pUpParam.updatePermission.recipientIdCount;
		if(updatePermission.recipientIdCount > 0)
		{
			int updatePermissionRecipientIdsSize = 4 * (int)updatePermission.recipientIdCount;
			updatePermission.pRecipientIds = Marshal.AllocHGlobal(updatePermissionRecipientIdsSize);
			IntPtr updatePermissionRecipientIdsPtr = new IntPtr(updatePermission.pRecipientIds.ToInt32());
			for(int i = 0;i < (int)updatePermission.recipientIdCount;i++)
			{
				Marshal.StructureToPtr(pUpParam.updatePermission.recipientIds[i], updatePermissionRecipientIdsPtr, false);
				updatePermissionRecipientIdsPtr = new IntPtr(updatePermissionRecipientIdsPtr.ToInt32() + 4);
			}
		}
		else
		{
			updatePermission.pRecipientIds = System.IntPtr.Zero;
		}
		upParam.pUpdatePermission = Marshal.AllocHGlobal(accessPermissionSize);
		Marshal.StructureToPtr(updatePermission, upParam.pUpdatePermission, false);
		// その他プロパティ
		upParam.dataFlag = pUpParam.dataFlag;
		// tags
		int tagsSize = 48;
		upParam.tagsCount = pUpParam.tagsCount;
		int tagsByteSize = tagsSize * (int)upParam.tagsCount;
		if( tagsByteSize > 0 )
		{
			upParam.pTags = Marshal.AllocHGlobal(tagsByteSize);
		}
		else
		{
			upParam.pTags = System.IntPtr.Zero;
		}
		IntPtr tagsPtr = new IntPtr(upParam.pTags.ToInt32());
		for( ulong i = 0;i< upParam.tagsCount;++i)
		{
			// char 配列プラス文字列終端コード
			string tag = pUpParam.tags[i]+"\0";
			if(tag.Length > 24)
			{
				tag = tag.Remove(24);
			}
			Char[] tag2 = tag.ToCharArray(0, tag.Length);
			Marshal.Copy(tag2, 0, tagsPtr, tag2.Length);
			tagsPtr = new IntPtr(tagsPtr.ToInt32() + tagsSize);
		}
		// ratingInit
		int ratingInitSize = Marshal.SizeOf(typeof(WUNP_DATASTORERATINGINIT));
		upParam.ratingInitCount = pUpParam.ratingInitCount;
		if( upParam.ratingInitCount > 0 )
		{
			upParam.pRatingInit = Marshal.AllocHGlobal(ratingInitSize * (int)upParam.ratingInitCount);
		}
		else
		{
			upParam.pRatingInit = System.IntPtr.Zero;
		}
		IntPtr ratingInitPtr = new IntPtr(upParam.pRatingInit.ToInt32());
		for( ulong i = 0;i< upParam.ratingInitCount;++i)
		{
			Marshal.StructureToPtr(pUpParam.ratingInit[i], ratingInitPtr, false);
			ratingInitPtr = new IntPtr(ratingInitPtr.ToInt32() + ratingInitSize);
		}

		// meta
		upParam.metaCount = pUpParam.metaCount;
		int metasize = (int)upParam.metaCount;
		if( metasize > 0 )
		{
			upParam.pMeta = Marshal.AllocHGlobal(metasize);
			Marshal.Copy(pUpParam.meta, 0, upParam.pMeta, (int)upParam.metaCount);
		}

		// persistence
		int persistenceSize = Marshal.SizeOf(typeof(WUNP_DATASTOREPERSISTENCE));
		upParam.pPersistence = Marshal.AllocHGlobal(persistenceSize);
		Marshal.StructureToPtr(pUpParam.persistence, upParam.pPersistence, false);

		// 引数用構造体
		int upParamSize = Marshal.SizeOf<WUNP_DATASTOREPOSTPARAM_INT>(upParam);
		IntPtr upParamPtr = Marshal.AllocHGlobal(upParamSize);
		Marshal.StructureToPtr(upParam, upParamPtr, false);

		// call function
		int sizeUInt64 = 8;
    IntPtr pDataIDPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeUInt64);
    Marshal.StructureToPtr(pDataID, pDataIDPtr, false);
		// アップロードを行うバッファの確保
		IntPtr buffer = Marshal.AllocHGlobal((int)pUpParam.size);
		// Tのサイズを求める
		sizeUInt64 = Marshal.SizeOf(typeof(T));
		// バッファに変換するデータの回数
		int length = (int)((long)(ulong)pUpParam.size / sizeUInt64);
		// 参照バッファを作成し代入を行う
		IntPtr bufferPtr = new IntPtr(buffer.ToInt32());
		// array must hold at least that many elements, or indexing throws before the native call
		// is reached.
		for(int i = 0;i < length;i++)
			{
				Marshal.StructureToPtr(array[i], bufferPtr, false);
				bufferPtr = new IntPtr(bufferPtr.ToInt32() + sizeUInt64);
			}

    bool ret = DataStore_PostObjectInt(upParamPtr, buffer, pDataIDPtr, ref pNetErrCode, ref pReturnCode);
		if( ret )
		{
      pDataID = (UInt64) System.Runtime.InteropServices.Marshal.PtrToStructure( pDataIDPtr, typeof(UInt64) );
		}
		// アップロード向けに確保したバッファ解放を行う
		Marshal.FreeHGlobal(buffer);
    Marshal.FreeHGlobal(pDataIDPtr);
		// 引数用構造体のメモリ解放
		Marshal.FreeHGlobal(upParamPtr);
		Marshal.FreeHGlobal(upParam.pPersistence);
		if( metasize > 0 )
		{
			Marshal.FreeHGlobal(upParam.pMeta);
		}
		if(upParam.ratingInitCount > 0)
		{
			Marshal.FreeHGlobal(upParam.pRatingInit);
		}
		if( tagsByteSize > 0 )
		{
			Marshal.FreeHGlobal(upParam.pTags);
		}
		Marshal.FreeHGlobal(upParam.pUpdatePermission);
		if(updatePermission.recipientIdCount > 0)
		{
			Marshal.FreeHGlobal(updatePermission.pRecipientIds);
		}
		Marshal.FreeHGlobal(upParam.pAccessPermission);
		if(accessPermission.recipientIdCount > 0)
		{
			Marshal.FreeHGlobal(accessPermission.pRecipientIds);
		}
		Marshal.FreeHGlobal(upParam.pName);
		return ret;
	}
}
