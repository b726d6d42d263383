using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace AisLicense
{
    /// <summary>
    /// Слот, выделенный из лицензии для конкретного клиента
    /// </summary>
    public class aisLicSlot
    {
        /// <summary>
        /// Идентификатор ПК
        /// </summary>
        [Column("pcid")]
        public byte[] PCId { get; set; }

        /// <summary>
        /// Идентификатор пользователя
        /// </summary>
        [Column("username")]
        public string UserName { get; set; }

        /// <summary>
        /// Имя ПК, полученное на момент обращения этого пользователя
        /// </summary>
        [NotMapped]
        public string PcName { get; set; }

        /// <summary>
        /// Отсрочка, после которой лицензия будет возвращена в доступные слоты
        /// </summary>
        [NotMapped]
        public TimeSpan TTL { get; set; }

        public bool Equals(byte[] pcid, string username) =>
            pcid.SequenceEqual(PCId) && username.Equals(UserName, StringComparison.OrdinalIgnoreCase);
    }
}
