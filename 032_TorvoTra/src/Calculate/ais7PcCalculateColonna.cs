/*
 * Computes, for one check point and surface, one column per lateral position x across the given
 * intervals, the column being the best placement found by ais7PcCalculate at that x. The
 * constructor first asks the cache. On a miss it builds the list of x positions with the Fast or
 * Simple algorithm and splits that list into contiguous slices. It then runs Execute on one thread
 * per slice and joins all threads. Finally it merges their columns, drops nulls, sorts by x and
 * stores the result in the cache.
 */
using AisIssoCore;
using AisIssoEnum;
using TallaRel;
using TorvoTra.Calculate;
using TorvoTra.SfData;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace TorvoTra.Calculate
{
    /// <summary>
    /// Расчет столбцов на поверхности
    /// </summary>
    internal class ais7PcCalculateColonna
    {
        /// <summary>
        /// Per-thread input slice and output list; each thread adds only to its own columns.
        /// </summary>
        class threadData
        {
            public double[] xList;
            public ais7PcColumns columns = new ais7PcColumns();
        }

        enum calcAlgorithm
        {
            Fast,
            Simple
        }

        internal ais7PcCalculate.GetPCharacter GetChFn { get; set; }
        private ais7Surface Surface;
        private ais7Nagruzka.Sxema LSxema;
        ais7PcSxema Sxema;
        short Sign;
        internal const double defStep = 0.10;

        short nThreads
        {
            get
            {
                return ais7Multithread.MaxProcessesCount;
            }
        }

        /// <summary>
        /// Looks for a "calg=" argument on the command line, e.g. "calg=Simple" selects Simple. Any
        /// exception, or the argument's absence, falls back to Fast.
        /// </summary>
        calcAlgorithm calcAlg
        {
            get
            {
                try
                {
                    string[] parms = Environment.CommandLine.Split(' ');
                    foreach (var item in parms)
                    {
                        if (item.Trim().StartsWith("calg="))
                            return (calcAlgorithm)Enum.Parse(typeof(calcAlgorithm), item.Trim().Substring(5, item.Length - 5));
                    }
                }
                catch
                {; }
                return calcAlgorithm.Fast;
            }

        }

        /// <summary>
        /// For each interval, the free travel is its length minus the load width, and the step is
        /// travel / floor(travel / defStep), which divides the travel into equal steps of at least
        /// defStep. Example: interval [0, 3.45], width 2.5 gives travel 0.95, floor(9.5) = 9, so
        /// the step is about 0.1056. If the travel is under defStep the divisor is 0 and the step
        /// becomes infinity or NaN, so the Simple loop adds only its first position.
        /// </summary>
        public double[] PassConditionOperation1(double width, double[][] intervals)
        {
            List<double> steps = new List<double>();
            foreach (var item in intervals)
                steps.Add((item[1] - item[0] - width) / (int)Math.Truncate((item[1] - item[0] - width) / defStep));
            return steps.ToArray();
        }

        short Executed = 0;

        public ais7PcColumns Columns = new ais7PcColumns();
        public ais7PcCalculateColonna(CheckPoint.ais7CheckPoint cpData,
            ais7SfUse sfType, short sfSign, double[][] Intervals, ais7Nagruzka nagr, ais7PcSnip snip,
            ais7PcSxema sxema
        )
        {
            Surface = (ais7Surface)cpData[sfType];
            Sign = sfSign;
            // On a cache hit nothing else runs and Columns stays empty.
            if (ais7PcCalculateCache.GetPcCalculateCache(cpData, sfType, sfSign, nagr, snip, sxema) == null)
            {
                List<threadData> threads = new List<threadData>();
                // LSxema depends on the check point length and is read by every worker thread.
                LSxema = nagr.LSxema(cpData.Length);
                Sxema = sxema;

                //расчитать дискретность
                double[] dInter = PassConditionOperation1(nagr.Width, Intervals);

                #region 11.22 расставляем "оси" для расчта
                List<double> xList = null;
                switch (this.calcAlg)
                {
                    case calcAlgorithm.Fast:
                        List<double> wheels = nagr.WheelsDistanceList.ToList();
                        //оси беспредельщиков в координатах точек дискретизации (центральных точек CheckPoint)
                        xList = Surface.DistinctX(nagr).ToList();
                        List<double> Extra = new List<double>();

                        //формирование осей расчета додполнительных осей по левому и правому краям (для расчета)
                        foreach (var item in wheels)
                        {
                            // For each distance in the load's wheel list, every candidate x is
                            // also tried shifted by half that distance to either side.
                            Extra.AddRange(xList.ConvertAll(x => x + item / 2).ToArray());
                            Extra.AddRange(xList.ConvertAll(x => x - item / 2).ToArray());
                        }
                        xList.AddRange(Extra);
                        //в полосе 1м расчитываем так, чтобы по краям агрузки границы полос были и можно было рассчитать параметры нагрузки
                        foreach (var item in Intervals)
                            xList.AddRange(new double[] { item[0] + nagr.Width / 2, item[1] - nagr.Width / 2 });

                        xList = xList.Distinct().ToList();
                        // Keeps x only if some interval holds the whole load width around it: I[0]
                        // + Width/2 ≤ x ≤ I[1] − Width/2. Example: interval [0, 7] with width 2.5
                        // keeps x in [1.25, 5.75].
                        xList.RemoveAll(i => !Intervals.Any(I => i >= I[0] + nagr.Width / 2 && i <= I[1] - nagr.Width / 2));

                        xList.Sort();
                        break;
                    case calcAlgorithm.Simple:
                        xList = new List<double>();
                        int intervalIndex = 0;
                        foreach (var item in Intervals)
                        {
                            // The end bound is rounded and widened by 0.01 so floating-point drift
                            // in x does not drop the last position. Example: [0, 3.45] with width
                            // 2.5 steps from 1.25 by about 0.1056 up to 2.2.
                            for (double x = item[0] + nagr.Width / 2; x <= Math.Round(item[1] - nagr.Width / 2, 2) + 0.01; x += dInter[intervalIndex])
                                xList.Add(Math.Round(x, 4));
                            intervalIndex++;
                        }
                        break;
                }
                #endregion

                // Rounding to three decimals lets Distinct merge positions differing only by
                // arithmetic noise.
                xList = xList.Select(i => Math.Round(i, 3)).Distinct().ToList();
                // The thread count is capped at the number of positions but is never below 1, so
                // an empty list still starts one thread with an empty slice.
                int ThreadCount = Math.Max(1, nThreads > xList.Count ? xList.Count : nThreads);
                int ThreadInterval = xList.Count / ThreadCount;
                List<Thread> Threads = new List<Thread>();
                for (int i = 0; i < ThreadCount; i++)
                {
                    // The last thread takes the remainder. Example: 10 positions on 4 threads
                    // gives ThreadInterval 2 and slices of 2, 2, 2 and 4.
                    threadData td = new threadData
                    {
                        xList = xList.GetRange(ThreadInterval * i, i == ThreadCount - 1 ? xList.Count - ThreadInterval * (ThreadCount - 1) : ThreadInterval).ToArray()
                    };
                    threads.Add(td);
                    Thread thread = new Thread(Execute);
                    thread.Start(td);
                    Threads.Add(thread);
                }
                xList.Clear();

                // All threads must finish before their results are merged.
                for (int z = 0; z < Threads.Count; z++)
                    Threads[z].Join();

                foreach (var td in threads)
                {
                    lock (td.columns)
                    {
                        Columns.AddRange(td.columns);
                        td.columns.Clear();
                    }
                }
                int ColCnt = Columns.Count;
                // "t2" is printed when any null columns were dropped.
                Columns.RemoveAll(item => item == null);
                if (ColCnt != Columns.Count)
                    Console.WriteLine("t2");
                // Columns arrive in slice order; sorting by x gives the cached list a single
                // order.
                Columns.SortByX();

                ais7PcCalculateCache.SetPcCalculateCache(cpData, sfType, sfSign, nagr, snip, sxema, Columns);
            }
        }

        /// <summary>
        /// For each x in its slice, runs a full ais7PcCalculate with the shared Surface, Sign,
        /// LSxema and scheme limits. It then turns the maximum position into a column, or into a
        /// zero column at x when no position exists.
        /// </summary>
        private void Execute(object tData)
        {
            Console.WriteLine("Start calculate thread for xlist: " + string.Join(",", (tData as threadData).xList.Select(i => i.ToString())));
            foreach (var item in (tData as threadData).xList)
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                ais7PcCalculate cr = new ais7PcCalculate(Surface, Sign, item, LSxema, (int)Sxema.MaxAtsInColonn, Sxema.Distance);
                cr.Calculate(true, GetChFn);
                sw.Stop();
                Console.WriteLine(String.Format("x={1:f3} calculated time is {0}ms", sw.ElapsedMilliseconds, item));
                ais7PcCalculatePosition maxPos = cr.MaxPosition(GetChFn);
                ais7PcColumn clm = maxPos == null ? ais7PcColumn.Zero(item) : maxPos.ToColumn();
                lock ((tData as threadData).columns)
                {
                    (tData as threadData).columns.Add(clm);
                }
            }
            if ((tData as threadData).columns.Count(item => item == null) > 0)
            {
                Console.WriteLine("t1");
            }
            Executed++;
        }

    }
}
