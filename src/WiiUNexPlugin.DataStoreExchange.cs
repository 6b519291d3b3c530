/*
 * Converts DataStore requests and results between managed structs and the pointer-based _INT
 * layouts that the native ...Int methods take. Outgoing methods allocate unmanaged memory with
 * AllocHGlobal for each nested string, array and struct, and write the values with StructureToPtr
 * or Copy. They store those pointers in the _INT struct, marshal that struct last, call the native
 * method, and free what they allocated once it returns. Strings cross as UTF-16 with fixed limits:
 * 64 chars for names, 24 chars in 48-byte slots for tags. The search path preallocates a whole
 * result tree for the native call to fill, then reads it back through
 * DataStore_ExchangeSearchResult and DataStore_ExchangeMetaInfo before releasing it.
 */
using System.Runtime.InteropServices;

using UnityEngine;

public partial class WiiUNexPlugin : MonoBehaviour
{
    //------------------------------------------------
    // DataStore
    //------------------------------------------------
    public static bool DataStore_PostObjectAsync<T>
    (
        ref WUNP_DATASTOREPOSTPARAM pUpParam, ref T[] array, ref uint asyncId
    ) where T : struct
    {
        // Builds an unmanaged copy of pUpParam and of the payload array, starts the native post
        // under a newly published async id, and returns DataStore_PostObjectAsyncInt's result
        // after freeing every block it allocated. Payload elements are written back to back at a
        // stride of Marshal.SizeOf(typeof(T)).
        WUNP_DATASTOREPOSTPARAM_INT pUpParamInt = new WUNP_DATASTOREPOSTPARAM_INT();
        
        pUpParamInt.size = pUpParam.size;
        // A terminator is appended and the result is capped at 64 chars. "abc" becomes "abc\0", 4
        // chars. A name of 64 or more chars is cut to exactly 64, which drops the terminator.
        var tmpStr = pUpParam.name + "\0";
        if (tmpStr.Length > 64)
        {
            tmpStr = tmpStr.Remove(64);
        }
        // Two bytes per UTF-16 char, so "abc\0" needs 8 bytes.
        int tmpInt = 2 * tmpStr.Length;
        pUpParamInt.pName = System.Runtime.InteropServices.Marshal.AllocHGlobal(tmpInt);
        char[] tmpCharArr = tmpStr.ToCharArray();
        // Marshal.Copy of a char array writes each char as one 16-bit code unit, so the block
        // holds the UTF-16 string.
        System.Runtime.InteropServices.Marshal.Copy(tmpCharArr, 0, pUpParamInt.pName, tmpCharArr.Length);

        pUpParamInt.dataType = pUpParam.dataType;
        pUpParamInt.period = pUpParam.period;

        WUNP_DATASTOREPERMISSION_INT tmpAccessPerimisionStructInt = new WUNP_DATASTOREPERMISSION_INT();
        tmpAccessPerimisionStructInt.permission = (uint)pUpParam.accessPermission.permission;
        tmpAccessPerimisionStructInt.recipientIdCount = pUpParam.accessPermission.recipientIdCount;
        // Recipient ids go into a separate block of 4 bytes each, so 3 ids take 12 bytes. With a
        // count of zero the pointer is set to zero instead and nothing is allocated.
        if (tmpAccessPerimisionStructInt.recipientIdCount > 0)
        {
            tmpAccessPerimisionStructInt.pRecipientIds = System.Runtime.InteropServices.Marshal.AllocHGlobal(4 * (int)tmpAccessPerimisionStructInt.recipientIdCount);
            // A walking copy advances through the block so that pRecipientIds keeps the base
            // address needed for the later free.
            System.IntPtr proxyPtrCopy = new System.IntPtr(tmpAccessPerimisionStructInt.pRecipientIds.ToInt32());
            for (int i = 0; i < tmpAccessPerimisionStructInt.recipientIdCount; i++)
            {
                // recipientIds must hold at least recipientIdCount entries, or the index throws
                // partway through the marshalling.
                System.Runtime.InteropServices.Marshal.StructureToPtr(pUpParam.accessPermission.recipientIds[i], proxyPtrCopy, false);
                proxyPtrCopy = new System.IntPtr(proxyPtrCopy.ToInt32() + 4);
            }
        }
        else
        {
            tmpAccessPerimisionStructInt.pRecipientIds = System.IntPtr.Zero;
        }
        // This size is reused unchanged for the update-permission block below, since both blocks
        // hold the same struct type.
        tmpInt = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
        pUpParamInt.pAccessPermission = System.Runtime.InteropServices.Marshal.AllocHGlobal(tmpInt);
        // The unmanaged struct stores only the pointer to the recipient block. That block is freed
        // later through the managed copy, tmpAccessPerimisionStructInt, which keeps the same
        // pointer.
        System.Runtime.InteropServices.Marshal.StructureToPtr(tmpAccessPerimisionStructInt, pUpParamInt.pAccessPermission, false);

        WUNP_DATASTOREPERMISSION_INT tmpUpdatePermisionStructInt = new WUNP_DATASTOREPERMISSION_INT();
        tmpUpdatePermisionStructInt.permission = (uint)pUpParam.updatePermission.permission;
        tmpUpdatePermisionStructInt.recipientIdCount = pUpParam.updatePermission.recipientIdCount;
        if (tmpUpdatePermisionStructInt.recipientIdCount > 0)
        {
            tmpUpdatePermisionStructInt.pRecipientIds = System.Runtime.InteropServices.Marshal.AllocHGlobal(4 * (int)tmpUpdatePermisionStructInt.recipientIdCount);
            System.IntPtr proxyPtrCopy = new System.IntPtr(tmpUpdatePermisionStructInt.pRecipientIds.ToInt32());
            for (int i = 0; i < tmpUpdatePermisionStructInt.recipientIdCount; i++)
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr(pUpParam.updatePermission.recipientIds[i], proxyPtrCopy, false);
                proxyPtrCopy = new System.IntPtr(proxyPtrCopy.ToInt32() + 4);
            }
        }
        else
        {
            tmpUpdatePermisionStructInt.pRecipientIds = System.IntPtr.Zero;
        }
        // tmpInt still holds the size of WUNP_DATASTOREPERMISSION_INT taken above.
        pUpParamInt.pUpdatePermission = System.Runtime.InteropServices.Marshal.AllocHGlobal(tmpInt);
        System.Runtime.InteropServices.Marshal.StructureToPtr(tmpUpdatePermisionStructInt, pUpParamInt.pUpdatePermission, false);

