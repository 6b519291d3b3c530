using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

#if !(UNITY_WII || UNITY_WIIU) || UNITY_EDITOR
#pragma warning disable 0162

public class WUNC_DataStore_Upload : WUNC_Core
{
	public const DATA_FLAG DATA_FLAG_ALL = DATA_FLAG.NEED_REVIEW | DATA_FLAG.PERIOD_FROM_LAST_REFERRED | DATA_FLAG.USE_NOTIFICATION_ON_POST | DATA_FLAG.NEED_COMPLETION;

	public const RATING_FLAG RATING_FLAG_ALL = RATING_FLAG.MODIFIABLE | RATING_FLAG.ROUND_MINUS | RATING_FLAG.DISABLE_SELF_RATING;

	public const MODIFICATION_FLAG MODIFICATION_FLAG_ALL = MODIFICATION_FLAG.NAME | MODIFICATION_FLAG.ACCESS_PERMISSION |
        MODIFICATION_FLAG.UPDATE_PERMISSION | MODIFICATION_FLAG.PERIOD |
        MODIFICATION_FLAG.METABINARY | MODIFICATION_FLAG.TAGS |
        MODIFICATION_FLAG.UPDATED_TIME | MODIFICATION_FLAG.DATA_TYPE |
        MODIFICATION_FLAG.STATUS;

	public const COMPARISON_FLAG COMPARISON_FLAG_ALL = COMPARISON_FLAG.NAME | COMPARISON_FLAG.ACCESS_PERMISSION |
        COMPARISON_FLAG.UPDATE_PERMISSION | COMPARISON_FLAG.PERIOD |
        COMPARISON_FLAG.METABINARY | COMPARISON_FLAG.TAGS |
        COMPARISON_FLAG.DATA_TYPE | COMPARISON_FLAG.STATUS;

	public enum PERMISSION
	{
		PUBLIC,				// Public
		FRIEND,				// Show to friends
		SPECIFIED,			// Show to specific users
		PRIVATE,			// Hide
		SPECIFIED_FRIEND,
	}


	public enum DATA_STATUS
	{
		NONE,				// No status exists
		PENDING = 2,		// Data is pending posting
		REJECTED = 5,		// Posting data has been rejected
	}

	// Data flags
	public enum DATA_FLAG
	{
		NEED_REVIEW = 0x00000001,					// Require posted data to be checked
		PERIOD_FROM_LAST_REFERRED = 0x00000002,		// Update expire notification using referred date
		USE_NOTIFICATION_ON_POST = 0x00000004,		// Use notification on post data
		NEED_COMPLETION = 0x00000008,				// Require post completion
	}

	// Rating flags
	public enum RATING_FLAG
	{
		MODIFIABLE = 0x00000001,			// Allow update
		ROUND_MINUS = 0x00000002,			// Round negative tendency
		DISABLE_SELF_RATING = 0x00000004,	// Prohibit self scoring
	}

	// Modification flags
	public enum MODIFICATION_FLAG
	{
		NAME = 0x00000001,
		ACCESS_PERMISSION = 0x00000002,
		UPDATE_PERMISSION = 0x00000004,
		PERIOD = 0x00000008,
		METABINARY = 0x00000010,
		TAGS = 0x00000020,
		UPDATED_TIME = 0x00000040,
		DATA_TYPE = 0x00000080,
		STATUS = 0x00000100,
	}

	// Comparison flags
	public enum COMPARISON_FLAG
	{
		NAME = 0x00000001,
		ACCESS_PERMISSION = 0x00000002,
		UPDATE_PERMISSION = 0x00000004,
		PERIOD = 0x00000008,
		METABINARY = 0x00000010,
		TAGS = 0x00000020,
		DATA_TYPE = 0x00000040,
		STATUS = 0x00000080,
	}

	// Meta data
	public int m_PostType = 0;						// Type

	// Change Data meta data
	public string m_PostName = "";					// Name
	public bool m_PostPeriodDefault = true;
	public int m_PostPeriod = 90;					// Expire time (days) - default:90
	public PERMISSION m_PostAccessPermission = PERMISSION.PRIVATE;		// Access permissions - default:PRIVATE
	[SerializeField]
	public List<string> m_PostAccessPermissionTextList = new List<string>();	// PID of user allowed to access Data
	public PERMISSION m_PostUpdatePermission = PERMISSION.PRIVATE;		// Updating permission - default:PRIVATE
	[SerializeField]
	public List<string> m_PostUpdatePermissionTextList = new List<string>();	// PID of users allowed to update data

	public DATA_FLAG m_PostDataFlag = (DATA_FLAG)(0x0);		// Data
	[SerializeField]
	public List<string> m_TagTextList = new List<string>(16);				// Tags

	[SerializeField]
	public bool m_RateFold;																	// Rating Fold
	[SerializeField]
	public int m_RateCount;																	// Rating Count
	[SerializeField]
	public List<bool> m_RateSlotFold = new List<bool>(16);			// Rating Slot Fold
	[SerializeField]
	public List<int> m_RateKey = new List<int>(16);					// Rating Key
	[SerializeField]
	public List<string> m_RateInitialValue = new List<string>(16);		// Rating Initial Value
	[SerializeField]
	public List<int> m_RateMin = new List<int>(16);					// Rating Min
	[SerializeField]
	public List<int> m_RateMax = new List<int>(16);					// Rating Max
	[SerializeField]
	public List<RATING_FLAG> m_RateFlagList = new List<RATING_FLAG>(16);	// Rating Flags

	public bool m_PersistEnable = false;								// Persist Key
	public int m_PersistSlotId = 0;					// Persist Slot ID
	public bool m_PersistDeletelastobj = false;									// Delete the previous Data when updating Persist slots

	// Change meta data
	public bool m_ChangeMetaFold = false;								// Change Meta Fold
	[SerializeField]
	public MODIFICATION_FLAG m_ChangeMetaModificationFlag = (MODIFICATION_FLAG)(0x0);	// Data
	[SerializeField]
	public DATA_STATUS m_ChangeMetaDataStatus = DATA_STATUS.NONE;				// Change Data Status

	public bool m_ChangeMetaCompareEnable = false;		// Comparision Parameters

	[SerializeField]
	public COMPARISON_FLAG m_ChangeMetaComparisionFlag = (COMPARISON_FLAG)(0x0);	// Comparision Flag

	public string m_ChangeMetaCompareName;	// Comparing Name
	public int m_ChangeMetaComparePeriod = 90;	// Comparing Expire time (days) - default 90
	public PERMISSION m_ChangeMetaCompareAccessPermission = PERMISSION.PRIVATE;	// Comparision Access permissions - default:PRIVATE
	[SerializeField]
	public List<string> m_ChangeMetaCompareAccessPermissionTextList = new List<string>();	// PID of user allowed to access Data
	public PERMISSION m_ChangeMetaCompareUpdatePermission = PERMISSION.PRIVATE;	// Comparision Updating permission - default:PRIVATE
	[SerializeField]
	public List<string> m_ChangeMetaCompareUpdatePermissionTextList = new List<string>();	// PID of users allowed to update data
	[SerializeField]
	public List<string> m_ChangeMetaCompareTagTextList = new List<string>(16);	// Comparing Tags
	public int m_ChangeMetaCompareDataType = 0;		// Comparing Type
	[SerializeField]
	public DATA_STATUS m_ChangeMetaCompareDataStatus = DATA_STATUS.NONE;			// Comparision Data Status

#region DataStore

	private List<POSTDATA_ARG> m_PostAsyncArgList = new List<POSTDATA_ARG>();
	private List<COMPDATA_ARG> m_CompAsyncArgList = new List<COMPDATA_ARG>();
	private List<UPDATEDATA_ARG> m_UpdateAsyncArgList = new List<UPDATEDATA_ARG>();
	private List<CHANGEMETA_ARG> m_ChangeMetaAsyncArgList = new List<CHANGEMETA_ARG>();
	private List<PERPETUATE_ARG> m_PerpetuateAsyncArgList = new List<PERPETUATE_ARG>();
	private List<UNPERPETUATE_ARG> m_UnperpetuateAsyncArgList = new List<UNPERPETUATE_ARG>();

#endregion

#region MonoBehaviour methods

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();

