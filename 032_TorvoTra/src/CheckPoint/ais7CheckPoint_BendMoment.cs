/*
 * Implements a bending strength check on a single influence surface. It holds the editable
 * parameters: the check kind, the limit value, the design effects of permanent, pedestrian and
 * other loads, and a coefficient. It serializes them together with an optional beam scheme and
 * validates the inputs with warnings and errors. Strength is the limit minus the three design
 * effects, and both Class and NagruzkaForce compute lane data on the Single surface and reduce it
 * to a best class or a signed extreme force. The check kinds shown in the editor depend on the
 * subtype through getList. GetLim reads the catalogue limit from the database according to the
 * chosen kind.
 */
using MimeBex;
using AisIssoCore;
using AisIssoCore.IssoShema;
using AisIssoEnum;
using AisLog;
using TallaRel;
using AisModuleCore;
using AisDatabaseCore;
using TorvoTra.SfData;
using TorvoTra.PsModels;
using TorvoTra.Calculate;
using TorvoTra.PassType;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using AisSysUtils;

namespace TorvoTra.CheckPoint
{
	/// <summary>
	/// Контрольная точка класса прочности при плоском изгибе
	/// </summary>
	[DataContract]
    [AvailableCPType(CPType = CpSubType.st10)]
    [AvailableCPType(CPType = CpSubType.st20)]
    [AvailableCPType(CPType = CpSubType.st22)]
    [AvailableCPType(CPType = CpSubType.st24)]
    [AvailableCPType(CPType = CpSubType.st30)]
    [AvailableCPType(CPType = CpSubType.st32)]
    [AvailableCPType(CPType = CpSubType.st80)]
    [AvailableCPType(CPType = CpSubType.st90)]
    [AvailableCPType(CPType = CpSubType.st100)]
    [AvailableCPType(CPType = CpSubType.st610)]
    [AvailableCPType(CPType = CpSubType.st630)]
    [AvailableCPType(CPType = CpSubType.st632)]
    public class ais7CheckPoint_BendMoment:ais7CheckPoint
	{
        /// <summary>
        /// Returns the MD5 of the surface data plus the check kind, so H2 and H3 both change when
        /// either the surface or cpVid changes.
        /// </summary>
        public override byte[] H2
        {
            get
            {
                return ValueHash;
            }
        }

        public override byte[] H3
        {
            get
            {
                return H2;
            }
        }

        /// <summary>
        /// Maps a subtype to the check kinds allowed for cpVid; subtypes not in the switch give
        /// null. For example st20 offers four kinds, while st22 offers only BeamM.
        /// </summary>
        protected virtual Array getList(CpSubType CpTypeId)
        {
            ais7EnumCpTypePs[] res = null;

            switch (CpTypeId)
            {
                case CpSubType.st10:
                case CpSubType.st12:
                case CpSubType.st610:
                    res = new ais7EnumCpTypePs[] { ais7EnumCpTypePs.BeamM, ais7EnumCpTypePs.BeamQ };
                    break;

                case CpSubType.st20:
                    res = new ais7EnumCpTypePs[] { ais7EnumCpTypePs.BeamM, ais7EnumCpTypePs.BeamQ, ais7EnumCpTypePs.NormalStress, ais7EnumCpTypePs.ShearStress };
                    break;

                case CpSubType.st22:
                    res = new ais7EnumCpTypePs[] { ais7EnumCpTypePs.BeamM };
                    break;

                case CpSubType.st24:
                    res = new ais7EnumCpTypePs[] { ais7EnumCpTypePs.BeamQ };
                    break;

                case CpSubType.st30:
                case CpSubType.st32:
                case CpSubType.st630:
                case CpSubType.st632:
                    res = new ais7EnumCpTypePs[] { ais7EnumCpTypePs.LongitudinalForce, ais7EnumCpTypePs.NormalStress };
                    break;

                case CpSubType.st80:
                    res = new ais7EnumCpTypePs[] { ais7EnumCpTypePs.SupportReaction };
                    break;

                case CpSubType.st90:
                    res = new ais7EnumCpTypePs[] { ais7EnumCpTypePs.AvRangeDistance };
                    break;

                case CpSubType.st100:
                    res = new ais7EnumCpTypePs[] { ais7EnumCpTypePs.AvRangeAngle };
                    break;
            }

            return res;
        }

