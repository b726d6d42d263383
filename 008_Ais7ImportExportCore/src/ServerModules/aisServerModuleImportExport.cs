/*
 * Server module that registers the console commands IMPORT and EXPORT with the command manager
 * when started, and runs the binary import or export they request. export checks its arguments,
 * loads the ISSO list from a list file, removes any existing output file and hands off to
 * doExport; import checks that the file exists and calls doImport. doImport opens the file through
 * BinaryFileContents, builds an import operation from the file's header and I_ISSO table, runs it
 * asynchronously and waits for it, timing and logging each step. The remaining interface members
 * return fixed values or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using Ais7Admin;
using Ais7ImportExportCore.FileContents;
using Ais7Utils;
using System.IO;
using Ais7ImportExportCore.Targets;

namespace Ais7ImportExportCore.ServerModules
{
    public class aisServerModuleImportExport : IaisServerModule
    {
        public bool Equals(aisModuleParams mParams)
        {
            return true;
        }

        public Type getWCFInterface()
        {
            return null;
        }

        public aisModuleInitResult Init()
        {
            return aisModuleInitResult.IMR_OK;
        }

        public void SendMessage(int MessageId, object MessageData)
        {

        }

        public bool Start(aisModuleParams mParams)
        {
            aisAppCoordinator.Instance.GetModule<ais7CommandManager>().Register("IMPORT", new ais7CCMD { cmd = import, description = "Импорт файла данных" });
            aisAppCoordinator.Instance.GetModule<ais7CommandManager>().Register("EXPORT", new ais7CCMD { cmd = export, description = "Экспорт данных в файл" });

            return true;
        }

        public aisStartOrder StartOrder()
        {
            // The start order is 1000 above STO_SERVER.
            return aisStartOrder.STO_SERVER + 1000;
        }

        public bool StoreItInCollection()
        {
            return false;
        }

        public void Terminate()
        {

        }

        public void UpdateParams(aisModuleParams mParams)
        {
        }

        internal void export(string[] plist)
        {
            if (plist.Length != 0)
            {
                // Argument 1 is the data file to write and argument 2 the ISSO list file; both are
                // required.
                string fileName = plist.First();
                int[] issoList = null;
                // The list file must exist; otherwise usage is printed and nothing is written.
                if (plist.Length > 1 && File.Exists(plist[1])) issoList = ais7WorkListFile.Load(plist[1]);
                else
                {
                    Console.WriteLine("Файл списка ИССО не указан. Использование: export [файл данных] [файл списка ИССО]");
                    return;
                }

                if (File.Exists(fileName))
                {
                    try
                    {
                        // An existing output file is deleted first; if that fails, the error is
                        // logged and the export is abandoned.
                        File.Delete(fileName);
                    }
                    catch (Exception ex)
                    {
                        aisLogger.Write(ex);
                        return;
                    }
                }

                doExport(fileName, issoList);
            }
            else {
                Console.WriteLine("Использование: export [файл данных] [файл списка ИССО]");
                
            }
        }

        internal void import(string[] plist)
        {
            // Needs an existing data file as the first argument; otherwise only usage is printed.
            if (plist.Length == 0 || !File.Exists(plist.First()))
            {
                Console.WriteLine("Использование: import [файл данных]");
            }
            else doImport(plist.First());
        }

        private bool isSkipped()
        {
            return false;
        }

        internal void doExport(string fileName, int[] issoList)
        {

            Stopwatch swTotal = new Stopwatch();
            swTotal.Start();
            var operation = new ais7OperationExportBin(issoList, fileName);
            


            ais7ImportExportOperationList list = ais7ImportExportOperationList.CreateList(null, isSkipped, OperationType.Export);
            // The total time is logged only when the list raises Completed.
            list.Completed += (_, __) =>
            {
                swTotal.Stop();
                aisLogger.Write(
                    $"Экспорт данных в {fileName} завершен, общее время {swTotal.Elapsed}");
            };
            list.Run(operation);
        }

        internal void doImport(string fileName)
        {
            try {
                Stopwatch swTotal = new Stopwatch();
                swTotal.Start();
                // Constructing BinaryFileContents scans the whole file and keeps it open; the
                // using block closes it only after the wait loop below sees the import finish.
                using (BinaryFileContents fileContents = new BinaryFileContents(fileName))
                {
                    ais7IssoToImportList updateIssoList = new ais7IssoToImportList();
                    // The ISSO numbers come from the file header, with null names.
                    updateIssoList.AddRange(fileContents.header.issolist.ConvertAll(isso => new ais7IssoToImport(isso, null)));
                    var operation = new ais7OperationImportDataBin(updateIssoList, fileContents);
                    operation.dbImport = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                    // Reading IssoList seeks to and reads the file's I_ISSO table.
                    operation.issoListToImport = fileContents.IssoList.ToList().ConvertAll(i => i.cIsso).ToList();
                    ais7ImportExportOperationList list = ais7ImportExportOperationList.CreateList(null, () => false, OperationType.Import);
                    // Reading IssoList moved the shared stream position, so it is reset to the
                    // start before the import reads the file.
                    fileContents.Position = 0;
                    aisLogger.Write("Импорт файла " + Path.GetFileName(fileName));
                    Stopwatch sw = new Stopwatch();
                    // Before each item is imported, its table is granted read-write access and the
                    // per-item stopwatch restarts.
                    list.OperationStart += (s, e) => 
                    {
                        sw.Reset();
                        sw.Start();
                        ((s as ais7BaseItem).TableInfo as aisDbObject).GrantAccess(aisAccess.RW);
                    };
                    list.OperationFinished += (s, e) =>
                    {
                        sw.Stop();
                        // Only senders that are ais7BaseItem get a per-item timing line.
                        if (s is ais7BaseItem) aisLogger.Write("Импорт группы параметров " + (s as ais7BaseItem).Caption + " из " + Path.GetFileName(fileName) + " занял " + sw.Elapsed.TotalSeconds.ToString("F2") + "сек.");
                    };
                    list.Completed += (_, __) => 
                    {
                        swTotal.Stop();
                        aisLogger.Write(
                            $"Импорт файла {Path.GetFileName(fileName)} завершен, общее время {swTotal.Elapsed}");
                    };                    
                    operation.OpType = ais7OperationType.ImportData;


                    // RunAsync returns at once; polling every 100 ms blocks this thread until
                    // completion, so fileContents is not disposed while the import still reads it.
                    IEAsync result = list.RunAsync(operation);
                    
                    while (!result.Completed) System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a file that cannot be opened or parsed, is logged and not
                // rethrown.
                aisLogger.Write(ex);
            }
        }
    }
}
