/*
 * Opens the table/column picker modally, centred on the main application window, and returns its
 * selection when Apply closes it. Any other close returns the list that was passed in. The form is
 * disposed afterwards.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using AisModuleCoreUI;

namespace AisIssoManagementUI.IssoTree
{
    public class aisIssoTreeNodeSelect
    {
        public static List<string> SelectNodes(List<string> selectedNodes)
        {
            using (var frm = new aisIssoTreeForm(selectedNodes))
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                if (frm.ShowDialog(aisUICoordinator.Instance.ApplicationForm) != DialogResult.OK)
                    return selectedNodes;
                else
                    return frm.SelectedParams;
            }
        }
    }
}
