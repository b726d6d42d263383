/*
 * Sets up a warranty card that has several grids on tab pages. V_WARRANTY_DEF is read-only, yet
 * deleting from it runs a direct SQL delete on I_WARRANTY_DEF and then reloads the view. In
 * I_WARRANTY_CONSTR, N_CONSTR gets a lookup listing the object's structures of the row's group,
 * plus an "all structures" entry with value -1. The new-row button is disabled while the last tab
 * page is selected.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using AisModuleCore;
using AisIssoCore;
using AisDatabaseCore;
using AisDatabaseCore.Drivers;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_WARRANTY : aisIssoPartObject
    {
        private ColumnsHider.aisColumnsHider hider_constr;

        /// <summary>
        /// Создает новый экземпляр класса
        /// </summary>
        /// <param name="form">Форма карточки объекта ИССО</param>
        public aisIssoPartObject_I_WARRANTY(aisIssoViewForm form)
            : base(form)
        {
        }
        public override void Init(int CIsso, AisIssoCore.IssoTree.aisIssoTreeTable myObject, DevExpress.XtraBars.Ribbon.RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);

            // Built from the node table name and the I_WARRANTY_CONSTR grid.
            hider_constr = new ColumnsHider.aisColumnsHider(Object.NodeTable.Name, GridList["I_WARRANTY_CONSTR"]);

            GridList["V_WARRANTY_DEF"].DeleteRecord += ais7IssoPartObject_I_WARRANTY_DeleteRecord;
            GridList["V_WARRANTY_DEF"].ReadOnly = true;

            GridList["I_WARRANTY_CONSTR"].CustomRecordCellEdit += ais7IssoPartObject_I_WARRANTY_CustomRecordCellEdit;

            // First() throws if the card contains no tab control.
            var tabControl = Controls.OfType<DevExpress.XtraTab.XtraTabControl>().First();

            tabControl.SelectedPageChanged += (sender, e) =>
                {
                    // With pages A, B and C, selecting C disables new rows, while selecting A or B
                    // enables them.
                    bNewRow.Enabled = (e.Page != tabControl.TabPages.Last());
                };
        }

        /// <summary>
        /// Only N_CONSTR gets a custom editor. When C_GR_CONSTR is null, or the group's IS_CONSTR
        /// is 0 or null (coalesce gives 0), no editor is set.
        /// </summary>
        void ais7IssoPartObject_I_WARRANTY_CustomRecordCellEdit(object sender, ais7GridControl.ais7CustomCellEditArgs e)
        {
            var cb = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();

            if (e.FieldName == "N_CONSTR")
            {
                if (e.Row["C_GR_CONSTR"] == DBNull.Value)
                    return;

                var question =
                    Convert.ToBoolean(aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                        .ExecSQLScalar(string.Format("select coalesce(IS_CONSTR,0) from S_GR_CONSTR where C_GR_CONSTR = {0}", e.Row["C_GR_CONSTR"])));
                if (!question) return;

                // Three separate queries on S_GR_CONSTR read the group flag, the name of the table
                // holding its structures, and the caption used in item names.
                var table = aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                    .ExecSQLScalar(string.Format("select N_GR_CONSTR from S_GR_CONSTR where C_GR_CONSTR = {0}",
                        e.Row["C_GR_CONSTR"])).ToString();
                var karkasname = aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                    .ExecSQLScalar(string.Format("select TEXT from S_GR_CONSTR where C_GR_CONSTR = {0}",
                        e.Row["C_GR_CONSTR"])).ToString();
                // Each structure of the object becomes "caption №number", with its secondary key
                // as NUM. A caption "Опора" and key 3 give "Опора №3". Single quotes in the
                // caption are doubled so the SQL literal stays valid.
                var dt = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(
                    string.Format("select '{0} №' + cast({1} as varchar) as NAME, {1} as NUM from {2} where C_ISSO = {3}",
                        karkasname.Replace("'", "''"),
                        aisDataTableDriver.Create(table).SecondaryKeyName, table, e.Row["C_ISSO"]));
				
                // The "all structures" entry is inserted first with NUM -1, so it heads the list
                // ahead of the real numbers.
                var dr = dt.NewRow();
                dr["NAME"] = "На все конструкции";
                dr["NUM"] = -1;
                dt.Rows.InsertAt(dr, 0);

                cb.DataSource = dt;
                cb.ValueMember = "NUM";
                cb.DisplayMember = "NAME";
                cb.Columns.Clear();
                cb.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("NAME", "Номер конструкции"));
                cb.NullText = "[нет данных]";

                e.Editor = cb;
            }

        }

        /// <summary>
        /// The view's rows are deleted from the underlying I_WARRANTY_DEF table by the key C_ISSO,
        /// N_WARRANTY and N_DEF. The record event is then allowed to proceed, and the view is
        /// reloaded to show the result.
        /// </summary>
        private void ais7IssoPartObject_I_WARRANTY_DeleteRecord(object sender, ais7GridControl.ais7RowArgs e)
        {
            aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                .ExecSQL($"delete from I_WARRANTY_DEF "
                 + $" where C_ISSO = {e.Row["C_ISSO"]} and N_WARRANTY = {e.Row["N_WARRANTY"]} and N_DEF = {e.Row["N_DEF"]}");
            e.Proceed = true;
            RefreshTableInfo("V_WARRANTY_DEF");
        }
    }
}
