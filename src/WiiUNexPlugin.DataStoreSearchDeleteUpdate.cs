/*
 * Converts managed DataStore request structures into unmanaged memory and passes them to the
 * matching `...Int` call, covering search, delete, update, get, touch and get-meta. Nested values
 * such as id lists, times, tags and persistence targets are copied into blocks allocated with
 * `AllocHGlobal`. The pointers to those blocks go into an `_INT` struct, which is itself marshaled
 * into one more block. Async variants take a fresh id from `PublishAsyncId`, hand it to the call
 * and return it through `asyncId`, while synchronous ones return the network error and return code
 * by reference. Each method frees the blocks it allocated after the call returns, and only
 * `DataStore_GetObject` and `DataStore_GetMeta` copy results back.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class WiiUNexPlugin : MonoBehaviour
{
    /// <summary>
    /// Builds a `WUNP_DATASTORESEARCHPARAM_INT` whose array, time, range and tag fields are
    /// pointers to separately allocated blocks. It marshals that struct into one more block and
    /// starts the search under a new async id. Every block is freed once the call returns, so none
    /// of this memory outlives the method.
    /// </summary>
    public static bool DataStore_SearchObjectAsync(ref WUNP_DATASTORESEARCHPARAM pSearchParam, ref uint asyncId)
    {
        int size;
        WUNP_DATASTORESEARCHPARAM_INT param = default(WUNP_DATASTORESEARCHPARAM_INT);
        param.searchType = pSearchParam.searchType;
        param.ownerIdCount = pSearchParam.ownerIdCount;
        // The owner-id block is allocated only for a positive count. With a count of zero,
        // `pOwnerId` keeps its default value and the matching free below is skipped.
        if (param.ownerIdCount>0) {
            // Ids are packed back to back at 4 bytes each, so 3 owner ids take 12 bytes and are
            // written at offsets 0, 4 and 8.
            size = sizeof(uint) * (int)param.ownerIdCount;
            param.pOwnerId = Marshal.AllocHGlobal(size);
            IntPtr ptr = new IntPtr(param.pOwnerId.ToInt32());
            for (int i = 0; i < param.ownerIdCount; ++i) {
                // The `ownerId` array must hold at least `ownerIdCount` entries, because the loop
                // indexes it up to that count.
                Marshal.StructureToPtr(pSearchParam.ownerId[i], ptr, false);
                ptr = new IntPtr(ptr.ToInt32() + sizeof(uint));
            }
        }
        param.ownerType = pSearchParam.ownerType;
        param.destinationIdCount = pSearchParam.destinationIdCount;
        // Destination ids use the same packing and zero-count rule as owner ids.
        if (param.destinationIdCount>0) {
            size = sizeof(uint) * (int)param.destinationIdCount;
            param.pDestinationId = Marshal.AllocHGlobal(size);
            IntPtr ptr = new IntPtr(param.pDestinationId.ToInt32());
            for (int i = 0; i < param.destinationIdCount; ++i) {
                Marshal.StructureToPtr(pSearchParam.destinationId[i], ptr, false);
                ptr = new IntPtr(ptr.ToInt32() + sizeof(uint));
            }
        }
        param.dataType = pSearchParam.dataType;
        // All four date bounds are marshaled into their own `WUNP_DATETIME`-sized blocks, even
        // when the caller leaves them at their default values.
        size = Marshal.SizeOf(typeof(WUNP_DATETIME));
        param.pCreatedAfter = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pSearchParam.createdAfter, param.pCreatedAfter, false);
        param.pCreatedBefore = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pSearchParam.createdBefore, param.pCreatedBefore, false);
        param.pUpdatedAfter = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pSearchParam.updatedAfter, param.pUpdatedAfter, false);
        param.pUpdatedBefore = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pSearchParam.updatedBefore, param.pUpdatedBefore, false);
        param.sortOrderColumn = pSearchParam.sortOrderColumn;
        param.sortOrder = pSearchParam.sortOrder;
        size = Marshal.SizeOf(typeof(WUNP_DATASTORERESULTRANGE));
        param.pResultRange = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pSearchParam.resultRange, param.pResultRange, false);
        param.resultOption = pSearchParam.resultOption;
        // Each tag gets a fixed 48-byte slot. `Marshal.Copy` of a `char[]` writes 2 bytes per
        // character, so the 24-character cap below fills exactly one slot.
        int tagSize = 48;
        param.tagsCount = pSearchParam.tagsCount;
        // For example, 5 tags need 5 × 48 = 240 bytes. With no tags, `pTags` is `IntPtr.Zero` and
        // the loop does not run.
        int numBytes = tagSize * (int)param.tagsCount;
        if (numBytes>0) {
            param.pTags = Marshal.AllocHGlobal(numBytes);
        }
        else {
            param.pTags = IntPtr.Zero;
        }
        IntPtr tagPtr = new IntPtr(param.pTags.ToInt32());
        for (int i = 0; i < param.tagsCount; ++i) {
            // A terminator is appended before the cut. "abc" becomes 4 characters and 8 bytes in
            // its slot, and a 23-character tag keeps its terminator. Anything of 24 characters or
            // more is cut to exactly 24, filling the slot.
            string tmp = pSearchParam.tags[i]+"\0";
            if (tmp.Length > 24) {
                tmp = tmp.Remove(24);
            }
            char[] tag_cs = tmp.ToCharArray();
            Marshal.Copy(tag_cs, 0, tagPtr, tag_cs.Length);
            // The pointer always advances by the full 48-byte slot, whatever length was copied, so
            // tag i starts at offset 48 × i.
            tagPtr = new IntPtr(tagPtr.ToInt32() + tagSize);
        }
        param.minimalRatingFrequency = pSearchParam.minimalRatingFrequency;

        // The size is taken from the filled-in struct after all its pointer fields are set. It is
        // marshaled last so the copy holds those pointers.
        size = Marshal.SizeOf(param);
        IntPtr pParam = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(param, pParam, false);
        asyncId = PublishAsyncId();
        bool result = DataStore_SearchObjectAsyncInt(pParam, asyncId);
        Marshal.FreeHGlobal(pParam);
        // The frees mirror the allocation conditions above, so a block that was never allocated is
        // never freed.
        if (pSearchParam.tagsCount > 0) {
            Marshal.FreeHGlobal(param.pTags);
        }
        Marshal.FreeHGlobal(param.pResultRange);        
        Marshal.FreeHGlobal(param.pUpdatedBefore);        
        Marshal.FreeHGlobal(param.pUpdatedAfter);        
        Marshal.FreeHGlobal(param.pCreatedBefore);        
        Marshal.FreeHGlobal(param.pCreatedAfter);        
        if (param.destinationIdCount > 0) {
            Marshal.FreeHGlobal(param.pDestinationId);        
        }
        if (param.ownerIdCount > 0) {
            Marshal.FreeHGlobal(param.pOwnerId);        
        }
        return result;
    }
    /// <summary>
    /// Only the type of `param` is used, to size the block. The caller's `pDelParam` is what gets
    /// marshaled.
    /// </summary>
    public static bool DataStore_DeleteObject(ref WUNP_DATASTOREDELETEPARAM pDelParam, ref uint pNetErrCode, ref int pReturnCode)
    {
        WUNP_DATASTOREDELETEPARAM param = default(WUNP_DATASTOREDELETEPARAM);
        int size = Marshal.SizeOf(param);
        IntPtr pParam = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pDelParam, pParam, false);
        // The error and return codes come back through the by-ref arguments. The `bool` result is
        // passed through unchanged.
        bool result = DataStore_DeleteObjectInt(pParam, ref pNetErrCode, ref pReturnCode);
        Marshal.FreeHGlobal(pParam);
        return result;
    }
    /// <summary>
    /// Same marshaling as `DataStore_DeleteObject`, but the outcome is reported later under the id
    /// published into `asyncId`.
    /// </summary>
    public static bool DataStore_DeleteObjectAsync(ref WUNP_DATASTOREDELETEPARAM pDelParam, ref uint asyncId)
    {
        WUNP_DATASTOREDELETEPARAM param = default(WUNP_DATASTOREDELETEPARAM);
        int size = Marshal.SizeOf(param);
        IntPtr pParam = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pDelParam, pParam, false);
        asyncId = PublishAsyncId();
        bool result = DataStore_DeleteObjectAsyncInt(pParam, asyncId);
        Marshal.FreeHGlobal(pParam);
        return result;
    }
    /// <summary>
    /// Sends `pUpdateParam` together with a payload built from `array`. The payload length in bytes
    /// is taken from `pUpdateParam.size`, not from the array length.
    /// </summary>
    public static bool DataStore_UpdateObject<T>(ref WUNP_DATASTOREUPDATEPARAM pUpdateParam,
        ref T[] array, ref uint pNetErrCode, ref int pReturnCode) where T : struct
    {
        int size;
        size = Marshal.SizeOf(typeof(WUNP_DATASTOREUPDATEPARAM));
        IntPtr pParam = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pUpdateParam, pParam, false);

        size = (int)pUpdateParam.size;
        IntPtr pBuf = Marshal.AllocHGlobal(size);
        size = Marshal.SizeOf(typeof(T));
        // The element count is the payload size divided by the marshaled size of `T`. A 20-byte
        // size with an 8-byte `T` writes 2 elements and leaves the last 4 bytes unwritten. `array`
        // must hold at least that many entries.
        int numElement = (int)(pUpdateParam.size / size);
        IntPtr tmpPtr = new IntPtr(pBuf.ToInt32());
        for (int i = 0; i < numElement; ++i) {
            Marshal.StructureToPtr(array[i], tmpPtr, false);
            tmpPtr = new IntPtr(tmpPtr.ToInt32()+size);
        }

        // Both blocks are freed right after the call, whatever its result.
        bool result = DataStore_UpdateObjectInt(pParam, pBuf, ref pNetErrCode, ref pReturnCode);
        Marshal.FreeHGlobal(pBuf);
        Marshal.FreeHGlobal(pParam);
        return result;
    }
    /// <summary>
    /// Builds the same parameter and payload blocks as `DataStore_UpdateObject`, then starts the
    /// update under a new async id instead of waiting for codes.
    /// </summary>
    public static bool DataStore_UpdateObjectAsync<T>(ref WUNP_DATASTOREUPDATEPARAM pUpdateParam,
        ref T[] array, ref uint asyncId) where T : struct
    {
        int size;
        size = Marshal.SizeOf(typeof(WUNP_DATASTOREUPDATEPARAM));
        IntPtr pParam = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pUpdateParam, pParam, false);

        size = (int)pUpdateParam.size;
        IntPtr pBuf = Marshal.AllocHGlobal(size);
        size = Marshal.SizeOf(typeof(T));
        int numElement = (int)(pUpdateParam.size / size);
        IntPtr tmpPtr = new IntPtr(pBuf.ToInt32());
        for (int i = 0; i < numElement; ++i) {
            Marshal.StructureToPtr(array[i], tmpPtr, false);
            tmpPtr = new IntPtr(tmpPtr.ToInt32()+size);
        }

        asyncId = PublishAsyncId();
        bool result = DataStore_UpdateObjectAsyncInt(pParam, pBuf, asyncId);
        Marshal.FreeHGlobal(pBuf);
        Marshal.FreeHGlobal(pParam);
        return result;
    }
    /// <summary>
    /// Reads an object into an unmanaged buffer of `getBufSize` bytes, then rebuilds `array` from
    /// the bytes the call reports as written.
    /// </summary>
    public static bool DataStore_GetObject<T> (ref WUNP_DATASTOREGETPARAM pGetParam, ref T[] array, uint getBufSize, ref uint pWrittenSize, ref uint pNetErrCode, ref int pReturnCode) where T : struct
    {
        bool result;

        WUNP_DATASTOREGETPARAM_INT param = default(WUNP_DATASTOREGETPARAM_INT);
        param.dataId = pGetParam.dataId;
        param.accessPassword = pGetParam.accessPassword;
        // The persistence target is copied field by field into its own block, and `param` stores
        // only a pointer to that block.
        WUNP_DATASTOREPERSISTENCETARGET persistenceTarget = default(WUNP_DATASTOREPERSISTENCETARGET);
        persistenceTarget.ownerId = pGetParam.persistenceTarget.ownerId;
        persistenceTarget.persistenceSlotId = pGetParam.persistenceTarget.persistenceSlotId;
        int size = Marshal.SizeOf(typeof(WUNP_DATASTOREPERSISTENCETARGET));
        param.pPersistenceTarget = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(persistenceTarget, param.pPersistenceTarget, false);

        size = Marshal.SizeOf(param);
        IntPtr pParam = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(param, pParam, false);

        IntPtr pWritten;
        IntPtr pBuf;
        // A 4-byte block receives the written byte count, which is read back as a `uint`.
        pWritten = Marshal.AllocHGlobal (4);
        pBuf = Marshal.AllocHGlobal ((int)getBufSize);

        result = DataStore_GetObjectInt(pParam, pBuf, getBufSize, pWritten, ref pNetErrCode, ref pReturnCode);

        // On failure, neither `array` nor `pWrittenSize` is touched, and the caller keeps its old
        // values.
        if (result) {
            pWrittenSize = (uint)Marshal.PtrToStructure(pWritten, typeof(uint));
            size = Marshal.SizeOf(typeof(T));
            // Whole elements only: 100 written bytes with a 12-byte `T` give 8 elements, and the
            // trailing 4 bytes are ignored. `array` is replaced with a new array of exactly that
            // length.
            int numElement = (int)(pWrittenSize / size);
            array = new T[numElement];
            IntPtr tmpPtr = new IntPtr(pBuf.ToInt32());
            for (int i = 0; i < numElement; ++i) {
                array[i] = (T)Marshal.PtrToStructure(tmpPtr, typeof(T));
                tmpPtr = new IntPtr(tmpPtr.ToInt32() + size);
            }
        }

        // The persistence-target block is freed after `pParam`, which holds its address. Both are
        // freed whether or not the call succeeded.
        Marshal.FreeHGlobal(pBuf);
        Marshal.FreeHGlobal(pWritten);
        Marshal.FreeHGlobal(pParam);
        Marshal.FreeHGlobal(param.pPersistenceTarget);

        return result;
    }
    /// <summary>
    /// Marshals the same request as `DataStore_GetObject`, but passes only the buffer size. No
    /// buffer or array is handled here.
    /// </summary>
    public static bool DataStore_GetObjectAsync (ref WUNP_DATASTOREGETPARAM pGetParam, uint getBufSize, ref uint asyncId)
    {
        WUNP_DATASTOREGETPARAM_INT param = default(WUNP_DATASTOREGETPARAM_INT);
        param.dataId = pGetParam.dataId;
        param.accessPassword = pGetParam.accessPassword;
        WUNP_DATASTOREPERSISTENCETARGET persistenceTarget = default(WUNP_DATASTOREPERSISTENCETARGET);
        persistenceTarget.ownerId = pGetParam.persistenceTarget.ownerId;
        persistenceTarget.persistenceSlotId = pGetParam.persistenceTarget.persistenceSlotId;
        int size = Marshal.SizeOf(typeof(WUNP_DATASTOREPERSISTENCETARGET));
        param.pPersistenceTarget = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(persistenceTarget, param.pPersistenceTarget, false);

        size = Marshal.SizeOf(param);
        IntPtr pParam = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(param, pParam, false);

        asyncId = PublishAsyncId();
        bool result = DataStore_GetObjectAsyncInt(pParam, getBufSize, asyncId);
        Marshal.FreeHGlobal(pParam);
        Marshal.FreeHGlobal(param.pPersistenceTarget);
        return result;
    }
    /// <summary>
    /// The touch parameter needs no nested pointers, so a single block holding a copy of
    /// `pTouchParam` is enough.
    /// </summary>
    public static bool DataStore_TouchObject (ref WUNP_DATASTORETOUCHPARAM pTouchParam, ref uint pNetErrCode, ref int pReturnCode)
    {
        int size = Marshal.SizeOf(typeof(WUNP_DATASTORETOUCHPARAM));
        IntPtr pParam = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pTouchParam, pParam, false);
        bool result = DataStore_TouchObjectInt(pParam, ref pNetErrCode, ref pReturnCode);
        Marshal.FreeHGlobal(pParam);
        return result;
    }
    /// <summary>
    /// Async form of `DataStore_TouchObject`, returning the new id through `asyncId` instead of the
    /// codes.
    /// </summary>
    public static bool DataStore_TouchObjectAsync (ref WUNP_DATASTORETOUCHPARAM pTouchParam, ref uint asyncId)
    {
        int size = Marshal.SizeOf(typeof(WUNP_DATASTORETOUCHPARAM));
        IntPtr pParam = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pTouchParam, pParam, false);
        asyncId = PublishAsyncId();
        bool result = DataStore_TouchObjectAsyncInt(pParam, asyncId);
        Marshal.FreeHGlobal(pParam);
        return result;
    }
    /// <summary>
    /// Fetches an object's metadata. Every output field of `WUNP_DATASTOREMETAINFO_INT` is pointed
    /// at a preallocated buffer for the call to fill. On success, `DataStore_ExchangeMetaInfo`
    /// converts the filled block into `pResultParam`.
    /// </summary>
    public static bool DataStore_GetMeta (ref WUNP_DATASTOREGETMETAPARAM pGetMetaParam, ref WUNP_DATASTOREMETAINFO pResultParam, ref uint pNetErrCode, ref int pReturnCode)
    {
        WUNP_DATASTOREGETMETAPARAM_INT param = default(WUNP_DATASTOREGETMETAPARAM_INT);
        param.dataId = pGetMetaParam.dataId;
        param.resultOption = pGetMetaParam.resultOption;
        param.accessPassword = pGetMetaParam.accessPassword;
        WUNP_DATASTOREPERSISTENCETARGET persistenceTarget = default(WUNP_DATASTOREPERSISTENCETARGET);
        persistenceTarget.ownerId = pGetMetaParam.persistenceTarget.ownerId;
        persistenceTarget.persistenceSlotId = pGetMetaParam.persistenceTarget.persistenceSlotId;
        int size = Marshal.SizeOf(typeof(WUNP_DATASTOREPERSISTENCETARGET));
        param.pPersistenceTarget = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(persistenceTarget, param.pPersistenceTarget, false);

        size = Marshal.SizeOf(param);
        IntPtr pParam = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(param, pParam, false);

        int intSize = Marshal.SizeOf(typeof(WUNP_DATASTOREMETAINFO_INT));
        WUNP_DATASTOREMETAINFO_INT info = default(WUNP_DATASTOREMETAINFO_INT);
        int permissionSize = Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
        WUNP_DATASTOREPERMISSION_INT accessPermission = default(WUNP_DATASTOREPERMISSION_INT);
        WUNP_DATASTOREPERMISSION_INT updatePermission = default(WUNP_DATASTOREPERMISSION_INT);
        // The name buffer is 128 bytes, which is 64 two-byte characters. The loop below zero-fills
        // all of them before the call.
        int nameSize = 128;
        int timeSize = Marshal.SizeOf(typeof(WUNP_DATETIME));
        // The tag buffer uses the same 48-byte slot per tag as the search request, times
        // `WUNP_NOTIFICATION_TYPE_MESBIN` slots. The rating buffer is sized with the same
        // multiplier.
        int tagSize = WUNP_NOTIFICATION_TYPE_MESBIN * 48;
        int ratingSize = Marshal.SizeOf(typeof(WUNP_DATASTORERATINGINFO)) * WUNP_NOTIFICATION_TYPE_MESBIN;
        int metaSize = 1024;

        info.pName = Marshal.AllocHGlobal(nameSize);
        char[] name = new char[64];
        for (int i = 0; i < 64; ++i) {
            name[i] = '\0';
        }
        Marshal.Copy(name, 0, info.pName, 64);
        accessPermission.permission = 0;
        // Room for 100 recipient ids, or 400 bytes, is set aside for each permission. The count
        // field tells the call how large the list buffer is.
        accessPermission.recipientIdCount = 100;
        accessPermission.pRecipientIds = Marshal.AllocHGlobal(sizeof(uint) * (int)accessPermission.recipientIdCount);
        info.pAccessPermission = Marshal.AllocHGlobal(permissionSize);
        // The permission struct is marshaled only after `pRecipientIds` is set, so the copy
        // carries that pointer.
        Marshal.StructureToPtr(accessPermission, info.pAccessPermission, false);
        updatePermission.permission = 0;
        updatePermission.recipientIdCount = 100;
        updatePermission.pRecipientIds = Marshal.AllocHGlobal(sizeof(uint) * (int)updatePermission.recipientIdCount);
        info.pUpdatePermission = Marshal.AllocHGlobal(permissionSize);
        Marshal.StructureToPtr(updatePermission, info.pUpdatePermission, false);
        info.pCreateTime = Marshal.AllocHGlobal(timeSize);
        info.pUpdateTime = Marshal.AllocHGlobal(timeSize);
        info.pReferredTime = Marshal.AllocHGlobal(timeSize);
        info.pExpireTime = Marshal.AllocHGlobal(timeSize);
        info.pTags = Marshal.AllocHGlobal(tagSize);
        info.pRating = Marshal.AllocHGlobal(ratingSize);
        info.pMeta = Marshal.AllocHGlobal(metaSize);

        IntPtr pInfo = Marshal.AllocHGlobal(intSize);
        // `info` is marshaled last, after all its pointer fields are assigned.
        Marshal.StructureToPtr(info, pInfo, false);

        bool result = DataStore_GetMetaInt(pParam, pInfo, ref pNetErrCode, ref pReturnCode);
        if (result) {
            // `pResultParam` is written only when the call succeeds. Otherwise it keeps the
            // caller's values.
            DataStore_ExchangeMetaInfo(ref pResultParam, pInfo);
        }

        Marshal.FreeHGlobal(pInfo);
        Marshal.FreeHGlobal(info.pMeta);
        Marshal.FreeHGlobal(info.pRating);
        Marshal.FreeHGlobal(info.pTags);
        Marshal.FreeHGlobal(info.pExpireTime);
        Marshal.FreeHGlobal(info.pReferredTime);
        Marshal.FreeHGlobal(info.pUpdateTime);
        Marshal.FreeHGlobal(info.pCreateTime);
        Marshal.FreeHGlobal(info.pUpdatePermission);
        // Each permission's recipient list is a separate allocation from its permission block and
        // has to be freed on its own.
        Marshal.FreeHGlobal(updatePermission.pRecipientIds);
        Marshal.FreeHGlobal(info.pAccessPermission);
        Marshal.FreeHGlobal(accessPermission.pRecipientIds);
        Marshal.FreeHGlobal(info.pName);

        Marshal.FreeHGlobal(pParam);
        Marshal.FreeHGlobal(param.pPersistenceTarget);
        return result;
    }
    /// <summary>
    /// Async form of `DataStore_GetMeta`. It marshals only the request, and no metadata buffers are
    /// allocated here.
    /// </summary>
    public static bool DataStore_GetMetaAsync (ref WUNP_DATASTOREGETMETAPARAM pGetMetaParam, ref uint asyncId)
    {
        WUNP_DATASTOREGETMETAPARAM_INT param = default(WUNP_DATASTOREGETMETAPARAM_INT);
        param.dataId = pGetMetaParam.dataId;
        param.resultOption = pGetMetaParam.resultOption;
        param.accessPassword = pGetMetaParam.accessPassword;
        WUNP_DATASTOREPERSISTENCETARGET persistenceTarget = default(WUNP_DATASTOREPERSISTENCETARGET);
        persistenceTarget.ownerId = pGetMetaParam.persistenceTarget.ownerId;
        persistenceTarget.persistenceSlotId = pGetMetaParam.persistenceTarget.persistenceSlotId;
        int size = Marshal.SizeOf(typeof(WUNP_DATASTOREPERSISTENCETARGET));
        param.pPersistenceTarget = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(persistenceTarget, param.pPersistenceTarget, false);

        size = Marshal.SizeOf(param);
        IntPtr pParam = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(param, pParam, false);

        asyncId = PublishAsyncId();
        bool result = DataStore_GetMetaAsyncInt(pParam, asyncId);
        Marshal.FreeHGlobal(pParam);
        Marshal.FreeHGlobal(param.pPersistenceTarget);
        return result;
    }
}
