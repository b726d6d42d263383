using System;

namespace Ais7Utils
{
    /// <summary>
    /// Данные перетаскивания списка ИССО между таблицами модулей
    /// </summary>
    public class ais7DragDrop
    {
        public Type SourceType { get; }
        public int[] IssoList { get; }

        public ais7DragDrop(Type sourceType, int[] issoList)
        {
            SourceType = sourceType;
            IssoList = issoList;
        }
    }
}
