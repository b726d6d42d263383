/*
 * Holds the pass verdict for one load, code standard and drive direction at a checkpoint, and
 * caches it in the SYS_PCCACHE table under the key c_isso, n, c_nagruzka, direction, snip. Factory
 * methods build single verdicts, and Join merges several of them into one. ToDatabase writes a
 * verdict by updating or inserting. FromDatabase reads a cached row, possibly one stored for a
 * similar load picked by LocateNagruzka, and Recalculate rescales its stored columns.
 * ais7PassTypeInt adds the list of lateral intervals where the load may travel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using MimeBex;
using AisDatabaseCore;
using AisIssoEnum;
using AisLog;
using TallaRel;
using AisModuleCore;
using AisSysUtils;
using TorvoTra.Calculate;
using TorvoTra.CheckPoint;
using TorvoTra.SfData;

namespace TorvoTra.PassType
{
    /// <summary>
    /// Only DataMember members are serialized, so CpData, PassValue, PassValueMovingLoad and
    /// notAllClc are not carried over.
    /// </summary>
    [DataContract]
    public class ais7PassType
    {
        /// <summary>
        /// Shared by all instances and keyed by load id. Only GetNagruzka adds entries, and nothing
        /// in this class removes them.
        /// </summary>
        static Dictionary<int, ais7Nagruzka> NagruzkaCache = new Dictionary<int, ais7Nagruzka>();

        public const double PassValueEdge = 1.5;
        /// <summary>
        /// Lowest similarity score at which LocateNagruzka uses a cached load in place of the
        /// requested one. A score of 0.75 is accepted and 0.6 is rejected.
        /// </summary>
        public const double NagruzkaEqPercent = 0.7;

        [DataMember]
        public ais7PassTypeEnum PassType { get; protected set; }

        /// <summary>
        /// Maps verdict kinds to image ids: 1 for no limit, 2 for restricted kinds, 3 for denied, 0
        /// otherwise. It adds 4 when Join saw an Unknown input, so Denied with an unknown part
        /// gives 7.
        /// </summary>
        public int ImageId
        {
            get
            {
                switch (PassType)
                {
                    case ais7PassTypeEnum.NoLimit: return 1 + (notAllClc ? 4 : 0);
                    case ais7PassTypeEnum.Denied: return 3 + (notAllClc ? 4 : 0);
                    case ais7PassTypeEnum.WoPedestian:
                    case ais7PassTypeEnum.Speed10:
                    case ais7PassTypeEnum.SingleOnly:
                    case ais7PassTypeEnum.SingleOnlyAndPlace:
                        return 2 + (notAllClc ? 4 : 0);
                    default: return 0;
                }
            }
        }

        [DataMember]
        public ais7Nagruzka Nagruzka { get; set; }

        /// <summary>
        /// Stays 1 unless FromDatabase sets it to the LocateNagruzka score. Recalculate scales axle
        /// forces by 2 - NEquals, so 0.8 gives 1.2.
        /// </summary>
        [DataMember]
        public double NEquals { get; set; } = 1;

        [DataMember]
        public ais7PcSnip Snip { get; set; }

        public ais7DriveDirection DriveDirection { get; set; }

        /// <summary>  Для свойства DriveDirection в виде int  </summary>
        [DataMember]
        public Int16 DirectionInt
        {
            // DriveDirection itself is not a DataMember, so the direction is serialized only
            // through this short value.
            get { return (short)DriveDirection; }
            set { DriveDirection = (ais7DriveDirection)value; }
        }

        public ais7CheckPoint CpData { get; internal set; }

        public virtual bool Allowed
        {
            // PassValue starts at 0, so verdicts built without setting it report not allowed.
            get { return PassValue >= 1; }
        }

        /// <summary>
        /// Set only by Join, when any merged verdict is Unknown. It changes ImageId and ToString.
        /// </summary>
        private bool notAllClc = false;

        /// <summary>  Значение ограничения проезда. Больше или равно 1 - проезд разрешен  </summary>
        public double PassValue { get; set; }
        public double PassValueMovingLoad { get; set; }

        /// <summary>
        /// Each get deserializes ColumnsData into a new object, and gives an empty collection when
        /// there is no data. Edits to the result are kept only after assigning it back, as
        /// Recalculate does.
        /// </summary>
        internal ais7PcColumns Columns
        {
            get
            {
                if (ColumnsData == null) return new ais7PcColumns();
                return ais7PcColumns.FromBytes(CpData, ColumnsData);
            }
            set { ColumnsData = aisXmlSerializer.ToBytes(ais7PcColumns.xmlSaver.fromObject(value)); }
        }
        [DataMember]
        public byte[] ColumnsData { get; set; }

        public ais7PassType(ais7CheckPoint cpData, ais7Nagruzka n, ais7PcSnip s, ais7DriveDirection dir, ais7PassTypeEnum pt)
        {
            CpData = cpData;
            Nagruzka = n;
            Snip = s;
            PassType = pt;
            DriveDirection = dir;
        }

        public override string ToString()
        {
            return notAllClc ? aisEnum.GetEnumDescription(ais7PassTypeEnum.Unknown) : aisEnum.GetEnumDescription(PassType);
        }

        public virtual ais7PassType Mirror
        {
            // The base verdict has no mirrored form. The interval subclass overrides this.
            get { return null; }
        }

        public static ais7PassType Unknown(ais7Nagruzka nn, ais7PcSnip snip, ais7DriveDirection dir)
        {
            return Unknown(null, nn, snip, dir);
        }

        public static ais7PassType Unknown(ais7CheckPoint cpData, ais7Nagruzka nn, ais7PcSnip snip, ais7DriveDirection dir)
        {
            return new ais7PassType(cpData, nn, snip, dir, ais7PassTypeEnum.Unknown);
        }

        public static ais7PassType Denied(ais7Nagruzka nn, ais7PcSnip snip, ais7DriveDirection dir)
        {
            return Denied(null, nn, snip, dir);
        }

        public static ais7PassType Denied(ais7CheckPoint cpData, ais7Nagruzka nn, ais7PcSnip snip, ais7DriveDirection dir)
        {
            return new ais7PassType(cpData, nn, snip, dir, ais7PassTypeEnum.Denied);
        }

        public static ais7PassType NoLimit(ais7Nagruzka nn, ais7PcSnip snip, ais7DriveDirection dir)
        {
            // PassValue 1 makes Allowed true for this factory alone.
            return new ais7PassType(null, nn, snip, dir, ais7PassTypeEnum.NoLimit){ PassValue = 1 };
        }

        public static ais7PassType Join(ais7Nagruzka nagruzka, ais7PcSnip snip, ais7DriveDirection dir, ais7PassType[] list)
        {
            // With no inputs the merged verdict is Unknown.
            if (list.Length == 0)
                return new ais7PassType(null, nagruzka, snip, dir, ais7PassTypeEnum.Unknown);

            // The merged kind is the input kind with the highest numeric enum value.
            ais7PassTypeEnum rv = (ais7PassTypeEnum)list.Max(item => (int)item.PassType);
            if (rv == ais7PassTypeEnum.SingleOnlyAndPlace)
            {
                aisIntervals intList = null;
                // The first interval verdict seeds the intersection and each later one narrows it
                // with And. Inputs without intervals add nothing.
                foreach (var item in list)
                    if (item is ais7PassTypeInt)
                        if (intList == null) intList = new aisIntervals((item as ais7PassTypeInt).IntervalList);
                        else intList.And((item as ais7PassTypeInt).IntervalList);

                ais7PassType result;
                // If no interval input exists or the intersection is empty, no position is
                // allowed, so the result is Denied.
                if (intList != null && intList.Count != 0)
                {
                    result = new ais7PassTypeInt(null, nagruzka, snip, dir, intList);
                    result.notAllClc = list.Any(i => i.PassType == ais7PassTypeEnum.Unknown);
                }
                else
                {
                    result = new ais7PassType(null, nagruzka, snip, dir, ais7PassTypeEnum.Denied);
                    result.notAllClc = list.Any(i => i.PassType == ais7PassTypeEnum.Unknown);
                }

                return result;
            }

            return new ais7PassType(null, nagruzka, snip, dir, rv)
            {
                notAllClc = list.Any(i => i.PassType == ais7PassTypeEnum.Unknown)
            };
        }

        public virtual void ToDatabase()
        {
            // With no column data there is nothing to store. Compare checkpoints return quietly
            // and all other checkpoints log a warning.
            if (ColumnsData == null)
            {
                //Для compareRealCp данных в БД нет
                if (CpData is ais7CheckPoint_Compare) return;
                aisLogger.Write("Сведения для сохранения в БД отсутствуют", aisLogItemType.Warning, aisLogVerbosity.Normal);
                return;
            }

            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            //Если есть запись о cp в БД - обновля ем ее, иначе создаем новую
            string sql = null;
            // Counts rows with the full five-part key to choose between update and insert. A NaN
            // PassValue is written as SQL null and any other value as text with three decimals.
            int count = (int)db.ExecSQLScalar($"select count(*) from SYS_PCCACHE where c_isso={CpData.CIsso} and  n={CpData.N} and  c_nagruzka={Nagruzka.Id} and direction={DirectionInt} and snip = {(short)Snip} ");
            if (count > 0)
                sql = $"update SYS_PCCACHE set " +
                      $" pass_type={(short)PassType}, allowed={(double.IsNaN(PassValue) ? "null" : PassValue.ToDbString("F3"))}, data={aisDbDataTypeEnumerator.ValueToSQLString(ColumnsData.ToArray())} " +
                      $"where c_isso={CpData.CIsso} and  n={CpData.N} and  c_nagruzka={Nagruzka.Id} and direction={DirectionInt} and snip = {(short)Snip} ";
            else
                sql =
                    $@"insert into SYS_PCCACHE (c_isso, n, c_nagruzka, direction, snip, pass_type, allowed, data) 
                            values ({CpData.CIsso}, {CpData.N}, {Nagruzka.Id}, {DirectionInt}, {(short)Snip}, {(short)PassType}, {(double.IsNaN(PassValue) ? "null" : PassValue.ToDbString("F3"))}, {aisDbDataTypeEnumerator.ValueToSQLString(ColumnsData.ToArray())})";

            db.ExecSQL(sql);
        }

        /// <summary>  Получить нагрузку из кэша/БД  </summary>
        static ais7Nagruzka GetNagruzka(int id)
        {
            // A cached id returns the same load instance on each call, so the load is created once
            // per id.
            if (NagruzkaCache.ContainsKey(id)) return NagruzkaCache[id];

            ais7Nagruzka nagruzka = ais7Nagruzka.Create(id);
            NagruzkaCache.Add(id, nagruzka);

            return nagruzka;
        }

        /// <summary>
        /// Reads the distinct load ids cached for this checkpoint, direction and code standard. If
        /// the requested id is among them, the load is returned with a score of 1. Otherwise each
        /// cached load is scored by Equals against the requested load's density envelope. The best
        /// one is taken if its score reaches NagruzkaEqPercent. nEquals gets that best score even
        /// when it is rejected, or 0 if nothing is cached.
        /// </summary>
        static ais7Nagruzka LocateNagruzka(ais7CheckPoint CpData, ais7Nagruzka Nagruzka, ais7DriveDirection DirectionInt, ais7PcSnip Snip, out double nEquals)
        {
            nEquals = 1;

            //Проверяем есть ли нагрузка в БД, ищем похожую
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            string sql = $"select distinct c_nagruzka from SYS_PCCACHE where c_isso={CpData.CIsso} and n={CpData.N} and direction={(int)DirectionInt} and snip = {(short)Snip} ";
            int[] IdsArranged = db.ExecSQLReader(sql).Select().ToList().ConvertAll(item => Convert.ToInt32(item[0])).ToArray();
            if (IdsArranged.Contains(Nagruzka.Id))
                return Nagruzka;

            aisPoints2D nDensity = Nagruzka.Density;

            //Ищем нагрузоку с максимально похожей огибающей
            List<ais7Nagruzka> ngList = IdsArranged.ToList().ConvertAll(id => GetNagruzka(id)).OrderByDescending(i => i.Equals(nDensity)).ToList();
            nEquals = ngList.Count > 0 ? ngList.First().Equals(nDensity) : 0;
            if (nEquals >= NagruzkaEqPercent)
            {
                aisLogger.Write($"Выбрана нагрузка {ngList.First().Name}, n:{nEquals} (#{CpData.CIsso}.{CpData.N})", aisLogItemType.Info, aisLogVerbosity.Normal);
                return ngList.First();
            }

            return Nagruzka;
        }

        public static ais7PassType FromDatabase(ais7CheckPoint CpData, ais7Nagruzka Nagruzka, ais7DriveDirection DirectionInt, ais7PcSnip Snip)
        {
            double nEquals;
            ais7Nagruzka serialNagruzka = LocateNagruzka(CpData, Nagruzka, DirectionInt, Snip, out nEquals);

            string sql = $"select * from SYS_PCCACHE " +
                $"where c_isso={CpData.CIsso} and n={CpData.N} and  c_nagruzka={serialNagruzka.Id} and direction={(int)DirectionInt} and snip = {(short)Snip} ";

            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // The row is read under the id of the substitute load, but the verdict is built for
            // the requested load.
            DataRow row = db.ExecSQLReader(sql).Select().FirstOrDefault();
            if (row != null)
            {
                // A null allowed value becomes 0.001, which is below 1, so the verdict reads as
                // not allowed.
                ais7PassType rv = new ais7PassType(CpData, Nagruzka, Snip, DirectionInt, (ais7PassTypeEnum)Convert.ToInt32(row["pass_type"]))
                {
                    PassValue = row["allowed"] == DBNull.Value ? 0.001 : Convert.ToDouble(row["allowed"]),
                    ColumnsData = (byte[])row["data"],
                    NEquals = nEquals
                };

                // Column data stored for a different load must be rescaled. If the rescaled result
                // fails the check, null tells the caller there is no usable cache.
                if (Nagruzka.Id != serialNagruzka.Id)
                    if (!rv.Recalculate(serialNagruzka))
                        return null;

                return rv;
            }
            else
                return null;
        }

        /// <summary>Пересчет параметров сохраненной нагрузки под новую нагрузку</summary>
        /// <returns>false - случилась беда. отказ от сохраненной информации, нужно перечитать параметры и пересчитать</returns>
        bool Recalculate(ais7Nagruzka oldNagruzka)
        {
            // Each axle position of the old load gets a force: new full weight × new density
            // ordinate at that position × (2 - NEquals). For weight 300, ordinate 0.1 and NEquals
            // 0.8 this gives 300 × 0.1 × 1.2 = 36. The ratio of full weights scales the columns as
            // well.
            aisPoints2D nDensity = Nagruzka.Density;
            double[] FF = oldNagruzka.Axles.ConvertAll(item =>
                Nagruzka.FullWeight * nDensity.GetOrdinat(item.AbsoluteY) * (2.0 - NEquals)).ToArray();

            double weightRatio = Nagruzka.FullWeight / oldNagruzka.FullWeight;

            ais7PcColumns columns = Columns;
            foreach (var item in columns)
                item.Recalculate(FF, weightRatio);

            // Assigning back re-serializes the rescaled columns into ColumnsData, so ToDatabase
            // and later reads see them.
            Columns = columns;

            // Runs the no-limit control check on the rescaled columns. A value below 1 rejects the
            // substitute load.
            double v2 = CpData.ControlValue(CpData.getValues(new List<ais7PcColumns>(new[]{Columns}), ais7PassTypeEnum.NoLimit).Values, ais7PassTypeEnum.NoLimit).Value;
            if (v2 < 1.0)
                aisLogger.Write($"Нагрузка {oldNagruzka.Name} отклонена со значением {v2:f2}", aisLogItemType.Warning, aisLogVerbosity.Normal);

            return v2 >= 1.0;
        }

        public virtual object getObject3D
        {
            // The 3D view type is looked up by name through the coordinator and created with no
            // arguments.
            get { return Activator.CreateInstance(aisAppCoordinator.GetType("AisPcUI.Sf3DControls.ais7PassType3D")); }
        }

    }

#pragma warning disable 0660, 0661
    /// <summary>  Разрешение на проезд, только по определенным путям (интервалам)  </summary>
    [DataContract]
    public class ais7PassTypeInt : ais7PassType
    {
        /// <summary>
        /// The kind is always SingleOnlyAndPlace here. The base Join creates this subclass only
        /// when the interval intersection is not empty.
        /// </summary>
        internal ais7PassTypeInt(ais7CheckPoint cpData, ais7Nagruzka n, ais7PcSnip s, ais7DriveDirection dir, aisIntervals intList) : base(cpData, n, s, dir, ais7PassTypeEnum.SingleOnlyAndPlace)
        {
            IntervalList = intList;
        }

        /// <summary>  Список интервалов расположения нагрузки  </summary>
        [DataMember]
        public aisIntervals IntervalList { get; protected set; }

        public override bool Allowed
        {
            // Permission depends on having at least one interval, not on PassValue.
            get { return IntervalList.Count > 0; }
        }

        public override ais7PassType Mirror
        {
            get
            {
                // With a checkpoint, the intervals are inverted by it for the opposite direction.
                // Without one, the same list is reused.
                return new ais7PassTypeInt(CpData, Nagruzka, Snip, DriveDirection, CpData == null ? IntervalList : CpData.InvertIntervals(IntervalList));
            }
        }

        public override string ToString()
        {
            return $"{base.ToString()} ({IntervalList.ToString()})";
        }

        public override object getObject3D
        {
            // The interval list is passed to the 3D view constructor so it can show the allowed
            // positions.
            get { return Activator.CreateInstance(aisAppCoordinator.GetType("AisPcUI.Sf3DControls.ais7PassTypeInt3D"), IntervalList); }
        }
    }
}
