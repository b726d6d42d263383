/*
 * Shows a value that may refer to a portal user as a hyperlink. A value of the form PortalUser:
 * followed by a number is resolved to the user's name through the portal integration module for
 * display, and clicking it opens a user info form. Any other value is shown as it is. The item is
 * registered with the standard DevExpress HyperLinkEdit control, view info and painter.
 */
using System;
using System.Linq;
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
using DevExpress.XtraEditors.Controls;
using Ais7PortalIntegration;
using AisModuleCore;

namespace Ais7UI.ClientInterface
{
    [UserRepositoryItem("RegisterCustomEdit")]
    public class RepositoryItemPortalUser : RepositoryItemHyperLinkEdit
    {
        public static string GetUserName(string userStringValue)
        {
            // The test is Contains rather than a prefix check; removing every occurrence of the
            // marker leaves the id text, so PortalUser:42 becomes 42.
            if (userStringValue.Contains("PortalUser:"))
            {
                try
                {
                    // A non-numeric id, a missing module or a failed lookup is caught, and an
                    // error label is returned instead of an exception during display.
                    var uInfo = aisAppCoordinator.Instance.GetModule<IaisPortalIntegration>().PortalUserInfo(Convert.ToInt32(userStringValue.Replace("PortalUser:", "")), UserSource.All);
                    return uInfo.Name;
                }
                catch
                {
                    return "[ошибка определения пользователя портала!]";
                }
            }
            else return userStringValue;
        }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            // Null shows as a no-data label; the label has no marker, so GetUserName returns it
            // unchanged.
            string buf = editValue != null ? editValue.ToString() : "[нет данных]";
            return GetUserName(buf);
        }

        public override string EditorTypeName
        {
            get { return "HyperLinkEdit"; }
        }

        static RepositoryItemPortalUser()
        {
            RegisterCustomEdit();
        }

        public RepositoryItemPortalUser()
        {
            // A single click opens the link, and the text editor is hidden, so the cell acts only
            // as a link.
            SingleClick = true;
            TextEditStyle = TextEditStyles.HideTextEditor;
            OpenLink += RepositoryItemPortalUser_OpenLink;
        }

        private void RepositoryItemPortalUser_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            if (e.EditValue != null && e.EditValue.ToString().Contains("PortalUser:"))
            {
                try
                {
                    var id = Convert.ToInt32(e.EditValue.ToString().Replace("PortalUser:", ""));
                    // Handled is set once the id has parsed and before the lookup, so the default
                    // link action is suppressed even if the lookup then fails.
                    e.Handled = true;
                    var uInfo = aisAppCoordinator.Instance.GetModule<IaisPortalIntegration>().PortalUserInfo(id, UserSource.All);
                    // The info form opens at the mouse position; any failure is ignored and no
                    // form appears.
                    var qForm = new ais7PortalUserInfoForm(uInfo, Cursor.Position);
                    qForm.Show();
                }
                catch { }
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
            // The name HyperLinkEdit and the stock control are reused, so only the repository item
            // differs from the standard editor.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("HyperLinkEdit",
                typeof(DevExpress.XtraEditors.HyperLinkEdit), typeof(RepositoryItemPortalUser),
                typeof(DevExpress.XtraEditors.ViewInfo.HyperLinkEditViewInfo), new DevExpress.XtraEditors.Drawing.HyperLinkEditPainter(), true, image));
        }
    }
}
