/*
 * Wraps the DataStore download operations of WiiUNexPlugin for a Unity component: search, object
 * download, delete, metadata, persistence slots, ratings and passwords, each in a blocking and an
 * asynchronous form. Every entry point requires a callback, calls NexInit and then logs in when
 * the plugin reports that either is missing, and then issues the plugin call. Asynchronous
 * requests park their argument struct in a per-operation pending list keyed by asyncId. When a
 * login has to run first, DataStoreDownloadLoginCB replays the request once the login ends, and
 * Update later matches completed results from the shared WUNC_Core.s_AsyncResultList back to the
 * parked callbacks. Results are cached in one field per kind and reset at each call, and most
 * accesses are also timed in a shared static list that GuidelineSafeDataStoreDownload checks
 * against per-minute limits.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class WUNC_DataStore_Download : WUNC_Core
{
    /// <summary>
    /// Bit flags that select the optional parts of each returned metadata record. GetSearchParam
    /// and GetGetMetaParam turn them into the plugin's resultOption word one bit for one bit.
    /// </summary>
    public enum RESULT_FLAG
    {
        TAGS                    = 0x00000001,
        RATINGS                 = 0x00000002,
        METABINARY              = 0x00000004,
        PERMITTED_IDS           = 0x00000008,
    }

    /// <summary>
    /// Union of all four flags, 1 | 2 | 4 | 8 = 0x0000000F, for callers that want every optional
    /// part of a record.
    /// </summary>
    public const RESULT_FLAG RESULT_FLAG_ALL =
        RESULT_FLAG.TAGS |
        RESULT_FLAG.RATINGS |
        RESULT_FLAG.METABINARY |
        RESULT_FLAG.PERMITTED_IDS;

    /// <summary>
    /// Search modes, cast to uint for WUNP_DATASTORESEARCHPARAM.searchType. Numbering starts at 1,
    /// so PUBLIC is 1 and each later member is one higher, ending with OWN_ALL at 14.
    /// GetSearchParam sends the destination count only for PUBLIC and FRIEND.
    /// </summary>
    public enum SEARCH_TYPE
    {
        PUBLIC = 1,
        SEND_FRIEND,
        SPECIFIED,
        SPECIFIED_FRIEND,
        SEND,
        FRIEND,
        RECEIVED_SPECIFIED,
        RECEIVED,
        PRIVATE,
        OWN,
        PUBLIC_EXCLUDE_FRIEND,
        OWN_PENDING,
        OWN_REJECTED,
        OWN_ALL,
    }

    /// <summary>
    /// Owner filter, cast to uint for ownerType. The members take 0, 1 and 2 in declaration order.
    /// </summary>
    public enum OWNER_TYPE
    {
        ANYBODY,
        FRIEND,
        EXCLUDE_SPECIFIED_IDS
    }

    /// <summary>
    /// Column that search results are sorted by, cast to uint for sortOrderColumn. The plain
    /// columns take 0 to 6. The rating columns sit in two blocks of sixteen, 0x40 plus the slot and
    /// 0x60 plus the slot, so COLUMN_RATING3 is 0x43 (67) and RATING_AVERAGE3 is 0x63 (99).
    /// </summary>
    public enum SORT_ORDER_COLUMN
    {
        DATA_ID,
        SIZE,
        NAME,
        DATA_TYPE,
        REFERRED_COUNT,
        CREATED_TIME,
        UPDATED_TIME,
        COLUMN_RATING0      = 0x40,
        COLUMN_RATING1      = 0x41,
        COLUMN_RATING2      = 0x42,
        COLUMN_RATING3      = 0x43,
        COLUMN_RATING4      = 0x44,
        COLUMN_RATING5      = 0x45,
        COLUMN_RATING6      = 0x46,
        COLUMN_RATING7      = 0x47,
        COLUMN_RATING8      = 0x48,
        COLUMN_RATING9      = 0x49,
        COLUMN_RATING10     = 0x4A,
        COLUMN_RATING11     = 0x4B,
        COLUMN_RATING12     = 0x4C,
        COLUMN_RATING13     = 0x4D,
        COLUMN_RATING14     = 0x4E,
        COLUMN_RATING15     = 0x4F,
        RATING_AVERAGE0     = 0x60,
        RATING_AVERAGE1     = 0x61,
        RATING_AVERAGE2     = 0x62,
        RATING_AVERAGE3     = 0x63,
        RATING_AVERAGE4     = 0x64,
        RATING_AVERAGE5     = 0x65,
        RATING_AVERAGE6     = 0x66,
        RATING_AVERAGE7     = 0x67,
        RATING_AVERAGE8     = 0x68,
        RATING_AVERAGE9     = 0x69,
        RATING_AVERAGE10    = 0x6A,
        RATING_AVERAGE11    = 0x6B,
        RATING_AVERAGE12    = 0x6C,
        RATING_AVERAGE13    = 0x6D,
        RATING_AVERAGE14    = 0x6E,
        RATING_AVERAGE15    = 0x6F,
    }

    /// <summary>
    /// Sort direction, cast to uint for sortOrder: ASC is 0 and DESC is 1.
    /// </summary>
    public enum SORT_ORDER
    {
        ASC,
        DESC
    }

    /// <summary>
    /// All callbacks share one pattern: ret is true on success, netErrCode is the network error
    /// code and returnCode is the plugin's return code. This class treats a nonzero netErrCode as a
    /// network failure. The search result handed over is the shared m_SearchResult field.
    /// </summary>
    public delegate void SearchDataCB(bool ret, WiiUNexPlugin.WUNP_DATASTORERESULTPARAM result, uint netErrCode, int returnCode);

    /// <summary>
    /// buf is null and bufSize is 0 after any failure. They can also be null and 0 on success when
    /// the native completion carries no size pointer, or when it reports a size of zero.
    /// </summary>
    public delegate void GetDataCB(bool ret, byte[] buf, uint bufSize, uint netErrCode, int returnCode);

    /// <summary>
    /// Delete reports only the status and the two codes, with no payload.
    /// </summary>
    public delegate void DeleteDataCB(bool ret, uint netErrCode, int returnCode);

    /// <summary>
    /// The metadata passed is the shared m_GetMetaResult, which is reset at the start of each
    /// get-meta call.
    /// </summary>
    public delegate void GetMetaCB(bool ret, WiiUNexPlugin.WUNP_DATASTOREMETAINFO result, uint netErrCode, int returnCode);

    /// <summary>
    /// The persistence info passed is m_GetPersistenceResult, which the async path reads straight
    /// from native memory.
    /// </summary>
    public delegate void GetPersistenceCB(bool ret, WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFO result, uint netErrCode, int returnCode);

    /// <summary>
    /// GetRatingCB and RatingCB both receive m_RatingResult, so the two operations overwrite each
    /// other's cached value.
    /// </summary>
    public delegate void GetRatingCB(bool ret, WiiUNexPlugin.WUNP_DATASTORERATINGINFO result, uint netErrCode, int returnCode);

    public delegate void ResetRatingCB(bool ret, uint netErrCode, int returnCode);

    /// <summary>
    /// Same shape as GetRatingCB. It carries the rating state that DataStore_RateObject writes
    /// back.
    /// </summary>
    public delegate void RatingCB(bool ret, WiiUNexPlugin.WUNP_DATASTORERATINGINFO result, uint netErrCode, int returnCode);

    /// <summary>
    /// The password info passed is m_GetPassResult, which is reset when a password request starts.
    /// </summary>
    public delegate void GetPassCB(bool ret, WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFO result, uint netErrCode, int returnCode);

    /// <summary>
    /// Request packet for SearchData and SearchDataAsync. asyncId is written by this class from the
    /// login or plugin request and is not read from the caller. param is typically filled by
    /// GetSearchParam. If callback is null, the request is dropped with only a log line.
    /// </summary>
    public struct SEARCHDATA_ARG
    {
        public uint asyncId;
        public WiiUNexPlugin.WUNP_DATASTORESEARCHPARAM param;
        public SearchDataCB callback;
    }

    /// <summary>
    /// Request packet for GetData and GetDataAsync. param can be prepared with InitGetParam. The
    /// receive buffer size comes from m_GetBufferSize, not from this struct.
    /// </summary>
    public struct GETDATA_ARG
    {
        public uint asyncId;
        public WiiUNexPlugin.WUNP_DATASTOREGETPARAM param;
        public GetDataCB callback;
    }

    /// <summary>
    /// Request packet for DeleteData and DeleteDataAsync. InitDeleteParam clears its param.
    /// </summary>
    public struct DELETEDATA_ARG
    {
        public uint asyncId;
        public WiiUNexPlugin.WUNP_DATASTOREDELETEPARAM param;
        public DeleteDataCB callback;
    }

    /// <summary>
    /// Request packet for GetMeta and GetMetaAsync. GetGetMetaParam prepares param, including its
    /// resultOption bits.
    /// </summary>
    public struct GETMETA_ARG
    {
        public uint asyncId;
        public WiiUNexPlugin.WUNP_DATASTOREGETMETAPARAM param;
        public GetMetaCB callback;
    }

    /// <summary>
    /// Request packet for persistence lookups. principalId and slotId are passed to the plugin by
    /// value instead of in a param struct.
    /// </summary>
    public struct GETPERSISTENCE_ARG
    {
        public uint asyncId;
        public uint principalId;
        public ushort slotId;
        public GetPersistenceCB callback;
    }

    /// <summary>
    /// Request packet for GetRating and GetRatingAsync. accessPassword is passed alongside the
    /// rating target on both paths.
    /// </summary>
    public struct GETRATING_ARG
    {
        public uint asyncId;
        public WiiUNexPlugin.WUNP_DATASTORERATINGTARGET param;
        public ulong accessPassword;
        public GetRatingCB callback;
    }

    /// <summary>
    /// Request packet for ResetRating and ResetRatingAsync, with the same target and password
    /// fields as GETRATING_ARG.
    /// </summary>
    public struct RESETRATING_ARG
    {
        public uint asyncId;
        public WiiUNexPlugin.WUNP_DATASTORERATINGTARGET param;
        public ulong accessPassword;
        public ResetRatingCB callback;
    }

    /// <summary>
    /// Request packet for Rating and RatingAsync. target chooses what is rated and param carries
    /// the rating to apply. Both are passed by ref to the plugin.
    /// </summary>
    public struct RATING_ARG
    {
        public uint asyncId;
        public WiiUNexPlugin.WUNP_DATASTORERATINGTARGET target;
        public WiiUNexPlugin.WUNP_DATASTORERATOBJECTPARAM param;
        public RatingCB callback;
    }

    /// <summary>
    /// Request packet for password lookups. Only the data id is needed.
    /// </summary>
    public struct GETPASS_ARG
    {
        public uint asyncId;
        public ulong dataId;
        public GetPassCB callback;
    }

    /// <summary>
    /// Inspector-editable inputs read by GetSearchParam. IDs and numbers are held as strings and
    /// parsed there, and any entry that does not parse as a uint becomes 0.
    /// </summary>
    [SerializeField] // SearchData関連
    public List<string> m_OwnerIdList = new List<string>();
    /// <summary>
    /// When present, destination IDs are always copied into the param's array, but their count is
    /// sent only for the PUBLIC and FRIEND search types.
    /// </summary>
    [SerializeField]
    public List<string> m_DestIDList = new List<string>();
    /// <summary>
    /// Parsed as the result range offset, unless m_ResultAnyOffset replaces it with 0xffffffff.
    /// </summary>
    [SerializeField]
    public string m_ResultOffset = "0";
    /// <summary>
    /// Cast to uint as the result range size. A negative value wraps, so -1 would be sent as
    /// 4294967295.
    /// </summary>
    [SerializeField]
    public int m_ResultSize = 20;
    /// <summary>
    /// GetSearchParam cuts each tag longer than 24 characters down to 24, writing the shortened
    /// text back into this list.
    /// </summary>
    [SerializeField]
    public List<string> m_TagTextList = new List<string>();
    /// <summary>
    /// Parsed into minimalRatingFrequency. Text that does not parse gives 0.
    /// </summary>
    [SerializeField]
    public string m_MinimalratingFrequency = "0";
    /// <summary>
    /// Parsed by GetData and GetDataAsync as the buffer size handed to the plugin. The default
    /// 204800 is 200 × 1024. Text that does not parse sends 0.
    /// </summary>
    [SerializeField] // get関連
    public string m_GetBufferSize = "204800";

    /***** SearchData Parameter *****/
    [SerializeField]
    public SEARCH_TYPE m_SearchType;
    /// <summary>
    /// Sent as ownerType whatever the search type is.
    /// </summary>
    [SerializeField]
    public OWNER_TYPE m_OwnerType;
    /// <summary>
    /// When false, dataType is sent as 0xffff and m_DataType is ignored. When true, m_DataType is
    /// truncated to ushort.
    /// </summary>
    [SerializeField]
    public bool m_DataTypeEnable;
    [SerializeField]
    public int m_DataType;
    /// <summary>
    /// Each of the four date filters has an enable flag and six parts. A disabled filter is sent as
    /// WUNP_DATETIME.InitialInvalid. The year is narrowed to short and the other parts to byte, so
    /// a month of 300 would reach the plugin as 44.
    /// </summary>
    [SerializeField]
    public bool m_CreatedAfter;
    [SerializeField]
    public int m_CreatedAfterYear = 0;
    [SerializeField]
    public int m_CreatedAfterMonth = 0;
    [SerializeField]
    public int m_CreatedAfterDay = 0;
    [SerializeField]
    public int m_CreatedAfterHour = 0;
    [SerializeField]
    public int m_CreatedAfterMinute = 0;
    [SerializeField]
    public int m_CreatedAfterSecond = 0;
    /// <summary>
    /// Upper bound on creation time, with the same enable-and-parts layout as the created-after
    /// filter.
    /// </summary>
    [SerializeField]
    public bool m_CreatedBefore;
    [SerializeField]
    public int m_CreatedBeforeYear = 0;
    [SerializeField]
    public int m_CreatedBeforeMonth = 0;
    [SerializeField]
    public int m_CreatedBeforeDay = 0;
    [SerializeField]
    public int m_CreatedBeforeHour = 0;
    [SerializeField]
    public int m_CreatedBeforeMinute = 0;
    [SerializeField]
    public int m_CreatedBeforeSecond = 0;
    /// <summary>
    /// Lower bound on update time, built into updatedAfter only when this flag is set.
    /// </summary>
    [SerializeField]
    public bool m_UpdatedAfter;
    [SerializeField]
    public int m_UpdatedAfterYear = 0;
    [SerializeField]
    public int m_UpdatedAfterMonth = 0;
    [SerializeField]
    public int m_UpdatedAfterDay = 0;
    [SerializeField]
    public int m_UpdatedAfterHour = 0;
    [SerializeField]
    public int m_UpdatedAfterMinute = 0;
    [SerializeField]
    public int m_UpdatedAfterSecond = 0;
    /// <summary>
    /// Upper bound on update time, built into updatedBefore only when this flag is set.
    /// </summary>
    [SerializeField]
    public bool m_UpdatedBefore;
    [SerializeField]
    public int m_UpdatedBeforeYear = 0;
    [SerializeField]
    public int m_UpdatedBeforeMonth = 0;
    [SerializeField]
    public int m_UpdatedBeforeDay = 0;
    [SerializeField]
    public int m_UpdatedBeforeHour = 0;
    [SerializeField]
    public int m_UpdatedBeforeMinute = 0;
    [SerializeField]
    public int m_UpdatedBeforeSecond = 0;
    /// <summary>
    /// Cast straight to uint for sortOrderColumn, so the enum's explicit values are what the plugin
    /// receives.
    /// </summary>
    [SerializeField]
    public SORT_ORDER_COLUMN m_SortOrderColumn;
    [SerializeField]
    public SORT_ORDER m_SortOrder;
    /// <summary>
    /// When set, m_ResultOffset is ignored and the offset sent is 0xffffffff.
    /// </summary>
    [SerializeField]
    public bool m_ResultAnyOffset;
    /// <summary>
    /// Feeds resultOption in both the search param and the get-meta param.
    /// </summary>
    [SerializeField]
    public RESULT_FLAG m_ResultOption;

    /// <summary>
    /// Pending asynchronous requests, one list per operation. An entry is added under the login's
    /// async id while login is pending, or under the plugin's async id once the DataStore request
    /// is issued. DataStoreDownloadLoginCB or Update removes it when it consumes the entry.
    /// </summary>
    private List<SEARCHDATA_ARG> m_SearchDataAsyncArgList = new List<SEARCHDATA_ARG>();
    private List<GETDATA_ARG> m_GetDataAsyncArgList = new List<GETDATA_ARG>();
    private List<DELETEDATA_ARG> m_DeleteDataAsyncArgList = new List<DELETEDATA_ARG>();
    private List<GETMETA_ARG> m_GetMetaAsyncArgList = new List<GETMETA_ARG>();
    private List<GETPERSISTENCE_ARG> m_GetPersistenceAsyncArgList = new List<GETPERSISTENCE_ARG>();
    private List<GETRATING_ARG> m_GetRatingAsyncArgList = new List<GETRATING_ARG>();
    private List<RESETRATING_ARG> m_ResetRatingAsyncArgList = new List<RESETRATING_ARG>();
    private List<RATING_ARG> m_RatingAsyncArgList = new List<RATING_ARG>();
    private List<GETPASS_ARG> m_GetPassAsyncArgList = new List<GETPASS_ARG>();

    /// <summary>
    /// Latest search result, shared by both search forms and by the login and completion paths. It
    /// is reset when a search starts and is read back through GetSearchResult.
    /// </summary>
    private WiiUNexPlugin.WUNP_DATASTORERESULTPARAM m_SearchResult;
    /// <summary>
    /// Size and bytes of the latest download. Both are cleared at every get, so a failure reports a
    /// null buffer and size 0 instead of an earlier payload.
    /// </summary>
    private uint m_GetRealBufferSize = 0;
    private byte[] m_GetRealBuffer = null;
    /// <summary>
    /// Latest metadata, reset at each get-meta call and copied out by GetGetMetaResult.
    /// </summary>
    private WiiUNexPlugin.WUNP_DATASTOREMETAINFO m_GetMetaResult;
    /// <summary>
    /// Latest persistence lookup, reset at each call and copied out by GetGetPersistenceResult.
    /// </summary>
    private WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFO m_GetPersistenceResult;
    /// <summary>
    /// Shared by GetRating and Rating in both forms, so the later call of either decides what
    /// GetRatingResult returns.
    /// </summary>
    private WiiUNexPlugin.WUNP_DATASTORERATINGINFO m_RatingResult;
    /// <summary>
    /// Latest password lookup, reset at each call and copied out by GetPassResult.
    /// </summary>
    private WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFO m_GetPassResult;

    // Use this for initialization
    public override void Awake()
    {
        // Base setup runs first. Then every cached result starts empty, so a Get*Result call made
        // before any request returns zeros and nulls.
        base.Awake();
        ResetSearchResult(ref m_SearchResult);
        m_GetRealBufferSize = 0;
        m_GetRealBuffer = null;
        ResetGetMetaResult(ref m_GetMetaResult);
        ResetGetPersistenceResult(ref m_GetPersistenceResult);
        ResetRatingResult(ref m_RatingResult);
        ResetGetPassResult(ref m_GetPassResult);
    }

    /// <summary>
    /// Adds nothing beyond the base Start.
    /// </summary>
    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    public override void Update()
    {
        // Each frame, after base processing, walks the shared completion list. A result whose num
        // matches one of this class's operations goes to the parked request with the same asyncId.
        base.Update();
        // async API - Complete
        foreach (WUNC_ASYNCRESULT Async in WUNC_Core.s_AsyncResultList)
        {
            WUNC_ASYNCRESULT workAsync = Async;
            bool ret = false;
            // num selects which pending list to search. These are the same numbers the async
            // methods pass as login_arg.async_num, for example 303 for search and 306 for
            // download.
            switch (workAsync.num)
            {
                case 303:
                    WUNC_LOG(string.Format("WUNC:: SearchDataAsync End res.asyncId:{0}", workAsync.asyncId));
                    WUNC_LOG(string.Format("WUNC:: m_SearchDataAsyncArgList.Count:{0}", m_SearchDataAsyncArgList.Count));
                    // Walks backwards so that removing index i does not shift the entries still to
                    // be visited.
                    for (int i = m_SearchDataAsyncArgList.Count - 1; 0 <= i; i--)
                    {
                        if (m_SearchDataAsyncArgList[i].asyncId == workAsync.asyncId)
                        {
                            // The codes are stored on the shared fields first, so the callback and
                            // any later reader see this completion's status.
                            m_NetErrCode = workAsync.netErrCode;
                            m_ReturnCode = workAsync.returnCode;
                            // Only a nonzero network error code marks failure here. A nonzero
                            // returnCode on its own still yields ret true.
                            if (m_NetErrCode != 0)
                            {
                                ret = false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}", m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                            }
                            else
                            {
                                ret = true;
                                // pParam1 points at the native search result, which the plugin
                                // converts into m_SearchResult. On failure the callback receives
                                // m_SearchResult as it currently stands.
                                WiiUNexPlugin.DataStore_ExchangeSearchResult(ref m_SearchResult, workAsync.pParam1);
                            }
                            if (m_SearchDataAsyncArgList[i].callback != null)
                            {
                                m_SearchDataAsyncArgList[i].callback(ret, m_SearchResult, m_NetErrCode, m_ReturnCode);
                            }
                            // List.Remove compares struct values and removes the first entry equal
                            // to this one.
                            m_SearchDataAsyncArgList.Remove(m_SearchDataAsyncArgList[i]);
                            WUNC_LOG(string.Format("WUNC:: m_SearchDataAsyncArgList Remove Count:{0}", m_SearchDataAsyncArgList.Count));
                        }
                    }
                    break;

                // Completion of a download: pParam2 points at a 32-bit received size and pParam1
                // at the received bytes.
                case 306:
                    WUNC_LOG(string.Format("WUNC:: GetDataAsync End res.asyncId:{0}", workAsync.asyncId));
                    WUNC_LOG(string.Format("WUNC:: m_GetDataAsyncArgList.Count:{0}", m_GetDataAsyncArgList.Count));
                    for (int i = m_GetDataAsyncArgList.Count - 1; 0 <= i; i--)
                    {
                        if (m_GetDataAsyncArgList[i].asyncId == workAsync.asyncId)
                        {
                            m_NetErrCode = workAsync.netErrCode;
                            m_ReturnCode = workAsync.returnCode;
                            // Cleared before the status check, so a failed download reports a null
                            // buffer and size 0.
                            m_GetRealBufferSize = 0;
                            m_GetRealBuffer = null;
                            if (m_NetErrCode != 0)
                            {
                                ret = false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}", m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                            }
                            else
                            {
                                ret = true;
                                // A null size pointer leaves the size at 0, so a successful
                                // completion can still deliver a null buffer.
                                if (workAsync.pParam2.ToInt32() != 0)
                                {
                                    // The signed 32-bit value read here is reinterpreted as uint.
                                    m_GetRealBufferSize = (uint)Marshal.ReadInt32(workAsync.pParam2);
                                }
                                if (0 < m_GetRealBufferSize)
                                {
                                    // The bytes are copied into a managed array sized to the
                                    // reported length. For example, a reported size of 1024 gives
                                    // a 1024-byte array filled from pParam1.
                                    m_GetRealBuffer = new byte[m_GetRealBufferSize];
                                    Marshal.Copy(workAsync.pParam1, m_GetRealBuffer, 0, (int)m_GetRealBufferSize);
                                }
                            }
                            // The callback receives the managed copy, which stays valid after the
                            // native memory is gone.
                            if (m_GetDataAsyncArgList[i].callback != null)
                            {
                                m_GetDataAsyncArgList[i].callback(ret, m_GetRealBuffer, m_GetRealBufferSize, m_NetErrCode, m_ReturnCode);
                            }
                            m_GetDataAsyncArgList.Remove(m_GetDataAsyncArgList[i]);
                            WUNC_LOG(string.Format("WUNC:: m_GetDataAsyncArgList Remove Count:{0}", m_GetDataAsyncArgList.Count));
                        }
                    }
                    break;

                // Completion of a delete request. Only the status and the codes are passed on.
                case 304:
                    WUNC_LOG(string.Format("WUNC:: DeleteDataAsync End res.asyncId:{0}", workAsync.asyncId));
                    WUNC_LOG(string.Format("WUNC:: m_DeleteDataAsyncArgList.Count:{0}", m_DeleteDataAsyncArgList.Count));
                    for (int i = m_DeleteDataAsyncArgList.Count - 1; 0 <= i; i--)
                    {
                        if (m_DeleteDataAsyncArgList[i].asyncId == workAsync.asyncId)
                        {
                            m_NetErrCode = workAsync.netErrCode;
                            m_ReturnCode = workAsync.returnCode;
                            if (m_NetErrCode != 0)
                            {
                                ret = false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}", m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                            }
                            else
                            {
                                ret = true;
                            }
                            if (m_DeleteDataAsyncArgList[i].callback != null)
                            {
                                m_DeleteDataAsyncArgList[i].callback(ret, m_NetErrCode, m_ReturnCode);
                            }
                            m_DeleteDataAsyncArgList.Remove(m_DeleteDataAsyncArgList[i]);
                            WUNC_LOG(string.Format("WUNC:: m_DeleteDataAsyncArgList Remove Count:{0}", m_DeleteDataAsyncArgList.Count));
                        }
                    }
                    break;

                // Completion of a metadata request. The plugin converts the native record at
                // pParam1 into m_GetMetaResult.
                case 308:
                    WUNC_LOG(string.Format("WUNC:: GetMetaAsync End res.asyncId:{0}", workAsync.asyncId));
                    WUNC_LOG(string.Format("WUNC:: m_GetMetaAsyncArgList.Count:{0}", m_GetMetaAsyncArgList.Count));
                    for (int i = m_GetMetaAsyncArgList.Count - 1; 0 <= i; i--)
                    {
                        if (m_GetMetaAsyncArgList[i].asyncId == workAsync.asyncId)
                        {
                            m_NetErrCode = workAsync.netErrCode;
                            m_ReturnCode = workAsync.returnCode;
                            if (m_NetErrCode != 0)
                            {
                                ret = false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}", m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                            }
                            else
                            {
                                ret = true;
                                WiiUNexPlugin.DataStore_ExchangeMetaInfo(ref m_GetMetaResult, workAsync.pParam1);
                            }
                            if (m_GetMetaAsyncArgList[i].callback != null)
                            {
                                m_GetMetaAsyncArgList[i].callback(ret, m_GetMetaResult, m_NetErrCode, m_ReturnCode);
                            }
                            m_GetMetaAsyncArgList.Remove(m_GetMetaAsyncArgList[i]);
                            WUNC_LOG(string.Format("WUNC:: m_GetMetaAsyncArgList Remove Count:{0}", m_GetMetaAsyncArgList.Count));
                        }
                    }
                    break;

                // Completion of a persistence lookup. Unlike search and meta, the struct is
                // marshalled straight from pParam1 instead of going through a plugin conversion
                // call.
                case 313:
                    WUNC_LOG(string.Format("WUNC:: GetPersistenceAsync End res.asyncId:{0}", workAsync.asyncId));
                    WUNC_LOG(string.Format("WUNC:: m_GetPersistenceAsyncArgList.Count:{0}", m_GetPersistenceAsyncArgList.Count));
                    for (int i = m_GetPersistenceAsyncArgList.Count - 1; 0 <= i; i--)
                    {
                        if (m_GetPersistenceAsyncArgList[i].asyncId == workAsync.asyncId)
                        {
                            m_NetErrCode = workAsync.netErrCode;
                            m_ReturnCode = workAsync.returnCode;
                            if (m_NetErrCode != 0)
                            {
                                ret = false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}", m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                            }
                            else
                            {
                                ret = true;
                                m_GetPersistenceResult = (WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFO)Marshal.PtrToStructure(workAsync.pParam1, typeof(WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFO));
                            }
                            if (m_GetPersistenceAsyncArgList[i].callback != null)
                            {
                                m_GetPersistenceAsyncArgList[i].callback(ret, m_GetPersistenceResult, m_NetErrCode, m_ReturnCode);
                            }
                            m_GetPersistenceAsyncArgList.Remove(m_GetPersistenceAsyncArgList[i]);
                            WUNC_LOG(string.Format("WUNC:: m_GetPersistenceAsyncArgList Remove Count:{0}", m_GetPersistenceAsyncArgList.Count));
                        }
                    }
                    break;

                // Completion of a rating read. The result is marshalled into the shared
                // m_RatingResult, the same field Rating uses.
                case 311:
                    WUNC_LOG(string.Format("WUNC:: GetRatingAsync End res.asyncId:{0}", workAsync.asyncId));
                    WUNC_LOG(string.Format("WUNC:: m_GetRatingAsyncArgList.Count:{0}", m_GetRatingAsyncArgList.Count));
                    for (int i = m_GetRatingAsyncArgList.Count - 1; 0 <= i; i--)
                    {
                        if (m_GetRatingAsyncArgList[i].asyncId == workAsync.asyncId)
                        {
                            m_NetErrCode = workAsync.netErrCode;
                            m_ReturnCode = workAsync.returnCode;
                            if (m_NetErrCode != 0)
                            {
                                ret = false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}", m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                            }
                            else
                            {
                                ret = true;
                                m_RatingResult = (WiiUNexPlugin.WUNP_DATASTORERATINGINFO)Marshal.PtrToStructure(workAsync.pParam1, typeof(WiiUNexPlugin.WUNP_DATASTORERATINGINFO));
                            }
                            if (m_GetRatingAsyncArgList[i].callback != null)
                            {
                                m_GetRatingAsyncArgList[i].callback(ret, m_RatingResult, m_NetErrCode, m_ReturnCode);
                            }
                            m_GetRatingAsyncArgList.Remove(m_GetRatingAsyncArgList[i]);
                            WUNC_LOG(string.Format("WUNC:: m_GetRatingAsyncArgList Remove Count:{0}", m_GetRatingAsyncArgList.Count));
                        }
                    }
                    break;

                // Completion of a rating reset. There is no payload, so only the codes are passed
                // on.
                case 312:
                    WUNC_LOG(string.Format("WUNC:: ResetRatingAsync End res.asyncId:{0}", workAsync.asyncId));
                    WUNC_LOG(string.Format("WUNC:: m_ResetRatingAsyncArgList.Count:{0}", m_ResetRatingAsyncArgList.Count));
                    for (int i = m_ResetRatingAsyncArgList.Count - 1; 0 <= i; i--)
                    {
                        if (m_ResetRatingAsyncArgList[i].asyncId == workAsync.asyncId)
                        {
                            m_NetErrCode = workAsync.netErrCode;
                            m_ReturnCode = workAsync.returnCode;
                            if (m_NetErrCode != 0)
                            {
                                ret = false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}", m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                            }
                            else
                            {
                                ret = true;
                            }
                            if (m_ResetRatingAsyncArgList[i].callback != null)
                            {
                                m_ResetRatingAsyncArgList[i].callback(ret, m_NetErrCode, m_ReturnCode);
                            }
                            m_ResetRatingAsyncArgList.Remove(m_ResetRatingAsyncArgList[i]);
                            WUNC_LOG(string.Format("WUNC:: m_ResetRatingAsyncArgList Remove Count:{0}", m_ResetRatingAsyncArgList.Count));
                        }
                    }
                    break;

                // Completion of a rating write. The updated rating state from pParam1 replaces
                // m_RatingResult.
                case 310:
                    WUNC_LOG(string.Format("WUNC:: RatingAsync End res.asyncId:{0}", workAsync.asyncId));
                    WUNC_LOG(string.Format("WUNC:: m_RatingAsyncArgList.Count:{0}", m_RatingAsyncArgList.Count));
                    for (int i = m_RatingAsyncArgList.Count - 1; 0 <= i; i--)
                    {
                        if (m_RatingAsyncArgList[i].asyncId == workAsync.asyncId)
                        {
                            m_NetErrCode = workAsync.netErrCode;
                            m_ReturnCode = workAsync.returnCode;
                            if (m_NetErrCode != 0)
                            {
                                ret = false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}", m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                            }
                            else
                            {
                                ret = true;
                                m_RatingResult = (WiiUNexPlugin.WUNP_DATASTORERATINGINFO)Marshal.PtrToStructure(workAsync.pParam1, typeof(WiiUNexPlugin.WUNP_DATASTORERATINGINFO));
                            }
                            if (m_RatingAsyncArgList[i].callback != null)
                            {
                                m_RatingAsyncArgList[i].callback(ret, m_RatingResult, m_NetErrCode, m_ReturnCode);
                            }
                            m_RatingAsyncArgList.Remove(m_RatingAsyncArgList[i]);
                            WUNC_LOG(string.Format("WUNC:: m_RatingAsyncArgList Remove Count:{0}", m_RatingAsyncArgList.Count));
                        }
                    }
                    break;

                // Completion of a password lookup. The result is marshalled from pParam1 into
                // m_GetPassResult.
                case 316:
                    WUNC_LOG(string.Format("WUNC:: GetPassAsync End res.asyncId:{0}", workAsync.asyncId));
                    WUNC_LOG(string.Format("WUNC:: m_GetPassAsyncArgList.Count:{0}", m_GetPassAsyncArgList.Count));
                    for (int i = m_GetPassAsyncArgList.Count - 1; 0 <= i; i--)
                    {
                        if (m_GetPassAsyncArgList[i].asyncId == workAsync.asyncId)
                        {
                            m_NetErrCode = workAsync.netErrCode;
                            m_ReturnCode = workAsync.returnCode;
                            if (m_NetErrCode != 0)
                            {
                                ret = false;
                                WUNC_LOG(string.Format("WUNC:: *** NetworkErrorCode:{0}", m_NetErrCode));
                                WUNC_LOG(string.Format("WUNC:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
                            }
                            else
                            {
                                ret = true;
                                m_GetPassResult = (WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFO)Marshal.PtrToStructure(workAsync.pParam1, typeof(WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFO));
                            }
                            if (m_GetPassAsyncArgList[i].callback != null)
                            {
                                m_GetPassAsyncArgList[i].callback(ret, m_GetPassResult, m_NetErrCode, m_ReturnCode);
                            }
                            m_GetPassAsyncArgList.Remove(m_GetPassAsyncArgList[i]);
                            WUNC_LOG(string.Format("WUNC:: m_GetPassAsyncArgList Remove Count:{0}", m_GetPassAsyncArgList.Count));
                        }
                    }
                    break;
            }
        }
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
    }

    /// <summary>
    /// Blocking search. After the callback check and a result reset, NexInit and Login run
    /// synchronously when needed, and a failure of either is reported with the shared m_NetErrCode
    /// and m_ReturnCode. The plugin then fills m_SearchResult and the local codes directly. The
    /// callback runs once on every path except a null callback.
    /// </summary>
    public void SearchData(SEARCHDATA_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::SearchData: Error! no callback"));
            return;
        }

        // Reset before any early return, so a failure callback carries an empty result and not a
        // previous search.
        ResetSearchResult(ref m_SearchResult);
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_SearchResult, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            ret = this.Login();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_SearchResult, netErrCode, returnCode);
                return;
            }
        }
        // The plugin writes the result into m_SearchResult and the codes into the locals, which
        // the callback then receives.
        ret = WiiUNexPlugin.DataStore_SearchObject(ref arg.param, ref m_SearchResult, ref netErrCode, ref returnCode);
        // The access is counted for the guideline when the call succeeds or fails with a network
        // error. A failure with netErrCode 0 is not counted.
        if (!ret)
        {
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.DATA_SEARCH);
            }
        }
        else
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.DATA_SEARCH);
        }
        arg.callback(ret, m_SearchResult, netErrCode, returnCode);
    }

    /// <summary>
    /// Asynchronous search. When logged in, the request is issued at once and parked for Update.
    /// Otherwise a login is started first and DataStoreDownloadLoginCB calls this method again once
    /// it ends.
    /// </summary>
    public void SearchDataAsync(SEARCHDATA_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::SearchDataAsync: Error! no callback"));
            return;
        }

        // Reset here, and again when DataStoreDownloadLoginCB resubmits after login.
        ResetSearchResult(ref m_SearchResult);
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_SearchResult, netErrCode, returnCode);
                return;
            }
        }
        // Not logged in, so the request is deferred. LoginAsync is tagged with 303 and the
        // argument is parked under the login's async id, which is how DataStoreDownloadLoginCB
        // finds it again.
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            LOGIN_ARG login_arg = new LOGIN_ARG();
            login_arg.async_num = 303; // SearchDataAsync
            login_arg.callback = DataStoreDownloadLoginCB;
            // If the login cannot be started, the callback fires immediately with the shared error
            // fields and nothing is parked.
            if (LoginAsync(ref login_arg))
            {
                arg.asyncId = login_arg.async_id;
                m_SearchDataAsyncArgList.Add(arg);
                WUNC_LOG(string.Format("WUNC:: m_SearchDataAsyncArgList Add Count:{0}", m_SearchDataAsyncArgList.Count));
            }
            else
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_SearchResult, netErrCode, returnCode);
            }
            return;
        }
        // The plugin writes the new request id into arg.asyncId. arg is a by-value struct, so the
        // parked copy carries that id for Update to match.
        ret = WiiUNexPlugin.DataStore_SearchObjectAsync(ref arg.param, ref arg.asyncId);
        if (ret)
        {
            // The access is counted when the request is accepted, not when it completes.
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.DATA_SEARCH);
            m_SearchDataAsyncArgList.Add(arg);
            WUNC_LOG(string.Format("WUNC:: m_SearchDataAsyncArgList Add Count:{0}", m_SearchDataAsyncArgList.Count));
        }
        else
        {
            // The async plugin call returns no codes itself, so the shared fields are reported
            // instead.
            netErrCode = m_NetErrCode;
            returnCode = m_ReturnCode;
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.DATA_SEARCH);
            }
            arg.callback(ret, m_SearchResult, netErrCode, returnCode);
        }
    }

    /// <summary>
    /// Blocking download into m_GetRealBuffer, following the same init, login, call, guideline and
    /// callback sequence as SearchData.
    /// </summary>
    public void GetData(GETDATA_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::GetData: Error! no callback"));
            return;
        }

        // Cleared first, so every early failure reports a null buffer and size 0.
        m_GetRealBufferSize = 0;
        m_GetRealBuffer = null;
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetRealBuffer, m_GetRealBufferSize, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            ret = this.Login();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetRealBuffer, m_GetRealBufferSize, netErrCode, returnCode);
                return;
            }
        }
        // The buffer size comes from the m_GetBufferSize text. The default "204800" parses to
        // 204800, while "abc" or "-1" fails to parse and sends 0.
        uint tmpBufferSize;
        if (!uint.TryParse(m_GetBufferSize, out tmpBufferSize))
        {
            tmpBufferSize = 0;
        }
        // The plugin fills m_GetRealBuffer and m_GetRealBufferSize by reference, along with the
        // local codes.
        ret = WiiUNexPlugin.DataStore_GetObject(ref arg.param, ref m_GetRealBuffer, tmpBufferSize, ref m_GetRealBufferSize, ref netErrCode, ref returnCode);
        if (!ret)
        {
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.DATA_GET);
            }
        }
        else
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.DATA_GET);
        }
        arg.callback(ret, m_GetRealBuffer, m_GetRealBufferSize, netErrCode, returnCode);
    }

    /// <summary>
    /// Asynchronous download. Parking and completion work as in SearchDataAsync. Update copies the
    /// bytes out of native memory when the result arrives.
    /// </summary>
    public void GetDataAsync(GETDATA_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::GetDataAsync: Error! no callback"));
            return;
        }

        m_GetRealBufferSize = 0;
        m_GetRealBuffer = null;
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetRealBuffer, m_GetRealBufferSize, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            // Tagged 306, so DataStoreDownloadLoginCB routes the resumed request back into this
            // method.
            LOGIN_ARG login_arg = new LOGIN_ARG();
            login_arg.async_num = 306; // GetDataAsync
            login_arg.callback = DataStoreDownloadLoginCB;
            if (LoginAsync(ref login_arg))
            {
                arg.asyncId = login_arg.async_id;
                m_GetDataAsyncArgList.Add(arg);
                WUNC_LOG(string.Format("WUNC:: m_GetDataAsyncArgList Add Count:{0}", m_GetDataAsyncArgList.Count));
            }
            else
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetRealBuffer, m_GetRealBufferSize, netErrCode, returnCode);
            }
            return;
        }
        // Parsed again on each call, so changing m_GetBufferSize between requests takes effect for
        // the next one.
        uint tmpBufferSize;
        if (!uint.TryParse(m_GetBufferSize, out tmpBufferSize))
        {
            tmpBufferSize = 0;
        }
        // The buffer size is passed up front, and the data arrives later through pParam1 and
        // pParam2 in Update.
        ret = WiiUNexPlugin.DataStore_GetObjectAsync(ref arg.param, tmpBufferSize, ref arg.asyncId);
        if (ret)
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.DATA_GET);
            m_GetDataAsyncArgList.Add(arg);
            WUNC_LOG(string.Format("WUNC:: m_GetDataAsyncArgList Add Count:{0}", m_GetDataAsyncArgList.Count));
        }
        else
        {
            netErrCode = m_NetErrCode;
            returnCode = m_ReturnCode;
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.DATA_GET);
            }
            arg.callback(ret, m_GetRealBuffer, m_GetRealBufferSize, netErrCode, returnCode);
        }
    }

    /// <summary>
    /// Blocking delete. There is no result field, so nothing is reset before the init and login
    /// checks.
    /// </summary>
    public void DeleteData(DELETEDATA_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::DeleteData: Error! no callback"));
            return;
        }

        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            ret = this.Login();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, netErrCode, returnCode);
                return;
            }
        }
        // Counted as DATA_DELETE under the same success-or-network-error rule as the other
        // blocking calls.
        ret = WiiUNexPlugin.DataStore_DeleteObject(ref arg.param, ref netErrCode, ref returnCode);
        if (!ret)
        {
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.DATA_DELETE);
            }
        }
        else
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.DATA_DELETE);
        }
        arg.callback(ret, netErrCode, returnCode);
    }

    /// <summary>
    /// Asynchronous delete. Update only reports status when it completes.
    /// </summary>
    public void DeleteDataAsync(DELETEDATA_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::DeleteDataAsync: Error! no callback"));
            return;
        }

        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            LOGIN_ARG login_arg = new LOGIN_ARG();
            // Tagged 304, which DataStoreDownloadLoginCB maps back to this method.
            login_arg.async_num = 304; // DeleteDataAsync
            login_arg.callback = DataStoreDownloadLoginCB;
            if (LoginAsync(ref login_arg))
            {
                arg.asyncId = login_arg.async_id;
                m_DeleteDataAsyncArgList.Add(arg);
                WUNC_LOG(string.Format("WUNC:: m_DeleteDataAsyncArgList Add Count:{0}", m_DeleteDataAsyncArgList.Count));
            }
            else
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, netErrCode, returnCode);
            }
            return;
        }
        // The plugin writes the new request id into arg.asyncId before the argument is parked.
        ret = WiiUNexPlugin.DataStore_DeleteObjectAsync(ref arg.param, ref arg.asyncId);
        if (ret)
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.DATA_DELETE);
            m_DeleteDataAsyncArgList.Add(arg);
            WUNC_LOG(string.Format("WUNC:: m_DeleteDataAsyncArgList Add Count:{0}", m_DeleteDataAsyncArgList.Count));
        }
        else
        {
            netErrCode = m_NetErrCode;
            returnCode = m_ReturnCode;
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.DATA_DELETE);
            }
            arg.callback(ret, netErrCode, returnCode);
        }
    }

    /// <summary>
    /// Blocking metadata fetch. m_GetMetaResult is reset first and then filled by the plugin.
    /// </summary>
    public void GetMeta(GETMETA_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::GetMeta: Error! no callback"));
            return;
        }

        // The reset puts period at its default value and isValid at false, so early failures hand
        // back an empty record.
        ResetGetMetaResult(ref m_GetMetaResult);
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetMetaResult, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            ret = this.Login();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetMetaResult, netErrCode, returnCode);
                return;
            }
        }
        // Counted as METADATA_GET on success or on a network failure.
        ret = WiiUNexPlugin.DataStore_GetMeta(ref arg.param, ref m_GetMetaResult, ref netErrCode, ref returnCode);
        if (!ret)
        {
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.METADATA_GET);
            }
        }
        else
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.METADATA_GET);
        }
        arg.callback(ret, m_GetMetaResult, netErrCode, returnCode);
    }

    /// <summary>
    /// Asynchronous metadata fetch. Update converts the native record via
    /// DataStore_ExchangeMetaInfo when the result arrives.
    /// </summary>
    public void GetMetaAsync(GETMETA_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::GetMetaAsync: Error! no callback"));
            return;
        }

        ResetGetMetaResult(ref m_GetMetaResult);
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetMetaResult, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            LOGIN_ARG login_arg = new LOGIN_ARG();
            // Tagged 308 for the resume path in DataStoreDownloadLoginCB.
            login_arg.async_num = 308; // GetMetaAsync
            login_arg.callback = DataStoreDownloadLoginCB;
            if (LoginAsync(ref login_arg))
            {
                arg.asyncId = login_arg.async_id;
                m_GetMetaAsyncArgList.Add(arg);
                WUNC_LOG(string.Format("WUNC:: m_GetMetaAsyncArgList Add Count:{0}", m_GetMetaAsyncArgList.Count));
            }
            else
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetMetaResult, netErrCode, returnCode);
            }
            return;
        }
        // On success the argument is parked under the plugin's id. On failure the callback fires
        // at once.
        ret = WiiUNexPlugin.DataStore_GetMetaAsync(ref arg.param, ref arg.asyncId);
        if (ret)
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.METADATA_GET);
            m_GetMetaAsyncArgList.Add(arg);
            WUNC_LOG(string.Format("WUNC:: m_GetMetaAsyncArgList Add Count:{0}", m_GetMetaAsyncArgList.Count));
        }
        else
        {
            netErrCode = m_NetErrCode;
            returnCode = m_ReturnCode;
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.METADATA_GET);
            }
            arg.callback(ret, m_GetMetaResult, netErrCode, returnCode);
        }
    }

    /// <summary>
    /// Blocking persistence-slot lookup for one principal and slot. Its result goes into
    /// m_GetPersistenceResult.
    /// </summary>
    public void GetPersistence(GETPERSISTENCE_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::GetPersistece: Error! no callback"));
            return;
        }

        // Reset to principal 0, slot 0, data 0 and isValid false before anything else.
        ResetGetPersistenceResult(ref m_GetPersistenceResult);
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetPersistenceResult, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            ret = this.Login();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetPersistenceResult, netErrCode, returnCode);
                return;
            }
        }
        // Counted as PERSISTENCE_GET on success or on a network failure.
        ret = WiiUNexPlugin.DataStore_GetPersistenceInfo(arg.principalId, arg.slotId, ref m_GetPersistenceResult, ref netErrCode, ref returnCode);
        if (!ret)
        {
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.PERSISTENCE_GET);
            }
        }
        else
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.PERSISTENCE_GET);
        }
        arg.callback(ret, m_GetPersistenceResult, netErrCode, returnCode);
    }

    /// <summary>
    /// Asynchronous persistence lookup. Update marshals the result straight from pParam1.
    /// </summary>
    public void GetPersistenceAsync(GETPERSISTENCE_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::GetPersistenceAsync: Error! no callback"));
            return;
        }

        ResetGetPersistenceResult(ref m_GetPersistenceResult);
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetPersistenceResult, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            LOGIN_ARG login_arg = new LOGIN_ARG();
            // Tagged 313 for the resume path.
            login_arg.async_num = 313; // GetPersistenceAsync
            login_arg.callback = DataStoreDownloadLoginCB;
            if (LoginAsync(ref login_arg))
            {
                arg.asyncId = login_arg.async_id;
                m_GetPersistenceAsyncArgList.Add(arg);
                WUNC_LOG(string.Format("WUNC:: m_GetPersistenceAsyncArgList Add Count:{0}", m_GetPersistenceAsyncArgList.Count));
            }
            else
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetPersistenceResult, netErrCode, returnCode);
            }
            return;
        }
        // principalId and slotId come from the argument by value, and the new request id is
        // written back into arg.asyncId.
        ret = WiiUNexPlugin.DataStore_GetPersistenceInfoAsync(arg.principalId, arg.slotId, ref arg.asyncId);
        if (ret)
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.PERSISTENCE_GET);
            m_GetPersistenceAsyncArgList.Add(arg);
            WUNC_LOG(string.Format("WUNC:: m_GetPersistenceAsyncArgList Add Count:{0}", m_GetPersistenceAsyncArgList.Count));
        }
        else
        {
            netErrCode = m_NetErrCode;
            returnCode = m_ReturnCode;
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.PERSISTENCE_GET);
            }
            arg.callback(ret, m_GetPersistenceResult, netErrCode, returnCode);
        }
    }

    /// <summary>
    /// Blocking rating read. The plugin fills the shared m_RatingResult, which Rating also writes.
    /// </summary>
    public void GetRating(GETRATING_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::GetRating: Error! no callback"));
            return;
        }

        // Resets key, count and value fields to 0.
        ResetRatingResult(ref m_RatingResult);
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_RatingResult, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            ret = this.Login();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_RatingResult, netErrCode, returnCode);
                return;
            }
        }
        // The access password is the last argument here, whereas the async form passes it before
        // the id.
        ret = WiiUNexPlugin.DataStore_GetRating(ref arg.param, ref m_RatingResult, ref netErrCode, ref returnCode, arg.accessPassword);
        if (!ret)
        {
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.RATING_GET);
            }
        }
        else
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.RATING_GET);
        }
        arg.callback(ret, m_RatingResult, netErrCode, returnCode);
    }

    /// <summary>
    /// Asynchronous rating read, completed through m_RatingResult in Update.
    /// </summary>
    public void GetRatingAsync(GETRATING_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::GetRatingAsync: Error! no callback"));
            return;
        }

        ResetRatingResult(ref m_RatingResult);
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_RatingResult, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            LOGIN_ARG login_arg = new LOGIN_ARG();
            // Tagged 311 for the resume path.
            login_arg.async_num = 311; // GetRatingAsync
            login_arg.callback = DataStoreDownloadLoginCB;
            if (LoginAsync(ref login_arg))
            {
                arg.asyncId = login_arg.async_id;
                m_GetRatingAsyncArgList.Add(arg);
                WUNC_LOG(string.Format("WUNC:: m_GetRatingAsyncArgList Add Count:{0}", m_GetRatingAsyncArgList.Count));
            }
            else
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_RatingResult, netErrCode, returnCode);
            }
            return;
        }
        // Counted as RATING_GET once the request is accepted.
        ret = WiiUNexPlugin.DataStore_GetRatingAsync(ref arg.param, arg.accessPassword, ref arg.asyncId);
        if (ret)
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.RATING_GET);
            m_GetRatingAsyncArgList.Add(arg);
            WUNC_LOG(string.Format("WUNC:: m_GetRatingAsyncArgList Add Count:{0}", m_GetRatingAsyncArgList.Count));
        }
        else
        {
            netErrCode = m_NetErrCode;
            returnCode = m_ReturnCode;
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.RATING_GET);
            }
            arg.callback(ret, m_RatingResult, netErrCode, returnCode);
        }
    }

    /// <summary>
    /// Blocking rating reset. There is no result payload, so no cached field is touched.
    /// </summary>
    public void ResetRating(RESETRATING_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::ResetRating: Error! no callback"));
            return;
        }

        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            ret = this.Login();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, netErrCode, returnCode);
                return;
            }
        }
        // Counted as RATING_RESET on success or on a network failure.
        ret = WiiUNexPlugin.DataStore_ResetRating(ref arg.param, ref netErrCode, ref returnCode, arg.accessPassword);
        if (!ret)
        {
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.RATING_RESET);
            }
        }
        else
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.RATING_RESET);
        }
        arg.callback(ret, netErrCode, returnCode);
    }

    /// <summary>
    /// Asynchronous rating reset. Update reports only status when it completes.
    /// </summary>
    public void ResetRatingAsync(RESETRATING_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::ResetRatingAsync: Error! no callback"));
            return;
        }

        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            LOGIN_ARG login_arg = new LOGIN_ARG();
            // Tagged 312 for the resume path.
            login_arg.async_num = 312; // ResetRatingAsync
            login_arg.callback = DataStoreDownloadLoginCB;
            if (LoginAsync(ref login_arg))
            {
                arg.asyncId = login_arg.async_id;
                m_ResetRatingAsyncArgList.Add(arg);
                WUNC_LOG(string.Format("WUNC:: m_ResetRatingAsyncArgList Add Count:{0}", m_ResetRatingAsyncArgList.Count));
            }
            else
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, netErrCode, returnCode);
            }
            return;
        }
        // The target and password are passed, and the new id is written into arg.asyncId.
        ret = WiiUNexPlugin.DataStore_ResetRatingAsync(ref arg.param, arg.accessPassword, ref arg.asyncId);
        if (ret)
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.RATING_RESET);
            m_ResetRatingAsyncArgList.Add(arg);
            WUNC_LOG(string.Format("WUNC:: m_ResetRatingAsyncArgList Add Count:{0}", m_ResetRatingAsyncArgList.Count));
        }
        else
        {
            netErrCode = m_NetErrCode;
            returnCode = m_ReturnCode;
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.RATING_RESET);
            }
            arg.callback(ret, netErrCode, returnCode);
        }
    }

    /// <summary>
    /// Blocking rating write. The plugin returns the updated rating state in m_RatingResult.
    /// </summary>
    public void Rating(RATING_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::Rating: Error! no callback"));
            return;
        }

        // Reset here, so a failure reports zeros rather than a previous read.
        ResetRatingResult(ref m_RatingResult);
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_RatingResult, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            ret = this.Login();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_RatingResult, netErrCode, returnCode);
                return;
            }
        }
        // Both target and param go by ref. The call is counted as RATING on success or on a
        // network failure.
        ret = WiiUNexPlugin.DataStore_RateObject(ref arg.target, ref arg.param, ref m_RatingResult, ref netErrCode, ref returnCode);
        if (!ret)
        {
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.RATING);
            }
        }
        else
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.RATING);
        }
        arg.callback(ret, m_RatingResult, netErrCode, returnCode);
    }

    /// <summary>
    /// Asynchronous rating write. Update marshals the updated state into m_RatingResult.
    /// </summary>
    public void RatingAsync(RATING_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::RatingAsync: Error! no callback"));
            return;
        }

        ResetRatingResult(ref m_RatingResult);
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_RatingResult, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            LOGIN_ARG login_arg = new LOGIN_ARG();
            // Tagged 310 for the resume path.
            login_arg.async_num = 310; // RatingAsync
            login_arg.callback = DataStoreDownloadLoginCB;
            if (LoginAsync(ref login_arg))
            {
                arg.asyncId = login_arg.async_id;
                m_RatingAsyncArgList.Add(arg);
                WUNC_LOG(string.Format("WUNC:: m_RatingAsyncArgList Add Count:{0}", m_RatingAsyncArgList.Count));
            }
            else
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_RatingResult, netErrCode, returnCode);
            }
            return;
        }
        // Counted as RATING once the request is accepted.
        ret = WiiUNexPlugin.DataStore_RateObjectAsync(ref arg.target, ref arg.param, ref arg.asyncId);
        if (ret)
        {
            GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.RATING);
            m_RatingAsyncArgList.Add(arg);
            WUNC_LOG(string.Format("WUNC:: m_RatingAsyncArgList Add Count:{0}", m_RatingAsyncArgList.Count));
        }
        else
        {
            netErrCode = m_NetErrCode;
            returnCode = m_ReturnCode;
            if (netErrCode != 0)
            {
                GuidelineSafeDataStoreDownload((int)GUIDELINE_ACCESS_FREQUENCY.RATING);
            }
            arg.callback(ret, m_RatingResult, netErrCode, returnCode);
        }
    }

    /// <summary>
    /// Blocking password lookup for one data id, following the same init and login checks as the
    /// other operations.
    /// </summary>
    public void GetPass(GETPASS_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::GetPass: Error! no callback"));
            return;
        }

        ResetGetPassResult(ref m_GetPassResult);
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetPassResult, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            ret = this.Login();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetPassResult, netErrCode, returnCode);
                return;
            }
        }
        // Unlike the other operations, password lookups are not recorded in the guideline access
        // list on either path.
        ret = WiiUNexPlugin.DataStore_GetPasswordInfo(arg.dataId, ref m_GetPassResult, ref netErrCode, ref returnCode);
        arg.callback(ret, m_GetPassResult, netErrCode, returnCode);
    }

    /// <summary>
    /// Asynchronous password lookup, completed by Update through m_GetPassResult.
    /// </summary>
    public void GetPassAsync(GETPASS_ARG arg)
    {
        bool ret = false;
        uint netErrCode = 0;
        int returnCode = 0;

        if (arg.callback == null)
        {
            WUNC_LOG(string.Format("WUNC::GetPassAsync: Error! no callback"));
            return;
        }

        ResetGetPassResult(ref m_GetPassResult);
        if (!WiiUNexPlugin.IsInitializedNex())
        {
            ret = this.NexInit();
            if (!ret)
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetPassResult, netErrCode, returnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined())
        {
            LOGIN_ARG login_arg = new LOGIN_ARG();
            // Tagged 316 for the resume path.
            login_arg.async_num = 316; // GetPassAsync
            login_arg.callback = DataStoreDownloadLoginCB;
            if (LoginAsync(ref login_arg))
            {
                arg.asyncId = login_arg.async_id;
                m_GetPassAsyncArgList.Add(arg);
                WUNC_LOG(string.Format("WUNC:: m_GetPassAsyncArgList Add Count:{0}", m_GetPassAsyncArgList.Count));
            }
            else
            {
                netErrCode = m_NetErrCode;
                returnCode = m_ReturnCode;
                arg.callback(ret, m_GetPassResult, netErrCode, returnCode);
            }
            return;
        }
        // Accepted requests are parked without any guideline recording.
        ret = WiiUNexPlugin.DataStore_GetPasswordInfoAsync(arg.dataId, ref arg.asyncId);
        if (ret)
        {
            m_GetPassAsyncArgList.Add(arg);
            WUNC_LOG(string.Format("WUNC:: m_GetPassAsyncArgList Add Count:{0}", m_GetPassAsyncArgList.Count));
        }
        else
        {
            netErrCode = m_NetErrCode;
            returnCode = m_ReturnCode;
            arg.callback(ret, m_GetPassResult, netErrCode, returnCode);
        }
    }

    /// <summary>
    /// Resumes requests that were parked while an asynchronous login ran. asyncNum picks the list
    /// and asyncId picks the entry. On success the stored argument goes back through its Async
    /// method, which now finds the session logged in and issues the real request. On failure the
    /// callback gets the login's codes. In both cases the login-keyed entry is then removed.
    /// </summary>
    private void DataStoreDownloadLoginCB(bool ret, int asyncNum, uint principalId, uint netErrCode, int returnCode, uint asyncId)
    {
        // The login status goes to the shared fields, which the Async methods' failure paths
        // report.
        m_NetErrCode = netErrCode;
        m_ReturnCode = returnCode;
        WUNC_LOG(string.Format("WUNC:: DataStore_Download:: Login Async End"));
        WUNC_LOG(string.Format("WUNC:: ret             :") + ret);
        WUNC_LOG(string.Format("WUNC:: Async Num       :") + asyncNum);
        WUNC_LOG(string.Format("WUNC:: PID             : {0}", principalId));
        WUNC_LOG(string.Format("WUNC:: NetworkErrorCode:{0}", netErrCode));
        WUNC_LOG(string.Format("WUNC:: ReturnCode      :0x{0:x}", returnCode));
        WUNC_LOG(string.Format("WUNC:: Async ID        :{0}", asyncId));

        switch (asyncNum)
        {
            case 303: // SearchDataAsync
                WUNC_LOG(string.Format("WUNC:: For SearchData Count:{0}", m_SearchDataAsyncArgList.Count));
                // Backward iteration matters twice here. The resubmitted call appends a new entry
                // past index i, which the loop never revisits, and the removal at i leaves lower
                // indices intact.
                for (int i = m_SearchDataAsyncArgList.Count - 1; 0 <= i; i--)
                {
                    if (m_SearchDataAsyncArgList[i].asyncId == asyncId)
                    {
                        if (ret)
                        {
                            // Passes a copy of the parked struct. SearchDataAsync overwrites that
                            // copy's asyncId with the plugin's id before parking it again.
                            SearchDataAsync(m_SearchDataAsyncArgList[i]);
                        }
                        else
                        {
                            if (m_SearchDataAsyncArgList[i].callback != null)
                            {
                                // The callback gets m_SearchResult, which SearchDataAsync reset
                                // before it started the login.
                                m_SearchDataAsyncArgList[i].callback(ret, m_SearchResult, netErrCode, returnCode);
                            }
                        }
                        // Removes the entry keyed by the login id. A successfully resubmitted
                        // request is now parked separately under the plugin's id for Update.
                        m_SearchDataAsyncArgList.Remove(m_SearchDataAsyncArgList[i]);
                        WUNC_LOG(string.Format("WUNC:: m_SearchDataAsyncArgList Remove Count:{0}", m_SearchDataAsyncArgList.Count));
                    }
                }
                break;

            // Same resume pattern for downloads. On login failure the buffer is null and the size
            // 0, because GetDataAsync cleared them.
            case 306: // GetDataAsync
                WUNC_LOG(string.Format("WUNC:: For GetData Count:{0}", m_GetDataAsyncArgList.Count));
                for (int i = m_GetDataAsyncArgList.Count - 1; 0 <= i; i--)
                {
                    if (m_GetDataAsyncArgList[i].asyncId == asyncId)
                    {
                        if (ret)
                        {
                            GetDataAsync(m_GetDataAsyncArgList[i]);
                        }
                        else
                        {
                            if (m_GetDataAsyncArgList[i].callback != null)
                            {
                                m_GetDataAsyncArgList[i].callback(ret, m_GetRealBuffer, m_GetRealBufferSize, netErrCode, returnCode);
                            }
                        }
                        m_GetDataAsyncArgList.Remove(m_GetDataAsyncArgList[i]);
                        WUNC_LOG(string.Format("WUNC:: m_GetDataAsyncArgList Remove Count:{0}", m_GetDataAsyncArgList.Count));
                    }
                }
                break;

            // Same resume pattern for deletes. Only status and codes reach the callback on
            // failure.
            case 304: // DeleteDataAsync
                WUNC_LOG(string.Format("WUNC:: For DeleteData:{0}", m_DeleteDataAsyncArgList.Count));
                for (int i = m_DeleteDataAsyncArgList.Count - 1; 0 <= i; i--)
                {
                    if (m_DeleteDataAsyncArgList[i].asyncId == asyncId)
                    {
                        if (ret)
                        {
                            DeleteDataAsync(m_DeleteDataAsyncArgList[i]);
                        }
                        else
                        {
                            if (m_DeleteDataAsyncArgList[i].callback != null)
                            {
                                m_DeleteDataAsyncArgList[i].callback(ret, netErrCode, returnCode);
                            }
                        }
                        m_DeleteDataAsyncArgList.Remove(m_DeleteDataAsyncArgList[i]);
                        WUNC_LOG(string.Format("WUNC:: m_DeleteDataAsyncArgList Remove Count:{0}", m_DeleteDataAsyncArgList.Count));
                    }
                }
                break;

            // Same resume pattern for metadata. A failed login hands back the record that
            // GetMetaAsync reset.
            case 308: // GetMetaAsync
                WUNC_LOG(string.Format("WUNC:: For GetMeta:{0}", m_GetMetaAsyncArgList.Count));
                for (int i = m_GetMetaAsyncArgList.Count - 1; 0 <= i; i--)
                {
                    if (m_GetMetaAsyncArgList[i].asyncId == asyncId)
                    {
                        if (ret)
                        {
                            GetMetaAsync(m_GetMetaAsyncArgList[i]);
                        }
                        else
                        {
                            if (m_GetMetaAsyncArgList[i].callback != null)
                            {
                                m_GetMetaAsyncArgList[i].callback(ret, m_GetMetaResult, netErrCode, returnCode);
                            }
                        }
                        m_GetMetaAsyncArgList.Remove(m_GetMetaAsyncArgList[i]);
                        WUNC_LOG(string.Format("WUNC:: m_GetMetaAsyncArgList Remove Count:{0}", m_GetMetaAsyncArgList.Count));
                    }
                }
                break;

            // Same resume pattern for persistence lookups.
            case 313: // GetPersistenceAsync
                WUNC_LOG(string.Format("WUNC:: For GetPersistenceInfo:{0}", m_GetPersistenceAsyncArgList.Count));
                for (int i = m_GetPersistenceAsyncArgList.Count - 1; 0 <= i; i--)
                {
                    if (m_GetPersistenceAsyncArgList[i].asyncId == asyncId)
                    {
                        if (ret)
                        {
                            GetPersistenceAsync(m_GetPersistenceAsyncArgList[i]);
                        }
                        else
                        {
                            if (m_GetPersistenceAsyncArgList[i].callback != null)
                            {
                                m_GetPersistenceAsyncArgList[i].callback(ret, m_GetPersistenceResult, netErrCode, returnCode);
                            }
                        }
                        m_GetPersistenceAsyncArgList.Remove(m_GetPersistenceAsyncArgList[i]);
                        WUNC_LOG(string.Format("WUNC:: m_GetPersistenceAsyncArgList Remove Count:{0}", m_GetPersistenceAsyncArgList.Count));
                    }
                }
                break;

            // Same resume pattern for rating reads, using the shared m_RatingResult.
            case 311: // GetRatingAsync
                WUNC_LOG(string.Format("WUNC:: For GetRating:{0}", m_GetRatingAsyncArgList.Count));
                for (int i = m_GetRatingAsyncArgList.Count - 1; 0 <= i; i--)
                {
                    if (m_GetRatingAsyncArgList[i].asyncId == asyncId)
                    {
                        if (ret)
                        {
                            GetRatingAsync(m_GetRatingAsyncArgList[i]);
                        }
                        else
                        {
                            if (m_GetRatingAsyncArgList[i].callback != null)
                            {
                                m_GetRatingAsyncArgList[i].callback(ret, m_RatingResult, netErrCode, returnCode);
                            }
                        }
                        m_GetRatingAsyncArgList.Remove(m_GetRatingAsyncArgList[i]);
                        WUNC_LOG(string.Format("WUNC:: m_GetRatingAsyncArgList Remove Count:{0}", m_GetRatingAsyncArgList.Count));
                    }
                }
                break;

            // Same resume pattern for rating resets.
            case 312: // ResetRatingAsync
                WUNC_LOG(string.Format("WUNC:: For ResetRating:{0}", m_ResetRatingAsyncArgList.Count));
                for (int i = m_ResetRatingAsyncArgList.Count - 1; 0 <= i; i--)
                {
                    if (m_ResetRatingAsyncArgList[i].asyncId == asyncId)
                    {
                        if (ret)
                        {
                            ResetRatingAsync(m_ResetRatingAsyncArgList[i]);
                        }
                        else
                        {
                            if (m_ResetRatingAsyncArgList[i].callback != null)
                            {
                                m_ResetRatingAsyncArgList[i].callback(ret, netErrCode, returnCode);
                            }
                        }
                        m_ResetRatingAsyncArgList.Remove(m_ResetRatingAsyncArgList[i]);
                        WUNC_LOG(string.Format("WUNC:: m_ResetRatingAsyncArgList Remove Count:{0}", m_ResetRatingAsyncArgList.Count));
                    }
                }
                break;

            // Same resume pattern for rating writes, which also report through m_RatingResult.
            case 310: // RatingAsync
                WUNC_LOG(string.Format("WUNC:: For Rating:{0}", m_RatingAsyncArgList.Count));
                for (int i = m_RatingAsyncArgList.Count - 1; 0 <= i; i--)
                {
                    if (m_RatingAsyncArgList[i].asyncId == asyncId)
                    {
                        if (ret)
                        {
                            RatingAsync(m_RatingAsyncArgList[i]);
                        }
                        else
                        {
                            if (m_RatingAsyncArgList[i].callback != null)
                            {
                                m_RatingAsyncArgList[i].callback(ret, m_RatingResult, netErrCode, returnCode);
                            }
                        }
                        m_RatingAsyncArgList.Remove(m_RatingAsyncArgList[i]);
                        WUNC_LOG(string.Format("WUNC:: m_RatingAsyncArgList Remove Count:{0}", m_RatingAsyncArgList.Count));
                    }
                }
                break;

            // Same resume pattern for password lookups.
            case 316: // GetPassAsync
                WUNC_LOG(string.Format("WUNC:: For Get Password:{0}", m_GetPassAsyncArgList.Count));
                for (int i = m_GetPassAsyncArgList.Count - 1; 0 <= i; i--)
                {
                    if (m_GetPassAsyncArgList[i].asyncId == asyncId)
                    {
                        if (ret)
                        {
                            GetPassAsync(m_GetPassAsyncArgList[i]);
                        }
                        else
                        {
                            if (m_GetPassAsyncArgList[i].callback != null)
                            {
                                m_GetPassAsyncArgList[i].callback(ret, m_GetPassResult, netErrCode, returnCode);
                            }
                        }
                        m_GetPassAsyncArgList.Remove(m_GetPassAsyncArgList[i]);
                        WUNC_LOG(string.Format("WUNC:: m_GetPassAsyncArgList Remove Count:{0}", m_GetPassAsyncArgList.Count));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Fills a WUNP_DATASTORESEARCHPARAM from the inspector fields, ready for SEARCHDATA_ARG.param.
    /// Text fields are parsed with 0 as the fallback, disabled filters get the plugin's "any" or
    /// invalid values, and tags are cut to 24 characters.
    /// </summary>
    public void GetSearchParam(ref WiiUNexPlugin.WUNP_DATASTORESEARCHPARAM pSearchParam)
    {
        // 取得種別
        pSearchParam.searchType = (uint)m_SearchType;
        // オーナーID
        pSearchParam.ownerIdCount = (uint)m_OwnerIdList.Count;
        // Reused as the parse target for both owner IDs and destination IDs.
        uint ownerId;
        // With an empty list the count is 0 and the ownerId array is left as the caller passed it.
        if (0 < m_OwnerIdList.Count)
        {
            pSearchParam.ownerId = new uint[m_OwnerIdList.Count];
            for (int i = 0; i < m_OwnerIdList.Count; i++)
            {
                // Entries that do not parse become 0. For example, "123" gives 123 and "12a" gives
                // 0.
                if (!uint.TryParse(m_OwnerIdList[i], out ownerId))
                {
                    ownerId = 0;
                }
                pSearchParam.ownerId[i] = ownerId;
            }
        }
        // 絞りこみ種類
        pSearchParam.ownerType = (uint)m_OwnerType;
        // 宛先のリスト数
        pSearchParam.destinationIdCount = 0;
        // The destination count is nonzero only for PUBLIC and FRIEND searches. Other types send 0
        // even when IDs are listed.
        if ((pSearchParam.searchType == (uint)SEARCH_TYPE.PUBLIC) || (pSearchParam.searchType == (uint)SEARCH_TYPE.FRIEND))
        {
            pSearchParam.destinationIdCount = (uint)m_DestIDList.Count;
        }
        // The array itself is filled whenever the list has entries, independent of the count sent
        // above.
        if (0 < m_DestIDList.Count)
        {
            pSearchParam.destinationId = new uint[m_DestIDList.Count];
            for (int i = 0; i < m_DestIDList.Count; i++)
            {
                if (!uint.TryParse(m_DestIDList[i], out ownerId))
                {
                    ownerId = 0;
                }
                pSearchParam.destinationId[i] = ownerId;
            }
        }
        // アイテムタイプ
        pSearchParam.dataType = 0xffff; // WUTDATASTORE_DATA_TYPE_ANY;
        // Overrides the 0xffff default only when filtering by type is enabled.
        if (m_DataTypeEnable)
        {
            pSearchParam.dataType = (ushort)m_DataType;
        }
        // 検索時刻
        pSearchParam.createdAfter = WiiUNexPlugin.WUNP_DATETIME.InitialInvalid;
        // Each date filter starts at InitialInvalid and is replaced only when its enable flag is
        // set, with every part narrowed by the casts.
        if (m_CreatedAfter)
        {
            pSearchParam.createdAfter = new WiiUNexPlugin.WUNP_DATETIME((short)m_CreatedAfterYear, (byte)m_CreatedAfterMonth, (byte)m_CreatedAfterDay, (byte)m_CreatedAfterHour, (byte)m_CreatedAfterMinute, (byte)m_CreatedAfterSecond);
        }
        pSearchParam.createdBefore = WiiUNexPlugin.WUNP_DATETIME.InitialInvalid;
        if (m_CreatedBefore)
        {
            pSearchParam.createdBefore = new WiiUNexPlugin.WUNP_DATETIME((short)m_CreatedBeforeYear, (byte)m_CreatedBeforeMonth, (byte)m_CreatedBeforeDay, (byte)m_CreatedBeforeHour, (byte)m_CreatedBeforeMinute, (byte)m_CreatedBeforeSecond);
        }
        pSearchParam.updatedAfter = WiiUNexPlugin.WUNP_DATETIME.InitialInvalid;
        if (m_UpdatedAfter)
        {
            pSearchParam.updatedAfter = new WiiUNexPlugin.WUNP_DATETIME((short)m_UpdatedAfterYear, (byte)m_UpdatedAfterMonth, (byte)m_UpdatedAfterDay, (byte)m_UpdatedAfterHour, (byte)m_UpdatedAfterMinute, (byte)m_UpdatedAfterSecond);
        }
        pSearchParam.updatedBefore = WiiUNexPlugin.WUNP_DATETIME.InitialInvalid;
        if (m_UpdatedBefore)
        {
            pSearchParam.updatedBefore = new WiiUNexPlugin.WUNP_DATETIME((short)m_UpdatedBeforeYear, (byte)m_UpdatedBeforeMonth, (byte)m_UpdatedBeforeDay, (byte)m_UpdatedBeforeHour, (byte)m_UpdatedBeforeMinute, (byte)m_UpdatedBeforeSecond);
        }
        // ソート順のフィールド
        pSearchParam.sortOrderColumn = (uint)m_SortOrderColumn;
        //ソート順
        pSearchParam.sortOrder = (uint)m_SortOrder;
        //取得レンジ
        if (!m_ResultAnyOffset)
        {
            // A parse failure sends offset 0, the start of the range.
            uint tmpOffset;
            if (!uint.TryParse(m_ResultOffset, out tmpOffset))
            {
                tmpOffset = 0;
            }
            pSearchParam.resultRange.offset = tmpOffset;
        }
        else
        {
            pSearchParam.resultRange.offset = 0xffffffff; // WUT_DATASTORE_ANY_OFFSET;
        }
        // The size is sent as is, with no bounds check against the offset.
        pSearchParam.resultRange.size = (uint)m_ResultSize;
        //取得オプション
        uint resultOption = 0;
        // Each flag maps to the bit of the same value, so resultOption ends up equal to the flag
        // word's low four bits. For example, TAGS | METABINARY gives 1 | 4 = 5.
        if ((m_ResultOption & RESULT_FLAG.TAGS) == RESULT_FLAG.TAGS)
        {
            resultOption |= 1;
        }
        if ((m_ResultOption & RESULT_FLAG.RATINGS) == RESULT_FLAG.RATINGS)
        {
            resultOption |= (1 << 1);
        }
        if ((m_ResultOption & RESULT_FLAG.METABINARY) == RESULT_FLAG.METABINARY)
        {
            resultOption |= (1 << 2);
        }
        if ((m_ResultOption & RESULT_FLAG.PERMITTED_IDS) == RESULT_FLAG.PERMITTED_IDS)
        {
            resultOption |= (1 << 3);
        }
        pSearchParam.resultOption = resultOption;
        //タグ
        pSearchParam.tagsCount = (uint)m_TagTextList.Count;
        if (0 < m_TagTextList.Count)
        {
            pSearchParam.tags = new string[m_TagTextList.Count];
            for (int i = 0; i < m_TagTextList.Count; i++)
            {
                // Tags over 24 characters are cut to their first 24, so a 30-character tag loses
                // its last 6. The shortened text is written back into m_TagTextList, so the
                // inspector list itself changes.
                if (24 < m_TagTextList[i].Length)
                {
                    m_TagTextList[i] = m_TagTextList[i].Remove(24);
                }
                pSearchParam.tags[i] = m_TagTextList[i];
            }
        }
        // 検索レーティング
        uint tmpMinimalratingFrequency;
        // A parse failure sends 0 as the minimum rating frequency.
        if (!uint.TryParse(m_MinimalratingFrequency, out tmpMinimalratingFrequency))
        {
            tmpMinimalratingFrequency = 0;
        }
        pSearchParam.minimalRatingFrequency = tmpMinimalratingFrequency;
    }

    /// <summary>
    /// Empties a search result: counts 0 and no record array.
    /// </summary>
    public void ResetSearchResult(ref WiiUNexPlugin.WUNP_DATASTORERESULTPARAM pResult)
    {
        pResult.totalCount = 0;
        pResult.result = null;
        pResult.resultCount = 0;
        pResult.totalCountType = 0;
    }

    /// <summary>
    /// Copies the cached search result into the caller's struct. It builds new arrays for the
    /// records and their recipient IDs and rebuilds each WUNP_DATETIME from its parts. It relies on
    /// m_SearchResult.result holding at least resultCount records.
    /// </summary>
    public void GetSearchResult(ref WiiUNexPlugin.WUNP_DATASTORERESULTPARAM pSearchResult)
    {
        pSearchResult.totalCount = m_SearchResult.totalCount;
        pSearchResult.totalCountType = m_SearchResult.totalCountType;
        pSearchResult.resultCount = m_SearchResult.resultCount;
        // result is cleared first, so a count of zero leaves no stale records in the caller's
        // struct.
        pSearchResult.result = null;
        if (0 < pSearchResult.resultCount)
        {
            pSearchResult.result = new WiiUNexPlugin.WUNP_DATASTOREMETAINFO[pSearchResult.resultCount];
            for (int i = 0; i < pSearchResult.resultCount; i++)
            {
                pSearchResult.result[i].dataId = m_SearchResult.result[i].dataId;
                pSearchResult.result[i].ownerId = m_SearchResult.result[i].ownerId;
                pSearchResult.result[i].size = m_SearchResult.result[i].size;
                pSearchResult.result[i].name = m_SearchResult.result[i].name;
                pSearchResult.result[i].dataType = m_SearchResult.result[i].dataType;
                pSearchResult.result[i].period = m_SearchResult.result[i].period;
                // A fresh permission is created so the recipient array built below belongs to the
                // copy.
                pSearchResult.result[i].accessPermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION(); // 初期化
                pSearchResult.result[i].accessPermission.permission = m_SearchResult.result[i].accessPermission.permission;
                pSearchResult.result[i].accessPermission.recipientIdCount = m_SearchResult.result[i].accessPermission.recipientIdCount;
                pSearchResult.result[i].accessPermission.recipientIds = null;
                // The recipient IDs are copied element by element into a new array of
                // recipientIdCount entries.
                if (0 < pSearchResult.result[i].accessPermission.recipientIdCount)
                {
                    pSearchResult.result[i].accessPermission.recipientIds = new uint[pSearchResult.result[i].accessPermission.recipientIdCount];
                    for (int j = 0; j < pSearchResult.result[i].accessPermission.recipientIdCount; j++)
                    {
                        pSearchResult.result[i].accessPermission.recipientIds[j] = m_SearchResult.result[i].accessPermission.recipientIds[j];
                    }
                }
                pSearchResult.result[i].updatePermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION(); // 初期化
                pSearchResult.result[i].updatePermission.permission = m_SearchResult.result[i].updatePermission.permission;
                pSearchResult.result[i].updatePermission.recipientIdCount = m_SearchResult.result[i].updatePermission.recipientIdCount;
                pSearchResult.result[i].updatePermission.recipientIds = null;
                if (0 < pSearchResult.result[i].updatePermission.recipientIdCount)
                {
                    pSearchResult.result[i].updatePermission.recipientIds = new uint[pSearchResult.result[i].updatePermission.recipientIdCount];
                    for (int j = 0; j < pSearchResult.result[i].updatePermission.recipientIdCount; j++)
                    {
                        pSearchResult.result[i].updatePermission.recipientIds[j] = m_SearchResult.result[i].updatePermission.recipientIds[j];
                    }
                }
                // Times are rebuilt field by field through the WUNP_DATETIME constructor.
                pSearchResult.result[i].createTime = new WiiUNexPlugin.WUNP_DATETIME(m_SearchResult.result[i].createTime.year, m_SearchResult.result[i].createTime.month, m_SearchResult.result[i].createTime.day, m_SearchResult.result[i].createTime.hour, m_SearchResult.result[i].createTime.minute, m_SearchResult.result[i].createTime.second);
                pSearchResult.result[i].updateTime = new WiiUNexPlugin.WUNP_DATETIME(m_SearchResult.result[i].updateTime.year, m_SearchResult.result[i].updateTime.month, m_SearchResult.result[i].updateTime.day, m_SearchResult.result[i].updateTime.hour, m_SearchResult.result[i].updateTime.minute, m_SearchResult.result[i].updateTime.second);
                pSearchResult.result[i].dataStatus = m_SearchResult.result[i].dataStatus;
                pSearchResult.result[i].referredCount = m_SearchResult.result[i].referredCount;
                pSearchResult.result[i].referDataId = m_SearchResult.result[i].referDataId;
                pSearchResult.result[i].dataFlag = m_SearchResult.result[i].dataFlag;
                pSearchResult.result[i].referredTime = new WiiUNexPlugin.WUNP_DATETIME(m_SearchResult.result[i].referredTime.year, m_SearchResult.result[i].referredTime.month, m_SearchResult.result[i].referredTime.day, m_SearchResult.result[i].referredTime.hour, m_SearchResult.result[i].referredTime.minute, m_SearchResult.result[i].referredTime.second);
                pSearchResult.result[i].expireTime = new WiiUNexPlugin.WUNP_DATETIME(m_SearchResult.result[i].expireTime.year, m_SearchResult.result[i].expireTime.month, m_SearchResult.result[i].expireTime.day, m_SearchResult.result[i].expireTime.hour, m_SearchResult.result[i].expireTime.minute, m_SearchResult.result[i].expireTime.second);
                pSearchResult.result[i].tagsCount = m_SearchResult.result[i].tagsCount;
                pSearchResult.result[i].tags = null;
                if (0 < pSearchResult.result[i].tagsCount)
                {
                    pSearchResult.result[i].tags = new string[pSearchResult.result[i].tagsCount];
                    for (int j = 0; j < pSearchResult.result[i].tagsCount; j++)
                    {
                        pSearchResult.result[i].tags = m_SearchResult.result[i].tags;
                    }
                }
                pSearchResult.result[i].ratingCount = m_SearchResult.result[i].ratingCount;
                pSearchResult.result[i].rating = null;
                if (0 < pSearchResult.result[i].ratingCount)
                {
                    pSearchResult.result[i].rating = new WiiUNexPlugin.WUNP_DATASTORERATINGINFO[pSearchResult.result[i].ratingCount];
                    for (int j = 0; j < pSearchResult.result[i].ratingCount; j++)
                    {
                        pSearchResult.result[i].rating = m_SearchResult.result[i].rating;
                    }
                }
                pSearchResult.result[i].metaCount = m_SearchResult.result[i].metaCount;
                pSearchResult.result[i].meta = null;
                if (0 < pSearchResult.result[i].metaCount)
                {
                    pSearchResult.result[i].meta = new byte[pSearchResult.result[i].metaCount];
                    for (int j = 0; j < pSearchResult.result[i].metaCount; j++)
                    {
                        pSearchResult.result[i].meta = m_SearchResult.result[i].meta;
                    }
                }
                pSearchResult.result[i].isValid = m_SearchResult.result[i].isValid;
            }
        }
    }

    /// <summary>
    /// Clears a get parameter: dataId 0, a persistence target with owner 0 and slot 0xffff, and
    /// access password 0.
    /// </summary>
    public void InitGetParam(ref WiiUNexPlugin.WUNP_DATASTOREGETPARAM pParam)
    {
        pParam.dataId = 0;
        pParam.persistenceTarget = new WiiUNexPlugin.WUNP_DATASTOREPERSISTENCETARGET(); // 初期化
        pParam.persistenceTarget.ownerId = 0;
        pParam.persistenceTarget.persistenceSlotId = 0xffff; // WUT_DATASTORE_PERSISTENCE_SLOTID_NONE
        pParam.accessPassword = 0;
    }

    /// <summary>
    /// Clears a delete parameter: dataId 0 and update password 0.
    /// </summary>
    public void InitDeleteParam(ref WiiUNexPlugin.WUNP_DATASTOREDELETEPARAM pParam)
    {
        pParam.dataId = 0;
        pParam.updatePassword = 0;
    }

    /// <summary>
    /// Prepares a get-meta parameter. No dataId or persistence slot is set yet and the access
    /// password is 0. resultOption is built from m_ResultOption the same way GetSearchParam builds
    /// it.
    /// </summary>
    public void GetGetMetaParam(ref WiiUNexPlugin.WUNP_DATASTOREGETMETAPARAM pGetMetaParam)
    {
        pGetMetaParam.dataId = 0;
        pGetMetaParam.persistenceTarget = new WiiUNexPlugin.WUNP_DATASTOREPERSISTENCETARGET(); // 初期化
        pGetMetaParam.persistenceTarget.ownerId = 0;
        pGetMetaParam.persistenceTarget.persistenceSlotId = 0xffff; // WUT_DATASTORE_PERSISTENCE_SLOTID_NONE
        uint resultOption = 0;
        if ((m_ResultOption & RESULT_FLAG.TAGS) == RESULT_FLAG.TAGS)
        {
            resultOption |= 1;
        }
        if ((m_ResultOption & RESULT_FLAG.RATINGS) == RESULT_FLAG.RATINGS)
        {
            resultOption |= (1 << 1);
        }
        if ((m_ResultOption & RESULT_FLAG.METABINARY) == RESULT_FLAG.METABINARY)
        {
            resultOption |= (1 << 2);
        }
        if ((m_ResultOption & RESULT_FLAG.PERMITTED_IDS) == RESULT_FLAG.PERMITTED_IDS)
        {
            resultOption |= (1 << 3);
        }
        pGetMetaParam.resultOption = resultOption;
        pGetMetaParam.accessPassword = 0;
    }

    /// <summary>
    /// Sets every metadata field to its empty value, with period at its default, fresh permissions
    /// and times, null arrays and isValid false, so a reset record is distinguishable from a
    /// fetched one.
    /// </summary>
    public void ResetGetMetaResult(ref WiiUNexPlugin.WUNP_DATASTOREMETAINFO pResult)
    {
        pResult.dataId = 0;
        pResult.ownerId = 0;
        pResult.size = 0;
        pResult.name = "";
        pResult.dataType = 0;
        pResult.period = 90; // WUT_DATASTORE_PERIOD_DEFAULT
        pResult.accessPermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION(); // 初期化
        pResult.accessPermission.permission = 0;
        pResult.accessPermission.recipientIdCount = 0;
        pResult.accessPermission.recipientIds = null;
        pResult.updatePermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION(); // 初期化
        pResult.updatePermission.permission = 0;
        pResult.updatePermission.recipientIdCount = 0;
        pResult.updatePermission.recipientIds = null;
        pResult.createTime = new WiiUNexPlugin.WUNP_DATETIME(); // 初期化
        pResult.updateTime = new WiiUNexPlugin.WUNP_DATETIME(); // 初期化
        pResult.dataStatus = 0;
        pResult.referredCount = 0;
        pResult.referDataId = 0;
        pResult.dataFlag = 0;
        pResult.referredTime = new WiiUNexPlugin.WUNP_DATETIME(); // 初期化
        pResult.expireTime = new WiiUNexPlugin.WUNP_DATETIME(); // 初期化
        pResult.tagsCount = 0;
        pResult.tags = null;
        pResult.ratingCount = 0;
        pResult.rating = null;
        pResult.metaCount = 0;
        pResult.meta = null;
        pResult.isValid = false;
    }

    /// <summary>
    /// Copies m_GetMetaResult into the caller's struct with the same per-field and per-array
    /// handling as GetSearchResult uses for each search record.
    /// </summary>
    public void GetGetMetaResult(ref WiiUNexPlugin.WUNP_DATASTOREMETAINFO pGetMetaResult)
    {
        pGetMetaResult.dataId = m_GetMetaResult.dataId;
        pGetMetaResult.ownerId = m_GetMetaResult.ownerId;
        pGetMetaResult.size = m_GetMetaResult.size;
        pGetMetaResult.name = m_GetMetaResult.name;
        pGetMetaResult.dataType = m_GetMetaResult.dataType;
        pGetMetaResult.period = m_GetMetaResult.period;
        pGetMetaResult.accessPermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION(); // 初期化
        pGetMetaResult.accessPermission.permission = m_GetMetaResult.accessPermission.permission;
        pGetMetaResult.accessPermission.recipientIdCount = m_GetMetaResult.accessPermission.recipientIdCount;
        pGetMetaResult.accessPermission.recipientIds = null;
        // Recipient arrays are allocated and copied only when their count is positive. Otherwise
        // they stay null.
        if (0 < pGetMetaResult.accessPermission.recipientIdCount)
        {
            pGetMetaResult.accessPermission.recipientIds = new uint[pGetMetaResult.accessPermission.recipientIdCount];
            for (int j = 0; j < pGetMetaResult.accessPermission.recipientIdCount; j++)
            {
                pGetMetaResult.accessPermission.recipientIds[j] = m_GetMetaResult.accessPermission.recipientIds[j];
            }
        }
        pGetMetaResult.updatePermission = new WiiUNexPlugin.WUNP_DATASTOREPERMISSION(); // 初期化
        pGetMetaResult.updatePermission.permission = m_GetMetaResult.updatePermission.permission;
        pGetMetaResult.updatePermission.recipientIdCount = m_GetMetaResult.updatePermission.recipientIdCount;
        pGetMetaResult.updatePermission.recipientIds = null;
        if (0 < pGetMetaResult.updatePermission.recipientIdCount)
        {
            pGetMetaResult.updatePermission.recipientIds = new uint[pGetMetaResult.updatePermission.recipientIdCount];
            for (int j = 0; j < pGetMetaResult.updatePermission.recipientIdCount; j++)
            {
                pGetMetaResult.updatePermission.recipientIds[j] = m_GetMetaResult.updatePermission.recipientIds[j];
            }
        }
        // The four timestamps are rebuilt from their year-to-second parts.
        pGetMetaResult.createTime = new WiiUNexPlugin.WUNP_DATETIME(m_GetMetaResult.createTime.year, m_GetMetaResult.createTime.month, m_GetMetaResult.createTime.day, m_GetMetaResult.createTime.hour, m_GetMetaResult.createTime.minute, m_GetMetaResult.createTime.second);
        pGetMetaResult.updateTime = new WiiUNexPlugin.WUNP_DATETIME(m_GetMetaResult.updateTime.year, m_GetMetaResult.updateTime.month, m_GetMetaResult.updateTime.day, m_GetMetaResult.updateTime.hour, m_GetMetaResult.updateTime.minute, m_GetMetaResult.updateTime.second);
        pGetMetaResult.dataStatus = m_GetMetaResult.dataStatus;
        pGetMetaResult.referredCount = m_GetMetaResult.referredCount;
        pGetMetaResult.referDataId = m_GetMetaResult.referDataId;
        pGetMetaResult.dataFlag = m_GetMetaResult.dataFlag;
        pGetMetaResult.referredTime = new WiiUNexPlugin.WUNP_DATETIME(m_GetMetaResult.referredTime.year, m_GetMetaResult.referredTime.month, m_GetMetaResult.referredTime.day, m_GetMetaResult.referredTime.hour, m_GetMetaResult.referredTime.minute, m_GetMetaResult.referredTime.second);
        pGetMetaResult.expireTime = new WiiUNexPlugin.WUNP_DATETIME(m_GetMetaResult.expireTime.year, m_GetMetaResult.expireTime.month, m_GetMetaResult.expireTime.day, m_GetMetaResult.expireTime.hour, m_GetMetaResult.expireTime.minute, m_GetMetaResult.expireTime.second);
        pGetMetaResult.tagsCount = m_GetMetaResult.tagsCount;
        pGetMetaResult.tags = null;
        if (0 < pGetMetaResult.tagsCount)
        {
            pGetMetaResult.tags = new string[pGetMetaResult.tagsCount];
            for (int j = 0; j < pGetMetaResult.tagsCount; j++)
            {
                pGetMetaResult.tags = m_GetMetaResult.tags;
            }
        }
        pGetMetaResult.ratingCount = m_GetMetaResult.ratingCount;
        pGetMetaResult.rating = null;
        if (0 < pGetMetaResult.ratingCount)
        {
            pGetMetaResult.rating = new WiiUNexPlugin.WUNP_DATASTORERATINGINFO[pGetMetaResult.ratingCount];
            for (int j = 0; j < pGetMetaResult.ratingCount; j++)
            {
                pGetMetaResult.rating = m_GetMetaResult.rating;
            }
        }
        pGetMetaResult.metaCount = m_GetMetaResult.metaCount;
        pGetMetaResult.meta = null;
        if (0 < pGetMetaResult.metaCount)
        {
            pGetMetaResult.meta = new byte[pGetMetaResult.metaCount];
            for (int j = 0; j < pGetMetaResult.metaCount; j++)
            {
                pGetMetaResult.meta = m_GetMetaResult.meta;
            }
        }
        pGetMetaResult.isValid = m_GetMetaResult.isValid;
    }

    /// <summary>
    /// Zeroes the persistence lookup result and marks it invalid.
    /// </summary>
    public void ResetGetPersistenceResult(ref WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFO pResult)
    {
        pResult.principalId = 0;
        pResult.persistenceSlotId = 0;
        pResult.dataId = 0;
        pResult.isValid = false;
    }

    /// <summary>
    /// Copies the four persistence fields out of the cached result.
    /// </summary>
    public void GetGetPersistenceResult(ref WiiUNexPlugin.WUNP_DATASTOREPERSISTENCEINFO pGetPersistenceResult)
    {
        pGetPersistenceResult.principalId = m_GetPersistenceResult.principalId;
        pGetPersistenceResult.persistenceSlotId = m_GetPersistenceResult.persistenceSlotId;
        pGetPersistenceResult.dataId = m_GetPersistenceResult.dataId;
        pGetPersistenceResult.isValid = m_GetPersistenceResult.isValid;
    }

    /// <summary>
    /// Zeroes the rating key, count and both values.
    /// </summary>
    public void ResetRatingResult(ref WiiUNexPlugin.WUNP_DATASTORERATINGINFO pResult)
    {
        pResult.key = 0;
        pResult.getCount = 0;
        pResult.totalVal = 0;
        pResult.initialVal = 0;
    }

    /// <summary>
    /// Copies the shared rating state, which the last GetRating or Rating wrote.
    /// </summary>
    public void GetRatingResult(ref WiiUNexPlugin.WUNP_DATASTORERATINGINFO pRatingResult)
    {
        pRatingResult.key = m_RatingResult.key;
        pRatingResult.getCount = m_RatingResult.getCount;
        pRatingResult.totalVal = m_RatingResult.totalVal;
        pRatingResult.initialVal = m_RatingResult.initialVal;
    }

    /// <summary>
    /// Zeroes both passwords and the data id, and marks the result invalid.
    /// </summary>
    public void ResetGetPassResult(ref WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFO pResult)
    {
        pResult.dataId = 0;
        pResult.accessPassword = 0;
        pResult.updatePassword = 0;
        pResult.isValid = false;
    }

    /// <summary>
    /// Copies the cached password lookup field by field.
    /// </summary>
    public void GetPassResult(ref WiiUNexPlugin.WUNP_DATASTOREPASSWORDINFO pGetPassResult)
    {
        pGetPassResult.dataId = m_GetPassResult.dataId;
        pGetPassResult.accessPassword = m_GetPassResult.accessPassword;
        pGetPassResult.updatePassword = m_GetPassResult.updatePassword;
        pGetPassResult.isValid = m_GetPassResult.isValid;
    }

    /// <summary>
    /// Records one access of the given kind in the static WUNC_Core.s_SafeGuidelineDataStoreList
    /// and checks it against a sliding one-minute window. Searches allow 5 per window and every
    /// other kind allows 10. It returns true and logs a message when the limit is exceeded.
    /// </summary>
    private bool GuidelineSafeDataStoreDownload(int type)
    {
        bool is_over = false;
        GUIDELINE_ACCESS_FREQUENCY access = new GUIDELINE_ACCESS_FREQUENCY();
        access.type = type;
        // realtimeSinceStartup keeps counting while Unity's time scale is changed or zero.
        access.time = Time.realtimeSinceStartup;
        // Newest entries go to the front, so times decrease as the index grows.
        WUNC_Core.s_SafeGuidelineDataStoreList.Insert(0, access);
        // The first entry more than 60 seconds older than the new one marks the cut, and it and
        // everything after it are removed. For example, with times 100, 70, 45 and 30 after
        // inserting 100, 100 − 30 = 70 exceeds 60, so only the last entry is dropped.
        for (int i = 0; i < WUNC_Core.s_SafeGuidelineDataStoreList.Count; i++)
        {
            if (60.0f < (WUNC_Core.s_SafeGuidelineDataStoreList[0].time - WUNC_Core.s_SafeGuidelineDataStoreList[i].time))
            {
                WUNC_Core.s_SafeGuidelineDataStoreList.RemoveRange(i, WUNC_Core.s_SafeGuidelineDataStoreList.Count - i);
                break;
            }
        }
        // Counts the remaining entries of this kind, including the one just added.
        int count = 0;
        for (int i = 0; i < WUNC_Core.s_SafeGuidelineDataStoreList.Count; i++)
        {
            if (WUNC_Core.s_SafeGuidelineDataStoreList[i].type == type)
            {
                count++;
            }
        }
        // The search limit is 5. The sixth search inside 60 seconds makes count 6 and sets
        // is_over.
        if ((int)GUIDELINE_ACCESS_FREQUENCY.DATA_SEARCH == type)
        {
            if (5 < count)
            {
                is_over = true;
                WUNC_Core.WUNC_LOG(string.Format("Object search frequency exceeds 5 times in a one-minute span."));
            }
        }
        else
        {
            // Every other kind may occur 10 times, so the eleventh in the window trips the limit.
            if (10 < count)
            {
                is_over = true;
                // The switch also names kinds that no method in this class passes. They share the
                // same static list and limit.
                switch (type)
                {
                    case (int)GUIDELINE_ACCESS_FREQUENCY.RATING_GET:
                        WUNC_Core.WUNC_LOG(string.Format("Rating retrieval frequency exceeds 10 times in a one-minute span."));
                        break;

                    case (int)GUIDELINE_ACCESS_FREQUENCY.RATING_RESET:
                        WUNC_Core.WUNC_LOG(string.Format("Rating initialization frequency exceeds 10 times in a one-minute span."));
                        break;

                    case (int)GUIDELINE_ACCESS_FREQUENCY.DATA_DELETE:
                        WUNC_Core.WUNC_LOG(string.Format("Data deletion frequency exceeds 10 times in a one-minute span."));
                        break;

                    case (int)GUIDELINE_ACCESS_FREQUENCY.METADATA_GET:
                        WUNC_Core.WUNC_LOG(string.Format("Metadata retrieval frequency exceeds 10 times in a one-minute span."));
                        break;

                    case (int)GUIDELINE_ACCESS_FREQUENCY.METADATA_CHANGE:
                        WUNC_Core.WUNC_LOG(string.Format("Metadata modification frequency exceeds 10 times in a one-minute span."));
                        break;

                    case (int)GUIDELINE_ACCESS_FREQUENCY.DATA_GET:
                        WUNC_Core.WUNC_LOG(string.Format("Data retrieval frequency exceeds 10 times in a one-minute span."));
                        break;

                    case (int)GUIDELINE_ACCESS_FREQUENCY.DATA_POST:
                        WUNC_Core.WUNC_LOG(string.Format("Data posting frequency exceeds 10 times in a one-minute span."));
                        break;

                    case (int)GUIDELINE_ACCESS_FREQUENCY.DATA_UPDATE:
                        WUNC_Core.WUNC_LOG(string.Format("Data update frequency exceeds 10 times in a one-minute span."));
                        break;

                    case (int)GUIDELINE_ACCESS_FREQUENCY.RATING:
                        WUNC_Core.WUNC_LOG(string.Format("Rating frequency exceeds 10 times in a one-minute span."));
                        break;

                    case (int)GUIDELINE_ACCESS_FREQUENCY.EXPIRATION:
                        WUNC_Core.WUNC_LOG(string.Format("Expiration update frequency exceeds 10 times in a one-minute span."));
                        break;

                    case (int)GUIDELINE_ACCESS_FREQUENCY.DATA_PERPETUATION:
                        WUNC_Core.WUNC_LOG(string.Format("Data perpetuation frequency exceeds 10 times in a one-minute span."));
                        break;

                    case (int)GUIDELINE_ACCESS_FREQUENCY.DATA_UNPERPETUATION:
                        WUNC_Core.WUNC_LOG(string.Format("Data unperpetuation frequency exceeds 10 times in a one-minute span."));
                        break;

                    case (int)GUIDELINE_ACCESS_FREQUENCY.PERSISTENCE_GET:
                        WUNC_Core.WUNC_LOG(string.Format("Persistence information retrieval frequency exceeds 10 times in a one-minute span."));
                        break;
                }
            }
        }
        // Returns true when the limit was exceeded. The request being counted has already been
        // made by the time this runs.
        return is_over;
    }
}
