/*
 * Defines a request for an operation on a reference-book item, chosen by ROperation.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Ais7IssoManagement.Requests
{
    [DataContract]
    public class ais7TypeRequest : ais7Request
    {
        /// <summary>
        /// Запрошенная операция с элементом справочника
        /// </summary>
        public enum Operation
        {
            [Description("Изменить тип")]
            Modify = 0,
            [Description("Удалить")]
            Delete = 1,
            [Description("Создать новые")]
            New = 2,
            None = 3,
            /// <summary>
            /// These names are aliases sharing values with the main members: Change, Duty and
            /// update all equal Modify (0). Enum.ToString on a shared value may return any of its
            /// names.
            /// </summary>
            Change = Modify,
            Duty = Modify,
            none = None,
            insert = New,
            update = Modify,
            delete = Delete,
            [Description("Заявки на проведенный ремонт")]
            Remont = 100,
        }

        public virtual Operation ROperation { get; set; }

    }

}
