using System;

namespace AisLicense
{
    /// <summary>
    /// Информация о лицензии
    /// </summary>
    public class aisLicResponse
    {
        /// <summary>
        /// Идентификатор запроса (aisLicRequest.Id)
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Информация о слоте в лицензии, выделенном данному клиенту
        /// </summary>
        public aisLicSlot[] Slots { get; set; }

        /// <summary>
        /// Удалось ли получить лицензию
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Время жизни лицензии
        /// </summary>
        public DateTime BestBefore { get; set; }
    }

    public enum LicenseApp
    {
        [System.ComponentModel.Description("АИС ИССО-Н")]
        AisIssoN = 0,

        [System.ComponentModel.Description("АИС ИССО-SX")]
        AisIssoSX = 1
    }
}