        public override string Description
        {
            get
            {
                return "Прочность при плоском изгибе";
            }

        }

        public override bool CanImpactCalculate
        {
            get { return true; }
        }

        /// <summary>
        /// Serializes the point and rebuilds the beam scheme from those bytes for this structure
        /// and span. It then hashes the re-serialized scheme, and any exception yields null.
        /// </summary>
        private byte[] GetHash()
        {
            try
            {
                MemoryStream m = new MemoryStream();
                ToStream(m);
                object d = m.ToArray();
                if ((d != DBNull.Value) && (d is byte[]))
                {
                    ais7GbBeamSxema gbsh = ais7GbBeamSxema.FromMemoryStream(new MemoryStream((byte[])d), CIsso, Nps);//общий случай. возможна ошибка, если схема есть в базе неАИСПК
                    return new MD5CryptoServiceProvider().ComputeHash(gbsh.ToMemoryStream().ToArray());
                }
            }
            catch
            { }

            return null;
        }

        /// <summary>
        /// Вид проверки
        /// </summary>
        [OrderID(10), Description("Вид проверки"), Category("Расширенные параметры"), EditorType(EditorTypeAttribute.EType.ComboDropDownList, null)]
        [DataMember]
        public ais7EnumCpTypePs cpVid { get; set; }

        /// <summary>
        /// Exposes the selected check kind as a single integer element.
        /// </summary>
        public override int[] ExTypeId
        {
            get
            {
                return new int[] { (int)cpVid };
            }
        }

        public override Array EnumList(PropertyInfo pi)
        {
            // Only the cpVid property gets a value list, filtered by the current subtype; every
            // other property gets null.
            return pi.Name == "cpVid" ? getList(CpTypeId) : null;
        }


        public override ais7SfUse CurrentSurface
        {
            get
            {
                return ais7SfUse.Single;
            }
        }

        /// <summary>
        /// Slot order is limit, permanent, pedestrian, other, and the setter and ExValuesCatalog
        /// use the same order.
        /// </summary>
        public override double[] ExValues
        {
            get
            {
                return new double[] { myStrength, constLoad, constPesh, constOther };
            }
            set
            {
                // A null array or one with fewer than four elements is ignored and leaves all four
                // fields unchanged.
                if ((value != null) && (value.Length > 3))
                {
                    myStrength = value[0];
                    constLoad = value[1];
                    constPesh = value[2];
                    constOther = value[3];
                }
            }
        }

        /// <summary>
        /// Only the first slot comes from the catalogue and the other three are NaN. Any exception
        /// in GetLim, including an empty query result, turns the limit into NaN.
        /// </summary>
        public override double[] ExValuesCatalog
        {
            get
            {
                double alfa, betta;
                double lim;

                try
                {
                    lim = GetLim(out alfa, out betta);
                }
                catch
                {
                    lim = double.NaN;
                }

                return new double[] { lim, double.NaN, double.NaN, double.NaN };
            }
        }

        public override string CpType
        {
            get
            {
                string Res = base.CpType;
                // With base text "X" and check kind description "Y" this returns "X. Y"; with
                // empty base text it returns just "Y".
                return string.IsNullOrEmpty(Res) ? cpVid.GetEnumDescription() : String.Join(". ", new String[] { Res, cpVid.GetEnumDescription() });
            }
        }

        /// <summary>
        /// Предельное значение силы, Н либо Н*м
        /// </summary>
        [OrderID(20), Description("Предельное значение"), Category("Расширенные параметры"), EditorType(EditorTypeAttribute.EType.TextFormatted, "F3")]
        [DataMember]
        public virtual double myStrength { get; set; }

        /// <summary>
        /// Allowed range is 0.001 to 1.5, the same bounds FromStream checks. It is hidden in the
        /// grid but still listed in ExtendedPropList.
        /// </summary>
        [OrderID(25), Description("Коэфф. влияния доп. факторов"), Category("Расширенные параметры"), EditorType(EditorTypeAttribute.EType.TextValueEdges, "F3"), ValueEdges(0.001, 1.5), Visible(false)]
        [DataMember]
        public double kStrength { get; set; }
        
        [DataMember]
        private double myStrengthClc = 0;

