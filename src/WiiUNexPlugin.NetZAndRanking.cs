/*
 * Static wrappers that copy managed strings, struct arrays and ranking records into HGlobal
 * blocks, pass pointers to the matching ...Int methods, and free those blocks before returning.
 * Send methods marshal each array element back to back into one block and pass its byte length.
 * Ranking getters prebuild a nested result tree with Ranking_MakeRankingResult, let the Int call
 * fill it, copy it into managed structs through the Exchange methods, and then walk the tree to
 * free every nested block. Async variants store a fresh id from PublishAsyncId in the caller's
 * asyncId before starting the call, and return only the call's bool.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
public partial class WiiUNexPlugin : MonoBehaviour
{
    #region Session
    #region API
    /// <summary>
    /// セッションの作成を開始する。
    /// この時点で通信は有効となる。
    /// セッションの作成に失敗しても通信処理(送受信)は呼んでも良い
    /// NetZ_Disconnect()は失敗しても必ず呼ぶこと
    /// </summary>
    /// <param name="pName">任意のセッション名</param>
    public static bool NetZ_CreateSession(string pName, ref uint pNetErrCode, ref int pReturnCode)
    {
        int    length = 0;
        System.IntPtr ptrSessionName = System.IntPtr.Zero;
        // A null pName throws here. An empty name skips the allocation, so ptrSessionName stays
        // IntPtr.Zero and the Int call receives a zero pointer rather than an empty string.
        length = pName.Length;

        //	Managed Code から Unmanaged Code
        if( length > 0 )
        {
            // Room for length UTF-16 chars plus one extra char for the terminator; for "Room", 2 *
            // (4 + 1) = 10 bytes.
            ptrSessionName = System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(char) * (length + 1));
            // Copies the chars at two bytes each, which fills the first 2 * length bytes.
            System.Runtime.InteropServices.Marshal.Copy(pName.ToCharArray(), 0, ptrSessionName, length);
            // Writes a 16-bit zero at byte offset 2 * length (offset 8 for "Room"), which ends the
            // wide string.
            System.Runtime.InteropServices.Marshal.WriteInt16(ptrSessionName, sizeof(char) * length, 0);
        }
        // The result is held so that the name buffer is freed only after the call has returned.
        bool result = NetZ_CreateSessionInt(ptrSessionName, ref pNetErrCode, ref pReturnCode);
        // The zero check matches the empty-name case, where nothing was allocated.
        if( ptrSessionName != System.IntPtr.Zero ) System.Runtime.InteropServices.Marshal.FreeHGlobal( ptrSessionName );
        return result;
    }
    /// <summary>
    /// The id is written to asyncId before the join starts, so the caller holds it even when the
    /// call returns false.
    /// </summary>
    public static bool NetZ_JoinSessionAsync(ref uint asyncId)
    {
        asyncId = PublishAsyncId();
        return NetZ_JoinSessionAsyncInt(asyncId);
    }
    #endregion

    #region Send
    /// <summary>
    /// 接続クライアント全体に信頼性なしで送信する。
    /// ないがしろにして送る
    /// </summary>
    /// <param name="array">送信するデータ</param>
    /// <param name="pNetErrCode">nn::Result(を int 型に変換した値)</param>
    /// <param name="pReturnCode">何かの返り値</param>
    public static bool NetZ_SendUnreliableAll<T>( ref T[] array, ref uint pNetErrCode, ref int pReturnCode) where T : struct
    {
        //	構造体の中身のサイズを取得
        int structureSize = Marshal.SizeOf( typeof(T) );
        //	配列の全サイズ
        int allSize = structureSize * array.Length;

        //	Managed Code から Unmanaged Code へ情報を渡すための領域を確保
        System.IntPtr h = Marshal.AllocHGlobal( allSize );

        //	構造体をHでコピー
        int length = allSize / structureSize;

        //	一個ずつ構造体をマーシャリング
        System.IntPtr hSend = new System.IntPtr( h.ToInt32() );
        // length always equals array.Length, and element i lands at byte offset i * structureSize;
        // three 8-byte structs fill a 24-byte block at offsets 0, 8 and 16. An empty array
        // allocates 0 bytes, skips the loop and sends a size of 0.
        for ( int i=0; i<length; ++i )
        {
            // fDeleteOld is false because the block is fresh from AllocHGlobal and holds no
            // earlier structure to release.
            Marshal.StructureToPtr( array[i], hSend, false );
            // The cursor advances by one struct size through 32-bit address arithmetic with
            // ToInt32.
            hSend = new System.IntPtr( hSend.ToInt32() + structureSize );
        }

        //	送信
        bool error = NetZ_SendUnreliableAllInt( h, (uint)allSize, ref pNetErrCode, ref pReturnCode );
        // The block is released as soon as the send call returns.
        System.Runtime.InteropServices.Marshal.FreeHGlobal( h );
        // The send call's bool is returned unchanged despite the variable's name.
        return error;
    }
    /// <summary>
    /// 接続クライアント全体に信頼性なしで送信する。
    /// ないがしろにして送る
    /// </summary>
    /// <param name="stationId">クライアント情報のステーションID　(このIDで 誰に/自分自身に送る/みんな に送る を制御できる)</param>
    /// <param name="array">送信するデータ</param>
    public static bool NetZ_SendUnreliable<T>( uint stationId, ref T[] array, ref uint pNetErrCode, ref int pReturnCode) where T : struct
    {
        //	構造体の中身のサイズを取得
        int structureSize = Marshal.SizeOf( typeof(T) );

        //	配列の全サイズ
        int allSize = structureSize * array.Length;

        //	Managed Code から Unmanaged Code へ情報を渡すための領域を確保
        System.IntPtr h = Marshal.AllocHGlobal( allSize );

        //	構造体をHでコピー
        int length = allSize / structureSize;

        //	一個ずつ構造体をマーシャリング
        System.IntPtr hSend = new System.IntPtr( h.ToInt32() );
        // Same layout as NetZ_SendUnreliableAll; only the target stationId is added to the call.
        for ( int i=0; i<length; ++i )
        {
            // Each element is copied into its own slot, so the callee sees a contiguous array of
            // allSize bytes.
            Marshal.StructureToPtr( array[i], hSend, false );
            // For 12-byte structs the cursor moves 0, 12, 24, and so on.
            hSend = new System.IntPtr( hSend.ToInt32() + structureSize );
        }

        //	送信
        bool error = NetZ_SendUnreliableInt( stationId, h, (uint)allSize, ref pNetErrCode, ref pReturnCode );

        // Freed only after the call has returned, because h is passed to it.
        System.Runtime.InteropServices.Marshal.FreeHGlobal( h );

        // The send call's bool is returned unchanged.
        return error;
    }
    /// <summary>
    /// クライアント1つ1つに信頼性ありで送信する。
    /// ちゃんと行ったかどうかの確認処理が入る
    /// </summary>
    /// <param name="stationId">クライアント情報のステーションID　(このIDで 誰に/自分自身に送る/みんな に送るを制御できる)</param>
    /// <param name="subStreamId">任意のサブストリームID。送る時と受け取る時で同じIDを使用する。0~255の値</param>
    public static bool NetZ_SendReliable<T>( uint stationId, byte subStreamId, ref T[] array, ref uint pNetErrCode, ref int pReturnCode) where T : struct
    {
        //	構造体の中身のサイズを取得
        int structureSize = Marshal.SizeOf( typeof(T) );

        //	配列の全サイズ
        int allSize = structureSize * array.Length;

        //	Managed Code から Unmanaged Code へ情報を渡すための領域を確保
        System.IntPtr h = Marshal.AllocHGlobal( allSize );

        //	構造体をHでコピー
        int length = allSize / structureSize;

        //	一個ずつ構造体をマーシャリング
        System.IntPtr hSend = new System.IntPtr( h.ToInt32() );
        // Builds the same contiguous block as the unreliable sends; subStreamId is passed through
        // as given.
        for ( int i=0; i<length; ++i )
        {
            // With fDeleteOld set to false, nothing is released at the target before the copy.
            Marshal.StructureToPtr( array[i], hSend, false );
            // The pointer is rebuilt from a 32-bit value on each step, like the other send loops.
            hSend = new System.IntPtr( hSend.ToInt32() + structureSize );
        }

        //	送信
        bool error = NetZ_SendReliableInt( stationId, subStreamId, h, (uint)allSize, ref pNetErrCode, ref pReturnCode );

        // The buffer lives only for the duration of the call.
        System.Runtime.InteropServices.Marshal.FreeHGlobal( h );

        // The reliable-send bool is returned unchanged.
        return error;
    }
    /// <summary>
    /// Same marshaling as NetZ_SendReliable but without error-code outputs; the caller matches
    /// later results by the asyncId written here.
    /// </summary>
    public static bool NetZ_SendReliableAsync<T>( uint stationId, byte subStreamId, ref T[] array, ref uint asyncId )
            where T : struct
    {
        //	構造体の中身のサイズを取得
        int structureSize = Marshal.SizeOf( typeof(T) );

        //	配列の全サイズ
        int allSize = structureSize * array.Length;

        //	Managed Code から Unmanaged Code へ情報を渡すための領域を確保
        System.IntPtr h = Marshal.AllocHGlobal( allSize );

        //	構造体をHでコピー
        int length = allSize / structureSize;

        //	一個ずつ構造体をマーシャリング
        System.IntPtr hSend = new System.IntPtr( h.ToInt32() );
        // The loop count equals array.Length, as in the other send methods.
        for ( int i=0; i<length; ++i )
        {
            // Each struct is copied into the block at the cursor.
            Marshal.StructureToPtr( array[i], hSend, false );
            // The cursor steps one struct size forward.
            hSend = new System.IntPtr( hSend.ToInt32() + structureSize );
        }

        //	APIを呼んで非同期処理開始
        asyncId = PublishAsyncId();
        // The id is issued after marshaling and just before the call, so asyncId is set even if
        // the call returns false.
        bool error = NetZ_SendReliableAsyncInt( stationId, subStreamId, h, (uint)allSize, asyncId );

        // The data block is released right after the async call returns.
        System.Runtime.InteropServices.Marshal.FreeHGlobal( h );

        // This reports only whether starting the operation succeeded.
        return error;
    }
    #endregion
    #endregion

    #region Ranking
    /// <summary>
    /// Reads a WUNP_RANKINGCOMMON_INT at pSrc and copies its size and its pointed-to bytes into the
    /// managed pDst. Both Ranking_GetCommonData and its callers' freeing steps rely on pSrc still
    /// being allocated here.
    /// </summary>
    public static void Ranking_ExchangeCommonData(ref WUNP_RANKINGCOMMON pDst, System.IntPtr pSrc)
    {
        WUNP_RANKINGCOMMON_INT	sSrc = new WUNP_RANKINGCOMMON_INT();

        // PtrToStructure gives a managed copy whose pData still points at the unmanaged byte
        // buffer.
        sSrc = (WUNP_RANKINGCOMMON_INT)System.Runtime.InteropServices.Marshal.PtrToStructure(pSrc, typeof(WUNP_RANKINGCOMMON_INT));

        pDst.size = sSrc.size;
        // A zero size leaves pDst.data untouched, so it may still hold an array from an earlier
        // call.
        if( pDst.size > 0 )
        {
            // A new managed array is allocated on each call, sized to the reported byte count.
            pDst.data = new byte[sSrc.size];
            // Dividing by sizeof(byte) leaves the count unchanged; a size of 40 copies 40 bytes.
            System.Runtime.InteropServices.Marshal.Copy(sSrc.pData, pDst.data, 0, (int)sSrc.size / sizeof(byte));
        }
        else
        {
            // Only the size is normalized; data is not cleared.
            pDst.size = 0;
        }
    }
    #region UploadCommonData
    /// <summary>
    /// ランキングにスコアを登録する
    /// </summary>
    /// <param name="pCommonData">ランキング共通パラメータ</param>
    /// <param name="pNetErrCode">nn::Result(を int 型に変換した値)</param>
    /// <param name="pReturnCode">何かの返り値</param>
    /// <param name="nexUniqueId">クエリを発行するuniqueID。ローカルアカウント、またはデバイスアカウント時、uniqueIDは一つしか存在しない。</param>
    public static bool Ranking_UploadCommonData(ref WUNP_RANKINGCOMMON pCommonData, ref uint pNetErrCode, ref int pReturnCode, ulong nexUniqueId = 0 )
    {
        // The managed record is mirrored into an interop struct whose data lives in unmanaged
        // memory.
        WUNP_RANKINGCOMMON_INT sCommon = new WUNP_RANKINGCOMMON_INT();

        // pCommonData.data must hold at least size bytes, or Marshal.Copy below throws.
        sCommon.size = pCommonData.size;
        sCommon.pData = Marshal.AllocHGlobal( (int)sCommon.size );    //	バッファ確保
        // Copies exactly size bytes; any bytes past size in data are not sent.
        Marshal.Copy(pCommonData.data, 0, sCommon.pData, ( int )sCommon.size / sizeof(byte));

        // The struct itself is also placed in unmanaged memory, so the call receives a pointer to
        // a struct that holds a second pointer.
        IntPtr pCommon = Marshal.AllocHGlobal(Marshal.SizeOf(sCommon));
        Marshal.StructureToPtr(sCommon, pCommon, false);

        // Both blocks must stay allocated until this call returns.
        bool ret = Ranking_UploadCommonDataInt(pCommon, ref pNetErrCode, ref pReturnCode, nexUniqueId);

        // The inner data buffer is freed separately, because freeing pCommon alone would not
        // release it.
        Marshal.FreeHGlobal(sCommon.pData);
        Marshal.FreeHGlobal(pCommon);

        return ret;
    }
    
    /// <summary>
    /// スコアとは別に追加データを登録する
    /// </summary>
    /// <param name="pCommonData">ランキング共通パラメータ</param>
    /// <param name="nexUniqueId">クエリを発行するuniqueID。ローカルアカウント、またはデバイスアカウント時、uniqueIDは一つしか存在しない。</param>
    /// <param name="asyncId">非同期処理の通し番号</param>
    public static bool Ranking_UploadCommonDataAsync(ref WUNP_RANKINGCOMMON pCommonData, ulong nexUniqueId, ref uint asyncId)
    {
        // Builds the same two-level layout as Ranking_UploadCommonData.
        WUNP_RANKINGCOMMON_INT sCommon = new WUNP_RANKINGCOMMON_INT();

        sCommon.size = pCommonData.size;
        // The buffer is sized from pCommonData.size, so data must be at least that long.
        sCommon.pData = Marshal.AllocHGlobal( (int)sCommon.size );    //	バッファ確保
        Marshal.Copy(pCommonData.data, 0, sCommon.pData, ( int )sCommon.size / sizeof(byte));

        // A block to hold the interop struct that points at the data buffer.
        IntPtr pCommon = Marshal.AllocHGlobal(Marshal.SizeOf(sCommon));
        Marshal.StructureToPtr(sCommon, pCommon, false);

        // The id is issued after both blocks are ready.
        asyncId = PublishAsyncId();
        bool ret = Ranking_UploadCommonDataAsyncInt(pCommon, nexUniqueId, asyncId );

        // Both blocks are freed right after the async call returns.
        Marshal.FreeHGlobal(sCommon.pData);
        Marshal.FreeHGlobal(pCommon);

        return ret;
    }
    #endregion
    #region DeleteCommonData
    /// <summary>
    /// スコアとは別に登録した追加データを削除する
    /// </summary>
    /// <param name="nexUniqueId">クエリを発行するuniqueID。ローカルアカウント、またはデバイスアカウント時、uniqueIDは一つしか存在しない。</param>
    /// <param name="asyncId">非同期処理の通し番号</param>
    public static bool Ranking_DeleteCommonDataAsync(ulong nexUniqueId, ref uint asyncId)
    {		
        // The id is stored before the request, so it is available to the caller whatever the call
        // returns.
        asyncId = PublishAsyncId();
        return Ranking_DeleteCommonDataAsyncInt(nexUniqueId, asyncId );
    }
    #endregion
    #region GetCommonData
    /// <summary>
    /// スコアとは別に登録した追加データを取得する
    /// </summary>
    /// <param name="pCommonData">ランキング共通パラメータ</param>
    /// <param name="pNetErrCode">nn::Result(を int 型に変換した値)</param>
    /// <param name="pReturnCode">何かの返り値</param>
    /// <param name="nexUniqueId">クエリを発行するuniqueID。ローカルアカウント、またはデバイスアカウント時、uniqueIDは一つしか存在しない。</param>
    public static bool Ranking_GetCommonData(ref WUNP_RANKINGCOMMON pCommonData, ref uint pNetErrCode, ref int pReturnCode, ulong nexUniqueId = 0 )
    {
        WUNP_RANKINGCOMMON_INT sCommon = new WUNP_RANKINGCOMMON_INT();

        // A fixed 255-byte receive buffer; size is set to that capacity before the struct is
        // copied out, so the struct passed down carries both the buffer and the 255.
        sCommon.size = 255;
        sCommon.pData = Marshal.AllocHGlobal( (int)sCommon.size );    //	バッファ確保

        IntPtr pCommon = Marshal.AllocHGlobal(Marshal.SizeOf(sCommon));
        // The struct is copied after size and pData are set, so the unmanaged copy holds both.
        Marshal.StructureToPtr(sCommon, pCommon, false);

        // The call works through pCommon, so the result is read back from that block and not from
        // sCommon.
        bool ret = Ranking_GetCommonDataInt(pCommon, ref pNetErrCode, ref pReturnCode, nexUniqueId);

        if( ret )
        {
            // Copies the size and bytes as the call left them in the unmanaged struct.
            Ranking_ExchangeCommonData(ref pCommonData, pCommon);
        }
        else
        {
            // On failure only the size is zeroed; pCommonData.data keeps whatever it held before.
            pCommonData.size = 0;
        }

        // The data buffer and the struct block are freed separately, after the copy into managed
        // memory.
        Marshal.FreeHGlobal(sCommon.pData);
        Marshal.FreeHGlobal(pCommon);

        return ret;
    }
    
    /// <summary>
    /// スコアとは別に登録した追加データを非同期で取得する
    /// </summary>
    /// <param name="asyncId">非同期処理の通し番号</param>
    public static bool Ranking_GetCommonDataAsync(ulong nexUniqueId, ref uint asyncId)
    {
        // The caller's asyncId is overwritten with a new id before the request is made.
        asyncId = PublishAsyncId();
        return Ranking_GetCommonDataAsyncInt(nexUniqueId, asyncId );
    }
    #endregion
    #region UploadScore
    public static bool Ranking_UploadScoreAsync(ref WUNP_RANKINGSCORE pScoreParam, ulong nexUniqueId, ref uint asyncId)
    {
        asyncId = PublishAsyncId();
        // The score struct is passed by ref directly, with no manual HGlobal marshaling.
        return Ranking_UploadScoreAsyncInt(ref pScoreParam, nexUniqueId, asyncId );
    }
    #endregion
    #region DeleteScore
    /// <summary>
    /// 登録したスコアを削除する
    /// </summary>
    /// <param name="asyncId">非同期処理の通し番号</param>
    public static bool Ranking_DeleteScoreAsync(ulong nexUniqueId, ref uint asyncId)
    {
        // The new id goes into asyncId first, so the caller can track the delete.
        asyncId = PublishAsyncId();
        return Ranking_DeleteScoreAsyncInt(nexUniqueId, asyncId );
    }
    #endregion
    #region GetRanking
    /// <summary>
    /// Reads a result tree shaped like the one Ranking_MakeRankingResult builds (a header, a
    /// contiguous array of rank entries, each entry's own common-data struct, and a since-time
    /// struct) and copies it into managed arrays.
    /// </summary>
    public static void Ranking_ExchangeRankingResult(ref WUNP_RANKINGRESULT pDst, System.IntPtr pSrc)
    {
        WUNP_RANKINGRESULT_INT	sSrc = new WUNP_RANKINGRESULT_INT();

        sSrc = (WUNP_RANKINGRESULT_INT)System.Runtime.InteropServices.Marshal.PtrToStructure(pSrc, typeof(WUNP_RANKINGRESULT_INT));
        // totalCount and rankDataCount are copied as the call reported them.
        pDst.totalCount = sSrc.totalCount;
        pDst.rankDataCount = sSrc.rankDataCount;
        // With a count of zero, pDst.rankData is left as it was.
        if( pDst.rankDataCount > 0 )
        {
            // Entries are read as a packed array with this stride.
            int sizeRankData = Marshal.SizeOf(typeof(WUNP_RANKINGRANKDATA_INT));	// [byte]
            System.IntPtr p;
            WUNP_RANKINGRANKDATA_INT sRankDataSrc = new WUNP_RANKINGRANKDATA_INT();
            WUNP_RANKINGCOMMON_INT sCommonSrc = new WUNP_RANKINGCOMMON_INT();
            // A new managed array is allocated on each call, sized to rankDataCount, not to the
            // order length.
            pDst.rankData = new WUNP_RANKINGRANKDATA[sSrc.rankDataCount];
            for ( int i=0; i<sSrc.rankDataCount; ++i )
            {
                // Entry i sits at pRankData + i * sizeRankData; with 40-byte entries, entry 2 is
                // at byte offset 80.
                p = new System.IntPtr((int)sSrc.pRankData + i * sizeRankData);
                sRankDataSrc = (WUNP_RANKINGRANKDATA_INT)System.Runtime.InteropServices.Marshal.PtrToStructure(p, typeof(WUNP_RANKINGRANKDATA_INT));

                pDst.rankData[i].principalId = sRankDataSrc.principalId;
                pDst.rankData[i].nexUniqueId = sRankDataSrc.nexUniqueId;
                pDst.rankData[i].order       = sRankDataSrc.order;
                pDst.rankData[i].category    = sRankDataSrc.category;
                pDst.rankData[i].score       = sRankDataSrc.score;
                pDst.rankData[i].group0      = sRankDataSrc.group0;
                pDst.rankData[i].group1      = sRankDataSrc.group1;
                pDst.rankData[i].param       = sRankDataSrc.param;

                // Each entry has its own pointer to a common-data struct, which is followed here.
                sCommonSrc = (WUNP_RANKINGCOMMON_INT)System.Runtime.InteropServices.Marshal.PtrToStructure(sRankDataSrc.pCommonData, typeof(WUNP_RANKINGCOMMON_INT));
                pDst.rankData[i].commonData      = new WUNP_RANKINGCOMMON();
                pDst.rankData[i].commonData.size = sCommonSrc.size;

                // An entry with no common data keeps a fresh commonData record whose data is not
                // assigned.
                if( pDst.rankData[i].commonData.size > 0 )
                {
                    pDst.rankData[i].commonData.data = new byte[sCommonSrc.size];
                    // Copies size bytes from that entry's unmanaged buffer.
                    System.Runtime.InteropServices.Marshal.Copy(sCommonSrc.pData, pDst.rankData[i].commonData.data, 0, (int)sCommonSrc.size / sizeof(byte));
                }
            }
        }		
        // sinceTime is read even when the count is zero, so pSinceTime must point at a valid
        // struct; every caller here allocates one through Ranking_MakeRankingResult.
        pDst.sinceTime = (WUNP_DATETIME) System.Runtime.InteropServices.Marshal.PtrToStructure(sSrc.pSinceTime, typeof(WUNP_DATETIME));
    }

    /// <summary>
    /// Preallocates the tree the ranking calls fill: count entries, each pointing to a common
    /// struct with its own 255-byte buffer, plus a since-time struct. pDst receives the header, and
    /// the caller owns every block in the tree.
    /// </summary>
    private static void Ranking_MakeRankingResult(ref System.IntPtr pDst, int count)
    {
        WUNP_RANKINGRESULT_INT				sDst = new WUNP_RANKINGRESULT_INT();
        WUNP_RANKINGRANKDATA_INT			sRankData = new WUNP_RANKINGRANKDATA_INT();
        WUNP_RANKINGCOMMON_INT			sCommonData = new WUNP_RANKINGCOMMON_INT();
        WUNP_DATETIME				sTimeData = new WUNP_DATETIME();

        int	sizeCommon   = Marshal.SizeOf(typeof(WUNP_RANKINGCOMMON_INT));
        int	sizeRankData = Marshal.SizeOf(typeof(WUNP_RANKINGRANKDATA_INT));	// [byte]
        int	sizeTimeData = Marshal.SizeOf(typeof(WUNP_DATETIME));	// [byte]
        // A count of zero allocates an empty entry array.
        sDst.pRankData = Marshal.AllocHGlobal( sizeRankData * count );
        // A cursor that walks the entry array.
        System.IntPtr p = new System.IntPtr(((System.IntPtr)sDst.pRankData).ToInt32());
        for ( int i=0; i<count; ++i )
        {
            // sCommonData is reused, but pData is reassigned on each pass, so no two entries share
            // a buffer.
            sCommonData.size=255;
            sCommonData.pData = Marshal.AllocHGlobal( 255 );

            // Each entry gets its own unmanaged copy of the common struct.
            sRankData.pCommonData = Marshal.AllocHGlobal( sizeCommon );
            Marshal.StructureToPtr(sCommonData, sRankData.pCommonData, false);

            // sRankData is reused as well; only pCommonData differs between slots, and its other
            // fields stay at their default values.
            Marshal.StructureToPtr(sRankData, p, false);
            p = new System.IntPtr(p.ToInt32() + sizeRankData);
        }
        // A default since-time struct in its own block.
        sDst.pSinceTime = Marshal.AllocHGlobal( sizeTimeData );
        Marshal.StructureToPtr(sTimeData, sDst.pSinceTime, false);

        // The header's count fields stay at their default values; only its pointers are set.
        int size = Marshal.SizeOf(sDst);

        // The header is allocated last, and its address is what the caller later frees.
        pDst = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(sDst, pDst, false);
    }
    /// <summary>
    /// Builds the order and an empty result tree, runs the query, copies the tree out on success,
    /// and then frees every block in the tree.
    /// </summary>
    public static bool Ranking_GetRanking(ref WUNP_RANKINGORDER pOrder, ref WUNP_RANKINGRESULT pResult, ref uint pNetErrCode, ref int pReturnCode, ulong nexUniqueId = 0 , uint principalId = 0 )
    {
        int	sizeOrder = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));	// [byte]
        System.IntPtr		pOrderTemp = Marshal.AllocHGlobal(sizeOrder);

        // The order is copied into unmanaged memory for the call.
        Marshal.StructureToPtr(pOrder, pOrderTemp, false);

        System.IntPtr pDst = new System.IntPtr();
        // pOrder.length sets how many entries are preallocated; the freeing loop below uses the
        // same value.
        Ranking_MakeRankingResult(ref pDst, pOrder.length);

        bool ret;
        
        // The call fills the preallocated tree that pDst points to.
        ret = Ranking_GetRankingInt(pOrderTemp, pDst, ref pNetErrCode, ref pReturnCode, nexUniqueId, principalId);
        if( ret )
        {
            // Reads the tree while every block in it is still allocated.
            Ranking_ExchangeRankingResult(ref pResult, pDst);
        }
        else
        {
            // On failure only rankDataCount is zeroed; the other fields of pResult keep their
            // earlier values.
            pResult.rankDataCount = 0;
        }

        WUNP_RANKINGRESULT_INT		result = new WUNP_RANKINGRESULT_INT();
        int sizeRankData = Marshal.SizeOf(typeof(WUNP_RANKINGRANKDATA_INT));	// [byte]

        // The header is read back into a managed copy, so its pointers are still known after pDst
        // is freed.
        result = (WUNP_RANKINGRESULT_INT)Marshal.PtrToStructure(pDst, typeof(WUNP_RANKINGRESULT_INT));
        Marshal.FreeHGlobal( pDst );
        Marshal.FreeHGlobal( result.pSinceTime );
        // Visits every preallocated entry, including any the call left unused; for length 3, i
        // runs 2, 1, 0.
        for ( int i=pOrder.length-1; i>=0; --i )
        {
            // ランキング本体
            WUNP_RANKINGRANKDATA_INT	RankDataWork = (WUNP_RANKINGRANKDATA_INT)Marshal.PtrToStructure( 
                   new System.IntPtr(((System.IntPtr)result.pRankData).ToInt32() + sizeRankData*i), typeof(WUNP_RANKINGRANKDATA_INT) );

            // Each entry's data buffer is freed before the struct that points to it.
            WUNP_RANKINGCOMMON_INT CommonDataWork = (WUNP_RANKINGCOMMON_INT)Marshal.PtrToStructure( RankDataWork.pCommonData, typeof(WUNP_RANKINGCOMMON_INT) );
            Marshal.FreeHGlobal( CommonDataWork.pData );
            Marshal.FreeHGlobal( RankDataWork.pCommonData );
        }
        // The entry array is freed after the loop, because the loop reads from it.
        Marshal.FreeHGlobal( result.pRankData );
        
        // The order copy is freed last, and the query's bool is returned.
        Marshal.FreeHGlobal(pOrderTemp);
        return ret;
    }
    /// <summary>
    /// ランキング情報を非同期で取得する。
    /// ゲーム内共通のランキングなら2番目の引数と3番目の引数に0をセットする。
    /// 全国ランキングか周辺ランキングなら0の部分を変える必要がある。
    /// </summary>
    /// <param name="pOrder">取得するランキング情報</param>
    /// <param name="nexUniqueId">クエリを発行するuniqueID。ローカルアカウント、またはデバイスアカウント時、uniqueIDは一つしか存在しない。</param>
    /// <param name="principalId">全国ランキングなら地域のID、周辺ランキングならクエリを発行するnexUniqueIdを指定。それ以外は0</param>
    /// <param name="asyncId">非同期処理の通し番号</param>
    public static bool Ranking_GetRankingAsync(ref WUNP_RANKINGORDER pOrder, ulong nexUniqueId, uint principalId, ref uint asyncId)
    {
        // Only the order is marshaled; no result tree is built for the async form.
        int	sizeOrder = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));	// [byte]
        IntPtr	pOrderTemp = Marshal.AllocHGlobal(sizeOrder);

        // The order's fields are copied into the unmanaged block.
        Marshal.StructureToPtr(pOrder, pOrderTemp, false);
        // The id is issued before the request.
        asyncId = PublishAsyncId();

        bool ret = Ranking_GetRankingAsyncInt(pOrderTemp, nexUniqueId, principalId, asyncId );
        // The order block is released right after the call returns.
        Marshal.FreeHGlobal(pOrderTemp);

        return ret;
    }
    /// <summary>
    /// Like Ranking_GetRanking, but it also passes a principal-id list as a struct that holds a
    /// count and a pointer to packed 32-bit ids.
    /// </summary>
    public static bool Ranking_GetRankingByPIDList(ref WUNP_RANKINGORDER pOrder, ref WUNP_RANKINGRESULT pResult, ref WUNP_RANKINGPIDLIST pPrincipalIdList, ref uint pNetErrCode, ref int pReturnCode, ulong nexUniqueId = 0 )
    {
        int	sizeOrder = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));	// [byte]
        IntPtr	pOrderTemp = Marshal.AllocHGlobal(sizeOrder);

        Marshal.StructureToPtr(pOrder, pOrderTemp, false);

        System.IntPtr pDst = new System.IntPtr();
        // Entry capacity again comes from pOrder.length.
        Ranking_MakeRankingResult(ref pDst, pOrder.length);

        WUNP_RANKINGPIDLIST_INT	sPidList = new WUNP_RANKINGPIDLIST_INT();
        sPidList.count = pPrincipalIdList.count;
        // sizeOrder is reused as the id array's byte size: 4 * count, so 10 ids take 40 bytes.
        sizeOrder   = Marshal.SizeOf(typeof(System.UInt32)) * (int)sPidList.count;
        sPidList.pPrincipalId = Marshal.AllocHGlobal( sizeOrder );
        // The uint ids are cast to int, which keeps their bit pattern in the default unchecked
        // context; the extra slot is never copied.
        int[] tempPID = new int[(int)sPidList.count+1];
        for ( int i=0; i<sPidList.count; ++i ) tempPID[i] = (int)pPrincipalIdList.principalId[i];
        // Copies exactly count ints into the unmanaged array.
        Marshal.Copy(tempPID, 0, sPidList.pPrincipalId, (int)sPidList.count);

        // sizeOrder now holds the size of the list struct itself.
        sizeOrder = Marshal.SizeOf(sPidList);
        IntPtr	psPidList = Marshal.AllocHGlobal(sizeOrder);
        // The list struct, with its count and pointer, is placed in memory for the call.
        Marshal.StructureToPtr(sPidList, psPidList, false);

        bool ret;
        // The query receives the order, the preallocated tree and the id list.
        ret = Ranking_GetRankingByPIDListInt(pOrderTemp, pDst, psPidList, ref pNetErrCode, ref pReturnCode, nexUniqueId );

        if( ret )
        {
            // Reads the filled tree on success.
            Ranking_ExchangeRankingResult(ref pResult, pDst);
        }
        else
        {
            // On failure only rankDataCount is zeroed.
            pResult.rankDataCount = 0;
        }

        // The input blocks are freed before the result tree.
        Marshal.FreeHGlobal( pOrderTemp );

        Marshal.FreeHGlobal( psPidList );
        // The id array is freed after the struct that points to it.
        Marshal.FreeHGlobal( sPidList.pPrincipalId );
        WUNP_RANKINGRESULT_INT		result = new WUNP_RANKINGRESULT_INT();
        int sizeRankData = Marshal.SizeOf(typeof(WUNP_RANKINGRANKDATA_INT));	// [byte]

        // The header is copied out so its pointers can be used after pDst is freed.
        result = (WUNP_RANKINGRESULT_INT)Marshal.PtrToStructure(pDst, typeof(WUNP_RANKINGRESULT_INT));
        Marshal.FreeHGlobal( pDst );
        Marshal.FreeHGlobal( result.pSinceTime );
        // Frees the same pOrder.length entries that were allocated.
        for ( int i=pOrder.length-1; i>=0; --i )
        {
            // ランキング本体
            WUNP_RANKINGRANKDATA_INT	RankDataWork = (WUNP_RANKINGRANKDATA_INT)Marshal.PtrToStructure( 
                   new System.IntPtr(((System.IntPtr)result.pRankData).ToInt32() + sizeRankData*i), typeof(WUNP_RANKINGRANKDATA_INT) );

            // Each entry's common buffer is freed first, and then its common struct.
            WUNP_RANKINGCOMMON_INT CommonDataWork = (WUNP_RANKINGCOMMON_INT)Marshal.PtrToStructure( RankDataWork.pCommonData, typeof(WUNP_RANKINGCOMMON_INT) );
            Marshal.FreeHGlobal( CommonDataWork.pData );
            Marshal.FreeHGlobal( RankDataWork.pCommonData );
        }

        // The entry array is freed last.
        Marshal.FreeHGlobal( result.pRankData );

        return ret;
    }
    /// <summary>
    /// The async form marshals the order and the id list, starts the request, and frees both
    /// immediately.
    /// </summary>
    public static bool Ranking_GetRankingByPIDListAsync(ref WUNP_RANKINGORDER pOrder, ref WUNP_RANKINGPIDLIST pPrincipalIdList, ulong nexUniqueId, ref uint asyncId)
    {
        WUNP_RANKINGPIDLIST_INT sPidList = new WUNP_RANKINGPIDLIST_INT();

        int	sizeOrder = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));	// [byte]
        IntPtr	pOrderTemp = Marshal.AllocHGlobal(sizeOrder);

        Marshal.StructureToPtr(pOrder, pOrderTemp, false);

        sPidList.count = pPrincipalIdList.count;
        // 4 bytes per principal id.
        sizeOrder   = Marshal.SizeOf(typeof(System.UInt32)) * (int)sPidList.count;
        sPidList.pPrincipalId = Marshal.AllocHGlobal( sizeOrder );
        // The ids are converted to int for Marshal.Copy; only count of them are copied.
        int[] tempPID = new int[(int)sPidList.count+1];
        for ( int i=0; i<sPidList.count; ++i ) tempPID[i] = (int)pPrincipalIdList.principalId[i];
        Marshal.Copy(tempPID, 0, sPidList.pPrincipalId, (int)sPidList.count);

        sizeOrder = Marshal.SizeOf(sPidList);
        IntPtr	psPidList = Marshal.AllocHGlobal(sizeOrder);

        // The list struct is copied into its own block.
        Marshal.StructureToPtr(sPidList, psPidList, false);

        // The id is stored before the request.
        asyncId = PublishAsyncId();
        bool ret = Ranking_GetRankingByPIDListAsyncInt(pOrderTemp, psPidList, nexUniqueId, asyncId );

        // All three blocks are freed right after the call returns.
        Marshal.FreeHGlobal( psPidList );
        Marshal.FreeHGlobal( sPidList.pPrincipalId );
        Marshal.FreeHGlobal( pOrderTemp );

        return ret;
    }
    /// <summary>
    /// Same flow as Ranking_GetRankingByPIDList, but with a list of 64-bit unique ids.
    /// </summary>
    public static bool Ranking_GetRankingByUIDList(ref WUNP_RANKINGORDER pOrder, ref WUNP_RANKINGRESULT pResult, ref WUNP_RANKINGUIDLIST pNexUniqueIdList, ref uint pNetErrCode, ref int pReturnCode, ulong nexUniqueId = 0 )
    {
        int	sizeOrder = Marshal.SizeOf(typeof(WUNP_RANKINGORDER));	// [byte]
        IntPtr	pOrderTemp = Marshal.AllocHGlobal(sizeOrder);

        Marshal.StructureToPtr(pOrder, pOrderTemp, false);

        System.IntPtr pDst = new System.IntPtr();
        Ranking_MakeRankingResult(ref pDst, pOrder.length);

        WUNP_RANKINGUIDLIST_INT	sUidList = new WUNP_RANKINGUIDLIST_INT();
        sUidList.count = pNexUniqueIdList.count;
        // 8 bytes per id; 3 ids take 24 bytes.
        sizeOrder   = Marshal.SizeOf(typeof(System.UInt64)) * (int)sUidList.count;
        sUidList.pNexUniqueId = Marshal.AllocHGlobal( sizeOrder );
        // The ulong ids are cast to long, which keeps their bits, so Marshal.Copy writes the same
        // 8 bytes.
        long[] tempPID = new long[(int)sUidList.count+1];
        for ( int i=0; i<sUidList.count; ++i ) tempPID[i] = (long)pNexUniqueIdList.nexUniqueId[i];
        // Copies exactly count longs; the extra slot is not sent.
        Marshal.Copy(tempPID, 0, sUidList.pNexUniqueId, (int)sUidList.count);

        sizeOrder = Marshal.SizeOf(sUidList);
        IntPtr	psUidList = Marshal.AllocHGlobal(sizeOrder);
        // The list struct that holds the count and the pointer is placed in memory.
        Marshal.StructureToPtr(sUidList, psUidList, false);

        bool ret;
        // The call fills the preallocated tree at pDst.
        ret = Ranking_GetRankingByUIDListInt(pOrderTemp, pDst, psUidList, ref pNetErrCode, ref pReturnCode, nexUniqueId );

        if( ret )
        {
            // The filled tree is copied into pResult on success.
            Ranking_ExchangeRankingResult(ref pResult, pDst);
        }
        else
        {
            // On failure only rankDataCount is cleared.
            pResult.rankDataCount = 0;
        }

        Marshal.FreeHGlobal( psUidList );
        // The id array is freed after the struct that points to it.
        Marshal.FreeHGlobal( sUidList.pNexUniqueId );

        WUNP_RANKINGRESULT_INT		result = new WUNP_RANKINGRESULT_INT();
        int sizeRankData = Marshal.SizeOf(typeof(WUNP_RANKINGRANKDATA_INT));	// [byte]

        // The header is copied out before pDst is freed.
        result = (WUNP_RANKINGRESULT_INT)Marshal.PtrToStructure(pDst, typeof(WUNP_RANKINGRESULT_INT));
        Marshal.FreeHGlobal( pDst );
        Marshal.FreeHGlobal( result.pSinceTime );
        // Walks pOrder.length entries, matching the allocation.
        for ( int i=pOrder.length-1; i>=0; --i )
        {
            // ランキング本体
            WUNP_RANKINGRANKDATA_INT	RankDataWork = (WUNP_RANKINGRANKDATA_INT)Marshal.PtrToStructure( 
                   new System.IntPtr(((System.IntPtr)result.pRankData).ToInt32() + sizeRankData*i), typeof(WUNP_RANKINGRANKDATA_INT) );

            // Each entry's data buffer is freed, then its common struct.
            WUNP_RANKINGCOMMON_INT CommonDataWork = (WUNP_RANKINGCOMMON_INT)Marshal.PtrToStructure( RankDataWork.pCommonData, typeof(WUNP_RANKINGCOMMON_INT) );
            Marshal.FreeHGlobal( CommonDataWork.pData );
            Marshal.FreeHGlobal( RankDataWork.pCommonData );
        }

        // The entry array is freed after the loop has finished reading it.
        Marshal.FreeHGlobal( result.pRankData );

        // The order copy is freed last, and the query's bool is returned.
        Marshal.FreeHGlobal(pOrderTemp);
        return ret;
    }
    #endregion
    #endregion
}
