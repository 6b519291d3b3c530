/*
 * Wraps the plugin's matchmaking calls for updating a session, browsing sessions and finding
 * gatherings by ID or owner, so callers can pass managed structs and arrays. Each wrapper copies
 * its inputs into unmanaged blocks from AllocHGlobal. Search criteria go through
 * Matchmake_ExchangeSearchParamInt, and ranges and ID lists go through Marshal.StructureToPtr. The
 * wrapper then calls the matching *Int entry point. The synchronous browse and find wrappers also
 * build a zero-filled result block with one slot per requested entry, let the entry point fill it,
 * and on success copy it back with Matchmake_ExchangeBrowseResult or
 * Matchmake_ExchangeBrowseResultEX. Asynchronous wrappers take an id from PublishAsyncId instead,
 * and each wrapper frees its blocks before returning.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
public partial class WiiUNexPlugin:MonoBehaviour{
    /// <summary>
    /// Updates session.(synchronous)
    /// </summary>
    /// <returns>
    /// sucess:"True" failed:"False"
    /// </returns>
    public static bool Matchmake_UpdateSession(WUNP_MATCHMAKESESSION pUpdateParam,ref uint pNetErrCode,ref int pReturnCode){
        // Starts at zero; Matchmake_ExchangeSessionInt sets it to the unmanaged session block that
        // is handed to the plugin.
        nint nintUpdateInternal=new nint();
        Matchmake_ExchangeSessionInt(ref nintUpdateInternal,ref pUpdateParam);
        // pNetErrCode and pReturnCode are passed through by ref, so the caller sees whatever the
        // plugin writes into them.
        bool ret=Matchmake_UpdateSessionInt(nintUpdateInternal,ref pNetErrCode,ref pReturnCode);
        WUNP_MATCHMAKESESSION_INT sessionInt=new WUNP_MATCHMAKESESSION_INT();
        // The block is read back into a managed copy so its nested pointers can still be reached
        // once the parent block is freed on the next line.
        sessionInt=(WUNP_MATCHMAKESESSION_INT)Marshal.PtrToStructure(nintUpdateInternal,typeof(WUNP_MATCHMAKESESSION_INT));
        Marshal.FreeHGlobal(nintUpdateInternal);
        Marshal.FreeHGlobal(sessionInt.pDescription);
        // pAppBuf is freed only when appBufSize is positive; with a size of zero the pointer is
        // left alone.
        if(sessionInt.appBufSize>0){
            Marshal.FreeHGlobal(sessionInt.pAppBuf);
        }
        Marshal.FreeHGlobal(sessionInt.pAttribute);
        Marshal.FreeHGlobal(sessionInt.pUseAttribute);
        return ret;
    }
    
    /// <summary>
    /// Updates session.(asynchronous)
    /// </summary>
    /// <returns>
    /// sucess:"True" failed:"False"
    /// </returns>
    public static bool Matchmake_UpdateSessionAsync(WUNP_MATCHMAKESESSION pUpdateParam,ref uint asyncId){
        nint nintUpdateInternal=new nint();
        // Same conversion as the synchronous update; the block address is what the async entry
        // point receives.
        Matchmake_ExchangeSessionInt(ref nintUpdateInternal,ref pUpdateParam);
        // The id is assigned before the plugin call, so the caller receives it even when the call
        // returns false.
        asyncId=PublishAsyncId();
        bool ret=Matchmake_UpdateSessionAsyncInt(nintUpdateInternal,asyncId);
        WUNP_MATCHMAKESESSION_INT sessionInt=new WUNP_MATCHMAKESESSION_INT();
        // The session block and the buffers it points to are freed as soon as the async entry
        // point returns.
        sessionInt=(WUNP_MATCHMAKESESSION_INT)Marshal.PtrToStructure(nintUpdateInternal,typeof(WUNP_MATCHMAKESESSION_INT));
        Marshal.FreeHGlobal(nintUpdateInternal);
        Marshal.FreeHGlobal(sessionInt.pDescription);
        if(sessionInt.appBufSize>0){
            Marshal.FreeHGlobal(sessionInt.pAppBuf);
        }
        Marshal.FreeHGlobal(sessionInt.pAttribute);
        Marshal.FreeHGlobal(sessionInt.pUseAttribute);
        return ret;
    }
    
    
    /// <summary>
    /// Exchanges WUNP_MATCHMAKESEARCHCRITERIA structure to WUNP_MATCHMAKESEARCHCRITERIA_INT structure which Plugin expects.
    /// </summary>
    /// <param name="pDst">
    /// WUNP_MATCHMAKESEARCHCRITERIA_INT structure instance which is exchanged.
    /// A "Unity public structure" in all of which the marshaling is completed .it does the marshal of WUNP_MATCHMAKESEARCHCRITERIA of c# only in some.
    /// </param>
    private static void Matchmake_ExchangeSearchParamInt(ref nint pDst,ref WUNP_MATCHMAKESEARCHCRITERIA pSrc){
        int size;
        // Fills a managed copy of the plugin-side criteria field by field, then copies it into one
        // unmanaged block whose address is returned through pDst.
        WUNP_MATCHMAKESEARCHCRITERIA_INT seleachParamInt=new WUNP_MATCHMAKESEARCHCRITERIA_INT();
        // data exchange
        seleachParamInt.useGameMode=pSrc.useGameMode;
        seleachParamInt.gameMode=pSrc.gameMode;
        seleachParamInt.minParticipantsType=pSrc.minParticipantsType;
        seleachParamInt.min0Participants=pSrc.min0Participants;
        seleachParamInt.min1Participants=pSrc.min1Participants;
        seleachParamInt.maxParticipantsType=pSrc.maxParticipantsType;
        seleachParamInt.max0Participants=pSrc.max0Participants;
        seleachParamInt.max1Participants=pSrc.max1Participants;
        seleachParamInt.attributeCnt=pSrc.attributeCnt;
        // Byte size of each of the three UInt32 arrays; for example attributeCnt 3 gives 3*4 = 12
        // bytes per array.
        size=sizeof(UInt32)*(int)seleachParamInt.attributeCnt;
        // With zero attributes no arrays are allocated and the three pointers keep their default
        // value; the release code in the browse methods checks attributeCnt for the same reason.
        if(seleachParamInt.attributeCnt>0){
            // array allocation
            seleachParamInt.pAttributeType=Marshal.AllocHGlobal(size);
            seleachParamInt.pAttribute0=Marshal.AllocHGlobal(size);
            seleachParamInt.pAttribute1=Marshal.AllocHGlobal(size);
            // data exchange
            IntPtr ptr_at=new IntPtr(((IntPtr)seleachParamInt.pAttributeType).ToInt32());
            IntPtr ptr_a0=new IntPtr(((IntPtr)seleachParamInt.pAttribute0).ToInt32());
            IntPtr ptr_a1=new IntPtr(((IntPtr)seleachParamInt.pAttribute1).ToInt32());
            // pSrc.attributeType, attribute0 and attribute1 must each hold at least attributeCnt
            // entries, or the indexing below throws.
            for(int i=0;i<seleachParamInt.attributeCnt;i++){
                Marshal.StructureToPtr((UInt32)pSrc.attributeType[i],ptr_at,false);
                Marshal.StructureToPtr((UInt32)pSrc.attribute0[i],ptr_a0,false);
                Marshal.StructureToPtr((UInt32)pSrc.attribute1[i],ptr_a1,false);
                // Each cursor moves 4 bytes per entry, so entry i lands at base + 4*i.
                ptr_at=new IntPtr(ptr_at.ToInt32()+sizeof(UInt32));
                ptr_a0=new IntPtr(ptr_a0.ToInt32()+sizeof(UInt32));
                ptr_a1=new IntPtr(ptr_a1.ToInt32()+sizeof(UInt32));
            }
        }
        seleachParamInt.useSystemType=pSrc.useSystemType;
        seleachParamInt.systemType=pSrc.systemType;
        seleachParamInt.excludeLock=pSrc.excludeLock;
        seleachParamInt.vacantOnly=pSrc.vacantOnly;
        seleachParamInt.excludeNonHostPrincipalId=pSrc.excludeNonHostPrincipalId;
        seleachParamInt.selectionMethod=pSrc.selectionMethod;
        // instance allocation
        size=Marshal.SizeOf(seleachParamInt);
        pDst=Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(seleachParamInt,pDst,false);
    }
    /// <summary>
    /// Exchanges WUNP_MATCHMAKEBROWSERESULT_INT structure which Plugin outputs to WUNP_MATCHMAKEBROWSERESULT structure.
    /// </summary>
    /// <param name="pDst">
    /// WUNP_MATCHMAKEBROWSERESULT structure instance which is exchanged.
    /// </param>
    public static void Matchmake_ExchangeBrowseResult(ref WUNP_MATCHMAKEBROWSERESULT pDst,nint pSrc){
        WUNP_MATCHMAKEBROWSERESULT_INT result=new WUNP_MATCHMAKEBROWSERESULT_INT();
        // pSrc must point at a result header whose pResult addresses count gathering records laid
        // out back to back.
        result=(WUNP_MATCHMAKEBROWSERESULT_INT)Marshal.PtrToStructure(pSrc,typeof(WUNP_MATCHMAKEBROWSERESULT_INT));
        int sizeGatheringInt=Marshal.SizeOf(typeof(WUNP_MATCHMAKEGATHERING_INT));
        WUNP_MATCHMAKEGATHERING_INT eachGatheringInt=new WUNP_MATCHMAKEGATHERING_INT();
        // data exchange
        pDst.count=result.count;
        // The output array is sized by the count found in the header after the call, which
        // replaces any array pDst held before.
        pDst.result=new WUNP_MATCHMAKEGATHERING[result.count];
        // The cursor moves by the unmanaged record size, so record i is read from pResult +
        // i*sizeGatheringInt.
        IntPtr ptr=new IntPtr(((IntPtr)result.pResult).ToInt32());
        for(int i=0;i<result.count;i++){
            eachGatheringInt=(WUNP_MATCHMAKEGATHERING_INT)Marshal.PtrToStructure(ptr,typeof(WUNP_MATCHMAKEGATHERING_INT));
            pDst.result[i].gatheringId=eachGatheringInt.gatheringId;
            pDst.result[i].ownerPrincipalId=eachGatheringInt.ownerPrincipalId;
            pDst.result[i].hostPrincipalId=eachGatheringInt.hostPrincipalId;
            pDst.result[i].minParticipants=eachGatheringInt.minParticipants;
            pDst.result[i].maxParticipants=eachGatheringInt.maxParticipants;
            pDst.result[i].descriptionSize=eachGatheringInt.descriptionSize;
            // A description size of zero or less yields an empty string without touching
            // pDescription.
            if(pDst.result[i].descriptionSize<=0){
                pDst.result[i].description="";
            }else{
                // descriptionSize is taken as a character count, so a size of 5 reads 5 UTF-16
                // chars, which is 10 bytes.
                pDst.result[i].description=Marshal.PtrToStringUni(eachGatheringInt.pDescription,(int)pDst.result[i].descriptionSize);
            }
            ptr=new IntPtr(ptr.ToInt32()+sizeGatheringInt);
        }
    }
    /// <summary>
    /// Browses session by search conditions.(synchronous)
    /// </summary>
    /// <returns>
    /// sucess:"True" failed:"False"
    /// </returns>
    public static bool Matchmake_BrowseSession(ref WUNP_MATCHMAKESEARCHCRITERIA pSearchParam,ref WUNP_MATCHMAKERESULTRANGE pRange,ref WUNP_MATCHMAKEBROWSERESULT pResult,ref uint pNetErrCode,ref int pReturnCode){
        bool ret;
        // variable declaration
        nint nintSearchInternal=new nint();
        nint nintRangeInternal=new nint();
        nint nintResultInternalPtr=new nint();
        WUNP_MATCHMAKEGATHERING_INT[] resultBufPtr;
        WUNP_MATCHMAKEBROWSERESULT_INT resultInternal=new WUNP_MATCHMAKEBROWSERESULT_INT();
        // A 256-character zero buffer that is copied into every description slot, so the plugin
        // writes into cleared memory.
        Char[] descriptionBufArray=new Char[256];
        int sizeRange;
        int sizeGathering;
        int sizeString;
        // data exchange
        Matchmake_ExchangeSearchParamInt(ref nintSearchInternal,ref pSearchParam);
        // The range struct is copied once into its own block; its address is what the plugin
        // reads.
        sizeRange=Marshal.SizeOf(typeof(WUNP_MATCHMAKERESULTRANGE));
        nintRangeInternal=Marshal.AllocHGlobal(sizeRange);
        Marshal.StructureToPtr(pRange,nintRangeInternal,false);
        // WUNP_MATCHMAKEBROWSERESULT
        //   WUNP_MATCHMAKEGATHERING ... count
        int count=(int)pRange.size;
        // The header count is preset to the slot count so the plugin knows how many records
        // pResult holds.
        resultInternal.count=(uint)pRange.size;
        // WUNP_MATCHMAKEGATHERING
        sizeGathering=Marshal.SizeOf(typeof(WUNP_MATCHMAKEGATHERING_INT));
        // 256 UTF-16 chars take 512 bytes per description buffer.
        sizeString=sizeof(char)*256;
        // WUNP_MATCHMAKEGATHERINGHOLDER
        for(int i=0;i<256;i++){
            descriptionBufArray[i]='\0';
        }
        resultBufPtr=new WUNP_MATCHMAKEGATHERING_INT[count];
        // All records share one contiguous block, so record i starts at pResult + i*sizeGathering.
        resultInternal.pResult=Marshal.AllocHGlobal(sizeGathering*count);
        for(int i=0;i<count;i++){
            // resultBufPtr keeps a managed copy of every description pointer, and the release loop
            // below frees them from that copy rather than from the records in unmanaged memory.
            resultBufPtr[i].pDescription=Marshal.AllocHGlobal(sizeString);
            Marshal.Copy(descriptionBufArray,0,resultBufPtr[i].pDescription,256);
            // Each record, carrying only its description pointer, is written into its slot; with a
            // record size of S, record 2 lands 2*S bytes past pResult.
            Marshal.StructureToPtr(resultBufPtr[i],(IntPtr)((int)resultInternal.pResult+i*sizeGathering),false);
        }
        nintResultInternalPtr=Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_MATCHMAKEBROWSERESULT_INT)));
        // The header, holding count and pResult, is copied into its own block, and that block's
        // address is what the plugin receives.
        Marshal.StructureToPtr(resultInternal,nintResultInternalPtr,false);
        // WUNP_MATCHMAKE_BrowseSession
        ret=Matchmake_BrowseSessionInt(nintSearchInternal,nintRangeInternal,nintResultInternalPtr,ref pNetErrCode,ref pReturnCode);
        // post process
        if(ret){
            // Results are converted only on success; on failure pResult is left as the caller
            // passed it.
            Matchmake_ExchangeBrowseResult(ref pResult,nintResultInternalPtr);
        }
        // release
        Marshal.FreeHGlobal(nintResultInternalPtr);
        for(int i=count-1;i>=0;i--){
            Marshal.FreeHGlobal(resultBufPtr[i].pDescription);
        }
        Marshal.FreeHGlobal(resultInternal.pResult);
        Marshal.FreeHGlobal(nintRangeInternal);
        // release temporary structure
        WUNP_MATCHMAKESEARCHCRITERIA_INT releaseSearchCriteria=new WUNP_MATCHMAKESEARCHCRITERIA_INT();
        // The criteria block is read back to recover the three attribute array pointers before the
        // block itself is freed.
        releaseSearchCriteria=(WUNP_MATCHMAKESEARCHCRITERIA_INT)Marshal.PtrToStructure(nintSearchInternal,typeof(WUNP_MATCHMAKESEARCHCRITERIA_INT));
        Marshal.FreeHGlobal(nintSearchInternal);
        // Mirrors the attributeCnt check in Matchmake_ExchangeSearchParamInt, which allocates the
        // arrays only for a positive count.
        if(releaseSearchCriteria.attributeCnt>0){
            Marshal.FreeHGlobal(releaseSearchCriteria.pAttribute1);
            Marshal.FreeHGlobal(releaseSearchCriteria.pAttribute0);
            Marshal.FreeHGlobal(releaseSearchCriteria.pAttributeType);
        }
        return ret;
    }
    
    
    /// <summary>
    /// Browses session by search conditions.(asynchronous)
    /// </summary>
    /// <returns>
    /// sucess:"True" failed:"False"
    /// </returns>
    public static bool Matchmake_BrowseSessionAsync(ref WUNP_MATCHMAKESEARCHCRITERIA pSearchParam,ref WUNP_MATCHMAKERESULTRANGE pRange,ref uint asyncId){
        // variable declaration
        nint nintSearchInternal=new nint();
        nint nintRangeInternal=new nint();
        // Used after the call to recover the attribute array pointers from the criteria block.
        WUNP_MATCHMAKESEARCHCRITERIA_INT releaseSearchCriteria=new WUNP_MATCHMAKESEARCHCRITERIA_INT();
        // data exchange
        Matchmake_ExchangeSearchParamInt(ref nintSearchInternal,ref pSearchParam);
        nintRangeInternal=Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_MATCHMAKERESULTRANGE)));
        Marshal.StructureToPtr(pRange,nintRangeInternal,false);
        // The id is written to asyncId before the call, whatever the call returns.
        asyncId=PublishAsyncId();
        // Only the criteria and range blocks are passed; no result block is built here, and both
        // blocks are freed right after this call returns.
        bool ret=Matchmake_BrowseSessionAsyncInt(nintSearchInternal,nintRangeInternal,asyncId);
        // release
        Marshal.FreeHGlobal(nintRangeInternal);
        // release temporary structure
        releaseSearchCriteria=(WUNP_MATCHMAKESEARCHCRITERIA_INT)Marshal.PtrToStructure(nintSearchInternal,typeof(WUNP_MATCHMAKESEARCHCRITERIA_INT));
        Marshal.FreeHGlobal(nintSearchInternal);
        if(releaseSearchCriteria.attributeCnt>0){
            Marshal.FreeHGlobal(releaseSearchCriteria.pAttribute1);
            Marshal.FreeHGlobal(releaseSearchCriteria.pAttribute0);
            Marshal.FreeHGlobal(releaseSearchCriteria.pAttributeType);
        }
        return ret;
    }
    
    /// <summary>
    /// Exchanges WUNP_MATCHMAKEBROWSEEXRESULT_INT structure which Plugin outputs to WUNP_MATCHMAKEBROWSEEXRESULT structure.
    /// </summary>
    /// <param name="pDst">
    /// WUNP_MATCHMAKEBROWSEEXRESULT structure instance which is exchanged.
    /// </param>
    public static void Matchmake_ExchangeBrowseResultEX(ref WUNP_MATCHMAKEBROWSEEXRESULT pDst,nint pSrc){
        WUNP_MATCHMAKEBROWSEEXRESULT_INT result=new WUNP_MATCHMAKEBROWSEEXRESULT_INT();
        // pSrc must point at a header whose pResult addresses count session records laid out back
        // to back.
        result=(WUNP_MATCHMAKEBROWSEEXRESULT_INT)Marshal.PtrToStructure(pSrc,typeof(WUNP_MATCHMAKEBROWSEEXRESULT_INT));
        int sizeSessionInt=Marshal.SizeOf(typeof(WUNP_MATCHMAKESESSION_INT));
        // data exchange
        pDst.count=result.count;
        // The output array is sized by the count found in the header after the call.
        pDst.result=new WUNP_MATCHMAKESESSION[pDst.count];
        IntPtr ptr=new IntPtr(((IntPtr)result.pResult).ToInt32());
        for(int i=0;i<pDst.count;i++){
            // Each record is converted by Matchmake_ExchangeSession from its address, and the
            // cursor then advances by the unmanaged session record size.
            Matchmake_ExchangeSession(ref pDst.result[i],ptr);
            ptr=new IntPtr(ptr.ToInt32()+sizeSessionInt);
        }
    }
    /// <summary>
    /// Makes WUNP_MATCHMAKEBROWSEEXRESULT_INT structure which Plugin expects.
    /// </summary>
    /// <param name="pDst">
    /// WUNP_MATCHMAKEBROWSEEXRESULT_INT structure instance.
    /// </param>
    private static void Matchmake_MakeBrowseResultEX(ref nint pDst,uint count){
        // Builds a header plus count zero-filled session records, each with its own buffers: two
        // of 6 ints for pUseAttribute and pAttribute, an app buffer of
        // WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE bytes, and a 256-char description.
        WUNP_MATCHMAKEBROWSEEXRESULT_INT result=new WUNP_MATCHMAKEBROWSEEXRESULT_INT();
        int sizeSessionInt;
        // data exchange
        result.count=count;
        sizeSessionInt=Marshal.SizeOf(typeof(WUNP_MATCHMAKESESSION_INT));
        // Six ints at 4 bytes each give 24 bytes per attribute buffer.
        int sizeInt=Marshal.SizeOf(typeof(int))*6;
        int[] initIntArray=new int[6];
        int sizeByte;
        byte[] initByteArray=new byte[WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE];
        int sizeString;
        char[] initCharArray=new char[256];
        WUNP_MATCHMAKESESSION_INT[] resultBufPtr;
        // buffer allocation
        for(int i=0;i<6;i++){
            initIntArray[i]=0;
        }
        sizeByte=Marshal.SizeOf(typeof(byte))*(int)WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE;
        for(int i=0;i<WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE;i++){
            initByteArray[i]=0;
        }
        // 256 UTF-16 chars give a 512-byte description buffer.
        sizeString=sizeof(Char)*256;
        for(int i=0;i<256;i++){
            initCharArray[i]='\0';
        }
        // resultBufPtr lives only inside this method, so the callers' release code reads each
        // record's pointers back from unmanaged memory.
        resultBufPtr=new WUNP_MATCHMAKESESSION_INT[result.count];
        // count 0 gives an empty pResult block, and the loop below then writes no records.
        result.pResult=Marshal.AllocHGlobal(sizeSessionInt*(int)result.count);
        for(int i=0;i<result.count;i++){
            resultBufPtr[i].pUseAttribute=Marshal.AllocHGlobal(sizeInt);
            Marshal.Copy(initIntArray,0,resultBufPtr[i].pUseAttribute,6);
            resultBufPtr[i].pAttribute=Marshal.AllocHGlobal(sizeInt);
            Marshal.Copy(initIntArray,0,resultBufPtr[i].pAttribute,6);
            resultBufPtr[i].pAppBuf=Marshal.AllocHGlobal(sizeByte);
            Marshal.Copy(initByteArray,0,resultBufPtr[i].pAppBuf,WUNP_ASYNCRESULT_NUM_MODIFYMATCHMAKESESSIONATTRIBUTE);
            resultBufPtr[i].pDescription=Marshal.AllocHGlobal(sizeString);
            Marshal.Copy(initCharArray,0,resultBufPtr[i].pDescription,256);
            // Record i is written at pResult + i*sizeSessionInt, matching the stride used by
            // Matchmake_ExchangeBrowseResultEX and the release loops.
            Marshal.StructureToPtr(resultBufPtr[i],(IntPtr)((int)result.pResult+i*sizeSessionInt),false);
        }
        int sizeResultInt=Marshal.SizeOf(typeof(WUNP_MATCHMAKEBROWSEEXRESULT_INT));
        // pDst receives the header block, and the caller owns it and every nested buffer, which it
        // frees by walking the records.
        pDst=Marshal.AllocHGlobal(sizeResultInt);
        Marshal.StructureToPtr(result,pDst,false);
    }
    /// <summary>
    /// Browses session by search conditions.(synchronous)
    /// </summary>
    /// <returns>
    /// sucess:"True" failed:"False"
    /// </returns>
    public static bool MatchmakeBrowseSessionEX(ref WUNP_MATCHMAKESEARCHCRITERIA pSearchParam,ref WUNP_MATCHMAKERESULTRANGE pRange,ref WUNP_MATCHMAKEBROWSEEXRESULT pResult,ref uint pNetErrCode,ref int pReturnCode){
        bool ret;
        // variable declaration
        nint nintSearchInternal=new nint();
        nint nintRangeInternal=new nint();
        nint nintResultInternalPtr=new nint();
        WUNP_MATCHMAKEBROWSEEXRESULT_INT releaseMachmakeEx=new WUNP_MATCHMAKEBROWSEEXRESULT_INT();
        WUNP_MATCHMAKESEARCHCRITERIA_INT releaseSearchCriteria=new WUNP_MATCHMAKESEARCHCRITERIA_INT();
        int sizeSessionInt;
        WUNP_MATCHMAKESESSION_INT eachSessionInt=new WUNP_MATCHMAKESESSION_INT();
        // data exchange
        Matchmake_ExchangeSearchParamInt(ref nintSearchInternal,ref pSearchParam);
        nintRangeInternal=Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_MATCHMAKERESULTRANGE)));
        Marshal.StructureToPtr(pRange,nintRangeInternal,false);
        // make result
        Matchmake_MakeBrowseResultEX(ref nintResultInternalPtr,pRange.size);
        // WUNP_MATCHMAKE_BrowseSessionEX
        ret=Matchmake_BrowseSessionEXInt(nintSearchInternal,nintRangeInternal,nintResultInternalPtr,ref pNetErrCode,ref pReturnCode);
        // post process
        if(ret){
            // Results are converted only on success; on failure pResult keeps what the caller
            // passed.
            Matchmake_ExchangeBrowseResultEX(ref pResult,nintResultInternalPtr);
        }
        // release
        // release nintResultInternalPtr
        releaseMachmakeEx=(WUNP_MATCHMAKEBROWSEEXRESULT_INT)Marshal.PtrToStructure(nintResultInternalPtr,typeof(WUNP_MATCHMAKEBROWSEEXRESULT_INT));
        Marshal.FreeHGlobal(nintResultInternalPtr);
        sizeSessionInt=Marshal.SizeOf(typeof(WUNP_MATCHMAKESESSION_INT));
        // Records are walked from last to first; each record's four buffer pointers are read back
        // from unmanaged memory and freed, then the record block itself is freed.
        for(int i=(int)releaseMachmakeEx.count-1;i>=0;i--){
            eachSessionInt=(WUNP_MATCHMAKESESSION_INT)Marshal.PtrToStructure(new IntPtr(((IntPtr)releaseMachmakeEx.pResult).ToInt32()+i*sizeSessionInt),typeof(WUNP_MATCHMAKESESSION_INT));
            Marshal.FreeHGlobal(eachSessionInt.pDescription);
            Marshal.FreeHGlobal(eachSessionInt.pAppBuf);
            Marshal.FreeHGlobal(eachSessionInt.pAttribute);
            Marshal.FreeHGlobal(eachSessionInt.pUseAttribute);
        }
        Marshal.FreeHGlobal(releaseMachmakeEx.pResult);
        Marshal.FreeHGlobal(nintRangeInternal);
        // release temporary structure
        releaseSearchCriteria=(WUNP_MATCHMAKESEARCHCRITERIA_INT)Marshal.PtrToStructure(nintSearchInternal,typeof(WUNP_MATCHMAKESEARCHCRITERIA_INT));
        Marshal.FreeHGlobal(nintSearchInternal);
        if(releaseSearchCriteria.attributeCnt>0){
            Marshal.FreeHGlobal(releaseSearchCriteria.pAttribute1);
            Marshal.FreeHGlobal(releaseSearchCriteria.pAttribute0);
            Marshal.FreeHGlobal(releaseSearchCriteria.pAttributeType);
        }
        return ret;
    }
    
    /// <summary>
    /// Browses session by search conditions.(asynchronous)
    /// </summary>
    /// <returns>
    /// sucess:"True" failed:"False"
    /// </returns>
    public static bool Matchmake_BrowseSessionEXAsync(ref WUNP_MATCHMAKESEARCHCRITERIA pSearchParam,ref WUNP_MATCHMAKERESULTRANGE pRange,ref uint asyncId){
        // variable declaration
        nint nintSearchInternal=new nint();
        nint nintRangeInternal=new nint();
        // Used after the call to recover the attribute array pointers from the criteria block.
        WUNP_MATCHMAKESEARCHCRITERIA_INT releaseSearchCriteria=new WUNP_MATCHMAKESEARCHCRITERIA_INT();
        // data exchange
        Matchmake_ExchangeSearchParamInt(ref nintSearchInternal,ref pSearchParam);
        nintRangeInternal=Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_MATCHMAKERESULTRANGE)));
        Marshal.StructureToPtr(pRange,nintRangeInternal,false);
        // The id is assigned before the call, so asyncId is set whatever the call returns.
        asyncId=PublishAsyncId();
        // Only the criteria and range blocks are passed, and both are freed right after the call
        // returns.
        bool ret=Matchmake_BrowseSessionEXAsyncInt(nintSearchInternal,nintRangeInternal,asyncId);
        // release
        Marshal.FreeHGlobal(nintRangeInternal);
        // release temporary structure
        releaseSearchCriteria=(WUNP_MATCHMAKESEARCHCRITERIA_INT)Marshal.PtrToStructure(nintSearchInternal,typeof(WUNP_MATCHMAKESEARCHCRITERIA_INT));
        Marshal.FreeHGlobal(nintSearchInternal);
        if(releaseSearchCriteria.attributeCnt>0){
            Marshal.FreeHGlobal(releaseSearchCriteria.pAttribute1);
            Marshal.FreeHGlobal(releaseSearchCriteria.pAttribute0);
            Marshal.FreeHGlobal(releaseSearchCriteria.pAttributeType);
        }
        return ret;
    }
    
    
    /// <summary>
    /// Gets gathering by a specified list of game session IDs.(synchronous)
    /// </summary>
    /// <returns>
    /// sucess:"True" failed:"False"
    /// </returns>
    public static bool Matchmake_FindByID(ref uint[] pGatheringIdArray,uint gatheringIdArrayCnt,ref WUNP_MATCHMAKEBROWSEEXRESULT pResult,ref uint pNetErrCode,ref int pReturnCode){
        bool ret;
        // variable declaration
        IntPtr nintgatheringIdArray=Marshal.AllocHGlobal(Marshal.SizeOf(typeof(UInt32))*(int)gatheringIdArrayCnt);
        // A separate cursor writes the ids so nintgatheringIdArray keeps the base address for the
        // call and the release.
        IntPtr ptr=new IntPtr(nintgatheringIdArray.ToInt32());
        nint nintResultInternalPtr=new nint();
        WUNP_MATCHMAKEBROWSEEXRESULT_INT releaseMachmakeEx=new WUNP_MATCHMAKEBROWSEEXRESULT_INT();
        int sizeSessionInt;
        WUNP_MATCHMAKESESSION_INT eachSessionInt=new WUNP_MATCHMAKESESSION_INT();
        // data exchange
        for(int i=0;i<gatheringIdArrayCnt;i++){
            // Each id is written 4 bytes past the previous one.
            Marshal.StructureToPtr(pGatheringIdArray[i],ptr,false);
            ptr=new IntPtr(ptr.ToInt32()+sizeof(UInt32));
        }
        // make result
        Matchmake_MakeBrowseResultEX(ref nintResultInternalPtr,gatheringIdArrayCnt);
        // WUNP_MATCHMAKE_FindByID
        ret=Matchmake_FindByIDInt(nintgatheringIdArray,gatheringIdArrayCnt,nintResultInternalPtr,ref pNetErrCode,ref pReturnCode);
        // post process
        if(ret){
            // Converted only on success, so on failure pResult is left unchanged.
            Matchmake_ExchangeBrowseResultEX(ref pResult,nintResultInternalPtr);
        }
        // release
        // release nintResultInternalPtr
        releaseMachmakeEx=(WUNP_MATCHMAKEBROWSEEXRESULT_INT)Marshal.PtrToStructure(nintResultInternalPtr,typeof(WUNP_MATCHMAKEBROWSEEXRESULT_INT));
        Marshal.FreeHGlobal(nintResultInternalPtr);
        sizeSessionInt=Marshal.SizeOf(typeof(WUNP_MATCHMAKESESSION_INT));
        for(int i=(int)releaseMachmakeEx.count-1;i>=0;i--){
            ptr=new IntPtr(((IntPtr)releaseMachmakeEx.pResult).ToInt32()+i*sizeSessionInt);
            eachSessionInt=(WUNP_MATCHMAKESESSION_INT)Marshal.PtrToStructure(ptr,typeof(WUNP_MATCHMAKESESSION_INT));
            Marshal.FreeHGlobal(eachSessionInt.pDescription);
            Marshal.FreeHGlobal(eachSessionInt.pAppBuf);
            Marshal.FreeHGlobal(eachSessionInt.pAttribute);
            Marshal.FreeHGlobal(eachSessionInt.pUseAttribute);
        }
        Marshal.FreeHGlobal(releaseMachmakeEx.pResult);
        // The id array is freed last, after the result blocks.
        Marshal.FreeHGlobal(nintgatheringIdArray);
        return ret;
    }
    
    /// <summary>
    /// Gets gathering by a specified list of game session IDs.(asynchronous)
    /// </summary>
    /// <returns>
    /// sucess:"True" failed:"False"
    /// </returns>
    public static bool Matchmake_FindByIDAsync(ref uint[] pGatheringIdArray,uint gatheringIdArrayCnt,ref uint asyncId){
        // variable declaration
        IntPtr nintgatheringIdArray=Marshal.AllocHGlobal(Marshal.SizeOf(typeof(UInt32))*(int)gatheringIdArrayCnt);
        // The ids are copied the same way as in Matchmake_FindByID, 4 bytes apart.
        IntPtr ptr=new IntPtr(nintgatheringIdArray.ToInt32());
        for(int i=0;i<gatheringIdArrayCnt;i++){
            Marshal.StructureToPtr(pGatheringIdArray[i],ptr,false);
            ptr=new IntPtr(ptr.ToInt32()+sizeof(UInt32));
        }
        // The id is assigned before the call, so asyncId is set whatever the call returns.
        asyncId=PublishAsyncId();
        // Only the id array is passed and it is freed right after the call returns; no result
        // block is built.
        bool ret=Matchmake_FindByIDAsyncInt(nintgatheringIdArray,gatheringIdArrayCnt,asyncId);
        // release
        Marshal.FreeHGlobal(nintgatheringIdArray);
        return ret;
    }
    
    
    /// <summary>
    /// Gets all gatherings that this player has joined.(synchronous)
    /// </summary>
    /// <returns>
    /// sucess:"True" failed:"False"
    /// </returns>
    public static bool Matchmake_FindByOwner(uint principalId,ref WUNP_MATCHMAKERESULTRANGE pRange,ref WUNP_MATCHMAKEBROWSEEXRESULT pResult,ref uint pNetErrCode,ref int pReturnCode){
        bool ret;
        // variable declaration
        nint nintRangeInternal=new nint();
        nint nintResultInternalPtr=new nint();
        WUNP_MATCHMAKEBROWSEEXRESULT_INT releaseMachmakeEx=new WUNP_MATCHMAKEBROWSEEXRESULT_INT();
        int sizeSessionInt;
        WUNP_MATCHMAKESESSION_INT eachSessionInt=new WUNP_MATCHMAKESESSION_INT();
        // data exchange
        nintRangeInternal=Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_MATCHMAKERESULTRANGE)));
        Marshal.StructureToPtr(pRange,nintRangeInternal,false);
        // make result
        Matchmake_MakeBrowseResultEX(ref nintResultInternalPtr,pRange.size);
        // WUNP_MATCHMAKE_FindByOwner
        ret=Matchmake_FindByOwnerInt(principalId,nintRangeInternal,nintResultInternalPtr,ref pNetErrCode,ref pReturnCode);
        // post process
        if(ret){
            // Converted only on success, so on failure pResult is left unchanged.
            Matchmake_ExchangeBrowseResultEX(ref pResult,nintResultInternalPtr);
        }
        // release
        // release nintResultInternalPtr
        releaseMachmakeEx=(WUNP_MATCHMAKEBROWSEEXRESULT_INT)Marshal.PtrToStructure(nintResultInternalPtr,typeof(WUNP_MATCHMAKEBROWSEEXRESULT_INT));
        Marshal.FreeHGlobal(nintResultInternalPtr);
        sizeSessionInt=Marshal.SizeOf(typeof(WUNP_MATCHMAKESESSION_INT));
        for(int i=(int)releaseMachmakeEx.count-1;i>=0;i--){
            eachSessionInt=(WUNP_MATCHMAKESESSION_INT)Marshal.PtrToStructure(new IntPtr(((IntPtr)releaseMachmakeEx.pResult).ToInt32()+i*sizeSessionInt),typeof(WUNP_MATCHMAKESESSION_INT));
            Marshal.FreeHGlobal(eachSessionInt.pDescription);
            Marshal.FreeHGlobal(eachSessionInt.pAppBuf);
            Marshal.FreeHGlobal(eachSessionInt.pAttribute);
            Marshal.FreeHGlobal(eachSessionInt.pUseAttribute);
        }
        Marshal.FreeHGlobal(releaseMachmakeEx.pResult);
        Marshal.FreeHGlobal(nintRangeInternal);
        return ret;
    }
    
    /// <summary>
    /// Gets all gatherings that this player has joined.(asynchronous)
    /// </summary>
    /// <returns>
    /// sucess:"True" failed:"False"
    /// </returns>
    public static bool Matchmake_FindByOwnerAsync(uint principalId,ref WUNP_MATCHMAKERESULTRANGE pRange,ref uint asyncId){
        // variable declaration
        nint nintRangeInternal=new nint();
        // data exchange
        nintRangeInternal=Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WUNP_MATCHMAKERESULTRANGE)));
        // The range block is the only unmanaged input and is freed as soon as the call returns.
        Marshal.StructureToPtr(pRange,nintRangeInternal,false);
        // The id is assigned before the call, so asyncId is set even when the call returns false.
        asyncId=PublishAsyncId();
        bool ret=Matchmake_FindByOwnerAsyncInt(principalId,nintRangeInternal,asyncId);
        // release
        Marshal.FreeHGlobal(nintRangeInternal);
        return ret;
    }
    
}
