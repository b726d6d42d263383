/*
 * Client module that keeps the list of documents opened for editing in external programs and owns
 * the window that shows them. OpenDocument writes a document to disk, starts it and lists it. Each
 * Document reports back through RemoveDocFromList, which deletes its temporary file and refreshes
 * the window on the UI thread. On application close the module asks before exiting while documents
 * remain, and Terminate stops every watcher.
 */
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisModuleCore;
using AisModuleCoreUI;
using Ais7Sequrity;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.IO.Compression;
using AisSysUtils;

namespace AisIssoManagementUI.IssoDocs
{
  public partial class aisClientModuleDocManager : aisClientModule
  {
    public aisClientModuleDocManager()
    {
      aisFormDocManager f = new aisFormDocManager();

      docMForm = f;
      docList = new List<Document>();
      f.TopMost = true;

      InitBars();
    }

    private void InitBars()
    {
      bDocManager = Ais7UI.ClientInterface.ais7ClientInterfaceControls.CreateButton("Менеджер документов", "Менеджер открытых для редактирования во внешних программах документов", null, Properties.Resources.docManager);
      bDocManager.ItemClick += (sender, e) =>
      {
        // With an empty list only a message is shown. The window opens only when the document
        // manager module type is loaded.
        if(aisAppCoordinator.Instance.GetModule<aisClientModuleDocManager>().docList.Count == 0)
        {
          MessageBox.Show("На данный момент документы, открытые во внешних программах, отсутствуют", "Менеджер документов", MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
        }
        if(aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.ModDocMgr, false))
          aisAppCoordinator.Instance.GetModule<aisClientModuleDocManager>().ShowForm();
      };
    }

    aisFormDocManager docMForm = null;

    private List<Document> docList = null;

    DevExpress.XtraBars.BarButtonItem bDocManager = null;

    internal int Count { get { return docList.Count; } }

    public override bool Start(aisModuleParams mParams)
    {
      // With documents listed, the user is asked whether to exit. No cancels closing and shows the
      // window; Yes stops every watcher so no save question follows. A cancel already set by
      // another handler is kept.
      aisUICoordinator.Instance.ApplicationForm.FormClosing += (sender, e) =>
      {
                DialogResult dr = DialogResult.Yes;
                if(Count > 0)
        {
                    dr = MessageBox.Show(String.Format("В менеджере документов есть открытые и возможно не сохраненные документы. Завершить работу \"{0}\"?", aisAppCoordinator.Instance.AppName), "Менеджер документов", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if(dr == DialogResult.No)
            ShowForm();
          else
            Terminate();
        }
        e.Cancel = e.Cancel || dr != DialogResult.Yes;
      };

      return true;
    }

    public void ShowForm()
    {
      if(aisUICoordinator.Instance.ApplicationForm.InvokeRequired)
        aisUICoordinator.Instance.ApplicationForm.BeginInvoke(new Action(showForm));
      else
        showForm();
    }

    /// <summary>
    /// A window closed by the user is disposed, so a new one is created. An empty list closes the
    /// window instead of showing it.
    /// </summary>
    private void showForm()
    {
      try
      {
        if(docMForm.IsDisposed)
        {
          docMForm = new aisFormDocManager();
          docMForm.TopMost = true;
        }
        docMForm.FillTree(docList);
        if(docList.Count == 0)
        {
          if(docMForm.Visible)
            docMForm.Close();
          return;
        }

        docMForm.MdiParent = aisUICoordinator.Instance.ApplicationForm;
        docMForm.Show();
      } catch
      {
        MessageBox.Show("Ошибка при отображении окна модуля. Попробуйте еще раз.", "Менеджер документов", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    /// <summary>
    /// The temporary file is deleted first; a file that is still locked is left in place without
    /// any message. silent skips refreshing the window, for callers that update the tree
    /// themselves.
    /// </summary>
    internal void RemoveDocFromList(Document doc, bool silent = false)
    {
      if(File.Exists(doc.FileName))
      {
        try
        {
          File.Delete(doc.FileName);
        } catch { }
      }
      docList.Remove(doc);
      if(!silent)
        if(aisUICoordinator.Instance.ApplicationForm.InvokeRequired)
          aisUICoordinator.Instance.ApplicationForm.BeginInvoke(new Action(showForm));
        else
          showForm();
    }

    public string SaveTitle(int cisso, byte[] data, string fileType)
    {
        string fileName = Document.GetFileName( String.Format("{0}_title.{1}", cisso, fileType ) );
      return null;
    }
    /// <summary>
    /// Reads the i_kniga row for the structure and number and opens its docu column, using the file
    /// type stored in filetype.
    /// </summary>
    public Guid OpenKniga(int cisso, int n, byte[] data, aisSaveDocDelegate saveDlg)
    {
      var tableInfo = aisAppCoordinator.Instance.GetModule<aisSequrityClient>().DbTableInfo("i_kniga");
      var row = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(String.Format("select * from i_kniga where c_isso = {0} and n = {1}", cisso, n)).Select().FirstOrDefault();
      string fileType = row["filetype"].ToString();
      return OpenDocument(tableInfo, row, "docu", fileType, saveDlg, data);
    }

    /// <summary>
    /// A document with the same key and table that is already listed is refused, and Guid.Empty is
    /// returned. A new document is listed only if Start succeeded, while its DocID is returned
    /// either way.
    /// </summary>
    public Guid OpenDocument(aisDbTable tableInfo, DataRow row, string column, string fileType, aisSaveDocDelegate saveDlg, byte[] data)
    {
      string keyValue = tableInfo.GetKeysSQL(row);
      foreach(Document dc in docList)
        if(dc.KeyValue == keyValue && dc.TableName == tableInfo.Name)
        {
          MessageBox.Show("Открываемый Вами документ уже редактируется. Повторное открытие документа не разрешается", "Менеджер документов", MessageBoxButtons.OK, MessageBoxIcon.Information);
          return Guid.Empty;
        }

      Document doc = new Document();
      doc.SaveDocument(tableInfo, row, column, fileType, saveDlg, data);
      if(doc.Start())
        docList.Add(doc);
      return doc.DocID;
    }

    /// <summary>
    /// View-only opening: the file is written under a random name and started without tracing, and
    /// it is never listed.
    /// </summary>
    public void OpenDocument(byte[] docData, string docExt)
    {
      Document doc = new Document();

      doc.SaveDocument(docData, docExt);

      doc.Start(false);
    }

    public override void Terminate()
    {
      foreach(Document dc in docList)
        dc.Terminate();
      base.Terminate();
    }

    /// <summary>
    /// Clearing the DocID makes a later save bypass the delegate and write straight into the table
    /// column.
    /// </summary>
    public void ClearGuids(List<Guid> list)
    {
      foreach(Guid g in list)
        foreach(Document dc in docList)
          if(dc.DocID == g)
            dc.DocID = Guid.Empty;
    }

    public override aisStartOrder StartOrder()
    {
      return aisStartOrder.After_UI;
    }
  }
}
