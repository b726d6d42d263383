/*
 * Проверка данных точек проверки перед расчетом (CheckData каждой точки): при ошибках расчет не выполняется -
 * исключение с их перечнем.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisLog;
using TorvoTra.CheckPoint;

namespace Ais7PassConditionCore
{
    public class ais7CpDataAnalizer
    {
        public class ais7CpDataAnalizerException : Exception
        {
            public ais7CpCheckData Data { get; private set; }
            public ais7CpDataAnalizerException(ais7CpCheckData data)
                : base("Ошибки в данных точек проверки:" + Environment.NewLine + string.Join(Environment.NewLine, data.Select(i => i.ToString())))
            {
                Data = data;
            }
            public override string ToString() { return Message; }
        }

        /// <summary>
        /// Ошибки данных точек; есть ошибки - исключение ais7CpDataAnalizerException
        /// </summary>
        public static void Check(IEnumerable<ais7CheckPoint> points)
        {
            var errors = new ais7CpCheckData(points.SelectMany(p => p.CheckData()).Where(i => i.ItemType == aisLogItemType.Error));
            if (errors.Count > 0) throw new ais7CpDataAnalizerException(errors);
        }
    }
}
