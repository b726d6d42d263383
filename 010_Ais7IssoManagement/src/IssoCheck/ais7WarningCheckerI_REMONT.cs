/*
 * Reports inconsistencies between the open defects and repair works of one structure, which are
 * linked through I_DEF_REM. GetMessages runs five separate queries, each giving a count, and every
 * nonzero count becomes an informational item built from the matching format constant. Open means
 * DATEF is null and closed means DATEF is set. SkipThisCheck returns true, so callers that honour
 * that flag leave this checker out.
 */
using System.Collections.Generic;
using System.Data;
using AisDatabaseCore;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using AisIssoEnum;
using Ais7Sequrity;

namespace Ais7IssoManagement.IssoCheck
{
    public class ais7WarningCheckerI_REMONT : ais7WarningChecker
    {
        public override bool SkipThisCheck => true;

        /// <summary>
        /// Format strings for the five counts. GetMessages reaches them through the class name
        /// because its locals w1 to w5 hide these constants.
        /// </summary>
        private const string w1 = "Количество дефектов, не связанных с ремонтными работами - {0}";
        private const string w2 = "Количество ремонтных работ, не связанных с дефектами - {0}";
        private const string w3 = "Количество ремонтных работ с нулевым объемом  - {0}";
        private const string w4 = "Количество невыполненных ремонтных работ на устраненный дефект - {0}";
        private const string w5 = "Количество выполненных ремонтных работ на неустраненный дефект - {0}";

        public ais7WarningCheckerI_REMONT()
        {
            issoGrKod = "I_REMONT";
            issoGrName = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo(issoGrKod).Caption;
        }

        public override List<ais7WarningItem> GetMessages(int cIsso)
        {
            List<ais7WarningItem> list = new List<ais7WarningItem>();
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            int w1;
            DataTable table;
            // Counts open defects with no link row: the left join leaves I_DEF_REM.N_REM null when
            // a defect has no link.
            w1 = (int)(db.ExecSQLScalar("SELECT COUNT(*) FROM I_DEFECT LEFT OUTER JOIN I_DEF_REM ON (I_DEF_REM.C_ISSO=I_DEFECT.C_ISSO AND" +
                                                " I_DEF_REM.N_DEF=I_DEFECT.N_DEF) WHERE I_DEF_REM.N_REM IS NULL AND I_DEFECT.DATEF IS NULL AND I_DEFECT.C_ISSO=" + cIsso.ToString()));
            // Counts open repair works linked to no defect, found the same way from the I_REMONT
            // side.
            int w2 = (int)(db.ExecSQLScalar("SELECT COUNT(*) FROM I_REMONT LEFT OUTER JOIN I_DEF_REM ON (I_DEF_REM.C_ISSO=I_REMONT.C_ISSO AND" +
                                                " I_DEF_REM.N_REM=I_REMONT.N_REM) WHERE I_DEF_REM.N_DEF IS NULL AND I_REMONT.DATEF IS NULL AND I_REMONT.C_ISSO=" + cIsso.ToString()));
            // Counts open repair works whose volume is null or zero.
            int w3 = (int)(db.ExecSQLScalar("SELECT COUNT(*) FROM I_REMONT WHERE (I_REMONT.VOL IS NULL OR I_REMONT.VOL=0) AND I_REMONT.DATEF IS NULL AND I_REMONT.C_ISSO=" + cIsso.ToString()));
            // Counts join rows pairing a closed defect with an open repair linked to it. A repair
            // linked to two such defects is counted twice.
            int w4 = (int)(db.ExecSQLScalar("SELECT COUNT(R.N_REM) FROM I_REMONT R, I_DEF_REM DR, I_DEFECT D WHERE D.C_ISSO=R.C_ISSO AND R.C_ISSO=DR.C_ISSO AND R.N_REM=DR.N_REM AND D.N_DEF=DR.N_DEF AND" +
                                                       " D.DATEF IS NOT NULL AND R.DATEF IS NULL AND D.C_ISSO=" + cIsso.ToString()));
            // Finds open defects that have at least one closed linked repair, and keeps a defect
            // only if all its linked repairs are closed. The subquery joins every linked repair as
            // R1 and only the closed ones as R2, then keeps defects whose two counts match. For
            // example, three links all closed give 3 = 3 and the defect is kept, while one open
            // repair among them gives 2 against 3 and it is dropped. DISTINCT makes each defect
            // count once.
            table = db.ExecSQLReader("SELECT DISTINCT D.N_DEF FROM I_REMONT R, I_DEF_REM DR, I_DEFECT D WHERE D.C_ISSO=R.C_ISSO AND R.C_ISSO=DR.C_ISSO AND R.N_REM=DR.N_REM AND D.N_DEF=DR.N_DEF AND" +
                    " D.DATEF IS NULL AND R.DATEF IS NOT NULL AND D.C_ISSO=" + cIsso.ToString() +
                    " AND D.N_DEF IN (SELECT I_DEF_REM.N_DEF" +
                    " FROM (I_DEF_REM" +
                    " LEFT OUTER JOIN I_REMONT R1 ON (R1.C_ISSO=I_DEF_REM.C_ISSO AND R1.N_REM=I_DEF_REM.N_REM))" +
                    " LEFT OUTER JOIN I_REMONT R2 ON (R2.C_ISSO=I_DEF_REM.C_ISSO AND R2.N_REM=I_DEF_REM.N_REM" +
                    " AND R2.DATEF IS NOT NULL )" +
                    " WHERE I_DEF_REM.C_ISSO=" + cIsso.ToString() +
                    " GROUP BY I_DEF_REM.N_DEF" +
                    " HAVING COUNT(R2.N_REM)=COUNT(R1.N_REM))");
            int w5 = table.Rows.Count;
            // Each count yields at most one item and zero adds nothing, so a structure with none
            // of these cases gives an empty list.
            if (w1 != 0) list.Add(new ais7WarningItem(aisLogItemType.i, cIsso, issoGrKod, issoGrName, string.Format(ais7WarningCheckerI_REMONT.w1, w1)));
            if (w2 != 0) list.Add(new ais7WarningItem(aisLogItemType.i, cIsso, issoGrKod, issoGrName, string.Format(ais7WarningCheckerI_REMONT.w2, w2)));
            if (w3 != 0) list.Add(new ais7WarningItem(aisLogItemType.i, cIsso, issoGrKod, issoGrName, string.Format(ais7WarningCheckerI_REMONT.w3, w3)));
            if (w4 != 0) list.Add(new ais7WarningItem(aisLogItemType.i, cIsso, issoGrKod, issoGrName, string.Format(ais7WarningCheckerI_REMONT.w4, w4)));
            if (w5 != 0) list.Add(new ais7WarningItem(aisLogItemType.i, cIsso, issoGrKod, issoGrName, string.Format(ais7WarningCheckerI_REMONT.w5, w5)));
            return list;
        }
    }
}
