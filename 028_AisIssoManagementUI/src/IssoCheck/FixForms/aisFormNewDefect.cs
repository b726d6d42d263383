/*
 * Turns a warning item about a defect into one or more new defect records. The constructor fills a
 * vertical grid from the warning item and database lookups, loads repair works into a lookup
 * editor, and wires editor events so each edit re-runs UpdateButtons. UpdateButtons enables Create
 * only when a date, localization, placement and, where needed, a positive repair volume are set.
 * UpdateVolumeRow keeps the volume row's enabled state, caption and value in step with the chosen
 * repair work. On Create, after the user confirms the date, NewDefect is called once for the whole
 * structure or once per remaining span, and the dialog closes with OK.
 */
using Ais7IssoManagement.IssoCheck;
using Ais7ReportCore;
using Ais7Sequrity;
using Ais7UI.ClientInterface;
using AisClientModuleReportCore;
using AisDatabaseCore;
using AisDatabaseCore.Drivers;
using AisDatabaseUI;
using AisDatabaseUI.Drivers.CatalogForms;
using AisIssoEnum;
using AisModuleCore;
using AisModuleCoreUI;
using AisSysUtils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraSpellChecker;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;


namespace AisIssoManagementUI.IssoCheck.FixForms
{
    public partial class aisFormNewDefect : ais7ClientModuleForm
    {
        /// <summary>
        /// One repair work from the catalog, listed in the repair lookup; Equals compares only the
        /// cRem code.
        /// </summary>
        internal class DefRemontRab
        {
            public int cRem { get; protected set; }
            public string nRem { get; protected set; }
            public string nUnit { get; protected set; }

            /// <summary>
            /// Because of the left outer join in GetList, a work with no unit gets an empty nUnit;
            /// a DBNull in c_rem would make Convert.ToInt32 throw.
            /// </summary>
            public DefRemontRab(DataRow sDefRow)
            {
                cRem = Convert.ToInt32(sDefRow["c_rem"]);
                nRem = sDefRow["n_rem"].ToString();
                nUnit = sDefRow["sn_unit_dime"].ToString();
            }

            public override bool Equals(object obj)
            {
                return (obj != null && obj is DefRemontRab && ((DefRemontRab)obj).cRem == cRem);
            }

            /// <summary>
            /// Returns only the name, so the item shows as its name wherever it is rendered as
            /// text.
            /// </summary>
            public override string ToString()
            {
                return nRem;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Loads every s_rem row with c_typrem 25, with its unit abbreviation, one DefRemontRab
            /// per row.
            /// </summary>
            public static List<DefRemontRab> GetList()
            {
                List<DefRemontRab> resDefRemont = new List<DefRemontRab>();

                IaisDatabase aisDB = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                DataTable s_rem_tab = aisDB.ExecSQLReader("select c_rem, n_rem, sn_unit_dime " +
                                                          "  from s_rem " +
                                                          "  left outer join s_unit_dimension on (s_unit_dimension.c_unit_dimen=ind_unit) " +
                                                          " where c_typrem=25");
                foreach (DataRow s_rem_row in s_rem_tab.Rows) resDefRemont.Add(new DefRemontRab(s_rem_row));
                return resDefRemont;
            }
        }

        /// <summary>
        /// The warning being turned into defects; later steps read its codes, span lists and
        /// default values.
        /// </summary>
        private ais7WarningCheckerI_DEFECT.ais7WarningItemMpProezd_Gab ErrorItem;
        /// <summary>
        /// Spans that still need a defect: PsList minus FixedConstr, sorted ascending.
        /// </summary>
        private List<short> ConstrList;
        public ais7SpellChecker spellChecker = new ais7SpellChecker();

