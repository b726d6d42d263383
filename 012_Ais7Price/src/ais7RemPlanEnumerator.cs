/*
 * Checks a structure's planned maintenance works against required and permitted works, and builds
 * recommended work lists. GetList gives fixed required works for each group code; each RemItem
 * holds one code or a pair of alternative codes. RemItem.Check reports a required work that
 * applies to the structure but is missing from the table. The outer Check runs those checks and
 * also flags works not linked to the group in S_REM_CONSTR. GetRecommendedList picks a builder by
 * database: one starts from GetList and adds applicable candidates from a fixed list, the other
 * reads candidates from the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ais7Price
{
    using AisDatabaseCore.Drivers;
    using AisDatabaseCore;
    using AisModuleCore;
    using System.Data;

    public class ais7RemPlanEnumerator
    {
        /// <summary>
        /// A CRem2 of 0 means the work has no alternative code.
        /// </summary>
        public class RemItem
        {
            public int CRem1 { get; internal set; }
            public int CRem2 { get; internal set; }
            /// <summary>
            /// Only four codes have a caption; any other code gives an empty string.
            /// </summary>
            public string Caption
            {
                get {
                    switch (CRem1)
                    {
                        case 10: return "Очистка полос безопасности ездового полотна искусственных сооружений и обочин подходов к ним от грязи и мусора";
                        case 95: return "Очистка от грязи конструкций ограждений безопасности искусственных сооружений";
                        case 1110: return "Очистка ограждений безопасности на искусственных сооружениях и подходах к ним от снега и грязи";
                        case 2350: return "Окраска металлических барьерных ограждений безопасности с нанесением вертикальной разметки";
                    }

                    return "";
                }
            }
            /// <summary>
            /// True only for codes 1110 and 2350.
            /// </summary>
            public bool AllowBoth {
                get {
                    switch (CRem1)
                    {
                        case 1110: 
                        case 2350: return true;
                    }
                    return false;
                }
            }

            public string Check(DataTable data)
            {
                // An empty table passes -1 as the structure code to IsNesessary. Otherwise the
                // first row's c_isso is used, so all rows are treated as one structure.
                int cIsso = (data.Rows.Count > 0 ? Convert.ToInt32(data.Rows[0]["c_isso"]) : -1);
                // A message is produced only when one of the codes applies to the structure and no
                // row has either code. When CRem2 is 0, the filter also matches c_rem = 0.
                if (ais7RemWorkVolume.GetWork(CRem1).IsNesessary(cIsso) || 
                    (CRem2 != 0 && ais7RemWorkVolume.GetWork(CRem2).IsNesessary(cIsso)))
                    if (data.Select(string.Format("c_rem = {0} or c_rem = {1}", CRem1, CRem2)).Count() == 0)
                    {
                        aisDataTableDriver remDrv = aisDataTableDriver.Create("S_REM");
                        // Work names are looked up by code in the S_REM reference table.
                        if (CRem2 != 0)
                            return string.Format("Не указана ни одна из двух работ: \"{0}\", \"{1}\"", 
                                aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_REM", CRem1, (int)remDrv.valueColumn),
                                aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_REM", CRem2, (int)remDrv.valueColumn)
                            );

                        return string.Format("Не указана работа \"{0}\"", aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_REM", CRem1, (int)remDrv.valueColumn));
                    }

                return null;
            }
        }

        /// <summary>
        /// Returns null both for an empty table and when nothing is wrong, so callers test for null
        /// rather than for an empty array.
        /// </summary>
        public string[] Check(DataTable data)
        {
            if (data.Rows.Count > 0)
            {
                List<string> answer = new List<string>();
                // The value passed on is what GetCGrConstr returns for the first row's c_isso. It
                // is used below as a group code for GetList and the S_CNCT query. The unboxing
                // cast requires the column to hold an Int32.
                int cIsso = new AisIssoCore.aisIssoManagement().GetCGrConstr((int)data.Rows[0]["c_isso"]);

                #region Проверка на пропущенные работы
                RemItem[] items = GetList(cIsso);
                if (items != null)
                    foreach (RemItem itm in items)
                    {
                        string chkAnswer = itm.Check(data);
                        if (chkAnswer != null) answer.Add(chkAnswer);
                    }
                #endregion Проверка на пропущенные работы

                #region Работы не пододящие к сооружению
                // Allowed codes are those flagged main_f in S_REM_CONSTR for any group linked
                // through S_CNCT to that code.
                int[] notFitForTypIssoRem = (
                    from ii in aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(
                    string.Format(@"select distinct c_rem from S_REM_CONSTR 
                                        where main_f = true and C_GR_CONSTR in 
                                        (select C_NMD2 from S_CNCT where C_NMD1 = {0})", cIsso))
                    .Select()
                                           select Convert.ToInt32(ii[0])
                ).ToArray();


                aisDataTableDriver remDrv = aisDataTableDriver.Create("S_REM");
                // Each row is checked on its own, so a disallowed work listed twice gives two
                // messages.
                foreach (DataRow data_item in data.Rows)
                {
                    int cRem = Convert.ToInt32(data_item["c_rem"]);
                    if(!notFitForTypIssoRem.Contains(cRem))
                        answer.Add(string.Format("Работа нормативного содержания \"{0}\" не соответствует типу сооружения", aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_REM", cRem, (int)remDrv.valueColumn)));
                }
                #endregion Работы не пододящие к сооружению

                return (answer.Count > 0 ? answer.ToArray() : null);
            }

            return null;
        }

        /// <summary>
        /// Group codes other than 70 and 100 give an empty array, not null.
        /// </summary>
        public static RemItem[] GetList(int CGrCode)
        {
            switch(CGrCode){
                case 70: return new RemItem[] { 
                    new RemItem() {CRem1 = 10, CRem2 = 20 },
                    new RemItem() {CRem1 = 95, CRem2 = 100 },
                    new RemItem() {CRem1 = 140 },
                    new RemItem() {CRem1 = 250 },
                    new RemItem() {CRem1 = 260 },
                    new RemItem() {CRem1 = 270 },
                    new RemItem() {CRem1 = 280 },
                    new RemItem() {CRem1 = 320 },
                    new RemItem() {CRem1 = 330 },
                    new RemItem() {CRem1 = 340 },
                    new RemItem() {CRem1 = 350 },
                    new RemItem() {CRem1 = 360 },
                    new RemItem() {CRem1 = 370 },
                    new RemItem() {CRem1 = 1000 },
                    new RemItem() {CRem1 = 1110, CRem2 = 1115 }
                };

                case 100: return new RemItem[] { 
                    new RemItem() {CRem1 = 11, CRem2 = 21 },
                    new RemItem() {CRem1 = 250 },
                    new RemItem() {CRem1 = 260 },
                    new RemItem() {CRem1 = 270 },
                    new RemItem() {CRem1 = 280 },
                    new RemItem() {CRem1 = 320 },
                    new RemItem() {CRem1 = 330 },
                    new RemItem() {CRem1 = 340 },
                    new RemItem() {CRem1 = 350 },
                    new RemItem() {CRem1 = 1001, CRem2 = 1002 }                    
                };
            }
            return new RemItem[0];
        }

        /// <summary>
        /// Candidates from lst are added after the required items when IsNesessary holds for the
        /// structure, and 2350 is added paired with 2355 through lstExt. For groups other than 70
        /// and 100, only the empty GetList result is returned.
        /// </summary>
        static RemItem[] getRecommendedListDef(int cIsso, int CGrCode)
        {
            List<RemItem> answer = GetList(CGrCode).ToList();
            int[] lst = new int[] { 30, 50, 60, 70, 80, 90, 105, 120, 160, 180, 200, 210, 300, 310, 1020, 1035, 1060, 1070, 1080, 1090, 1100, 1130, 1140, 1150, 2350, 2360, 2420 };

            Dictionary<int, int> lstExt = new Dictionary<int, int>();
            lstExt.Add(2350, 2355);

            switch (CGrCode)
            {
                case 70:
                case 100:
                    for (int i = 0; i < lst.Count(); i++)
                        if (ais7RemWorkVolume.GetWork(lst[i]).IsNesessary(cIsso))
                        {
                            if(lstExt.ContainsKey(lst[i]))
                                answer.Add(new RemItem() { CRem1 = lst[i], CRem2 = lstExt[lst[i]] });
                            else
                                answer.Add(new RemItem() { CRem1 = lst[i] });
                        }
                    break;
            }

            return answer.ToArray();
        }
        /// <summary>
        /// Does not include GetList's items. Candidates are S_REM works of type 5 or 7 flagged
        /// main_f for the group, each added alone when IsNesessary holds. Other groups give an
        /// empty array.
        /// </summary>
        static RemItem[] getRecommendedListIxnetec(int cIsso, int CGrCode)
        {
            List<RemItem> answer = new List<RemItem>();
            switch (CGrCode)
            {
                case 70:
                case 100:
                    string sql = aisDataTableDriver.Create("S_REM").GetSql(string.Format("c_typrem in (5,7) and c_rem in (select c_rem from s_rem_constr where c_gr_constr = {0} and main_f = true)", CGrCode)).ToString();
                    int[] remCodes = (
                        from ii in aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql).Select()
                        select Convert.ToInt32(ii["C_REM"])
                    ).ToArray();

                    foreach (int cRem in remCodes)
                        if (ais7RemWorkVolume.GetWork(cRem).IsNesessary(cIsso))
                            answer.Add(new RemItem() { CRem1 = cRem });

                    break;
            }

            return answer.ToArray();
        }

        public static RemItem[] GetRecommendedList(int cIsso, int CGrCode)
        {
            // Database 30 uses the database-driven list; every other database uses the fixed list.
            switch (aisAppCoordinator.Instance.DatabaseId) {
                case 30: return getRecommendedListIxnetec(cIsso, CGrCode);
            }

            return getRecommendedListDef(cIsso, CGrCode);
        }
    }
}
