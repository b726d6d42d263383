/*
 * Tracks one document that is extracted from the database into a local file under the user's
 * docManager folder and opened in an external program. The data arrives zipped: SaveDocument
 * unzips it to disk and records the file's write time. Start launches the associated application
 * and, when tracing, starts a background thread that polls until the file can be opened for
 * writing. EditFinished then compares write times to decide whether to offer saving. Saving zips
 * the file back and either hands the bytes to the caller's delegate or writes them into the row's
 * column.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using AisModuleCore;
using Ais7Sequrity;
using AisDatabaseCore.dbObjects;
using AisDatabaseCore;
using System.Threading;
using AisModuleCoreUI;
using AisSysUtils;
using System.IO;
using System.IO.Compression;

namespace AisIssoManagementUI.IssoDocs
{
  public partial class aisClientModuleDocManager : aisClientModule
  {
    
    public class Document
    {
      public delegate void ActionBytes(byte[] data);

      public Guid DocID { get; set; }

      /// <summary>
      /// A write more than one second after DateOpened counts as a change. For example, a file
      /// opened at 10:00:00 and written at 10:00:00.8 is still unmodified.
      /// </summary>
      public bool IsModified
      {
        get
        {
          return File.GetLastWriteTime(FileName) > DateOpened.AddSeconds(1);
        }
      }

      public string FileName
      {
        get; protected set;
      }

      public string Group
      {
        get; protected set;
      }

      public string TableName
      {
        get; protected set;
      }

      public DateTime DateOpened
      {
        get; set;
      }

      public string KeyValue
      {
        get; set;
      } 

      public string Descr
      {
        get; set;
      }

      public override string ToString()
      {
        return Descr;
      }

      string columnName;

      DataRow myRow;

      /// <summary>
      /// Object whose public UpdateOnSave method is invoked by reflection after the save question;
      /// when null, that step is skipped.
      /// </summary>
      object editItem;

      aisSaveDocDelegate saveDlg = null;


      public Document(object eItem = null)
      {
        editItem = eItem;
        DocID = Guid.NewGuid();
      }

      bool IsTerminated = false;

      /// <summary>
      /// Runs on the watcher thread. An unchanged document is simply dropped, which deletes its
      /// file; a changed one is marshalled to the UI thread for the save question.
      /// </summary>
      public void EditFinished()
      {
        if(!IsModified)
          aisAppCoordinator.Instance.GetModule<aisClientModuleDocManager>().RemoveDocFromList(this);
        else
          if(aisUICoordinator.Instance.ApplicationForm.InvokeRequired)
          aisUICoordinator.Instance.ApplicationForm.BeginInvoke(new Action(questionToSave));
        else
          questionToSave();
      }

      /// <summary>
      /// The question is asked only of users with ModifyValue access to the desktop module;
      /// otherwise the edits are discarded. The document is removed from the list in every case,
      /// and UpdateOnSave is invoked whether or not anything was saved.
      /// </summary>
      private void questionToSave()
      {
        if (aisAppCoordinator.Instance.GetModule<IaisSequrity>().GetModuleAccess(aisModuleEnum.ModDesktop) == aisAccess.ModifyValue)
          if(MessageBox.Show(String.Format("Документ \"{0}\" группы сведений \"{1}\" был изменен. Сохранить внесенные изменения в базе данных?", Descr, Group), "Менеджер документов", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            SaveDocToDB();
        aisAppCoordinator.Instance.GetModule<aisClientModuleDocManager>().RemoveDocFromList(this);

        if(editItem != null)
        {
          editItem.GetType().GetMethod("UpdateOnSave").Invoke(editItem, new object[0]);
        }
      }

      /// <summary>
      /// When DocID is set and a delegate is present, the bytes go to the delegate together with
      /// the original row, on the UI thread when needed. ms.ToArray returns a copy, so the stream
      /// can be disposed before the queued call runs. Otherwise the row is reloaded by KeyValue and
      /// its column overwritten. With skipDelete the document stays listed and its file is kept.
      /// </summary>
      internal void SaveDocToDB(bool skipDelete)
      {
        using(var ms = new MemoryStream(aisZip.ZipFile(FileName)))
        {
          if(DocID != Guid.Empty && saveDlg != null)
          {
            if(aisUICoordinator.Instance.ApplicationForm.InvokeRequired)
              aisUICoordinator.Instance.ApplicationForm.BeginInvoke(new ActionBytes(saveFileToDB), ms.ToArray());
            else
              saveFileToDB(ms.ToArray());
          }
          else
          {
            DataTable tbl = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable(TableName, KeyValue);
            tbl.Rows[0][columnName] = ms.ToArray();
            aisAppCoordinator.Instance.GetModule<IaisDatabase>().UpdateData(tbl);
          }
        }
        if(!skipDelete)
          aisAppCoordinator.Instance.GetModule<aisClientModuleDocManager>().RemoveDocFromList(this);
      }

      internal void SaveDocToDB()
      {
        SaveDocToDB(false);
      }

      private void saveFileToDB(byte[] data)
      {
        if(saveDlg != null)
          saveDlg(myRow, data);
      }

      /// <summary>
      /// Concatenates the row's key values, replaces '.', ':' and ' ' with '_', and appends nn
      /// unless it is -1. Example: keys 12 and "3.5", C_gr_constr "G", type "doc" and nn 7 give
      /// docManager\G_123_5_7.doc.
      /// </summary>
      internal static string GetFileName(aisDbTable tableInfo, DataRow row, string fileType, short nn)
      {
        string fName = "";
        foreach(object o in tableInfo.GetKeys(row))
          fName += o.ToString();

        string dir = aisAppCoordinator.UserAppDir + "\\docManager";
        foreach(char c in new char[] { '.', ':', ' ' })
        {
          fName = fName.Replace(c, '_');
        }
        return String.Format("{0}\\{1}_{2}{4}.{3}", dir, tableInfo.C_gr_constr, fName, fileType, nn == -1 ? "" : "_" + nn.ToString());
      }

      internal static string GetFileName(aisDbTable tableInfo, DataRow row, string fileType)
      {
        return GetFileName(tableInfo, row,  fileType, -1);
      }

      internal static string GetFileName(string fileName)
      {
        string dir = aisAppCoordinator.UserAppDir + "\\docManager";
        if(!Directory.Exists(dir))
          Directory.CreateDirectory(dir);
        return dir + "\\" + fileName;
      }

      /// <summary>
      /// Draws random file names until one does not exist in the folder, then unzips the data
      /// there.
      /// </summary>
      public string SaveDocument(byte[] data, string ext)
      {
        string dir = aisAppCoordinator.UserAppDir + "\\docManager\\";
        string fName = System.IO.Path.GetRandomFileName().ToString() + "." + ext;
        while(File.Exists(dir + fName))
          fName = System.IO.Path.GetRandomFileName().ToString() + "." + ext;

        return SaveDocumentFileName(data, dir + fName);
      }

      /// <summary>
      /// The data must be a zip archive that aisZip can unpack. DateOpened is taken after
      /// unzipping, so it is the baseline that IsModified compares against.
      /// </summary>
      public string SaveDocumentFileName(byte[] data, String fileName)
      {
        string dir = Path.GetDirectoryName(fileName);
        if(!Directory.Exists(dir))
          Directory.CreateDirectory(dir);

        FileName = fileName;
        using(MemoryStream ms = new MemoryStream(data))
        {
          aisZip.UnzipFile(ms, fileName);
        }
        DateOpened = File.GetLastWriteTime(FileName);
        return FileName;
      }

      /// <summary>
      /// The first name only decides which folder to create. The file actually written gets a
      /// random suffix from 0 to 999, so repeated openings of the same row get different names.
      /// </summary>
      internal string SaveDocument(aisDbTable tableInfo, DataRow row, string column, string fileType, aisSaveDocDelegate saveDlg, byte[] data)
      {

        FileName = GetFileName(tableInfo, row, fileType);
        this.myRow = row;
        this.saveDlg = saveDlg;
        KeyValue = tableInfo.GetKeysSQL(row);
        TableName = tableInfo.Name;
        this.columnName = column;
        var dir = Path.GetDirectoryName(FileName);
        if (!Directory.Exists(dir))
          Directory.CreateDirectory(dir);

        FileName = SaveDocumentFileName(data, GetFileName(tableInfo, row, fileType, (short)(new Random()).Next(1000)));

        DateOpened = File.GetLastWriteTime(FileName);
        Descr = tableInfo.GetKeysText(row);
        Group = tableInfo.Caption;

        return FileName;
      }

      internal void Terminate()
      {
        IsTerminated = true;
      }

      internal bool Start(bool withTrace = true)
      {
        try
        {
          // вне Windows файл открывает программа, сопоставленная ему в системе (xdg-open), с путем через '/'
          Process proc = Environment.OSVersion.Platform == PlatformID.Unix
            ? Process.Start("xdg-open", "\"" + FileName.Replace('\\', '/') + "\"") : Process.Start(FileName);

          // Without tracing nothing waits for the process, so a non-null handle is released at
          // once.
          if (withTrace)
          {
            (new Thread(new ParameterizedThreadStart(this.DoCheckWhenItClosed))).Start(proc);
          }
          else if (proc != null)
            proc.Dispose();
          
        }
        catch(System.ComponentModel.Win32Exception)
        {
          // A Win32Exception here is treated as meaning no application is associated with the file
          // type.
          MessageBox.Show(String.Format("Загруженному файлу не сопоставлено ни одно приложение в системе. Открыть файл невозможно"), "Документ раздела сведений \"" + Group + "\"", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return false;
        }

        return true;
      }

      /// <summary>
      /// Waits 5 seconds and for the program to go idle, then tries every 100 ms to open the file
      /// for writing; the first success means no program holds a lock on it. Failures are counted
      /// up to 360000 attempts, and Terminate ends the loop without calling EditFinished. If the
      /// very first attempt succeeds, the editor evidently does not lock the file, so the thread
      /// waits for the process to exit instead.
      /// </summary>
      public void DoCheckWhenItClosed(object proc)
      {
        Process myProc = (Process)proc;
        int timeout = 360000;

        Thread.Sleep(5000);

        if(myProc != null)
          try
          {
            myProc.WaitForInputIdle();
          }
          catch { }

        int i = 0;
        while(i < timeout && !IsTerminated)
        {
          try
          {
            FileStream fs = File.OpenWrite(FileName);
            fs.Close();
            break;
          }
          catch
          {
            i++;
          }
          Thread.Sleep(100);
        }

        if(!IsTerminated)
        {
          if(i == 0 && myProc != null)
            myProc.WaitForExit();
          EditFinished();
        }

        if(myProc != null)
          myProc.Dispose();
      }
    }
  }
}
