/*
 * Wraps the native NetZ plugin calls for NAT sessions, session create and join, session URL lookup
 * and chat-style messaging, and reports their outcomes through caller-supplied callbacks. Blocking
 * calls invoke the callback at once. Async calls store their argument struct, carrying the id the
 * plugin wrote, in a per-operation pending list, and Update later pairs each entry of the
 * inherited async result list with its stored struct by request code and asyncId, then invokes and
 * drops it. Update also copies native station records into s_Station and s_UserTable, and turns
 * received direct-stream buffers into RECEIVE chat entries. Each send method appends an entry to
 * the shared static chat log, which Update trims to m_LogMaxNum when direct-stream data arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;
using static WiiUNexPlugin;

/// <summary>
/// Async callbacks and chat state changes fire only from Update, so an instance must keep receiving
/// frame updates for any async request to complete.
/// </summary>
public class WUNA_NetZ : WUNC_Core
{
    // constant
    private const int DEFAULT_LOG_MAX = 256;

    // member
    private List<NATSTART_ARG> m_NatStartAsyncStructList = new List<NATSTART_ARG>();
    /// <summary>
    /// Pending async finalize requests. Like the NAT, URL, join and reliable lists, an entry is
    /// added only when the plugin accepted the call, and Update removes it once its result arrives.
    /// </summary>
    private List<FINAL_ARG> m_FinalStructList = new List<FINAL_ARG>();
    private List<URL_ARG> m_UrlStructList = new List<URL_ARG>();
    private List<JOIN_ARG> m_JoinStructList = new List<JOIN_ARG>();
    /// <summary>
    /// Pending async reliable sends; each shares its asyncId with a SEND_NOW entry in
    /// s_ChatDataList, which Update rewrites when the result comes in.
    /// </summary>
    private List<RELIABLE_ARG> m_ReliableStructList = new List<RELIABLE_ARG>();

    /// <summary>
    /// Static, so shared by every instance: maps stationId to USER_DATA, filled from station
    /// updates in Update and cleared by Initialize and Finalize.
    /// </summary>
    public static Hashtable s_UserTable = new Hashtable();
    /// <summary>
    /// Static chat log, oldest first. Sends and received direct-stream messages append here, and
    /// the reliable async result handler moves its updated entry to the end.
    /// </summary>
    public static List<CHAT_DATA> s_ChatDataList = new List<CHAT_DATA>();
    /// <summary>
    /// Upper bound applied to s_ChatDataList after a direct-stream receive; SetLogMax keeps it at
    /// least 1.
    /// </summary>
    public int m_LogMaxNum = DEFAULT_LOG_MAX;



    //  構造体宣言
    public struct CHAT_DATA
    {
        /// <summary>
        /// SEND_ERROR is 0, so a freshly constructed CHAT_DATA counts as failed until a send method
        /// upgrades it.
        /// </summary>
        public CHAT_STATE state;
        /// <summary>
        /// Set only by ReliableSendMsgAsync; entries from other sends and from receives keep 0.
        /// </summary>
        public uint asyncId;
        /// <summary>
        /// For sent entries this is the local station's id, looked up through
        /// GetStationInfoToPID(GetPid()); for received entries it is the sender's id.
        /// </summary>
        public uint stationId;
        public string message;
        public WUNP_DATETIME date;
    };
    /// <summary>
    /// SEND_NOW marks a reliable async send still awaiting its result; Update moves it to
    /// SEND_RERIABLE_SUCCESS or SEND_ERROR.
    /// </summary>
    public enum CHAT_STATE
    {
        SEND_ERROR = 0,
        SEND_NOW,
        SEND_UNRERIABLE_SUCCESS,
        SEND_RERIABLE_SUCCESS,
        RECEIVE,
    };
    public struct CREATE_ARG
    {
        public string name;
        public CreateCB callback;
    };
    public delegate void CreateCB(bool ret, uint neterrcode, int returncode);

    public struct FINAL_ARG
    {
        public uint asyncId;
        public FinalizeCB callback;
    };
    public delegate void FinalizeCB(bool ret, uint neterrcode, int returncode);

    public struct INIT_ARG
    {
        public string name;
        public int language;
        public byte[] sessionKey;
        public uint topology;
        public bool useDirectStream;
        public byte maxSubStreams;
        public InitCB callback;
    };
    public delegate void InitCB(bool ret, uint neterrcode, int returncode);

    public struct JOIN_ARG
    {
        public uint asyncId;
        public JoinCB callback;
    };
    public delegate void JoinCB(bool ret, uint neterrcode, int returncode);

    public struct NATSTART_ARG
    {
        /// <summary>
        /// Written by the plugin during the async call through a ref to this field, so callers need
        /// not set it.
        /// </summary>
        public uint asyncId;
        /// <summary>
        /// Passed straight through as the first argument to both native NAT start calls.
        /// </summary>
        public uint num;
        public NatStartCB callback;
    };
    public delegate void NatStartCB(bool ret, uint neterrcode, int returncode);

    public struct RELIABLE_ARG
    {
        public uint asyncId;
        /// <summary>
        /// Target station and substream; the blocking path and a refused async path echo both back
        /// to the callback unchanged.
        /// </summary>
        public uint stationid;
        public Byte substreamid;
        public string message;
        public ReliableCB callback;
    };
    /// <summary>
    /// On async completion the second and third arguments come from the result's pParam1 and
    /// pParam2, not from the original request.
    /// </summary>
    public delegate void ReliableCB(bool ret, uint stationid, byte substreamid, uint neterrcode, int returncode);

    public struct UNRELIABLE_ARG
    {
        public uint stationid;
        public string message;
        public UnreliableCB callback;
    };
    public delegate void UnreliableCB(bool ret, uint neterrcode, int returncode);

    public struct URL_ARG
    {
        public uint asyncId;
        /// <summary>
        /// Only read by the URL lookups, which pass it to the matchmaking plugin calls.
        /// </summary>
        public uint gatheringId;
        public UrlCB callback;
    };
    public delegate void UrlCB(bool ret, uint neterrcode, int returncode);

    /// <summary>
    /// Value stored in s_UserTable under its station's stationId.
    /// </summary>
    public struct USER_DATA
    {
        public uint principalId;
        public string playerName;
    };



    ////////////////////////////////////////////////////////////////
    // 公開メソッド
    ////////////////////////////////////////////////////////////////
    // MonoBehaviour
    public override void Awake()
    {
        base.Awake();
    }
    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Runs after the base update each frame, in three independent passes: dispatch async results,
    /// refresh station info when the native count changed, and drain received direct-stream
    /// records.
    /// </summary>
    public override void Update()
    {
        base.Update();
        // 非同期完了確認
        foreach (WUNC_ASYNCRESULT asyncResult in s_AsyncResultList)
        {

            // Each async result starts as a failure; bRet turns true only when its network error
            // code is 0 and a matching pending entry is found.
            int i;
            WUNC_ASYNCRESULT r = asyncResult;
            bool bRet = false;
            uint neterrcode = 0;
            byte stid = 0;

            // 取得
            m_NetErrCode = r.netErrCode;
            // The codes go into inherited fields, so after the loop they hold the values of the
            // last result processed.
            m_ReturnCode = r.returnCode;

            if (m_NetErrCode != 0)
            {
                bRet = false;
                WUNC_LOG("U:: *** NetworkErrorCode:" + m_NetErrCode);
                WUNC_LOG(string.Format("U:: *** ReturnCode      :0x{0:x}", m_ReturnCode));
            }

            // Request codes without a pending list here fall to default and are ignored.
            switch (r.num)
            {
                case (int)WUNP_REQUESTCODE.WUNP_NATSTART:
                    {
                        // Walking backwards keeps indices valid while matched entries are removed;
                        // several entries with the same asyncId would each get their callback.
                        for (i = m_NatStartAsyncStructList.Count - 1; i >= 0; i--)
                        {
                            if (m_NatStartAsyncStructList[i].asyncId == r.asyncId)
                            {
                                if (m_NetErrCode == 0) bRet = true;
                                if (m_NatStartAsyncStructList[i].callback != null)
                                    m_NatStartAsyncStructList[i].callback(bRet, m_NetErrCode, m_ReturnCode);
                                // Removing the match means its callback runs once, for this result
                                // only.
                                m_NatStartAsyncStructList.Remove(m_NatStartAsyncStructList[i]);
                            }
                        }
                    }
                    break;
                case (int)WUNP_REQUESTCODE.WUNP_FINAL:
                    {
                        for (i = m_FinalStructList.Count - 1; i >= 0; i--)
                        {
                            if (m_FinalStructList[i].asyncId == r.asyncId)
                            {
                                if (m_NetErrCode == 0) bRet = true;
                                if (m_FinalStructList[i].callback != null)
                                    m_FinalStructList[i].callback(bRet, m_NetErrCode, m_ReturnCode);
                                m_FinalStructList.Remove(m_FinalStructList[i]);
                            }
                        }
                    }
                    break;
                case (int)WUNP_REQUESTCODE.WUNP_URLS:
                    {
                        for (i = m_UrlStructList.Count - 1; i >= 0; i--)
                        {
                            if (m_UrlStructList[i].asyncId == r.asyncId)
                            {
                                if (m_NetErrCode == 0) bRet = true;
                                if (m_UrlStructList[i].callback != null)
                                    m_UrlStructList[i].callback(bRet, m_NetErrCode, m_ReturnCode);
                                m_UrlStructList.Remove(m_UrlStructList[i]);
                            }
                        }
                    }
                    break;
                case (int)WUNP_REQUESTCODE.WUNP_JOIN:
                    {
                        for (i = m_JoinStructList.Count - 1; i >= 0; i--)
                        {
                            if (m_JoinStructList[i].asyncId == r.asyncId)
                            {
                                if (m_NetErrCode == 0) bRet = true;
                                if (m_JoinStructList[i].callback != null)
                                    m_JoinStructList[i].callback(bRet, m_NetErrCode, m_ReturnCode);
                                m_JoinStructList.Remove(m_JoinStructList[i]);
                            }
                        }
                    }
                    break;
                // Sends to one station and to any station share one pending list and identical
                // handling.
                case (int)WUNP_REQUESTCODE.WUNP_SENDRELI:
                case (int)WUNP_REQUESTCODE.WUNP_SENDANYREL:
                    {
                        for (i = m_ReliableStructList.Count - 1; i >= 0; i--)
                        {
                            if (m_ReliableStructList[i].asyncId == r.asyncId)
                            {
                                if (m_NetErrCode == 0) bRet = true;
                                // A non-zero pointer means the plugin supplied the value. The int
                                // read at pParam1 becomes the callback's second argument and the
                                // low byte of the int at pParam2 its third; otherwise both stay 0.
                                if (r.pParam1.ToInt32() != 0) neterrcode = (uint)Marshal.ReadInt32(r.pParam1);
                                if (r.pParam2.ToInt32() != 0) stid = (byte)Marshal.ReadInt32(r.pParam2);

                                // Finds the chat entry ReliableSendMsgAsync logged under this
                                // asyncId so the outcome can be recorded on it.
                                for (int j = 0; j < s_ChatDataList.Count; j++)
                                {
                                    if (s_ChatDataList[j].asyncId == m_ReliableStructList[i].asyncId)
                                    {
                                        // CHAT_DATA is a struct, so this is a copy; the new state
                                        // only lands in the log when the copy is put back.
                                        CHAT_DATA data = s_ChatDataList[j];
                                        if (bRet)
                                        {
                                            data.state = CHAT_STATE.SEND_RERIABLE_SUCCESS;
                                        }
                                        else
                                        {
                                            data.state = CHAT_STATE.SEND_ERROR;
                                        }

                                        // Remove then Add places the updated entry at the end,
                                        // after any messages logged while the send was pending.
                                        s_ChatDataList.Remove(s_ChatDataList[j]);
                                        s_ChatDataList.Add(data);

                                        // Only the first chat entry with this asyncId is updated.
                                        break;
                                    }
                                }
                                if (m_ReliableStructList[i].callback != null)
                                    m_ReliableStructList[i].callback(bRet, neterrcode, stid, m_NetErrCode, m_ReturnCode);
                                m_ReliableStructList.Remove(m_ReliableStructList[i]);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        // Number of native records to read in each pass below, clamped to the managed capacity.
        int dt_cnt;

        // ステーションの更新を確認
        if (s_Station.count != s_StationResult.count)
        {
            // Station info is recopied only when the native count differs from the count last
            // copied, so a content change at an unchanged count is not picked up.
            Debug.Log("s_Station.count != s_StationResult.count");
            // The stored count is afterwards set to the native count, not the clamped one, so this
            // block does not rerun every frame when the native count exceeds max.
            dt_cnt = (int)s_StationResult.count;
            // Example: 5 native stations with s_Station.max 4 gives dt_cnt 4, so only pInfo
            // indices 0 to 3 are written.
            if (dt_cnt >= s_Station.max)
            {
                dt_cnt = (int)s_Station.max;
            }
            int station_size = Marshal.SizeOf(typeof(WUNP_STATIONINFO_INT));
            WUNP_STATIONINFO_INT station = new WUNP_STATIONINFO_INT();
            // Native records lie back to back; the pointer advances by the marshalled struct size
            // after each read, using 32-bit address arithmetic.
            IntPtr array = new IntPtr(s_StationResult.pInfo.ToInt32());
            // 子ステーション数分ループ
            for (int i = 0; i < dt_cnt; i++)
            {
                station = (WUNP_STATIONINFO_INT)Marshal.PtrToStructure(array, typeof(WUNP_STATIONINFO_INT));
                s_Station.pInfo[i].isLocal = station.isLocal;
                s_Station.pInfo[i].stationId = station.stationId;
                s_Station.pInfo[i].playerNameLen = station.playerNameLen;
                // playerNameLen counts UTF-16 characters; 0 stores an empty name without reading
                // pPlayerName.
                if (s_Station.pInfo[i].playerNameLen > 0)
                {
                    s_Station.pInfo[i].playerName = Marshal.PtrToStringUni(station.pPlayerName, (int)station.playerNameLen);
                    Console.WriteLine("U::User Name : " + s_Station.pInfo[i].playerName);
                }
                else
                {
                    s_Station.pInfo[i].playerName = "";
                    Console.WriteLine("U::None User Name");
                }
                s_Station.pInfo[i].langCode = station.langCode;
                s_Station.pInfo[i].principalId = station.principalId;
                s_Station.pInfo[i].state = station.state;

                array = new IntPtr(array.ToInt32() + station_size);
                USER_DATA data = new USER_DATA();
                data.principalId = s_Station.pInfo[i].principalId;
                data.playerName = s_Station.pInfo[i].playerName;
                // The first sighting of a stationId wins; a later name or principal id for that
                // station does not replace the table entry.
                if (!s_UserTable.Contains(s_Station.pInfo[i].stationId))
                    s_UserTable.Add(s_Station.pInfo[i].stationId, data);
            }
            // ステーション情報の更新
            s_Station.count = s_StationResult.count;
        }

        // ダイレクトストリーム受信を確認
        if (s_DirectStream.count != 0)
        {
            // A non-zero count means the plugin queued records; count is reset to 0 after the loop
            // to mark them consumed.
            dt_cnt = (int)s_DirectStream.count;
            if (dt_cnt >= s_DirectStream.max)
            {
                dt_cnt = (int)s_DirectStream.max;
            }
            int stream_size = Marshal.SizeOf(typeof(WUNP_DIRECTSTREAMDATA_INT));
            WUNP_DIRECTSTREAMDATA_INT stream = new WUNP_DIRECTSTREAMDATA_INT();
            IntPtr array = new IntPtr(s_DirectStream.pData.ToInt32());
            for (int i = 0; i < dt_cnt; i++)
            {
                // Each record's payload is copied into a managed array of bufsize bytes before the
                // pointer moves on.
                stream = (WUNP_DIRECTSTREAMDATA_INT)Marshal.PtrToStructure(array, typeof(WUNP_DIRECTSTREAMDATA_INT));

                byte[] bin = new byte[stream.bufsize];
                Marshal.Copy(stream.pBuf, bin, 0, (int)(stream.bufsize));

                Console.WriteLine("U::DirectStream Recv");
                Console.WriteLine("U:: *** from       :{0}", stream.id);
                Console.WriteLine("U:: *** type       :{0}", stream.type);
                Console.WriteLine("U:: *** subStreamID:{0}", stream.subStreamID);
                Console.WriteLine("U:: *** size       :{0}", stream.bufsize);
                StringBuilder str = new StringBuilder();
                str.Append(string.Format("U:: *** binary "));
                // Hex dump, 16 bytes per line. At j = 0 the header prints alone, so bufsize 20
                // gives the header, a line of 16 bytes and a line of 4.
                for (int j = 0; j < stream.bufsize; j++)
                {
                    if (j % 16 == 0)
                    {
                        Console.WriteLine(str);
                        str.Length = 0;
                        str.Append(string.Format("U:: ***   "));
                    }
                    str.Append(string.Format(" ") + bin[j].ToString("X2"));
                }
                Console.WriteLine(str);

                array = new IntPtr(array.ToInt32() + stream_size);

                // The whole payload is decoded as UTF-8; invalid byte sequences become replacement
                // characters instead of throwing.
                string message = System.Text.Encoding.UTF8.GetString(bin);
                Console.WriteLine("Encode Msg : " + message);

                CHAT_DATA data = new CHAT_DATA();
                data.state = CHAT_STATE.RECEIVE;
                data.stationId = stream.id;
                data.message = message;
                // Stamped with the local clock at receipt, not the sender's time.
                data.date = new WUNP_DATETIME(
                    (short)DateTime.Now.Year,
                    (byte)DateTime.Now.Month,
                    (byte)DateTime.Now.Day,
                    (byte)DateTime.Now.Hour,
                    (byte)DateTime.Now.Minute,
                    (byte)DateTime.Now.Second
                    );
                s_ChatDataList.Add(data);
            }
            // The log is trimmed only here, from the oldest end: 260 entries with m_LogMaxNum 256
            // removes indices 0 to 3. Sends alone can grow it past the limit until the next
            // receive.
            if (s_ChatDataList.Count > m_LogMaxNum)
            {
                int overCount = s_ChatDataList.Count - m_LogMaxNum;
                s_ChatDataList.RemoveRange(0, overCount);
            }
            // ダイレクトストリーム状態更新
            s_DirectStream.count = 0;
        }
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
    }

    // ネットワーク
    public void StartNATSession(NATSTART_ARG startArg)
    {
        // Blocking NAT start: the plugin fills both codes and the callback, if any, gets them
        // immediately.
        bool bRet = false;
        uint neterrcode = 0;
        int returncode = 0;

        bRet = WiiUNexPlugin.NetZ_StartNATSession(startArg.num, ref neterrcode, ref returncode);

        if (startArg.callback != null) startArg.callback(bRet, neterrcode, returncode);
    }

    /// <summary>
    /// startArg is a by-value copy, so the ref writes the plugin's id into that copy, which is what
    /// gets stored for Update to match. A refused call reports false with both codes 0 at once and
    /// stores nothing.
    /// </summary>
    public void StartNATSessionAsync(NATSTART_ARG startArg)
    {
        bool bRet = false;
        uint neterrcode = 0;
        int returncode = 0;

        bRet = WiiUNexPlugin.NetZ_StartNATSessionAsync(startArg.num, ref startArg.asyncId);
        if (bRet)
        {
            m_NatStartAsyncStructList.Add(startArg);
        }
        else
        {
            if (startArg.callback != null) startArg.callback(bRet, neterrcode, returncode);
        }
    }

    public void StopNATSession()
    {
        WiiUNexPlugin.NetZ_StopNATSession();
    }

    /// <summary>
    /// Clears the shared user table and chat log and turns station-info initialisation off before
    /// the native initialise, so no entries from an earlier session remain.
    /// </summary>
    public void Initialize(INIT_ARG initArg)
    {
        bool bRet = false;
        uint neterrcode = 0;
        int returncode = 0;

        // ユーザリストの初期化
        s_UserTable.Clear();
        s_ChatDataList.Clear();

        // ステーション情報の初期化オフ
        SetInitStationInfo(false);

        bRet = WiiUNexPlugin.NetZ_Initialize(initArg.name, initArg.language, initArg.sessionKey, initArg.topology, initArg.useDirectStream, initArg.maxSubStreams, ref neterrcode, ref returncode);

        if (initArg.callback != null) initArg.callback(bRet, neterrcode, returncode);
    }

    /// <summary>
    /// Clears the same shared state as Initialize but turns station-info initialisation on before
    /// the native finalise.
    /// </summary>
    public void Finalize(FINAL_ARG finalArg)
    {
        bool bRet = false;
        uint neterrcode = 0;
        int returncode = 0;

        // ユーザリストの初期化
        s_UserTable.Clear();
        s_ChatDataList.Clear();

        // ステーション情報の初期化オン
        SetInitStationInfo(true);

        bRet = WiiUNexPlugin.NetZ_Finalize(ref neterrcode, ref returncode);

        if (finalArg.callback != null) finalArg.callback(bRet, neterrcode, returncode);
    }

    /// <summary>
    /// Unlike Finalize, leaves the user table, chat log and station-info setting untouched;
    /// completion arrives through Update under the final request code.
    /// </summary>
    public void FinalizeAsync(FINAL_ARG finalArg)
    {
        bool bRet = false;
        uint neterrcode = 0;
        int returncode = 0;

        bRet = WiiUNexPlugin.NetZ_FinalizeAsync(ref finalArg.asyncId);
        if (bRet)
        {
            m_FinalStructList.Add(finalArg);
        }
        else
        {
            if (finalArg.callback != null) finalArg.callback(bRet, neterrcode, returncode);
        }
    }

    /// <summary>
    /// Blocking only; with no async variant, Update never handles a result for session creation.
    /// </summary>
    public void CreateSession(CREATE_ARG createArg)
    {
        bool bRet = false;
        uint neterrcode = 0;
        int returncode = 0;

        bRet = WiiUNexPlugin.NetZ_CreateSession(createArg.name, ref neterrcode, ref returncode);

        if (createArg.callback != null) createArg.callback(bRet, neterrcode, returncode);
    }

    public void GetSessionURLs(URL_ARG urlArg)
    {
        bool bRet = false;
        uint neterrcode = 0;
        int returncode = 0;

        bRet = WiiUNexPlugin.Matchmake_GetSessionURLs(urlArg.gatheringId, ref neterrcode, ref returncode);

        if (urlArg.callback != null) urlArg.callback(bRet, neterrcode, returncode);
    }

    /// <summary>
    /// Same pattern as StartNATSessionAsync: the plugin's id lands in the stored copy, and a
    /// refusal calls back at once with both codes 0.
    /// </summary>
    public void GetSessionURLsAsync(URL_ARG urlArg)
    {
        bool bRet = false;
        uint neterrcode = 0;
        int returncode = 0;

        bRet = WiiUNexPlugin.Matchmake_GetSessionURLsAsync((uint)urlArg.gatheringId, ref urlArg.asyncId);
        if (bRet)
        {
            m_UrlStructList.Add(urlArg);
        }
        else
        {
            if (urlArg.callback != null) urlArg.callback(bRet, neterrcode, returncode);
        }
    }

    /// <summary>
    /// Only the callback is read from joinArg; the native join call takes no session parameters.
    /// </summary>
    public void JoinSession(JOIN_ARG joinArg)
    {
        bool bRet = false;
        uint neterrcode = 0;
        int returncode = 0;

        bRet = WiiUNexPlugin.NetZ_JoinSession(ref neterrcode, ref returncode);

        if (joinArg.callback != null) joinArg.callback(bRet, neterrcode, returncode);
    }

    public void JoinSessionAsync(JOIN_ARG joinArg)
    {
        bool bRet = false;
        uint neterrcode = 0;
        int returncode = 0;

        bRet = WiiUNexPlugin.NetZ_JoinSessionAsync(ref joinArg.asyncId);
        if (bRet)
        {
            m_JoinStructList.Add(joinArg);
        }
        else
        {
            if (joinArg.callback != null) joinArg.callback(bRet, neterrcode, returncode);
        }
    }

    /// <summary>
    /// Both host-migration methods return the plugin's result directly, with no callback or stored
    /// state.
    /// </summary>
    public bool RegisterHostMigration(uint gatheringId)
    {
        return WiiUNexPlugin.NetZ_RegisterHostMigration(gatheringId);
    }
    public bool UnregisterHostMigration(uint gatheringId)
    {
        return WiiUNexPlugin.NetZ_UnregisterHostMigration(gatheringId);
    }

    /// <summary>
    /// Sends the message's UTF-8 bytes to all stations and logs it as coming from the local
    /// station. The entry starts as SEND_ERROR and becomes SEND_UNRERIABLE_SUCCESS only if the
    /// plugin accepted the send; asyncId stays 0 since no later result updates it.
    /// </summary>
    public void UnreliableSendMsgAll(UNRELIABLE_ARG sendArg)
    {
        bool bRet = false;
        uint neterrcode = 0;
        int returncode = 0;

        byte[] msg = Encoding.UTF8.GetBytes(sendArg.message);
        bRet = WiiUNexPlugin.NetZ_SendUnreliableAll<byte>(ref msg, ref neterrcode, ref returncode);
        Console.WriteLine("U::NetZ SendUnreliableAll res:" + bRet);

        CHAT_DATA data = new CHAT_DATA();
        data.state = CHAT_STATE.SEND_ERROR;
        // The local station id is looked up from the local principal id on every send.
        data.stationId = GetStationInfoToPID(GetPid()).stationId;
        data.message = sendArg.message;
        data.date = new WUNP_DATETIME(
            (short)DateTime.Now.Year,
            (byte)DateTime.Now.Month,
            (byte)DateTime.Now.Day,
            (byte)DateTime.Now.Hour,
            (byte)DateTime.Now.Minute,
            (byte)DateTime.Now.Second
            );
        if (bRet)
        {
            data.state = CHAT_STATE.SEND_UNRERIABLE_SUCCESS;
        }
        s_ChatDataList.Add(data);

        if (sendArg.callback != null) sendArg.callback(bRet, neterrcode, returncode);
    }

    /// <summary>
    /// Same logging as UnreliableSendMsgAll, but the bytes go to the single station given by
    /// sendArg.stationid.
    /// </summary>
    public void UnreliableSendMsgStation(UNRELIABLE_ARG sendArg)
    {
        bool bRet = false;
        uint neterrcode = 0;
        int returncode = 0;

        byte[] msg = Encoding.UTF8.GetBytes(sendArg.message);
        bRet = WiiUNexPlugin.NetZ_SendUnreliable<byte>(sendArg.stationid, ref msg, ref neterrcode, ref returncode);
        Console.WriteLine("U::NetZ SendUnreliable res:" + bRet);

        CHAT_DATA data = new CHAT_DATA();
        data.stationId = GetStationInfoToPID(GetPid()).stationId;
        data.state = CHAT_STATE.SEND_ERROR;
        data.message = sendArg.message;
        data.date = new WUNP_DATETIME(
            (short)DateTime.Now.Year,
            (byte)DateTime.Now.Month,
            (byte)DateTime.Now.Day,
            (byte)DateTime.Now.Hour,
            (byte)DateTime.Now.Minute,
            (byte)DateTime.Now.Second
            );
        if (bRet)
        {
            data.state = CHAT_STATE.SEND_UNRERIABLE_SUCCESS;
        }
        s_ChatDataList.Add(data);

        if (sendArg.callback != null) sendArg.callback(bRet, neterrcode, returncode);
    }

    /// <summary>
    /// Blocking reliable send; success is logged as SEND_RERIABLE_SUCCESS immediately. The callback
    /// runs before the entry is appended, so it will not yet find this message in s_ChatDataList.
    /// </summary>
    public void ReliableSendMsg(RELIABLE_ARG sendArg)
    {
        bool bRet = false;
        uint neterrcode = 0;
        int returncode = 0;

        byte[] msg = Encoding.UTF8.GetBytes(sendArg.message);
        bRet = WiiUNexPlugin.NetZ_SendReliable<byte>(sendArg.stationid, sendArg.substreamid, ref msg, ref neterrcode, ref returncode);
        Console.WriteLine("U::NetZ SendUnreliable res:" + bRet);

        CHAT_DATA data = new CHAT_DATA();
        WUNP_STATIONINFO sInfo = GetStationInfoToPID(GetPid());
        data.state = CHAT_STATE.SEND_ERROR;
        data.stationId = sInfo.stationId;
        data.message = sendArg.message;
        data.date = new WUNP_DATETIME(
            (short)DateTime.Now.Year,
            (byte)DateTime.Now.Month,
            (byte)DateTime.Now.Day,
            (byte)DateTime.Now.Hour,
            (byte)DateTime.Now.Minute,
            (byte)DateTime.Now.Second
            );
        if (bRet)
        {
            data.state = CHAT_STATE.SEND_RERIABLE_SUCCESS;
        }
        if (sendArg.callback != null) sendArg.callback(bRet, sendArg.stationid, sendArg.substreamid, neterrcode, returncode);

        s_ChatDataList.Add(data);
    }

    /// <summary>
    /// Logs the message whether or not the plugin accepted it: SEND_NOW with the plugin's asyncId
    /// when pending, SEND_ERROR otherwise. The ref writes into the by-value copy, so the stored
    /// RELIABLE_ARG and the chat entry carry the same asyncId, which is how Update finds both.
    /// </summary>
    public void ReliableSendMsgAsync(RELIABLE_ARG sendArg)
    {
        bool bRet = false;
        uint neterrcode = 0;
        int returncode = 0;

        byte[] msg = Encoding.UTF8.GetBytes(sendArg.message);
        bRet = WiiUNexPlugin.NetZ_SendReliableAsync<byte>(sendArg.stationid, sendArg.substreamid, ref msg, ref sendArg.asyncId);
        Console.WriteLine("U::NetZ SendReliable Async Start res:" + bRet);

        CHAT_DATA data = new CHAT_DATA();
        WUNP_STATIONINFO sInfo = GetStationInfoToPID(GetPid());
        data.state = CHAT_STATE.SEND_ERROR;
        data.asyncId = sendArg.asyncId;
        data.stationId = sInfo.stationId;
        data.message = sendArg.message;
        data.date = new WUNP_DATETIME(
            (short)DateTime.Now.Year,
            (byte)DateTime.Now.Month,
            (byte)DateTime.Now.Day,
            (byte)DateTime.Now.Hour,
            (byte)DateTime.Now.Minute,
            (byte)DateTime.Now.Second
            );
        if (bRet)
        {
            data.state = CHAT_STATE.SEND_NOW;
            m_ReliableStructList.Add(sendArg);
        }
        else
        {
            // A refused send reports at once with both codes 0; nothing is stored for Update.
            if (sendArg.callback != null) sendArg.callback(bRet, sendArg.stationid, sendArg.substreamid, neterrcode, returncode);
        }
        s_ChatDataList.Add(data);
    }

    /// <summary>
    /// Values below 1 become 1. The new limit applies at the next trim in Update, so a log already
    /// longer than it is not cut here.
    /// </summary>
    public void SetLogMax(int max)
    {
        m_LogMaxNum = max;
        if (m_LogMaxNum < 1) m_LogMaxNum = 1;
    }
};
