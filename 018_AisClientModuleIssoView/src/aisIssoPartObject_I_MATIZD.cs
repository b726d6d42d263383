/*
 * Shows the rows of one structure-group table in a grid and decides, for each row, which fields it
 * uses. The rules come from the row's c_gr_constr code. A field missing from that code's list gets
 * a read-only editor and is drawn light gray. A new record is built from a dialog and then filled
 * with extra values by a group-specific query. The marka and wp_material combo boxes list the
 * distinct values already stored, and are reloaded after each save. The n_constr editor is a
 * lookup over the group's own structure table, built once per group and cached.
 */
using System;
using System.Windows.Forms;

using System.Data;
using System.Drawing;
using System.Linq;

using AisClientModuleIssoView.ais7GridControl;

using AisDatabaseCore;
using AisDatabaseCore.Drivers;

using AisIssoCore.IssoTree;
using AisIssoCore.DefectsTree;

using AisModuleCore;
using AisIssoEnum;

using DevExpress.XtraBars.Ribbon;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace AisClientModuleIssoView
{

    public class aisIssoPartObject_I_MATIZD : aisIssoPartObject
    {
        /// <summary>
        /// Shared by every instance and built once, when the first instance is constructed.
        /// </summary>
        public static aisIssoTreeTable issoTree;
        /// <summary>
        /// Resolved from the coordinator on every access rather than stored.
        /// </summary>
        private static aisIssoDefectsTree defTree
        {
            get { return aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>(); }
        }

        public override string HelpAddress
        {
            get
            {
                return ".I_MATIZD";
            }
        }

        /// <summary>
        /// Maps a c_gr_constr code to its comma-separated list of usable fields, and each list
        /// starts with baseAv; a code with no entry falls back to baseAv alone.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> avFields = new System.Collections.Generic.Dictionary<int, string>();

        string baseAv = "c_isso,n,c_gr_constr,n_constr,kor,god,dop_inf";

        /// <summary>
        /// Keyed by lower-case field name, since refreshCbItems puts the key straight into SQL as a
        /// column name.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, RepositoryItemComboBox> edits = new System.Collections.Generic.Dictionary<string, RepositoryItemComboBox>();
        /// <summary>
        /// Cache of n_constr editors keyed by c_gr_constr, and may hold null for groups with no
        /// lookup.
        /// </summary>
        protected System.Collections.Generic.Dictionary<int, RepositoryItem> nConstrItems = new System.Collections.Generic.Dictionary<int, RepositoryItem>();

        public aisIssoPartObject_I_MATIZD(aisIssoViewForm form)
            : base(form)
        {
            if (issoTree == null)
                issoTree = aisIssoTree.MakeTree();
        }

        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            // These entries use Dictionary.Add, so Init can run only once per instance; a second
            // call would throw on the duplicate keys.
            avFields.Add((int)aisConstructCode.stvol, baseAv + ",c_typopch,w_opch,k_opch,c_constopch,c_typpro,marka_op_ch,n_ps");
            avFields.Add((int)aisConstructCode.sh, baseAv + ",marka,c_typsh,w_sh");
            avFields.Add((int)aisConstructCode.archizol, baseAv + ",wp_material,wp_square,c_typizol");
            avFields.Add((int)aisConstructCode.proezd, baseAv + ",c_whe,c_typog,c_whe_ob,b_ogr,h_ogr,m_ogr");
            avFields.Add((int)aisConstructCode.trotyar, baseAv + ",c_whe,c_tipperil");

            base.Init(CIsso, myObject, ribbon);

            rootGrid.CustomDrawRowValueCell += new ais7CustomCellPaintHandler(rootGrid_CustomDrawRowValueCell);
            rootGrid.CustomRecordCellEdit += new ais7CustomCellEditHandler(rootGrid_CustomRecordCellEdit);
            rootGrid.CustomRecordCellEditForEditing += new ais7CustomCellEditHandler(rootGrid_CustomRecordCellEdit);

            // These three values come from the new-record dialog, so they are locked in both the
            // vertical row and the horizontal column.
            foreach (string fieldCaption in new string[] { "c_gr_constr", "n_constr", "c_whe" })
            {
                ais7GridControl.ais7VGridColumn column = (rootGrid as ais7GridControl.ais7VGridControl).GridColumns[fieldCaption];
                column.VGridRow.Properties.ReadOnly = true;
                column.HGridColumn.OptionsColumn.ReadOnly = true;
            }

            // The captions are lowered before the grid lookup and for the edits keys; a column the
            // grid lacks gets no combo box.
            foreach (string fieldCaption in new string[] { "MARKA", "WP_MATERIAL" })
            {
                ais7GridControl.ais7VGridColumn column = (rootGrid as ais7GridControl.ais7VGridControl).GridColumns[fieldCaption.ToLower()];

                if (column != null)
                {

                    RepositoryItemComboBox edit = new RepositoryItemComboBox();
                    edits.Add(fieldCaption.ToLower(), edit);

                    column.VGridRow.Properties.RowEdit = edit;
                    column.HGridColumn.ColumnEdit = edit;
                }
            }

            refreshCbItems();
            // Reloading after every save lets a value typed into one row show up in the combo
            // lists for the others.
            rootGrid.AfterSave += new EventHandler((s, e) => refreshCbItems());

            rootGrid.BeforeAddNewRecord += (s, e) =>
                {
                    Forms.aisFormNewMatidz nf = new Forms.aisFormNewMatidz(null, this.CIsso, Object.NodeTable);
                    if (nf.ShowDialog(myModuleForm) == DialogResult.OK)
                    {
                        DataTable dt = (rootGrid.DataSource.DataSource as DataSet).Tables[Object.NodeTable.Name];
                        // The next n is the largest existing n plus one, or 1 for an empty table;
                        // with existing n values 1, 2 and 5 the new row gets 6.
                        int n = dt.Rows.Count == 0 ? 0 : dt.Select().Max(i => Convert.ToInt32(i["n"]));

                        DataRow newRow = dt.NewRow();
                        newRow["c_isso"] = this.CIsso;
                        newRow["n"] = n + 1;
                        newRow["c_gr_constr"] = nf.rowItem.c_gr_constr;
                        newRow["n_constr"] = nf.rowItem.n_constr;

                        // A dialog value of zero or less is stored as DBNull rather than as the
                        // number.
                        newRow["c_whe"] = nf.rowItem.c_whe > 0 ? (object)nf.rowItem.c_whe : DBNull.Value;
                        newRow["n_ps"] = nf.rowItem.n_ps > 0 ? (object)nf.rowItem.n_ps : DBNull.Value;

                        var dopInfo = getDopInfo(newRow);

                        // DataColumnCollection.Contains ignores case, so aliases such as
                        // WP_MATERIAL still match the table's column; query columns the table
                        // lacks are dropped.
                        foreach (string fieldName in dopInfo.Keys)
                        {
                            if (newRow.Table.Columns.Contains(fieldName))
                                newRow[fieldName] = dopInfo[fieldName];
                        }

                        dt.Rows.Add(newRow);
                        rootGrid.DoSave();
                    }

                    // Proceed is set whether or not the dialog was confirmed.
                    e.Proceed = true;
                };
        }

        private void refreshCbItems()
        {
            foreach (string fieldCaption in edits.Keys)
            {
                string[] items = aisAppCoordinator.Instance.GetModule<IaisDatabase>().
                    ExecSQLReader(string.Format("select distinct {0} from {1} where {0} is not null order by 1", fieldCaption, Object.NodeTable.Name)).Select().Select(i => i[0].ToString()).ToArray();

                edits[fieldCaption].Items.Clear();
                edits[fieldCaption].Items.AddRange(items);
            }
        }

        /// <summary>
        /// A null row maps to -1, which has no entry, so the base list is used; for group sh the
        /// result is the seven base fields plus marka, c_typsh and w_sh.
        /// </summary>
        protected System.Collections.Generic.IEnumerable<string> getAvFields(DataRow row)
        {
            int grConstr = row == null ? -1 : Convert.ToInt32(row["c_gr_constr"]);

            return avFields.ContainsKey(grConstr) ? avFields[grConstr].Split(',') : baseAv.Split(',');
        }

        void rootGrid_CustomRecordCellEdit(object sender, ais7CustomCellEditArgs e)
        {
            // The match ignores case. The n_constr check below runs afterwards, so it replaces any
            // editor chosen here, and it may set null.
            if (getAvFields(e.Row).All(i => !i.Equals(e.FieldName, StringComparison.OrdinalIgnoreCase)))
                e.Editor = (rootGrid as ais7VGridControl).roRepositoryItem;

            if (e.FieldName == "n_constr")
                e.Editor = getRItem(e.Row);
        }
        
        /// <summary>
        /// Finds the group's node in the defects tree, then that node's main structure in issoTree,
        /// and returns null if that is not found. It lists the structure table's secondary keys for
        /// this c_isso as id, with names such as "&lt;table caption&gt; №&lt;key&gt;". When nps is
        /// positive it keeps only that n_ps. The id column is hidden, so only the captioned name
        /// column shows.
        /// </summary>
        internal static RepositoryItem GetRItem(int cIsso, int cGrConstr, string caption, int nps = -1)
        {
            var gr = defTree.LocateNode(cGrConstr);

            var itn = issoTree.LocateNode(gr.GetConstrMainId);

            if (itn == null) return null;

            aisDataTableDriver dbDriver = aisDataTableDriver.Create(itn.NodeTable.Name);

            DataTable dt = aisAppCoordinator.Instance.GetModule<IaisDatabase>().
                ExecSQLReader(
                string.Format(@"select {0} as id, '{1} №'||{2}::text as name 
                                from {3} where c_isso = {4} {5} order by {6}", dbDriver.SecondaryKeyName, itn.NodeTable.Caption,
                                dbDriver.SecondaryKeyName, itn.NodeTable.Name, cIsso, 
                                (nps > 0 ? string.Format("and n_ps = {0}", nps) : ""),
                                dbDriver.SecondaryKeyName));

            var r = new RepositoryItemLookUpEdit()
            {
                DataSource = dt,
                ValueMember = "id",
                DisplayMember = "name",
                KeyMember = "id"
            };

            r.Columns.Add(new LookUpColumnInfo("id"));
            r.Columns.Add(new LookUpColumnInfo("name", caption));

            r.Columns[0].Visible = false;

            return r;
        }

        /// <summary>
        /// The lookup is built at most once per group per instance, and a null result is cached
        /// too, so a group without a lookup is not queried again.
        /// </summary>
        private RepositoryItem getRItem(DataRow row)
        {
            if (row == null) return null;

            int gr = Convert.ToInt32(row["c_gr_constr"]);

            var r = nConstrItems.ContainsKey(gr) ? nConstrItems[gr] : GetRItem(CIsso, gr, Object.NodeTable.Columns["n_constr"].Caption);

            if (!nConstrItems.ContainsKey(gr))
                nConstrItems.Add(gr, r);

            return r;
        }

        void rootGrid_CustomDrawRowValueCell(object sender, ais7CustomCellPaintArgs e)
        {
            // Setting the fore color to match the back color hides the text of fields the row's
            // group does not use.
            if (getAvFields(e.Row).All(i => !i.Equals(e.FieldName, StringComparison.OrdinalIgnoreCase)))
            {
                e.Appearance.BackColor = Color.LightGray;
                e.Appearance.ForeColor = Color.LightGray;
            }

            // An n_constr cell is also grayed when its group has no lookup editor.
            if (e.FieldName == "n_constr" && getRItem(e.Row) == null)
            {
                e.Appearance.BackColor = Color.LightGray;
                e.Appearance.ForeColor = Color.LightGray;
            }
        }

        /// <summary>
        /// Builds one query for the row's group and returns the columns of its first result row,
        /// keyed by column name. It returns an empty dictionary when the row is null, the group is
        /// null or unknown, or the query finds nothing. Column aliases are chosen to match the
        /// grid's field names.
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, object> getDopInfo(DataRow row)
        {
            var r = new System.Collections.Generic.Dictionary<string, object>();
            string sql = "";

            if (row != null && row["c_gr_constr"] != DBNull.Value)
            {
                switch (Convert.ToInt32(row["c_gr_constr"]))
                {
                    case (int)aisConstructCode.trotyar:

                        // Here N_CONSTR is matched against n_ps and c_whe against w_trot.
                        sql = string.Format(
                            @"select c_tipperil from i_mp_trot
                                        where c_isso={0} and n_ps={1} and w_trot ={2}", CIsso, row["N_CONSTR"], row["c_whe"]);

                        break;
                    case (int)aisConstructCode.archizol:

                        sql = string.Format("select c_typizol, matizol as WP_MATERIAL from i_mp where c_isso = {0} and n_ps={1}", CIsso, row["N_CONSTR"]);

                        break;
                    case (int)aisConstructCode.proezd:

                        // The same suffix picks all five column variants: "l" when c_whe equals
                        // Vt20, otherwise "r".
                        string w = Convert.ToInt32(row["c_whe"]) == (int)aisWheel.Vt20 ? "l" : "r";

                        sql = string.Format(
                            @"select c_typog_{0} as c_typog, c_whe_{1} as c_whe_ob, b_ogr_{2} as b_ogr, 
                                    h_ogr_{3} as h_ogr, m_ogr_{4} as m_ogr 
                                from i_mp_proezd where c_isso={5} and n_ps={6}", w, w, w, w, w, CIsso, row["N_CONSTR"]);

                        break;
                    case (int)aisConstructCode.sh:

                        // For this group N_CONSTR is matched against the n column of I_D_SH.
                        sql = string.Format("select MARKA, c_typsh, w_sh from I_D_SH where c_isso ={0} and n = {1}", CIsso, row["N_CONSTR"]);

                        break;
                    case (int)aisConstructCode.stvol:

                        // This query also needs the row's own n_ps, which the dialog leaves DBNull
                        // when it gives zero or less.
                        sql = string.Format(
                            @"select c_typopch,w_opch,k_opch,c_constopch,c_typpro, marka as marka_op_ch 
                                    from i_op_ch where c_isso={0} and n={1} and n_ps = {2}", CIsso, row["N_CONSTR"], row["n_ps"]);

                        break;
                }
            }

            if (sql != "")
            {
                var info = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql).Select().FirstOrDefault();

                if (info != null)
                    foreach (DataColumn column in info.Table.Columns)
                        r.Add(column.ColumnName, info[column.ColumnName]);
            }

            return r;
        }
    }
}
