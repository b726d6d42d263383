using System.ComponentModel;

namespace LannoVan
{
    /// <summary>
    /// Статус ключа в базе лицензий
    /// </summary>
    public enum ais7KeyStatus
    {
        /// <summary>
        /// Работает
        /// </summary>
        [Description("Активен")]
        Active = 0,
        /// <summary>
        /// Временно не активен
        /// </summary>
        [Description("Временно отключен")]
        NotUsed = 1,
        /// <summary>
        /// Ключ удален
        /// </summary>
        [Description("УДАЛЕН")]
        Erased = 2,
        /// <summary>
        /// Ключ не имеет лицензии
        /// </summary>
        [Description("Без лицензии")]
        NotLicense = 3,
        /// <summary>
        /// Программа заморожена
        /// </summary>
        [Description("Заморожен")]
        Frozen = 999,
        /// <summary>
        /// Попытка взлома ключа
        /// </summary>
        [Description("!!Попытка взлома ключа!!")]
        Breaking = 1000
    }
}
