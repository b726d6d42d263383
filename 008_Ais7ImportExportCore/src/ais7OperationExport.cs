/*
 * Describes an import, export or backup operation. The virtual operationType selects the work,
 * Target says where the data goes, and operationId keys the selected ISSO codes stored in
 * sys_importexport. The int[] constructor stores those codes under a new id, and issoFilter turns
 * them into an SQL condition for table queries. Backup variants override the filters to empty so
 * whole tables are taken, and ClearSysIE deletes the stored codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisModuleCore;
using AisDatabaseCore;
using AisLog;
using Ais7ImportExportCore.Targets;

namespace Ais7ImportExportCore
{
    /// <summary>
    /// Класс хранит данные по настрйоке операции импорта или экспорта
    /// </summary>
    public class ais7OperationExport
    {
        public virtual ais7OperationType operationType
        {
            get { return ais7OperationType.ExportOnlyInformation; }
        }

        public aisTarget Target { get; protected set; }

        public void SetTarget(aisTarget target)
        {
            this.Target = target;
        }

        public virtual String operationText
        {
            get { return "Экспорт данных в файл"; }
        }


        /// <summary>
        /// Id операции. По нему формируется список на экспорт в таблице sys_importexport
        /// </summary>
        public Guid operationId { get; protected set; }


        public int[] issoList { get; protected set; }


        public string SkipTables { get; set; }

        public virtual string issoFilter
        {
            get { return " where " + issoFilterWoWhere; }
        }

        /// <summary>
        /// Produces "c_isso in (select c_isso from sys_importexport where
        /// operation_key='&lt;operationId&gt;') ", so each query is limited to the ISSOs stored for
        /// this operation.
        /// </summary>
        public virtual string issoFilterWoWhere
        {
            get
            {
                return String.Format("c_isso in (select c_isso from sys_importexport where operation_key='{0}') ", operationId);
            }
        }

        /// <summary>
        /// если операция резервного копирования, то ИССО нам не нужны
        /// </summary>
        public ais7OperationExport()
        {
            // operationType is virtual, so the derived override applies here. Backup operation
            // types therefore keep operationId as Guid.Empty.
            if (operationType != ais7OperationType.BackupExport && operationType != ais7OperationType.BackupImport)            operationId = Guid.NewGuid();
        }

        /// <summary>
        /// Stores the ISSO codes in sys_importexport under a new operationId, so issoFilter can
        /// select them.
        /// </summary>
        public ais7OperationExport(int[] issoList)
        {
            this.operationId = Guid.NewGuid();

            this.issoList = issoList;

            IaisDatabase iDatabase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // Removes any rows already stored under this key before the codes are inserted.
            iDatabase.ExecSQL(String.Format("delete from sys_importexport where operation_key ='{0}'", operationId));

            aisDatabase.InsertIntoSysImportExport(operationId, issoList);

        }

        /// <summary>
        /// Deletes the ISSO codes this operation stored in sys_importexport.
        /// </summary>
        public void ClearSysIE()
        {
            IaisDatabase iDatabase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            iDatabase.ExecSQL(String.Format("delete from sys_importexport where operation_key ='{0}'", operationId));
        }
    }

    public class ais7OperationBackup : ais7OperationExport
    {
        public override ais7OperationType operationType
        {
            get { return ais7OperationType.BackupExport; }
        }

        public override String operationText
        {
            get { return "Резервное копирование данных в бинарный файл"; }
        }

        /// <summary>
        /// An empty filter makes backup queries read whole tables.
        /// </summary>
        public override string issoFilterWoWhere
        {
            get { return ""; }
        }
        public override string issoFilter
        {
            get { return ""; }
        }

        /// <summary>
        /// Calls the parameterless base constructor, so no operationId is assigned and no rows are
        /// written to sys_importexport; the codes are only stored in issoList.
        /// </summary>
        public ais7OperationBackup(int[] issoList)
        {
            this.issoList = issoList;
        }

    }

    public class ais7OperationBackupBin : ais7OperationBackup
    {
        public ais7OperationBackupBin(IEnumerable<int> issoList, string fileName)
            : base(issoList.ToArray())
        {
            // Backup export writes to a file, tagged as OperationType.BackupExport.
            Target = new aisTargetFile(issoList, fileName, OperationType.BackupExport);
        }


    }

    public class Ais7OperationBackupImport : ais7OperationExport
    {
        public override ais7OperationType operationType
        {
            get { return ais7OperationType.BackupImport; }
        }

        public override String operationText
        {
            get { return "Резервное копирование данных в бинарный файл"; }
        }

        public override string issoFilterWoWhere
        {
            get { return ""; }
        }

        public override string issoFilter
        {
            get { return ""; }
        }
    }

    public class Ais7OperationBackupImportBin : Ais7OperationBackupImport
    {


        public Ais7OperationBackupImportBin(string fileName)
            : base()
        {
            // Backup import reads from a file, tagged as OperationType.BackupImport.
            Target = new aisTargetFile(issoList, fileName, OperationType.BackupImport);
        }


    }

    /// <summary>
    /// Для экспорта в файл. Внутренний формат
    /// </summary>
    public class ais7OperationExportBin : ais7OperationExport
    {
        public ais7OperationExportBin(IEnumerable<int> issoList, string fileName)
            : base(issoList.ToArray())
        {
            Target = new aisTargetFile(issoList, fileName, OperationType.Export);
        }

        /// <summary>
        /// Without a file name, the export target is a stream instead of a file.
        /// </summary>
        public ais7OperationExportBin(IEnumerable<int> issoList)
            : base(issoList.ToArray())
        {
            Target = new aisTargetFileStream(issoList);
        }
    }

    /// <summary>
    /// Формат экспорта в XML
    /// </summary>
    public class ais7OperationExportXML : ais7OperationExport
    {
        public ais7OperationExportXML(IEnumerable<int> issoList, String fileName)
            : base(issoList.ToArray())
        {
            Target = new aisTargetXML(issoList, fileName, OperationType.Export);
        }
    }

    /// <summary>
    /// Создание сегмента данных
    /// </summary>
    public class ais7OperationExportFull : ais7OperationExport
    {
        public override ais7OperationType operationType
        {
            get { return ais7OperationType.ExportFull; }
        }

        public override string operationText
        {
            get { return "Создание сегмента данных"; }
        }

        /// <summary>
        /// Assigns an operationId but stores no ISSO codes and sets no Target.
        /// </summary>
        public ais7OperationExportFull() : base()
        { }

        public ais7OperationExportFull(int[] iList, string dbName, string serverName)
            : base(iList)
        {
            // Full export writes into the named database on the named server.
            Target = new aisTargetDB(iList, dbName, serverName);
        }
    }

    /// <summary>
    /// Проверка схемы на возможность импорта
    /// </summary>
    public class ais7OperationImportCheck : ais7OperationExport
    {

        public override ais7OperationType operationType
        {
            get { return ais7OperationType.ImportCheck; }
        }

        public override String operationText
        {
            get { return "Импорт данных - проверка схемы"; }
        }


    }
}