        pUpParamInt.dataFlag = (uint)pUpParam.dataFlag;
        // Each tag occupies a fixed 48-byte slot, room for 24 UTF-16 chars.
        tmpInt = 48;
        pUpParamInt.tagsCount = pUpParam.tagsCount;
        int tmpInt2 = tmpInt * (int)pUpParamInt.tagsCount;
        // tmpInt2 is kept until the end because the free of pTags is guarded by the same test.
        if (tmpInt2 > 0)
        {
            pUpParamInt.pTags = System.Runtime.InteropServices.Marshal.AllocHGlobal(tmpInt2);
        }
        else
        {
            pUpParamInt.pTags = System.IntPtr.Zero;
        }
        System.IntPtr tmpIntPtr = new System.IntPtr(pUpParamInt.pTags.ToInt32());
        for (long i = 0; i < (long)pUpParamInt.tagsCount; i++)
        {
            // Each tag gets a terminator and is capped at 24 chars. "red" writes "red\0" (8 bytes)
            // at the slot start, and the rest of the 48-byte slot keeps whatever AllocHGlobal
            // returned. A tag of 24 or more chars fills the slot with no terminator.
            tmpStr = pUpParam.tags[i] + "\0";
            if (tmpStr.Length > 24)
            {
                tmpStr = tmpStr.Remove(24);
            }
            tmpCharArr = tmpStr.ToCharArray();
            System.Runtime.InteropServices.Marshal.Copy(tmpCharArr, 0, tmpIntPtr, tmpCharArr.Length);
            tmpIntPtr = new System.IntPtr(tmpIntPtr.ToInt32() + tmpInt);
        }

