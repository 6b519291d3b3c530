/*
 * Wraps the WiiUNexPlugin ranking calls (get ranking, upload, delete, common-data
 * upload/get/delete, stats) in a component derived from WUNC_Core, and draws a fetched ranking as
 * a Unity GUILayout table. Each operation has a blocking form and an Async form. The blocking form
 * initializes, logs in and resolves the unique ID when asked, then calls the plugin and invokes
 * the caller's callback. The Async form parks its argument struct in a per-operation pending list
 * keyed by asyncId. After an asynchronous login or unique-ID lookup, MyLoginCallBack or
 * MyGetUidCallBack re-runs the same Async method with the gathered IDs; when the plugin request
 * itself finishes, Update matches the entry in WUNC_Core.s_AsyncResultList, invokes the callback
 * and removes it. RankingGUI runs a small state machine over m_GetResult and m_RnkResult, and
 * GuidelineSafeRanking counts requests in a sliding five-minute window.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

/// <summary>
/// Inherits the lifecycle hooks, the init, login and unique-ID helpers, the m_NetErrCode and
/// m_ReturnCode fields and the shared async result list from WUNC_Core. The public m_ fields below
/// are plain inputs that GetOrderParam, GetScoreParam, GetCommonParam and the GUI drawing methods
/// read when they run.
/// </summary>
public class WUNA_Ranking : WUNC_Core {
    /// <summary>
    /// Cast to a byte into WUNP_RANKINGORDER.groupIndex by GetOrderParam; INDEX_NONE is 0xFF so it
    /// still fits in that byte as 255, and it is the default for m_GetGroupindex.
    /// </summary>
    public enum FILTER_GROUP_INDEX {
        INDEX_0 = 0,
        INDEX_1 = 1,
        INDEX_NONE = 0xFF
    };
    /// <summary>
    /// Cast to a byte into orderCalc by GetOrderParam; the plugin receives the numeric values 0 and
    /// 1, so reordering or renumbering these members changes the request that is sent.
    /// </summary>
    public enum ORDER_CALCULATION {
        CALCULATION_113 = 0,
        CALCULATION_123 = 1
    };
    /// <summary>
    /// Bit flags: each member is a distinct power of two, so several can be OR-ed together in
    /// m_GetFlag, and GetOrderParam passes the combined value unchanged as the request's flags.
    /// Example: SUM|MAX is 0x02|0x08 = 0x0A.
    /// </summary>
    public enum RANKING_FLAG {
        TOTAL   = 0x00000001,
        SUM     = 0x00000002,
        MIN     = 0x00000004,
        MAX     = 0x00000008,
        AVERAGE = 0x00000010,
    };
    /// <summary>
    /// Cast to uint into WUNP_RANKINGORDER.mode; only the first member has an explicit number, so
    /// the values run 0 to 4 in declaration order and inserting a member shifts the later ones.
    /// </summary>
    public enum RANKING_MODE {
        MODE_RANGE = 0,
        MODE_NEAR,
        MODE_FRIEND_RANGE,
        MODE_FRIEND_NEAR,
        MODE_USER
    };
    /// <summary>
    /// Sent as a byte in timeScope; SCOPE_ALL has the value 2 and is the default for
    /// m_GetTimescope.
    /// </summary>
    public enum TIME_SCOPE {
        SCOPE_CUSTOM_0 = 0,
        SCOPE_CUSTOM_1,
        SCOPE_ALL
    };
    /// <summary>
    /// Sent as the byte orderBy of an uploaded score by GetScoreParam; m_UpOrderby defaults to
    /// BY_DESC, value 1.
    /// </summary>
    public enum ORDER_BY {
        BY_ASC  = 0,
        BY_DESC
    };
    /// <summary>
    /// Sent as the byte updateMode of an uploaded score by GetScoreParam; MODE_NORMAL, value 0, is
    /// the default.
    /// </summary>
    public enum UPDATE_MODE {
        MODE_NORMAL = 0,
        MODE_DELETE_OLD,
    };
    /// <summary>
    /// Visibility mask for the ranking table: InrRankingGUI draws a column only when its bit is set
    /// in m_GuiIndex, so these values must stay distinct single bits. The default mask
    /// PID|ORDER|SCORE is 0x01|0x08|0x10 = 0x19.
    /// </summary>
    public enum GUIINDEX {
        PID      = 0x00000001,
        UID      = 0x00000002,
        CATEGORY = 0x00000004,
        ORDER    = 0x00000008,
        SCORE    = 0x00000010,
        GROUP0   = 0x00000020,
        GROUP1   = 0x00000040,
        PARAM    = 0x00000080,
        COMMON   = 0x00000100,
    };
    /// <summary>
    /// Column identity stored in m_ColomunList and switched on in InrRankingGUI; unlike GUIINDEX
    /// these are sequential numbers, not bits, and their numeric order does not decide the display
    /// order, which comes from the priority fields.
    /// </summary>
    private enum GUIINDEX_NUM {
        ORDER = 0 ,
        PID ,
        UID ,
        CATEGORY ,
        SCORE ,
        GROUP0 ,
        GROUP1 ,
        PARAM ,
        COMMON,
        MAX
    };
    /// <summary>
    /// States of the fetch-then-draw cycle in RankingGUI: NONE lets the next call start a fetch,
    /// NOW means one is pending and nothing is drawn, SUCCESS and ERROR select which board is
    /// drawn; ResetGUI returns the state to NONE.
    /// </summary>
    private enum GETRNK_PROGRESS{
        NONE = 0,
        NOW,
        SUCCESS,
        ERROR,
        INVLID
    };
    /// <summary>
    /// Chooses how InrRankingGUI sizes the board: PIXEL takes m_RnkBoardSize as is, PERCENTAGE
    /// scales the current screen size by m_RnkBoardPercentage.
    /// </summary>
    public enum GUISIZE_TYPE {
        PIXEL = 0,
        PERCENTAGE
    };
    /// <summary>
    /// ALIGN places the board from the two align enums plus the margins; INPUT, the default, uses
    /// m_RnkBoardPosition as the top-left corner.
    /// </summary>
    public enum GUIPOSITION_TYPE {
        ALIGN = 0,
        INPUT
    };
    /// <summary>
    /// Vertical anchor for ALIGN placement; the vertical margin moves the board down from TOP and
    /// CENTER but up from BOTTOM.
    /// </summary>
    public enum GUIPOSITION_ALIGN_V {
        TOP = 0,
        CENTER,
        BOTTOM
    };
    /// <summary>
    /// Horizontal anchor for ALIGN placement; the horizontal margin moves the board right from LEFT
    /// and CENTER but left from RIGHT.
    /// </summary>
    public enum GUIPOSITION_ALIGN_H {
        LEFT = 0,
        CENTER,
        RIGHT
    };

    /// <summary>
    /// One entry of the column order list: which column it is and its priority. CreateColumn places
    /// lower priority values further left.
    /// </summary>
    private struct COLUMN_AGR {
        public GUIINDEX_NUM indexType;
        public int          priority;
    };
    /// <summary>
    /// Request bundle for GetRank and GetRankAsync. It is passed by value, so the methods fill
    /// asyncId, principalId and uniqueId on their own copy, and the copy parked in the pending list
    /// is that filled copy, not the caller's struct.
    /// </summary>
    public struct GETRANK_ARG {
        /// <summary>
        /// Set by the Async method from whichever login, unique-ID or plugin request it started;
        /// Update and the two completion callbacks find the parked entry by comparing this value.
        /// </summary>
        public uint			 		asyncId;

        public WiiUNexPlugin.WUNP_RANKINGORDER 	param;
        /// <summary>
        /// When true, the method replaces uniqueId with the ID of the current login, fetching it
        /// first; MyGetUidCallBack clears this flag on the re-run copy so the lookup is not
        /// repeated.
        /// </summary>
        public bool uniqueIdUseCurrentLogin;
        public ulong				uniqueId;
        /// <summary>
        /// When true, principalId is overwritten with GetPid() once the login checks pass; after an
        /// asynchronous login MyLoginCallBack also copies the login's pid into it before the
        /// re-run.
        /// </summary>
        public bool					principalIdUseCurrentLogin;
        public uint					principalId;

        /// <summary>
        /// Required: both GetRank variants log and return without doing anything when it is null.
        /// RankingGUI substitutes its own wrapper, so a null user callback is allowed there.
        /// </summary>
        public RankingGetCB		callback;
    };
    /// <summary>
    /// Request bundle for Upload and UploadAsync; the same by-value filling and null-callback rule
    /// as GETRANK_ARG apply, but there is no principal ID because the plugin upload call takes only
    /// the unique ID.
    /// </summary>
    public struct UPLOADRANK_ARG {
        public uint 			 asyncId;

        public WiiUNexPlugin.WUNP_RANKINGSCORE param;
        public bool uniqueIdUseCurrentLogin;
        public ulong				uniqueId;

        public RankingUploadCB		callback;
    };
    /// <summary>
    /// Request bundle for Delete and DeleteAsync; it has no payload, only the unique ID passed to
    /// the plugin's delete call and the callback.
    /// </summary>
    public struct DELETERANK_ARG {
        public uint 			 asyncId;

        public bool uniqueIdUseCurrentLogin;
        public ulong				uniqueId;

        public RankingDeleteCB	callback;
    };
    /// <summary>
    /// Request bundle for UploadCommon and UploadCommonAsync; param can be built from m_CommonText
    /// with GetCommonParam.
    /// </summary>
    public struct UPLOADCOMMON_ARG {
        public uint 			 asyncId;

        public WiiUNexPlugin.WUNP_RANKINGCOMMON param;
        public bool uniqueIdUseCurrentLogin;
        public ulong				uniqueId;

        public UploadCommonCB	callback;
    };
    /// <summary>
    /// Request bundle for GetCommon and GetCommonAsync; the fetched data arrives in the callback,
    /// not in this struct.
    /// </summary>
    public struct GETCOMMON_ARG {
        public uint 			 asyncId;

        public bool uniqueIdUseCurrentLogin;
        public ulong				uniqueId;

        public GetCommonCB	callback;
    };
    /// <summary>
    /// Request bundle for DeleteCommon and DeleteCommonAsync; like DELETERANK_ARG it carries only
    /// the unique ID and the callback.
    /// </summary>
    public struct DELETECOMMON_ARG {
        public uint 			 asyncId;

        public bool uniqueIdUseCurrentLogin;
        public ulong				uniqueId;

        public DeleteCommonCB	callback;
    };

    /// <summary>
    /// Request bundle for GetStats and GetStatsAsync; it has no unique-ID fields, so those methods
    /// go straight from login to the plugin call.
    /// </summary>
    public struct GETSTATS_ARG {
        public uint 			 asyncId;
        public WiiUNexPlugin.WUNP_RANKINGORDER 	param;

        public GetStatsCB	callback;
    };
    /// <summary>
    /// Default board size in pixels, used as the initial m_RnkBoardSize.
    /// </summary>
    private const int MENU_WIDTH  = 480;
    private const int MENU_HEIGHT = 440;
    /// <summary>
    /// Default column widths in pixels; COLUMN_SIZE_L is the default only for the UID column, which
    /// prints a ulong.
    /// </summary>
    private const int COLUMN_SIZE  = 128;
    private const int COLUMN_SIZE_L = 192;

    /// <summary>
    /// Last value parsed by GetInspectorPID; 0 when m_StrGetRankPid is not a valid uint.
    /// </summary>
    private uint m_GetRankPid = 0;

    /// <summary>
    /// Holds either the common data stored by Update when a GetCommonAsync request completes or the
    /// data rebuilt from m_CommonText by ResetCommonParam; whichever ran last wins.
    /// </summary>
    private WiiUNexPlugin.WUNP_RANKINGCOMMON m_CommonData;

    /// <summary>
    /// Kept as a field because GUILayout.BeginScrollView returns the new scroll offset each pass
    /// and needs it fed back on the next pass; a local would reset the scroll every frame.
    /// </summary>
    private Vector2 m_ScrollBarPosition;
    /// <summary>
    /// Shared by RankingGUI, Update and the wrapped callback. Update sets SUCCESS or ERROR for
    /// every completed GetRank-type request, including ones not started by RankingGUI.
    /// </summary>
    private GETRNK_PROGRESS m_GetResult;
    /// <summary>
    /// Result drawn by RankingGUI; Update overwrites it on every completed GetRank-type request,
    /// with an empty default struct when that request failed.
    /// </summary>
    private WiiUNexPlugin.WUNP_RANKINGRESULT m_RnkResult;
    /// <summary>
    /// Sets the fetch state to NONE after the base initialization so the first RankingGUI call
    /// issues a request.
    /// </summary>
    public override void Awake() {
        base.Awake();
        m_GetResult = GETRNK_PROGRESS.NONE;
    }
    /// <summary>
    /// Builds m_ColomunList, the left-to-right column order used by InrRankingGUI, from the nine
    /// priority fields. ORDER is appended directly and the rest go through CreateColumn, so with
    /// all priorities equal (the default 0) the order is ORDER, PID, UID, CATEGORY, SCORE, GROUP0,
    /// GROUP1, PARAM, COMMON.
    /// </summary>
    public override void Start() {
        base.Start();
        // Clearing first means a repeated Start rebuilds the list instead of doubling it; ORDER
        // then seeds the empty list, which is where CreateColumn would put it as well.
        m_ColomunList.Clear();
        COLUMN_AGR tmpOrder = new COLUMN_AGR();
        tmpOrder.indexType = GUIINDEX_NUM.ORDER;
        tmpOrder.priority = m_ColumnOrderPriority;
        m_ColomunList.Add(tmpOrder);
        COLUMN_AGR tmpPid = new COLUMN_AGR();
        tmpPid.indexType = GUIINDEX_NUM.PID;
        tmpPid.priority = m_ColumnPidPriority;
        CreateColumn(ref tmpPid);
        COLUMN_AGR tmpUid = new COLUMN_AGR();
        tmpUid.indexType = GUIINDEX_NUM.UID;
        tmpUid.priority = m_ColumnUidPriority;
        CreateColumn(ref tmpUid);
        COLUMN_AGR tmpCategory = new COLUMN_AGR();
        tmpCategory.indexType = GUIINDEX_NUM.CATEGORY;
        tmpCategory.priority = m_ColumnCategoryPriority;
        CreateColumn(ref tmpCategory);
        COLUMN_AGR tmpScore = new COLUMN_AGR();
        tmpScore.indexType = GUIINDEX_NUM.SCORE;
        tmpScore.priority = m_ColumnScorePriority;
        CreateColumn(ref tmpScore);
        COLUMN_AGR tmpGroup0 = new COLUMN_AGR();
        tmpGroup0.indexType = GUIINDEX_NUM.GROUP0;
        tmpGroup0.priority = m_ColumnGroup0Priority;
        CreateColumn(ref tmpGroup0);
        COLUMN_AGR tmpGroup1 = new COLUMN_AGR();
        tmpGroup1.indexType = GUIINDEX_NUM.GROUP1;
        tmpGroup1.priority = m_ColumnGroup1Priority;
        CreateColumn(ref tmpGroup1);
        COLUMN_AGR tmpParam = new COLUMN_AGR();
        tmpParam.indexType = GUIINDEX_NUM.PARAM;
        tmpParam.priority = m_ColumnParamPriority;
        CreateColumn(ref tmpParam);
        COLUMN_AGR tmpCommon = new COLUMN_AGR();
        tmpCommon.indexType = GUIINDEX_NUM.COMMON;
        tmpCommon.priority = m_ColumnCommonPriority;
        CreateColumn(ref tmpCommon);
    }
    /// <summary>
    /// Inserts before the first entry with a strictly greater priority, otherwise appends, so the
    /// list stays sorted ascending with ties kept in arrival order. Example: list [ORDER 5], PID
    /// with 3 goes to index 0 giving [PID, ORDER]; UID with 5 then finds nothing above 5 and lands
    /// after ORDER. The ref parameter is only read.
    /// </summary>
    private void CreateColumn(ref COLUMN_AGR columnArg) {
        bool isChk = false;
        for (int num_chk = 0 ; num_chk < m_ColomunList.Count ; ++num_chk) {
            if (m_ColomunList[num_chk].priority > columnArg.priority) {
                m_ColomunList.Insert(num_chk, columnArg);
                isChk = true;
                break;
            }
        }
        // No greater priority was found, or the list was empty, so the column goes last.
        if (!isChk) {
            m_ColomunList.Add(columnArg);
        }
    }
    /// <summary>
    /// Text decoded from the latest received common data and shown after the title when m_CommonGui
    /// is set; it keeps its previous value when a fetch fails or returns null data.
    /// </summary>
    private string m_CommonLabel = "";
    /// <summary>
    /// Column display order built in Start; InrRankingGUI walks it left to right.
    /// </summary>
    private List<COLUMN_AGR> m_ColomunList = new List<COLUMN_AGR>();

    public bool m_GetParamFold;
    /// <summary>
    /// The m_Get fields are inputs that GetOrderParam copies into a WUNP_RANKINGORDER; category and
    /// offset are kept as strings and parsed there, with 0 for text that is not a valid uint.
    /// </summary>
    public RANKING_MODE m_GetMode;
    /// <summary>
    /// Parsed by GetInspectorPID, not by GetOrderParam.
    /// </summary>
    public string m_StrGetRankPid;
    public string m_GetCategory = "0";
    public ORDER_CALCULATION m_GetOrdercalc;
    public FILTER_GROUP_INDEX m_GetGroupindex = FILTER_GROUP_INDEX.INDEX_NONE;
    public int m_GetGroupnum;
    public TIME_SCOPE m_GetTimescope = TIME_SCOPE.SCOPE_ALL;
    public RANKING_FLAG m_GetFlag;
    public string m_GetOffset = "0";
    /// <summary>
    /// Cast to byte in GetOrderParam, so only values 0 to 255 reach the request unchanged; 256
    /// would arrive as 0.
    /// </summary>
    public int m_GetLength = 10;
    public bool m_UpParamFold;
    /// <summary>
    /// The m_Up fields feed GetScoreParam: category is parsed as uint, m_UpParam as ulong, and the
    /// two group values are cast to byte.
    /// </summary>
    public ORDER_BY m_UpOrderby = ORDER_BY.BY_DESC;
    public string m_UpCategory;
    public UPDATE_MODE m_UpMode = UPDATE_MODE.MODE_NORMAL;
    public int m_UpGroup0 = 0;
    public int m_UpGroup1 = 0;
    public string m_UpParam = "0";

    /// <summary>
    /// Text of the box that spans the whole board; m_TitleHight is the band kept for it above the
    /// table area.
    /// </summary>
    public string m_ScoreboardTitle = "title";
    public int m_TitleHight = 24;

    public bool m_GuiFold = false;
    /// <summary>
    /// When true, the board title is followed by " : " and m_CommonLabel, on both the result board
    /// and the error board.
    /// </summary>
    public bool m_CommonGui = false;
    /// <summary>
    /// Column visibility mask tested bit by bit in InrRankingGUI.
    /// </summary>
    public GUIINDEX m_GuiIndex = ( GUIINDEX.PID | GUIINDEX.ORDER | GUIINDEX.SCORE );
    /// <summary>
    /// Placement settings read by InrRankingGUI; the margins are in pixels and only take effect in
    /// ALIGN mode.
    /// </summary>
    public GUIPOSITION_TYPE m_GuiPosType = GUIPOSITION_TYPE.INPUT;
    public GUIPOSITION_ALIGN_V m_GuiPosAlign_v = GUIPOSITION_ALIGN_V.CENTER;
    public GUIPOSITION_ALIGN_H m_GuiPosAlign_h = GUIPOSITION_ALIGN_H.CENTER;
    public int m_GuiPosMargin_v = 0;
    public int m_GuiPosMargin_h = 0;

    /// <summary>
    /// Top-left corner in INPUT mode; InrRankingGUIError always uses it together with
    /// m_RnkBoardSize, whatever the size and position types say.
    /// </summary>
    public Vector2 m_RnkBoardPosition = new Vector2(0f,0f);
    public Vector2 m_RnkBoardSize     = new Vector2(MENU_WIDTH,MENU_HEIGHT);
    public GUISIZE_TYPE m_GuiSizeType	= GUISIZE_TYPE.PIXEL;
    /// <summary>
    /// Percent of screen width and height used in PERCENTAGE mode; 100,100 fills the screen.
    /// </summary>
    public Vector2 m_RnkBoardPercentage = new Vector2(100,100);
    /// <summary>
    /// Each column has a pixel width and a header text; both are used only when the column's
    /// GUIINDEX bit is set in m_GuiIndex.
    /// </summary>
    public int m_ColumnPid        = COLUMN_SIZE;
    public string m_ColumnPidTitle = "PID";
    public int m_ColumnUid        = COLUMN_SIZE_L;
    public string m_ColumnUidTitle = "UID";
    public int m_ColumnCategory   = COLUMN_SIZE;
    public string m_ColumnCategoryTitle = "Category";
    public int m_ColumnOrder      = COLUMN_SIZE;
    public string m_ColumnOrderTitle = "Order";
    public int m_ColumnScore      = COLUMN_SIZE;
    public string m_ColumnScoreTitle = "Score";
    public int m_ColumnGroup0     = COLUMN_SIZE;
    public string m_ColumnGroup0Title = "Group0";
    public int m_ColumnGroup1     = COLUMN_SIZE;
    public string m_ColumnGroup1Title = "Group1";
    public int m_ColumnParam      = COLUMN_SIZE;
    public string m_ColumnParamTitle = "Param";
    public int m_ColumnCommon     = COLUMN_SIZE;
    public string m_ColumnCommonTitle = "Common";
    /// <summary>
    /// Column priorities consumed by Start and CreateColumn; all default to 0, and changing them
    /// later has no effect on the table until Start rebuilds the list.
    /// </summary>
    public int m_ColumnPidPriority;
    public int m_ColumnUidPriority;
    public int m_ColumnCategoryPriority;
    public int m_ColumnOrderPriority;
    public int m_ColumnScorePriority;
    public int m_ColumnGroup0Priority;
    public int m_ColumnGroup1Priority;
    public int m_ColumnParamPriority;
    public int m_ColumnCommonPriority;

    /// <summary>
    /// Assigned to GUI.skin on each draw when non-null; null leaves whatever skin is already
    /// active.
    /// </summary>
    public GUISkin m_GuiSkin       = null;
    /// <summary>
    /// Text encoded as UTF-16 by GetCommonParam for upload.
    /// </summary>
    public string m_CommonText     = "";

    /// <summary>
    /// Pending lists, one per asynchronous operation. An entry is added when an async login,
    /// unique-ID lookup or plugin request starts, keyed by the asyncId that call produced, and
    /// removed when MyLoginCallBack, MyGetUidCallBack or Update handles the matching completion.
    /// </summary>
    private List <GETRANK_ARG> m_GetRnkAsyncStructList  = new List<GETRANK_ARG>();
    private List <UPLOADRANK_ARG> m_UploadRnkAsyncStructList  = new List<UPLOADRANK_ARG>();
    private List <DELETERANK_ARG> m_DeleteRnkAsyncStructList = new List<DELETERANK_ARG>();
    private List <UPLOADCOMMON_ARG> m_UploadCommonAsyncStructList  = new List<UPLOADCOMMON_ARG>();
    private List <GETCOMMON_ARG> m_GetCommonAsyncStructList = new List<GETCOMMON_ARG>();
    private List <DELETECOMMON_ARG> m_DeleteCommonAsyncStructList = new List<DELETECOMMON_ARG>();
    private List <GETSTATS_ARG> m_GetStatsAsyncStructList = new List<GETSTATS_ARG>();
    /// <summary>
    /// Runs every frame over the shared WUNC_Core.s_AsyncResultList. For each result whose num is a
    /// ranking operation it looks for pending entries with the same asyncId. A match copies the
    /// codes into m_NetErrCode and m_ReturnCode, converts the native payload on success, invokes
    /// the callback, then removes the entry. A result whose entry was already removed finds no
    /// match, so its callback is not invoked a second time.
    /// </summary>
    public override void Update () {
        base.Update();
        // Indexed loop over the shared static list; results for operations not listed here fall to
        // the default case and are ignored.
        for (int iter_num = 0 ; iter_num < WUNC_Core.s_AsyncResultList.Count ; ++iter_num) {
            WUNC_Core.WUNC_ASYNCRESULT res = WUNC_Core.s_AsyncResultList[iter_num];
            // Reset for each result and passed to the callback as the success flag.
            bool isPost = false;
            switch (res.num) {
                // All three GetRank result numbers share one pending list and one handler; only
                // the log line differs.
                case (int)NEXASYNCNO.RANKING_GETRANK:
                case (int)NEXASYNCNO.RANKING_GETRANK_PID:
                case (int)NEXASYNCNO.RANKING_GETRANK_UID:
                    if (res.num == (int)NEXASYNCNO.RANKING_GETRANK) {
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: GetRankAsync End res.asyncId:{0}", res.asyncId));
                    } else if (res.num == (int)NEXASYNCNO.RANKING_GETRANK_PID) {
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: GetRankPIDAsync End res.asyncId:{0}", res.asyncId));
                    } else if (res.num == (int)NEXASYNCNO.RANKING_GETRANK_UID) {
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: GetRankUIDAsync End res.asyncId:{0}", res.asyncId));
                    }
                    WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetRnkAsyncStructList.Count:{0}", m_GetRnkAsyncStructList.Count));

                    // Walks backward so that removing the current index does not shift entries
                    // still to be visited.
                    for (int remove_num = m_GetRnkAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                        if (m_GetRnkAsyncStructList[remove_num].asyncId == res.asyncId) {
                            // Stays the default empty struct when the request failed, so the
                            // callback and m_RnkResult both get an empty result on error.
                            WiiUNexPlugin.WUNP_RANKINGRESULT result_value = new WiiUNexPlugin.WUNP_RANKINGRESULT();
                            //エラー状態リセット
                            m_NetErrCode = res.netErrCode;
                            m_ReturnCode = res.returnCode;

                            // Success is decided by the network error code alone: a nonzero return
                            // code with network error 0 is still reported as success.
                            if (m_NetErrCode != 0) {
                                isPost = false;
                                m_GetResult = GETRNK_PROGRESS.ERROR;
                                WUNC_Core.WUNC_LOG(String.Format("WUNA:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_Core.WUNC_LOG(String.Format("WUNA:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else {
                                isPost = true;
                                m_GetResult = GETRNK_PROGRESS.SUCCESS;
                                // Fills the managed result from the native data at pParam1.
                                WiiUNexPlugin.Ranking_ExchangeRankingResult(ref result_value, res.pParam1);
                            }
                            if (m_GetRnkAsyncStructList[remove_num].callback != null) {
                                m_GetRnkAsyncStructList[remove_num].callback.Invoke(isPost, result_value, m_NetErrCode ,m_ReturnCode);
                            }
                            // List.Remove drops the first element equal by value to the one just
                            // handled.
                            m_GetRnkAsyncStructList.Remove(m_GetRnkAsyncStructList[remove_num]);
                            WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetRnkAsyncStructList Remove Count:{0}", m_GetRnkAsyncStructList.Count));
                            // Stored after the callback so RankingGUI draws the same data the
                            // callback saw; this happens for every GetRank completion, not only
                            // ones started by RankingGUI.
                            m_RnkResult = result_value;
                        }
                    }
                break;
            // Upload completions carry no payload; the callback receives only the success flag and
            // the two codes copied from the result.
            case (int)NEXASYNCNO.RANKING_UPLOAD:
                    WUNC_Core.WUNC_LOG(String.Format ("WUNA:: UploadAsync End res.asyncId:{0}", res.asyncId));
                    WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_UploadRnkAsyncStructList.Count:{0}", m_UploadRnkAsyncStructList.Count));

                    for (int remove_num = m_UploadRnkAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                        if (m_UploadRnkAsyncStructList[remove_num].asyncId == res.asyncId) {
                            //エラー状態リセット
                            m_NetErrCode = res.netErrCode;
                            m_ReturnCode = res.returnCode;

                            if (m_NetErrCode != 0) {
                                isPost = false;
                                WUNC_Core.WUNC_LOG(String.Format("WUNA:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_Core.WUNC_LOG(String.Format("WUNA:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else {
                                isPost = true;
                            }
                            if (m_UploadRnkAsyncStructList[remove_num].callback != null) {
                                m_UploadRnkAsyncStructList[remove_num].callback.Invoke(isPost, m_NetErrCode ,m_ReturnCode);
                            }
                            m_UploadRnkAsyncStructList.Remove(m_UploadRnkAsyncStructList[remove_num]);
                            WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_UploadRnkAsyncStructList Remove Count:{0}", m_UploadRnkAsyncStructList.Count));
                        }
                    }
                break;
            // Delete completions are handled like uploads: match by asyncId, copy the codes,
            // invoke the callback, remove the entry.
            case (int)NEXASYNCNO.RANKING_DELETE:
                    WUNC_Core.WUNC_LOG(String.Format ("WUNA:: DeleteAsync End res.asyncId:{0}", res.asyncId));
                    WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_DeleteRnkAsyncStructList.Count:{0}", m_DeleteRnkAsyncStructList.Count));

                    for (int remove_num = m_DeleteRnkAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                        if (m_DeleteRnkAsyncStructList[remove_num].asyncId == res.asyncId) {
                            //エラー状態リセット
                            m_NetErrCode = res.netErrCode;
                            m_ReturnCode = res.returnCode;

                            if (m_NetErrCode != 0) {
                                isPost = false;
                                WUNC_Core.WUNC_LOG(String.Format("WUNA:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_Core.WUNC_LOG(String.Format("WUNA:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else {
                                isPost = true;
                            }
                            if (m_DeleteRnkAsyncStructList[remove_num].callback != null) {
                                m_DeleteRnkAsyncStructList[remove_num].callback.Invoke(isPost, m_NetErrCode ,m_ReturnCode);
                            }
                            m_DeleteRnkAsyncStructList.Remove(m_DeleteRnkAsyncStructList[remove_num]);
                            WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_DeleteRnkAsyncStructList Remove Count:{0}", m_DeleteRnkAsyncStructList.Count));
                        }
                    }
                break;
            // Common-data upload completions, same shape as the upload case.
            case (int)NEXASYNCNO.RANKING_UPLOAD_COMMON:
                    WUNC_Core.WUNC_LOG(String.Format ("WUNA:: UploadCommonAsync End res.asyncId:{0}", res.asyncId));
                    WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_UploadCommonAsyncStructList.Count:{0}", m_UploadCommonAsyncStructList.Count));

                    for (int remove_num = m_UploadCommonAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                        if (m_UploadCommonAsyncStructList[remove_num].asyncId == res.asyncId) {
                            //エラー状態リセット
                            m_NetErrCode = res.netErrCode;
                            m_ReturnCode = res.returnCode;

                            if (m_NetErrCode != 0) {
                                isPost = false;
                                WUNC_Core.WUNC_LOG(String.Format("WUNA:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_Core.WUNC_LOG(String.Format("WUNA:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else {
                                isPost = true;
                            }
                            if (m_UploadCommonAsyncStructList[remove_num].callback != null) {
                                m_UploadCommonAsyncStructList[remove_num].callback.Invoke(isPost, m_NetErrCode ,m_ReturnCode);
                            }
                            m_UploadCommonAsyncStructList.Remove(m_UploadCommonAsyncStructList[remove_num]);
                            WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_UploadCommonAsyncStructList Remove Count:{0}", m_UploadCommonAsyncStructList.Count));
                        }
                    }
                break;
            // On success the native common data at pParam1 is converted and, when its byte array
            // is present, decoded into m_CommonLabel for the board title.
            case (int)NEXASYNCNO.RANKING_GET_COMMON:
                    WUNC_Core.WUNC_LOG(String.Format ("WUNA:: GetCommonAsync End res.asyncId:{0}", res.asyncId));
                    WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetCommonAsyncStructList.Count:{0}", m_GetCommonAsyncStructList.Count));

                    for (int remove_num = m_GetCommonAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                        if (m_GetCommonAsyncStructList[remove_num].asyncId == res.asyncId) {
                            WiiUNexPlugin.WUNP_RANKINGCOMMON result_value = new WiiUNexPlugin.WUNP_RANKINGCOMMON();
                            //エラー状態リセット
                            m_NetErrCode = res.netErrCode;
                            m_ReturnCode = res.returnCode;

                            if (m_NetErrCode != 0) {
                                isPost = false;
                                WUNC_Core.WUNC_LOG(String.Format("WUNA:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_Core.WUNC_LOG(String.Format("WUNA:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else {
                                isPost = true;
                                WiiUNexPlugin.Ranking_ExchangeCommonData(ref result_value, res.pParam1);
                                if (result_value.data != null) {
                                    // Encoding.Unicode reads the bytes as little-endian UTF-16,
                                    // two bytes per code unit, matching how GetCommonParam encodes
                                    // m_CommonText.
                                    m_CommonLabel = Encoding.Unicode.GetString(result_value.data);
                                    WUNC_Core.WUNC_LOG(String.Format ("WUNA:: *** Common Text:")+m_CommonLabel);
                                }
                            }
                            if (m_GetCommonAsyncStructList[remove_num].callback != null) {
                                m_GetCommonAsyncStructList[remove_num].callback.Invoke(isPost, result_value, m_NetErrCode ,m_ReturnCode);
                            }
                            m_GetCommonAsyncStructList.Remove(m_GetCommonAsyncStructList[remove_num]);
                            WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetCommonAsyncStructList Remove Count:{0}", m_GetCommonAsyncStructList.Count));
                            // Also overwritten with the empty struct when the request failed.
                            m_CommonData = result_value;
                        }
                    }
                break;
            // Common-data delete completions, again with no payload.
            case (int)NEXASYNCNO.RANKING_DELETE_COMMON:
                    WUNC_Core.WUNC_LOG(String.Format ("WUNA:: DeleteCommonAsync End res.asyncId:{0}", res.asyncId));
                    WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_DeleteCommonAsyncStructList.Count:{0}", m_DeleteCommonAsyncStructList.Count));

                    for (int remove_num = m_DeleteCommonAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                        if (m_DeleteCommonAsyncStructList[remove_num].asyncId == res.asyncId) {
                            //エラー状態リセット
                            m_NetErrCode = res.netErrCode;
                            m_ReturnCode = res.returnCode;

                            if (m_NetErrCode != 0) {
                                isPost = false;
                                WUNC_Core.WUNC_LOG(String.Format("WUNA:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_Core.WUNC_LOG(String.Format("WUNA:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else {
                                isPost = true;
                            }
                            if (m_DeleteCommonAsyncStructList[remove_num].callback != null) {
                                m_DeleteCommonAsyncStructList[remove_num].callback.Invoke(isPost, m_NetErrCode ,m_ReturnCode);
                            }
                            m_DeleteCommonAsyncStructList.Remove(m_DeleteCommonAsyncStructList[remove_num]);
                            WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_DeleteCommonAsyncStructList Remove Count:{0}", m_DeleteCommonAsyncStructList.Count));
                        }
                    }
                break;
            case (int)NEXASYNCNO.RANKING_GET_STATS:
                    WUNC_Core.WUNC_LOG(String.Format ("WUNA:: GetStatsAsync End res.asyncId:{0}", res.asyncId));
                    WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetStatsAsyncStructList.Count:{0}", m_GetStatsAsyncStructList.Count));

                    for (int remove_num = m_GetStatsAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                        if (m_GetStatsAsyncStructList[remove_num].asyncId == res.asyncId) {
                            //エラー状態リセット
                            m_NetErrCode = res.netErrCode;
                            m_ReturnCode = res.returnCode;
                            // The default value is what the callback receives when the network
                            // error code is nonzero.
                            WiiUNexPlugin.WUNP_RANKINGSTATS result_value = new WiiUNexPlugin.WUNP_RANKINGSTATS();
                            if (m_NetErrCode != 0) {
                                isPost = false;
                                WUNC_Core.WUNC_LOG(String.Format("WUNA:: *** NetworkErrorCode:{0}",m_NetErrCode));
                                WUNC_Core.WUNC_LOG(String.Format("WUNA:: *** ReturnCode      :0x{0:x}",m_ReturnCode));
                            }
                            else {
                                isPost = true;
                                // Marshal.PtrToStructure copies the native stats struct at pParam1
                                // into a new managed value; pParam1 must point at a struct of that
                                // layout when this runs.
                                result_value = ((WiiUNexPlugin.WUNP_RANKINGSTATS)Marshal.PtrToStructure(res.pParam1, typeof(WiiUNexPlugin.WUNP_RANKINGSTATS)));
                            }
                            if (m_GetStatsAsyncStructList[remove_num].callback != null) {
                                m_GetStatsAsyncStructList[remove_num].callback.Invoke(isPost, result_value, m_NetErrCode ,m_ReturnCode);
                            }
                            m_GetStatsAsyncStructList.Remove(m_GetStatsAsyncStructList[remove_num]);
                            WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetStatsAsyncStructList Remove Count:{0}", m_GetStatsAsyncStructList.Count));
                        }
                    }
                break;
            default:
                break;
            }
        }
    }
    public override void LateUpdate() {
        base.LateUpdate();
    }
    /// <summary>
    /// Callback signatures: ret is the success flag, neterrcode the network error code (0 when
    /// there was none) and returncode the plugin's return code, which the logs print in hex.
    /// Failures before any plugin request pass a default result struct.
    /// </summary>
    public delegate void RankingGetCB            (bool ret, WiiUNexPlugin.WUNP_RANKINGRESULT result, uint neterrcode, int returncode);
    public delegate void RankingUploadCB         (bool ret, uint neterrcode, int returncode);
    public delegate void RankingDeleteCB         (bool ret, uint neterrcode, int returncode);
    public delegate void UploadCommonCB          (bool ret, uint neterrcode, int returncode);
    public delegate void GetCommonCB             (bool ret, WiiUNexPlugin.WUNP_RANKINGCOMMON common, uint neterrcode, int returncode);
    public delegate void DeleteCommonCB          (bool ret, uint neterrcode, int returncode);
    public delegate void GetStatsCB          	 (bool ret, WiiUNexPlugin.WUNP_RANKINGSTATS result, uint neterrcode, int returncode);
    /*
     * ランキングデータ取得処理
     * @param[in]	getrnkarg	入力パラメータ
     */
    public void GetRank(GETRANK_ARG getrnkarg) {
        // Blocking form: ensures the plugin is initialized and logged in, resolves the principal
        // and unique IDs if asked, then calls Ranking_GetRanking. Every exit after the
        // null-callback check invokes the callback exactly once; when a setup step fails, the
        // codes come from GetNetErrCode and GetReturnCode.
        bool isSuccess = false;
        uint dNetErrCode = 0;
        int dReturnCode = 0;
        if (getrnkarg.callback == null) {
            WUNC_Core.WUNC_LOG(String.Format("WUNA::GetRank: Error! no callback"));
            return;
        }

        // Sent to the callback as an empty result when a setup step fails.
        WiiUNexPlugin.WUNP_RANKINGRESULT rnkResult = new WiiUNexPlugin.WUNP_RANKINGRESULT();

        if (!WiiUNexPlugin.IsInitializedNex()) {
            isSuccess = NexInit();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                getrnkarg.callback.Invoke(isSuccess, rnkResult, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined()) {
            isSuccess = Login();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                getrnkarg.callback.Invoke(isSuccess, rnkResult, dNetErrCode ,dReturnCode);
                return;
            }
        }
        // Runs only after the init and login checks pass, and overwrites any principalId the
        // caller set.
        if (getrnkarg.principalIdUseCurrentLogin) getrnkarg.principalId = GetPid();
        // GetUniqueID has to succeed before GetUid is read; on failure the callback gets the codes
        // from that attempt and no ranking request is made.
        if (getrnkarg.uniqueIdUseCurrentLogin) {
            isSuccess = GetUniqueID();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                getrnkarg.callback.Invoke(isSuccess, rnkResult, dNetErrCode ,dReturnCode);
                return;
            }
            getrnkarg.uniqueId = GetUid();
        }

        isSuccess = WiiUNexPlugin.Ranking_GetRanking(ref getrnkarg.param, ref rnkResult, ref dNetErrCode, ref dReturnCode,
                                                           getrnkarg.uniqueId ,getrnkarg.principalId);
        // The request is counted toward the five-minute access window on success, and on failure
        // only when a network error code came back; a failure with code 0 is not counted.
        if (!isSuccess){
            if (dNetErrCode != 0) {
                GuidelineSafeRanking(1);
            }
        } else {
            GuidelineSafeRanking(1);
        }

        getrnkarg.callback.Invoke(isSuccess, rnkResult, dNetErrCode ,dReturnCode);
    }
    /*
     * ランキングデータ取得処理（非同期）
     * @param[in]	getrnkarg	入力パラメータ
     */
    public void GetRankAsync(GETRANK_ARG getrnkarg) {
        // Non-blocking form, run in stages; each stage either parks the argument and returns or
        // falls through to the next. Not logged in: start LoginAsync tagged RANKING_GETRANK and
        // park under the login's async_id for MyLoginCallBack. Unique ID wanted: start
        // GetUniqueIDAsync and park for MyGetUidCallBack. Otherwise issue Ranking_GetRankingAsync
        // and park for Update. Initialization still runs blocking here.
        bool isSuccess = false;
        uint dNetErrCode = 0;
        int dReturnCode = 0;
        if (getrnkarg.callback == null) {
            WUNC_Core.WUNC_LOG(String.Format("WUNA::GetRankAsync: Error! no callback"));
            return;
        }

        WiiUNexPlugin.WUNP_RANKINGRESULT rnkResult = new WiiUNexPlugin.WUNP_RANKINGRESULT();

        if (!WiiUNexPlugin.IsInitializedNex()) {
            isSuccess = NexInit();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                getrnkarg.callback.Invoke(isSuccess, rnkResult, dNetErrCode ,dReturnCode);
                return;
            }
        }
        // Login stage. The parked copy keeps principalIdUseCurrentLogin, so on the re-run after
        // login principalId is set from GetPid() again.
        if (!WiiUNexPlugin.IsNGSLogined()) {
            WUNC_Core.LOGIN_ARG login_arg = new WUNC_Core.LOGIN_ARG();
            login_arg.async_num 		= (int)NEXASYNCNO.RANKING_GETRANK;
            login_arg.callback 			= MyLoginCallBack;
            isSuccess = LoginAsync(ref login_arg);
            if (isSuccess) {
                getrnkarg.asyncId = login_arg.async_id;
                m_GetRnkAsyncStructList.Add(getrnkarg);
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetRnkAsyncStructList Add Count:{0}", m_GetRnkAsyncStructList.Count));
            } else {
                // A failed login start reports the m_NetErrCode and m_ReturnCode fields rather
                // than GetNetErrCode(); nothing is parked, so no later callback follows.
                dNetErrCode = m_NetErrCode;
                dReturnCode = m_ReturnCode;
                getrnkarg.callback.Invoke(isSuccess, rnkResult, dNetErrCode ,dReturnCode);
            }
            return;
        }
        if (getrnkarg.principalIdUseCurrentLogin) getrnkarg.principalId = GetPid();
        // Unique-ID stage; principalId is already resolved here and travels in the parked copy
        // into the re-run.
        if (getrnkarg.uniqueIdUseCurrentLogin) {
            WUNC_Core.GETUID_ARG getUID_arg = new WUNC_Core.GETUID_ARG();
            getUID_arg.async_num        = (int)NEXASYNCNO.RANKING_GETRANK;
            getUID_arg.callback         = MyGetUidCallBack;
            isSuccess = GetUniqueIDAsync(ref getUID_arg);
            if (isSuccess) {
                getrnkarg.asyncId = getUID_arg.async_id;
                m_GetRnkAsyncStructList.Add(getrnkarg);
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetRnkAsyncStructList Add Count:{0}", m_GetRnkAsyncStructList.Count));
            } else {
                dNetErrCode = m_NetErrCode;
                dReturnCode = m_ReturnCode;
                getrnkarg.callback.Invoke(isSuccess, rnkResult, dNetErrCode ,dReturnCode);
            }
            return;
        }

        // Request stage: the plugin writes the request ID into asyncId through ref, and that
        // becomes the key Update matches against.
        isSuccess = WiiUNexPlugin.Ranking_GetRankingAsync(ref getrnkarg.param, getrnkarg.uniqueId, getrnkarg.principalId , ref getrnkarg.asyncId);
        // On success the entry is parked and the callback waits for Update; on failure it runs now
        // and nothing is parked.
        if (isSuccess){
            GuidelineSafeRanking(1);
            m_GetRnkAsyncStructList.Add(getrnkarg);
            WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetRnkAsyncStructList Add Count:{0}", m_GetRnkAsyncStructList.Count));
        } else {
            dNetErrCode = GetNetErrCode();
            dReturnCode = GetReturnCode();
            if (dNetErrCode != 0) {
                GuidelineSafeRanking(1);
            }
            getrnkarg.callback.Invoke(isSuccess, rnkResult, dNetErrCode ,dReturnCode);
        }
    }
    /*
     * スコア投稿処理
     * @param[in]	uploadarg	入力パラメータ
     */
    public void Upload(UPLOADRANK_ARG uploadarg) {
        // Blocking upload: the same init, login and unique-ID sequence as GetRank, then
        // Ranking_UploadScore, with exactly one callback call on every path after the null check.
        bool isSuccess = false;
        uint dNetErrCode = 0;
        int dReturnCode = 0;
        if (uploadarg.callback == null) {
            WUNC_Core.WUNC_LOG(String.Format("WUNA::Upload: Error! no callback"));
            return;
        }
        if (!WiiUNexPlugin.IsInitializedNex()) {
            isSuccess = NexInit();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                uploadarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined()) {
            isSuccess = Login();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                uploadarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (uploadarg.uniqueIdUseCurrentLogin) {
            isSuccess = GetUniqueID();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                uploadarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
            uploadarg.uniqueId = GetUid();
        }

        // param is passed by ref, but uploadarg is already a copy, so the caller's struct is not
        // changed.
        isSuccess = WiiUNexPlugin.Ranking_UploadScore(ref uploadarg.param, ref dNetErrCode, ref dReturnCode, uploadarg.uniqueId);
        if (isSuccess) {
            GuidelineSafeRanking(1);
        } else {
            if (dNetErrCode != 0) {
                GuidelineSafeRanking(1);
            }
        }

        uploadarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
    }
    /*
     * スコア投稿処理（非同期）
     * @param[in]	uploadarg	入力パラメータ
     */
    public void UploadAsync(UPLOADRANK_ARG uploadarg) {
        // Staged like GetRankAsync: login, then unique ID, then Ranking_UploadScoreAsync, each
        // stage parking the copy in m_UploadRnkAsyncStructList under the ID that stage produced.
        bool isSuccess = false;
        uint dNetErrCode = 0;
        int dReturnCode = 0;
        if (uploadarg.callback == null) {
            WUNC_Core.WUNC_LOG(String.Format("WUNA::UploadAsync: Error! no callback"));
            return;
        }
        if (!WiiUNexPlugin.IsInitializedNex()) {
            isSuccess = NexInit();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                uploadarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
        }
        // Tagged RANKING_UPLOAD so MyLoginCallBack re-runs UploadAsync with the parked copy.
        if (!WiiUNexPlugin.IsNGSLogined()) {
            WUNC_Core.LOGIN_ARG login_arg = new WUNC_Core.LOGIN_ARG();
            login_arg.async_num 		= (int)NEXASYNCNO.RANKING_UPLOAD;
            login_arg.callback 			= MyLoginCallBack;
            isSuccess = LoginAsync(ref login_arg);
            if (isSuccess) {
                uploadarg.asyncId = login_arg.async_id;
                m_UploadRnkAsyncStructList.Add(uploadarg);
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_UploadRnkAsyncStructList Add Count:{0}", m_UploadRnkAsyncStructList.Count));
            } else {
                dNetErrCode = m_NetErrCode;
                dReturnCode = m_ReturnCode;
                uploadarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
            }
            return;
        }
        // Tagged RANKING_UPLOAD so MyGetUidCallBack stores the uid in the parked copy and re-runs
        // UploadAsync.
        if (uploadarg.uniqueIdUseCurrentLogin) {
            WUNC_Core.GETUID_ARG getUID_arg = new WUNC_Core.GETUID_ARG();
            getUID_arg.async_num        = (int)NEXASYNCNO.RANKING_UPLOAD;
            getUID_arg.callback         = MyGetUidCallBack;
            isSuccess = GetUniqueIDAsync(ref getUID_arg);
            if (isSuccess) {
                uploadarg.asyncId = getUID_arg.async_id;
                m_UploadRnkAsyncStructList.Add(uploadarg);
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_UploadRnkAsyncStructList Add Count:{0}", m_UploadRnkAsyncStructList.Count));
            } else {
                dNetErrCode = m_NetErrCode;
                dReturnCode = m_ReturnCode;
                uploadarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
            }
            return;
        }

        // Final stage: the plugin writes its request ID into uploadarg.asyncId, which Update later
        // matches.
        isSuccess = WiiUNexPlugin.Ranking_UploadScoreAsync(ref uploadarg.param, uploadarg.uniqueId, ref uploadarg.asyncId);
        if (isSuccess) {
            m_UploadRnkAsyncStructList.Add(uploadarg);
            GuidelineSafeRanking(1);
            WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_UploadRnkAsyncStructList Add Count:{0}", m_UploadRnkAsyncStructList.Count));
        } else {
            // Codes come from GetNetErrCode and GetReturnCode here, while the login and unique-ID
            // stages read the m_NetErrCode and m_ReturnCode fields.
            dNetErrCode = GetNetErrCode();
            dReturnCode = GetReturnCode();
            if (dNetErrCode != 0) {
                GuidelineSafeRanking(1);
            }
            uploadarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
        }
    }
    /*
     * スコアデータ削除処理
     * @param[in]	deletearg	入力パラメータ
     */
    public void Delete(DELETERANK_ARG deletearg) {
        // Blocking delete through Ranking_DeleteScore with the resolved unique ID; same flow and
        // single-callback rule as Upload.
        bool isSuccess = false;
        uint dNetErrCode = 0;
        int dReturnCode = 0;
        if (deletearg.callback == null) {
            WUNC_Core.WUNC_LOG(String.Format("WUNA::Delete: Error! no callback"));
            return;
        }
        if (!WiiUNexPlugin.IsInitializedNex()) {
            isSuccess = NexInit();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                deletearg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined()) {
            isSuccess = Login();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                deletearg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (deletearg.uniqueIdUseCurrentLogin) {
            isSuccess = GetUniqueID();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                deletearg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
            deletearg.uniqueId = GetUid();
        }

        isSuccess = WiiUNexPlugin.Ranking_DeleteScore(ref dNetErrCode, ref dReturnCode, deletearg.uniqueId);
        if (isSuccess) {
            GuidelineSafeRanking(1);
        } else {
            if (dNetErrCode != 0) {
                GuidelineSafeRanking(1);
            }
        }
        deletearg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
    }
    /*
     * スコアデータ削除処理（非同期）
     * @param[in]	deletearg	入力パラメータ
     */
    public void DeleteAsync(DELETERANK_ARG deletearg) {
        // Staged like UploadAsync, parking in m_DeleteRnkAsyncStructList with RANKING_DELETE as
        // the tag.
        bool isSuccess = false;
        uint dNetErrCode = 0;
        int dReturnCode = 0;
        if (deletearg.callback == null) {
            WUNC_Core.WUNC_LOG(String.Format("WUNA::DeleteAsync: Error! no callback"));
            return;
        }
        if (!WiiUNexPlugin.IsInitializedNex()) {
            isSuccess = NexInit();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                deletearg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined()) {
            WUNC_Core.LOGIN_ARG login_arg = new WUNC_Core.LOGIN_ARG();
            login_arg.async_num 		= (int)NEXASYNCNO.RANKING_DELETE;
            login_arg.callback 			= MyLoginCallBack;
            isSuccess = LoginAsync(ref login_arg);
            if (isSuccess) {
                deletearg.asyncId = login_arg.async_id;
                m_DeleteRnkAsyncStructList.Add(deletearg);
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_DeleteRnkAsyncStructList Add Count:{0}", m_DeleteRnkAsyncStructList.Count));
            } else {
                dNetErrCode = m_NetErrCode;
                dReturnCode = m_ReturnCode;
                deletearg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
            }
            return;
        }
        if (deletearg.uniqueIdUseCurrentLogin) {
            WUNC_Core.GETUID_ARG getUID_arg = new WUNC_Core.GETUID_ARG();
            getUID_arg.async_num        = (int)NEXASYNCNO.RANKING_DELETE;
            getUID_arg.callback         = MyGetUidCallBack;
            isSuccess = GetUniqueIDAsync(ref getUID_arg);
            if (isSuccess) {
                deletearg.asyncId = getUID_arg.async_id;
                m_DeleteRnkAsyncStructList.Add(deletearg);
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_DeleteRnkAsyncStructList Add Count:{0}", m_DeleteRnkAsyncStructList.Count));
            } else {
                dNetErrCode = m_NetErrCode;
                dReturnCode = m_ReturnCode;
                deletearg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
            }
            return;
        }

        // The plugin call takes only the unique ID and writes its request ID into
        // deletearg.asyncId.
        isSuccess = WiiUNexPlugin.Ranking_DeleteScoreAsync(deletearg.uniqueId, ref deletearg.asyncId);
        if (isSuccess) {
            m_DeleteRnkAsyncStructList.Add(deletearg);
            GuidelineSafeRanking(1);
            WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_DeleteRnkAsyncStructList Add Count:{0}", m_DeleteRnkAsyncStructList.Count));
        } else {
            dNetErrCode = GetNetErrCode();
            dReturnCode = GetReturnCode();
            if (dNetErrCode != 0) {
                GuidelineSafeRanking(1);
            }
            deletearg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
        }
    }
    /*
     * 拡張データ登録処理
     * @param[in]	commonarg	入力パラメータ
     */
    public void UploadCommon(UPLOADCOMMON_ARG commonarg) {
        // Blocking upload of the common data in param through Ranking_UploadCommonData; same flow
        // and single-callback rule as Upload.
        bool isSuccess = false;
        uint dNetErrCode = 0;
        int dReturnCode = 0;
        if (commonarg.callback == null) {
            WUNC_Core.WUNC_LOG(String.Format("WUNA::UploadCommon: Error! no callback"));
            return;
        }
        if (!WiiUNexPlugin.IsInitializedNex()) {
            isSuccess = NexInit();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                commonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined()) {
            isSuccess = Login();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                commonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (commonarg.uniqueIdUseCurrentLogin) {
            isSuccess = GetUniqueID();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                commonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
            commonarg.uniqueId = GetUid();
        }

        isSuccess = WiiUNexPlugin.Ranking_UploadCommonData(ref commonarg.param, ref dNetErrCode, ref dReturnCode, commonarg.uniqueId);
        if (isSuccess) {
            GuidelineSafeRanking(1);
        } else {
            if (dNetErrCode != 0) {
                GuidelineSafeRanking(1);
            }
        }
        commonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
    }
    /*
     * 拡張データ登録処理（非同期）
     * @param[in]	commonarg	入力パラメータ
     */
    public void UploadCommonAsync(UPLOADCOMMON_ARG commonarg) {
        // Staged like UploadAsync, parking in m_UploadCommonAsyncStructList with
        // RANKING_UPLOAD_COMMON as the tag.
        bool isSuccess = false;
        uint dNetErrCode = 0;
        int dReturnCode = 0;
        if (commonarg.callback == null) {
            WUNC_Core.WUNC_LOG(String.Format("WUNA::UploadCommonAsync: Error! no callback"));
            return;
        }
        if (!WiiUNexPlugin.IsInitializedNex()) {
            isSuccess = NexInit();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                commonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined()) {
            WUNC_Core.LOGIN_ARG login_arg = new WUNC_Core.LOGIN_ARG();
            login_arg.async_num 		= (int)NEXASYNCNO.RANKING_UPLOAD_COMMON;
            login_arg.callback 			= MyLoginCallBack;
            isSuccess = LoginAsync(ref login_arg);
            if (isSuccess) {
                commonarg.asyncId = login_arg.async_id;
                m_UploadCommonAsyncStructList.Add(commonarg);
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_UploadCommonAsyncStructList Add Count:{0}", m_UploadCommonAsyncStructList.Count));
            } else {
                dNetErrCode = m_NetErrCode;
                dReturnCode = m_ReturnCode;
                commonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
            }
            return;
        }
        if (commonarg.uniqueIdUseCurrentLogin) {
            WUNC_Core.GETUID_ARG getUID_arg = new WUNC_Core.GETUID_ARG();
            getUID_arg.async_num        = (int)NEXASYNCNO.RANKING_UPLOAD_COMMON;
            getUID_arg.callback         = MyGetUidCallBack;
            isSuccess = GetUniqueIDAsync(ref getUID_arg);
            if (isSuccess) {
                commonarg.asyncId = getUID_arg.async_id;
                m_UploadCommonAsyncStructList.Add(commonarg);
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_UploadCommonAsyncStructList Add Count:{0}", m_UploadCommonAsyncStructList.Count));
            } else {
                dNetErrCode = m_NetErrCode;
                dReturnCode = m_ReturnCode;
                commonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
            }
            return;
        }

        // Final stage: param goes by ref and the request ID comes back in commonarg.asyncId for
        // Update.
        isSuccess = WiiUNexPlugin.Ranking_UploadCommonDataAsync(ref commonarg.param, commonarg.uniqueId, ref commonarg.asyncId);
        if (isSuccess) {
            m_UploadCommonAsyncStructList.Add(commonarg);
            GuidelineSafeRanking(1);
            WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_UploadCommonAsyncStructList Add Count:{0}", m_UploadCommonAsyncStructList.Count));
        } else {
            dNetErrCode = GetNetErrCode();
            dReturnCode = GetReturnCode();
            if (dNetErrCode != 0) {
                GuidelineSafeRanking(1);
            }
            commonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
        }
    }
    /*
     * 拡張データ取得処理
     * @param[in]	getCommonarg	入力パラメータ
     */
    public void GetCommon(GETCOMMON_ARG getCommonarg) {
        // Blocking fetch of common data. On success a non-null byte array is decoded as UTF-16
        // into m_CommonLabel; m_CommonData is left as it was, whereas the async path through
        // Update overwrites it.
        bool isSuccess = false;
        uint dNetErrCode = 0;
        int dReturnCode = 0;
        if (getCommonarg.callback == null) {
            WUNC_Core.WUNC_LOG(String.Format("WUNA::GetCommon: Error! no callback"));
            return;
        }

        // Sent to the callback untouched when a setup step fails.
        WiiUNexPlugin.WUNP_RANKINGCOMMON common = new WiiUNexPlugin.WUNP_RANKINGCOMMON();

        if (!WiiUNexPlugin.IsInitializedNex()) {
            isSuccess = NexInit();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                getCommonarg.callback.Invoke(isSuccess, common, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined()) {
            isSuccess = Login();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                getCommonarg.callback.Invoke(isSuccess, common, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (getCommonarg.uniqueIdUseCurrentLogin) {
            isSuccess = GetUniqueID();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                getCommonarg.callback.Invoke(isSuccess, common, dNetErrCode ,dReturnCode);
                return;
            }
            getCommonarg.uniqueId = GetUid();
        }

        // common is filled by ref; a null byte array leaves m_CommonLabel unchanged.
        isSuccess = WiiUNexPlugin.Ranking_GetCommonData(ref common, ref dNetErrCode, ref dReturnCode, getCommonarg.uniqueId);
        if (isSuccess) {
            GuidelineSafeRanking(1);
            if (common.data != null) {
                m_CommonLabel = Encoding.Unicode.GetString(common.data);
            }
        } else {
            if (dNetErrCode != 0) {
                GuidelineSafeRanking(1);
            }
        }
        getCommonarg.callback.Invoke(isSuccess, common, dNetErrCode ,dReturnCode);
    }
    /*
     * 拡張データ取得処理（非同期）
     * @param[in]	getCommonarg	入力パラメータ
     */
    public void GetCommonAsync(GETCOMMON_ARG getCommonarg) {
        // Staged like UploadAsync, parking in m_GetCommonAsyncStructList; the fetched data reaches
        // the callback only from Update.
        bool isSuccess = false;
        uint dNetErrCode = 0;
        int dReturnCode = 0;
        if (getCommonarg.callback == null) {
            WUNC_Core.WUNC_LOG(String.Format("WUNA::GetCommonAsync: Error! no callback"));
            return;
        }

        WiiUNexPlugin.WUNP_RANKINGCOMMON common = new WiiUNexPlugin.WUNP_RANKINGCOMMON();

        if (!WiiUNexPlugin.IsInitializedNex()) {
            isSuccess = NexInit();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                getCommonarg.callback.Invoke(isSuccess, common, dNetErrCode ,dReturnCode);
                return;
            }
        }

        // Tagged RANKING_GET_COMMON so MyLoginCallBack routes the completion back to this method.
        if (!WiiUNexPlugin.IsNGSLogined()) {
            WUNC_Core.LOGIN_ARG login_arg = new WUNC_Core.LOGIN_ARG();
            login_arg.async_num 		= (int)NEXASYNCNO.RANKING_GET_COMMON;
            login_arg.callback 			= MyLoginCallBack;
            isSuccess = LoginAsync(ref login_arg);
            if (isSuccess) {
                getCommonarg.asyncId = login_arg.async_id;
                m_GetCommonAsyncStructList.Add(getCommonarg);
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetCommonAsyncStructList Add Count:{0}", m_GetCommonAsyncStructList.Count));
            } else {
                dNetErrCode = m_NetErrCode;
                dReturnCode = m_ReturnCode;
                getCommonarg.callback.Invoke(isSuccess, common, dNetErrCode ,dReturnCode);
            }
            return;
        }
        if (getCommonarg.uniqueIdUseCurrentLogin) {
            WUNC_Core.GETUID_ARG getUID_arg = new WUNC_Core.GETUID_ARG();
            getUID_arg.async_num        = (int)NEXASYNCNO.RANKING_GET_COMMON;
            getUID_arg.callback         = MyGetUidCallBack;
            isSuccess = GetUniqueIDAsync(ref getUID_arg);
            if (isSuccess) {
                getCommonarg.asyncId = getUID_arg.async_id;
                m_GetCommonAsyncStructList.Add(getCommonarg);
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetCommonAsyncStructList Add Count:{0}", m_GetCommonAsyncStructList.Count));
            } else {
                dNetErrCode = m_NetErrCode;
                dReturnCode = m_ReturnCode;
                getCommonarg.callback.Invoke(isSuccess, common, dNetErrCode ,dReturnCode);
            }
            return;
        }

        // Final stage: only the unique ID goes in, and the request ID comes back in
        // getCommonarg.asyncId.
        isSuccess = WiiUNexPlugin.Ranking_GetCommonDataAsync(getCommonarg.uniqueId, ref getCommonarg.asyncId);
        if (isSuccess) {
            m_GetCommonAsyncStructList.Add(getCommonarg);
            GuidelineSafeRanking(1);
            WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetCommonAsyncStructList Add Count:{0}", m_GetCommonAsyncStructList.Count));
        } else {
            dNetErrCode = GetNetErrCode();
            dReturnCode = GetReturnCode();
            if (dNetErrCode != 0) {
                GuidelineSafeRanking(1);
            }
            getCommonarg.callback.Invoke(isSuccess, common, dNetErrCode ,dReturnCode);
        }
    }
    /*
     * 拡張データ削除処理
     * @param[in]	delCommonarg	入力パラメータ
     */
    public void DeleteCommon(DELETECOMMON_ARG delCommonarg) {
        // Blocking delete of common data through Ranking_DeleteCommonData; same flow and
        // single-callback rule as Upload.
        bool isSuccess = false;
        uint dNetErrCode = 0;
        int dReturnCode = 0;
        if (delCommonarg.callback == null) {
            WUNC_Core.WUNC_LOG(String.Format("WUNA::DeleteCommon: Error! no callback"));
            return;
        }
        if (!WiiUNexPlugin.IsInitializedNex()) {
            isSuccess = NexInit();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                delCommonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined()) {
            isSuccess = Login();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                delCommonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (delCommonarg.uniqueIdUseCurrentLogin) {
            isSuccess = GetUniqueID();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                delCommonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
            delCommonarg.uniqueId = GetUid();
        }

        isSuccess = WiiUNexPlugin.Ranking_DeleteCommonData(ref dNetErrCode, ref dReturnCode, delCommonarg.uniqueId);
        if (isSuccess) {
            GuidelineSafeRanking(1);
        } else {
            if (dNetErrCode != 0) {
                GuidelineSafeRanking(1);
            }
        }
        delCommonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
    }
    /*
     * 拡張データ削除処理（非同期）
     * @param[in]	delCommonarg	入力パラメータ
     */
    public void DeleteCommonAsync(DELETECOMMON_ARG delCommonarg) {
        // Staged like UploadAsync, parking in m_DeleteCommonAsyncStructList with
        // RANKING_DELETE_COMMON as the tag.
        bool isSuccess = false;
        uint dNetErrCode = 0;
        int dReturnCode = 0;
        if (delCommonarg.callback == null) {
            WUNC_Core.WUNC_LOG(String.Format("WUNA::DeleteCommonAsync: Error! no callback"));
            return;
        }
        if (!WiiUNexPlugin.IsInitializedNex()) {
            isSuccess = NexInit();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                delCommonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined()) {
            WUNC_Core.LOGIN_ARG login_arg = new WUNC_Core.LOGIN_ARG();
            login_arg.async_num 		= (int)NEXASYNCNO.RANKING_DELETE_COMMON;
            login_arg.callback 			= MyLoginCallBack;
            isSuccess = LoginAsync(ref login_arg);
            if (isSuccess) {
                delCommonarg.asyncId = login_arg.async_id;
                m_DeleteCommonAsyncStructList.Add(delCommonarg);
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_DeleteCommonAsyncStructList Add Count:{0}", m_DeleteCommonAsyncStructList.Count));
            } else {
                dNetErrCode = m_NetErrCode;
                dReturnCode = m_ReturnCode;
                delCommonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
            }
            return;
        }
        if (delCommonarg.uniqueIdUseCurrentLogin) {
            WUNC_Core.GETUID_ARG getUID_arg = new WUNC_Core.GETUID_ARG();
            getUID_arg.async_num        = (int)NEXASYNCNO.RANKING_DELETE_COMMON;
            getUID_arg.callback         = MyGetUidCallBack;
            isSuccess = GetUniqueIDAsync(ref getUID_arg);
            if (isSuccess) {
                delCommonarg.asyncId = getUID_arg.async_id;
                m_DeleteCommonAsyncStructList.Add(delCommonarg);
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_DeleteCommonAsyncStructList Add Count:{0}", m_DeleteCommonAsyncStructList.Count));
            } else {
                dNetErrCode = m_NetErrCode;
                dReturnCode = m_ReturnCode;
                delCommonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
            }
            return;
        }

        // Final stage: the request ID written into delCommonarg.asyncId is what Update matches.
        isSuccess = WiiUNexPlugin.Ranking_DeleteCommonDataAsync(delCommonarg.uniqueId, ref delCommonarg.asyncId);
        if (isSuccess) {
            m_DeleteCommonAsyncStructList.Add(delCommonarg);
            GuidelineSafeRanking(1);
            WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_DeleteCommonAsyncStructList Add Count:{0}", m_DeleteCommonAsyncStructList.Count));
        } else {
            dNetErrCode = GetNetErrCode();
            dReturnCode = GetReturnCode();
            if (dNetErrCode != 0) {
                GuidelineSafeRanking(1);
            }
            delCommonarg.callback.Invoke(isSuccess, dNetErrCode ,dReturnCode);
        }
    }
    /*
     * 統計情報取得処理
     * @param[in]	statsArg	入力パラメータ
     */
    public void GetStats(GETSTATS_ARG statsArg) {
        // Blocking stats request: init and login as elsewhere but no unique-ID stage; param is the
        // same WUNP_RANKINGORDER type used for ranking requests.
        bool isSuccess = false;
        uint dNetErrCode = 0;
        int dReturnCode = 0;
        if (statsArg.callback == null) {
            WUNC_Core.WUNC_LOG(String.Format("WUNA::GetStats: Error! no callback"));
            return;
        }

        WiiUNexPlugin.WUNP_RANKINGSTATS result = new WiiUNexPlugin.WUNP_RANKINGSTATS();

        if (!WiiUNexPlugin.IsInitializedNex()) {
            isSuccess = NexInit();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                statsArg.callback.Invoke(isSuccess, result, dNetErrCode ,dReturnCode);
                return;
            }
        }
        if (!WiiUNexPlugin.IsNGSLogined()) {
            isSuccess = Login();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                statsArg.callback.Invoke(isSuccess, result, dNetErrCode ,dReturnCode);
                return;
            }
        }

        // result is filled by ref and passed to the callback as the call left it.
        isSuccess = WiiUNexPlugin.Ranking_GetStats(ref statsArg.param, ref result, ref dNetErrCode, ref dReturnCode);
        if (isSuccess) {
            GuidelineSafeRanking(1);
        } else {
            if (dNetErrCode != 0) {
                GuidelineSafeRanking(1);
            }
        }
        statsArg.callback.Invoke(isSuccess, result, dNetErrCode ,dReturnCode);
    }
    /*
     * 統計情報取得処理（非同期）
     * @param[in]	statsArg	入力パラメータ
     */
    public void GetStatsAsync(GETSTATS_ARG statsArg) {
        // Two stages only: an async login tagged RANKING_GET_STATS, then Ranking_GetStatsAsync
        // parked for Update, which copies the native stats out with Marshal.PtrToStructure.
        bool isSuccess = false;
        uint dNetErrCode = 0;
        int dReturnCode = 0;
        if (statsArg.callback == null) {
            WUNC_Core.WUNC_LOG(String.Format("WUNA::GetStatsAsync: Error! no callback"));
            return;
        }

        WiiUNexPlugin.WUNP_RANKINGSTATS result = new WiiUNexPlugin.WUNP_RANKINGSTATS();

        if (!WiiUNexPlugin.IsInitializedNex()) {
            isSuccess = NexInit();
            if (!isSuccess) {
                dNetErrCode = GetNetErrCode();
                dReturnCode = GetReturnCode();
                statsArg.callback.Invoke(isSuccess, result, dNetErrCode ,dReturnCode);
                return;
            }
        }

        if (!WiiUNexPlugin.IsNGSLogined()) {
            WUNC_Core.LOGIN_ARG login_arg = new WUNC_Core.LOGIN_ARG();
            login_arg.async_num 		= (int)NEXASYNCNO.RANKING_GET_STATS;
            login_arg.callback 			= MyLoginCallBack;
            isSuccess = LoginAsync(ref login_arg);
            if (isSuccess) {
                statsArg.asyncId = login_arg.async_id;
                m_GetStatsAsyncStructList.Add(statsArg);
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetStatsAsyncStructList Add Count:{0}", m_GetStatsAsyncStructList.Count));
            } else {
                dNetErrCode = m_NetErrCode;
                dReturnCode = m_ReturnCode;
                statsArg.callback.Invoke(isSuccess, result, dNetErrCode ,dReturnCode);
            }
            return;
        }

        // The plugin writes its request ID into statsArg.asyncId, the key Update uses.
        isSuccess = WiiUNexPlugin.Ranking_GetStatsAsync(ref statsArg.param, ref statsArg.asyncId);
        if (isSuccess) {
            m_GetStatsAsyncStructList.Add(statsArg);
            GuidelineSafeRanking(1);
            WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetStatsAsyncStructList Add Count:{0}", m_GetStatsAsyncStructList.Count));
        } else {
            dNetErrCode = GetNetErrCode();
            dReturnCode = GetReturnCode();
            if (dNetErrCode != 0) {
                GuidelineSafeRanking(1);
            }
            statsArg.callback.Invoke(isSuccess, result, dNetErrCode ,dReturnCode);
        }
    }
    //ログイン・アカウント紐付けAsync終了コールバック
    //正常に取得できた場合にPIDが入って呼ばれてくる
    private void MyLoginCallBack(bool ret, int async_num, uint pid, uint neterrcode, int returncode, uint async_id)
    {
        // Completion handler for LoginAsync started by the Async methods. async_num selects the
        // pending list and async_id the entry. On success the parked argument goes back to its
        // Async method, which now sees a logged-in state and moves to the next stage; on failure
        // the callback gets ret false and, where the signature has one, a default result. Either
        // way the matched entry is then removed.
        m_NetErrCode = neterrcode;
        m_ReturnCode = returncode;
        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: Ranking:: Login Async End"));
        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: ret             :")+ret.ToString ());
        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: Async Num       :")+async_num.ToString ());
        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: PID             : {0}",pid));
        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: NetworkErrorCode:{0}",neterrcode));
        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: ReturnCode      :0x{0:x}",returncode));
        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: Async ID        :{0}",async_id));
        switch (async_num) {
            case (int)NEXASYNCNO.RANKING_GETRANK:
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: For GetRanking:{0}",m_GetRnkAsyncStructList.Count));
                // The re-run appends any new entry at the end, above remove_num, so this backward
                // pass never visits it and remove_num still indexes the old entry when Remove
                // runs.
                for (int remove_num = m_GetRnkAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                    if (m_GetRnkAsyncStructList[remove_num].asyncId == async_id) {
                        if (ret) {
                            GETRANK_ARG tmpargs = m_GetRnkAsyncStructList[remove_num];
                            // Copies the pid reported by the login into the re-run copy; the other
                            // operations have no principal ID and pass their parked entry back
                            // unchanged.
                            if (tmpargs.principalIdUseCurrentLogin) tmpargs.principalId = pid;
                            GetRankAsync(tmpargs);
                        } else {
                            if (m_GetRnkAsyncStructList[remove_num].callback != null) {
                                m_GetRnkAsyncStructList[remove_num].callback.Invoke(ret, new WiiUNexPlugin.WUNP_RANKINGRESULT(), neterrcode ,returncode);
                            }
                        }
                        // Removed after the re-run, so only the newly parked entry, under its new
                        // asyncId, remains when the re-run parked one.
                        m_GetRnkAsyncStructList.Remove(m_GetRnkAsyncStructList[remove_num]);
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetRnkAsyncStructList Remove Count:{0}", m_GetRnkAsyncStructList.Count));
                    }
                }
                break;
            // Upload, delete and common-data entries are re-run as parked, since they carry no
            // principal ID to fill.
            case (int)NEXASYNCNO.RANKING_UPLOAD:
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: For Upload Score:{0}",m_UploadRnkAsyncStructList.Count));
                for (int remove_num = m_UploadRnkAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                    if (m_UploadRnkAsyncStructList[remove_num].asyncId == async_id) {
                        if (ret) {
                            UploadAsync(m_UploadRnkAsyncStructList[remove_num]);
                        } else {
                            if (m_UploadRnkAsyncStructList[remove_num].callback != null) {
                                m_UploadRnkAsyncStructList[remove_num].callback.Invoke(ret, neterrcode ,returncode);
                            }
                        }
                        m_UploadRnkAsyncStructList.Remove(m_UploadRnkAsyncStructList[remove_num]);
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_UploadRnkAsyncStructList Remove Count:{0}", m_UploadRnkAsyncStructList.Count));
                    }
                }
                break;
            case (int)NEXASYNCNO.RANKING_DELETE:
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: For Delete Score:{0}",m_DeleteRnkAsyncStructList.Count));
                for (int remove_num = m_DeleteRnkAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                    if (m_DeleteRnkAsyncStructList[remove_num].asyncId == async_id) {
                        if (ret) {
                            DeleteAsync(m_DeleteRnkAsyncStructList[remove_num]);
                        } else {
                            if (m_DeleteRnkAsyncStructList[remove_num].callback != null) {
                                m_DeleteRnkAsyncStructList[remove_num].callback.Invoke(ret, neterrcode ,returncode);
                            }
                        }
                        m_DeleteRnkAsyncStructList.Remove(m_DeleteRnkAsyncStructList[remove_num]);
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_DeleteRnkAsyncStructList Remove Count:{0}", m_DeleteRnkAsyncStructList.Count));
                    }
                }
                break;
            case (int)NEXASYNCNO.RANKING_UPLOAD_COMMON:
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: For Upload Common:{0}",m_UploadCommonAsyncStructList.Count));
                for (int remove_num = m_UploadCommonAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                    if (m_UploadCommonAsyncStructList[remove_num].asyncId == async_id) {
                        if (ret) {
                            UploadCommonAsync(m_UploadCommonAsyncStructList[remove_num]);
                        } else {
                            if (m_UploadCommonAsyncStructList[remove_num].callback != null) {
                                m_UploadCommonAsyncStructList[remove_num].callback.Invoke(ret, neterrcode ,returncode);
                            }
                        }
                        m_UploadCommonAsyncStructList.Remove(m_UploadCommonAsyncStructList[remove_num]);
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_UploadCommonAsyncStructList Remove Count:{0}", m_UploadCommonAsyncStructList.Count));
                    }
                }
                break;
            case (int)NEXASYNCNO.RANKING_GET_COMMON:
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: For Get Common:{0}",m_GetCommonAsyncStructList.Count));
                for (int remove_num = m_GetCommonAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                    if (m_GetCommonAsyncStructList[remove_num].asyncId == async_id) {
                        if (ret) {
                            GetCommonAsync(m_GetCommonAsyncStructList[remove_num]);
                        } else {
                            if (m_GetCommonAsyncStructList[remove_num].callback != null) {
                                m_GetCommonAsyncStructList[remove_num].callback.Invoke(ret, new WiiUNexPlugin.WUNP_RANKINGCOMMON(), neterrcode ,returncode);
                            }
                        }
                        m_GetCommonAsyncStructList.Remove(m_GetCommonAsyncStructList[remove_num]);
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetCommonAsyncStructList Remove Count:{0}", m_GetCommonAsyncStructList.Count));
                    }
                }
                break;
            case (int)NEXASYNCNO.RANKING_DELETE_COMMON:
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: For Delete Common:{0}",m_DeleteCommonAsyncStructList.Count));
                for (int remove_num = m_DeleteCommonAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                    if (m_DeleteCommonAsyncStructList[remove_num].asyncId == async_id) {
                        if (ret) {
                            DeleteCommonAsync(m_DeleteCommonAsyncStructList[remove_num]);
                        } else {
                            if (m_DeleteCommonAsyncStructList[remove_num].callback != null) {
                                m_DeleteCommonAsyncStructList[remove_num].callback.Invoke(ret, neterrcode ,returncode);
                            }
                        }
                        m_DeleteCommonAsyncStructList.Remove(m_DeleteCommonAsyncStructList[remove_num]);
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_DeleteCommonAsyncStructList Remove Count:{0}", m_DeleteCommonAsyncStructList.Count));
                    }
                }
                break;
            // Stats requests park only for login, so this is their only re-run path before Update.
            case (int)NEXASYNCNO.RANKING_GET_STATS:
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: For Get Stats:{0}",m_GetStatsAsyncStructList.Count));
                for (int remove_num = m_GetStatsAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                    if (m_GetStatsAsyncStructList[remove_num].asyncId == async_id) {
                        if (ret) {
                            GetStatsAsync(m_GetStatsAsyncStructList[remove_num]);
                        } else {
                            if (m_GetStatsAsyncStructList[remove_num].callback != null) {
                                m_GetStatsAsyncStructList[remove_num].callback.Invoke(ret, new WiiUNexPlugin.WUNP_RANKINGSTATS(), neterrcode ,returncode);
                            }
                        }
                        m_GetStatsAsyncStructList.Remove(m_GetStatsAsyncStructList[remove_num]);
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetStatsAsyncStructList Remove Count:{0}", m_GetStatsAsyncStructList.Count));
                    }
                }
                break;
            default:break;
        }
    }
    //UID取得Async終了コールバック
    //正常に取得できた場合にUIDと値が入って呼ばれてくる
    private void MyGetUidCallBack(bool ret, int async_num, ulong uid, uint neterrcode, int returncode, uint async_id)
    {
        // Completion handler for GetUniqueIDAsync. On success it stores uid in a copy of the
        // parked argument and clears uniqueIdUseCurrentLogin, so the re-run of the Async method
        // skips the lookup and issues the plugin request; on failure the callback gets ret false.
        // The matched entry is removed afterwards, as in MyLoginCallBack.
        m_NetErrCode = neterrcode;
        m_ReturnCode = returncode;
        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: Ranking:: GetUniqueID Async End"));
        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: ret             :")+ret.ToString ());
        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: Async Num       :")+async_num.ToString ());
        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: UID             : {0}",uid));
        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: NetworkErrorCode:{0}",neterrcode));
        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: ReturnCode      :0x{0:x}",returncode));
        switch (async_num) {
            case (int)NEXASYNCNO.RANKING_GETRANK:
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: For GetRanking:{0}",m_GetRnkAsyncStructList.Count));
                for (int remove_num = m_GetRnkAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                    if (m_GetRnkAsyncStructList[remove_num].asyncId == async_id) {
                        if (ret) {
                            // Working on a copy: the struct in the list keeps its old asyncId and
                            // is the one removed below.
                            GETRANK_ARG tmpargs = m_GetRnkAsyncStructList[remove_num];
                            tmpargs.uniqueIdUseCurrentLogin = false;
                            tmpargs.uniqueId = uid;
                            GetRankAsync(tmpargs);
                        } else {
                            if (m_GetRnkAsyncStructList[remove_num].callback != null) {
                                m_GetRnkAsyncStructList[remove_num].callback.Invoke(ret, new WiiUNexPlugin.WUNP_RANKINGRESULT(), neterrcode ,returncode);
                            }
                        }
                        m_GetRnkAsyncStructList.Remove(m_GetRnkAsyncStructList[remove_num]);
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetRnkAsyncStructList Remove Count:{0}", m_GetRnkAsyncStructList.Count));
                    }
                }
                break;
            // Same re-run pattern for uploads: uid goes into the copy and the flag is cleared
            // before UploadAsync is called again.
            case (int)NEXASYNCNO.RANKING_UPLOAD:
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: For Upload Score:{0}",m_UploadRnkAsyncStructList.Count));
                for (int remove_num = m_UploadRnkAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                    if (m_UploadRnkAsyncStructList[remove_num].asyncId == async_id) {
                        if (ret) {
                            UPLOADRANK_ARG tmpargs = m_UploadRnkAsyncStructList[remove_num];
                            tmpargs.uniqueIdUseCurrentLogin = false;
                            tmpargs.uniqueId = uid;
                            UploadAsync(tmpargs);
                        } else {
                            if (m_UploadRnkAsyncStructList[remove_num].callback != null) {
                                m_UploadRnkAsyncStructList[remove_num].callback.Invoke(ret, neterrcode ,returncode);
                            }
                        }
                        m_UploadRnkAsyncStructList.Remove(m_UploadRnkAsyncStructList[remove_num]);
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_UploadRnkAsyncStructList Remove Count:{0}", m_UploadRnkAsyncStructList.Count));
                    }
                }
                break;
            case (int)NEXASYNCNO.RANKING_DELETE:
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: For Delete Score:{0}",m_DeleteRnkAsyncStructList.Count));
                for (int remove_num = m_DeleteRnkAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                    if (m_DeleteRnkAsyncStructList[remove_num].asyncId == async_id) {
                        if (ret) {
                            DELETERANK_ARG tmpargs = m_DeleteRnkAsyncStructList[remove_num];
                            tmpargs.uniqueIdUseCurrentLogin = false;
                            tmpargs.uniqueId = uid;
                            DeleteAsync(tmpargs);
                        } else {
                            if (m_DeleteRnkAsyncStructList[remove_num].callback != null) {
                                m_DeleteRnkAsyncStructList[remove_num].callback.Invoke(ret, neterrcode ,returncode);
                            }
                        }
                        m_DeleteRnkAsyncStructList.Remove(m_DeleteRnkAsyncStructList[remove_num]);
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_DeleteRnkAsyncStructList Remove Count:{0}", m_DeleteRnkAsyncStructList.Count));
                    }
                }
                break;
            case (int)NEXASYNCNO.RANKING_UPLOAD_COMMON:
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: For Upload Common:{0}",m_UploadCommonAsyncStructList.Count));
                for (int remove_num = m_UploadCommonAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                    if (m_UploadCommonAsyncStructList[remove_num].asyncId == async_id) {
                        if (ret) {
                            UPLOADCOMMON_ARG tmpargs = m_UploadCommonAsyncStructList[remove_num];
                            tmpargs.uniqueIdUseCurrentLogin = false;
                            tmpargs.uniqueId = uid;
                            UploadCommonAsync(tmpargs);
                        } else {
                            if (m_UploadCommonAsyncStructList[remove_num].callback != null) {
                                m_UploadCommonAsyncStructList[remove_num].callback.Invoke(ret, neterrcode ,returncode);
                            }
                        }
                        m_UploadCommonAsyncStructList.Remove(m_UploadCommonAsyncStructList[remove_num]);
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_UploadCommonAsyncStructList Remove Count:{0}", m_UploadCommonAsyncStructList.Count));
                    }
                }
                break;
            // For common-data fetches a failure passes an empty WUNP_RANKINGCOMMON, matching the
            // GetCommonCB signature.
            case (int)NEXASYNCNO.RANKING_GET_COMMON:
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: For Get Common:{0}",m_GetCommonAsyncStructList.Count));
                for (int remove_num = m_GetCommonAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                    if (m_GetCommonAsyncStructList[remove_num].asyncId == async_id) {
                        if (ret) {
                            GETCOMMON_ARG tmpargs = m_GetCommonAsyncStructList[remove_num];
                            tmpargs.uniqueIdUseCurrentLogin = false;
                            tmpargs.uniqueId = uid;
                            GetCommonAsync(tmpargs);
                        } else {
                            if (m_GetCommonAsyncStructList[remove_num].callback != null) {
                                m_GetCommonAsyncStructList[remove_num].callback.Invoke(ret, new WiiUNexPlugin.WUNP_RANKINGCOMMON(), neterrcode ,returncode);
                            }
                        }
                        m_GetCommonAsyncStructList.Remove(m_GetCommonAsyncStructList[remove_num]);
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_GetCommonAsyncStructList Remove Count:{0}", m_GetCommonAsyncStructList.Count));
                    }
                }
                break;
            case (int)NEXASYNCNO.RANKING_DELETE_COMMON:
                WUNC_Core.WUNC_LOG(String.Format ("WUNA:: For Delete Common:{0}",m_DeleteCommonAsyncStructList.Count));
                for (int remove_num = m_DeleteCommonAsyncStructList.Count-1 ; remove_num >= 0 ; --remove_num) {
                    if (m_DeleteCommonAsyncStructList[remove_num].asyncId == async_id) {
                        if (ret) {
                            DELETECOMMON_ARG tmpargs = m_DeleteCommonAsyncStructList[remove_num];
                            tmpargs.uniqueIdUseCurrentLogin = false;
                            tmpargs.uniqueId = uid;
                            DeleteCommonAsync(tmpargs);
                        } else {
                            if (m_DeleteCommonAsyncStructList[remove_num].callback != null) {
                                m_DeleteCommonAsyncStructList[remove_num].callback.Invoke(ret, neterrcode ,returncode);
                            }
                        }
                        m_DeleteCommonAsyncStructList.Remove(m_DeleteCommonAsyncStructList[remove_num]);
                        WUNC_Core.WUNC_LOG(String.Format ("WUNA:: m_DeleteCommonAsyncStructList Remove Count:{0}", m_DeleteCommonAsyncStructList.Count));
                    }
                }
                break;
            default:break;
        }
    }
    /*
     * ランキング情報を取得し、GUIへ表示する
     * @param[in]	getArg	GetRank用パラメータ構造体
     */
    public void RankingGUI(GETRANK_ARG getArg) {
        // Fetch-then-draw entry point for every GUI pass. In NONE it wraps the caller's callback,
        // moves to NOW and starts GetRankAsync. While NOW nothing is drawn. Once the state is
        // SUCCESS or ERROR it draws m_RnkResult or the error board on every later pass until
        // ResetGUI. It calls GUILayout, so it has to run during a GUI pass.
        if (m_GetResult == GETRNK_PROGRESS.NONE) {
            m_GetResult = GETRNK_PROGRESS.NOW;
            // Captured before the field is replaced so the lambda can still forward to it; null is
            // tolerated.
            RankingGetCB userCallback = getArg.callback;
            // Update already sets SUCCESS or ERROR before invoking callbacks, so the wrapper
            // matters for failures reported elsewhere: setup failures inside GetRankAsync and
            // failed login or unique-ID completions, which would otherwise leave the state at NOW.
            getArg.callback = (bool ret, WiiUNexPlugin.WUNP_RANKINGRESULT result, uint neterrcode, int returncode) => {
                if (!ret) {
                    m_GetResult = GETRNK_PROGRESS.ERROR;
                }
                if (userCallback != null) {
                    userCallback.Invoke(ret, result, neterrcode, returncode);
                }
            };
            GetRankAsync(getArg);
        } else if (m_GetResult == GETRNK_PROGRESS.NOW) {
        } else if (m_GetResult == GETRNK_PROGRESS.ERROR) {
            InrRankingGUIError(m_RnkResult);
        } else if (m_GetResult == GETRNK_PROGRESS.SUCCESS) {
            InrRankingGUI(m_RnkResult);
        }
    }
    // ランキング情報を表示するGUIを表示する
    // @param[in]	rnkResult	ランキング情報
    public void RankingGUI(WiiUNexPlugin.WUNP_RANKINGRESULT rnkResult) 
    {
        // Draws a result the caller already holds, without touching m_GetResult or starting a
        // fetch.
        InrRankingGUI(rnkResult);
    }
    /// <summary>
    /// Draws the board with GUILayout: a title box covering the whole board, then below it either a
    /// scrolling table of the visible columns in m_ColomunList order or a "None Ranking Result"
    /// box. Size comes from pixels or a screen percentage, position from alignment or
    /// m_RnkBoardPosition.
    /// </summary>
    private void InrRankingGUI(WiiUNexPlugin.WUNP_RANKINGRESULT rnkResult) {
        if (m_GuiSkin != null) {
            GUI.skin = m_GuiSkin;
        }

        Rect area = new Rect (0,0,0,0);

        float pos_h = 0;
        float pos_v = 0;
        float size_x = 0;
        float size_y = 0;
        if (m_GuiSizeType == GUISIZE_TYPE.PIXEL) {
            size_x = m_RnkBoardSize.x;
            size_y = m_RnkBoardSize.y;
        } else if (m_GuiSizeType == GUISIZE_TYPE.PERCENTAGE) {
            // Example: Screen.width 1280 and m_RnkBoardPercentage.x 50 give size_x 640; the height
            // is derived from Screen.height the same way.
            size_x = 0        + (Screen.width  * (m_RnkBoardPercentage.x/100));
            size_y = Screen.height * (m_RnkBoardPercentage.y/100);
        }
        if (m_GuiPosType == GUIPOSITION_TYPE.ALIGN) {
            if (m_GuiPosAlign_v == GUIPOSITION_ALIGN_V.TOP) {
                pos_v = m_GuiPosMargin_v;
            } else if (m_GuiPosAlign_v == GUIPOSITION_ALIGN_V.CENTER) {
                // Screen.height/2 is integer division before the float subtraction. Example:
                // height 720, size_y 440, margin 0 gives 360 - 220 = 140.
                pos_v = Screen.height/2 - (size_y/2);
                pos_v += m_GuiPosMargin_v;
            } else if (m_GuiPosAlign_v == GUIPOSITION_ALIGN_V.BOTTOM) {
                // The board's bottom edge sits m_GuiPosMargin_v above the screen bottom. Example:
                // height 720, size_y 440, margin 10 gives 280 - 10 = 270.
                pos_v = Screen.height - (size_y);
                pos_v -= m_GuiPosMargin_v;
            }
            if (m_GuiPosAlign_h == GUIPOSITION_ALIGN_H.LEFT) {
                pos_h = m_GuiPosMargin_h;
            } else if (m_GuiPosAlign_h == GUIPOSITION_ALIGN_H.CENTER) {
                // Example: width 1280, size_x 480, margin 0 gives 640 - 240 = 400.
                pos_h = Screen.width/2 - (size_x/2);
                pos_h += m_GuiPosMargin_h;
            } else if (m_GuiPosAlign_h == GUIPOSITION_ALIGN_H.RIGHT) {
                pos_h = Screen.width - (size_x);
                pos_h -= m_GuiPosMargin_h;
            }
        }else {
            pos_h = m_RnkBoardPosition.x;
            pos_v = m_RnkBoardPosition.y;
        }
        // The title rect covers the full board, and the content rect starts m_TitleHight lower and
        // is that much shorter, so the table is drawn over the lower part of the title box.
        // Example: pos_v 140, size_y 440, title 24 put the content at y 164 with height 416.
        Rect windowTitleArea = new Rect (pos_h, pos_v, size_x, size_y);
        area = new Rect (pos_h, pos_v+m_TitleHight, size_x, size_y - m_TitleHight);

        GUILayout.BeginArea(windowTitleArea);
        if (m_CommonGui) {
            GUILayout.Box(m_ScoreboardTitle+" : "+m_CommonLabel, GUILayout.Width(size_x), GUILayout.Height(size_y));
        } else {
            GUILayout.Box(m_ScoreboardTitle, GUILayout.Width(size_x), GUILayout.Height(size_y));
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(area);
        // Emptiness is judged from rankDataCount, while the rows below come from rankData.Length.
        if (rnkResult.rankDataCount > 0) {
            // The returned offset is stored back so scrolling persists between passes.
            m_ScrollBarPosition = GUILayout.BeginScrollView(m_ScrollBarPosition, GUILayout.Width(size_x), GUILayout.Height(size_y - m_TitleHight));
            GUILayout.BeginHorizontal("box");
            // Columns are drawn left to right in m_ColomunList order; a column whose GUIINDEX bit
            // is clear in m_GuiIndex is skipped and leaves no gap.
            for (int num_column = 0 ; num_column < m_ColomunList.Count ; ++num_column) {
                switch (m_ColomunList[num_column].indexType) {
                    case GUIINDEX_NUM.ORDER:
                    // Each column is a fixed-width vertical box: the header label first, then one
                    // label per row in rankData order.
                    if ((m_GuiIndex & GUIINDEX.ORDER) > 0) {
                        GUILayout.BeginVertical("box", GUILayout.Width(m_ColumnOrder));
                        GUILayout.Label(m_ColumnOrderTitle);
                        for (int num_row = 0 ; num_row < rnkResult.rankData.Length; ++num_row) {
                            GUILayout.Label(rnkResult.rankData[num_row].order.ToString());
                        }
                        GUILayout.EndVertical();
                    }
                    break;
                    case GUIINDEX_NUM.PID:
                        if ((m_GuiIndex & GUIINDEX.PID) > 0) {
                            GUILayout.BeginVertical("box", GUILayout.Width(m_ColumnPid));
                            GUILayout.Label(m_ColumnPidTitle);
                            for (int num_row = 0 ; num_row < rnkResult.rankData.Length; ++num_row) {
                                GUILayout.Label(rnkResult.rankData[num_row].principalId.ToString());
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.UID:
                        if ((m_GuiIndex & GUIINDEX.UID) > 0) {
                            GUILayout.BeginVertical("box", GUILayout.Width(m_ColumnUid));
                            GUILayout.Label(m_ColumnUidTitle);
                            for (int num_row = 0 ; num_row < rnkResult.rankData.Length; ++num_row) {
                                GUILayout.Label(rnkResult.rankData[num_row].nexUniqueId.ToString());
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.CATEGORY:
                        if ((m_GuiIndex & GUIINDEX.CATEGORY) > 0) {
                            GUILayout.BeginVertical("box", GUILayout.Width(m_ColumnCategory));
                            GUILayout.Label(m_ColumnCategoryTitle);
                            for (int num_row = 0 ; num_row < rnkResult.rankData.Length; ++num_row) {
                                GUILayout.Label(rnkResult.rankData[num_row].category.ToString());
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.SCORE:
                        if ((m_GuiIndex & GUIINDEX.SCORE) > 0) {
                            GUILayout.BeginVertical("box", GUILayout.Width(m_ColumnScore));
                            GUILayout.Label(m_ColumnScoreTitle);
                            for (int num_row = 0 ; num_row < rnkResult.rankData.Length; ++num_row) {
                                GUILayout.Label(rnkResult.rankData[num_row].score.ToString());
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.GROUP0:
                        if ((m_GuiIndex & GUIINDEX.GROUP0) > 0) {
                            GUILayout.BeginVertical("box", GUILayout.Width(m_ColumnGroup0));
                            GUILayout.Label(m_ColumnGroup0Title);
                            for (int num_row = 0 ; num_row < rnkResult.rankData.Length; ++num_row) {
                                GUILayout.Label(rnkResult.rankData[num_row].group0.ToString());
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.GROUP1:
                        if ((m_GuiIndex & GUIINDEX.GROUP1) > 0) {
                            GUILayout.BeginVertical("box", GUILayout.Width(m_ColumnGroup1));
                            GUILayout.Label(m_ColumnGroup1Title);
                            for (int num_row = 0 ; num_row < rnkResult.rankData.Length; ++num_row) {
                                GUILayout.Label(rnkResult.rankData[num_row].group1.ToString());
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.PARAM:
                        if ((m_GuiIndex & GUIINDEX.PARAM) > 0) {
                            GUILayout.BeginVertical("box", GUILayout.Width(m_ColumnParam));
                            GUILayout.Label(m_ColumnParamTitle);
                            for (int num_row = 0 ; num_row < rnkResult.rankData.Length; ++num_row) {
                                GUILayout.Label(rnkResult.rankData[num_row].param.ToString());
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    case GUIINDEX_NUM.COMMON:
                        if ((m_GuiIndex & GUIINDEX.COMMON) > 0) {
                            GUILayout.BeginVertical("box", GUILayout.Width(m_ColumnCommon));
                            GUILayout.Label(m_ColumnCommonTitle);
                            for (int num_row = 0 ; num_row < rnkResult.rankData.Length; ++num_row) {
                                String commonWord = "";
                                // Null data shows as an empty cell; otherwise the bytes are
                                // decoded as UTF-16.
                                if (rnkResult.rankData[num_row].commonData.data != null) {
                                    commonWord = Encoding.Unicode.GetString(rnkResult.rankData[num_row].commonData.data);
                                }
                                GUILayout.Label(commonWord);
                            }
                            GUILayout.EndVertical();
                        }
                        break;
                    default:break;
                }
            }
            // The End calls close the Begin calls in reverse order; GUILayout needs them balanced
            // within one pass.
            GUILayout.EndHorizontal();
            GUILayout.EndScrollView();
        } else {
            GUILayout.BeginVertical("box");
            GUILayout.Label("None Ranking Result");
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();
    }
    // ランキング情報取得エラー時にGUIを表示する
    // @param[in]	rnkResult	ランキング情報
    private void InrRankingGUIError(WiiUNexPlugin.WUNP_RANKINGRESULT rnkResult) 
    {
        // Error board: the same title box as InrRankingGUI, then an "Error Get Ranking" label.
        // Position and size come straight from m_RnkBoardPosition and m_RnkBoardSize, so the ALIGN
        // and PERCENTAGE settings do not apply here.
        if (m_GuiSkin != null) {
            GUI.skin = m_GuiSkin;
        }

        Rect windowTitleArea = new Rect (m_RnkBoardPosition.x, m_RnkBoardPosition.y, m_RnkBoardSize.x, m_RnkBoardSize.y);
        Rect area = new Rect (m_RnkBoardPosition.x, m_RnkBoardPosition.y+m_TitleHight, m_RnkBoardSize.x, m_RnkBoardSize.y - m_TitleHight);

        GUILayout.BeginArea(windowTitleArea);
        if (m_CommonGui) {
            GUILayout.Box(m_ScoreboardTitle+" : "+m_CommonLabel, GUILayout.Width(m_RnkBoardSize.x), GUILayout.Height(m_RnkBoardSize.y));
        } else {
            GUILayout.Box(m_ScoreboardTitle, GUILayout.Width(m_RnkBoardSize.x), GUILayout.Height(m_RnkBoardSize.y));
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(area);
        GUILayout.BeginVertical("box");
        GUILayout.Label("Error Get Ranking");
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
    /*
     * 入力UI（GetRank用）からパラメータを作成する
     * @param[out]	pRnkOrder	生成するパラメータ
     */
    public void GetOrderParam(ref WiiUNexPlugin.WUNP_RANKINGORDER pRnkOrder)
    {
        // Builds a ranking request from the m_Get fields. Strings are parsed as uint with 0 on
        // failure, so "12" gives 12 while "", "-1" or "abc" give 0; enum and int fields are cast
        // to the plugin's field widths, and score is always sent as 0.
        pRnkOrder.mode = (uint)m_GetMode;
        uint tmpCategory = 0;
        if (!UInt32.TryParse(m_GetCategory, out tmpCategory)) {
            tmpCategory = 0;
        }
        pRnkOrder.category = tmpCategory;
        pRnkOrder.score = 0;
        pRnkOrder.flags = (uint)m_GetFlag;
        pRnkOrder.orderCalc = (byte)m_GetOrdercalc;
        // INDEX_NONE is 0xFF and becomes byte 255; m_GetGroupnum and m_GetLength keep only their
        // low 8 bits, so a length of 300 would be sent as 44.
        pRnkOrder.groupIndex = (byte)m_GetGroupindex;
        pRnkOrder.groupNum = (byte)m_GetGroupnum;
        pRnkOrder.timeScope = (byte)m_GetTimescope;

        uint tmpOffset = 0;
        if (!UInt32.TryParse(m_GetOffset, out tmpOffset)) {
            tmpOffset = 0;
        }
        pRnkOrder.offset = tmpOffset;
        pRnkOrder.length = (byte)m_GetLength;
    }
    /*
     * 入力UI（GetRank用）からパラメータを作成する
     */
    public uint GetInspectorPID()
    {
        // Parses m_StrGetRankPid as a uint, caches it in m_GetRankPid and returns it; a null,
        // empty or non-numeric string yields 0.
        uint tmpPID = 0;
        if (!UInt32.TryParse(m_StrGetRankPid, out tmpPID)) {
            tmpPID = 0;
        }
        m_GetRankPid = tmpPID;
        return m_GetRankPid;
    }
    /*
     * 入力UI（UploadRank用）からパラメータを作成する
     * @param[out]	pRnkScore	生成するパラメータ
     */
    public void GetScoreParam(ref WiiUNexPlugin.WUNP_RANKINGSCORE pRnkScore)
    {
        // Fills an upload score from the m_Up fields: category is parsed as uint and param as
        // ulong, each falling back to 0. score is reset to 0, so a nonzero score has to be set on
        // pRnkScore after this call.
        uint tmpCategory = 0;
        if (!UInt32.TryParse(m_UpCategory, out tmpCategory)) {
            tmpCategory = 0;
        }
        pRnkScore.category = tmpCategory;
        pRnkScore.score = 0;
        pRnkScore.orderBy = (byte)m_UpOrderby;
        pRnkScore.updateMode = (byte)m_UpMode;
        // Group values are cast to byte, keeping only the low 8 bits: 257 becomes 1.
        pRnkScore.group0 = (byte)m_UpGroup0;
        pRnkScore.group1 = (byte)m_UpGroup1;
        ulong tmpParam = 0;
        if (!UInt64.TryParse(m_UpParam, out tmpParam)) {
            tmpParam = 0;
        }
        pRnkScore.param = tmpParam;
    }
    /*
     * 拡張データヘ代入する文字をチェックし
     * 送信用のデータへ代入するを代入する
     */
    public void ResetCommonParam()
    {
        // Rebuilds m_CommonData from m_CommonText, replacing whatever Update stored there from the
        // last GetCommonAsync completion.
        GetCommonParam(ref m_CommonData);
    }
    /*
     * 入力UI（UploadCommon用）からパラメータを作成する
     * @param[out]	pCommon	生成するパラメータ
     */
    public void GetCommonParam(ref WiiUNexPlugin.WUNP_RANKINGCOMMON pCommon)
    {
        // Encoding.Unicode writes two bytes per UTF-16 code unit, so size is Length*2: "abc" gives
        // 6. The byte cast wraps past 127 characters, so 128 characters give size 0 while data
        // holds 256 bytes.
        pCommon.data = Encoding.Unicode.GetBytes(m_CommonText);
        pCommon.size = (byte)(m_CommonText.Length*2);
    }
    /*
     * GUIの表示をリセットする
     */
    public void ResetGUI()
    {
        // Back at NONE, the next RankingGUI(GETRANK_ARG) call starts a new fetch; m_RnkResult
        // keeps the old result until that fetch completes.
        m_GetResult = GETRNK_PROGRESS.NONE;
    }
    /*
     * ラインガイダンス対策処理
     * 5分当たりのアクセス回数を算出し、過剰な接続かを通知する
     * @param	type	API種別（ランキングかそれ以外か）
     * @return	過剰な接続かどうか
     */
    private Boolean GuidelineSafeRanking(int type) {
        // Records one access of the given type at the current realtimeSinceStartup at the front of
        // the shared s_SafeGuidelineRankingList. It trims entries more than 300 seconds older than
        // that newest one and returns true when more than 15 entries of the type remain. Every
        // call in this file passes 1 and ignores the result.
        bool isTooClosed = false;
        GUIDELINE_ACCESS_FREQUENCY tmpAF = new GUIDELINE_ACCESS_FREQUENCY();
        tmpAF.type = type;
        tmpAF.time = Time.realtimeSinceStartup;
        // Inserting at index 0 keeps the list newest first, which the trim loop depends on.
        s_SafeGuidelineRankingList.Insert(0,tmpAF);

        //5分より古いデータは削除する
        for(int num_axf = 0 ; num_axf < s_SafeGuidelineRankingList.Count ; ++num_axf) {
            // The first entry more than five minutes older than the newest, and all entries after
            // it, are dropped in one RemoveRange, because every later entry is older still.
            // Example: times 400, 350, 90, 20: index 2 is 310 seconds older, so 90 and 20 go.
            if (s_SafeGuidelineRankingList[0].time - s_SafeGuidelineRankingList[num_axf].time > 5*60) {
                s_SafeGuidelineRankingList.RemoveRange(num_axf, s_SafeGuidelineRankingList.Count - num_axf);
                break;
            }
        }
        int counter = 0;
        // Only entries of the same type are counted, so other types can share the list without
        // affecting this count.
        for (int num_axf = 0 ; num_axf < s_SafeGuidelineRankingList.Count ; ++num_axf) {
            if (s_SafeGuidelineRankingList[num_axf].type == type) {
                ++counter;
            }
        }
        // Sixteen or more recorded accesses in the window trip the limit; fifteen do not. The log
        // line is written only for type 1.
        if (counter > 15) {
            isTooClosed = true;
            if (type == 1) {
                WUNC_Core.WUNC_LOG(String.Format ("The ranking server was accessed more than 15 times during a five minute span."));
            }
        }
        return isTooClosed;
    }
}