        public aisFormNewDefect(ais7WarningCheckerI_DEFECT.ais7WarningItemMpProezd_Gab eItem)
        {
            InitializeComponent();
            // Set first so that closing the form any way other than Create reports Cancel.
            DialogResult = DialogResult.Cancel;
            ErrorItem = eItem;

            // The similar-defects report button shows only if the structure already has an open
            // defect (datef null) with the same defect code.
            simpleButton1.Visible = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<int>(string.Format("select count(*) from i_defect where c_isso = {0} and c_defect={1} and datef is null", ErrorItem.CIsso, ErrorItem.CDefect)) > 0;

            // Example: PsList {1,2,3,4} and FixedConstr {2} give ConstrList {1,3,4}; Remove drops
            // only the first occurrence of a number.
            ConstrList = new List<short>(eItem.PsList);
            foreach (short s in eItem.FixedConstr)
                if (ConstrList.Contains(s)) ConstrList.Remove(s);
            List<short> allConstr = new List<short>();
            foreach (DataRow row in aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select n_ps from i_ps where c_isso = " + eItem.CIsso).Rows)
                allConstr.Add((short)row["n_ps"]);
            // Both lists are sorted so that SequenceEqual compares them by content rather than by
            // order.
            ConstrList.Sort();
            allConstr.Sort();

            repositoryItemComboBox.Items.Add(new aisListItem<int>(-1, "В целом на сооружение"));
            repositoryItemComboBox.Items.Add(new aisListItem<int>(0, "Пролетное строение №" + ConstrList.ToStringSequence()));
            // If the remaining spans equal every span of the structure, "whole structure" is
            // preselected; otherwise the span list. Example: spans {1,2,3} with none fixed picks
            // item 0; with 2 fixed it picks item 1 for spans 1 and 3.
            rowConstr.Properties.Value = (ConstrList.ToArray().SequenceEqual(allConstr.ToArray())) ? repositoryItemComboBox.Items[0] : repositoryItemComboBox.Items[1];

            // With NullDate set to MinValue, a cleared date reads as MinValue, which UpdateButtons
            // treats as no date.
            repositoryItemDateEdit.NullDate = DateTime.MinValue;
            repositoryItemDateEdit.EditValueChanged += (sender, e) => UpdateButtons();
            repositoryItemComboBox.EditValueChanged += (sender, e) => UpdateButtons();

            //Не может быть длиной более чем разрешено для ввода этих полей
            repositoryItemMemoEdit.MaxLength = Math.Min((int)aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo("I_DEF_MOD")["L_DEF"].Size, (int)aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo("I_DEF_MOD")["W_DEF"].Size);

            rowCDefect.Properties.Value = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_DEFECT", eItem.CDefect);
            rowCDefParam.Properties.Value = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_DEFPARAM", eItem.CDefParam);
            rowCat.Properties.Value = eItem.Category;
            // A PValue of -1 means no parameter value, so the row is left empty and hidden.
            rowValue.Properties.Value = (eItem.PValue != -1) ? (object)eItem.PValue : null;
            rowValue.Visible = !(eItem.PValue == -1);
            rowLDef.Properties.Value = eItem.LDef;

            ais7ClientInterfaceControls.UpdateGridControlView(vGridControlDefInfo, false);

            // Built in code with cRem as the value member, so a pick from the drop-down stores the
            // int code in rowRem.
            rowRem.Properties.RowEdit = new RepositoryItemLookUpEdit();
            rowRem.Height = vGridControlDefInfo.OptionsView.MinRowAutoHeight;
            (rowRem.Properties.RowEdit as RepositoryItemLookUpEdit).NullText = "[нет данных]";
            (rowRem.Properties.RowEdit as RepositoryItemLookUpEdit).DataSource = DefRemontRab.GetList();
            (rowRem.Properties.RowEdit as RepositoryItemLookUpEdit).ValueMember = "cRem";
            (rowRem.Properties.RowEdit as RepositoryItemLookUpEdit).DisplayMember = "nRem";
            (rowRem.Properties.RowEdit as RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo("nRem", "Прямая ремонтная работа"));
            (rowRem.Properties.RowEdit as RepositoryItemLookUpEdit).Buttons.Add(new EditorButton());
            (rowRem.Properties.RowEdit as RepositoryItemLookUpEdit).ButtonClick += (sender, e) =>
            {
                // Index 0 is the lookup's own drop-down button; index 1 is the extra button added
                // above, which opens the S_REM catalog for one strict selection.
                if (e.Button.Index == 1)
                {
                    aisDataTableDriver tDriver = aisDataTableDriver.Create("S_REM");
                    aisListItem<int>[] resItems = aisAppCoordinator.Instance.GetModule<aisDatabaseUI>()
                        .ShowForm(
                        Module
                        , ais7CatalogFormMode.SelectStrictlyOne, new object[] { ErrorItem.CIsso, -1, ErrorItem.CDefect, ErrorItem.CGrConstr }, tDriver.GetType());
                    if (resItems != null)
                    {
                        vGridControlDefInfo.BeginDataUpdate();
                        // Only the first selected Id is used; the Begin/EndDataUpdate pair wraps
                        // the value change.
                        rowRem.Properties.Value = resItems.First().Id;
                        vGridControlDefInfo.EndDataUpdate();
                    }
                    // Runs even when the catalog was cancelled, so the volume row is re-synced
                    // either way.
                    UpdateVolumeRow((rowRem.Properties.RowEdit as RepositoryItemLookUpEdit));
                }
            };

            rowRem.Properties.RowEdit.EditValueChanged += (sender, e) =>
            {
                UpdateVolumeRow(sender as LookUpEdit);
                UpdateButtons();
            };

            // Stays disabled until a repair work that is not special is chosen.
            rowRemVol.Enabled = false;

            repositoryItemSpinEdit.ValidateOnEnterKey = true;
            repositoryItemSpinEdit.Validating += (sender, e) =>
            {
                // An empty spin editor passes; any entered value of zero or less is rejected and
                // keeps focus in the editor.
                e.Cancel = (((SpinEdit)sender).Text != null && ((SpinEdit)sender).Text!="" && (((SpinEdit)sender).Value <= 0));
            };
            vGridControlDefInfo.ValidatingEditor += (sender, e) =>
            {
                // The grid shows this text whenever an editor's validation is cancelled.
                e.ErrorText = "Объем рем. работы должен быть больше нуля";
            };

            // The default repair work is applied only if its code is in the loaded list; otherwise
            // rowRem stays empty.
            if (eItem.DefaultRemID != -1)
            {
                foreach (DefRemontRab dr in ((rowRem.Properties.RowEdit as RepositoryItemLookUpEdit).DataSource
                as List<DefRemontRab>)) if (dr.cRem == eItem.DefaultRemID) rowRem.Properties.Value = dr.cRem;

            }

            repositoryItemSpinEdit.EditValueChanged += (sender, e) =>
            {
                // Copies the typed volume into rowRemVol at once, so UpdateButtons checks the
                // current value.
                rowRemVol.Properties.Value = ((SpinEdit)sender).EditValue;
                UpdateButtons();
            };
            repositoryItemMemoEdit.EditValueChanged += (sender, e) => UpdateButtons();

            // Initial sync, so a preselected default repair already sets the volume row's caption
            // and state.
            UpdateVolumeRow(rowRem.Properties.RowEdit as RepositoryItemLookUpEdit);

            buttonCancel.Click += (sender, e) => Close();

            UpdateButtons();

            vGridControlDefInfo.ShownEditor += vGridControlDefInfo_ShownEditor;
            buttonCreate.Click += buttonCreate_Click;
        }

        /// <summary>
        /// Runs each time an editor opens. The -= then += pairs keep exactly one subscription per
        /// handler, however many times this runs.
        /// </summary>
        void vGridControlDefInfo_ShownEditor(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.BaseEdit be = vGridControlDefInfo.ActiveEditor;
            spellChecker.SpellCheckMode = SpellCheckMode.OnDemand;
            spellChecker.SetShowSpellCheckMenu(be, true);
            spellChecker.CheckCompleteFormShowing -= spellChecker_CheckCompleteFormShowing;
            spellChecker.CheckCompleteFormShowing += spellChecker_CheckCompleteFormShowing;
            spellChecker.SpellingFormShowing -= spellChecker_SpellingFormShowing;
            spellChecker.SpellingFormShowing += spellChecker_SpellingFormShowing;
            spellChecker.Check(be);
            spellChecker.FinishCheckingMainPart -= spellChecker_FinishCheckingMainPart;
            spellChecker.FinishCheckingMainPart += spellChecker_FinishCheckingMainPart;
        }

        void spellChecker_FinishCheckingMainPart(object sender, FinishCheckingMainPartEventArgs e)
        {
            // Stops after the main part, so the checker does not go on to check the rest of the
            // text.
            e.NeedCheckRemainingPart = false;
        }

        void spellChecker_SpellingFormShowing(object sender, SpellingFormShowingEventArgs e)
        {
            // Suppresses the spelling dialog; errors are reached through the editor's spell-check
            // menu instead.
            e.Handled = true;
        }

        void spellChecker_CheckCompleteFormShowing(object sender, FormShowingEventArgs e)
        {
            // Suppresses the message shown when checking completes.
            e.Handled = true;
        }

        void buttonCreate_Click(object sender, EventArgs e)
        {
            string additionalMsg = "";
            // For the span option, the message names how many defects will be made and for which
            // spans.
            if (!((rowConstr.Properties.Value as aisListItem<int>).Id == -1))
                additionalMsg = string.Format("Будет создано {0} дефект(ов) для каждой из конструкций: ПС №{1}.\n\r", ConstrList.Count, ConstrList.ToStringSequence());
            // The {1} placeholder puts the span message before the date notice.
            string dateText = "{1}" + "Дате обнаружения будет присвоено значение {0}." + "\n\r" + "Последующее изменение значения даты невозможно. Продолжить?";
            // The date cast relies on UpdateButtons having enabled Create only when a real date is
            // set; answering No returns without creating anything.
            if (MessageBox.Show(string.Format(dateText, ((DateTime)rowDate.Properties.Value).Date.ToShortDateString(), additionalMsg), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No) return;


            // The -1 span number stands for the whole structure. The repair code is taken from a
            // DefRemontRab or an int value, else -1. The volume is 0.0 when there is no repair or
            // no volume.
            if ((rowConstr.Properties.Value as aisListItem<int>).Id == -1)
                ErrorItem.NewDefect(
                (DateTime)rowDate.Properties.Value
                , -1, rowLDef.Properties.Value.ToString()
                , rowWDef.Properties.Value != null ? rowWDef.Properties.Value.ToString() : ""
                , rowRem.Properties.Value is DefRemontRab ? (rowRem.Properties.Value as DefRemontRab).cRem : (rowRem.Properties.Value is int ? (int)rowRem.Properties.Value : -1)
                , rowRem.Properties.Value != null && rowRemVol.Properties.Value != null ? Convert.ToDouble(rowRemVol.Properties.Value) : 0.0
                );
            else
            {
                // Recomputes the remaining spans from ErrorItem. One defect is created per span in
                // ascending order, with the same field values each time.
                List<short> tList = ErrorItem.PsList;
                foreach (short s in ErrorItem.FixedConstr)
                    if (tList.Contains(s)) tList.Remove(s);
                tList.Sort();
                foreach (short ps in tList)
                    ErrorItem.NewDefect(
                    (DateTime)rowDate.Properties.Value
                    , ps, rowLDef.Properties.Value.ToString()
                    , rowWDef.Properties.Value != null ? rowWDef.Properties.Value.ToString() : ""
                    , rowRem.Properties.Value is DefRemontRab ? (rowRem.Properties.Value as DefRemontRab).cRem : (rowRem.Properties.Value is int ? (int)rowRem.Properties.Value : -1)
                    , rowRem.Properties.Value != null && rowRemVol.Properties.Value != null ? Convert.ToDouble(rowRemVol.Properties.Value) : 0.0
                    );
            }

            // OK is set only after every NewDefect call has returned.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Ignores its argument and uses rowRem's current value, like the other overloads that end
        /// in the object version.
        /// </summary>
        protected void UpdateVolumeRow(RepositoryItemLookUpEdit sender)
        {
            UpdateVolumeRow(rowRem.Properties.Value);
        }

        protected void UpdateVolumeRow(LookUpEdit sender)
        {
            UpdateVolumeRow(sender.EditValue);
        }

        protected void UpdateVolumeRow(object value)
        {
            // The value may be a DefRemontRab or a bare int code, so special handling is checked
            // for both forms.
            bool isSpecialRem = (value != null && ((value is DefRemontRab && aisRem.IsSpecial((value as DefRemontRab).cRem))
            || (value is int && aisRem.IsSpecial((int)value))));

            // Example: a non-special code with unit "m" enables the row with caption "…, m". A
            // special code disables it with the "not required" caption. A null disables it with
            // the plain caption; both disabled cases clear the volume.
            rowRemVol.Enabled = (value != null && value.ToString() != "" && !isSpecialRem);
            if (rowRemVol.Enabled)
            {
                // Finds the DefRemontRab whose cRem matches the key, to get its unit.
                DefRemontRab defR = (DefRemontRab)(rowRem.Properties.RowEdit as RepositoryItemLookUpEdit).GetDataSourceRowByKeyValue(value);
                rowRemVol.Properties.Caption = "Объем ремонтной работы, " + defR.nUnit;
            }
            else
            {
                if (isSpecialRem) rowRemVol.Properties.Caption = "Объем ремонтной работы не требуется";
                else rowRemVol.Properties.Caption = "Объем ремонтной работы";
                rowRemVol.Properties.Value = null;
            }
            // Writes the value back, so the catalog path and the drop-down path leave rowRem in
            // the same state.
            rowRem.Properties.Value = value;
        }

        private void UpdateButtons()
        {
            // Example: with a date, localization text and a placement set, but the volume row
            // enabled and its value 0, Create stays disabled.
            buttonCreate.Enabled = (rowDate.Properties.Value != null && (DateTime)rowDate.Properties.Value != DateTime.MinValue
            && rowLDef.Properties.Value != null && rowLDef.Properties.Value.ToString().Length > 0
            && rowConstr.Properties.Value is aisListItem<int>
            && (!rowRemVol.Enabled || (rowRemVol.Properties.Value != null && Convert.ToDouble(rowRemVol.Properties.Value) > 0))
            );
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // The report type is resolved by name; if it cannot be found, the click does nothing.
            Type rType = aisAppCoordinator.GetType("Ais7ClientModuleReportCommon.SingleIsso.ais7ReportDefectList");
            if (rType != null)
            {
                ais7ReportParams rParams = new ais7ReportParams(ErrorItem.CIsso);
                // Filters the defect-list report for this structure to the warning's defect code.
                rParams[ais7ReportExParam.ID_DEFECTS_MP] = ErrorItem.CDefect;
                ais7ClientModuleReport.StartReport((ais7ReportBase)Activator.CreateInstance(rType), rParams);
            }
        }
    }
}
