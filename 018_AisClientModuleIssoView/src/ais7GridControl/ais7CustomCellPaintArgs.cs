using System;
using System.Data;
using System.Drawing;
using DevExpress.Utils;

namespace AisClientModuleIssoView.ais7GridControl
{
    /// <summary>
    /// Представляет аргументы для работы с ячейками грида Ais7HorizontalGrid/Ais7VerticalGrid
    /// </summary>
    public class ais7CustomCellPaintArgs : EventArgs
    {
        /// <summary>
        /// Запись, из которой большет всего данных в ячейке
        /// </summary>
        public DataRow Row { get; protected set; }

        /// <summary>
        /// Название поля, которое определяет рассматриваемая ячейка
        /// </summary>
        public string FieldName { get; protected set; }

        /// <summary>
        /// Внешний вид ячейки
        /// </summary>
        public AppearanceObject Appearance { get; set; }

        /// <summary>
        /// Значение, которое рисует колбэк
        /// </summary>
        public Graphics Graphics { get; protected set; }

        /// <summary>
        /// Размеры ячейки
        /// </summary>
        public Rectangle Bounds { get; protected set; }

        /// <summary>
        /// Признак, указывающий, управляет ли пользователь отрисовкой,
        /// или вызывающий класс производит отрисовку по умолчанию.
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// Строка, которая будет отображена в ячейке вместо строки данных.
        /// </summary>
        public string DisplayText { get; set; }

        /// <summary>
        /// Не управляемая пользователем ссылка на объект аргументов, доступных в HorizontalGrid
        /// </summary>
        private DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs myArgsG = null;
        /// <summary>
        /// Не управляемая пользователем ссылка на объект аргументов, доступных в VerticalGrid
        /// </summary>
        private DevExpress.XtraVerticalGrid.Events.CustomDrawRowValueCellEventArgs myArgsV = null;

        /// <summary>
        /// Создает экзепляр класса ais7CustomCellPaintArgs, config для грида Ais7HorizontalGrid.
        /// </summary>
        /// <param name="grid">Ais7HorizontalGrid, для которого создаются аргументы</param>
        /// <param name="args">Ранее имевшиеся аргументе (для формирования остальных параметров)</param>
        public ais7CustomCellPaintArgs(DevExpress.XtraGrid.GridControl grid, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs args)
        {
            this.Appearance = args.Appearance;
            Row = ((grid.Views[0] as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(args.RowHandle));
            this.FieldName = args.Column.FieldName;
            this.DisplayText = args.DisplayText;
            this.Graphics = args.Graphics;
            this.Bounds = args.Bounds;
            this.myArgsG = args;
        }

        /// <summary>
        /// Создает экзепляр класса ais7CustomCellPaintArgs, config для грида Ais7VerticalGrid.
        /// </summary>
        /// <param name="grid">Ais7VerticalGrid, для которого создаются аргументы</param>
        /// <param name="args">Ранее имевшиеся аргументе (для формирования остальных параметров)</param>
        public ais7CustomCellPaintArgs(DevExpress.XtraVerticalGrid.VGridControl grid, DevExpress.XtraVerticalGrid.Events.CustomDrawRowValueCellEventArgs args)
        {
            this.Appearance = args.Appearance;
            this.Row = null;
            this.FieldName = null;
            if (grid.GetRecordObject(args.RecordIndex) != null)
            {
                Row = ((grid.GetRecordObject(args.RecordIndex) as System.Data.DataRowView).Row);
                this.FieldName = args.Row.Properties.FieldName;
                this.DisplayText = args.CellText;
                this.Graphics = args.Graphics;
                this.Bounds = args.Bounds;
            }
            this.myArgsV = args;
        }

        /// <summary>
        /// Возвращает аргументы в формате, используемом в классе Ais7HorizontalGrid (=GridControl).
        /// </summary>
        public DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs ToHorizontalGridArgs { get { return ((this.getGArgs())); } }

        private DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs getGArgs()
        {
            if (this.myArgsG == null)
                return null;
            this.myArgsG.Appearance.Assign(this.Appearance);
            myArgsG.DisplayText = this.DisplayText;
            myArgsG.Handled = this.Handled;
            return myArgsG;
        }

        /// <summary>
        /// Возвращает аргументы в формате, используемом в классе Ais7VerticalGrid (=VGridControl).
        /// </summary>
        public DevExpress.XtraVerticalGrid.Events.CustomDrawRowValueCellEventArgs ToVerticalGridArgs { get { return ((this.getVArgs())); } }

        private DevExpress.XtraVerticalGrid.Events.CustomDrawRowValueCellEventArgs getVArgs()
        {
            if (this.myArgsV == null)
                return null;
            this.myArgsV.Appearance.Assign(this.Appearance);
            myArgsV.CellText = this.DisplayText;
            myArgsV.Handled = this.Handled;
            return myArgsV;
        }
    }
}
