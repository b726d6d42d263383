/*
 * Pairs one table's metadata, fetched through the security module, with the names of the columns
 * that the short view shows for it.
 */
using Ais7Sequrity;
using AisDatabaseCore.dbObjects;
using AisModuleCore;
using System.Linq;

namespace AisShortIssoView
{
    public class aisSViewConfigItem
    {

        public int cGrConstr => tableInfo.C_gr_constr;

        public aisDbTable tableInfo { get; set; }
        public string[] columns { get; set; }

        public static aisSViewConfigItem Total(int id)
        {
            // First throws if no group in sGrConstr has this id.
            string tName = aisIssoShortViewObject.sGrConstr.First(i => i.id == id).name;
            return new aisSViewConfigItem(tName);
        }

        public aisSViewConfigItem(string tName, string[] columns = null)
        {
            tableInfo = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo(tName);

            // Names that the table lacks are dropped, and the result follows the table's column
            // Index rather than the given order; a null list keeps every column.
            this.columns = (
                columns != null ? tableInfo.Columns.Where(i => columns.Contains(i.Name)) : tableInfo.Columns
                ).OrderBy(i => (i as aisDbColumn).Index).Select(i => i.Name).ToArray();
        }
    }
}
