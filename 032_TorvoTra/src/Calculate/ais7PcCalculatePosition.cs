/*
 * ais7PcCalculatePosition is one candidate placement across the owner's main interval. It holds
 * the placed entries, their summed Strain, and the free Intervals where another entry may still
 * go. Each accepted addition cuts from the free intervals the span it occupies plus Owner.Distance
 * on both sides. Child positions copy a parent and add one entry. ais7PcCalculatePositions
 * collects them, tracks the extreme strain in the direction of Sign, and rejects positions whose
 * set of Y locations was already stored.
 */
using AisIssoEnum;
using TallaRel;
using TorvoTra.SfData;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace TorvoTra.Calculate
{
    /// <summary>
    /// Позиция расчета
    /// </summary>
    internal class ais7PcCalculatePosition
    {
        protected ais7PcCalculatePosition ParentPosition;
        protected ais7PcCalculate Owner { get; set; }

        /// <summary>
        /// Sets the search direction: entries are accepted only when Weight * Sign &gt; 0.
        /// </summary>
        internal short Sign { get { return Owner.Sign; } }

        /// <summary>
        /// Расчет интервалов, где #п нелья ставить беспредельщика
        /// </summary>
        /// <param name="exList"></param>
        public aisIntervals LocateNonExIntervals(aisExtreme[] exList, aisInterval MainInterval)
        {
            aisIntervals iRes = new aisIntervals();
            aisIntervals iNoRes = new aisIntervals();
            iRes.AddRange(Intervals);
            if (iRes.Count > 0)
                iRes.And(new aisIntervals(MainInterval));
            foreach (var item in exList)
                iNoRes.Add(iRes.Locate(item.X));
            foreach (var item in iNoRes)
                iRes.Remove(item);

            return iRes;
        }
        /// <summary>
        /// Перевод позиции в столбец
        /// </summary>
        /// <returns></returns>
        public ais7PcColumn ToColumn()
        {
            return ToColumn(Owner.X, 0);
        }

        public ais7PcColumn ToColumn(double dStrain)
        {
            return ToColumn(Owner.X, dStrain);
        }

        /// <summary>
        /// dStrain goes to the column constructor, and each entry is then added to the column
        /// through its own AddAts.
        /// </summary>
        public ais7PcColumn ToColumn(double x, double dStrain)
        {
            ais7PcColumn clm = new ais7PcColumn(x, dStrain);
            foreach (var item in AtsList)
                clm.AddAts(item);
            return clm;
        }
        /// <summary>
        /// Посчитать количество интервалов
        /// </summary>
        /// <returns></returns>
        public int IntervalCount { get { return Intervals.Count; } }

        public ais7PcColumn.AtsInfoList AtsList { get; protected set; }

        public double[] AtsLocations
        {
            get
            { return AtsList.Select(item => item.Y).ToArray(); }
        }

        /// <summary>
        /// Copies every entry of source and adds its weight, without changing Intervals or checking
        /// overlaps; Join corrects the strain afterwards.
        /// </summary>
        public void AddAts(ais7PcCalculatePosition source)
        {
            foreach (var item in source.AtsList)
            {
                AtsList.Add(new ais7PcColumn.AtsInfo(item));
                Strain += item.Weight;
            }
        }

        /// <summary>
        /// Accepts the entry only if its sign matches and its Y, rounded to four decimals, lies in
        /// a free interval. That interval is replaced by I.Minus of [Y − Distance, Y + AtsLength +
        /// Distance]. Example: Y = 2, length 2.5 and Distance 0.5 cut [1.5, 5.0]. The weight is
        /// returned even when the entry is rejected.
        /// </summary>
        public double AddAts(ais7PcColumn.AtsInfo source, double AtsLength)
        {
            if (source.Weight * Sign > 0)
            {
                aisInterval I = Intervals.Locate(Math.Round(source.Y, 4));
                if (I != null)
                {
                    ais7PcColumn.AtsInfo newInfo = new ais7PcColumn.AtsInfo(source);
                    AtsList.Add(newInfo);
                    Strain += newInfo.Weight;
                    Intervals.Remove(I);
                    Intervals.AddRange(I.Minus(new aisInterval(source.Y - Owner.Distance, source.Y + AtsLength + Owner.Distance)));
                }
                else
                    Console.WriteLine("AddAts - interval is null");
            }
            return source.Weight;
        }

        /// <summary>
        /// Same as the overload above, but the entry's strains and ground value come from
        /// Owner.calcAtsStrain at y. The caller reads the returned weight's sign to tell whether
        /// the result can be kept.
        /// </summary>
        public double AddAts(double y, bool index, double AtsLength)
        {
            double ToGround;
            double[] strains = Owner.calcAtsStrain(y, index, out ToGround);
            ais7PcColumn.AtsInfo newInfo = new ais7PcColumn.AtsInfo(Math.Round(y, 4), ToGround, index, strains);
            if (newInfo.Weight * Sign > 0)
            {
                aisInterval I = Intervals.Locate(Math.Round(y, 4));
                if (I != null)
                {
                    AtsList.Add(newInfo);
                    Strain += newInfo.Weight;
                    Intervals.Remove(I);
                    Intervals.AddRange(I.Minus(new aisInterval(y - Owner.Distance, y + AtsLength + Owner.Distance)));
                }
                else
                    Console.WriteLine("AddAts - interval is null");
            }
            return newInfo.Weight;
        }

        public void RemoveAts(ais7PcColumn.AtsInfo ats)
        {
            // Strain is lowered first, while the entry's weight is still known; the free Intervals
            // are not restored.
            Strain -= ats.Weight;
            AtsList.Remove(ats);
        }

        public void RemoveAts(int atsIndex)
        {
            Strain -= AtsList[atsIndex].Weight;
            AtsList.RemoveAt(atsIndex);
        }

        public int AtsCount { get { return AtsList.Count; } }

        public double Strain{get;set;}

        public aisIntervals Intervals = new aisIntervals();
        /// <summary>
        /// Root position: no entries, Strain 0, and the whole main interval free.
        /// </summary>
        public ais7PcCalculatePosition(ais7PcCalculate owner)
        {
            AtsList = new ais7PcColumn.AtsInfoList();
            Owner = owner;
            Intervals.Add(new aisInterval(Owner.MainInterval.X1, Owner.MainInterval.X2));
            ParentPosition = null;
            Strain = 0;
        }

        /// <summary>
        /// Child position: entries and intervals are rebuilt as new objects from the parent's, so
        /// later additions leave the parent unchanged.
        /// </summary>
        public ais7PcCalculatePosition(ais7PcCalculatePosition parent)
        {
            AtsList = new ais7PcColumn.AtsInfoList();
            ParentPosition = parent;
            Owner = ParentPosition.Owner;
            foreach (var item in parent.AtsList)
                AtsList.Add(new ais7PcColumn.AtsInfo(item));
            foreach (var item in parent.Intervals)
                Intervals.Add(new aisInterval(item.X1, item.X2));
            Strain = parent.Strain;
        }

        public string ReportLine()
        {
            string st = string.Format("{0}\t{1}\t", AtsCount, Strain);
            foreach (var item in AtsLocations)
                st += item.ToString() + "\t";
            return st;
        }

        /// <summary>
        /// Two positions are equal when their Y locations match as multisets, ignoring order and
        /// weights.
        /// </summary>
        public override bool Equals(object obj)
        {
            ais7PcCalculatePosition I = (ais7PcCalculatePosition)obj;
            double[] v1 = AtsLocations;
            double[] v2 = I.AtsLocations;
            if (v1.Length != v2.Length)
                return false;
            return v1.OrderBy(i => i).SequenceEqual(v2.OrderBy(i => i));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override string ToString()
        {
            string Ats_info = string.Join("; ", AtsList.Select(i => i.ToString()));
            return String.Format("Ats: {0}:({1}); Int:{2}; Strain:{3}", AtsCount, Ats_info, IntervalCount, Strain);
        }
        /// <summary>
        /// Weight of the first entry with Index set, or 0 when there is none.
        /// </summary>
        internal double MainAtsStrain
        {
            get
            {
                foreach (ais7PcColumn.AtsInfo item in AtsList)
                    if (item.Index)
                        return item.Weight;
                return 0;
            }
        }

        internal void Join(ais7PcCalculatePosition pos)
        {
            AddAts(pos);
            // After merging, subtracts the value Check4Intersection returns for the combined
            // entries.
            Strain -= AtsList.Check4Intersection(Owner.NagruzkaSxema, Owner.Distance, Sign);
        }

    }


    /// <summary>
    /// Класс позиций расчета (список позиций)
    /// </summary>
    internal class ais7PcCalculatePositions :
        List<ais7PcCalculatePosition>
    {
        /// <summary>
        /// Предельное значение стоимости позиции
        /// </summary>
        public double MaxStrain { get; protected set; }

        /// <summary>
        /// Добавление значения с проверкой не является ли это значение новым пределом?
        /// </summary>
        /// <param name="newPos"></param>
        public new void Add(ais7PcCalculatePosition newPos)
        {
            base.Add(newPos);
            // Multiplying by Sign turns a search for the minimum into a maximum. Example: Sign −1,
            // MaxStrain −5 and new strain −8 give max(5, 8) · −1 = −8. As MaxStrain starts at 0, a
            // strain on the wrong side leaves it at 0.
            MaxStrain = Math.Max(MaxStrain * newPos.Sign, newPos.Strain * newPos.Sign) * newPos.Sign;
        }

        /// <summary>
        /// posList[k] holds the stored positions with k entries, so the duplicate check compares
        /// only positions of equal count.
        /// </summary>
        List<ais7PcCalculatePositions> posList = new List<ais7PcCalculatePositions>();
        /// <summary>
        /// Pads with empty lists until index nAts exists.
        /// </summary>
        private void makePosList(int nAts)
        {
            while (posList.Count <= nAts)
                posList.Add(new ais7PcCalculatePositions());
        }

        /// <summary>
        /// Copies parent and tries to add one entry. The result is stored and returned only if no
        /// equal position exists and the weight has the right sign; otherwise null is returned.
        /// </summary>
        public ais7PcCalculatePosition AddNewPosition(ais7PcCalculatePosition parent, ais7PcColumn.AtsInfo atsPos, double AtsLength)
        {
            ais7PcCalculatePosition np = new ais7PcCalculatePosition(parent);
            double w = np.AddAts(atsPos.Y, atsPos.Index, AtsLength);

            if (IsPositionCalculated(np) == false && w * np.Sign > 0)
            {
                Add(np);
                makePosList(np.AtsCount);
                posList[np.AtsCount].Add(np);
                return np;
            }
            else
                return null;
        }

        public bool IsPositionCalculated(ais7PcCalculatePosition pos)
        {
            return posList.Count > pos.AtsCount && posList[pos.AtsCount].Any(i => i.Equals(pos));
        }

        /// <summary>
        /// Writes one tab-separated line per position, in UTF-16, replacing any existing file.
        /// </summary>
        public void ReportToCSV(string fileName)
        {
            List<string> lines = new List<string>();
            foreach (var i in this)
                lines.Add(i.ReportLine());

            if (File.Exists(fileName))
                File.Delete(fileName);
            FileStream fs = new FileStream(fileName, FileMode.CreateNew, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs, Encoding.Unicode);
            try
            {
                foreach (string item in lines)
                    sw.WriteLine(item);
                sw.Flush();
            }
            finally
            {
                fs.Close();
            }
        }
    }
}