		foreach (WUNC_ASYNCRESULT res in s_AsyncResultList)
		{
			var successful = false;

			switch (res.num)
			{
				case 300:
					WUNC_LOG("WUNC:: PostMetaAsync End res.asyncId:" + res.asyncId);
					WUNC_LOG("WUNC:: m_PostAsyncArgList.Count:" + m_PostAsyncArgList.Count);
					for (var i = m_PostAsyncArgList.Count - 1; i >= 0; --i)
					{
						if (m_PostAsyncArgList[i].asyncId == res.asyncId )
						{
							ulong dataId = 0;
							m_NetErrCode = res.netErrCode;
							m_ReturnCode = res.returnCode;
							if (m_NetErrCode != 0)
							{
								successful = false;

								WUNC_LOG("WUNC::  *** NetworkErrorCode:" + m_NetErrCode);
								WUNC_LOG("WUNC::  *** ReturnCode      :" + string.Format("0x{0:x}", m_ReturnCode));
							}
							else
							{
								successful = true;

								if (res.pParam1.ToInt64() != 0)
								{
									dataId = (ulong)Marshal.ReadInt64(res.pParam1);
								}
							}
							if (m_PostAsyncArgList[i].callback != null)
							{
								m_PostAsyncArgList[i].callback(successful, dataId, m_NetErrCode, m_ReturnCode);
							}
							m_PostAsyncArgList.Remove(m_PostAsyncArgList[i]);
							WUNC_LOG("WUNC:: m_PostAsyncArgList Remove Count:" + m_PostAsyncArgList.Count);
						}
					}
					break;
				case 301:
					WUNC_LOG("WUNC:: PostDataAsync End res.asyncId:" + res.asyncId);
					WUNC_LOG("WUNC:: m_PostAsyncArgList.Count:" + m_PostAsyncArgList.Count);
					for (var i = m_PostAsyncArgList.Count - 1; i >= 0; --i)
					{
						if (m_PostAsyncArgList[i].asyncId == res.asyncId)
						{
							ulong dataId = 0;
							m_NetErrCode = res.netErrCode;
							m_ReturnCode = res.returnCode;
							if (m_NetErrCode != 0)
							{
								successful = false;

								WUNC_LOG("WUNC::  *** NetworkErrorCode:" + m_NetErrCode);
								WUNC_LOG("WUNC::  *** ReturnCode      :" + string.Format("0x{0:x}", m_ReturnCode));
							}
							else
							{
								successful = true;

								if (res.pParam1.ToInt64() != 0)
								{
									dataId = (ulong)Marshal.ReadInt64(res.pParam1);
								}
							}
							if (m_PostAsyncArgList[i].callback != null)
							{
								m_PostAsyncArgList[i].callback(successful, dataId, m_NetErrCode, m_ReturnCode);
							}
							m_PostAsyncArgList.Remove(m_PostAsyncArgList[i]);
							WUNC_LOG("WUNC:: m_PostAsyncArgList Remove Count:" + m_PostAsyncArgList.Count);
						}
					}
					break;
				case 302:
					WUNC_LOG("WUNC:: CompDataAsync End res.asyncId:" + res.asyncId);
					WUNC_LOG("WUNC:: m_CompAsyncArgList.Count:" + m_CompAsyncArgList.Count);
					for (var i = m_CompAsyncArgList.Count - 1; i >= 0; --i)
					{
						if (m_CompAsyncArgList[i].asyncId == res.asyncId)
						{
							m_NetErrCode = res.netErrCode;
							m_ReturnCode = res.returnCode;
							if (m_NetErrCode != 0)
							{
								successful = false;

								WUNC_LOG("WUNC::  *** NetworkErrorCode:" + m_NetErrCode);
								WUNC_LOG("WUNC::  *** ReturnCode      :" + string.Format("0x{0:x}", m_ReturnCode));
							}
							else
							{
								successful = true;
							}
							if (m_CompAsyncArgList[i].callback != null)
							{
								m_CompAsyncArgList[i].callback(successful, m_NetErrCode, m_ReturnCode);
							}
							m_CompAsyncArgList.Remove(m_CompAsyncArgList[i]);
							WUNC_LOG("WUNC:: m_CompAsyncArgList Remove Count:" + m_CompAsyncArgList.Count);
						}
					}
					break;
				case 305:
					WUNC_LOG("WUNC:: UpdateDataAsync End res.asyncId:" + res.asyncId);
					WUNC_LOG("WUNC:: m_UpdateAsyncArgList.Count:" + m_UpdateAsyncArgList.Count);
					for (var i = m_UpdateAsyncArgList.Count - 1; i >= 0; --i)
					{
						if (m_UpdateAsyncArgList[i].asyncId == res.asyncId)
						{
							m_NetErrCode = res.netErrCode;
							m_ReturnCode = res.returnCode;
							if (m_NetErrCode != 0)
							{
								successful = false;

								WUNC_LOG("WUNC::  *** NetworkErrorCode:" + m_NetErrCode);
								WUNC_LOG("WUNC::  *** ReturnCode      :" + string.Format("0x{0:x}", m_ReturnCode));
							}
							else
							{
								successful = true;
							}
							if (m_UpdateAsyncArgList[i].callback != null)
							{
								m_UpdateAsyncArgList[i].callback(successful, m_NetErrCode, m_ReturnCode);
							}
							m_UpdateAsyncArgList.Remove(m_UpdateAsyncArgList[i]);
							WUNC_LOG("WUNC:: m_UpdateAsyncArgList Remove Count:" + m_UpdateAsyncArgList.Count);
						}
					}
					break;
				case 309:
					WUNC_LOG("WUNC:: ChangeMetaAsync End res.asyncId:" + res.asyncId);
					WUNC_LOG("WUNC:: m_ChangeMetaAsyncArgList.Count:" + m_ChangeMetaAsyncArgList.Count);
					for (var i = m_ChangeMetaAsyncArgList.Count - 1; i >= 0; --i)
					{
						if (m_ChangeMetaAsyncArgList[i].asyncId == res.asyncId)
						{
							m_NetErrCode = res.netErrCode;
							m_ReturnCode = res.returnCode;
							if (m_NetErrCode != 0)
							{
								successful = false;

								WUNC_LOG("WUNC:: *** NetworkErrorCode:" + m_NetErrCode);
								WUNC_LOG("WUNC:: *** ReturnCode      :" + string.Format("0x{0:x}", m_ReturnCode));
							}
							else
							{
								successful = true;
							}
							if (m_ChangeMetaAsyncArgList[i].callback != null)
							{
								m_ChangeMetaAsyncArgList[i].callback(successful, m_NetErrCode, m_ReturnCode);
							}
							m_ChangeMetaAsyncArgList.Remove(m_ChangeMetaAsyncArgList[i]);
							WUNC_LOG("WUNC:: m_ChangeMetaAsyncArgList Remove Count:" + m_ChangeMetaAsyncArgList.Count);
						}
					}
					break;
				case 314:
					WUNC_LOG("WUNC:: PerpetuateAsync End res.asyncId:" + res.asyncId);
					WUNC_LOG("WUNC:: m_PerpetuateAsyncArgList.Count:" + m_PerpetuateAsyncArgList.Count);
					for (var i = m_PerpetuateAsyncArgList.Count - 1; i >= 0; --i)
					{
						if (m_PerpetuateAsyncArgList[i].asyncId == res.asyncId)
						{
							m_NetErrCode = res.netErrCode;
							m_ReturnCode = res.returnCode;
							if (m_NetErrCode != 0)
							{
								successful = false;

								WUNC_LOG("WUNC::  *** NetworkErrorCode:" + m_NetErrCode);
								WUNC_LOG("WUNC::  *** ReturnCode      :" + string.Format("0x{0:x}", m_ReturnCode));
							}
							else
							{
								successful = true;
							}
							if (m_PerpetuateAsyncArgList[i].callback != null)
							{
								m_PerpetuateAsyncArgList[i].callback(successful, m_NetErrCode, m_ReturnCode);
							}
							m_PerpetuateAsyncArgList.Remove(m_PerpetuateAsyncArgList[i]);
							WUNC_LOG("WUNC:: m_PerpetuateAsyncArgList Remove Count:" + m_PerpetuateAsyncArgList.Count);
						}
					}
					break;
				case 315:
					WUNC_LOG("WUNC:: UnperpetuateAsync End res.asyncId:" + res.asyncId);
					WUNC_LOG("WUNC:: m_UnperpetuateAsyncArgList.Count:" + m_UnperpetuateAsyncArgList.Count);
					for (var i = m_UnperpetuateAsyncArgList.Count - 1; i >= 0; --i)
					{
						if (m_UnperpetuateAsyncArgList[i].asyncId == res.asyncId)
						{
							m_NetErrCode = res.netErrCode;
							m_ReturnCode = res.returnCode;
							if (m_NetErrCode != 0)
							{
								successful = false;

								WUNC_LOG("WUNC::  *** NetworkErrorCode:" + m_NetErrCode);
								WUNC_LOG("WUNC::  *** ReturnCode      :" + string.Format("0x{0:x}", m_ReturnCode));
							}
							else
							{
								successful = true;
							}
							if (m_UnperpetuateAsyncArgList[i].callback != null)
							{
								m_UnperpetuateAsyncArgList[i].callback(successful, m_NetErrCode, m_ReturnCode);
							}
							m_UnperpetuateAsyncArgList.Remove(m_UnperpetuateAsyncArgList[i]);
							WUNC_LOG("WUNC:: m_UnperpetuateAsyncArgList Remove Count:" + m_UnperpetuateAsyncArgList.Count);
						}
					}
					break;
				default:
					break;
			}
		}
	}

	public override void LateUpdate()
	{
		base.LateUpdate();

	}

