/*
 * Lists fifteen item kinds, 0 to 14, each with a Russian caption in its Description attribute,
 * followed by alternative names for the same values.
 */
using System.ComponentModel;

namespace AisIssoCore.IssoShema
{
    public enum ais7PsShemaItemType
    {
        [Description("Левое ОБ")]
        LeftOb = 0,
        [Description("Правое ОБ")]
        RightOb = 1,
        [Description("Полоса безопасности слева")]
        SafetyLineLeft = 2,
        [Description("Полоса безопасности справа")]
        SafetyLineRight = 3,
        [Description("Проезд")]
        Proezd = 4,
        [Description("Огражденная зона между проездами")]
        ObLine = 5,
        [Description("Левый тротуар")]
        LeftTrot = 6,
        [Description("Правый тротуар")]
        RightTrot = 7,
        [Description("Начальная опора")]
        psStartSupport = 8,
        [Description("Накладная плита")]
        Overplate = 9,
        [Description("Тротуар")]
        Sidewalk = 10,
        [Description("Парапет")]
        sytParapet = 11,
        [Description("Парапет и МО")]
        sytParapetAndMO = 12,
        [Description("Линия ограждения")]
        sytLIne = 13,
        [Description("Линия ограждения справа")]
        sytLineMO2 = 14,
        /// <summary>
        /// Every member from here on is an alias with no Description. Проезд, drive, Way and
        /// DriveWay all equal Proezd (4), V1 and LeftTraffic equal LeftOb (0), and RP equals ObLine
        /// (5).
        /// </summary>
        Проезд = Proezd,
        V1 = LeftOb,
        V2 = RightOb,
        RP = ObLine,
        drive = Proezd,
        Way = Proezd,
        DriveWay = Proezd,
        LeftTraffic = LeftOb,
        RightTraffic = RightOb,
        LeftStandardBarrier = SafetyLineLeft,
        RightStandardBarrier = SafetyLineRight,
        LeftHandRail = LeftTrot,
        RightHandRail = RightTrot,
    }
}
