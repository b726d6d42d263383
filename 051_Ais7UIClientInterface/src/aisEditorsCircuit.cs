/*
 * Supplies DevExpress editors for beam properties and for picking an organisation. BeamComboBoxEb
 * lists concrete class and grade entries, and on selection writes the entry's integer Id into the
 * Eb property of the ais7GbBeam shown in the parent PropertyGridControl. The two spin-edit items
 * show a fixed number of decimals and have no spin buttons. RepositoryItemSorg loads id/name pairs
 * from s_sorg as its lookup source, and its ellipsis button opens a catalog form, created by type
 * name through reflection, whose first selected id becomes the edit value. RegisterCustomEdit is
 * called from the static constructors of both RepositoryItemSorg and SorgEdit, so the "SorgEdit"
 * editor name is registered before either class is first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AisSysUtils;



using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using DevExpress.Utils;

using TorvoTra;


using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.Skins;
using System.Windows.Forms.VisualStyles;

using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using Control = System.Windows.Forms.Control;
using Keys = System.Windows.Forms.Keys;

using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using TorvoTra.PsModels.BeamTypes;
using AisDatabaseCore;
using System.Data;
using AisModuleCore;
using System.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using TorvoTra.PsModels;

namespace Ais7UI.ClientInterface
{
    public class BeamComboBoxEb : RepositoryItemComboBox
        {
            public BeamComboBoxEb()
            {
                // The list is built once per repository item, and each access to ConcreteTypes
                // creates a new array.
                Items.AddRange(ConcreteTypes);
                SelectedValueChanged += new EventHandler(RepositoryItemComboBoxEb_SelectedValueChanged);
            }
            private void RepositoryItemComboBoxEb_SelectedValueChanged(object sender, EventArgs e)
            {

                // The sender is expected to be a ComboBoxEdit hosted directly in a
                // PropertyGridControl whose selected object is an ais7GbBeam. Only
                // aisListItem<int> selections are handled, so typed text or a null selection
                // leaves Eb unchanged.
                if ((sender as ComboBoxEdit).SelectedItem != null && (sender as ComboBoxEdit).SelectedItem is aisListItem<int>)
                {

                    (((sender as ComboBoxEdit).Parent as PropertyGridControl).SelectedObject as ais7GbBeam).Eb = ((sender as ComboBoxEdit).SelectedItem as aisListItem<int>).Id;
                    (sender as ComboBoxEdit).Text = (((sender as ComboBoxEdit).Parent as PropertyGridControl).SelectedObject as ais7GbBeam).Eb.ToString();
                }
            }
            /// <summary>
            /// Class and grade entries share Ids, so two different captions can map to the same Eb
            /// value. For example, "В10" and "М150" both give 190000.
            /// </summary>
            static aisListItem<int>[] ConcreteTypes
            {
                get
                {
                    return new aisListItem<int>[] 
                {
                    new aisListItem<int>(190000, "Класс бетона В10"),
                    new aisListItem<int>(240000, "Класс бетона В15"),
                    new aisListItem<int>(270000, "Класс бетона В20"),
                    new aisListItem<int>(285000, "Класс бетона В22,5"),
                    new aisListItem<int>(300000, "Класс бетона В25"),
                    new aisListItem<int>(315000, "Класс бетона В27,5"),
                    new aisListItem<int>(325000, "Класс бетона В30"),
                    new aisListItem<int>(345000, "Класс бетона В35"),
                    new aisListItem<int>(360000, "Класс бетона В40"),
                    new aisListItem<int>(375000, "Класс бетона В45"),
                    new aisListItem<int>(390000, "Класс бетона В50"),
                    new aisListItem<int>(395000, "Класс бетона В55"),
                    new aisListItem<int>(400000, "Класс бетона В60"),
                    new aisListItem<int>(190000, "Марка бетона М150"),
                    new aisListItem<int>(240000, "Марка бетона М200"),
                    new aisListItem<int>(270000, "Марка бетона М250"),
                    new aisListItem<int>(285000, "Марка бетона М300"),
                    new aisListItem<int>(315000, "Марка бетона М350"),
                    new aisListItem<int>(325000, "Марка бетона М400"),
                    new aisListItem<int>(345000, "Марка бетона М450"),
                    new aisListItem<int>(360000, "Марка бетона М500"),
                    new aisListItem<int>(375000, "Марка бетона М600"),
                    new aisListItem<int>(395000, "Марка бетона М700"),
                    new aisListItem<int>(400000, "Марка бетона М800") 
                };
                }
            }
        }

    public class BeamSpinEdit_f8: RepositoryItemSpinEdit
    {
        public BeamSpinEdit_f8():base()
        {
            // With UseMaskAsDisplayFormat set, the F8 mask also formats the value when it is not
            // being edited, so 1.5 shows as 1.50000000.
            Mask.EditMask = "F8";
            Mask.UseMaskAsDisplayFormat = true;
            // Removing the buttons leaves a plain numeric text box that keeps the spin edit's
            // numeric value handling.
            Buttons.Clear();
        }
    }
    public class BeamSpinEdit_f4 : RepositoryItemSpinEdit
    {
        public BeamSpinEdit_f4()
            : base()
        {
            Mask.EditMask = "F4";
            Mask.UseMaskAsDisplayFormat = true;
            Buttons.Clear();
        }
    }


    /// <summary>
    /// The attribute names RegisterCustomEdit as the static method that registers this editor with
    /// DevExpress.
    /// </summary>
    [UserRepositoryItem("RegisterCustomEdit")]
    public class RepositoryItemSorg : RepositoryItemLookUpEdit {
        /// <summary>
        /// This name links the repository item, the SorgEdit control and the registration entry.
        /// </summary>
        public const string CustomEditName = "SorgEdit";

        public override string EditorTypeName { get { return CustomEditName; } }

        static RepositoryItemSorg() {
            RegisterCustomEdit();
        }

        public RepositoryItemSorg() {
            // The query runs on every construction, so each new repository item reads s_sorg from
            // the database. Rows are ordered by their second column, the name. Column 0 must hold
            // an Int32, or the cast throws.
            var source = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select kor, snam from s_sorg order by 2").Select().Select(i => new aisListItem<int>((Int32)i[0], i[1].ToString())).ToArray();

            // These bind to the Id and Name properties of aisListItem, so EditValue holds the
            // organisation's integer kor value.
            this.ValueMember = "Id";
            this.DisplayMember = "Name";
            this.DataSource = source;
            this.Columns.Add(new LookUpColumnInfo("Name", "Организация"));
            // The extra ellipsis button opens the extended catalog. The standard dropdown button
            // is kept.
            this.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis, "Расширенный каталог"));
            this.ButtonPressed += new ButtonPressedEventHandler(RepositoryItemSorg_ButtonPressed);
        }

        private void RepositoryItemSorg_ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Ellipsis)
            {
                var le = sender as LookUpEdit;
                // The form type is resolved by name at run time, and Init(int) and SelectedItems
                // are reached through reflection.
                Type formType = AisModuleCore.aisAppCoordinator.GetType("AisDatabaseUI.Drivers.CatalogForms.aisCatalogFormSorg");
                Form f = (Form)Activator.CreateInstance(formType);
                System.Reflection.MethodInfo mSetSelectedItems = f.GetType().GetMethod("Init", new Type[] { typeof(Int32) });
                // The current id is passed to Init only when EditValue is already an int, so an
                // empty editor opens the catalog without a preselection.
                if (le.EditValue is int)
                    mSetSelectedItems.Invoke(f, new object[] { (int)le.EditValue });
                if (f.ShowDialog() == DialogResult.OK)
                {
                    aisListItem<int>[] SelectedItems = (aisListItem<int>[])f.GetType().GetProperty("SelectedItems").GetValue(f);
                    // Only the first selected item is used, and a cancelled dialog or an empty
                    // selection leaves EditValue as it was.
                    if (SelectedItems != null && SelectedItems.Count() > 0)
                        le.EditValue = SelectedItems.First().Id;

                }
                // The form is disposed whether or not the dialog returned OK.
                f.Dispose();
            }
        }

        /// <summary>
        /// The editor is registered with an optional toolbox image. Any failure while reading the
        /// image resource is ignored and the image stays null.
        /// </summary>
        public static void RegisterCustomEdit() {
            Image image = null;
            try {
                if (Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp") != null)
                    image = (Bitmap)Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp"));
            }
            catch { }
            // This pairs the SorgEdit name with LookUpEdit as the editor class, RepositoryItemSorg
            // as its properties type, and the custom view info and painter.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomEditName, typeof(LookUpEdit), typeof(RepositoryItemSorg), typeof(CustomLookUpEditViewInfo), new CustomLookUpEditPainter(), true, image));
        }
    }

    public class CustomLookUpEditViewInfo : LookUpEditViewInfo {
        public CustomLookUpEditViewInfo(RepositoryItem item) : base(item) { }
    }

    public class CustomLookUpEditPainter : ButtonEditPainter {
        public CustomLookUpEditPainter() { }
    }

    public class CustomLookUpEditPopupForm : PopupLookUpEditForm {
        /// <summary>
        /// The constructor takes a SorgEdit, so this popup is created only by
        /// SorgEdit.CreatePopupForm.
        /// </summary>
        public CustomLookUpEditPopupForm(SorgEdit ownerEdit) : base(ownerEdit) { }
    }

    public class SorgEdit : LookUpEdit {
        /// <summary>
        /// Registering here as well covers a SorgEdit created before any RepositoryItemSorg.
        /// </summary>
        static SorgEdit() {
            RepositoryItemSorg.RegisterCustomEdit();
        }
        public SorgEdit() : base() { }

        /// <summary>
        /// This repeats the repository item's catalog logic but acts on this editor's own
        /// EditValue.
        /// </summary>
        private void SorgEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Ellipsis)
            {
                Type formType = AisModuleCore.aisAppCoordinator.GetType("AisDatabaseUI.Drivers.CatalogForms.aisCatalogFormSorg");
                Form f = (Form)Activator.CreateInstance(formType);
                System.Reflection.MethodInfo mSetSelectedItems = f.GetType().GetMethod("Init", new Type[]{typeof(Int32)});
                if (this.EditValue is int)
                    mSetSelectedItems.Invoke(f, new object[] { (int)this.EditValue });
                if (f.ShowDialog() == DialogResult.OK)
                {
                    aisListItem<int>[] SelectedItems = (aisListItem<int>[])f.GetType().GetProperty("SelectedItems").GetValue(f);
                    if (SelectedItems != null && SelectedItems.Count() > 0)
                        this.EditValue = SelectedItems.First().Id;

                }
            }
        }

        /// <summary>
        /// SorgEdit uses the custom popup form subclass instead of the default lookup popup.
        /// </summary>
        protected override PopupBaseForm CreatePopupForm()
        {
            return new CustomLookUpEditPopupForm(this);
        }

        public override string EditorTypeName
        {
            get { return RepositoryItemSorg.CustomEditName; }
        }

        /// <summary>
        /// This hides the base Properties to expose the typed RepositoryItemSorg, and the
        /// serialisation attribute makes the designer save its contents.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemSorg Properties
        {
            get { return base.Properties as RepositoryItemSorg; }
        }


  }


 }
