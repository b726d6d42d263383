/*
 * Declares the photo-selection event delegate, the interface a host object implements so photos
 * can be listed for it, and the filter choices. Each choice carries a Description label for
 * display.
 */
using System.ComponentModel;

namespace ZaldeVex
{
    public delegate void FotoSelectedHandler(object sender, FotoSelectedArgs e);

    /// <summary>
    /// Текущий объект для вывода фотографий
    /// </summary>
    public interface IClientModuleFotoParent
    {
        int GetCIsso();
        bool ReadOnly();
        void EnableBinding();
    }

    /// <summary>
    /// Фильтр для вывода
    /// </summary>
    public enum ais7FotoFilterType
    {
        /// <summary>
        /// Все фотографии
        /// </summary>
        [Description("Все")]
        AllItems = 0,

        /// <summary>
        /// Архивные фотографии
        /// </summary>
        [Description("Архивные")]
        ArchiveItems = 1,

        /// <summary>
        /// Действующие фотографии
        /// </summary>
        [Description("Действующие")]
        NotArchiveItems = 2,
    }
}
