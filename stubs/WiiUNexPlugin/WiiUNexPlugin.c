/* Stand-in for the Wii U NEX plugin library (WiiUNexPlugin), the native side of
 * the [DllImport("WiiUNexPlugin")] declarations in src/WiiUNexPlugin.cs.
 * It answers as a network that cannot be reached: every entry point returns
 * 0 (false), and where the call has pNetErrCode/pReturnCode it writes a
 * nonzero error code there, so the callers take their own error path.
 * Built to libWiiUNexPlugin.so by WiiUNexPlugin.targets.
 * C# bool crosses as a 4-byte int; strings and buffers cross as pointers. */

#define NET_ERR_CODE 1180101u
#define RETURN_CODE ((int)0x80010001u)

/* WUNP_NGSINFO, passed by value (src/WiiUNexPlugin.RankingAndStructs.cs) */
typedef struct
{
    unsigned int gameServerId;
    char pAccessKey[33];
    unsigned int timeOut;
} WUNP_NGSINFO;

static int Unreachable(unsigned int *pNetErrCode, int *pReturnCode)
{
    *pNetErrCode = NET_ERR_CODE;
    *pReturnCode = RETURN_CODE;
    return 0;
}

int UpdateNexPlugin(void)
{
    return 0;
}

int UpdateNexPluginForAsync(void *pAsyncResult)
{
    return 0;
}

int UpdateExNexPlugin(void *pNotification)
{
    return 0;
}

int UpdateExtNexPlugin(void *pNotification, void *pAsyncResult)
{
    return 0;
}

