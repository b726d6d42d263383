using System.Windows.Forms;
using AisLog;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace Ais7UI.Logger
{
    /// <summary>
    /// Показ журнала расчёта в окне
    /// </summary>
    public static class aisClientLoggerUI
    {
        /// <summary>
        /// Список сообщений журнала (вид, сообщение) для вкладки формы
        /// </summary>
        public static TreeList ShowInTreeList(this aisClientLogger logger)
        {
            TreeList tree = new TreeList { Dock = DockStyle.Fill };
            TreeListColumn cType = tree.Columns.Add();
            cType.Caption = "Вид";
            cType.VisibleIndex = 0;
            TreeListColumn cMessage = tree.Columns.Add();
            cMessage.Caption = "Сообщение";
            cMessage.VisibleIndex = 1;
            foreach (aisClientLoggerItem item in logger)
                tree.AppendNode(new object[] { item.itemType.ToString(), item.message }, null);
            return tree;
        }
    }
}
