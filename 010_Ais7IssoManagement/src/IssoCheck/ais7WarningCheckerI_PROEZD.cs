/*
 * Validates a structure's carriageway rows against how many there are. One row must have the
 * single type, two rows must be one left and one right, and two or more rows must not include the
 * single type. All rows for the structure are read once into a DataTable, and every rule is then
 * checked in memory with Rows.Count and DataTable.Select. The nested item type is used only for
 * the one-carriageway message and differs only by its fix label.
 */
using System.Collections.Generic;
using System.Data;
using AisDatabaseCore;
using AisIssoEnum;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using Ais7Sequrity;
using Newtonsoft.Json.Linq;

namespace Ais7IssoManagement.IssoCheck
{
    public class ais7WarningCheckerI_PROEZD : ais7WarningChecker
    {
        const ais7EnumS_WHE SingleProezd = ais7EnumS_WHE.w_proezd_Enum_Einziges;
        public ais7WarningCheckerI_PROEZD()
        {
            issoGrKod = "I_PROEZD";
            issoGrName = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo(issoGrKod).Caption;
        }

        public override List<ais7WarningItem> GetMessages(int cIsso)
        {
            List<ais7WarningItem> list = new List<ais7WarningItem>();
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            DataTable table = db.ExecSQLReader("select * from i_proezd where c_isso = " + cIsso.ToString());
            // Zero rows give no message. Three or more rows fall through the switch and are
            // checked only by the rule after it.
            switch (table.Rows.Count)
            {
                case 0:
                break;
                case 1: // только один проезд
                // The cast expects w_proezd to arrive as a short. The one row must carry the
                // single type.
                if ((short)table.Rows[0]["w_proezd"] != (short)ais7EnumS_WHE.w_proezd_Enum_Einziges)
                    list.Add(new ais7WarningItemProezd(cIsso, issoGrKod, issoGrName, "При одном проезде на сооружении должен быть установлен тип проезда \"Единый\""));
                break;
                case 2:
                // A missing right row or a missing left row yields one message, e.g. two left rows
                // find no right row.
                if (table.Select("w_proezd=" + ((short)ais7EnumS_WHE.w_proezd_Enum_Rechts)).Length == 0 || table.Select("w_proezd=" + ((short)ais7EnumS_WHE.w_proezd_Enum_Links)).Length == 0)
                    list.Add(new ais7WarningItem(cIsso, issoGrKod, issoGrName, "При двух проездах на сооружении они должны иметь типы \"Левый\" и \"Правый\""));
                break;
            }
            // Runs regardless of the switch, so two rows of which one is single can yield both the
            // left/right message and this one.
            if (table.Rows.Count > 1 && table.Select("w_proezd=" + ((short)ais7EnumS_WHE.w_proezd_Enum_Einziges)).Length != 0)
                list.Add(new ais7WarningItem(cIsso, issoGrKod, issoGrName, "При двух и более проездах на сооружении не разрешается использовать проезд с типом \"Единый\""));

            return list;
        }

        /// <summary>
        /// Item whose only difference from its base is the fix label it exposes.
        /// </summary>
        public class ais7WarningItemProezd : ais7WarningItem
        {
            public override  string FixText { get { return "Исправить"; } }

            public ais7WarningItemProezd(int cIsso, string grKod, string grName, string text): base(cIsso, grKod, grName, text)
            {
             
            }
        }
    }
}
