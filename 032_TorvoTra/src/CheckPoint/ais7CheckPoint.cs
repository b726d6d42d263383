/*
 * Основа проверочной точки: данные строки I_CHECKPOINT (сооружение, номер, тип, конструкция,
 * лямбда, положение левой границы проезда), поверхности влияния по назначению, запись в поток и
 * создание по типу; расчет колонн нагрузки по поверхности (поиск невыгодного положения по полосам
 * схем загружения, коэффициенты полос и динамики), проверка пропуска и класс по нагрузке.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using AisDatabaseCore;
using AisIssoCore.IssoShema;
using AisIssoEnum;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using LannoVan;
using MimeBex;
using TallaRel;
using TorvoTra.Calculate;
using TorvoTra.PassType;
using TorvoTra.SfData;

namespace TorvoTra.CheckPoint
{
    [DataContract]
    public abstract class ais7CheckPoint : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }

        /// <summary>
        /// Контрольное значение проверки: не меньше 1 - проезд разрешен.
        /// </summary>
        public class CnValue
        {
            public double Value { get; set; }
            public CnValue(double value) { Value = value; }
            public override string ToString() { return Value.ToString("F3"); }
        }

        internal class getValuesData
        {
            public Dictionary<ais7SfUse, double> Values { get; set; }
            public ais7PcColumns Columns { get; set; }
        }

        #region данные точки
        [DataMember]
        public int CIsso { get; set; }
        [DataMember]
        public int N { get; set; }
        [DataMember]
        public short Nps { get; set; }
        [DataMember]
        public CpSubType CpTypeId { get; set; }
        [DataMember]
        public ais7EnumS_TYPNK TypeNK { get; set; }
        private short fNnk = -1;
        /// <summary>
        /// Номер конструкции (по умолчанию - номер пролетного строения).
        /// </summary>
        [DataMember]
        public virtual short Nnk { get { return fNnk >= 0 ? fNnk : Nps; } set { fNnk = value; } }
        private double fLambda;
        [DataMember]
        public double Lambda { get { return fLambda; } set { fLambda = value; OnPropertyChanged("Lambda"); } }
        [DataMember]
        public double LeftObLocation { get; set; }
        [DataMember]
        public bool Mirror { get; set; }
        [DataMember]
        public string Relem { get; set; }
        [DataMember]
        public DateTime DateAdd { get; set; }
        private ais7EnumSRnnm fCRnnm;
        /// <summary> Проектные нагрузки </summary>
        [DataMember]
        public ais7EnumSRnnm CRnnm { get { return fCRnnm; } set { fCRnnm = value; OnPropertyChanged("CRnnm"); } }
        /// <summary>
        /// Нормы, по которым точка считается (для проверок, зависящих от норм).
        /// </summary>
        public ais7PcSnip Snip { get; set; }
        /// <summary>
        /// Строка I_CHECKPOINT, из которой создана точка.
        /// </summary>
        public DataRow CpDataRow { get; set; }

        /// <summary>
        /// Поверхности (линии) влияния по назначению.
        /// </summary>
        [DataMember]
        public Dictionary<ais7SfUse, ais7SourceData> SfData { get; protected set; } = new Dictionary<ais7SfUse, ais7SourceData>();

        public ais7SourceData this[ais7SfUse index]
        {
            get { return SfData.ContainsKey(index) ? SfData[index] : null; }
            set { SfData[index] = value; }
        }

        /// <summary>
        /// Поля строки, скрытые для типа точки (атрибут HiddenFields класса).
        /// </summary>
        public string[] HiddenFields
        {
            get
            {
                var hf = GetType().GetCustomAttributes(typeof(HiddenFields), false).OfType<HiddenFields>().FirstOrDefault();
                return hf == null || hf.Fields == null ? new string[0] : hf.FieldsList;
            }
        }
        #endregion

        #region переопределяемое
        public abstract string Description { get; }
        public virtual bool CanImpactCalculate { get { return false; } }
        public virtual int[] ExTypeId { get { return new int[0]; } }
        public virtual Array EnumList(PropertyInfo pi) { return null; }
        protected ais7SfUse currentSurface = ais7SfUse.Single;
        public virtual ais7SfUse CurrentSurface { get { return currentSurface; } }
        public virtual ais7SourceData CSurface { get { return this[CurrentSurface]; } }
        public virtual ais7SfUse[] AvailableSfTypes { get { return new[] { ais7SfUse.Single }; } }
        public virtual ais7SfUse[] oldAvailableSfTypes { get { return AvailableSfTypes; } }
        public virtual double[] ExValues { get { return new double[0]; } set { } }
        public virtual double[] ExValuesCatalog { get { return new double[0]; } }
        public virtual string CpType { get { return ""; } }
        public virtual bool UseKgEq1 { get { return false; } }
        public virtual bool IsCRnnmRequired { get { return false; } }
        public virtual double PedestianWeight { get { return 0; } }
        public virtual double Strength { get; set; }
        public virtual short Sign { get; set; } = 1;
        public virtual double CoverHeight { get; set; }
        public virtual Type GDgetObjectType { get { return null; } }
        public virtual bool EnabledLoadData { get { return true; } }
        public virtual object getCheckPoint3D { get { return null; } }
        internal virtual bool MN { get { return CSurface != null && CSurface.MN; } }
        public virtual byte[] H2 { get { return null; } }
        public virtual byte[] H3 { get { return null; } }
        public virtual PropertyInfo[] ExtendedPropList { get { return new PropertyInfo[0]; } }
        protected virtual PropertyInfo[] oldExtendedPropList { get { return ExtendedPropList; } }
        public virtual bool LockNagrInProezd(ais7SfUse sfUse) { return false; }
        protected virtual void InitDefault() { }
        public virtual void InitBase() { }

        /// <summary>
        /// Схема мостового полотна конструкции точки.
        /// </summary>
        protected virtual ais7PsShema psShema
        {
            get { return fPsShema ?? (fPsShema = new ais7PsShema(CIsso, Nps)); }
        }
        private ais7PsShema fPsShema;

        public virtual void SaveDataToCSV(string fileName, ais7SfUse index)
        {
            SfData[index].SaveToCSV(fileName);
        }

        public virtual void LoadDataFromCsv(string fileName, ais7SfUse index)
        {
            SfData[index].LoadFromCSV(fileName);
        }
        #endregion

        /// <summary>
        /// Длина загружения (длина поверхности влияния текущего вида).
        /// </summary>
        public double Length { get { return CSurface == null ? 0 : CSurface.Length; } }

        /// <summary>
        /// Ключ защиты отсутствует: автоматические поверхности и расчеты на ключе недоступны.
        /// </summary>
        public bool IsKeyBlocked
        {
            get
            {
                try { return !new ais7SenseLockPassCondition().CheckKey(null); }
                catch { return true; }
            }
        }

        internal ais7PcGDFactorData GdFactorData
        {
            get { return fGdFactorData ?? (fGdFactorData = new ais7PcGDFactorData(CIsso, TypeNK, Nnk, UseKgEq1)); }
            set { fGdFactorData = value; }
        }
        private ais7PcGDFactorData fGdFactorData;

        protected ais7CheckPoint()
        {
            Strength = 0;
        }

        protected ais7CheckPoint(CpSubType cpSubType) : this()
        {
            CpTypeId = cpSubType;
        }

        public override string ToString()
        {
            return string.Format("{0}. {1}", N, Description);
        }

        public virtual void SetSurface(ais7SourceData surface)
        {
            SfData[CurrentSurface] = surface;
        }

        /// <summary>
        /// Откуда получена поверхность текущего вида.
        /// </summary>
        public ais7SfUse SurfaceSource { get; protected set; }

        /// <summary>
        /// Поверхность текущего вида по точкам (x поперек, y вдоль, z - ордината).
        /// </summary>
        public void SetSurface(aisVector3D[] points, ais7SfUse source)
        {
            var sf = this[CurrentSurface] as ais7Surface ?? new ais7Surface();
            sf.LoadFromPoints(points);
            SfData[CurrentSurface] = sf;
            SurfaceSource = source;
        }

        #region проверка данных
        public virtual ais7CpCheckData CheckData()
        {
            ais7CpCheckData res = new ais7CpCheckData();
            if (CIsso <= 0) res.Add(this, "Не указано сооружение точки проверки", aisLogItemType.Critical);
            if (GetCpType(CpTypeId) == null) res.Add(this, "Неизвестный тип точки проверки", aisLogItemType.Critical);
            return res;
        }
        #endregion

        #region создание
        /// <summary>
        /// Класс точки проверки для подтипа (по атрибутам AvailableCPType), либо null.
        /// </summary>
        public static Type GetCpType(CpSubType cpType)
        {
            return typeof(ais7CheckPoint).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && typeof(ais7CheckPoint).IsAssignableFrom(t))
                .FirstOrDefault(t => t.GetCustomAttributes(typeof(AvailableCPTypeAttribute), false)
                    .OfType<AvailableCPTypeAttribute>().Any(a => a.CPType == cpType));
        }

        public static ais7CheckPoint Create(CpSubType cpType)
        {
            Type t = GetCpType(cpType);
            if (t == null) return null;
            // конструктор с подтипом заводит поверхности точки; без него - пустая точка
            ais7CheckPoint cp = t.GetConstructor(new[] { typeof(CpSubType) }) != null
                ? (ais7CheckPoint)Activator.CreateInstance(t, cpType)
                : (ais7CheckPoint)Activator.CreateInstance(t);
            cp.CpTypeId = cpType;
            return cp;
        }

        /// <summary>
        /// Точка проверки из строки I_CHECKPOINT: тип по C_CPTYPE, данные из DATA.
        /// </summary>
        public static ais7CheckPoint Create(DataRow row)
        {
            ais7CheckPoint cp = Create((CpSubType)Convert.ToInt16(row["C_CPTYPE"]));
            if (cp == null) return null;
            cp.CpDataRow = row;
            cp.ReadRow(row);
            if (row.Table.Columns.Contains("DATA") && row["DATA"] is byte[] data && data.Length > 0)
                cp.FromStream(new MemoryStream(data));
            cp.InitBase();
            return cp;
        }

        protected virtual void ReadRow(DataRow row)
        {
            CIsso = Convert.ToInt32(row["C_ISSO"]);
            N = Convert.ToInt32(row["N"]);
            if (row.Table.Columns.Contains("N_PS") && row["N_PS"] != DBNull.Value) Nps = Convert.ToInt16(row["N_PS"]);
            if (row.Table.Columns.Contains("C_TYPNK") && row["C_TYPNK"] != DBNull.Value) TypeNK = (ais7EnumS_TYPNK)Convert.ToInt16(row["C_TYPNK"]);
            if (row.Table.Columns.Contains("N_CONSTR") && row["N_CONSTR"] != DBNull.Value) Nnk = Convert.ToInt16(row["N_CONSTR"]);
            if (row.Table.Columns.Contains("LAMBDA") && row["LAMBDA"] != DBNull.Value) Lambda = Convert.ToDouble(row["LAMBDA"]);
            if (row.Table.Columns.Contains("LOB_POS") && row["LOB_POS"] != DBNull.Value) LeftObLocation = Convert.ToDouble(row["LOB_POS"]);
            if (row.Table.Columns.Contains("RELEM") && row["RELEM"] != DBNull.Value) Relem = Convert.ToString(row["RELEM"]);
            if (row.Table.Columns.Contains("DATE_ADD") && row["DATE_ADD"] != DBNull.Value) DateAdd = Convert.ToDateTime(row["DATE_ADD"]);
            if (row.Table.Columns.Contains("CRNNM") && row["CRNNM"] != DBNull.Value) CRnnm = (ais7EnumSRnnm)Convert.ToInt16(row["CRNNM"]);
            if (row.Table.Columns.Contains("MIRROR") && row["MIRROR"] != DBNull.Value) Mirror = Convert.ToBoolean(row["MIRROR"]);
        }
        #endregion

        #region поток
        /// <summary>
        /// Версия записи: Default - без номера версии (записи ранних версий).
        /// </summary>
        protected enum StreamVersion : short { Default = 0, V1 = 1 }
        const short streamMark = -7;

        /// <summary>
        /// Пишет метку и версию, поверхности (число, затем назначение, тип и данные каждой) и
        /// значения расширенных параметров по порядку списка ExtendedPropList.
        /// </summary>
        public virtual bool ToStream(MemoryStream stream)
        {
            aisBinaryOStream w = new aisBinaryOStream(stream);
            w.Write(streamMark);
            w.Write((short)StreamVersion.V1);
            w.Write((short)SfData.Count);
            foreach (var item in SfData)
            {
                w.Write((short)item.Key);
                w.Write(item.Value.GetType().FullName);
                item.Value.SaveToStream(w);
            }
            foreach (var pi in ExtendedPropList.Where(p => p != null))
            {
                object v = pi.GetValue(this, null);
                if (pi.PropertyType == typeof(double)) w.Write((double)v);
                else if (pi.PropertyType == typeof(bool)) w.Write((short)((bool)v ? 1 : 0));
                else if (pi.PropertyType.IsEnum || pi.PropertyType == typeof(short) || pi.PropertyType == typeof(int)) w.Write(Convert.ToInt32(v));
                else w.Write(Convert.ToString(v) ?? "");
            }
            return true;
        }

        public virtual bool FromStream(MemoryStream stream)
        {
            StreamVersion vers;
            return fromStream(stream, out vers);
        }

        protected bool fromStream(MemoryStream stream, out StreamVersion vers)
        {
            vers = StreamVersion.Default;
            try
            {
                aisBinaryIStream r = new aisBinaryIStream(stream);
                long start = stream.Position;
                if (r.ReadInt16() == streamMark) vers = (StreamVersion)r.ReadInt16();
                else stream.Position = start;
                short n = r.ReadInt16();
                SfData.Clear();
                for (int i = 0; i < n; i++)
                {
                    ais7SfUse use = (ais7SfUse)r.ReadInt16();
                    Type t = typeof(ais7SourceData).Assembly.GetType(r.ReadString());
                    ais7SourceData sd = (ais7SourceData)Activator.CreateInstance(t);
                    sd.LoadFromStream(r);
                    SfData[use] = sd;
                }
                foreach (var pi in ExtendedPropList.Where(p => p != null && p.CanWrite))
                {
                    if (stream.Position >= stream.Length) break;
                    if (pi.PropertyType == typeof(double)) pi.SetValue(this, r.ReadDouble(), null);
                    else if (pi.PropertyType == typeof(bool)) pi.SetValue(this, r.ReadInt16() != 0, null);
                    else if (pi.PropertyType.IsEnum) pi.SetValue(this, Enum.ToObject(pi.PropertyType, r.ReadInt32()), null);
                    else if (pi.PropertyType == typeof(short)) pi.SetValue(this, (short)r.ReadInt32(), null);
                    else if (pi.PropertyType == typeof(int)) pi.SetValue(this, r.ReadInt32(), null);
                    else if (pi.PropertyType == typeof(string)) pi.SetValue(this, r.ReadString(), null);
                }
                return true;
            }
            catch (Exception e)
            {
                aisLogger.Write(e.Message, aisLogItemType.Error, aisLogVerbosity.Normal);
                return false;
            }
        }
        #endregion

        #region результаты расчета
        /// <summary>
        /// Колонны, рассчитанные для нагрузки и норм при текущих данных точки.
        /// </summary>
        protected class ExecutedData : List<ais7PcColumns>
        {
            public ais7PcColumns[] Locate(ais7Nagruzka nagr, ais7PcSnip snip)
            {
                return this.Where(i => i.Nagruzka != null && i.Nagruzka.Id == nagr.Id && i.Snip == snip).ToArray();
            }
        }
        protected ExecutedData execResults = new ExecutedData();
        private string execState;

        /// <summary>
        /// Сбрасывает рассчитанные колонны, если данные точки изменились после расчета.
        /// </summary>
        protected void ClearExecutedData(ais7Nagruzka nagr, ais7PcSnip snip)
        {
            var ms = new MemoryStream();
            ToStream(ms);
            string state = Convert.ToBase64String(ms.ToArray());
            if (state != execState) execResults.Clear();
            execState = state;
        }

        /// <summary>
        /// Знак загружения поверхности: по знаку наибольшей по модулю ординаты.
        /// </summary>
        protected short GetSurfaceSignCommon(ais7SfUse sfUse)
        {
            var sd = this[sfUse];
            if (sd == null) return 1;
            return (short)(Math.Abs(sd.MaxZ) >= Math.Abs(sd.MinZ) ? 1 : -1);
        }

        protected short GetSurfaceSignLocal(ais7SfUse sfUse)
        {
            return GetSurfaceSignCommon(sfUse);
        }
        #endregion

        #region расчет
        /// <summary>
        /// Колонны нагрузки по поверхности: для каждой схемы загружения - поиск невыгодного положения
        /// по сечениям полос, коэффициенты динамики и полос.
        /// </summary>
        internal List<ais7PcColumns> CalculateSurface(ais7SfUse surfaceType, ais7Nagruzka nagr, ais7PcSnip snip, ais7DriveDirection direction)
        {
            return CalculateSurface(surfaceType, nagr, snip, direction, null, Sign);
        }

        internal List<ais7PcColumns> CalculateSurface(ais7SfUse surfaceType, ais7Nagruzka nagr, ais7PcSnip snip)
        {
            return CalculateSurface(surfaceType, nagr, snip, ais7DriveDirection.Forward, null, Sign);
        }

        internal List<ais7PcColumns> CalculateSurface(ais7SfUse surfaceType, ais7Nagruzka nagr, ais7PcSnip snip, ais7DriveDirection direction, short sfSign)
        {
            return CalculateSurface(surfaceType, nagr, snip, direction, null, sfSign);
        }

        internal virtual List<ais7PcColumns> CalculateSurface(ais7SfUse surfaceType, ais7Nagruzka nagr, ais7PcSnip snip, ais7DriveDirection direction, ais7PcCalculate.GetPCharacter getPCh, short sfSign)
        {
            List<ais7PcColumns> rslt = new List<ais7PcColumns>();
            ais7SourceData sd = this[surfaceType];
            if (sd == null || !sd.Valid) return rslt;
            sd.Prepare(this, nagr);
            foreach (var eNagr in nagr.NagruzkaList(direction))
                foreach (var eSxema in sd.GetSxemaList(eNagr, LockNagrInProezd(surfaceType), snip, CIsso))
                {
                    var intervals = eSxema.GetIntervals(psShema, eNagr, direction);
                    if (intervals.Count == 0) continue;
                    var calc = new ais7PcCalculateColonna(this, surfaceType, sfSign, intervals.Select(i => new[] { i.X1, i.X2 }).ToArray(), eNagr, snip, eSxema) { GetChFn = getPCh };
                    ais7PcColumns col = ais7PcCalculateCache.GetPcCalculateCache(this, surfaceType, sfSign, eNagr, snip, eSxema) ?? calc.Columns;
                    col = col.BestColumns(intervals, eNagr.Width, eSxema.Distance, eSxema.MaxColonnCount);
                    eSxema.FilterAstInColumns(col);
                    ais7Lambda lambda = new ais7Lambda(Lambda, sd, col, eNagr, sfSign);
                    col.Nagruzka = eNagr;
                    col.Snip = snip;
                    col.Sxema = eSxema;
                    col.SourceDataType = surfaceType;
                    eSxema.ApplyGDFactor(this, col, GdFactorData, lambda, sd.MN);
                    ais7PcLineFactor.Create(snip).ApplyLineFactor(col, lambda, eNagr);
                    rslt.Add(col);
                }
            return rslt;
        }

        /// <summary>
        /// Экстремальные значения по колоннам: наибольшее (по знаку) полное воздействие.
        /// </summary>
        internal virtual getValuesData getValues(List<ais7PcColumns> columns, ais7PcColumns.CalculateCase clcCase, ais7PassTypeEnum restriction)
        {
            if (columns == null || columns.Count == 0 || columns.Sum(item => item.Count) == 0) return null;
            columns.Sort(new ais7PcColumns.SortByStrain(restriction, Sign));
            ais7PcColumns col = columns.First();
            col.ClcCase = clcCase;
            return new getValuesData() { Values = new Dictionary<ais7SfUse, double> { { CurrentSurface, col.FullStrain(restriction) } }, Columns = col };
        }

        internal getValuesData getValues(List<ais7PcColumns> columns, ais7PassTypeEnum restriction)
        {
            return getValues(columns, ais7PcColumns.CalculateCase.Common, restriction);
        }

        /// <summary>
        /// Отношение несущей способности к воздействию временной нагрузки.
        /// </summary>
        internal virtual CnValue ControlValue(Dictionary<ais7SfUse, double> values, ais7PassTypeEnum restriction)
        {
            double strain = values.ContainsKey(CurrentSurface) ? values[CurrentSurface] : values.Values.FirstOrDefault();
            double strength = Strength + (restriction == ais7PassTypeEnum.WoPedestian ? PedestianWeight : 0);
            if (Math.Abs(strain) < 1e-9) return new CnValue(double.MaxValue);
            return new CnValue(strength / strain);
        }

        /// <summary>
        /// Проверка пропуска нагрузки с ограничением.
        /// </summary>
        public virtual ais7PassType Execute(ais7PassTypeEnum restriction, ais7Nagruzka nagr, ais7PcSnip snip, ais7DriveDirection direction = ais7DriveDirection.Forward)
        {
            var data = getValues(CalculateSurface(CurrentSurface, nagr, snip, direction), restriction);
            if (data == null) return ais7PassType.Unknown(this, nagr, snip, direction);
            double v = ControlValue(data.Values, restriction).Value;
            return new ais7PassType(this, nagr, snip, direction, v >= 1 ? restriction : ais7PassTypeEnum.Denied) { PassValue = v, Columns = data.Columns };
        }

        /// <summary>
        /// Класс по нагрузке (по умолчанию - по первому виду поверхности).
        /// </summary>
        public virtual cpClassData Class(ais7Nagruzka nagr, ais7PcSnip snip)
        {
            var cols = CalculateSurface(CurrentSurface, nagr, snip, ais7DriveDirection.Forward).Where(i => i.Count > 0).ToList();
            if (cols.Count == 0) return cpClassData.Empty;
            return cols.ConvertAll(i => i.Class(Strength, PedestianWeight, nagr, CSurface, MN)).OrderBy(i => i.Class).ThenByDescending(i => i.Weight).First();
        }

        public virtual double NagruzkaForce(ais7Nagruzka nagr, ais7PcSnip snip)
        {
            var cols = CalculateSurface(CurrentSurface, nagr, snip, ais7DriveDirection.Forward);
            return cols.Count == 0 ? 0 : Sign * cols.Max(i => Sign * i.FullStrain(ais7PassTypeEnum.NoLimit));
        }

        /// <summary>
        /// Места, где нагрузка может пройти одиночно (интервалы полос, где проверка выполняется).
        /// </summary>
        public virtual aisIntervals LocatePlace(ais7Nagruzka nagr, ais7PcSnip snip, bool useDynamic, ais7DriveDirection direction)
        {
            aisIntervals rv = new aisIntervals();
            foreach (var col in CalculateSurface(CurrentSurface, nagr, snip, direction))
                foreach (var c in col)
                {
                    // одиночная нагрузка: распределенной части нет, без динамики - без kM
                    double v = c.FullStrain(ais7PassTypeEnum.SingleOnlyAndPlace);
                    if (!useDynamic && !double.IsNaN(c.kM.cValue) && c.kM.cValue != 0) v /= c.kM.cValue;
                    if (ControlValue(new Dictionary<ais7SfUse, double> { { CurrentSurface, v } }, ais7PassTypeEnum.SingleOnlyAndPlace).Value >= 1)
                        rv.Or(new aisInterval(c.X - nagr.Width / 2, c.X + nagr.Width / 2));
                }
            return rv;
        }

        /// <summary>
        /// Интервалы, отраженные относительно оси проезда (для симметричной точки).
        /// </summary>
        public aisIntervals InvertIntervals(aisIntervals list)
        {
            double axis = (CSurface.MaxX + CSurface.MinX);
            aisIntervals rv = new aisIntervals();
            foreach (var i in list) rv.Add(new aisInterval(axis - i.X2, axis - i.X1));
            return rv;
        }
        #endregion

    }

    /// <summary>
    /// Класс нагрузки по проверочной точке.
    /// </summary>
    public class cpClassData
    {
        public double Class { get; set; }
        public double Weight { get; set; }
        public static cpClassData Empty { get { return new cpClassData() { Class = double.NaN, Weight = 0 }; } }
        public override string ToString() { return double.IsNaN(Class) ? "-" : Class.ToString("F2"); }
    }
}
