/*
 * Builds the rules that tie managed detail columns of a table row to one main column: when they
 * are read-only, whether a change to the main column must clear them, and the confirmation text
 * shown first. Rules finds every loaded rule class whose attribute names the table and creates a
 * fresh instance of each. It then links each instance to the instance of its declared parent type
 * from the same result set. IsNeedClear compares the main column's current value in the row with
 * the proposed new value, so it has to be called before the new value is written. DoClear
 * afterwards sets every managed column to DBNull, leaving the main column as it is.
 */
using AisDatabaseCore.dbObjects;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;

namespace AisIssoCore.ColumnsRule
{
    /// <summary>Абстрактный класс правила построения дочерних столбцов-зависимостей</summary> 
    public abstract class aisColumnsRule
    {
        /// <summary>Родительское правило для этого правила (при его наличии). 
        /// Если назначен родитель, то при вызове методов проверки, сначала обращается к родителю.
        /// </summary>
        public aisColumnsRule parentRule { get; internal set; } = null;
        /// <summary>Строковый массив списка управляемых столбцов</summary>
        protected abstract string[] clList { get; }
        /// <summary>Управляемые столбцы по зависимости от значения родителя.
        /// </summary>
        /// <param name="value">Зависимое значение</param>
        /// <returns></returns>
        public virtual string[] GetManagedColumnsByDependentValue(object value) { return clList; } 
        /// <summary>Строковый массив списка зависимых столбцов</summary>
        protected abstract string[] mList { get; }
        /// <summary>
        /// Возвращает список управляемых правилом столбцов
        /// </summary>
        /// <returns></returns>
        public string[] GetManagedColumns() { return clList; }
        /// <summary>
        /// Возвращает список контролируемых правилом столбцов
        /// </summary>
        /// <returns></returns>
        public string[] GetDependentColumns() { return mList; }
        /// <summary>
        /// Возвращает true, если колонка с именем входит в список управляемых
        /// </summary>
        /// <param name="columnName">Имя проверяемого столбца</param>
        public bool IsColumnManaged(string columnName) { return clList.Contains(columnName); }
        /// <summary>
        /// Возвращает true, если колонка с именем является зависимой
        /// </summary>
        /// <param name="columnName">Имя проверяемого столбца</param>
        public bool IsColumnDependent(string columnName) { return mList.Contains(columnName); }
        /// <summary>
        /// Сообщение при изменении колонки, вызывающее управляемые колонки
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public virtual string GetMessage(aisDbTable table, DataRow row) { return ""; }
        /// <summary>
        /// Необходимо ли произвести очистку управляемых колонок при заданных callerColumn и newValue
        /// </summary>
        /// <param name="row"></param>
        /// <param name="editedColumn"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public virtual bool IsNeedClear(DataRow row, string editedColumn, object newValue) { return false; }
        /// <summary>
        /// Указывает, можно ли редактировать ячейку
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="row"></param>
        public virtual bool IsCellReadOnly(string columnName, DataRow row) { return false; }
        /// <summary>
        /// Указывает, что данная проверка не должна выполняться
        /// </summary>
        /// <param name="row"></param>
        public virtual bool IsSkipThisCheck(string columnName, DataRow row)
        {
            // A child rule is skipped exactly when its parent rule reports the cell as read-only.
            // Without a linked parent the check always runs.
            if (this.parentRule != null)
                return this.parentRule.IsCellReadOnly(columnName, row);
            else return false;
        }
        /// <summary>
        /// Очищает все значения управляемых колонок и устанавливает им значение DBNull
        /// </summary>
        /// <param name="row"></param>
        public void DoClear(DataRow row)
        {
            // Only the managed columns (clList) are cleared; the main columns in mList keep their
            // values.
            foreach (var i in clList)
                row[i] = DBNull.Value;
        }
        /// <summary>
        /// Возвращает true, если значения управляемых колонок не пустые (не равны бд null)
        /// </summary>
        /// <param name="row"></param>
        protected bool IsChildColumnsHasValues(DataRow row)
        {
            // Returns true as soon as one managed column holds a non-DBNull value. Rules use this
            // so that clearing, and its confirmation prompt, happens only when there is data to
            // lose.
            return clList.Any(i => row[i] != DBNull.Value);
        }

