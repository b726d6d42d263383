/*
 * Manages the span records grid and one ribbon button for the extended cross-section data kept in
 * PS_DATA. Every focus change, save, cancel or designer run calls rootGrid_FocusedRecordChanged,
 * which re-enables bNew, bEdit and bDelete from the focused span's scheme type, its PS_DATA and
 * AllowEdit. Init also blocks deleting a span while checkpoint rows refer to it, and adds " (рс)"
 * to the displayed number of spans that have extended data. With edit rights bNew is a drop-down
 * holding bNew2, bEdit and bDelete. Without them it only opens the designer read-only. For
 * construction group 100 only the columns named in pemFields stay visible.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using AisModuleCore;
using AisDatabaseCore;
using AisModuleCoreUI;
using DevExpress.XtraBars;
using Ais7Sequrity;
using DevExpress.XtraVerticalGrid;
using System.Drawing;
using AisIssoCore;
using AisClientModuleIssoView.SubModules;
using TorvoTra.PsModels;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_PS : aisIssoPartObject
    {
        #region Members

        /// <summary>
        /// Built in Init from the node table name and the vertical grid.
        /// </summary>
        protected ColumnsHider.aisColumnsHider clHider;

        /// <summary>
        /// The main button. In edit mode it opens the designer and carries the drop-down menu; in
        /// read-only mode it opens the existing data for viewing.
        /// </summary>
        BarButtonItem bNew = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Расширенные сведения", "Работа с расширенными сведениями поперечной компоновки пролетного строения",
          null, global::AisClientModuleIssoView.Properties.Resources.package_graphics);
        /// <summary>
        /// Shares bNew's click handler, but bNew_ItemClick checks e.Item, so this button always
        /// starts the designer in New mode even when PS_DATA is already filled.
        /// </summary>
        BarButtonItem bNew2 = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Создать заново", "Удаление существующих и создание расширенных сведений поперечной компоновки пролетного строения",
          global::AisClientModuleIssoView.Properties.Resources._new, null,null);
        BarButtonItem bEdit = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Редактировать", "Редактирование расширенных сведений поперечной компоновки пролетного строения",
          null, null);
        BarButtonItem bDelete = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Удалить", "Удаление расширенных сведений поперечной компоновки пролетного строения",
          global::AisClientModuleIssoView.Properties.Resources.clear, null);

        /// <summary>
        /// Список полей, которые важны для защищенных физ. лиц
        /// </summary>
        private System.Collections.Generic.List<string> pemFields = new System.Collections.Generic.List<string>(
                new string[]{
                    "c_isso",
                    "n_ps",
                    "n_pl",
                    "c_sistps",
                    "c_typps",
                    "c_mpsbm",
                    "c_typprch",
                    "c_typezd",
                    "c_typpro",
                    "c_rnnm",
                    "god_p",
                    "god_y",
                    "lsxema_ps",
                    "l_ps",
                    "b_ps",
                    "c_pokps",
                    "c_soedmm",
                    "k_gbal",
                    "h_gb1",
					"prim"});

        #endregion

        #region Properties

        public override string HelpAddress
        {
            get { return ".I_PS"; }
        }

        #endregion

        #region Methods

        public aisIssoPartObject_I_PS(aisIssoViewForm form)
            : base(form)
        {
        }

        /// <summary>
        /// The sender and arguments are ignored; state comes from rootGrid.FocusedRecord, which is
        /// why other handlers call this with nulls. For a supported, non-general scheme with empty
        /// PS_DATA, only bNew is usable, and only with edit rights. With filled PS_DATA, bNew is
        /// always enabled so read-only users can view it, and bEdit and bDelete follow AllowEdit.
        /// Otherwise bNew is disabled.
        /// </summary>
        void rootGrid_FocusedRecordChanged(object sender, ais7GridControl.ais7RowArgs e)
        {
            if (rootGrid.FocusedRecord == null) return;

            // The casts need c_isso stored as int and n_ps as short, otherwise they throw
            // InvalidCastException.
            var PS_Scheme = TorvoTra.PsModels.ais7BeamSxema.GetSchemeType((int)rootGrid.FocusedRecord["c_isso"], (short)rootGrid.FocusedRecord["n_ps"]);
            if ((PS_Scheme != null) && (PS_Scheme != typeof(TorvoTra.PsModels.ais7GeneralBeamSxema)))
            {
                if (rootGrid.FocusedRecord["PS_DATA"] == DBNull.Value)
                {
                    bNew.ButtonStyle = BarButtonStyle.Default;
                    bNew.Enabled = AllowEdit;
                    bEdit.Enabled = false;
                    bDelete.Enabled = false;
                }
                else
                {
                    // The drop-down arrow appears only when the user can edit. A read-only user
                    // gets a plain button.
                    bNew.ButtonStyle = AllowEdit ? BarButtonStyle.DropDown : BarButtonStyle.Default;
                    bEdit.Enabled = AllowEdit;
                    bDelete.Enabled = AllowEdit;
                    bNew.Enabled = true;
                }
            }
            else
            {
                bNew.ButtonStyle = BarButtonStyle.Default;
                bNew.Enabled = false;
            }

            // Redraws the ribbon so the changed enabled states and style show.
            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }

        public override void AlignButtons()
        {
            base.AlignButtons();

            // bNew is appended after the buttons the base class adds.
            myGroup.ItemLinks.AddRange(new BarItem[] { 
                bNew 
            });
        }

        public override void Init(int CIsso, global::AisIssoCore.IssoTree.aisIssoTreeTable myObject, DevExpress.XtraBars.Ribbon.RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);

            // A save or cancel can change PS_DATA, so the button state is re-evaluated after each.
            rootGrid.AfterCancel += (sender, e) => rootGrid_FocusedRecordChanged(null, null);
            rootGrid.AfterSave += (sender, e) => rootGrid_FocusedRecordChanged(null, null);

            clHider = new ColumnsHider.aisColumnsHider(Object.NodeTable.Name, rootGrid as ais7GridControl.ais7VGridControl);
            int CGrConstr = new aisIssoManagement().GetCGrConstr(CIsso);
            // For group code 100, every grid column whose name is not in pemFields is hidden.
            if (CGrConstr == 100)
            {
                foreach (ais7GridControl.ais7VGridColumn griddata in (rootGrid as ais7GridControl.ais7VGridControl).GridColumns)
                    if (pemFields.IndexOf(griddata.Name) == -1) griddata.Visible = false;
            }
            // Counts i_checkpoint rows for this object and span. For example, span 2 with 3
            // checkpoint rows shows a warning and sets e.Cancel, so the row stays. The caption
            // comes from the security table info, with a fixed text when none is returned.
            rootGrid.DeleteRecord += (object sender, ais7GridControl.ais7RowArgs e) =>
                {
                    short n_ps = (short)e.Row["N_PS"];
                    var table = aisAppCoordinator.Instance.GetModule<Ais7Sequrity.IaisSequrity>().DbTableInfo("I_CHECKPOINT");
                    int count = Convert.ToInt32(aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                        .ExecSQLScalar($"select count(*) from i_checkpoint where c_isso = {this.CIsso} and n_ps = {n_ps}"));
                    if (count > 0)
                    {
                        MessageBox.Show($"Для удаления пролетного строения №{ n_ps }" +
                            $" необходимо удалить связанные с ним данные из раздела \"{(table != null ? table.Caption : "Данные к расчету условий пропуска")}\"",
                            "Удаление записи", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        e.Cancel = true;
                    }
                };

            rootGrid.FocusedRecordChanged += new ais7GridControl.ais7RowHandler(rootGrid_FocusedRecordChanged);

            // Only the n_ps cell's text changes: span 2 with PS_DATA filled displays "2 (рс)". Any
            // exception, such as a row without a ps_data column, leaves the default text.
            rootGrid.CustomDrawRowValueCell += (object sender, ais7GridControl.ais7CustomCellPaintArgs e) =>
            {
                try
                {
                    if (e.FieldName == "n_ps" && e.Row != null)
                    {
                        string str = e.Row["N_PS"].ToString();
                        if (e.Row["ps_data"] != DBNull.Value) str += " (рс)";
                        e.DisplayText = str;
                    }
                }
                catch
                {
                }
            };

            if (AllowEdit)
            {

                // bNew and bNew2 use one handler, which tells them apart by e.Item.
                bNew2.ItemClick += new ItemClickEventHandler(bNew_ItemClick);
                bNew.ItemClick += new ItemClickEventHandler(bNew_ItemClick);
                bEdit.ItemClick += new ItemClickEventHandler(bEdit_ItemClick);
                bDelete.ItemClick += new ItemClickEventHandler(bDelete_ItemClick);

                // Bold type marks Edit as the main entry of the drop-down.
                bEdit.Appearance.Font = new Font(bEdit.Font, FontStyle.Bold);

                bNew.ButtonStyle = BarButtonStyle.DropDown;
                DevExpress.XtraBars.PopupMenu popupMenu1 = new DevExpress.XtraBars.PopupMenu();
                bNew.DropDownControl = popupMenu1;
                popupMenu1.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] {
                  bNew2, bEdit, bDelete});
                myModuleForm.IssoModule.AddBarItem(new BarItem[] { bNew2, bEdit, bDelete });

                aisUICoordinator.Instance.ApplicationRibbon.Refresh();

                // These start enabled here. Each focus change then resets bEdit and bDelete from
                // PS_DATA.
                bNew2.Enabled = AllowEdit;
                bEdit.Enabled = AllowEdit;
                bDelete.Enabled = AllowEdit;
            }
            else
            {
                // Without edit rights there is no menu: bNew opens the designer in Edit mode with
                // read-only set.
                bNew.ButtonStyle = BarButtonStyle.Default;
                bNew.ItemClick += new ItemClickEventHandler(bEdit_ItemClick);

                aisUICoordinator.Instance.ApplicationRibbon.Refresh();
            }

        }

        /// <summary>
        /// Asks for confirmation only when PS_DATA is filled. The answer Yes clears the field in
        /// the focused record and refreshes the button state. This handler itself writes nothing to
        /// the database.
        /// </summary>
        void bDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            if ((rootGrid.FocusedRecord["PS_Data"] != DBNull.Value)
                && (MessageBox.Show("Удалить расширенные сведения о поперечной компоновке пролетного строения?",
                ((aisDbObject)Object.NodeTable).Caption + " - удаление расширенных сведений",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes))
            {
                rootGrid.FocusedRecord["PS_Data"] = DBNull.Value;
                rootGrid_FocusedRecordChanged(null, null);
            }
        }

        void bEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (rootGrid.FocusedRecord["PS_Data"] != DBNull.Value)
            {
                // The last argument is !AllowEdit, so users without edit rights get the designer
                // in read-only form.
                new ais7ClientModuleGbPsCalculate().RunDesigner(rootGrid.FocusedRecord, ais7ClientModuleGbPsCalculate.DesignerMode.Edit,
                    !AllowEdit);
            }
        }

        /// <summary>
        /// bNew with existing data opens it for editing. bNew2, or any click when PS_DATA is empty,
        /// starts New mode and then refreshes the buttons, because the designer may have filled
        /// PS_DATA.
        /// </summary>
        void bNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            if ((rootGrid.FocusedRecord["PS_Data"] != DBNull.Value) && (e.Item != bNew2))
            {
                new ais7ClientModuleGbPsCalculate().RunDesigner(rootGrid.FocusedRecord, ais7ClientModuleGbPsCalculate.DesignerMode.Edit,
                    !AllowEdit);
            }
            else
            {
                new ais7ClientModuleGbPsCalculate().RunDesigner(rootGrid.FocusedRecord, ais7ClientModuleGbPsCalculate.DesignerMode.New,
                    !AllowEdit);
                rootGrid_FocusedRecordChanged(null, null);
            }
        }
        #endregion
    }
}
