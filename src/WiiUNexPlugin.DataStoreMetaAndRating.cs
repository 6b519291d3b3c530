/*
 * Wraps the native data store calls that change an object's metadata and that rate objects or read
 * their ratings. Each public method copies its managed parameter structs into unmanaged blocks
 * from AllocHGlobal, passes those pointers to the matching method with the Int suffix, then frees
 * every block before returning, so the blocks are valid only for the length of that call. The
 * change-meta pair builds a tree of pointer-linked blocks: a top-level struct pointing to the
 * name, two permission structs, the tags, the meta bytes and a compare struct that carries its own
 * copies of each. The synchronous methods report through pNetErrCode and pReturnCode and, where
 * they return a result, copy it back only when the call returns true. The asynchronous methods
 * take an id from PublishAsyncId before the call and hand it both to the native call and back to
 * the caller.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class WiiUNexPlugin : MonoBehaviour
{

	/// <summary>
	/// Converts the managed change-meta parameters into the pointer-based
	/// WUNP_DATASTORECHANGEMETAPARAM_INT layout, calls DataStore_ChangeMetaInt with it, and
	/// releases every block it allocated. Only pNetErrCode and pReturnCode are written back;
	/// pChangeMetaParam is left as it was. Preconditions taken from the loops: each recipientIds
	/// array must hold at least its recipientIdCount entries, tags at least tagsCount entries and
	/// meta at least metaCount elements, for both the change fields and compareParam.
	/// </summary>
	public static bool DataStore_ChangeMeta(ref WUNP_DATASTORECHANGEMETAPARAM pChangeMetaParam, ref uint pNetErrCode, ref int pReturnCode)
	{
		// Scalar fields are copied across as they are; strings, arrays and nested structs are
		// replaced by pointers to separately allocated blocks.
		WUNP_DATASTORECHANGEMETAPARAM_INT pChangeMetaParam_tmp = new WUNP_DATASTORECHANGEMETAPARAM_INT();
		pChangeMetaParam_tmp.dataId = pChangeMetaParam.dataId;
		pChangeMetaParam_tmp.modificationFlag = pChangeMetaParam.modificationFlag;

		// A terminating null char is appended, and the string is then capped at 64 chars. An empty
		// name still becomes one terminator and gets a 2-byte block, which is why pName is always
		// allocated and always freed.
		string tmpName = pChangeMetaParam.name + '\0';
		if (tmpName.Length > 64)
			tmpName = tmpName.Remove(64);
		// Two bytes per UTF-16 char: a 6-char name plus its terminator is 7 chars, so 14 bytes.
		int nameSize = 2 * tmpName.Length;
		pChangeMetaParam_tmp.pName = Marshal.AllocHGlobal(nameSize);
		char[] tmpData = tmpName.ToCharArray();
		Marshal.Copy(tmpData, 0, pChangeMetaParam_tmp.pName, tmpData.Length);


		// A permission is built in two levels: first a block of 4-byte recipient ids, then the
		// permission struct that points to it. A count of zero leaves pRecipientIds as IntPtr.Zero
		// and allocates no id block.
		WUNP_DATASTOREPERMISSION_INT accessPermission = new WUNP_DATASTOREPERMISSION_INT();
		accessPermission.permission = pChangeMetaParam.accessPermission.permission;
		accessPermission.recipientIdCount = pChangeMetaParam.accessPermission.recipientIdCount;
		if (accessPermission.recipientIdCount > 0)
		{
			// Four bytes per id: 3 recipients give a 12-byte block.
			accessPermission.pRecipientIds = Marshal.AllocHGlobal(4 * (Int32)accessPermission.recipientIdCount);
			IntPtr tmp = new IntPtr(accessPermission.pRecipientIds.ToInt32());
			for (int i = 0; i < (Int32)accessPermission.recipientIdCount; i++)
			{
				// Each id is written at the cursor, which then moves on 4 bytes, so id i lands at
				// offset 4 * i.
				Marshal.StructureToPtr(pChangeMetaParam.accessPermission.recipientIds[i], tmp, false);
				tmp = new IntPtr(tmp.ToInt32() + 4);
			}
		}
		else
			accessPermission.pRecipientIds = IntPtr.Zero;
		// The permission struct gets its own block. StructureToPtr copies the pRecipientIds
		// pointer value into it, so the id block has to stay alive until the native call has
		// returned.
		Int32 sizePermission_int = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
		pChangeMetaParam_tmp.pAccessPermission = Marshal.AllocHGlobal(sizePermission_int);
		Marshal.StructureToPtr(accessPermission, pChangeMetaParam_tmp.pAccessPermission, false);


		// Same two-level build as the access permission, for the update permission.
		WUNP_DATASTOREPERMISSION_INT updatePermission = new WUNP_DATASTOREPERMISSION_INT();
		updatePermission.permission = pChangeMetaParam.updatePermission.permission;
		updatePermission.recipientIdCount = pChangeMetaParam.updatePermission.recipientIdCount;
		if (updatePermission.recipientIdCount > 0)
		{
			updatePermission.pRecipientIds = Marshal.AllocHGlobal(4 * (Int32)updatePermission.recipientIdCount);
			IntPtr tmp = new IntPtr(updatePermission.pRecipientIds.ToInt32());
			for (int i = 0; i < (Int32)updatePermission.recipientIdCount; i++)
			{
				Marshal.StructureToPtr(pChangeMetaParam.updatePermission.recipientIds[i], tmp, false);
				tmp = new IntPtr(tmp.ToInt32() + 4);
			}
		}
		else
			updatePermission.pRecipientIds = IntPtr.Zero;
		sizePermission_int = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
		pChangeMetaParam_tmp.pUpdatePermission = Marshal.AllocHGlobal(sizePermission_int);
		Marshal.StructureToPtr(updatePermission, pChangeMetaParam_tmp.pUpdatePermission, false);
		pChangeMetaParam_tmp.period = pChangeMetaParam.period;

		pChangeMetaParam_tmp.dataType = pChangeMetaParam.dataType;
		// Every tag gets a fixed 48-byte slot, which is 24 UTF-16 chars, whatever its length.
		Int32 tagSize = 24 * 2;
		pChangeMetaParam_tmp.tagsCount = pChangeMetaParam.tagsCount;
		// With tagsCount 3 the tag block is 3 * 48 = 144 bytes. With a count of zero the size is
		// 0, and pTags stays IntPtr.Zero.
		Int32 tagsCountSize = tagSize * (Int32)pChangeMetaParam_tmp.tagsCount;
		if (tagsCountSize > 0)
			pChangeMetaParam_tmp.pTags = Marshal.AllocHGlobal(tagsCountSize);
		else
			pChangeMetaParam_tmp.pTags = IntPtr.Zero;
		// When pTags is IntPtr.Zero, the cursor starts at zero, but the loop body never runs
		// because tagsCount is 0.
		IntPtr tmpTags = new IntPtr(pChangeMetaParam_tmp.pTags.ToInt32());
		for (int i = 0; i < (long)pChangeMetaParam_tmp.tagsCount; i++)
		{
			// The terminator is added before the cap to 24 chars. A short tag such as "abc" writes
			// 4 chars, or 8 bytes, at the start of its slot.
			string tmpTag = pChangeMetaParam.tags[i] + '\0';
			if (tmpTag.Length > 24)
				tmpTag = tmpTag.Remove(24);
			tmpData = tmpTag.ToCharArray();
			Marshal.Copy(tmpData, 0, tmpTags, tmpData.Length);
			// The cursor always moves a full 48-byte slot, so tag i starts at offset 48 * i
			// regardless of how long the tags before it were.
			tmpTags = new IntPtr(tmpTags.ToInt32() + tagSize);
		}
		pChangeMetaParam_tmp.metaCount = pChangeMetaParam.metaCount;
		// metaCount is used both as the byte size of the block and as the element count to copy.
		// When it is zero, pMeta is never assigned and keeps its default value.
		Int32 metaCountSize = (Int32)pChangeMetaParam_tmp.metaCount;
		if (metaCountSize > 0)
		{
			pChangeMetaParam_tmp.pMeta = Marshal.AllocHGlobal(metaCountSize);
			Marshal.Copy(pChangeMetaParam.meta, 0, pChangeMetaParam_tmp.pMeta, (Int32)pChangeMetaParam_tmp.metaCount);
		}
		pChangeMetaParam_tmp.updatePassword = pChangeMetaParam.updatePassword;
		pChangeMetaParam_tmp.dataStatus = pChangeMetaParam.dataStatus;
		pChangeMetaParam_tmp.referredCount = pChangeMetaParam.referredCount;
		// The compare struct is filled with the same conversions as the change fields: a name
		// capped at 64 chars, two two-level permissions, 48-byte tag slots and a meta block.
		WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT compareParam = new WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT();
		// Initialised to zero and kept in locals so the cleanup at the end can tell whether the
		// compare tag and meta blocks were allocated.
		Int32 tmpCompareTagSize = 0;
		Int32 tmpCompareMetaSize = 0;
		WUNP_DATASTOREPERMISSION_INT compareAccessPermission = new WUNP_DATASTOREPERMISSION_INT();
		WUNP_DATASTOREPERMISSION_INT compareUpdatePermission = new WUNP_DATASTOREPERMISSION_INT();
		// The comparison flag is narrowed to a byte to fit the field of the native struct.
		compareParam.comparisionFlag = (byte)pChangeMetaParam.compareParam.comparisionFlag;
		// The compare name is built exactly like the change name, so it is always allocated, with
		// at least 2 bytes.
		tmpName = pChangeMetaParam.compareParam.name + '\0';
		if (tmpName.Length > 64)
			tmpName = tmpName.Remove(64);
		nameSize = 2 * tmpName.Length;
		compareParam.pName = Marshal.AllocHGlobal(nameSize);
		tmpData = tmpName.ToCharArray();
		Marshal.Copy(tmpData, 0, compareParam.pName, tmpData.Length);
		// The compare access permission follows the same id-block-then-struct build as above.
		compareAccessPermission.permission = pChangeMetaParam.compareParam.accessPermission.permission;
		compareAccessPermission.recipientIdCount = pChangeMetaParam.compareParam.accessPermission.recipientIdCount;
		if (compareAccessPermission.recipientIdCount > 0)
		{
			compareAccessPermission.pRecipientIds = Marshal.AllocHGlobal(4 * (Int32)compareAccessPermission.recipientIdCount);
			IntPtr tmp = new IntPtr(compareAccessPermission.pRecipientIds.ToInt32());
			for (int i = 0; i < (Int32)compareAccessPermission.recipientIdCount; i++)
			{
				Marshal.StructureToPtr(pChangeMetaParam.compareParam.accessPermission.recipientIds[i], tmp, false);
				tmp = new IntPtr(tmp.ToInt32() + 4);
			}
		}
		else
			compareAccessPermission.pRecipientIds = IntPtr.Zero;
		sizePermission_int = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
		compareParam.pAccessPermission = Marshal.AllocHGlobal(sizePermission_int);
		Marshal.StructureToPtr(compareAccessPermission, compareParam.pAccessPermission, false);
		// The compare update permission follows the same pattern.
		compareUpdatePermission.permission = pChangeMetaParam.compareParam.updatePermission.permission;
		compareUpdatePermission.recipientIdCount = pChangeMetaParam.compareParam.updatePermission.recipientIdCount;
		if (compareUpdatePermission.recipientIdCount > 0)
		{
			compareUpdatePermission.pRecipientIds = Marshal.AllocHGlobal(4 * (Int32)compareUpdatePermission.recipientIdCount);
			IntPtr tmp = new IntPtr(compareUpdatePermission.pRecipientIds.ToInt32());
			for (int i = 0; i < (Int32)compareUpdatePermission.recipientIdCount; i++)
			{
				Marshal.StructureToPtr(pChangeMetaParam.compareParam.updatePermission.recipientIds[i], tmp, false);
				tmp = new IntPtr(tmp.ToInt32() + 4);
			}
		}
		else
			compareUpdatePermission.pRecipientIds = IntPtr.Zero;
		sizePermission_int = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
		compareParam.pUpdatePermission = Marshal.AllocHGlobal(sizePermission_int);
		Marshal.StructureToPtr(compareUpdatePermission, compareParam.pUpdatePermission, false);
		compareParam.period = pChangeMetaParam.compareParam.period;
		compareParam.dataType = pChangeMetaParam.compareParam.dataType;
		// The same 48-byte slot size applies to the compare tags.
		tagSize = 24 * 2;
		compareParam.tagsCount = pChangeMetaParam.compareParam.tagsCount;
		tmpCompareTagSize = tagSize * (Int32)compareParam.tagsCount;
		if (tmpCompareTagSize > 0)
			compareParam.pTags = Marshal.AllocHGlobal(tmpCompareTagSize);
		else
			compareParam.pTags = IntPtr.Zero;
		tmpTags = new IntPtr(compareParam.pTags.ToInt32());
		// Each compare tag is written into its own slot with the same terminator and 24-char cap.
		for (int i = 0; i < (long)compareParam.tagsCount; i++)
		{
			string tmpTag = pChangeMetaParam.compareParam.tags[i] + '\0';
			if (tmpTag.Length > 24)
				tmpTag = tmpTag.Remove(24);
			tmpData = tmpTag.ToCharArray();
			Marshal.Copy(tmpData, 0, tmpTags, tmpData.Length);
			tmpTags = new IntPtr(tmpTags.ToInt32() + tagSize);
		}
		compareParam.metaCount = pChangeMetaParam.compareParam.metaCount;
		// A zero metaCount here leaves tmpCompareMetaSize at 0, so compareParam.pMeta is neither
		// allocated nor freed.
		tmpCompareMetaSize = (Int32)compareParam.metaCount;
		if (tmpCompareMetaSize > 0)
		{
			compareParam.pMeta = Marshal.AllocHGlobal(tmpCompareMetaSize);
			Marshal.Copy(pChangeMetaParam.compareParam.meta, 0, compareParam.pMeta, (Int32)compareParam.metaCount);
		}
		compareParam.dataStatus = pChangeMetaParam.compareParam.dataStatus;
		compareParam.referredCount = pChangeMetaParam.compareParam.referredCount;
		// The compare struct is copied into unmanaged memory only after all of its sub-blocks
		// exist, because StructureToPtr captures their pointer values at that moment.
		sizePermission_int = Marshal.SizeOf(typeof(WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT));
		pChangeMetaParam_tmp.pCompareParam = Marshal.AllocHGlobal(sizePermission_int);
		Marshal.StructureToPtr(compareParam, pChangeMetaParam_tmp.pCompareParam, false);


		// The top-level struct is written last, once every pointer it holds (name, permissions,
		// tags, meta, compare) has been filled in.
		Int32 pChanheMetaParamSize = Marshal.SizeOf(pChangeMetaParam_tmp);
		IntPtr pDataPtr = Marshal.AllocHGlobal(pChanheMetaParamSize);
		Marshal.StructureToPtr(pChangeMetaParam_tmp, pDataPtr, false);



		// The native side receives a single pointer and reaches every other block through the
		// pointers stored inside it.
		bool result = DataStore_ChangeMetaInt(pDataPtr, ref pNetErrCode, ref pReturnCode);

		// Cleanup starts with each containing block and then frees the blocks it points to. Every
		// conditional free uses the same test as its allocation, so blocks that were never
		// allocated are never freed.
		Marshal.FreeHGlobal(pDataPtr);
		Marshal.FreeHGlobal(pChangeMetaParam_tmp.pCompareParam);
		if (tmpCompareMetaSize > 0)
			Marshal.FreeHGlobal(compareParam.pMeta);
		if (tmpCompareTagSize > 0)
			Marshal.FreeHGlobal(compareParam.pTags);
		Marshal.FreeHGlobal(compareParam.pUpdatePermission);
		// recipientIdCount is read from the same struct whose count decided the allocation, so
		// this test matches the one made when the block was created.
		if (compareUpdatePermission.recipientIdCount > 0)
			Marshal.FreeHGlobal(compareUpdatePermission.pRecipientIds);
		Marshal.FreeHGlobal(compareParam.pAccessPermission);
		if (compareAccessPermission.recipientIdCount > 0)
			Marshal.FreeHGlobal(compareAccessPermission.pRecipientIds);
		Marshal.FreeHGlobal(compareParam.pName);
		if (metaCountSize > 0)
			Marshal.FreeHGlobal(pChangeMetaParam_tmp.pMeta);
		if (tagsCountSize > 0)
			Marshal.FreeHGlobal(pChangeMetaParam_tmp.pTags);
		Marshal.FreeHGlobal(pChangeMetaParam_tmp.pUpdatePermission);
		if (updatePermission.recipientIdCount > 0)
			Marshal.FreeHGlobal(updatePermission.pRecipientIds);
		Marshal.FreeHGlobal(pChangeMetaParam_tmp.pAccessPermission);
		if (accessPermission.recipientIdCount > 0)
			Marshal.FreeHGlobal(accessPermission.pRecipientIds);
		// The change name is freed last. It was the first block allocated and is freed
		// unconditionally because it always holds at least the terminator.
		Marshal.FreeHGlobal(pChangeMetaParam_tmp.pName);
		return result;
	}




	/// <summary>
	/// Performs the same conversion as DataStore_ChangeMeta, but starts the call through
	/// DataStore_ChangeMetaAsyncInt under a freshly published id instead of collecting error and
	/// return codes. The buffers are freed once that call returns, so they are valid only during
	/// the call itself.
	/// </summary>
	public static bool DataStore_ChangeMetaAsync(ref WUNP_DATASTORECHANGEMETAPARAM pChangeMetaParam, ref UInt32 asyncId)
	{
		WUNP_DATASTORECHANGEMETAPARAM_INT pChangeMetaParam_tmp = new WUNP_DATASTORECHANGEMETAPARAM_INT();
		pChangeMetaParam_tmp.dataId = pChangeMetaParam.dataId;
		pChangeMetaParam_tmp.modificationFlag = pChangeMetaParam.modificationFlag;

		string tmpName = pChangeMetaParam.name + '\0';
		if (tmpName.Length > 64)
			tmpName = tmpName.Remove(64);
		int nameSize = 2 * tmpName.Length;
		pChangeMetaParam_tmp.pName = Marshal.AllocHGlobal(nameSize);
		char[] tmpData = tmpName.ToCharArray();
		Marshal.Copy(tmpData, 0, pChangeMetaParam_tmp.pName, tmpData.Length);


		WUNP_DATASTOREPERMISSION_INT accessPermission = new WUNP_DATASTOREPERMISSION_INT();
		accessPermission.permission = pChangeMetaParam.accessPermission.permission;
		accessPermission.recipientIdCount = pChangeMetaParam.accessPermission.recipientIdCount;
		if (accessPermission.recipientIdCount > 0)
		{
			accessPermission.pRecipientIds = Marshal.AllocHGlobal(4 * (Int32)accessPermission.recipientIdCount);
			IntPtr tmp = new IntPtr(accessPermission.pRecipientIds.ToInt32());
			for (int i = 0; i < (Int32)accessPermission.recipientIdCount; i++)
			{
				Marshal.StructureToPtr(pChangeMetaParam.accessPermission.recipientIds[i], tmp, false);
				tmp = new IntPtr(tmp.ToInt32() + 4);
			}
		}
		else
			accessPermission.pRecipientIds = IntPtr.Zero;
		Int32 sizePermission_int = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
		pChangeMetaParam_tmp.pAccessPermission = Marshal.AllocHGlobal(sizePermission_int);
		Marshal.StructureToPtr(accessPermission, pChangeMetaParam_tmp.pAccessPermission, false);


		WUNP_DATASTOREPERMISSION_INT updatePermission = new WUNP_DATASTOREPERMISSION_INT();
		updatePermission.permission = pChangeMetaParam.updatePermission.permission;
		updatePermission.recipientIdCount = pChangeMetaParam.updatePermission.recipientIdCount;
		if (updatePermission.recipientIdCount > 0)
		{
			updatePermission.pRecipientIds = Marshal.AllocHGlobal(4 * (Int32)updatePermission.recipientIdCount);
			IntPtr tmp = new IntPtr(updatePermission.pRecipientIds.ToInt32());
			for (int i = 0; i < (Int32)updatePermission.recipientIdCount; i++)
			{
				Marshal.StructureToPtr(pChangeMetaParam.updatePermission.recipientIds[i], tmp, false);
				tmp = new IntPtr(tmp.ToInt32() + 4);
			}
		}
		else
			updatePermission.pRecipientIds = IntPtr.Zero;
		sizePermission_int = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
		pChangeMetaParam_tmp.pUpdatePermission = Marshal.AllocHGlobal(sizePermission_int);
		Marshal.StructureToPtr(updatePermission, pChangeMetaParam_tmp.pUpdatePermission, false);
		pChangeMetaParam_tmp.period = pChangeMetaParam.period;

		pChangeMetaParam_tmp.dataType = pChangeMetaParam.dataType;
		Int32 tagSize = 24 * 2;
		pChangeMetaParam_tmp.tagsCount = pChangeMetaParam.tagsCount;
		Int32 tagsCountSize = tagSize * (Int32)pChangeMetaParam_tmp.tagsCount;
		if (tagsCountSize > 0)
			pChangeMetaParam_tmp.pTags = Marshal.AllocHGlobal(tagsCountSize);
		else
			pChangeMetaParam_tmp.pTags = IntPtr.Zero;
		IntPtr tmpTags = new IntPtr(pChangeMetaParam_tmp.pTags.ToInt32());
		for (int i = 0; i < (long)pChangeMetaParam_tmp.tagsCount; i++)
		{
			string tmpTag = pChangeMetaParam.tags[i] + '\0';
			if (tmpTag.Length > 24)
				tmpTag = tmpTag.Remove(24);
			tmpData = tmpTag.ToCharArray();
			Marshal.Copy(tmpData, 0, tmpTags, tmpData.Length);
			tmpTags = new IntPtr(tmpTags.ToInt32() + tagSize);
		}
		pChangeMetaParam_tmp.metaCount = pChangeMetaParam.metaCount;
		Int32 metaCountSize = (Int32)pChangeMetaParam_tmp.metaCount;
		if (metaCountSize > 0)
		{
			pChangeMetaParam_tmp.pMeta = Marshal.AllocHGlobal(metaCountSize);
			Marshal.Copy(pChangeMetaParam.meta, 0, pChangeMetaParam_tmp.pMeta, (Int32)pChangeMetaParam_tmp.metaCount);
		}
		pChangeMetaParam_tmp.updatePassword = pChangeMetaParam.updatePassword;
		pChangeMetaParam_tmp.dataStatus = pChangeMetaParam.dataStatus;
		pChangeMetaParam_tmp.referredCount = pChangeMetaParam.referredCount;
		WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT compareParam = new WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT();
		Int32 tmpCompareTagSize = 0;
		Int32 tmpCompareMetaSize = 0;
		WUNP_DATASTOREPERMISSION_INT compareAccessPermission = new WUNP_DATASTOREPERMISSION_INT();
		WUNP_DATASTOREPERMISSION_INT compareUpdatePermission = new WUNP_DATASTOREPERMISSION_INT();
		compareParam.comparisionFlag = (byte)pChangeMetaParam.compareParam.comparisionFlag;
		tmpName = pChangeMetaParam.compareParam.name + '\0';
		if (tmpName.Length > 64)
			tmpName = tmpName.Remove(64);
		nameSize = 2 * tmpName.Length;
		compareParam.pName = Marshal.AllocHGlobal(nameSize);
		tmpData = tmpName.ToCharArray();
		Marshal.Copy(tmpData, 0, compareParam.pName, tmpData.Length);
		compareAccessPermission.permission = pChangeMetaParam.compareParam.accessPermission.permission;
		compareAccessPermission.recipientIdCount = pChangeMetaParam.compareParam.accessPermission.recipientIdCount;
		if (compareAccessPermission.recipientIdCount > 0)
		{
			compareAccessPermission.pRecipientIds = Marshal.AllocHGlobal(4 * (Int32)compareAccessPermission.recipientIdCount);
			IntPtr tmp = new IntPtr(compareAccessPermission.pRecipientIds.ToInt32());
			for (int i = 0; i < (Int32)compareAccessPermission.recipientIdCount; i++)
			{
				Marshal.StructureToPtr(pChangeMetaParam.compareParam.accessPermission.recipientIds[i], tmp, false);
				tmp = new IntPtr(tmp.ToInt32() + 4);
			}
		}
		else
			compareAccessPermission.pRecipientIds = IntPtr.Zero;
		sizePermission_int = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
		compareParam.pAccessPermission = Marshal.AllocHGlobal(sizePermission_int);
		Marshal.StructureToPtr(compareAccessPermission, compareParam.pAccessPermission, false);
		compareUpdatePermission.permission = pChangeMetaParam.compareParam.updatePermission.permission;
		compareUpdatePermission.recipientIdCount = pChangeMetaParam.compareParam.updatePermission.recipientIdCount;
		if (compareUpdatePermission.recipientIdCount > 0)
		{
			compareUpdatePermission.pRecipientIds = Marshal.AllocHGlobal(4 * (Int32)compareUpdatePermission.recipientIdCount);
			IntPtr tmp = new IntPtr(compareUpdatePermission.pRecipientIds.ToInt32());
			for (int i = 0; i < (Int32)compareUpdatePermission.recipientIdCount; i++)
			{
				Marshal.StructureToPtr(pChangeMetaParam.compareParam.updatePermission.recipientIds[i], tmp, false);
				tmp = new IntPtr(tmp.ToInt32() + 4);
			}
		}
		else
			compareUpdatePermission.pRecipientIds = IntPtr.Zero;
		sizePermission_int = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
		compareParam.pUpdatePermission = Marshal.AllocHGlobal(sizePermission_int);
		Marshal.StructureToPtr(compareUpdatePermission, compareParam.pUpdatePermission, false);
		compareParam.period = pChangeMetaParam.compareParam.period;
		compareParam.dataType = pChangeMetaParam.compareParam.dataType;
		tagSize = 24 * 2;
		compareParam.tagsCount = pChangeMetaParam.compareParam.tagsCount;
		tmpCompareTagSize = tagSize * (Int32)compareParam.tagsCount;
		if (tmpCompareTagSize > 0)
			compareParam.pTags = Marshal.AllocHGlobal(tmpCompareTagSize);
		else
			compareParam.pTags = IntPtr.Zero;
		tmpTags = new IntPtr(compareParam.pTags.ToInt32());
		for (int i = 0; i < (long)compareParam.tagsCount; i++)
		{
			string tmpTag = pChangeMetaParam.compareParam.tags[i] + '\0';
			if (tmpTag.Length > 24)
				tmpTag = tmpTag.Remove(24);
			tmpData = tmpTag.ToCharArray();
			Marshal.Copy(tmpData, 0, tmpTags, tmpData.Length);
			tmpTags = new IntPtr(tmpTags.ToInt32() + tagSize);
		}
		compareParam.metaCount = pChangeMetaParam.compareParam.metaCount;
		tmpCompareMetaSize = (Int32)compareParam.metaCount;
		if (tmpCompareMetaSize > 0)
		{
			compareParam.pMeta = Marshal.AllocHGlobal(tmpCompareMetaSize);
			Marshal.Copy(pChangeMetaParam.compareParam.meta, 0, compareParam.pMeta, (Int32)compareParam.metaCount);
		}
		compareParam.dataStatus = pChangeMetaParam.compareParam.dataStatus;
		compareParam.referredCount = pChangeMetaParam.compareParam.referredCount;
		sizePermission_int = Marshal.SizeOf(typeof(WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT));
		pChangeMetaParam_tmp.pCompareParam = Marshal.AllocHGlobal(sizePermission_int);
		Marshal.StructureToPtr(compareParam, pChangeMetaParam_tmp.pCompareParam, false);


		Int32 pChanheMetaParamSize = Marshal.SizeOf(pChangeMetaParam_tmp);
		IntPtr pDataPtr = Marshal.AllocHGlobal(pChanheMetaParamSize);
		Marshal.StructureToPtr(pChangeMetaParam_tmp, pDataPtr, false);



		// The id is issued and written to the caller's asyncId before the native call, so the
		// caller receives it even when the call returns false.
		asyncId = PublishAsyncId();
		bool result = DataStore_ChangeMetaAsyncInt(pDataPtr, asyncId);

		// This cleanup mirrors the synchronous version in order and in its conditions.
		Marshal.FreeHGlobal(pDataPtr);
		Marshal.FreeHGlobal(pChangeMetaParam_tmp.pCompareParam);
		if (tmpCompareMetaSize > 0)
			Marshal.FreeHGlobal(compareParam.pMeta);
		if (tmpCompareTagSize > 0)
			Marshal.FreeHGlobal(compareParam.pTags);
		Marshal.FreeHGlobal(compareParam.pUpdatePermission);
		if (compareUpdatePermission.recipientIdCount > 0)
			Marshal.FreeHGlobal(compareUpdatePermission.pRecipientIds);
		Marshal.FreeHGlobal(compareParam.pAccessPermission);
		if (compareAccessPermission.recipientIdCount > 0)
			Marshal.FreeHGlobal(compareAccessPermission.pRecipientIds);
		Marshal.FreeHGlobal(compareParam.pName);
		if (metaCountSize > 0)
			Marshal.FreeHGlobal(pChangeMetaParam_tmp.pMeta);
		if (tagsCountSize > 0)
			Marshal.FreeHGlobal(pChangeMetaParam_tmp.pTags);
		Marshal.FreeHGlobal(pChangeMetaParam_tmp.pUpdatePermission);
		if (updatePermission.recipientIdCount > 0)
			Marshal.FreeHGlobal(updatePermission.pRecipientIds);
		Marshal.FreeHGlobal(pChangeMetaParam_tmp.pAccessPermission);
		if (accessPermission.recipientIdCount > 0)
			Marshal.FreeHGlobal(accessPermission.pRecipientIds);
		Marshal.FreeHGlobal(pChangeMetaParam_tmp.pName);
		return result;
	}




	/// <summary>
	/// Rates an object. The target, the rating parameters and the current contents of pResult are
	/// each copied into their own unmanaged block, and the three pointers are passed to
	/// DataStore_RateObjectInt.
	/// </summary>
	public static bool DataStore_RateObject(ref WUNP_DATASTORERATINGTARGET pTarget, ref WUNP_DATASTORERATOBJECTPARAM pRateParam, ref WUNP_DATASTORERATINGINFO pResult, ref uint pNetErrCode, ref int pReturnCode)
	{
		IntPtr pTargeType = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_DATASTORERATINGTARGET)));
		Marshal.StructureToPtr(pTarget, pTargeType, false);
		IntPtr pRateParamType = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_DATASTORERATOBJECTPARAM)));
		Marshal.StructureToPtr(pRateParam, pRateParamType, false);
		IntPtr pResultType = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_DATASTORERATINGINFO)));
		// pResult is also copied in so that the native side receives an initialised block of the
		// right size to write into.
		Marshal.StructureToPtr(pResult, pResultType, false);

		bool retVal = DataStore_RateObjectInt(pTargeType, pRateParamType, pResultType, ref pNetErrCode, ref pReturnCode);
		// The result is read back only on success. On false, pResult keeps the values the caller
		// passed in, while the error codes are still updated through their ref parameters.
		if (retVal)
			pResult = (WUNP_DATASTORERATINGINFO)Marshal.PtrToStructure(pResultType, typeof(WUNP_DATASTORERATINGINFO));
		
		// Blocks are freed in reverse order of allocation, after the result has been read back.
		Marshal.FreeHGlobal(pResultType);
		Marshal.FreeHGlobal(pRateParamType);
		Marshal.FreeHGlobal(pTargeType);
		return retVal;
	}



	/// <summary>
	/// The asynchronous form of rating an object: it passes only the target and the parameters,
	/// with no result block, and identifies the operation by the published id.
	/// </summary>
	public static bool DataStore_RateObjectAsync(ref WUNP_DATASTORERATINGTARGET pTarget, ref WUNP_DATASTORERATOBJECTPARAM pRateParam, ref UInt32 asyncId)
	{
		IntPtr pTargeType = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_DATASTORERATINGTARGET)));
		Marshal.StructureToPtr(pTarget, pTargeType, false);
		IntPtr pRateParamType = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_DATASTORERATOBJECTPARAM)));
		Marshal.StructureToPtr(pRateParam, pRateParamType, false);
		// The id is assigned to asyncId before the call, whatever the call returns.
		asyncId = PublishAsyncId();
		bool retVal = DataStore_RateObjectAsyncInt(pTargeType, pRateParamType, asyncId);

		Marshal.FreeHGlobal(pRateParamType);
		Marshal.FreeHGlobal(pTargeType);
		return retVal;
	}



	/// <summary>
	/// Reads the rating for a target into pResult. accessPassword defaults to 0 and is passed
	/// through unchanged as a plain value, not in a block.
	/// </summary>
	public static bool DataStore_GetRating(ref WUNP_DATASTORERATINGTARGET pTarget, ref WUNP_DATASTORERATINGINFO pResult, ref uint pNetErrCode, ref int pReturnCode, UInt64 accessPassword = 0)
	{
		IntPtr pTargeType = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_DATASTORERATINGTARGET)));
		Marshal.StructureToPtr(pTarget, pTargeType, false);
		IntPtr pResultType = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_DATASTORERATINGINFO)));
		Marshal.StructureToPtr(pResult, pResultType, false);

		// As in DataStore_RateObject, pResult is overwritten only when this call returns true.
		bool retVal = DataStore_GetRatingInt(pTargeType, pResultType, ref pNetErrCode, ref pReturnCode, accessPassword);
		if (retVal)
			pResult = (WUNP_DATASTORERATINGINFO)Marshal.PtrToStructure(pResultType, typeof(WUNP_DATASTORERATINGINFO));

		Marshal.FreeHGlobal(pResultType);
		Marshal.FreeHGlobal(pTargeType);
		return retVal;
	}


	/// <summary>
	/// Requests a rating under a published id. Only the target needs unmanaged memory, and that
	/// block is freed as soon as the call returns.
	/// </summary>
	public static bool DataStore_GetRatingAsync(ref WUNP_DATASTORERATINGTARGET pTarget, UInt64 accessPassword, ref UInt32 asyncId)
	{
		IntPtr pTargeType = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_DATASTORERATINGTARGET)));
		Marshal.StructureToPtr(pTarget, pTargeType, false);
		// The id is published before the native call and returned through asyncId.
		asyncId = PublishAsyncId();
		bool retVal = DataStore_GetRatingAsyncInt(pTargeType, accessPassword, asyncId);

		Marshal.FreeHGlobal(pTargeType);
		return retVal;
	}

}
