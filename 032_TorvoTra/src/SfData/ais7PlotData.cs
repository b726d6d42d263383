/*
 * Holds an influence line as a list of 2D points and moves it between a semicolon-separated text
 * file, a binary stream and bound/extreme queries. LoadFromCSV clears the list, parses each
 * non-blank line, rejects the whole file if two points share an abscissa, sorts by X and returns
 * problems as log entries. SaveToStream writes a count followed by X/Y pairs, which LoadFromStream
 * reads back in the same order. The min/max properties and GetExtreme all read the current list.
 */
using MimeBex;
using AisLog;
using TallaRel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace TorvoTra.SfData
{

    // Исходные данные линии влияния

    [DataContract()]
    public class ais7PlotData : ais7SourceData
    {
        // конструктор

        public ais7PlotData()
        {
            // Valid and the bound properties dereference PointsList without a null check, so the
            // list is created up front.
            PointsList = new aisPoints2D();
        }

        // текущий список точек линии влияния

        [DataMember()]
        public aisPoints2D PointsList { get; set; }

        /// <summary>
        /// At least two points are required; an empty list or a single point counts as not loaded.
        /// </summary>
        public override bool Valid => PointsList.Count > 1;

        // загрузка данных линии влияния

        public override IEnumerable<Tuple<string, aisLogItemType>> LoadFromCSV(string fileName)
        {
            // Collects (message, severity) pairs for the caller; if the load fully succeeds,
            // nothing is added and the list comes back empty.
            List<Tuple<string, aisLogItemType>> log = new List<Tuple<string, aisLogItemType>>();

            // читаем данные из файла

            StreamReader sr = new StreamReader(fileName);

            // очищаем текущий список точек

            PointsList.Clear();

            // список для подсчета ординат в каждом положении абсциссы

            aisPoints2D mPL = new aisPoints2D();

            // количество непустых строк

            Int32 ck = 0;

            // Only the reading loop is guarded; if a read fails partway through, the points parsed
            // so far are kept and the checks below still run on them.
            try
            {

                while (!sr.EndOfStream)
                {

                    // читаем данные из файла

                    String s = sr.ReadLine();

                    // избавляемся от пропусков

                    while (s.IndexOf(' ') >= 0) s = s.Replace(" ", String.Empty);

                    // обрабатываем строковое выражение

                    if (s.Length > 0)
                    {
                        // A null result means the line did not parse. The line is still counted in
                        // ck but not added, which produces the warning below; for example, 10
                        // non-blank lines with 8 parsed gives a warning for 2 lines.
                        aisVector2D aPoint = aisVector2D.FromString(s);

                        if (aPoint != null) PointsList.Add(aPoint);

                        ck++;
                    }
                }
            }
            catch (Exception error)
            {
                log.Add(new Tuple<string, aisLogItemType>(String.Format("Ошибка чтения файла: {0}", error.Message), aisLogItemType.Error));
            }

            sr.Close();

            // подсчитываем количество ординат в каждом положении абсциссы

            foreach (aisVector2D point in PointsList)
            {
                // mPL reuses aisVector2D with Y as an occurrence counter. Abscissas within 0.0005
                // count as the same position, so 1.0000 and 1.0004 collide while 1.0000 and 1.0006
                // do not.
                aisVector2D[] same = mPL.Where(item => Math.Abs(item.X - point.X) <= 0.0005).ToArray();

                if (same.Length == 0) mPL.Add(new aisVector2D(point.X, 1d));
                else same[0].Y++;
            }

            // проверяем, нет ли нескольких ординат в одном положении абсциссы

            if (mPL.Count(item => item.Y > 1d) > 0)
            {
                // A single shared abscissa discards every point, so Valid becomes false and only
                // this error is returned.
                log.Add(new Tuple<string, aisLogItemType>(
                    "Ошибка чтения файла: В исходном файле имеются более одного значения ординаты (Y), расположенные в одном положении абсциссы (X), что недопустимо",
                    aisLogItemType.Error));

                PointsList.Clear();

                return log;
            }

            // сортируем точки по абсциссе

            PointsList.SortPointsByX();

            // проверяем, все ли строки были загружены

            if (ck != PointsList.Count)
                log.Add(new Tuple<string, aisLogItemType>(
                    String.Format("При чтении файла линии влияния не обработано {0} строк",
                    ck - PointsList.Count), aisLogItemType.Warning));

            return log;
        }

        // сохранение данных линии влияния в текстовом файле

        public override void SaveToCSV(string fileName)

        {
            // создаем файл и открываем его на запись

            FileStream fs = new FileStream(fileName, FileMode.Create);
            // Each point is written as X;Y with four decimals, so values that differ by less than
            // 0.00005 become the same text.
            StreamWriter sw = new StreamWriter(fs);

            // записываем

            foreach (aisVector2D v in PointsList)
                sw.WriteLine(String.Format("{0:f4};{1:f4}", v.X, v.Y));

            // закрываем поток

            sw.Close();
            fs.Close();
        }

        // сохранение исходных данных линии влияния

        public override Boolean SaveToStream(aisBinaryOStream writer)
        {
            // The binary layout is an Int32 count followed by X then Y as doubles for each point;
            // LoadFromStream depends on exactly this order.
            writer.Write(PointsList.Count);

            foreach (var v in PointsList)
            {
                writer.Write(v.X);
                writer.Write(v.Y);
            }

            return true;
        }

        // загрузка исходных данных линии влияния

        public override Boolean LoadFromStream(aisBinaryIStream reader)
        {
            try
            {
                Int32 count = reader.ReadInt32();

                // Points are appended to whatever the list already holds. On any read failure the
                // list is emptied and false is returned.
                for (Int32 i = 0; i < count; ++i)
                {
                    PointsList.Add(new aisVector2D(reader.ReadDouble(), reader.ReadDouble()));
                }

            }
            catch
            {
                PointsList.Clear();
                return false;
            }

            return true;
        }

        // минимальный и максимальный X

        public override Double MaxX => PointsList.Count == 0 ? 0 : PointsList.Max(item => item.X);
        /// <summary>
        /// An empty list yields 0 instead of the exception that Max/Min would throw on an empty
        /// sequence.
        /// </summary>
        public override Double MinX => PointsList.Count == 0 ? 0 : PointsList.Min(item => item.X);

        // минимальный и максимальный Y

        public override Double MaxY => PointsList.Count == 0 ? 0 : PointsList.Max(item => item.Y);
        public override Double MinY => PointsList.Count == 0 ? 0 : PointsList.Min(item => item.Y);

        public aisExtreme[] GetExtreme
        {
            get
            {
                List<aisExtreme> item = new List<aisExtreme>
                {
                    new aisExtreme(MinX, PointsList)
                };

                // The list's own extremes are computed on a copy and placed between extremes built
                // at MinX and at MaxX, so the array always starts and ends at the end abscissas.
                item.AddRange(new aisPoints2D(PointsList.ToArray()).GetExtreme());

                item.Add(new aisExtreme(MaxX, PointsList));

                return item.ToArray();
            }
        }


    }
}
