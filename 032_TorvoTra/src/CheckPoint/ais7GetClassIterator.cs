/*
 * Searches upward from a start value for the lowest input at which the callback's minimum
 * coefficient drops below 1. It scans in coarse steps, then searches again inside the last
 * interval with a step ten times smaller, repeating until the step reaches Limit. The callback Fn
 * is shared by every nested search, and each call returns an IteratorValues list whose Value is
 * its smallest coefficient. The result is the entry holding that minimum at the boundary input
 * that was found.
 */
using System.Collections.Generic;
using System.Linq;
using TorvoTra.Calculate;

namespace TorvoTra.CheckPoint
{
    /// <summary>
    /// Итератор значений для получения максимального
    /// </summary>
    internal class ais7GetClassIterator
    {
        protected CheckValue Fn;
        
        /// <summary>
        /// Smallest step the refinement may use; once the step no longer exceeds this, the search
        /// stops narrowing.
        /// </summary>
        public double Limit = 0.001;

        /// <summary>
        /// Значение итератора
        /// </summary>
        public class IteratorValue
        {
            /// <summary>
            /// Колонки контрольной точки
            /// </summary>
            public ais7PcColumns columns { get; set; }
            /// <summary>
            /// Выходное значение
            /// </summary>
            public ais7CheckPoint.CnValue oValue { get; set; }
            /// <summary>
            /// Входное значение
            /// </summary>
            public double inValue { get; set; }
        }

        /// <summary>
        /// Список значений итератора
        /// </summary>
        public class IteratorValues : List<IteratorValue>
        {
            /// <summary>
            /// Значение min коэффициента устойчивости
            /// </summary>
            public double Value
            {
                get
                {
                    // An empty list yields int.MaxValue, which is never below 1, so the search
                    // treats it as still stable; MinValue on an empty list then gives null.
                    return Count == 0 ? int.MaxValue : this.Min(i => i.oValue.Value);
                }
            }

            /// <summary>
            /// Минимальное значение (при котором Value)
            /// </summary>
            public IteratorValue MinValue => this.FirstOrDefault(i => i.oValue.Value == this.Value);

            public IteratorValues()
                :base() { }

            public IteratorValues(IEnumerable<IteratorValue> source)
                :base()
            {
                AddRange(source);
            }
        }

        /// <summary>
        /// Делегат на вычисление значения
        /// </summary>
        /// <param name="value">входное значение</param>
        /// <param name="columns">набор колонок пк</param>
        /// <returns></returns>
        public delegate IteratorValues CheckValue(double value, List<ais7PcColumns> columns);
        
        public ais7GetClassIterator(CheckValue fn)
        {
            Fn = fn;
        }

        public IteratorValue Start(List<ais7PcColumns> columns, double maxV)
        {
            return Start(columns, 1000, 0, maxV);
        }

        /// <summary>
        /// Example with the public overload: step 1000 from 0. If Fn first falls below 1 at 3000,
        /// the search repeats over 2000..3000 with step 100, then over a 10-wide interval, and so
        /// on.
        /// </summary>
        protected IteratorValue Start(List<ais7PcColumns> columns, double step, double minV, double maxV)
        {
            double curV = minV;
            IteratorValues chVal = Fn(curV, columns);
            // If the start value is already below the threshold, there is no interval to narrow,
            // so the start result is returned at once.
            if (chVal.Value < 1)
            {
                return chVal.MinValue;
            }

            while (curV <= maxV)
            {
                // The step is added before the check, so the last evaluation can land up to one
                // step past maxV.
                curV += step;
                chVal = Fn(curV, columns);
                if (chVal.Value < 1)
                {
                    if (step > Limit)
                    {
                        ais7GetClassIterator sIt = new ais7GetClassIterator(Fn);
                        // The new search starts at the last input that stayed at or above 1 and
                        // ends at the first input that fell below 1.
                        return sIt.Start(columns, step / 10, curV - step, curV);
                    }
                    else
                    {
                        // At the finest step, the result comes from the input just before the
                        // drop, which is the last point still at or above 1.
                        chVal = Fn(curV - step, columns);
                        return chVal.MinValue;
                    }
                }
            }

            // Reached only when no value below 1 was found up to maxV; it returns the result of
            // the last, overshooting evaluation.
            return chVal.MinValue;
        }
    }
}
