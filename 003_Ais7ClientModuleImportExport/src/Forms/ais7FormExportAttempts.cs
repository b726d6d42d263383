/*
 * Lists export requests to the central server in a tree list, one root node per request, and
 * offers a right-click menu on each row to build a PDF report, download the request's file in
 * chunks, or delete that file from the server. Each node keeps the request object in column 0, the
 * raw status in column 5 and the file name in column 6, and the handlers read these by index. The
 * menu handler focuses the clicked node first, because every action handler works on the focused
 * node.
 */
namespace Ais7ClientModuleImportExport.Forms
{
    using AisModuleCore;
    using AisModuleCoreUI;
    using AisSysUtils;
    using Ais7IssoManagement.Requests;
    using Ais7Utils;
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.Utils.Menu;
    using DevExpress.XtraTreeList;
    using Ais7UI;
    using System.IO;


    /// <summary>
    /// Задания на экспорт сведений в центральную БД (на сервер)
    /// </summary>
    public partial class ais7FormExportAttempts : ais7ClientModuleForm
    {
        /// <summary>
        /// Интерфейс модуля экспорта на сервер
        /// </summary>
        Iais7ExportIssoToServer export;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="att"></param>
        public ais7FormExportAttempts(ais7RemoteExport[] att, Iais7ExportIssoToServer export)
        {
            this.export = export;
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            treeListExports.OptionsView.ShowIndicator = false;
            foreach (var i in att)
            {
                var status = aisEnum.GetEnumDescription(i.RequestStatus);
                // The values follow the designer's column order, so column 0 holds the whole
                // request, column 5 the status enum and column 6 the file name; a null parent
                // makes each node a root node.
                treeListExports.AppendNode(new object[] { i, status, i.Person, i.IssoCount, i.Comments, i.RequestStatus, i.FileName }, null);
            }
        }

        /// <summary>
        /// Формирование отчетного документа об успешно загруженном экспорт-файле
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simpleButtonCreateReport_Click(object sender, EventArgs e)
        {
            // This works only because the popup handler has already focused the node that was
            // right-clicked.
            var request = (ais7RemoteExport)treeListExports.FocusedNode.GetValue(0);
            // The returned bytes are saved as a pdf document and then opened.
            var bytes = export.CreateReport(request.Id).ToArray();
            ais7Document doc = new ais7Document();
            doc.SaveDocument(bytes, "pdf");
            doc.Start(false);
        }

        /// <summary>
        /// Выгрузка файла с серверра на локальный диск
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simpleButtonGetFile_Click(object sender, EventArgs e)
        {
            SaveFileDialog exportSaveDialog = new SaveFileDialog
            {
                Filter = $"Файлы экспорта данных {aisAppCoordinator.Instance.AppName}|*.bin"
            };
            if (exportSaveDialog.ShowDialog() != DialogResult.OK)
                return;
            var request = (ais7RemoteExport)treeListExports.FocusedNode.GetValue(0);
            string fileName = exportSaveDialog.GetFileName();
            // An existing file is emptied first because every chunk below is appended; without
            // this the old contents would stay in front of the download.
            if (File.Exists(fileName))
                File.WriteAllBytes(fileName, new byte[] { });
            // The progress maximum is in whole megabytes plus one, so a file of 2,500,000 bytes
            // gives 2 + 1 = 3.
            long fileSize = export.GetFileSize(request.Id) / (long)1000000 + 1;
            using (aisProgressPanel panel = aisProgressPanel.Start(Text, "Выполняется загрузка файла. Ожидайте...", true, (int)fileSize))
            {
                long offset = 0;
                while (true)
                {
                    // Each chunk begins with two marker bytes before its payload, so only the
                    // payload is written, and the offset grows by the payload length so the next
                    // request continues from there.
                    byte[] chunk = export.GetFile(request.Id, offset);
                    using (FileStream stream = new FileStream(fileName, FileMode.Append))
                    {
                        stream.Write(chunk, 2, chunk.Count() - 2);
                    }
                    offset += (long)(chunk.Count() - 2);
                    if (panel != null)
                    {
                        // The progress position is the number of whole megabytes received so far.
                        panel.SetProgress((int)(offset / 1000000));
                        // If the user cancels, the partly written file is deleted and nothing is
                        // kept.
                        if (panel.Terminated)
                        {
                            File.Delete(fileName);
                            return;
                        }
                    }
                    // The loop stops only when a chunk's first two bytes are 224 and 240, so that
                    // chunk is still written before the loop ends.
                    if (chunk[0] == 224 && chunk[1] == 240)
                        break;
                }
            }
        }

        /// <summary>
        /// Удалить файл с сервера.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simpleButtonRemoveFile_Click(object sender, EventArgs e)
        {
            var request = (ais7RemoteExport)treeListExports.FocusedNode.GetValue(0);
            export.RemoveFile(request.Id);
            // Clearing column 6 hides the download and delete items the next time the menu opens
            // for this row.
            treeListExports.FocusedNode.SetValue(6, null);
            MessageBox.Show($"Файл задания №{request.Id} от {request.DatePost.ToString("dd.MM.yyyy")} с вашего сервера удален", Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Вывод контекстного меню по правой кнопке мыши.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeListExports_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            TreeListHitInfo hitInfo = treeListExports.CalcHitInfo(e.Point);
            // A right-click outside any node shows no menu at all.
            if (hitInfo.Node == null)
            {
                e.Allow = false;
                return;
            }
            else
            {
                e.Allow = true;
                treeListExports.FocusedNode = hitInfo.Node;
                object obj = hitInfo.Node.GetValue(5);
                // Column 5 holds the enum value itself, so the cast unboxes it directly.
                ais7ExportStatus status = (ais7ExportStatus)obj;
                if (status == ais7ExportStatus.Delivered)
                {
                    // только полностью загруженные файлы можно распечатать
                    e.Menu.Items.Add(new DXMenuItem("Сформировать отчетный документ", simpleButtonCreateReport_Click));
                }
                // A null file name means no file is kept on the server, so both file items are
                // offered only when a name is present.
                string fileName = (string)hitInfo.Node.GetValue(6);
                if (fileName != null)
                {
                    // если файл на сервере есть
                    e.Menu.Items.Add(new DXMenuItem("Загрузить файл на локальный диск", (r, k) => simpleButtonGetFile_Click(r, k)));
                    // Возможность удаления файла с сервера
                    e.Menu.Items.Add(new DXMenuItem("Удалить экспортный файл с сервера", (r, k) => simpleButtonRemoveFile_Click(r, k)));
                }
            }
        }
    }
}
