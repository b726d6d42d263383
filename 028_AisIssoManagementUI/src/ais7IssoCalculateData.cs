/*
 * Read-only three-column tree that shows each calculation object as a root node with its
 * description, plus one child per property named in its PropsToShow. Each child carries a NodeItem
 * that reads the property's value, visibility bytes and description through reflection. The two
 * value columns hold no stored data: the CustomDrawNodeCell handler produces their text, greys out
 * cells marked unavailable and bolds rows whose value asks for it. A right-click menu edits the
 * OtcInfo list in the user settings, saves the settings at once and invalidates the control so it
 * repaints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns ;
using Ais7Utils;
using AisModuleCore;
using AisModuleCoreUI;
using AisIssoCore;
using Ais7UI.ClientInterface ;
using Ais7UserConfig ;
using AisSysUtils ;

namespace AisIssoManagementUI
{
    public class ais7IssoCalculateData : TreeList
    {
        /// <summary>
        /// Built once in the constructor and shown on right mouse-up. Items tagged with an
        /// ais7ICDefValueType are the toggles; the separator and the two bulk commands have no Tag.
        /// </summary>
        private ContextMenuStrip cMenu;
        
        /// <summary>
        /// Rebuilds the whole tree inside BeginUpdate/EndUpdate, so the control repaints once at
        /// the end. A null array leaves the tree empty.
        /// </summary>
        public void LoadData(ais7IssoCalculate[] clcObjects)
        {
            BeginUpdate();
            Nodes.Clear();
            if (clcObjects != null)
                foreach (ais7IssoCalculate clc in clcObjects)
                {
                    TreeListNode root = AddRoot(clc.Description);

                    // Child nodes follow the order of PropsToShow.
                    foreach (string pName in clc.PropsToShow)
                        AddParam(root, clc, pName);

                    root.Expanded = true;
                }
            EndUpdate();
        }

        /// <summary>
        /// The child's only data is a NodeItem in column 0. The value columns get their text at
        /// draw time.
        /// </summary>
        public void AddParam(TreeListNode parentNode, ais7IssoCalculate clcObject, string propName)
        {
            AppendNode(new object[] { new NodeItem(clcObject, propName) }, parentNode);
        }

        /// <summary>
        /// The root holds only a plain string, so the draw handler never fills, greys or bolds its
        /// cells.
        /// </summary>
        public TreeListNode AddRoot(string name)
        {
            return AppendNode(new object[] { name }, null);
        }

        public ais7IssoCalculateData()
        {
            cMenu = new ContextMenuStrip();
            // One toggle item per distinct enum value, excluding All. Distinct drops duplicate
            // entries that GetValues returns for aliased members.
            foreach (ais7ICDefValueType type in Enum.GetValues(typeof(ais7ICDefValueType)).Cast<ais7ICDefValueType>().Distinct())
            {
                if (type == ais7ICDefValueType.All) continue;
                ToolStripItem ts = cMenu.Items.Add(aisEnum.GetEnumDescription(type));
                ts.Tag = type;
                ts.Click += (s, e) =>
                {
                    ais7UserSettingsModule userSettings = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>();
                    ais7ICDefValueType defType = (ais7ICDefValueType)(s as ToolStripItem).Tag;

                    // OtcInfo is stored as shorts and is converted to the enum for comparison.
                    List<ais7ICDefValueType> menuItems = new List<ais7ICDefValueType>(userSettings.Settings.OtcInfo.ToList().ConvertAll(ii => (ais7ICDefValueType)ii));
                    // Toggles the clicked type. If the saved list holds A and B and B is clicked,
                    // only A is saved; clicking C then saves A and C.
                    if (menuItems.Contains(defType))
                        menuItems.Remove(defType);
                    else
                        menuItems.Add(defType);

                    userSettings.Settings[ais7UserSettings.Param.OtcInfo] = menuItems.ConvertAll(ii => (short)ii).ToArray();
                    userSettings.Settings.Save();

                    Invalidate();
                };
            }

            cMenu.Items.Add(new ToolStripSeparator());
            // Adds every menu type that is missing and keeps existing entries, including any that
            // have no menu item.
            cMenu.Items.Add("Выделить все").Click += (sender, e) =>
            {
                ais7UserSettingsModule userSettings = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>();
                List<ais7ICDefValueType> menuItems = new List<ais7ICDefValueType>(userSettings.Settings.OtcInfo.ToList().ConvertAll(ii => (ais7ICDefValueType)ii));
                // Untagged items (the separator and the two commands) are skipped.
                for (int i = 0; i < cMenu.Items.Count; i++)
                    if (cMenu.Items[i] != null && cMenu.Items[i].Tag != null)
                    {
                        ais7ICDefValueType ii = (ais7ICDefValueType)cMenu.Items[i].Tag;
                        if (!menuItems.Contains(ii))
                            menuItems.Add(ii);
                    }
                userSettings.Settings[ais7UserSettings.Param.OtcInfo] = menuItems.ConvertAll(ii => (short)ii).ToArray();
                userSettings.Settings.Save();

                Invalidate();
            };

            // Removes only the types that have menu items. Other saved entries stay.
            cMenu.Items.Add("Снять выделение").Click += (sender, e) =>
            {
                ais7UserSettingsModule userSettings = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>();
                List<ais7ICDefValueType> menuItems = new List<ais7ICDefValueType>(userSettings.Settings.OtcInfo.ToList().ConvertAll(ii => (ais7ICDefValueType)ii));
                for (int i = 0; i < cMenu.Items.Count; i++)
                    if (cMenu.Items[i] != null && cMenu.Items[i].Tag != null)
                    {
                        ais7ICDefValueType ii = (ais7ICDefValueType)cMenu.Items[i].Tag;
                        if (menuItems.Contains(ii))
                            menuItems.Remove(ii);
                    }
                userSettings.Settings[ais7UserSettings.Param.OtcInfo] = menuItems.ConvertAll(ii => (short)ii).ToArray();
                userSettings.Settings.Save();

                Invalidate();
            };

            this.MouseUp += (sender, e) =>
            {
                // Check marks are recalculated from the saved settings each time the menu opens,
                // because the click handlers do not update them.
                if (e.Button == MouseButtons.Right)
                {
                    ais7UserSettingsModule userSettings = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>();
                    List<short> currIssoTypes = new List<short>(userSettings.Settings.OtcInfo);

                    // Only enum-tagged items are cast to ToolStripMenuItem, so the separator is
                    // never touched.
                    for (int i = 0; i < cMenu.Items.Count; i++)
                        if (cMenu.Items[i] != null && cMenu.Items[i].Tag is ais7ICDefValueType)
                            ((ToolStripMenuItem)cMenu.Items[i]).Checked = currIssoTypes.Contains((short)(ais7ICDefValueType)((ToolStripMenuItem)cMenu.Items[i]).Tag);

                    cMenu.Show(this.PointToScreen(e.Location));
                }
            };

            // Used only to scale the column widths, and disposed after the last ConvertWithScale
            // call.
            Graphics wrkGraf = CreateGraphics();
            ais7ClientInterfaceControls.UpdateTreeListView(this);
            

            TreeListColumn nameCol = Columns.Add();
            nameCol.Caption = "Параметр";
            nameCol.Width = aisWindowsUI.ConvertWithScale(350, wrkGraf);

            TreeListColumn calcCol = Columns.Add();
            calcCol.Caption = "Значения, полученные по расчетным величинам";
            calcCol.MinWidth = aisWindowsUI.ConvertWithScale(60, wrkGraf);
            calcCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            TreeListColumn expCol = Columns.Add();
            expCol.Caption = "Значения, полученные по экспертным величинам";
            expCol.MinWidth = aisWindowsUI.ConvertWithScale(60, wrkGraf);
            wrkGraf.Dispose();
            expCol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            // The draw handler treats visible position 0 as the name column and maps positions 1
            // and 2 to value types 0 and 1. Moving and sorting columns is therefore turned off.
            nameCol.OptionsColumn.AllowMove = false;
            calcCol.OptionsColumn.AllowMove = false;
            expCol.OptionsColumn.AllowMove = false;

            nameCol.OptionsColumn.ReadOnly = true;
            calcCol.OptionsColumn.ReadOnly = true;
            expCol.OptionsColumn.ReadOnly = true;

            OptionsBehavior.Editable = false;
            OptionsView.ShowIndicator = false;

            nameCol.VisibleIndex = 1;
            calcCol.VisibleIndex = 2;
            expCol.VisibleIndex = 3;

            nameCol.OptionsColumn.AllowSort = false;
            calcCol.OptionsColumn.AllowSort = false;
            expCol.OptionsColumn.AllowSort = false;

            OptionsBehavior.Editable = false;

            // Created lazily on the first bold cell, then shared by all later cells, and disposed
            // with the control.
            System.Drawing.Font boldFont = null;
            Disposed += (sender, e) => { if (boldFont != null) boldFont.Dispose(); };
            CustomDrawNodeCell += (object sender, CustomDrawNodeCellEventArgs e) =>
            {
                // One byte per value column, read at index VisibleIndex - 1.
                byte[] visiblyty = e.Node.GetValue(0) is NodeItem ? (e.Node.GetValue(0) as NodeItem).Visibility : null;
                NodeItem nItem = e.Node.GetValue(0) is NodeItem ? e.Node.GetValue(0) as NodeItem : null;
                // Bold applies to every cell of the row, including the name.
                if (e.Node.GetValue(0) is NodeItem && (e.Node.GetValue(0) as NodeItem).Value.IsBold()) //Выделение жирным шрифтом
                    e.Appearance.Font = boldFont ?? (boldFont = new System.Drawing.Font(e.Appearance.Font, System.Drawing.FontStyle.Bold)); 
                // A zero byte greys the cell with a half-transparent fill. For Visibility {1, 0},
                // only the expert-value column is greyed. Arrays shorter than 2 are ignored.
                if (e.Column.VisibleIndex > 0 && e.Node.GetValue(0) is NodeItem && visiblyty != null && visiblyty.Length >= 2 && visiblyty[e.Column.VisibleIndex - 1] == (byte)0) //Заливка серым значений, являющихся недоступными для заполнения
                    e.Appearance.BackColor = Color.FromArgb(128, Color.LightGray);
                // For a non-zero byte, the text comes from the value for type VisibleIndex - 1,
                // formatted with the source object's DefTypesToShow, or is "-" when no such value
                // exists. Greyed cells, and all value cells when Visibility is null or short, stay
                // blank.
                if (e.Column.VisibleIndex >= 1 && e.Node.GetValue(0) is NodeItem && visiblyty != null && visiblyty.Length >= 2 && visiblyty[e.Column.VisibleIndex - 1] != (byte)0)
                    if ((e.Node.GetValue(0) as NodeItem).Value.IsValueExist((ais7ICValueType)(e.Column.VisibleIndex - 1)))
                        e.CellText = (e.Node.GetValue(0) as NodeItem).Value.ToString((ais7ICValueType)(e.Column.VisibleIndex - 1),((e.Node.GetValue(0) as NodeItem).SourceObject as ais7IssoCalculate).DefTypesToShow);
                    else
                        e.CellText = "-";
            };
        }

        /// <summary>
        /// Reads the property once when the node is created. If the property is reassigned later,
        /// the node keeps the old object until LoadData runs again. pName must name a public
        /// property whose value implements Iais7ICValues; otherwise construction throws.
        /// </summary>
        private class NodeItem
        {
            private string name;

            public ais7IssoCalculate SourceObject { get; set; }
            public string PropName { get; set; }
            public Iais7ICValues Value { get; set; }
            public byte[] Visibility { get; private set; }

            public NodeItem(ais7IssoCalculate source, string pName)
            {
                SourceObject = source;
                PropName = pName;
                Value = (Iais7ICValues)SourceObject.GetType().GetProperty(pName).GetValue(SourceObject);
                Visibility = aisExtensions.PropVisibility(SourceObject.GetType().GetProperty(pName));
                name = aisExtensions.Description(SourceObject.GetType().GetProperty(pName));
            }

            /// <summary>
            /// The tree shows this description in the name column.
            /// </summary>
            public override string ToString()
            {
                return name;
            }
        }
    }
}
