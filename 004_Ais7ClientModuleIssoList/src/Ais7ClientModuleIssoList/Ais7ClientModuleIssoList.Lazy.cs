/*
 * Shows a deferred-loading front panel in place of the structure grid: the grid starts hidden, and
 * a centred panel lets the user choose the list type and column filter style before anything is
 * fetched. Start builds that panel and tracks the list-type choice, the refresh button's handler
 * prepares the grid columns for that choice and the saved layout, and only then does UpdateData
 * reach the base loader. The lockUpdate flag ties them together, so UpdateData calls made before
 * the click never load rows and only grey the row background.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using AisModuleCore;
using Ais7UserConfig;
using AisIssoManagementUI;
using AisIssoCore;
using Ais7UI;
using Ais7Utils;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraSpellChecker.Native;
using DevExpress.XtraBars;
using AisLog;
using AisSysUtils;
using AisModuleCoreUI;
using AisConfig;
using Ais7IssoManagement;
using AisDatabaseCore;
using Ais7ClientModuleFoto;
using AisClientModuleIssoView.ais7GridControl;
using Ais7IssoInfoView;
using AisClientModules;

namespace Ais7ClientModuleIssoList
{
    internal class ais7ClientModuleIssoListLazy : ais7ClientModuleIssoList
    {
        /// <summary>
        /// Succeeds without doing any work of its own, so nothing is prepared or loaded before
        /// Start.
        /// </summary>
        public override aisModuleInitResult Init()
        {
            return aisModuleInitResult.Ok;
        }

        /// <summary>
        /// Stays true until the refresh button is pressed and is never set back, so data loads only
        /// after the one click.
        /// </summary>
        bool lockUpdate = true;

        DevExpress.XtraEditors.SimpleButton button = new SimpleButton();

        LookUpEdit lookUpListType = new LookUpEdit();
        LookUpEdit lookUpFilterType = new LookUpEdit();
        
        
        /// <summary>
        /// The base Start runs first so the grid and module form exist before the grid is hidden
        /// and the panel is added over it.
        /// </summary>
        public override bool Start(aisModuleParams mParams)
        {
            base.Start(mParams);
            grid.Visible = false;
            issoListInfo.Visibility = BarItemVisibility.Always;

            var panel = new Panel() { Dock = DockStyle.Fill, AutoSize = true };
            ModuleForm.Controls.Add(panel);
            button.Text = "Обновить";
            // The button is made twice as wide and, on the next line, one and a half times as
            // tall; a 100-pixel-wide button becomes 200 and is placed at (form width - 200) / 2.
            button.Width *= 2;


            // Создаем и настраиваем кнопки
            button.Height = 3 * button.Height / 2;
            button.Left = (ModuleForm.Width - button.Width) / 2;
            button.Top = (ModuleForm.Height - button.Height) / 2;
            // With no anchors, the controls keep their offsets relative to the centre of the panel
            // when the form is resized.
            button.Anchor = AnchorStyles.None;

            var fil = new List<aisListItem<ais7UserSettings.ColumnFilterType>>();
            fil.AddRange(aisEnum.GetList<ais7UserSettings.ColumnFilterType>());

            //создаем и настриваем lookupEdit
            lookUpFilterType.Properties.DataSource = fil;
            lookUpFilterType.Properties.ValueMember = "Value";
            lookUpFilterType.Properties.DisplayMember = "Description";
            lookUpFilterType.Properties.Columns.Add(new LookUpColumnInfo("Description", "Значение"));
            // The filter lookup sits 5 pixels above the button, and the list-type lookup is
            // stacked 5 pixels above it, both starting at the button's horizontal centre.
            lookUpFilterType.Top = button.Top - lookUpFilterType.Height - 5;
            lookUpFilterType.Left = button.Left + button.Width / 2;
            // Both lookups start from the values saved in the user settings module.
            lookUpFilterType.EditValue = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings.FilterType;

            lookUpFilterType.Anchor = AnchorStyles.None;
            lookUpFilterType.Width = lookUpFilterType.Width * 2 + 30;

            //Создаем и настриваем Label
            var label = new LabelControl();
            label.Text = "Тип фильтров на колонках таблиц";

            // The label is right-aligned by a fixed offset of its expected width plus a 10-pixel
            // gap, and centred vertically on the lookup.
            label.Left = lookUpFilterType.Left - 170 - 10;
            label.Top = (lookUpFilterType.Top + lookUpFilterType.Bottom - label.Height) / 2;
            label.Anchor = AnchorStyles.None;

            //создаем и настриваем lookupEdit
            var list = new List<aisListItem<IssoListType>>();
            list.AddRange(aisEnum.GetList<IssoListType>());

            lookUpListType.Properties.DataSource = list;
            lookUpListType.Properties.ValueMember = "Value";
            lookUpListType.Properties.DisplayMember = "Description";
            lookUpListType.Properties.Columns.Add(new LookUpColumnInfo("Description", "Значение"));
            lookUpListType.Top = lookUpFilterType.Top - lookUpListType.Height - 5;
            lookUpListType.Left = button.Left + button.Width / 2;
            lookUpListType.EditValue = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings.ListType;

            lookUpListType.Anchor = AnchorStyles.None;
            lookUpListType.Width = lookUpListType.Width * 2 + 30;

            //Создаем и настриваем Label
            var labelType = new LabelControl();
            labelType.Text = "Тип списка сооружений";

            labelType.Left = lookUpListType.Left - 112 - 10;
            labelType.Top = (lookUpListType.Top + lookUpListType.Bottom - labelType.Height) / 2;
            labelType.Anchor = AnchorStyles.None;



            // Добавляем обработчик нажатия на кнопку
            button.Click += new EventHandler(Button_Click);


            // Keeps issoListType current, so the click handler prepares the grid for the last list
            // type chosen.
            lookUpListType.EditValueChanged += new EventHandler((object s, EventArgs e) => { issoListType = (IssoListType)lookUpListType.EditValue; });

            // Добавляем кнопку на форму
            panel.Controls.Add(button);
            panel.Controls.Add(lookUpListType);
            panel.Controls.Add(lookUpFilterType);
            panel.Controls.Add(labelType);
            panel.Controls.Add(label);

            //конец кнопок

            queryGenerator.UpdateFilter();

            return true;
        }

        /// <summary>
        /// Runs once, because it disables the button at the end.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            queryGenerator.PrepareGrid(grid, ModuleGridType, issoListType);
            // The saved column layout is keyed by the base module's type name, so this module
            // shares that layout with the base list.
            var key = typeof(ais7ClientModuleIssoList).ToString();
            ais7GridControlConfig config = (ais7GridControlConfig)aisConfig.GetUserSection(key);
            if (config != null)
                config.ReadColumns(grid);
            // The Excel-style menu choice gives every column a checked-list filter popup, and any
            // other choice restores the default popup.
            if ((ais7UserSettings.ColumnFilterType)lookUpFilterType.EditValue == ais7UserSettings.ColumnFilterType.MenuExcel)
            {
                foreach (GridColumn column in ((GridView)grid.Views[0]).Columns)
                    column.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            }
            else
            {
                foreach (GridColumn column in ((GridView)grid.Views[0]).Columns)
                    column.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.Default;
            }

            lockUpdate = false;
            // The choice controls are disabled so the list type and filter style cannot change
            // after the grid has been prepared for them.
            button.Enabled = false;
            lookUpListType.Enabled = false;
            lookUpFilterType.Enabled = false;
            grid.Visible = true;
            // This UpdateData call is the first one that loads rows, since lockUpdate has just
            // been cleared.
            UpdateData();
        }

        /// <summary>
        /// While locked, only the row background is set to grey; once unlocked, the base loads the
        /// data and rows are white again.
        /// </summary>
        public override void UpdateData()
        {
            if (!lockUpdate)
            {

                base.UpdateData();
                grid.Views[0].Appearance.GetAppearance("Row").BackColor = Color.White;
            }
            else
            {
                grid.Views[0].Appearance.GetAppearance("Row").BackColor = Color.LightGray;
            }
        }
    }
}
