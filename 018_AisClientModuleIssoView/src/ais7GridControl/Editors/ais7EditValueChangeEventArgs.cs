using System;
using AisDatabaseCore.dbObjects;

namespace AisClientModuleIssoView.ais7GridControl.Editors
{
    /// <summary>
    /// Аргументы событий изменения значения ячейки
    /// </summary>
    public class ais7EditValueChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Строка, в которую вносятся изменения
        /// </summary>
        public System.Data.DataRow row { get; protected set; }

        /// <summary>
        /// Колонка, которая изменяется
        /// </summary>
        public aisDbColumn column { get; protected set; }

        /// <summary>
        /// Старое значение редактируемой ячейки
        /// </summary>
        public object oldValue { get; protected set; }

        /// <summary>
        /// Новое значение редактируемой ячейки
        /// </summary>
        public object newValue { get; set; }

        /// <summary>
        /// Если передается в конструкторе true, то редактирование ячейки будет прервано
        /// </summary>
        public bool cancelEdit { get; set; }

        /// <summary>
        /// Конструктор: инициализирует поля строки, колонки, старого и нового значения
        /// </summary>
        /// <param name="row">Строка, в которую вносятся изменения</param>
        /// <param name="column">Колонка, которая изменяется</param>
        /// <param name="oldValue">Старое значение редактируемой ячейки</param>
        /// <param name="newValue">Новое значение редактируемой ячейки</param>
        public ais7EditValueChangeEventArgs(System.Data.DataRow row, aisDbColumn column, object oldValue, object newValue)
        {
            this.row = row;
            this.column = column;
            this.oldValue = oldValue;
            this.newValue = newValue;
            cancelEdit = false;
        }
    }
}
