/*
 * Checks a structure's warranty passports and lists open defects they cover; if the I_WARRANTY
 * table does not exist, nothing is checked. The warranty rows and their structural-part rows are
 * loaded once. A part row without a construction group gives a message, and so does a part row
 * without a construction number when its group requires one. Next, each warranty whose period is
 * valid is matched against open defects found after the part's start date that are not yet linked
 * to that warranty. Each match becomes an ais7WarrantyWarningItem whose severity depends on the
 * days left before the warranty ends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AisConfig;
using AisDatabaseCore;
using AisDatabaseCore.Drivers;
using AisIssoCore.DefectsTree;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using Ais7Utils;

namespace Ais7IssoManagement.IssoCheck
{
    /// <summary>
    /// Предупреждение для конкретного гарантийного срока
    /// </summary>
    public class ais7WarrantyWarningItem : ais7WarningItem
    {
        /// <summary>
        /// Fixes the group code and caption for every warranty item. Info starts empty, and the
        /// checker fills it through the object initializer.
        /// </summary>
        public ais7WarrantyWarningItem(aisLogItemType mType, string message, int cIsso, int nWarranty, int nDef):
            base(mType, cIsso, "I_WARRANTY", "Гарантийный паспорт ИССО", message)
        {
            NWarranty = nWarranty;
            NDef = nDef;
            Info = "";
        }
        /// <summary>
        /// Номер гарантии
        /// </summary>
        public int NWarranty { get; private set; }

        public override string FixText { get { return "Исключить"; } }

        /// <summary>
        /// Номер дефекта
        /// </summary>
        public int NDef { get; set; }
        /// <summary>
        /// Информация о гарантии
        /// </summary>
        public string Info { get; set; }
    }

  





    public class ais7WarningCheckerI_WARRANTY : ais7WarningChecker
    {
        public override List<ais7WarningItem> GetMessages(int cIsso)
        {
            List<ais7WarningItem> list = new List<ais7WarningItem>();
            IaisDatabase db = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // OBJECT_ID yields NULL for an unknown object, which arrives as DBNull, so a database
            // without the table gives an empty list.
            if (db.ExecSQLScalar("select OBJECT_ID('I_WARRANTY')") == System.DBNull.Value)
                return list;
            
            aisDataTableDriver warrantyDriver = aisDataTableDriver.Create("I_WARRANTY");
            aisDataTableDriver warrantyConstrDriver = aisDataTableDriver.Create("I_WARRANTY_CONSTR");
            DataTable dt = warrantyDriver.GetData(string.Format("C_ISSO = {0} ", cIsso));
            DataView view = new DataView(dt); // для быстрого перебора

            string str = "";
            // Collects the distinct warranty numbers as text like ",1,2". With no warranties str
            // stays empty, and the next query then filters by structure only.
            foreach(DataRow row in view.ToTable(true, new string[]{"N_WARRANTY"}).Rows) 
                str += "," + row["N_WARRANTY"]?.ToString();

            // When numbers exist, the leading comma is dropped so the filter reads e.g. N_WARRANTY
            // in (1,2).
            DataTable dt1 = warrantyConstrDriver.GetData(string.Format("C_ISSO = {0} "+ (str == "" ? str : "and N_WARRANTY in ({1})"), 
                cIsso, (str == "" ? str : str.Substring(1)))); // здесь хранится информация о конструктивной части

            foreach (DataRow row in dt1.Select("C_GR_CONSTR is null"))
                list.Add(new ais7WarningItem(cIsso, "I_WARRANTY", "Гарантийный паспорт ИССО",
                    string.Format("Значение группы конструкций (номер записи {1}) для гарантийного паспорта №{0} не указано", row["N_WARRANTY"], row["N"])));
            
            aisDataTableDriver s_constr = aisDataTableDriver.Create("S_GR_CONSTR");
            foreach (DataRow row in dt1.Select("C_GR_CONSTR is not null"))
            {
                // Reads IS_CONSTR from the first S_GR_CONSTR row for the part's group, so the
                // group is expected to exist there.
                object oIS_CONSTR = s_constr.GetData("C_GR_CONSTR = " + row["C_GR_CONSTR"]?.ToString()).Rows[0]["IS_CONSTR"]; 
                // When the group's IS_CONSTR is true, the part row must also name a construction
                // number. A null IS_CONSTR counts as false.
                if (oIS_CONSTR != DBNull.Value && Convert.ToBoolean(oIS_CONSTR))
                    if (row["N_CONSTR"] == DBNull.Value) // не указано 
                        list.Add(new ais7WarningItem(cIsso, "I_WARRANTY","Гарантийный паспорт ИССО",
                        string.Format("Значение номера конструкции (номер записи {1}) для гарантийного паспорта №{0} не указано", row["N_WARRANTY"], row["N"])));
            }



            // Maps a defect's construction group to its main group so it can be compared with the
            // part's group.
            aisIssoDefectsTree defModule = AisModuleCore.aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>();
            
            aisDataTableDriver defectTable = aisDataTableDriver.Create("I_DEFECT");

            foreach (DataRow row in dt.Rows) // обход гарантийных обязательств
            {
                // A warranty whose start is after its end gets an error and is skipped, so none of
                // its defects are examined.
                if (Convert.ToDateTime(row["D_BEGIN"]) > Convert.ToDateTime(row["D_END"]))
                {
                    list.Add(new ais7WarningItem(aisLogItemType.e, cIsso, "I_WARRANTY",
                        "Гарантийный паспорт ИССО",
                        $"В записи гарантийного паспорта №{row["N_WARRANTY"]} дата окончания гарантийного периода меньше, чем дата его начала"));
                    continue;
                }

                DataRow[] dt2 = dt1.Select("C_GR_CONSTR is not null and N_WARRANTY = " + row["N_WARRANTY"]?.ToString());
                
                foreach (DataRow row2 in dt2) // группы конструкций in CURRENT WARRANTY
                {
                    // Selects open defects of the structure detected after the part's start date,
                    // leaving out those already listed in I_WARRANTY_DEF for this warranty. The
                    // date is passed to the query as database text.
                    DataTable defects = defectTable.GetData(
                        string.Format("C_ISSO = {0} and DATEF is null and N_DEF not in (select N_DEF from I_WARRANTY_DEF where C_ISSO = {0} and N_WARRANTY = {1}) and DATE > {2}",
                        cIsso, row["N_WARRANTY"], Convert.ToDateTime(row2["D_BEGIN"]).DateToDbString()));


                    foreach (DataRow defect in defects.Rows)  // обход дефектов, которые должны попасть под озу
                    {
                        // сравнение групп конструкций
                        if (Convert.ToInt32(row2["C_GR_CONSTR"]) != defModule.GetConstrMainId(Convert.ToInt32(defect["C_GR_CONSTR"])))
                        {
                            continue;
                        }
                        
                        // When both rows give a number, they must agree unless either is zero or
                        // less, which then matches anything. A part with no number skips the
                        // defect. A defect with no number still matches a numbered part.
                        if (defect["N_CONSTR"] != DBNull.Value && row2["N_CONSTR"] != DBNull.Value)
                        {
                            int nc1 = Convert.ToInt32(defect["N_CONSTR"]);
                            int nc2 = Convert.ToInt32(row2["N_CONSTR"]);
                            if (nc1 > 0 && nc2>0 && nc1!=nc2) // Номера конструкций, и номера не равны
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (row2["N_CONSTR"] == DBNull.Value)
                                continue;
                        }
                        // Days left run from the current clock to D_END, and the int cast
                        // truncates them for the text, e.g. 20.7 days shows 20.
                        TimeSpan t = Convert.ToDateTime(row["D_END"]) - DateTime.Now;
                        string str2 = string.Format("Обнаружен неустраненный дефект №{0}, покрываемый гарантийным контрактом {2} (номер записи {1}). Окончание гарантийных обязательств через {3} дней",
                                               defect["N_DEF"], row["N_WARRANTY"], row["INFO"] == DBNull.Value ? "[нет данных]" : "\"" + row["INFO"]?.ToString() + "\"" , (int)t.TotalDays
                            );

                        // A negative span is an error, under 21 days is a warning, and anything
                        // else is info. For example, 10 days left gives a warning and 25 give
                        // info.
                        if (t.TotalDays<0)
                            list.Add(new ais7WarrantyWarningItem(aisLogItemType.e, str2, cIsso, Convert.ToInt32(row["N_WARRANTY"]), Convert.ToInt32(defect["N_DEF"])){Info = row["INFO"].ToString()});
                        else if (t.TotalDays < 21)
                            list.Add(new ais7WarrantyWarningItem(aisLogItemType.w, str2, cIsso, Convert.ToInt32(row["N_WARRANTY"]), Convert.ToInt32(defect["N_DEF"])){Info = row["INFO"].ToString()});
                        else
                            list.Add(new ais7WarrantyWarningItem(aisLogItemType.i, str2, cIsso, Convert.ToInt32(row["N_WARRANTY"]), Convert.ToInt32(defect["N_DEF"])){Info = row["INFO"].ToString()});

                    }
                }
            }
            
            

            return list;
        }
    }
}
