/*
 * Defines identifiers for messages passed between modules, and the choice of viewer module for
 * photos, drawings or situation-rating photos. Each member's Description attribute holds its
 * Russian user-facing text.
 */
using System.ComponentModel;

namespace Ais7Utils
{
    /// <summary>
    /// Members have no explicit values, so their numbers follow declaration order, and inserting a
    /// member shifts every value after it.
    /// </summary>
    public enum ais7ModuleMessageId
    {
        /// <summary>
        /// тестовое сообщение
        /// </summary>
        [Description("Тестовое сообщение")]
        Text,

        /// <summary>
        /// ассимптотическое закрытие, если закроются все модули, закроется и родитель
        /// </summary>
        [Description("Просьба закрыть приложение")]
        Close,

        /// <summary>
        /// принудительное закрытие приложения
        /// </summary>
        [Description("Принудительное закрытие приложения")]
        Close2,
        [Description("Перечень заблокированных сооружений изменился")]
        LockListChanged,
        [Description("Отложенное закрытие приложения")]
        ClosingClientMessageDelayed,
        Information = Text,
        saText = Text,
        ClosingClientRequest = Close,
        saUsersExit = Close,
        ClosingClientMessage = Close2,
        saKillUsers = Close2,
    }

    public enum ais7FotoView {
        [Description("Модуль для отображения фотографий")]
        Foto,
        [Description("Модуль для отображения чертежей")]
        Sxema,
        [Description("Модуль для отображения фотографий \"Оценка ситуации\"")]
        RatingFoto,
        PreviewFoto,
        Temporary,
        fotoDecrease,
        SetupOtc,
        ProtocolOtv,
        Photo = Foto,
        foto = Foto,
        eFoto = Foto,
        AllFoto = Foto,
        Permanent = Foto,
        CAD = Sxema,
        eSxema = Sxema,
        Rating = RatingFoto,
        FotoRating = RatingFoto,
        Istgeo = RatingFoto,
    }
}
