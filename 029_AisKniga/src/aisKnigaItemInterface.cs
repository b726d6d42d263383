/*
 * Defines the editing contract shared by folders and documents, and a comparison that orders them
 * for display.
 */
using AisDatabaseCore;
using AisModuleCore;
using System;

namespace AisKniga
{
    public interface IaisKnigaEditItem
    {
        void SetName(string newName);
        void SetDate(DateTime newDate);
        int GetParentFolder();
        void SetParentFolder(int value);
        string GetName();
        DateTime GetDate();
        int GetOrderId();
        void SaveToDb();
        void Undo();
        bool IsModified();
    }

    public class aisKnigaCompare
    {
        /// <summary>
        /// Items of the same runtime type compare by date, then order id, then case-insensitive
        /// name, or by name alone when byDate is false; folders sort before any other type; two
        /// different non-folder types compare by ordinal full type name.
        /// </summary>
        public int Compare(IaisKnigaEditItem node1, IaisKnigaEditItem node2, int so, bool byDate)
        {
            if (node1.GetType() == node2.GetType())
            {
                int ret;
                if (byDate)
                {
                    DateTime dt1 = node1.GetDate();
                    DateTime dt2 = node2.GetDate();

                    // дату сравниваем в первую очередь
                    ret = DateTime.Compare(dt1, dt2);

                    // The shown folder and document types return 0 here, so equal dates fall
                    // through to the name comparison.
                    int orderi = node1.GetOrderId().CompareTo(node2.GetOrderId());

                    // если даты равны - сравниваем по орд. у разных типов объектов
                    ret = (ret == 0 ? (orderi != 0 ? orderi /*пытаемся не сравнивать по имени-*/ : string.Compare(node1.GetName(), node2.GetName(), true) ): ret);
                }
                else
                    ret = string.Compare(node1.GetName(), node2.GetName(), true);

                return ret;
            }
            else if ((node1 is aisKnigaFolderItem) != (node2 is aisKnigaFolderItem))
                return node1 is aisKnigaFolderItem ? -1 : 1;
            else
                return string.CompareOrdinal(node1.GetType().FullName, node2.GetType().FullName);
        }
    }
}
