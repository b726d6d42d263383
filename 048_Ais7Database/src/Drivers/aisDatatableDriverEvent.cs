using System;
using System.Data;

namespace Ais7Database.Drivers
{
    public class aisDatatableDriverEvent : EventArgs
    {
        /// <summary>
        /// Таблица данных
        /// </summary>
        public DataTable Data { get; set; }

        /// <summary>
        /// Индикатор успешной (по условиям запроса) обработки модели данных
        /// </summary>
        public bool Processed { get; set; } = false;
    }
}
