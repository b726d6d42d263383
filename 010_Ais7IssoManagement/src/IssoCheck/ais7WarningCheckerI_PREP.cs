/*
 * Checks that a structure has exactly one obstacle marked as the main one, except for two
 * structure types that are exempt. The constructor sets the group code and caption used on every
 * message. GetMessages first reads the structure's type from I_ISSO, then counts the i_prep rows
 * with stat_prep true, and turns that count into zero or one message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisDatabaseCore;
using AisIssoEnum;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using Ais7Sequrity;

namespace Ais7IssoManagement.IssoCheck
{
    class ais7WarningCheckerI_PREP:ais7WarningChecker
    {
        public ais7WarningCheckerI_PREP()
        {
            issoGrKod = "I_PREP";
            issoGrName = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo(issoGrKod).Caption;
        }

        public override List<ais7WarningItem> GetMessages(int cIsso)
        {
            List<ais7WarningItem> list = new List<ais7WarningItem>();
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            int cTypIsso = Convert.ToInt32(db.ExecSQLScalar("select C_TYPISSO from I_ISSO where c_isso=" + cIsso.ToString()));

            // Structures of either of these two types return an empty list before the count query
            // runs.
            if (new[] { (int)ais7EnumC_TYPISSO.Cuv_Cooling_cooling_container, (int)ais7EnumC_TYPISSO.Ndv_Накопительный_пруд }.Contains(cTypIsso))
                return list;
            
            int count = Convert.ToInt32(db.ExecSQLScalar("select count(*) from i_prep where stat_prep=true and c_isso=" + cIsso.ToString()));
            // Zero main obstacles gives an error and exactly one is accepted. Any larger count
            // gives a warning that carries the count, e.g. 3 main obstacles give one warning with
            // ErrorCount = 3.
            switch (count)
            {
                case 0:
                list.Add(new ais7WarningItem(aisLogItemType.e, cIsso, issoGrKod, issoGrName, "Для сооружения не установлено ни одного препятствия со статусом \"Основное препятствие\""));
                    break;

                case 1:  // Ok
                    break;

                default:
                    list.Add(new ais7WarningItem(aisLogItemType.w, cIsso, issoGrKod, issoGrName, "Для сооружения установлено более одного препятствия со статусом \"Основное препятствие\"")
                    { ErrorCount = count });
                    break;     
            }

            return list;
        }
    }
}
