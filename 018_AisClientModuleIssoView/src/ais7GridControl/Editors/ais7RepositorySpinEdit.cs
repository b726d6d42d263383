using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using AisDatabaseCore.dbObjects;

namespace AisClientModuleIssoView.ais7GridControl.Editors
{
    /// <summary>
    /// Редактор для ячеек имеющих значение DOUBLE и INT
    /// </summary>
    public class ais7RepositorySpinEdit : DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit, Iais7RepositoryEdit
    {
        /// <summary>
        /// Колонка таблицы, которая отображается в данном редакторе
        /// </summary>
        aisDbColumn column;
        /// <summary>
        /// Грид в который помещается редактор
        /// </summary>
        ais7VGridControlBase grid;
        /// <summary>
        /// Имя сл поля. В просто случае, равно Column.DbName, но с объектами иногда бывает по-другому
        /// </summary>
        private string FieldName;

        /// <summary>
        /// Событие вызывается перед сохранением новой вставленной клиентом ячейки
        /// </summary>
        public event ais7EditValueChangeEventHandler BeforeChange;
        /// <summary>
        /// Событие вызывается после следующего сохранения новой вставленной клиентом ячейки
        /// </summary>
        public event ais7EditValueChangeEventHandler AfterChange;

        /// <summary>
        /// Данное поле останавливает обработку изменений, производимых кодом.
        /// Позволяет не попасть в бесконечную рекурсию.
        /// </summary>
        private bool lockEditChanged;

        /// <summary>
        /// Конструктор редактора
        /// </summary>
        /// <param name="column">Колонка таблицы, которая отображается в данном редакторе</param>
        /// <param name="grid">Грид, в который помещается данный редактор</param>
        /// <param name="IsFloat">True, если редактор принимает нецелочисленные значения</param>
        /// <param name="live">True, если изменения в ячейке предпочтительно сохранять немедленно</param>
        public ais7RepositorySpinEdit(aisDbColumn column, ais7VGridControlBase grid, bool IsFloat, bool live, string fieldName = null)
        {
            lockEditChanged = false;
            this.column = column;
            this.grid = grid;
            AllowNullInput = DefaultBoolean.True;
            NullText = null;
            IsFloatValue = IsFloat;
            this.Buttons.Clear();
            Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            if (IsFloat)
            {
                if (column.Format != null)
                    Mask.EditMask = column.Format;
                else Mask.EditMask = "F";
            }
            else Mask.EditMask = "D";
            Mask.UseMaskAsDisplayFormat = true;
            EditValueChangedDelay = 200;
            MinValue = (decimal)column.MinV;
            MaxValue = column.MaxV != Double.MaxValue ? (decimal)column.MaxV : decimal.MaxValue;
            if (live)
                EditValueChanged += new EventHandler(EditValueChangedMethod);
            FieldName = fieldName;
        }


        private void EditValueChangedMethod(object sender, EventArgs e)
        {
            string fName = string.IsNullOrEmpty(FieldName) ? this.column.Name : FieldName;
            if (lockEditChanged)
                return;
            ais7EditValueChangeEventArgs args = new ais7EditValueChangeEventArgs(grid.FocusedRecord, this.column,
                grid.FocusedRecord[fName], (sender as DevExpress.XtraEditors.SpinEdit).Value);
            bool messageMustBeShown = false;
            if (((sender as DevExpress.XtraEditors.SpinEdit).Text == "") && (this.column.NotNull))//проверка CustomInt (не null)
            {
                MessageBox.Show("Параметр \""+this.column.Caption+"\" не может содержать пустое значение", "Редактирование", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);//caption
                messageMustBeShown = true;
            }
            if ((!messageMustBeShown) && (BeforeChange != null))
                BeforeChange(this, args);
            if ((!args.cancelEdit) && (!messageMustBeShown))
            {
                if ((sender as DevExpress.XtraEditors.SpinEdit).Text != "")
                    grid.FocusedRecord[fName] = (sender as DevExpress.XtraEditors.SpinEdit).Value;
                else grid.FocusedRecord[fName] = DBNull.Value;
                grid.DataSource.EndEdit();
                (sender as DevExpress.XtraEditors.SpinEdit).IsModified = false;
                if (AfterChange != null)
                    AfterChange(this, args);
            }
            else
            {
                lockEditChanged = true;
                if ((grid.FocusedRecord[fName]) != DBNull.Value && (grid.FocusedRecord[fName]) != null)
                    (sender as DevExpress.XtraEditors.SpinEdit).Value = Convert.ToDecimal(grid.FocusedRecord[fName]);
                else (sender as DevExpress.XtraEditors.SpinEdit).Text = DBNull.Value.ToString();
                (sender as DevExpress.XtraEditors.SpinEdit).IsModified = false;
                lockEditChanged = false;
            }
        }


        /// <summary>
        /// Общий метод для сбора общей информации с ячейки. Используется, например, Clipboard'ом.
        /// В данном редакторе использует CreateEditor().EditValue, где value - данные из БД.
        /// </summary>
        /// <param name="value">Данные из БД</param>
        /// <returns>Текстовую информацию об ячейке</returns>
        public string GetText(object value)
        {
            using (BaseEdit edit = this.CreateEditor())
            {
                edit.EditValue = value;
                return edit.Text;
            }
        }
    }
}
