using System.Collections.Generic;

namespace Ais7Database.IssoI
{
    class ais8IssoIConfig
    {
        /// <summary>
        /// Возвращает перечень д-ний, по которыу есть соответствующие ИССОI-группы только для чтения
        /// </summary>
        public static List<int> ReadOnlyGroups
        {
            get => new List<int>() { 780 };
        }
    }
}
