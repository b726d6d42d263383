using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AisIssoCore.IssoTree;
using AisKniga;
using AisSysUtils;
using AisModuleCore;
using Ais7UI.ClientInterface;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace AisClientModuleIssoView
{
    /// <summary>
    /// Книга сооружения (I_KNIGA): слева - книга (029 aisKnigaItems: папки, документы, пояснительные записки к оценке
    /// состояния и к точкам проверки), справа - записи раздела. "Открыть документ" открывает документ узла книги через
    /// менеджер документов (aisKnigaItem.Open), измененный документ записывается обратно (aisKnigaItem.UpdateDocData);
    /// "Добавить документ" добавляет в выбранную папку документ из файла
    /// </summary>
    public class aisIssoPartObject_I_KNIGA : aisIssoPartObject
    {
        protected BarButtonItem bOpenDoc = ais7ClientInterfaceControls.CreateButton("Открыть документ", "Открыть документ записи во внешней программе", null, null);
        protected BarButtonItem bAddDoc = ais7ClientInterfaceControls.CreateButton("Добавить документ", "Добавить в книгу документ из файла", null, null);

        protected aisKnigaItems kniga;
        protected TreeList bookTree = new TreeList { Dock = DockStyle.Left, Width = 320 };

        public aisIssoPartObject_I_KNIGA(aisIssoViewForm form)
            : base(form)
        {
            bookTree.Columns.Add(new DevExpress.XtraTreeList.Columns.TreeListColumn { Caption = "Книга ИССО", Visible = true });
            bookTree.DoubleClick += (sender, e) => OpenDocument();
            bOpenDoc.ItemClick += (sender, e) => OpenDocument();
            bAddDoc.ItemClick += (sender, e) =>
            {
                using (var dlg = new OpenFileDialog { Title = "Документ книги ИССО" })
                    if (dlg.ShowDialog() == DialogResult.OK)
                        try { AddDocument(dlg.FileName); }
                        catch (Exception ex) { MessageBox.Show(ex.Message, Object.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
            };
        }

        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);
            myGroup.ItemLinks.Add(bOpenDoc, true);
            if (Object.NodeTable.Access == aisAccess.withAccess && AllowEdit)
                myGroup.ItemLinks.Add(bAddDoc);
        }

        public override void AlignControls()
        {
            base.AlignControls();
            Controls.Add(bookTree);
            FillBook();
        }

        /// <summary>
        /// Книга сооружения в дереве: папки с вложенными папками и документами, затем документы вне папок
        /// </summary>
        protected void FillBook()
        {
            kniga = new aisKnigaItems();
            kniga.LoadEx(CIsso);
            bookTree.BeginUpdate();
            bookTree.Nodes.Clear();
            addNodes(null, null);
            bookTree.EndUpdate();
        }

        void addNodes(aisKnigaFolderItem folder, TreeListNode parent)
        {
            var compare = new aisKnigaCompare();
            foreach (aisKnigaFolderItem f in kniga.SubFolders(folder).OrderBy(i => i.name))
                addNodes(f, bookTree.AppendNode(new object[] { f }, parent));
            foreach (aisKnigaItem i in kniga.Files(folder).OrderBy(i => i, Comparer<aisKnigaItem>.Create((a, b) => compare.Compare(a, b, 0, true))))
                bookTree.AppendNode(new object[] { i }, parent);
        }

        /// <summary>
        /// Открывает документ выбранного узла книги (false - узел не документ или документа в записи нет)
        /// </summary>
        public bool OpenDocument()
        {
            var item = bookTree.FocusedNode?.GetValue(0) as aisKnigaItem;
            if (item == null || !item.HasData) return false;
            Guid id = item.Open(item.ReadOnly ? null : (aisSaveDocDelegate)((row, data) =>
            {
                item.UpdateDocData(data);
                RefreshTableInfo(Object.NodeTable.Name);
            }));
            if (id == Guid.Empty) return false;
            OpenedDocID.Add(id);
            return true;
        }

        /// <summary>
        /// Добавляет в выбранную папку книги (иначе - вне папок) документ из файла; запись сразу пишется в базу
        /// </summary>
        public aisKnigaItem AddDocument(string fileName)
        {
            var folder = bookTree.FocusedNode?.GetValue(0) as aisKnigaFolderItem;
            aisKnigaItem item = kniga.AddFile(fileName, CIsso, folder != null && folder.n > 0 ? folder.n : -1);
            RefreshTableInfo(Object.NodeTable.Name);
            FillBook();
            bookTree.FocusedNode = bookTree.LocateNode(n => n.GetValue(0) is aisKnigaItem i && i.GetType() == typeof(aisKnigaItem) && i.n == item.n);
            return item;
        }
    }
}
