/*
 * Connects a Unity component to a native networking plugin through unmanaged buffers that the
 * plugin fills. Awake turns the inspector settings into byte sizes and login info, then allocates
 * and prefills the shared result, notification, station and direct-stream blocks. On a system
 * whose OS string contains "Cafe OS", Update polls the plugin once per frame, copies results and
 * notifications into managed lists, and hands finished async login, logout and unique-ID requests
 * to the callbacks queued when they started. LateUpdate clears those lists and the frame guard.
 * The state is static and shared by all instances, and a one-minute log counts connectivity and
 * unique-ID requests.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using System.Linq;

/// <summary>
/// Inspector fields are read only in Awake, so changes made at runtime take effect only through the
/// NexInit overload that takes explicit arguments. Most plugin state lives in static fields, so
/// every instance reads and overwrites the same buffers and pending lists.
/// </summary>
public class WUNC_Core : MonoBehaviour {
    // WUNCバージョン
    public const int WUNC_VERSION = 19;
    // 折りたたみ True：折りたたみ中 False：折りたたみ解除中
    public bool     m_Fold;
    // ゲームサーバID（NEX）
    public string   m_GameServerId  = "0x00000000";
    // アクセスキー
    public string   m_AccessKey     = "12345678";
    // NEXで使用するライブラリ
    public NEX_USE_LIB      m_Uselib = NEX_USE_LIB.SSL | NEX_USE_LIB.HTTP;
    // NEXで使用するメモリサイズ（単位：KB）
    public int      m_MemSize       = 2448;
    // NEXで予備に確保するメモリサイズ（単位：KB）
    public int      m_ReserveMemSize = 400;
    // 非同期処理で使用するタイムアウト時間（単位ミリ秒）
    public int      m_TimeOut       = 1000 * 60;

    /// <summary>
    /// A newest-first log of request types and times, filled and pruned by GuidelineSafeCore. It is
    /// static, so every instance shares one request-frequency window.
    /// </summary>
    protected static List<GUIDELINE_ACCESS_FREQUENCY> s_SafeGuidelineCoreList           = new List<GUIDELINE_ACCESS_FREQUENCY>();
    protected static List<GUIDELINE_ACCESS_FREQUENCY> s_SafeGuidelineDataStoreList      = new List<GUIDELINE_ACCESS_FREQUENCY>();
    protected static List<GUIDELINE_ACCESS_FREQUENCY> s_SafeGuidelineRankingList        = new List<GUIDELINE_ACCESS_FREQUENCY>();
    protected static List<GUIDELINE_ACCESS_FREQUENCY> s_SafeGuidelineMatchMakeList      = new List<GUIDELINE_ACCESS_FREQUENCY>();

    /// <summary>
    /// Holds the ID returned by a login. It is set to 0 before an async login starts and again when
    /// its result arrives, so a failed login reports 0.
    /// </summary>
    private static uint     s_Pid               = 0;        // PID
    /// <summary>
    /// Written by GetUniqueID and by the type-101 completion in Update. It is reset to 0 whenever
    /// the result fails or holds no value.
    /// </summary>
    private static ulong    s_Uid               = 0;        // UID
    /// <summary>
    /// Checked in Awake. Calling SetInitStationInfo(false) before an instance's Awake skips the
    /// station buffer allocation for that instance.
    /// </summary>
    private static bool     s_InitStationInfo   = true;

    /// <summary>
    /// Update sets this and LateUpdate clears it. Because it is static, only the first component to
    /// run Update in a frame polls the plugin, and the others return early.
    /// </summary>
    public static bool      s_NexUpdateF        = false;    // true：処理中

    // ======================================================
    // 非同期処理用
    // ======================================================
    private static WiiUNexPlugin.WUNP_ASYNCRESULT_INT   s_AsyncResult       = new WiiUNexPlugin.WUNP_ASYNCRESULT_INT();     // 非同期処理結果
    /// <summary>
    /// Rebuilt from the unmanaged arrays by CalcAsyncResult and emptied in LateUpdate. Other code
    /// sees a frame's results only between Update and LateUpdate.
    /// </summary>
    public static List<WUNC_ASYNCRESULT>                s_AsyncResultList   = new List<WUNC_ASYNCRESULT>();
    // ======================================================
    // 通知処理用
    // ======================================================
    private static WiiUNexPlugin.WUNP_NOTIFICATION_INT  s_Notification      = new WiiUNexPlugin.WUNP_NOTIFICATION_INT();    // 通知
    /// <summary>
    /// Filled by CalcNotificationResult and emptied in LateUpdate, the same per-frame lifetime as
    /// s_AsyncResultList.
    /// </summary>
    public static List<WUNC_NOTIFICATION>               s_NotificationList  = new List<WUNC_NOTIFICATION>();                // 通知
    // ======================================================
    // ステーション情報
    // ======================================================
    protected static WiiUNexPlugin.WUNP_STATION_INT     s_StationResult     = new WiiUNexPlugin.WUNP_STATION_INT();         // ステーション情報
    /// <summary>
    /// A managed mirror handed out by GetStation and searched by the GetStationInfoTo* lookups.
    /// Awake sizes pInfo to max and copies count from s_StationResult.
    /// </summary>
    public static WiiUNexPlugin.WUNP_STATION            s_Station           = new WiiUNexPlugin.WUNP_STATION();
    // ======================================================
    // ダイレクトストリーム
    // ======================================================
    protected static WiiUNexPlugin.WUNP_DIRECTSTREAM_INT s_DirectStream     = new WiiUNexPlugin.WUNP_DIRECTSTREAM_INT();    // ダイレクトストリーム

    /// <summary>
    /// Requests whose async start succeeded wait here, each holding the async_id the plugin issued.
    /// Update removes an entry when a result with a matching asyncId arrives, after calling its
    /// callback.
    /// </summary>
    private static List<LOGIN_ARG>              s_NGSLoginAsyncArgList      = new List<LOGIN_ARG>();
    private static List<LOGOUT_ARG>             s_NGSLogoutAsyncArgList     = new List<LOGOUT_ARG>();
    private static List<GETUID_ARG>             s_GetUIDArgList             = new List<GETUID_ARG>();

    // メモリサイズ（単位：B）
    private uint            m_uMemSize          = 0;
    // 予備メモリサイズ（単位：B）
    private uint            m_uReserveMemSize   = 0;
    // NGS情報構造体
    private WiiUNexPlugin.WUNP_NGSINFO  m_NgsInfo = new WiiUNexPlugin.WUNP_NGSINFO();
    // エラーコード
    protected uint          m_NetErrCode    = 0;
    protected int           m_ReturnCode    = 0;

    // =============================================================================
    // WUNC_Core::Awake()
    //
    // 概　要： オブジェクト生成
    // 引　数： なし
    // 戻り値： なし
    // =============================================================================
    public virtual void Awake() {
        // The multiply is done in int before the cast to uint. The default settings stay far below
        // int.MaxValue.
        m_uMemSize          = (uint)((int)m_MemSize * 1024);
        m_uReserveMemSize   = (uint)((int)m_ReserveMemSize * 1024);

        // ゲームサーバID（NEX）
        m_NgsInfo.gameServerId  = Convert.ToUInt32(m_GameServerId, 16);
        // アクセスキー
        m_NgsInfo.pAccessKey    = m_AccessKey.ToCharArray();
        // 非同期処理で使用するタイムアウト時間
        m_NgsInfo.timeOut       = (uint)m_TimeOut;   

        m_NetErrCode        = 0;
        m_ReturnCode        = 0;

        // 非同期処理の結果初期化
        s_AsyncResult.count = 0;
        // The plugin can report at most 20 async results per poll. Each parallel array below holds
        // 20 four-byte ints, so dataSize is 80 bytes.
        s_AsyncResult.max   = 20;

        int dataSize = Marshal.SizeOf(typeof(int)) * (int)s_AsyncResult.max;
        // Memory from AllocHGlobal is not initialized, which is why every slot is filled with
        // known values below before the plugin sees the block.
        s_AsyncResult.pNum          = Marshal.AllocHGlobal(dataSize);
        s_AsyncResult.pNetErrCode   = Marshal.AllocHGlobal(dataSize);
        s_AsyncResult.pReturnCode   = Marshal.AllocHGlobal(dataSize);
        s_AsyncResult.pAsyncId      = Marshal.AllocHGlobal(dataSize);
        s_AsyncResult.pParam1       = Marshal.AllocHGlobal(dataSize);
        s_AsyncResult.pParam2       = Marshal.AllocHGlobal(dataSize);

        int[] num           = new int[s_AsyncResult.max];
        int[] netErrCode    = new int[s_AsyncResult.max];
        int[] returnCode    = new int[s_AsyncResult.max];
        int[] asyncId       = new int[s_AsyncResult.max];
        int[] param1        = new int[s_AsyncResult.max];
        int[] param2        = new int[s_AsyncResult.max];
        // num starts at -1 to mark a slot that holds no result. The other fields start at 0.
        for (int i = 0; i < s_AsyncResult.max; i++) {
            num[i]       = -1;
            netErrCode[i]       = 0;
            returnCode[i]       = 0;
            asyncId[i]          = 0;
            param1[i]           = 0;
            param2[i]           = 0;
        }
        // Writes the prefilled managed arrays into the unmanaged blocks, one block per field, so
        // the plugin reads parallel arrays indexed by result slot.
        Marshal.Copy(num,       0, s_AsyncResult.pNum,      (int)s_AsyncResult.max);
        Marshal.Copy(netErrCode,0, s_AsyncResult.pNetErrCode,(int)s_AsyncResult.max);
        Marshal.Copy(returnCode,0, s_AsyncResult.pReturnCode,(int)s_AsyncResult.max);
        Marshal.Copy(asyncId,   0, s_AsyncResult.pAsyncId,   (int)s_AsyncResult.max);
        Marshal.Copy(param1,    0, s_AsyncResult.pParam1,    (int)s_AsyncResult.max);
        Marshal.Copy(param2,    0, s_AsyncResult.pParam2,    (int)s_AsyncResult.max);

        // 通知を初期化
        s_Notification.count = 0;
        // Notifications use the same 20-slot layout, with four int-sized fields per slot.
        s_Notification.max   = 20;

        dataSize = Marshal.SizeOf(typeof(int)) * (int)s_Notification.max;
        s_Notification.pType       = Marshal.AllocHGlobal(dataSize);
        s_Notification.pParam1     = Marshal.AllocHGlobal(dataSize);
        s_Notification.pParam2     = Marshal.AllocHGlobal(dataSize);
        s_Notification.pParam3     = Marshal.AllocHGlobal(dataSize);

        int[] type      = new int[s_Notification.max];
        int[] param_1   = new int[s_Notification.max];
        int[] param_2   = new int[s_Notification.max];
        int[] param_3   = new int[s_Notification.max];
        for (int i = 0; i < s_Notification.max; i++) {
            // A type of -1 marks an empty notification slot. CalcNotificationResult copies every
            // slot, so these -1 entries can appear in s_NotificationList.
            type[i]     = -1;
            param_1[i]  = 0;
            param_2[i]  = 0;
            param_3[i]  = 0;
        }
        Marshal.Copy(type,    0, s_Notification.pType,      (int)s_Notification.max);
        Marshal.Copy(param_1, 0, s_Notification.pParam1,    (int)s_Notification.max);
        Marshal.Copy(param_2, 0, s_Notification.pParam2,    (int)s_Notification.max);
        Marshal.Copy(param_3, 0, s_Notification.pParam3,    (int)s_Notification.max);

        // Only the station block is optional. The async, notification and direct-stream blocks are
        // allocated on every Awake.
        if ( s_InitStationInfo == true ) {
            // ステーション情報を初期化
            s_StationResult.count = 0;
            // One contiguous block holds 64 WUNP_STATIONINFO_INT structs, each Marshal.SizeOf
            // bytes long.
            s_StationResult.max   = 64;

            dataSize = Marshal.SizeOf(typeof(WiiUNexPlugin.WUNP_STATIONINFO_INT));
            s_StationResult.pInfo = Marshal.AllocHGlobal(dataSize * (int)s_StationResult.max);

            // Each station entry gets its own 32-byte buffer for the player name.
            int strSize = 32; // プレイヤー名の文字列の最大サイズ
            // The write cursor starts at the base of the struct block. The address is handled as a
            // 32-bit integer here and when it is advanced.
            IntPtr pPlayerNameResult    = new IntPtr(((IntPtr)s_StationResult.pInfo).ToInt32());
            //s_WUNP_STATIONINFO_INTはプレイヤー名の文字列部をIntPtrにしたテンポラリ構造体
            WiiUNexPlugin.WUNP_STATIONINFO_INT stationInfo = new WiiUNexPlugin.WUNP_STATIONINFO_INT();
            // プレイヤー名の文字列のメモリを確保し、テンポラリ構造体にアドレスを設定する
            for (int i = 0; i < s_StationResult.max; i++) {
                // A new name buffer is allocated on every pass, so each of the 64 slots points at
                // separate memory.
                stationInfo.pPlayerName = Marshal.AllocHGlobal(strSize);
                // fDeleteOld is false because the slot holds uninitialized memory. With true,
                // StructureToPtr would try to free whatever the old bytes pointed to.
                Marshal.StructureToPtr(stationInfo, pPlayerNameResult, false);
                // Moves to the next slot. For slot i the address is base + i * dataSize.
                pPlayerNameResult = new IntPtr(pPlayerNameResult.ToInt32() + dataSize);
            }

            // ライブラリに渡すための構造体の設定（u32 count, WUNP_STATIONINFO *info）
            s_Station.count = s_StationResult.count;
            s_Station.max   = s_StationResult.max;
            s_Station.pInfo = new WiiUNexPlugin.WUNP_STATIONINFO[s_StationResult.max];
        }

        // ダイレクトストリームを初期化
        s_DirectStream.count = 0;
        // 64 direct-stream slots, each with a 32,768-byte data buffer, which is 64 * 32,768 =
        // 2,097,152 bytes in total.
        s_DirectStream.max   = 64;

        dataSize = Marshal.SizeOf(typeof(WiiUNexPlugin.WUNP_DIRECTSTREAMDATA_INT));
        s_DirectStream.pData = Marshal.AllocHGlobal(dataSize * (int)s_DirectStream.max);

        int bufSize = 32768;
        IntPtr pDirectStreamResult = new IntPtr(((IntPtr)s_DirectStream.pData).ToInt32());
        //s_WUNP_DIRECTSTREAMDATA_INTはデータ部をIntPtrにしたテンポラリ構造体
        WiiUNexPlugin.WUNP_DIRECTSTREAMDATA_INT directStream = new WiiUNexPlugin.WUNP_DIRECTSTREAMDATA_INT();
        // データのメモリを確保し、テンポラリ構造体にアドレスを設定する
        for (int i = 0; i < s_DirectStream.max; i++) {
            directStream.pBuf = Marshal.AllocHGlobal(bufSize);
            // Same pattern as the station block: write a temporary struct carrying a fresh buffer
            // pointer into slot i, then advance by the struct size.
            Marshal.StructureToPtr(directStream, pDirectStreamResult, false);
            pDirectStreamResult = new IntPtr(pDirectStreamResult.ToInt32() + dataSize);
        }
    }
    // =============================================================================
    // WUNC_Core::Start()
    //
    // 概　要： 開始
    // 引　数： なし
    // 戻り値： なし
    // =============================================================================
    public virtual void Start() {
    }

    // =============================================================================
    // WUNC_Core::Update()
    //
    // 概　要： 更新
    // 引　数： なし
    // 戻り値： なし
    // =============================================================================
    public virtual void Update() {
        // On any other OS the method returns before touching the plugin, so no async callbacks
        // queued in the lists are ever called from here.
        if (SystemInfo.operatingSystem.Contains("Cafe OS") == false) {
            return;
        }
        
        // Set to true before polling and cleared only in LateUpdate, so the plugin is polled at
        // most once per frame whatever the number of instances.
        if ( s_NexUpdateF == true ) {
            return;
        }
        s_NexUpdateF = true;

        uint    netErrCode = 0;
        int     returnCode = 0;
        // One call fills all four shared blocks and their counts. The local netErrCode and
        // returnCode describe the poll itself, not any single request.
        WiiUNexPlugin.UpdateExtNexPluginDX(ref s_Notification, ref s_AsyncResult, ref s_StationResult, ref s_DirectStream, ref netErrCode, ref returnCode);
        if (netErrCode != 0) {
            WUNC_LOG($"WUNC:: *** NetworkErrorCode:{netErrCode}");
            WUNC_LOG($"WUNC:: *** ReturnCode      :0x{returnCode:x}");
        }

        // count is clamped to max, then used only to decide whether any results arrived.
        // CalcAsyncResult reads s_AsyncResult.count itself.
        int count   = (int)s_AsyncResult.count;
        // 複数カウント返ってきた際にクラッシュを防ぐ
        if (count >= s_AsyncResult.max) {
            count   = (int)s_AsyncResult.max;
        }

        // 非同期処理結果を更新
        if ( count > 0 ) {
            CalcAsyncResult();

            // num says which kind of request finished: 100 is matched against pending logins, 101
            // against unique-ID requests and 102 against logouts. Any other value is ignored here
            // but stays in s_AsyncResultList for other readers.
            foreach (WUNC_ASYNCRESULT result in s_AsyncResultList) {
                WUNC_ASYNCRESULT asyncResult    = result;
                // isSuccess starts false for each result and is set true only when the matched
                // entry's result has a zero network error code.
                bool            isSuccess       = false;
                switch (asyncResult.num) {
                case 100:     // 非同期NGSログイン処理待ち
                    WUNC_LOG($"LoginAsync End res.asyncId:{asyncResult.asyncId}");
                    WUNC_LOG($"s_NGSLoginAsyncArgList.Count:{s_NGSLoginAsyncArgList.Count}");
                    // The scan runs from the end so that removing the matched entry does not shift
                    // the indexes still to be visited.
                    for (int idx = s_NGSLoginAsyncArgList.Count - 1; idx >= 0; idx--) {
                        if (s_NGSLoginAsyncArgList[idx].async_id == asyncResult.asyncId) {
                            // The ID is cleared before the result is read, so the callback
                            // receives 0 whenever the login failed or returned no ID pointer.
                            s_Pid               = 0;
                            m_NetErrCode        = asyncResult.netErrCode;
                            m_ReturnCode        = asyncResult.returnCode;
                            if ( m_NetErrCode != 0 ) {
                                isSuccess = false;
                                WUNC_LOG($"WUNC:: *** NetworkErrorCode:{m_NetErrCode}");
                                WUNC_LOG($"WUNC:: *** ReturnCode      :0x{m_ReturnCode:x}");
                            } else {
                                isSuccess = true;
                                // pParam1 points at plugin memory that holds the ID as a 32-bit
                                // value. A null pointer leaves s_Pid at 0.
                                if (asyncResult.pParam1.ToInt32() != 0) {
                                    s_Pid = (uint)Marshal.ReadInt32(asyncResult.pParam1);
                                }
                            }

                            if (s_NGSLoginAsyncArgList[idx].callback != null) {
                                // Both async_num and async_id come from the queued entry, which
                                // lets the caller match this callback to its request.
                                s_NGSLoginAsyncArgList[idx].callback(isSuccess, s_NGSLoginAsyncArgList[idx].async_num, s_Pid, m_NetErrCode, m_ReturnCode, s_NGSLoginAsyncArgList[idx].async_id);
                            }
                            // The entry is removed even if it had no callback, so each async_id is
                            // handled once.
                            s_NGSLoginAsyncArgList.Remove(s_NGSLoginAsyncArgList[idx]);
                            WUNC_LOG($"s_NGSLoginAsyncArgList Remove Count:{s_NGSLoginAsyncArgList.Count}");
                        }
                    }
                    break;
                case 101:    // 非同期UIDゲット処理待ち
                    WUNC_LOG($"GetUniqueIDAsync End res.asyncId:{asyncResult.asyncId}");
                    WUNC_LOG($"s_GetUIDArgList.Count:{s_GetUIDArgList.Count}");
                    for (int idx = s_GetUIDArgList.Count - 1; idx >= 0; idx--) {
                        if (s_GetUIDArgList[idx].async_id == asyncResult.asyncId) {
                            s_Uid               = 0;
                            m_NetErrCode        = asyncResult.netErrCode;
                            m_ReturnCode        = asyncResult.returnCode;
                            if ( asyncResult.netErrCode != 0 ) {
                                WUNC_LOG($"WUNC:: *** NetworkErrorCode:{m_NetErrCode}");
                                WUNC_LOG($"WUNC:: *** ReturnCode      :0x{m_ReturnCode:x}");
                            } else {
                                isSuccess = true;
                                // The unique ID is read as a 64-bit value through pParam1, which
                                // is checked for null first.
                                if (asyncResult.pParam1.ToInt64() != 0) {
                                    s_Uid = (ulong)Marshal.ReadInt64(asyncResult.pParam1);
                                }
                            }

                            if ( s_GetUIDArgList[idx].callback != null ) {
                                s_GetUIDArgList[idx].callback(isSuccess, s_GetUIDArgList[idx].async_num, s_Uid, m_NetErrCode, m_ReturnCode, s_GetUIDArgList[idx].async_id);
                            }
                            s_GetUIDArgList.Remove(s_GetUIDArgList[idx]);
                            WUNC_LOG($"s_GetUIDArgList Remove Count:{s_GetUIDArgList.Count}");
                        }
                    }
                    break;
                case 102:    // 非同期NGSログアウト処理待ち
                    WUNC_LOG($"LogoutAsync End res.asyncId:{asyncResult.asyncId}");
                    WUNC_LOG($"s_NGSLogoutAsyncArgList.Count:{s_NGSLogoutAsyncArgList.Count}");
                    for (int idx = s_NGSLogoutAsyncArgList.Count - 1; idx >= 0; idx--) {
                        if (s_NGSLogoutAsyncArgList[idx].async_id == asyncResult.asyncId) {
                            m_NetErrCode        = asyncResult.netErrCode;
                            m_ReturnCode        = asyncResult.returnCode;
                            if ( m_NetErrCode != 0 ) {
                                isSuccess = false;
                                WUNC_LOG($"WUNC:: *** NetworkErrorCode:{m_NetErrCode}");
                                WUNC_LOG($"WUNC:: *** ReturnCode      :0x{m_ReturnCode:x}");
                            } else {
                                isSuccess = true;
                            }

                            if (s_NGSLogoutAsyncArgList[idx].callback != null) {
                                // The logout callback carries no ID, only the success flag,
                                // async_num and the two codes.
                                s_NGSLogoutAsyncArgList[idx].callback(isSuccess, s_NGSLogoutAsyncArgList[idx].async_num, m_NetErrCode, m_ReturnCode);
                            }
                            s_NGSLogoutAsyncArgList.Remove(s_NGSLogoutAsyncArgList[idx]);
                            WUNC_LOG($"s_NGSLogoutAsyncArgList Remove Count:{s_NGSLogoutAsyncArgList.Count}");
                        }
                    }
                    break;
                }
            }
        }

        // 通知を更新
        if (s_Notification.count != 0) {
            count = (int)s_Notification.count;
            // 複数カウント返ってきた際にクラッシュを防ぐ
            if (count >= s_Notification.max) {
                count = (int)s_Notification.max;
            }
            CalcNotificationResult();
        }
    }

    // =============================================================================
    // WUNC_Core::LateUpdate()
    //
    // 概　要： 更新
    // 引　数： なし
    // 戻り値： なし
    // =============================================================================
    public virtual void LateUpdate() {
        // The reset runs only in a frame where Update polled. It zeroes the counts and empties
        // both lists so the next poll starts clean, then lets the next frame's Update poll again.
        if ( s_NexUpdateF == true ) {
            s_NexUpdateF         = false;
            s_AsyncResult.count   = 0;
            s_AsyncResultList.Clear();

            s_Notification.count     = 0;
            s_NotificationList.Clear();
        }
    }

    /// <summary>
    /// Copies each unmanaged parallel array into a managed one, then builds one WUNC_ASYNCRESULT
    /// per reported slot. The whole table up to max is copied each time.
    /// </summary>
    private static void CalcAsyncResult() {
        // WUNP_ASYNCRESULTの構造体は、
        // WUNP_ASYNCRESULT_INT（int pNum, IntPtr data 1, IntPtr data 2）
        // 今のData1とData2は、dataSize（単位バイト）でポインタ演算できないので、
        // テンポラリの配列に値と保持
        int[] num        = new int[s_AsyncResult.max];
        Marshal.Copy(s_AsyncResult.pNum,      num,        0, (int)s_AsyncResult.max);
        int[] netErrCode = new int[s_AsyncResult.max];
        Marshal.Copy(s_AsyncResult.pNetErrCode,netErrCode,0, (int)s_AsyncResult.max);
        int[] returnCode = new int[s_AsyncResult.max];
        Marshal.Copy(s_AsyncResult.pReturnCode,returnCode,0, (int)s_AsyncResult.max);
        int[] asyncId    = new int[s_AsyncResult.max];
        Marshal.Copy(s_AsyncResult.pAsyncId,   asyncId,   0, (int)s_AsyncResult.max);
        // Marshal.Copy into IntPtr[] copies pointer-sized elements from the unmanaged block.
        IntPtr[] param1  = new IntPtr[s_AsyncResult.max];      // pointer
        Marshal.Copy(s_AsyncResult.pParam1,    param1,    0, (int)s_AsyncResult.max);
        IntPtr[] param2  = new IntPtr[s_AsyncResult.max];      // pointer
        Marshal.Copy(s_AsyncResult.pParam2,    param2,    0, (int)s_AsyncResult.max);

        WUNC_ASYNCRESULT[] results = new WUNC_ASYNCRESULT[s_AsyncResult.max];
        s_AsyncResultList.Clear();
        // Only the first s_AsyncResult.count slots become list entries, in the order the plugin
        // wrote them.
        for (uint i = 0; i < s_AsyncResult.count; i++) {
            results[i].num          = num[i];
            results[i].netErrCode   = (uint)netErrCode[i];
            results[i].returnCode   = returnCode[i];
            results[i].asyncId      = (uint)asyncId[i];
            results[i].pParam1      = param1[i];
            results[i].pParam2      = param2[i];

            s_AsyncResultList.Add(results[i]);
        }
    }

    /// <summary>
    /// Unlike CalcAsyncResult, this loop adds all max slots to s_NotificationList, not just the
    /// first count. Readers tell real entries apart by their type.
    /// </summary>
    private static void CalcNotificationResult() {
        // WUNP_NOTIFICATION_INT（int type, IntPtr data1, IntPtr data2）
        // 今のData1とData2、Data3はdataSize（単位バイト）でポインタ演算できないので、
        // テンポラリの配列に値と保持
        int[] type = new int[s_Notification.max];
        Marshal.Copy(s_Notification.pType,    type,   0, (int)s_Notification.max);
        IntPtr[] param1 = new IntPtr[s_Notification.max];
        Marshal.Copy(s_Notification.pParam1,  param1, 0, (int)s_Notification.max);
        IntPtr[] param2 = new IntPtr[s_Notification.max];
        Marshal.Copy(s_Notification.pParam2,  param2, 0, (int)s_Notification.max);
        IntPtr[] param3 = new IntPtr[s_Notification.max];
        Marshal.Copy(s_Notification.pParam3,  param3, 0, (int)s_Notification.max);

        WUNC_NOTIFICATION[] notifications = new WUNC_NOTIFICATION[s_Notification.max];
        s_NotificationList.Clear();
        // Always 20 entries with the current max, whatever count the plugin reported.
        for (uint i = 0; i < s_Notification.max; i++) {
            notifications[i].type    = type[i];
            notifications[i].pParam1 = param1[i];
            notifications[i].pParam2 = param2[i];
            notifications[i].pParam3 = param3[i];

            s_NotificationList.Add(notifications[i]);
        }
    }

    // Nex初期化（WiiUAndroidではWUNC_GUI.csから呼ぶ）
    public void NexInit( NEXINIT_ARG arg ) {
        bool    ret = false;
        if ( arg.callback == null ) {
            WUNC_LOG($"WUNC_Core::NexInit: Error! no callback");
            return;
        }

        // Uses the stored byte sizes and flags, and writes the codes into the instance fields so
        // GetNetErrCode and GetReturnCode reflect this call.
        ret = NexInit(m_uMemSize, m_uReserveMemSize, (int)m_Uselib, ref m_NetErrCode, ref m_ReturnCode);

        arg.callback( ret, m_NetErrCode, m_ReturnCode );

    }
    public bool NexInit() {
        return NexInit(m_uMemSize, m_uReserveMemSize, (int)m_Uselib, ref m_NetErrCode, ref m_ReturnCode);
    }
    /// <summary>
    /// Stores the arguments back into the fields so that a later auto-init inside Login or
    /// LoginAsync uses the same sizes and flags.
    /// </summary>
    public bool NexInit(uint memSize, uint resmemSize, int useLib, ref uint neterrcode, ref int returncode) {
        m_uMemSize = memSize;
        m_uReserveMemSize = resmemSize;
        m_Uselib    = (NEX_USE_LIB)useLib;

        return WiiUNexPlugin.InitializeNex(memSize, resmemSize, (uint)useLib, ref neterrcode, ref returncode);
    }

    // Nex終了（WiiUAndroidではWUNC_GUI.csから呼ぶ）
    public void NexEnd( NEXEND_ARG arg ) {
        bool    ret = false;
        if ( arg.callback == null ) {
            WUNC_LOG($"WUNC_Core::NexEnd: Error! no callback");
            return;
        }

        ret = NexEnd((int)m_Uselib, ref m_NetErrCode, ref m_ReturnCode);

        arg.callback( ret, m_NetErrCode, m_ReturnCode );

    }
    public bool NexEnd() {
        return NexEnd((int)m_Uselib, ref m_NetErrCode, ref m_ReturnCode);
    }
    /// <summary>
    /// Finalizes only the library flags given, which by default are the flags stored in m_Uselib.
    /// </summary>
    public bool NexEnd(int useLib, ref uint neterrcode, ref int returncode) {
        return WiiUNexPlugin.FinalizeNex((uint)useLib, ref neterrcode, ref returncode);
    }

    // NGSログイン（WiiUAndroidではWUNC_GUI.csから呼ぶ）
    public void Login( LOGIN_ARG arg ) {
        bool    ret = false;
        if ( arg.callback == null ) {
            WUNC_LOG($"WUNC_Core::Login: Error! no callback");
            return;
        }

        ret = Login(ref s_Pid, ref m_NetErrCode, ref m_ReturnCode);

        arg.callback( ret, arg.async_num, s_Pid, m_NetErrCode, m_ReturnCode, arg.async_id );

    }
    public bool Login() {
        return Login(ref s_Pid, ref m_NetErrCode, ref m_ReturnCode);
    }
    /// <summary>
    /// Initializes the plugin first if needed. If that init fails, it returns false with the init's
    /// codes and does not try to log in.
    /// </summary>
    public bool Login(ref uint pid, ref uint neterrcode, ref int returncode) {
        bool    ret = false;
        // Nexが未初期化なら初期化
        if ( WiiUNexPlugin.IsInitializedNex() == false ) {
            ret = NexInit(m_uMemSize, m_uReserveMemSize, (int)m_Uselib, ref neterrcode, ref returncode);
            if ( ret == false ) {
                return ret;
            }
        }

        ret = WiiUNexPlugin.NGSLogin(m_NgsInfo, ref pid, ref neterrcode, ref returncode);

        // A connectivity entry is logged on success, or on failure with a nonzero network error
        // code. A failure with a zero code is not counted.
        if (ret) {
            GuidelineSafeCore((int)GUIDELINE_FACADE.TEST_CONNECTIVITY);
        } else if (neterrcode != 0) {
            GuidelineSafeCore((int)GUIDELINE_FACADE.TEST_CONNECTIVITY);
        }
        WUNC_LOG($"WUNC::NGS Login res:" + ret);

        return ret;
    }

    // NGS非同期ログイン（WiiUAndroidではWUNC_GUI.csから呼ぶ）
    public void LoginAsync( LOGIN_ARG arg ) {
        bool    ret = false;
        if ( arg.callback == null ) {
            WUNC_LOG($"WUNC_Core::LoginAsync: Error! no callback");
            return;
        }

        s_Pid = 0;
        // Nexが未初期化なら初期化
        if ( WiiUNexPlugin.IsInitializedNex() == false ) {
            ret = NexInit(m_uMemSize, m_uReserveMemSize, (int)m_Uselib, ref m_NetErrCode, ref m_ReturnCode);
            if ( ret == false ) {
                // コールバック
                arg.callback( ret, arg.async_num, s_Pid, m_NetErrCode, m_ReturnCode, arg.async_id );

                return;
            }
        }

        // The plugin writes the new async_id into this copy of arg before it is added to the list.
        // Update later matches completions against that stored id.
        ret = WiiUNexPlugin.NGSLoginAsync(m_NgsInfo, ref m_NetErrCode, ref m_ReturnCode, ref arg.async_id);
        if ( ret == true ) {
            GuidelineSafeCore((int)GUIDELINE_FACADE.TEST_CONNECTIVITY);

            // コールバックを登録
            s_NGSLoginAsyncArgList.Add(arg);
            WUNC_LOG($"s_NGSLoginAsyncArgList Add Count:{s_NGSLoginAsyncArgList.Count}");
        }
        else {
            if (m_NetErrCode != 0) {
                GuidelineSafeCore((int)GUIDELINE_FACADE.TEST_CONNECTIVITY);
            }
            // コールバック
            arg.callback( ret, arg.async_num, s_Pid, m_NetErrCode, m_ReturnCode, arg.async_id );
        }
    }

    // NGSログイン（WiiUAndroidではWUNC_DATASTORE_API.csから呼ぶ、非同期処理待ち專用）
    protected bool LoginAsync( ref LOGIN_ARG arg ) {
        bool    ret = false;
        if ( arg.callback == null ) {
            WUNC_LOG($"WUNC::LoginAsync(ref): Error! no callback");
            return ret;
        }

        s_Pid = 0;
        // Nexが未初期化なら初期化
        if ( WiiUNexPlugin.IsInitializedNex() == false ) {
            ret = NexInit(m_uMemSize, m_uReserveMemSize, (int)m_Uselib, ref m_NetErrCode, ref m_ReturnCode);
            if ( ret == false ) {
                return ret;
            }
        }

        GuidelineSafeCore((int)GUIDELINE_FACADE.TEST_CONNECTIVITY);

        ret = WiiUNexPlugin.NGSLoginAsync(m_NgsInfo, ref m_NetErrCode, ref m_ReturnCode, ref arg.async_id);
        if ( ret == true ) {
            GuidelineSafeCore((int)GUIDELINE_FACADE.TEST_CONNECTIVITY);

            // コールバックを登録
            s_NGSLoginAsyncArgList.Add(arg);
            WUNC_LOG($"s_NGSLoginAsyncArgList Add Count:{s_NGSLoginAsyncArgList.Count}");
        }
        else {
            if (m_NetErrCode != 0) {
                GuidelineSafeCore((int)GUIDELINE_FACADE.TEST_CONNECTIVITY);
            }
        }

        return ret;
    }

    // NGSログアウト（WiiUAndroidではWUNC_GUI.csから呼ぶ）
    public void Logout( LOGOUT_ARG arg ) {
        bool    ret = false;
        if ( arg.callback == null ) {
            WUNC_LOG($"WUNC_Core::Logout: Error! no callback");
            return;
        }

        ret = Logout(ref m_NetErrCode, ref m_ReturnCode);

        arg.callback( ret, arg.async_num, m_NetErrCode, m_ReturnCode );

    }
    /// <summary>
    /// A blocking logout with no auto-init and no frequency logging. The result and codes go back
    /// through the ref parameters.
    /// </summary>
    public bool Logout(ref uint neterrcode, ref int returncode) {
        bool    ret = false;

        ret = WiiUNexPlugin.NGSLogout(ref neterrcode, ref returncode);

        WUNC_LOG($"WUNC::NGS Logout res:" + ret);

        return ret;
    }

    // NGS非同期ログアウト（WiiUAndroidではWUNC_GUI.csから呼ぶ）
    public void LogoutAsync( LOGOUT_ARG arg ) {
        bool    ret = false;
        if ( arg.callback == null ) {
            WUNC_LOG($"WUNC::LogoutAsync: Error! no callback");
            return;
        }

        // ログアウトAPI
        ret = WiiUNexPlugin.NGSLogoutAsync(ref m_NetErrCode, ref m_ReturnCode, ref arg.async_id);
        if ( ret == true ) {
            // コールバックを登録
            s_NGSLogoutAsyncArgList.Add(arg);
            WUNC_LOG($"s_NGSLogoutAsyncArgList Add Count:{s_NGSLogoutAsyncArgList.Count}");
        } else {
            // コールバック
            arg.callback(ret, arg.async_num, m_NetErrCode, m_ReturnCode);
        }
    }

    // NGS非同期ログアウト（WiiUAndroidではWUNC_DATASTORE_API.csから呼ぶ、非同期処理待ち專用）
    protected bool LogoutAsync( ref LOGOUT_ARG arg ) {
        bool ret = false;
        if ( arg.callback == null ) {
            WUNC_LOG($"WUNC::LogoutAsync(ref): Error! no callback");
            return ret;
        }

        ret = WiiUNexPlugin.NGSLogoutAsync(ref m_NetErrCode, ref m_ReturnCode, ref arg.async_id);
        if ( ret == true ) {
            // コールバックを登録
            s_NGSLogoutAsyncArgList.Add(arg);
            WUNC_LOG($"s_NGSLogoutAsyncArgList Add Count:{s_NGSLogoutAsyncArgList.Count}");
        }

        return ret;
    }

    // UniqueIDを取得（WiiUAndroidではWUNC_GUI.csから呼ぶ）
    public void GetUniqueID( GETUID_ARG arg ) {
        bool    ret = false;
        if ( arg.callback == null ) {
            WUNC_LOG($"WUNC_Core::GetUniqueID: Error! no callback");
            return;
        }

        ret = GetUniqueID(ref s_Uid, ref m_NetErrCode, ref m_ReturnCode);

        arg.callback( ret, arg.async_num, s_Uid, m_NetErrCode, m_ReturnCode, arg.async_id );

    }
    public bool GetUniqueID() {
        return GetUniqueID(ref s_Uid, ref m_NetErrCode, ref m_ReturnCode);
    }
    /// <summary>
    /// Logs one unique-ID entry before the call and another after it on success or on a network
    /// error. A successful call therefore counts twice toward the limit of ten.
    /// </summary>
    public bool GetUniqueID(ref ulong uid, ref uint neterrcode, ref int returncode) {
        bool    ret = false;

        GuidelineSafeCore((int)GUIDELINE_FACADE.ACQUIRE_NEX_UNIQUEID);

        ret = WiiUNexPlugin.GetNexUniqueID(ref uid, ref neterrcode, ref returncode);

        if (ret) {
            GuidelineSafeCore((int)GUIDELINE_FACADE.ACQUIRE_NEX_UNIQUEID);
        } else if (neterrcode != 0) {
            GuidelineSafeCore((int)GUIDELINE_FACADE.ACQUIRE_NEX_UNIQUEID);
        }
        WUNC_LOG($"WUNC::Get NexUniqueID res:" + ret);

        return ret;
    }

    // UniqueIDを非同期取得（WiiUAndroidではWUNC_GUI.csから呼ぶ）
    public void GetUniqueIDAsync( GETUID_ARG arg ) {
        bool    ret = false;
        if ( arg.callback == null ) {
            WUNC_LOG($"WUNC::GetUniqueIDAsync: Error! no callback");
            return;
        }

        // GetNexUniqueIDのAPI
        ret = WiiUNexPlugin.GetNexUniqueIDAsync(ref arg.async_id);

        if ( ret == true ) {
            GuidelineSafeCore((int)GUIDELINE_FACADE.ACQUIRE_NEX_UNIQUEID);

            // コールバックを登録
            s_GetUIDArgList.Add(arg);
            WUNC_LOG($"s_GetUIDArgList Add Count:{s_GetUIDArgList.Count}");
        } else {
            s_Uid = 0;
            if (m_NetErrCode != 0) {
                GuidelineSafeCore((int)GUIDELINE_FACADE.ACQUIRE_NEX_UNIQUEID);
            }

            WUNC_LOG($"WUNC::NGS GetUniqueIDAsync res:" + ret);

            // コールバック
            arg.callback( ret, arg.async_num, s_Uid, m_NetErrCode, m_ReturnCode, arg.async_id );
        }
    }

    // UniqueIDを非同期取得（WiiUAndroidではWUNC_DATASTORE_API.csから呼ぶ、非同期処理待ち專用）
    protected bool GetUniqueIDAsync( ref GETUID_ARG arg ) {
        bool    ret = false;
        if ( arg.callback == null ) {
            WUNC_LOG($"WUNC::GetUniqueIDAsync(ref): Error! no callback");
            return ret;
        }

        // GetNexUniqueIDのAPI
        ret = WiiUNexPlugin.GetNexUniqueIDAsync(ref arg.async_id);

        if ( ret == true ) {
            GuidelineSafeCore((int)GUIDELINE_FACADE.ACQUIRE_NEX_UNIQUEID);

            // コールバックを登録
            s_GetUIDArgList.Add(arg);
            WUNC_LOG($"s_GetUIDArgList Add Count:{s_GetUIDArgList.Count}");
        } else {
            s_Uid = 0;
            if (m_NetErrCode != 0) {
                GuidelineSafeCore((int)GUIDELINE_FACADE.ACQUIRE_NEX_UNIQUEID);
            }

            // コールバック
            arg.callback( ret, arg.async_num, s_Uid, m_NetErrCode, m_ReturnCode, arg.async_id );
        }

        return ret;
    }

    public uint GetMemSize() {
        return m_uMemSize;
    }

    public int GetUselib() {
        return (int)m_Uselib;
    }

    public WiiUNexPlugin.WUNP_NGSINFO GetNgsInfo() {
        return m_NgsInfo;
    }

    /// <summary>
    /// Static, so it reports the last ID from any instance's login.
    /// </summary>
    public static uint GetPid() {
        return s_Pid;
    }

    public static ulong GetUid() {
        return s_Uid;
    }

    public uint GetNetErrCode() {
        return m_NetErrCode;
    }

    public int GetReturnCode() {
        return m_ReturnCode;
    }

    /// <summary>
    /// Affects only Awake calls that run after it. Blocks that were already allocated are left as
    /// they are.
    /// </summary>
    public static void SetInitStationInfo( bool init) {
        s_InitStationInfo = init;
    }

    /// <summary>
    /// A linear scan of the first s_Station.count entries. When no entry matches it returns a
    /// default struct with all fields zero, so callers cannot tell a miss from an entry whose
    /// fields are all zero.
    /// </summary>
    public static WiiUNexPlugin.WUNP_STATIONINFO GetStationInfoToSID(uint stationId) {
        for (int i = 0; i < s_Station.count; i++) {
            if (stationId == s_Station.pInfo[i].stationId) {

                return s_Station.pInfo[i];
            }
        }

        return new WiiUNexPlugin.WUNP_STATIONINFO();
    }

    /// <summary>
    /// Same scan and same default-struct result as GetStationInfoToSID, but it matches on
    /// principalId.
    /// </summary>
    public static WiiUNexPlugin.WUNP_STATIONINFO GetStationInfoToPID(uint principalId) {
        for (int i = 0; i < s_Station.count; i++) {
            if (principalId == s_Station.pInfo[i].principalId) {

                return s_Station.pInfo[i];
            }
        }

        return new WiiUNexPlugin.WUNP_STATIONINFO();
    }

    public static WiiUNexPlugin.WUNP_STATION GetStation() {
        return s_Station;
    }

    /// <summary>
    /// Writes through Console.WriteLine rather than Unity's Debug.Log, so the text goes to standard
    /// output.
    /// </summary>
    protected static void WUNC_LOG(string str) {
        Console.WriteLine( str );
    }

    // use library
    public enum NEX_USE_LIB {
        SO   = 0x00000001,
        SSL  = 0x00000002,
        HTTP = 0x00000004,
    }


    public delegate void NexInitCB(bool ret, uint neterrcode, int returncode);
    public struct NEXINIT_ARG {
        public NexInitCB    callback;
    }
    public delegate void NexEndCB(bool ret, uint neterrcode, int returncode);
    public struct NEXEND_ARG {
        public NexEndCB     callback;
    }
    /// <summary>
    /// async_num is the caller's own tag and is passed back unchanged. async_id is the value the
    /// plugin issued, or whatever the caller set if the request never started.
    /// </summary>
    public delegate void NGSLoginCB(bool ret, int async_num, uint pid, uint neterrcode, int returncode, uint async_id);
    /// <summary>
    /// Passed by value, so the async_id the plugin writes reaches the caller only through the ref
    /// overloads or the callback arguments.
    /// </summary>
    public struct LOGIN_ARG {
        public int          async_num;
        public uint         async_id;
        public NGSLoginCB   callback;
    }
    public delegate void NGSLogoutCB(bool ret, int async_num, uint neterrcode, int returncode);
    public struct LOGOUT_ARG {
        public int          async_num;
        public uint         async_id;
        public NGSLogoutCB  callback;
    }
    public delegate void GetUIDCB(bool ret, int async_num, ulong uid, uint neterrcode, int returncode, uint async_id);
    public struct GETUID_ARG {
        public int          async_num;
        public uint         async_id;
        public GetUIDCB     callback;
    }

    /// <summary>
    /// A managed copy of one async result slot. num picks the handler in Update, and pParam1 and
    /// pParam2 point at plugin memory holding the payload.
    /// </summary>
    public struct WUNC_ASYNCRESULT {
        public int      num;
        public uint     netErrCode;
        public int      returnCode;
        public uint     asyncId;
        public IntPtr   pParam1;
        public IntPtr   pParam2;
    }

    /// <summary>
    /// A managed copy of one notification slot. type is -1 for slots the plugin left empty since
    /// Awake.
    /// </summary>
    public struct WUNC_NOTIFICATION {
        public int      type;
        public IntPtr   pParam1;
        public IntPtr   pParam2;
        public IntPtr   pParam3;
    }

    protected enum GUIDELINE_DATASTORE {
        INVALID = 0,
        GET_RATING,
        RESET_RATING,
        DELETE_OBJECT,
        GET_META,
        CHANGE_META,
        GET_OBJECT,
        POST_OBJECT,
        UPDATE_OBJECT,
        RATE_OBJECT,
        TOUCH_OBJECT,
        PERPETUATE_OBJECT,
        UNPERPETUATE_OBJECT,
        GET_PERSISTENCE_INFO,
        SEARCH_OBJECT,
    }

    /// <summary>
    /// These values are cast to int and used as the type key in GuidelineSafeCore:
    /// TEST_CONNECTIVITY is 1 and ACQUIRE_NEX_UNIQUEID is 2.
    /// </summary>
    protected enum GUIDELINE_FACADE {
        INVALID = 0,
        TEST_CONNECTIVITY,
        ACQUIRE_NEX_UNIQUEID,
    }

    protected enum GUIDELINE_MATCHMAKE {
        INVALID = 0,
        UNREGISTER_GATHERING,
        END_PARTICIPATION,
        FIND_BY_ID,
        FIND_BY_OWNER,
        GET_SESSION_URLS,
        GET_DETAILED_PARTICIPANTS,
        UPDATE_SESSION_HOST,
        MIGRATE_GATHERING_OWNERSHIP,
        GET_PARTICIPANTS_URLS,
        AUTO_MATCHMAKE,
        CREATE_MATCHMAKE_SESSION,
        CREATE_PERSISTENT_GATHERING,
        BROWSE_MATCHMAKE_SESSION,
        JOIN_MATCHMAKE_SESSION,
        JOIN_PERSISTENT_GATHERING,
        CLOSE_PARTICIPATION,
        OPEN_PARTICIPATION,
        MODIFY_MATCHMAKESESSION_ATTRIBUTE,
        UPDATE_MATCHMAKESESSION_ATTRIBUTE,
        UPDATE_APPLICATION_BUFFER,
        UPDATE_MATCHMAKESESSION,
        UPDATE_NOTIFICATION_DATA,
        UPDATE_PERSISTENT_GATHERING,
        GET_FRIEND_NOTIFICATION_DATA,
        GET_PLAYING_SESSION,
        UPDATE_PRIVACY_SETTING,
        FIND_OFFICIAL_PERSISTENT_GATHERING,
        FIND_PERSISTENT_GATHERING_BY_GATHERINGID,
        FIND_PERSISTENT_GATHERING_BY_PARTICIPANT,
    }

    protected enum GUIDELINE_RANKING {
        INVALID = 0,
        RANKING_CLIENT,
    }

    /// <summary>
    /// One log entry: an int request type and the time it was logged. The constants are alternate
    /// names for the datastore enum values.
    /// </summary>
    protected struct GUIDELINE_ACCESS_FREQUENCY {
        public int type;
        public float time;
        public const GUIDELINE_DATASTORE RATING_GET = GUIDELINE_DATASTORE.GET_RATING, RATING_RESET = GUIDELINE_DATASTORE.RESET_RATING, DATA_DELETE = GUIDELINE_DATASTORE.DELETE_OBJECT,
            METADATA_GET = GUIDELINE_DATASTORE.GET_META, METADATA_CHANGE = GUIDELINE_DATASTORE.CHANGE_META, DATA_GET = GUIDELINE_DATASTORE.GET_OBJECT, DATA_POST = GUIDELINE_DATASTORE.POST_OBJECT,
            DATA_UPDATE = GUIDELINE_DATASTORE.UPDATE_OBJECT, RATING = GUIDELINE_DATASTORE.RATE_OBJECT, EXPIRATION = GUIDELINE_DATASTORE.TOUCH_OBJECT, DATA_PERPETUATION = GUIDELINE_DATASTORE.PERPETUATE_OBJECT,
            DATA_UNPERPETUATION = GUIDELINE_DATASTORE.UNPERPETUATE_OBJECT, PERSISTENCE_GET = GUIDELINE_DATASTORE.GET_PERSISTENCE_INFO, DATA_SEARCH = GUIDELINE_DATASTORE.SEARCH_OBJECT;
    }

    // =============================================================================
    // WUNC_Core::GuidelineSafeCore()
    //
    // 概　要： guideline check
    // 引　数： int type
    // 戻り値： bool success or fail
    // =============================================================================
    private bool GuidelineSafeCore(int type) {
        bool bRet = false;

        GUIDELINE_ACCESS_FREQUENCY data = new GUIDELINE_ACCESS_FREQUENCY();
        data.type = type;
        // realtimeSinceStartup is in seconds and is not affected by Time.timeScale, so the window
        // measures real time even when the game is paused.
        data.time = Time.realtimeSinceStartup;
        // Inserting at index 0 keeps the list ordered newest first, which the pruning loop relies
        // on.
        s_SafeGuidelineCoreList.Insert(0, data);

        for (int i = 0; i < s_SafeGuidelineCoreList.Count; i++) {
            // Because the list is ordered newest first, the first entry more than 60 s older than
            // the new one marks where the old entries start. That entry and everything after it
            // are removed in one call. An entry exactly 60 s old is kept.
            if (s_SafeGuidelineCoreList[0].time - s_SafeGuidelineCoreList[i].time > 60.0f) {
                s_SafeGuidelineCoreList.RemoveRange(i, s_SafeGuidelineCoreList.Count - i);
                break;
            }
        }

        // The count includes the entry just added. Entries of other types share the window, but
        // only matching types are counted.
        int sameTypeCount = 0;
        for (int i = 0; i < s_SafeGuidelineCoreList.Count; i++) {
            if (s_SafeGuidelineCoreList[i].type == type) {
                sameTypeCount++;
            }
        }

        // For example, with ten logins already inside the last minute, the eleventh brings
        // sameTypeCount to 11, so this logs the login message and returns true.
        if (sameTypeCount > 10) {
            bRet = true;
            switch (type) {
                case (int)GUIDELINE_FACADE.TEST_CONNECTIVITY: {
                    WUNC_LOG($"The login frequency exceeds 10 times in a one-minute span.");
                }
                break;
                case (int)GUIDELINE_FACADE.ACQUIRE_NEX_UNIQUEID: {
                    WUNC_LOG($"The frequency of unique ID retrieval exceeds 10 times in a one-minute span.");
                }
                break;
            }
        }

        return bRet;
    }

}
