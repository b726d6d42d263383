/*
 * Holds the editable parameters of a span scheme of welded main girders under a concrete slab,
 * with an optional middle stringer, cross beams and bracing, and derives from them the arrays that
 * calculations read. Beam spacings live in the inherited Балки array, one entry per girder; C
 * exposes all but the last entry, C2 expands them for box girders, and BeamPositions2 turns C2
 * into offsets from zero. Типы builds and caches one ais7StGbBeam per position in cBeams and
 * refreshes their section values on every read. The scheme is stored as XML through ToMemoryStream
 * and FromMemoryStream, and the values kept out of the XML are read back from table i_ps;
 * ParseFromDb instead builds a scheme from the database row alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using AisDatabaseCore;
using AisIssoCore.IssoShema;
using TallaRel;
using AisModuleCore;
using TorvoTra.PsModels.BeamTypes;
using AisSysUtils;
using System.Runtime.Serialization;

namespace TorvoTra.PsModels
{

    [Serializable]
    [DataContractAttribute]
    public class ais7StGbBeamSxemaPlate : ais7BeamSxema
    {
        #region Полуавтоматические поля

        /// <summary>
        /// Cache filled by the Типы getter; it stays null until Типы or Beams is first read, and
        /// its entries survive between reads.
        /// </summary>
        private List<ais7Beam> cBeams = null;

        /// <summary>
        /// Left cantilever, added into B; Parse sets it from a leading part of LSXEMA_PS that
        /// starts with "К".
        /// </summary>
        [Category("Главные параметры")]
        [DisplayName("Левая консоль (К1), м")]
        public double K1 { get; set; }

        [Category("Главные параметры")]
        [DisplayName("Правая консоль (K2), м")]
        public double K2 { get; set; }

        /// <summary>
        /// Web height; Типы adds it into each beam's total height h.
        /// </summary>
        [OrderID(200)]
        [Category("Параметры главной балки")]
        [EditorType(EditorTypeAttribute.EType.textbox, "F3")]
        [ValueEdges(0, 10)]
        [DefaultValue(0)]
        [Description("Высота вертикального листа балки (hw) м")]
        [DisplayName("Высота вертикального листа балки (hw) м")]
        public double hw { get; set; }

        [OrderID(205)]
        [Category("Параметры главной балки")]
        [EditorType(EditorTypeAttribute.EType.textbox, "F3")]
        [ValueEdges(0, 1)]
        [DefaultValue(0)]
        [Description("Толщина стенки балки (tw), м")]
        [DisplayName("Толщина стенки балки (tw), м")]
        public double tw { get; set; }

        [OrderID(210)]
        [Category("Параметры главной балки")]
        [EditorType(EditorTypeAttribute.EType.textbox, "F3")]
        [ValueEdges(0, 10)]
        [DefaultValue(0)]
        [Description("Ширина верхнего пояса балки (bf₁), м")]
        [DisplayName("Ширина верхнего пояса балки (bf₁), м")]
        public double bf1 { get; set; }

        [OrderID(215)]
        [Category("Параметры главной балки")]
        [EditorType(EditorTypeAttribute.EType.textbox, "F3")]
        [ValueEdges(0, 1)]
        [DefaultValue(0)]
        [Description("Толщина верхнего пояса балки (tf₁), м")]
        [DisplayName("Толщина верхнего пояса балки (tf₁), м")]
        public double tf1 { get; set; }

        [OrderID(220)]
        [Category("Параметры главной балки")]
        [EditorType(EditorTypeAttribute.EType.textbox, "F3")]
        [ValueEdges(0, 10)]
        [DefaultValue(0)]
        [Description("Ширина нижнего пояса балки (bf₂), м")]
        [DisplayName("Ширина нижнего пояса балки (bf₂), м")]
        public double bf2 { get; set; }

        [OrderID(225)]
        [Category("Параметры главной балки")]
        [EditorType(EditorTypeAttribute.EType.textbox, "F3")]
        [ValueEdges(0, 1)]
        [DefaultValue(0)]
        [Description("Толщина нижнего пояса балки (tf₂), м")]
        [DisplayName("Толщина нижнего пояса балки (tf₂), м")]
        public double tf2 { get; set; }

        /// <summary>
        /// Chooses BeamType.Bok for beams created later in Типы and, together with BoxWidth_top,
        /// makes C2 insert a web pair for every girder.
        /// </summary>
        [OrderID(230)]
        [Category("Параметры главной балки")]
        [EditorType(EditorTypeAttribute.EType.listbox, typeof(ais7NoYes))]
        [DefaultValue(0)]
        [Description("Коробчатое ли сечение у главной балки")]
        [DisplayName("Коробчатое сечение главной балки")]
        public ais7NoYes IsBoxBeam { get; set; }

        /// <summary>
        /// C2 uses it as the gap between the two webs of each box; a value below 0.001 turns the
        /// box expansion off even when IsBoxBeam is Yes.
        /// </summary>
        [OrderID(235)]
        [Category("Параметры главной балки")]
        [EditorType(EditorTypeAttribute.EType.textbox, "F3")]
        [ValueEdges(0, 100)]
        [DefaultValue(0)]
        [Description("Ширина коробчатой балки поверху, по осям стенок (Bf), м")]
        [DisplayName("Ширина коробки поверху (Bf), м")]
        public double BoxWidth_top { get; set; }

        /// <summary>
        /// Copied into each beam's Eb by Типы.
        /// </summary>
        [OrderID(302)]
        [Category("Параметры ж.б. плиты")]
        [EditorType(EditorTypeAttribute.EType.textbox, "F0")]
        [ValueEdges(200000, 400000)]
        [Description("Модуль упругости бетона плиты (Eb), кгс/см²")]
        [DisplayName("Модуль упругости бетона плиты (Eb), кгс/см²")]
        public double E_plate { get; set; }

        /// <summary>
        /// Slab thickness; Типы copies it to beam.hf and also adds it into beam.h.
        /// </summary>
        [OrderID(310)]
        [Category("Параметры ж.б. плиты")]
        [EditorType(EditorTypeAttribute.EType.textbox, "F3")]
        [ValueEdges(0, 10)]
        [Description("Толщина плиты (hf), м")]
        [DisplayName("Толщина плиты (hf), м")]
        public double hf { get; set; }

        /// <summary>
        /// Gap between slab and girder, added into beam.h in Типы.
        /// </summary>
        [OrderID(310)]
        [Category("Параметры ж.б. плиты")]
        [EditorType(EditorTypeAttribute.EType.textbox, "F3")]
        [ValueEdges(0, 10)]
        [Description("Расстояние от низа плиты до верха главной балки (hfz), м")]
        [DisplayName("Расстояние от низа плиты до верха главной балки (hfz), м")]
        public double hfz { get; set; }

        [OrderID(402)]
        [Category("Средний прогон")]
        [EditorType(EditorTypeAttribute.EType.listbox, typeof(ais7NoYes))]
        [DefaultValue(0)]
        [Description("Наличие среднего прогона между главными балками")]
        [DisplayName("Наличие среднего прогона")]
        public ais7NoYes IsMiddleBeamExist { get; set; }

        [OrderID(410)]
        [Description("Высота вертикального листа (hwm), м")]
        [Category("Средний прогон")]
        [EditorType(EditorTypeAttribute.EType.textbox)]
        [ValueEdges(0)]
        [DisplayName("Высота вертикального листа (hwm), м")]
        public double hw_m { get; set; }

        [OrderID(415)]
        [Description("Толщина вертикального листа (twm), м")]
        [Category("Средний прогон")]
        [EditorType(EditorTypeAttribute.EType.textbox)]
        [ValueEdges(0)]
        [DisplayName("Толщина вертикального листа (twm), м")]
        public double tw_m { get; set; }

        [OrderID(420)]
        [Description("Ширина верхнего горизонтального листа (bf₁m), м")]
        [Category("Средний прогон")]
        [EditorType(EditorTypeAttribute.EType.textbox)]
        [ValueEdges(0)]
        [DisplayName("Ширина верхнего горизонтального листа (bf₁m), м")]
        public double bf1_m { get; set; }

        [OrderID(425)]
        [Description("Толщина верхнего горизонтального листа (tf₁m), м")]
        [Category("Средний прогон")]
        [EditorType(EditorTypeAttribute.EType.textbox)]
        [ValueEdges(0)]
        [DisplayName("Толщина верхнего горизонтального листа (tf₁m), м")]
        public double tf1_m { get; set; }

        [OrderID(430)]
        [Description("Ширина нижнего горизонтального листа (bf₂m), м")]
        [Category("Средний прогон")]
        [EditorType(EditorTypeAttribute.EType.textbox)]
        [ValueEdges(0)]
        [DisplayName("Ширина нижнего горизонтального листа (bf₂m), м")]
        public double bf2_m { get; set; }

        [OrderID(435)]
        [Description("Толщина нижнего горизонтального листа (tf₂m), м")]
        [Category("Средний прогон")]
        [EditorType(EditorTypeAttribute.EType.textbox)]
        [ValueEdges(0)]
        [DisplayName("Толщина нижнего горизонтального листа (tf₂m), м")]
        public double tf2_m { get; set; }

        /// <summary>
        /// Spacing used by GetCrossUnionPositions; a value below 0.01 means no bracing positions at
        /// all.
        /// </summary>
        [OrderID(440)]
        [Category("Средний прогон")]
        [EditorType(EditorTypeAttribute.EType.textbox, "F3")]
        [ValueEdges(0, 1000)]
        [Description("Шаг поперечных связей, поддерживающих средний прогон, м")]
        [DisplayName("Шаг поперечных связей вдоль ПС, м")]
        public double CrossUnionStep { get; set; }

        /// <summary>
        /// Brace cross-section area, from which GetI_CrossUnion and GetIcr_CrossUnion derive an
        /// equivalent square tube.
        /// </summary>
        [OrderID(445)]
        [Category("Средний прогон")]
        [EditorType(EditorTypeAttribute.EType.textbox, "F6")]
        [ValueEdges(0, 100)]
        [Description("Площадь поперечного сечения наклонного раскоса связи, поддерживающей средний прогона, м^2")]
        [DisplayName("Площадь раскоса связи (Ac), м^2")]
        public double A_CrossUnion { get; set; }

        [OrderID(450)]
        [Category("Средний прогон")]
        [EditorType(EditorTypeAttribute.EType.listbox, typeof(ais7NoYes))]
        [DefaultValue(0)]
        [Description("Наличие дополнительной вертикальной стойки связей под опирание среднего прогона")]
        [DisplayName("Наличие вертикальной стойки")]
        public ais7NoYes IsVerticalBarExist { get; set; }

        [OrderID(454)]
        [Category("Средний прогон")]
        [EditorType(EditorTypeAttribute.EType.listbox, typeof(ais7NoYes))]
        [DefaultValue(0)]
        [Description("Наличие обратного наклонного раскоса связей")]
        [DisplayName("Наличие обратного раскоса")]
        public ais7NoYes IsBackBarExist { get; set; }

        [OrderID(456)]
        [Category("Средний прогон")]
        [EditorType(EditorTypeAttribute.EType.textbox, "F3")]
        [ValueEdges(0, 100)]
        [Description("Смещение нижнего узла связи от оси балки (a), м")]
        [DisplayName("Смещение нижнего узла связи от оси балки (a), м")]
        public double aValue_CrossUnion { get; set; }

        [OrderID(502)]
        [Category("Поперечные балки")]
        [EditorType(EditorTypeAttribute.EType.listbox, typeof(ais7NoYes))]
        [DefaultValue(0)]
        [Description("Наличие поперечных балок на которые непосредственно опирается плита проезжей части")]
        [DisplayName("Наличие поперечных балок для опирания плиты")]
        public ais7NoYes IsCrossBeamExist { get; set; }

        /// <summary>
        /// Spacing that drives Диафрагмы; a value below 0.01 yields an empty array.
        /// </summary>
        [OrderID(505)]
        [Category("Поперечные балки")]
        [EditorType(EditorTypeAttribute.EType.textbox, "F3")]
        [ValueEdges(0, 1000)]
        [Description("Шаг поперечных балок, м")]
        [DisplayName("Шаг поперечных балок, м")]
        public double CrossBeamStep { get; set; }

        [OrderID(510)]
        [Description("Высота вертикального листа (hwp), м")]
        [Category("Поперечные балки")]
        [EditorType(EditorTypeAttribute.EType.textbox)]
        [ValueEdges(0)]
        [DisplayName("Высота вертикального листа (hwp), м")]
        public double hw_p { get; set; }

        [OrderID(515)]
        [Description("Толщина вертикального листа (twp), м")]
        [Category("Поперечные балки")]
        [EditorType(EditorTypeAttribute.EType.textbox)]
        [ValueEdges(0)]
        [DisplayName("Толщина вертикального листа (twp), м")]
        public double tw_p { get; set; }

        /// <summary>
        /// Also returned as Bf_CrossBeam, the plate width used by GetDiaphragmParams.
        /// </summary>
        [OrderID(520)]
        [Description("Ширина верхнего горизонтального листа (bf₁p), м")]
        [Category("Поперечные балки")]
        [EditorType(EditorTypeAttribute.EType.textbox)]
        [ValueEdges(0)]
        [DisplayName("Ширина верхнего горизонтального листа (bf₁p), м")]
        public double bf1_p { get; set; }

        [OrderID(525)]
        [Description("Толщина верхнего горизонтального листа (tf₁p), м")]
        [Category("Поперечные балки")]
        [EditorType(EditorTypeAttribute.EType.textbox)]
        [ValueEdges(0)]
        [DisplayName("Толщина верхнего горизонтального листа (tf₁p), м")]
        public double tf1_p { get; set; }

        [OrderID(530)]
        [Description("Ширина нижнего горизонтального листа (bf₂p), м")]
        [Category("Поперечные балки")]
        [EditorType(EditorTypeAttribute.EType.textbox)]
        [ValueEdges(0)]
        [DisplayName("Ширина нижнего горизонтального листа (bf₂p), м")]
        public double bf2_p { get; set; }

        [OrderID(535)]
        [Description("Толщина нижнего горизонтального листа (tf₂p), м")]
        [Category("Поперечные балки")]
        [EditorType(EditorTypeAttribute.EType.textbox)]
        [ValueEdges(0)]
        [DisplayName("Толщина нижнего горизонтального листа (tf₂p), м")]
        public double tf2_p { get; set; }

        // --- Методы -----------

        public aisShape GetMiddleBeamShape()
        {
            // Passes the six middle-stringer sizes in the order web height, web thickness, top
            // width, top thickness, bottom width, bottom thickness.
            return aisSectionExtentions.GetIShape(hw_m, tw_m, bf1_m, tf1_m, bf2_m, tf2_m);
        }

        public aisShape GetCrossBeamShape()
        {
            // Same argument order as GetMiddleBeamShape, built from the cross-beam sizes.
            return aisSectionExtentions.GetIShape(hw_p, tw_p, bf1_p, tf1_p, bf2_p, tf2_p);
        }

        #endregion Полуавтоматические поля

        #region Автоматические поля

        /// <summary>
        /// Positions along the span at whole multiples of CrossBeamStep, starting at zero and never
        /// rescaled to Lrps. Example: Lrps 24 and step 6 give 24/6 = 4, so 5 positions 0, 6, 12,
        /// 18, 24. The last position equals Lrps only when the step divides it evenly.
        /// </summary>
        public override double[] Диафрагмы
        {
            get
            {
                if (CrossBeamStep < 0.01) return new double[0];

                // Math.Round here rounds halves to even, so a ratio of 5.5 becomes 6 and one of
                // 4.5 becomes 4.
                int tr = Convert.ToInt32(Math.Round(Lrps / CrossBeamStep, 0)) + 1;
                var list = new double[tr];
                for (int f = 0; f < list.Length; f++) list[f] = f * CrossBeamStep;
                return list;
            }
        }

        /// <summary>
        /// Unlike Диафрагмы, this keeps the rounded count but stretches the step so the positions
        /// end exactly at Lrps. Example: Lrps 33 and step 6 give round(5.5) = 6, so tr is 7, the
        /// step becomes 33/6 = 5.5, and the positions are 0, 5.5, …, 33.
        /// </summary>
        public double[] GetCrossUnionPositions()
        {
            if (CrossUnionStep < 0.01) return new double[0];

            int tr = Convert.ToInt32(Math.Round(Lrps / CrossUnionStep)) + 1;
            var list = new double[tr];

            // When tr is 1 this divides by zero, but the loop below then never runs and the only
            // position is Lrps.
            double step = Lrps / (tr - 1);

            for (int f = 0; f < list.Length - 1; f++) list[f] = f * step;
            // Written separately so that the end lies exactly on Lrps, free of rounding in f *
            // step.
            list[list.Length - 1] = Lrps;
            return list;
        }

        /// <summary>
        /// Treats the brace as a square tube with a fixed wall thickness of 0.01 m and solves the
        /// outer side s from the area s² − (s − 2tf)² = 4·s·tf − 4·tf². Example: A 0.0036 gives s =
        /// 0.1, and the sum below gives about 4.15e-6 m⁴.
        /// </summary>
        public double GetI_CrossUnion()
        {
            double tf = 0.01;
            double s = (A_CrossUnion + 4 * Math.Pow(tf, 2)) / (4 * tf);
            // Doubles one wall of height s − 2tf about its own axis plus one wall of width s with
            // its own term and a shift term at 0.5·s − tf.
            double I = 2 * (tf * Math.Pow(s - 2 * tf, 3) / 12 + s * Math.Pow(tf, 3) / 12 + s * tf * Math.Pow(0.5 * s - tf, 2));
            return I;
        }

        /// <summary>
        /// Uses the same tube side s as GetI_CrossUnion and sums four times the value
        /// aisMathUtils.GetRectangleIkr returns for one s by tf wall.
        /// </summary>
        public double GetIcr_CrossUnion()
        {
            double tf = 0.01;
            double s = (A_CrossUnion + 4 * Math.Pow(tf, 2)) / (4 * tf);
            return 4 * aisMathUtils.GetRectangleIkr(s, tf);
        }

        /// <summary>
        /// Builds a fixed welded section for the diaphragm: plates 0.014 m thick and 0.4 m deep,
        /// with only the flange width Bf_CrossBeam taken from the scheme.
        /// </summary>
        public override void GetDiaphragmParams(out double A, out double Ixx, out double Iyy, out double Izz, out double Width, out double Height)
        {
            var section = new aisSection();
            double tf = 0.014;
            double height = 0.4;
            // Top flange occupies −tf to 0, the bottom flange sits at −height, and the web fills
            // the space between them, so the three pieces do not overlap.
            section.Add(new ais7Rectangle((aisPoint)new aisVector2D(-Bf_CrossBeam / 2, -tf), 0, Bf_CrossBeam, tf));
            section.Add(new ais7Rectangle((aisPoint)new aisVector2D(-Bf_CrossBeam / 2, -height), 0, Bf_CrossBeam, tf));
            section.Add(new ais7Rectangle((aisPoint)new aisVector2D(-tf / 2, -height + tf), 0, tf, height - tf - tf));
            A = section.A;
            // The outputs rename axes: Ixx receives the section's It, Iyy its Ix and Izz its Iy;
            // callers rely on this mapping.
            Ixx = section.It;
            Iyy = section.Ix;
            Izz = section.Iy;
            Width = Bf_CrossBeam;
            // Reports 2·tf + height, which is 0.428 m.
            Height = 2 * tf + height;
        }

        /// <summary>
        /// Example: K1 1.5, C [2.5, 2.5] and K2 1.5 give B = 8 m.
        /// </summary>
        [Category("Вычисленные параметры")]
        [DisplayName("Полная ширина пролетного строения (B), м")]
        public double B => K1 + C.Sum() + K2;

        /// <summary>
        /// One more than the number of spacings, so it matches the Балки count whenever Балки has
        /// at least one entry.
        /// </summary>
        [Category("Главные параметры")]
        [DisplayName("Число балок (N), шт.")]
        public int BeamCount => C.Length + 1;


        public double Bf_CrossBeam => bf1_p;

        /// <summary>
        /// Each Балки entry holds the spacing to the next girder, so the last entry's C is dropped.
        /// Example: entries with C 2, 2, 0 give [2, 2].
        /// </summary>
        [Category("Главные параметры")]
        [EditorType(EditorTypeAttribute.EType.grid)]
        [DisplayName("Расстановка балок (Cᵢ), м")]
        [XmlIgnore]
        public override double[] C
        {
            get
            {
                if (Балки == null) return new double[0];
                var list = new List<double>(Балки.ToList().ConvertAll(item => item.C));
                if (list.Count > 0) list.RemoveAt(list.Count - 1);

                // Reading the spacings also renumbers every entry's Код to its index.
                for (int i = 0; i < Балки.Count(); i++)
                {
                    Балки[i].Код = (short)i;
                }
                return list.ToArray();
            }
            set
            {
                // Resizes Балки to value.Length + 1 entries, padding the end with zero entries or
                // cutting from the end, then copies the spacings into the first entries; the last
                // entry's C is left as it was.
                var list = Балки == null ? new List<ais7BeamInfo>() : Балки.ToList();
                while (list.Count < value.Length + 1) list.Add(new ais7BeamInfo { C = 0, Код = 0 });
                while (list.Count > value.Length + 1) list.RemoveAt(list.Count - 1);
                for (int f = 0; f < value.Length; f++) list[f].C = value[f];
                Балки = list.ToArray();

                for (int i = 0; i < Балки.Count(); i++)
                {
                    Балки[i].Код = (short)i;
                }

                return;
            }
        }

        /// <summary>
        /// For box girders every girder becomes two webs BoxWidth_top apart: C [3] with
        /// BoxWidth_top 1.2 gives [1.2, 3, 1.2]. Otherwise this is C unchanged.
        /// </summary>
        [XmlIgnore]
        public double[] C2
        {
            get
            {
                if (IsBoxBeam == ais7NoYes.No || BoxWidth_top < 0.001) return C;
                else
                {
                    var res = new double[2 * C.Length + 1];
                    res[0] = BoxWidth_top;
                    for (var i = 0; i < C.Length; i++)
                    {
                        res[2 * i + 1] = C[i];
                        res[2 * i + 2] = BoxWidth_top;
                    }
                    return res;
                }
            }
        }

        /// <summary>
        /// Running sums of C2 with a leading zero, one entry per web or girder. Example: C2 [1.2,
        /// 3, 1.2] gives 0, 1.2, 4.2, 5.4.
        /// </summary>
        [XmlIgnore]
        public override double[] BeamPositions2
        {
            get
            {
                List<double> res = new List<double>(new double[1] { 0 });
                double cur = 0;
                foreach (var item in C2)
                {
                    cur += item;
                    res.Add(cur);
                }
                return res.ToArray();
            }

        }
        #endregion Автоматические поля

        /// <summary>
        /// Category names must match the Category attributes above exactly, since they are plain
        /// strings.
        /// </summary>
        public override string[] CategoryList()
        {
            return new string[] {
                "Главные параметры", "Параметры ж.б. плиты", "Параметры главной балки",
                "Средний прогон", "Поперечные балки"
            };
        }

        /// <summary>
        /// Property names of this class and its base, held as strings, so renaming a property
        /// without updating this list is not caught when compiling.
        /// </summary>
        public override string[] PropList()
        {
            return new string[]
            {
                "E_plate",  "hf", "hfz","BeamCount", "C",  "K1", "K2", "Lrps", "dX",
                "hw", "tw", "bf1", "tf1", "bf2", "tf2",
                "IsMiddleBeamExist", "hw_m", "tw_m", "bf1_m", "tf1_m", "bf2_m", "tf2_m",
                "IsCrossBeamExist", "CrossBeamStep", "hw_p", "tw_p", "bf1_p", "tf1_p", "bf2_p", "tf2_p",
                "CrossUnionStep", "A_CrossUnion", "IsVerticalBarExist", "IsBackBarExist", "aValue_CrossUnion",
                "IsBoxBeam", "BoxWidth_top"
            };
        }

        /// <summary>
        /// With an empty or null stream the scheme starts from defaults instead of XML. A new
        /// psSxema is always attached, and the database values are loaded only when both
        /// identifiers differ from −1.
        /// </summary>
        internal static ais7BeamSxema FromMemoryStream(MemoryStream ms, int cIsso, short nPs)
        {
            ais7StGbBeamSxemaPlate model = null;
            if (ms != null && ms.Length > 0)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ais7StGbBeamSxemaPlate));
                model = (ais7StGbBeamSxemaPlate)serializer.Deserialize(ms);
            }
            else
                model = new ais7StGbBeamSxemaPlate();

            model.psSxema = new ais7PsShema(cIsso, nPs);

            if (cIsso != -1 && nPs != -1)
                model.LoadIgnoreXMLdata(cIsso, nPs);

            return model;
        }

        /// <summary>
        /// Fills the values that the XML leaves out from the i_ps row of this structure and span;
        /// Rows[0] throws when no such row exists.
        /// </summary>
        private void LoadIgnoreXMLdata(int cIsso, short nPs)
        {
            psSxema = new ais7PsShema(cIsso, nPs);

            DataRow testRow = aisAppCoordinator.Instance.GetModule<IaisDatabase>().
                             ExecSQLReader($"select * from i_ps where c_isso = {cIsso} and n_ps={nPs}")
                             .Rows[0];

            // Unlike Parse, which reads the skew from I_ADP, this path sets it to zero.
            Obliquity = 0;


            // A NULL column maps to ais7CrossUnionType.unknown; the overplate fields below map
            // NULL to false or 0.
            CrossUnion = testRow["C_POKPS"] == DBNull.Value ? ais7CrossUnionType.unknown : (ais7CrossUnionType)Convert.ToInt16(testRow["C_POKPS"]);

            HasOverplate = testRow["N_OVER_PLATE"] == DBNull.Value ? false : Convert.ToBoolean(testRow["N_OVER_PLATE"]);
            OverplateWidth = testRow["OVER_PLATE_WIDTH"] == DBNull.Value ? 0 : Convert.ToDouble(testRow["OVER_PLATE_WIDTH"]);
            OverplateEnabled = testRow["OVER_PLATE_WORK"] == DBNull.Value ? false : Convert.ToBoolean(testRow["OVER_PLATE_WORK"]);
        }
        /// <summary>
        /// The −1 identifiers make this overload skip every database read.
        /// </summary>
        public static ais7BeamSxema FromMemoryStream(MemoryStream ms) => FromMemoryStream(ms, -1, -1);

        /// <summary>
        /// Serializes by the runtime type, so a derived scheme writes its own fields.
        /// </summary>
        public override MemoryStream ToMemoryStream()
        {
            XmlSerializer serializer = new XmlSerializer(GetType());
            MemoryStream ms = new MemoryStream();
            serializer.Serialize(ms, this);
            // The stream is returned closed: callers can still take ToArray or GetBuffer from it
            // but cannot read or seek it.
            ms.Close();
            return ms;
        }

        /// <summary>
        /// Builds a scheme only from the database, not from stored XML; C_isso and n_ps must be set
        /// before Parse runs, since its queries use them.
        /// </summary>
        public static ais7StGbBeamSxemaPlate ParseFromDb(int cIsso, short nPs)
        {
            var tr = new ais7StGbBeamSxemaPlate { C_isso = cIsso, n_ps = nPs };
            tr.Parse();
            return tr;
        }

        /// <summary>
        /// Reads the i_ps row of C_isso and n_ps and sets the cantilevers, the number of girders,
        /// the lengths, the skew, dX and the bracing type. Spacings are not taken from the text
        /// scheme; girder entries added here have C 0.
        /// </summary>
        protected virtual void Parse()
        {
            IaisDatabase dbModule = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            DataRow sxemaRow = dbModule.ExecSQLReader($"select * from I_PS where C_ISSO = {C_isso} and N_PS = {n_ps}").Rows[0];
            try
            {
                string str = sxemaRow["LSXEMA_PS"].ToString();
                // Both '.' and ',' become the current culture's decimal separator, so double.Parse
                // accepts either form; spaces are removed.
                str = str.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                    .Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).Replace(" ", "");

                string[] parts = str.Split('+');

                int index = 0;
                // Example: "К1,2+3+3+К1,2" splits into four parts, so K1 is 1.2, the two middle
                // parts are summed and divided by their count 2, and K2 is 1.2. A scheme with no
                // leading "К" part leaves K1 at 0.
                K1 = parts[0].StartsWith("К") ? double.Parse(parts[index++].Substring(1)) : 0; //Консоль
                double middle = 0;
                int count = 0;
                for (; index < parts.Length && !parts[index].StartsWith("К"); index++, count++)
                    middle += double.Parse(parts[index]);//Средние
                middle = middle / count;
                K2 = parts.Last().StartsWith("К") ? double.Parse(parts.Last().Substring(1)) : 0;//Консоль
            }
            catch
            {
            }

            // Resizes Балки to the K_GBAL girder count by padding with zero entries or cutting
            // from the end, keeping the existing entries.
            int b = Convert.ToInt32(sxemaRow["K_GBAL"]);
            var list = Балки == null ? new List<ais7BeamInfo>() : Балки.ToList();
            while (list.Count < b) list.Add(new ais7BeamInfo { C = 0, Код = 0 });
            while (list.Count > b) list.RemoveAt(list.Count - 1);
            Балки = list.ToArray();

            // Lrps changes only when L_RPS parses; L_PS is converted without that check.
            if (double.TryParse(sxemaRow["L_RPS"].ToString(), out double res)) Lrps = res;
            Lps = Convert.ToDouble(sxemaRow["L_PS"]);

            Obliquity = System.Convert.ToDouble(dbModule.ExecSQLScalar($"select coalesce(YGOL, 0.0) from I_ADP where C_ISSO = {C_isso}"));

            psSxema = new ais7PsShema(C_isso, n_ps);
            // Girder offset: half the difference between full and carriageway width plus the left
            // width, rounded to millimetres. Example: 12, 10 and 0.75 give 1.75.
            dX = Math.Round((psSxema.FullWidth - psSxema.Width) / 2 + psSxema.LeftObWidth, 3);

            CrossUnion = sxemaRow["C_POKPS"] == DBNull.Value ? ais7CrossUnionType.unknown : (ais7CrossUnionType)Convert.ToInt16(sxemaRow["C_POKPS"]);
        }

        #region Свойства для программного задания

        /// <summary>
        /// Reading Типы fills cBeams; the array it returns is discarded here.
        /// </summary>
        [XmlIgnore]
        public override List<ais7Beam> Beams
        {
            get
            {
                if (cBeams == null) Типы.ToArray();
                return cBeams;
            }
        }

        /// <summary>
        /// Keeps cBeams at C2.Length + 1 beams, one per entry of BeamPositions2, creating or
        /// removing beams only at the end. Existing beams keep the BeamType they were created with
        /// when IsBoxBeam changes later.
        /// </summary>
        [XmlIgnore]
        public override ais7Beam[] Типы
        {
            get
            {
                if (cBeams == null) cBeams = new List<ais7Beam>();

                for (var i = cBeams.Count; i <= C2.Length; i++)
                {
                    cBeams.Add(new ais7StGbBeam(IsBoxBeam == ais7NoYes.Yes ? BeamType.Bok : BeamType.StGbPlate, this));
                }

                for (var i = cBeams.Count; i > C2.Length + 1; i--)
                {
                    cBeams.RemoveAt(i - 1);
                }
                // Every read copies the current girder sizes into each beam. Example: hf 0.2, hfz
                // 0.05, hw 1.5, tf1 0.02 and tf2 0.03 give h = 1.8 m.
                for (int i = 0; i < cBeams.Count; i++)
                    if (cBeams[i] is ais7StGbBeam beam)
                    {
                        beam.b = tw;
                        beam.bf = bf1;
                        beam.Eb = E_plate;
                        beam.h = hf + hfz + hw + tf1 + tf2;
                        beam.hf = hf;
                    }


                return cBeams.ToArray();
            }
            // Assigned values are ignored; the list is always derived from the scheme.
            set
            {

            }
        }

        #endregion

        #region Свойства для расчетов 


        /// <summary>
        /// Passes this scheme to the beam, which builds its section from it.
        /// </summary>
        public aisSection GetBeamSection(ais7StGbBeam beam)
        {
            return beam.GetSection(this);
        }
        #endregion

    }
}
