/*
 * Declares the data shapes exchanged through the WUNP entry points for data store, matchmaking,
 * messaging, direct streams and rankings, and wraps several ranking calls. Most public structs
 * hold strings and arrays inline through ByValTStr and ByValArray, so each marshals as one
 * fixed-size block; each _INT twin keeps the same field order but replaces those inline members
 * with IntPtr addresses of separately allocated memory. The ranking wrappers all follow one
 * pattern: copy each input struct into AllocHGlobal memory with StructureToPtr, call the matching
 * ...Int method, read any output back with PtrToStructure only when it returns true, then free
 * every block they allocated. The async variants first take an id from PublishAsyncId, pass it to
 * the ...Int call and hand it back through asyncId.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;


public partial class WiiUNexPlugin : MonoBehaviour
{
    /// <summary>
    /// Timestamp in an 8-byte sequential layout: a 2-byte year followed by six single bytes, with
    /// pad0 making the eighth byte explicit so the managed size and the exchanged size agree.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATETIME
    {
	    public short year;
	    public byte month;
	    public byte day;
	    public byte hour;   //0-23
	    public byte minute; //0-59
	    public byte second; //0-59
	    public byte pad0;

        /// <summary>
        /// Sentinel built with year 9999 and every other field at its top value (month 12, day 31,
        /// 23:59:59); being static readonly, it is created once and shared by all readers.
        /// </summary>
        public static readonly WUNP_DATETIME InitialInvalid = new WUNP_DATETIME(9999, (byte)12, (byte)31, (byte)23, (byte)59, (byte)59);		

        /// <summary>
        /// Copies each argument as given with no range check, so an out-of-range month or hour is
        /// stored unchanged; pad0 is always cleared so the padding byte never carries leftover
        /// data.
        /// </summary>
        public WUNP_DATETIME(short srcYear, byte srcMonth, byte srcDay, byte srcHour, byte srcMinute, byte srcSecond)
        {
            year = srcYear;
            month = srcMonth;
            day = srcDay;
            hour = srcHour;
            minute = srcMinute;
            second = srcSecond;
            pad0 = 0;
        }
    };

    /// <summary>
    /// Async result header made only of sizes and addresses; every IntPtr member refers to memory
    /// outside this struct and has to be read through Marshal rather than used directly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_ASYNCRESULT_INT
    {
	    public uint count; // WUNP_BUFLEN(Param1ArraySize);
	    public uint max; // WUNP_BUFLEN(Param1ArraySize) or WUNP_BUFLEN(Param2ArraySize)
	    public IntPtr pNum;
	    public IntPtr pNetErrCode;
	    public IntPtr pReturnCode;
	    public IntPtr pAsyncId;

	    public IntPtr pParam1;
	    public IntPtr pParam2;
    };

    /// <summary>
    /// Inline form of the compare parameters. The name uses a 20-character ByValTStr buffer, so
    /// after the terminator at most 19 characters pass through and a longer name is truncated. Both
    /// permission structs and the meta buffer are embedded by value, which makes this struct
    /// several kilobytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTORECHANGEMETACOMPAREPARAM
    {
	    public uint comparisionFlag;
	    
	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
	    public String name;
	    
	    public WUNP_DATASTOREPERMISSION accessPermission;
	    public WUNP_DATASTOREPERMISSION updatePermission;
	    public UInt16 period;
	    public UInt16 dataType;

	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	    public String[] tags; //[WUNP_DATASTORE_TAGS_SIZE][WUNP_DATASTORE_TAG_SIZE]
	    
	    public uint tagsCount;

	    /// <summary>
	    /// ByValArray requires the managed array to have exactly 4096 elements when the struct is
	    /// marshaled; an array of another length makes StructureToPtr throw, so allocate it at full
	    /// size even for short metadata.
	    /// </summary>
	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096)]
	    public Byte[] meta;

	    public uint metaCount;
	    public uint dataStatus;
	    public uint referredCount;    
    };

    /// <summary>
    /// Pointer twin of the compare parameters: pName, both permission pointers, pTags and pMeta
    /// each refer to memory the caller allocates and fills, while the scalar fields keep the same
    /// order as the inline struct so the two can be converted field by field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_DATASTORECHANGEMETACOMPAREPARAM_INT
    {
	    public uint comparisionFlag;
	    public IntPtr pName; //20
	    public IntPtr pAccessPermission; //52
	    public IntPtr pUpdatePermission; //52
	    
	    public UInt16 period;
	    public UInt16 dataType;

	    public IntPtr pTags;// [WUNP_DATASTORE_TAGS_SIZE][WUNP_DATASTORE_TAG_SIZE]
	    
	    public uint tagsCount;

	    public IntPtr pMeta;// [4096]
	    
	    public uint metaCount;
	    public uint dataStatus;
	    public uint referredCount;    
    };

    /// <summary>
    /// Adds the target dataId, modificationFlag, updatePassword and a full compare block to the
    /// same fields as the compare struct. Because compareParam is embedded by value, its own
    /// 4096-byte meta and two permission blocks are marshaled inline as well, roughly doubling the
    /// size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTORECHANGEMETAPARAM
    {
	    public UInt64 dataId;
	    public uint modificationFlag;
	    
	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
	    public String name;

	    public WUNP_DATASTOREPERMISSION accessPermission;
	    public WUNP_DATASTOREPERMISSION updatePermission;
	    public UInt16 period;
	    public UInt16 dataType;

	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	    public String[] tags;//[WUNP_DATASTORE_TAGS_SIZE][WUNP_DATASTORE_TAG_SIZE]
	    
	    public uint tagsCount;

	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096)]
	    public byte[] meta;
	    
	    public uint metaCount;
	    public uint dataStatus;
	    public UInt64 updatePassword;
	    public uint referredCount;
	    public WUNP_DATASTORECHANGEMETACOMPAREPARAM compareParam;
    };

    /// <summary>
    /// Same order as the inline change parameters, except that the compare block is reached through
    /// pCompareParam instead of being embedded, so it needs its own allocation and its own free.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_DATASTORECHANGEMETAPARAM_INT
    {
	    public UInt64 dataId;
	    public uint modificationFlag;

	    public IntPtr pName; //20
	    public IntPtr pAccessPermission; //52
	    public IntPtr pUpdatePermission; //52

	    public UInt16 period;
	    public UInt16 dataType;

	    public IntPtr pTags;//[WUNP_DATASTORE_TAGS_SIZE][WUNP_DATASTORE_TAG_SIZE]
	    
	    public uint tagsCount;

	    public IntPtr pMeta;//[4096]
	    
	    public uint metaCount;
	    public uint dataStatus;
	    public UInt64 updatePassword;
	    public uint referredCount;
	    public IntPtr pCompareParam;
    };

    /// <summary>
    /// Only two 64-bit fields, so the struct is blittable at 16 bytes and needs no marshaling
    /// attributes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTOREDELETEPARAM
    {
	    public UInt64 dataId;
	    public UInt64 updatePassword;
    };

    /// <summary>
    /// The persistence target is embedded by value here; the _INT form below swaps it for a pointer
    /// and leaves the other three fields in the same order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTOREGETMETAPARAM
    {
	    public UInt64 dataId; 
	    public WUNP_DATASTOREPERSISTENCETARGET persistenceTarget;
	    public uint resultOption;
	    public UInt64 accessPassword;
    };

    /// <summary>
    /// Pointer twin of the get-meta parameters; pPersistenceTarget must refer to a separately
    /// marshaled WUNP_DATASTOREPERSISTENCETARGET.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_DATASTOREGETMETAPARAM_INT
    {
        public UInt64 dataId;
        public IntPtr pPersistenceTarget;
        public uint resultOption;
        public UInt64 accessPassword;
    };

    /// <summary>
    /// Note the field order differs from the get-meta parameters: accessPassword comes before
    /// persistenceTarget here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTOREGETPARAM
    {
	    public UInt64 dataId; 
	    public UInt64 accessPassword;
	    public WUNP_DATASTOREPERSISTENCETARGET persistenceTarget;
    };
	
    /// <summary>
    /// Pointer twin of the get parameters, keeping accessPassword ahead of the target pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_DATASTOREGETPARAM_INT
    {
        public UInt64 dataId;
        public UInt64 accessPassword;
        public IntPtr pPersistenceTarget;
    };

    /// <summary>
    /// Inline metadata record. The timestamps are embedded 8-byte WUNP_DATETIME values, rating is a
    /// fixed 5-entry array and meta a fixed 4096-byte array. isValid is forced to a single byte
    /// through I1, unlike the plain bool fields elsewhere in this file that take the default 4-byte
    /// form.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTOREMETAINFO
    {
	    public UInt64 dataId;
	    public uint ownerId;
	    public uint size;

	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
	    public String name;
	    
	    public UInt16 dataType;
	    public UInt16 period;

	    public WUNP_DATASTOREPERMISSION accessPermission;
	    public WUNP_DATASTOREPERMISSION updatePermission;
	    public WUNP_DATETIME createTime;
	    
	    public WUNP_DATETIME updateTime;
	    public uint dataStatus;
        public uint referredCount;
        public uint referDataId;

        public uint dataFlag;
        public WUNP_DATETIME referredTime;
        public WUNP_DATETIME expireTime;

	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	    public String[] tags; // [WUNP_DATASTORE_TAGS_SIZE][WUNP_DATASTORE_TAG_SIZE]
	    
	    public uint tagsCount; 

	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	    public WUNP_DATASTORERATINGINFO[] rating; //WUNP_DATASTORE_RATING_NUM_MAX
	    
	    public uint ratingCount;

	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096)]
	    public Byte[] meta;
	    
	    public uint metaCount;

        [MarshalAs(UnmanagedType.I1)]
        public bool isValid;
    };

    /// <summary>
    /// Pointer twin of the metadata record: name, both permissions, all four timestamps, tags,
    /// rating and meta each become an address, while isValid keeps its one-byte I1 form.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_DATASTOREMETAINFO_INT
    {
        public UInt64 dataId;
        public uint ownerId;
        public uint size;

        public IntPtr pName; //20
        public UInt16 dataType;
        public UInt16 period;

        public IntPtr pAccessPermission; //52
        public IntPtr pUpdatePermission; //52
        public IntPtr pCreateTime;

        public IntPtr pUpdateTime;
        public uint dataStatus;
        public uint referredCount;
        public uint referDataId;

        public uint dataFlag;
        public IntPtr pReferredTime;
        public IntPtr pExpireTime;

        public IntPtr pTags; // [WUNP_DATASTORE_TAGS_SIZE][WUNP_DATASTORE_TAG_SIZE]

        public uint tagsCount;

        public IntPtr pRating; //WUNP_DATASTORE_RATING_NUM_MAX

        public uint ratingCount;
        public IntPtr pMeta;//[4096]
        public uint metaCount;

        [MarshalAs(UnmanagedType.I1)]
        public bool isValid;
    };

    /// <summary>
    /// Three 64-bit ids followed by a one-byte isValid; sequential layout rounds the size up to a
    /// multiple of 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTOREPASSWORDINFO
    {
	    public UInt64 dataId;
	    public UInt64 accessPassword;
	    public UInt64 updatePassword;
	    
	    [MarshalAs(UnmanagedType.I1)]
	    public bool isValid;
    };

    /// <summary>
    /// Each permission carries a fixed 143-entry uint recipient array, 572 bytes, plus two uint
    /// fields, 580 bytes in all; every struct that holds both access and update permissions inline
    /// therefore spends 1160 bytes on them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTOREPERMISSION
    {
	    public uint permission;
	    
	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 143)]
	    public uint[] recipientIds; //WUNP_DATASTORE_RECIPIENT_ID_MAX

	    public uint recipientIdCount;
    };

    /// <summary>
    /// Pointer twin of the permission: pRecipientIds points at the uint recipient list.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_DATASTOREPERMISSION_INT
    {
        public uint permission;
        public IntPtr pRecipientIds;
        public uint recipientIdCount;
    };

    /// <summary>
    /// slotId and pad0 fill 4 bytes; deleteLastObj is marshaled as one byte through I1 instead of
    /// the default 4-byte bool.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTOREPERSISTENCE
    {
	    public UInt16 slotId;
	    public UInt16 pad0;

	    [MarshalAs(UnmanagedType.I1)]
	    public bool deleteLastObj;
    };

    /// <summary>
    /// principalId, persistenceSlotId and pad0 fill exactly 8 bytes, which places dataId on an
    /// 8-byte boundary with no hidden gap.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTOREPERSISTENCEINFO
    {
	    public uint principalId;
	    public UInt16 persistenceSlotId;
	    public UInt16 pad0;
	    public UInt64 dataId;
	    
	    [MarshalAs(UnmanagedType.I1)]
	    public bool isValid;
    };

    /// <summary>
    /// Owner id plus a 2-byte slot id and 2-byte pad, 8 bytes in total; it is embedded by value in
    /// the get and get-meta parameters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTOREPERSISTENCETARGET
    {
	    public  uint ownerId;
	    public UInt16 persistenceSlotId;
	    public UInt16 pad0;
    };

    /// <summary>
    /// Inline post parameters: a 20-character name buffer, two embedded permissions, five tags, a
    /// fixed 5-entry rating-init array, 4096 meta bytes and the persistence settings, all in one
    /// block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTOREPOSTPARAM
    {
	    public uint size;

	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
	    public String name;

	    public UInt16 dataType;
	    public UInt16 period;

	    public WUNP_DATASTOREPERMISSION accessPermission;
	    public WUNP_DATASTOREPERMISSION updatePermission;
	    public uint dataFlag;

	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	    public String[] tags; //[WUNP_DATASTORE_TAGS_SIZE][WUNP_DATASTORE_TAG_SIZE]
	    
	    public uint tagsCount;

	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	    public WUNP_DATASTORERATINGINIT[]  ratingInit; //WUNP_DATASTORE_RATING_NUM_MAX
	    
	    public uint ratingInitCount;

	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096)]
	    public Byte[] meta;
	    
	    public uint metaCount;
	    public WUNP_DATASTOREPERSISTENCE persistence;
    };

    /// <summary>
    /// Pointer twin of the post parameters; name, permissions, tags, rating inits, meta and
    /// persistence each need a separate allocation that the pointer refers to.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_DATASTOREPOSTPARAM_INT
    {
        public uint size;

        public IntPtr pName; //20

        public UInt16 dataType;
        public UInt16 period;

        public IntPtr pAccessPermission; //52
        public IntPtr pUpdatePermission; //52
        public uint dataFlag;

        public IntPtr pTags; // [WUNP_DATASTORE_TAGS_SIZE][WUNP_DATASTORE_TAG_SIZE]

        public uint tagsCount;

        public IntPtr pRatingInit; //WUNP_DATASTORE_RATING_NUM_MAX

        public uint ratingInitCount;

        public IntPtr pMeta;//[4096]
        public uint metaCount;
        public IntPtr pPersistence;
    };

    /// <summary>
    /// key with pad0 and pad1 fills a 4-byte slot, so getCount starts at offset 4 and totalVal at
    /// offset 8, keeping both 64-bit values aligned without hidden gaps.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTORERATINGINFO
    {
	    public sbyte key;
	    public byte pad0;
	    public UInt16 pad1;
	    public uint getCount;
	    public Int64 totalVal;
	    public Int64 initialVal;
    };

    /// <summary>
    /// key and its pads take 4 bytes and min the next 4, so initialValue lands on offset 8; max
    /// follows it at offset 16 rather than sitting beside min, and flag ends the struct at 24
    /// bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTORERATINGINIT
    {
	    public sbyte key;
	    public byte pad0;
	    public UInt16 pad1;
	    public Int32 min;
	    public Int64 initialValue;
	    public Int32 max;
	    public uint flag;
    };

    /// <summary>
    /// dataId takes 8 bytes and slot with its pads 4 more; sequential layout rounds the total up to
    /// 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTORERATINGTARGET
    {
	    public UInt64 dataId;
	    public sbyte slot;
	    public byte pad0;
	    public UInt16 pad1;
    };

    /// <summary>
    /// Password plus the value to apply; sequential layout rounds the 12 bytes of data up to 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTORERATOBJECTPARAM
    {
	    public UInt64 accessPassword; 
	    public Int32 ratingValue;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTORERESULTPARAM
    {
	    public uint totalCount;
	    public WUNP_DATASTOREMETAINFO[] result;
	    public uint resultCount;
	    public uint totalCountType; //WUNP_DATASTORE_COUNT_INFO
    };

    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_DATASTORERESULTPARAM_INT
    {
        public uint totalCount;
        public IntPtr pResult; //55
        public uint resultCount;
        public uint totalCountType; //WUNP_DATASTORE_COUNT_INFO
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTORERESULTRANGE
    {
	    public uint offset;
	    public uint size;
    };

    /// <summary>
    /// Inline search parameters. ownerId and destinationId are each fixed 256-entry uint arrays,
    /// 1024 bytes apiece, that must be allocated at full length before marshaling; the four date
    /// bounds are embedded 8-byte timestamps and resultRange is embedded by value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTORESEARCHPARAM
    {
	    public uint searchType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public uint[] ownerId; //WUNP_DATASTORE_ID_MAX
	    public uint ownerIdCount;
	    public uint ownerType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public uint[] destinationId; //WUNP_DATASTORE_ID_MAX
	    public uint destinationIdCount;

	    public UInt16 dataType;
	    public UInt16 pad0;

	    public WUNP_DATETIME createdAfter;
	    public WUNP_DATETIME createdBefore;
	    public WUNP_DATETIME updatedAfter;
	    public WUNP_DATETIME updatedBefore;

	    public uint sortOrderColumn; //WUNP_DATASTORE_SORT_COLUMN
	    public uint sortOrder; //WUNP_DATASTORE_SORT_ORDER
	    public WUNP_DATASTORERESULTRANGE resultRange;
	    public uint resultOption; //WUNP_DATASTORE_RESULT_OPTION
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public String[] tags; //[WUNP_DATASTORE_TAGS_SIZE][WUNP_DATASTORE_TAG_SIZE]
	    public uint tagsCount;

	    public uint minimalRatingFrequency;
    };

    /// <summary>
    /// Pointer twin of the search parameters: the id lists, all four date bounds, the result range
    /// and the tags become addresses, so a full conversion needs eight separate allocations besides
    /// this struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_DATASTORESEARCHPARAM_INT
    {
        public uint searchType;
        public IntPtr pOwnerId; //307
        public uint ownerIdCount;
        public uint ownerType;
        public IntPtr pDestinationId; //307
        public uint destinationIdCount;

        public UInt16 dataType;
        public UInt16 pad0;

        public IntPtr pCreatedAfter;
        public IntPtr pCreatedBefore;
        public IntPtr pUpdatedAfter;
        public IntPtr pUpdatedBefore;

        public uint sortOrderColumn; //WUNP_DATASTORE_SORT_COLUMN
        public uint sortOrder; //WUNP_DATASTORE_SORT_ORDER

        public IntPtr pResultRange;
        public uint resultOption; //WUNP_DATASTORE_RESULT_OPTION
        public IntPtr pTags; //[WUNP_DATASTORE_TAGS_SIZE][WUNP_DATASTORE_TAG_SIZE]
        public uint tagsCount;

        public uint minimalRatingFrequency;
    };

    /// <summary>
    /// Two 64-bit fields, blittable at 16 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTORETOUCHPARAM
    {
	    public UInt64 dataId; 
	    public UInt64 accessPassword;
    };

    /// <summary>
    /// dataId and updatePassword take 16 bytes; size follows at offset 16, and the struct rounds up
    /// to 24.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DATASTOREUPDATEPARAM
    {
	    public UInt64 dataId;
	    public UInt64 updatePassword;
	    public uint size;
    };
    /// <summary>
    /// Unlike the other public structs, this one embeds _INT entries: a fixed array of four
    /// WUNP_DIRECTSTREAMDATA_INT, each carrying its payload through pBuf, so the data bytes
    /// themselves live outside this struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DIRECTSTREAM
    {
        public uint count;	// number of streams
        public uint max;	// max number of streams

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public WUNP_DIRECTSTREAMDATA_INT[] pData;
    };

    /// <summary>
    /// Inline stream entry. id and type fill offsets 0 to 8, subStreamID, pad0 and pad1 fill the
    /// next 4 bytes so bufsize sits at offset 12, and the fixed 1819-byte pBuf array starts at
    /// offset 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DIRECTSTREAMDATA
    {
	    public uint id;			// unique stream id
	    public uint type;		// stream type; 0:outband 1:inband
	    public byte subStreamID;	// substream id
	    public Byte pad0;
	    public Int16 pad1;
    	
	    public uint bufsize;	// data size
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1819)]
        public Byte[] pBuf;		// data
    };

    /// <summary>
    /// Same header as the inline entry, with pBuf turned into an address of the data bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DIRECTSTREAMDATA_INT
    {
        public uint id;			// unique stream id
        public uint type;		// stream type; 0:outband 1:inband
        public byte subStreamID;	// substream id
        public Byte pad0;
        public Int16 pad1;

        public uint bufsize;	// data size
        public IntPtr pBuf;
    };

    /// <summary>
    /// Where the inline form holds four entries in place, pData here is a single address of a block
    /// of entries.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_DIRECTSTREAM_INT
    {
        public uint count;	// number of streams
        public uint max;	// max number of streams
        public IntPtr pData;
    };

    /// <summary>
    /// Holds ten full sessions inline; each session embeds 128-entry attribute arrays, a 1024-byte
    /// buffer and a 256-character description, so this result struct is large.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MATCHMAKEBROWSEEXRESULT
    {
        public uint count; 

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public WUNP_MATCHMAKESESSION[] result;
    };

    /// <summary>
    /// Pointer twin of the browse result: pResult refers to the session records.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_MATCHMAKEBROWSEEXRESULT_INT
    {
        public uint count;
        public IntPtr pResult;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MATCHMAKEBROWSERESULT
    {
        public uint count; 
        public WUNP_MATCHMAKEGATHERING[] result;
    };

    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_MATCHMAKEBROWSERESULT_INT
    {
        public uint count;
        public IntPtr pResult; // MatchmakeGathering_Int*
    };

    /// <summary>
    /// description is a 256-character ByValTStr buffer, so at most 255 characters survive
    /// marshaling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MATCHMAKEGATHERING
    {
	    public uint gatheringId;
	    
	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
	    public String description;
	    
	    public uint descriptionSize;
	    public uint ownerPrincipalId;
	    public uint hostPrincipalId;
	    public UInt16 minParticipants;
	    public UInt16 maxParticipants;
	    public uint flag;
    };

    /// <summary>
    /// Pointer twin of the gathering, with the description reached through pDescription.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_MATCHMAKEGATHERING_INT
    {
        public uint gatheringId;
        public IntPtr pDescription; //256
        public uint descriptionSize;
        public uint ownerPrincipalId;
        public uint hostPrincipalId;
        public UInt16 minParticipants;
        public UInt16 maxParticipants;
        public uint flag;
    };

    /// <summary>
    /// Fixed ten-entry array of participant details marshaled inline.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT
    {
        public uint count; 

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public WUNP_MATCHMAKEPARTICIPANTDETAILS[] result;
    };

    /// <summary>
    /// Pointer twin of the participant result.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT_INT
    {
        public uint count;
        public IntPtr pResult;
    };

    /// <summary>
    /// str is a 256-character inline buffer, so the longest text carried is 255 characters plus the
    /// terminator.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MATCHMAKENOTIFICATION
    {
	    public uint principalId;
	    public uint type;
	    public uint subType;
	    public uint param1;
	    public uint param2;

	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
	    public String str;
	    public uint strSize;
    };

    /// <summary>
    /// Fixed ten-entry array of notifications marshaled inline.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MATCHMAKENOTIFICATIONRESULT
    {
        public uint count; 

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public WUNP_MATCHMAKENOTIFICATION[] result;
    };

    /// <summary>
    /// Pointer twin of the notification result.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] 
    struct WUNP_MATCHMAKENOTIFICATIONRESULT_INT
    {
        public uint count;
        public IntPtr pResult;
    };

    /// <summary>
    /// Pointer twin of a single notification, with the text reached through pStr.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] 
    struct WUNP_MATCHMAKENOTIFICATION_INT
    {
        public uint principalId;
        public uint type;
        public uint subType;
        public uint param1;
        public uint param2;
        public IntPtr pStr; //256
        public uint strSize;
    };

    /// <summary>
    /// name and msg each use a 33-character buffer, so each keeps at most 32 characters plus the
    /// terminator.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MATCHMAKEPARTICIPANTDETAILS
    {
	    public uint principalId;
	    public uint nameLen;

	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	    public String name;
	    public uint msgLen;

	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	    public String msg;
    };

    /// <summary>
    /// Pointer twin of the participant details; the two strings are reached through pName and pMsg.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_MATCHMAKEPARTICIPANTDETAILS_INT
    {
        public uint principalId;
        public uint nameLen;
        public IntPtr pName; //33
        public uint msgLen;
        public IntPtr pMsg; //33
    };

    /// <summary>
    /// The plain bool fields here have no MarshalAs, so each marshals as a 4-byte value; the _INT
    /// form declares the same flags as uint, which keeps the field widths in step. useAttribute,
    /// attribute and appBuf must be allocated at their full fixed lengths before marshaling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MATCHMAKEPERSISTENT
    {
	    public uint persistentType;
	    public bool usePassword;

	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
	    public String password; //[ WUNP_MATCHMAKE_MIXCUPKEY_MAX_LEN]
	    public uint passwordSize;

	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
	    public bool[] useAttribute;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public uint[] attribute; //WUNP_MATCHMAKE_ATTRIBUTES

	    public uint attributeCnt;
	    public bool useAppBuf;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public Byte[] appBuf; //WUNP_MATCHMAKE_APP_BUFFER_MAX

	    public uint appBufSize;
	    public bool useStart;

	    public WUNP_DATETIME start;
	    public bool useEnd;
	    public WUNP_DATETIME end;

	    public uint sessionCount;
	    public uint participationCount;

	    public uint gatheringId;
	    public bool useDescription;

	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
	    public String description;
	    public uint descriptionSize;

	    public uint ownerPrincipalId;
	    public uint hostPrincipalId;
	    public UInt16 minParticipants;
	    public UInt16 maxParticipants;
	    public uint flag;
    };

    /// <summary>
    /// Fixed ten-entry array of persistent gatherings, each itself carrying two 256-character
    /// strings and a 1024-byte buffer inline.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MATCHMAKEPERSISTENTRESULT
    {
        public uint count; 

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public WUNP_MATCHMAKEPERSISTENT[] result;
    };

    /// <summary>
    /// Pointer twin of the persistent result.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_MATCHMAKEPERSISTENTRESULT_INT
    {
        public uint count;
        public IntPtr pResult;
    };

    /// <summary>
    /// Every use flag is a uint here where the inline form has bool, matching the default 4-byte
    /// bool marshaling; password, attributes, app buffer, both timestamps and description are
    /// addresses.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_MATCHMAKEPERSISTENT_INT
    {
        public uint persistentType;
        public uint usePassword;
        public IntPtr pPassword; //256
        public uint passwordSize;
        public IntPtr pUseAttribute;
        public IntPtr pAttribute;
        public uint attributeCnt;
        public uint useAppBuf;
        public IntPtr pAppBuf;
        public uint appBufSize;
        public uint useStart;
        public IntPtr pStart;
        public uint useEnd;
        public IntPtr pEnd;
        public uint sessionCount;
        public uint participationCount;
        public uint gatheringId;
        public uint useDescription;
        public IntPtr pDescription; //256
        public uint descriptionSize;
        public uint ownerPrincipalId;
        public uint hostPrincipalId;
        public UInt16 minParticipants;
        public UInt16 maxParticipants;
        public uint flag;
    };

    /// <summary>
    /// Pairs a principal id with a whole session embedded by value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MATCHMAKEPLAYINGSESSION
    {
	    public uint principalId;
	    public WUNP_MATCHMAKESESSION session;
    };

    /// <summary>
    /// Fixed ten-entry array of playing sessions marshaled inline.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MATCHMAKEPLAYINGSESSIONRESULT
    {
        public uint count; 
        
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public WUNP_MATCHMAKEPLAYINGSESSION[] result;
    };

    /// <summary>
    /// Pointer twin of the playing-session result.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_MATCHMAKEPLAYINGSESSIONRESULT_INT
    {
        public uint count;
        public IntPtr pResult;
    };

    /// <summary>
    /// Pointer twin of a playing session; the session is reached through pSession.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_MATCHMAKEPLAYINGSESSION_INT
    {
        public uint principalId;
        public IntPtr pSession;
    };

    /// <summary>
    /// Eight bytes: start offset and count for a matchmaking page.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MATCHMAKERESULTRANGE
    {
	    public uint offset;
	    public uint size;
    };

    /// <summary>
    /// The three attribute arrays are each fixed at six uint entries and must be allocated at that
    /// length. The bool flags take the default 4-byte form, which is why the _INT twin can keep
    /// them as bool without changing field offsets.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MATCHMAKESEARCHCRITERIA
    {
	    public bool useGameMode;
	    public uint gameMode;

	    public uint minParticipantsType;
	    public UInt16 min0Participants;
	    public UInt16 min1Participants;

	    public uint maxParticipantsType;
	    public UInt16 max0Participants;
	    public UInt16 max1Participants;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public uint[] attributeType; //WUNP_MATCHMAKE_ATTRIBUTES

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public uint[] attribute0; //WUNP_MATCHMAKE_SEARCH_ATTRIBUTE_RANGE_NUM_MAX

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public uint[] attribute1; //WUNP_MATCHMAKE_SEARCH_ATTRIBUTE_RANGE_NUM_MAX
	    public uint attributeCnt;

	    public bool useSystemType;
	    public uint systemType;

	    public bool excludeLock;
	    public bool vacantOnly;
	    public bool excludeNonHostPrincipalId;

	    public uint selectionMethod;
    };

    /// <summary>
    /// Pointer twin of the search criteria: only the three attribute arrays become addresses, the
    /// rest keeps the inline layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_MATCHMAKESEARCHCRITERIA_INT
    {
        public bool useGameMode;
        public uint gameMode;

        public uint minParticipantsType;
        public UInt16 min0Participants;
        public UInt16 min1Participants;

        public uint maxParticipantsType;
        public UInt16 max0Participants;
        public UInt16 max1Participants;

        public IntPtr pAttributeType;
        public IntPtr pAttribute0;
        public IntPtr pAttribute1;
        public uint attributeCnt;

        public bool useSystemType;
        public uint systemType;

        public bool excludeLock;
        public bool vacantOnly;
        public bool excludeNonHostPrincipalId;

        public uint selectionMethod;
    };

    /// <summary>
    /// Inline session. useAttribute and attribute are fixed 128-entry arrays, appBuf 1024 bytes and
    /// description 256 characters, each of which must be allocated or sized to exactly those
    /// lengths before marshaling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MATCHMAKESESSION
    {
	    public uint gameMode;
	    
	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
	    public bool[] useAttribute;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public uint[] attribute; //WUNP_MATCHMAKE_ATTRIBUTES

	    public uint attributeCnt;
	    public bool usePolicyArg;
	    public uint systemType;
	    public uint policyArg;
	    public bool useAppBuf;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public Byte[] appBuf; //WUNP_MATCHMAKE_APP_BUFFER_MAX

	    public uint appBufSize;
	    public bool openParticipation;
	    public uint gatheringId;
	    public bool useDescription;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
	    public String description;
	    public uint descriptionSize;

	    public uint ownerPrincipalId;
	    public uint hostPrincipalId;
	    
	    public UInt16 minParticipants;
	    public UInt16 maxParticipants;
	    
	    public uint flag;
    };

    /// <summary>
    /// Pointer twin of the session: the attribute arrays, app buffer and description become
    /// addresses while bool flags stay bool.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_MATCHMAKESESSION_INT
    {
        public uint gameMode;
        public IntPtr pUseAttribute;
        public IntPtr pAttribute;
        public uint attributeCnt;

        public bool usePolicyArg;
        public uint systemType;
        public uint policyArg;

        public bool useAppBuf;
        public IntPtr pAppBuf;
        public uint appBufSize;

        public bool openParticipation;
        public uint gatheringId;
        public bool useDescription;
        public IntPtr pDescription; //256

        public uint descriptionSize;

        public uint ownerPrincipalId;
        public uint hostPrincipalId;

        public UInt16 minParticipants;
        public UInt16 maxParticipants;

        public uint flag;
    };

    /// <summary>
    /// bufArray is a fixed 1024-byte inline payload; the reception time is an embedded timestamp
    /// and subject a 44-character buffer, so at most 43 characters survive.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MESSAGEBINARYMESSAGE
    {
	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)] // WUNP_MAIL_SIZE ?
	    public Byte[] bufArray;

	    public uint bufferSize;
	    public WUNP_DATETIME reception;
	    public uint senderId;
	    public uint recipientId;
	    public uint recipientType;

	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 44)]
	    public String subject;
	    public uint subjectLen;
    };

    /// <summary>
    /// Pointer twin of the binary message: buffer, reception time and subject each live in separate
    /// memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_MESSAGEBINARYMESSAGE_INT
    {
        public IntPtr pBuffer;
        public uint bufferSize;
        public IntPtr pReception;
        public uint senderId;
        public uint recipientId;
        public uint recipientType;
        public IntPtr pSubject; //44
        public uint subjectLen;
    };

    /// <summary>
    /// textBody is a 1024-character ByValTStr buffer, so at most 1023 characters of body text
    /// survive marshaling; subject keeps at most 43.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_MESSAGETEXTMESSAGE
    {
	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)] // WUNP_MAIL_SIZE
	    public String textBody;
	    public uint textBodyLen;
	    public WUNP_DATETIME reception;
	    public uint senderId;
	    public uint recipientId;
	    public uint  recipientType;

	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 44)]
	    public String subject;
	    public uint subjectLen;
    };

    /// <summary>
    /// Pointer twin of the text message: body, reception time and subject each live in separate
    /// memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_MESSAGETEXTMESSAGE_INT
    {
        public IntPtr pTextBody; //1024
        public uint textBodyLen;
        public IntPtr pReception;
        public uint senderId;
        public uint recipientId;
        public uint recipientType;
        public IntPtr pSubject; //44
        public uint subjectLen;
    };

    /// <summary>
    /// pAccessKey is a char array under the default Ansi character set, so each element is
    /// marshaled as a single byte rather than two.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_NGSINFO
    {
	    public uint gameServerId;

	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	    public char[] pAccessKey; //AccessKeySize 32 + 1
	    public uint timeOut;
    };

    /// <summary>
    /// Notification batch header: count and max size the batch, and each IntPtr refers to memory
    /// read separately through Marshal.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_NOTIFICATION_INT
    {
        public uint count;
        public uint max;
        public IntPtr pType;
        public IntPtr pParam1;
        public IntPtr pParam2;
        public IntPtr pParam3;
    };

    /// <summary>
    /// Address and length pair for a notification text.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_NOTIFICATION_STRINGPARAM
    {
        public IntPtr pText;
        public uint textLen;
    };

    /// <summary>
    /// modifiFlag, both group bytes and pad0 fill 4 bytes and pad1 another 4, so param starts at
    /// offset 8 and the struct is 16 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_RANKINGCHANGEATTRB
    {
	    public Byte modifiFlag;
	    public Byte group0;
	    public Byte group1;
	    public Byte pad0;
	    public uint pad1;
	    public UInt64 param;
    };

    /// <summary>
    /// 128 data bytes followed by size and padding, 132 bytes in all; data must be allocated with
    /// exactly 128 elements before marshaling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_RANKINGCOMMON
    {
	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
	    public Byte[] data; //WUNP_RANKING_COMMONDATA_SIZE
	    public Byte size;
	    public Byte pad0;
	    public Int16 pad1;
    };

    /// <summary>
    /// Pointer twin of the common data, with the bytes reached through pData.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_RANKINGCOMMON_INT
    {
        public IntPtr pData; //128
        public Byte size;
        public Byte pad0;
        public Int16 pad1;
    };

    /// <summary>
    /// Made only of primitive fields, so it is blittable: four uints, four bytes, offset at 20,
    /// then length and its pads, 28 bytes total. The ranking wrappers below copy it as-is with
    /// StructureToPtr.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_RANKINGORDER
    {
	    public uint mode; //Ranking grouping mode. 1: players, 2: gatherings
	    public uint category; //Ranking category for popularity.
	    public uint score; //Ranking score.
	    public uint flags;
	    public Byte orderCalc;
	    public Byte groupIndex; //Group number used for ranking group or group common data. Group number range: 0-3.
	    public Byte groupNum; //Number of groups to be registered to ranking.
	    public Byte timeScope; //This can be specified when mode is WUNP_RANKING_MODE_DAY.
	    //Therefore, offset is not used in this mode. 0: today, 1: yesterday,
	    //2: the day before yesterday. Unused in other modes.
	    public uint offset;
	    public Byte length;
	    public Byte pad0;
	    public Int16 pad1;
    };

    /// <summary>
    /// Fixed 301-entry principal id array marshaled inline; it must be allocated at that length.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_RANKINGPIDLIST
    {
	    public uint count; 
	    
	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 301)]
	    public uint[] principalId;
    };

    /// <summary>
    /// Pointer twin of the principal id list.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_RANKINGPIDLIST_INT
    {
        public uint count;
        public IntPtr pPrincipalId; //307
    };

    /// <summary>
    /// nexUniqueId and param sit at offsets 8 and 24; group0, group1 and pad0 fill 4 bytes so
    /// commonData, embedded whole at 132 bytes, starts at offset 36.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_RANKINGRANKDATA
    {
	    public uint principalId;
	    public uint order;
	    public UInt64 nexUniqueId;
	    public uint category;
	    public uint score;
	    public UInt64 param;
	    public Byte group0; //Shows the index of registered group. The value is 0 if there is no group.
	    public Byte group1;
	    public Int16 pad0;

	    public WUNP_RANKINGCOMMON commonData;
    };

    /// <summary>
    /// Pointer twin of a rank entry: commonData is reached through pCommonData instead of being
    /// embedded.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct WUNP_RANKINGRANKDATA_INT
    {
        public uint principalId;
        public uint order;
        public UInt64 nexUniqueId;
        public uint category;
        public uint score;
        public UInt64 param;
        public Byte group0; //Shows the index of registered group. The value is 0 if there is no group.
        public Byte group1;
        public Int16 pad0;

        public IntPtr pCommonData; // WUNP_RANKINGCOMMON_INT
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct WUNP_RANKINGRESULT
    {
	    public uint totalCount; 
	    public WUNP_RANKINGRANKDATA[] rankData; // IWUNP_RANKINGRANKDATA
	    public uint rankDataCount;
	    public WUNP_DATETIME sinceTime; //Start time of the aggregation period
    };

    /// <summary>
    /// Builds two unmanaged blocks, the ranking order and a _INT list header whose pNexUniqueId
    /// points at a third block of 64-bit ids, then starts the async request with a fresh id. All
    /// three blocks are freed before returning, so the async call is handed addresses that stop
    /// being valid when this method ends.
    /// </summary>
    public static bool Ranking_GetRankingByUIDListAsync(ref WUNP_RANKINGORDER pOrder, ref WUNP_RANKINGUIDLIST pNexUniqueIdList, UInt64 nexUniqueId, ref uint asyncId)
    {
        // sizeWunpRankOrder is reused below for the id block size and then the header size, so its
        // name only fits this first use.
        int sizeWunpRankOrder = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));
        IntPtr pWunpRankOrderPtr = Marshal.AllocHGlobal(sizeWunpRankOrder);
        Marshal.StructureToPtr(pOrder, pWunpRankOrderPtr, false);

        WUNP_RANKINGUIDLIST_INT pNexUniqueIdListInt = new WUNP_RANKINGUIDLIST_INT();
        pNexUniqueIdListInt.count = pNexUniqueIdList.count;
        // Eight bytes per id: a count of 3 asks for 24 bytes. count comes from the caller's struct
        // and must not exceed the length of its nexUniqueId array, or the loop below throws.
        sizeWunpRankOrder = Marshal.SizeOf(typeof(UInt64)) * (int)pNexUniqueIdListInt.count;
        pNexUniqueIdListInt.pNexUniqueId = Marshal.AllocHGlobal(sizeWunpRankOrder);

        // Staged as long[] because Marshal.Copy offers a long[] overload and none for ulong[]; the
        // default unchecked cast keeps all 64 bits, so an id above long.MaxValue arrives as a
        // negative long with identical bytes. The array has one spare slot that is never copied.
        long[] nexIdList = new long[pNexUniqueIdListInt.count + 1];
        for (int i = 0; i < pNexUniqueIdListInt.count; i++)
        {
            nexIdList[i] = (long)pNexUniqueIdList.nexUniqueId[i];
        }

        // Copies exactly count elements, so the spare last slot never reaches unmanaged memory.
        Marshal.Copy(nexIdList, 0, pNexUniqueIdListInt.pNexUniqueId, (int)pNexUniqueIdListInt.count);
        // The header, now holding count and the id block address, is itself marshaled so the call
        // receives a single pointer to the whole list.
        sizeWunpRankOrder = Marshal.SizeOf(pNexUniqueIdListInt);
        IntPtr pWunpRankOrderIntPtr = Marshal.AllocHGlobal(sizeWunpRankOrder);
        Marshal.StructureToPtr(pNexUniqueIdListInt, pWunpRankOrderIntPtr, false);

        // asyncId is set before the call, so the caller holds it even when the call returns false.
        asyncId = PublishAsyncId();
        bool res = Ranking_GetRankingByUIDListAsyncInt(pWunpRankOrderPtr, pWunpRankOrderIntPtr, nexUniqueId, asyncId);

        // Free memory
        Marshal.FreeHGlobal(pWunpRankOrderIntPtr);
        // The id block is freed separately because freeing the header block does not release
        // memory it points to.
        Marshal.FreeHGlobal(pNexUniqueIdListInt.pNexUniqueId);
        Marshal.FreeHGlobal(pWunpRankOrderPtr);
        return res;
    }

    /// <summary>
    /// Synchronous approximate-order query. The order is copied into one block and pResult into a
    /// 4-byte block; the error and return codes go straight through by ref. pResult is updated only
    /// when the call returns true, and both ids default to 0.
    /// </summary>
    public static bool Ranking_GetApproxOrder(ref WUNP_RANKINGORDER pOrder, ref uint pResult, ref uint pNetErrCode, ref int pReturnCode,
        UInt64 nexUniqueId = 0, uint principalId = 0)
    {
        int size = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));
        IntPtr pOrderPtr = Marshal.AllocHGlobal(size);

        Marshal.StructureToPtr(pOrder, pOrderPtr, false);

        size = Marshal.SizeOf(typeof(uint));
        IntPtr pResultPtr = Marshal.AllocHGlobal(size);
        // Writing the caller's current value first means the block starts initialized rather than
        // holding whatever AllocHGlobal returned.
        Marshal.StructureToPtr(pResult, pResultPtr, false);

        bool res = Ranking_GetApproxOrderInt(pOrderPtr, pResultPtr, ref pNetErrCode, ref pReturnCode, nexUniqueId, principalId);

        // On a false result the read-back is skipped, so pResult keeps the value the caller passed
        // in.
        if (res)
        {
            pResult = (uint)Marshal.PtrToStructure(pResultPtr, typeof(uint));
        }

        Marshal.FreeHGlobal(pResultPtr);
        Marshal.FreeHGlobal(pOrderPtr);
        return res;
    }

    /// <summary>
    /// Only the order needs marshaling; the two ids travel by value and the new async id is handed
    /// both to the call and back to the caller.
    /// </summary>
    public static bool Ranking_GetApproxOrderAsync(ref WUNP_RANKINGORDER pOrder, UInt64 nexUniqueId, uint principalId, ref uint asyncId)
    {
        int size = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));
        IntPtr ptr = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pOrder, ptr, false);

        asyncId = PublishAsyncId();
        bool res = Ranking_GetApproxOrderAsyncInt(ptr, nexUniqueId, principalId, asyncId);

        Marshal.FreeHGlobal(ptr);
        return res;
    }

    /// <summary>
    /// Synchronous statistics query. The order and the caller's current pResult are each copied
    /// into their own block; on success the returned statistics are read back and merged into
    /// pResult, and on failure pResult is left untouched.
    /// </summary>
    public static bool Ranking_GetStats(ref WUNP_RANKINGORDER pOrder, ref WUNP_RANKINGSTATS pResult, ref uint pNetErrCode, ref int pReturnCode)
    {
        // Convert pOrder into a ptr 
        int size = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));
        IntPtr ptr = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pOrder, ptr, false);

        size = Marshal.SizeOf(typeof(WUNP_RANKINGSTATS));
        IntPtr resPtr = Marshal.AllocHGlobal(size);
        // Seeds the result block with the caller's values so nothing uninitialized is passed in.
        Marshal.StructureToPtr(pResult, resPtr, false);

        bool res = Ranking_GetStatsInt(ptr, resPtr, ref pNetErrCode, ref pReturnCode);

        if (res)
        {
            // The fresh instance here is replaced at once by the PtrToStructure result; only
            // total, sum, min, max and avr are then copied into the caller's struct, so any other
            // field of pResult keeps its incoming value.
            WUNP_RANKINGSTATS localRes = new WUNP_RANKINGSTATS();
            localRes = (WUNP_RANKINGSTATS)Marshal.PtrToStructure(resPtr, typeof(WUNP_RANKINGSTATS));
            pResult.total = localRes.total;
            pResult.sum = localRes.sum;
            pResult.min = localRes.min;
            pResult.max = localRes.max;
            pResult.avr = localRes.avr;
        }

        // Both blocks are freed whether or not the call succeeded.
        Marshal.FreeHGlobal(resPtr);
        Marshal.FreeHGlobal(ptr);
        return res;
    }

    /// <summary>
    /// Async statistics request: the order is copied out, a fresh async id is assigned to asyncId
    /// and passed on, and the block is freed as soon as the call returns.
    /// </summary>
    public static bool Ranking_GetStatsAsync(ref WUNP_RANKINGORDER pOrder, ref uint asyncId)
    {
        int size = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));
        IntPtr ptr = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pOrder, ptr, false);

        asyncId = PublishAsyncId();
        bool res = Ranking_GetStatsAsyncInt(ptr, asyncId);

        Marshal.FreeHGlobal(ptr);
        return res;
    }

    /// <summary>
    /// Synchronous attribute change. The change parameters are always copied into unmanaged memory;
    /// category is optional, and when it is null IntPtr.Zero is passed in its place instead of an
    /// allocated value. nexUniqueId defaults to 0.
    /// </summary>
    public static bool Ranking_ChangeAttributes(ref WUNP_RANKINGCHANGEATTRB pChangeAttrParam, uint? category,
        ref uint pNetErrCode, ref int pReturnCode, UInt64 nexUniqueId = 0)
    {
        int size = Marshal.SizeOf(typeof(WUNP_RANKINGCHANGEATTRB));
        IntPtr ptr = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pChangeAttrParam, ptr, false);

        IntPtr categoryPtr = IntPtr.Zero;

        if (category != null)
        {
            size = Marshal.SizeOf(typeof(uint));
            categoryPtr = Marshal.AllocHGlobal(size);
            // Passing the nullable boxes its underlying uint, so StructureToPtr writes the plain
            // 4-byte value into the block.
            Marshal.StructureToPtr(category, categoryPtr, false);
        }

        bool res = Ranking_ChangeAttributesInt(ptr, categoryPtr, ref pNetErrCode, ref pReturnCode, nexUniqueId);

        // The category block is freed only under the same condition that allocated it.
        if (category != null)
        {
            Marshal.FreeHGlobal(categoryPtr);
        }

        Marshal.FreeHGlobal(ptr);
        return res;
    }

    /// <summary>
    /// Async form of the attribute change: marshals the parameters and the optional category the
    /// same way, publishes an async id for the caller, and frees both blocks once the call returns.
    /// </summary>
    public static bool Ranking_ChangeAttributesAsync(ref WUNP_RANKINGCHANGEATTRB pChangeAttrParam, uint? category, UInt64 nexUniqueId, ref uint asyncId)
    {
        int size = Marshal.SizeOf(typeof(WUNP_RANKINGCHANGEATTRB));
        IntPtr ptr = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(pChangeAttrParam, ptr, false);

        IntPtr categoryPtr = IntPtr.Zero;

        if (category != null)
        {
            size = Marshal.SizeOf(typeof(uint));
            categoryPtr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(category, categoryPtr, false);
        }

        // The id is assigned before the call, so asyncId is filled even when res comes back false.
        asyncId = PublishAsyncId();
        bool res = Ranking_ChangeAttributesAsyncInt(ptr, categoryPtr, nexUniqueId, asyncId);

        if (category != null)
        {
            Marshal.FreeHGlobal(categoryPtr);
        }

        Marshal.FreeHGlobal(ptr);
        return res;
    }
}
