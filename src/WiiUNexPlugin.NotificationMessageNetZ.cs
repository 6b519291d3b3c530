/*
 * Wraps the plugin's matchmaking, messaging and NetZ calls for managed callers. Each wrapper
 * copies strings, byte arrays and structures into unmanaged memory from AllocHGlobal, passes the
 * resulting pointers to the matching method with the Int suffix, frees every block it allocated
 * and returns that call's bool. Outgoing messages are flattened into their _INT layouts, with
 * separate blocks for body, subject and date. The Exchange methods work the other way, reading
 * _INT layouts from a pointer into managed strings, byte arrays and arrays of notifications. Each
 * Async wrapper first takes a fresh id from PublishAsyncId, returns it through asyncId and hands
 * the same id to its call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class WiiUNexPlugin : MonoBehaviour
{
  /// <summary>
  /// Builds two fixed 256-char terminated buffers, one for the message and one for the password,
  /// before passing them with a freshly published id to the Int call.
  /// </summary>
  public static bool Matchmake_JoinPersistentGatheringAsync(uint gatheringId, string pStrMsg, string pStrPass, ref uint asyncId) {
    int i_size;
    IntPtr p_str_msg;
    IntPtr p_str_pass;
    bool ret;
    char[] c_arr;

    // Each buffer holds 256 UTF-16 chars, 512 bytes, and ToTerminatedChars returns at most 256
    // chars, so each Marshal.Copy fits inside its buffer.
    i_size = 256;

    p_str_msg = Marshal.AllocHGlobal(sizeof(char) * i_size);
    c_arr = ToTerminatedChars(pStrMsg, i_size);
    Marshal.Copy(c_arr, 0, p_str_msg, c_arr.Length);

    p_str_pass = Marshal.AllocHGlobal(sizeof(char) * i_size);
    c_arr = ToTerminatedChars(pStrPass, i_size);
    Marshal.Copy(c_arr, 0, p_str_pass, c_arr.Length);

    // asyncId is set before the call, so the caller holds the id even when the call returns false.
    asyncId = PublishAsyncId();
    ret = Matchmake_JoinPersistentGatheringAsyncInt(gatheringId, p_str_msg, p_str_pass, asyncId);

    // The unmanaged copies live only for the duration of the call, because they are freed as soon
    // as it returns.
    Marshal.FreeHGlobal(p_str_pass);
    Marshal.FreeHGlobal(p_str_msg);
    
    return ret;
  }

  /// <summary>
  /// Appends a NUL and caps the total length, terminator included, at maxChars. With maxChars 256,
  /// "abc" becomes the 4 chars a, b, c, NUL, and a 300-char string becomes its first 255 chars plus
  /// NUL. A null s concatenates as empty and yields a single NUL.
  /// </summary>
  private static char[] ToTerminatedChars(string s, int maxChars) {
    string wrk = s + "\x0";
    if (wrk.Length > maxChars) {
      // Keeps maxChars - 1 chars of the original text so that the re-added terminator brings the
      // length back to exactly maxChars.
      wrk = wrk.Substring(0, maxChars - 1) + "\x0";
    }
    return wrk.ToCharArray();
  }

  /// <summary>
  /// Synchronous form: the same 256-char terminated buffer as the Async version, but with no id,
  /// and the error and return codes come back through the ref parameters.
  /// </summary>
  public static bool Matchmake_UpdateNotificationData(UInt32 type, UInt32 param1, UInt32 param2, string pStr, ref UInt32 pNetErrCode, ref Int32 pReturnCode) {
    int i_size;
    IntPtr p_str;
    bool ret;
    char[] c_arr;

    i_size = 256;

    p_str = Marshal.AllocHGlobal(sizeof(char) * i_size);
    c_arr = ToTerminatedChars(pStr, i_size);
    Marshal.Copy(c_arr, 0, p_str, c_arr.Length);

    // pNetErrCode and pReturnCode are passed straight through by ref, so whatever the call stores
    // in them reaches the caller unchanged.
    ret = Matchmake_UpdateNotificationDataInt(type, param1, param2, p_str, ref pNetErrCode, ref pReturnCode);

    Marshal.FreeHGlobal(p_str);
    
    return ret;
  }

  /// <summary>
  /// Same buffer handling as the synchronous form; the published id replaces the error and return
  /// code parameters.
  /// </summary>
  public static bool Matchmake_UpdateNotificationDataAsync(UInt32 type, UInt32 param1, UInt32 param2, string pStr, ref uint asyncId) {
    int i_size;
    IntPtr p_str;
    bool ret;
    char[] c_arr;

    i_size = 256;

    p_str = Marshal.AllocHGlobal(sizeof(char) * i_size);
    c_arr = ToTerminatedChars(pStr, i_size);
    Marshal.Copy(c_arr, 0, p_str, c_arr.Length);

    asyncId = PublishAsyncId();
    ret = Matchmake_UpdateNotificationDataAsyncInt(type, param1, param2, p_str, asyncId);

    Marshal.FreeHGlobal(p_str);
    
    return ret;
  }

  /// <summary>
  /// Copies one unmanaged notification layout into the managed struct, turning its string pointer
  /// and length into a managed string.
  /// </summary>
  public static void Matchmake_ExchangeNotification(ref WUNP_MATCHMAKENOTIFICATION pDst, IntPtr pSrc) {
    WUNP_MATCHMAKENOTIFICATION_INT pLocal;

    pLocal = new WUNP_MATCHMAKENOTIFICATION_INT();
    // The instance created on the previous line is replaced by the one PtrToStructure reads from
    // the fixed layout at pSrc.
    pLocal = (WUNP_MATCHMAKENOTIFICATION_INT)Marshal.PtrToStructure(pSrc, typeof(WUNP_MATCHMAKENOTIFICATION_INT));

    pDst.principalId = pLocal.principalId;
    pDst.type = pLocal.type;
    pDst.subType = pLocal.subType;
    pDst.param1 = pLocal.param1;
    pDst.param2 = pLocal.param2;
    pDst.strSize = pLocal.strSize;

    // strSize counts UTF-16 units, so 5 reads 10 bytes from pStr. A size of zero never touches
    // pStr and yields an empty string.
    if (pDst.strSize > 0) {
      pDst.str = Marshal.PtrToStringUni(pLocal.pStr, (int)pDst.strSize);
    }
    else {
      pDst.str = "";
    }
  }

  /// <summary>
  /// Reads the result header at pSrc and then walks its contiguous array of notification layouts,
  /// converting each one in turn.
  /// </summary>
  public static void Matchmake_ExchangeNotificationResult(ref WUNP_MATCHMAKENOTIFICATIONRESULT pDst, IntPtr pSrc) {
    int struct_size;
    WUNP_MATCHMAKENOTIFICATIONRESULT_INT pLocal;
    IntPtr p_pos;

    // The stride is the size of a single notification layout, because pResult points at those
    // structures packed one after another.
    struct_size = Marshal.SizeOf(typeof(WUNP_MATCHMAKENOTIFICATION_INT));
    pLocal = new WUNP_MATCHMAKENOTIFICATIONRESULT_INT();
    pLocal = (WUNP_MATCHMAKENOTIFICATIONRESULT_INT)Marshal.PtrToStructure(pSrc, typeof(WUNP_MATCHMAKENOTIFICATIONRESULT_INT));

    pDst.count = pLocal.count;

    // When count is zero, pDst.result is not assigned and keeps whatever it held before.
    if (pDst.count > 0) {
      pDst.result = new WUNP_MATCHMAKENOTIFICATION[pLocal.count];
      p_pos = pLocal.pResult;

      for (int i = 0; i < pDst.count; i++) {
        Matchmake_ExchangeNotification(ref pDst.result[i], p_pos);
        // Advances to the next element: element i starts at pResult + i * struct_size.
        p_pos = new IntPtr(p_pos.ToInt32() + struct_size);
      }
    }
  }

  /// <summary>
  /// Preallocates space for up to 50 notifications, each with its own zeroed 256-char string
  /// buffer. It passes the filled result header to the Int call and, on success, copies the result
  /// out before freeing every block.
  /// </summary>
  public static bool Matchmake_GetFriendNotificationData(ref WUNP_MATCHMAKENOTIFICATIONRESULT pResult, UInt32 type, ref UInt32 pNetErrCode, ref Int32 pReturnCode) {
    bool ret;
    int max_result_count;
    int str_buff_size;
    char[] init_buff;
    WUNP_MATCHMAKENOTIFICATIONRESULT_INT i_result;
    WUNP_MATCHMAKENOTIFICATION_INT[] i_notif_ar;
    int struct_size;
    int alloc_size;
    IntPtr p_pos;
    IntPtr p_i_result;

    // This fixed capacity of 50 sizes both the structure block and the number of string buffers
    // allocated and later freed.
    max_result_count = 50;
    str_buff_size = sizeof(char) * 256;
    // Zeroed chars copied into each string buffer, so every slot starts as an empty terminated
    // string.
    init_buff = new char[256];
    for (int i = 0; i < 256; ++i) {
      init_buff[i] = '\0';
    }

    i_result = new WUNP_MATCHMAKENOTIFICATIONRESULT_INT();
    i_notif_ar = new WUNP_MATCHMAKENOTIFICATION_INT[max_result_count];
    /* alloc struct memory */
    struct_size = Marshal.SizeOf(typeof(WUNP_MATCHMAKENOTIFICATION_INT));
    alloc_size = struct_size * max_result_count;
    // A single contiguous block of 50 notification layouts; pResult in the header points at it.
    i_result.pResult = Marshal.AllocHGlobal(alloc_size);
    /* zero init struct memory */
    p_pos = new IntPtr(((IntPtr)i_result.pResult).ToInt32());
    for (int i = 0; i < max_result_count; ++i) {
      i_notif_ar[i].pStr = (IntPtr)Marshal.AllocHGlobal(str_buff_size);
      Marshal.Copy(init_buff, 0, (IntPtr)i_notif_ar[i].pStr, 256);
      // fDeleteOld is false because the freshly allocated block has no earlier contents that would
      // need releasing.
      Marshal.StructureToPtr(i_notif_ar[i], p_pos, false);
      p_pos = new IntPtr(p_pos.ToInt32() + struct_size);
    }

    alloc_size = Marshal.SizeOf(typeof(WUNP_MATCHMAKENOTIFICATIONRESULT_INT));
    p_i_result = Marshal.AllocHGlobal(alloc_size);
    // The header is serialized last, after pResult is set, so the unmanaged copy carries the
    // pointer to the filled block. Its count field is still the default.
    Marshal.StructureToPtr(i_result, p_i_result, false);

    ret = Matchmake_GetFriendNotificationDataInt(p_i_result, type, ref pNetErrCode, ref pReturnCode);

    // Exchange must run before the frees below, because it reads the strings out of the unmanaged
    // buffers into managed strings.
    if (ret) {
      Matchmake_ExchangeNotificationResult(ref pResult, p_i_result);
    }

    // Frees the header, then the 50 string buffers in reverse order, then the structure block, so
    // every allocation above is released whether or not the call succeeded.
    Marshal.FreeHGlobal(p_i_result);

    for (int i = max_result_count - 1; i >= 0; --i) {
      Marshal.FreeHGlobal(i_notif_ar[i].pStr);
    }
    Marshal.FreeHGlobal(i_result.pResult);
    
    return ret;
  }

  /// <summary>
  /// Carries no data beyond type; only the id is published and forwarded.
  /// </summary>
  public static bool Matchmake_GetFriendNotificationDataAsync(UInt32 type, ref uint asyncId) {
    bool ret;
    
    asyncId = PublishAsyncId();
    ret = Matchmake_GetFriendNotificationDataAsyncInt(type, asyncId);

    return ret;
  }

  /// <summary>
  /// Same pattern as the other argument-only Async wrappers, with gatheringId forwarded.
  /// </summary>
  public static bool Matchmake_GetSessionURLsAsync(uint gatheringId, ref uint asyncId) {
    bool ret;
    
    asyncId = PublishAsyncId();
    ret = Matchmake_GetSessionURLsAsyncInt(gatheringId, asyncId);

    return ret;
  }

  /// <summary>
  /// Converts an unmanaged text message layout into the managed struct. Body and subject are read
  /// as counted UTF-16 strings, and the date is dereferenced from pReception.
  /// </summary>
  public static void Message_ExchangeTextData(ref WUNP_MESSAGETEXTMESSAGE pDst, IntPtr pSrc) {
    WUNP_MESSAGETEXTMESSAGE_INT pLocal;

    pLocal = new WUNP_MESSAGETEXTMESSAGE_INT();
    pLocal = (WUNP_MESSAGETEXTMESSAGE_INT)Marshal.PtrToStructure(pSrc, typeof(WUNP_MESSAGETEXTMESSAGE_INT));

    pDst.textBodyLen = pLocal.textBodyLen;
    if (pDst.textBodyLen > 0) {
      pDst.textBody = Marshal.PtrToStringUni(pLocal.pTextBody, (int)pDst.textBodyLen);
    }
    else {
      pDst.textBody = "";
    }

    // pReception must point at a valid WUNP_DATETIME, because it is read without a null check.
    pDst.reception = (WUNP_DATETIME)Marshal.PtrToStructure(pLocal.pReception, typeof(WUNP_DATETIME));
    pDst.senderId = pLocal.senderId;
    pDst.recipientId = pLocal.recipientId;
    pDst.recipientType = pLocal.recipientType;
    pDst.subjectLen = pLocal.subjectLen;
    if (pDst.subjectLen > 0) {
      pDst.subject = Marshal.PtrToStringUni(pLocal.pSubject, (int)pDst.subjectLen);
    }
    else {
      pDst.subject = "";
    }
  }

  /// <summary>
  /// Flattens a text message into its _INT layout, with separately allocated body, date and subject
  /// blocks, for the chat call. textBody and subject must be non-null, since ToCharArray is called
  /// on both.
  /// </summary>
  public static bool Message_SendChatText(uint gatheringId, ref WUNP_MESSAGETEXTMESSAGE pSendData, ref uint pNetErrCode, ref Int32 pReturnCode) {
    int struct_size;
    char[] c_arr;
    WUNP_MESSAGETEXTMESSAGE_INT pSendDataInt;
    IntPtr p_send_data;
    bool ret;

    pSendDataInt = new WUNP_MESSAGETEXTMESSAGE_INT();
    pSendDataInt.textBodyLen = pSendData.textBodyLen;
    // The buffer is sized from textBodyLen, not from the string: textBodyLen 5 gives 10 bytes.
    struct_size = sizeof(char) * (int)pSendDataInt.textBodyLen;
    pSendDataInt.pTextBody = Marshal.AllocHGlobal(struct_size);
    c_arr = pSendData.textBody.ToCharArray();
    // Copies at most textBodyLen chars. "hello" with textBodyLen 3 copies only "hel", and no
    // terminator is added.
    Marshal.Copy(c_arr, 0, pSendDataInt.pTextBody, Math.Min(c_arr.Length, (int)pSendDataInt.textBodyLen));
    struct_size = Marshal.SizeOf(typeof(WUNP_DATETIME));
    // This reserves a WUNP_DATETIME-sized block so pReception points at memory; nothing is written
    // into it here.
    pSendDataInt.pReception = Marshal.AllocHGlobal(struct_size);
    pSendDataInt.subjectLen = pSendData.subjectLen;
    struct_size = sizeof(char) * (int)pSendDataInt.subjectLen;
    pSendDataInt.pSubject = Marshal.AllocHGlobal(struct_size);
    c_arr = pSendData.subject.ToCharArray();
    Marshal.Copy(c_arr, 0, pSendDataInt.pSubject, Math.Min(c_arr.Length, (int)pSendDataInt.subjectLen));
    // SizeOf on the instance gives the unmanaged size of the whole layout, with its pointers, for
    // the outer block.
    struct_size = Marshal.SizeOf(pSendDataInt);
    p_send_data = Marshal.AllocHGlobal(struct_size);
    Marshal.StructureToPtr(pSendDataInt, p_send_data, false);

    ret = Message_SendChatTextInt(gatheringId, p_send_data, ref pNetErrCode, ref pReturnCode);

    // Frees the outer layout first, then the three blocks its fields pointed at.
    Marshal.FreeHGlobal(p_send_data);
    Marshal.FreeHGlobal(pSendDataInt.pSubject);
    Marshal.FreeHGlobal(pSendDataInt.pReception);
    Marshal.FreeHGlobal(pSendDataInt.pTextBody);
    
    return ret;
  }

  /// <summary>
  /// Identical marshalling to Message_SendChatText; only the call and the published id differ.
  /// </summary>
  public static bool Message_SendChatTextAsync(uint gatheringId, ref WUNP_MESSAGETEXTMESSAGE pSendData, ref uint asyncId) {
    int struct_size;
    char[] c_arr;
    WUNP_MESSAGETEXTMESSAGE_INT pSendDataInt;
    IntPtr p_send_data;
    bool ret;

    pSendDataInt = new WUNP_MESSAGETEXTMESSAGE_INT();
    pSendDataInt.textBodyLen = pSendData.textBodyLen;
    struct_size = sizeof(char) * (int)pSendDataInt.textBodyLen;
    pSendDataInt.pTextBody = Marshal.AllocHGlobal(struct_size);
    c_arr = pSendData.textBody.ToCharArray();
    Marshal.Copy(c_arr, 0, pSendDataInt.pTextBody, Math.Min(c_arr.Length, (int)pSendDataInt.textBodyLen));
    struct_size = Marshal.SizeOf(typeof(WUNP_DATETIME));
    pSendDataInt.pReception = Marshal.AllocHGlobal(struct_size);
    pSendDataInt.subjectLen = pSendData.subjectLen;
    struct_size = sizeof(char) * (int)pSendDataInt.subjectLen;
    pSendDataInt.pSubject = Marshal.AllocHGlobal(struct_size);
    c_arr = pSendData.subject.ToCharArray();
    Marshal.Copy(c_arr, 0, pSendDataInt.pSubject, Math.Min(c_arr.Length, (int)pSendDataInt.subjectLen));
    struct_size = Marshal.SizeOf(pSendDataInt);
    p_send_data = Marshal.AllocHGlobal(struct_size);
    Marshal.StructureToPtr(pSendDataInt, p_send_data, false);

    asyncId = PublishAsyncId();
    ret = Message_SendChatTextAsyncInt(gatheringId, p_send_data, asyncId);

    Marshal.FreeHGlobal(p_send_data);
    Marshal.FreeHGlobal(pSendDataInt.pSubject);
    Marshal.FreeHGlobal(pSendDataInt.pReception);
    Marshal.FreeHGlobal(pSendDataInt.pTextBody);
    
    return ret;
  }

  /// <summary>
  /// Binary counterpart of Message_ExchangeTextData. When bufferSize is zero, bufArray is left
  /// unassigned and keeps its previous value.
  /// </summary>
  public static void Message_ExchangeBinData(ref WUNP_MESSAGEBINARYMESSAGE pDst, IntPtr pSrc) {
    WUNP_MESSAGEBINARYMESSAGE_INT pLocal;

    pLocal = new WUNP_MESSAGEBINARYMESSAGE_INT();
    pLocal = (WUNP_MESSAGEBINARYMESSAGE_INT)Marshal.PtrToStructure(pSrc, typeof(WUNP_MESSAGEBINARYMESSAGE_INT));

    pDst.bufferSize = pLocal.bufferSize;
    if (pDst.bufferSize > 0) {
      pDst.bufArray = new byte[pDst.bufferSize];
      Marshal.Copy(pLocal.pBuffer, pDst.bufArray, 0, (int)pDst.bufferSize);
    }
    pDst.reception = (WUNP_DATETIME)Marshal.PtrToStructure(pLocal.pReception, typeof(WUNP_DATETIME));
    pDst.senderId = pLocal.senderId;
    pDst.recipientId = pLocal.recipientId;
    pDst.recipientType = pLocal.recipientType;
    pDst.subjectLen = pLocal.subjectLen;
    if (pDst.subjectLen > 0) {
      pDst.subject = Marshal.PtrToStringUni(pLocal.pSubject, (int)pDst.subjectLen);
    }
    else {
      pDst.subject = "";
    }
  }

  /// <summary>
  /// Flattens a binary message for the chat call. bufArray must hold at least bufferSize bytes, or
  /// Marshal.Copy throws before the call is made.
  /// </summary>
  public static bool Message_SendChatBinary(uint gatheringId, ref WUNP_MESSAGEBINARYMESSAGE pSendData, ref uint pNetErrCode, ref Int32 pReturnCode) {
    int struct_size;
    char[] c_arr;
    WUNP_MESSAGEBINARYMESSAGE_INT pSendDataInt;
    IntPtr p_send_data;
    bool ret;

    pSendDataInt = new WUNP_MESSAGEBINARYMESSAGE_INT();
    pSendDataInt.bufferSize = pSendData.bufferSize;
    // A byte is 1 byte, so the buffer is exactly bufferSize bytes.
    struct_size = Marshal.SizeOf(typeof(byte)) * (int) pSendDataInt.bufferSize;
    pSendDataInt.pBuffer = Marshal.AllocHGlobal(struct_size);
    Marshal.Copy(pSendData.bufArray, 0, pSendDataInt.pBuffer, (int) pSendDataInt.bufferSize);
    struct_size = Marshal.SizeOf(typeof(WUNP_DATETIME));
    pSendDataInt.pReception = Marshal.AllocHGlobal(struct_size);
    pSendDataInt.subjectLen = pSendData.subjectLen;
    struct_size = sizeof(char) * (int) pSendDataInt.subjectLen;
    pSendDataInt.pSubject = Marshal.AllocHGlobal(struct_size);
    c_arr = pSendData.subject.ToCharArray();
    Marshal.Copy(c_arr, 0, pSendDataInt.pSubject, Math.Min(c_arr.Length, (int) pSendDataInt.subjectLen));
    struct_size = Marshal.SizeOf(pSendDataInt);
    p_send_data = Marshal.AllocHGlobal(struct_size);
    Marshal.StructureToPtr(pSendDataInt, p_send_data, false);

    ret = Message_SendChatBinaryInt(gatheringId, p_send_data, ref pNetErrCode, ref pReturnCode);

    Marshal.FreeHGlobal(p_send_data);
    Marshal.FreeHGlobal(pSendDataInt.pSubject);
    Marshal.FreeHGlobal(pSendDataInt.pReception);
    Marshal.FreeHGlobal(pSendDataInt.pBuffer);
    
    return ret;
  }

  /// <summary>
  /// Same marshalling as Message_SendChatBinary, with the published id in place of the ref error
  /// codes.
  /// </summary>
  public static bool Message_SendChatBinaryAsync(uint gatheringId, ref WUNP_MESSAGEBINARYMESSAGE pSendData, ref uint asyncId) {
    int struct_size;
    char[] c_arr;
    WUNP_MESSAGEBINARYMESSAGE_INT pSendDataInt;
    IntPtr p_send_data;
    bool ret;

    pSendDataInt = new WUNP_MESSAGEBINARYMESSAGE_INT();
    pSendDataInt.bufferSize = pSendData.bufferSize;
    struct_size = Marshal.SizeOf(typeof(byte)) * (int) pSendDataInt.bufferSize;
    pSendDataInt.pBuffer = Marshal.AllocHGlobal(struct_size);
    Marshal.Copy(pSendData.bufArray, 0, pSendDataInt.pBuffer, (int) pSendDataInt.bufferSize);
    struct_size = Marshal.SizeOf(typeof(WUNP_DATETIME));
    pSendDataInt.pReception = Marshal.AllocHGlobal(struct_size);
    pSendDataInt.subjectLen = pSendData.subjectLen;
    struct_size = sizeof(char) * (int) pSendDataInt.subjectLen;
    pSendDataInt.pSubject = Marshal.AllocHGlobal(struct_size);
    c_arr = pSendData.subject.ToCharArray();
    Marshal.Copy(c_arr, 0, pSendDataInt.pSubject, Math.Min(c_arr.Length, (int) pSendDataInt.subjectLen));
    struct_size = Marshal.SizeOf(pSendDataInt);
    p_send_data = Marshal.AllocHGlobal(struct_size);
    Marshal.StructureToPtr(pSendDataInt, p_send_data, false);

    asyncId = PublishAsyncId();
    ret = Message_SendChatBinaryAsyncInt(gatheringId, p_send_data, asyncId);

    Marshal.FreeHGlobal(p_send_data);
    Marshal.FreeHGlobal(pSendDataInt.pSubject);
    Marshal.FreeHGlobal(pSendDataInt.pReception);
    Marshal.FreeHGlobal(pSendDataInt.pBuffer);
    
    return ret;
  }

  /// <summary>
  /// Same text marshalling as the chat senders, but it is addressed to principalId instead of a
  /// gathering.
  /// </summary>
  public static bool Message_SendInstantText(uint principalId, ref WUNP_MESSAGETEXTMESSAGE pSendData, ref uint pNetErrCode, ref Int32 pReturnCode) {
    int struct_size;
    char[] c_arr;
    WUNP_MESSAGETEXTMESSAGE_INT pSendDataInt;
    IntPtr p_send_data;
    bool ret;

    pSendDataInt = new WUNP_MESSAGETEXTMESSAGE_INT();
    pSendDataInt.textBodyLen = pSendData.textBodyLen;
    struct_size = sizeof(char) * (int)pSendDataInt.textBodyLen;
    pSendDataInt.pTextBody = Marshal.AllocHGlobal(struct_size);
    c_arr = pSendData.textBody.ToCharArray();
    Marshal.Copy(c_arr, 0, pSendDataInt.pTextBody, Math.Min(c_arr.Length, (int)pSendDataInt.textBodyLen));
    struct_size = Marshal.SizeOf(typeof(WUNP_DATETIME));
    pSendDataInt.pReception = Marshal.AllocHGlobal(struct_size);
    pSendDataInt.subjectLen = pSendData.subjectLen;
    struct_size = sizeof(char) * (int)pSendDataInt.subjectLen;
    pSendDataInt.pSubject = Marshal.AllocHGlobal(struct_size);
    c_arr = pSendData.subject.ToCharArray();
    Marshal.Copy(c_arr, 0, pSendDataInt.pSubject, Math.Min(c_arr.Length, (int)pSendDataInt.subjectLen));
    struct_size = Marshal.SizeOf(pSendDataInt);
    p_send_data = Marshal.AllocHGlobal(struct_size);
    Marshal.StructureToPtr(pSendDataInt, p_send_data, false);

    ret = Message_SendInstantTextInt(principalId, p_send_data, ref pNetErrCode, ref pReturnCode);

    Marshal.FreeHGlobal(p_send_data);
    Marshal.FreeHGlobal(pSendDataInt.pSubject);
    Marshal.FreeHGlobal(pSendDataInt.pReception);
    Marshal.FreeHGlobal(pSendDataInt.pTextBody);
    
    return ret;
  }

  /// <summary>
  /// Async form of Message_SendInstantText; the buffers are freed once the Async call returns.
  /// </summary>
  public static bool Message_SendInstantTextAsync(uint principalId, ref WUNP_MESSAGETEXTMESSAGE pSendData, ref uint asyncId) {
    int struct_size;
    char[] c_arr;
    WUNP_MESSAGETEXTMESSAGE_INT pSendDataInt;
    IntPtr p_send_data;
    bool ret;

    pSendDataInt = new WUNP_MESSAGETEXTMESSAGE_INT();
    pSendDataInt.textBodyLen = pSendData.textBodyLen;
    struct_size = sizeof(char) * (int)pSendDataInt.textBodyLen;
    pSendDataInt.pTextBody = Marshal.AllocHGlobal(struct_size);
    c_arr = pSendData.textBody.ToCharArray();
    Marshal.Copy(c_arr, 0, pSendDataInt.pTextBody, Math.Min(c_arr.Length, (int)pSendDataInt.textBodyLen));
    struct_size = Marshal.SizeOf(typeof(WUNP_DATETIME));
    pSendDataInt.pReception = Marshal.AllocHGlobal(struct_size);
    pSendDataInt.subjectLen = pSendData.subjectLen;
    struct_size = sizeof(char) * (int)pSendDataInt.subjectLen;
    pSendDataInt.pSubject = Marshal.AllocHGlobal(struct_size);
    c_arr = pSendData.subject.ToCharArray();
    Marshal.Copy(c_arr, 0, pSendDataInt.pSubject, Math.Min(c_arr.Length, (int)pSendDataInt.subjectLen));
    struct_size = Marshal.SizeOf(pSendDataInt);
    p_send_data = Marshal.AllocHGlobal(struct_size);
    Marshal.StructureToPtr(pSendDataInt, p_send_data, false);

    asyncId = PublishAsyncId();
    ret = Message_SendInstantTextAsyncInt(principalId, p_send_data, asyncId);

    Marshal.FreeHGlobal(p_send_data);
    Marshal.FreeHGlobal(pSendDataInt.pSubject);
    Marshal.FreeHGlobal(pSendDataInt.pReception);
    Marshal.FreeHGlobal(pSendDataInt.pTextBody);
    
    return ret;
  }

  /// <summary>
  /// Binary message sent to principalId; the same bufArray length precondition applies.
  /// </summary>
  public static bool Message_SendInstantBinary(uint principalId, ref WUNP_MESSAGEBINARYMESSAGE pSendData, ref uint pNetErrCode, ref Int32 pReturnCode) {
    int struct_size;
    char[] c_arr;
    WUNP_MESSAGEBINARYMESSAGE_INT pSendDataInt;
    IntPtr p_send_data;
    bool ret;

    pSendDataInt = new WUNP_MESSAGEBINARYMESSAGE_INT();
    pSendDataInt.bufferSize = pSendData.bufferSize;
    struct_size = Marshal.SizeOf(typeof(byte)) * (int) pSendDataInt.bufferSize;
    pSendDataInt.pBuffer = Marshal.AllocHGlobal(struct_size);
    Marshal.Copy(pSendData.bufArray, 0, pSendDataInt.pBuffer, (int) pSendDataInt.bufferSize);
    struct_size = Marshal.SizeOf(typeof(WUNP_DATETIME));
    pSendDataInt.pReception = Marshal.AllocHGlobal(struct_size);
    pSendDataInt.subjectLen = pSendData.subjectLen;
    struct_size = sizeof(char) * (int) pSendDataInt.subjectLen;
    pSendDataInt.pSubject = Marshal.AllocHGlobal(struct_size);
    c_arr = pSendData.subject.ToCharArray();
    Marshal.Copy(c_arr, 0, pSendDataInt.pSubject, Math.Min(c_arr.Length, (int) pSendDataInt.subjectLen));
    struct_size = Marshal.SizeOf(pSendDataInt);
    p_send_data = Marshal.AllocHGlobal(struct_size);
    Marshal.StructureToPtr(pSendDataInt, p_send_data, false);

    ret = Message_SendInstantBinaryInt(principalId, p_send_data, ref pNetErrCode, ref pReturnCode);

    Marshal.FreeHGlobal(p_send_data);
    Marshal.FreeHGlobal(pSendDataInt.pSubject);
    Marshal.FreeHGlobal(pSendDataInt.pReception);
    Marshal.FreeHGlobal(pSendDataInt.pBuffer);
    
    return ret;
  }

  /// <summary>
  /// Async form of Message_SendInstantBinary with identical buffer ownership and free order.
  /// </summary>
  public static bool Message_SendInstantBinaryAsync(uint principalId, ref WUNP_MESSAGEBINARYMESSAGE pSendData, ref uint asyncId) {
    int struct_size;
    char[] c_arr;
    WUNP_MESSAGEBINARYMESSAGE_INT pSendDataInt;
    IntPtr p_send_data;
    bool ret;

    pSendDataInt = new WUNP_MESSAGEBINARYMESSAGE_INT();
    pSendDataInt.bufferSize = pSendData.bufferSize;
    struct_size = Marshal.SizeOf(typeof(byte)) * (int) pSendDataInt.bufferSize;
    pSendDataInt.pBuffer = Marshal.AllocHGlobal(struct_size);
    Marshal.Copy(pSendData.bufArray, 0, pSendDataInt.pBuffer, (int) pSendDataInt.bufferSize);
    struct_size = Marshal.SizeOf(typeof(WUNP_DATETIME));
    pSendDataInt.pReception = Marshal.AllocHGlobal(struct_size);
    pSendDataInt.subjectLen = pSendData.subjectLen;
    struct_size = sizeof(char) * (int) pSendDataInt.subjectLen;
    pSendDataInt.pSubject = Marshal.AllocHGlobal(struct_size);
    c_arr = pSendData.subject.ToCharArray();
    Marshal.Copy(c_arr, 0, pSendDataInt.pSubject, Math.Min(c_arr.Length, (int) pSendDataInt.subjectLen));
    struct_size = Marshal.SizeOf(pSendDataInt);
    p_send_data = Marshal.AllocHGlobal(struct_size);
    Marshal.StructureToPtr(pSendDataInt, p_send_data, false);

    asyncId = PublishAsyncId();
    ret = Message_SendInstantBinaryAsyncInt(principalId, p_send_data, asyncId);

    Marshal.FreeHGlobal(p_send_data);
    Marshal.FreeHGlobal(pSendDataInt.pSubject);
    Marshal.FreeHGlobal(pSendDataInt.pReception);
    Marshal.FreeHGlobal(pSendDataInt.pBuffer);
    
    return ret;
  }

  /// <summary>
  /// Only num and the published id are forwarded.
  /// </summary>
  public static bool NetZ_StartNATSessionAsync(uint num, ref uint asyncId) {
    bool ret;
    
    asyncId = PublishAsyncId();
    ret = NetZ_StartNATSessionAsyncInt(num, asyncId);

    return ret;
  }

  /// <summary>
  /// Copies the name as a terminated char buffer and up to 32 bytes of session key into unmanaged
  /// memory, then passes both with the key length to the Int call.
  /// </summary>
  public static bool NetZ_Initialize(string pName, Int32 language, byte[] pSessionKey, UInt32 topology, bool useDirectStream, byte maxSubStreams, ref UInt32 pNetErrCode, ref Int32 pReturnCode) {
    int i_size;
    IntPtr p_name;
    IntPtr p_session;
    bool ret;
    char[] c_arr;
    string wrk_string;

    wrk_string = pName + "\x0";
    // The class constant WUNP_NOTIFICATION_TYPE_MESBIN caps the name's length, terminator
    // included. Remove keeps the first cap - 1 chars, and the re-added NUL restores the cap.
    if (wrk_string.Length > WUNP_NOTIFICATION_TYPE_MESBIN) {
      wrk_string = wrk_string.Remove(WUNP_NOTIFICATION_TYPE_MESBIN - 1) + "\x0";
    }
    c_arr = wrk_string.ToCharArray();

    // Unlike the 256-char buffers above, this block is sized to the actual terminated name.
    p_name = Marshal.AllocHGlobal(sizeof(char) * c_arr.Length);
    Marshal.Copy(c_arr, 0, p_name, c_arr.Length);
    // Longer keys are truncated: a 40-byte key passes its first 32 bytes with i_size 32. A null
    // pSessionKey throws here.
    i_size = pSessionKey.Length;
    if (i_size > 32) {
      i_size = 32;
    }
    p_session = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(byte)) * i_size);
    Marshal.Copy(pSessionKey, 0, p_session, i_size);

    // i_size is passed as the key length, so the call sees the truncated count rather than the
    // managed array's length.
    ret = NetZ_InitializeInt(p_name, language, p_session, i_size, topology, useDirectStream, maxSubStreams, ref pNetErrCode, ref pReturnCode);

    Marshal.FreeHGlobal(p_session);
    Marshal.FreeHGlobal(p_name);
    
    return ret;
  }

  /// <summary>
  /// Takes no data; only the published id is forwarded.
  /// </summary>
  public static bool NetZ_FinalizeAsync(ref uint asyncId) {
    bool ret;
    
    asyncId = PublishAsyncId();
    ret = NetZ_FinalizeAsyncInt(asyncId);

    return ret;
  }
}
