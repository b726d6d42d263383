/*
 * Models one field of a visual query and its filter conditions, and turns them into SQL text.
 * ais7QueryItem ties a tree table and a column name to a display option (plain value, referenced
 * value, or avg/sum/count/max/min) and a sort setting. From these it builds the select expression,
 * the left outer join to a referenced table, and a where fragment that ORs together its
 * ais7QueryItemWhereItem conditions. Each where item holds a condition type and a list of typed
 * values parsed from ';'-separated user input. The where items reach the column's data type
 * through their Parent link, which UpdateParent must restore after XML deserialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using AisIssoCore.IssoTree;
using AisSysUtils;
using System.Xml.Schema;
using Ais7Utils;
using AisDatabaseCore;
using Ais7Database;
using Ais7Database.Drivers;
using AisIssoCore;
using AisModuleCore;

namespace Ais7ClientModuleQuery {
  /// <summary>
  /// Поле в запросе. Каждое поле хранит список условий Where.
  /// </summary>
  public class ais7QueryItem {

    /// <summary>
    /// ParentTable is excluded from XML, so serialization goes through ParentTableName, which
    /// stores the table's path in the tree.
    /// </summary>
    [XmlIgnore]
    /// <summary>
    /// Таблица, которой пренадлежит это поле
    /// </summary>
    public aisIssoTreeTable ParentTable { get; protected set; }

    /// <summary>
    /// Путь (dpeth) к родительской таблице (нужно для сериализации)
    /// </summary>
    public string ParentTableName {
      get {
        // Walks up from this table to the root and prepends each name, so the path reads root
        // first: root "a", child "b", this table "c" gives "a.b.c".
        aisIssoTreeTable parent = ParentTable;
        string result = parent.NodeTable.Name;
        while (parent.Parent != null) {
          parent = parent.Parent;
          result = parent.NodeTable.Name + "." + result;
        }
        return result;
      }
      set {
        // Rebuilds the table reference by looking up the dotted path from the root node of the
        // query module, so that module must be available when the setter runs during
        // deserialization.
        ParentTable = aisAppCoordinator.Instance.GetModule<aisHiddenModuleQuery>().RootNode.LocateNode(value);
      }
    }

    /// <summary>
    /// Колонка, формирующая это поле
    /// </summary>
    [XmlIgnore]
    public aisIssoTreeColumn Column { get { return ParentTable != null && ColumnName != null ? ParentTable.GetColumn(ColumnName) : null; } }

    /// <summary>
    /// Является ли колонка вычисляемой
    /// </summary>
    public bool CalculateColumn { get { return Column.Column is ais7DbVColumn && (Column.Column as ais7DbVColumn).CalculateColumn; } }

    /// <summary>
    /// Имя колонки (нужно для сериализации)
    /// </summary>
    public string ColumnName { get; set; }

    /// <summary>
    /// Опции (Выбрано, Не выбрано, Макс... )
    /// </summary>
    [XmlIgnore]
    public aisListItem<aisQueryColumnOptions> Option { get; set; }

    /// <summary>
    /// Опции (нужно для сериализации)
    /// </summary>
    public int OptionInt { get { return (int)Option.Value; } set { Option = new aisListItem<aisQueryColumnOptions>((aisQueryColumnOptions)value); } }

    /// <summary>
    /// Сортировка
    /// </summary>
    [XmlIgnore]
    public aisListItem<aisQueryColumnSorting> Sorting { get; set; }

    /// <summary>
    /// Сортировка (нужно для сереализации)
    /// </summary>
    public int SortingInt { get { return (int)Sorting.Value; } set { Sorting = new aisListItem<aisQueryColumnSorting>((aisQueryColumnSorting)value); } }

    /// <summary>
    /// Параметр порядка - для последующей сортировки
    /// </summary>
    public int ItemOrd { get; set; }

    /// <summary>
    /// Список условий Where
    /// </summary>
    public List<ais7QueryItemWhereItem> WhereItems { get; set; }

    /// <summary>
    /// Non-zero SubIndex adds an "_N" suffix to generated aliases, so the same column can appear
    /// more than once in one query without name clashes.
    /// </summary>
    public int SubIndex = 0;

    /// <summary>
    /// Parameterless constructor used by XmlSerializer: the field starts as a plain view with no
    /// sorting and no conditions, and the table and column are filled in afterwards through
    /// ParentTableName and ColumnName.
    /// </summary>
    public ais7QueryItem() {
      Option = new aisListItem<aisQueryColumnOptions>(aisQueryColumnOptions.OptionView);
      Sorting = new aisListItem<aisQueryColumnSorting>(aisQueryColumnSorting.SortNone);
      ItemOrd = -1;
      WhereItems = new List<ais7QueryItemWhereItem>();
    }

    public ais7QueryItem(aisIssoTreeTable table, string column) {
      Sorting = new aisListItem<aisQueryColumnSorting>(aisQueryColumnSorting.SortNone);
      WhereItems = new List<ais7QueryItemWhereItem>();
      ItemOrd = -1;
      // ParentTable and ColumnName must be assigned before IsOptionValid runs, because it reads
      // Column, which is null until both are set.
      ParentTable = table;
      ColumnName = column;
      // A new field defaults to showing the referenced value when the column has a usable
      // reference, and to its own value otherwise.
      Option = IsOptionValid(aisQueryColumnOptions.OptionViewRef) ? new aisListItem<aisQueryColumnOptions>(aisQueryColumnOptions.OptionViewRef) : new aisListItem<aisQueryColumnOptions>(aisQueryColumnOptions.OptionView);
    }

    /// <summary>
    /// поддерживает параметр значения поля в запросе или нет?
    /// </summary>
    /// <param name="option"></param>
    /// <returns></returns>
    public bool IsOptionValid(aisQueryColumnOptions option) {
      // A referenced view is rejected when the column has no reference table or when the reference
      // table name starts with "i_", ignoring case.
      if ((option == aisQueryColumnOptions.OptionViewRef) && ((Column.Column.RefTable == null) || Column.Column.RefTable.StartsWith("i_", StringComparison.InvariantCultureIgnoreCase)))
        return false;
      // Date and date-time columns cannot be summed, averaged, or aggregated with max/min; count
      // and the view options stay allowed.
      if (((Column.Column.DataType == aisDbDataType.dtDate) | (Column.Column.DataType == aisDbDataType.dtDateTime)) && ((option == aisQueryColumnOptions.OptionMax) | (option == aisQueryColumnOptions.OptionMin) | (option == aisQueryColumnOptions.OptionSum) | (option == aisQueryColumnOptions.OptionAvg)))
        return false;
      return true;
    }

    /// <summary>
    /// Поддерживает указанный тип WHERE или нет
    /// </summary>
    public bool IsWhereTypeValid(ais7QueryColumnWhereType value) {
      // The allowed condition types depend only on the column's data type. Binary and
      // identifier types accept everything except Like, date-time accepts only Between and In,
      // date/time/boolean accept a fixed subset, and any other type (text too) accepts all.
      switch (Column.Column.DataType) {
        case aisDbDataType.dtBlob:
        case aisDbDataType.dtSID:
        case aisDbDataType.dtKeys:
        case aisDbDataType.dtHID:
        case aisDbDataType.dtUID:
          return (value != ais7QueryColumnWhereType.WhereLike);
        case aisDbDataType.dtDateTime:
          return (value == ais7QueryColumnWhereType.WhereBetween) || (value == ais7QueryColumnWhereType.WhereIn);
        case aisDbDataType.dtDate:
        case aisDbDataType.dtTime:
        case aisDbDataType.dtBoolean:
          return (value == ais7QueryColumnWhereType.WhereEq) || (value == ais7QueryColumnWhereType.WhereNull) || (value == ais7QueryColumnWhereType.WhereNotNull) || (value == ais7QueryColumnWhereType.WhereNotEq) || (value == ais7QueryColumnWhereType.WhereLike) || (value == ais7QueryColumnWhereType.WhereBetween) || (value == ais7QueryColumnWhereType.WhereIn);
        case aisDbDataType.dtText:
        case aisDbDataType.dtMemo:
        default:
          return true;
      }
    }

    /// <summary>
    /// Алисас для фильтра по внешнему ключу
    /// </summary>
    public string SQLaliace {
      get {
        // Returns everything after the first " as " in the select expression, i.e. the result
        // column alias.
        string res = SQLcolumnName;
        res = res.Substring(res.IndexOf(" as ") + 4, res.Length - res.IndexOf(" as ") - 4);
        return res;
      }

    }

    /// <summary>
    /// Идентификатор объединительной функции
    /// </summary>
    public string SQLfunction {
      get {
        string scName = SQLcolumnName;
        // Returns the expression before " as ", for example "count(t.x)". An empty select
        // expression is returned unchanged.
        string result = scName == "" ? scName : scName.Substring(0, scName.IndexOf(" as "));
        scName = result;
        return result;
      }
    }

    /// <summary>
    /// True for the aggregate options; WhereCaluse uses it to filter on the aggregate expression
    /// instead of the raw column.
    /// </summary>
    public bool IsGroupFn {
      get {
        switch (Option.Value) {
          case aisQueryColumnOptions.OptionAvg:
          case aisQueryColumnOptions.OptionCount:
          case aisQueryColumnOptions.OptionMax:
          case aisQueryColumnOptions.OptionMin:
          case aisQueryColumnOptions.OptionSum: return true;
          default: return false;
        }
      }
    }

    /// <summary>
    /// SubIndex 0 gives an empty suffix and SubIndex 3 gives "_3".
    /// </summary>
    string subIndexStr { get { return (SubIndex > 0 ? $"_{SubIndex}" : ""); } }

    /// <summary>
    /// Идентификатор колонки вида tablename_columnname
    /// </summary>
    public string SQLcolumnName {
      get {
        string res = "";
        // Builds "expression as alias". The alias encodes the function, table alias, suffix and
        // column, so SQLaliace and SQLfunction can split it back apart at " as ".
        switch (Option.Value) {
          case aisQueryColumnOptions.OptionAvg:
            // Avg and sum cast the column with "::numeric" before aggregating. Example: alias "t",
            // column "x", SubIndex 0 gives "avg(t.x::numeric) as avg_of_t_x".
            res = string.Format("avg({0}{2}.{1}::numeric) as avg_of_{0}{2}_{1}", new object[] { ParentTable.Aliace, Column.Column.Name, subIndexStr, (aisDbDataTypeEnumerator.IsInteger(Column.Column.DataType) ? "20,0" : "23,3") });
            break;
          case aisQueryColumnOptions.OptionSum:
            res = string.Format("sum({0}{2}.{1}::numeric) as sum_of_{0}{2}_{1}", new object[] { ParentTable.Aliace, Column.Column.Name, subIndexStr, (aisDbDataTypeEnumerator.IsInteger(Column.Column.DataType) ? "20,0" : "23,3") });
            break;
          case aisQueryColumnOptions.OptionCount:
            res = string.Format("count({0}{2}.{1}) as count_of_{0}{2}_{1}", ParentTable.Aliace, Column.Column.Name, subIndexStr);
            break;
          case aisQueryColumnOptions.OptionMax:
            res = string.Format("max({0}{2}.{1}) as max_of_{0}{2}_{1}", ParentTable.Aliace, Column.Column.Name, subIndexStr);
            break;
          case aisQueryColumnOptions.OptionMin:
            res = string.Format("min({0}{2}.{1}) as min_of_{0}{2}_{1}", ParentTable.Aliace, Column.Column.Name, subIndexStr);
            break;
          case aisQueryColumnOptions.OptionView:
            res = SelectValueAnyCase(false);
            break;
          case aisQueryColumnOptions.OptionViewRef:
            res = SelectValueAnyCase(true);
            break;
        }
        // With SubIndex > 0 the suffix is appended again to the whole string, so count on "t"/"x"
        // with SubIndex 2 ends with "as count_of_t_2_x_2".
        return SubIndex > 0 ? res + subIndexStr : res;
      }
    }

    /// <summary>
    /// Полный запрос WHERE-условий
    /// </summary>
    public string WhereCaluse {
      get {
        // Filters on "alias.column" normally, or on the aggregate expression for group functions.
        var clName = $"{ParentTable.Aliace}.{Column.Column.Name}";
        if (IsGroupFn)
          clName = SQLfunction;
        // Each condition renders its own fragment and they are joined with " or ". Two Eq items
        // give "(t.x = v1 or t.x = v2)", and no items give an empty string.
        string res = string.Join(" or ", WhereItems.ConvertAll(item => item.WhereClause(clName, Column.Column.DataType)).ToArray());
        // More than one condition is wrapped in parentheses so the ORs stay grouped when the
        // caller combines this fragment with others.
        if (WhereItems.Count > 1)
          res = $"({res})";
        return res;
      }
    }

    /// <summary>
    /// Полная часть запроса 'join'
    /// </summary>
    public string FromReferenceClause {
      get {
        string colIndex = "";
        if (SubIndex > 0)
          colIndex = "_" + SubIndex.ToString();
        // A join is produced only for the referenced-view option; every other option returns null,
        // meaning no join is needed.
        if (Option.Value == aisQueryColumnOptions.OptionViewRef) {
          if (Column.Column.RefTable != null) {
            // The join is skipped only when the column is a primary key and the reference table
            // name starts with "i_".
            if (!Column.Column.PrimaryKey || !Column.Column.RefTable.StartsWith("i_", StringComparison.InvariantCultureIgnoreCase)) {
              string aliace = aisIssoTree.TableAliace(Column.Column.RefTable, ParentTable.NodeTable.Name, Column.Column.Name);
              // The joined table gets the same alias and "_N" suffix that SelectValueAnyCase uses,
              // so the select expression and the join refer to the same table instance.
              string result = string.Format("left outer join {0} {1}{5} on ({1}{5}.{2} = {3}.{4})", new object[] { Column.Column.RefTable, aliace, Column.Column.RefColumn, ParentTable.Aliace, Column.Column.Name, colIndex });
              return result;
            }
          }
        }
        return null;
      }
    }

    /// <summary>
    /// With viewRef and a reference table, selects a column of the referenced table instead of the
    /// key itself. That column is picked by the driver's valueColumn index into the referenced
    /// table's columns, read after InitChildren. Otherwise it selects the column of this table
    /// under the name "alias_suffix_column".
    /// </summary>
    public string SelectValueAnyCase(bool viewRef = false) {
      if (viewRef && (Column.Column.RefTable != null)) {
        var reftableSelector = ais7DataTableDriver.Create(Column.Column.RefTable);
        // Table info is requested through the parent table's SecurityProxy.
        var reftableInfo = ParentTable.SecurityProxy.DbTableInfo(Column.Column.RefTable);
        reftableInfo.InitChildren();
        string aliace = aisIssoTree.TableAliace(Column.Column.RefTable, ParentTable.NodeTable.Name, Column.Column.Name);
        return string.Format("{0}{2}.{1} as {0}{2}_{1}", aliace, reftableInfo.Columns[(int)reftableSelector.valueColumn].Name, subIndexStr);
      } else {
        return string.Format("{0}{2}.{1} as {0}{2}_{1}", ParentTable.Aliace, Column.Column.Name, subIndexStr);
      }
    }

    /// <summary>
    /// Полная часть запроса 'join'
    /// </summary>
    public string FromReferenceClauseAnyCase {
      // Same join text as FromReferenceClause, but it does not check the option, so callers can
      // get the join whenever the column has a reference table.
      get {
        string colIndex = "";
        if (SubIndex > 0)
          colIndex = "_" + SubIndex.ToString();
        if ((Column.Column.RefTable != null)) {
          if (!Column.Column.PrimaryKey || !Column.Column.RefTable.StartsWith("i_", StringComparison.InvariantCultureIgnoreCase)) {
            string aliace = aisIssoTree.TableAliace(Column.Column.RefTable, ParentTable.NodeTable.Name, Column.Column.Name);
            string result = string.Format("left outer join {0} {1}{5} on ({1}{5}.{2} = {3}.{4})", new object[] { Column.Column.RefTable, aliace, Column.Column.RefColumn, ParentTable.Aliace, Column.Column.Name, colIndex });
            return result;
          }
        }
        return null;
      }
    }

    public override string ToString() {
      // Shows the column's text; it fails if the table or column name is unset, because Column is
      // then null.
      return Column.ToString();
    }

    /// <summary>
    /// Parent is an internal field and is not written by XmlSerializer. After loading, this must be
    /// called so Parse and IsKeyValid can reach the column's data type.
    /// </summary>
    internal void UpdateParent() {
      foreach (var i in WhereItems)
        i.Parent = this;
    }
  }

  /// <summary>
  /// Условие WHERE для определенного параметра
  /// </summary>
  public class ais7QueryItemWhereItem {

    /// <summary>
    /// Back-link to the owning field; it supplies the data type when parsing input and checking
    /// keys.
    /// </summary>
    internal ais7QueryItem Parent;

    /// <summary>
    /// Тип условия
    /// </summary>
    public ais7QueryColumnWhereType WhereType { get; set; }

    /// <summary>
    /// Класс для хранения одного значения
    /// </summary>
    public class Value {

      /// <summary>
      /// Public with a setter so the value can be serialized.
      /// </summary>
      public object myValue { get; set; }

      public object GetValue() {
        return myValue;
      }

      public Value() { }

      public Value(object value) {
        myValue = value;
      }

      public override string ToString() {
        // Booleans are shown as "да"/"нет"; other values use their own ToString.
        return (myValue is bool) ? (((bool)myValue) ? "да" : "нет") : myValue.ToString();
      }

      /// <summary>
      /// Renders the value as an SQL literal for the given data type, using the SQLString form.
      /// </summary>
      public string ToString(aisDbDataType dataType) { return aisDbDataTypeEnumerator.ValueToSQLString(dataType, myValue, aisDbValueString.SQLString); }

    }

    /// <summary>
    /// Список условий
    /// </summary>
    public List<Value> Values { get; set; }

    public ais7QueryItemWhereItem() {
      Values = new List<Value>();
    }

    /// <summary>
    /// Used when creating a condition in code; the parameterless constructor leaves Parent unset
    /// until UpdateParent is called.
    /// </summary>
    public ais7QueryItemWhereItem(ais7QueryItem parent, ais7QueryColumnWhereType whereType) {
      Parent = parent;
      WhereType = whereType;
      Values = new List<Value>();
    }

    /// <summary>
    /// Подсказка о введенных параметрах
    /// </summary>
    public string EditorHint {
      get {
        // Hints match the counts that IsValueValid checks. Null and NotNull need no input, so they
        // get no hint.
        switch (WhereType) {
          case ais7QueryColumnWhereType.WhereEq:
          case ais7QueryColumnWhereType.WhereHi:
          case ais7QueryColumnWhereType.WhereLo:
          case ais7QueryColumnWhereType.WhereHiOrEq:
          case ais7QueryColumnWhereType.WhereLoOrEq:
          case ais7QueryColumnWhereType.WhereNotEq:
            return "Введите одно значение согласно типу данных.";
          case ais7QueryColumnWhereType.WhereIn:
          case ais7QueryColumnWhereType.WhereNotIn:
            return "Введите перечень значений (согласно типу данных), разделенных символом ';'.";
          case ais7QueryColumnWhereType.WhereLike:
            return "Введите фрагмент строки.";
          case ais7QueryColumnWhereType.WhereBetween:
            return "Введите нижнее и верхнее значения (согласно типу данных), разделенные символом ';'.";
          default:
            return null;
        }
      }
    }

    /// <summary>
    /// Разобрать строку
    /// </summary>
    public string Parse(string value) {
      // Null input leaves the current values untouched.
      if (value == null)
        return null;
      // Replaces all values. Each ';'-separated piece is parsed by the column's data type, and
      // pieces for which the parser returns null are dropped. The method always returns null.
      string[] values = value.Split(';');
      Values.Clear();
      foreach (string s in values) {
        object val = aisDbDataTypeEnumerator.Parse(Parent.Column.Column.DataType, s);
        if (val != null)
          Values.Add(new Value(val));
      }
      return null;
    }

    /// <summary>
    /// Добавить значение
    /// </summary>
    /// <param name="value"></param>
    public void AddValue(object value) {
      Values.Add(new Value(value));
    }

    /// <summary>
    /// Перезаписать значение
    /// </summary>
    /// <param name="value"></param>
    public void SetValue(object value) {
      // Clears first so exactly one value remains.
      Values.Clear();
      AddValue(value);
    }

    /// <summary>
    /// Разобрать в строку (с разделителем)
    /// </summary>
    /// <param name="separator">Разделитель</param>
    public string ValueToString(char separator, aisDbDataType dataType) {
      string res = "";
      // Null and NotNull conditions render no values, even if some are stored.
      if ((WhereType != ais7QueryColumnWhereType.WhereNotNull) && (WhereType != ais7QueryColumnWhereType.WhereNull))
        foreach (Value value in Values)
          res += value.ToString(dataType) + separator.ToString();
      // Removes the trailing separator: values 1 and 2 with ',' build "1,2," and return "1,2". No
      // values give "".
      if (res.Length > 0)
        res = res.Substring(0, res.Length - 1);
      return res;
    }

    /// <summary>
    /// Display form without SQL formatting; booleans appear as да/нет through Value.ToString.
    /// </summary>
    public string ValueToString(char separator) {
      string res = "";
      if ((WhereType != ais7QueryColumnWhereType.WhereNotNull) && (WhereType != ais7QueryColumnWhereType.WhereNull))
        foreach (Value value in Values)
          res += value.ToString() + separator.ToString();
      if (res.Length > 0)
        res = res.Substring(0, res.Length - 1);
      return res;
    }

    public string ValueToString() { return ValueToString(';'); }

    /// <summary>
    /// Нравится ли контролу символ - проверка ввода ключа
    /// </summary>
    public bool IsKeyValid(char key) {
      bool result = ais7StringUtils.IsCharValid(Parent.Column.Column.DataType.ToSystemType(), key);
      // Besides characters valid for the data type, ';' is accepted for In, NotIn and Between,
      // because those take several values.
      if (!result && ((WhereType == ais7QueryColumnWhereType.WhereNotIn) || (WhereType == ais7QueryColumnWhereType.WhereIn) || (WhereType == ais7QueryColumnWhereType.WhereBetween)) && (key == ';'))
        result = true;
      return result;
    }

    /// <summary>
    /// Валидность введенных условий (правильное кол-во параметров)
    /// </summary>
    public bool IsValueValid {
      get {
        // Between needs exactly two values, single-value comparisons and Like need one, In/NotIn
        // need at least one, and Null/NotNull accept any count.
        switch (WhereType) {
          case ais7QueryColumnWhereType.WhereBetween:
            return (Values.Count == 2);
          case ais7QueryColumnWhereType.WhereEq:
          case ais7QueryColumnWhereType.WhereHi:
          case ais7QueryColumnWhereType.WhereLo:
          case ais7QueryColumnWhereType.WhereHiOrEq:
          case ais7QueryColumnWhereType.WhereLoOrEq:
          case ais7QueryColumnWhereType.WhereNotEq:
          case ais7QueryColumnWhereType.WhereLike:
            return (Values.Count == 1);
          case ais7QueryColumnWhereType.WhereIn:
          case ais7QueryColumnWhereType.WhereNotIn:
            return (Values.Count > 0);
          default:
            return true;
        }
      }
    }

    /// <summary>
    /// Текстовое описание условия
    /// </summary>
    public override string ToString() {
      // Produces the condition's description followed by its values in brackets, for example "...
      // [1;2]"; the brackets are omitted when there are no values.
      string value = ValueToString();
      if (value != "")
        value = "[" + value + "]";
      return $"{aisEnum.NewItem(WhereType).Description} {value}";
    }

    public string WhereClause(string clName, aisDbDataType dataType) {
      string result = clName;
      switch (WhereType) {
        case ais7QueryColumnWhereType.WhereEq:
          // Single-value comparisons join values with spaces; IsValueValid expects exactly one
          // value here.
          result += " = " + ValueToString(' ', dataType);
          break;
        case ais7QueryColumnWhereType.WhereHi:
          result += " > " + ValueToString(' ', dataType);
          break;
        case ais7QueryColumnWhereType.WhereLo:
          result += " < " + ValueToString(' ', dataType);
          break;
        case ais7QueryColumnWhereType.WhereHiOrEq:
          result += " >= " + ValueToString(' ', dataType);
          break;
        case ais7QueryColumnWhereType.WhereLoOrEq:
          result += " <= " + ValueToString(' ', dataType);
          break;
        case ais7QueryColumnWhereType.WhereNotEq:
          result += " <> " + ValueToString(' ', dataType);
          break;
        case ais7QueryColumnWhereType.WhereNotNull:
          result += " is not null ";
          break;
        case ais7QueryColumnWhereType.WhereNull:
          result += " is null ";
          break;
        case ais7QueryColumnWhereType.WhereLike:
          // Like matches the text anywhere in the column. Single quotes in the entered text are
          // doubled so the literal stays closed.
          result += " like '%" + ValueToString().Replace("'", "''") + "%'";
          break;
        case ais7QueryColumnWhereType.WhereBetween:
          // Orders the first two values so Between works whichever order the user typed them in.
          object min = Min(Values[0].GetValue(), Values[1].GetValue());
          object max = Max(Values[0].GetValue(), Values[1].GetValue());
          result += " between " + aisDbDataTypeEnumerator.ValueToSQLString(dataType, min) + " and " + aisDbDataTypeEnumerator.ValueToSQLString(dataType, max);
          break;
        case ais7QueryColumnWhereType.WhereIn:
          // In and NotIn render each value as an SQL literal, separated by commas inside the
          // parentheses.
          result += " in (" + ValueToString(',', dataType) + ")";
          break;
        case ais7QueryColumnWhereType.WhereNotIn:
          result += " not in (" + ValueToString(',', dataType) + ")";
          break;
      }
      return result;
    }

    /// <summary>
    /// Compares two values of the same type. Short, int, long, float and double use Math.Min and
    /// DateTime returns the earlier one; other values of one comparable type (text, decimal) are
    /// compared with CompareTo; anything else returns null. v2 is cast to v1's type.
    /// </summary>
    public static object Min(object v1, object v2) {
      if (v1 is short) return Math.Min((short)v1, (short)v2);
      if (v1 is int) return Math.Min((int)v1, (int)v2);
      if (v1 is long) return Math.Min((long)v1, (long)v2);
      if (v1 is float) return Math.Min((float)v1, (float)v2);
      if (v1 is double) return Math.Min((double)v1, (double)v2);
      if (v1 is DateTime) {
        if ((DateTime)v1 > (DateTime)v2)
          return v2;
        else
          return v1;
      }
      if (v1 is IComparable && v2 != null && v1.GetType() == v2.GetType())
        return ((IComparable)v1).CompareTo(v2) > 0 ? v2 : v1;
      return null;
    }

    public static object Max(object v1, object v2) {
      // Derives the maximum from Min by comparing string forms: Min(5, 3) is 3, which differs from
      // "5", so 5 is returned; Min(3, 5) is 3, which equals v1, so 5 is returned.
      object min = Min(v1, v2);
      if (v1.ToString() == min.ToString())
        return v2;
      else
        return v1;
    }
  }


}