        public override bool UseKgEq1
        {
            // True only for the four listed norms and only while the limit is effectively zero,
            // below 0.0001 in magnitude.
            get { return new ais7PcSnip[] { ais7PcSnip.sn38, ais7PcSnip.sn43, ais7PcSnip.sn48, ais7PcSnip.sn53 }.Contains(Snip) && Math.Abs(myStrength) < 0.0001; }
        }

        /// <summary>
        /// Расчетное воздействие от постоянной нагрузки, Н либо Н*м
        /// </summary>
        [OrderID(30), Description("Расчетное воздействие от постоянной нагрузки"), Category("Расширенные параметры"), EditorType(EditorTypeAttribute.EType.TextValueEdges, "F3")]
        [DataMember]
        public double constLoad { get; set; }

        /// <summary>
        /// Расчетное воздействие от пешеходной нагрузки, Н либо Н*м
        /// </summary>
        [OrderID(40), Description("Расчетное воздействие от пешеходной нагрузки"), Category("Расширенные параметры"), EditorType(EditorTypeAttribute.EType.TextValueEdges, "F3")]
        [DataMember]
        public double constPesh { get; set; }

        /// <summary>
        /// Расчетное воздействие от прочих нагрузок, Н
        /// </summary>
        [OrderID(50), Description("Расчетное воздействие от прочих нагрузок"), Category("Расширенные параметры"), EditorType(EditorTypeAttribute.EType.TextValueEdges, "F3")]
        [DataMember]
        public double constOther { get; set; }

        public override double PedestianWeight
        {
            get
            {
                // Pedestrian weight is taken directly from the pedestrian design effect.
                return constPesh;
            }
        }

        /// <summary>
        /// Optional beam scheme. ToStream writes it only when it is not null, and FromStream
        /// restores it.
        /// </summary>
        [DataMember]
        public ais7BeamSxema SourceCalculateData { get; set; }
        /// <summary>
        /// Writes the surface through the binary writer, then the check kind as a short, and hashes
        /// the bytes with MD5. CSurface must be an ais7Surface, otherwise the cast gives null and
        /// the call throws.
        /// </summary>
        public byte[] ValueHash
		{
			get
			{
				MemoryStream m = new MemoryStream();
				aisBinaryOStream bs = new aisBinaryOStream(m);
                (CSurface as ais7Surface).SaveToStream(bs);
				bs.Write((short)cpVid);
				return new MD5CryptoServiceProvider().ComputeHash(m.ToArray());
			}
		}
        public override short Nnk
        {
            get
            {
                // For span kinds C12 and C14 the element number is the span number Nps, and other
                // kinds defer to the base. The setter always goes to the base.
                switch (TypeNK)
                {
                    case ais7EnumS_TYPNK.C12:
                    case ais7EnumS_TYPNK.C14:
                        return Nps;
                }

                return base.Nnk;
            }
            set
            {
                base.Nnk = value;
            }
        }

        /// <summary>
        /// Zero means no explicit sign, and Sign then derives one.
        /// </summary>
        private short fSign = 0;

        /// <summary>
        /// Registers a plain ais7Surface under the Single slot with coefficient 1.
        /// </summary>
        public ais7CheckPoint_BendMoment():base()
		{
            kStrength = 1;
            SfData.Add(CurrentSurface, new ais7Surface());
		}

        public ais7CheckPoint_BendMoment(CpSubType cpSubType) : base(cpSubType)
        {
            kStrength = 1;
            SfData.Add(CurrentSurface, new ais7Surface());
        }

        public override string ToString()
		{
			// The output reads "N. type №Nps. check kind. element", because the placeholder
			// indices are not in sequence.
			return String.Format("{0}. {2} №{3}. {1}. {4}", N, cpVid.GetEnumDescription(), TypeNK.GetEnumDescription(), Nps, Relem);
		}

		public override bool ToStream(MemoryStream stream)
		{
			// Base data is written first. The scheme bytes follow only when a scheme exists, and
			// FromStream reads them from where the base leaves the stream.
			base.ToStream(stream);
			if (SourceCalculateData != null)
            {
				aisBinaryOStream m = new aisBinaryOStream(stream);
                MemoryStream ms;

                ms = SourceCalculateData.ToMemoryStream();

                // FromStream reads an Int32 length followed by that many bytes, so this write has
                // to produce that layout.
                m.Write(ms.ToArray());
            }
			
			return true;
		}

