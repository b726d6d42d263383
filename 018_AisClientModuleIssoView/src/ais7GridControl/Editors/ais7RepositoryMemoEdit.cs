using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using AisDatabaseCore.dbObjects;

namespace AisClientModuleIssoView.ais7GridControl.Editors
{
    /// <summary>
    /// Редактор для ячеек, которые не входят в другие категории.
    /// </summary>
    public class ais7RepositoryMemoEdit : DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit, Iais7RepositoryEdit
    {
        /// <summary>
        /// Колонка таблицы, которая отображается в данном редакторе
        /// </summary>
        aisDbColumn column;
        /// <summary>
        /// Грид, в который помещается данный редактор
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
        private bool lockEditChanged = false;

        /// <summary>
        /// Конструктор редактора
        /// </summary>
        /// <param name="column">Колонка таблицы, которая отображается в данном редакторе</param>
        /// <param name="grid">Грид, в который помещается данный редактор</param>
        /// <param name="live">True, если изменения в ячейке предпочтительно сохранять немедленно</param>
        public ais7RepositoryMemoEdit(aisDbColumn column, ais7VGridControlBase grid, bool live, string fieldName = null)
        {
            this.column = column;
            this.grid = grid;
            EditValueChangedDelay = 1000;
            MaxLength = (int)column.Size;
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
                grid.FocusedRecord[fName], (sender as DevExpress.XtraEditors.MemoEdit).Text);
            bool messageMustBeShown = false;
            if (((sender as DevExpress.XtraEditors.MemoEdit).Text == "") && (this.column.NotNull))//проверка DefaultString (не null)
            {
                MessageBox.Show("Параметр \""+this.column.Caption+"\" не может содержать пустое значение", "Редактирование", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);//caption
                messageMustBeShown = true;
            }
            if ((!messageMustBeShown) && (BeforeChange != null))
                BeforeChange(this, args);
            if ((!args.cancelEdit) && (!messageMustBeShown))
            {
                grid.FocusedRecord[fName] = (sender as DevExpress.XtraEditors.MemoEdit).Text;
                grid.DataSource.EndEdit();
                (sender as DevExpress.XtraEditors.MemoEdit).IsModified = false;
                if (AfterChange != null)
                    AfterChange(this, args);
            }
            else
            {
                lockEditChanged = true;
                if (grid.FocusedRecord[fName] != DBNull.Value)
                    (sender as DevExpress.XtraEditors.MemoEdit).Text = grid.FocusedRecord[fName].ToString();
                else (sender as DevExpress.XtraEditors.MemoEdit).Text = null;
                (sender as DevExpress.XtraEditors.MemoEdit).IsModified = false;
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
