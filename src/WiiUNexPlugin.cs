/*
 * Binds a Unity MonoBehaviour to the native WiiUNexPlugin library through P/Invoke, and defines
 * the numeric constants those native calls exchange. Most service operations come in pairs. The
 * synchronous entry reports failure through ref pNetErrCode and ref pReturnCode. The Async entry
 * drops those out-parameters and takes a uint asyncId instead. The polling externs, such as
 * UpdateExtNexPlugin, write into caller-owned structs passed by ref, so the caller keeps and
 * reuses those structs between calls. Externs that take raw IntPtr buffers are private, carry an
 * Int suffix and name their native symbol through EntryPoint, so only code inside this partial
 * class can reach them. The static m_AsyncId counter is the only mutable state declared here.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class WiiUNexPlugin : MonoBehaviour
{
    // Nex Plugin version
    public const int WUNP_VERSION = 19;

    #region [WUNP Symbol Definition]

    // Invalid date and time
    public const Int16 INVALID_DATE_TIME_YEAR = 9999;
    /// <summary>
    /// Each field below is set to its own largest legal value: month 12, day 31, hour 23, minute
    /// and second 59. Together with the year 9999 above (which fits in Int16, whose maximum is
    /// 32767), the sentinel is the real calendar instant 9999-12-31 23:59:59 rather than an
    /// out-of-range value. Recognising it therefore means comparing all six fields, not just one.
    /// </summary>
    public const byte INVALID_DATE_TIME_MONTH = 12;
    /// <summary>
    /// The day is 31 even though many months are shorter; it is valid only because the sentinel
    /// month is 12.
    /// </summary>
    public const byte INVALID_DATE_TIME_DAY = 31;
    /// <summary>
    /// The hours use a 0–23 range, so 23 is the last hour and no value above it can occur.
    /// </summary>
    public const byte INVALID_DATE_TIME_HOUR = 23;
    public const byte INVALID_DATE_TIME_MINUTE = 59;
    /// <summary>
    /// Minutes and seconds both end at 59, so the sentinel is the very last second of the sentinel
    /// day.
    /// </summary>
    public const byte INVALID_DATE_TIME_SECOND = 59;

    // Start of WUPNAsyncResultNumber
    // Network
    public const int WUNP_ASYNCRESULT_NUM_NONE = -1;
    /// <summary>
    /// The async result numbers are grouped by hundreds per service: 1xx network, 2xx message, 3xx
    /// data store, 4xx ranking, 5xx matchmake and 6xx NetZ. Integer division by 100 recovers the
    /// group, for example 305 / 100 = 3, which is data store. NONE (-1) falls outside every group
    /// and needs the signed int type these constants share.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_NGSLOGIN = 100;
    /// <summary>
    /// Network numbers run 100–102 with no gaps, so the next free network value is 103.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_ACQUIRENEXUNIQUEID = 101;
    /// <summary>
    /// The network group has both a synchronous and an Async extern for logout, and both take ref
    /// pNetErrCode and ref pReturnCode. Unlike most pairs in this class, the Async form keeps the
    /// error out-parameters and adds an asyncId.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_NGSLOGOUT = 102;

    // Message
    public const int WUNP_ASYNCRESULT_NUM_SENDCHATTEXT = 200;
    /// <summary>
    /// Message numbers alternate between text and binary. Even values (200, 202) are text and odd
    /// values (201, 203) are binary, with the chat pair listed before the instant pair.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_SENDCHATBIN = 201;
    /// <summary>
    /// The instant sends are addressed by a principalId. The chat sends take a gatheringId, so
    /// these two pairs differ in their target parameter as well as in their number.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_SENDINSTANTTEXT = 202;
    public const int WUNP_ASYNCRESULT_NUM_SENDINSTANTBIN = 203;

    // Data Store
    public const int WUNP_ASYNCRESULT_NUM_POSTMETA = 300;
    /// <summary>
    /// The data store block is contiguous from 300 to 316, which is seventeen numbers, leaving
    /// 317–399 unused in the 3xx range.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_POSTOBJECT = 301;
    /// <summary>
    /// This number sits between posting an object (301) and searching (303). The related native
    /// entry takes a list of data IDs as an IntPtr plus a separate count.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_COMPLETEPOSTOBJECT = 302;
    /// <summary>
    /// The search externs pass the search parameters as IntPtr. The synchronous one also takes a
    /// result pointer, which the Async one has no slot for.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_SEARCHOBJECT = 303;
    public const int WUNP_ASYNCRESULT_NUM_DELETEOBJECT = 304;
    public const int WUNP_ASYNCRESULT_NUM_UPDATEOBJECT = 305;
    /// <summary>
    /// The synchronous get-object extern takes a caller buffer, its size and a written-size
    /// pointer. The Async form keeps only getBufSize, so the buffer is not supplied at call time.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_GETOBJECT = 306;
    public const int WUNP_ASYNCRESULT_NUM_TOUCHOBJECT = 307;
    /// <summary>
    /// The get-meta and change-meta numbers are adjacent (308, 309), and each has a synchronous and
    /// an Async extern.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_GETMETA = 308;
    public const int WUNP_ASYNCRESULT_NUM_CHANGEMETA = 309;
    /// <summary>
    /// The rating numbers 310–312 cover rate, get and reset. The get and reset externs also take a
    /// ulong accessPassword, which the rate externs do not.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_RATEOBJECT = 310;
    public const int WUNP_ASYNCRESULT_NUM_GETRATING = 311;
    public const int WUNP_ASYNCRESULT_NUM_RESETRATING = 312;
    /// <summary>
    /// The persistence numbers 313–315 cover reading, perpetuating and unperpetuating a slot. Each
    /// addresses the slot by a ushort slotId.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_GETPERSISTENCEINFO = 313;
    /// <summary>
    /// The synchronous perpetuate extern defaults deleteFlag to true, while the synchronous
    /// unperpetuate extern defaults it to false. Omitting the argument therefore has opposite
    /// effects in the two calls.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_PERPETUATEOBJECT = 314;
    public const int WUNP_ASYNCRESULT_NUM_UNPERPETUATEOBJECT = 315;
    /// <summary>
    /// This is the last data store number. Its externs look up a password record by a ulong dataId.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_GETPASSWORDINFO = 316;

    // Ranking
    public const int WUNP_ASYNCRESULT_NUM_UPLOADCOMMONDATA = 400;
    /// <summary>
    /// Ranking numbers are contiguous from 400 to 410, eleven operations in all.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_DELETECOMMONDATA = 401;
    public const int WUNP_ASYNCRESULT_NUM_GETCOMMONDATA = 402;
    /// <summary>
    /// The score upload externs take the score as ref WUNP_RANKINGSCORE rather than as an IntPtr,
    /// so the struct is marshalled directly and the synchronous form can be public.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_UPLOADSCORE = 403;
    public const int WUNP_ASYNCRESULT_NUM_DELETESCORE = 404;
    public const int WUNP_ASYNCRESULT_NUM_GETRANKING = 405;
    /// <summary>
    /// The PID-list and UID-list variants (406, 407) differ in their list pointer. One passes
    /// principal IDs and the other passes Nex unique IDs, and both also take a ulong nexUniqueId.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_GETRANKINGBYPIDLIST = 406;
    public const int WUNP_ASYNCRESULT_NUM_GETRANKINGBYUIDLIST = 407;
    public const int WUNP_ASYNCRESULT_NUM_GETAPPROXORDER = 408;
    /// <summary>
    /// The stats externs take only an order pointer, plus a result pointer in the synchronous form.
    /// Unlike most ranking externs they have no nexUniqueId parameter.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_GETSTATS = 409;
    /// <summary>
    /// This is the last ranking number. Its externs take both an attribute-change parameter and a
    /// category pointer.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_CHANGEATTRIBUTES = 410;

    // Matchmake
    public const int WUNP_ASYNCRESULT_NUM_AUTOMATCHMAKE = 500;
    /// <summary>
    /// Matchmake is the largest block, 500–528, which is twenty-nine numbers. Two native entries,
    /// Matchmake_AutoMatchmake and Matchmake_AutoSearchMatchmake, exist in the externs, but only
    /// this one auto-matchmake number is defined.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_CREATEMATCHMAKESESSION = 501;
    /// <summary>
    /// Create (501) and update (502) take their parameters as IntPtr. The synchronous create
    /// returns the new room through ref pGatheringId.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_UPDATEMATCHMAKESESSION = 502;
    public const int WUNP_ASYNCRESULT_NUM_BROWSEMATCHMAKESESSION = 503;
    /// <summary>
    /// The EX browse variant gets its own number (504), separate from the plain browse (503), even
    /// though both extern pairs take the same search-parameter and range pointers.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_BROWSEMATCHMAKESESSIONEX = 504;
    /// <summary>
    /// The find-by-ID externs take a list pointer plus an explicit gatheringIdListCnt, so the count
    /// and the buffer must agree.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_FINDBYID = 505;
    public const int WUNP_ASYNCRESULT_NUM_FINDBYOWNER = 506;
    /// <summary>
    /// The join externs take a gatheringId and a message string pointer. The synchronous one also
    /// takes a session key pointer.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_JOINMATCHMAKESESSION = 507;
    public const int WUNP_ASYNCRESULT_NUM_ENDPARTICIPATION = 508;
    /// <summary>
    /// The open (509), close (510) and unregister (511) numbers each have a public synchronous
    /// extern, because their only inputs are the uint gatheringId and the error out-parameters.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_OPENPARTICIPATION = 509;
    public const int WUNP_ASYNCRESULT_NUM_CLOSEPARTICIPATION = 510;
    public const int WUNP_ASYNCRESULT_NUM_UNREGISTERGATHERING = 511;
    /// <summary>
    /// The modify number (512) changes one attribute by index and value. The update number (513)
    /// passes all attributes through one pointer.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE = 512;
    public const int WUNP_ASYNCRESULT_NUM_UPDATEMATCHMAKESESSIONATTRIBUTE = 513;
    public const int WUNP_ASYNCRESULT_NUM_UPDATEAPPLICATIONBUFFER = 514;
    public const int WUNP_ASYNCRESULT_NUM_UPDATEPRIVACYSETTING = 515;
    /// <summary>
    /// The playing-session lookup takes a principal ID list with a count. Its results are bounded
    /// by WUNP_MATCHMAKEPLAYINGSESSIONRESULT_MAX.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_GETPLAYINGSESSION = 516;
    /// <summary>
    /// The detailed-participants externs take a uint onlyActive flag, not a bool, so the caller
    /// passes 0 or a nonzero value.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_GETDETAILEDPARTICIPANTS = 517;
    /// <summary>
    /// Migrating ownership (518) takes a list of candidate principal IDs. Updating the session host
    /// (519) takes only the gatheringId.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_MIGRATEGATHERINGOWNERSHIP = 518;
    public const int WUNP_ASYNCRESULT_NUM_UPDATESESSIONHOST = 519;
    /// <summary>
    /// The persistent-gathering numbers run 520–525 across create, update, three find variants and
    /// join.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_CREATEPERSISTENTGATHERING = 520;
    public const int WUNP_ASYNCRESULT_NUM_UPDATEPERSISTENTGATHERING = 521;
    public const int WUNP_ASYNCRESULT_NUM_FINDOFFICIALPERSISTENTGATHERING = 522;
    public const int WUNP_ASYNCRESULT_NUM_FINDPERSISTENTGATHERINGBYGID = 523;
    public const int WUNP_ASYNCRESULT_NUM_FINDPERSISTENTGATHERINGBYPID = 524;
    /// <summary>
    /// Joining a persistent gathering passes a password string pointer in addition to the message
    /// pointer that ordinary session joins take.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_JOINPERSISTENTGATHERING = 525;
    /// <summary>
    /// The notification data externs take a uint type, two uint parameters and a string pointer.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_UPDATENOTIFICATIONDATA = 526;
    public const int WUNP_ASYNCRESULT_NUM_GETFRIENDNOTIFICATIONDATA = 527;
    /// <summary>
    /// This is the last matchmake number (528). The public synchronous extern for it takes only the
    /// gatheringId and the error out-parameters.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_GETSESSIONURLS = 528;

    // NetZ
    public const int WUNP_ASYNCRESULT_NUM_NATSESSIONSTART = 600;
    /// <summary>
    /// The NetZ numbers run 600–603. NetZ_Initialize, NetZ_CreateSession and NetZ_StopNATSession
    /// have no Async extern, so they have no number here either.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_NETZTERMINATE = 601;
    /// <summary>
    /// The join-session externs take no session identifier. Both the synchronous and the Async form
    /// pass only error out-parameters or an asyncId.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_NETZJOINSESSION = 602;
    /// <summary>
    /// Among the NetZ send functions, only the reliable send has an Async extern; the unreliable
    /// sends to one or to all members are synchronous only. That is why there is a reliable number
    /// but no unreliable one.
    /// </summary>
    public const int WUNP_ASYNCRESULT_NUM_NETZRELIABLE = 603;
    // End of WUPNAsyncResultNumber

    // Notification types
    public const int WUNP_NOTIFICATION_TYPE_NONE = -1;
    /// <summary>
    /// Notification types count up from 0, with NONE (-1) as the empty marker. Values 0–14 repeat
    /// as the uint WUNP_NOTIFICATION_NO_* constants further down, with the same names and order.
    /// </summary>
    public const int WUNP_NOTIFICATION_TYPE_PARTICIPATE = 0;
    public const int WUNP_NOTIFICATION_TYPE_DISCONNECT = 1;
    public const int WUNP_NOTIFICATION_TYPE_ENDPARTICIPATION = 2;
    public const int WUNP_NOTIFICATION_TYPE_OWNERSSHIPCHANGE = 3;
    /// <summary>
    /// The eight game notifications are consecutive, so GAMENOTIFICATIONn equals n + 3. For
    /// example, GAMENOTIFICATION5 is 5 + 3 = 8.
    /// </summary>
    public const int WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION1 = 4;
    public const int WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION2 = 5;
    public const int WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION3 = 6;
    public const int WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION4 = 7;
    public const int WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION5 = 8;
    public const int WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION6 = 9;
    public const int WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION7 = 10;
    public const int WUNP_NOTIFICATION_TYPE_GAMENOTIFICATION8 = 11;
    /// <summary>
    /// Values 12–14 follow the game notifications and match NO_GATHERINGUNREGISTERED, NO_HOSTCHANGE
    /// and NO_GAMENOTIFICATIONLOGOUT one for one.
    /// </summary>
    public const int WUNP_NOTIFICATION_TYPE_GATHERINGUNREGISTERED = 12;
    public const int WUNP_NOTIFICATION_TYPE_HOSTCHANGE = 13;
    public const int WUNP_NOTIFICATION_TYPE_GAMENOTIFICATIONLOGOUT = 14;
    /// <summary>
    /// MESTEXT (15) and MESBIN (16) exist only in this int set. In the uint set, 15 is NO_MAX, so
    /// the same number means a text message here and the end marker there.
    /// </summary>
    public const int WUNP_NOTIFICATION_TYPE_MESTEXT = 15;
    public const int WUNP_NOTIFICATION_TYPE_MESBIN = 16;
    /// <summary>
    /// MAX is one past the last type (MESBIN = 16), so it equals the count of types 0–16, which is
    /// 17. An array indexed by type and sized with MAX therefore has a slot for every value except
    /// NONE.
    /// </summary>
    public const int WUNP_NOTIFICATION_TYPE_MAX = 17;

    // Direct stream data sizes (byte)
    public const uint WUNP_DIRECTSTREAM_UNRELIABLE_SENDDATASIZE = 1250;
    /// <summary>
    /// The reliable send size is 32768 = 32 × 1024 bytes, the same as MAXDATASIZE, so a reliable
    /// send may fill a whole direct-stream buffer. The unreliable size of 1250 bytes is under 4% of
    /// that.
    /// </summary>
    public const uint WUNP_DIRECTSTREAM_RELIABLE_SENDDATASIZE = 32768;
    /// <summary>
    /// MAXDATASIZE bounds a single buffer in either mode. Both send sizes stay within it (1250 ≤
    /// 32768 and 32768 ≤ 32768).
    /// </summary>
    public const uint WUNP_DIRECTSTREAM_MAXDATASIZE = 32768;

    // Lib flags used by integrated functions
    public const uint WUNP_LIB_NONE = 0x00000000;
    /// <summary>
    /// The lib flags are single bits (0x1, 0x2, 0x4) that combine with bitwise OR. For example, SO
    /// | HTTP = 0x5, and all three together give 0x7. NONE (0) selects none of them.
    /// </summary>
    public const uint WUNP_LIB_SO = 0x00000001;
    public const uint WUNP_LIB_SSL = 0x00000002;
    public const uint WUNP_LIB_HTTP = 0x00000004;
    /// <summary>
    /// ALL sets all 32 bits, not just the three defined ones, so it equals uint.MaxValue and (ALL
    /// &amp; flag) is nonzero for any nonzero flag. SetLibFlag uses it as its default argument.
    /// </summary>
    public const uint WUNP_LIB_ALL = 0xFFFFFFFF;

    // Limitation of persistence
    public const ushort MAX_PERIOD = 365;                                           // days

    // Used in DataStore_PostObject() or DataStore_UpdateObject()
    public const uint MAX_METABIN_SIZE = 1024;                                      // byte

    // Used in DataStore_UpdateObject()
    public const uint DATASTOREPERMISSION_RECIPIENTIDS_MAX = 100;

    // Used in Matchmake_GetPlayingSession()
    public const uint WUNP_MATCHMAKEPLAYINGSESSIONRESULT_MAX = 128;

    // Used in Matchmake_GetDetailedParticipants()
    public const uint WUNP_MATCHMAKEDETAILPARTICIPANTSRESULT_MAX = 128;

    // Type of Matchmake Serch Criteria
    public const uint WUNP_MATCHMAKESEARCHCRITERIA_TYPE_NONE = 0;
    /// <summary>
    /// The criteria types 0–2 are plain enumeration values, not bits. NORMAL | RANGE would give 3,
    /// which names nothing, so callers pick exactly one.
    /// </summary>
    public const uint WUNP_MATCHMAKESEARCHCRITERIA_TYPE_NORMAL = 1;
    /// <summary>
    /// RANGE (2) is the highest criteria type defined.
    /// </summary>
    public const uint WUNP_MATCHMAKESEARCHCRITERIA_TYPE_RANGE = 2;

    // Used in WUNPMatchmakeSessionSearchCriteria
    public const uint WUNP_MATCHMAKE_PASSWORD_MAX_LENGTH = 256;

    // Matchmake notification strings
    //  GAMENOTIFICATIONTYPE1: Used in Matchmake_FindOfficialPersistentGathering()
    //  GAMENOTIFICATIONTYPE2: Used in Matchmake_FindPersistentGatheringByGatheringId()
    //  GAMENOTIFICATIONTYPE3: Used in Matchmake_FindPersistentGatheringByParticipant()
    //  GAMENOTIFICATIONTYPE4: Used in Matchmake_JoinPersistentGathering()
    //  GAMENOTIFICATIONTYPE5: Used in Matchmake_JoinSession()
    //  GAMENOTIFICATIONTYPE6: Used in Matchmake_UpdateSessionHost()
    //  GAMENOTIFICATIONTYPE7: Used in unknown yet
    //  GAMENOTIFICATIONTYPE8: Used in unknown yet
    public const uint WUNP_MATCHMAKENOTIFICATIONRESULTMAX = 50;

    // WUnpNotificationInt.type
    public const uint WUNP_NOTIFICATION_NO_PARTICIPATE = 0;
    /// <summary>
    /// This uint set mirrors WUNP_NOTIFICATION_TYPE_* value for value from 0 to 14. The int set
    /// uses -1 for NONE, which this unsigned set cannot express, so this set has no NONE entry.
    /// </summary>
    public const uint WUNP_NOTIFICATION_NO_DISCONNECT = 1;
    public const uint WUNP_NOTIFICATION_NO_ENDPARTICIPATION = 2;
    public const uint WUNP_NOTIFICATION_NO_OWNERSSHIPCHANGE = 3;
    /// <summary>
    /// As in the int set, NO_GAMENOTIFICATIONn equals n + 3. For example, NO_GAMENOTIFICATION1 = 4
    /// and NO_GAMENOTIFICATION8 = 11.
    /// </summary>
    public const uint WUNP_NOTIFICATION_NO_GAMENOTIFICATION1 = 4;
    public const uint WUNP_NOTIFICATION_NO_GAMENOTIFICATION2 = 5;
    public const uint WUNP_NOTIFICATION_NO_GAMENOTIFICATION3 = 6;
    public const uint WUNP_NOTIFICATION_NO_GAMENOTIFICATION4 = 7;
    public const uint WUNP_NOTIFICATION_NO_GAMENOTIFICATION5 = 8;
    public const uint WUNP_NOTIFICATION_NO_GAMENOTIFICATION6 = 9;
    public const uint WUNP_NOTIFICATION_NO_GAMENOTIFICATION7 = 10;
    public const uint WUNP_NOTIFICATION_NO_GAMENOTIFICATION8 = 11;
    /// <summary>
    /// Values 12–14 close the uint set and match the int set exactly.
    /// </summary>
    public const uint WUNP_NOTIFICATION_NO_GATHERINGUNREGISTERED = 12;
    public const uint WUNP_NOTIFICATION_NO_HOSTCHANGE = 13;
    public const uint WUNP_NOTIFICATION_NO_GAMENOTIFICATIONLOGOUT = 14;
    /// <summary>
    /// NO_MAX (15) is the count of the entries 0–14 and one past the last index. It has the same
    /// number as WUNP_NOTIFICATION_TYPE_MESTEXT, so it must not be compared against values from the
    /// int set.
    /// </summary>
    public const uint WUNP_NOTIFICATION_NO_MAX = 15;
    /// <summary>
    /// The game notification type codes are 100 + n, from 101 to 108. For example, TYPE6 = 106.
    /// This range does not overlap the 0–15 indexes above, so a code of 101 or more cannot be
    /// mistaken for a NO_* value, and converting between the two sets takes arithmetic rather than
    /// a cast.
    /// </summary>
    public const uint WUNP_GAMENOTIFICATIONTYPE1 = 101;
    public const uint WUNP_GAMENOTIFICATIONTYPE2 = 102;
    public const uint WUNP_GAMENOTIFICATIONTYPE3 = 103;
    public const uint WUNP_GAMENOTIFICATIONTYPE4 = 104;
    public const uint WUNP_GAMENOTIFICATIONTYPE5 = 105;
    public const uint WUNP_GAMENOTIFICATIONTYPE6 = 106;
    public const uint WUNP_GAMENOTIFICATIONTYPE7 = 107;
    /// <summary>
    /// TYPE8 (108) is the last code, eight consecutive values after 100.
    /// </summary>
    public const uint WUNP_GAMENOTIFICATIONTYPE8 = 108;

    // Player name length (character)
    public const uint WUNP_STATION_PLAYER_NAME_LEN = 16;

    // Invalid identifiers
    public const uint INVALID_PRINCIPALID = 0;
    /// <summary>
    /// INVALID_UNIQUEID is 0, which matches the default nexUniqueId = 0 on
    /// Ranking_DeleteCommonData, Ranking_UploadScore and Ranking_DeleteScore. Omitting that
    /// argument therefore passes this value.
    /// </summary>
    public const ulong INVALID_UNIQUEID = 0;
    /// <summary>
    /// Zero also marks an invalid data ID, matching INVALID_PRINCIPALID and INVALID_UNIQUEID above.
    /// </summary>
    public const ulong INVALID_DATAID = 0;
    /// <summary>
    /// Unlike the zero sentinels above, the invalid data type is 65535, which is ushort.MaxValue,
    /// the top of its type's range.
    /// </summary>
    public const ushort INVALID_DATA_TYPE = 65535;
    public const ulong INVALID_PASSWORD = 0;

    // Data Store limits
    public const uint MAX_NAME_LENGTH = 64;
    /// <summary>
    /// A single search returns at most 100 results, the same number as
    /// DATASTOREPERMISSION_RECIPIENTIDS_MAX.
    /// </summary>
    public const uint MAX_SEARCH_RESULT_SIZE = 100;
    /// <summary>
    /// This limit is 20, equal to RESULTRANGE_DEFAULT_SIZE below.
    /// </summary>
    public const uint MAX_SEARCH_ANY_RESULT_SIZE = 20;
    /// <summary>
    /// There are 16 tag slots and each tag holds up to MAX_TAG_LENGTH (24) characters, so a full
    /// tag set carries at most 16 × 24 = 384 tag characters.
    /// </summary>
    public const uint NUM_TAG_SLOT = 16;
    /// <summary>
    /// RATING_SLOT_MAX (15) is the highest slot index, while NUM_RATING_SLOT (16) is the count. A
    /// loop must use i &lt; NUM_RATING_SLOT or i &lt;= RATING_SLOT_MAX; mixing the two adds or
    /// drops a slot. The sixteen sort columns RATING0–RATING15 confirm the 0–15 numbering.
    /// </summary>
    public const uint RATING_SLOT_MAX = 15;
    public const uint NUM_RATING_SLOT = 16;
    public const uint MAX_TAG_LENGTH = 24;
    /// <summary>
    /// The default retention of 90 days sits inside MAX_PERIOD (365). Both are ushort day counts.
    /// </summary>
    public const ushort DEFAULT_PERIOD = 90;                                        // days
    /// <summary>
    /// Slot IDs are ushort, and the invalid slot is 65535, which is ushort.MaxValue. It can never
    /// collide with an index below NUM_PERSISTENCE_SLOT (16), the same type the slotId parameters
    /// of the persistence externs use.
    /// </summary>
    public const ushort INVALID_PERSISTENCE_SLOT_ID = 65535;
    public const ushort NUM_PERSISTENCE_SLOT = 16;

    // Data Store permissions
    public const uint PERMISSION_PUBLIC = 0;
    /// <summary>
    /// The permission values 0–4 are an enumeration, not bit flags. SPECIFIED_FRIEND is 4, whereas
    /// SPECIFIED | FRIEND would give 3, which is PRIVATE, so combining permissions with OR gives
    /// the wrong one.
    /// </summary>
    public const uint PERMISSION_FRIEND = 1;
    public const uint PERMISSION_SPECIFIED = 2;
    public const uint PERMISSION_PRIVATE = 3;
    /// <summary>
    /// SPECIFIED_FRIEND (4) is the highest permission value.
    /// </summary>
    public const uint PERMISSION_SPECIFIED_FRIEND = 4;

    // Rating flags
    public const uint RATING_FLAG_MODIFIABLE = 0x00000004;
    /// <summary>
    /// The rating flags occupy bits 2–4 (0x4, 0x8, 0x10), and 0x1 and 0x2 are not defined in this
    /// set. For example, MODIFIABLE | DISABLE_SELF_RATING = 0x14.
    /// </summary>
    public const uint RATING_FLAG_ROUND_MINUS = 0x00000008;
    public const uint RATING_FLAG_DISABLE_SELF_RATING = 0x00000010;

    // Data flags
    public const uint DATA_FLAG_NONE = 0x00000000;
    /// <summary>
    /// The data flags are seven single bits from 0x1 to 0x40 that combine with OR. For example,
    /// NEED_REVIEW | USE_NOTIFICATION_ON_POST = 0x9. NONE (0) sets none of them.
    /// </summary>
    public const uint DATA_FLAG_NEED_REVIEW = 0x00000001;
    public const uint DATA_FLAG_PERIOD_FROM_LAST_REFERRED = 0x00000002;
    public const uint DATA_FLAG_USE_READ_LOCK = 0x00000004;
    public const uint DATA_FLAG_USE_NOTIFICATION_ON_POST = 0x00000008;
    public const uint DATA_FLAG_USE_NOTIFICATION_ON_UPDATE = 0x00000010;
    /// <summary>
    /// NOT_USE_FILESERVER (0x20) and NEED_COMPLETION (0x40) are adjacent bits, so testing one needs
    /// a mask with that single bit, not a range comparison.
    /// </summary>
    public const uint DATA_FLAG_NOT_USE_FILESERVER = 0x00000020;
    public const uint DATA_FLAG_NEED_COMPLETION = 0x00000040;

    // Data status
    public const uint DATA_STATUS_NONE = 0;
    /// <summary>
    /// The status values 0, 2 and 5 are not contiguous and are not bit flags. REJECTED (5) &amp;
    /// PENDING (2) is 0, so a status is recognised with ==, not with a mask.
    /// </summary>
    public const uint DATA_STATUS_PENDING = 2;
    public const uint DATA_STATUS_REJECTED = 5;

    // Search types
    public const uint SEARCH_TYPE_PUBLIC = 1;
    /// <summary>
    /// The search types run contiguously from 1 to 14 with no 0 entry.
    /// </summary>
    public const uint SEARCH_TYPE_SEND_FRIEND = 2;
    public const uint SEARCH_TYPE_SEND_SPECIFIED = 3;
    public const uint SEARCH_TYPE_SEND_SPECIFIED_FRIEND = 4;
    public const uint SEARCH_TYPE_SEND = 5;
    public const uint SEARCH_TYPE_FRIEND = 6;
    public const uint SEARCH_TYPE_RECEIVED_SPECIFIED = 7;
    public const uint SEARCH_TYPE_RECEIVED = 8;
    public const uint SEARCH_TYPE_PRIVATE = 9;
    public const uint SEARCH_TYPE_OWN = 10;
    public const uint SEARCH_TYPE_PUBLIC_EXCLUDE_FRIEND = 11;
    public const uint SEARCH_TYPE_OWN_PENDING = 12;
    public const uint SEARCH_TYPE_OWN_REJECTED = 13;
    /// <summary>
    /// OWN_ALL (14) is the last search type.
    /// </summary>
    public const uint SEARCH_TYPE_OWN_ALL = 14;

    // Search targets
    public const uint SEARCH_TARGET_ANYBODY = 0;
    /// <summary>
    /// The search targets are enumeration values 0–2.
    /// </summary>
    public const uint SEARCH_TARGET_FRIEND = 1;
    public const uint SEARCH_TARGET_EXCLUDE_SPECIFIED_IDS = 2;

    // Search sort columns
    public const uint SEARCH_SORT_COLUMN_DATAID = 0;
    /// <summary>
    /// The plain sort columns are 0–6. The per-slot rating columns start at 64 and the averages at
    /// 96, so slot n sorts by 64 + n or by 96 + n.
    /// </summary>
    public const uint SEARCH_SORT_COLUMN_SIZE = 1;
    public const uint SEARCH_SORT_COLUMN_NAME = 2;
    public const uint SEARCH_SORT_COLUMN_DATA_TYPE = 3;
    public const uint SEARCH_SORT_COLUMN_REFERRED_COUNT = 4;
    public const uint SEARCH_SORT_COLUMN_CREATED_TIME = 5;
    public const uint SEARCH_SORT_COLUMN_UPDATED_TIME = 6;
    /// <summary>
    /// RATING0 is 64, so the column for rating slot n is 64 + n. For example, slot 3 gives 67
    /// (RATING3).
    /// </summary>
    public const uint SEARCH_SORT_COLUMN_RATING0 = 64;
    public const uint SEARCH_SORT_COLUMN_RATING1 = 65;
    public const uint SEARCH_SORT_COLUMN_RATING2 = 66;
    public const uint SEARCH_SORT_COLUMN_RATING3 = 67;
    public const uint SEARCH_SORT_COLUMN_RATING4 = 68;
    public const uint SEARCH_SORT_COLUMN_RATING5 = 69;
    public const uint SEARCH_SORT_COLUMN_RATING6 = 70;
    public const uint SEARCH_SORT_COLUMN_RATING7 = 71;
    public const uint SEARCH_SORT_COLUMN_RATING8 = 72;
    public const uint SEARCH_SORT_COLUMN_RATING9 = 73;
    public const uint SEARCH_SORT_COLUMN_RATING10 = 74;
    public const uint SEARCH_SORT_COLUMN_RATING11 = 75;
    public const uint SEARCH_SORT_COLUMN_RATING12 = 76;
    public const uint SEARCH_SORT_COLUMN_RATING13 = 77;
    public const uint SEARCH_SORT_COLUMN_RATING14 = 78;
    /// <summary>
    /// RATING15 (79) closes the sixteen rating columns. The values 80–95 have no constant before
    /// the averages begin.
    /// </summary>
    public const uint SEARCH_SORT_COLUMN_RATING15 = 79;
    /// <summary>
    /// RATING_AVERAGE0 is 96, so the average column for slot n is 96 + n. For example, slot 10
    /// gives 106 (RATING_AVERAGE10).
    /// </summary>
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE0 = 96;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE1 = 97;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE2 = 98;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE3 = 99;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE4 = 100;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE5 = 101;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE6 = 102;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE7 = 103;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE8 = 104;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE9 = 105;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE10 = 106;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE11 = 107;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE12 = 108;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE13 = 109;
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE14 = 110;
    /// <summary>
    /// RATING_AVERAGE15 (111) is the highest sort column, covering slots 0–15 like the plain rating
    /// columns.
    /// </summary>
    public const uint SEARCH_SORT_COLUMN_RATING_AVERAGE15 = 111;

    // Search sort order
    public const uint SEARCH_SORT_ORDER_ASC = 0;
    /// <summary>
    /// The data store sort order is uint 0/1. The ranking ORDER_BY_* constants use the same numbers
    /// as byte, so passing one where the other is expected needs a cast.
    /// </summary>
    public const uint SEARCH_SORT_ORDER_DESC = 1;

    // Search result flags
    public const uint RESULT_FLAG_TAGS = 0x00000001;
    /// <summary>
    /// The result flags are four bits, 0x1–0x8, that combine with OR. Requesting tags, ratings,
    /// meta binary and permitted IDs together gives 0xF.
    /// </summary>
    public const uint RESULT_FLAG_RATINGS = 0x00000002;
    public const uint RESULT_FLAG_METABINARY = 0x00000004;
    public const uint RESULT_FLAG_PERMITTED_IDS = 0x00000008;

    // Search result total type
    public const uint SEARCH_RESULT_TOTAL_EXACT = 0;
    /// <summary>
    /// The total types 0–2 are an enumeration that tells whether a reported total is exact, a
    /// minimum or an estimate.
    /// </summary>
    public const uint SEARCH_RESULT_TOTAL_MINIMUM = 1;
    public const uint SEARCH_RESULT_TOTAL_ESTIMATE = 2;

    // Result range
    public const uint RESULTRANGE_ANY_OFFSET = 0xFFFFFFFF;
    /// <summary>
    /// ANY_OFFSET is 0xFFFFFFFF, which is uint.MaxValue, far above any real offset. The default
    /// page size of 20 matches MAX_SEARCH_ANY_RESULT_SIZE.
    /// </summary>
    public const uint RESULTRANGE_DEFAULT_SIZE = 20;

    // Modification flags
    public const uint MODIFICATION_FLAG_NONE = 0x00000000;
    /// <summary>
    /// The modification flags are ten single bits from 0x1 to 0x200 that combine with OR. For
    /// example, NAME | TAGS = 0x21. NONE (0) modifies nothing.
    /// </summary>
    public const uint MODIFICATION_FLAG_NAME = 0x00000001;
    public const uint MODIFICATION_FLAG_ACCESS_PERMISSION = 0x00000002;
    public const uint MODIFICATION_FLAG_UPDATE_PERMISSION = 0x00000004;
    public const uint MODIFICATION_FLAG_PERIOD = 0x00000008;
    public const uint MODIFICATION_FLAG_METABINARY = 0x00000010;
    public const uint MODIFICATION_FLAG_TAGS = 0x00000020;
    /// <summary>
    /// UPDATED_TIME (0x40) has no comparison counterpart, so the two sets diverge from this bit on.
    /// DATA_TYPE is 0x80 here but 0x40 among the COMPARISON_FLAG_* values, REFERRED_CNT is 0x100
    /// versus 0x80, and STATUS is 0x200 versus 0x100. Only NAME through TAGS (0x1–0x20) have the
    /// same value in both sets.
    /// </summary>
    public const uint MODIFICATION_FLAG_UPDATED_TIME = 0x00000040;
    public const uint MODIFICATION_FLAG_DATA_TYPE = 0x00000080;
    public const uint MODIFICATION_FLAG_REFERRED_CNT = 0x00000100;
    /// <summary>
    /// STATUS (0x200) is the highest modification bit.
    /// </summary>
    public const uint MODIFICATION_FLAG_STATUS = 0x00000200;

    // Comparison flags
    public const uint COMPARISON_FLAG_NONE = 0x00000000;
    /// <summary>
    /// The comparison flags match the modification flags from NAME to TAGS (0x1–0x20) and then
    /// shift down by one bit.
    /// </summary>
    public const uint COMPARISON_FLAG_NAME = 0x00000001;
    public const uint COMPARISON_FLAG_ACCESS_PERMISSION = 0x00000002;
    public const uint COMPARISON_FLAG_UPDATE_PERMISSION = 0x00000004;
    public const uint COMPARISON_FLAG_PERIOD = 0x00000008;
    public const uint COMPARISON_FLAG_METABINARY = 0x00000010;
    public const uint COMPARISON_FLAG_TAGS = 0x00000020;
    /// <summary>
    /// DATA_TYPE is 0x40 in this set, the same bit that means UPDATED_TIME among the modification
    /// flags.
    /// </summary>
    public const uint COMPARISON_FLAG_DATA_TYPE = 0x00000040;
    public const uint COMPARISON_FLAG_REFERRED_CNT = 0x00000080;
    public const uint COMPARISON_FLAG_STATUS = 0x00000100;
    /// <summary>
    /// ALL is 0xFFFF, the whole low 16 bits. That is a superset of the nine defined flags, whose OR
    /// is 0x1FF.
    /// </summary>
    public const uint COMPARISON_FLAG_ALL = 0x0000FFFF;

    // Ranking limits
    public const byte MAX_COMMON_DATA_SIZE = 255;
    /// <summary>
    /// This ranking order limit is a uint, while the common data size above is a byte set to 255,
    /// which is byte.MaxValue.
    /// </summary>
    public const uint MAX_RANGE_RANKING_ORDER = 1000;

    // Ranking order
    public const byte ORDER_BY_ASC = 0;
    /// <summary>
    /// The ranking sort direction is byte 0/1, the same numbers as the uint SEARCH_SORT_ORDER_*
    /// values.
    /// </summary>
    public const byte ORDER_BY_DESC = 1;

    // Ranking update mode
    public const byte UPDATE_MODE_NORMAL = 0;
    /// <summary>
    /// The update modes are byte 0/1. Any other byte value has no constant here.
    /// </summary>
    public const byte UPDATE_MODE_DELETE_OLD = 1;

    // Ranking mode
    public const uint RANKING_MODE_RANGE = 0;
    /// <summary>
    /// The ranking modes 0–4 are an enumeration, not bits.
    /// </summary>
    public const uint RANKING_MODE_NEAR = 1;
    public const uint RANKING_MODE_FRIEND_RANGE = 2;
    public const uint RANKING_MODE_FRIEND_NEAR = 3;
    public const uint RANKING_MODE_USER = 4;

    // Ranking order calculation
    public const byte ORDER_CALCULATION_113 = 0;
    /// <summary>
    /// The order calculation choice is a byte 0/1.
    /// </summary>
    public const byte ORDER_CALCULATION_123 = 1;

    // Ranking filter group index
    public const byte FILTER_GROUP_INDEX_0 = 0;
    /// <summary>
    /// The filter group indexes are bytes 0–3. Index n pairs with the attribute bit
    /// MODIFICATION_FLAG_GROUPn = 1 &lt;&lt; n further down.
    /// </summary>
    public const byte FILTER_GROUP_INDEX_1 = 1;
    public const byte FILTER_GROUP_INDEX_2 = 2;
    public const byte FILTER_GROUP_INDEX_3 = 3;
    /// <summary>
    /// NONE is 255, which is byte.MaxValue, outside the 0–3 index range, so it cannot be confused
    /// with a real group.
    /// </summary>
    public const byte FILTER_GROUP_INDEX_NONE = 255;

    // Ranking time scope
    public const byte TIME_SCOPE_CUSTOM_0 = 0;
    /// <summary>
    /// The time scopes are byte 0–2, with two custom scopes before ALL.
    /// </summary>
    public const byte TIME_SCOPE_CUSTOM_1 = 1;
    public const byte TIME_SCOPE_ALL = 2;

    // Ranking stats flags
    public const uint STATS_FLAG_TOTAL = 0x00000001;
    /// <summary>
    /// The stats flags are five single bits, 0x1–0x10, that combine with OR. For example, TOTAL |
    /// AVERAGE = 0x11, and requesting all five gives 0x1F.
    /// </summary>
    public const uint STATS_FLAG_SUM = 0x00000002;
    public const uint STATS_FLAG_MIN = 0x00000004;
    public const uint STATS_FLAG_MAX = 0x00000008;
    public const uint STATS_FLAG_AVERAGE = 0x00000010;

    // Ranking attribute modification flags
    public const byte MODIFICATION_FLAG_GROUP0 = 0x01;
    /// <summary>
    /// GROUPn is 1 &lt;&lt; n, matching FILTER_GROUP_INDEX_n. For example, index 2 gives 0x04.
    /// These bytes share the MODIFICATION_FLAG_ prefix with the uint data store flags, and GROUP0
    /// (0x01) has the same value as MODIFICATION_FLAG_NAME, so only the name and type tell the two
    /// sets apart.
    /// </summary>
    public const byte MODIFICATION_FLAG_GROUP1 = 0x02;
    public const byte MODIFICATION_FLAG_GROUP2 = 0x04;
    public const byte MODIFICATION_FLAG_GROUP3 = 0x08;
    /// <summary>
    /// PARAM takes the bit after GROUP3 (0x10). Changing all four groups and the param gives 0x1F.
    /// </summary>
    public const byte MODIFICATION_FLAG_PARAM = 0x10;

    // Matchmake limits
    public const uint INVALID_GATHERINGID = 0;
    /// <summary>
    /// Zero marks an invalid gathering, like the other zero ID sentinels. Six attribute values are
    /// defined per session, and the single-attribute extern selects one by a uint attribIndex.
    /// </summary>
    public const uint NUM_MATCHMAKE_SESSION_ATTRIBUTES = 6;
    /// <summary>
    /// The 256 limit matches WUNP_MATCHMAKE_PASSWORD_MAX_LENGTH and MESSAGING_STRING_MAX_LENGTH.
    /// </summary>
    public const uint MATCHMAKE_STRING_MAX_LENGTH = 256;
    /// <summary>
    /// The 512 limit matches MESSAGING_BINARY_MAX_SIZE. The application buffer externs receive the
    /// length separately as bufLen, so the buffer and the length must agree.
    /// </summary>
    public const uint MATCHMAKE_BUFFER_MAX_LENGTH = 512;
    /// <summary>
    /// The signature key length is 32.
    /// </summary>
    public const uint MAX_P2P_SIGNATURE_KEY_LEN = 32;

    // Matchmake system types
    public const uint MATCHMAKE_SYSTEM_TYPE_INVALID = 0;
    /// <summary>
    /// INVALID (0) and END (7) bracket the system types 1–6, so a value is a real type only when it
    /// lies strictly between them.
    /// </summary>
    public const uint MATCHMAKE_SYSTEM_TYPE_ANYBODY = 1;
    public const uint MATCHMAKE_SYSTEM_TYPE_FRIEND = 2;
    public const uint MATCHMAKE_SYSTEM_TYPE_FRIEND_INVITE = 3;
    public const uint MATCHMAKE_SYSTEM_TYPE_ANYBODY_INVITE = 4;
    public const uint MATCHMAKE_SYSTEM_TYPE_PERSISTENT_GATHERING = 5;
    public const uint MATCHMAKE_SYSTEM_TYPE_OLV_COMMUNITY = 6;
    /// <summary>
    /// END (7) is one past OLV_COMMUNITY (6), the highest real system type.
    /// </summary>
    public const uint MATCHMAKE_SYSTEM_TYPE_END = 7;

    // Gathering flags
    public const uint MigrateOwner = 0x00000010;
    /// <summary>
    /// The gathering flags are the bits 0x10, 0x40 and 0x80 and combine with OR. For example, all
    /// three give 0xD0. These names have no WUNP_ or MATCHMAKE_ prefix.
    /// </summary>
    public const uint NoPersistentParticipation = 0x00000040;
    /// <summary>
    /// AllowNoParticipant (0x80) is the highest gathering flag. The bits 0x20 and below 0x10 are
    /// not defined in this set.
    /// </summary>
    public const uint AllowNoParticipant = 0x00000080;

    // Owner migration behavior
    public const uint CloseOnOwnerMigration = 0;
    /// <summary>
    /// The owner-migration choice is 0 or 1, an enumeration value rather than a flag.
    /// </summary>
    public const uint WithoutClose = 1;

    // Used in member "MatchmakeSession.syncType"
    public const uint MATCHMAKE_SELECTION_METHOD_RANDOM = 0;
    /// <summary>
    /// The selection methods 0–4 are an enumeration. BROADEN_RANGE_WITH_PROGRESS_SCORE is its own
    /// value (4), not BROADEN_RANGE | PROGRESS_SCORE, which would give 3.
    /// </summary>
    public const uint MATCHMAKE_SELECTION_METHOD_NEAREST_NEIGHBOR = 1;
    public const uint MATCHMAKE_SELECTION_METHOD_BROADEN_RANGE = 2;
    public const uint MATCHMAKE_SELECTION_METHOD_PROGRESS_SCORE = 3;
    public const uint MATCHMAKE_SELECTION_METHOD_BROADEN_RANGE_WITH_PROGRESS_SCORE = 4;

    // Used in member "MatchmakeSession.gatheringType"
    public const uint MATCHMAKE_PERSISTENTGATHERINGTYPE_OPEN = 0;
    /// <summary>
    /// The persistent gathering types are 0–2.
    /// </summary>
    public const uint MATCHMAKE_PERSISTENTGATHERINGTYPE_PASSWORDLOCKED = 1;
    public const uint MATCHMAKE_PERSISTENTGATHERINGTYPE_OFFICIAL = 2;

    // Messaging
    public const uint MESSAGING_STRING_MAX_LENGTH = 256;
    /// <summary>
    /// The messaging limits equal the matchmake limits: 256 for strings and 512 bytes for binary.
    /// </summary>
    public const uint MESSAGING_BINARY_MAX_SIZE = 512;

    // NetZ topology
    public const uint Peer2Peer = 0;
    /// <summary>
    /// The topology values 0–2 are passed as the uint topology argument of NetZ_Initialize.
    /// </summary>
    public const uint ClientServer = 1;
    /// <summary>
    /// Hybrid (2) is the highest topology value.
    /// </summary>
    public const uint Hybrid = 2;

    #endregion

    /// <summary>
    /// The counter is static, so one value is shared by every instance of this component. It is a
    /// uint starting at 0, the same type as the asyncId parameter of the Async externs, and in an
    /// unchecked context it wraps back to 0 after 4294967295.
    /// </summary>
    private static uint m_AsyncId = 0;

    #region [Common Function]
    // Update this washu polling
    [DllImport("WiiUNexPlugin")]
    public static extern bool UpdateNexPlugin();

    // Update this washu polling for async
    [DllImport("WiiUNexPlugin")]
    public static extern bool UpdateNexPluginForAsync(ref WUNP_ASYNCRESULT_INT pAsyncResult);

    // Update this washu polling (notification alone, not recommended)
    [DllImport("WiiUNexPlugin")]
    public static extern bool UpdateExNexPlugin(ref WUNP_NOTIFICATION_INT pNotification);

    // Update this washu polling (notification and async result, common usage)
    [DllImport("WiiUNexPlugin")]
    public static extern bool UpdateExtNexPlugin(ref WUNP_NOTIFICATION_INT pNotification,
                                                      ref WUNP_ASYNCRESULT_INT pAsyncResult);

    // Update this washu polling (notification, async result and direct-stream)
    // Used if using NetZ
    [DllImport("WiiUNexPlugin")]
    public static extern bool UpdateExtNexPluginDX(ref WUNP_NOTIFICATION_INT pNotification,
                                                   ref WUNP_ASYNCRESULT_INT pAsyncResult,
                                                   ref WUNP_STATION_INT pStation,
                                                   ref WUNP_DIRECTSTREAM_INT pDirectStream,
                                                   ref uint pNetErrCode,
                                                   ref int pReturnCode);

    // Set libs to enabled flag
    [DllImport("WiiUNexPlugin")]
    public static extern void SetLibFlag(uint libFlag = WUNP_LIB_ALL);

    // Get libs enabled flag
    [DllImport("WiiUNexPlugin")]
    public static extern uint GetLibFlag();
    #endregion

    #region [Service Management]
    // Check if service is initialized
    [DllImport("WiiUNexPlugin")]
    public static extern bool IsInitializedNex();

    // Initialize Nex Service
    [DllImport("WiiUNexPlugin")]
    public static extern bool InitializeNex(uint memSize, uint reserveMemSize, uint libFlag, ref uint pNetErrCode, ref int pReturnCode);

    // Terminate Nex Service
    [DllImport("WiiUNexPlugin")]
    public static extern bool FinalizeNex(uint libFlag, ref uint pNetErrCode, ref int pReturnCode);
    #endregion

    #region [NEX -> NGS Management]
    // Check NGS is logigned or not
    [DllImport("WiiUNexPlugin")]
    public static extern bool IsNGSLogined();

    // Login Nex -> NGS (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool NGSLogin(WUNP_NGSINFO info,
                                                       ref uint principalId,
                                                       ref uint pNetErrCode,
                                                       ref int pReturnCode);

    // Login Nex -> NGS (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "NGSLoginAsync")]
    static extern bool NGSLoginAsyncInt(WUNP_NGSINFO info,
                                        ref uint pNetErrCode,
                                        ref int pReturnCode,
                                        uint asyncId);
    
    // Get NexUniqueID (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool GetNexUniqueID(ref ulong pNexUniqueId,
                                             ref uint pNetErrCode,
                                             ref int pReturnCode);

    // Get NexUniqueID (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "GetNexUniqueIDAsync")]
    static extern bool GetNexUniqueIDAsyncInt(uint asyncId);

    // Logout NGS (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool NGSLogout(ref uint pNetErrCode,
                                               ref int pReturnCode);
    
    // Logout NGS (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "NGSLogoutAsync")]
    static extern bool NGSLogoutAsyncInt(ref uint pNetErrCode,
                                         ref int pReturnCode,
                                         uint asyncId);
    #endregion

    #region [Data Store]
    // Store metadata only (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_PostMeta")]
    static extern bool DataStore_PostMetaInt(IntPtr pUpParam,
                                              IntPtr pDataID,
                                              ref uint pNetErrCode,
                                              ref int pReturnCode);

    // Store metadata only (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_PostMetaAsync")]
    static extern bool DataStore_PostMetaAsyncInt(IntPtr pUpParam,
                                             uint asyncId);

    // Store object (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_PostObject")]
    static extern bool DataStore_PostObjectInt(IntPtr pUpParam,
                                                IntPtr pUpBuf,
                                                IntPtr pDataID,
                                                ref uint pNetErrCode,
                                                ref int pReturnCode);

    // Store object (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_PostObjectAsync")]
    static extern bool DataStore_PostObjectAsyncInt(IntPtr pUpParam,
                                               IntPtr pUpBuf,
                                               uint asyncId);

    // Re-upload of the suspended resources (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_CompleteSuspendedPostObject")]
    static extern bool DataStore_CompleteSuspendedPostObjectInt(IntPtr pDataIdList,
                                                                uint dataIdListCount,
                                                                ref uint pNetErrCode,
                                                                ref int pReturnCode);

    // Re-upload of the suspended resources (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_CompleteSuspendedPostObjectAsync")]
    static extern bool DataStore_CompleteSuspendedPostObjectAsyncInt(IntPtr pDataIdList,
                                                                     uint dataIdListCount,
                                                                     uint asyncId);
    
    // Get list of resources (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_SearchObject")]
    static extern bool DataStore_SearchObjectInt(IntPtr pSearchParam,
                                                  IntPtr pResultParam,
                                                  ref uint pNetErrCode,
                                                  ref int pReturnCode);

    // Get list of resources (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_SearchObjectAsync")]
    static extern bool DataStore_SearchObjectAsyncInt(IntPtr pSearchParam,
                                                 uint asyncId);

    // Delete resource (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_DeleteObject")]
    static extern bool DataStore_DeleteObjectInt(IntPtr pDelParam,
                                                  ref uint pNetErrCode,
                                                  ref int pReturnCode);
    
    // Delete resource (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_DeleteObjectAsync")]
    static extern bool DataStore_DeleteObjectAsyncInt(IntPtr pDelParam,
                                                      uint asyncId);
    
    // Modify properties of resource (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_UpdateObject")]
    static extern bool DataStore_UpdateObjectInt(IntPtr pUpdateParam,
                                                 IntPtr pUpBuf,
                                       ref uint pNetErrCode,
                                       ref int pReturnCode);

    // Modify properties of resource (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_UpdateObjectAsync")]
    static extern bool DataStore_UpdateObjectAsyncInt(IntPtr pUpdateParam,
                                                      IntPtr pUpBuf,
                                                      uint asyncId);

    // Get resource (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_GetObject")]
    static extern bool DataStore_GetObjectInt(IntPtr pGetParam,
                                              IntPtr pGetBuf,
                                              uint getBufSize,
                                              IntPtr pWrittenSize,
                                              ref uint pNetErrCode,
                                              ref int pReturnCode);

    // Get resource (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_GetObjectAsync")]
    static extern bool DataStore_GetObjectAsyncInt(IntPtr pGetParam,
                                                   uint getBufSize,
                                                   uint asyncId);

    // Mark resource as referenced (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_TouchObject")]
    static extern bool DataStore_TouchObjectInt(IntPtr pTouchParam,
                                                       ref uint pNetErrCode,
                                                       ref int pReturnCode);

    // Mark resource as referenced (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_TouchObjectAsync")]
    static extern bool DataStore_TouchObjectAsyncInt(IntPtr pTouchParam,
                                                     uint asyncId);

    // Get metadata (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_GetMeta")]
    static extern bool DataStore_GetMetaInt(IntPtr pGetMetaParam,
                                            IntPtr pResult,
                                            ref uint pNetErrCode,
                                            ref int pReturnCode);

    // Get metadata (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_GetMetaAsync")]
    static extern bool DataStore_GetMetaAsyncInt(IntPtr pGetMetaParam,
                                                 uint asyncId);

    // Modify metadata (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_ChangeMeta")]
    static extern bool DataStore_ChangeMetaInt(IntPtr pChangeMetaParam,
                                               ref uint pNetErrCode,
                                               ref int pReturnCode);

    // Modify metadata (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_ChangeMetaAsync")]
    static extern bool DataStore_ChangeMetaAsyncInt(IntPtr pChangeMetaParam,
                                                    uint asyncId);

    // Evaluate resource (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_RateObject")]
    static extern bool DataStore_RateObjectInt(IntPtr pTarget,
                                               IntPtr pRateParam,
                                               IntPtr pResult,
                                               ref uint pNetErrCode,
                                               ref int pReturnCode);

    // Evaluate resource (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_RateObjectAsync")]
    static extern bool DataStore_RateObjectAsyncInt(IntPtr pTarget,
                                                    IntPtr pRateParam,
                                                    uint asyncId);

    // Get rating (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_GetRating")]
    static extern bool DataStore_GetRatingInt(IntPtr pTarget,
                                              IntPtr pResult,
                                              ref uint pNetErrCode,
                                              ref int pReturnCode,
                                              ulong accessPassword);

    // Get rating (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_GetRatingAsync")]
    static extern bool DataStore_GetRatingAsyncInt(IntPtr pTarget,
                                              ulong accessPassword,
                                              uint asyncId);
    
    // Clear rating (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_ResetRating")]
    static extern bool DataStore_ResetRatingInt(IntPtr pTarget,
                                                ref uint pNetErrCode,
                                                ref int pReturnCode,
                                                ulong accessPassword);

    // Clear rating (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_ResetRatingAsync")]
    static extern bool DataStore_ResetRatingAsyncInt(IntPtr pTarget,
                                                     ulong accessPassword,
                                                     uint asyncId);

    // Read already-stored information according to supplied key (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_GetPersistenceInfo")]
    static extern bool DataStore_GetPersistenceInfoInt(uint principalId,
                                                       ushort slotId,
                                                       IntPtr pResult,
                                                       ref uint pNetErrCode,
                                                       ref int pReturnCode);

    // Read already-stored information according to supplied key (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_GetPersistenceInfoAsync")]
    static extern bool DataStore_GetPersistenceInfoAsyncInt(uint principalId,
                                                            ushort slotId,
                                                            uint asyncId);

    // Overwrite already-stored information or protect old data as resources (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool DataStore_PerpetuateObject(ushort slotId,
                                                         ulong dataId,
                                                         ref uint pNetErrCode,
                                                         ref int pReturnCode,
                                                         bool deleteFlag = true);

    // Overwrite already-stored information or protect old data as resources (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_PerpetuateObjectAsync")]
    static extern bool DataStore_PerpetuateObjectAsyncInt(ushort slotId,
                                                     ulong dataId,
                                                     bool deleteFlag,
                                                     uint asyncId);

    // Unprotect information of the old key (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool DataStore_UnperpetuateObject(ushort slotId,
                                                           ref uint pNetErrCode,
                                                           ref int pReturnCode,
                                                           bool deleteFlag = false);

    // Unprotect information of the old key (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_UnperpetuateObjectAsync")]
    static extern bool DataStore_UnperpetuateObjectAsyncInt(ushort slotId,
                                                       bool deleteFlag,
                                                       uint asyncId);

    // Read resource password (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_GetPasswordInfo")]
    static extern bool DataStore_GetPasswordInfoInt(ulong dataId,
                                                    IntPtr pResult,
                                                    ref uint pNetErrCode,
                                                    ref int pReturnCode);

    // Read resource password (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "DataStore_GetPasswordInfoAsync")]
    static extern bool DataStore_GetPasswordInfoAsyncInt(ulong dataId,
                                                    uint asyncId);
    #endregion

    #region [Matchmaking]
    // Matchmake alone (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_AutoMatchmake")]
    static extern bool Matchmake_AutoMatchmakeInt(IntPtr pSrcParam,
                                                   IntPtr pResult,
                                                   IntPtr pSessionKey,
                                                   IntPtr pStrMsg,
                                                   ref uint pNetErrCode,
                                                   ref int pReturnCode);          

    // Matchmake alone (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_AutoMatchmakeAsync")]
    static extern bool Matchmake_AutoMatchmakeAsyncInt(IntPtr pSrcParam,
                                                       IntPtr pStrMsg,
                                                       uint asyncId);

    // Matchmake first, then if not found, create (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_AutoSearchMatchmake")]
    static extern bool Matchmake_AutoSearchMatchmakeInt(IntPtr pSearchParam,
                                                       IntPtr pCreateParam,
                                                       IntPtr pResult,
                                                       IntPtr pSessionKey,
                                                       IntPtr pStrMsg,
                                                       ref uint pNetErrCode,
                                                       ref int pReturnCode);

    // Matchmake first, then if not found, create (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_AutoSearchMatchmakeAsync")]
    static extern bool Matchmake_AutoSearchMatchmakeAsyncInt(IntPtr pSearchParam,
                                                            IntPtr pCreateParam,
                                                            IntPtr pStrMsg,
                                                            uint asyncId);

    // Create room (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_CreateSession")]
    static extern bool Matchmake_CreateSessionInt(IntPtr pSrcParam,
                                                  ref uint pGatheringId,
                                                  IntPtr pSessionKey,
                                                  IntPtr pStrMsg,
                                                  ref uint pNetErrCode,
                                                  ref int pReturnCode);

    // Create room (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_CreateSessionAsync")]
    static extern bool Matchmake_CreateSessionAsyncInt(IntPtr pCreateParam,
                                                       IntPtr pStrMsg,
                                                       uint asyncId);

    // Update information inside room (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_UpdateSession")]
    static extern bool Matchmake_UpdateSessionInt(IntPtr pUpdateParam,
                                                  ref uint pNetErrCode,
                                                  ref int pReturnCode);

    // Update information inside room (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_UpdateSessionAsync")]
    static extern bool Matchmake_UpdateSessionAsyncInt(IntPtr pUpdateParam,
                                                       uint asyncId);

    // Search for room (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_BrowseSession")]
    static extern bool Matchmake_BrowseSessionInt(IntPtr pSearchParam,
                                                  IntPtr pRange,
                                                  IntPtr pResult,
                                                  ref uint pNetErrCode,
                                                  ref int pReturnCode);

    // Search for room (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_BrowseSessionAsync")]
    static extern bool Matchmake_BrowseSessionAsyncInt(IntPtr pSearchParam,
                                                       IntPtr pRange,
                                                       uint asyncId);

    // Extended Search for Room (Sync)
    // The scope of results is specified through Range, so it is possible to
    // obtain additional results in addition to the results (100) of 'Search
    // for room' at once.
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_BrowseSessionEX")]
    static extern bool Matchmake_BrowseSessionEXInt(IntPtr pSearchParam,
                                                  IntPtr pRange,
                                                  IntPtr pResult,
                                                  ref uint pNetErrCode,
                                                  ref int pReturnCode);

    // Extended Search for Room (Async)
    // The scope of results is specified through Range, so it is possible to
    // obtain additional results in addition to the results (100) of 'Search
    // for room' at once.
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_BrowseSessionEXAsync")]
    static extern bool Matchmake_BrowseSessionEXAsyncInt(IntPtr pSearchParam,
                                                       IntPtr pRange,
                                                       uint asyncId);

    // Search room by ID (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_FindByID")]
    static extern bool Matchmake_FindByIDInt(IntPtr pGatheringIdList,
                                             uint gatheringIdListCnt,
                                             IntPtr pResult,
                                             ref uint pNetErrCode,
                                             ref int pReturnCode);
    
    // Search room by ID (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_FindByIDAsync")]
    static extern bool Matchmake_FindByIDAsyncInt(IntPtr pGatheringIdList,
                                             uint gatheringIdListCnt,
                                             uint asyncId);
    
    // Search for room created by user (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_FindByOwner")]
    static extern bool Matchmake_FindByOwnerInt(uint principalId,
                                                IntPtr pRange,
                                                IntPtr pResult,
                                                ref uint pNetErrCode,
                                                ref int pReturnCode); 
    
    // Search for room created by user (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_FindByOwnerAsync")]
    static extern bool Matchmake_FindByOwnerAsyncInt(uint principalId,
                                                IntPtr pRange,
                                                uint asyncId);
    
    // Enter room (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_JoinSession")]
    static extern bool Matchmake_JoinSessionInt(uint gatheringId,
                                                IntPtr pSessionKey,
                                                IntPtr pStrMsg,
                                                ref uint pNetErrCode,
                                                ref int pReturnCode);

    // Enter room (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_JoinSessionAsync")]
    static extern bool Matchmake_JoinSessionAsyncInt(uint gatheringId,
                                                     IntPtr pStrMsg,
                                                     uint asyncId);

    // Leave room (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_EndParticipation")]
    static extern bool Matchmake_EndParticipationInt(uint gatheringId,
                                                     IntPtr pStrMsg,
                                                     ref uint pNetErrCode,
                                                     ref int pReturnCode);

    // Leave room (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_EndParticipationAsync")]
    static extern bool Matchmake_EndParticipationAsyncInt(uint gatheringId,
                                                          IntPtr pStrMsg,
                                                          uint asyncId);

    // Open room (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool Matchmake_OpenParticipation(uint gatheringId,
                                                          ref uint pNetErrCode,
                                                          ref int pReturnCode);

    // Open room (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_OpenParticipationAsync")]
    static extern bool Matchmake_OpenParticipationAsyncInt(uint gatheringId,
                                                           uint asyncId);

    // Disband room (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool Matchmake_CloseParticipation(uint gatheringId,
                                                           ref uint pNetErrCode,
                                                           ref int pReturnCode);

    // Disband room (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_CloseParticipationAsync")]
    static extern bool Matchmake_CloseParticipationAsyncInt(uint gatheringId,
                                                            uint asyncId);

    // Delete room (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool Matchmake_UnregisterGathering(uint gatheringId,
                                                            ref uint pNetErrCode,
                                                            ref int pReturnCode);

    // Delete room (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_UnregisterGatheringAsync")]
    static extern bool Matchmake_UnregisterGatheringAsyncInt(uint gatheringId,
                                                             uint asyncId);

    // Change room attribute (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool Matchmake_ModifyMatchmakeSessionAttribute(uint gatheringId,
                                                                        uint attribIndex,
                                                                        uint newValue,
                                                                        ref uint pNetErrCode,
                                                                        ref int pReturnCode);

    // Change room attribute (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_ModifyMatchmakeSessionAttributeAsync")]
    static extern bool Matchmake_ModifyMatchmakeSessionAttributeAsyncInt(uint gatheringId,
                                                                         uint attribIndex,
                                                                         uint newValue,
                                                                         uint asyncId);

    // Change multiple attributes in room (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_UpdateMatchmakeSessionAttribute")]
    static extern bool Matchmake_UpdateMatchmakeSessionAttributeInt(uint gatheringId,
                                                                    IntPtr pAttributes,
                                                                    ref uint pNetErrCode,
                                                                    ref int pReturnCode);

    // Change multiple attributes in room (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_UpdateMatchmakeSessionAttributeAsync")]
    static extern bool Matchmake_UpdateMatchmakeSessionAttributeAsyncInt(uint gatheringId,
                                                                         IntPtr pAttributes,
                                                                         uint asyncId);

    // Change application expanded buffer (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_UpdateApplicationBuffer")]
    static extern bool Matchmake_UpdateApplicationBufferInt(uint gatheringId,
                                                            IntPtr pBuf,
                                                            uint bufLen,
                                                            ref uint pNetErrCode,
                                                            ref int pReturnCode);

    // Change application expanded buffer (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_UpdateApplicationBufferAsync")]
    static extern bool Matchmake_UpdateApplicationBufferAsyncInt(uint gatheringId,
                                                                 IntPtr pBuf,
                                                                 uint bufLen,
                                                                 uint asyncId);

    // Modify privacy settings (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_UpdatePrivacySetting")]
    static extern bool Matchmake_UpdatePrivacySettingInt(uint onlineStatus,
                                                         uint participation,
                                                         ref uint pNetErrCode,
                                                         ref int pReturnCode);

    // Modify privacy settings (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_UpdatePrivacySettingAsync")]
    static extern bool Matchmake_UpdatePrivacySettingAsyncInt(uint onlineStatus,
                                                              uint participation,
                                                              uint asyncId);

    // Obtain online status of Friends (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_GetPlayingSession")]
    static extern bool Matchmake_GetPlayingSessionInt(IntPtr pPrincipalIdList,
                                                      uint principalIdListCount,
                                                      IntPtr pResult,
                                                      ref uint pNetErrCode,
                                                      ref int pReturnCode);

    // Obtain online status of Friends (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_GetPlayingSessionAsync")]
    static extern bool Matchmake_GetPlayingSessionAsyncInt(IntPtr pPrincipalIdList,
                                                           uint principalIdListCount,
                                                           uint asyncId);

    // Obtain supplied information on users in room (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_GetDetailedParticipants")]
    static extern bool Matchmake_GetDetailedParticipantsInt(uint gatheringId,
                                                            IntPtr pResult,
                                                            ref uint pNetErrCode,
                                                            ref int pReturnCode,
                                                            uint onlyActive);

    // Obtain supplied information on users in room (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_GetDetailedParticipantsAsync")]
    static extern bool Matchmake_GetDetailedParticipantsAsyncInt(uint gatheringId,
                                                                uint onlyActive,
                                                                uint asyncId);

    // Change room ownership
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_MigrateGatheringOwnership")]
    static extern bool Matchmake_MigrateGatheringOwnershipInt(uint gatheringId,
                                                               IntPtr pPrincipalIdList,
                                                               uint principalIdListCount,
                                                               ref uint pNetErrCode,
                                                               ref int pReturnCode);

    // Change room ownership
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_MigrateGatheringOwnershipAsync")]
    static extern bool Matchmake_MigrateGatheringOwnershipAsyncInt(uint gatheringId,
                                                                    IntPtr pPrincipalIdList,
                                                                    uint principalIdListCount,
                                                                    uint asyncId);

    // Change room ownership (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool Matchmake_UpdateSessionHost(uint gatheringId,
                                                          ref uint pNetErrCode,
                                                          ref int pReturnCode);

    // Change room ownership (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_UpdateSessionHostAsync")]
    static extern bool Matchmake_UpdateSessionHostAsyncInt(uint gatheringId,
                                                           uint asyncId);

    // Create permanent room (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_CreatePersistentGathering")]
    static extern bool Matchmake_CreatePersistentGatheringInt(IntPtr pPersistentParam,
                                                               ref uint pGatheringId,
                                                               IntPtr pStrMsg,
                                                               ref uint pNetErrCode,
                                                               ref int pReturnCode);

    // Create permanent room (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_CreatePersistentGatheringAsync")]
    static extern bool Matchmake_CreatePersistentGatheringAsyncInt(IntPtr pPersistentParam,
                                                                    IntPtr pStrMsg,
                                                                    uint asyncId);

    // Update permanent room (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_UpdatePersistentGathering")]
    static extern bool Matchmake_UpdatePersistentGatheringInt(IntPtr pPersistentParam,
                                                              ref uint pNetErrCode,
                                                              ref int pReturnCode);

    // Update permanent room (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_UpdatePersistentGatheringAsync")]
    static extern bool Matchmake_UpdatePersistentGatheringAsyncInt(IntPtr pPersistentParam,
                                                                    uint asyncId);

    // Search for official rooms (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_FindOfficialPersistentGathering")]
    static extern bool Matchmake_FindOfficialPersistentGatheringInt(uint isAvailableOnly,
                                                                    IntPtr pRange,
                                                                    IntPtr pResult,
                                                                    ref uint pNetErrCode,
                                                                    ref int pReturnCode);

    // Search for official rooms (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_FindOfficialPersistentGatheringAsync")]
    static extern bool Matchmake_FindOfficialPersistentGatheringAsyncInt(uint isAvailableOnly,
                                                                        IntPtr pRange,
                                                                        uint asyncId);
    
    // Search for room by ID (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_FindPersistentGatheringByGatheringId")]
    static extern bool Matchmake_FindPersistentGatheringByGatheringIdInt(IntPtr pGatheringIdList,
                                                              uint gatheringIdListCnt,
                                                              IntPtr pResult,
                                                              ref uint pNetErrCode,
                                                              ref int pReturnCode);
    
    // Search for room by ID (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_FindPersistentGatheringByGatheringIdAsync")]
    static extern bool Matchmake_FindPersistentGatheringByGatheringIdAsyncInt(IntPtr pGatheringIdList,
                                                              uint gatheringIdListCnt,
                                                              uint asyncId);
    
    // Search for room user participated in (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_FindPersistentGatheringByParticipant")]
    static extern bool Matchmake_FindPersistentGatheringByParticipantInt(uint principalId,
                                                             IntPtr pRange,
                                                             IntPtr pResult,
                                                             ref uint pNetErrCode,
                                                             ref int pReturnCode);
    
    // Search for room user participated in (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_FindPersistentGatheringByParticipantAsync")]
    static extern bool Matchmake_FindPersistentGatheringByParticipantAsyncInt(uint principalId,
                                                             IntPtr pRange,
                                                             uint asyncId);
    
    // Enter permanent room (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_JoinPersistentGathering")]
    static extern bool Matchmake_JoinPersistentGatheringInt(uint gatheringId,
                                              IntPtr pStrMsg,
                                              IntPtr pStrPass,
                                              ref uint pNetErrCode,
                                              ref int pReturnCode);

    // Enter permanent room (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_JoinPersistentGatheringAsync")]
    static extern bool Matchmake_JoinPersistentGatheringAsyncInt(uint gatheringId,
                                               IntPtr pStrMsg,
                                               IntPtr pStrPass,
                                              uint asyncId);
    
    // Register notifications using push-delivery mechanism (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_UpdateNotificationData")]
    static extern bool Matchmake_UpdateNotificationDataInt(uint type,
                                                           uint param1,
                                                           uint param2,
                                                           IntPtr pStr,
                                                           ref uint pNetErrCode,
                                                           ref int pReturnCode);

    // Register notifications using push-delivery mechanism (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_UpdateNotificationDataAsync")]
    static extern bool Matchmake_UpdateNotificationDataAsyncInt(uint type,
                                                                uint param1,
                                                                uint param2,
                                                                IntPtr pStr,
                                                                uint asyncId);

    // Obtain push-delivery notification from Friends (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_GetFriendNotificationData")]
    static extern bool Matchmake_GetFriendNotificationDataInt(IntPtr _pResukt,
                                                              uint type,
                                                              ref uint pNetErrCode,
                                                              ref int pReturnCode);
    
    // Obtain push-delivery notification from Friends (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_GetFriendNotificationDataAsync")]
    static extern bool Matchmake_GetFriendNotificationDataAsyncInt(uint type,
                                                                   uint asyncId);

    // Get session URLs
    [DllImport("WiiUNexPlugin")]
    public static extern bool Matchmake_GetSessionURLs(uint gatheringId,
                                                          ref uint pNetErrCode,
                                                          ref int pReturnCode);

    // Get session URLs (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Matchmake_GetSessionURLsAsync")]
    static extern bool Matchmake_GetSessionURLsAsyncInt(uint gatheringId,
                                                        uint asyncId);
    #endregion

    #region [Messaging]
    // Send string message by notification in session (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Message_SendChatText")]
    static extern bool Message_SendChatTextInt(uint gatheringId,
                                               IntPtr pSendData,
                                               ref uint pNetErrCode,
                                               ref int pReturnCode);

    // Send string message by notification in session (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Message_SendChatTextAsync")]
    static extern bool Message_SendChatTextAsyncInt(uint gatheringId,
                                               IntPtr pSendData,
                                               uint asyncId);

    // Send binary message by notification in session (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Message_SendChatBinary")]
    static extern bool Message_SendChatBinaryInt(uint gatheringId,
                                                 IntPtr pSendData,
                                                 ref uint pNetErrCode,
                                                 ref int pReturnCode);

    // Send binary message by notification in session (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Message_SendChatBinaryAsync")]
    static extern bool Message_SendChatBinaryAsyncInt(uint gatheringId,
                                                 IntPtr pSendData,
                                                 uint asyncId);

    // Send instant string message by notification (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Message_SendInstantText")]
    static extern bool Message_SendInstantTextInt(uint principalId,
                                                  IntPtr pSendData,
                                                  ref uint pNetErrCode,
                                                  ref int pReturnCode);

    // Send instant string message by notification (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Message_SendInstantTextAsync")]
    static extern bool Message_SendInstantTextAsyncInt(uint principalId,
                                                  IntPtr pSendData,
                                                  uint asyncId);

    // Send instant binary message by notification (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Message_SendInstantBinary")]
    static extern bool Message_SendInstantBinaryInt(uint principalId,
                                                    IntPtr pSendData,
                                                    ref uint pNetErrCode,
                                                    ref int pReturnCode);

    // Send instant binary message by notification (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Message_SendInstantBinaryAsync")]
    static extern bool Message_SendInstantBinaryAsyncInt(uint principalId,
                                                    IntPtr pSendData,
                                                    uint asyncId);
    #endregion

    #region [NetZ : NAT-traversal and Communication]

    // Implicit join session while initializing NetZ (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool NetZ_StartNATSession(uint num,
                                                        ref uint pNetErrCode,
                                                        ref int pReturnCode);

    // Implicit join session while initializing NetZ (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "NetZ_StartNATSessionAsync")]
    static extern bool NetZ_StartNATSessionAsyncInt(uint num,
                                                         uint asyncId);

    // Stop NetZ
    [DllImport("WiiUNexPlugin")]
    public static extern bool NetZ_StopNATSession();

    // Initialize NetZ
    [DllImport("WiiUNexPlugin", EntryPoint = "NetZ_Initialize")]
    static extern bool NetZ_InitializeInt(IntPtr pName,
                                                int language,
                                                IntPtr pSessionKey,
                                                int sessionKeyLen,
                                                uint topology,
                                                bool useDirectStream,
                                                byte maxSubStreams,
                                                ref uint pNetErrCode,
                                                ref int pReturnCode);

    // Terminate NetZ
    [DllImport("WiiUNexPlugin")]
    public static extern bool NetZ_Finalize(ref uint pNetErrCode,
                                                 ref int pReturnCode);

    // Terminate NetZ (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "NetZ_FinalizeAsync")]
    static extern bool NetZ_FinalizeAsyncInt(uint asyncId);

    // Create NetZ session (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "NetZ_CreateSession")]
    static extern bool NetZ_CreateSessionInt(IntPtr pName,
                                             ref uint pNetErrCode,
                                             ref int pReturnCode);


    // Join created NetZ session (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool NetZ_JoinSession(ref uint pNetErrCode,
                                                    ref int pReturnCode);

    // Join created NetZ session (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "NetZ_JoinSessionAsync")]
    static extern bool NetZ_JoinSessionAsyncInt(uint asyncId);

    // Register room migration
    [DllImport("WiiUNexPlugin")]
    public static extern bool NetZ_RegisterHostMigration(uint gatheringId);

    // Unregister room migration
    [DllImport("WiiUNexPlugin")]
    public static extern bool NetZ_UnregisterHostMigration(uint gatheringId);

    // Send unreliable message to all Member in NetZ session (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "NetZ_SendUnreliableAll")]
    static extern bool NetZ_SendUnreliableAllInt(IntPtr pBuf,
                                                 uint bufSize,
                                                 ref uint pNetErrCode,
                                                 ref int pReturnCode);
    
    // Send unreliable message to a specific Member in NetZ session (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "NetZ_SendUnreliable")]
    static extern bool NetZ_SendUnreliableInt(uint stationId,
                                              IntPtr pBuf,
                                              uint bufSize,
                                              ref uint pNetErrCode,
                                              ref int pReturnCode);

    // Send reliable message to a specific Member in NetZ session (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "NetZ_SendReliable")]
    static extern bool NetZ_SendReliableInt(uint stationId,
                                            byte subStreamId,
                                            IntPtr pBuf,
                                            uint bufSize,
                                            ref uint pNetErrCode,
                                            ref int pReturnCode);
    
    // Send reliable message to a specific Member in NetZ session (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "NetZ_SendReliableAsync")]
    static extern bool NetZ_SendReliableAsyncInt(uint stationId,
                                            byte subStreamId,
                                            IntPtr pBuf,
                                            uint bufSize,
                                            uint asyncId);        
    
    #endregion

    #region [Ranking]
    // Upload data server (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_UploadCommonData")]
    static extern bool Ranking_UploadCommonDataInt(IntPtr pCommonData,
                                                   ref uint pNetErrCode,
                                                   ref int pReturnCode,
                                                   ulong nexUniqueId);

    // Upload data server (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_UploadCommonDataAsync")]
    static extern bool Ranking_UploadCommonDataAsyncInt(IntPtr pCommonData,
                                                   ulong nexUniqueId,
                                                   uint asyncId);

    // Delete upload data (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool Ranking_DeleteCommonData(ref uint pNetErrCode,
                                                       ref int pReturnCode,
                                                       ulong nexUniqueId = 0);
    
    // Delete upload data (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_DeleteCommonDataAsync")]
    static extern bool Ranking_DeleteCommonDataAsyncInt(ulong nexUniqueId,
                                                        uint asyncId);

    // Download upload data (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_GetCommonData")]
    static extern bool Ranking_GetCommonDataInt(IntPtr pCommonData,
                                                ref uint pNetErrCode,
                                                ref int pReturnCode,
                                                ulong nexUniqueId);
    
    // Download upload data (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_GetCommonDataAsync")]
    static extern bool Ranking_GetCommonDataAsyncInt(ulong nexUniqueId,
                                                uint asyncId);

    // Upload score (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool Ranking_UploadScore(ref WUNP_RANKINGSCORE pScoreParam,
                                                  ref uint pNetErrCode,
                                                  ref int pReturnCode,
                                                  ulong nexUniqueId = 0);
     
    // Upload score (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_UploadScoreAsync")]
    static extern bool Ranking_UploadScoreAsyncInt(ref WUNP_RANKINGSCORE pScoreParam,
                                                   ulong nexUniqueId,
                                                   uint asyncId);

    // Delete uploaded score (Sync)
    [DllImport("WiiUNexPlugin")]
    public static extern bool Ranking_DeleteScore(ref uint pNetErrCode,
                                                  ref int pReturnCode,
                                                  ulong nexUniqueId = 0);

    // Delete uploaded score (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_DeleteScoreAsync")]
    static extern bool Ranking_DeleteScoreAsyncInt(ulong nexUniqueId,
                                                   uint asyncId);

     // Download score ranking (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_GetRanking")]
    static extern bool Ranking_GetRankingInt(IntPtr pOrder,
                                             IntPtr pResult,
                                             ref uint pNetErrCode,
                                             ref int pReturnCode, 
                                             ulong nexUniqueId,
                                             uint principalId);

    // Download score ranking (Async) 
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_GetRankingAsync")]
    static extern bool Ranking_GetRankingAsyncInt(IntPtr pOrder,
                                                ulong nexUniqueId,
                                                uint principalId,
                                                uint asyncId);

    // Download score ranking by PID list (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_GetRankingByPIDList")]
    static extern bool Ranking_GetRankingByPIDListInt(IntPtr pOrder,
                                                      IntPtr pResult,
                                                      IntPtr pPrincipalIdList,
                                                      ref uint pNetErrCode,
                                                      ref int pReturnCode,
                                                      ulong nexUniqueId);

    // Download score ranking by PID list (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_GetRankingByPIDListAsync")]
    static extern bool Ranking_GetRankingByPIDListAsyncInt(IntPtr pOrder,
                                                           IntPtr pPrincipalIdList,
                                                           ulong nexUniqueId,
                                                           uint asyncId);

    // Download score ranking by UID list (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_GetRankingByUIDList")]
    static extern bool Ranking_GetRankingByUIDListInt(IntPtr pOrder,
                                                      IntPtr pResult,
                                                      IntPtr pNexUniqueIdList,
                                                      ref uint pNetErrCode,
                                                      ref int pReturnCode,
                                                      ulong nexUniqueId);

    // Download score ranking by UID list (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_GetRankingByUIDListAsync")]
    static extern bool Ranking_GetRankingByUIDListAsyncInt(IntPtr pOrder,
                                                      IntPtr pNexUniqueIdList,
                                                      ulong nexUniqueId,
                                                      uint asyncId);

    // Download score ranking used to construct the client display (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_GetApproxOrder")]
    static extern bool Ranking_GetApproxOrderInt(IntPtr pOrder,
                                                 IntPtr pResult,
                                                 ref uint pNetErrCode,
                                                 ref int pReturnCode,
                                                 ulong nexUniqueId,
                                                 uint principalId);

    // Download score ranking used to construct the client display (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_GetApproxOrderAsync")]
    static extern bool Ranking_GetApproxOrderAsyncInt(IntPtr pOrder,
                                                 ulong nexUniqueId,
                                                 uint principalId,
                                                 uint asyncId);

    // Download score statistical information (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_GetStats")]
    static extern bool Ranking_GetStatsInt(IntPtr pOrder,
                                           IntPtr pResult,
                                           ref uint pNetErrCode,
                                           ref int pReturnCode);
    
    // Download score statistical information (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_GetStatsAsync")]
    static extern bool Ranking_GetStatsAsyncInt(IntPtr pOrder,
                                           uint asyncId);


    // Modify score data with attributes (Sync)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_ChangeAttributes")]
    static extern bool Ranking_ChangeAttributesInt(IntPtr pChangeAttrParam,
                                                   IntPtr pCategory,
                                                   ref uint pNetErrCode,
                                                   ref int pReturnCode,
                                                  ulong nexUniqueId);

    // Modify score data with attributes (Async)
    [DllImport("WiiUNexPlugin", EntryPoint = "Ranking_ChangeAttributesAsync")]
    static extern bool Ranking_ChangeAttributesAsyncInt(IntPtr pChangeAttrParam,
                                                   IntPtr pCategory,
                                                   ulong nexUniqueId,
                                                   uint asyncId);
    #endregion
}
