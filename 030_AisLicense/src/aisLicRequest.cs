using System;

namespace AisLicense
{
    /// <summary>
    /// Запрос на лицензирование
    /// </summary>
    public class aisLicRequest
    {
        /// <summary>
        /// Уникальный идентификатор запроса
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// id ключа лицензирования в БД лицензирования
        /// </summary>
        public long KeyId { get; set; }

        /// <summary>
        /// Серийный номер ЭССО-Kt
        /// </summary>
        public string SystemId { get; set; }

        /// <summary>
        /// Идентификатор ПК
        /// </summary>
        public byte[] PcInfo { get; set; }

        /// <summary>
        /// Имя ПК, полученное на момент обращения (не использовать в качестве идентификатора ПК)
        /// </summary>
        public string PcName { get; set; }

        /// <summary>
        /// Логин пользователя
        /// </summary>
        public string UserLogin { get; set; }

        /// <summary>
        /// Продукт, для которого нужно получить лицензию
        /// </summary>
        public LicenseApp LicenseApp { get; set; } = LicenseApp.AisIssoN;

        public string RedisPath => $"aisisso:license:{KeyId}";
        public string RedisKeyName => RedisPath + ":" + PcName + "\\" + UserLogin;
    }
}
