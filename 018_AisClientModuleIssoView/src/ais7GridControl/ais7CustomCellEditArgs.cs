using System;
using System.Data;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;

namespace AisClientModuleIssoView.ais7GridControl
{
    /// <summary>
    /// Представляет аргументы для работы с ячейками грида Ais7HorizontalGrid/Ais7VerticalGrid
    /// </summary>
    public class ais7CustomCellEditArgs : EventArgs
    {
        /// <summary>
        /// Запись, из которой большет всего данных в редакторе
        /// </summary>
        public DataRow Row { get; protected set; }

        /// <summary>
        /// Название поля, которое определяет редактируемая ячейка
        /// </summary>
        public string FieldName { get; protected set; }

        /// <summary>
        /// Используемый редактор
        /// </summary>
        public RepositoryItem Editor { get; set; }

        /// <summary>
        /// Не управляемая пользователем ссылка на объект аргументов, доступных в VerticalGrid
        /// </summary>
        private DevExpress.XtraVerticalGrid.Events.GetCustomRowCellEditEventArgs myArgsV = null;
        /// <summary>
        /// Не управляемая пользователем ссылка на объект аргументов, доступных в HorizontalGrid
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs myArgsG = null;

        /// <summary>
        /// Создает экзепляр класса ais7CustomCellEditArgs, config для грида Ais7HorizontalGrid.
        /// </summary>
        /// <param name="grid">Ais7HorizontalGrid, для которого создаются аргументы</param>
        /// <param name="args">Ранее имевшиеся аргументе (для формирования остальных параметров)</param>
        public ais7CustomCellEditArgs(DevExpress.XtraGrid.GridControl grid, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs args)
        {
            this.Editor = args.RepositoryItem;
            this.Row = ((grid.Views[0] as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(args.RowHandle));
            this.FieldName = args.Column.FieldName;
            this.myArgsG = args;
        }

        /// <summary>
        /// Создает экзепляр класса ais7CustomCellEditArgs, config для грида Ais7VerticalGrid.
        /// </summary>
        /// <param name="grid">Ais7VerticalGrid, для которого создаются аргументы</param>
        /// <param name="args">Ранее имевшиеся аргументе (для формирования остальных параметров)</param>
        public ais7CustomCellEditArgs(DevExpress.XtraVerticalGrid.VGridControl grid, DevExpress.XtraVerticalGrid.Events.GetCustomRowCellEditEventArgs args)
        {
            this.Editor = args.RepositoryItem;
            DataSet ds = ((grid.DataSource as BindingSource).DataSource as DataSet);
            DataTable t = ds.Tables[(grid.DataSource as BindingSource).DataMember];
            if ((t.Rows.Count > args.RecordIndex) && (args.RecordIndex != -1) && (grid.GetRecordObject(args.RecordIndex) != null))
                Row = (grid.GetRecordObject(args.RecordIndex) as System.Data.DataRowView).Row;
            this.FieldName = args.Row.Properties.FieldName;
            myArgsV = args;
        }

        /// <summary>
        /// Возвращает аргументы в формате, используемом в классе Ais7HorizontalGrid (=GridControl).
        /// </summary>
        public DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs ToHorizontalGridArgs { get { return ((this.getGArgs())); } }

        private DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs getGArgs()
        {
            this.myArgsG.RepositoryItem = Editor;
            return myArgsG;
        }

        /// <summary>
        /// Возвращает аргументы в формате, используемом в классе Ais7VerticalGrid (=VGridControl).
        /// </summary>
        public DevExpress.XtraVerticalGrid.Events.GetCustomRowCellEditEventArgs ToVerticalGridArgs { get { return ((this.getVArgs())); } }

        private DevExpress.XtraVerticalGrid.Events.GetCustomRowCellEditEventArgs getVArgs()
        {
            this.myArgsV.RepositoryItem = Editor;
            return myArgsV;
        }
    }
}
