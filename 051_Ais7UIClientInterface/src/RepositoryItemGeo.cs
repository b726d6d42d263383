/*
 * Provides a text editor for a geographic coordinate held as decimal degrees and shown as degrees,
 * minutes and seconds. The repository item restricts input with a regex mask and a key filter,
 * formats doubles through the AsGeoString extension, and parses text by splitting on the degree,
 * minute and second marks. GeoEdit uses the same static GetText and GetValue when it parses its
 * value and when Text is read or written. Both types register the editor under GeoEdit.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using DevExpress.Utils;
using AisSysUtils;

namespace Ais7UI.ClientInterface
{
    /// <summary>
    /// Класс, описывающий редактор для географических координат, в формате
    /// DD˚MM'SS.S"
    /// <example> 24˚00'33.0" </example>
    /// </summary>
    [UserRepositoryItem("RegisterCustomEdit")]
    public class RepositoryItemGeo : RepositoryItemTextEdit
    {
        static RepositoryItemGeo()
        {
            RegisterCustomEdit();
        }

        public RepositoryItemGeo()
        {
            Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            // The mask expects degrees and a degree sign, then minutes 00–59 and a prime, then
            // seconds 00–59 with one decimal digit and a double prime; these are the same marks
            // that GetValue splits on.
            Mask.EditMask = @"((\d{1,2})|(\1[0-7]\d{1}))\˚[0-5]\d{1}\ʹ[0-5]\d{1}\R.\d{1}\ʺ";
            KeyPress += (sender, e) => {
                // Any key other than minus, digits, backspace, space or the first character of the
                // current culture's decimal separator is replaced by the null character, which
                // cancels the keystroke.
                if (("-0123456789\b " + Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0].ToString())
                    .IndexOf(e.KeyChar) == -1)
                    e.KeyChar = '\0';
            };
        }

        public override string EditorTypeName
        {
            get { return "GeoEdit"; }
        }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            // Only a double is formatted as a coordinate; text and other types use the base
            // formatting.
            if (editValue is double) return GetText((double)editValue);
            else return base.GetDisplayText(format, editValue);
        }
        public override bool ValidateOnEnterKey
        {
            get
            {
                return true;
            }
        }

        public static string GetText(double value) => value.AsGeoString();

        internal static double GetValue(string value)
        {
            // A complete value splits into four parts, the last being whatever follows the closing
            // mark.
            string[] buf = value.Split(new char[] { '˚', 'ʹ', 'ʺ' });
            if (buf.Length == 4)
            {
                double degree, minutes, seconds;
                bool p = double.TryParse(buf[0], out degree);
                p &= double.TryParse(buf[1], out minutes);
                p &= double.TryParse(buf[2], out seconds);
                // Converts to decimal degrees: 24˚30ʹ36.0ʺ gives 24 + (30 + 36/60)/60 = 24.51. A
                // part that fails to parse, or a part count other than four, gives 0.0 instead of
                // an error.
                return p ? degree + (minutes + seconds / 60.0) / 60.0 : 0.0;
            }
            else return 0.0;
        }

        public static void RegisterCustomEdit()
        {
            Image image = null;
            try
            {
                if (Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp") != null)
                    image = (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().
                        GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp"));
            }
            catch { }
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("GeoEdit",
                typeof(GeoEdit), typeof(RepositoryItemGeo),
                typeof(TextEditViewInfo), new TextEditPainter(), true, image));
        }
    }

    /// <summary>
    /// Класс, описывающий элемент для редактирования географических координат
    /// </summary>
    public class GeoEdit : DevExpress.XtraEditors.TextEdit
    {
        static GeoEdit()
        {
            RepositoryItemGeo.RegisterCustomEdit();
        }

        public GeoEdit()
            : base()
        { }

        public override string EditorTypeName
        {
            get { return "GeoEdit"; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemGeo Properties
        {
            get { return base.Properties as RepositoryItemGeo; }
        }

        protected override void ParseEditorValue()
        {
            base.ParseEditorValue();
            // A null value stays null; any other value is converted to degrees, so text that fails
            // to parse becomes 0.0.
            if (EditValue != null)
                EditValue = RepositoryItemGeo.GetValue((EditValue).ToString());
        }

        public override string Text
        {
            get
            {
                return EditValue != null && EditValue is double ?
                    RepositoryItemGeo.GetText((double)EditValue) :
                    base.Text;
            }
            set
            {
                base.Text = value;
                // The value must not be null here, because GetValue calls Split on it.
                EditValue = RepositoryItemGeo.GetValue(value);
            }
        }
    }
}
