/*
 * Provides a text editor for a location that is stored as an integer and shown as text such as
 * 123+4567, with -1 or null meaning no value. Conversion in both directions goes through
 * ais7IssoLocation: its int constructor and ToString produce the display text, and its Parse and
 * Value produce the stored integer. LocationEdit.IsNull is the shared empty test used by the
 * repository item for display and null checks, and by the control for parsing and its Text
 * property.
 */
using System.ComponentModel;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Reflection;
using AisIssoCore;

namespace Ais7UI.ClientInterface

{
    /// <summary>
    /// Класс, описывающий редактор для местоположений, в формате
    /// 123+4567
    /// </summary>
    [UserRepositoryItem("RegisterCustomEdit")]
    public class RepositoryItemLocation : RepositoryItemTextEdit
    {
        public override string GetDisplayText(DevExpress.Utils.FormatInfo format, object editValue)
        {
            // An empty value shows as an empty string before any conversion is tried.
            if (LocationEdit.IsNull(editValue)) return "";
            else
            {
                if (editValue is int) return new ais7IssoLocation((int)editValue).ToString();
                else return base.GetDisplayText(format, editValue);
            }
        }

        public override string EditorTypeName
        {
            get { return "LocationEdit"; }
        }

        static RepositoryItemLocation()
        {
            RegisterCustomEdit();
        }

        public RepositoryItemLocation()
        {
            Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            // The pattern is digits, a plus sign, then three or four digits; it also serves as the
            // display format.
            Mask.EditMask = @"\d+\+\d{3,4}";
            Mask.UseMaskAsDisplayFormat = true;
        }

        public static void RegisterCustomEdit()
        {
            Image image = null;
            try
            {
                if (Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp") != null)
                    image = (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp"));
            }
            catch { }
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("LocationEdit",
                typeof(LocationEdit), typeof(RepositoryItemLocation),
                typeof(TextEditViewInfo), new TextEditPainter(), true, image));
        }

        /// <summary>
        /// -1 and empty text count as null for the base editor too, matching display and parsing.
        /// </summary>
        protected override bool IsNullValue(object editValue) => LocationEdit.IsNull(editValue);
    }

    /// <summary>
    /// Класс описывает элемент для редактирования координат местоположений
    /// </summary>
    public class LocationEdit : DevExpress.XtraEditors.TextEdit
    {
        static LocationEdit()
        {
            RepositoryItemLocation.RegisterCustomEdit();
        }

        public LocationEdit()
            : base()
        { }

        protected override DevExpress.XtraEditors.Drawing.BaseControlPainter Painter
        {
            get { return new TextEditPainter(); }
        }

        public override string EditorTypeName
        {
            get { return "LocationEdit"; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemLocation Properties
        {
            get { return base.Properties as RepositoryItemLocation; }
        }

        /// <summary>
        /// A value is empty if it is null, the integer -1, or anything whose ToString is empty;
        /// null is tested first, so ToString is never called on null.
        /// </summary>
        internal static bool IsNull(object editValue) =>
            (editValue == null) ||
            (editValue is int && (int)editValue == -1) || 
            string.IsNullOrEmpty(editValue.ToString());

        protected override void ParseEditorValue()
        {
            base.ParseEditorValue();
            // Empty values become -1, and anything else is parsed to the location integer, so
            // after parsing the stored value is always an int.
            EditValue = IsNull(EditValue) ? -1 : ais7IssoLocation.Parse(EditValue.ToString()).Value;
        }

        public override string Text
        {
            get
            {
                if (IsNull(EditValue)) return "";
                else
                    return EditValue is int? new ais7IssoLocation((int)EditValue).ToString() : EditValue.ToString();
            }
            set
            {
                base.Text = value;
                // Empty text stores null here, whereas parsing stores -1; IsNull treats both as
                // empty.
                EditValue = string.IsNullOrEmpty(value) ? null : (object)ais7IssoLocation.Parse(value).Value;
            }
        }
    }
}
