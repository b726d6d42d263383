/*
 * Shows a small chooser for the typical-projects catalogs. One fixed button opens the standard
 * catalog form, and Init adds one button for each extended set returned for the current row's
 * table. Each button opens its catalog as a modal dialog, seeded with the value and row given to
 * Init, and then closes the chooser. Init must run before the form loads, because OnLoad sizes the
 * client area from the height that Init computes.
 */
using System.Collections.Generic;
namespace AisDatabaseUI.Drivers.CatalogForms
{
    using AisCatalogCore;
    using AisModuleCore;
    using AisModuleCoreUI;
    using AisSysUtils;
    using DevExpress.XtraEditors;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    [DriverForm(driverType = typeof(AisDatabaseCore.Drivers.aisDataTableDriver_S_TYPPRO))]
    public partial class ais7CatalogFormTypproStarter : ais7ClientModuleForm, IaisCatalogForm
    {

        public ais7CatalogFormTypproStarter(aisModule module, ais7CatalogFormMode mode) : base(module)
        {
            InitializeComponent();

        }

        /// <summary>
        /// Stays null unless a child catalog dialog closed with OK; the chooser's own DialogResult
        /// becomes OK only in that case.
        /// </summary>
        aisListItem<int>[] selItems;
        public aisListItem<int>[] SelectedItems
        {
            get
            {
                return selItems;
            }
        }

        /// <summary>
        /// Client height computed by Init from the button stack; OnLoad applies it so the form fits
        /// the buttons it created.
        /// </summary>
        int fHeight = -1;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            ClientSize = new System.Drawing.Size(ClientSize.Width, fHeight);
        }

        int initValue = -1;
        DataRow initRow = null;

        public void Init(int curValue, DataRow curRow)
        {
            initValue = curValue;
            initRow = curRow;

            // Buttons stack with a gap equal to the fixed button's top margin: with Top 5 and
            // Height 42, ys starts at 47, the first extra button lands at 52, ys becomes 94, and
            // the next lands at 99.
            int startY = buttonSimpleCatalog.Top;

            int ys = buttonSimpleCatalog.Top + buttonSimpleCatalog.Height;

            foreach (var item in ais7ExTypproCatalogSet.GetSetItems(curRow != null ? curRow.Table.TableName : ""))
            {
                SimpleButton sb = new SimpleButton();
                Controls.Add(sb);
                sb.Text = item.catalogName;
                // Tag holds the name of a public static parameterless method of
                // ais7ExTypproCatalogSet that builds the set. The click looks it up by reflection;
                // if there is no such method, the click does nothing and the chooser stays open.
                sb.Tag = item.getMName;
                sb.Size = new System.Drawing.Size(buttonSimpleCatalog.Size.Width, buttonSimpleCatalog.Size.Height);
                sb.Location = new System.Drawing.Point(buttonSimpleCatalog.Left, ys+ startY);
                ys += startY + buttonSimpleCatalog.Height;

                sb.Click += (sender, e) =>
                {
                    MethodInfo method = typeof(ais7ExTypproCatalogSet).GetMethod(sb.Tag.ToString());
                    if (method != null)
                    {
                        var etSet = (ais7ExTypproCatalogSet) method.Invoke(null, null);
                        aisCatalogFormTypproEx f = new aisCatalogFormTypproEx(Module, etSet);
                        f.Init(initValue, initRow);
                        // The dialog is owned by the hosting form when there is one; whatever its
                        // result, it is disposed and the chooser closes.
                        if (f.ShowDialog(ParentForm != null ? ParentForm : this) == DialogResult.OK)
                        {
                            DialogResult = DialogResult.OK;
                            selItems = f.SelectedItems;
                        }
                        f.Dispose();
                        Close();
                    }
                };
            }

            // The bottom margin repeats the top one, so with no extra sets the height is 47 + 5 =
            // 52.
            fHeight = ys + buttonSimpleCatalog.Top;

            buttonSimpleCatalog.Click += new System.EventHandler((object sender, System.EventArgs e) =>
            {
                aisCatalogFormTyppro f = new aisCatalogFormTyppro(Module, ais7CatalogFormMode.Default);

                f.Init(initValue, initRow);
                if (f.ShowDialog(ParentForm != null ? ParentForm : this) == DialogResult.OK)
                {
                    selItems = f.SelectedItems;
                    DialogResult = DialogResult.OK;
                }
                f.Dispose();
                Close();
            });
        }

        public void Init(object[] paramList)
        {

        }

        protected DialogResult menu0exec(int itemId, ais7ExTypproCatalogSet set, Dictionary<string, object> sleectedItems, System.Data.DataRow curRow)
        {

            return DialogResult.OK;
        }

        protected DialogResult menu1exec(int itemId, ais7ExTypproCatalogSet set, Dictionary<string, object> sleectedItems, System.Data.DataRow curRow)
        {
            // For each set item whose DestField names an existing column, copies the value stored
            // under that item's FieldName. curRow must not be null, and a missing FieldName key
            // makes the dictionary throw.
            foreach (var item in set.Items)
                if (item.DestField != null && item.DestField != "" && curRow.Table.Columns[item.DestField] != null)
                    curRow[item.DestField] = sleectedItems[item.FieldName];
            return DialogResult.OK;
        }

    }
}
