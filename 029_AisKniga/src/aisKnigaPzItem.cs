/*
 * Represents an inspection point's explanatory note as a read-only log entry, whose query selects
 * only rows of the c_isso where pz is filled. init builds a descriptive suffix from the row,
 * ToString joins it to the point number, and GetName reuses ToString. GetOrderId groups entries by
 * c_typnk, then n_constr, then n, so c_typnk 3, n_constr 2, n 5 gives 30205. Delete always throws,
 * and Open re-reads the row, extracts the stored note and passes it to the documents module
 * through reflection.
 */
using System;
using System.Data;
using System.Linq;

using AisSysUtils;

namespace AisKniga
{

    /// <summary>
    /// Объект книги проверок - пояснительная записка о выполненной проверке
    /// </summary>
    public class aisKnigaPzItem : aisKnigaItem
    {
        /// <summary>
        /// Класс несущих конструкций (таблица s_typnk)
        /// </summary>
        public short c_typnk { get; set; }

        /// <summary>
        /// Номер конструкции (для ПС - несущей конструкции) для которой проводилась проверка.
        /// Для мостов и тоннелей n_constr равно n_tel, для ПС:
        ///     01 - несущие конструкции здания/сооружения
        ///     02 - заполнение рейсшинных ячеек
        ///     03 - железобетонный канал
        ///     04 - помещенния для оборудования
        /// </summary>
        public short n_constr { get; set; }

        /// <summary>
        /// Конструктор объекта проверки
        /// </summary>
        /// <param name="cisso">Код СССО</param>
        /// <param name="source">Исходный источник данных</param>
        public aisKnigaPzItem(int cisso, DataRow source):base(cisso, source)
        {
        }

        /// <summary>
        /// Конструктор объекта проверки
        /// </summary>
        /// <param name="cisso">Код сообщения</param>
        /// <param name="n">Номер проверки</param>
        public aisKnigaPzItem(int cisso, int n):base(cisso, n)
        {
        }

        /// <summary>
        /// Leaves the base in its parameterless state and loads no row.
        /// </summary>
        internal aisKnigaPzItem()
        {
        }

        /// <summary>
        /// Запрос сформированных объектов
        /// </summary>
        /// <param name="cisso">Код сообщения</param>
        /// <returns>Текст запроса</returns>
        internal override string query(int cisso)
            => string.Format(@"select n, n_ps, i_checkpoint.c_typnk, n_typnk, n_constr, n_cptype, filetype, 1 as exists
                                   from i_checkpoint
                                        left outer join s_typnk on s_typnk.C_TYPNK = I_CHECKPOINT.C_TYPNK
                                        left outer join s_cptype on s_cptype.c_cptype = I_CHECKPOINT.c_cptype
                                  where pz is not null and c_isso = {0}",
                            cisso);

        /// <summary>
        /// Признак того, что раскрывающаяся запись имеет только чтение
        /// </summary>
        public override bool ReadOnly => true;

        /// <summary>
        /// Имя колонки хранения документов
        /// </summary>
        protected override string documentColName => "pz";

        /// <summary>
        /// Запрос одной сроки этого объекта
        /// </summary>
        protected override string getDataRow => string.Format("select * from i_checkpoint where c_isso = {0} and n = {1}", c_isso, n);

        /// <summary>
        /// Источник данных по умолчанию для этого объекта
        /// </summary>
        internal override string sourceTable => "i_checkpoint";

        /// <summary>
        /// Получить дату записи
        /// </summary>
        /// <returns></returns>
        public override DateTime GetDate()
            => DateTime.MinValue;

        /// <summary>
        /// Получить имя записи
        /// </summary>
        /// <returns></returns>
        public override string GetName() => ToString();

        /// <summary>
        /// Получить индекс сортировки записи
        /// </summary>
        /// <returns></returns>
        public override int GetOrderId() => c_typnk * 10000 + n_constr * 100 + n;

        /// <summary>
        /// Suffix appended to the title by ToString. It is empty when init received a null row, and
        /// string.Format treats it as empty while it is still null.
        /// </summary>
        private string itemName;

        /// <summary>
        /// Инициализация объекта
        /// </summary>
        /// <param name="source">Источник данных</param>
        protected override void init(DataRow source)
        {
            // The base initialisation runs first, so the suffix is built from the same row after
            // the base has processed it.
            base.init(source);
            // The row must contain n_ps, n_typnk, c_typnk, n_constr and n_cptype. A DBNull c_typnk
            // makes Convert.ToInt32 throw. When c_typnk is 10, the construction number is left
            // out, so only the placement, type and check parts remain.
            itemName = source != null ?
                string.Format(" (номер ПС размещения ПЧ: {0}; тип несущ.констр.: {1}{2}; тип элемента и проверки: {3})",
                               source["n_ps"],
                               source["n_typnk"],
                               Convert.ToInt32(source["c_typnk"]) != 10 ? "; номер констр.: " + source["n_constr"] : "",
                               source["n_cptype"]) : "";
        }

        /// <summary>
        /// Преобразование записи в строку
        /// </summary>
        /// <returns>Строковое представление</returns>
        public override string ToString()
        {
            // For n = 7 and an empty suffix, the result is the fixed prefix followed by "№7".
            return string.Format("Пояснительная записка для точки проверки №{0}{1}", n, itemName);
        }

        /// <summary>
        /// Запрет на удаление пояснительных записок
        /// </summary>
        public override void Delete() => throw new ReadOnlyException();

        /// <summary>
        /// Открыть документ из этой записи
        /// </summary>
        public override Guid Open(aisSaveDocDelegate dlg = null)
        {
            // A null result means the documents module is not registered, and the else branch then
            // throws.
            var mod = AisModuleCore.aisAppCoordinator.Instance.GetModule(AisModuleCore.aisModuleEnum.Documents);
            if (mod != null)
            {
                // Re-reads this point's row with the getDataRow query for c_isso and n.
                // FirstOrDefault yields null if the row no longer exists.
                var row = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLReader(getDataRow).Select().FirstOrDefault();
                // The extracted document bytes are stored in the inherited docData field and also
                // passed to the invocation below.
                docData = GetDocData(row);
                // Table metadata for i_checkpoint becomes the first argument of OpenDocument.
                var dbTable = AisModuleCore.aisAppCoordinator.Instance.GetModule<Ais7Sequrity.IaisSequrity>().DbTableInfo("i_checkpoint");
                // The reflected method must match these six parameter types exactly. Otherwise
                // GetMethod returns null and the Invoke call fails. The column name "pz" matches
                // documentColName, and the returned object is cast to Guid.
                return (Guid)mod.GetType().GetMethod("OpenDocument", new Type[] { typeof(AisDatabaseCore.dbObjects.aisDbTable), typeof(DataRow), typeof(string), typeof(string), typeof(aisSaveDocDelegate), typeof(byte[]) })
                    .Invoke(mod, new object[] { dbTable, row, "pz", filetype, dlg, docData });
            }
            else
                throw new Exception("Модуль работы с документами не найден");
        }
    }
}
