/*
 * Writes document bytes to a file, opens it in the application the system associates with its
 * extension, and watches on a background thread until that application releases the file.
 * SaveDocument or SaveDocumentFileName must run first. They set FileName, which Start, the watcher
 * and IsModified all read, and they store the file's write time in DateOpened for later
 * comparison.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using AisModuleCore;
using Ais7Utils.Properties;

namespace Ais7Utils
{
    public class ais7Document
    {
        public string FileName { get; protected set; }
        public DateTime DateOpened { get; set; }
        /// <summary>
        /// True only when the file was written more than one second after DateOpened: opened at
        /// 10:00:00 and saved at 10:00:00.8 gives false, while a save at 10:00:01.5 gives true.
        /// </summary>
        public bool IsModified { get => File.GetLastWriteTime(FileName) > DateOpened.AddSeconds(1); }
        public string Group { get; protected set; }

        public string SaveDocument(byte[] data, string ext)
        {
            string userPath = aisAppCoordinator.UserAppDir + @"\docManager\";
            // The random name keeps its own dot part, so the result looks like "abcd1234.xyz.pdf".
            // The loop draws again until no file with that name exists in the folder.
            string fileName = Path.GetRandomFileName() + "." + ext;
            while (File.Exists(userPath + fileName))
                fileName = Path.GetRandomFileName() + "." + ext;

            return SaveDocumentFileName(data, userPath + fileName);
        }

        public string SaveDocumentFileName(byte[] data, string fileName)
        {
            //create the document's directory if it does not exist
            if (!Directory.Exists(Path.GetDirectoryName(fileName)))
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));

            FileName = fileName;

            bool ok = false;

            while (!ok)
            {
                try
                {
                    File.WriteAllBytes(FileName, data);
                    ok = true;
                }
                catch { throw; }

                if (!ok)
                    FileName = fileName;
            }

            // DateOpened is read back from the file itself, so IsModified compares two file-system
            // timestamps.
            DateOpened = File.GetLastWriteTime(FileName);
            return FileName;
        }

        bool IsTerminated = false;

        public void DoCheckWhenItClosed(Object proc)
        {
            Process process = (Process)proc;

            //maximum wait: 360000 * 0.1s == 1 hour
            int n = 360000;


            //sleep up to 5 seconds. The recipe says that it is better
            System.Threading.Thread.Sleep(5000);

            //Here is another attempt to enforce the call to the editor
            if (process != null)
            {
                try
                {
                    process.WaitForInputIdle();
                }
                catch
                {
                }
            }

            int i = 0;

            // Opening for write fails while another process holds the file. Each failure counts as
            // one attempt, and the loop ends at the first successful open or after n attempts.
            while (i < n && !IsTerminated)
            {
                try
                {
                    //try to write in an exclusive mode
                    FileStream fs = File.OpenWrite(FileName);
                    fs.Close();
                    break;
                }
                catch
                {
                    i++;
                }

                System.Threading.Thread.Sleep(100);
            }

            // If the very first open succeeded, the file never looked busy, so the thread waits
            // for the started process itself to exit instead.
            if (!IsTerminated)
            {
                //If succeeded at once, take advantage of WaitForExit method
                if (i == 0 && process != null)
                    process.WaitForExit();
            }
        }


        public bool Start(bool withTrace = true)
        {
            try
            {
                Process process = Process.Start(FileName);
                // Process.Start can return null when no new process is started. The watcher
                // accepts null and then skips both the idle wait and WaitForExit.
                if (withTrace) new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(DoCheckWhenItClosed)) { IsBackground = true }.Start(process);
            }
            catch (Win32Exception)
            {
                MessageBox.Show(
                    string.Format("Загруженному файлу ({0}) не сопоставлено ни одно " +
                     "приложение в системе. Открыть файл невозможно", Path.GetExtension(FileName)),
                    "Документ раздела сведений \"" + Group + "\"",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
    }
}
