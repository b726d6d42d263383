/*
 * Keeps a process-wide list of computed column sets so that repeated calculations for the same
 * check point can reuse earlier results. Each entry is keyed by check point, surface type, sign,
 * load, norm and scheme settings. SetPcCalculateCache stores a clone of the columns.
 * GetPcCalculateCache finds a compatible entry, sorts its columns once and trims each column to
 * the scheme's axle limit. The Clear overloads drop entries by progressively narrower keys, and
 * every access to the list happens under a lock on the list object itself.
 */
using AisIssoEnum;
using TallaRel;
using TorvoTra.SfData;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace TorvoTra.Calculate
{
    /// <summary>
    /// Работа с кэшем. Никаких проверок не делает.
    /// </summary>
    public static class ais7PcCalculateCache
    {
        /// <summary>
        /// One cache entry: the key fields used for lookup plus the stored columns. NagrDir and
        /// Distance are recorded but take no part in matching.
        /// </summary>
        class columnsCache
        {
            public columnsCache()
            {
            }
            public int CIsso { get; set; }
            public int N { get; set; }
            public ais7SfUse SfType { get; set; }
            public short Sign { get; set; }
            public ais7Nagruzka Nagr { get; set; }
            public ais7DriveDirection NagrDir { get; set; }
            public ais7PcSnip Snip { get; set; }
            public bool UseSafetyLine { get; set; }
            public int MaxAtsInColumn { get; set; }
            public double Distance { get; set; }
            public ais7PcColumn[] Data { get; set; }
            /// <summary>
            /// Sorts each column's axle list only on the first call. The Sorted flag turns later
            /// calls into no-ops, so an entry hit many times is not re-sorted each time.
            /// </summary>
            public void SortColumns()
            {
                if (Sorted)
                    return;
                foreach (var item in Data)
                    item.SortAtsByStrainDesc();

                Sorted = true;
            }
            bool Sorted = false;
        }
        /// <summary>
        /// Shared by all threads; every method locks on this list before reading or changing it.
        /// </summary>
        static List<columnsCache> pcColumnsCache = new List<columnsCache>();

        /// <summary>
        /// Очистка кэша
        /// </summary>
        public static void Clear()
        {
            lock (pcColumnsCache)
            {
                pcColumnsCache.Clear();
            }
        }
        /// <summary>
        /// Очистка кэша
        /// </summary>
        public static void Clear(int cIsso)
        {
            lock (pcColumnsCache)
            {
                pcColumnsCache.RemoveAll(item =>
                    item.CIsso == cIsso
                );
            }

        }
        /// <summary>
        /// Очистка кэша
        /// </summary>
        public static void Clear(int cIsso, int n)
        {
            lock (pcColumnsCache)
            {
                pcColumnsCache.RemoveAll(item =>
                    item.CIsso == cIsso
                    && item.N == n
                );
            }
        }
        /// <summary>
        /// Очистка кэша
        /// </summary>
        public static void Clear(int cIsso, int n, ais7Nagruzka nn, ais7PcSnip snip)
        {
            // The load is matched by Id here, whereas GetPcCalculateCache compares loads with
            // Equals.
            lock (pcColumnsCache)
            {
                pcColumnsCache.RemoveAll(item =>
                    item.CIsso == cIsso
                    && item.N == n
                    && item.Nagr.Id == nn.Id
                    && item.Snip == snip
                    );
            }
        }
        /// <summary>
        /// Очистка кэша
        /// </summary>
        public static void Clear(int cIsso, int n, ais7PcSnip snip)
        {
            lock (pcColumnsCache)
            {
                pcColumnsCache.RemoveAll(item =>
                    item.CIsso == cIsso
                    && item.N == n
                    && item.Snip == snip
                    );
            }
        }

        internal static ais7PcColumns GetPcCalculateCache(CheckPoint.ais7CheckPoint cpData, ais7SfUse sfType, short sign, ais7Nagruzka nagruzka,
            ais7PcSnip snip,
            ais7PcSxema sxema)
        {
            columnsCache[] res;
            lock (pcColumnsCache)
            {
                // An entry fits when its MaxAtsInColumn is -1 (no limit) or is at least the
                // requested limit, since surplus axles are trimmed away below. An entry computed
                // with a safety line also serves a request without one. Example: cached limit 5
                // with requested 3 matches; cached 3 with requested 5 does not; requested -1
                // matches only an unlimited entry.
                res = pcColumnsCache
                    .Where(item =>
                        item.CIsso == cpData.CIsso
                        && item.N == cpData.N
                        && item.Sign == sign
                        && item.SfType == sfType
                        && item.Snip == snip
                        && (item.MaxAtsInColumn == -1 || (sxema.MaxAtsInColonn != -1 && item.MaxAtsInColumn >= sxema.MaxAtsInColonn))
                        && item.Nagr.Equals(nagruzka)
                        && (item.UseSafetyLine == sxema.UseSafetyLine || item.UseSafetyLine == true)
                    ).ToArray();
            }
            if (res.Length == 0)
                return null;

            ais7PcColumns resCol;

            lock (pcColumnsCache)
            {
                // The result is built from the first matching entry only. Its columns are sorted
                // before trimming, so the trim keeps the leading axles of that order.
                res.FirstOrDefault().SortColumns();

                resCol = new ais7PcColumns(res.FirstOrDefault().Data)
                {
                    Nagruzka = res.FirstOrDefault().Nagr,
                    Sxema = sxema
                };
                // A limit of 0 or -1 skips trimming entirely.
                if (sxema.MaxAtsInColonn > 0)
                {
                    foreach (var item in resCol)
                    {
                        if (item.AtsList.Count - sxema.MaxAtsInColonn > 0)
                        {
                            // CStrain is lowered before RemoveRange because the sum reads the
                            // range about to be removed. Example: limit 3 with 5 axles subtracts
                            // the weights at indices 3 and 4, then removes them, leaving three.
                            item.CStrain -= item.AtsList.GetRange((int)sxema.MaxAtsInColonn, item.AtsList.Count - (int)sxema.MaxAtsInColonn).Sum(i => i.Weight);
                            item.AtsList.RemoveRange((int)sxema.MaxAtsInColonn, item.AtsList.Count - (int)sxema.MaxAtsInColonn);
                        }
                    }
                }
            }
            return resCol;
        }


        /// <summary>
        /// Adds an entry without checking for an existing one with the same key, and stores
        /// data.Clone() rather than the caller's object.
        /// </summary>
        internal static void SetPcCalculateCache(CheckPoint.ais7CheckPoint cpData, ais7SfUse sfType, short sign, ais7Nagruzka nagruzka, ais7PcSnip snip, ais7PcSxema sxema, ais7PcColumns data)
        {
            lock (pcColumnsCache)
            {
                pcColumnsCache.Add(
                    new columnsCache
                    {
                        CIsso = cpData.CIsso,
                        N = cpData.N,
                        SfType = sfType,
                        Sign = sign,
                        Snip = snip,
                        Nagr = nagruzka,
                        NagrDir = nagruzka.Direction,
                        UseSafetyLine = sxema.UseSafetyLine,
                        MaxAtsInColumn = sxema.MaxAtsInColonn,
                        Distance = sxema.Distance,
                        Data = data.Clone()
                    }
                );
            }
        }

    }
}