        // Rating entries are written contiguously at a stride of
        // Marshal.SizeOf(WUNP_DATASTORERATINGINIT). ratingInit must have at least ratingInitCount
        // entries.
        tmpInt = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORERATINGINIT));
        pUpParamInt.ratingInitCount = pUpParam.ratingInitCount;
        if (pUpParamInt.ratingInitCount > 0)
        {
            pUpParamInt.pRatingInit = Marshal.AllocHGlobal(tmpInt * (int)pUpParamInt.ratingInitCount);
        }
        else
        {
            pUpParamInt.pRatingInit = System.IntPtr.Zero;
        }
        tmpIntPtr = new System.IntPtr(pUpParamInt.pRatingInit.ToInt32());
        for (long i = 0; i < (long)pUpParamInt.ratingInitCount; i++)
        {
            System.Runtime.InteropServices.Marshal.StructureToPtr(pUpParam.ratingInit[i], tmpIntPtr, false);
            tmpIntPtr = new System.IntPtr(tmpIntPtr.ToInt32() + tmpInt);
        }

        pUpParamInt.metaCount = pUpParam.metaCount;
        tmpInt = (int)pUpParamInt.metaCount;
        // metaCount is a byte count copied straight from meta. When it is zero, pMeta stays at the
        // zero the new struct started with, and the free below is skipped by the matching test.
        if (tmpInt > 0)
        {
            pUpParamInt.pMeta = System.Runtime.InteropServices.Marshal.AllocHGlobal(tmpInt);
            System.Runtime.InteropServices.Marshal.Copy(pUpParam.meta, 0, pUpParamInt.pMeta, (int)pUpParamInt.metaCount);
        }
        
        tmpInt = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTOREPERSISTENCE));
        // The persistence block is allocated even when no other optional part is present, and it
        // is always freed.
        pUpParamInt.pPersistence = System.Runtime.InteropServices.Marshal.AllocHGlobal(tmpInt);
        System.Runtime.InteropServices.Marshal.StructureToPtr(pUpParam.persistence, pUpParamInt.pPersistence, false);
        
        // The outer struct is marshalled only now, because it must already carry every pointer set
        // above.
        tmpInt = System.Runtime.InteropServices.Marshal.SizeOf(pUpParamInt);
        System.IntPtr pUpParamPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(tmpInt);
        System.Runtime.InteropServices.Marshal.StructureToPtr(pUpParamInt, pUpParamPtr, false);


        // データのパック
        System.IntPtr pUpBufPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal((int)pUpParam.size);

        tmpInt = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
        // Element count is size divided by the element size. With size 10 and a 4-byte T, 2
        // elements fill 8 bytes and the last 2 bytes of the buffer stay as allocated. array must
        // have at least that many elements.
        int tmpInt3 = (int)((long)pUpParam.size / tmpInt);
        System.IntPtr tmpIntPtr2 = new System.IntPtr(pUpBufPtr.ToInt32());
        for (int i = 0; i < tmpInt3; i++)
        {
            System.Runtime.InteropServices.Marshal.StructureToPtr(array[i], tmpIntPtr2, false);
            tmpIntPtr2 = new System.IntPtr(tmpIntPtr2.ToInt32() + tmpInt);
        }

        // The new id is written to the caller's asyncId before the native call, and the same value
        // is passed to that call.
        asyncId = WiiUNexPlugin.PublishAsyncId();
        bool boRet = DataStore_PostObjectAsyncInt(pUpParamPtr, pUpBufPtr, asyncId);

        // The blocks are freed once the native call returns. Each optional block is freed under
        // the same condition that allocated it, so zero-count parts, which point at nothing, are
        // never passed to FreeHGlobal.
        System.Runtime.InteropServices.Marshal.FreeHGlobal(pUpBufPtr);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(pUpParamPtr);

        System.Runtime.InteropServices.Marshal.FreeHGlobal(pUpParamInt.pPersistence);

        if (pUpParamInt.metaCount > 0)
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pUpParamInt.pMeta);
        }

        if (pUpParamInt.ratingInitCount > 0)
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pUpParamInt.pRatingInit);
        }

        if (tmpInt2 > 0)
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pUpParamInt.pTags);
        }

        System.Runtime.InteropServices.Marshal.FreeHGlobal(pUpParamInt.pUpdatePermission);
        // The recipient pointer is taken from the managed permission copy, not read back from the
        // unmanaged block freed on the line before.
        if (tmpUpdatePermisionStructInt.recipientIdCount > 0)
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(tmpUpdatePermisionStructInt.pRecipientIds);
        }
        System.Runtime.InteropServices.Marshal.FreeHGlobal(pUpParamInt.pAccessPermission);
        if (tmpAccessPerimisionStructInt.recipientIdCount > 0)
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(tmpAccessPerimisionStructInt.pRecipientIds);
        }
        System.Runtime.InteropServices.Marshal.FreeHGlobal(pUpParamInt.pName);

        return boRet;
    }

    /// <summary>
    /// Packs the data ids into one unmanaged array of 8 bytes per id, so 3 ids take 24 bytes. It
    /// then calls the blocking native completion, which reports through pNetErrCode and
    /// pReturnCode, frees the array and returns the native result. An empty list passes a count of
    /// 0.
    /// </summary>
    public static bool DataStore_CompleteSuspendedPostObject
    (
        ulong[] pDataIdList, ref uint pNetErrCode, ref int pReturnCode
    )
    {
        uint count = (uint)pDataIdList.Length;
        System.IntPtr tmpPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(8 * (int)count);
        // A separate cursor walks the array so that tmpPtr keeps the base address for the call and
        // the free.
        System.IntPtr tmpPtrCpy = new System.IntPtr(tmpPtr.ToInt32());
        for (int i = 0; i < count; i++)
        {
            System.Runtime.InteropServices.Marshal.StructureToPtr<ulong>(pDataIdList[i], tmpPtrCpy, false);
            tmpPtrCpy = new System.IntPtr(tmpPtrCpy.ToInt32() + 8);
        }
        bool boRet = DataStore_CompleteSuspendedPostObjectInt(tmpPtr, count, ref pNetErrCode, ref pReturnCode);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(tmpPtr);
        return boRet;
    }

    /// <summary>
    /// Same packing as DataStore_CompleteSuspendedPostObject, but it publishes an async id into
    /// asyncId and passes it to the non-blocking native call. The id array is freed as soon as that
    /// call returns.
    /// </summary>
    public static bool DataStore_CompleteSuspendedPostObjectAsync
    (
        ulong[] pDataIdList, ref uint asyncId
    )
    {
        uint count = (uint)pDataIdList.Length;
        System.IntPtr tmpPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(8 * (int)count);
        System.IntPtr tmpPtrCpy = new System.IntPtr(tmpPtr.ToInt32());
        for (int i = 0; i < count; i++)
        {
            System.Runtime.InteropServices.Marshal.StructureToPtr<ulong>(pDataIdList[i], tmpPtrCpy, false);
            tmpPtrCpy = new System.IntPtr(tmpPtrCpy.ToInt32() + 8);
        }
        asyncId = WiiUNexPlugin.PublishAsyncId();
        bool boRet = DataStore_CompleteSuspendedPostObjectAsyncInt(tmpPtr, count, asyncId);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(tmpPtr);
        return boRet;
    }

    /// <summary>
    /// Reads one native meta-info record at pSrc and fills pDst field by field. It follows each
    /// nested pointer to read names, permissions, times, tags, ratings and meta bytes. Every
    /// pointer in the record that is followed must be readable. DataStore_ExchangeSearchResult
    /// calls this once per result entry.
    /// </summary>
    public static void DataStore_ExchangeMetaInfo(ref WUNP_DATASTOREMETAINFO pDst, System.IntPtr pSrc)
    {
		WUNP_DATASTOREMETAINFO_INT pSrcInt = new WUNP_DATASTOREMETAINFO_INT();
        pSrcInt = (WUNP_DATASTOREMETAINFO_INT)System.Runtime.InteropServices.Marshal.PtrToStructure(pSrc, typeof(WUNP_DATASTOREMETAINFO_INT));
        
        // 共通情報
        pDst.dataId = pSrcInt.dataId;
        pDst.ownerId = pSrcInt.ownerId;
        pDst.size = pSrcInt.size;
        // Exactly 64 UTF-16 chars are read, and the text before the first null is kept. "abc\0"
        // plus garbage gives "abc". With no null inside the 64 chars, all 64 are kept.
        pDst.name = Marshal.PtrToStringUni(pSrcInt.pName, 64).Split('\0')[0];
        pDst.dataType = pSrcInt.dataType;
        pDst.period = pSrcInt.period;
        // アクセス権限
        WUNP_DATASTOREPERMISSION_INT pAccessPermissionInt = new WUNP_DATASTOREPERMISSION_INT();
        pAccessPermissionInt = (WUNP_DATASTOREPERMISSION_INT)System.Runtime.InteropServices.Marshal.PtrToStructure(pSrcInt.pAccessPermission, typeof(WUNP_DATASTOREPERMISSION_INT));
        
        // A fresh permission struct is assigned, so with a zero recipient count recipientIds is
        // left null rather than keeping an older array.
        pDst.accessPermission = new WUNP_DATASTOREPERMISSION();
        pDst.accessPermission.permission = pAccessPermissionInt.permission;
        pDst.accessPermission.recipientIdCount = pAccessPermissionInt.recipientIdCount;
        if (pAccessPermissionInt.recipientIdCount > 0)
        {
            pDst.accessPermission.recipientIds = new uint[pAccessPermissionInt.recipientIdCount];
            // Recipient ids are read as consecutive 4-byte uints, matching the layout the post
            // path writes.
            System.IntPtr proxyPtr = new System.IntPtr(pAccessPermissionInt.pRecipientIds.ToInt32());
            for (int i = 0; i < pAccessPermissionInt.recipientIdCount; i++)
            {
                pDst.accessPermission.recipientIds[i] = (uint)System.Runtime.InteropServices.Marshal.PtrToStructure(proxyPtr, typeof(uint));
                proxyPtr = new System.IntPtr(proxyPtr.ToInt32() + 4);
            }
        }
        // 更新権限
        WUNP_DATASTOREPERMISSION_INT pUpDatePermissionInt = new WUNP_DATASTOREPERMISSION_INT();
        pUpDatePermissionInt = (WUNP_DATASTOREPERMISSION_INT)System.Runtime.InteropServices.Marshal.PtrToStructure(pSrcInt.pUpdatePermission, typeof(WUNP_DATASTOREPERMISSION_INT));
        
        pDst.updatePermission = new WUNP_DATASTOREPERMISSION();
        pDst.updatePermission.permission = pUpDatePermissionInt.permission;
        pDst.updatePermission.recipientIdCount = pUpDatePermissionInt.recipientIdCount;
        if (pUpDatePermissionInt.recipientIdCount > 0)
        {
            pDst.updatePermission.recipientIds = new uint[pUpDatePermissionInt.recipientIdCount];
            System.IntPtr proxyPtr2 = new System.IntPtr(pUpDatePermissionInt.pRecipientIds.ToInt32());
            for (int i = 0; i < pUpDatePermissionInt.recipientIdCount; i++)
            {
                pDst.updatePermission.recipientIds[i] = (uint)System.Runtime.InteropServices.Marshal.PtrToStructure(proxyPtr2, typeof(uint));
                proxyPtr2 = new System.IntPtr(proxyPtr2.ToInt32() + 4);
            }
        }

        // DateTime
        pDst.createTime = new WUNP_DATETIME();
        // Each time value is copied out of its own pointed-to block. pSrcInt holds only pointers
        // to them.
        pDst.createTime = (WUNP_DATETIME)System.Runtime.InteropServices.Marshal.PtrToStructure(pSrcInt.pCreateTime, typeof(WUNP_DATETIME));
        pDst.updateTime = new WUNP_DATETIME();
        pDst.updateTime = (WUNP_DATETIME)System.Runtime.InteropServices.Marshal.PtrToStructure(pSrcInt.pUpdateTime, typeof(WUNP_DATETIME));

        pDst.dataStatus = pSrcInt.dataStatus;
        pDst.referredCount = pSrcInt.referredCount;
        pDst.referDataId = pSrcInt.referDataId;
        pDst.dataFlag = pSrcInt.dataFlag;

        pDst.referredTime = new WUNP_DATETIME();
        pDst.referredTime = (WUNP_DATETIME)System.Runtime.InteropServices.Marshal.PtrToStructure(pSrcInt.pReferredTime, typeof(WUNP_DATETIME));
        pDst.expireTime = new WUNP_DATETIME();
        pDst.expireTime = (WUNP_DATETIME)System.Runtime.InteropServices.Marshal.PtrToStructure(pSrcInt.pExpireTime, typeof(WUNP_DATETIME));

        pDst.tagsCount = pSrcInt.tagsCount;
        // With a zero count, pDst.tags is not touched and keeps whatever the caller's struct
        // already held. The same applies to rating and meta below.
        if (pSrcInt.tagsCount > 0)
        {
            pDst.tags = new string[pSrcInt.tagsCount];
            System.IntPtr pTagsIntPtr = new System.IntPtr(pSrcInt.pTags.ToInt32());
            for (int i = 0; i < pSrcInt.tagsCount; i++)
            {
                // Tags are read with the same 48-byte slot and 24-char limit used when writing
                // them, and each is cut at its first null.
                pDst.tags[i] = Marshal.PtrToStringUni(pTagsIntPtr, 24).Split('\0')[0];
                pTagsIntPtr = new System.IntPtr(pTagsIntPtr.ToInt32() + 48);
            }
        }

        pDst.ratingCount = pSrcInt.ratingCount;
        if (pSrcInt.ratingCount > 0)
        {
            pDst.rating = new WUNP_DATASTORERATINGINFO[pSrcInt.ratingCount];
            System.IntPtr pTempPtr = new System.IntPtr(pSrcInt.pRating.ToInt32());
            for (int i = 0; i < pSrcInt.ratingCount; i++)
            {
                pDst.rating[i] = (WUNP_DATASTORERATINGINFO)System.Runtime.InteropServices.Marshal.PtrToStructure(pTempPtr, typeof(WUNP_DATASTORERATINGINFO));
                // The stride is the marshalled size of WUNP_DATASTORERATINGINFO, matching the
                // buffer size the search path reserves per rating.
                pTempPtr = new System.IntPtr(pTempPtr.ToInt32() + Marshal.SizeOf(typeof(WUNP_DATASTORERATINGINFO)));
            }
        }

        pDst.metaCount = pSrcInt.metaCount;
        if (pSrcInt.metaCount > 0)
        {
            pDst.meta = new byte[pSrcInt.metaCount];
            // Exactly metaCount bytes are copied into a new array of that length.
            Marshal.Copy(pSrcInt.pMeta, pDst.meta, 0, (int)pSrcInt.metaCount);
        }

        pDst.isValid = pSrcInt.isValid;
    }
    /// <summary>
    /// Reads the native result header at pSrc and converts each of its resultCount meta-info
    /// records. The records lie contiguously at pResult. Entry i sits at pResult + i *
    /// Marshal.SizeOf(WUNP_DATASTOREMETAINFO_INT), so with a 100-byte record entry 2 is read at
    /// offset 200.
    /// </summary>
    public static void DataStore_ExchangeSearchResult(ref WUNP_DATASTORERESULTPARAM pDst, System.IntPtr pSrc)
    {
        WUNP_DATASTORERESULTPARAM_INT pSrcInt = new WUNP_DATASTORERESULTPARAM_INT();
        pSrcInt = (WUNP_DATASTORERESULTPARAM_INT)System.Runtime.InteropServices.Marshal.PtrToStructure(pSrc, typeof(WUNP_DATASTORERESULTPARAM_INT));

        pDst.totalCount = pSrcInt.totalCount;
        pDst.totalCountType = pSrcInt.totalCountType;
        pDst.resultCount = pSrcInt.resultCount;

        // pDst.result is always replaced. A resultCount of zero yields an empty array, not null.
        pDst.result = new WUNP_DATASTOREMETAINFO[pSrcInt.resultCount];
        int MetaInfoSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTOREMETAINFO_INT));
        for (int i = 0; i < pSrcInt.resultCount; i++)
        {
            DataStore_ExchangeMetaInfo(ref pDst.result[i], (System.IntPtr)(pSrcInt.pResult.ToInt32() + i * MetaInfoSize));
        }
    }

    /// <summary>
    /// Marshals the search criteria and preallocates a complete result tree in unmanaged memory. It
    /// calls the blocking native search and, on success, converts the filled tree into
    /// pResultParam. It then frees every block and returns the native result, with error details
    /// left in pNetErrCode and pReturnCode.
    /// </summary>
    public static bool DataStore_SearchObject
    (
        ref WUNP_DATASTORESEARCHPARAM pSearchParam, ref WUNP_DATASTORERESULTPARAM pResultParam, ref uint pNetErrCode, ref int pReturnCode
    )
    {
        // 検索パラメータ
        WUNP_DATASTORESEARCHPARAM_INT SearchParamInt = new WUNP_DATASTORESEARCHPARAM_INT();

        SearchParamInt.searchType = pSearchParam.searchType;
        SearchParamInt.ownerIdCount = pSearchParam.ownerIdCount;
        int NumBytes;
        // Owner ids are copied as 4-byte values only when the count is positive. Otherwise
        // pOwnerId stays zero from the new struct, and the free near the end is skipped by the
        // same test.
        if (SearchParamInt.ownerIdCount > 0)
        {
            NumBytes = 4 * (int)SearchParamInt.ownerIdCount;
            SearchParamInt.pOwnerId = Marshal.AllocHGlobal(NumBytes);
            System.IntPtr proxyPtrCopy = new System.IntPtr(SearchParamInt.pOwnerId.ToInt32());
            for (int i = 0; i < SearchParamInt.ownerIdCount; i++)
            {
                Marshal.StructureToPtr(pSearchParam.ownerId[i], proxyPtrCopy, false);
                proxyPtrCopy = new System.IntPtr(proxyPtrCopy.ToInt32() + 4);
            }
        }
        SearchParamInt.ownerType = pSearchParam.ownerType;

        SearchParamInt.destinationIdCount = pSearchParam.destinationIdCount;
        // Destination ids follow the same rule as owner ids: 4 bytes each, allocated only for a
        // positive count.
        if (SearchParamInt.destinationIdCount > 0)
        {
            NumBytes = 4 * (int)SearchParamInt.destinationIdCount;
            SearchParamInt.pDestinationId = Marshal.AllocHGlobal(NumBytes);
            System.IntPtr proxyPtrCopy = new System.IntPtr(SearchParamInt.pDestinationId.ToInt32());
            for (int i = 0; i < SearchParamInt.destinationIdCount; i++)
            {
                Marshal.StructureToPtr(pSearchParam.destinationId[i], proxyPtrCopy, false);
                proxyPtrCopy = new System.IntPtr(proxyPtrCopy.ToInt32() + 4);
            }
        }

        SearchParamInt.dataType = pSearchParam.dataType;

        // 日付
        int DateTimeSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATETIME));

        // All four date bounds are always allocated and copied, whatever their values.
        SearchParamInt.pCreatedAfter = Marshal.AllocHGlobal(DateTimeSize);
        Marshal.StructureToPtr(pSearchParam.createdAfter, SearchParamInt.pCreatedAfter, false);
        SearchParamInt.pCreatedBefore = Marshal.AllocHGlobal(DateTimeSize);
        Marshal.StructureToPtr(pSearchParam.createdBefore, SearchParamInt.pCreatedBefore, false);
        SearchParamInt.pUpdatedAfter = Marshal.AllocHGlobal(DateTimeSize);
        Marshal.StructureToPtr(pSearchParam.updatedAfter, SearchParamInt.pUpdatedAfter, false);
        SearchParamInt.pUpdatedBefore = Marshal.AllocHGlobal(DateTimeSize);
        Marshal.StructureToPtr(pSearchParam.updatedBefore, SearchParamInt.pUpdatedBefore, false);

        SearchParamInt.sortOrderColumn = pSearchParam.sortOrderColumn;
        SearchParamInt.sortOrder = pSearchParam.sortOrder;

        NumBytes = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORERESULTRANGE));
        SearchParamInt.pResultRange = Marshal.AllocHGlobal(NumBytes);
        Marshal.StructureToPtr(pSearchParam.resultRange, SearchParamInt.pResultRange, false);

        SearchParamInt.resultOption = pSearchParam.resultOption;

        // Search tags use the same 48-byte, 24-char slot layout as posted tags.
        NumBytes = 48;
        SearchParamInt.tagsCount = pSearchParam.tagsCount;
        int	tmpInt2 = NumBytes * (int)SearchParamInt.tagsCount;
		if (tmpInt2 > 0)
		{
	        SearchParamInt.pTags = Marshal.AllocHGlobal(tmpInt2);
		}else{
			SearchParamInt.pTags = System.IntPtr.Zero;
		}
        System.IntPtr pUserdataPtrCopy = new System.IntPtr(SearchParamInt.pTags.ToInt32());
        for (long i = 0; i < (long)SearchParamInt.tagsCount; i++)
        {
            var tmpStr = pSearchParam.tags[i] + "\0";
            if (tmpStr.Length > 24)
            {
                tmpStr = tmpStr.Remove(24);
            }
            char[] tmpCharArr = tmpStr.ToCharArray();
            Marshal.Copy(tmpCharArr, 0, pUserdataPtrCopy, tmpCharArr.Length);
            pUserdataPtrCopy = new System.IntPtr(pUserdataPtrCopy.ToInt32() + NumBytes);
        }

        SearchParamInt.minimalRatingFrequency = pSearchParam.minimalRatingFrequency;

        // The search struct is marshalled after all its pointer fields are set.
        NumBytes = System.Runtime.InteropServices.Marshal.SizeOf(SearchParamInt);
        System.IntPtr pSearchParamPtr = Marshal.AllocHGlobal(NumBytes);
        Marshal.StructureToPtr(SearchParamInt, pSearchParamPtr, false);

        // 結果格納領域
        int bufSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORERESULTPARAM_INT));
        WUNP_DATASTORERESULTPARAM_INT ResultParamInt = new WUNP_DATASTORERESULTPARAM_INT();
        ResultParamInt.totalCount = 0;
        // The header starts with totalCount 0, totalCountType 2, and resultCount set to the number
        // of preallocated entries.
        ResultParamInt.totalCountType = 2;
        int WUNP_DATASTORE_RESULT_PRE_COUNT = WUNP_ASYNCRESULT_NUM_NGSLOGIN;
        ResultParamInt.resultCount = (uint)WUNP_DATASTORE_RESULT_PRE_COUNT;
        NumBytes = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTOREMETAINFO_INT));
        WUNP_DATASTOREMETAINFO_INT[] MetaInfoArray = new WUNP_DATASTOREMETAINFO_INT[WUNP_DATASTORE_RESULT_PRE_COUNT];
        int PermissionSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTOREPERMISSION_INT));
        WUNP_DATASTOREPERMISSION_INT[] AccessPermissionStructPtrArray = new WUNP_DATASTOREPERMISSION_INT[WUNP_DATASTORE_RESULT_PRE_COUNT];
        WUNP_DATASTOREPERMISSION_INT[] UpDatePermissionStructPtrArray = new WUNP_DATASTOREPERMISSION_INT[WUNP_DATASTORE_RESULT_PRE_COUNT];
        // 128 bytes is 64 UTF-16 chars, exactly what DataStore_ExchangeMetaInfo reads from pName.
        int WUNP_DATASTORE_NAME_COUNT = 128;
        // Each entry's tag area is 48-byte slots times WUNP_NOTIFICATION_TYPE_MESBIN, and its
        // rating area uses the same multiplier. The native side must write no more than these
        // sizes.
        tmpInt2 = 48 * WUNP_NOTIFICATION_TYPE_MESBIN;
        int RatingInfoSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WUNP_DATASTORERATINGINFO));
        int WUNP_DATASTORE_META_SIZE_MAX = 1024;
        for (int i = 0; i < WUNP_DATASTORE_RESULT_PRE_COUNT; i++)
        {
            MetaInfoArray[i].pName = Marshal.AllocHGlobal(WUNP_DATASTORE_NAME_COUNT);
            AccessPermissionStructPtrArray[i].permission = 0;
            // Recipient buffers for both permissions are sized to the preallocated entry count, 4
            // bytes per id.
            AccessPermissionStructPtrArray[i].recipientIdCount = (uint)WUNP_DATASTORE_RESULT_PRE_COUNT;
            AccessPermissionStructPtrArray[i].pRecipientIds = Marshal.AllocHGlobal(4 * (int)AccessPermissionStructPtrArray[i].recipientIdCount);
            MetaInfoArray[i].pAccessPermission = Marshal.AllocHGlobal(PermissionSize);
            // Only a copy of the permission struct goes into unmanaged memory. The managed arrays
            // keep the recipient pointers so they can be freed after the call.
            Marshal.StructureToPtr(AccessPermissionStructPtrArray[i], MetaInfoArray[i].pAccessPermission, false);
            UpDatePermissionStructPtrArray[i].permission = 0;
            UpDatePermissionStructPtrArray[i].recipientIdCount = (uint)WUNP_DATASTORE_RESULT_PRE_COUNT;
            UpDatePermissionStructPtrArray[i].pRecipientIds = Marshal.AllocHGlobal(4 * (int)UpDatePermissionStructPtrArray[i].recipientIdCount);
            MetaInfoArray[i].pUpdatePermission = Marshal.AllocHGlobal(PermissionSize);
            Marshal.StructureToPtr(UpDatePermissionStructPtrArray[i], MetaInfoArray[i].pUpdatePermission, false);
            MetaInfoArray[i].pCreateTime = Marshal.AllocHGlobal(DateTimeSize);
            MetaInfoArray[i].pUpdateTime = Marshal.AllocHGlobal(DateTimeSize);
            MetaInfoArray[i].pReferredTime = Marshal.AllocHGlobal(DateTimeSize);
            MetaInfoArray[i].pExpireTime = Marshal.AllocHGlobal(DateTimeSize);
            MetaInfoArray[i].pTags = Marshal.AllocHGlobal(tmpInt2);
            MetaInfoArray[i].pRating = Marshal.AllocHGlobal(RatingInfoSize * WUNP_NOTIFICATION_TYPE_MESBIN);
            MetaInfoArray[i].pMeta = Marshal.AllocHGlobal(WUNP_DATASTORE_META_SIZE_MAX);

            // The contiguous entry array is allocated on the first pass, before any entry is
            // written into it.
            if (i == 0)
            {
                ResultParamInt.pResult = Marshal.AllocHGlobal(NumBytes * WUNP_DATASTORE_RESULT_PRE_COUNT);
            }
            // Entry i is written at pResult + i * NumBytes, the same stride
            // DataStore_ExchangeSearchResult uses to read it back.
            Marshal.StructureToPtr(MetaInfoArray[i], (System.IntPtr)(ResultParamInt.pResult.ToInt32() + i * NumBytes), false);
        }
        System.IntPtr pResultParamPtr = Marshal.AllocHGlobal(bufSize);
        Marshal.StructureToPtr(ResultParamInt, pResultParamPtr, false);

        bool boRet = DataStore_SearchObjectInt(pSearchParamPtr, pResultParamPtr, ref pNetErrCode, ref pReturnCode);
        // Conversion happens only on success and before any free, because it reads through the
        // pointers into these very blocks.
        if (boRet)
        {
            DataStore_ExchangeSearchResult(ref pResultParam, pResultParamPtr);
        }
        Marshal.FreeHGlobal(pResultParamPtr);

        // This loop runs over the same count as the allocation loop, because
        // WUNP_DATASTORE_RESULT_PRE_COUNT was set from WUNP_ASYNCRESULT_NUM_NGSLOGIN.
        for (int i = WUNP_ASYNCRESULT_NUM_NGSLOGIN - 1; i >= 0; i--)
        {
            Marshal.FreeHGlobal(MetaInfoArray[i].pMeta);
            Marshal.FreeHGlobal(MetaInfoArray[i].pRating);
            Marshal.FreeHGlobal(MetaInfoArray[i].pTags);
            Marshal.FreeHGlobal(MetaInfoArray[i].pExpireTime);
            Marshal.FreeHGlobal(MetaInfoArray[i].pReferredTime);
            Marshal.FreeHGlobal(MetaInfoArray[i].pUpdateTime);
            Marshal.FreeHGlobal(MetaInfoArray[i].pCreateTime);
            Marshal.FreeHGlobal(MetaInfoArray[i].pUpdatePermission);
            // Recipient blocks are freed through the pointers kept in the managed arrays, not read
            // back from the unmanaged permission blocks.
            Marshal.FreeHGlobal(UpDatePermissionStructPtrArray[i].pRecipientIds);
            Marshal.FreeHGlobal(MetaInfoArray[i].pAccessPermission);
            Marshal.FreeHGlobal(AccessPermissionStructPtrArray[i].pRecipientIds);
            Marshal.FreeHGlobal(MetaInfoArray[i].pName);
        }
        // The entry array is freed only after every entry's nested blocks, since their pointers
        // were taken from MetaInfoArray and not read from it.
        Marshal.FreeHGlobal(ResultParamInt.pResult);
        Marshal.FreeHGlobal(pSearchParamPtr);

        // This tagsCount test matches the tmpInt2 > 0 test used to allocate pTags.
        if (pSearchParam.tagsCount > 0)
        {
            Marshal.FreeHGlobal(SearchParamInt.pTags);
        }
        Marshal.FreeHGlobal(SearchParamInt.pResultRange);
        Marshal.FreeHGlobal(SearchParamInt.pUpdatedBefore);
        Marshal.FreeHGlobal(SearchParamInt.pUpdatedAfter);
        Marshal.FreeHGlobal(SearchParamInt.pCreatedBefore);
        Marshal.FreeHGlobal(SearchParamInt.pCreatedAfter);

        if (SearchParamInt.destinationIdCount > 0)
        {
            Marshal.FreeHGlobal(SearchParamInt.pDestinationId);
        }

        if (SearchParamInt.ownerIdCount > 0)
        {
            Marshal.FreeHGlobal(SearchParamInt.pOwnerId);
        }
        return boRet;
    }
}
