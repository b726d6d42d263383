/*
 * Supplies an ellipsis-button editor for tree-list cells that lets the user pick a query file in a
 * file dialog. On confirmation, the chosen path is written into the editor and into the focused
 * tree node, and only then are listeners notified.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;

namespace Ais7UserConfig
{
    public class FileSelectProvider:EditorProvider
    {
        public override RepositoryItem GetEditor()
        {
            var editor = new RepositoryItemButtonEdit();
            editor.Buttons.Clear();
            editor.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            editor.EditValueChangedFiringMode = EditValueChangedFiringMode.Default;
            // The handler casts the sender's parent to TreeList, so the editor must be hosted
            // inside a TreeList.
            editor.ButtonClick += (sender, e) =>
            {
                using (var openDialog = new OpenFileDialog() {Filter = $"Запросы {AisModuleCore.aisAppCoordinator.Instance.AppName}|*.asq"})
                {
                // Cancelling the dialog returns before anything is changed, so the cell keeps its
                // previous value.
                if (openDialog.ShowDialog(AisModuleCoreUI.aisUICoordinator.Instance.ApplicationForm) != DialogResult.OK) return;
                (sender as ButtonEdit).Text = openDialog.FileName;
                (sender as ButtonEdit).EditValue = openDialog.FileName;
                ((sender as ButtonEdit).Parent as DevExpress.XtraTreeList.TreeList).FocusedNode
                    .SetValue(((sender as ButtonEdit).Parent as DevExpress.XtraTreeList.TreeList).FocusedColumn.VisibleIndex,
                        openDialog.FileName);
                ((sender as ButtonEdit).Parent as DevExpress.XtraTreeList.TreeList).PostEditor();
                // Runs after the node value is set and the editor is posted, so listeners see the
                // committed path.
                invokeValueChanged(sender);
                }
            };
            return editor;
        }
    }
}
