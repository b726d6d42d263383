using System;
using AisDatabaseCore.dbObjects;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using AisClientModuleIssoView.ais7GridControl;
using System.Windows.Forms;

namespace AisClientModuleIssoView.ais7GridControl.Editors
{
    //Кастомный объект ввода, работает в связке с VGridControl
    public class ais7RepositoryTextEdit : RepositoryItemTextEdit, Iais7RepositoryEdit
    {
        //Параметры
        private aisDbColumn column;                     //Колонка БД
        private ais7VGridControlBase grid;              //Датагрид

        //Выноской поле (нужно когда мы привязываем грид к запросу, а не таблице БД и одно из полей таблицы у нас переименовывается)
        private string FieldName;

        //События
        public event ais7EditValueChangeEventHandler BeforeChange;
        public event ais7EditValueChangeEventHandler AfterChange;

        //Блокировщик перехвата события редактирования. Сейчас сделано для того, чтобы не дублировалось сообщение о 
        //введении пустого значения
        private bool lockEditChanged = false;

        //Конструктор
        public ais7RepositoryTextEdit(aisDbColumn column, ais7VGridControlBase grid, bool live, string fieldName = null)
        {
            //Привязываем колонку к компоненту
            this.column = column;
            this.grid = grid;
            base.EditValueChangedDelay = 1000;
            //Устанавливаем максимальное значение
            if (column.Size > 0) MaxLength = (int)column.Size;

            //Вешаем событие "По-живому", если требуется
            if(live) base.EditValueChanged += EditValueChangedMethod;
            this.FieldName = fieldName;
        }

        //По-живому
        private void EditValueChangedMethod(object sender, EventArgs e)
        {
            string column = string.IsNullOrEmpty(FieldName) ? this.column.Name : FieldName;
            //Проверка вдруг мы не хотим перехватывать это событие
            if (lockEditChanged) return;

            //Аргументы события
            ais7EditValueChangeEventArgs args = new ais7EditValueChangeEventArgs(grid.FocusedRecord, this.column, grid.FocusedRecord[column], (sender as TextEdit).Text);
            bool valueExecutionStatus = false;

            if ((sender as TextEdit).Text == "" && this.column.NotNull)
            {
                MessageBox.Show(string.Format("Параметр \"{0}\" не может содержать пустое значение", this.column.Caption),
                    "Редактирование", MessageBoxButtons.OK, MessageBoxIcon.Information);
                valueExecutionStatus = true;
            }

            //Если не было введено пустое значение по параметру NOT NULL
            if (!valueExecutionStatus)
                if (BeforeChange != null)
                    BeforeChange(this, args);

            //Если можно
            if (!args.cancelEdit && !valueExecutionStatus)
            {
                //Производим изменения в датагриде
                grid.FocusedRecord[column] = (sender as TextEdit).Text;

                //Производим сохранение
                grid.DataSource.EndEdit();

                (sender as TextEdit).IsModified = false;

                if (AfterChange != null)
                    AfterChange(this, args);
            }
            //Если нельзя
            else
            {
                //Сброс
                lockEditChanged = true;
                if (grid.FocusedRecord[column] != DBNull.Value)
                    (sender as TextEdit).Text = grid.FocusedRecord[column].ToString();
                else
                    (sender as TextEdit).Text = null;

                (sender as TextEdit).IsModified = false;
                lockEditChanged = false;
            }
        }

        public string GetText(object value)
        {
            using (var editor = this.CreateEditor())
            {
                editor.EditValue = value;
                return editor.Text;
            }
        }

    }
}
