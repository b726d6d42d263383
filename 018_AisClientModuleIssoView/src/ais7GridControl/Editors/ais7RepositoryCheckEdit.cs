using System.Windows.Forms;
using DevExpress.Utils;
using Ais7UI.ClientInterface;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using AisDatabaseCore.dbObjects;

namespace AisClientModuleIssoView.ais7GridControl.Editors
{
    /// <summary>
    /// Редактор для ячеек типа BOOL
    /// </summary>
    public class ais7RepositoryCheckEdit : RepositoryItemCustomCheckEdit, Iais7RepositoryEdit
    {
        /// <summary>
        /// Колонка таблицы, которая отображается в данном редакторе
        /// </summary>
        private aisDbColumn column;
        /// <summary>
        /// Грид, в который помещается данный редактор
        /// </summary>
        private ais7VGridControlBase grid;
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

        #region .ctor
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
        public ais7RepositoryCheckEdit(aisDbColumn column, ais7VGridControlBase grid, bool live, string fieldName = null)
        {
            this.column = column;
            this.grid = grid;

            if (live)
                EditValueChanging += new ChangingEventHandler(Ais7RepositoryCheckEdit_EditValueChanging);
            GlyphAlignment = HorzAlignment.Near;
            FieldName = fieldName;

        }

        private void Ais7RepositoryCheckEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            string fName = string.IsNullOrEmpty(FieldName) ? this.column.Name : FieldName;
            if (lockEditChanged)
                return;
            ais7EditValueChangeEventArgs args = new ais7EditValueChangeEventArgs(grid.FocusedRecord, this.column, e.OldValue, e.NewValue);
            bool messageMustBeShown = false;
            if ((e.NewValue == null) && (this.column.NotNull))//проверка CustomNoteBool (не null)
            {
                MessageBox.Show("Параметр \""+this.column.Caption+"\" не может содержать пустое значение", "Редактирование", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);//caption
                messageMustBeShown = true;
            }
            if ((!messageMustBeShown) && (BeforeChange != null))
                BeforeChange(this, args);
            if ((!args.cancelEdit) && (!messageMustBeShown))
            {
                grid.FocusedRecord[fName] = e.NewValue;
                grid.DataSource.EndEdit();
                (sender as CheckEdit).IsModified = false;
                if (AfterChange != null)
                    AfterChange(this, args);
                grid.Invalidate(true);
            }
            else
            {
                lockEditChanged = true;
                e.Cancel = true;
                lockEditChanged = false;
            }
        }

        #endregion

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
