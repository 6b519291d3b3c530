/*
 * Wraps the WiiUNexPlugin matchmaking calls behind argument structs and result callbacks, and
 * draws two IMGUI debug panels. Each operation first initializes NEX and logs in if needed. The
 * blocking variants then call the plugin and answer the callback at once, while the Async variants
 * park their argument in a per-operation pending list keyed by asyncid. Update drains the base
 * class's async result and notification lists each frame, matches results to pending entries,
 * decodes native pointers and fires callbacks. Creates, automatic matches and joins record
 * gathering ids with 32-byte session keys in m_SessionInfoList; leaves, deletes and notification
 * type 12 prune it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Inherits from WUNC_Core the members this class uses without declaring them: NexInit, Login,
/// LoginAsync, GetNetErrCode, GetReturnCode, m_NetErrCode, m_ReturnCode, WUNC_LOG, and the shared
/// lists s_AsyncResultList, s_NotificationList and s_SafeGuidelineMatchMakeList.
/// </summary>
public class WUNA_MatchMake : WUNC_Core {

	/// <summary>
	/// Game Mode Key.
	/// <para>ゲームモードキー</para>
	/// </summary>
	public string m_GameMode = "0";
	/// <summary>
	/// Attribute Use Flag. Index [0 - 5]
	/// <para>属性値のレビュー時利用可否フラグ</para>
	/// </summary>
	public List<bool> m_AttrUse = new List<bool>();
	/// <summary>
	/// Attribute Value as strings. Index [0 - 5]
	/// <para>属性値文字列</para>
	/// </summary>
	public List<string> m_AttrBute = new List<string>();
	
	/// <summary>
	/// GetSessionParam casts this to uint and writes it to WUNP_MATCHMAKESESSION.policyArg.
	/// LobbyInfoDebugGUI maps the two numbers back to names and shows an empty Policy label for any
	/// other value.
	/// </summary>
	public enum FRIEND_POLICY {
		CLOSE_ON_OWNER_MIGRATION = 0,
		WITHOUT_CLOSE = 1,
	}
	
	/// <summary>
	/// fold MatchMake Lobby Create Setting Parameter
	/// <para>マッチメイク時の自身の設定を折りたたむか?</para>
	/// </summary>
	public bool m_FoldMatchParam = false;
	/// <summary>
	/// Number of uses of Attribute value.
	/// <para>使用する属性値の数</para>
	/// </summary>
	public byte m_AttrCnt = 0;
	/// <summary>
	/// Use Friend Policy or not.
	/// <para>フレンド系のオープンポリシーを使用するか</para>
	/// </summary>
	public bool m_UsePolicyArg = false;
	/// <summary>
	/// Friend policy only available with Friends or Game Friends.
	/// <para>フレンド系のオープンポリシー</para>
	/// </summary>
	public FRIEND_POLICY	m_PolicyArg = FRIEND_POLICY.CLOSE_ON_OWNER_MIGRATION;
	/// <summary>
	/// Processing to record the user specified header enable/disable
	/// <para>ユーザ指定ヘッダの記録処理の利用実施</para>
	/// </summary>
	public bool m_UseAppBuf = false;
	/// <summary>
	/// Use the gathering description or not.
	/// <para>ギャザリングの説明文の利用有無</para>
	/// </summary>
	public bool m_UseDescription;
	
	/// <summary>
	/// These are options chosen in the inspector. GetSessionParam does not send these bit values as
	/// they are: it maps MIGRATE_OWNER to 16, NO_RERSISTENT_PARTICIPATION to 64 and
	/// ALLOW_NO_PARTICIPATION to 128 before writing the plugin flag word.
	/// </summary>
	[Flags]
	public enum GATHERING_FLAG {
		MIGRATE_OWNER = 1,
		NO_RERSISTENT_PARTICIPATION  = 2,
		ALLOW_NO_PARTICIPATION = 4,
	};
	/// <summary>
	/// All three options together, numeric value 7.
	/// </summary>
	public const GATHERING_FLAG GATHERING_FLAG_ALL = (GATHERING_FLAG.MIGRATE_OWNER | GATHERING_FLAG.NO_RERSISTENT_PARTICIPATION | GATHERING_FLAG.ALLOW_NO_PARTICIPATION);
	/// <summary>
	/// Options for a gathering created from the inspector fields; GetSessionParam is the only
	/// reader here.
	/// </summary>
	public GATHERING_FLAG m_GatheringFlag;
	
	/// <summary>
	/// GetSessionParam and GetCriteriaParam cast these numbers to uint and write them to
	/// systemType. Values 3 and 4 have no member. LobbyInfoDebugGUI hides the row for INVALID and
	/// prints an empty name for any unlisted number.
	/// </summary>
	public enum MATCHMAKE_SYSTEM_TYPE {
		INVALID = 0,
		ANYBODY = 1,
		FRIEND = 2,
		PERSISTENT_GATHERING = 5,
		OLV_COMMUNITY = 6
	};
	/// <summary>
	/// System type that can participate in the gathering
	/// <para>ギャザリングに参加可能なシステムタイプ</para>
	/// </summary>
	public MATCHMAKE_SYSTEM_TYPE m_SystemType = MATCHMAKE_SYSTEM_TYPE.ANYBODY;
	/// <summary>
	/// User-specific header modifier
	/// <para>ユーザ指定のヘッダー修飾子</para>
	/// </summary>
	public string m_AppBuf = "";
	/// <summary>
	/// can participants enter or not?
	/// <para>ギャザリングに参加可能か? true:参加可能</para>
	/// </summary>
	public bool m_OpenParticipation = true;
	/// <summary>
	/// Gathering has a description? user-specified text
	/// <para>ギャザリングの説明文の有無?ユーザ指定のテキスト</para>
	/// </summary>
	public string m_Description = "";
	/// <summary>
	/// Lower bound of the number of participants in Gathering
	/// <para>ギャザリングの参加者数下限値</para>
	/// </summary>
	public int m_MinParticipants = 1;
	/// <summary>
	/// The upper limit of the number of participants in Gathering
	/// <para>ギャザリングの参加者数上限値</para>
	/// </summary>
	public int m_MaxParticipants = 4;
	
	
	// Search Param
	/// <summary>
	/// Search Game Mode Key.
	/// <para>ゲームモードキー</para>
	/// </summary>
	public string m_SearchGameMode = "0";
	/// <summary>
	/// Criteria for searching the minimum number of participants Normal param.
	/// <para>ギャザリングの参加者数下限値</para>
	/// </summary>
	public int m_SearchMinParticipants = 1;
	/// <summary>
	/// Criteria for searching the minimum number of participants Range param 0.
	/// <para>ギャザリングの参加者数下限値</para>
	/// </summary>
	public int m_SearchMin0Participants = 1;
	/// <summary>
	/// Criteria for searching the minimum number of participants Range param 1.
	/// <para>ギャザリングの参加者数下限値</para>
	/// </summary>
	public int m_SearchMin1Participants = 1;
	/// <summary>
	/// Criteria for searching the maximum number of participants Normal param.
	/// <para>ギャザリングの参加者数上限値</para>
	/// </summary>
	public int m_SearchMaxParticipants = 4;
	/// <summary>
	/// Criteria for searching the maximum number of participants Range param 0.
	/// <para>ギャザリングの参加者数上限値</para>
	/// </summary>
	public int m_SearchMax0Participants = 4;
	/// <summary>
	/// Criteria for searching the maximum number of participants Range param 1.
	/// <para>ギャザリングの参加者数上限値</para>
	/// </summary>
	public int m_SearchMax1Participants = 4;
	/// <summary>
	/// Controls how a participant count or an attribute takes part in a search. NONE writes no
	/// criterion values. NORMAL writes one value into the 0 slot. RANGE writes a pair into the 0
	/// and 1 slots. GetCriteriaParam applies these rules.
	/// </summary>
	public enum SEARCHCRITERIA_TYPE {
		NONE = 0,
		NORMAL,
		RANGE,
	}
	/// <summary>
	/// These choose which of the minimum and maximum participant search fields GetCriteriaParam
	/// copies into the criteria struct.
	/// </summary>
	public SEARCHCRITERIA_TYPE m_MinParticipantsType;
	public SEARCHCRITERIA_TYPE m_MaxParticipantsType;
	/// <summary>
	/// This list is the per-attribute criterion type. Like m_SearchAttribute, m_SearchAttribute0
	/// and m_SearchAttribute1 it has no initializer, so it must be assigned and hold at least
	/// m_SearchAttributeCnt entries before GetCriteriaParam runs with a nonzero count.
	/// </summary>
	public List<SEARCHCRITERIA_TYPE> m_SearchAttributeType;
	/// <summary>
	/// Search property value. Index [0 - 5]
	/// <para>検索属性値 インデックス[0 - 5]</para>
	/// </summary>
	public List<string> m_SearchAttribute;
	/// <summary>
	/// Search Criteria Attribute Value Normal Param. Index [0 - 5]
	/// <para>検索属性値1 インデックス[0 - 5]</para>
	/// </summary>
	public List<string> m_SearchAttribute0;
	/// <summary>
	/// Search Criteria Attribute Value Range Param. Index [0 - 5]
	/// <para>検索属性値2 インデックス[0 - 5]</para>
	/// </summary>
	public List<string> m_SearchAttribute1;
	/// <summary>
	/// Number of Attribute used.
	/// <para>検索属性値の個数</para>
	/// </summary>
	public int m_SearchAttributeCnt = 0;
	/// <summary>
	/// System usage is being used?
	/// <para>システム種別の利用</para>
	/// </summary>
	public bool m_UseSystemType = false;
	/// <summary>
	/// System type that can participate in the gathering
	/// <para>ギャザリングに参加可能なシステムタイプ</para>
	/// </summary>
	public MATCHMAKE_SYSTEM_TYPE m_SearchSystemType;
	/// <summary>
	/// Keep out locks?
	/// <para>ロックを除外</para>
	/// </summary>
	public bool m_ExcludeLock = false;
	/// <summary>
	/// Trying to search only the available rooms?
	/// <para>空いている部屋だけを検索</para>
	/// </summary>
	public bool m_VacantOnly = false;
	/// <summary>
	/// Host is exclude non-joinable principal Id?
	/// <para>ホストは非オープンの Principal Id を除去しますか</para>
	/// </summary>
	public bool m_ExcludeNonHostPrincipalId = false;
	/// <summary>
	/// GetCriteriaParam casts this to uint and writes it to selectionMethod; only the number leaves
	/// this class.
	/// </summary>
	public enum MATCHMAKE_SELECTION_METHOD {
		RANDOM = 0,
		NEAREST_NEIGHBOR = 1,
		BROADEN_RANGE = 2,
		PROGRESS_SCORE = 3,
		BROADEN_RANGE_WITH_PROGRESS_SCORE = 4,
	}
	public MATCHMAKE_SELECTION_METHOD m_SelectionMethod = MATCHMAKE_SELECTION_METHOD.RANDOM;

	/// <summary>
	/// Index from which the search range is specified
	/// <para>検索範囲の指定開始インデックス</para>
	/// </summary>
	public string m_SearchOffset = "0";
	/// <summary>
	/// Number of search acquisition
	/// <para>検索取得数</para>
	/// </summary>
	public string m_SearchSize = "10";
	
	/// <summary>
	/// fold MatchMake Lobby Search Setting Parameter
	/// <para>マッチメイク時の検索条件を折りたたむか?</para>
	/// </summary>
	public bool m_FoldSearchParam = false;
	/// <summary>
	/// use Game Mode or not?
	/// <para>ゲームモードの利用有無?</para>
	/// </summary>
	public bool m_UseGameMode = false;
	
	/// <summary>
	/// Holds the gatherings this client has, with their session keys. Successful create, auto-match
	/// and join calls add entries. An asynchronous join first adds a keyless placeholder tagged
	/// with its request id, and later swaps it for a keyed entry appended at the end. Indexes used
	/// by GetSessionInfo and GetSessionKey(int) therefore shift whenever an entry is removed or a
	/// placeholder is replaced.
	/// </summary>
	private List<SESSION_STRUCT> m_SessionInfoList = new List<SESSION_STRUCT>();
	
	/// <summary>
	/// One held gathering. asyncid is set only on the placeholder that JoinLobbyAsync adds; every
	/// other path leaves it 0. sessionKey is the 32-byte array from the plugin, or null on that
	/// placeholder.
	/// </summary>
	public struct SESSION_STRUCT {
		public UInt32 asyncid;
		public UInt32 gatheringId;
		public byte[] sessionKey;
	}
	
	/// <summary>
	/// Result of AutoMatch and AutoMatchAsync. When initialization or login fails before the plugin
	/// is called, result is a default session and sessionKey a zeroed 32-byte array.
	/// </summary>
	public delegate void AutoMatchCB(bool ret, WiiUNexPlugin.WUNP_MATCHMAKESESSION result, byte[] sessionKey, UInt32 neterrcode, int returncode);
	/// <summary>
	/// Callers need not set asyncid. The Async path fills it, first with the login request id while
	/// login is pending, then with the plugin's request id for the match itself.
	/// </summary>
	public struct AUTOMATCH_ARG {
		public UInt32 asyncid;
		public WiiUNexPlugin.WUNP_MATCHMAKESESSION param;
		public WiiUNexPlugin.WUNP_MATCHMAKESEARCHCRITERIA searchParam;
		public string strMsg;
		public AutoMatchCB callback;
	}
	/// <summary>
	/// Pending AutoMatchAsync requests. Each entry is removed once its login outcome or match
	/// completion has been handled.
	/// </summary>
	private List<AUTOMATCH_ARG> m_AutoMatchAsyncStructList = new List<AUTOMATCH_ARG>();
	
	/// <summary>
	/// On failure before the plugin call, gatheringId is 0 and sessionKey a zeroed 32-byte array.
	/// </summary>
	public delegate void CreateLobbyCB(bool ret,  UInt32 gatheringId, byte[] sessionKey, UInt32 neterrcode, int returncode);
	public struct CREATELOBBY_ARG {
		public UInt32 asyncid;
		public WiiUNexPlugin.WUNP_MATCHMAKESESSION param;
		public string strMsg;
		public CreateLobbyCB callback;
	}
	/// <summary>
	/// Pending CreateLobbyAsync requests, matched by asyncid in MyLoginCallBack and
	/// UpdateAsyncResult.
	/// </summary>
	private List<CREATELOBBY_ARG> m_CreateLobbyAsyncStructList = new List<CREATELOBBY_ARG>();
	
	/// <summary>
	/// On failure, result is a default WUNP_MATCHMAKEBROWSEEXRESULT with nothing copied from the
	/// plugin.
	/// </summary>
	public delegate void SearchLobbyCB(bool ret, WiiUNexPlugin.WUNP_MATCHMAKEBROWSEEXRESULT result, UInt32 neterrcode, int returncode);
	public struct SEARCHLOBBY_ARG {
		public UInt32 asyncid;
		public WiiUNexPlugin.WUNP_MATCHMAKESEARCHCRITERIA param;
		public WiiUNexPlugin.WUNP_MATCHMAKERESULTRANGE range;
		public SearchLobbyCB callback;
	}
	/// <summary>
	/// State of the LobbyDebugGUI search panel. NONE starts a search, NOW waits, SUCCESS draws
	/// m_SearchResult and ERROR draws nothing. Only UpdateAsyncResult moves it to SUCCESS or ERROR;
	/// Awake and ResetGUI return it to NONE.
	/// </summary>
	private enum SEARCH_PROGRESS {
		NONE,
		NOW,
		SUCCESS,
		ERROR,
		INVLID,
	}
	private SEARCH_PROGRESS m_SearchProgress;
	/// <summary>
	/// The last browse result from an asynchronous search. It is stored only when the finished
	/// request had a callback, and the debug panel draws it in the SUCCESS state.
	/// </summary>
	private WiiUNexPlugin.WUNP_MATCHMAKEBROWSEEXRESULT m_SearchResult;
	/// <summary>
	/// Pending SearchLobbyAsync requests, whether started directly or by LobbyDebugGUI.
	/// </summary>
	private List<SEARCHLOBBY_ARG> m_SearchLobbyAsyncStructList = new List<SEARCHLOBBY_ARG>();
	
	public delegate void UpdateLobbyCB(bool ret, UInt32 neterrcode, int returncode);
	public struct UPDATELOBBY_ARG {
		public UInt32 asyncid;
		public WiiUNexPlugin.WUNP_MATCHMAKESESSION param;
		public UpdateLobbyCB callback;
	}
	/// <summary>
	/// Pending UpdateLobbyAsync requests, matched by asyncid.
	/// </summary>
	private List<UPDATELOBBY_ARG> m_UpdateLobbyAsyncStructList = new List<UPDATELOBBY_ARG>();
	
	public delegate void JoinLobbyCB(bool ret,  byte[] sessionKey, UInt32 neterrcode, int returncode);
	/// <summary>
	/// gatheringId picks the gathering to join; strMsg goes to the plugin with the join request.
	/// </summary>
	public struct JOINLOBBY_ARG {
		public UInt32 asyncid;
		public UInt32 gatheringId;
		public string strMsg;
		public JoinLobbyCB callback;
	}
	/// <summary>
	/// Pending JoinLobbyAsync requests. On a successful completion, the placeholder in
	/// m_SessionInfoList with the same asyncid is swapped for a keyed entry.
	/// </summary>
	private List<JOINLOBBY_ARG> m_JoinLobbyAsyncStructList = new List<JOINLOBBY_ARG>();
	
	public delegate void EndLobbyCB(bool ret, UInt32 neterrcode, int returncode);
	public struct ENDLOBBY_ARG {
		public UInt32 asyncid;
		public UInt32 gatheringId;
		public string strMsg;
		public EndLobbyCB callback;
	}
	/// <summary>
	/// Pending EndLobbyAsync requests. Their held sessions were already dropped when the request
	/// was issued.
	/// </summary>
	private List<ENDLOBBY_ARG> m_EndLobbyAsyncStructList = new List<ENDLOBBY_ARG>();
	
	public delegate void DeleteLobbyCB(bool ret, UInt32 neterrcode, int returncode);
	public struct DELETELOBBY_ARG {
		public UInt32 asyncid;
		public UInt32 gatheringId;
		public DeleteLobbyCB callback;
	}
	/// <summary>
	/// Pending DeleteLobbyAsync requests; as with leaving, held sessions are dropped when the
	/// request is issued.
	/// </summary>
	private List<DELETELOBBY_ARG> m_DelLobbyAsyncStructList = new List<DELETELOBBY_ARG>();
	
	public delegate void OpenLobbyCB(bool ret, UInt32 neterrcode, int returncode);
	public struct OPENLOBBY_ARG {
		public UInt32 asyncid;
		public UInt32 gatheringId;
		public OpenLobbyCB callback;
	}
	private List<OPENLOBBY_ARG> m_OpenLobbyAsyncStructList = new List<OPENLOBBY_ARG>();
	
	public delegate void CloseLobbyCB(bool ret, UInt32 neterrcode, int returncode);
	public struct CLOSELOBBY_ARG {
		public UInt32 asyncid;
		public UInt32 gatheringId;
		public CloseLobbyCB callback;
	}
	private List<CLOSELOBBY_ARG> m_CloseLobbyAsyncStructList = new List<CLOSELOBBY_ARG>();
	
	/// <summary>
	/// result stays a default WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT when ret is false or when
	/// the completion carried no data pointer.
	/// </summary>
	public delegate void GetDetailCB(bool ret, WiiUNexPlugin.WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT result, UInt32 neterrcode, int returncode);
	public struct GETDETAIL_ARG {
		public UInt32 asyncid;
		public UInt32 gatheringId;
		public bool onlyActive;
		public GetDetailCB callback;
	}
	/// <summary>
	/// Pending GetDetailedParticipantsAsync requests, matched by asyncid.
	/// </summary>
	private List<GETDETAIL_ARG> m_GetDetailAsyncStructList = new List<GETDETAIL_ARG>();
	
	/// <summary>
	/// Pixel sizes for the debug panels. The search list panel is 540 by 400 and the info panel 600
	/// by 540; both sit 32 pixels from the top, and their content starts DEBUGGUI_TITLE_HEIGHT
	/// below the panel's top edge.
	/// </summary>
	private const uint DEBUGGUI_WIDTH = 540;
	private const uint DEBUGGUI_HEIGHT = 400;
	private const uint DEBUGINFOGUI_WIDTH = 600;
	private const uint DEBUGINFOGUI_HEIGHT = 540;
	private const uint DEBUGGUI_TITLE_HEIGHT = 24;
	private const uint DEBUGGUI_POS_Y = 32;
	/// <summary>
	/// Scroll offsets kept between GUI calls, so each panel keeps its scroll position from frame to
	/// frame.
	/// </summary>
	private Vector2 m_InfoScrollBarPosition;
	private Vector2 m_SearchScrollBarPosition;
	
	public override void Awake() {
		base.Awake();
		// Clears any held sessions and resets the search panel once the base class has woken.
		m_SessionInfoList.Clear();
		m_SearchProgress = SEARCH_PROGRESS.NONE;
	}
	public override void Start() {
		base.Start();
	}
	public override void Update() {
		base.Update();
		// Async completions are dispatched before notifications, so within one frame pending
		// request callbacks run before lobby or message notification callbacks.
		UpdateAsyncResult();
		UpdateNofitcation();
	}
	public override void LateUpdate() {
		base.LateUpdate();
	}
	
	/// <summary>
	///  Match this app operates as the owner of the gathering does automatically match on.
	/// <para> Match this appは自動的にマッチングを行い、ギャザリングの主催者として動作すること。</para>
	/// </summary>
	/// <param name="autoMatchArg">
	///  Gathering settings, search conditions, message and result callback.
	/// <para> ギャザリングの設定情報、検索条件、メッセージ及び結果のコールバック。</para>
	/// </param>
	public void AutoMatch(AUTOMATCH_ARG autoMatchArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		// Default outputs. Early failures still hand the callback a default session and a zeroed
		// 32-byte key.
		WiiUNexPlugin.WUNP_MATCHMAKESESSION param = new WiiUNexPlugin.WUNP_MATCHMAKESESSION();
		byte[] sessionKey = new byte[32];
		
		// Initialization and login run synchronously here. If either fails, the codes stored by
		// the base class go to the callback and the method stops.
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				autoMatchArg.callback?.Invoke(ret, param, sessionKey, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			ret = Login();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				autoMatchArg.callback?.Invoke(ret, param, sessionKey, neterrcode, returncode);
				return;
			}
		}
		
		// This is a blocking search-or-create. The plugin fills param, including gatheringId, and
		// sessionKey by reference, and also writes the error codes.
		ret = WiiUNexPlugin.Matchmake_AutoSearchMatchmake(autoMatchArg.searchParam, autoMatchArg.param, ref param, ref sessionKey, autoMatchArg.strMsg, ref neterrcode, ref returncode);
		// A success, or a failure that carries a network error code, counts as one access in the
		// one-minute guideline log; a failure with neterrcode 0 is not counted. Every operation
		// below uses the same rule.
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.AUTOSEARCHMATCHMAKE);
			
			// The gathering is recorded so that GetSessionKey can later return this key by
			// gathering id.
			SESSION_STRUCT info = new SESSION_STRUCT();
			info.gatheringId = param.gatheringId;
			info.sessionKey = sessionKey;
			m_SessionInfoList.Add(info);
		} else if(neterrcode != 0) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.AUTOSEARCHMATCHMAKE);
		}
		// After initialization and login, the callback fires on every path, with whatever the
		// plugin wrote.
		autoMatchArg.callback?.Invoke(ret, param, sessionKey, neterrcode, returncode);
	}

	/// <summary>
	///  Match this app operates as the owner of the gathering does automatically match on.
	///  The result is returned through the callback.
	/// <para> Match this appは自動的にマッチングを行い、ギャザリングの主催者として動作すること。</para>
	/// <para> 結果はコールバックで返される。</para>
	/// </summary>
	/// <param name="autoMatchArg">
	///  Gathering settings, search conditions, message and result callback.
	/// <para> ギャザリングの設定情報、検索条件、メッセージ及び結果のコールバック。</para>
	/// </param>
	public void AutoMatchAsync(AUTOMATCH_ARG autoMatchArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		WiiUNexPlugin.WUNP_MATCHMAKESESSION param = new WiiUNexPlugin.WUNP_MATCHMAKESESSION();
		byte[] sessionKey = new byte[32];
		
		// Initialization stays synchronous even on the asynchronous path; only login and the
		// request itself are deferred.
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				autoMatchArg.callback?.Invoke(ret, param, sessionKey, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			// When not logged in, the match is deferred. The login's async id becomes this
			// request's asyncid and the login is tagged AUTOMATCH, so MyLoginCallBack can find the
			// stored argument and call AutoMatchAsync again once login finishes.
			LOGIN_ARG loginArg = new LOGIN_ARG();
			loginArg.async_num = (int)WUNC_ASYNC.AUTOMATCH;
			loginArg.callback = MyLoginCallBack;
			LoginAsync(ref loginArg);
			autoMatchArg.asyncid = loginArg.async_id;
			m_AutoMatchAsyncStructList.Add(autoMatchArg);
			return;
		}
		// autoMatchArg is a by-value copy. The request id written into it here travels only in the
		// copy queued below, and UpdateAsyncResult matches on that copy.
		ret = WiiUNexPlugin.Matchmake_AutoSearchMatchmakeAsync(autoMatchArg.searchParam, autoMatchArg.param, autoMatchArg.strMsg, ref autoMatchArg.asyncid);
		if(ret) {
			m_AutoMatchAsyncStructList.Add(autoMatchArg);
			
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.AUTOSEARCHMATCHMAKE);
		} else {
			if(neterrcode != 0) {
				GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.AUTOSEARCHMATCHMAKE);
			}
			autoMatchArg.callback?.Invoke(ret, param, sessionKey, neterrcode, returncode);
		}
	}
	
	/// <summary>
	///  Create a gathering, it is join to become owner.
	/// <para> ギャザリングを作成し、主催者として参加する。</para>
	/// </summary>
	/// <param name="lobbyArg">
	///  Gathering settings, message and result callback.
	/// <para> ギャザリングの設定情報、メッセージ及び結果のコールバック。</para>
	/// </param>
	public void CreateLobby(CREATELOBBY_ARG lobbyArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		UInt32 gatheringId = 0;
		// Default outputs for early failures: gathering id 0 and a zeroed key.
		byte[] sessionKey = new byte[32];

		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				lobbyArg.callback?.Invoke(ret, gatheringId, sessionKey, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			ret = Login();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				lobbyArg.callback?.Invoke(ret, gatheringId, sessionKey, neterrcode, returncode);
				return;
			}
		}
		
		// The plugin writes the new gathering id and this client's session key; on success both go
		// into m_SessionInfoList.
		ret = WiiUNexPlugin.Matchmake_CreateSession(lobbyArg.param, ref gatheringId, ref sessionKey, lobbyArg.strMsg, ref neterrcode, ref returncode);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.REGISTERGATHERING);
			
			SESSION_STRUCT info = new SESSION_STRUCT();
			info.gatheringId = gatheringId;
			info.sessionKey = sessionKey;
			m_SessionInfoList.Add(info);
		} else if(neterrcode != 0) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.REGISTERGATHERING);
		}
		lobbyArg.callback?.Invoke(ret, gatheringId, sessionKey, neterrcode, returncode);
	}

	/// <summary>
	///  Create a gathering, it is join to become owner.
	///  The result is returned through the callback.
	/// <para> ギャザリングを作成し、主催者として参加する。</para>
	/// <para> 結果はコールバックで返される。</para>
	/// </summary>
	/// <param name="lobbyArg">
	///  Gathering settings, message and result callback.
	/// <para> ギャザリングの設定情報、メッセージ及び結果のコールバック。</para>
	/// </param>
	public void CreateLobbyAsync(CREATELOBBY_ARG lobbyArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		UInt32 gatheringId = 0;
		byte[] sessionKey = new byte[32];
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				lobbyArg.callback?.Invoke(ret, gatheringId, sessionKey, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			// Same deferral as AutoMatchAsync, tagged REGISTERGATHERING so that MyLoginCallBack
			// replays CreateLobbyAsync.
			LOGIN_ARG loginArg = new LOGIN_ARG();
			loginArg.async_num = (int)WUNC_ASYNC.REGISTERGATHERING;
			loginArg.callback = MyLoginCallBack;
			LoginAsync(ref loginArg);
			lobbyArg.asyncid = loginArg.async_id;
			m_CreateLobbyAsyncStructList.Add(lobbyArg);
			return;
		}
		// On completion, UpdateAsyncResult reads the gathering id and key from native pointers and
		// records the session there.
		ret = WiiUNexPlugin.Matchmake_CreateSessionAsync(lobbyArg.param, lobbyArg.strMsg, ref lobbyArg.asyncid);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.REGISTERGATHERING);
			
			m_CreateLobbyAsyncStructList.Add(lobbyArg);
		} else {
			if(neterrcode != 0) {
				GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.REGISTERGATHERING);
			}
			lobbyArg.callback?.Invoke(ret, gatheringId, sessionKey, neterrcode, returncode);
		}
	}

	/// <summary>
	///  Transmits the current gathering data to the server.
	/// <para> 現在のギャザリングのデータをサーバに送信する。</para>
	/// </summary>
	/// <param name="updateArg">
	///  Gathering settings and result callback.
	/// <para> ギャザリングの設定情報及び結果のコールバック。</para>
	/// </param>
	public void UpdateLobby(UPDATELOBBY_ARG updateArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				updateArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			ret = Login();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				updateArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}
		
		// Sends the session struct as given. Nothing in m_SessionInfoList changes, whatever the
		// result.
		ret = WiiUNexPlugin.Matchmake_UpdateSession(updateArg.param, ref neterrcode, ref returncode);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.UPDATEMATCHMAKESESSION);
		} else if(neterrcode != 0) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.UPDATEMATCHMAKESESSION);
		}
		updateArg.callback?.Invoke(ret, neterrcode, returncode);
	}

	/// <summary>
	///  Transmits the current gathering data to the server.
	///  The result is returned through the callback.
	/// <para> 現在のギャザリングのデータをサーバに送信する。</para>
	/// <para> 結果はコールバックで返される。</para>
	/// </summary>
	/// <param name="updateArg">
	///  Gathering settings and result callback.
	/// <para> ギャザリングの設定情報及び結果のコールバック。</para>
	/// </param>
	public void UpdateLobbyAsync(UPDATELOBBY_ARG updateArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				updateArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			// Deferred behind login with the UPDATESESSION tag; MyLoginCallBack replays
			// UpdateLobbyAsync with the stored argument.
			LOGIN_ARG loginArg = new LOGIN_ARG();
			loginArg.async_num = (int)WUNC_ASYNC.UPDATESESSION;
			loginArg.callback = MyLoginCallBack;
			LoginAsync(ref loginArg);
			updateArg.asyncid = loginArg.async_id;
			m_UpdateLobbyAsyncStructList.Add(updateArg);
			return;
		}
		ret = WiiUNexPlugin.Matchmake_UpdateSessionAsync(updateArg.param, ref updateArg.asyncid);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.UPDATEMATCHMAKESESSION);
			
			m_UpdateLobbyAsyncStructList.Add(updateArg);
		} else {
			if(neterrcode != 0) {
				GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.UPDATEMATCHMAKESESSION);
			}
			updateArg.callback?.Invoke(ret, neterrcode, returncode);
		}
	}

	/// <summary>
	///  Asking the server retrieves a gathering based on the given criteria.
	/// <para> 与えられた条件に基づいて、ギャザリングをサーバに問い合わせて取得する。</para>
	/// </summary>
	/// <param name="searchArg">
	///  Search conditions, range of data to be acquired and result callback.
	/// <para> 検索条件、取得するデータの範囲及び結果のコールバック。</para>
	/// </param>
	public void SearchLobby(SEARCHLOBBY_ARG searchArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		WiiUNexPlugin.WUNP_MATCHMAKEBROWSEEXRESULT result = new WiiUNexPlugin.WUNP_MATCHMAKEBROWSEEXRESULT();
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				searchArg.callback?.Invoke(ret, result, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			ret =  Login();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				searchArg.callback?.Invoke(ret, result, neterrcode, returncode);
				return;
			}
		}
		
		// Criteria and range go by ref to the plugin, which fills result; its count and result
		// array are what InrLobbyDebugGUI draws.
		ret = WiiUNexPlugin.MatchmakeBrowseSessionEX(ref searchArg.param, ref searchArg.range, ref result, ref neterrcode, ref returncode);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.SEARCHGATHERING);
		} else if (neterrcode != 0) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.SEARCHGATHERING);
		}
		searchArg.callback?.Invoke(ret, result, neterrcode, returncode);
	}

	/// <summary>
	///  Asking the server retrieves a gathering based on the given criteria.
	///  The result is returned through the callback.
	/// <para> 与えられた条件に基づいて、ギャザリングをサーバに問い合わせて取得する。</para>
	/// <para> 結果はコールバックで返される。</para>
	/// </summary>
	/// <param name="searchArg">
	///  Search conditions, range of data to be acquired and result callback.
	/// <para> 検索条件、取得するデータの範囲及び結果のコールバック。</para>
	/// </param>
	public void SearchLobbyAsync(SEARCHLOBBY_ARG searchArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		WiiUNexPlugin.WUNP_MATCHMAKEBROWSEEXRESULT result = new WiiUNexPlugin.WUNP_MATCHMAKEBROWSEEXRESULT();
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				searchArg.callback?.Invoke(ret, result, neterrcode, returncode);
				return;
			}
		}
		
		if(!WiiUNexPlugin.IsNGSLogined()) {
			// Deferred behind login with the SEARCHGATHERING tag; MyLoginCallBack replays
			// SearchLobbyAsync.
			LOGIN_ARG loginArg = new LOGIN_ARG();
			loginArg.async_num = (int)WUNC_ASYNC.SEARCHGATHERING;
			loginArg.callback = MyLoginCallBack;
			LoginAsync(ref loginArg);
			searchArg.asyncid = loginArg.async_id;
			m_SearchLobbyAsyncStructList.Add(searchArg);
			return;
		}
		// On completion UpdateAsyncResult copies the native browse result, and it also updates the
		// debug panel state.
		ret = WiiUNexPlugin.Matchmake_BrowseSessionEXAsync(ref searchArg.param, ref searchArg.range, ref searchArg.asyncid);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.SEARCHGATHERING);
			
			m_SearchLobbyAsyncStructList.Add(searchArg);
		} else {
			if(neterrcode != 0) {
				GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.SEARCHGATHERING);
			}
			searchArg.callback?.Invoke(ret, result, neterrcode, returncode);
		}
	}

	/// <summary>
	///  Joins the specified gathering.
	///  it will get the participant data and your own session key.
	/// <para> 指定されたギャザリングに参加する。</para>
	/// <para> 参加者データ及び、自分のセッションキーを取得する。</para>
	/// </summary>
	/// <param name="joinArg">
	///  The gathering ID to join, initial message and result callback.
	/// <para> 参加するギャザリングのID、参加時の初期メッセージ及び結果のコールバック。</para>
	/// </param>
	public void JoinLobby(JOINLOBBY_ARG joinArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		byte[] sessionKey = new byte[32];
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				joinArg.callback?.Invoke(ret, sessionKey, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			ret = Login();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				joinArg.callback?.Invoke(ret, sessionKey, neterrcode, returncode);
				return;
			}
		}
		
		// The join returns only this client's session key. The held-session entry takes its
		// gathering id from the argument.
		ret = WiiUNexPlugin.Matchmake_JoinSession(joinArg.gatheringId, ref sessionKey, joinArg.strMsg, ref neterrcode, ref returncode);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.WITHSESSION);
			
			SESSION_STRUCT info = new SESSION_STRUCT();
			info.gatheringId = joinArg.gatheringId;
			info.sessionKey = sessionKey;
			m_SessionInfoList.Add(info);
		} else if(neterrcode != 0) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.WITHSESSION);
		}
		joinArg.callback?.Invoke(ret, sessionKey, neterrcode, returncode);
	}

	/// <summary>
	///  Joins the specified gathering.
	///  it will get the participant data and your own session key.
	///  The result is returned through the callback.
	/// <para> 指定されたギャザリングに参加する。</para>
	/// <para> 参加者データ及び、自分のセッションキーを取得する。</para>
	/// <para> 結果はコールバックで返される。</para>
	/// </summary>
	/// <param name="joinArg">
	///  The gathering ID to join, initial message and result callback.
	/// <para> 参加するギャザリングのID、参加時の初期メッセージ及び結果のコールバック。</para>
	/// </param>
	public void JoinLobbyAsync(JOINLOBBY_ARG joinArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		byte[] sessionKey = new byte[32];
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				joinArg.callback?.Invoke(ret, sessionKey, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			// Deferred behind login with the WITHSESSION tag. No placeholder session is recorded
			// until the replayed call issues the join.
			LOGIN_ARG loginArg = new LOGIN_ARG();
			loginArg.async_num = (int)WUNC_ASYNC.WITHSESSION;
			loginArg.callback = MyLoginCallBack;
			LoginAsync(ref loginArg);
			joinArg.asyncid = loginArg.async_id;
			m_JoinLobbyAsyncStructList.Add(joinArg);
			return;
		}
		
		ret = WiiUNexPlugin.Matchmake_JoinSessionAsync(joinArg.gatheringId, joinArg.strMsg, ref joinArg.asyncid);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.WITHSESSION);
			
			m_JoinLobbyAsyncStructList.Add(joinArg);

			// A keyless placeholder tagged with the request id is recorded at once, so the
			// gathering is tracked while the join is in flight. UpdateAsyncResult replaces it with
			// a keyed entry on success or drops it on failure.
			SESSION_STRUCT info = new SESSION_STRUCT();
			info.asyncid = joinArg.asyncid;
			info.gatheringId = joinArg.gatheringId;
			m_SessionInfoList.Add(info);
		} else {
			if(neterrcode != 0) {
				GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.WITHSESSION);
			}
			joinArg.callback?.Invoke(ret, sessionKey, neterrcode, returncode);
		}
	}

	/// <summary>
	///  It will be removed from the participants in the gathering.
	///  If you leave the gathering, both their participant information and you will disappear as an information item in the gathering.
	///  <para> ギャザリングから、参加者から削除される。</para>
	///  <para> ギャザリングから離脱すると、自分の参加者情報がギャザリングから情報アイテムとして削除される。</para>
	/// </summary>
	/// <param name="endArg">
	///  ID of the gathering that you participate, message at the time of leaving and result callback.
	/// <para> 参加しているギャザリングのID、離脱時のメッセージ及び結果のコールバック。</para>
	/// </param>
	public void EndLobby(ENDLOBBY_ARG endArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				endArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			ret = Login();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				endArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}

		// The leave message is passed with the request; the result only affects the guideline
		// counter and the callback values.
		ret = WiiUNexPlugin.Matchmake_EndParticipation(endArg.gatheringId, endArg.strMsg, ref neterrcode, ref returncode);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.ENDPARTICIPATION);
		} else if(neterrcode != 0) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.ENDPARTICIPATION);
		}
		// Entries for this gathering are dropped whatever the server answered, so after a failed
		// leave GetSessionKey no longer finds the key. The loop runs backwards so that removals do
		// not skip entries.
		for(int i = m_SessionInfoList.Count - 1; i >= 0; i--) {
			if(m_SessionInfoList[i].gatheringId == endArg.gatheringId) {
				m_SessionInfoList.Remove(m_SessionInfoList[i]);
			}
		}
		endArg.callback?.Invoke(ret, neterrcode, returncode);
	}

	/// <summary>
	///  It will be removed from the participants in the gathering.
	///  If you leave the gathering, both their participant information and you will disappear as an information item in the gathering.
	///  The result is returned through the callback.
	///  <para> ギャザリングから、参加者から削除される。</para>
	///  <para> ギャザリングから離脱すると、自分の参加者情報がギャザリングから情報アイテムとして削除される。</para>
	///  <para> 結果はコールバックで返される。</para>
	/// </summary>
	/// <param name="endArg">
	///  ID of the gathering that you participate, message at the time of leaving and result callback.
	/// <para> 参加しているギャザリングのID、離脱時のメッセージ及び結果のコールバック。</para>
	/// </param>
	public void EndLobbyAsync(ENDLOBBY_ARG endArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				endArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			// Deferred behind login with the ENDPARTICIPATION tag; MyLoginCallBack replays
			// EndLobbyAsync.
			LOGIN_ARG loginArg = new LOGIN_ARG();
			loginArg.async_num = (int)WUNC_ASYNC.ENDPARTICIPATION;
			loginArg.callback = MyLoginCallBack;
			LoginAsync(ref loginArg);
			endArg.asyncid = loginArg.async_id;
			m_EndLobbyAsyncStructList.Add(endArg);
			return;
		}
		ret = WiiUNexPlugin.Matchmake_EndParticipationAsync(endArg.gatheringId, endArg.strMsg, ref endArg.asyncid);
		// Held entries are dropped as soon as the request is issued, before ret is checked, so
		// even an immediately refused leave clears them.
		for(int i = m_SessionInfoList.Count - 1; i >= 0; i--) {
			if(m_SessionInfoList[i].gatheringId == endArg.gatheringId) {
				m_SessionInfoList.Remove(m_SessionInfoList[i]);
			}
		}
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.ENDPARTICIPATION);
			
			m_EndLobbyAsyncStructList.Add(endArg);
		} else {
			if(neterrcode != 0) {
				GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.ENDPARTICIPATION);
			}
			endArg.callback?.Invoke(ret, neterrcode, returncode);
		}
	}

	/// <summary>
	///  You can delete gathering.
	///  You can only do it if you are own the gathering and you are participant in the gathering.
	///  <para> ギャザリングを削除できる。</para>
	///  <para> 削除を行えるのは、自分が主催者であり、ギャザリングの参加者であるときのみ。</para>
	/// </summary>
	/// <param name="delArg">
	///  Your own gathering ID and result callback.
	/// <para> 自分の主催するギャザリングのID及び結果のコールバック。</para>
	/// </param>
	public void DeleteLobby(DELETELOBBY_ARG delArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				delArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			ret = Login();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				delArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}
		
		// Asks the server to remove the gathering. The held entries below are dropped regardless
		// of the answer.
		ret = WiiUNexPlugin.Matchmake_UnregisterGathering(delArg.gatheringId, ref neterrcode, ref returncode);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.UNREGISTERGATHERING);
		} else if(neterrcode != 0) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.UNREGISTERGATHERING);
		}
		for(int i = m_SessionInfoList.Count - 1; i >= 0; i--) {
			if(m_SessionInfoList[i].gatheringId == delArg.gatheringId) {
				m_SessionInfoList.Remove(m_SessionInfoList[i]);
			}
		}
		delArg.callback?.Invoke(ret, neterrcode, returncode);
	}

	/// <summary>
	///  You can delete gathering.
	///  You can only do it if you are own the gathering and you are participant in the gathering.
	///  The result is returned through the callback.
	///  <para> ギャザリングを削除できる。</para>
	///  <para> 削除を行えるのは、自分が主催者であり、ギャザリングの参加者であるときのみ。</para>
	///  <para> 結果はコールバックで返される。</para>
	/// </summary>
	/// <param name="delArg">
	///  Your own gathering ID and result callback.
	/// <para> 自分の主催するギャザリングのID及び結果のコールバック。</para>
	/// </param>
	public void DeleteLobbyAsync(DELETELOBBY_ARG delArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				delArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			// Deferred behind login with the UNREGISTERGATHERING tag; MyLoginCallBack replays
			// DeleteLobbyAsync.
			LOGIN_ARG loginArg = new LOGIN_ARG();
			loginArg.async_num = (int)WUNC_ASYNC.UNREGISTERGATHERING;
			loginArg.callback = MyLoginCallBack;
			LoginAsync(ref loginArg);
			delArg.asyncid = loginArg.async_id;
			m_DelLobbyAsyncStructList.Add(delArg);
			return;
		}
		ret = WiiUNexPlugin.Matchmake_UnregisterGatheringAsync(delArg.gatheringId, ref delArg.asyncid);
		// As with leaving, held entries go away when the request is issued, whether or not the
		// plugin accepted it.
		for(int i = m_SessionInfoList.Count - 1; i >= 0; i--) {
			if(m_SessionInfoList[i].gatheringId == delArg.gatheringId) {
				m_SessionInfoList.Remove(m_SessionInfoList[i]);
			}
		}
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.UNREGISTERGATHERING);
			m_DelLobbyAsyncStructList.Add(delArg);
		} else {
			if(neterrcode != 0) {
				GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.UNREGISTERGATHERING);
			}
			delArg.callback?.Invoke(ret, neterrcode, returncode);
		}
	}

	/// <summary>
	///  You can open gathering participation.
	///  You can only do it if you are own the gathering and you are participant in the gathering.
	///  <para> ギャザリングの参加を開く事ができる。</para>
	///  <para> 開ける事を行えるのは、自分が主催者であり、ギャザリングの参加者であるときのみ。</para>
	/// </summary>
	/// <param name="openArg">
	///  Your own gathering ID and result callback.
	/// <para> 自分の主催するギャザリングのID及び結果のコールバック。</para>
	/// </param>
	public void OpenLobby(OPENLOBBY_ARG openArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				openArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			ret = Login();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				openArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}
		
		// Opening changes only server state. Held sessions are untouched; the guideline counter
		// and the callback follow.
		ret = WiiUNexPlugin.Matchmake_OpenParticipation(openArg.gatheringId, ref neterrcode, ref returncode);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.OPENPARTICIPATION);
		} else if(neterrcode != 0) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.OPENPARTICIPATION);
		}
		openArg.callback?.Invoke(ret, neterrcode, returncode);
	}

	/// <summary>
	///  You can open gathering participation.
	///  You can only do it if you are own the gathering and you are participant in the gathering.
	///  The result is returned through the callback.
	///  <para> ギャザリングの参加を開く事ができる。</para>
	///  <para> 開ける事を行えるのは、自分が主催者であり、ギャザリングの参加者であるときのみ。</para>
	///  <para> 結果はコールバックで返される。</para>
	/// </summary>
	/// <param name="openArg">
	///  Your own gathering ID and result callback.
	/// <para> 自分の主催するギャザリングのID及び結果のコールバック。</para>
	/// </param>
	public void OpenLobbyAsync(OPENLOBBY_ARG openArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				openArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			// Deferred behind login with the OPENPARTICIPATION tag; MyLoginCallBack replays
			// OpenLobbyAsync.
			LOGIN_ARG loginArg = new LOGIN_ARG();
			loginArg.async_num = (int)WUNC_ASYNC.OPENPARTICIPATION;
			loginArg.callback = MyLoginCallBack;
			LoginAsync(ref loginArg);
			openArg.asyncid = loginArg.async_id;
			m_OpenLobbyAsyncStructList.Add(openArg);
			return;
		}
		ret = WiiUNexPlugin.Matchmake_OpenParticipationAsync(openArg.gatheringId, ref openArg.asyncid);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.OPENPARTICIPATION);
			m_OpenLobbyAsyncStructList.Add(openArg);
		} else {
			if(neterrcode != 0) {
				GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.OPENPARTICIPATION);
			}
			openArg.callback?.Invoke(ret, neterrcode, returncode);
		}
	}

	/// <summary>
	///  You can close gathering participation.
	///  You can only do it if you are own the gathering and you are participant in the gathering.
	///  <para> ギャザリングの参加を閉じる事ができる。</para>
	///  <para> 閉じる事を行えるのは、自分が主催者であり、ギャザリングの参加者であるときのみ。</para>
	/// </summary>
	/// <param name="closeArg">
	///  Your own gathering ID and result callback.
	/// <para> 自分の主催するギャザリングのID及び結果のコールバック。</para>
	/// </param>
	public void CloseLobby(CLOSELOBBY_ARG closeArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;

		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				closeArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			ret = Login();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				closeArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}
		
		// Closing mirrors opening: no local state changes except the guideline counter.
		ret = WiiUNexPlugin.Matchmake_CloseParticipation(closeArg.gatheringId, ref neterrcode, ref returncode);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.CLOSEPARTICIPATION);
		} else if(neterrcode != 0) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.CLOSEPARTICIPATION);
		}
		closeArg.callback?.Invoke(ret, neterrcode, returncode);
	}

	/// <summary>
	///  You can close gathering participation.
	///  You can only do it if you are own the gathering and you are participant in the gathering.
	///  The result is returned through the callback.
	///  <para> ギャザリングの参加を閉じる事ができる。</para>
	///  <para> 閉じる事を行えるのは、自分が主催者であり、ギャザリングの参加者であるときのみ。</para>
	///  <para> 結果はコールバックで返される。</para>
	/// </summary>
	/// <param name="closeArg">
	///  Your own gathering ID and result callback.
	/// <para> 自分の主催するギャザリングのID及び結果のコールバック。</para>
	/// </param>
	public void CloseLobbyAsync(CLOSELOBBY_ARG closeArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				closeArg.callback?.Invoke(ret, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			// Deferred behind login with the CLOSEPARTICIPATION tag; MyLoginCallBack replays
			// CloseLobbyAsync.
			LOGIN_ARG loginArg = new LOGIN_ARG();
			loginArg.async_num = (int)WUNC_ASYNC.CLOSEPARTICIPATION;
			loginArg.callback = MyLoginCallBack;
			LoginAsync(ref loginArg);
			closeArg.asyncid = loginArg.async_id;
			m_CloseLobbyAsyncStructList.Add(closeArg);
			return;
		}
		ret = WiiUNexPlugin.Matchmake_CloseParticipationAsync(closeArg.gatheringId, ref closeArg.asyncid);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.CLOSEPARTICIPATION);
			m_CloseLobbyAsyncStructList.Add(closeArg);
		} else {
			if(neterrcode != 0) {
				GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.CLOSEPARTICIPATION);
			}
			closeArg.callback?.Invoke(ret, neterrcode, returncode);
		}
	}

	/// <summary>
	///  Get the details of the gathering.
	///  
	///  When onlyActive is false, process to Gather to force the transition System-Online state to get the URL of the participants who are in the System-Offline state.
	///  <para> ギャザリングの参加者の詳しい情報を取得する。</para>
	///  <para> onlyActiveがfalseの場合、System-Offlineの状態のホストの参加者のURLを取得するために、強制的にSystem-Online状態へ遷移させる処理を行う。</para>
	/// </summary>
	/// <param name="getdetailArg">
	///  Gathering ID obtained this time, onlyActive flag and result callback.
	/// <para> 今回取得するギャザリングID、onlyActiveフラグ及び結果のコールバック。</para>
	/// </param>
	public void GetDetailedParticipants(GETDETAIL_ARG getdetailArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		WiiUNexPlugin.WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT result = new WiiUNexPlugin.WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT();
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				getdetailArg.callback?.Invoke(ret, result, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			ret = Login();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				getdetailArg.callback?.Invoke(ret, result, neterrcode, returncode);
				return;
			}
		}
		
		// The blocking plugin call takes onlyActive as its last argument, while the asynchronous
		// one takes it second.
		ret = WiiUNexPlugin.Matchmake_GetDetailedParticipants(getdetailArg.gatheringId, ref result, ref neterrcode, ref returncode, getdetailArg.onlyActive);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.GETSTATEPARTICIPANTDETAIL);
		} else if(neterrcode != 0) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.GETSTATEPARTICIPANTDETAIL);
		}
		getdetailArg.callback?.Invoke(ret, result, neterrcode, returncode);
	}

	/// <summary>
	///  Get the details of the gathering.
	///  The result is returned through the callback.
	///  
	///  When onlyActive is false, process to Gather to force the transition System-Online state to get the URL of the participants who are in the System-Offline state.
	///  <para> ギャザリングの参加者の詳しい情報を取得する。</para>
	///  <para> 結果はコールバックで返される。</para>
	///  <para> onlyActiveがfalseの場合、System-Offlineの状態のホストの参加者のURLを取得するために、強制的にSystem-Online状態へ遷移させる処理を行う。</para>
	/// </summary>
	/// <param name="getdetailArg">
	///  Gathering ID obtained this time, onlyActive flag and result callback.
	/// <para> 今回取得するギャザリングID、onlyActiveフラグ及び結果のコールバック。</para>
	/// </param>
	public void GetDetailedParticipantsAsync(GETDETAIL_ARG getdetailArg) {
		bool ret = false;
		UInt32 neterrcode = 0;
		int returncode = 0;
		WiiUNexPlugin.WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT result = new WiiUNexPlugin.WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT();
		
		if(!WiiUNexPlugin.IsInitializedNex()) {
			ret = NexInit();
			if(!ret) {
				neterrcode = GetNetErrCode();
				returncode = GetReturnCode();
				getdetailArg.callback?.Invoke(ret, result, neterrcode, returncode);
				return;
			}
		}
		if(!WiiUNexPlugin.IsNGSLogined()) {
			// Deferred behind login with the GETSTATEPARTICIPANTDETAIL tag; MyLoginCallBack
			// replays GetDetailedParticipantsAsync.
			LOGIN_ARG loginArg = new LOGIN_ARG();
			loginArg.async_num = (int)WUNC_ASYNC.GETSTATEPARTICIPANTDETAIL;
			loginArg.callback = MyLoginCallBack;
			LoginAsync(ref loginArg);
			getdetailArg.asyncid = loginArg.async_id;
			m_GetDetailAsyncStructList.Add(getdetailArg);
			return;
		}
		ret = WiiUNexPlugin.Matchmake_GetDetailedParticipantsAsync(getdetailArg.gatheringId, getdetailArg.onlyActive, ref getdetailArg.asyncid);
		if(ret) {
			GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.GETSTATEPARTICIPANTDETAIL);
			m_GetDetailAsyncStructList.Add(getdetailArg);
		} else {
			if(neterrcode != 0) {
				GuidelineSafeMatchMake((int)GUIDELINE_ACCESS.GETSTATEPARTICIPANTDETAIL);
			}
			getdetailArg.callback?.Invoke(ret, result, neterrcode, returncode);
		}
	}
	
	/// <summary>
	///  Login Async Callback.
	///  <para> ログイン非同期処理のコールバック。</para>
	/// </summary>
	private void MyLoginCallBack(bool ret, int async_num, UInt32 pid, UInt32 neterrcode, int returncode, UInt32 async_id) {
		// Finishes a deferred request after login. The login codes go into the base class fields,
		// then the tag and id select the parked argument. On success the argument is replayed
		// through its Async method; on failure its callback gets default outputs and the login
		// codes.
		m_NetErrCode = neterrcode;
		m_ReturnCode = returncode;

		// Default outputs handed to callbacks when login failed.
		UInt32 gatheringId = 0;
		byte[] sessionKey = new byte[32];
		WiiUNexPlugin.WUNP_MATCHMAKESESSION matchMakeSession = new WiiUNexPlugin.WUNP_MATCHMAKESESSION();
		WiiUNexPlugin.WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT getdetailResult = new WiiUNexPlugin.WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT();
		WiiUNexPlugin.WUNP_MATCHMAKEBROWSEEXRESULT searchResult = new WiiUNexPlugin.WUNP_MATCHMAKEBROWSEEXRESULT();

		WUNC_LOG(String.Format("WUNA_MatchMake:: Login Async End"));
		WUNC_LOG(String.Format("ret             :") + ret.ToString());
		WUNC_LOG(String.Format("Async Num       :") + async_num.ToString());
		WUNC_LOG(String.Format("PID             : {0}", pid));
		WUNC_LOG(String.Format("NetworkErrorCode:{0}", neterrcode));
		WUNC_LOG(String.Format("ReturnCode      :0x{0:x}", returncode));
		
		// async_num is the WUNC_ASYNC tag set by the Async method that started the login; async_id
		// equals the asyncid stored with the parked argument.
		switch((WUNC_ASYNC)async_num) {
			case WUNC_ASYNC.AUTOMATCH: {
				WUNC_LOG(String.Format("For AutoMatch"));
				// The replay only appends a new entry under the plugin's request id at the end of
				// the list, so the backward index i still points at the parked entry, which is
				// then removed.
				for(int i = m_AutoMatchAsyncStructList.Count - 1; i >= 0; i--) {
					if(m_AutoMatchAsyncStructList[i].asyncid == async_id) {
						if(ret) {
							AutoMatchAsync(m_AutoMatchAsyncStructList[i]);
						} else if(m_AutoMatchAsyncStructList[i].callback != null) {
							m_AutoMatchAsyncStructList[i].callback(ret, matchMakeSession, sessionKey, neterrcode, returncode);
						}
						m_AutoMatchAsyncStructList.Remove(m_AutoMatchAsyncStructList[i]);
					}
				}
				break;
			}
			case WUNC_ASYNC.REGISTERGATHERING: {
				WUNC_LOG(String.Format("For CreateLobby"));
				for(int i = m_CreateLobbyAsyncStructList.Count - 1; i >= 0; i--) {
					if(m_CreateLobbyAsyncStructList[i].asyncid == async_id) {
						if(ret) {
							CreateLobbyAsync(m_CreateLobbyAsyncStructList[i]);
						} else if(m_CreateLobbyAsyncStructList[i].callback != null) {
							m_CreateLobbyAsyncStructList[i].callback(ret, gatheringId, sessionKey, neterrcode, returncode);
						}
						m_CreateLobbyAsyncStructList.Remove(m_CreateLobbyAsyncStructList[i]);
					}
				}
				break;
			}
			case WUNC_ASYNC.UPDATESESSION: {
				WUNC_LOG(String.Format("For UpdateLobby"));
				for(int i = m_UpdateLobbyAsyncStructList.Count - 1; i >= 0; i--) {
					if(m_UpdateLobbyAsyncStructList[i].asyncid == async_id) {
						if(ret) {
							UpdateLobbyAsync(m_UpdateLobbyAsyncStructList[i]);
						} else if(m_UpdateLobbyAsyncStructList[i].callback != null) {
							m_UpdateLobbyAsyncStructList[i].callback(ret, neterrcode, returncode);
						}
						m_UpdateLobbyAsyncStructList.Remove(m_UpdateLobbyAsyncStructList[i]);
					}
				}
				break;
			}
			case WUNC_ASYNC.SEARCHGATHERING: {
				WUNC_LOG(String.Format("For SearchLobby"));
				for(int i = m_SearchLobbyAsyncStructList.Count - 1; i >= 0; i--) {
					if(m_SearchLobbyAsyncStructList[i].asyncid == async_id) {
						if(ret) {
							SearchLobbyAsync(m_SearchLobbyAsyncStructList[i]);
						} else if(m_SearchLobbyAsyncStructList[i].callback != null) {
							m_SearchLobbyAsyncStructList[i].callback(ret, searchResult, neterrcode, returncode);
						}
						m_SearchLobbyAsyncStructList.Remove(m_SearchLobbyAsyncStructList[i]);
					}
				}
				break;
			}
			case WUNC_ASYNC.WITHSESSION: {
				WUNC_LOG(String.Format("For JoinLobby"));
				for(int i = m_JoinLobbyAsyncStructList.Count - 1; i >= 0; i--) {
					if(m_JoinLobbyAsyncStructList[i].asyncid == async_id) {
						if(ret) {
							JoinLobbyAsync(m_JoinLobbyAsyncStructList[i]);
						} else if(m_JoinLobbyAsyncStructList[i].callback != null) {
							m_JoinLobbyAsyncStructList[i].callback(ret, sessionKey, neterrcode, returncode);
						}
						m_JoinLobbyAsyncStructList.Remove(m_JoinLobbyAsyncStructList[i]);
					}
				}
				break;
			}
			case WUNC_ASYNC.ENDPARTICIPATION: {
				WUNC_LOG(String.Format("For EndLobby"));
				for(int i = m_EndLobbyAsyncStructList.Count - 1; i >= 0; i--) {
					if(m_EndLobbyAsyncStructList[i].asyncid == async_id) {
						if(ret) {
							EndLobbyAsync(m_EndLobbyAsyncStructList[i]);
						} else if(m_EndLobbyAsyncStructList[i].callback != null) {
							m_EndLobbyAsyncStructList[i].callback(ret, neterrcode, returncode);
						}
						m_EndLobbyAsyncStructList.Remove(m_EndLobbyAsyncStructList[i]);
					}
				}
				break;
			}
			case WUNC_ASYNC.UNREGISTERGATHERING: {
				WUNC_LOG(String.Format("For DeleteLobby"));
				for(int i = m_DelLobbyAsyncStructList.Count - 1; i >= 0; i--) {
					if(m_DelLobbyAsyncStructList[i].asyncid == async_id) {
						if(ret) {
							DeleteLobbyAsync(m_DelLobbyAsyncStructList[i]);
						} else if(m_DelLobbyAsyncStructList[i].callback != null) {
							m_DelLobbyAsyncStructList[i].callback(ret, neterrcode, returncode);
						}
						m_DelLobbyAsyncStructList.Remove(m_DelLobbyAsyncStructList[i]);
					}
				}
				break;
			}
			case WUNC_ASYNC.OPENPARTICIPATION: {
				WUNC_LOG(String.Format("For OpenLobby"));
				for(int i = m_OpenLobbyAsyncStructList.Count - 1; i >= 0; i--) {
					if(m_OpenLobbyAsyncStructList[i].asyncid == async_id) {
						if(ret) {
							OpenLobbyAsync(m_OpenLobbyAsyncStructList[i]);
						} else if(m_OpenLobbyAsyncStructList[i].callback != null) {
							m_OpenLobbyAsyncStructList[i].callback(ret, neterrcode, returncode);
						}
						m_OpenLobbyAsyncStructList.Remove(m_OpenLobbyAsyncStructList[i]);
					}
				}
				break;
			}
			case WUNC_ASYNC.CLOSEPARTICIPATION: {
				WUNC_LOG(String.Format("For CloseLobby"));
				for(int i = m_CloseLobbyAsyncStructList.Count - 1; i >= 0; i--) {
					if(m_CloseLobbyAsyncStructList[i].asyncid == async_id) {
						if(ret) {
							CloseLobbyAsync(m_CloseLobbyAsyncStructList[i]);
						} else if(m_CloseLobbyAsyncStructList[i].callback != null) {
							m_CloseLobbyAsyncStructList[i].callback(ret, neterrcode, returncode);
						}
						m_CloseLobbyAsyncStructList.Remove(m_CloseLobbyAsyncStructList[i]);
					}
				}
				break;
			}
			case WUNC_ASYNC.GETSTATEPARTICIPANTDETAIL: {
				WUNC_LOG(String.Format("For GetDetail"));
				for(int i = m_GetDetailAsyncStructList.Count - 1; i >= 0; i--) {
					if(m_GetDetailAsyncStructList[i].asyncid == async_id) {
						if(ret) {
							GetDetailedParticipantsAsync(m_GetDetailAsyncStructList[i]);
						} else if(m_GetDetailAsyncStructList[i].callback != null) {
							// These are the fields just assigned from neterrcode and returncode,
							// so the values match what the other cases pass.
							m_GetDetailAsyncStructList[i].callback(ret, getdetailResult, m_NetErrCode, m_ReturnCode);
						}
						m_GetDetailAsyncStructList.Remove(m_GetDetailAsyncStructList[i]);
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Fills both inputs of an automatic match from the inspector fields; result range settings
	/// play no part.
	/// </summary>
	public void GetAutoMatchParam(ref WiiUNexPlugin.WUNP_MATCHMAKESESSION pParam, ref WiiUNexPlugin.WUNP_MATCHMAKESEARCHCRITERIA pSearchParam) {
		GetSessionParam(ref pParam);
		GetCriteriaParam(ref pSearchParam);
	}
	
	/// <summary>
	/// Converts the inspector fields into the plugin's session struct. Numeric strings that fail to
	/// parse become 0; for example, m_GameMode "abc" gives gameMode 0.
	/// </summary>
	public void GetSessionParam(ref WiiUNexPlugin.WUNP_MATCHMAKESESSION pParam) {
		UInt32 u32 = 0;
		if(!UInt32.TryParse(m_GameMode, out u32)) {
			u32 = 0;
		}
		pParam.gameMode = u32;
		pParam.attributeCnt = m_AttrCnt;
		// The attribute arrays always have six slots. An m_AttrCnt above 6, or an m_AttrBute
		// shorter than m_AttrCnt, ends in an index exception in the loop. With a count of 0, the
		// arrays keep whatever the passed struct held.
		if(pParam.attributeCnt > 0) {
			pParam.useAttribute = new bool[6];
			pParam.attribute = new UInt32[6];
		}
		for(int i = 0; i < pParam.attributeCnt; i++) {
			// Every slot below the count is marked in use; m_AttrUse is not read here.
			pParam.useAttribute[i] = true;
			u32 = 0;
			if(!UInt32.TryParse(m_AttrBute[i], out u32)) {
				u32 = 0;
			}
			pParam.attribute[i] = u32;
		}
		
		pParam.usePolicyArg = m_UsePolicyArg;
		pParam.systemType = (uint)m_SystemType;
		pParam.policyArg = (uint)m_PolicyArg;
		
		pParam.useAppBuf = m_UseAppBuf;
		if(pParam.useAppBuf) {
			// Two bytes per UTF-16 code unit: m_AppBuf "AB" gives appBufSize 4, the same as the
			// length of Encoding.Unicode.GetBytes. The array allocated first is replaced by the
			// one GetBytes returns.
			pParam.appBufSize = (uint)(m_AppBuf.Length * 2);
			if(pParam.appBufSize > 0) {
				pParam.appBuf = new byte[pParam.appBufSize];
				pParam.appBuf = System.Text.Encoding.Unicode.GetBytes(m_AppBuf);
			} else {
				pParam.appBuf = null;
			}
		} else {
			pParam.appBufSize = 0;
			pParam.appBuf = null;
		}
		
		pParam.openParticipation = m_OpenParticipation;
		pParam.useDescription = m_UseDescription;
		pParam.description = m_Description;
		// Byte size of the UTF-16 description, capped at 256. The cap does not shorten the string
		// itself: 200 characters give 400, which is stored as 256.
		pParam.descriptionSize = (uint)(pParam.description.Length * 2);
		
		if(pParam.descriptionSize > 256) {
			pParam.descriptionSize = 256;
		}
		// In the default unchecked context, the ushort casts keep only the low 16 bits, so 70000
		// becomes 4464.
		pParam.minParticipants = (ushort)m_MinParticipants;
		pParam.maxParticipants = (ushort)m_MaxParticipants;
		
		u32 = 0;
		// Each option is mapped to its plugin flag bit. For example, MIGRATE_OWNER |
		// ALLOW_NO_PARTICIPATION, value 5, becomes 16 | 128 = 144.
		if((m_GatheringFlag & GATHERING_FLAG.MIGRATE_OWNER) > 0) {
			u32 |= 16;
		}
		if((m_GatheringFlag & GATHERING_FLAG.NO_RERSISTENT_PARTICIPATION) > 0) {
			u32 |= 64;
		}
		if((m_GatheringFlag & GATHERING_FLAG.ALLOW_NO_PARTICIPATION) > 0) {
			u32 |= 128;
		}
		pParam.flag = u32;
	}
	
	public void GetSearchParam(ref WiiUNexPlugin.WUNP_MATCHMAKESEARCHCRITERIA pParam, ref WiiUNexPlugin.WUNP_MATCHMAKERESULTRANGE pRange) {
		// Builds a complete browse request from the search fields: criteria first, then the result
		// range.
		GetCriteriaParam(ref pParam);
		GetRangeParam(ref pRange);
	}
	
	public void GetCriteriaParam(ref WiiUNexPlugin.WUNP_MATCHMAKESEARCHCRITERIA pParam) {
		
		// Copies the search fields into the criteria struct. The game mode is parsed even when
		// m_UseGameMode is false; an unparsable string gives 0.
		pParam.useGameMode = m_UseGameMode;
		UInt32 u32 = 0;
		if(!UInt32.TryParse(m_SearchGameMode, out u32)) {
			u32 = 0;
		}
		pParam.gameMode = u32;
		
		// With NONE neither minimum field is written, and with NORMAL only min0Participants is, so
		// the fields not written keep what the passed struct held. The maximum fields below follow
		// the same rule.
		pParam.minParticipantsType = (uint)m_MinParticipantsType;
		if(m_MinParticipantsType == SEARCHCRITERIA_TYPE.NORMAL) {
			pParam.min0Participants = (ushort)m_SearchMinParticipants;
		} else if(m_MinParticipantsType == SEARCHCRITERIA_TYPE.RANGE) {
			pParam.min0Participants = (ushort)m_SearchMin0Participants;
			pParam.min1Participants = (ushort)m_SearchMin1Participants;
		}
		
		pParam.maxParticipantsType = (uint)m_MaxParticipantsType;
		if(m_MaxParticipantsType == SEARCHCRITERIA_TYPE.NORMAL) {
			pParam.max0Participants = (ushort)m_SearchMaxParticipants;
		} else if(m_MaxParticipantsType == SEARCHCRITERIA_TYPE.RANGE) {
			pParam.max0Participants = (ushort)m_SearchMax0Participants;
			pParam.max1Participants = (ushort)m_SearchMax1Participants;
		}
		
		// The three arrays are sized exactly to the count. For NORMAL, only attribute0 is set,
		// from m_SearchAttribute. For RANGE, attribute0 and attribute1 come from
		// m_SearchAttribute0 and m_SearchAttribute1. NONE leaves both at 0.
		pParam.attributeCnt = (uint)m_SearchAttributeCnt;
		pParam.attributeType = new uint[pParam.attributeCnt];
		pParam.attribute0 = new uint[pParam.attributeCnt];
		pParam.attribute1 = new uint[pParam.attributeCnt];
		for(int i = 0; i < pParam.attributeCnt; i++) {
			pParam.attributeType[i] = (uint)m_SearchAttributeType[i];
			if(m_SearchAttributeType[i] == SEARCHCRITERIA_TYPE.NORMAL) {
				u32 = 0;
				if(!UInt32.TryParse(m_SearchAttribute[i], out u32)) {
					u32 = 0;
				}
				pParam.attribute0[i] = u32;
			
			} else if(m_SearchAttributeType[i] == SEARCHCRITERIA_TYPE.RANGE) {
				u32 = 0;
				if(!UInt32.TryParse(m_SearchAttribute0[i], out u32)) {
					u32 = 0;
				}
				pParam.attribute0[i] = u32;
				
				u32 = 0;
				if(!UInt32.TryParse(m_SearchAttribute1[i], out u32)) {
					u32 = 0;
				}
				pParam.attribute1[i] = u32;
			}
		}
		
		pParam.useSystemType = m_UseSystemType;
		pParam.systemType = (uint)m_SearchSystemType;
		pParam.excludeLock = m_ExcludeLock;
		pParam.vacantOnly = m_VacantOnly;
		pParam.excludeNonHostPrincipalId = m_ExcludeNonHostPrincipalId;
		pParam.selectionMethod = (uint)m_SelectionMethod;
	}
	
	public void GetRangeParam(ref WiiUNexPlugin.WUNP_MATCHMAKERESULTRANGE pRange) {
		// Parses the paging strings; the defaults, offset 0 and size 10, ask for the first ten
		// results. Text that fails to parse gives 0.
		UInt32 u32 = 0;
		if(!UInt32.TryParse(m_SearchOffset, out u32)) {
			u32 = 0;
		}
		pRange.offset = u32;
		
		u32 = 0;
		if(!UInt32.TryParse(m_SearchSize, out u32)) {
			u32 = 0;
		}
		pRange.size = u32;
	}
	
	/// <summary>
	/// One callback per notification kind. Each setter below replaces the previous callback, and
	/// null turns that kind off, since dispatch skips null callbacks.
	/// </summary>
	private NOTIFICATION_CB_STRUCT m_NotificationCBStruct;
	public struct NOTIFICATION_CB_STRUCT {
		public NotificationLobbyCB lobbyCallback;
		public NotificationBinCB binCallback;
		public NotificationTextCB textCallback;
	}
	/// <summary>
	/// type is the raw notification number from 0 to 14. param1 and param2 are 32-bit ints read
	/// from native memory and reinterpreted as uint, and msg is the optional UTF-16 text.
	/// </summary>
	public delegate void NotificationLobbyCB(int type, UInt32 param1, UInt32 param2, string msg);
	public delegate void NotificationBinCB(WiiUNexPlugin.WUNP_MESSAGEBINARYMESSAGE binMsg);
	public delegate void NotificationTextCB(WiiUNexPlugin.WUNP_MESSAGETEXTMESSAGE textMsg);
	public void SetNotification_LobbyCB(NotificationLobbyCB callback) {
		m_NotificationCBStruct.lobbyCallback = callback;
	}
	public void SetNotification_BinMsgCB(NotificationBinCB callback) {
		m_NotificationCBStruct.binCallback = callback;
	}
	public void SetNotification_TextMsgCB(NotificationTextCB callback) {
		m_NotificationCBStruct.textCallback = callback;
	}
	
	/// <summary>
	/// Returns a default struct, gathering id 0 and a null key, when index is at or past the end.
	/// index must not be negative.
	/// </summary>
	public SESSION_STRUCT GetSessionInfo(int index) {
		SESSION_STRUCT info = new SESSION_STRUCT();
		if(index < m_SessionInfoList.Count) {
			info = m_SessionInfoList[index];
		}
		return info;
	}
	/// <summary>
	/// When found, the returned array is the stored one, so writing into it changes the held key;
	/// the placeholder from JoinLobbyAsync yields null. An out-of-range index gives a fresh zeroed
	/// 32-byte array.
	/// </summary>
	public byte[] GetSessionKey(int index) {
		byte[] sessionKey = new byte[32];
		if(index < m_SessionInfoList.Count) {
			sessionKey = m_SessionInfoList[index].sessionKey;
		}
		return sessionKey;
	}
	/// <summary>
	/// Looks up by gathering id, and the first match wins. An int argument such as 5 binds to the
	/// index overload above; pass 5u to search by id.
	/// </summary>
	public byte[] GetSessionKey(uint gid) {
		byte[] sessionKey = new byte[32];
		for(int i = 0; i < m_SessionInfoList.Count; i++) {
			if(m_SessionInfoList[i].gatheringId == gid) {
				sessionKey = m_SessionInfoList[i].sessionKey;
				return sessionKey;
			}
		}
		return sessionKey;
	}
	/// <summary>
	/// Same lookup without allocating; key is left as it was when no entry matches.
	/// </summary>
	public void GetSessionKey(uint gid, ref byte[] key) {
		for(int i = 0; i < m_SessionInfoList.Count; i++) {
			if(m_SessionInfoList[i].gatheringId == gid) {
				key = m_SessionInfoList[i].sessionKey;
				return;
			}
		}
	}
	//--------------------------------
	//	検索処理と関連サンプル関数（非同期処理版）
	//--------------------------------
	public void LobbyDebugGUI(SEARCHLOBBY_ARG searchArg) {
		// Must be called while GUI is being laid out, once per frame. The first call starts an
		// async search with searchArg, and later calls ignore searchArg until ResetGUI. If the
		// request is refused at once or login fails, the state stays NOW and nothing is drawn.
		if(m_SearchProgress == SEARCH_PROGRESS.NONE) {
			m_SearchProgress = SEARCH_PROGRESS.NOW;
			
			SearchLobbyAsync(searchArg);
			
		} else if(m_SearchProgress == SEARCH_PROGRESS.NOW) {
			
		} else if(m_SearchProgress == SEARCH_PROGRESS.ERROR) {
			
		} else if(m_SearchProgress == SEARCH_PROGRESS.SUCCESS) {
			InrLobbyDebugGUI(m_SearchResult);
		}
	}
	public void LobbyDebugGUI(WiiUNexPlugin.WUNP_MATCHMAKEBROWSEEXRESULT result) {
		// Draws a result the caller already holds, without touching the search state.
		InrLobbyDebugGUI(result);
	}
	
	public void LobbyInfoDebugGUI(WiiUNexPlugin.WUNP_MATCHMAKESESSION matchMakeSession) {
		// Centers the 600-pixel panel: on a 1280-pixel-wide screen, x is 640 − 300 = 340. The
		// scroll area starts 24 pixels lower and is 540 − 24 = 516 pixels tall.
		Rect LobbyTitleGUIRect = new Rect(Screen.width/2-(DEBUGINFOGUI_WIDTH/2), DEBUGGUI_POS_Y, DEBUGINFOGUI_WIDTH, DEBUGINFOGUI_HEIGHT);
		Rect LobbyListGUIRect = new Rect(Screen.width/2-(DEBUGINFOGUI_WIDTH/2), DEBUGGUI_POS_Y+DEBUGGUI_TITLE_HEIGHT, DEBUGINFOGUI_WIDTH, DEBUGINFOGUI_HEIGHT);
		
		GUILayout.BeginArea(LobbyTitleGUIRect);
		GUILayout.Box("Lobby Info", GUILayout.Width(DEBUGINFOGUI_WIDTH), GUILayout.Height(DEBUGGUI_POS_Y));
		GUILayout.EndArea();
		
		GUILayout.BeginArea(LobbyListGUIRect);
		m_InfoScrollBarPosition = GUILayout.BeginScrollView(m_InfoScrollBarPosition, GUILayout.Width(DEBUGINFOGUI_WIDTH), GUILayout.Height(DEBUGINFOGUI_HEIGHT-DEBUGGUI_TITLE_HEIGHT));
		{
			GUILayout.BeginVertical("box");
			{
				GUILayout.BeginHorizontal("box");
				GUILayout.Label("Game Mode : ");
				GUILayout.Label(matchMakeSession.gameMode.ToString());
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal("box");
				GUILayout.Label("Attribute[" + matchMakeSession.attributeCnt.ToString() + "] : ");
				// Lists only slots flagged in useAttribute; both arrays must hold at least
				// attributeCnt entries.
				for(int i = 0; i < matchMakeSession.attributeCnt; i++) {
					if(matchMakeSession.useAttribute[i]) {
						GUILayout.Label(matchMakeSession.attribute[i].ToString() + " ");
					}
				}
				GUILayout.EndHorizontal();
				
				string buffer = "";
				// INVALID hides the row; an unlisted number shows an empty name.
				if(matchMakeSession.systemType != (uint)MATCHMAKE_SYSTEM_TYPE.INVALID) {
					if(matchMakeSession.systemType == (uint)MATCHMAKE_SYSTEM_TYPE.ANYBODY) {
						buffer = "ANYBODY";
					} else if(matchMakeSession.systemType == (uint)MATCHMAKE_SYSTEM_TYPE.FRIEND) {
						buffer = "FRIEND";
					} else if(matchMakeSession.systemType == (uint)MATCHMAKE_SYSTEM_TYPE.PERSISTENT_GATHERING) {
						buffer = "PERSISTENT_GATHERING";
					} else if(matchMakeSession.systemType == (uint)MATCHMAKE_SYSTEM_TYPE.OLV_COMMUNITY) {
						buffer = "OLV_COMMUNITY";
					}
					
					GUILayout.BeginHorizontal("box");
					GUILayout.Label("System Type : ");
					GUILayout.Label(buffer);
					GUILayout.EndHorizontal();
				}
				
				if(matchMakeSession.usePolicyArg) {
					string polictStr = "";
					if(matchMakeSession.policyArg == (uint)FRIEND_POLICY.CLOSE_ON_OWNER_MIGRATION) {
						polictStr = "CLOSE_ON_OWNER_MIGRATION";
					} else if(matchMakeSession.policyArg == (uint)FRIEND_POLICY.WITHOUT_CLOSE) {
						polictStr = "WITHOUT_CLOSE";
					}
					
					GUILayout.BeginHorizontal("box");
					GUILayout.Label("Policy : ");
					GUILayout.Label(polictStr);
					GUILayout.EndHorizontal();
				}
				
				if(matchMakeSession.useAppBuf) {
					if(matchMakeSession.appBufSize > 0) {
						GUILayout.BeginHorizontal("box");
						GUILayout.Label("AppBuf :");
						uint appBufSize = matchMakeSession.appBufSize;
						// Prints at most the first eight bytes, each as a decimal number, followed
						// by "..." when the buffer is longer.
						if(appBufSize > 8) {
							appBufSize = 8;
						}
						for(int i = 0; i < appBufSize; i++) {
							GUILayout.Label(" " + matchMakeSession.appBuf[i]);
						}
						if(matchMakeSession.appBufSize > 8) {
							GUILayout.Label("...");
						}
						GUILayout.EndHorizontal();
					}
				}
				
				GUILayout.BeginHorizontal("box");
				GUILayout.Label("Participation : ");
				if(matchMakeSession.openParticipation) {
					GUILayout.Label("Open");
				} else {
					GUILayout.Label("Close");
				}
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal("box");
				GUILayout.Label("Gathering ID : ");
				GUILayout.Label(matchMakeSession.gatheringId.ToString());
				GUILayout.EndHorizontal();
				
				if(matchMakeSession.useDescription) {
					string description = matchMakeSession.description;
					// Descriptions longer than 32 characters are cut to 32 and marked with "...".
					if(description.Length > 32) {
						description = description.Remove(32);
					}
					
					GUILayout.BeginHorizontal("box");
					GUILayout.Label("Description : ");
					if(matchMakeSession.description.Length > 32) {
						GUILayout.Label(description + "...");
					} else {
						GUILayout.Label(description);
					}
					GUILayout.EndHorizontal();
				}
				
				GUILayout.BeginHorizontal("box");
				GUILayout.Label("Owner PID : ");
				GUILayout.Label(matchMakeSession.ownerPrincipalId.ToString());
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal("box");
				GUILayout.Label("Host PID : ");
				GUILayout.Label(matchMakeSession.hostPrincipalId.ToString());
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal("box");
				GUILayout.Label("Min Participants : ");
				GUILayout.Label(matchMakeSession.minParticipants.ToString());
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal("box");
				GUILayout.Label("Max Participants : ");
				GUILayout.Label(matchMakeSession.maxParticipants.ToString());
				GUILayout.EndHorizontal();
				
				string flagString = "";
				int assignCount = 0;
				// Tests the flag word against the enum's own values 1, 2 and 4. Every name after
				// the first is prefixed with " : ", so a word with only bit 2 set reads " :
				// NO_RERSISTENT_PARTICIPATION".
				if((matchMakeSession.flag & (uint)GATHERING_FLAG.MIGRATE_OWNER) > 0) {
					flagString = "MIGRATE_OWNER";
					assignCount++;
				}
				if((matchMakeSession.flag & (uint)GATHERING_FLAG.NO_RERSISTENT_PARTICIPATION) > 0) {
					flagString += " : NO_RERSISTENT_PARTICIPATION";
					assignCount++;
				}
				if((matchMakeSession.flag & (uint)GATHERING_FLAG.ALLOW_NO_PARTICIPATION) > 0) {
					flagString += " : ALLOW_NO_PARTICIPATION";
					assignCount++;
				}
				if(assignCount > 0) {
					GUILayout.BeginHorizontal("box");
					GUILayout.Label("Gathering Flag : ");
					GUILayout.Label(flagString);
					GUILayout.EndHorizontal();
				}
			}
			GUILayout.EndVertical();
		}
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}
	public void ResetGUI() {
		// Lets the next LobbyDebugGUI call start a new search. A search already in flight still
		// finishes and then sets SUCCESS or ERROR.
		m_SearchProgress = SEARCH_PROGRESS.NONE;
	}
	
	private void UpdateAsyncResult() {
		// Declared outside the loop. A create completion with a null id pointer reports the id an
		// earlier create read in this pass, or 0.
		UInt32 gatheringId = 0;
		WiiUNexPlugin.WUNP_MATCHMAKEBROWSEEXRESULT searchResult = new WiiUNexPlugin.WUNP_MATCHMAKEBROWSEEXRESULT();
		
		// Handles each completion in the base class's list. The WUNC_ASYNC tag picks the pending
		// list and asyncId picks the entry. Native result pointers are decoded, the callback fires
		// with ret true only for network error code 0, and the entry is removed. This method does
		// not clear the list itself.
		foreach(WUNC_ASYNCRESULT asyncResult in s_AsyncResultList) {
			bool ret = false;
			// The codes of the last processed result stay in the base fields after the loop.
			m_NetErrCode = asyncResult.netErrCode;
			m_ReturnCode = asyncResult.returnCode;
			if(m_NetErrCode != 0) {
				WUNC_LOG("U:: *** NetworkErrorCode:" + m_NetErrCode.ToString());
				WUNC_LOG(String.Format("U:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
			}
			
			switch((WUNC_ASYNC)asyncResult.num) {
				case WUNC_ASYNC.AUTOMATCH: {
					for(int i = m_AutoMatchAsyncStructList.Count - 1; i >= 0; i--) {
						if(m_AutoMatchAsyncStructList[i].asyncid == asyncResult.asyncId) {
							byte[] sessionKey = new byte[32];
							WiiUNexPlugin.WUNP_MATCHMAKESESSION matchMakeSession = new WiiUNexPlugin.WUNP_MATCHMAKESESSION();
							if(m_NetErrCode == 0) {
								ret = true;
								// The session struct and the 32-byte key are copied out of plugin
								// memory before the session is recorded under the gathering id the
								// struct carries.
								WiiUNexPlugin.Matchmake_ExchangeSession(ref matchMakeSession, asyncResult.pParam1);
								Marshal.Copy(asyncResult.pParam2, sessionKey, 0, 32);
								
								SESSION_STRUCT info = new SESSION_STRUCT();
								info.gatheringId = matchMakeSession.gatheringId;
								info.sessionKey = sessionKey;
								m_SessionInfoList.Add(info);
							}
							// Fires on success and on failure; on failure the callback gets a
							// default session and a zeroed key.
							m_AutoMatchAsyncStructList[i].callback?.Invoke(ret, matchMakeSession, sessionKey, m_NetErrCode, m_ReturnCode);
							m_AutoMatchAsyncStructList.Remove(m_AutoMatchAsyncStructList[i]);
						}
					}
					break;
				}
				case WUNC_ASYNC.REGISTERGATHERING: {
					for(int i = m_CreateLobbyAsyncStructList.Count - 1; i >= 0; i--) {
						if(m_CreateLobbyAsyncStructList[i].asyncid == asyncResult.asyncId) {
							byte[] sessionKey = new byte[32];
							if(m_NetErrCode == 0) {
								ret = true;
								if(asyncResult.pParam1 != IntPtr.Zero) {
									// The gathering id is read as a 32-bit int and reinterpreted
									// as unsigned.
									gatheringId = (UInt32)Marshal.ReadInt32(asyncResult.pParam1);
								}
								Marshal.Copy(asyncResult.pParam2, sessionKey, 0, 32);
								
								SESSION_STRUCT info = new SESSION_STRUCT();
								info.gatheringId = gatheringId;
								info.sessionKey = sessionKey;
								m_SessionInfoList.Add(info);
							}
							m_CreateLobbyAsyncStructList[i].callback?.Invoke(ret, gatheringId, sessionKey, m_NetErrCode, m_ReturnCode);
							m_CreateLobbyAsyncStructList.Remove(m_CreateLobbyAsyncStructList[i]);
						}
					}
					break;
				}
				case WUNC_ASYNC.UPDATESESSION: {
					for(int i = m_UpdateLobbyAsyncStructList.Count - 1; i >= 0; i--) {
						if(m_UpdateLobbyAsyncStructList[i].asyncid == asyncResult.asyncId) {
							if(m_NetErrCode == 0) {
								ret = true;
							}
							m_UpdateLobbyAsyncStructList[i].callback?.Invoke(ret, m_NetErrCode, m_ReturnCode);
							m_UpdateLobbyAsyncStructList.Remove(m_UpdateLobbyAsyncStructList[i]);
						}
					}
					break;
				}
				case WUNC_ASYNC.SEARCHGATHERING: {
					for(int i = m_SearchLobbyAsyncStructList.Count - 1; i >= 0; i--) {
						if(m_SearchLobbyAsyncStructList[i].asyncid == asyncResult.asyncId) {
							if(m_NetErrCode == 0) {
								ret = true;
								// Also drives the debug panel state, even for searches that
								// LobbyDebugGUI did not start.
								m_SearchProgress = SEARCH_PROGRESS.SUCCESS;
								WiiUNexPlugin.Matchmake_ExchangeBrowseResultEX(ref searchResult, asyncResult.pParam1);
							} else {
								m_SearchProgress = SEARCH_PROGRESS.ERROR;
							}
							if(m_SearchLobbyAsyncStructList[i].callback != null) {
								// m_SearchResult is refreshed only when a callback exists, so a
								// search without a callback leaves the panel showing the earlier
								// result.
								m_SearchResult = searchResult;
								m_SearchLobbyAsyncStructList[i].callback(ret, searchResult, m_NetErrCode, m_ReturnCode);
							}
							m_SearchLobbyAsyncStructList.Remove(m_SearchLobbyAsyncStructList[i]);
						}
					}
					break;
				}
				case WUNC_ASYNC.WITHSESSION: {
					for(int i = m_JoinLobbyAsyncStructList.Count - 1; i >= 0; i--) {
						if(m_JoinLobbyAsyncStructList[i].asyncid == asyncResult.asyncId) {
							byte[] sessionKey = new byte[32];
							if(m_NetErrCode == 0) {
								ret = true;
								if(asyncResult.pParam1 != IntPtr.Zero) {
									// A join completion carries the key in pParam1. The
									// placeholder from JoinLobbyAsync is swapped for a keyed entry
									// with asyncid 0 appended at the end, which changes index
									// order. A null pointer leaves the placeholder in place and
									// reports a zeroed key.
									Marshal.Copy(asyncResult.pParam1, sessionKey, 0, 32);
									for(int j = m_SessionInfoList.Count - 1; j >= 0; j--) {
										if(m_SessionInfoList[j].asyncid == asyncResult.asyncId) {
											SESSION_STRUCT info = new SESSION_STRUCT();
											info.sessionKey = sessionKey;
											info.gatheringId = m_SessionInfoList[j].gatheringId;
											m_SessionInfoList.Remove(m_SessionInfoList[j]);
											m_SessionInfoList.Add(info);
										}
									}
								}
							} else {
								// On failure the placeholder is dropped, so no keyless entry is
								// left behind.
								for(int j = m_SessionInfoList.Count - 1; j >= 0; j--) {
									if(m_SessionInfoList[j].asyncid == asyncResult.asyncId) {
										m_SessionInfoList.Remove(m_SessionInfoList[j]);
									}
								}
							}
							m_JoinLobbyAsyncStructList[i].callback?.Invoke(ret, sessionKey, m_NetErrCode, m_ReturnCode);
							m_JoinLobbyAsyncStructList.Remove(m_JoinLobbyAsyncStructList[i]);
						}
					}
					break;
				}
				case WUNC_ASYNC.ENDPARTICIPATION: {
					for(int i = m_EndLobbyAsyncStructList.Count - 1; i >= 0; i--) {
						if(m_EndLobbyAsyncStructList[i].asyncid == asyncResult.asyncId) {
							if(m_NetErrCode == 0) {
								ret = true;
								// Removes held entries whose asyncid equals this leave request's
								// id. EndLobbyAsync already dropped the entries for the gathering
								// when it issued the request.
								for(int j = m_SessionInfoList.Count - 1; j >= 0; j--) {
									if(m_SessionInfoList[j].asyncid == asyncResult.asyncId) {
										m_SessionInfoList.Remove(m_SessionInfoList[j]);
									}
								}
							}
							m_EndLobbyAsyncStructList[i].callback?.Invoke(ret, m_NetErrCode, m_ReturnCode);
							m_EndLobbyAsyncStructList.Remove(m_EndLobbyAsyncStructList[i]);
						}
					}
					break;
				}
				case WUNC_ASYNC.OPENPARTICIPATION: {
					for(int i = m_OpenLobbyAsyncStructList.Count - 1; i >= 0; i--) {
						if(m_OpenLobbyAsyncStructList[i].asyncid == asyncResult.asyncId) {
							if(m_NetErrCode == 0) {
								ret = true;
							}
							m_OpenLobbyAsyncStructList[i].callback?.Invoke(ret, m_NetErrCode, m_ReturnCode);
							m_OpenLobbyAsyncStructList.Remove(m_OpenLobbyAsyncStructList[i]);
						}
					}
					break;
				}
				case WUNC_ASYNC.CLOSEPARTICIPATION: {
					for(int i = m_CloseLobbyAsyncStructList.Count - 1; i >= 0; i--) {
						if(m_CloseLobbyAsyncStructList[i].asyncid == asyncResult.asyncId) {
							if(m_NetErrCode == 0) {
								ret = true;
							}
							m_CloseLobbyAsyncStructList[i].callback?.Invoke(ret, m_NetErrCode, m_ReturnCode);
							m_CloseLobbyAsyncStructList.Remove(m_CloseLobbyAsyncStructList[i]);
						}
					}
					break;
				}
				case WUNC_ASYNC.UNREGISTERGATHERING: {
					for(int i = m_DelLobbyAsyncStructList.Count - 1; i >= 0; i--) {
						if(m_DelLobbyAsyncStructList[i].asyncid == asyncResult.asyncId) {
							if(m_NetErrCode == 0) {
								ret = true;
								// Same removal by request id as for leaving; DeleteLobbyAsync
								// already dropped the entries keyed by gathering id.
								for(int j = m_SessionInfoList.Count - 1; j >= 0; j--) {
									if(m_SessionInfoList[j].asyncid == asyncResult.asyncId) {
										m_SessionInfoList.Remove(m_SessionInfoList[j]);
									}
								}
							}
							m_DelLobbyAsyncStructList[i].callback?.Invoke(ret, m_NetErrCode, m_ReturnCode);
							m_DelLobbyAsyncStructList.Remove(m_DelLobbyAsyncStructList[i]);
						}
					}
					break;
				}
				case WUNC_ASYNC.GETSTATEPARTICIPANTDETAIL: {
					for(int i = m_GetDetailAsyncStructList.Count - 1; i >= 0; i--) {
						if(m_GetDetailAsyncStructList[i].asyncid == asyncResult.asyncId) {
							WiiUNexPlugin.WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT getdetailResult = new WiiUNexPlugin.WUNP_MATCHMAKEGETDETAILPARTICIPANTSRESULT();
							if(m_NetErrCode == 0) {
								ret = true;
								// Details are unpacked only when the plugin supplied a pointer.
								// Without one, success is reported with an empty result.
								if(asyncResult.pParam1 != IntPtr.Zero) {
									WiiUNexPlugin.Matchmake_ExchangeGetDetailParticipant(ref getdetailResult, asyncResult.pParam1);
								}
							}
							m_GetDetailAsyncStructList[i].callback?.Invoke(ret, getdetailResult, m_NetErrCode, m_ReturnCode);
							m_GetDetailAsyncStructList.Remove(m_GetDetailAsyncStructList[i]);
						}
					}
					break;
				}
			}
		}
	}
	
	private void UpdateNofitcation() {
		// Declared outside the loop. When a notification lacks a parameter pointer, the value from
		// an earlier notification in the same pass, or the initial 0 or empty string, is passed
		// on.
		int param1 = 0;
		int param2 = 0;
		string msg = "";
		
		// Forwards each queued native notification to the registered callback for its kind: types
		// 0 to 14 go to the lobby callback, 15 to the text callback and 16 to the binary callback.
		// Any other type is ignored. This method does not clear the list.
		foreach(WUNC_NOTIFICATION notification in s_NotificationList) {
			switch(notification.type) {
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
				case 11:
				case 12:
				case 13:
				case 14: {
					if(notification.pParam1 != IntPtr.Zero) {
						param1 = Marshal.ReadInt32(notification.pParam1);
					}
					if(notification.pParam2 != IntPtr.Zero) {
						param2 = Marshal.ReadInt32(notification.pParam2);
					}
					WiiUNexPlugin.WUNP_NOTIFICATION_STRINGPARAM stringParam = new WiiUNexPlugin.WUNP_NOTIFICATION_STRINGPARAM();
					if(notification.pParam3 != IntPtr.Zero) {
						stringParam = (WiiUNexPlugin.WUNP_NOTIFICATION_STRINGPARAM)Marshal.PtrToStructure(notification.pParam3, typeof(WiiUNexPlugin.WUNP_NOTIFICATION_STRINGPARAM));
						if(stringParam.textLen > 0) {
							// textLen is taken as a UTF-16 character count, since PtrToStringUni
							// reads that many characters.
							msg = Marshal.PtrToStringUni(stringParam.pText, (int)stringParam.textLen);
						}
					}
					m_NotificationCBStruct.lobbyCallback?.Invoke(notification.type, (uint)param1, (uint)param2, msg);
					// Notification 12 also drops held sessions whose gathering id equals param1,
					// compared as signed ints, after the callback has run.
					if(notification.type == 12) {
						for(int i = m_SessionInfoList.Count - 1; i >= 0; i--) {
							if((int)m_SessionInfoList[i].gatheringId == param1) {
								m_SessionInfoList.Remove(m_SessionInfoList[i]);
							}
						}
					}
					break;
				}
				case 15: {
					// The text message struct is read directly from pParam1 with
					// Marshal.PtrToStructure.
					WiiUNexPlugin.WUNP_MESSAGETEXTMESSAGE textMsg = (WiiUNexPlugin.WUNP_MESSAGETEXTMESSAGE)Marshal.PtrToStructure(notification.pParam1, typeof(WiiUNexPlugin.WUNP_MESSAGETEXTMESSAGE));
					m_NotificationCBStruct.textCallback?.Invoke(textMsg);
					break;
				}
				case 16: {
					WiiUNexPlugin.WUNP_MESSAGEBINARYMESSAGE binMsg = new WiiUNexPlugin.WUNP_MESSAGEBINARYMESSAGE();
					// Binary messages are unpacked by the plugin helper into binMsg rather than
					// read as a struct.
					WiiUNexPlugin.Message_ExchangeBinData(ref binMsg, notification.pParam1);
					m_NotificationCBStruct.binCallback?.Invoke(binMsg);
					break;
				}
			}
		}
	}
	
	//--------------------------------
	//	共通処理関数
	//--------------------------------
	private void InrLobbyDebugGUI(WiiUNexPlugin.WUNP_MATCHMAKEBROWSEEXRESULT result) {
		// Draws the browse result list: a title strip, then one box per gathering in a scroll
		// view, or "None Lobby" when count is 0. On a 1280-pixel-wide screen the 540-pixel panel
		// starts at x = 640 − 270 = 370, and the scroll view is 400 − 24 = 376 tall.
		Rect LobbyTitleGUIRect = new Rect(Screen.width/2-(DEBUGGUI_WIDTH/2), DEBUGGUI_POS_Y, DEBUGGUI_WIDTH, DEBUGGUI_HEIGHT);
		Rect LobbyListGUIRect = new Rect(Screen.width/2-(DEBUGGUI_WIDTH/2), DEBUGGUI_POS_Y+DEBUGGUI_TITLE_HEIGHT, DEBUGGUI_WIDTH, DEBUGGUI_HEIGHT);
		
		GUILayout.BeginArea(LobbyTitleGUIRect);
		GUILayout.Box("Lobby List", GUILayout.Width(DEBUGGUI_WIDTH), GUILayout.Height(DEBUGGUI_TITLE_HEIGHT));
		GUILayout.EndArea();

		GUILayout.BeginArea(LobbyListGUIRect);
		if(result.count > 0) {
			m_SearchScrollBarPosition = GUILayout.BeginScrollView(m_SearchScrollBarPosition, GUILayout.Width(DEBUGGUI_WIDTH), GUILayout.Height(DEBUGGUI_HEIGHT-DEBUGGUI_TITLE_HEIGHT));
			{
				// result.result must hold at least count entries.
				for(int i = 0; i < result.count; i++) {
					GUILayout.BeginVertical("box");
					{
						GUILayout.BeginHorizontal("box");
						{
							GUILayout.BeginHorizontal("box");
							GUILayout.Label("Gathering ID : ");
							GUILayout.Label(result.result[i].gatheringId.ToString());
							GUILayout.EndHorizontal();
						
							GUILayout.BeginHorizontal("box");
							GUILayout.Label("Owner PID : ");
							GUILayout.Label(result.result[i].ownerPrincipalId.ToString());
							GUILayout.EndHorizontal();
						
							GUILayout.BeginHorizontal("box");
							GUILayout.Label("game Mode : ");
							GUILayout.Label(result.result[i].gameMode.ToString());
							GUILayout.EndHorizontal();
						
							if(result.result[i].useDescription) {
								GUILayout.BeginHorizontal("box");
								GUILayout.Label("Description : ");
								GUILayout.Label(result.result[i].description);
								GUILayout.EndHorizontal();
							}

							GUILayout.EndHorizontal();
						}
						GUILayout.EndVertical();
					}
				}
			}
			GUILayout.EndScrollView();
		} else {
			GUILayout.BeginVertical("box");
			GUILayout.Label("None Lobby");
			GUILayout.EndVertical();
		}
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Records one matchmaking access of the given type. It returns true, logging a warning for the
	/// listed types, when more than 10 accesses of that type fall within the last 60 seconds. The
	/// list is shared through the base class and kept newest first. Callers in this class ignore
	/// the return value.
	/// </summary>
	private bool GuidelineSafeMatchMake(int type) {
		bool result = false;
		GUIDELINE_ACCESS_FREQUENCY freq = new GUIDELINE_ACCESS_FREQUENCY();
		freq.type = type;
		freq.time = Time.realtimeSinceStartup;
		
		// Putting the newest entry at index 0 keeps the list in descending time order, which the
		// trimming below relies on.
		s_SafeGuidelineMatchMakeList.Insert(0, freq);
		
		for(int i = 0; i < s_SafeGuidelineMatchMakeList.Count; i++) {
			// The first entry more than 60 seconds older than the newest, and everything after it,
			// is discarded. For example, with times 100, 70, 39 and 20, the gap at 39 is 61, so 39
			// and 20 are removed.
			if(s_SafeGuidelineMatchMakeList[0].time - s_SafeGuidelineMatchMakeList[i].time > 60.0f) {
				s_SafeGuidelineMatchMakeList.RemoveRange(i, s_SafeGuidelineMatchMakeList.Count-i);
				break;
			}
		}
		// The count includes the access just recorded, so the eleventh access of one type within
		// 60 seconds is the first to return true.
		int num = 0;
		for(int i = 0; i < s_SafeGuidelineMatchMakeList.Count; i++) {
			if(s_SafeGuidelineMatchMakeList[i].type == type) {
				num++;
			}
		}
		if(num > 10) {
			result = true;
			// A type with no case below still returns true but writes no log line.
			switch((GUIDELINE_ACCESS)type) {
				case GUIDELINE_ACCESS.UNREGISTERGATHERING: {
					WUNC_LOG($"Calls to delete gatherings exceeded 10 in one minute.");
					break;
				}
				case GUIDELINE_ACCESS.ENDPARTICIPATION: {
					WUNC_LOG($"Calls to leave gatherings exceeded 10 in one minute.");
					break;
				}
				case GUIDELINE_ACCESS.LEAVESESSION: {
					WUNC_LOG($"Calls to leave gatherings exceeded 10 in one minute.");
					break;
				}
				case GUIDELINE_ACCESS.SEARCHGATHERINGBYOWNERIDS: {
					WUNC_LOG($"Calls to search for gatherings based on owner IDs exceeded 10 in one minute.");
					break;
				}
				case GUIDELINE_ACCESS.GETSESSIONURL: {
					WUNC_LOG($"Calls to get session URLs exceeded 10 in one minute.");
					break;
				}
				case GUIDELINE_ACCESS.GETSTATEPARTICIPANTDETAIL: {
					WUNC_LOG($"Calls to get participant information exceeded 10 in one minute.");
					break;
				}
				case GUIDELINE_ACCESS.UPDATESESSION: {
					WUNC_LOG($"Calls to update session exceeded 10 in one minute.");
					break;
				}
				case GUIDELINE_ACCESS.UPDATEGATHERINGOWNERSHIP: {
					WUNC_LOG($"Calls to change the gathering owner exceeded 10 in one minute.");
					break;
				}
				case GUIDELINE_ACCESS.GETGATHERINGURLS: {
					WUNC_LOG($"Calls to get participant URLs exceeded 10 in one minute.");
					break;
				}
				case GUIDELINE_ACCESS.AUTOSEARCHMATCHMAKE: {
					WUNC_LOG($"Calls to perform automatic matchmaking exceeded 10 in one minute.");
					break;
				}
				case GUIDELINE_ACCESS.REGISTERGATHERING: {
					WUNC_LOG($"Calls to create a gathering exceeded 10 in one minute.");
					break;
				}
				case GUIDELINE_ACCESS.CREATEPERSISTENTGATHERING: {
					WUNC_LOG($"Calls to create a persistent gathering exceeded 10 in one minute.");
					break;
				}
				case GUIDELINE_ACCESS.SEARCHGATHERING: {
					WUNC_LOG($"Calls to search for gatherings exceeded 10 in one minute.");
					break;
				}
				case GUIDELINE_ACCESS.WITHSESSION: {
					WUNC_LOG($"Calls to join a gathering exceeded 10 in one minute.");
					break;
				}
			}
		}
		return result;
	}
}