#endregion


#region DataStore

	// Callbacks
	public delegate void PostDataCB(bool ret, ulong dataId, uint netErrCode, int returnCode);
	public delegate void ChangeMetaCB(bool ret, uint netErrCode, int returnCode);
	public delegate void CompDataCB(bool ret, uint netErrCode, int returnCode);
	public delegate void UpdateDataCB(bool ret, uint netErrCode, int returnCode);
	public delegate void PerpetuateCB(bool ret, uint netErrCode, int returnCode);
	public delegate void UnperpetuateCB(bool ret, uint netErrCode, int returnCode);

	// Data post arguments structure
	public struct POSTDATA_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM param;
		public byte[] dataArray;
		public PostDataCB callback;
	}

	// Meta data change arguments structure
	public struct CHANGEMETA_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTORECHANGEMETAPARAM param;
		public ChangeMetaCB callback;
	}

	// Data update arguments structure
	public struct UPDATEDATA_ARG
	{
		public uint asyncId;
		public WiiUNexPlugin.WUNP_DATASTOREUPDATEPARAM param;
		public byte[] dataArray;
		public UpdateDataCB callback;
	}

	// Data complete post arguments structure
	public struct COMPDATA_ARG
	{
		public uint asyncId;
		public ulong[] dataIdList;
		public CompDataCB callback;
	}

	// Perpetuate arguments structure
	public struct PERPETUATE_ARG
	{
		public uint asyncId;
		public ulong dataId;
		public ushort slotId;
		public bool deleteFlag;
		public PerpetuateCB callback;
	}

	// Unperpetuate arguments structure
	public struct UNPERPETUATE_ARG
	{
		public uint asyncId;
		public ushort slotId;
		public bool deleteFlag;
		public UnperpetuateCB callback;
	}

	//--------------------------------------------------------------------------
	// Meta data post
	public void PostMeta(POSTDATA_ARG arg)
	{
		bool ret = false;
		ulong dataId = 0;
		uint netErrCode = 0;
		int returnCode = 0;

		if (arg.callback == null)
		{
			WUNC_LOG("WUNC::PostMeta: Error! no callback");
			return;
		}

		if (!WiiUNexPlugin.IsInitializedNex())
		{
			ret = NexInit();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, dataId, netErrCode, returnCode);
				return;
			}
		}
		if (!WiiUNexPlugin.IsNGSLogined())
		{
			ret = Login();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, dataId, netErrCode, returnCode);
				return;
			}
		}

		ret = WiiUNexPlugin.DataStore_PostMeta(ref arg.param, ref dataId, ref netErrCode, ref returnCode);

		if (!ret)
		{
			if(netErrCode != 0)
			{
				GuidelineSafeDataStoreUpload(7);
			}
		}
		else
		{
			GuidelineSafeDataStoreUpload(7);
		}

		arg.callback(ret, dataId, netErrCode, returnCode);
	}

	//--------------------------------------------------------------------------
	// Meta data post (asynchronous)
	public void PostMetaAsync(POSTDATA_ARG arg)
	{
		bool ret = false;
		ulong dataId = 0;
		uint netErrCode = 0;
		int returnCode = 0;

		if (arg.callback == null)
		{
			WUNC_LOG("WUNC::PostMetaAsync: Error! no callback");
			return;
		}

		if (!WiiUNexPlugin.IsInitializedNex())
		{
			ret = NexInit();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, dataId, netErrCode, returnCode);
				return;
			}
		}
		if (!WiiUNexPlugin.IsNGSLogined())
		{
			var loginArg = default(LOGIN_ARG);
			loginArg.async_num = 300;
			loginArg.callback = DataStoreUploadLoginCB;
			if (LoginAsync(ref loginArg))
			{
				arg.asyncId = loginArg.async_id;
				m_PostAsyncArgList.Add(arg);
				WUNC_LOG("WUNC:: m_PostAsyncArgList Add Count:" + m_PostAsyncArgList.Count);
				return;
			}
			netErrCode = m_NetErrCode;
			returnCode = m_ReturnCode;
			arg.callback(ret, dataId, netErrCode, returnCode);
			return;
		}

		ret = WiiUNexPlugin.DataStore_PostMetaAsync(ref arg.param, ref arg.asyncId);

		if (ret)
		{
			GuidelineSafeDataStoreUpload(7);
			m_PostAsyncArgList.Add(arg);
			WUNC_LOG("WUNC:: m_PostAsyncArgList Add Count:" + m_PostAsyncArgList.Count);
		}
		else
		{
			netErrCode = GetNetErrCode();
			returnCode = GetReturnCode();
			if (netErrCode != 0)
			{
				GuidelineSafeDataStoreUpload(7);
			}
			arg.callback(ret, dataId, netErrCode, returnCode);
		}
	}

	//--------------------------------------------------------------------------
	// Data post
	public void PostData(POSTDATA_ARG arg)
	{
		bool ret = false;
		ulong dataId = 0;
		uint netErrCode = 0;
		int returnCode = 0;

		if (arg.callback == null)
		{
			WUNC_LOG("WUNC::PostData: Error! no callback");
			return;
		}

		if (!WiiUNexPlugin.IsInitializedNex())
		{
			ret = NexInit();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, dataId, netErrCode, returnCode);
				return;
			}
		}
		if (!WiiUNexPlugin.IsNGSLogined())
		{
			ret = Login();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, dataId, netErrCode, returnCode);
				return;
			}
		}

		ret = WiiUNexPlugin.DataStore_PostObject<byte>(ref arg.param, ref dataId, ref arg.dataArray, ref netErrCode, ref returnCode);

		if (!ret)
		{
			if(netErrCode != 0)
			{
				GuidelineSafeDataStoreUpload(7);
			}
		}
		else
		{
			GuidelineSafeDataStoreUpload(7);
		}

		arg.callback(ret, dataId, netErrCode, returnCode);
	}

	//--------------------------------------------------------------------------
	// Post data (asynchronous)
	public void PostDataAsync(POSTDATA_ARG arg)
	{
		bool ret = false;
		ulong dataId = 0;
		uint netErrCode = 0;
		int returnCode = 0;

		if (arg.callback == null)
		{
			WUNC_LOG("WUNC::PostDataAsync: Error! no callback");
			return;
		}

		if (!WiiUNexPlugin.IsInitializedNex())
		{
			ret = NexInit();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, dataId, netErrCode, returnCode);
				return;
			}
		}
		if (!WiiUNexPlugin.IsNGSLogined())
		{
			var loginArg = default(LOGIN_ARG);
			loginArg.async_num = 301;
			loginArg.callback = DataStoreUploadLoginCB;
			if (LoginAsync(ref loginArg))
			{
				arg.asyncId = loginArg.async_id;
				m_PostAsyncArgList.Add(arg);
				WUNC_LOG("WUNC:: m_PostAsyncArgList Add Count:" + m_PostAsyncArgList.Count);
				return;
			}
			netErrCode = m_NetErrCode;
			returnCode = m_ReturnCode;
			arg.callback(ret, dataId, netErrCode, returnCode);
			return;
		}

		ret = WiiUNexPlugin.DataStore_PostObjectAsync<byte>(ref arg.param, ref arg.dataArray, ref arg.asyncId);

		if (ret)
		{
			GuidelineSafeDataStoreUpload(7);
			m_PostAsyncArgList.Add(arg);
			WUNC_LOG("WUNC:: m_PostAsyncArgList Add Count:" + m_PostAsyncArgList.Count);
		}
		else
		{
			netErrCode = GetNetErrCode();
			returnCode = GetReturnCode();
			if (netErrCode != 0)
			{
				GuidelineSafeDataStoreUpload(7);
			}
			arg.callback(ret, dataId, netErrCode, returnCode);
		}
	}

	//--------------------------------------------------------------------------
	// Complete post
	public void CompData(COMPDATA_ARG arg)
	{
		bool ret = false;
		uint netErrCode = 0;
		int returnCode = 0;

		if (arg.callback == null)
		{
			WUNC_LOG("WUNC::CompData: Error! no callback");
			return;
		}

		if (!WiiUNexPlugin.IsInitializedNex())
		{
			ret = NexInit();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}
		if (!WiiUNexPlugin.IsNGSLogined())
		{
			ret = Login();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}

		ret = WiiUNexPlugin.DataStore_CompleteSuspendedPostObject(arg.dataIdList, ref netErrCode, ref returnCode);

		arg.callback(ret, netErrCode, returnCode);
	}

	//--------------------------------------------------------------------------
	// Complete post (asynchronous)
	public void CompDataAsync(COMPDATA_ARG arg)
	{
		bool ret = false;
		uint netErrCode = 0;
		int returnCode = 0;

		if (arg.callback == null)
		{
			WUNC_LOG("WUNC::CompDataAsync: Error! no callback");
			return;
		}

		if (!WiiUNexPlugin.IsInitializedNex())
		{
			ret = NexInit();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}
		if (!WiiUNexPlugin.IsNGSLogined())
		{
			var loginArg = default(LOGIN_ARG);
			loginArg.async_num = 302;
			loginArg.callback = DataStoreUploadLoginCB;
			if (LoginAsync(ref loginArg))
			{
				arg.asyncId = loginArg.async_id;
				m_CompAsyncArgList.Add(arg);
				WUNC_LOG("WUNC:: m_CompAsyncArgList Add Count:" + m_CompAsyncArgList.Count);
				return;
			}
			netErrCode = m_NetErrCode;
			returnCode = m_ReturnCode;
			arg.callback(ret, netErrCode, returnCode);
			return;
		}

		ret = WiiUNexPlugin.DataStore_CompleteSuspendedPostObjectAsync(arg.dataIdList, ref arg.asyncId);

		if (ret)
		{
			m_CompAsyncArgList.Add(arg);
			WUNC_LOG("WUNC:: m_CompAsyncArgList Add Count:" + m_CompAsyncArgList.Count);
		}
		else
		{
			netErrCode = GetNetErrCode();
			returnCode = GetReturnCode();
			arg.callback(ret, netErrCode, returnCode);
		}
	}

	//--------------------------------------------------------------------------
	// Data update
	public void UpdateData(UPDATEDATA_ARG arg)
	{
		bool ret = false;
		uint netErrCode = 0;
		int returnCode = 0;

		if (arg.callback == null)
		{
			WUNC_LOG("WUNC::UpdateData: Error! no callback");
			return;
		}

		if (!WiiUNexPlugin.IsInitializedNex())
		{
			ret = NexInit();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}
		if (!WiiUNexPlugin.IsNGSLogined())
		{
			ret = Login();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}

		ret = WiiUNexPlugin.DataStore_UpdateObject<byte>(ref arg.param, ref arg.dataArray, ref netErrCode, ref returnCode);

		if (!ret)
		{
			if(netErrCode != 0)
			{
				GuidelineSafeDataStoreUpload(8);
			}
		}
		else
		{
			GuidelineSafeDataStoreUpload(8);
		}

		arg.callback(ret, netErrCode, returnCode);
	}

	//--------------------------------------------------------------------------
	// Data update(asynchronous)
	public void UpdateDataAsync(UPDATEDATA_ARG arg)
	{
		bool ret = false;
		uint netErrCode = 0;
		int returnCode = 0;

		if (arg.callback == null)
		{
			WUNC_LOG("WUNC::UpdateDataAsync: Error! no callback");
			return;
		}

		if (!WiiUNexPlugin.IsInitializedNex())
		{
			ret = NexInit();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}
		if (!WiiUNexPlugin.IsNGSLogined())
		{
			var loginArg = default(LOGIN_ARG);
			loginArg.async_num = 305;
			loginArg.callback = DataStoreUploadLoginCB;
			if (LoginAsync(ref loginArg))
			{
				arg.asyncId = loginArg.async_id;
				m_UpdateAsyncArgList.Add(arg);
				WUNC_LOG("WUNC:: m_UpdateAsyncArgList Add Count:" + m_UpdateAsyncArgList.Count);
				return;
			}
			netErrCode = m_NetErrCode;
			returnCode = m_ReturnCode;
			arg.callback(ret, netErrCode, returnCode);
			return;
		}

		ret = WiiUNexPlugin.DataStore_UpdateObjectAsync<byte>(ref arg.param, ref arg.dataArray, ref arg.asyncId);

		if (ret)
		{
			GuidelineSafeDataStoreUpload(8);
			m_UpdateAsyncArgList.Add(arg);
			WUNC_LOG("WUNC:: m_UpdateAsyncArgList Add Count:" + m_UpdateAsyncArgList.Count);
		}
		else
		{
			netErrCode = GetNetErrCode();
			returnCode = GetReturnCode();
			if (netErrCode != 0)
			{
				GuidelineSafeDataStoreUpload(8);
			}
			arg.callback(ret, netErrCode, returnCode);
		}
	}

	//--------------------------------------------------------------------------
	// Change Meta Data
	public void ChangeMeta(CHANGEMETA_ARG arg)
	{
		bool ret = false;
		uint netErrCode = 0;
		int returnCode = 0;

		if (arg.callback == null)
		{
			WUNC_LOG("WUNC::ChangeMeta: Error! no callback");
			return;
		}

		if (!WiiUNexPlugin.IsInitializedNex())
		{
			ret = NexInit();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}
		if (!WiiUNexPlugin.IsNGSLogined())
		{
			ret = Login();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}

		ret = WiiUNexPlugin.DataStore_ChangeMeta(ref arg.param, ref netErrCode, ref returnCode);

		if (!ret)
		{
			if(netErrCode != 0)
			{
				GuidelineSafeDataStoreUpload(5);
			}
		}
		else
		{
			GuidelineSafeDataStoreUpload(5);
		}

		arg.callback(ret, netErrCode, returnCode);
	}

	//--------------------------------------------------------------------------
	// ChangeMeta(asynchronous)
	public void ChangeMetaAsync(CHANGEMETA_ARG arg)
	{
		bool ret = false;
		uint netErrCode = 0;
		int returnCode = 0;

		if (arg.callback == null)
		{
			WUNC_LOG("WUNC::ChangeMetaAsync: Error! no callback");
			return;
		}

		if (!WiiUNexPlugin.IsInitializedNex())
		{
			ret = NexInit();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}
		if (!WiiUNexPlugin.IsNGSLogined())
		{
			var loginArg = default(LOGIN_ARG);
			loginArg.async_num = 309;
			loginArg.callback = DataStoreUploadLoginCB;
			if (LoginAsync(ref loginArg))
			{
				arg.asyncId = loginArg.async_id;
				m_ChangeMetaAsyncArgList.Add(arg);
				WUNC_LOG("WUNC:: m_ChangeMetaAsyncArgList Add Count:" + m_ChangeMetaAsyncArgList.Count);
				return;
			}
			netErrCode = m_NetErrCode;
			returnCode = m_ReturnCode;
			arg.callback(ret, netErrCode, returnCode);
			return;
		}

		ret = WiiUNexPlugin.DataStore_ChangeMetaAsync(ref arg.param, ref arg.asyncId);

		if (ret)
		{
			GuidelineSafeDataStoreUpload(5);
			m_ChangeMetaAsyncArgList.Add(arg);
			WUNC_LOG("WUNC:: m_ChangeMetaAsyncArgList Add Count:" + m_ChangeMetaAsyncArgList.Count);
		}
		else
		{
			netErrCode = GetNetErrCode();
			returnCode = GetReturnCode();
			if (netErrCode != 0)
			{
				GuidelineSafeDataStoreUpload(5);
			}
			arg.callback(ret, netErrCode, returnCode);
		}
	}

	//--------------------------------------------------------------------------
	// Perpetuate
	public void Perpetuate(PERPETUATE_ARG arg)
	{
		bool ret = false;
		uint netErrCode = 0;
		int returnCode = 0;

		if (arg.callback == null)
		{
			WUNC_LOG("WUNC::Perpetuate: Error! no callback");
			return;
		}

		if (!WiiUNexPlugin.IsInitializedNex())
		{
			ret = NexInit();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}
		if (!WiiUNexPlugin.IsNGSLogined())
		{
			ret = Login();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}

		ret = WiiUNexPlugin.DataStore_PerpetuateObject(arg.slotId, arg.dataId, ref netErrCode, ref returnCode, arg.deleteFlag);

		if (!ret)
		{
			if(netErrCode != 0)
			{
				GuidelineSafeDataStoreUpload(11);
			}
		}
		else
		{
			GuidelineSafeDataStoreUpload(11);
		}

		arg.callback(ret, netErrCode, returnCode);
	}

	//--------------------------------------------------------------------------
	// PerpetuateAsync
	public void PerpetuateAsync(PERPETUATE_ARG arg)
	{
		bool ret = false;
		uint netErrCode = 0;
		int returnCode = 0;

		if (arg.callback == null)
		{
			WUNC_LOG("WUNC::PerpetuateAsync: Error! no callback");
			return;
		}

		if (!WiiUNexPlugin.IsInitializedNex())
		{
			ret = NexInit();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}
		if (!WiiUNexPlugin.IsNGSLogined())
		{
			var loginArg = default(LOGIN_ARG);
			loginArg.async_num = 314;
			loginArg.callback = DataStoreUploadLoginCB;
			if (LoginAsync(ref loginArg))
			{
				arg.asyncId = loginArg.async_id;
				m_PerpetuateAsyncArgList.Add(arg);
				WUNC_LOG("WUNC:: m_PerpetuateAsyncArgList Add Count:" + m_PerpetuateAsyncArgList.Count);
				return;
			}
			netErrCode = m_NetErrCode;
			returnCode = m_ReturnCode;
			arg.callback(ret, netErrCode, returnCode);
			return;
		}

		ret = WiiUNexPlugin.DataStore_PerpetuateObjectAsync(arg.slotId, arg.dataId, arg.deleteFlag, ref arg.asyncId);

		if (ret)
		{
			GuidelineSafeDataStoreUpload(11);
			m_PerpetuateAsyncArgList.Add(arg);
			WUNC_LOG("WUNC:: m_PerpetuateAsyncArgList Add Count:" + m_PerpetuateAsyncArgList.Count);
		}
		else
		{
			netErrCode = GetNetErrCode();
			returnCode = GetReturnCode();
			if (netErrCode != 0)
			{
				GuidelineSafeDataStoreUpload(11);
			}
			arg.callback(ret, netErrCode, returnCode);
		}
	}

	//--------------------------------------------------------------------------
	// Unperpetuate
	public void Unperpetuate(UNPERPETUATE_ARG arg)
	{
		bool ret = false;
		uint netErrCode = 0;
		int returnCode = 0;

		if (arg.callback == null)
		{
			WUNC_LOG("WUNC::Unperpetuate: Error! no callback");
			return;
		}

		if (!WiiUNexPlugin.IsInitializedNex())
		{
			ret = NexInit();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}
		if (!WiiUNexPlugin.IsNGSLogined())
		{
			ret = Login();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}

		ret = WiiUNexPlugin.DataStore_UnperpetuateObject(arg.slotId, ref netErrCode, ref returnCode, arg.deleteFlag);

		if (!ret)
		{
			if (netErrCode != 0)
			{
				GuidelineSafeDataStoreUpload(12);
			}
		}
		else
		{
			GuidelineSafeDataStoreUpload(12);
		}

		arg.callback(ret, netErrCode, returnCode);
	}

	//--------------------------------------------------------------------------
	// UnperpetuateAsync
	public void UnperpetuateAsync(UNPERPETUATE_ARG arg)
	{
		bool ret = false;
		uint netErrCode = 0;
		int returnCode = 0;

		if (arg.callback == null)
		{
			WUNC_LOG("WUNC::UnperpetuateAsync: Error! no callback");
			return;
		}

		if (!WiiUNexPlugin.IsInitializedNex())
		{
			ret = NexInit();
			if (!ret)
			{
				netErrCode = GetNetErrCode();
				returnCode = GetReturnCode();
				arg.callback(ret, netErrCode, returnCode);
				return;
			}
		}
		if (!WiiUNexPlugin.IsNGSLogined())
		{
			var loginArg = default(LOGIN_ARG);
			loginArg.async_num = 315;
			loginArg.callback = DataStoreUploadLoginCB;
			if (LoginAsync(ref loginArg))
			{
				arg.asyncId = loginArg.async_id;
				m_UnperpetuateAsyncArgList.Add(arg);
				WUNC_LOG("WUNC:: m_UnperpetuateAsyncArgList Add Count:" + m_UnperpetuateAsyncArgList.Count);
				return;
			}
			netErrCode = m_NetErrCode;
			returnCode = m_ReturnCode;
			arg.callback(ret, netErrCode, returnCode);
			return;
		}

		ret = WiiUNexPlugin.DataStore_UnperpetuateObjectAsync(arg.slotId, arg.deleteFlag, ref arg.asyncId);

		if (ret)
		{
			GuidelineSafeDataStoreUpload(12);
			m_UnperpetuateAsyncArgList.Add(arg);
			WUNC_LOG("WUNC:: m_UnperpetuateAsyncArgList Add Count:" + m_UnperpetuateAsyncArgList.Count);
		}
		else
		{
			netErrCode = GetNetErrCode();
			returnCode = GetReturnCode();
			if (netErrCode != 0)
			{
				GuidelineSafeDataStoreUpload(12);
			}
			arg.callback(ret, netErrCode, returnCode);
		}
	}

	//--------------------------------------------------------------------------
	void DataStoreUploadLoginCB(bool ret, int asyncNum, uint principalId, uint netErrCode, int returnCode, uint asyncId)
	{
		m_NetErrCode = netErrCode;
		m_ReturnCode = returnCode;

		WUNC_LOG("WUNC:: WUNC_DataStore_Upload:: Login Async End");
		WUNC_LOG("WUNC:: ret             :" + ret);
		WUNC_LOG("WUNC:: Async Num       :" + asyncNum);
		WUNC_LOG("WUNC:: PID             : " + principalId);
		WUNC_LOG("WUNC:: NetworkErrorCode:" + netErrCode);
		WUNC_LOG("WUNC:: ReturnCode      :" + string.Format("0x{0:x}", returnCode));
		WUNC_LOG("WUNC:: Async ID        :" + asyncId);

		switch (asyncNum)
		{
			case 300://DataStore_PostMetaAsync
				WUNC_LOG("WUNC:: For PostMeta:" + m_PostAsyncArgList.Count);
				for (var i = m_PostAsyncArgList.Count - 1; i >= 0; --i)
				{
					if (m_PostAsyncArgList[i].asyncId == asyncId)
					{
						if (ret)
						{
							PostMetaAsync(m_PostAsyncArgList[i]);
						}
						else
						{
							if (m_PostAsyncArgList[i].callback != null)
							{
								m_PostAsyncArgList[i].callback(ret, 0, netErrCode, returnCode);
							}
						}
						m_PostAsyncArgList.Remove(m_PostAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_PostAsyncArgList Remove Count:" + m_PostAsyncArgList.Count);
					}
				}
				break;
			case 301://DataStore_PostObjectAsync
				WUNC_LOG("WUNC:: For PostData:" + m_PostAsyncArgList.Count);
				for (var i = m_PostAsyncArgList.Count - 1; i >= 0; --i)
				{
					if (m_PostAsyncArgList[i].asyncId == asyncId)
					{
						if (ret)
						{
							PostDataAsync(m_PostAsyncArgList[i]);
						}
						else
						{
							if (m_PostAsyncArgList[i].callback != null)
							{
								m_PostAsyncArgList[i].callback(ret, 0, netErrCode, returnCode);
							}
						}
						m_PostAsyncArgList.Remove(m_PostAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_PostAsyncArgList Remove Count:" + m_PostAsyncArgList.Count);
					}
				}
				break;
			case 302://DataStore_CompleteSuspendedPostObjectAsync
				WUNC_LOG("WUNC:: For CompleteSuspendedPostObject:" + m_CompAsyncArgList.Count);
				for (var i = m_CompAsyncArgList.Count - 1; i >= 0; --i)
				{
					if (m_CompAsyncArgList[i].asyncId == asyncId)
					{
						if (ret)
						{
							CompDataAsync(m_CompAsyncArgList[i]);
						}
						else
						{
							if (m_CompAsyncArgList[i].callback != null)
							{
								m_CompAsyncArgList[i].callback(ret, netErrCode, returnCode);
							}
						}
						m_CompAsyncArgList.Remove(m_CompAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_CompAsyncArgList Remove Count:" + m_CompAsyncArgList.Count);
					}
				}
				break;
			case 305://DataStore_UpdateObjectAsync
				WUNC_LOG("WUNC:: For UpdateData:" + m_UpdateAsyncArgList.Count);
				for (var i = m_UpdateAsyncArgList.Count - 1; i >= 0; --i)
				{
					if (m_UpdateAsyncArgList[i].asyncId == asyncId)
					{
						if (ret)
						{
							UpdateDataAsync(m_UpdateAsyncArgList[i]);
						}
						else
						{
							if (m_UpdateAsyncArgList[i].callback != null)
							{
								m_UpdateAsyncArgList[i].callback(ret, netErrCode, returnCode);
							}
						}
						m_UpdateAsyncArgList.Remove(m_UpdateAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_UpdateAsyncArgList Remove Count:" + m_UpdateAsyncArgList.Count);
					}
				}
				break;
			case 309:
				WUNC_LOG("WUNC:: For ChangeMeta:" + m_ChangeMetaAsyncArgList.Count);
				for (var i = m_ChangeMetaAsyncArgList.Count - 1; i >= 0; --i)
				{
					if (m_ChangeMetaAsyncArgList[i].asyncId == asyncId)
					{
						if (ret)
						{
							ChangeMetaAsync(m_ChangeMetaAsyncArgList[i]);
						}
						else
						{
							if (m_ChangeMetaAsyncArgList[i].callback != null)
							{
								m_ChangeMetaAsyncArgList[i].callback(ret, netErrCode, returnCode);
							}
						}
						m_ChangeMetaAsyncArgList.Remove(m_ChangeMetaAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_ChangeMetaAsyncArgList Remove Count:" + m_ChangeMetaAsyncArgList.Count);
					}
				}
				break;
			case 314:
				WUNC_LOG("WUNC:: For Perpetuate:" + m_PerpetuateAsyncArgList.Count);
				for (var i = m_PerpetuateAsyncArgList.Count - 1; i >= 0; --i)
				{
					if (m_PerpetuateAsyncArgList[i].asyncId == asyncId)
					{
						if (ret)
						{
							PerpetuateAsync(m_PerpetuateAsyncArgList[i]);
						}
						else
						{
							if (m_PerpetuateAsyncArgList[i].callback != null)
							{
								m_PerpetuateAsyncArgList[i].callback(ret, netErrCode, returnCode);
							}
						}
						m_PerpetuateAsyncArgList.Remove(m_PerpetuateAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_PerpetuateAsyncArgList Remove Count:" + m_PerpetuateAsyncArgList.Count);
					}
				}
				break;
			case 315:
				WUNC_LOG("WUNC:: For Unperpetuate:" + m_UnperpetuateAsyncArgList.Count);
				for (var i = m_UnperpetuateAsyncArgList.Count - 1; i >= 0; --i)
				{
					if (m_UnperpetuateAsyncArgList[i].asyncId == asyncId)
					{
						if (ret)
						{
							UnperpetuateAsync(m_UnperpetuateAsyncArgList[i]);
						}
						else
						{
							if (m_UnperpetuateAsyncArgList[i].callback != null)
							{
								m_UnperpetuateAsyncArgList[i].callback(ret, netErrCode, returnCode);
							}
						}
						m_UnperpetuateAsyncArgList.Remove(m_UnperpetuateAsyncArgList[i]);
						WUNC_LOG("WUNC:: m_UnperpetuateAsyncArgList Remove Count:" + m_UnperpetuateAsyncArgList.Count);
					}
				}
				break;
		}
	}

	//--------------------------------------------------------------------------
	// Set post parameters
	public void GetPostParam(ref WiiUNexPlugin.WUNP_DATASTOREPOSTPARAM pPostParam)
	{
		pPostParam.name = m_PostName;
		pPostParam.dataType = (ushort)m_PostType;

		pPostParam.period = (ushort)m_PostPeriod;

		pPostParam.accessPermission = default(WiiUNexPlugin.WUNP_DATASTOREPERMISSION);
		pPostParam.accessPermission.permission = (uint)m_PostAccessPermission;
		if (pPostParam.accessPermission.permission == (uint)PERMISSION.SPECIFIED ||
			pPostParam.accessPermission.permission == (uint)PERMISSION.SPECIFIED_FRIEND)
		{
			pPostParam.accessPermission.recipientIdCount = (uint)m_PostAccessPermissionTextList.Count;
		}
		else
		{
			pPostParam.accessPermission.recipientIdCount = 0;
		}
		if (m_PostAccessPermissionTextList.Count > 0)
		{
			pPostParam.accessPermission.recipientIds = new UInt32[m_PostAccessPermissionTextList.Count];
			for (var i = 0; i < m_PostAccessPermissionTextList.Count; ++i)
			{
				uint param = 0;
				if (!UInt32.TryParse(m_PostAccessPermissionTextList[i], out param)) { param = 0; }
				pPostParam.accessPermission.recipientIds[i] = param;
			}
		}

		pPostParam.updatePermission = default(WiiUNexPlugin.WUNP_DATASTOREPERMISSION);
		pPostParam.updatePermission.permission = (uint)m_PostUpdatePermission;
		if (pPostParam.updatePermission.permission == (uint)PERMISSION.SPECIFIED ||
			pPostParam.updatePermission.permission == (uint)PERMISSION.SPECIFIED_FRIEND)
		{
			pPostParam.updatePermission.recipientIdCount = (uint)m_PostUpdatePermissionTextList.Count;
		}
		else
		{
			pPostParam.updatePermission.recipientIdCount = 0;
		}
		if (m_PostUpdatePermissionTextList.Count > 0)
		{
			pPostParam.updatePermission.recipientIds = new UInt32[m_PostUpdatePermissionTextList.Count];
			for (var i = 0; i < m_PostUpdatePermissionTextList.Count; ++i)
			{
				uint param = 0;
				if (!UInt32.TryParse(m_PostUpdatePermissionTextList[i], out param)) { param = 0; }
				pPostParam.updatePermission.recipientIds[i] = param;
			}
		}

		uint flags = 0;
		if ((m_PostDataFlag & DATA_FLAG.NEED_REVIEW) == DATA_FLAG.NEED_REVIEW)
		{
			flags |= 0x01;
		}
		if ((m_PostDataFlag & DATA_FLAG.PERIOD_FROM_LAST_REFERRED) == DATA_FLAG.PERIOD_FROM_LAST_REFERRED)
		{
			flags |= 0x02;
		}
		if ((m_PostDataFlag & DATA_FLAG.USE_NOTIFICATION_ON_POST) == DATA_FLAG.USE_NOTIFICATION_ON_POST)
		{
			flags |= 0x08;
		}
		if ((m_PostDataFlag & DATA_FLAG.NEED_COMPLETION) == DATA_FLAG.NEED_COMPLETION)
		{
			flags |= 0x40;
		}
		pPostParam.dataFlag = flags;

		pPostParam.tagsCount = (uint)m_TagTextList.Count;
		if (m_TagTextList.Count > 0)
		{
			pPostParam.tags = new string[m_TagTextList.Count];
			for (var i = 0; i < m_TagTextList.Count; ++i)
			{
				if (m_TagTextList[i].Length > 24)
				{
					m_TagTextList[i] = m_TagTextList[i].Remove(24);
				}
				pPostParam.tags[i] = m_TagTextList[i];
			}
		}

		pPostParam.ratingInitCount = (uint)m_RateCount;

		if (pPostParam.ratingInitCount > 0)
		{
			pPostParam.ratingInit = new WiiUNexPlugin.WUNP_DATASTORERATINGINIT[pPostParam.ratingInitCount];

			for (var i = 0; i < pPostParam.ratingInitCount; ++i)
			{
				pPostParam.ratingInit[i].key = (sbyte)m_RateKey[i];
				if (!Int64.TryParse(m_RateInitialValue[i], out pPostParam.ratingInit[i].initialValue)) { pPostParam.ratingInit[i].initialValue = 0; }
				pPostParam.ratingInit[i].min = m_RateMin[i];
				pPostParam.ratingInit[i].max = m_RateMax[i];
				pPostParam.ratingInit[i].flag = 0;
				if ((m_RateFlagList[i] & RATING_FLAG.MODIFIABLE) == RATING_FLAG.MODIFIABLE)
				{
					pPostParam.ratingInit[i].flag |= 0x04;
				}
				if ((m_RateFlagList[i] & RATING_FLAG.ROUND_MINUS) == RATING_FLAG.ROUND_MINUS)
				{
					pPostParam.ratingInit[i].flag |= 0x08;
				}
				if ((m_RateFlagList[i] & RATING_FLAG.DISABLE_SELF_RATING) == RATING_FLAG.DISABLE_SELF_RATING)
				{
					pPostParam.ratingInit[i].flag |= 0x10;
				}
			}
		}

		pPostParam.metaCount = 0;

		pPostParam.persistence = default(WiiUNexPlugin.WUNP_DATASTOREPERSISTENCE);
		pPostParam.persistence.slotId = 65535;
		if (m_PersistEnable)
		{
			pPostParam.persistence.slotId = (ushort)m_PersistSlotId;
		}

		pPostParam.persistence.deleteLastObj = m_PersistDeletelastobj;
	}

	//--------------------------------------------------------------------------
	// Initial settings for data update
	public void InitUpdateParam(ref WiiUNexPlugin.WUNP_DATASTOREUPDATEPARAM pUpdateParam)
	{
		pUpdateParam.dataId = 0;
		pUpdateParam.updatePassword = 0;
		pUpdateParam.size = 0;
	}

	//--------------------------------------------------------------------------
	// Set change meta parameters
	public void GetChangeMetaParam(ref WiiUNexPlugin.WUNP_DATASTORECHANGEMETAPARAM pChangeMetaParam)
	{
		pChangeMetaParam.dataId = 0;

		uint metaFlag = 0;
		if ((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.NAME) == MODIFICATION_FLAG.NAME)
		{
			metaFlag |= 0x001;
		}
		if ((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.ACCESS_PERMISSION) == MODIFICATION_FLAG.ACCESS_PERMISSION)
		{
			metaFlag |= 0x002;
		}
		if ((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.UPDATE_PERMISSION) == MODIFICATION_FLAG.UPDATE_PERMISSION)
		{
			metaFlag |= 0x004;
		}
		if ((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.PERIOD) == MODIFICATION_FLAG.PERIOD)
		{
			metaFlag |= 0x008;
		}
		if ((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.METABINARY) == MODIFICATION_FLAG.METABINARY)
		{
			metaFlag |= 0x010;
		}
		if ((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.TAGS) == MODIFICATION_FLAG.TAGS)
		{
			metaFlag |= 0x020;
		}
		if ((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.UPDATED_TIME) == MODIFICATION_FLAG.UPDATED_TIME)
		{
			metaFlag |= 0x040;
		}
		if ((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.DATA_TYPE) == MODIFICATION_FLAG.DATA_TYPE)
		{
			metaFlag |= 0x080;
		}
		if ((m_ChangeMetaModificationFlag & MODIFICATION_FLAG.STATUS) == MODIFICATION_FLAG.STATUS)
		{
			metaFlag |= 0x200;
		}

		pChangeMetaParam.modificationFlag = metaFlag;

		pChangeMetaParam.name = m_PostName;
		pChangeMetaParam.dataType = (ushort)m_PostType;

		pChangeMetaParam.period = (ushort)m_PostPeriod;

		pChangeMetaParam.accessPermission = default(WiiUNexPlugin.WUNP_DATASTOREPERMISSION);
		pChangeMetaParam.accessPermission.permission = (uint)m_PostAccessPermission;

		pChangeMetaParam.accessPermission.recipientIdCount = (uint)m_PostAccessPermissionTextList.Count;
		if (m_PostAccessPermissionTextList.Count > 0)
		{
			pChangeMetaParam.accessPermission.recipientIds = new UInt32[m_PostAccessPermissionTextList.Count];
			for (var i = 0; i < m_PostAccessPermissionTextList.Count; ++i)
			{
				uint param = 0;
				if (!UInt32.TryParse(m_PostAccessPermissionTextList[i], out param)) { param = 0; }
				pChangeMetaParam.accessPermission.recipientIds[i] = param;
			}
		}

		pChangeMetaParam.updatePermission = default(WiiUNexPlugin.WUNP_DATASTOREPERMISSION);
		pChangeMetaParam.updatePermission.permission = (uint)m_PostUpdatePermission;

		pChangeMetaParam.updatePermission.recipientIdCount = (uint)m_PostUpdatePermissionTextList.Count;
		if (m_PostUpdatePermissionTextList.Count > 0)
		{
			pChangeMetaParam.updatePermission.recipientIds = new UInt32[m_PostUpdatePermissionTextList.Count];
			for (var i = 0; i < m_PostUpdatePermissionTextList.Count; ++i)
			{
				uint param = 0;
				if (!UInt32.TryParse(m_PostUpdatePermissionTextList[i], out param)) { param = 0; }
				pChangeMetaParam.updatePermission.recipientIds[i] = param;
			}
		}

		pChangeMetaParam.tagsCount = (uint)m_TagTextList.Count;

		if (m_TagTextList.Count > 0)
		{
			pChangeMetaParam.tags = new string[m_TagTextList.Count];
			for (var i = 0; i < m_TagTextList.Count; ++i)
			{
				if (m_TagTextList[i].Length > 24)
				{
					m_TagTextList[i] = m_TagTextList[i].Remove(24);
				}
				pChangeMetaParam.tags[i] = m_TagTextList[i];
			}
		}

		pChangeMetaParam.metaCount = 0;
		pChangeMetaParam.dataStatus = (uint)m_ChangeMetaDataStatus;

		pChangeMetaParam.updatePassword = 0;

		pChangeMetaParam.referredCount = 0;


		pChangeMetaParam.compareParam = default(WiiUNexPlugin.WUNP_DATASTORECHANGEMETACOMPAREPARAM);
		pChangeMetaParam.compareParam.comparisionFlag = 0;
		pChangeMetaParam.compareParam.name = "";
		pChangeMetaParam.compareParam.accessPermission = default(WiiUNexPlugin.WUNP_DATASTOREPERMISSION);
		pChangeMetaParam.compareParam.accessPermission.permission = 0;

		pChangeMetaParam.compareParam.accessPermission.recipientIdCount = 0;

		pChangeMetaParam.compareParam.updatePermission = default(WiiUNexPlugin.WUNP_DATASTOREPERMISSION);
		pChangeMetaParam.compareParam.updatePermission.permission = 0;

		pChangeMetaParam.compareParam.updatePermission.recipientIdCount = 0;

		pChangeMetaParam.compareParam.period = 90;
		pChangeMetaParam.compareParam.dataType = 0;

		pChangeMetaParam.compareParam.tagsCount = 0;

		pChangeMetaParam.compareParam.metaCount = 0;
		pChangeMetaParam.compareParam.dataStatus = 0;
		pChangeMetaParam.compareParam.referredCount = 0;

		if (m_ChangeMetaCompareEnable)
		{
			uint cmpFlag = 0;
			if ((m_ChangeMetaComparisionFlag & COMPARISON_FLAG.NAME) == COMPARISON_FLAG.NAME)
			{
				cmpFlag |= 0x001;
			}
			if ((m_ChangeMetaComparisionFlag & COMPARISON_FLAG.ACCESS_PERMISSION) == COMPARISON_FLAG.ACCESS_PERMISSION)
			{
				cmpFlag |= 0x002;
			}
			if ((m_ChangeMetaComparisionFlag & COMPARISON_FLAG.UPDATE_PERMISSION) == COMPARISON_FLAG.UPDATE_PERMISSION)
			{
				cmpFlag |= 0x004;
			}
			if ((m_ChangeMetaComparisionFlag & COMPARISON_FLAG.PERIOD) == COMPARISON_FLAG.PERIOD)
			{
				cmpFlag |= 0x008;
			}
			if ((m_ChangeMetaComparisionFlag & COMPARISON_FLAG.METABINARY) == COMPARISON_FLAG.METABINARY)
			{
				cmpFlag |= 0x010;
			}
			if ((m_ChangeMetaComparisionFlag & COMPARISON_FLAG.TAGS) == COMPARISON_FLAG.TAGS)
			{
				cmpFlag |= 0x020;
			}
			if ((m_ChangeMetaComparisionFlag & COMPARISON_FLAG.DATA_TYPE) == COMPARISON_FLAG.DATA_TYPE)
			{
				cmpFlag |= 0x040;
			}
			if ((m_ChangeMetaComparisionFlag & COMPARISON_FLAG.STATUS) == COMPARISON_FLAG.STATUS)
			{
				cmpFlag |= 0x100;
			}

			pChangeMetaParam.compareParam.comparisionFlag = cmpFlag;

			if ((pChangeMetaParam.compareParam.comparisionFlag & 0x001) == 0x001)
			{
				pChangeMetaParam.compareParam.name = m_ChangeMetaCompareName;
			}
			else
			{
				pChangeMetaParam.compareParam.name = "";
			}

			pChangeMetaParam.compareParam.accessPermission = default(WiiUNexPlugin.WUNP_DATASTOREPERMISSION);
			if ((pChangeMetaParam.compareParam.comparisionFlag & 0x002) == 0x002)
			{
				pChangeMetaParam.compareParam.accessPermission.permission = (uint)m_ChangeMetaCompareAccessPermission;
				if (pChangeMetaParam.compareParam.accessPermission.permission == (uint)PERMISSION.SPECIFIED ||
					pChangeMetaParam.compareParam.accessPermission.permission == (uint)PERMISSION.SPECIFIED_FRIEND)
				{
					pChangeMetaParam.compareParam.accessPermission.recipientIdCount = (uint)m_ChangeMetaCompareAccessPermissionTextList.Count;
				}
				else
				{
					pChangeMetaParam.compareParam.accessPermission.recipientIdCount = 0;
				}

				if (m_ChangeMetaCompareAccessPermissionTextList.Count > 0)
				{
					pChangeMetaParam.compareParam.accessPermission.recipientIds = new UInt32[m_ChangeMetaCompareAccessPermissionTextList.Count];
					for (var i = 0; i < m_ChangeMetaCompareAccessPermissionTextList.Count; ++i)
					{
						uint param = 0;
						if (!UInt32.TryParse(m_ChangeMetaCompareAccessPermissionTextList[i], out param)) { param = 0; }
						pChangeMetaParam.compareParam.accessPermission.recipientIds[i] = param;
					}
				}
			}
			else
			{
				pChangeMetaParam.compareParam.accessPermission.permission = 0;
				pChangeMetaParam.compareParam.accessPermission.recipientIdCount = 0;
			}

			pChangeMetaParam.compareParam.updatePermission = default(WiiUNexPlugin.WUNP_DATASTOREPERMISSION);
			if ((pChangeMetaParam.compareParam.comparisionFlag & 0x004) == 0x004)
			{
				pChangeMetaParam.compareParam.updatePermission.permission = (uint)m_ChangeMetaCompareUpdatePermission;

				if (pChangeMetaParam.compareParam.updatePermission.permission == (uint)PERMISSION.SPECIFIED ||
					pChangeMetaParam.compareParam.updatePermission.permission == (uint)PERMISSION.SPECIFIED_FRIEND)
				{
					pChangeMetaParam.compareParam.updatePermission.recipientIdCount = (uint)m_ChangeMetaCompareUpdatePermissionTextList.Count;
				}
				else
				{
					pChangeMetaParam.compareParam.updatePermission.recipientIdCount = 0;
				}

				if (m_ChangeMetaCompareUpdatePermissionTextList.Count > 0)
				{
					pChangeMetaParam.compareParam.updatePermission.recipientIds = new UInt32[m_ChangeMetaCompareUpdatePermissionTextList.Count];
					for (var i = 0; i < m_ChangeMetaCompareUpdatePermissionTextList.Count; ++i)
					{
						uint param = 0;
						if (!UInt32.TryParse(m_ChangeMetaCompareUpdatePermissionTextList[i], out param)) { param = 0; }
						pChangeMetaParam.compareParam.updatePermission.recipientIds[i] = param;
					}
				}
			}
			else
			{
				pChangeMetaParam.compareParam.updatePermission.permission = 0;

				pChangeMetaParam.compareParam.updatePermission.recipientIdCount = 0;
			}

			if ((pChangeMetaParam.compareParam.comparisionFlag & 0x008) == 0x008)
			{
				pChangeMetaParam.compareParam.period = (ushort)m_ChangeMetaComparePeriod;
			}
			else
			{
				pChangeMetaParam.compareParam.period = (ushort)m_ChangeMetaComparePeriod;
			}

			pChangeMetaParam.compareParam.metaCount = 0;

			if ((pChangeMetaParam.compareParam.comparisionFlag & 0x020) == 0x020)
			{
				pChangeMetaParam.compareParam.tagsCount = (uint)m_ChangeMetaCompareTagTextList.Count;
			}
			else
			{
				pChangeMetaParam.compareParam.tagsCount = 0;
			}

			if (m_ChangeMetaCompareTagTextList.Count > 0)
			{
				pChangeMetaParam.compareParam.tags = new string[m_ChangeMetaCompareTagTextList.Count];
				for (var i = 0; i < m_ChangeMetaCompareTagTextList.Count; ++i)
				{
					if (m_ChangeMetaCompareTagTextList[i].Length > 24)
					{
						m_ChangeMetaCompareTagTextList[i] = m_ChangeMetaCompareTagTextList[i].Remove(24);
					}
					pChangeMetaParam.compareParam.tags[i] = m_ChangeMetaCompareTagTextList[i];
				}
			}

			if ((pChangeMetaParam.compareParam.comparisionFlag & 0x040) == 0x040)
			{
				pChangeMetaParam.compareParam.dataType = (ushort)m_ChangeMetaCompareDataType;
			}
			else
			{
				pChangeMetaParam.compareParam.dataType = 0;
			}

			if ((pChangeMetaParam.compareParam.comparisionFlag & 0x100) == 0x100)
			{
				pChangeMetaParam.compareParam.dataStatus = (uint)m_ChangeMetaCompareDataStatus;
			}
			else
			{
				pChangeMetaParam.compareParam.dataStatus = 0;
			}
		}
	}


	//--------------------------------------------------------------------------
/*
	Guideline 4.3.17

	Application must not exceed 10 times in one minute related to the following processing
	  GetRatings
	  InitializeRatings
	  DeleteObject
	  GetMetas
	  ChangeMeta
	  GetObject
	  PostObject
	  UpdateObject
	  Rate
	  UpdateExpireNotificationParam
	  Perpetuate
	  Unperpetuate
	  GetPersistenceInfo

	Application must not exceed 5 times in one minute related to the following processing
	  FindObject
*/
	private bool GuidelineSafeDataStoreUpload(int type)
	{
		var exceeded = false;

		GUIDELINE_ACCESS_FREQUENCY item = new GUIDELINE_ACCESS_FREQUENCY();
		item.type = type;
		item.time = Time.realtimeSinceStartup;

		s_SafeGuidelineDataStoreList.Insert(0, item);

		for (int i = 0; i < s_SafeGuidelineDataStoreList.Count; i++)
		{
			if (s_SafeGuidelineDataStoreList[0].time - s_SafeGuidelineDataStoreList[i].time > 60.0f)
			{
				s_SafeGuidelineDataStoreList.RemoveRange(i, s_SafeGuidelineDataStoreList.Count - i);
				break;
			}
		}

		var count = 0;

		for (int i = 0; i < s_SafeGuidelineDataStoreList.Count; ++i)
		{
			if(s_SafeGuidelineDataStoreList[i].type == type)
			{
				count++;
			}
		}

		switch(type)
		{
			case 14:
				if (count > 5)
				{
					exceeded = true;
					WUNC_LOG("Object search frequency exceeds 5 times in a one-minute span.");
				}
				break;
			case 1:
				if (count > 10)
				{
					exceeded = true;
					WUNC_LOG("Rating retrieval frequency exceeds 10 times in a one-minute span.");
				}
				break;
			case 2:
				if (count > 10)
				{
					exceeded = true;
					WUNC_LOG("Rating initialization frequency exceeds 10 times in a one-minute span.");
				}
				break;
			case 3:
				if (count > 10)
				{
					exceeded = true;
					WUNC_LOG("Data deletion frequency exceeds 10 times in a one-minute span.");
				}
				break;
			case 4:
				if (count > 10)
				{
					exceeded = true;
					WUNC_LOG("Metadata retrieval frequency exceeds 10 times in a one-minute span.");
				}
				break;
			case 5:
				if (count > 10)
				{
					exceeded = true;
					WUNC_LOG("Metadata modification frequency exceeds 10 times in a one-minute span.");
				}
				break;
			case 6:
				if (count > 10)
				{
					exceeded = true;
					WUNC_LOG("Data retrieval frequency exceeds 10 times in a one-minute span.");
				}
				break;
			case 7:
				if (count > 10)
				{
					exceeded = true;
					WUNC_LOG("Data posting frequency exceeds 10 times in a one-minute span.");
				}
				break;
			case 8:
				if (count > 10)
				{
					exceeded = true;
					WUNC_LOG("Data update frequency exceeds 10 times in a one-minute span.");
				}
				break;
			case 9:
				if (count > 10)
				{
					exceeded = true;
					WUNC_LOG("Rating frequency exceeds 10 times in a one-minute span.");
				}
				break;
			case 10:
				if (count > 10)
				{
					exceeded = true;
					WUNC_LOG("Expiration update frequency exceeds 10 times in a one-minute span.");
				}
				break;
			case 11:
				if (count > 10)
				{
					exceeded = true;
					WUNC_LOG("Data perpetuation frequency exceeds 10 times in a one-minute span.");
				}
				break;
			case 12:
				if (count > 10)
				{
					exceeded = true;
					WUNC_LOG("Data unperpetuation frequency exceeds 10 times in a one-minute span.");
				}
				break;
			case 13:
				if (count > 10)
				{
					exceeded = true;
					WUNC_LOG("Persistence information retrieval frequency exceeds 10 times in a one-minute span.");
				}
				break;
			default:
				if (count > 10)
				{
					exceeded = true;
				}
				break;
		}

		return exceeded;
	}

#endregion
}
#endif
