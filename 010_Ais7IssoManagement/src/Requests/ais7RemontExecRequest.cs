/*
 * Describes a serializable request to record works on the ISSO listed in IssoList, carrying a
 * work-type code, a date range, executor and customer codes and a description. The display
 * properties turn the codes into names, either from the fixed in-code work-type list or by
 * reference-table lookups through the database module taken from aisAppCoordinator. ExInfo builds
 * a one-line summary from those names, and GetDatabaseId queries the database code of the listed
 * ISSO.
 */
using System.Linq;
using System.Runtime.Serialization;
using System;
using AisConfig;
using AisDatabaseCore;
using Ais7Admin;
using System.Data.SqlTypes;
using AisLog;
using AisModuleCore;
using AisSysUtils;

namespace Ais7IssoManagement.Requests
{
    [DataContract]
    public class ais7RemontExecRequest : ais7TypeRequest
    {
        /// <summary>
        /// The operation kind is fixed, so callers using the base type can tell this request apart
        /// without checks.
        /// </summary>
        public override ais7TypeRequest.Operation ROperation { get { return ais7TypeRequest.Operation.Remont; } }

        /// <summary>
        /// Список ИССО для объединения в одну заявку
        /// </summary>
        [DataMember]
        public int[] IssoList { get; set; }

        /// <summary>
        /// Returns the IssoList array itself, so the base type sees the same codes that were set on
        /// this request.
        /// </summary>
        public override int[] TotalIssoList
        {
            get
            {
                return IssoList;
            }
        }



        /// <summary>
        /// Вид работ (записи в справочнике TYPREM)
        /// </summary>
        [DataMember]
        public int CTyprem { get; set; }

        /// <summary>
        /// Looks CTyprem up in AvailableRemTypes; for example, 30 gives "Капитальный ремонт", and a
        /// code not in the list gives "[нет данных]".
        /// </summary>
        public string NTyprem { get { return AvailableRemTypes.Count(i => i.Id == CTyprem) > 0 ? AvailableRemTypes.First(i => i.Id == CTyprem).Name : "[нет данных]"; } }

        /// <summary>
        /// Дата и время начала проведения работ
        /// </summary>
        [DataMember]
        public DateTime DateStart { get; set; }

        /// <summary>
        /// Дата и время окончания работ
        /// </summary>
        [DataMember]
        public DateTime DateEnd { get; set; }



        /// <summary>
        /// КОД Исполнителя
        /// </summary>
        [DataMember]
        public int OrgID { get; set; }

        /// <summary>
        /// Each read runs a new S_SORG lookup for OrgID, using the same arguments as OrgProName.
        /// </summary>
        public string OrgRemName { get { return aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_SORG", OrgID, 2); } }

        /// <summary>
        /// КОД Заказчика, проектанта
        /// </summary>
        [DataMember]
        public int OrgProID { get; set; }

        public string OrgProName { get { return aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_SORG", OrgProID, 2); } }


        [DataMember]
        public string Description { get; set; }



        /// <summary>
        /// Holds codes 20, 41 and 45, which are a subset of AvailableRemTypes with the same names;
        /// each read builds a new array.
        /// </summary>
        public static aisListItem<int>[] PprAndRek
        {
            get
            {
                var rtlist = new aisListItem<int>[] {
                    new aisListItem<int>(20, "ППР"),
                    new aisListItem<int>(41, "Реконструкция ремонтонепригодных сооружений"),
                    new aisListItem<int>(45, "Реконструкция в составе участка дороги")
                };
                return rtlist;
             }
        }

        /// <summary>
        /// NTyprem resolves names against this list, so any work-type code missing from it shows as
        /// "[нет данных]".
        /// </summary>
        public static aisListItem<int>[] AvailableRemTypes
        {
            get
            {
                var rtlist = new aisListItem<int>[] {
                    new aisListItem<int>(20, "ППР"),
                    new aisListItem<int>(25, "Ремонт"),
                    new aisListItem<int>(30, "Капитальный ремонт"),
                    new aisListItem<int>(41, "Реконструкция ремонтонепригодных сооружений"),
                    new aisListItem<int>(45, "Реконструкция в составе участка дороги"),
                    new aisListItem<int>(50, "Передача на баланс"),
                    new aisListItem<int>(60, "Разборка")
                    };
                return rtlist;
            }
        }

        private static string ThisHeader
        { get { return "Заявка на создание записи о проведении работ на сооружении"; } }

        /// <summary>
        /// Dates are cut to day precision, so the time part of DateStart and DateEnd does not
        /// appear in the summary.
        /// </summary>
        public override string ExInfo
        { get { return $"Вид работ: {NTyprem}, проведен с {DateStart.ToString("dd.MM.yyyy")} по {DateEnd.ToString("dd.MM.yyyy")}, сооружений в списке: {IssoList.Length}"; } }


        /// <summary>
        /// Joins the IssoList codes into an IN list, for example {3,8} becomes "in (3,8)". A null
        /// or DBNull result gives 10; any other result is cast to Int32.
        /// </summary>
        public int GetDatabaseId(IaisDatabase dbObject)
        {
            var temp = dbObject.ExecSQLScalar($"select distinct C_DATABASE from I_ISSO where C_ISSO in ({String.Join(",", IssoList)})");
            if ((temp is DBNull) || (temp == null))
                return 10;
            else
                return (Int32)temp;
        }

        public void Exec()
        {
        }


    }
}
