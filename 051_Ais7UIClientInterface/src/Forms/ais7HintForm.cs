using System.Drawing;
using System.Windows.Forms;
using AisModuleCoreUI;

namespace Ais7UI.Forms
{
    /// <summary>
    /// Всплывающее окно сведений: открывается в указанной точке экрана и закрывается, когда теряет фокус
    /// </summary>
    public class ais7HintForm : ais7ClientModuleForm
    {
        public ais7HintForm(string caption, Point position)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.Manual;
            Location = position;
            Deactivate += (s, e) => Close();
        }
    }
}
