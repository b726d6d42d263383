using System;
using System.Runtime.Serialization;

namespace Ais7Admin
{
    /// <summary>
    /// База данных (sys_database), доступная для подключения
    /// </summary>
    [DataContract]
    public class aisDbSet
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// Результат проверки пользователя с выдачей лицензии
    /// </summary>
    [DataContract]
    public class CheckUserR
    {
        /// <summary>
        /// Идентификатор сессии пользователя (Guid.Empty - лицензия не выдана)
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public bool IsSuccess { get; set; }
        /// <summary>
        /// Время жизни лицензии
        /// </summary>
        [DataMember]
        public DateTime BestBefore { get; set; }
    }
}
