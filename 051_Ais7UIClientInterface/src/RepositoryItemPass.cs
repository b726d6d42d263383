/*
 * Provides a password-style text editor: the value is kept and edited as plain text, but the
 * painter draws one asterisk for each character of the display text instead of the text itself.
 * Registration under PassEdit ties the control, the repository item and PassPainter together, and
 * both types trigger it from their static constructors.
 */
using System.Runtime.CompilerServices;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.Utils;
using System.Reflection;

namespace Ais7UI.ClientInterface
{
    [UserRepositoryItem("RegisterCustomEdit")]
    public class RepositoryItemPass : RepositoryItemTextEdit
    {

        static RepositoryItemPass()
        {
            RegisterCustomEdit();
        }

        public RepositoryItemPass()
        {

        }

        public override string EditorTypeName
        {
            get { return "PassEdit"; }
        }

        public override bool ValidateOnEnterKey
        {
            get
            {
                // Returning true makes pressing Enter validate the value.
                return true;
            }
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
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("PassEdit",
                typeof(PassEdit), typeof(RepositoryItemPass),
                typeof(TextEditViewInfo), new PassPainter(), true, image));
        }
    }

    public class PassEdit : DevExpress.XtraEditors.TextEdit
    {
        static PassEdit()
        {
            RepositoryItemPass.RegisterCustomEdit();
        }

        public PassEdit()
            : base()
        { }

        protected override DevExpress.XtraEditors.Drawing.BaseControlPainter Painter
        {
            // Each access returns a new PassPainter, the same painter type that the registration
            // uses.
            get { return new PassPainter(); }
        }

        public override string EditorTypeName
        {
            get { return "PassEdit"; }
        }
    }

    public class PassPainter : DevExpress.XtraEditors.Drawing.TextEditPainter
    {
        protected override void DrawContent(ControlGraphicsInfoArgs info)
        {
            // Only the length of the display text is used; null or empty text draws nothing
            // visible.
            string text = info.ViewInfo.DisplayText;
            string masked = "";
            if (!string.IsNullOrEmpty(text))
            {
                char[] ch = text.ToCharArray();
                for (int i = 0; i < ch.Length; i++)
                    masked += "*";
            }

            // The base DrawContent is not called, so the real characters are not drawn here; the
            // asterisks sit 2 pixels inside the bounds in the system window-text colour.
            info.Graphics.DrawString(masked, info.ViewInfo.Appearance.Font,
                    SystemBrushes.WindowText,
                    new RectangleF(info.Bounds.Location.X + 2,
                    info.Bounds.Location.Y + 2,
                    info.Bounds.Width - 2, info.Bounds.Height - 2));
        }

    }

}
