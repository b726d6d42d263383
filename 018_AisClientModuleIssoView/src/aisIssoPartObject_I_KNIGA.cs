using System;
using System.Data;
using AisDatabaseCore.WCF;
using AisIssoCore.IssoTree;
using AisIssoManagementUI.IssoDocs;
using AisModuleCore;
using Ais7UI.ClientInterface;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

namespace AisClientModuleIssoView
{
    /// <summary>
    /// Книга сооружения (I_KNIGA): записи - документы; "Открыть документ" открывает документ записи через
    /// менеджер документов, изменённый документ записывается обратно в запись (DOCU)
    /// </summary>
    public class aisIssoPartObject_I_KNIGA : aisIssoPartObject
    {
        protected BarButtonItem bOpenDoc = ais7ClientInterfaceControls.CreateButton("Открыть документ", "Открыть документ записи во внешней программе", null, null);

        public aisIssoPartObject_I_KNIGA(aisIssoViewForm form)
            : base(form)
        {
            bOpenDoc.ItemClick += (sender, e) => OpenDocument();
        }

        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);
            myGroup.ItemLinks.Add(bOpenDoc, true);
        }

        /// <summary>
        /// Открывает документ текущей записи (false - записи нет)
        /// </summary>
        public bool OpenDocument()
        {
            DataRow row = rootGrid.FocusedRecord;
            if (row == null || row.RowState == DataRowState.Detached) return false;
            int n = Convert.ToInt32(row["n"]);
            aisAppCoordinator.Instance.GetModule<aisClientModuleDocManager>().OpenKniga(CIsso, n, null, (r, data) =>
            {
                r["docu"] = data;
                r.Table.TableName = Object.NodeTable.Name;
                aisAppCoordinator.Instance.GetModule<aisDatabaseClient>().UpdateData(r.Table);
            });
            return true;
        }
    }
}