		protected override void InitDefault()
		{
			// Resets to BeamM with a fresh Single surface, zero limit and loads, and coefficient
			// 1.
			cpVid = ais7EnumCpTypePs.BeamM;
            SfData.Clear();
            SfData.Add(CurrentSurface, new ais7Surface());
			myStrength = 0;
			constLoad = 0;
			constPesh = 0;
            constOther = 0;
            kStrength = 1;
        }

        public override bool FromStream(MemoryStream stream)
        {
            bool res = base.FromStream(stream);

            // When the read coefficient lies outside 0.001 to 1.5, the stream moves back 8 bytes
            // (one double) so the next read starts at that value, and the coefficient is set to 1.
            if ((kStrength < 0.001) || (kStrength > 1.5))
            {
                stream.Seek(-8, SeekOrigin.Current);
                kStrength = 1;
            }

            if (res)
            {
                long pStart = stream.Position;

                BinaryReader br = new BinaryReader(stream);
                try
                {
                    // Reads an Int32 length and then that many bytes, and a zero length gives a
                    // null scheme. Any read or parse failure also leaves the scheme null, and the
                    // method still returns true.
                    MemoryStream ms = new MemoryStream(br.ReadBytes(br.ReadInt32()));
                    
                    SourceCalculateData = ms.Length > 0 ? ais7BeamSxema.FromMemoryStream(ms, CIsso, Nps) : null;
                }
                catch
                {
                    SourceCalculateData = null;
                }

                return true;
            }
            else
                return res;
        }

            public override PropertyInfo[] ExtendedPropList//ordered list
        {
            get
            {
                // The array order sets the order of the extended properties, including the hidden
                // kStrength.
                return new PropertyInfo[] { GetType().GetProperty("cpVid"), GetType().GetProperty("myStrength"), GetType().GetProperty("constLoad"), GetType().GetProperty("constPesh"), GetType().GetProperty("constOther"), GetType().GetProperty("kStrength") };
            }
        }

