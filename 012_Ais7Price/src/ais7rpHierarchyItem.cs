/*
 * Loads one hierarchy level's lookup table at construction, using the table and column names given
 * in the source row, and returns its rows filtered by parent id.
 */
using System;
using System.Linq;
using AisDatabaseCore;
using AisModuleCore;
using System.Data;

namespace Ais7Price
{
    public class ais7rpHierarchyItem
    {
        private DataTable Data = null;

        private string my_f;

        public ais7rpHierarchyItem(DataRow source)
        {
            string t_name = (string)source["t_name"];
            string key_f = (string)source["key_f"];
            string name_f = (string)source["name_f"];
            // my_f is the parent-link column. When it is null the level has no parent filter, and
            // GetData returns every row.
            if (!(source["my_f"] == System.DBNull.Value))
            {
                my_f = (string)source["my_f"];
            }
            string field1 = "";
            if (my_f != null)
            {
                field1 = ", " + my_f;
            }
            string Qs = string.Format("select {0}, {1} {2} from {3}", key_f, name_f, field1, t_name);
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            Data = db.ExecSQLReader(Qs);
        }
        public DataRow[] GetData(int parentId)
        {
            if (my_f != null)
                return Data.Select(my_f + "=" + parentId);
            else
                return Data.Select();
        }
    }

}
