using System;

namespace AisClientModuleIssoView.ais7GridControl
{
    /// <summary>
    /// Аргумент, передаваемый вместе проверкой возможности осуществления операции добавления/удаления записей
    /// </summary>
    public class ais7CanAddOrDeleteArgs : System.EventArgs
    {
        /// <summary>
        /// Признак, указывающий, разрешена ли операция по добавлению/удалению
        /// </summary>
        public bool CanAddOrDelete { get; set; }

        /// <summary>
        /// Создает иземпляр класса с соответствующим начальным значением
        /// </summary>
        /// <param name="value">
        /// Правда, если операция по добавлению/удалению записей на момент создания аргумента разрешена
        /// </param>
        public ais7CanAddOrDeleteArgs(bool value)
        {
            this.CanAddOrDelete = value;
        }
    }
}