int UpdateExtNexPluginDX(void *pNotification, void *pAsyncResult, void *pStation, void *pDirectStream, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

void SetLibFlag(unsigned int libFlag)
{
}

unsigned int GetLibFlag(void)
{
    return 0;
}

int IsInitializedNex(void)
{
    return 0;
}

int InitializeNex(unsigned int memSize, unsigned int reserveMemSize, unsigned int libFlag, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int FinalizeNex(unsigned int libFlag, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int IsNGSLogined(void)
{
    return 0;
}

int NGSLogin(WUNP_NGSINFO info, unsigned int *principalId, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int NGSLoginAsync(WUNP_NGSINFO info, unsigned int *pNetErrCode, int *pReturnCode, unsigned int asyncId)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int GetNexUniqueID(unsigned long long *pNexUniqueId, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int GetNexUniqueIDAsync(unsigned int asyncId)
{
    return 0;
}

int NGSLogout(unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int NGSLogoutAsync(unsigned int *pNetErrCode, int *pReturnCode, unsigned int asyncId)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_PostMeta(void *pUpParam, void *pDataID, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_PostMetaAsync(void *pUpParam, unsigned int asyncId)
{
    return 0;
}

int DataStore_PostObject(void *pUpParam, void *pUpBuf, void *pDataID, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_PostObjectAsync(void *pUpParam, void *pUpBuf, unsigned int asyncId)
{
    return 0;
}

int DataStore_CompleteSuspendedPostObject(void *pDataIdList, unsigned int dataIdListCount, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_CompleteSuspendedPostObjectAsync(void *pDataIdList, unsigned int dataIdListCount, unsigned int asyncId)
{
    return 0;
}

int DataStore_SearchObject(void *pSearchParam, void *pResultParam, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_SearchObjectAsync(void *pSearchParam, unsigned int asyncId)
{
    return 0;
}

int DataStore_DeleteObject(void *pDelParam, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_DeleteObjectAsync(void *pDelParam, unsigned int asyncId)
{
    return 0;
}

int DataStore_UpdateObject(void *pUpdateParam, void *pUpBuf, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_UpdateObjectAsync(void *pUpdateParam, void *pUpBuf, unsigned int asyncId)
{
    return 0;
}

int DataStore_GetObject(void *pGetParam, void *pGetBuf, unsigned int getBufSize, void *pWrittenSize, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_GetObjectAsync(void *pGetParam, unsigned int getBufSize, unsigned int asyncId)
{
    return 0;
}

int DataStore_TouchObject(void *pTouchParam, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_TouchObjectAsync(void *pTouchParam, unsigned int asyncId)
{
    return 0;
}

int DataStore_GetMeta(void *pGetMetaParam, void *pResult, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_GetMetaAsync(void *pGetMetaParam, unsigned int asyncId)
{
    return 0;
}

int DataStore_ChangeMeta(void *pChangeMetaParam, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_ChangeMetaAsync(void *pChangeMetaParam, unsigned int asyncId)
{
    return 0;
}

int DataStore_RateObject(void *pTarget, void *pRateParam, void *pResult, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_RateObjectAsync(void *pTarget, void *pRateParam, unsigned int asyncId)
{
    return 0;
}

int DataStore_GetRating(void *pTarget, void *pResult, unsigned int *pNetErrCode, int *pReturnCode, unsigned long long accessPassword)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_GetRatingAsync(void *pTarget, unsigned long long accessPassword, unsigned int asyncId)
{
    return 0;
}

int DataStore_ResetRating(void *pTarget, unsigned int *pNetErrCode, int *pReturnCode, unsigned long long accessPassword)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_ResetRatingAsync(void *pTarget, unsigned long long accessPassword, unsigned int asyncId)
{
    return 0;
}

int DataStore_GetPersistenceInfo(unsigned int principalId, unsigned short slotId, void *pResult, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_GetPersistenceInfoAsync(unsigned int principalId, unsigned short slotId, unsigned int asyncId)
{
    return 0;
}

int DataStore_PerpetuateObject(unsigned short slotId, unsigned long long dataId, unsigned int *pNetErrCode, int *pReturnCode, int deleteFlag)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_PerpetuateObjectAsync(unsigned short slotId, unsigned long long dataId, int deleteFlag, unsigned int asyncId)
{
    return 0;
}

int DataStore_UnperpetuateObject(unsigned short slotId, unsigned int *pNetErrCode, int *pReturnCode, int deleteFlag)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_UnperpetuateObjectAsync(unsigned short slotId, int deleteFlag, unsigned int asyncId)
{
    return 0;
}

int DataStore_GetPasswordInfo(unsigned long long dataId, void *pResult, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int DataStore_GetPasswordInfoAsync(unsigned long long dataId, unsigned int asyncId)
{
    return 0;
}

int Matchmake_AutoMatchmake(void *pSrcParam, void *pResult, void *pSessionKey, void *pStrMsg, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_AutoMatchmakeAsync(void *pSrcParam, void *pStrMsg, unsigned int asyncId)
{
    return 0;
}

int Matchmake_AutoSearchMatchmake(void *pSearchParam, void *pCreateParam, void *pResult, void *pSessionKey, void *pStrMsg, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_AutoSearchMatchmakeAsync(void *pSearchParam, void *pCreateParam, void *pStrMsg, unsigned int asyncId)
{
    return 0;
}

int Matchmake_CreateSession(void *pSrcParam, unsigned int *pGatheringId, void *pSessionKey, void *pStrMsg, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_CreateSessionAsync(void *pCreateParam, void *pStrMsg, unsigned int asyncId)
{
    return 0;
}

int Matchmake_UpdateSession(void *pUpdateParam, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_UpdateSessionAsync(void *pUpdateParam, unsigned int asyncId)
{
    return 0;
}

int Matchmake_BrowseSession(void *pSearchParam, void *pRange, void *pResult, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_BrowseSessionAsync(void *pSearchParam, void *pRange, unsigned int asyncId)
{
    return 0;
}

int Matchmake_BrowseSessionEX(void *pSearchParam, void *pRange, void *pResult, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_BrowseSessionEXAsync(void *pSearchParam, void *pRange, unsigned int asyncId)
{
    return 0;
}

int Matchmake_FindByID(void *pGatheringIdList, unsigned int gatheringIdListCnt, void *pResult, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_FindByIDAsync(void *pGatheringIdList, unsigned int gatheringIdListCnt, unsigned int asyncId)
{
    return 0;
}

int Matchmake_FindByOwner(unsigned int principalId, void *pRange, void *pResult, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_FindByOwnerAsync(unsigned int principalId, void *pRange, unsigned int asyncId)
{
    return 0;
}

int Matchmake_JoinSession(unsigned int gatheringId, void *pSessionKey, void *pStrMsg, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_JoinSessionAsync(unsigned int gatheringId, void *pStrMsg, unsigned int asyncId)
{
    return 0;
}

int Matchmake_EndParticipation(unsigned int gatheringId, void *pStrMsg, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_EndParticipationAsync(unsigned int gatheringId, void *pStrMsg, unsigned int asyncId)
{
    return 0;
}

int Matchmake_OpenParticipation(unsigned int gatheringId, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_OpenParticipationAsync(unsigned int gatheringId, unsigned int asyncId)
{
    return 0;
}

int Matchmake_CloseParticipation(unsigned int gatheringId, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_CloseParticipationAsync(unsigned int gatheringId, unsigned int asyncId)
{
    return 0;
}

int Matchmake_UnregisterGathering(unsigned int gatheringId, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_UnregisterGatheringAsync(unsigned int gatheringId, unsigned int asyncId)
{
    return 0;
}

int Matchmake_ModifyMatchmakeSessionAttribute(unsigned int gatheringId, unsigned int attribIndex, unsigned int newValue, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_ModifyMatchmakeSessionAttributeAsync(unsigned int gatheringId, unsigned int attribIndex, unsigned int newValue, unsigned int asyncId)
{
    return 0;
}

int Matchmake_UpdateMatchmakeSessionAttribute(unsigned int gatheringId, void *pAttributes, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_UpdateMatchmakeSessionAttributeAsync(unsigned int gatheringId, void *pAttributes, unsigned int asyncId)
{
    return 0;
}

int Matchmake_UpdateApplicationBuffer(unsigned int gatheringId, void *pBuf, unsigned int bufLen, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_UpdateApplicationBufferAsync(unsigned int gatheringId, void *pBuf, unsigned int bufLen, unsigned int asyncId)
{
    return 0;
}

int Matchmake_UpdatePrivacySetting(unsigned int onlineStatus, unsigned int participation, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_UpdatePrivacySettingAsync(unsigned int onlineStatus, unsigned int participation, unsigned int asyncId)
{
    return 0;
}

int Matchmake_GetPlayingSession(void *pPrincipalIdList, unsigned int principalIdListCount, void *pResult, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_GetPlayingSessionAsync(void *pPrincipalIdList, unsigned int principalIdListCount, unsigned int asyncId)
{
    return 0;
}

int Matchmake_GetDetailedParticipants(unsigned int gatheringId, void *pResult, unsigned int *pNetErrCode, int *pReturnCode, unsigned int onlyActive)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_GetDetailedParticipantsAsync(unsigned int gatheringId, unsigned int onlyActive, unsigned int asyncId)
{
    return 0;
}

int Matchmake_MigrateGatheringOwnership(unsigned int gatheringId, void *pPrincipalIdList, unsigned int principalIdListCount, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_MigrateGatheringOwnershipAsync(unsigned int gatheringId, void *pPrincipalIdList, unsigned int principalIdListCount, unsigned int asyncId)
{
    return 0;
}

int Matchmake_UpdateSessionHost(unsigned int gatheringId, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_UpdateSessionHostAsync(unsigned int gatheringId, unsigned int asyncId)
{
    return 0;
}

int Matchmake_CreatePersistentGathering(void *pPersistentParam, unsigned int *pGatheringId, void *pStrMsg, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_CreatePersistentGatheringAsync(void *pPersistentParam, void *pStrMsg, unsigned int asyncId)
{
    return 0;
}

int Matchmake_UpdatePersistentGathering(void *pPersistentParam, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_UpdatePersistentGatheringAsync(void *pPersistentParam, unsigned int asyncId)
{
    return 0;
}

int Matchmake_FindOfficialPersistentGathering(unsigned int isAvailableOnly, void *pRange, void *pResult, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_FindOfficialPersistentGatheringAsync(unsigned int isAvailableOnly, void *pRange, unsigned int asyncId)
{
    return 0;
}

int Matchmake_FindPersistentGatheringByGatheringId(void *pGatheringIdList, unsigned int gatheringIdListCnt, void *pResult, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_FindPersistentGatheringByGatheringIdAsync(void *pGatheringIdList, unsigned int gatheringIdListCnt, unsigned int asyncId)
{
    return 0;
}

int Matchmake_FindPersistentGatheringByParticipant(unsigned int principalId, void *pRange, void *pResult, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_FindPersistentGatheringByParticipantAsync(unsigned int principalId, void *pRange, unsigned int asyncId)
{
    return 0;
}

int Matchmake_JoinPersistentGathering(unsigned int gatheringId, void *pStrMsg, void *pStrPass, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_JoinPersistentGatheringAsync(unsigned int gatheringId, void *pStrMsg, void *pStrPass, unsigned int asyncId)
{
    return 0;
}

int Matchmake_UpdateNotificationData(unsigned int type, unsigned int param1, unsigned int param2, void *pStr, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_UpdateNotificationDataAsync(unsigned int type, unsigned int param1, unsigned int param2, void *pStr, unsigned int asyncId)
{
    return 0;
}

int Matchmake_GetFriendNotificationData(void *_pResukt, unsigned int type, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_GetFriendNotificationDataAsync(unsigned int type, unsigned int asyncId)
{
    return 0;
}

int Matchmake_GetSessionURLs(unsigned int gatheringId, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Matchmake_GetSessionURLsAsync(unsigned int gatheringId, unsigned int asyncId)
{
    return 0;
}

int Message_SendChatText(unsigned int gatheringId, void *pSendData, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Message_SendChatTextAsync(unsigned int gatheringId, void *pSendData, unsigned int asyncId)
{
    return 0;
}

int Message_SendChatBinary(unsigned int gatheringId, void *pSendData, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Message_SendChatBinaryAsync(unsigned int gatheringId, void *pSendData, unsigned int asyncId)
{
    return 0;
}

int Message_SendInstantText(unsigned int principalId, void *pSendData, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Message_SendInstantTextAsync(unsigned int principalId, void *pSendData, unsigned int asyncId)
{
    return 0;
}

int Message_SendInstantBinary(unsigned int principalId, void *pSendData, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Message_SendInstantBinaryAsync(unsigned int principalId, void *pSendData, unsigned int asyncId)
{
    return 0;
}

int NetZ_StartNATSession(unsigned int num, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int NetZ_StartNATSessionAsync(unsigned int num, unsigned int asyncId)
{
    return 0;
}

int NetZ_StopNATSession(void)
{
    return 0;
}

int NetZ_Initialize(void *pName, int language, void *pSessionKey, int sessionKeyLen, unsigned int topology, int useDirectStream, unsigned char maxSubStreams, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int NetZ_Finalize(unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int NetZ_FinalizeAsync(unsigned int asyncId)
{
    return 0;
}

int NetZ_CreateSession(void *pName, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int NetZ_JoinSession(unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int NetZ_JoinSessionAsync(unsigned int asyncId)
{
    return 0;
}

int NetZ_RegisterHostMigration(unsigned int gatheringId)
{
    return 0;
}

int NetZ_UnregisterHostMigration(unsigned int gatheringId)
{
    return 0;
}

int NetZ_SendUnreliableAll(void *pBuf, unsigned int bufSize, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int NetZ_SendUnreliable(unsigned int stationId, void *pBuf, unsigned int bufSize, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int NetZ_SendReliable(unsigned int stationId, unsigned char subStreamId, void *pBuf, unsigned int bufSize, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int NetZ_SendReliableAsync(unsigned int stationId, unsigned char subStreamId, void *pBuf, unsigned int bufSize, unsigned int asyncId)
{
    return 0;
}

int Ranking_UploadCommonData(void *pCommonData, unsigned int *pNetErrCode, int *pReturnCode, unsigned long long nexUniqueId)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Ranking_UploadCommonDataAsync(void *pCommonData, unsigned long long nexUniqueId, unsigned int asyncId)
{
    return 0;
}

int Ranking_DeleteCommonData(unsigned int *pNetErrCode, int *pReturnCode, unsigned long long nexUniqueId)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Ranking_DeleteCommonDataAsync(unsigned long long nexUniqueId, unsigned int asyncId)
{
    return 0;
}

int Ranking_GetCommonData(void *pCommonData, unsigned int *pNetErrCode, int *pReturnCode, unsigned long long nexUniqueId)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Ranking_GetCommonDataAsync(unsigned long long nexUniqueId, unsigned int asyncId)
{
    return 0;
}

int Ranking_UploadScore(void *pScoreParam, unsigned int *pNetErrCode, int *pReturnCode, unsigned long long nexUniqueId)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Ranking_UploadScoreAsync(void *pScoreParam, unsigned long long nexUniqueId, unsigned int asyncId)
{
    return 0;
}

int Ranking_DeleteScore(unsigned int *pNetErrCode, int *pReturnCode, unsigned long long nexUniqueId)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Ranking_DeleteScoreAsync(unsigned long long nexUniqueId, unsigned int asyncId)
{
    return 0;
}

int Ranking_GetRanking(void *pOrder, void *pResult, unsigned int *pNetErrCode, int *pReturnCode, unsigned long long nexUniqueId, unsigned int principalId)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Ranking_GetRankingAsync(void *pOrder, unsigned long long nexUniqueId, unsigned int principalId, unsigned int asyncId)
{
    return 0;
}

int Ranking_GetRankingByPIDList(void *pOrder, void *pResult, void *pPrincipalIdList, unsigned int *pNetErrCode, int *pReturnCode, unsigned long long nexUniqueId)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Ranking_GetRankingByPIDListAsync(void *pOrder, void *pPrincipalIdList, unsigned long long nexUniqueId, unsigned int asyncId)
{
    return 0;
}

int Ranking_GetRankingByUIDList(void *pOrder, void *pResult, void *pNexUniqueIdList, unsigned int *pNetErrCode, int *pReturnCode, unsigned long long nexUniqueId)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Ranking_GetRankingByUIDListAsync(void *pOrder, void *pNexUniqueIdList, unsigned long long nexUniqueId, unsigned int asyncId)
{
    return 0;
}

int Ranking_GetApproxOrder(void *pOrder, void *pResult, unsigned int *pNetErrCode, int *pReturnCode, unsigned long long nexUniqueId, unsigned int principalId)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Ranking_GetApproxOrderAsync(void *pOrder, unsigned long long nexUniqueId, unsigned int principalId, unsigned int asyncId)
{
    return 0;
}

int Ranking_GetStats(void *pOrder, void *pResult, unsigned int *pNetErrCode, int *pReturnCode)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Ranking_GetStatsAsync(void *pOrder, unsigned int asyncId)
{
    return 0;
}

int Ranking_ChangeAttributes(void *pChangeAttrParam, void *pCategory, unsigned int *pNetErrCode, int *pReturnCode, unsigned long long nexUniqueId)
{
    return Unreachable(pNetErrCode, pReturnCode);
}

int Ranking_ChangeAttributesAsync(void *pChangeAttrParam, void *pCategory, unsigned long long nexUniqueId, unsigned int asyncId)
{
    return 0;
}
