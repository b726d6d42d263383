using System;
using System.Data;

namespace AisClientModuleIssoView.ais7GridControl
{
    /// <summary>
    /// Представляет аргумент, передаваемый с событиями иземенения записи.
    /// Событиями являются: AfterRowAdd, AfterRowDelete, BeforeRowAdd, BeforeRowDelete.
    /// </summary>
    public class ais7RowArgs : EventArgs
    {
        /// <summary>
        /// Строка кторая была добавлена или должна была быть добавлена / удалена или должна была быть удалена
        /// </summary>
        public DataRow Row { get; protected set; }
        /// <summary>
        /// Признак, указывающий, разрешена ли запрошенная операция
        /// </summary>
        public bool Proceed { get; set; }
        /// <summary>
        /// Признак, указывающий, запрещать ли запрошенную операцию в любом случае
        /// </summary>
        public bool Cancel { get; set; }
        /// <summary>
        /// Признак, указывающий операция какого типа сейчас была сделана. Предназначен для определения действия,
        /// затребованного после перекрашивания строки при добавлении элемента.
        /// </summary>
        public bool Force { get; set; }

        /// <summary>
        /// Образец строки (для добавления новых записей)
        /// </summary>
        public Ais7ClientModuleClipboard.ais7CopyedValues CopyedValues { get; set; }

        /// <summary>
        /// Создает экземпляр класса ais7RowArgs.
        /// </summary>
        /// <param name="row">Добавленная/должная быть добавленной/удалённая/должная быть удалённой строка</param>
        public ais7RowArgs(DataRow row, Ais7ClientModuleClipboard.ais7CopyedValues cValues = null)
        {
            this.Force = false;
            this.Cancel = false;
            this.Row = row;
            this.Proceed = false;
            this.CopyedValues = cValues;
        }
    }

    /// <summary>
    /// Аргумент, передаваемый вместе с событием AddRowInitColumn для грида Ais7HorizontalGrid/Ais7VerticalGrid.
    /// </summary>
    public class ais7AddRowInitColumnArgs : EventArgs
    {
        /// <summary>
        /// Признак, указывает, должен ли быть отменен текущий процесс вызова.
        /// Обработанное событие в этом случае не выполняется.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Возвращает и устанавливает дополнительные колонки, выводимые в закладке добавления новой строки.
        /// </summary>
        public ais7AddRowInitColumns InitColumns { get; set; }

        /// <summary>
        /// Образец строки (для добавления новых записей)
        /// </summary>
        public Ais7ClientModuleClipboard.ais7CopyedValues CopyedValues { get; set; }

        public ais7AddRowInitColumnArgs(ais7AddRowInitColumns initColumns, Ais7ClientModuleClipboard.ais7CopyedValues cValues = null)
        {
            this.Cancel = false;
            this.InitColumns = initColumns;
            this.CopyedValues = cValues;
        }
    }

    /// <summary>
    /// Аргумент, передаваемый вместе проверкой возможности осуществления операции добавления/удаления записей
    /// </summary>
    public class ais7BeforeEventArgs : EventArgs
    {
        /// <summary>
        /// Признак, указывающий, разрешена ли операция
        /// </summary>
        public bool Proceed { get; set; }

        public ais7BeforeEventArgs()
        {
            this.Proceed = false;
        }
    }

    /// <summary>
    /// Аргумент, передаваемый вместе проверкой возможности осуществления операции сохранения изменений
    /// </summary>
    public class ais7BeforeSaveEventArgs : ais7BeforeEventArgs
    {
        /// <summary>
        /// Признак, указывающий, были/не были сохранены изменения
        /// </summary>
        public bool Saved { get; set; }

        public ais7BeforeSaveEventArgs() : base()
        {
            this.Saved = false;
        }
    }
}
