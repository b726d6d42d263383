/*
 * Declares the attribute that ties a column-rule class to the database tables it applies to,
 * optionally naming another rule class as its parent. The constructors split a comma-separated
 * table list into trimmed names. TableContains then matches a table name against that list without
 * regard to case.
 */
using System;
using System.Linq;

namespace AisIssoCore.ColumnsRule
{
    /// <summary>Класс атрибута правило построения дочерних столбцов-зависимостей</summary> 
    [AttributeUsage(AttributeTargets.Class)]
    public class RuleAttribute : Attribute
    {
        /// <summary>Список имен таблиц, к которым относится это правило</summary>
        public string[] TNames { get; set; }
        /// <summary>Родительский класс правила построения дочерних столбцов-зависимостей</summary>
        public Type ParentType { get; set; } = null;
        /// <summary>Создает объект правила</summary>
        /// <param name="tName">перечисление имен бд таблиц через запятую, для которых будет работать это правило</param>
        public RuleAttribute(string tName)
        {
            // Splitting and trimming lets the list be written with spaces, so "I_OPORA,
            // I_SXOD_OPORA" yields "I_OPORA" and "I_SXOD_OPORA".
            this.TNames = tName.Split(',').Select(i => { return i.Trim(); }).ToArray();
        }
        /// <summary>Создает объект правила</summary>
        /// <param name="tName">перечисление имен бд таблиц через запятую, для которых будет работать это правило</param>
        /// <param name="parentType">родительский класс правила построения дочерних столбцов-зависимостей</param>
        public RuleAttribute(string tName, Type parentType)
        {
            this.TNames = tName.Split(',').Select(i => { return i.Trim(); }).ToArray();
            this.ParentType = parentType;
        }
        /// <summary>
        /// Проверяет, относится ли данное правило к указанной таблице
        /// </summary>
        /// <param name="tName">Имя контролируемой таблицы</param>
        /// <returns></returns>
        public bool TableContains(string tName)
        {
            // The comparison ignores case, so a lookup with "i_opora" still matches a rule
            // declared for "I_OPORA".
            return TNames.Any(i => i.Equals(tName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
