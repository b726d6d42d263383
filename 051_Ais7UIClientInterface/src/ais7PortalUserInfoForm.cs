/*
 * Shows a small hint-style window with a portal user's surname, first name, patronymic, phone and
 * e-mail in a headerless two-column tree styled by UpdateTreeListView. A cell that meets the
 * e-mail test gets a single-click hyperlink editor that starts a mailto: link, and every other
 * cell is read-only text. LoadConfig sets the window to a scaled 300 by 150.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ais7PortalIntegration;
using Ais7UI.Forms;
using AisModuleCoreUI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;

namespace Ais7UI.ClientInterface
{
    /// <summary>
    /// Класс ais7PortalUserInfoForm реализует форму информации о пользователе портала.
    /// </summary>
    public class ais7PortalUserInfoForm : ais7HintForm
    {
        /// <summary>
        /// The tree is the form's only content and fills the window.
        /// </summary>
        private TreeList tree = new TreeList();

        /// <summary>
        /// Инициализирует экземпляр класса ais7PortalUserInfoForm.
        /// </summary>
        /// <param name="user">Пользователь</param>
        /// <param name="position">Позиция на экране.</param>
        public ais7PortalUserInfoForm(ais7PortalUserInfo user, Point position) : base("", position)
        {
            Text = "Сведения о пользователе портала " + user.FullName();

            ais7ClientInterfaceControls.UpdateTreeListView(tree);

            // Nodes.Add places its values in column order, so column 0 holds the field label and
            // column 1 holds the user's value.
            tree.Columns.Add();
            tree.Columns.Add();
            tree.Columns[0].VisibleIndex = 1;
            tree.Columns[1].VisibleIndex = 2;

            RepositoryItem roText = new RepositoryItemTextEdit() {ReadOnly = true};

            RepositoryItemHyperLinkEdit hle = new RepositoryItemHyperLinkEdit() {SingleClick = true};
            // With the text editor hidden, a single click opens the link instead of entering edit
            // mode.
            hle.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            hle.OpenLink += (sender, e) =>
                {
                    // The cell's edit value is appended to "mailto:", which hands the link to the
                    // system mail handler.
                    var sInfo = new ProcessStartInfo("mailto:" + e.EditValue, null);
                    Process.Start(sInfo);
                };

            tree.OptionsView.ShowIndicator = false;
            tree.OptionsView.ShowRoot = false;
            tree.OptionsView.ShowColumns = false;

            Padding = new System.Windows.Forms.Padding(3);

            tree.Nodes.Add("Фамилия", user.LName);
            tree.Nodes.Add("Имя", user.FName);
            tree.Nodes.Add("Отчество", user.MName);
            tree.Nodes.Add("Контактный телефон", user.Phone);
            tree.Nodes.Add("E-mail", user.Email);

            tree.Dock = System.Windows.Forms.DockStyle.Fill;
            Controls.Add(tree);

            // Picks the editor for each cell: the hyperlink editor only where the node's second
            // value is a string containing '@' and the cell's column has VisibleIndex 1. Every
            // other cell gets the read-only text editor.
            tree.CustomNodeCellEdit += (sender, e) =>
                {
                    object o = e.Node.GetValue(1);
                    if (o is string && o.ToString().Contains('@') && e.Column.VisibleIndex == 1)
                        e.RepositoryItem = hle;
                    else
                        e.RepositoryItem = roText;
                };
        }

        protected override void LoadConfig()
        {
            using (Graphics g = CreateGraphics())
            {
                // 300 and 150 are converted through aisWindowsUI.ConvertWithScale with this form's
                // Graphics, which is disposed right after.
                Width = aisWindowsUI.ConvertWithScale(300, g);
                Height = aisWindowsUI.ConvertWithScale(150, g);
            }
        }
    }
}
