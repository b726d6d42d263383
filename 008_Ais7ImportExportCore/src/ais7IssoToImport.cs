/*
 * Holds ISSO code and name pairs, with a list type that extracts the codes and removes an entry by
 * code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;

namespace Ais7ImportExportCore
{
    public class ais7IssoToImport
    {
        public int cIsso { get; protected set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return String.Format("{0} (Код ИССО: {1})", Name, cIsso);
        }

        public ais7IssoToImport(int cIsso, string name)
        {
            this.cIsso = cIsso;
            // A null or empty name is replaced by a placeholder, so ToString always shows a
            // readable name.
            this.Name = string.IsNullOrEmpty(name) ? "[имя не определено]" : name;
        }
    }

    public class ais7IssoToImportList : List<ais7IssoToImport>
    {
        /// <summary>
        /// Список кодов ИССО (выбранных для импорта или экспорта)
        /// </summary>
        public int[] IssoList
        {
            // Returns the codes in list order, keeping duplicates.
            get
            {
                List<int> issoList = new List<int>();
                foreach (ais7IssoToImport isso in this)
                    issoList.Add(isso.cIsso);

                return issoList.ToArray();
            }
        }

        /// <summary>
        /// Удаляет запись по коду ИССО
        /// </summary>
        /// <param name="cIsso"></param>
        /// <returns>Возвращает удаленный объект</returns>
        public ais7IssoToImport RemoveIsso(int cIsso)
        {
            // Removes only the first entry with the code. When none matches, nothing is removed
            // and null is returned.
            ais7IssoToImport result = null;
            foreach (ais7IssoToImport isso in this)
                if (isso.cIsso == cIsso)
                {
                    result = isso;
                    break;
                }
            Remove(result);

            return result;
        }

    }
}
