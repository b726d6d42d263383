/*
 * Stress check for a steel orthotropic bridge deck plate, switched by CpSubType among eight
 * subtypes. The constructor sets defaults and registers one surface per stress component that the
 * subtype reads. ExtendedPropList and AvailableSfTypes tell the base class which inputs and
 * surfaces belong to the subtype. CalculateCaseCValue sends the surface stresses to one formula
 * per subtype. Each formula adds the surface value times 0.01 to the σ…_g term and, when
 * IsPedestrianExist is true, to the σ…_p term, then divides a resistance by the combined stress.
 * FillDataByOrtoPlate copies deck geometry and fills ω1, ω2 and the critical stresses that
 * CalculateCase5_56 reads, so it has to run before that check. The section and lookup helpers
 * behind α, ϕ0 and GetIs2 rebuild the rib cross-section from the geometry fields on each call.
 */
using AisIssoCore;
using AisLog;
using TallaRel;
using TorvoTra.PsModels;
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
    /// These attributes register the class for eight subtypes and list MIRROR and C_RNNM as hidden
    /// fields; every subtype listed here has a case in the constructor and in AvailableSfTypes.
    /// </summary>
    [AvailableCPType(CPType = CpSubType.st510)]
    [AvailableCPType(CPType = CpSubType.st520)]
    [AvailableCPType(CPType = CpSubType.st530)]
    [AvailableCPType(CPType = CpSubType.st540)]
    [AvailableCPType(CPType = CpSubType.st553)]
    [AvailableCPType(CPType = CpSubType.st556)]
    [AvailableCPType(CPType = CpSubType.st558)]
    [AvailableCPType(CPType = CpSubType.st560)]
    [HiddenFields("MIRROR,C_RNNM")]
    public class ais7CheckPoint_OrthoPlate : aisCheckPoint_SteelStress
    {
        /// <summary>
        /// False only for st560 and true for every other subtype.
        /// </summary>
        internal override bool MN
        {
            get
            {
                return cpSubType != CpSubType.st560;
            }
        }

        /// <summary>
        /// Sets material defaults and the defaults for the extra check parameters, then adds SfData
        /// entries for the stress surfaces the subtype uses; currentSurface is then taken from the
        /// first AvailableSfTypes entry.
        /// </summary>
        public ais7CheckPoint_OrthoPlate(CpSubType cpSubType) : base(cpSubType)
        {
            Ry = 350; Ryn = 390; Rs = 201;
            ϕ0 = 0;
            mVal = ais7Ortho_mValue.m100;
            ribShape = ais7OrthoLongRibShape.IShape;
            ψ = 1;
            Kappa = 1;
            m4Val = m4Value.m4_100;
            E = 206000;

            // Sizes are in metres: 10 mm and 100 mm give h/t = 10, far below the h/t > 100 limit
            // where ω2 in FillDataByOrtoPlate starts to grow above 1.
            t = 10 * 0.001;
            h = 100 * 0.001;
            α = 0.0;
            ω1 = 1;
            ω2 = 1;

            switch (cpSubType)
            {
                case CpSubType.st510:
                case CpSubType.st520:
                case CpSubType.st553:
                case CpSubType.st558:
                    SfData.Add(ais7SfUse.Sxc, new ais7Surface());
                    SfData.Add(ais7SfUse.Sxp, new ais7Surface3D());
                    break;
                case CpSubType.st540:
                case CpSubType.st556:
                    SfData.Add(ais7SfUse.Sxc, new ais7Surface());
                    // For st540 and st556 the keys come from SfListType_Local, and each key gets a
                    // 3D surface.
                    foreach (var item in SfListType_Local)
                        SfData.Add(item, new ais7Surface3D());
                    break;
                case CpSubType.st560:
                    SfData.Add(ais7SfUse.Sxc, new ais7Surface());
                    break;
                case CpSubType.st530:
                    SfData.Add(ais7SfUse.Syp, new ais7Surface3D());
                    break;
                // Unlisted subtypes get no surfaces and an empty AvailableSfTypes; every subtype
                // named in the attributes has a case above.
                default:
                    break;
            }
            // Every subtype named in the attributes has at least one entry in AvailableSfTypes, so
            // index 0 exists for them.
            currentSurface = AvailableSfTypes[0];
        }

        public override string Description
        {
            get
            {
                return "Ортотропная плита проезжей части";
            }
        }

        /// <summary>
        /// Read only by CalculateCase5_4: m4_105 multiplies the Sxp and Syp stress parts by 1.05,
        /// and m4_100 leaves them at 1.0.
        /// </summary>
        [OrderID(110)]
        [Category("Расширенные параметры")]
        [Description("Место проверки листа настила")]
        [EditorType(EditorTypeAttribute.EType.Enum)]
        public m4Value m4Val { get; set; }

        /// <summary>
        /// Used in the slenderness h/t of CalculateCase5_53 and of ω2, and in Get_μ, Get_γ and the
        /// critical-stress helpers; it is a separate value from the deck and rib sizes below.
        /// </summary>
        [OrderID(200)]
        [EditorType(EditorTypeAttribute.EType.Integer, "F3")]
        [ValueEdges(0, 1)]
        [Category("Расширенные параметры")]
        [Description("Высота проверяемой пластинки (h), м")]
        public double h { get; set; }

        [OrderID(300)]
        [EditorType(EditorTypeAttribute.EType.Integer, "F3")]
        [ValueEdges(0, 0.1)]
        [Category("Расширенные параметры")]
        [Description("Толщина проверяемой пластинки (t), м")]
        public double t { get; set; }

        /// <summary>
        /// Values above 0.001 go straight into CalculateCase5_53; 0 (the default) or anything
        /// smaller makes that check compute α with GetAlfa.
        /// </summary>
        [OrderID(400)]
        [EditorType(EditorTypeAttribute.EType.Integer, "F3")]
        [ValueEdges(0, 3)]
        [Category("Расширенные параметры")]
        [Description("Коэффициент α")]
        public double α { get; set; }

        /// <summary>
        /// Together with plateElementType, chooses the branch in GetAlfa and Get_v, and
        /// HorizontShelf makes Get_lef return the full span.
        /// </summary>
        [OrderID(900)]
        [Category("Данные для вычисления 'α'")]
        [Description("Наименование части рассчитываемого элемента плиты")]
        [EditorType(EditorTypeAttribute.EType.Enum)]
        public OrthoPlateElementPart plateElementPart { get; set; }

        /// <summary>
        /// Chooses the formulas in Get_v, Get_t1 and Get_b1, and for CrossBeam makes the span
        /// helpers use L_MB / 2 instead of l_p.
        /// </summary>
        [OrderID(905)]
        [Category("Данные для вычисления 'α'")]
        [Description("Рассчитываемый элемент ортотропной плиты")]
        [EditorType(EditorTypeAttribute.EType.Enum)]
        public OrthoPlateElementType plateElementType { get; set; }

        /// <summary>
        /// No makes Getξ return 1; otherwise ξ is interpolated from f divided by the rib radius of
        /// gyration, and it lowers the effective length in GetLambda0.
        /// </summary>
        [OrderID(40)]
        [Category("Расширенные параметры")]
        [Description("Наличие местной деформации под нагрузкой")]
        [EditorType(EditorTypeAttribute.EType.Enum)]
        public LocalDeform localLoadDeform { get; set; }

        /// <summary>
        /// Values above 0.001 are used directly by CalculateCase5_6; the default 0 makes that check
        /// compute the factor from the plate geometry with Getϕ0.
        /// </summary>
        [OrderID(100)]
        [EditorType(EditorTypeAttribute.EType.Integer, "F3")]
        [ValueEdges(0, 1)]
        [Category("Расширенные параметры")]
        [Description("Коэффициент продольного изгиба (ϕ₀)")]
        public double ϕ0 { get; set; }

        /// <summary>
        /// Sets the shape of the rib section in GetCrossSection_SL and the factors in the checks:
        /// CalculateCase5_1 uses 0.9 for TShape and 1.1 otherwise, while CalculateCase5_2 uses the
        /// reverse.
        /// </summary>
        [OrderID(490)]
        [Category("Расширенные параметры")]
        [Description("Форма продольного ребра")]
        [EditorType(EditorTypeAttribute.EType.Enum)]
        public ais7OrthoLongRibShape ribShape { get; set; }

        [OrderID(1010)]
        [Category("Параметры ортотропной плиты")]
        [Description("Расстояние между стенками главных балок (L), м")]
        [EditorType(EditorTypeAttribute.EType.Integer)]
        public double L_MB { get; set; }

        /// <summary>
        /// Read-only count obtained by truncating L_MB / a_r: L_MB = 10 and a_r = 0.3 give 33.3, so
        /// 33. A pitch below 0.01 m returns 0 and skips the division.
        /// </summary>
        [OrderID(1020)]
        [Category("Параметры ортотропной плиты")]
        [Description("Число продольных ребер рассчитываемой ортотропной плиты (k)")]
        [EditorType(EditorTypeAttribute.EType.ROint)]
        public int k_r
        {
            get
            {
                if (a_r < 0.01) return 0;
                return Convert.ToInt32(Math.Truncate(L_MB / a_r));
            }
        }

        [OrderID(1030)]
        [Category("Параметры ортотропной плиты")]
        [Description("Средний шаг продольных ребер (a), м")]
        [EditorType(EditorTypeAttribute.EType.Integer)]
        [ValueEdges(0)]
        public double a_r { get; set; }

        /// <summary>
        /// Span between cross ribs; Getϕ0, GetIs2 and GetLambda0 build on it, and it is the span a
        /// in Get_μ and Get_lef for every element type except CrossBeam.
        /// </summary>
        [OrderID(1040)]
        [Category("Параметры ортотропной плиты")]
        [Description("Шаг поперечных ребер/балок (l), м")]
        [EditorType(EditorTypeAttribute.EType.Integer)]
        [ValueEdges(0)]
        public double l_p { get; set; }

        /// <summary>
        /// Deck thickness used by the section and torsion helpers; the plate checked in
        /// CalculateCase5_53 uses t instead.
        /// </summary>
        [OrderID(1050)]
        [Category("Параметры ортотропной плиты")]
        [Description("Толщина листа настила (t), м")]
        [EditorType(EditorTypeAttribute.EType.Integer)]
        [ValueEdges(0)]
        public double t_deck { get; set; }

        /// <summary>
        /// Only Getξ reads it, dividing it by the rib radius of gyration from Get_i_sl.
        /// </summary>
        [OrderID(1070)]
        [Category("Параметры ортотропной плиты")]
        [Description("Макс. прогиб продольного ребра между поперечными ребрами от проектной нагрузки (f), м")]
        [EditorType(EditorTypeAttribute.EType.Integer)]
        [ValueEdges(0)]
        public double f { get; set; }

        [OrderID(1100)]
        [Category("Размеры продольного ребра")]
        [Description("Высота вертикального листа (hwr), м")]
        [EditorType(EditorTypeAttribute.EType.Integer)]
        [ValueEdges(0)]
        public double hw_r { get; set; }

        [OrderID(1110)]
        [Category("Размеры продольного ребра")]
        [Description("Толщина вертикального листа (twr), м")]
        [EditorType(EditorTypeAttribute.EType.Integer)]
        [ValueEdges(0)]
        public double tw_r { get; set; }

        [OrderID(1120)]
        [Category("Размеры продольного ребра")]
        [Description("Ширина нижнего горизонтального листа (если имеется) (bfr), м")]
        [EditorType(EditorTypeAttribute.EType.Integer)]
        [ValueEdges(0)]
        public double bf_r { get; set; }

        [OrderID(1130)]
        [Category("Размеры продольного ребра")]
        [Description("Толщина нижнего горизонтального листа (если имеется) (tfr), м")]
        [EditorType(EditorTypeAttribute.EType.Integer)]
        [ValueEdges(0)]
        public double tf_r { get; set; }

        /// <summary>
        /// A value below 0.0001 is replaced with bf_r by Get_lw_r, and the new value is written
        /// back to this property.
        /// </summary>
        [OrderID(1140)]
        [Category("Размеры продольного ребра")]
        [Description("Расстояние между стенками коробчатого ребра поверху по осям (a1), м")]
        [EditorType(EditorTypeAttribute.EType.Integer)]
        [ValueEdges(0)]
        public double a1 { get; set; }

        /// <summary>
        /// The cross-beam sizes feed GetCrossSection_S, GetIt_s and the CrossBeam branches of
        /// Get_v, Get_t1 and Get_b1.
        /// </summary>
        [OrderID(1200)]
        [Category("Размеры поперечного ребра/балки")]
        [Description("Высота вертикального листа (hwp), м")]
        [EditorType(EditorTypeAttribute.EType.Integer)]
        [ValueEdges(0)]
        public double hw_p { get; set; }

        [OrderID(1210)]
        [Category("Размеры поперечного ребра/балки")]
        [Description("Толщина вертикального листа (twp), м")]
        [EditorType(EditorTypeAttribute.EType.Integer)]
        [ValueEdges(0)]
        public double tw_p { get; set; }

        [OrderID(1220)]
        [Category("Размеры поперечного ребра/балки")]
        [Description("Ширина нижнего горизонтального листа (bfp), м")]
        [EditorType(EditorTypeAttribute.EType.Integer)]
        [ValueEdges(0)]
        public double bf_p { get; set; }

        [OrderID(1230)]
        [Category("Размеры поперечного ребра/балки")]
        [Description("Толщина нижнего горизонтального листа (tfp), м")]
        [EditorType(EditorTypeAttribute.EType.Integer)]
        [ValueEdges(0)]
        public double tf_p { get; set; }

        /// <summary>
        /// Copies material and geometry from sourcePlate but leaves h, t, m4Val and ϕ0 as they are.
        /// The derived values come after the copies because their getters read the copied geometry.
        /// </summary>
        public void FillDataByOrtoPlate(ais7OrthoPlate sourcePlate)
        {
            E = sourcePlate.E;
            Ry = sourcePlate.Ry;
            Ryn = sourcePlate.Ryn;
            Rs = sourcePlate.Rs;
            mVal = sourcePlate.mVal;
            ribShape = sourcePlate.ribShape;
            L_MB = sourcePlate.L_MB;
            a_r = sourcePlate.a_r;
            l_p = sourcePlate.l_p;
            t_deck = sourcePlate.t_deck;
            hw_r = sourcePlate.hw_r;
            tw_r = sourcePlate.tw_r;
            bf_r = sourcePlate.bf_r;
            tf_r = sourcePlate.tf_r;
            a1 = sourcePlate.a1;
            hw_p = sourcePlate.hw_p;
            tw_p = sourcePlate.tw_p;
            bf_p = sourcePlate.bf_p;
            tf_p = sourcePlate.tf_p;
            ω1 = Get_ω1();
            // Above h/t = 100, ω2 grows linearly: h/t = 150 gives 1 + 0.5·(0.75 − 0.5) = 1.125. At
            // exactly 100 the formula also gives 1, so the two branches meet.
            ω2 = (h / t) > 100 ? 1 + 0.5 * ((h / (200 * t)) - 0.5) : 1;
            σxcr = Get_σxcr();
            σycr = Get_σycr();
            τxycr = Get_τxycr();
        }

        /// <summary>
        /// After the base checks, adds a message for st510 and st520 when σxc_g is within 0.01 of
        /// zero, because both of those formulas add σxc_g to the stress.
        /// </summary>
        public override ais7CpCheckData CheckData()
        {
            var res = base.CheckData();
            if (cpSubType == CpSubType.st510 || cpSubType == CpSubType.st520)
            {
                if (Math.Abs(σxc_g) < 0.01)
                {
                    res.Add(new ais7CpCheckDataItem(this, String.Format("Значение {0} указано равным нулю", nameof(σxc_g)), aisLogItemType.Message));
                }
            }
            return res;
        }

        /// <summary>
        /// Maps the subtype's input names to PropertyInfo by reflection on the runtime type; a name
        /// with no public property gives a null entry. Unlisted subtypes keep the empty array. For
        /// st540 and st556 the list leaves out the σyc and τxyc inputs that oldExtendedPropList
        /// includes.
        /// </summary>
        public override PropertyInfo[] ExtendedPropList
        {
            get
            {
                string[] p = new string[0];
                switch (cpSubType)
                {
                    case CpSubType.st510:
                        p = new string[] { "ψ", "Kappa", "Ry", "σxc_g", "σxc_p", "mVal", "σxp_g", "σxp_p", "ribShape" };
                        break;
                    case CpSubType.st520:
                        p = new string[] { "ψ", "Ry", "Ryn", "σxc_g", "σxc_p", "mVal", "σxp_g", "σxp_p", "ribShape" };
                        break;
                    case CpSubType.st530:
                        p = new string[] { "Kappa", "Ry", "mVal", "σyp_g", "σyp_p" };
                        break;
                    case CpSubType.st540:
                        p = new string[] { "m4Val", "Ry", "Rs", "σxc_g", "σxc_p", "σxp_g", "σyp_g", "τxyp_g", "σxp_p", "σyp_p", "τxyp_p" };
                        break;
                    case CpSubType.st553:
                    case CpSubType.st558:
                        p = new string[] { "h", "t", "α", "σxc_g", "σxc_p", "σxp_g", "σxp_p" };
                        break;
                    case CpSubType.st556:
                        p = new string[] { "σxc_g", "σxp_g", "σyp_g", "τxyp_g", "σxc_p", "σxp_p", "σyp_p", "τxyp_p", "σxcr", "σycr", "τxycr", "ω1", "ω2" };
                        break;
                    case CpSubType.st560:
                        p = new string[] { "ϕ0", "Ry", "σxc_g", "σxc_p", "mVal" };
                        break;
                }
                return p.ToList().ConvertAll(item => GetType().GetProperty(item)).ToArray();
            }
        }

        /// <summary>
        /// Same lists as ExtendedPropList, except that st540 and st556 also expose the σyc and τxyc
        /// inputs, in line with the extra Syc and Txyc surfaces in oldAvailableSfTypes.
        /// </summary>
        protected override PropertyInfo[] oldExtendedPropList
        {
            get
            {
                string[] p = new string[0];
                switch (cpSubType)
                {
                    case CpSubType.st510:
                        p = new string[] { "ψ", "Kappa", "Ry", "σxc_g", "σxc_p", "mVal", "σxp_g", "σxp_p", "ribShape" };
                        break;
                    case CpSubType.st520:
                        p = new string[] { "ψ", "Ry", "Ryn", "σxc_g", "σxc_p", "mVal", "σxp_g", "σxp_p", "ribShape" };
                        break;
                    case CpSubType.st530:
                        p = new string[] { "Kappa", "Ry", "mVal", "σyp_g", "σyp_p" };
                        break;
                    case CpSubType.st540:
                        p = new string[] { "m4Val", "Ry", "Rs", "σxc_g", "σyc_g", "τxyc_g", "σxc_p", "σyc_p", "τxyc_p", "σxp_g", "σyp_g", "τxyp_g", "σxp_p", "σyp_p", "τxyp_p" };
                        break;
                    case CpSubType.st553:
                    case CpSubType.st558:
                        p = new string[] { "h", "t", "α", "σxc_g", "σxc_p", "σxp_g", "σxp_p" };
                        break;
                    case CpSubType.st556:
                        p = new string[] { "σxc_g", "σyc_g", "τxyc_g", "σxp_g", "σyp_g", "τxyp_g", "σxc_p", "σyc_p", "τxyc_p", "σxp_p", "σyp_p", "τxyp_p", "σxcr", "σycr", "τxycr", "ω1", "ω2" };
                        break;
                    case CpSubType.st560:
                        p = new string[] { "ϕ0", "Ry", "σxc_g", "σxc_p", "mVal" };
                        break;
                }
                return p.ToList().ConvertAll(item => GetType().GetProperty(item)).ToArray();
            }
        }

        /// <summary>
        /// Stress surfaces read by each subtype. These must be keys of the Sigma dictionary passed
        /// to CalculateCaseCValue, which indexes them without a check.
        /// </summary>
        public override ais7SfUse[] AvailableSfTypes
        {
            get
            {
                switch (cpSubType)
                {
                    case CpSubType.st510:
                    case CpSubType.st520:
                    case CpSubType.st553:
                    case CpSubType.st558:
                        return new ais7SfUse[] { ais7SfUse.Sxc, ais7SfUse.Sxp };
                    case CpSubType.st540:
                    case CpSubType.st556:
                        return new ais7SfUse[] { ais7SfUse.Sxc, ais7SfUse.Sxp, ais7SfUse.Syp, ais7SfUse.Txyp };
                    case CpSubType.st560:
                        return new ais7SfUse[] { ais7SfUse.Sxc };
                    case CpSubType.st530:
                        return new ais7SfUse[] { ais7SfUse.Syp };
                    default:
                        break;
                }
                return new ais7SfUse[0];
            }
        }

        /// <summary>
        /// Differs from AvailableSfTypes only for st540 and st556, which also list Syc and Txyc.
        /// </summary>
        public override ais7SfUse[] oldAvailableSfTypes
        {
            get
            {
                switch (cpSubType)
                {
                    case CpSubType.st510:
                    case CpSubType.st520:
                    case CpSubType.st553:
                    case CpSubType.st558:
                        return new ais7SfUse[] { ais7SfUse.Sxc, ais7SfUse.Sxp };
                    case CpSubType.st540:
                    case CpSubType.st556:
                        return new ais7SfUse[] { ais7SfUse.Sxc, ais7SfUse.Sxp, ais7SfUse.Syc, ais7SfUse.Syp, ais7SfUse.Txyc, ais7SfUse.Txyp };
                    case CpSubType.st560:
                        return new ais7SfUse[] { ais7SfUse.Sxc };
                    case CpSubType.st530:
                        return new ais7SfUse[] { ais7SfUse.Syp };
                    default:
                        break;
                }
                return new ais7SfUse[0];
            }
        }

        /// <summary>
        /// st560 always returns −1. st530 takes the sign of the Syp surface, the other listed
        /// subtypes take the sign of Sxc, and any other subtype returns +1.
        /// </summary>
        public override short Sign
        {
            get
            {
                switch (cpSubType)
                {
                    case CpSubType.st510:
                    case CpSubType.st520:
                    case CpSubType.st540:
                    case CpSubType.st553:
                    case CpSubType.st556:
                    case CpSubType.st558:
                        return GetSurfaceSignCommon(ais7SfUse.Sxc);
                    case CpSubType.st560:
                        return (short)Math.Sign(-1.0);
                    case CpSubType.st530:
                        return GetSurfaceSignCommon(ais7SfUse.Syp);
                    default:
                        break;
                }
                return (short)Math.Sign(1.0);
            }
        }

        /// <summary>
        /// Sigma is indexed directly, so a missing surface throws KeyNotFoundException. st540 and
        /// st556 pass 0 for the Syc and Txyc surfaces, so only their σyc and τxyc input terms reach
        /// those components.
        /// </summary>
        protected override double CalculateCaseCValue(Dictionary<ais7SfUse, double> Sigma, bool IsPedestrianExist = true)
        {
            switch (cpSubType)
            {
                case CpSubType.st510:
                    return CalculateCase5_1(Sigma[ais7SfUse.Sxc], Sigma[ais7SfUse.Sxp], IsPedestrianExist);
                case CpSubType.st520:
                    // For Track or Single loads, st520 checks the Sxc and Sxp surfaces one at a
                    // time with IsPedestrianExist set to true, and keeps the smaller result; for
                    // example, 1.3 and 1.1 give 1.1.
                    if (CurrentNagrType == ais7PcNType.Track || CurrentNagrType == ais7PcNType.Single)
                    {
                        var sig1 = CalculateCase5_2(Sigma[ais7SfUse.Sxc], 0, true);
                        var sig2 = CalculateCase5_2(0, Sigma[ais7SfUse.Sxp], true);
                        return Math.Min(sig1, sig2);
                    }
                    else return CalculateCase5_2(Sigma[ais7SfUse.Sxc], Sigma[ais7SfUse.Sxp], IsPedestrianExist);
                case CpSubType.st530:
                    return CalculateCase5_3(Sigma[ais7SfUse.Syp], IsPedestrianExist);
                case CpSubType.st553:
                case CpSubType.st558:
                    return CalculateCase5_53(Sigma[ais7SfUse.Sxc], Sigma[ais7SfUse.Sxp], IsPedestrianExist);
                case CpSubType.st556:
                    return CalculateCase5_56(Sigma[ais7SfUse.Sxc], Sigma[ais7SfUse.Sxp], 0, Sigma[ais7SfUse.Syp], 0, Sigma[ais7SfUse.Txyp], IsPedestrianExist);
                case CpSubType.st540:
                    return CalculateCase5_4(Sigma[ais7SfUse.Sxc], Sigma[ais7SfUse.Sxp], 0, Sigma[ais7SfUse.Syp], 0, Sigma[ais7SfUse.Txyp], IsPedestrianExist);
                case CpSubType.st560:
                    return CalculateCase5_6(Sigma[ais7SfUse.Sxc], IsPedestrianExist);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns Ry·m / |ψ·σxc + factor·σxp / Kappa|. With Ry = 350, m = 1, ψ = Kappa = 1, an
        /// IShape rib (1.1), σxc = 100 and σxp = 150: 350 / (100 + 165) ≈ 1.32.
        /// </summary>
        private double CalculateCase5_1(double Sxc, double Sxp, bool IsPedestrianExist = true)
        {
            var sigma_xc = Sxc * 0.01 + σxc_g + σxc_p * (IsPedestrianExist ? 1 : 0);
            var sigma_xp = Sxp * 0.01 + σxp_g + σxp_p * (IsPedestrianExist ? 1 : 0);
            var m = Get_m();
            var MBrd = ribShape == ais7OrthoLongRibShape.TShape ? 0.9 : 1.1;
            return Ry * m / Math.Abs(ψ * sigma_xc + MBrd * sigma_xp / Kappa);
        }

        /// <summary>
        /// Takes the smaller of two ratios: one weighted by m1 and the rib-shape factor, and one
        /// limited by m2·Ryn. Both m1 and m2 are interpolated from σxc/σxp.
        /// </summary>
        private double CalculateCase5_2(double Sxc, double Sxp, bool IsPedestrianExist = true)
        {
            var sigma_xc = Sxc * 0.01 + σxc_g + σxc_p * (IsPedestrianExist ? 1 : 0);
            var sigma_xp = Sxp * 0.01 + σxp_g + σxp_p * (IsPedestrianExist ? 1 : 0);
            double m1, m2;
            Get_m1_m2(sigma_xc, sigma_xp, out m1, out m2);
            var m = Get_m();
            var H = ribShape == ais7OrthoLongRibShape.TShape ? 1.1 : 0.9;
            return Math.Min(Ry * m / Math.Abs(ψ * sigma_xc + m1 * H * sigma_xp), m2 * Ryn * m / Math.Abs(sigma_xc + sigma_xp));
        }

        /// <summary>
        /// The ratio σxc/σxp is looked up on a 0…0.65 grid: 0.25 gives m1 = 0.4 and m2 = 1.5. When
        /// sigma_xp is 0 the double division gives ±Infinity or NaN before the interpolation.
        /// </summary>
        private void Get_m1_m2(double sigma_xc, double sigma_xp, out double m1, out double m2)
        {
            double[] xm = new double[] { 0, 0.25, 0.45, 0.65 };
            double[] ym1 = new double[] { 0.55, 0.4, 0.25, 0.13 };
            double[] ym2 = new double[] { 1.4, 1.5, 1.6, 1.6 };
            var xm_1 = sigma_xc / sigma_xp;
            m1 = aisMathUtils.InterpolAr(xm, ym1, xm_1);
            m2 = aisMathUtils.InterpolAr(xm, ym2, xm_1);
        }

        /// <summary>
        /// Ry·m·Kappa divided by |σyp|; a combined stress of zero gives positive infinity.
        /// </summary>
        private double CalculateCase5_3(double Syp, bool IsPedestrianExist = true)
        {
            var sigma_yp = Syp * 0.01 + σyp_g + σyp_p * (IsPedestrianExist ? 1 : 0);
            var m = Get_m();
            return Ry * m * Kappa / Math.Abs(sigma_yp);
        }

        /// <summary>
        /// Adds the c and p parts of each component, with the m4 factor on the p normal stresses.
        /// The normal ratio uses the von Mises equivalent stress √(σx² − σxσy + σy² + 3τ²). The
        /// shear ratio uses Rs, and the result is the smaller of the two.
        /// </summary>
        private double CalculateCase5_4(double Sxc, double Sxp, double Syc, double Syp, double Txyc, double Txyp, bool IsPedestrianExist = true)
        {
            var sigma_xc = Sxc * 0.01 + σxc_g + σxc_p * (IsPedestrianExist ? 1 : 0);
            var sigma_xp = Sxp * 0.01 + σxp_g + σxp_p * (IsPedestrianExist ? 1 : 0);
            var sigma_yc = Syc * 0.01 + σyc_g + σyc_p * (IsPedestrianExist ? 1 : 0);
            var sigma_yp = Syp * 0.01 + σyp_g + σyp_p * (IsPedestrianExist ? 1 : 0);
            var tau_xyc = Txyc * 0.01 + τxyc_g + τxyc_p * (IsPedestrianExist ? 1 : 0);
            var tau_xyp = Txyp * 0.01 + τxyp_g + τxyp_p * (IsPedestrianExist ? 1 : 0);
            double m4 = m4Val == m4Value.m4_105 ? 1.05 : 1;
            double σx = sigma_xc + m4 * sigma_xp;
            double σy = sigma_yc + m4 * sigma_yp;
            double τxy = tau_xyc + tau_xyp;
            var m = Get_m();
            double m5_1;
            // The normal-stress ratio is raised by 10 % once |σy| exceeds 0.1; for uniaxial σx the
            // factor stays 1.
            m5_1 = (Math.Abs(σy) > 0.1) ? 1.1 : 1;
            double c = m5_1 * m * Ry / Math.Sqrt(Math.Pow(σx, 2)
                                                 - σx * σy + Math.Pow(σy, 2)
                                                 + 3 * Math.Pow(τxy, 2));
            // A zero τxy makes the shear ratio positive infinity, so the normal-stress ratio
            // decides the result.
            return Math.Min(c, Rs * m / Math.Abs(τxy));
        }

        /// <summary>
        /// Starts from 1.111·σ and replaces it per steel class: above the upper bound with a fixed
        /// value, and between the bounds with a curve. Other steel classes keep 1.111·σ. For C235
        /// with E = 206000: σ = 150 gives 166.65, and σ = 190 gives (0.001868 − 0.00242·√0.0777)·E
        /// ≈ 245.9.
        /// </summary>
        private double Get_σx_cr_ef(double σ_x_cr)
        {
            double σx_cr_eff = 1.111 * σ_x_cr;

            switch (steelClass)
            {
                case ais7SteelClass.C235:
                    if (σ_x_cr > 205)
                    {
                        σx_cr_eff = 385.0;
                    }
                    else if (σ_x_cr >= 176)
                        σx_cr_eff = (0.001868 - 0.00242 * Math.Sqrt(1 - 1000 * σ_x_cr / E)) * E;
                    break;
                case ais7SteelClass.C235_345:
                    if (σ_x_cr > 284)
                    {
                        σx_cr_eff = 524.0;
                    }
                    else if (σ_x_cr >= 186)
                        σx_cr_eff = (0.002544 - 0.00262 * Math.Sqrt(1 - 724 * σ_x_cr / E)) * E;
                    break;
                case ais7SteelClass.C390:
                    if (σ_x_cr > 343)
                    {
                        σx_cr_eff = 591.0;
                    }
                    else if (σ_x_cr >= 206)
                        σx_cr_eff = (0.002868 - 0.002778 * Math.Sqrt(1 - 600 * σ_x_cr / E)) * E;
                    break;
                default:
                    break;
            }
            return σx_cr_eff;
        }

        /// <summary>
        /// Returns 0.951·α / √(σeff/E) / (h/t). E is reset to 206000 here, overwriting any value
        /// copied by FillDataByOrtoPlate. With α = 1, σeff = 206 and h/t = 10: 0.951 / 0.0316 / 10
        /// ≈ 3.0. Zero stress gives σeff = 0 and an infinite result.
        /// </summary>
        private double CalculateCase5_53(double Sxc, double Sxp, bool IsPedestrianExist = true)
        {
            var sigma_xc = Sxc * 0.01 + σxc_g + σxc_p * (IsPedestrianExist ? 1 : 0);
            var sigma_xp = Sxp * 0.01 + σxp_g + σxp_p * (IsPedestrianExist ? 1 : 0);
            E = 206000;
            double σx = Math.Abs(sigma_xc + sigma_xp);

            var σ_x_cr = σx / Get_m();

            double σx_cr_eff = Get_σx_cr_ef(σ_x_cr);
            double alfa = α > 0.001 ? α : GetAlfa();
            return 0.951 * alfa / Math.Sqrt(σx_cr_eff / E) / (h / t);
        }

        /// <summary>
        /// Метод расчета коэффициента α
        /// </summary>
        /// <returns></returns>
        public double GetAlfa()
        {
            var v = Get_v();
            // The second formula is used for the Cover type, the vertical wall of an L or T rib,
            // any part of a U rib, and the vertical wall of a cross beam. IShape ribs and
            // horizontal shelves use the first formula.
            bool cond1 = plateElementType == OrthoPlateElementType.Cover;
            if (plateElementType == OrthoPlateElementType.LongitudinalRib)
            {
                switch (ribShape)
                {
                    case ais7OrthoLongRibShape.LShape:
                    case ais7OrthoLongRibShape.TShape:
                        if (plateElementPart == OrthoPlateElementPart.VerticalWall)
                            cond1 = true;
                        break;
                    case ais7OrthoLongRibShape.UShape:
                        cond1 = true;
                        break;
                }
            }
            if (plateElementType == OrthoPlateElementType.CrossBeam)
                if (plateElementPart == OrthoPlateElementPart.VerticalWall)
                    cond1 = true;
            // The 1E10 fallback from Get_v brings the fraction close to zero, so α tends to 1.
            if (!cond1)
                return 1 + (3.1 / (3 * v + 4)) * Math.Sqrt(0.405 + 0.085 * Math.Pow(Get_zetta(), 2));
            else
                return 1 + (0.96 / (10 * v + 3)) * Math.Sqrt(4 + 3.85 * Math.Pow(Get_zetta(), 2.33));
        }


        /// <summary>
        /// Each branch returns only when its denominator exceeds epsilon = 0.01. Otherwise control
        /// falls through to the later type checks, which cannot match the same type, and the method
        /// returns 1E10.
        /// </summary>
        private double Get_v()
        {
            double bw, alfa, delta, etta, ς, tmpValue, v;
            double epsilon = 0.01;
            if (plateElementType == OrthoPlateElementType.Cover)
            {
                delta = t_deck / tw_r;
                ς = hw_r;
                // ς is capped at Getς1 times the rib web thickness: for C390, 11.5·0.012 = 0.138
                // m, so a 0.2 m web counts as 0.138.
                if (ς > Getς1() * tw_r) ς = Getς1() * tw_r;
                // The wider of the two deck panels beside the rib wall, a1 or a_r − a1, sets the
                // ratio alfa.
                var b = Math.Max(a1, a_r - a1);
                alfa = ς / b;
                tmpValue = 1 - 9.4 * Math.Pow(delta, 2) * Math.Pow(alfa, 2);
                if (tmpValue > epsilon)
                {
                    etta = Math.Pow(delta, 3) * (0.16 + 0.0056 / Math.Pow(alfa, 2)) / tmpValue;
                    v = 2 * etta;
                    return v;
                }
            }
            if (plateElementType == OrthoPlateElementType.CrossBeam)
            {
                delta = tw_p / tf_p;
                alfa = 0.5 * bf_p / (hw_p + 0.5 * t_deck + 0.5 * tf_p);
                if (plateElementPart == OrthoPlateElementPart.HorizontShelf)
                {
                    bw = 1 / (Math.Pow(delta, 3) * alfa) * 2 * (1 / (1 - 0.106 / (Math.Pow(delta, 2) * Math.Pow(alfa, 2))));
                    if (bw > epsilon) return bw;
                }
                else
                {
                    bw = 1 - 9.4 * Math.Pow(delta, 2) * Math.Pow(alfa, 2);
                    if (bw > epsilon) return Math.Pow(delta, 3) * (0.16 + 0.0056 / Math.Pow(alfa, 2)) / bw;
                }
            }
            if (plateElementType == OrthoPlateElementType.LongitudinalRib)
            {
                switch (ribShape)
                {
                    case ais7OrthoLongRibShape.IShape:
                        {
                            var tetta = tw_r / t_deck;
                            // For an IShape rib, ς is half the rib pitch once Getς1·t_deck reaches
                            // a_r, and Getς1·t_deck below that.
                            ς = (Getς1() * t_deck >= a_r) ? 0.5 * a_r : Getς1() * t_deck;
                            var eta = ς / hw_r;
                            bw = 1 - Math.Pow(tetta, 2) * Math.Pow(eta, 2);
                            if (bw > epsilon)
                                return Math.Pow(tetta, 3) / bw;
                        }
                        break;
                    case ais7OrthoLongRibShape.LShape:
                        if (plateElementPart == OrthoPlateElementPart.HorizontShelf)
                        {
                            // This local fi_ar hides the field of the same name that Getξ uses.
                            // The result is interpolated from bf_r/hw_r: 0.5 gives 10 and 0.667
                            // gives 5.2.
                            double[] fi_ar = new double[] { 0.0, 0.5, 0.667 };
                            double[] bo_ar = new double[] { 100.0, 10, 5.2 };
                            var fi = bf_r / hw_r;
                            return aisMathUtils.InterpolAr(fi_ar, bo_ar, fi);
                        }
                        delta = tw_r / tf_r;
                        alfa = bf_r / hw_r;
                        bw = 1 - 9.4 * Math.Pow(delta, 2) * Math.Pow(alfa, 2);
                        etta = Math.Pow(delta, 3) * (0.16 + 0.0056 / Math.Pow(alfa, 2)) / bw;
                        if (bw > epsilon)
                            return 2 * etta;
                        break;
                    case ais7OrthoLongRibShape.TShape:
                        delta = tw_r / tf_r;
                        if (plateElementPart == OrthoPlateElementPart.HorizontShelf)
                        {
                            // For the shelf of a T rib the ratio is taken over half the rib pitch,
                            // not over the flange width.
                            alfa = 0.5 * a_r / hw_r;
                            bw = 1 / (Math.Pow(delta, 3) * alfa) * 2 * (1 / (1 - 0.106 / (Math.Pow(delta, 2) * Math.Pow(alfa, 2))));
                            if (bw > epsilon) return bw;
                            break;
                        }
                        alfa = 0.5 * bf_r / hw_r;
                        bw = 1 - 9.4 * Math.Pow(delta, 2) * Math.Pow(alfa, 2);
                        if (bw > epsilon)
                            return Math.Pow(delta, 3) * (0.16 + 0.0056 / Math.Pow(alfa, 2)) / bw;
                        break;
                    case ais7OrthoLongRibShape.UShape:
                        var betta = tw_r / tf_r;
                        // The wall length comes from Get_lw_r, which can also write bf_r into a1.
                        alfa = bf_r / Get_lw_r();
                        if (plateElementPart == OrthoPlateElementPart.HorizontShelf)
                        {
                            bw = Math.Pow(betta, 2) * Math.Pow(alfa, 2);
                            if (bw > epsilon)
                            {
                                bw = Math.Pow(betta, 3) * (1 - 1 / bw);
                                if (bw > epsilon)
                                    return 0.38 / bw;
                            }
                        }
                        else
                        {
                            bw = 1 - Math.Pow(betta, 2) * Math.Pow(alfa, 2);
                            if (bw > epsilon) return Math.Pow(betta, 3) * 0.38 / bw;
                        }
                        break;
                }

            }
            // Reached when no branch returned, including any element type not handled above.
            return 1E10;
        }

        /// <summary>
        /// Returns 12 for C235_345, 11.5 for C390 and 14 for any other class; Get_v uses it to cap
        /// ς.
        /// </summary>
        private double Getς1()
        {
            switch (steelClass)
            {
                case ais7SteelClass.C235_345: return 12.0;
                case ais7SteelClass.C390: return 11.5;
            }
            return 14.0;
        }

        /// <summary>
        /// Same pattern with 38, 36 and 44.
        /// </summary>
        private double Getς2()
        {
            switch (steelClass)
            {
                case ais7SteelClass.C235_345: return 38.0;
                case ais7SteelClass.C390: return 36.0;
            }
            return 44.0;
        }

        /// <summary>
        /// Paired with Get_b1 in Get_γ: the rib or beam flange thickness, or the rib web thickness
        /// for Cover; 0 for any other type.
        /// </summary>
        protected override double Get_t1()
        {
            switch (plateElementType)
            {
                case OrthoPlateElementType.LongitudinalRib: return tf_r;
                case OrthoPlateElementType.CrossBeam: return tf_p;
                case OrthoPlateElementType.Cover: return tw_r;
                default: return 0;
            }
        }

        /// <summary>
        /// Full flange width for L and U ribs, half for T ribs, 0 for an IShape rib, half of bf_p
        /// for a cross beam, and the rib height for Cover.
        /// </summary>
        protected override double Get_b1()
        {
            switch (plateElementType)
            {
                case OrthoPlateElementType.LongitudinalRib:
                    switch (ribShape)
                    {
                        case ais7OrthoLongRibShape.LShape:
                        case ais7OrthoLongRibShape.UShape: return bf_r;
                        case ais7OrthoLongRibShape.TShape: return 0.5 * bf_r;
                        default: return 0;
                    }
                case OrthoPlateElementType.CrossBeam:
                    return 0.5 * bf_p;
                case OrthoPlateElementType.Cover:
                    return hw_r;
            }
            return 0;
        }

        /// <summary>
        /// a is L_MB / 2 for CrossBeam and l_p otherwise, and the result is the larger of a/h and
        /// h/a. a = 3, h = 0.5 gives 6; a = 0.4, h = 0.5 gives 1.25. An h near zero forces c to 10.
        /// </summary>
        protected override double Get_μ()
        {
            double a = (plateElementType == OrthoPlateElementType.CrossBeam) ? L_MB / 2 : l_p;
            double c = (Math.Abs(h) < 1E-6) ? 10 : a / h;
            return a > h ? c : 1 / c;
        }

        /// <summary>
        /// 2·b1/h·(t1/t)³; for example b1 = 0.1, h = 0.2, t1 = 0.012 and t = 0.01 give 2·0.5·1.728
        /// = 1.728. It returns 0 when h·t is below 1e-5, which avoids dividing by zero.
        /// </summary>
        protected override double Get_γ()
        {
            double c = 2;
            return (Math.Abs(h * t) < 0.00001) ? 0 : c * Get_b1() / h * Math.Pow(Get_t1() / t, 3);
        }

        /// <summary>
        /// The χ factor comes from Get_γ for a welded rib joint, and the strain term from Get_ε at
        /// Get_zetta.
        /// </summary>
        private double Get_σxcr_ef()
        {
            return EffectiveStress.Get_σxcr_ef(X_factor.Get_χ_X4(Get_γ(), RibJoinType.Weld),
                                               Get_ε(Get_zetta()), t, h, E);
        }

        private double Get_σycr_ef()
        {
            var a = (plateElementType == OrthoPlateElementType.CrossBeam) ? L_MB / 2 : l_p;
            // α2 is 1.04 times the effective length from Get_lef times h, and it goes with Get_μ
            // into the ζ factor.
            var α2 = 1.04 * Get_lef() * h;
            return EffectiveStress.Get_σycr_ef_X13(X_factor.Get_ζ(α2, Get_μ()),
                                                    Get_χ_X7(), Get_z(), t, a, E);
        }

        /// <summary>
        /// A horizontal shelf uses the whole span a. Otherwise the result is 3.25·∛(a·t²/12): a =
        /// 3, t = 0.01 gives 3.25·∛0.000025 ≈ 0.095.
        /// </summary>
        private double Get_lef()
        {
            var a = (plateElementType == OrthoPlateElementType.CrossBeam) ? L_MB / 2 : l_p;
            if (plateElementPart == OrthoPlateElementPart.HorizontShelf)
                return a;
            else
            {
                double Iz = a * Math.Pow(t, 3) / 12;
                return 3.25 * Math.Pow(Iz / t, 1.0 / 3);
            }
        }

        private double Get_τxycr_ef()
        {
            return EffectiveStress.Get_τxycr_ef_X14(Get_χ_X9(), Get_μ(), t, h, E);
        }

        /// <summary>
        /// Each effective critical value goes through Get_Stress_cr; the shear value is divided by
        /// 0.6 before that call.
        /// </summary>
        private double Get_σxcr()
        { return Get_Stress_cr(Get_σxcr_ef()); }
        private double Get_σycr()
        { return Get_Stress_cr(Get_σycr_ef()); }
        private double Get_τxycr()
        { return Get_Stress_cr(Get_τxycr_ef() / 0.6); }

        /// <summary>
        /// Interaction of the combined stresses with the critical values σxcr, σycr and τxycr,
        /// which are set in FillDataByOrtoPlate. A normal term of 0.7 and a shear term of 0.3 give
        /// 1/√(0.49 + 0.09) ≈ 1.31.
        /// </summary>
        private double CalculateCase5_56(double Sxc, double Sxp, double Syc, double Syp, double Txyc,
            double Txyp, bool IsPedestrianExist = true)
        {
            var sigma_xc = Sxc * 0.01 + σxc_g + σxc_p * (IsPedestrianExist ? 1 : 0);
            var sigma_xp = Sxp * 0.01 + σxp_g + σxp_p * (IsPedestrianExist ? 1 : 0);
            var sigma_yc = Syc * 0.01 + σyc_g + σyc_p * (IsPedestrianExist ? 1 : 0);
            var sigma_yp = Syp * 0.01 + σyp_g + σyp_p * (IsPedestrianExist ? 1 : 0);
            var tau_xyc = Txyc * 0.01 + τxyc_g + τxyc_p * (IsPedestrianExist ? 1 : 0);
            var tau_xyp = Txyp * 0.01 + τxyp_g + τxyp_p * (IsPedestrianExist ? 1 : 0);
            double σx = sigma_xc + sigma_xp, σy = sigma_yc + sigma_yp,
                τxy = tau_xyc + tau_xyp;
            return 1 / Math.Sqrt(Math.Pow(σx / (ω1 * σxcr) + σy / σycr, 2)
                                + Math.Pow(0.9 * τxy / (ω2 * τxycr), 2));
        }

        /// <summary>
        /// Returns φ·(−Ry)·m/σxc, so a negative combined σxc gives a positive ratio. φ = 0.8, Ry =
        /// 350, m = 1 and σxc = −140 give 2.0. Sign returns −1 for this subtype.
        /// </summary>
        private double CalculateCase5_6(double Sxc, bool IsPedestrianExist = true)
        {
            var sigma_xc = Sxc * 0.01 + σxc_g + σxc_p * (IsPedestrianExist ? 1 : 0);
            var φ = ϕ0 > 0.001 ? ϕ0 : Getϕ0();
            var m = Get_m();
            return φ * (-Ry) * m / sigma_xc;
        }

        /// <summary>
        /// Abscissa of the Sh4 rows; it has 20 points, matching the row length that GetFi0 copies.
        /// </summary>
        private double[] Flex = new double[] { 0, 41, 44, 50, 53, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200 };
        /// <summary>
        /// One row per steel class, selected by the numeric value of steelClass.
        /// </summary>
        private double[,] Sh4 = new double[,]{
                { 1, 1.0, 1.0, 1.0, 1, 0.95, 0.83, 0.73, 0.64, 0.59, 0.53, 0.47, 0.41, 0.36, 0.32, 0.29, 0.26, 0.23, 0.21,  0.20 },
                { 1, 1.0, 1.0, 0.92, 0.87,0.76, 0.64, 0.56, 0.50,  0.44, 0.39, 0.34, 0.30, 0.26, 0.23, 0.21, 0.19,  0.17,  0.15,  0.14  },
                { 1,  1.0, 0.96, 0.88, 0.83, 0.72, 0.59, 0.49, 0.43, 0.38, 0.33, 0.28, 0.25, 0.22,  0.2, 0.17,  0.16,  0.14, 0.13,  0.11 }
        };

        /// <summary>
        /// Copies the Sh4 row at index (int)steelClass, so the enum value must be 0, 1 or 2, then
        /// interpolates it over Flex at lambda0.
        /// </summary>
        private double GetFi0(double lambda0)
        {
            var arr = new double[20];
            var sti = (int)steelClass;
            for (int i = 0; i < arr.Length; i++)
                arr[i] = Sh4[sti, i];

            return aisMathUtils.InterpolAr(Flex, arr, lambda0);
        }

        /// <summary>
        /// w_ar and a_ar are read both ways: GetAlfa maps w to a and GetOmega maps a back to w, so
        /// a = 0.32 and w = 0.5 go together in both directions.
        /// </summary>
        private double[] w_ar = new double[] { 0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 0.95, 1 };
        private double[] a_ar = new double[] { 0, 0.016, 0.053, 0.115, 0.205, 0.32, 0.462, 0.646, 0.872, 1.192, 1.47, 2.025 };
        /// <summary>
        /// Reduction table for Getξ: f/i = 0.05 gives 0.7.
        /// </summary>
        private double[] fi_ar = new double[] { 0.0, 0.01, 0.05, 0.1 };
        private double[] kap_ar = new double[] { 1, 0.75, 0.7, 0.66 };



        /// <summary>
        /// Length of one sloped wall of a box rib, √(hw_r² + (0.5·(a1 − bf_r))²). hw_r = 0.25, a1 =
        /// 0.3 and bf_r = 0.1 give √0.0725 ≈ 0.269. If a1 is below 0.0001 it is set to bf_r first,
        /// which makes the wall vertical.
        /// </summary>
        private double Get_lw_r()
        {
            if (a1 < 0.0001)
                a1 = bf_r;
            return Math.Sqrt(Math.Pow(hw_r, 2) + Math.Pow(0.5 * (a1 - bf_r), 2));
        }

        /// <summary>
        /// Area of the rib section that includes one rib pitch of deck.
        /// </summary>
        public double GetAsl()
        {
            return GetCrossSection_SL().A;
        }

        /// <summary>
        /// Cross-beam section: a deck strip centred on x = 0, the beam web below the deck, and the
        /// bottom flange.
        /// </summary>
        public aisSection GetCrossSection_S()
        {
            aisSection res = new aisSection();
            // The deck strip is 0.2·L_MB wide but no wider than l_p: L_MB = 12 and l_p = 2 give 2
            // rather than 2.4.
            var Bp = 0.2 * L_MB; //верхний горизонтальный лист шириной, м
            if (Bp > l_p) Bp = l_p;
            res.Add(new ais7Rectangle(new aisVector2D(-Bp / 2, 0), 0, Bp, t_deck));
            res.Add(new ais7Rectangle(new aisVector2D(-tw_p / 2, -hw_p), 0, tw_p, hw_p));
            res.Add(new ais7Rectangle(new aisVector2D(-bf_p, -(hw_p + tf_p)), 0, bf_p, tf_p));
            return res;
        }

        /// <summary>
        /// сечение продольного ребра и расположенного на один шаг - a_r - настила
        /// </summary>
        /// <returns></returns>
        public aisSection GetCrossSection_SL()
        {
            aisSection res = new aisSection();
            res.Add(new ais7Rectangle(new aisVector2D(-a_r / 2, 0), 0, a_r, t_deck));
            if (ribShape == ais7OrthoLongRibShape.UShape)
            {
                // Horizontal width of a sloped wall, found by scaling its thickness by the wall
                // length over the height. The four points run from the bottom edge at −bf_r/2 to
                // the top edge at −a1/2.
                var hDist = (float)(tw_r * Get_lw_r() / hw_r);
                TallaRel.aisPoint[] newPoints = new TallaRel.aisPoint[4];
                for (int i = 0; i < newPoints.Length; i++)
                    newPoints[i] = new TallaRel.aisPoint();
                newPoints[0].X = (float)-bf_r / 2;
                newPoints[0].Y = (float)-hw_r;

                newPoints[1].X = (float)(-a1 / 2 - hDist / 2);
                newPoints[1].Y = 0;

                newPoints[2].X = newPoints[1].X + hDist;
                newPoints[2].Y = 0;

                newPoints[3].X = newPoints[0].X + hDist;
                newPoints[3].Y = newPoints[0].Y;

                res.Add(new aisShape(new aisRegion(newPoints)));


                // Negating the X values gives the mirrored right-hand wall of the box.
                for (int i = 0; i < newPoints.Length; i++) newPoints[i].X = -newPoints[i].X;
                res.Add(new aisShape(new aisRegion(newPoints)));
            }
            else
            {
                res.Add(new ais7Rectangle(new aisVector2D(-tw_r / 2, -hw_r), 0, tw_r, hw_r));
            }
            // L, T and U ribs get a bottom plate. L and U start it at −bf_r/2, which is −tw_r/2 −
            // (bf_r − tw_r)/2, while T starts it at −tw_r/2.
            switch (ribShape)
            {
                case ais7OrthoLongRibShape.LShape:
                case ais7OrthoLongRibShape.TShape:
                case ais7OrthoLongRibShape.UShape:
                    var newX = -tw_r / 2;
                    if (ribShape == ais7OrthoLongRibShape.LShape || ribShape == ais7OrthoLongRibShape.UShape)
                        newX -= (bf_r - tw_r) / 2;
                    res.Add(new ais7Rectangle(new aisVector2D(newX, -(hw_r + tf_r)), 0, bf_r, tf_r));
                    break;
                case ais7OrthoLongRibShape.IShape:
                    break;
            }
            return res;
        }

        /// <summary>
        /// Ix of the rib-plus-deck section; Ix of the cross-beam section comes from GetIs.
        /// </summary>
        public double GetIsl()
        {
            return GetCrossSection_SL().Ix;
        }

        public double GetIs()
        {
            return GetCrossSection_S().Ix;
        }
        /// <summary>
        /// момент инерции кручения продольного ребра с настилом, расположенным на один шаг продольных ребер
        /// </summary>
        /// <returns></returns>
        public double GetIt_sl()
        {
            // For a box rib the result is 4·b² divided by the sum of the deck, wall and bottom
            // terms, with b = 0.5·(a1 + bf_r)·hw_r. Open shapes use 0.36·Σ thickness³·width.
            if (ribShape == ais7OrthoLongRibShape.UShape)
            {
                var b = 0.5 * (a1 + bf_r) * hw_r;
                return 4 * Math.Pow(b, 2) / (a_r / t_deck + 2 * Get_lw_r() / tw_r + tf_r / bf_r);
            }
            return 0.36 * (Math.Pow(t_deck, 3) * a_r + Math.Pow(tw_r, 3) * hw_r + Math.Pow(tf_r, 3) * bf_r); ;
        }

        /// <summary>
        /// Same open-section form for the cross beam, with bf_p as the width of the deck term.
        /// </summary>
        public double GetIt_s()
        {
            return 0.36 * (Math.Pow(t_deck, 3) * bf_p + Math.Pow(tw_p, 3) * hw_p + Math.Pow(tf_p, 3) * bf_p);
        }

        /// <summary>
        /// θ = 1 + 5.5·It_sl / (a_r·t_deck³); GetLambda0 uses it.
        /// </summary>
        private double Getθ()
        {
            return 1 + 5.5 * GetIt_sl() / (a_r * Math.Pow(t_deck, 3));
        }

        /// <summary>
        /// Радиус инерции сечения ребра в его плоскости, включая часть настила настила на одного шага продольных ребер
        /// </summary>
        /// <returns></returns>
        public double Get_i_sl()
        {
            return GetCrossSection_SL().ix;
        }

        /// <summary>
        /// Rib radius of gyration from Get_i_sl; f below that radius falls between 1 and 0.75 in
        /// the table.
        /// </summary>
        private double Getξ()
        {
            if (localLoadDeform == LocalDeform.No)
                return 1;
            double i_rls = Get_i_sl();
            double fi = f / i_rls;
            return aisMathUtils.InterpolAr(fi_ar, kap_ar, fi);
        }

        /// <summary>
        /// The effective length is divided by √ξ and scaled by √(A / (I + deck stiffness term)),
        /// where the deck term grows with θ and with the ratio l_ef/L_MB. Each call rebuilds the
        /// rib section several times.
        /// </summary>
        private double GetLambda0(double l_ef)
        {
            return l_ef / Math.Sqrt(Getξ()) *
                Math.Sqrt(GetAsl() /
                (GetIsl() + a_r * Math.Pow(t_deck, 3) / 11 *
                    (2 * Getθ() * Math.Pow(l_ef / L_MB, 2) + Math.Pow(l_ef / L_MB, 4))
                )
            );
        }

        private double GetAlfa(double wValue)
        {
            return aisMathUtils.InterpolAr(w_ar, a_ar, wValue);
        }

        private double GetOmega(double aValue)
        {
            return aisMathUtils.InterpolAr(a_ar, w_ar, aValue);
        }

        /// <summary>
        /// 0.2 for three or more ribs, 0.15 for two ribs, and 0.055 for zero or one.
        /// </summary>
        private double GetPsi()
        {
            if (k_r >= 3) return 0.2;
            else if (k_r == 2) return 0.15;
            return 0.055;
        }

        /// <summary>
        /// The stiffness ratio w gives a by the reverse table lookup. The effective rib span is
        /// then l_p/√a, for example a = 0.32 gives 1.77·l_p, and GetFi0 turns its slenderness into
        /// ϕ0. The local ψ hides the ψ property.
        /// </summary>
        public double Getϕ0()
        {
            var Is = GetIs();
            var Isl = GetIsl();
            var ψ = GetPsi();
            var w = 1 / (ψ * (k_r + 1) * Isl) * Math.Pow(l_p / L_MB, 3) * Is;
            var a = GetOmega(w);
            var le = l_p * Math.Sqrt(1 / a);  //расчетный пролет продольного ребра
            return GetFi0(GetLambda0(le));
        }

        /// <summary>
        /// Расчет момента инерции для коробчатых ребер
        /// </summary>
        /// <param name="sigma_xc"></param>
        /// <returns></returns>
        public double GetIs2(double sigma_xc = 0)
        {
            // π²·E·I/(A·l_p²), the Euler buckling stress of the rib-plus-deck strut over the
            // cross-rib span.
            var alfa_cr = Math.Pow(Math.PI, 2) * E * GetIsl() / (GetAsl() *
                                                                            Math.Pow(l_p, 2));
            double sig_x_cr = sigma_xc;

            // Only a zero sigma_xc makes the stress be derived from alfa_cr. The upper caps of
            // 205, 284 and 343 match the bounds in Get_σx_cr_ef. For C235, alfa_cr = 222.2 gives
            // 200, which lies above 176 and so is replaced by the curve.
            if (sig_x_cr.IsZero(0.000001))
            {
                sig_x_cr = alfa_cr / 1.111;
                switch (steelClass)
                {
                    case ais7SteelClass.C235:
                        {
                            if (sig_x_cr > 205)
                                sig_x_cr = 205;
                            else
                            if (sig_x_cr > 176)
                            {
                                sig_x_cr = -0.001 * E *
                                    (Math.Pow(413.22 * alfa_cr / E - 0.7719, 2) - 1);
                            }
                        }
                        break;
                    case ais7SteelClass.C235_345:
                        {
                            if (sig_x_cr > 284) sig_x_cr = 284;
                            else
                           if (sig_x_cr > 186)
                            {
                                sig_x_cr = -0.0013812 * E *
                                    (Math.Pow(381.68 * alfa_cr / E - 0.97099, 2) - 1);
                            }
                        }
                        break;
                    case ais7SteelClass.C390:
                        {
                            if (sig_x_cr > 343) sig_x_cr = 343;
                            else
                               if (sig_x_cr > 206)
                            {
                                sig_x_cr = -0.0016667 * E *
                                    (Math.Pow(359.97 * alfa_cr / E - 1.0324, 2) - 1);
                            }
                        }
                        break;
                }
            }

            // The stress is taken relative to ϕ0·Ry at span l_p, then mapped through the w-to-a
            // table. alfa_cr is reused to hold the effective critical stress for the final ratio.
            var al_loc = sig_x_cr / (GetFi0(GetLambda0(l_p)) * Ry);
            var al_pl = GetAlfa(al_loc);
            alfa_cr = Get_σx_cr_ef(sig_x_cr);

            return al_pl * GetPsi() * (k_r + 1) * Math.Pow(L_MB / l_p, 3) * GetIsl() *
                        (sig_x_cr / alfa_cr);
        }

        /// <summary>
        /// No switches off the reduction in Getξ.
        /// </summary>
        public enum LocalDeform
        {
            [Description("Есть")]
            Yes,
            [Description("Нет")]
            No,
        }

        /// <summary>
        /// Chooses between the wall and shelf formulas in GetAlfa, Get_v and Get_lef.
        /// </summary>
        public enum OrthoPlateElementPart
        {
            [Description("Вертикальная стенка")]
            VerticalWall,
            [Description("Горизонтальная полка")]
            HorizontShelf
        }

        /// <summary>
        /// Unlike the other enums it has no Description attributes.
        /// </summary>
        public enum OrthoPlateElementType
        {
            LongitudinalRib,
            CrossBeam,
            Cover
        }

        /// <summary>
        /// Only CalculateCase5_4 reads this value.
        /// </summary>
        public enum m4Value
        {
            [Description("в пролете между поперечными балками")]
            m4_105,
            [Description("у поперечной балки")]
            m4_100
        }
    }
}
