/*
 * Defines two enumerations: the kinds of check an orthotropic plate can undergo, each labelled
 * with Russian text through a Description attribute, and four kinds of construction. Neither
 * carries behaviour; each only names integer values for other code to compare, store or display.
 */
using TorvoTra;
using TorvoTra.PsModels;
using System;

namespace AisGenCore
{
    /// <summary>
    /// Values are spaced by group: 10–20 longitudinal rib strength, 33–36 cross beam strength,
    /// 40–44 cover sheet strength, 51–67 local stability and 70 overall stability. A new member
    /// belongs in the gap of its group, and since every value is explicit, adding one does not
    /// shift the rest.
    /// </summary>
    public enum ais7CheckPointGenOrthoPlateType
    {
        /// <summary>
        /// Zero is also the default of an unassigned field of this enum type, so an unset value
        /// reads as "not checked".
        /// </summary>
        [System.ComponentModel.Description("Ортотропная плита не проверяется")]
        NoCheck = 0,

        [System.ComponentModel.Description("Прочность продольного ребра в точке B (в зоне положительных моментов)")]
        Strength_SL_PositiveMomentPointB = 10,
        [System.ComponentModel.Description("Прочность продольного ребра в точке A (в зоне отрицательных моментов)")]
        Strength_SL_NegativeMomentPointA = 20,

        [System.ComponentModel.Description("Прочность поперечной балки в точке С")]
        Strength_L_PointC = 33,
        [System.ComponentModel.Description("Прочность поперечной балки в точке D")]
        Strength_L_PointD = 36,

        [System.ComponentModel.Description("Прочность листа настила в точке А1")]
        Strength_Cover_PointA1 = 40,
        [System.ComponentModel.Description("Прочность листа настила в точке B1")]
        Strength_Cover_PointB1 = 42,
        [System.ComponentModel.Description("Прочность листа настила в точке D1")]
        Strength_Cover_PointD1 = 44,

        [System.ComponentModel.Description("Местная устойчивость неподкрепленного продольного ребра (точка B)")]
        Stability_SL_PointB = 51,

        [System.ComponentModel.Description("Местная устойчивость полки поперечной балки (точка D)")]
        Stability_L_PointD = 53,

        [System.ComponentModel.Description("Местная устойчивость подкрепленной стенки продольного ребра (точка B)")]
        Stability_SL_WellTRibPointB = 61,
        [System.ComponentModel.Description("Местная устойчивость подкрепленной стенки продольного ребра (точка A1)")]
        Stability_SL_WellTRibPointA1 = 62,

        [System.ComponentModel.Description("Местная устойчивость полки коробчатого ребра (точка B)")]
        Stability_SL_PlateURibPointB = 63,

        [System.ComponentModel.Description("Местная устойчивость стенки поперечной балки (точка D)")]
        Stability_L_WellTRibPointD = 65,
        [System.ComponentModel.Description("Местная устойчивость стенки поперечной балки (точка C1)")]
        Stability_L_WellTRibPointC1 = 66,

        [System.ComponentModel.Description("Местная устойчивость листа настила (точка A1)")]
        Stability_Cover_PointA1 = 67,

        [System.ComponentModel.Description("Общая устойчивость ортотропной плиты")]
        Stability = 70
    }

    /// <summary>
    /// Members are numbered 0 to 3 explicitly, so GbPSWithExtendedProps, being 0, is what an
    /// unassigned field of this type holds.
    /// </summary>
    [Serializable()]
    public enum ais7ConstrType
    {
        GbPSWithExtendedProps = 0,
        GeneralPSForEccentricCompression = 1,
        OrthoPlate = 2,
        StGbPlate = 3
    }
}
