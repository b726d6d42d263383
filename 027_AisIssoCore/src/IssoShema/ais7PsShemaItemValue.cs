/*
 * Lists fourteen value kinds, 0 to 13, that can be attached to a scheme item, each with a caption
 * in Description, followed by aliases.
 */
using System.ComponentModel;

namespace AisIssoCore.IssoShema
{
    public enum ais7PsShemaItemValue
    {
        [Description("Высота")]
        Height = 0,
        [Description("Расширенный тип")]
        ExtType = 1,
        [Description("Двустороннее ОБ")]
        Double = 2,
        [Description("Тип перилл для тротуара")]
        HandrailType = 3,
        [Description("Высота перилл для тротуара")]
        HandrailHeight = 4,
        [Description("Тип гидроизоляции")]
        Insulation = 5,
        [Description("Тип одежды ездового полотна")]
        MpClothing = 6,
        [Description("Материал покрытия проезжей части")]
        MpCover = 7,
        [Description("Толщина одежд ездового полотна")]
        MpClothingHeight = 8,
        [Description("Толщина дополнительного слоя покрытия")]
        MpAdditionalHeight = 9,
        [Description("Угол")]
        Angle = 10,
        [Description("Высота парапета")]
        sypdHb = 11,
        [Description("Высота линии ограждения")]
        sypdHF1 = 12,
        [Description("Толщина накладки")]
        Overlay = 13,
        /// <summary>
        /// Aliases may point at other aliases. fType resolves through MaterialOb to ExtType, so
        /// fType, OB_Id and MaterialOb all equal 1. fType_end and IsJointed equal Double (2), and
        /// TypeHR equals HandrailType (3).
        /// </summary>
        MaterialOb = ExtType,
        FenceType = HandrailType,
        MaterialRoad = Insulation,
        MaterialWhe = MpClothing,
        WheDecorationType = MpCover,
        fType = MaterialOb,
        fType_end = Double,
        IsJointed = Double,
        OB_Id = MaterialOb,
        TypeHR = FenceType,
        HRHeight = HandrailHeight,
        DriveWayHeight = MpClothingHeight,
    }
}
