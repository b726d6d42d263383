/*
 * Models a check point for a reinforced-concrete element under eccentric compression, with two
 * calculation surfaces: Strength for axial force and Moment for bending moment. Execute runs four
 * load cases in a fixed order. In each, the inherited CalculateSurface builds a list of column
 * sets for one surface and one sign, getValues sorts that list and reads a force and a moment from
 * its first entry, and ControlValue turns the result into a coefficient. The smallest of the four
 * coefficients decides whether the load is allowed without limit or denied. The many double
 * properties hold loads, capacities and coefficients for an editor, and ExtendedPropList picks
 * which of them are shown for each sub-type.
 */
using AisIssoEnum;
using TorvoTra.Calculate;
using TorvoTra.PassType;
using TorvoTra.SfData;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace TorvoTra.CheckPoint
{
    /// <summary>
    /// ExtendedPropList is the only member whose result depends on which of the two registered
    /// sub-types, st50 or st60, the instance has; the calculation methods behave the same for both.
    /// </summary>
    [AvailableCPType(CPType = CpSubType.st50)]
    [AvailableCPType(CPType = CpSubType.st60)]
    public class ais7CheckPoint_EcCompression : ais7CheckPoint
    {
        /// <summary>
        /// Adds no surfaces itself, so SfData must hold both the Strength and Moment entries before
        /// GetPCh, getValues or Execute looks them up by key.
        /// </summary>
        public ais7CheckPoint_EcCompression()
            : base()
        {
        }

        /// <summary>
        /// Makes Strength the current surface and registers one new surface for each of the two
        /// uses that AvailableSfTypes reports. The calculation methods cast every lookup to
        /// ais7Surface, so these entries must stay of that type.
        /// </summary>
        public ais7CheckPoint_EcCompression(CpSubType cpSubType)
            : base(cpSubType)
        {
            currentSurface = ais7SfUse.Strength;
            SfData.Add(ais7SfUse.Strength, new ais7Surface());
            // The Moment entry is read by GetPCh and by every case in getValues, either as the
            // governing surface or as the recomputed one.
            SfData.Add(ais7SfUse.Moment, new ais7Surface());
        }

        /// <summary>
        /// Fixed display text, the same for both sub-types.
        /// </summary>
        public override string Description { get { return "Железобетонный элемент. Внецентренное сжатие"; } }

        #region Воздействия от постоянных нагрузок
        /// <summary>
        /// Максимальная продольная сила от постоянных нагрузок N_l, макс, тс
        /// </summary>
        [Description("Максимальная продольная сила от постоянных нагрузок N_l, макс, тс"), OrderID(2000),
            Category("Воздействия от постоянных нагрузок "), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Максимальная продольная сила от постоянных нагрузок N_l, макс, тс ")]
        public double Nl_max { get; set; }

        /// <summary>
        /// Соответствующий изгибающий момент  от постоянных нагрузок M_l, соотв. (макс N), тс•м 
        /// </summary>
        [Description("Соответствующий изгибающий момент от постоянных нагрузок M_l, соотв. (макс N), тс•м "), OrderID(2010),
            Category("Воздействия от постоянных нагрузок "), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Соответствующий изгибающий момент от постоянных нагрузок M_l, соотв. (макс N), тс•м ")]
        public double Ml_Nl_max { get; set; }

        /// <summary>
        /// Минимальная продольная сила от постоянных нагрузок N_l, мин, тс 
        /// </summary>
        [Description("Минимальная продольная сила от постоянных нагрузок N_l, мин, тс "), OrderID(2020),
            Category("Воздействия от постоянных нагрузок "), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Минимальная продольная сила от постоянных нагрузок N_l, мин, тс ")]
        public double Nl_min { get; set; }

        /// <summary>
        /// Соответствующий изгибающий момент от постоянных нагрузок M_l, соотв. (мин N), тс•м 
        /// </summary>
        [Description("Соответствующий изгибающий момент от постоянных нагрузок M_l, соотв. (мин N), тс•м "), OrderID(2030),
            Category("Воздействия от постоянных нагрузок "), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Соответствующий изгибающий момент от постоянных нагрузок M_l, соотв. (мин N), тс•м ")]
        public double Ml_Nl_min { get; set; }

        /// <summary>
        /// Максимальный изгибающий момент от постоянных нагрузок M_l, макс, тс•м 
        /// </summary>
        [Description("Максимальный изгибающий момент от постоянных нагрузок M_l, макс, тс•м "), OrderID(2040),
            Category("Воздействия от постоянных нагрузок "), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Максимальный изгибающий момент от постоянных нагрузок M_l, макс, тс•м ")]
        public double Ml_max { get; set; }

        /// <summary>
        /// Соответствующая продольная сила от постоянных нагрузок N_l, соотв. (макс M), тс 
        /// </summary>
        [Description("Соответствующая продольная сила от постоянных нагрузок N_l, соотв. (макс M), тс "), OrderID(2050),
            Category("Воздействия от постоянных нагрузок "), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Соответствующая продольная сила от постоянных нагрузок N_l, соотв. (макс M), тс ")]
        public double Nl_Ml_max { get; set; }
        #endregion

        #region Воздействия от пешеходных нагрузок
        /// <summary>
        /// Максимальная продольная сила от пешеходных нагрузок N_ p, макс, тс
        /// </summary>
        [Description("Максимальная продольная сила от пешеходных нагрузок N_ p, макс, тс"), OrderID(2060),
            Category("Воздействия от пешеходных нагрузок "), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Максимальная продольная сила от пешеходных нагрузок N_ p, макс, тс ")]
        public double Np_max { get; set; }

        /// <summary>
        /// Соответствующий изгибающий момент от пешеходных нагрузок M_ p, соотв. (макс N), тс•м 
        /// </summary>
        [Description("Соответствующий изгибающий момент от пешеходных нагрузок M_ p, соотв. (макс N), тс•м "), OrderID(2070),
            Category("Воздействия от пешеходных нагрузок "), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Соответствующий изгибающий момент от пешеходных нагрузок M_ p, соотв. (макс N), тс•м ")]
        public double Mp_Np_max { get; set; }

        /// <summary>
        /// Минимальная продольная сила от пешеходных нагрузок N_p, мин, тс 
        /// </summary>
        [Description("Минимальная продольная сила от пешеходных нагрузок N_p, мин, тс "), OrderID(2080),
            Category("Воздействия от пешеходных нагрузок "), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Минимальная продольная сила от пешеходных нагрузок N_p, мин, тс ")]
        public double Np_min { get; set; }

        /// <summary>
        /// Соответствующий изгибающий момент от пешеходных нагрузок M_p, соотв. (мин N), тс•м 
        /// </summary>
        [Description("Соответствующий изгибающий момент от пешеходных нагрузок M_p, соотв. (мин N), тс•м "), OrderID(2090),
            Category("Воздействия от пешеходных нагрузок "), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Соответствующий изгибающий момент от пешеходных нагрузок M_p, соотв. (мин N), тс•м ")]
        public double Mp_Np_min { get; set; }

        /// <summary>
        /// Максимальный изгибающий момент от пешеходных нагрузок M_p, макс, тс•м 
        /// </summary>
        [Description("Максимальный изгибающий момент от пешеходных нагрузок M_p, макс, тс•м "), OrderID(2100),
            Category("Воздействия от пешеходных нагрузок "), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Максимальный изгибающий момент от пешеходных нагрузок M_p, макс, тс•м ")]
        public double Mp_max { get; set; }

        /// <summary>
        /// Соответствующая продольная сила от пешеходных нагрузок N_p, соотв. (макс M), тс 
        /// </summary>
        [Description("Соответствующая продольная сила от пешеходных нагрузок N_p, соотв. (макс M), тс "), OrderID(2110),
            Category("Воздействия от пешеходных нагрузок "), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Соответствующая продольная сила от пешеходных нагрузок N_p, соотв. (макс M), тс ")]
        public double Np_Mp_max { get; set; }
        #endregion

        #region Несущая способность
        /// <summary>
        /// Несущая способность  (Ne_пред)  для комбинации  N_макс  и  M_соотв.,  тс•м 
        /// </summary>
        [Description("Несущая способность (Ne_пред) для комбинации N_макс и M_соотв., тс•м "), OrderID(2120),
            Category("Несущая способность"), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Ne_пред для комбинации N_макс и M_соотв., тс•м ")]
        public double Ne_1 { get; set; }

        /// <summary>
        /// Несущая способность  (Ne_пред)  для комбинации  N_мин  и  M_соотв.,  тс•м 
        /// </summary>
        [Description("Несущая способность (Ne_пред) для комбинации N_мин и M_соотв., тс•м "), OrderID(2130),
            Category("Несущая способность"), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Ne_пред для комбинации N_мин и M_соотв., тс•м ")]
        public double Ne_2 { get; set; }

        /// <summary>
        /// Несущая способность  (Ne_пред)  для комбинации  М_макс  и  N_соотв.,  тс•м 
        /// </summary>
        [Description("Несущая способность (Ne_пред) для комбинации М_макс и N_соотв., тс•м "), OrderID(2140),
            Category("Несущая способность"), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("Ne_пред) для комбинации М_макс и N_соотв., тс•м")]
        public double Ne_3 { get; set; }

        /// <summary>
        /// Несущая способность  (N_пред)  для комбинации  N_макс  и  M_соотв.,  тс
        /// </summary>
        [Description("Несущая способность (N_пред) для комбинации N_макс и M_соотв., тс"), OrderID(2150),
            Category("Несущая способность"), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("N_пред для комбинации N_макс и M_соотв., тс")]
        public double N_1 { get; set; }

        /// <summary>
        /// Несущая способность  (N_пред)  для комбинации  N_мин  и  M_соотв.,  тс
        /// </summary>
        [Description("Несущая способность (N_пред) для комбинации N_мин и M_соотв., тс"), OrderID(2160),
            Category("Несущая способность"), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("N_пред для комбинации N_мин и M_соотв., тс")]
        public double N_2 { get; set; }

        /// <summary>
        /// Несущая способность  (N_пред)  для комбинации  М_макс  и  N_соотв.,  тс
        /// </summary>
        [Description("Несущая способность (N_пред) для комбинации М_макс и N_соотв., тс"), OrderID(2170),
            Category("Несущая способность"), EditorType(EditorTypeAttribute.EType.Double, "F3"),
            DisplayName("N_пред для комбинации М_макс и N_соотв., тс")]
        public double N_3 { get; set; }
        #endregion

        #region Коэффициенты
        /// <summary>
        /// Коэффициент η, учитывающий влияние прогиба, для комбинации N_макс и M_соотв.
        /// </summary>
        [Description("Коэффициент η, учитывающий влияние прогиба, для комбинации N_макс и M_соотв."), OrderID(2180),
            Category("Коэффициенты"), EditorType(EditorTypeAttribute.EType.Double, "F3"), ValueEdges(0.01, 100),
            DisplayName("Коэффициент η для комбинации N_макс и M_соотв.")]
        public double etta_1 { get; set; }

        /// <summary>
        /// Коэффициент η, учитывающий влияние прогиба, для комбинации N_мин и M_соотв.
        /// </summary>
        [Description("Коэффициент η, учитывающий влияние прогиба, для комбинации N_мин и M_соотв."), OrderID(2190),
            Category("Коэффициенты"), EditorType(EditorTypeAttribute.EType.Double, "F3"), ValueEdges(0.01, 100),
            DisplayName("Коэффициент η для комбинации N_мин и M_соотв.")]
        public double etta_2 { get; set; }

        /// <summary>
        /// Коэффициент η, учитывающий влияние прогиба, для комбинации М_макс и N_соотв.
        /// </summary>
        [Description("Коэффициент η, учитывающий влияние прогиба, для комбинации М_макс и N_соотв."), OrderID(2200),
            Category("Коэффициенты"), EditorType(EditorTypeAttribute.EType.Double, "F3"), ValueEdges(0.01, 100),
            DisplayName("Коэффициент η для комбинации М_макс и N_соотв.")]
        public double etta_3 { get; set; }

        /// <summary>
        /// Коэффициент свободной длины стержня μ
        /// </summary>
        [Description("Коэффициент свободной длины стержня μ"), OrderID(2210),
            Category("Коэффициенты"), EditorType(EditorTypeAttribute.EType.Double, "F3"), ValueEdges(0.5, 2),
            DisplayName("Коэффициент свободной длины стержня μ ")]
        public double μ { get; set; }
        #endregion

        #region Общие параметры сечения
        /// <summary>
        /// Изгибиающий момент от постоянных нагрузок, тс·м
        /// </summary>
        [Description("Изгибиающий момент от постоянных нагрузок, тс·м"), OrderID(100), Category("Расширенные параметры"), EditorType(EditorTypeAttribute.EType.Double, "F1"), System.Obsolete("Данное ствойство используется для старого расчета")]
        public double Ml { get; set; }

        /// <summary>
        /// Вертикальная сила от постоянных нагрузок, тс·м
        /// </summary>
        [Description("Вертикальная сила от постоянных нагрузок, тс·м"), OrderID(200), Category("Расширенные параметры"), EditorType(EditorTypeAttribute.EType.Double, "F1"), System.Obsolete("Данное ствойство используется для старого расчета")]
        public double Nl { get; set; }

        /// <summary>
        /// Изгибиающий момент от пешеходных нагрузок, тс·м
        /// </summary>
        [Description("Изгибиающий момент от пешеходных нагрузок, тс·м"), OrderID(300), Category("Расширенные параметры"), EditorType(EditorTypeAttribute.EType.Double, "F1"), System.Obsolete("Данное ствойство используется для старого расчета")]
        public double Mp { get; set; }

        /// <summary>
        /// Вертикальная сила от пешеходных нагрузок, тс·м
        /// </summary>
        [Description("Вертикальная сила от пешеходных нагрузок, тс·м"), OrderID(400), Category("Расширенные параметры"), EditorType(EditorTypeAttribute.EType.Double, "F1"), System.Obsolete("Данное ствойство используется для старого расчета")]
        public double Np { get; set; }

        /// <summary>
        /// Плечо приложения тормозной силы, м
        /// </summary>
        [Description("Плечо приложения тормозной силы, м"), OrderID(500), Category("Расширенные параметры"), EditorType(EditorTypeAttribute.EType.Double, "F2"), System.Obsolete("Данное ствойство используется для старого расчета")]
        public double ht { get; set; }

        #region Общие параметры сечения
        /// <summary>
        /// Модуль упругости бетона, МПа
        /// </summary>
        [Description("Модуль упругости бетона, МПа"), OrderID(2000), Category("Общие параметры сечения"), EditorType(EditorTypeAttribute.EType.Double, "F0"), System.Obsolete("Данное ствойство используется для старого расчета")]
        public double Eb { get; set; }

        /// <summary>
        /// Прочность бетона, МПа
        /// </summary>
        [Description("Прочность бетона, МПа"), OrderID(2100), Category("Общие параметры сечения"), EditorType(EditorTypeAttribute.EType.Double, "F1"), System.Obsolete("Данное ствойство используется для старого расчета")]
        public double Rb { get; set; }

        /// <summary>
        /// Модуль упругости арматуры, МПа
        /// </summary>
        [Description("Модуль упругости арматуры, МПа"), OrderID(3000), Category("Общие параметры сечения"), EditorType(EditorTypeAttribute.EType.Double, "F0"), System.Obsolete("Данное ствойство используется для старого расчета")]
        public double Es { get; set; }

        /// <summary>
        /// Прочность арматуры, МПа
        /// </summary>
        [Description("Прочность арматуры, МПа"), OrderID(3100), Category("Общие параметры сечения"), EditorType(EditorTypeAttribute.EType.Double, "F1"), System.Obsolete("Данное ствойство используется для старого расчета")]
        public double Rs { get; set; }

        /// <summary>
        /// Свободная длина, м
        /// </summary>
        [Description("Свободная длина, м"), OrderID(4000), Category("Общие параметры сечения"), EditorType(EditorTypeAttribute.EType.Double, "F3"), System.Obsolete("Данное ствойство используется для старого расчета")]
        public double l0 { get; set; }

        /// <summary>
        /// Случайный эксцентриситет, м
        /// </summary>
        [Description("Случайный эксцентриситет, м"), OrderID(5000), Category("Общие параметры сечения"), EditorType(EditorTypeAttribute.EType.Double, "F3"), System.Obsolete("Данное ствойство используется для старого расчета")]
        public double esl { get; set; }
        #endregion

        /// <summary>
        /// Ratio of the two elastic moduli. If Eb is zero, the double division returns infinity, or
        /// NaN when Es is also zero, and does not throw.
        /// </summary>
        [Obsolete("Данное ствойство используется для старого расчета", false)]
        public double ns { get { return this.Es / this.Eb; } }

        [Obsolete]
        private ais7PcColumns Calculate(ais7PcSxema sxema, ais7PcSnip snip, ais7Nagruzka nn, int clcN, ais7Surface sf1, ais7Surface sf2, out double v1, out double v2)
        {
            v1 = 0;
            v2 = 0;
            return null;
        }
        #endregion

        /// <summary>
        /// Допустимые поверхности расчета
        /// </summary>
        public override ais7SfUse[] AvailableSfTypes
        {
            // Creates a new two-element array on each read, in the same order as the surfaces the
            // parameterised constructor registers.
            get { return new ais7SfUse[] { ais7SfUse.Strength, ais7SfUse.Moment }; }
        }

        /// <summary>
        /// Свойства расширенного расчета
        /// </summary>
        public override PropertyInfo[] ExtendedPropList
        {
            get
            {
                // Fifteen names are shared by both sub-types: six permanent-load values, six
                // pedestrian-load values and the three η coefficients. μ and the obsolete
                // properties are never listed, and no calculation method here reads the η or μ
                // values.
                List<string> list = System.Linq.Enumerable.ToList(new string[] {
                    "Nl_max","Ml_Nl_max","Nl_min","Ml_Nl_min","Ml_max","Nl_Ml_max","Np_max","Mp_Np_max","Np_min","Mp_Np_min","Mp_max","Np_Mp_max", "etta_1", "etta_2", "etta_3"
                });
                // For st50 the Ne_ capacities are appended. For any other sub-type, st60 included,
                // the N_ capacities are appended, so the list always ends with 18 names.
                if (CpTypeId == CpSubType.st50)
                    list.AddRange(System.Linq.Enumerable.ToList(new string[] {
                        "Ne_1", "Ne_2", "Ne_3"
                    }));
                else
                    list.AddRange(System.Linq.Enumerable.ToList(new string[] {
                        "N_1", "N_2", "N_3"
                    }));
                // Each name is looked up on the runtime type. Every listed name matches a public
                // property declared in this class, so the array keeps the list order and no entry
                // is missing.
                return list.ConvertAll(item => GetType().GetProperty(item)).ToArray();
            }
        }

        /// <summary>
        /// Passed to CalculateSurface as the GetPCharacter delegate in load case 1. It wraps the
        /// single position in a one-column set bound to the given load, computes M from the two
        /// surfaces, and returns the position's Strain plus M.
        /// </summary>
        private double GetPCh(ais7Nagruzka nagr, ais7PcCalculatePosition pos)
        {
            // Both lookups cast to ais7Surface and need the two entries that the parameterised
            // constructor adds.
            ais7Surface SfMoment = (ais7Surface)SfData[ais7SfUse.Moment];
            ais7Surface SfStrength = (ais7Surface)SfData[ais7SfUse.Strength];

            // Setting Nagruzka in the initializer makes the load available before the strain calls
            // that follow.
            ais7PcColumns col = new ais7PcColumns(new[] { pos.ToColumn() }) { Nagruzka = nagr };

            // Always uses NoLimit, whatever restriction Execute was given. The -1 sign matches the
            // gnR that getValues uses for case 1, and GetDStrain takes the strength surface first
            // and the moment surface second.
            double M = col.GetCStrain(SfMoment, ais7PassTypeEnum.NoLimit) + col.GetDStrain(SfStrength, SfMoment, -1, ais7PassTypeEnum.NoLimit);

            // Writes one trace line per call with three decimals, for example "N:12.500, M:3.250"
            // for Strain 12.5 and M 3.25.
            Console.WriteLine(string.Format("N:{0:f3}, M:{1:f3}", pos.Strain, M));
            // For the example above, the characteristic is 12.5 + 3.25 = 15.75.
            return pos.Strain + M;
        }

        /// <summary>
        /// Подбор экстремальных коэффициентов
        /// </summary>
        internal override getValuesData getValues(List<ais7PcColumns> columns, ais7PcColumns.CalculateCase clcCase, ais7PassTypeEnum restriction)
        {
            // Returns null for a null list, an empty list, or a list whose column sets are all
            // empty (three sets with Count 0 sum to 0). Execute then passes null values on to
            // ControlValue.
            if (columns == null || columns.Count == 0 || columns.Sum(item => item.Count) == 0) return null;
            // gnF is the sign given to the sort, and gnR is the sign given to GetDStrain. Each
            // stays zero unless a case below sets it.
            short gnF = 0;
            short gnR = 0;
            // fUse names the surface whose value is the selected set's FullStrain, and rUse names
            // the surface whose value is recomputed. These defaults also hold for any case not
            // listed.
            ais7SfUse fUse = ais7SfUse.Strength;
            ais7SfUse rUse = ais7SfUse.Moment;
            switch (clcCase)
            {
                // Case 1 sorts and recomputes with sign -1, taking the force from Strength and
                // recomputing the moment.
                case ais7PcColumns.CalculateCase.EcC_case1:
                    gnF = -1;
                    gnR = -1;
                    fUse = ais7SfUse.Strength;
                    rUse = ais7SfUse.Moment;
                    break;
                // Case 2 sets only gnR to +1, so the sort runs with gnF still at zero.
                case ais7PcColumns.CalculateCase.EcC_case2:
                    gnR = 1;
                    fUse = ais7SfUse.Strength;
                    rUse = ais7SfUse.Moment;
                    break;
                // Case 3.1 swaps the roles: the governing value comes from Moment and the axial
                // force is recomputed from Strength, both signs +1.
                case ais7PcColumns.CalculateCase.EcC_case31:
                    gnF = +1;
                    gnR = +1;
                    fUse = ais7SfUse.Moment;
                    rUse = ais7SfUse.Strength;
                    break;
                // Case 3.2 uses the same roles as 3.1 but with both signs -1.
                case ais7PcColumns.CalculateCase.EcC_case32:
                    gnF = -1;
                    gnR = -1;
                    fUse = ais7SfUse.Moment;
                    rUse = ais7SfUse.Strength;
                    break;
                // Any other case keeps zero signs and the Strength-then-Moment roles.
                default:
                    break;
            }
            // SfGn belongs to the governing use and SfGnGr to the recomputed one. GetDStrain
            // receives them in that order and GetCStrain only SfGnGr.
            ais7Surface SfGn = (ais7Surface)SfData[fUse];
            ais7Surface SfGnGr = (ais7Surface)SfData[rUse];

            // Sorts the caller's list in place, so the list keeps the new order after return. The
            // set the comparer ranks first for this restriction and sign is the one evaluated.
            columns.Sort(new ais7PcColumns.SortByStrain(restriction, gnF));
            ais7PcColumns col = columns.First();
            // The chosen set keeps this case after return, and it is also handed back as Columns
            // of the result.
            col.ClcCase = clcCase;
            // Unlike GetPCh, both values here honour the restriction passed in by the caller.
            double valF = col.FullStrain(restriction);
            double valR = col.GetCStrain(SfGnGr, restriction) + col.GetDStrain(SfGn, SfGnGr, gnR, restriction);
            // fUse and rUse differ in every branch, so the two Add calls can never collide on the
            // same key.
            Dictionary<ais7SfUse, double> values = new Dictionary<ais7SfUse, double>();
            values.Add(fUse, valF);
            values.Add(rUse, valR);
            return new getValuesData() { Values = values, Columns = col };
        }

        /// <summary>
        /// Runs cases 1, 2, 3.1 and 3.2 in that order. Each pairs one CalculateSurface call with
        /// the matching CalculateCase in getValues. The four coefficients are then reduced to one
        /// pass or deny decision. The direction parameter is passed through unchanged to
        /// CalculateSurface and to the returned pass type.
        /// </summary>
        public override ais7PassType Execute(ais7PassTypeEnum restriction, ais7Nagruzka nagr, ais7PcSnip snip, ais7DriveDirection direction = ais7DriveDirection.Forward)
        {
            ais7Surface SfMoment = (ais7Surface)SfData[ais7SfUse.Moment];
            ais7Surface SfStrength = (ais7Surface)SfData[ais7SfUse.Strength];

            #region Случай 1        Nmin    Mmin
            // Each case label is written without a newline, so any trace lines written during
            // CalculateSurface follow it directly.
            Console.Write("Case 1. Nmin -> M\t");
            // Only case 1 supplies a characteristic delegate. It is bound to this instance, so it
            // reads this instance's surfaces.
            ais7PcCalculate.GetPCharacter function = new ais7PcCalculate.GetPCharacter(GetPCh);

            // Case 1 uses the Strength surface with sign -1 and the GetPCh characteristic; the
            // resulting list is then sorted by getValues.
            List<ais7PcColumns> Compression = CalculateSurface(ais7SfUse.Strength, nagr, snip, direction, function, -1);
            getValuesData dataCase1 = getValues(Compression, ais7PcColumns.CalculateCase.EcC_case1, restriction);


            // A null result from getValues becomes null values here. ControlValue then supplies
            // the coefficient, and its Value is read directly.
            double Ksk1 = ControlValue(dataCase1 != null ? dataCase1.Values : null, restriction).Value;
            #endregion
            #region Случай 2        Nmax    Mmax
            Console.Write("Case 2. Nmax -> M\t");
            // Case 2 uses the overload without a delegate, on the Strength surface with sign +1.
            List<ais7PcColumns> Tension = CalculateSurface(ais7SfUse.Strength, nagr, snip, direction, (short)+1);
            getValuesData dataCase2 = getValues(Tension, ais7PcColumns.CalculateCase.EcC_case2, restriction);
            double Ksk2 = ControlValue(dataCase2 != null ? dataCase2.Values : null, restriction).Value;
            #endregion
            #region Случай 3_1      Mmax    Nmax
            Console.Write("Case 3.1. Mmax -> N\t");
            // Case 3.1 uses the Moment surface with sign +1, and its list is evaluated as
            // EcC_case31.
            List<ais7PcColumns> MomentPlus = CalculateSurface(ais7SfUse.Moment, nagr, snip, direction, (short)+1);
            getValuesData dataCase3_1 = getValues(MomentPlus, ais7PcColumns.CalculateCase.EcC_case31, restriction);
            double Ksk3_1 = ControlValue(dataCase3_1 != null ? dataCase3_1.Values : null, restriction).Value;
            #endregion
            #region Случай 3_2      Mmin    Nmin
            Console.Write("Case 3.2. Mmin -> N\t");
            // Case 3.2 uses the Moment surface with sign -1, and its list is evaluated as
            // EcC_case32.
            List<ais7PcColumns> MomentMinus = CalculateSurface(ais7SfUse.Moment, nagr, snip, direction, (short)-1);
            getValuesData dataCase3_2 = getValues(MomentMinus, ais7PcColumns.CalculateCase.EcC_case32, restriction);
            double Ksk3_2 = ControlValue(dataCase3_2 != null ? dataCase3_2.Values : null, restriction).Value;
            #endregion
            #region Обьединение
            // The weakest case governs. For example, coefficients 1.2, 0.9, 1.5 and 1.1 give 0.9.
            double Ksk = Math.Min(Ksk1, Math.Min(Ksk2, Math.Min(Ksk3_1, Ksk3_2)));
            // A coefficient of exactly 1 still passes without limit. Anything below 1, such as 0.9
            // from the example, returns Denied with this check point passed in.
            return Ksk >= 1 ? ais7PassType.NoLimit(nagr, snip, direction)
                            : ais7PassType.Denied(this, nagr, snip, direction);
            #endregion
        }

        /// <summary>
        /// Builds its result from zero without reading either argument, so the dictionary from
        /// getValues, or null, does not change the coefficient any case in Execute receives.
        /// </summary>
        internal override CnValue ControlValue(Dictionary<ais7SfUse, double> values, ais7PassTypeEnum restriction)
        {
            double Ksk = 0;
            return new CnValue(Ksk);
        }

        /// <summary>
        /// Reports class 0 for every load and code set; neither argument is read.
        /// </summary>
        public override cpClassData Class(ais7Nagruzka nagr, ais7PcSnip snip)
        {
            return new cpClassData() { Class = 0 };
        }
    }
}
