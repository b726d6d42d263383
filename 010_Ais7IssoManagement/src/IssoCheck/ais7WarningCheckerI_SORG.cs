/*
 * Checks the organisations recorded for a structure with two independent SQL queries. The first
 * rule is that no organisation type may have two or more rows whose end year is open. It yields at
 * most one message, naming all offending types together. The second rule is that no row may end
 * before it starts, and it yields one message per offending row.
 */
using System.Collections.Generic;
using System.Data;
using AisDatabaseCore;
using AisIssoEnum;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using Ais7Sequrity;

namespace Ais7IssoManagement.IssoCheck
{
    public class ais7WarningCheckerI_SORG : ais7WarningChecker
    {
        public ais7WarningCheckerI_SORG()
        {
            issoGrKod = "I_SORG";
            issoGrName = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo(issoGrKod).Caption;
        }

        public override List<ais7WarningItem> GetMessages(int cIsso)
        {
            List<ais7WarningItem> list = new List<ais7WarningItem>();
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Groups the rows with a null god_end by type name and keeps only groups of two or
            // more.
            string sql = "select n_typ_org, count(*) from i_sorg left outer join s_typ_org on (s_typ_org.c_typ_org=i_sorg.c_typ_org) " + 
                         string.Format("where c_isso = {0} and god_end is null ", cIsso) +
                         "group by n_typ_org having count(*)>=2";
            DataTable dt = db.ExecSQLReader(sql);
            if (dt.Rows.Count > 0)
            {
                string s = "";
                // Builds a list of quoted names, each followed by a space, e.g. "A" "B" with a
                // trailing space. The next line trims that space, and the Rows.Count check
                // guarantees the string is not empty.
                foreach(DataRow row in dt.Rows) s += "\"" + row[0].ToString() + "\" ";

                s = s.Substring(0, s.Length - 1); // for last ' ';

              
                string text = string.Format("Для сооружения указано более одной организации типа: {0} с открытой датой завершения периода деятельности", s);
                list.Add(new ais7WarningItem(cIsso, issoGrKod, issoGrName, text));
            }

            // Finds rows whose end year is set and lower than the start year. The name comes from
            // s_sorg through a left join, so an organisation with no match there shows an empty
            // name.
            sql = string.Format("select c_isso, n, n_typ_org, snam, god, god_end from I_Sorg left outer join s_sorg on s_sorg.kor=" + 
                        " c_org "+ 
                        " left outer join s_typ_org on s_typ_org.c_typ_org = i_sorg.c_typ_org " +
                        "where god_end is not null and god_end<god and c_isso = {0}" , cIsso);
            foreach(DataRow row in db.ExecSQLReader(sql).Rows)
            {
                string text = string.Format("Дата завершения периода деятельности для организации \"{0}\" установлена ранее даты начала периода деятельности", row["snam"].ToString());
                list.Add(new ais7WarningItem(cIsso, issoGrKod, issoGrName, text));
            }

            return list;
        }
    }
}
