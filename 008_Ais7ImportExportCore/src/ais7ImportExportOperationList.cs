/*
 * Runs a list of import and export operations strictly one after another: the OperationFinished
 * handler of each operation starts the next one. The list also raises its own events for the whole
 * run and for each step. CreateList builds the list from attributes: it finds the class marked
 * with the requested OperationType, adds that class's before-operations, then one instance per
 * table, and then its additional operations. RunAsync starts the first operation and returns an
 * IEAsync whose Completed flag is set after the last operation finishes or after termination; Run
 * waits by polling that flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using System.Threading;
using AisDatabaseCore;
using AisDatabaseCore.Drivers;
using AisDatabaseCore.dbObjects;
using AisModuleCore;
using Ais7Sequrity;

namespace Ais7ImportExportCore
{
    /// <summary>
    /// Completion flag shared with the caller. The same instance is reset and reused on every run
    /// of the list.
    /// </summary>
    public class IEAsync
    {
        public bool Completed { get; internal set; } = false;
    }


    public class ais7ImportExportOperationList
    {
        private List<ais7IEOperationBase> operations = new List<ais7IEOperationBase>();
        private int current = 0;
        public ais7OperationExport param { get; protected set; }
        private bool terminated = false;

        /// <summary>
        /// Событие происходит после окончания всех операций
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Событие происходит перед запуском первой операции
        /// </summary>
        public event EventHandler BeforeStart;

        /// <summary>
        /// Событие происходит при окончании каждой операции
        /// </summary>
        public event EventHandler<OperationEventArgs> OperationFinished;

        /// <summary>
        /// Событие вызывается в процессе выполнения каждой операции
        /// </summary>
        public event EventHandler<OperationProgressEventArgs> OperationProgress;

        /// <summary>
        /// Происходит перед запуском операции
        /// </summary>
        public event EventHandler OperationStart;

        /// <summary>
        /// Происходит во время выполнения каждой операции для обработки таблиц
        /// </summary>
        public event EventHandler<OperationHandleEventArgs> OperationHandle;

        /// <summary>
        /// Runs on whatever thread the finished operation raised its event from. It advances
        /// current, reports the finished operation, then stops if terminated, starts the next
        /// operation, or raises Completed. For example, with 3 operations, current reaches 3 after
        /// the third finishes, and the list completes.
        /// </summary>
        private void onOperationFinished(object sender, OperationEventArgs e)
        {
            current++;
            OperationFinished?.Invoke(this.operations[current - 1], e);
            // Termination only takes effect between operations. It sets the flag without raising
            // the Completed event.
            if (terminated)
            {
                this.result.Completed = true;
            }
            else if (current < operations.Count)
            {
                OperationStart?.Invoke(this.operations[current], new EventArgs());
                this.operations[current].Start(param);
            }
            else
            {
                Completed?.Invoke(this, new EventArgs());
                this.result.Completed = true;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return (IEnumerator)operations.GetEnumerator();
        }

        public long Size
        {
            get
            {
                return operations.Count;
            }
        }

        /// <summary>
        /// Equals the index of the running operation, which is also the number of operations
        /// already finished.
        /// </summary>
        public long Current
        {
            get
            {
                return current;
            }
        }

        /// <summary>
        /// The list forwards each added operation's events. Operations must be added before
        /// RunAsync, and adding the same operation twice subscribes its handlers twice.
        /// </summary>
        public void Add(ais7IEOperationBase operation)
        {
            operations.Add(operation);
            operation.OperationFinished += new EventHandler<OperationEventArgs>(this.onOperationFinished);
            operation.OperationProgress += new EventHandler<OperationProgressEventArgs>(this.onOperationProgress);
            operation.OperationHandle += new EventHandler<OperationHandleEventArgs>(this.onOperationHandle);
        }

        private void onOperationHandle(object sender, OperationHandleEventArgs e)
        {
            OperationHandle?.Invoke(sender, e);
        }

        private void onOperationProgress(object sender, OperationProgressEventArgs e)
        {
            OperationProgress?.Invoke(sender, e);
        }


        private IEAsync result = new IEAsync();
        /// <summary>
        /// Resets the position, the termination flag and the completion flag, then starts the first
        /// operation and returns without waiting. The list must contain at least one operation.
        /// </summary>
        public IEAsync RunAsync(ais7OperationExport operationParam)
        {
            this.param = operationParam;
            current = 0;
            terminated = false;
            result.Completed = false;

            BeforeStart?.Invoke(this, new EventArgs());

            OperationStart?.Invoke(this.operations[current], new EventArgs());
            this.operations[0].Start(param);
            
            return result;
        }

        /// <summary>
        /// Blocks the calling thread, checking the flag every 100 ms until the last operation
        /// finishes or termination is seen.
        /// </summary>
        public void Run(ais7OperationExport operationParam)
        {
            var operationResult = RunAsync(operationParam);
            while (!operationResult.Completed)
                Thread.Sleep(100);
        }

        public static ais7ImportExportOperationList CreateList(AisLog.IaisLogger logger, ais7IEOperationBase.DIsSkipped isSkipped, OperationType type)
        {
            ais7ImportExportOperationList result = new ais7ImportExportOperationList();
            
                    IaisDatabase iDatabase = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>();



            // Every type deriving from ais7IEOperationBase that carries ImportExportAttribute.
            List<Type> classes = IAis7Connect.ais7Assembly.GetTypes<ais7IEOperationBase, ImportExportAttribute>(a => a.Length > 0, null, "ImportExport").ToList();

            // Найдем класс, реализующий операцию заданного типа
            Type operationClass =
                classes.Find(delegate (Type item) {
                    ImportExportAttribute opAttribute = (ImportExportAttribute)item.GetCustomAttributes(typeof(ImportExportAttribute), false).First();
                    return opAttribute.OpType == type;
                });



			// Before-operations are created with (logger, isSkipped) only and run ahead of all the
			// table operations.
			foreach (object att in operationClass.GetCustomAttributes(typeof(ImportExportBeforeOperationAttribute), false))
            {
                ImportExportBeforeOperationAttribute attributesBO = att as ImportExportBeforeOperationAttribute;

                result.Add((ais7IEOperationBase)Activator.CreateInstance(attributesBO.OperationType, new object[] { logger, isSkipped }));
            }
                

            // For everything except FullExport, the tables come from v_gr_constr_main, and the
            // operations run in c_gr_constr order.
            if (type != OperationType.FullExport)
            {
                foreach (DataRow dataRow in iDatabase.ExecSQLReader(
                                "select n_gr_constr from v_gr_constr_main order by c_gr_constr").Rows)
                {
                    string importClass = dataRow[0].ToString();

                    aisDataTableDriver driver = aisDataTableDriver.Create(importClass);
                    if (driver.SkipExportData)
                        continue;

                    // A name starting with 'v' is swapped for the 'i' form, so for example "vx"
                    // becomes "ix".
                    if (importClass[0] == 'v') // для экспорта запрос на таблицы а не на вьюхи
                        importClass = "i" + importClass.Substring(1);

                    IaisSequrity iSequrity = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisSequrity>();
                    aisDbTable dbTable = (aisDbTable)iSequrity.DbTableInfo(importClass);


                    // Only information tables get an operation; any other name is just written to
                    // the console.
                    if (dbTable != null && dbTable.TableType == aisDbObjectType.InformationTable)
                    {
                        dbTable.InitChildren();

                        result.Add((ais7IEOperationBase)Activator.CreateInstance(operationClass,
                                                                                 new object[] {logger, isSkipped, dbTable}));
                    }

                    else
                    {
                        Console.WriteLine(importClass);
                    }
                }
            }
            else
            {
                // FullExport creates one operation for every table the database lists and skips
                // views.
                foreach (aisDbObject dbTable in iDatabase.GetTablesList(aisDbObjectType.None))
                {
                    if (dbTable is aisDbView)
                        continue;
                    if (dbTable is aisDbTable)
                        result.Add(
                            (ais7IEOperationBase)
                            Activator.CreateInstance(operationClass,
                                                     new object[] {logger, isSkipped, dbTable}));
                }
            }
            {
                // Additional operations are created with (logger, isSkipped) and appended after
                // all the table operations, as with ais7AfterImportBin for Import.
                foreach (object att in operationClass.GetCustomAttributes(typeof(ImportExportAdditionalOperationAttribute), false))
                {
                    ImportExportAdditionalOperationAttribute attributesBO = att as ImportExportAdditionalOperationAttribute;

                    result.Add((ais7IEOperationBase)Activator.CreateInstance(attributesBO.OperationType, new object[] { logger, isSkipped }));
                }

            }


            return result;
        }

        /// <summary>
        /// Only sets a flag. The running operation continues, and the flag is read when that
        /// operation finishes.
        /// </summary>
        public void Terminate()
        {
            terminated = true;
        }
    }
}
