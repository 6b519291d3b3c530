/*
 * Declares data shapes for ranking results, scores, statistics, unique-ID lists and network
 * stations. Three come in pairs: a public form holding managed arrays or strings, and an _INT form
 * holding IntPtr addresses in those places.
 */
using System;
using UnityEngine;

public partial class WiiUNexPlugin : MonoBehaviour
{
    private struct WUNP_RANKINGRESULT_INT
    {
        public uint totalCount;
        public IntPtr pRankData;
        public uint rankDataCount;
        public IntPtr pSinceTime;
    }

    public struct WUNP_RANKINGSCORE
    {
        public uint category;
        public uint score;
        public byte orderBy;
        public byte updateMode;
        public byte group0;
        public byte group1;
        /// <summary>
        /// With default sequential layout, category and score fill bytes 0–7 and the four byte
        /// fields fill 8–11, so pad0 takes 12–15 and param starts on an 8-byte boundary at 16.
        /// </summary>
        public uint pad0;
        public ulong param;
    }

    public struct WUNP_RANKINGSTATS
    {
        public double total;
        public double sum;
        public double min;
        public double max;
        public double avr;
    }

    public struct WUNP_RANKINGUIDLIST
    {
        public uint count;
        public uint pad0;
        public ulong[] nexUniqueId;
    }

    private struct WUNP_RANKINGUIDLIST_INT
    {
        public uint count;
        public uint pad0;
        /// <summary>
        /// Replaces the ulong[] of the public form, and after count and pad0 it starts at offset 8.
        /// </summary>
        public IntPtr pNexUniqueId;
    }

    public struct WUNP_STATION
    {
        public uint count;
        public uint max;
        public WUNP_STATIONINFO[] pInfo;
    }

    public struct WUNP_STATIONINFO
    {
        public bool isLocal;
        public uint stationId;
        public string playerName;
        public byte playerNameLen;
        public byte langCode;
        public short pad0;
        public uint principalId;
        public uint state;
    }

    public struct WUNP_STATIONINFO_INT
    {
        public bool isLocal;
        public uint stationId;
        /// <summary>
        /// Holds an address where WUNP_STATIONINFO holds a string.
        /// </summary>
        public IntPtr pPlayerName;
        public byte playerNameLen;
        public byte langCode;
        public short pad0;
        public uint principalId;
        public uint state;
    }

    public struct WUNP_STATION_INT
    {
        public uint count;
        public uint max;
        public IntPtr pInfo;
    }
}
