/*
 * Base class for beam-scheme data of a span structure. GetSchemeType reads the first i_ps row for
 * a (c_isso, n_ps) pair and maps its code columns to a concrete subclass type. FromMemoryStream
 * and ParseFromDb then pass loading to that subclass's static method. Each instance keeps one
 * Балки entry per beam, whose Код indexes the shared Типы array. C, f, HKн, HKк, Beams and
 * BeamPositions are derived views over those two arrays, and the geometry members (GetTopProfile,
 * FullBeamWidth, IsSymmetric, GetGbPlateCalcType) read them back.
 */
using AisIssoCore.IssoShema;
using AisLog;
using TallaRel;
using AisModuleCore;
using TorvoTra.IaisPropGridItem;
using TorvoTra.PsModels.BeamTypes;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TorvoTra.PsModels
{
    /// <summary>
    /// The XmlInclude list lets XmlSerializer write and read the listed subclasses through a
    /// reference typed as this abstract class.
    /// </summary>
    [DataContract]
    [XmlInclude(typeof(ais7GbBeam))]
    [XmlInclude(typeof(ais7GbBeamType1))]
    [XmlInclude(typeof(ais7GbBeamType2))]
    [XmlInclude(typeof(ais7GbBeamType3))]
    [XmlInclude(typeof(ais7GbBeamType4))]
    [XmlInclude(typeof(ais7GbBeamType5))]
    [XmlInclude(typeof(ais7StGbBeam))]
    [Serializable]
    public abstract class ais7BeamSxema : Iais7PropGridObject
    {
        [DataMember]
        public Int32 C_isso;

        [DataMember]
        public short n_ps;

        public Int32 CSistPs;

        [XmlIgnore]
        [DataMember]
        public ais7PsShema psSxema;

        public abstract MemoryStream ToMemoryStream();

        public abstract string[] PropList();

        public abstract string[] CategoryList();

        /// <summary>
        /// Looks up the scheme type from the database, not from the stream, and hands the stream to
        /// the matching subclass reader. When no type matches, res stays null and is returned as
        /// is. On success, the identifiers are taken from the arguments and the looked-up system
        /// code, overwriting whatever the stream held.
        /// </summary>
        public static ais7BeamSxema FromMemoryStream(MemoryStream ms, Int32 cIsso, short nPs)
        {
            int cSist;
            var type = GetSchemeType(cIsso, nPs, out cSist);
            ais7BeamSxema res = null;

            if (type == typeof(ais7GbBeamSxema))
                res = ais7GbBeamSxema.FromMemoryStream(ms, cIsso, nPs);
            if (type == typeof(ais7GeneralPSDataOrthoplate))
                res = ais7GeneralPSDataOrthoplate.FromMemoryStream(ms, cIsso, nPs);
            if (type == typeof(ais7StGbBeamSxemaPlate))
                res = ais7StGbBeamSxemaPlate.FromMemoryStream(ms, cIsso, nPs);
            if (type == typeof(ais7GeneralBeamSxema))
                res = ais7GeneralBeamSxema.FromMemoryStream(ms, cIsso, nPs);
            if (res != null)
            {
                res.CSistPs = cSist;
                res.n_ps = nPs;
                res.C_isso = cIsso;
            }

            return res;
        }

        /// <summary>
        /// The casts need c_isso to be an Int32 column and n_ps an Int16 column, or an
        /// InvalidCastException is thrown. Only these two values are passed on, and the subclass
        /// loads everything else itself. Null is returned when no scheme type applies.
        /// </summary>
        public static ais7BeamSxema ParseFromDb(DataRow data)
        {
            int cSist;
            var type = GetSchemeType((int)data["c_isso"], (Int16)data["n_ps"], out cSist);
            if (type == typeof(ais7GbBeamSxema))
                return ais7GbBeamSxema.ParseFromDb((Int32)data["c_Isso"], (Int16)data["n_ps"]);
            else
            if (type == typeof(ais7GeneralPSDataOrthoplate))
                return ais7GeneralPSDataOrthoplate.ParseFromDb((Int32)data["c_Isso"], (Int16)data["n_ps"]);
            else
                if (type == typeof(ais7StGbBeamSxemaPlate) || type == typeof(ais7StGbBeamSxemaPlate))
                return ais7StGbBeamSxemaPlate.ParseFromDb((Int32)data["c_Isso"], (Int16)data["n_ps"]);
            else
                if (type == typeof(ais7GeneralBeamSxema) || type == typeof(ais7StGbBeamSxemaPlate))
                return ais7GeneralBeamSxema.ParseFromDb((Int32)data["c_Isso"], (Int16)data["n_ps"]);

            return null;
        }

        #region Factory

        /// <summary>
        /// Convenience overload for callers that need only the type and not the system code.
        /// </summary>
        public static Type GetSchemeType(Int32 cIsso, short nPs)
        {
            int cSist;
            return GetSchemeType(cIsso, nPs, out cSist);
        }

        /// <summary>
        /// cSistPs is zeroed first, so every early return before the conversions leaves it at 0. A
        /// row with all five codes present but failing the later tests still reports its system
        /// code. The tests run in order and the first match wins: e.g. system 30, type 25, material
        /// 40 gives ais7GbBeamSxema. Material 130 with code 50 in C_TYPPRCH and type 120 fails the
        /// second test and gives ais7GeneralPSDataOrthoplate.
        /// </summary>
        public static Type GetSchemeType(Int32 cIsso, short nPs, out int cSistPs)
        {
            var db = aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            // "limit 1" together with FirstOrDefault means only the first matching row is
            // examined, and no row yields null.
            var dt = db.ExecSQLReader(string.Format("select * from i_ps where c_isso = {0} and n_ps = {1} limit 1", cIsso, nPs));
            var data = dt.Select().FirstOrDefault();
            cSistPs = 0;

            if (data == null) return null;
            if (data["C_SISTPS"] == DBNull.Value) return null;
            if (data["C_TYPPS"] == DBNull.Value) return null;
            if (data["C_MPSBM"] == DBNull.Value) return null;
            if (data["C_TYPPRCH"] == DBNull.Value) return null;
            if (data["C_TYPEZD"] == DBNull.Value) return null;

            cSistPs = Convert.ToInt32(data["C_SISTPS"]); // Система ПС
            var cTypePs = Convert.ToInt32(data["C_TYPPS"]); // Тип ПС
            var cMPsBm = Convert.ToInt32(data["C_MPSBM"]); // Материал ПС БМ 
            var cTypPrch = Convert.ToInt32(data["C_TYPPRCH"]); // Антисептирование
            var cTypEzd = Convert.ToInt32(data["C_TYPEZD"]); // Ездовая часть

            // Any value other than 10 in C_TYPEZD rules out every scheme type, whatever the other
            // codes are.
            if (cTypEzd != 10) return null;

            if ((cSistPs == 10 || cSistPs == 30) && 
                (new int[] { 10, 20, 25, 60, 65 }).Contains(cTypePs) &&
                (cMPsBm == 40 || cMPsBm == 50)) 
                return typeof(ais7GbBeamSxema);
            if ((cMPsBm == 130 || cMPsBm == 180) && cSistPs <= 70 && (cTypPrch == 20 || cTypPrch == 30) 
                && (new int[] { 26, 30, 40, 120, 130 }).Contains(cTypePs))
                return typeof(ais7StGbBeamSxemaPlate);
            if ((new int[] { 10, 20, 25, 26, 30, 40, 45, 50, 70, 80, 110, 120, 130, 150, 160, 170, 180, 190 }).Contains(cTypePs))
            {
                if (cMPsBm == 130 && cTypPrch == 50) return typeof(ais7GeneralPSDataOrthoplate);
            }

            return null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read by IsSymmetric, where any value above 5 makes the scheme asymmetric straight away.
        /// </summary>
        [Category("Главные параметры")]
        [DisplayName("Угол косины, град")]
        public double Obliquity { get; set; }

        [DataMember]
        [Category("Главные параметры")]
        [DisplayName("Полная длина ПС, м")]
        public double Lps { get; set; }

        [DataMember]
        [Category("Главные параметры")]
        [DisplayName("Расчетный пролет")]
        public double Lrps { get; set; }

        /// <summary>
        /// IsSymmetric compares this stored value with one it derives from the beam width and
        /// psSxema, using a 0.0001 tolerance.
        /// </summary>
        [DataMember]
        [DisplayName("ΔX - смещение проезда, м")]
        [Category("Главные параметры")]
        [Description("Смещение левой границы проезда относительно левого края пролетного строения, м")]
        public double dX { get; set; }

        /// <summary>
        /// These three overplate values can be set only inside the class hierarchy and are skipped
        /// by XmlSerializer.
        /// </summary>
        [XmlIgnore]
        [Category("Накладная плита")]
        [DisplayName("Наличие дополнительной накладной ж/б плиты")]
        [EditorType(EditorTypeAttribute.EType.BooleanList)]
        public bool HasOverplate { get; protected set; }

        [XmlIgnore]
        [Category("Накладная плита")]
        [DisplayName("Толщина дополнительной накладной ж/б плиты, м")]
        public double OverplateWidth { get; protected set; }

        [XmlIgnore]
        [Category("Накладная плита")]
        [DisplayName("Учитывать накладную ж/б плиту в совместной работе с несущей балкой")]
        [EditorType(EditorTypeAttribute.EType.BooleanList)]
        public bool OverplateEnabled { get; protected set; }


        /// <summary>
        /// One entry per beam from left to right. Код indexes into Типы, and C holds that beam's
        /// value for the C property. The last entry's C is not exposed, so n beams give n-1 C
        /// values.
        /// </summary>
        [DataMember]
        public ais7BeamInfo[] Балки { get; set; }

        [Category("Главные параметры")]
        [EditorType(EditorTypeAttribute.EType.Array)]
        [DisplayName("Расстановка диафрагм (dᵢ), м")]
        [DataMember]
        public virtual double[] Диафрагмы { get; set; }

        

        [Category("Главные параметры")]
        [EditorType(EditorTypeAttribute.EType.Array)]
        [DisplayName("Расстановка балок (Cᵢ), м")]
        [XmlIgnore]
        public virtual double[] C
        {
            get
            {
                var res = Балки == null ? new List<double>() : Балки.ToList().ConvertAll(item => item.C).ToList();

                if (res.Count > 0)
                    res.RemoveAt(res.Count - 1);

                return res.ToArray();
            }
            set
            {
                var res = Балки == null ? new List<ais7BeamInfo>() : Балки.ToList();

                while (res.Count < value.Length + 1)
                    res.Add(new ais7BeamInfo() { C = 0, Код = 0 } );

                 while (res.Count > value.Length + 1)
                    res.RemoveAt(res.Count - 1);

                 for (var i = 0; i < value.Length; i++)
                     res[i].C = value[i];

                 Балки = res.ToArray();

            }
        }

        /// <summary>
        /// Raw stored values for the beam start levels. HKн falls back to beam heights when this is
        /// null.
        /// </summary>
        [Category("Главные параметры")]
        [EditorType(EditorTypeAttribute.EType.Array)]
        [DisplayName("Отметки балок в начале ПС (НКнᵢ), м")]
        [DataMember]
        public virtual double[] _HK1 { get; set; }

        [Category("Главные параметры")]
        [EditorType(EditorTypeAttribute.EType.Array)]
        [DisplayName("Отметки балок в конце ПС (НКкᵢ), м")]
        [DataMember]
        public virtual double[] _HK2 { get; set; }

        [Category("Главные параметры")]
        [EditorType(EditorTypeAttribute.EType.Array)]
        [DisplayName("Строительный подъем балок (fᵢ), м")]
        [XmlIgnore]
        internal virtual double[] f
        {
            get
            {
                return this.Beams.Select(bm => bm._f).ToArray();
            }
            set
            {
                var dat = value.ToList();
                while (dat.Count > this.Beams.Count)
                    dat.RemoveAt(dat.Count - 1);

                if (dat.Count < this.Beams.Count)
                {
                    for (var i = dat.Count; i < this.Beams.Count; i++)
                    {
                        dat.Add(0);
                    }
                }

                for (int i = 0; i < dat.Count; i++)
                {
                    this.Beams[i]._f = dat[i];
                }
            }
        }

        [Category("Главные параметры")]
        [EditorType(EditorTypeAttribute.EType.Array)]
        [DisplayName("Отметки балок в начале (НКнᵢ), м")]
        [XmlIgnore]
        internal virtual double[] HKн
        {
            get
            {
                if (_HK1 == null) return Beams.Select(bm => -bm.Height()).ToArray();
                return _HK1;
            }
            set
            {
                var dat = value.ToList();
                while (dat.Count > this.Beams.Count)
                    dat.RemoveAt(dat.Count - 1);

                if (dat.Count < this.Beams.Count)
                {
                    for (var i = dat.Count; i < this.Beams.Count; i++)
                    {
                        dat.Add(-Beams[i].Height());
                    }
                }

                _HK1 = dat.ToArray();
            }
        }

        [Category("Главные параметры")]
        [EditorType(EditorTypeAttribute.EType.Array)]
        [DisplayName("Отметки балок в конце (НКкᵢ), м")]
        [XmlIgnore]
        internal virtual double[] HKк
        {
            get
            {
                if (_HK2 == null) return HKн;
                return _HK2;
            }
            set
            {
                if (value == null || value.Count() == 0)
                {
                    _HK2 = null;
                    return;
                }

                var dat = value.ToList();
                while (dat.Count > this.Beams.Count)
                    dat.RemoveAt(dat.Count - 1);

                if (dat.Count < this.Beams.Count)
                {
                    for (var i = dat.Count; i < this.Beams.Count; i++)
                    {
                        dat.Add(-Beams[i].Height());
                    }
                }

                _HK2 = dat.ToArray();
            }
        }

        /// <summary>
        /// Chooses the branches taken in GetGbPlateCalcType.
        /// </summary>
        [DataMember]
        public ais7CrossUnionType CrossUnion { get; set; }

        [Category("Главные параметры")]
        [Description("Доступные типы балок")]
        [DataMember]
        public virtual ais7Beam[] Типы { get; set; }

        /// <summary>
        /// Running sum of C starting at 0, so it has one point per beam: C [1.5, 2] gives [0, 1.5,
        /// 3.5].
        /// </summary>
        [XmlIgnore]
        public double[] BeamPositions { get
            {
                var points = new List<double>(new double[] {0});

                var pos = 0d;

                foreach (var item in C)
                {
                    pos += item;
                    points.Add(pos);
                }

                return points.ToArray();

            } }

        /// <summary>
        /// Virtual so subclasses can supply other beam positions to GetTopProfile, which reads this
        /// rather than BeamPositions.
        /// </summary>
        [XmlIgnore]
        public virtual double[] BeamPositions2
        {
            get { return BeamPositions; }
        }

        /// <summary>
        /// Builds a new list on every read, mapping each Балки entry to Типы[Код] and pointing each
        /// type back at this scheme. The list is empty if either array is null or empty. A Код
        /// outside Типы throws. The elements are the shared Типы objects, not copies.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public virtual List<ais7Beam> Beams
        {
            get
            {
                var res = (Балки != null && Типы != null && Типы.Count() != 0 && Балки.Count() != 0) ? Балки.ToList().ConvertAll(item => Типы[item.Код]) : new List<ais7Beam>();

                foreach (var item in res)
                {
                    item.SetmySxema(this);
                }

                return res.ConvertAll(itm => itm);
            }
        }

        /// <summary>
        /// The left overhang comes from the first beam's type and the right from the last beam's
        /// type. Both are 0 while either array is null or empty.
        /// </summary>
        public virtual double LeftArm { get { return (Балки == null || Балки.Length == 0 || Типы == null || Типы.Length == 0) ? 0 : Типы[Балки[0].Код].LeftArm; } }
        public virtual double RightArm { get { return (Балки == null || Балки.Length == 0 || Типы == null || Типы.Length == 0) ? 0 : Типы[Балки[Балки.Length - 1].Код].RightArm; } }


        public double MaxBeamHeight
        {
            // Tallest beam type in Типы, including types no beam uses. Returns 0 when Типы is
            // empty.
            get { return Типы.Count() == 0 ? 0 : Типы.Max(item => item.Height()); }
        }

        public double FullBeamWidth
        {
            get
            {
                if ( !(Типы != null && Балки != null) || C == null )
                {
                    return 0;
                }
                else
                {
                    // For example, C [1.5, 1.5] with both overhangs 0.3 gives 3.6. A single beam
                    // has an empty C and so yields 0.
                    return (Типы.Length == 0 || Балки.Length == 0 || C.Length == 0) ? 0 : C.Sum() + Типы[Балки[0].Код].LeftArm + Типы[Балки[Балки.Length - 1].Код].RightArm;
                }
            }
        }

        /// <summary>
        /// Four checks are combined with AND: equal overhangs, mirrored beam types, a dX consistent
        /// with a centred carriageway, and equal widths for all Проезд items. The last two checks
        /// dereference psSxema, so it must be set once the obliquity and null checks pass.
        /// </summary>
        public bool IsSymmetric
        {
            get
            {
                // Если угол косины больше 5 градусов - балка ассиметричная
                if (this.Obliquity > 5)
                    return false;
                if (Балки == null || Типы == null) return false;

                var res = true;
                // 1. (**) Проверка на равенство левого и правого вылетов
                res = res && (Math.Abs(LeftArm - RightArm) < 0.0001);
                // 2. (**) Проверка на равенство балок справа налево (с учетом вылетов)
                for (var i = 0; i < Балки.Count() / 2; i++)
                {
                    var left = Типы[Балки[i].Код];
                    var right = Типы[Балки[Балки.Count() - i - 1].Код];

                    res = res && left.Equals(right);
                }
                // 3. (**) Проверка на равенство смещения проезда
                var dX = Math.Round((this.FullBeamWidth - this.psSxema.Width) / 2 + this.psSxema.LeftObWidth, 3);
                res = res && Math.Abs(this.dX - dX) < 0.0001;
                // 4. (**) Проверка на равенство ширин проезда (т.е. на полную симметричность всех узлов)
                var uzelWidth = this.psSxema.SxemaItems.Where(item => item.ItemType == ais7PsShemaItemType.Проезд).ToList().ConvertAll(item => item.ItemWidth);
                for (int i = 0; i + 1 < uzelWidth.Count; i++)
                    res = res && Math.Abs(uzelWidth[i] - uzelWidth[i + 1]) < 0.0001;

                return res;
            }
        }

        #endregion

        #region Topology

        /// <summary>
        /// For each beam, the level at span position y is interpolated linearly between the start
        /// and end levels, and then the camber curve is added. Three points go in per beam, at the
        /// left overhang edge, the beam position and the right overhang edge. Lrps must be
        /// non-zero. HKн and HKк must have at least as many entries as there are beams.
        /// </summary>
        public aisPoints2D GetTopProfile(double y = 0)
        {
            var res = new aisPoints2D();

            for (int i = 0; i < Beams.Count; i++)
            {
                var beam = Beams[i];

                // With HKн -1.2, HKк -1.0 and y = Lrps / 2, the base level is -1.1.
                var baseHeight = HKн[i] + (y / Lrps) * (HKк[i] - HKн[i]);
                var realPos = BeamPositions2[i];

                // строительный подъем
                // z(x) = - (f*384/(5*L^4)) * (L*x^3/12-x^4/24-x*L^3/24) 
                var dataParam = -(beam._f * 384) / (5 * Math.Pow(Lrps, 4));
                var data = dataParam * (Lrps * Math.Pow(y, 3) / 12 - Math.Pow(y, 4) / 24 - y * Math.Pow(Lrps, 3) / 24);

                baseHeight += data;

                // добавить опорные точки
                res.Add(new aisVector2D(realPos - beam.LeftArm, baseHeight));
                res.Add(new aisVector2D(realPos, baseHeight));
                res.Add(new aisVector2D(realPos + beam.RightArm, baseHeight));
            }

            return new aisPoints2D(res.GetDistinct().GetVerticalJumpInclined(0.01, 0.01, 1e-06));
        }

        #endregion

        /// <summary>
        /// The base version reports an all-zero section. Subclasses with real diaphragms are
        /// expected to override it.
        /// </summary>
        public virtual void GetDiaphragmParams(out double A, out double Ixx, out double Iyy, out double Izz, out double Width, out double Height)
        {
            A = 0;
            Ixx = 0;
            Iyy = 0;
            Izz = 0;
            Width = 0;
            Height = 0;
        }

        /// <summary>
        /// Here a is the largest C value (0 when C is empty), and it is halved for cuDiaphragm and
        /// cuNone. b starts at 10000 and becomes the diaphragm spacing or the cross-beam step where
        /// applicable. Example: max C 2, cuPlateAndDiaphragm, 3 diaphragms and Lrps 12 give a = 2
        /// and b = 6. Since 2a &lt; b, the result is Cross.
        /// </summary>
        public ais7GbPlateCalcType GetGbPlateCalcType()
        {
            var a = this.C.DefaultIfEmpty().Max();
            var b = 10000d;
            if (this.CrossUnion == ais7CrossUnionType.cuDiaphragm || this.CrossUnion == ais7CrossUnionType.cuNone)
            {
                a *= 0.5;
            }

            if (this.CrossUnion == ais7CrossUnionType.cuDiaphragm || this.CrossUnion == ais7CrossUnionType.cuPlateAndDiaphragm)
            {
                // Диафрагмы must be non-null for the two diaphragm union types. With one or no
                // entries, b keeps its default.
                if (this.Диафрагмы.Count() > 1)
                {
                    b = this.Lrps / (this.Диафрагмы.Count() - 1);
                }
            }

            if (this is ais7StGbBeamSxemaPlate)
            {
                if (this.CrossUnion == ais7CrossUnionType.cuCBeam || this.CrossUnion == ais7CrossUnionType.cuCBeamAndLink)
                {
                    if ((this as ais7StGbBeamSxemaPlate).IsCrossBeamExist == ais7NoYes.Yes)
                        b = (this as ais7StGbBeamSxemaPlate).CrossBeamStep;
                }
            }

            // Both is kept unless one side is more than twice the other. The two tests cannot both
            // hold, because that would need a > 4a with a positive.
            var defPlate = ais7GbPlateCalcType.Both;
            if (2 * b < a)
                defPlate = ais7GbPlateCalcType.Long;
            if (2 * a < b)
                defPlate = ais7GbPlateCalcType.Cross;

            return defPlate;

        }

    }


    /// <summary>
    /// Exception that carries only a message, which it passes to the base Exception constructor.
    /// </summary>
    class InvalidSchemeException : Exception
    {
        public InvalidSchemeException(string s)
            : base(s)
        {
        }
    }
}