        /// <summary>
        /// Returns null for a type that carries no RuleAttribute. Because AttributeUsage leaves
        /// Inherited at its default of true, a subclass without its own attribute gets its base
        /// class's table list.
        /// </summary>
        private static RuleAttribute getAttr(Type itemType)
        {
            return (RuleAttribute)Attribute.GetCustomAttribute(itemType, typeof(RuleAttribute));
        }
        /// <summary>
        /// Возвращает все классы-правила, относящиеся к указанной таблице
        /// </summary>
        /// <param name="tname">Имя контролируемой таблицы</param>
        /// <returns></returns>
        public static IEnumerable<aisColumnsRule> Rules(string tname)
        {
            // All currently loaded assemblies are scanned on every call. The results are not
            // cached, so each call creates new rule instances.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            List<Type> types = new List<Type>();
            // Only assemblies whose full name IsAisFile accepts are searched for subclasses of
            // this rule type.
            foreach (var assembly in assemblies.Where(i => IAis7Connect.ais7Assembly.IsAisFile(i.FullName)))
                types.AddRange(assembly.GetTypes().Where(i => i.IsSubclassOf(typeof(aisColumnsRule))));
            var basics = (from i in types
                          where getAttr(i).TableContains(tname)
                          select (aisColumnsRule)Activator.CreateInstance(i)).ToList();
            // A parent is looked up only among rules created for the same table. If the declared
            // parent type is not among them, parentRule stays null.
            foreach (var rule in basics.Where(i => getAttr(i.GetType()).ParentType != null))
            {
                var cls = getAttr(rule.GetType());
                var parent = basics.FirstOrDefault(i => i.GetType().Equals(cls.ParentType));
                rule.parentRule = parent;
            }
            return basics;
        }
    }