        /// <summary>
        /// получение информации о несущей способности
        /// </summary>
        public double GetLim(out double alfa, out double betta)
        {
            // Both outputs stay NaN unless the check kind is BeamQ and their columns hold values.
            alfa = double.NaN;
            betta = double.NaN;

            // Joins the span to its type and beam records by structure code and span number, with
            // both values inserted by string formatting.
            string SQLText = string.Format(@"select S_TYPPRO.I_TYPPRO, S_GB_BEAM.M_LIM, S_GB_BEAM.Q_LIM, S_GB_BEAM.alfa, S_GB_BEAM.betta
                    from I_PS
	                    left outer join S_GBPS on s_gbps.ID = i_ps.C_TYPPRO
	                    left outer join S_TYPPRO on s_typpro.C_TYPPRO = i_ps.C_TYPPRO
	                    left outer join S_GB_BEAM on S_GB_BEAM.ID_BEAM = S_GBPS.ID_BEAM
                    where i_ps.C_ISSO = {0} and i_ps.N_PS = {1}", CIsso, Nps);

            var DB = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            
            DataTable DT = DB.ExecSQLReader(SQLText);

            double res = double.NaN;

            // Only the first row is used, and an empty result makes First throw. BeamM reads
            // M_LIM, BeamQ reads Q_LIM with alfa and betta, and any other kind returns NaN.
            switch (cpVid)
            {
                case ais7EnumCpTypePs.BeamM:
                    res =  DT.Select().First()["M_LIM"] != DBNull.Value ? Convert.ToDouble(DT.Select().First()["M_LIM"]) : double.NaN;
                    break;
                case ais7EnumCpTypePs.BeamQ:
                    res = DT.Select().First()["Q_LIM"] != DBNull.Value ? Convert.ToDouble(DT.Select().First()["Q_LIM"]) : double.NaN;
                    alfa = DT.Select().First()["alfa"] != DBNull.Value ? Convert.ToDouble(DT.Select().First()["alfa"]) : double.NaN;
                    betta = DT.Select().First()["betta"] != DBNull.Value ? Convert.ToDouble(DT.Select().First()["betta"]) : double.NaN;
                    break;
            }

            return res;
        }

        /// <summary>
        /// отладочная функция
        /// </summary>
        public override void SaveDataToCSV(string fileName, ais7SfUse index)
		{
			// After the base export, the point's left boundary is copied into the surface, and a
			// near-zero Lambda is set to the surface's MaxY.
			base.SaveDataToCSV(fileName, index);
				((SfData[index] as ais7Surface)).LeftObLocation = LeftObLocation;

            if (Lambda < double.Epsilon) Lambda = SfData[index].MaxY;
        }


        public override short Sign
        {
            // Priority order is explicit fSign, then the sign of a nonzero limit, then the sign of
            // the surface volume. For example, fSign 0 and limit -500 give -1, while limit 0 and
            // volume 2.4 give 1.
            get { return (fSign != 0) ? fSign : ((Math.Abs(myStrength) > 0) ? (short)Math.Sign(myStrength) : (short)Math.Sign((CSurface as ais7Surface).Volume)); }
            set { fSign = value; }
        }

        public override double Strength
        {
            get
            {
                // For example, limit 1000 with loads 300, 50 and 100 leaves 550 for the moving
                // load. The setter stores the limit itself, not the remainder.
                return myStrength - constLoad - constOther - constPesh;
            }

            set
            {
                myStrength = value;
            }
        }

        public override ais7CpCheckData CheckData()
        {
            // Collects all warnings, critical errors and messages into one result rather than
            // stopping at the first problem.
            ais7CpCheckData Res = new ais7CpCheckData();
            
            if (psShema.GetItems(ais7PsShemaItemType.drive).Length == 0) Res.Add(this, "Отсутствует описание проезда (ширина проезда) на мостовом полотне", aisLogItemType.Warning); //1		
            if (Lambda <= double.Epsilon && myStrength == 0) Res.Add(this, @"Отсутствует значение ""Лямбда"", при отсутстсвующем значении несущей способности", aisLogItemType.Warning); //1
            if (Math.Abs(myStrength) < double.Epsilon && CRnnm == 0) Res.Add(this, @"Отсутствует значение ""Проектные нагрузки"", при отсутстсвующем значении несущей способности", aisLogItemType.Warning); //1

            if (CpDataRow["LOB_POS"] == DBNull.Value) Res.Add(this, @"Отсутствует значение ""Положение левой границы проезда относительно левой границы ПВ, м""", aisLogItemType.Critical); //2

            // A surface with fewer than three points counts as having no data.
            if (((SfData[ais7SfUse.Single] as ais7Surface).PointsList as List<aisVector3D>).Count < 3)
                Res.Add(this, "Отсутствуют данные поверхности влияния", aisLogItemType.Critical); //2
            // Critical when there are no drive intervals or the surface's X range does not cover
            // the lowest and highest interval ends. For example, intervals [1,4] and [9,6] need
            // MinX <= 1 and MaxX >= 9.
            if (psShema.DriveIntervals(true).Length == 0 || !((((SfData[ais7SfUse.Single] as ais7Surface).MinX <= psShema.DriveIntervals(true).ToList().Select(item => Math.Min(item[0], item[1])).Min()) && ((SfData[ais7SfUse.Single] as ais7Surface).MaxX >= psShema.DriveIntervals(true).ToList().Select(item => Math.Max(item[0], item[1])).Max()))))
                Res.Add(this, "Поверхность влияния не покрывает возможные интервалы движения нагрузки или отсутствует информация о проезде на мостовом полотне", aisLogItemType.Critical); //2

            // Span kinds need exactly one span row with material, static system and type filled.
            // Support kind S3 needs exactly one support row with material and type filled.
            switch (TypeNK)
            {
                case ais7EnumS_TYPNK.C12:
                case ais7EnumS_TYPNK.C14:
                    DataTable dtTypeConstruction_F2 = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(string.Format("select c_mpsbm, c_sistps, c_typps from i_ps where c_isso={0} and n_ps={1}", CIsso, Nnk));
                    if (!(dtTypeConstruction_F2.Rows.Count == 1 && dtTypeConstruction_F2.Rows[0]["c_mpsbm"] != DBNull.Value && dtTypeConstruction_F2.Rows[0]["c_sistps"] != DBNull.Value && dtTypeConstruction_F2.Rows[0]["c_typps"] != DBNull.Value))
                        Res.Add(this, @"Не указаны все необходимые параметры пролетного строения (материал, статическая система, тип пролетного строения)", aisLogItemType.Warning); //3
                    break;

                case ais7EnumS_TYPNK.S3:
                    DataTable dtTypeConstruction_F3 = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(string.Format("select c_matop, c_typop from i_opora where c_isso={0} and n={1}", CIsso, Nnk));
                    if (!(dtTypeConstruction_F3.Rows.Count == 1 && dtTypeConstruction_F3.Rows[0]["c_matop"] != DBNull.Value && dtTypeConstruction_F3.Rows[0]["c_typop"] != DBNull.Value))
                        Res.Add(this, @"Не указаны все необходимые параметры опоры (материал тела опоры, тип опоры)", aisLogItemType.Warning); //3
                    break;
            }

            // A filled H1 column on a row that is neither deleted nor detached only adds an
            // informational message.
            if (CpDataRow != null && CpDataRow.RowState != DataRowState.Deleted && CpDataRow.RowState != DataRowState.Detached &&
                        CpDataRow.Table.Columns["H1"] != null && CpDataRow["H1"] != null && CpDataRow["H1"] != DBNull.Value)
            {
                Res.Add(this, "Поверхность влияния создана с использованием стандартного модуля системы", aisLogItemType.Message);//0
            }

            if (Mirror)
            {
                ais7PsShema pss = new ais7PsShema(CIsso, Nps);
                // Half the rightmost boundary is taken as the structure axis. Half the surface
                // width minus its left boundary must lie within 0.03 m of it.
                double AxisLocation = pss.UltraRightObLocation / 2;
                if (Math.Abs((CSurface.MaxX - CSurface.MinX) / 2 - (CSurface as ais7Surface).LeftObLocation - AxisLocation) > 0.03) Res.Add(this, "Ось проезда мостового полотна смещена относительно оси конструкции более допустимого значения (3 см). Использование признака симметрии для точек проверки может являться некорректным", aisLogItemType.Warning); //1			
                // The centre angle is converted from radians to degrees, and a skew above 5
                // degrees is critical when symmetry is used.
                if (Math.Abs((CSurface as ais7Surface).AngleAtCenter / Math.PI * 180) > 5) Res.Add(this, "Использован признак симметрии при косине поверхности влияния", aisLogItemType.Critical); //2
			}

            return Res;
        }

        public override cpClassData Class(ais7Nagruzka nagr, ais7PcSnip snip)
        {
            // Computes lane columns on the Single surface in the forward direction and drops empty
            // lanes, returning Empty when nothing remains. Each remaining lane is classified
            // against Strength, and the lowest class wins, with ties broken by the largest weight.
            List<ais7PcColumns> LaneData = CalculateSurface(ais7SfUse.Single, nagr, snip, ais7DriveDirection.Forward);
            LaneData = LaneData.Except(LaneData.Where(i => i.Count == 0)).ToList();

            if (!(LaneData != null && LaneData.Count() > 0 && LaneData.Sum(item => item.Count) > 0)) return cpClassData.Empty;

            var TypeData = LaneData.Except(LaneData.Where(i => i.Count == 0)).ToList().ConvertAll(item => item.Class(Strength, constPesh, nagr, SfData[ais7SfUse.Single], MN)).ToArray();

            return TypeData.Length > 0 ? TypeData.OrderBy(i => i.Class).ThenByDescending(i => i.Weight).FirstOrDefault() : cpClassData.Empty;
        }

        public override double NagruzkaForce(ais7Nagruzka nagr, ais7PcSnip snip)
        {
            List<ais7PcColumns> LaneData = CalculateSurface(ais7SfUse.Single, nagr, snip, ais7DriveDirection.Forward);

            // Multiplying by Sign inside Max picks the extreme in the point's sign direction, and
            // the outer Sign restores the sign. With Sign -1 and strains -3 and -7, Max sees 3 and
            // 7 and the result is -7; empty lane data gives 0.
            return LaneData.Count == 0 ? 0 : Sign * LaneData.Max(item => Sign * item.FullStrain(ais7PassTypeEnum.NoLimit));
        }

        public override object getCheckPoint3D
        {
            // Creates the 3D view by type name at run time and passes this point to its
            // constructor.
            get { return Activator.CreateInstance(aisAppCoordinator.GetType("AisPcUI.Sf3DControls.ais7CheckPoint_BendMoment3D"), this); }
        }
    }
}
