/*
 * Shows a read-only tree of repair and maintenance works for one object, with one column for each
 * inspection period. Init loads the plan items and the executor and organisation data, then builds
 * two branches. The first branch lists works with a rating for each period. The second holds
 * executor and organisation rows and two computed rows: a summary coefficient and a grade. A
 * background thread loads pricing cycles, and the computed cells stay blank until it has finished.
 * Moving the focused cell loads that cell's comment and photo into the bottom panel.
 */
using AisClientModuleIssoView.ais7GridControl;
using AisDatabaseCore;
using AisIssoCore;
using AisIssoCore.IssoTree;
using AisModuleCore;
using AisSysUtils;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Nodes;
using Ais7Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList;
using Ais7UI.ClientInterface;
using System.Globalization;
using System.Diagnostics;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraEditors;
using Ais7Price;
using Ais7PortalIntegration;
using Ais7Admin;
using Ais7Admin.WCF;
using ZaldeVex;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_REM_PLAN_EXEC: aisIssoPartObject
    {
        ais7VGridControl remItems;

        // Отображения фотографий

        ZaldeVex.zaldeVex fotoView;

        public override string HelpAddress
        {
            // Returns this tab's help key.
            get { return ".I_REM_PLAN_EXEC"; }
        }


        // Дерево объектов
        TreeList tree = new TreeList();
        EditorRow comments = new EditorRow();

        /// <summary>
        /// Read-only text box in the footer that shows the comment for the focused work and period.
        /// </summary>
        MemoEdit memo = new MemoEdit();
        /// <summary>
        /// Bottom panel holding the comment box and photo viewer; its caption names the selected
        /// record or says none is selected.
        /// </summary>
        GroupControl footer = new GroupControl();
        /// <summary>
        /// rPrice and rItem are set by getCycleInfo on a worker thread. Tree_GetNodeDisplayValue
        /// skips every period cell while either is still null.
        /// </summary>
        aisResourcePrice rPrice = null;
        aisPriceTreeIssoItem rItem = null;
        int cGrConstr = 0;

        /// <summary>
        /// Runs on the thread started in Init. After fetching the price module and this object's
        /// price item, it marshals Invalidate to the UI thread, so the tree repaints and the period
        /// cells are evaluated again with cycle data.
        /// </summary>
        private void getCycleInfo()
        {
            rPrice = aisAppCoordinator.Instance.GetModule<aisResourcePrice>();
            cGrConstr = new aisIssoManagement().GetCGrConstr(CIsso);
            rItem = rPrice.GetItem4Isso(CIsso);
            this.Invoke(new Action(Invalidate));
        }

        /// <summary>
        /// Wraps one data row. PortalUsers is static and shared by all instances;
        /// Tree_CustomNodeCellEdit also uses it as the executor lookup source.
        /// </summary>
        class recordItem
        {
            DataRow sourceRow;
            public recordItem(DataRow source) { sourceRow = source; }

            internal static IEnumerable<ais7PortalUserInfo> PortalUsers;

            internal DateTime period { get { return (DateTime)sourceRow["period"]; } }

            internal double? latitude { get
                {
                    return sourceRow["LATITUDE"] != DBNull.Value ? (double?)sourceRow["LATITUDE"] : null;
                }
                }

            internal double? longitude
            {
                get
                {
                    return sourceRow["LONGITUDE"] != DBNull.Value ? (double?)sourceRow["LONGITUDE"] : null;
                }
            }
            /// <summary>
            /// Formats the performer's user name and the period as day.month.year. If no portal
            /// user matches the performer id, the name part is empty.
            /// </summary>
            public override string ToString()
            {
                ais7PortalUserInfo p = PortalUsers.FirstOrDefault(i => i.UserId == (int)sourceRow["performer"]);
                return string.Format("{0} от {1}", p == null ? "" : p.ToString(), period.ToString("dd.MM.yyyy"));

            }
        }
        /// <summary>
        /// Globe button supplied by aisGeo; AlignButtons adds it to the ribbon group only when it
        /// is not null.
        /// </summary>
        DevExpress.XtraBars.BarButtonItem bGlobe = AisClientModules.aisGeo.GetButton();

        public aisIssoPartObject_I_REM_PLAN_EXEC(aisIssoViewForm form)
            : base(form)
        {
            // Copies the form's object code first, so CIsso is set before Init runs.
            CIsso = form.cIsso;
            remItems = new ais7VGridControl(form.IssoModule, null);
            
            // If any exception occurs while fetching portal users, an empty list is used, so
            // ToString and the executor lookup still work without names.
            try
            {
                var pc = aisAppCoordinator.Instance.GetModule<IaisPortalIntegration>();
                recordItem.PortalUsers = pc.PortalUsers(aisAppCoordinator.Instance.GetModule<Iais7Admin>().GetKeyID());
            }
            catch 
            {
                recordItem.PortalUsers = new List<ais7PortalUserInfo>();
            }
            
        }

        /// <summary>
        /// The tab is view-only; the tree is also made non-editable in Init.
        /// </summary>
        public override bool AllowEdit
        {
            get { return false; }
        }

        /// <summary>
        /// Node tags for the second-branch rows. Tree_GetNodeDisplayValue and
        /// Tree_CustomNodeCellEdit find those rows by comparing these boxed ints with Equals.
        /// </summary>
        int TAG_COEFFICIENT = 2;
        int TAG_EXECUTOR = 1;
        int TAG_MARK = 3;
        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            this.CIsso = CIsso;
            // Cycle data loads in parallel with building the tree. Until it arrives, the computed
            // rows show nothing.
            new System.Threading.Thread(getCycleInfo).Start();
            Object = myObject;
            this.Controls.Clear();
            this.ribbon = ribbon;
            myGroups = new List<RibbonPageGroup>();
            myGroups.Add(new RibbonPageGroup(myObject.NodeTable.Caption){ShowCaptionButton = false});
            this.Dock = DockStyle.Fill;
            rootTable = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLReader("SELECT PERIOD, I_REM_PLAN_ITEMS.C_REM, N_REM, RATING, VOL, SN_UNIT_DIME, COMMENTS, P10, ENABLED FROM I_REM_PLAN_ITEMS "+
                                                                              "left outer join S_REM on (S_REM.C_REM = I_REM_PLAN_ITEMS.C_REM) left outer join S_UNIT_DIMENSION on (S_UNIT_DIMENSION.C_UNIT_DIMEN = S_REM.IND_UNIT)" +
                                                                              "left outer join I_REM_PLAN on (I_REM_PLAN.C_ISSO = I_REM_PLAN_ITEMS.C_ISSO and I_REM_PLAN.C_REM = I_REM_PLAN_ITEMS.C_REM)"+
                                                                              $"where I_REM_PLAN_ITEMS.C_ISSO = {CIsso}");
            rootTable.TableName = "I_REM_PLAN_ITEMS";
            var view = new DataView(rootTable); // AsDataView в Mono не поддерживается
            view.Sort = "C_REM";
            // Distinct works: the raw rows repeat a work once per period, and the true argument of
            // ToTable removes those duplicates.
            DataTable remDt = view.ToTable(true, new string[] { "C_REM", "N_REM", "VOL", "SN_UNIT_DIME" });
            view =  new DataView(rootTable);
            view.Sort = "PERIOD desc";
            // Distinct periods, newest first; each one becomes a tree column, so the newest period
            // is the leftmost.
            DataTable dcyckle = view.ToTable(true, new string[] { "PERIOD" });
            DataTable dOrgs = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().
                ExecSQLReader("select period, performer, coalesce(S_SORG.NAME, '[нет данных]') as name from I_REM_PLAN_EXEC " +
                              "left outer join I_SORG on(I_Sorg.C_ISSO = I_REM_PLAN_EXEC.C_ISSO and I_SORG.C_TYP_ORG = 2 and" +
                        "\tI_REM_PLAN_EXEC.PERIOD > I_SORG.GOD and (I_REM_PLAN_EXEC.PERIOD < I_SORG.GOD_END or I_SORG.GOD_END is null))" +
                              $"left outer join s_sorg on(s_sorg.KOR = I_SORG.C_ORG) where I_REM_PLAN_EXEC.C_ISSO = {CIsso} order by period desc");
            tree.Dock = DockStyle.Fill;
            tree.OptionsBehavior.Editable = false;
            tree.OptionsView.ShowIndicator = false;
            tree.OptionsView.AutoWidth = false;
            ais7ClientInterfaceControls.UpdateTreeListView(tree);
            Controls.Add(tree);
            // Column 0 holds the work code C_REM, which lookups read through GetValue(0); it is
            // not set visible and has no width.
            TreeListColumn col = tree.Columns.Add();
            col.Caption = "Код ремонтной работы";
            col.OptionsColumn.AllowSort = false;
            col = tree.Columns.Add();
            col.Visible = true;
            col.Caption = "Ремонтная работа";
            col.Width = 750;
            col.OptionsColumn.AllowSort = false;
            col = tree.Columns.Add();
            col.Visible = true;
            col.Caption = "Объем";
            col.OptionsColumn.AllowSort = false;
            for (int i=0; i<dcyckle.Rows.Count; i++)
            {
                col = tree.Columns.Add();
                col.Visible = true;
                col.Caption = "Оценка";
                // The column Tag carries the period DateTime. Every handler uses a DateTime Tag to
                // tell period columns from the three fixed columns.
                col.Tag = dcyckle.Rows[i]["PERIOD"];
                col.OptionsColumn.AllowSort = false;
            }
            // The first root node gets Id 0, and the handlers use ParentNode.Id == 0 to recognise
            // work rows. Its period cells hold the period dates, so they act as column headings.
            var named = tree.AppendNode(new object[] { null, "Регламентная работа", null}.Concat(dcyckle.Select().ToList().ConvertAll(item => ((DateTime)item["PERIOD"]).ToShortDateString())).ToArray(), null);
            foreach (DataRow row in remDt.Rows)
            {
                // Volume is shown with its unit, for example 12 and "м" give "12 м"; it stays
                // empty when VOL is null.
                tree.AppendNode(new object[] { row["C_REM"], row["N_REM"], row["VOL"] == DBNull.Value ? null : $"{row["VOL"]} {row["SN_UNIT_DIME"]}" }, named);
            }

            named = tree.AppendNode(new string[] { null, "Оценка выполнения работ по содержанию"}, null);

            // For each period, takes the performer id from the first matching dOrgs row, or null
            // if none matches. The lookup editor later shows it as a user name.
            tree.AppendNode(new object[] { null, "Исполнитель", null }.Concat(dcyckle.Select().ToList().ConvertAll(item => dOrgs.Select().FirstOrDefault(o => o["period"].Equals(item["PERIOD"]))?["performer"])).ToArray(), named).Tag = TAG_EXECUTOR;
            // One period can match several organisation records, so their names are de-duplicated
            // and joined with commas.
            tree.AppendNode(new object[] { null, "Эксплуатирующая организация", null }.Concat(dcyckle.Select().ToList().ConvertAll(item => (object)string.Join(", ", dOrgs.Select().Where(o => o["period"].Equals(item["PERIOD"])).Select(o => o["name"].ToString()).Distinct()))).ToArray(), named);
            // The coefficient and grade rows start empty. Their values are computed only at
            // display time in Tree_GetNodeDisplayValue.
            tree.AppendNode(new string[] {null, "Итоговый коэффициент снятия", null }, named).Tag = TAG_COEFFICIENT;
            tree.AppendNode(new string[] {null, "Градация для текущей оценки", null }, named).Tag = TAG_MARK;
            tree.GetNodeDisplayValue += Tree_GetNodeDisplayValue;
            tree.ExpandAll();
            footer.Dock = DockStyle.Bottom;
            footer.Height = 300;
            SplitterControl sp1  = new SplitterControl();
            sp1.Dock = DockStyle.Bottom;
            Controls.Add(sp1);
            Controls.Add(footer);
            memo.Properties.ReadOnly = true;
            memo.Dock = DockStyle.Left;
            memo.Width = 400;
            SplitterControl sp = new SplitterControl();
            sp.Dock = DockStyle.Left;
            footer.Controls.Add(sp);
            footer.Controls.Add(memo);
            fotoView = new zaldeVex();
            fotoView.Dock = DockStyle.Fill;
            fotoView.UserEnabled = true;
            footer.Controls.Add(fotoView);
            tree.FocusedColumnChanged += Tree_FocusedColumnChanged;
            tree.FocusedNodeChanged += Tree_FocusedNodeChanged;
            tree.CustomNodeCellEdit += Tree_CustomNodeCellEdit;
            tree.CustomDrawNodeCell += Tree_CustomDrawNodeCell;
        }

        private void Tree_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Only work-row cells in period columns get a percent sign, and only when their text
            // parses as an integer. For example, 80 becomes "80%", while "[нет оценки]" is left as
            // it is.
            if (e.Column.Tag is DateTime && e.Node.ParentNode != null && e.Node.ParentNode.Id == 0)
            {
                int a;
                if (!string.IsNullOrEmpty(e.CellText) && int.TryParse(e.CellText, out a)) e.CellText = e.CellText + "%";
            }
        }

        private void Tree_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            // Root nodes are skipped. Only the executor row's period cells get a lookup editor,
            // which maps a performer id (ValueMember Id) to a user name.
            if(e.Node.ParentNode == null) return;
            if(e.Column.Tag != null && e.Column.Tag is DateTime)
            {
                if (e.Node.Tag != null && e.Node.Tag.Equals(TAG_EXECUTOR))
                {
                    var rep = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit {DataSource = recordItem.PortalUsers, DisplayMember="Name", ValueMember = "Id" };
                    e.RepositoryItem = rep;
                }
            }
        }

        private void Tree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            
            // Both focus events go to CellChanged, so the footer follows either a row change or a
            // column change.
            CellChanged(e.Node, tree.FocusedColumn);
        }

        private void Tree_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            CellChanged(tree.FocusedNode, e.Column);
        }
        /// <summary>
        /// Отобразить комментарии к выбранному значению
        /// </summary>
        /// <param name="node"><see cref="TreeListNode"/></param>
        /// <param name="column"><see cref="TreeListColumn"/></param>
        void CellChanged(TreeListNode node, TreeListColumn column)
        {
            // Only a work row under a period column has a record; any other cell clears the
            // footer.
            if(node.ParentNode != null && node.ParentNode.Id == 0 && column.Tag != null)
            {
                // The comment comes from the table already in memory. The photo is queried from
                // the database each time, so the photo bytes are never held in rootTable.
                memo.EditValue = rootTable.Select($"C_REM = {node.GetValue(0)} and PERIOD = '{column.Tag }'").FirstOrDefault()?["COMMENTS"];
                var result = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLScalar($"select PHOTO from I_REM_PLAN_ITEMS where C_ISSO = {CIsso} and C_REM = {node.GetValue(0)} and PERIOD = {((DateTime)(column.Tag)).DateToDbString()}");
                // A null or DBNull photo clears the viewer rather than keeping the previous image.
                if (result != null && result != DBNull.Value)
                    fotoView.ImageData = result as byte[];
                else fotoView.ImageData = null;
                footer.Text = $"Комментарий к записи от {((DateTime)(column.Tag)).ToShortDateString()}, рем. работа: {node.GetValue(1)}";
            } else
            {
                memo.EditValue = null;
                fotoView.ImageData = null;
                footer.Text = "Запись не выбрана";
            }
        }

        /// <summary>
        /// Обработка вызова по событию <see cref="TreeList.GetNodeDisplayValue"/>
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события </param>
        void Tree_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {

            // Work rows show the stored rating for the period, or "[нет оценки]" when there is no
            // row. Every period cell waits until rPrice and rItem are loaded.
            if(e.Node.ParentNode == null) return;
            if(e.Column.Tag != null && e.Column.Tag is DateTime && rPrice !=null && rItem != null)
            {
                DateTime period = (DateTime)e.Column.Tag;
                if (e.Node.ParentNode.Id == 0)
                {
                    var sq = $"PERIOD = {aisDbDataTypeEnumerator.ValueToSQLString(aisDbDataType.Date, period, aisDbValueString.DataTable)} and C_REM = {e.Node.GetValue(0).ToString()}";
                    DataRow r = rootTable.Select(sq).FirstOrDefault();
                    e.Value = r != null ? r["RATING"] : "[нет оценки]";
                }
                else
                {
                    // Of the second-branch rows, only the tagged ones are computed here. The
                    // tagged executor row passes this check too, but its cell is left unset
                    // because neither branch below matches its tag.
                    if (e.Node.Tag == null) return;
                    double sumResult = 0;
                    double sum = 0;
                    // Each enabled work for the period gets the weight P10 * y / c, where y is the
                    // cycle value for the period's month (January at index 0) and c is the sum of
                    // the cycle. The sum accumulates each weight times rating/100. Works whose
                    // month value is 0 are left out.
                    foreach (DataRow row in rootTable.Select($"ENABLED = 1 and PERIOD = {aisDbDataTypeEnumerator.ValueToSQLString(aisDbDataType.Date, period, aisDbValueString.DataTable)}"))
                    {
                        int C_WORK= (int)row["C_REM"];
                        int c = 0;
                        int y = 0;
                        var icycle = rItem.GetCycle(C_WORK);
                            c = icycle.Sum();
                            y = icycle[period.Month - 1];
                            if (y != 0)
                            {
                                double p = Convert.ToDouble(row["P10"] == DBNull.Value ? 0: row["P10"]);

                                sumResult += p * y * (int)row["RATING"] / (c * 100);
                                sum += p * y / c;
                            }
                        
                    }
                    // Example: one work with P10 = 100, c = 12, y = 1 and rating 80. Then sum =
                    // 8.33 and sumResult = 6.67, so result = 1 − 0.8 = 0.20, shown as "0.20" and
                    // graded "хорошо".
                    var result =1 - sumResult / sum;
                    if (e.Node.Tag.Equals(TAG_COEFFICIENT))
                    {
                        // When sum is 0, no work counts for the period and the cell stays empty;
                        // the division above would give no usable number.
                        if(sum != 0) e.Value = result.ToString("F2");
                    }
                    else if (e.Node.Tag.Equals(TAG_MARK))
                    {
                        // When all ratings are 100, result is 0, which the near-zero threshold
                        // grades "отлично". Up to 0.2 is "хорошо", up to 0.4 is
                        // "удовлетворительно", and anything above that is "неудовлетворительно".
                        if (sum != 0)
                            if (result < 1e-15) e.Value = "отлично";
                            else if (result <= 0.2) e.Value = "хорошо";
                            else if (result <= 0.4) e.Value = "удовлетворительно";
                            else e.Value = "неудовлетворительно";
                    }
                }
            }

        }

        //Подробная информация объекта (Глобус-Статика)
        private void bGlobeStatic_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string url = @"http://maps.googleapis.com/maps/api/staticmap?zoom=12&size=1400x800&maptype=roadmap&markers=color:blue%7Clabel:A%7C{0},{1}&sensor=true";
            bool test = true;
            foreach (string s in AisClientModules.aisGeo.GeoFields)
                test &= myDataSet.Tables[0].Columns[s] != null && myDataSet.Tables[0].Rows[0][s] != DBNull.Value;
            if (test)
            {
                // Coordinates are formatted with the en-US culture, so the decimal separator is a
                // dot whatever the user's locale.
                url = string.Format(url, Convert.ToDouble(myDataSet.Tables[0].Rows[0]["LATITUDE"]).ToString(new CultureInfo("En-us")), Convert.ToDouble(myDataSet.Tables[0].Rows[0]["LONGITUDE"]).ToString(new CultureInfo("En-us")));
                Process.Start(url);
            }
        }

        #region aisPVRecord_copyPasteFunctions

        /// <summary>
        /// Clipboard copy and paste are turned off for this tab, in keeping with its read-only
        /// state.
        /// </summary>
        public override bool IsCanCopyClipboard()
        {
            return false;
        }

        public override bool IsCanPasteClipboard(Ais7ClientModuleClipboard.ais7ClientModuleClipboard clpb)
        {
            return false;
        }

        public override bool IsCanPasteNewClipboard(Ais7ClientModuleClipboard.ais7ClientModuleClipboard clpb)
        {
            return false;
        }

        #endregion

        public override void AlignButtons()
        {
            // The globe button may be null, for example when aisGeo provides none, and is then
            // left out of the ribbon group.
            if (bGlobe != null) myGroup.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] { bGlobe });
        }
    }
}