    /// <summary>Расширенные параметры деформационного шва. Левая пришовная сопа.</summary> 
    [Rule("I_D_SH")]
    public class aisColumnsRule_I_D_SH : aisColumnsRule
    {
        /// <summary>
        /// An empty suffix addresses the left zone columns, such as "seamzone_mat". The subclass
        /// with suffix "2" addresses "seamzone_mat2" and the columns that go with it.
        /// </summary>
        protected virtual string version { get { return ""; } }
        protected virtual string seamZoneName { get { return "перед ДШ"; } }
        /// <summary>
        /// A new array is built on every access, so the column names always carry the current
        /// version suffix.
        /// </summary>
        protected override string[] clList { get { return new string[] { "seamzone_mat" + version, "seamzone_width" + version,
            "seamzone_armature" + version, "seamzone_prim" + version}; } }
        protected override string[] mList { get { return new string[] { "seamzone_exists" + version }; } }
        /// <summary>
        /// Сообщение при изменении колонки, вызывающее управляемые колонки
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public override string GetMessage(aisDbTable table, DataRow row)
        {
            return string.Format("Для записи деформационного шва {0} установлены значения пришовной зоны {1}, которые будут удалены при этом редактировании. Подтверждаете редактирование?", table.GetKeysText(row), seamZoneName);
        }
        /// <summary>
        /// Необходимо ли произвести очистку управляемых колонок при заданных callerColumn и newValue
        /// </summary>
        /// <param name="row"></param>
        /// <param name="editedColumn"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            // The edited column name is compared exactly, including case, with the suffixed main
            // column name.
            if (editedColumn == "seamzone_exists" + version)
            {
                // A DBNull stored flag counts as true here. Example: stored DBNull, new value
                // false, and seamzone_width holds a value, so clearing is required.
                bool old = true;
                if (row["seamzone_exists" + version] != DBNull.Value)
                    old = Convert.ToBoolean(row["seamzone_exists" + version]);
                // Clearing is needed only when the flag goes from true (or unset) to false or
                // DBNull and at least one managed column holds a value.
                return old && (newValue == DBNull.Value || !Convert.ToBoolean(newValue)) && IsChildColumnsHasValues(row);
            }
            else return false;
        }
        /// <summary>
        /// Указывает. можно ли редактировать ячейку
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="row"></param>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            // A null row is reported as editable. Otherwise the zone fields are locked whenever
            // the flag is DBNull or false, so they can only be filled while it is true.
            return row != null && (row["seamzone_exists" + version] == DBNull.Value || (bool)row["seamzone_exists" + version] == false);
        }
    }

    /// <summary>Расширенные параметры деформационного шва. Правая пришовная сопа.</summary>
    [Rule("I_D_SH")]
    public class aisColumnsRule_I_D_SH_2 : aisColumnsRule_I_D_SH
    {
        /// <summary>
        /// The suffix "2" makes every inherited column name and check refer to the right-hand zone
        /// columns.
        /// </summary>
        protected override string version { get { return "2"; } }
        /// <summary>
        /// This zone name is put into the inherited confirmation message in place of the left-side
        /// name.
        /// </summary>
        protected override string seamZoneName { get { return "после ДШ"; } }
    }

    /// <summary>Расширенные параметры проезда на мп. Параметры ограждения безопасности.</summary>
    [Rule("I_MP_PROEZD")]
    public class aisColumnsRule_I_MP_PROEZD : aisColumnsRule
    {
        /// <summary>
        /// b_rp is the single field controlled by W_PROEZD. There is no IsNeedClear override, so
        /// this rule only locks the field and never asks for clearing.
        /// </summary>
        protected override string[] clList { get { return new string[] { "b_rp" }; } }
        protected override string[] mList { get { return new string[] { "W_PROEZD" }; } }

        /// <summary>
        /// Указывает. можно ли редактировать ячейку
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="row"></param>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            try
            {
                // The field is locked when W_PROEZD equals 10 or 30. Any other value leaves it
                // editable.
                return row != null && ((short)row["W_PROEZD"] == 10 || (short)row["W_PROEZD"] == 30);
            }
            catch (Exception ex)
            {
                // Casting a DBNull or non-short W_PROEZD throws. The error is written to the
                // console, and the method falls through to return false, which leaves the cell
                // editable.
                Console.WriteLine(ex.Message);
            }
            return false;
        }
    }

    /// <summary>Расширенные параметры проезда на мп. Параметры ограждения безопасности слева.</summary>
    [Rule("I_MP_PROEZD")]
    public class aisColumnsRule_I_MP_PROEZD_OB_L : aisColumnsRule
    {
        /// <summary>
        /// The suffix "l" selects the left guard columns, such as "c_whe_l". The right-hand
        /// subclass swaps in "r".
        /// </summary>
        protected virtual string psx { get { return "l"; } }
        protected override string[] clList { get { return new string[] { "c_whe_" + psx, "b_ogr_" + psx, "h_ogr_" + psx,
            "m_ogr_" + psx}; } }
        protected override string[] mList { get { return new string[] { "c_typog_" + psx }; } }

        /// <summary>
        /// Сообщение при изменении колонки, вызывающее управляемые колонки
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public override string GetMessage(aisDbTable table, DataRow row)
        {
            return string.Format("Для записи проезда на мостовом полотне с параметрами {0} установлены значения расширенных параметров левого ограждения безопасности, которые будут удалены при этом редактировании. Подтверждаете редактирование?", table.GetKeysText(row));
        }
        /// <summary>
        /// Необходимо ли произвести очистку управляемых колонок при заданных callerColumn и newValue
        /// </summary>
        /// <param name="row"></param>
        /// <param name="editedColumn"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            // Clearing is needed when the new guard type is DBNull, null, 130 or 120 and a managed
            // column holds a value. newValue must be a boxed short, because any other boxed type
            // makes the cast throw.
            if (editedColumn == "c_typog_" + psx)
                return (newValue == DBNull.Value || newValue == null || (short)newValue == 130 || (short)newValue == 120) && IsChildColumnsHasValues(row);
            else return false;
        }
        /// <summary>
        /// Указывает. можно ли редактировать ячейку
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="row"></param>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            try
            {
                // The same codes that trigger clearing, 130 and 120, also lock the guard fields,
                // as does a DBNull type. A cast failure is caught below and leaves the cell
                // editable.
                return row != null && (row["C_TYPOG_" + psx] == DBNull.Value || (short)row["C_TYPOG_" + psx] == 130 || (short)row["C_TYPOG_" + psx] == 120);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return false;
        }
    }

    /// <summary>Расширенные параметры проезда на мп. Параметры ограждения безопасности справа.</summary>
    [Rule("I_MP_PROEZD")]
    public class aisColumnsRule_I_MP_PROEZD_OB_R : aisColumnsRule_I_MP_PROEZD_OB_L
    {
        /// <summary>
        /// With psx "r" all inherited column names and checks refer to the right guard columns, for
        /// example "c_typog_r".
        /// </summary>
        protected override string psx { get { return "r"; } }
        /// <summary>
        /// Сообщение при изменении колонки, вызывающее управляемые колонки
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public override string GetMessage(aisDbTable table, DataRow row)
        {
            // Only the message wording differs from the left-side rule; the clearing and locking
            // logic is inherited unchanged.
            return string.Format("Для записи проезда на мостовом полотне с параметрами {0} установлены значения расширенных параметров правого ограждения безопасности, которые будут удалены при этом редактировании. Подтверждаете редактирование?", table.GetKeysText(row));
        }

    }

    /// <summary>Расширенные параметры опоры. Параметры насадки опоры.</summary>
    [Rule("I_OPORA,I_SXOD_OPORA")]
    public class aisColumnsRule_I_OPORA : aisColumnsRule
    {
        /// <summary>
        /// The two rigel dimension fields are controlled by the support type column c_typogop. The
        /// attribute applies this rule to both I_OPORA and I_SXOD_OPORA.
        /// </summary>
        protected override string[] clList { get { return new string[] { "rigel_x", "rigel_y"}; } }
        protected override string[] mList { get { return new string[] { "c_typogop" }; } }
        /// <summary>
        /// Сообщение при изменении колонки, вызывающее управляемые колонки
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public override string GetMessage(aisDbTable table, DataRow row)
        {
            return string.Format("Для записи опоры с параметрами {0} установлены значения расширенных параметров насадки (размер насадки вдоль и поперек моста), которые будут удалены при этом редактировании. Подтверждаете редактирование?", table.GetKeysText(row));
        }
        /// <summary>
        /// Необходимо ли произвести очистку управляемых колонок при заданных callerColumn и newValue
        /// </summary>
        /// <param name="row"></param>
        /// <param name="editedColumn"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "c_typogop")
            {
                // A DBNull stored type becomes -1, so a row with no type set never triggers
                // clearing.
                short old = -1;
                if (row["C_TYPOGOP"] != DBNull.Value)
                    old = (short)row["C_TYPOGOP"];
                // Clearing happens only when the type leaves 20. Example: stored 20, new 10, and
                // rigel_x is set, so the result is true; stored 10, new 30 gives false.
                return old == 20 && (newValue == null || newValue == DBNull.Value || (short)newValue != 20) && IsChildColumnsHasValues(row);
            }
            else return false;
        }
        /// <summary>
        /// Указывает. можно ли редактировать ячейку
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="row"></param>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            // The rigel fields are editable only while C_TYPOGOP is exactly 20. A DBNull or any
            // other value locks them.
            return row != null && (row["C_TYPOGOP"] == DBNull.Value || (short)row["C_TYPOGOP"] != 20);
        }
    }

    /// <summary>Расширенные параметры опорной части. Марка бетона.</summary>
    [Rule("I_OP_CH")]
    public class aisColumnsRule_I_OP_CH : aisColumnsRule
    {

        /// <summary>
        /// The three bearing detail fields are controlled by the bearing type column c_typopch.
        /// </summary>
        protected override string[] clList { get { return new string[] { "c_constopch", "c_typpro", "marka" }; } }
        protected override string[] mList { get { return new string[] { "c_typopch" }; } }
        public override string GetMessage(aisDbTable table, DataRow row)
        {
            return string.Format("Для записи опорной части с параметрами {0} установлены значения расширенных параметров, которые будут удалены при этом редактировании. Подтверждаете редактирование?", table.GetKeysText(row));
        }
        /// <summary>
        /// Необходимо ли произвести очистку управляемых колонок при заданных callerColumn и newValue
        /// </summary>
        /// <param name="row"></param>
        /// <param name="editedColumn"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "c_typopch")
            {
                // A DBNull stored type is treated as 30, which is above the threshold of 20 used
                // below.
                short old = 30;
                if (row["C_TYPOPCH"] != DBNull.Value)
                    old = (short)row["C_TYPOPCH"];
                return IsChildColumnsHasValues(row) && newValue != null && newValue != DBNull.Value && old > 20 && (short)newValue <= 20;
            }
            else return false;
        }
        /// <summary>
        /// Указывает. можно ли редактировать ячейку
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="row"></param>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            // Locking needs a stored type of 20 or less; a DBNull type leaves the fields editable.
            // Example: 20 locks them and 21 does not.
            return row != null && row["C_TYPOPCH"] != DBNull.Value && (short)row["C_TYPOPCH"] <= 20;
        }
    }
}
