/*
 * Holds one filter condition of a query column: a comparison kind and a list of typed values,
 * parsed from text the user types and rendered either for display or as a SQL predicate. The
 * owning aisQueryItem supplies the column's data type through Parent. Parent must be set, by the
 * constructor or by the item's UpdateParent, before parsing or key checks.
 * aisQueryItem.WhereCaluse calls WhereClause on each item with the column expression and joins the
 * results with or.
 */
using AisDatabaseCore;
using AisSysUtils;
using Ais7Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AisQueryCore
{
    public class aisQueryItemWhereItem
    {
        /// <summary>
        /// Back-reference to the owning column; because it is internal, XmlSerializer does not
        /// write it.
        /// </summary>
        internal aisQueryItem Parent;
        public ais7QueryColumnWhereType WhereType { get; set; }
        public List<Value> Values { get; set; }

        public aisQueryItemWhereItem()
        {
            Values = new List<Value>();
        }

        public aisQueryItemWhereItem(aisQueryItem parent, ais7QueryColumnWhereType whereType)
            : this()
        {
            Parent = parent;
            WhereType = whereType;
            Values = new List<Value>();
        }

        /// <summary>
        /// Russian input hint for the value editor, chosen by condition kind; null for kinds that
        /// have no hint, such as the null checks.
        /// </summary>
        public string EditorHint
        {
            get
            {
                switch (WhereType)
                {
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
        /// Replaces Values with the ';'-separated tokens converted to the column's data type.
        /// Tokens that convert to null are dropped, so the list can be shorter than the input, and
        /// IsValueValid then reports it, e.g. Between with one usable token. Always returns null.
        /// </summary>
        public string Parse(string value)
        {
            if (value == null) return null;
            string[] tkns = value.Split(new char[] { ';' });
            Values.Clear();
            foreach (var item in tkns)
            {
                var val = aisDbDataTypeEnumerator.Parse(Parent.Column.Column.DataType, item);
                if (val != null) Values.Add(new Value(val));
            }
            return null;
        }

        public void AddValue(object value)
        {
            Values.Add(new Value(value));
        }

        /// <summary>
        /// Replaces any existing values with a single one.
        /// </summary>
        public void SetValue(object value)
        {
            Values.Clear();
            AddValue(value);
        }

        /// <summary>
        /// SQL form: each value becomes a literal for the given data type, followed by separator,
        /// and dropping the last character removes the trailing separator. Null checks ignore
        /// Values and give an empty string. With literals 1 and 2 and ',', the result is 1,2.
        /// </summary>
        public string ValueToString(char separator, aisDbDataType dataType)
        {
            string res = "";
            if ((WhereType != ais7QueryColumnWhereType.WhereNotNull) && (WhereType != ais7QueryColumnWhereType.WhereNull))
                foreach (Value item in Values)
                    res = res + item.ToString(dataType) + separator;
            if (res.Length > 0)
                res = res.Substring(0, res.Length - 1);
            return res;
        }

        /// <summary>
        /// Display form of the same list, with booleans shown as да or нет; used by ToString and by
        /// the Like pattern.
        /// </summary>
        public string ValueToString(char separator)
        {
            string res = "";
            if ((WhereType != ais7QueryColumnWhereType.WhereNotNull) && (WhereType != ais7QueryColumnWhereType.WhereNull))
                foreach (Value item in Values)
                    res = res + item.ToString() + separator;
            if (res.Length > 0)
                res = res.Substring(0, res.Length - 1);
            return res;
        }

        public string ValueToString()
        {
            return ValueToString(';');
        }

        /// <summary>
        /// Accepts keys valid for the column's system type, plus ';' for the kinds that take
        /// several values.
        /// </summary>
        public bool IsKeyValid(char key)
        {
            bool res = ais7StringUtils.IsCharValid(aisDbDataTypeEnumerator.ToSystemType(Parent.Column.Column.DataType), key);
            if (!res && ((WhereType == ais7QueryColumnWhereType.WhereNotIn) ||
                         (WhereType == ais7QueryColumnWhereType.WhereIn) ||
                         (WhereType == ais7QueryColumnWhereType.WhereBetween)) && (key == ';')) res = true;
            return res;
        }

        /// <summary>
        /// Checks the value count: two for Between, one for single-value comparisons and Like, at
        /// least one for lists; null checks and any other kind need none.
        /// </summary>
        public bool IsValueValid
        {
            get
            {
                switch (WhereType)
                {
                    case ais7QueryColumnWhereType.WhereBetween:
                        return Values.Count == 2;
                    case ais7QueryColumnWhereType.WhereEq:
                    case ais7QueryColumnWhereType.WhereHi:
                    case ais7QueryColumnWhereType.WhereLo:
                    case ais7QueryColumnWhereType.WhereHiOrEq:
                    case ais7QueryColumnWhereType.WhereLoOrEq:
                    case ais7QueryColumnWhereType.WhereNotEq:
                    case ais7QueryColumnWhereType.WhereLike:
                        return Values.Count == 1;
                    case ais7QueryColumnWhereType.WhereIn:
                    case ais7QueryColumnWhereType.WhereNotIn:
                        return Values.Count > 0;
                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// Shows the condition's enum description followed by the values in brackets, or nothing
        /// after it when there are no values.
        /// </summary>
        public override string ToString()
        {
            string val = ValueToString();
            if (val != "") val = "[" + val + "]";
            return string.Format("{0} {1}", aisEnum.NewItem(WhereType).Description, val);
        }

        /// <summary>
        /// Appends the operator and values to clName, which may be a plain column or an aggregate
        /// expression.
        /// </summary>
        public string WhereClause(string clName, aisDbDataType dataType)
        {
            string clCaluse = clName;
            switch (WhereType)
            {
                case ais7QueryColumnWhereType.WhereEq:
                    clCaluse = clCaluse + " = " + ValueToString(' ', dataType);
                    break;
                case ais7QueryColumnWhereType.WhereHi:
                    clCaluse = clCaluse + " > " + ValueToString(' ', dataType);
                    break;
                case ais7QueryColumnWhereType.WhereLo:
                    clCaluse = clCaluse + " < " + ValueToString(' ', dataType);
                    break;
                case ais7QueryColumnWhereType.WhereHiOrEq:
                    clCaluse = clCaluse + " >= " + ValueToString(' ', dataType);
                    break;
                case ais7QueryColumnWhereType.WhereLoOrEq:
                    clCaluse = clCaluse + " <= " + ValueToString(' ', dataType);
                    break;
                case ais7QueryColumnWhereType.WhereNotEq:
                    clCaluse = clCaluse + " <> " + ValueToString(' ', dataType);
                    break;
                case ais7QueryColumnWhereType.WhereNotNull:
                    clCaluse += " is not null ";
                    break;
                case ais7QueryColumnWhereType.WhereNull:
                    clCaluse += " is null ";
                    break;
                case ais7QueryColumnWhereType.WhereLike:
                    // Uses the display text, doubles single quotes and wraps the text in %, so
                    // O'Neil gives like '%O''Neil%'.
                    clCaluse = clCaluse + " like '%" + ValueToString().Replace("'", "''") + "%'";
                    break;
                // Orders the two values first, so input 10;3 becomes between 3 and 10. Values must
                // hold two entries, as IsValueValid requires.
                case ais7QueryColumnWhereType.WhereBetween:
                    object v1 = Min(Values[0].GetValue(), Values[1].GetValue()) ?? Values[0].GetValue();
                    object v2 = Max(Values[0].GetValue(), Values[1].GetValue());
                    clCaluse = clCaluse + " between " +
                                                aisDbDataTypeEnumerator.ValueToSQLString(dataType, v1) +
                                        " and " + aisDbDataTypeEnumerator.ValueToSQLString(dataType, v2);
                    break;
                // List kinds put ',' between the literals inside parentheses.
                case ais7QueryColumnWhereType.WhereIn:
                    clCaluse = clCaluse + " in (" + ValueToString(',', dataType) + ")";
                    break;
                case ais7QueryColumnWhereType.WhereNotIn:
                    clCaluse = clCaluse + " not in (" + ValueToString(',', dataType) + ")";
                    break;
            }

            return clCaluse;
        }

        /// <summary>
        /// Returns the smaller of two values of the same numeric or DateTime type; v2 is cast to
        /// v1's type. Other values of one comparable type are compared with CompareTo; anything
        /// else gives null.
        /// </summary>
        public static object Min(object v1, object v2)
        {
            if (v1 is short) return System.Math.Min((short)v1, (short)v2);
            if (v1 is int) return System.Math.Min((int)v1, (int)v2);
            if (v1 is long) return System.Math.Min((long)v1, (long)v2);
            if (v1 is float) return System.Math.Min((float)v1, (float)v2);
            if (v1 is double) return System.Math.Min((double)v1, (double)v2);
            if (v1 is DateTime)
                if ((DateTime)v1 > (DateTime)v2) return v2; else return v1;
            if (v1 is IComparable && v2 != null && v1.GetType() == v2.GetType())
                return ((IComparable)v1).CompareTo(v2) > 0 ? v2 : v1;
            return null;
        }

        /// <summary>
        /// Compares the string form of v1 with that of the minimum: when they match, v1 is the
        /// minimum and v2 is returned, otherwise v1. For 10 and 3, Min gives 3, and since "10"
        /// differs, 10 is returned.
        /// </summary>
        public static object Max(object v1, object v2)
        {
            object min = Min(v1, v2);
            if (min == null) return v2;
            if (v1.ToString() == min.ToString()) return v2;
            return v1;
        }

        /// <summary>
        /// Boxed value of a condition; the public parameterless constructor and settable myValue
        /// are what XmlSerializer needs to store it.
        /// </summary>
        public class Value
        {
            public object myValue { get; set; }

            public object GetValue()
            {
                return myValue;
            }

            public Value()
            {
            }

            public Value(object value)
            {
                myValue = value;
            }

            public override string ToString()
            {
                if (myValue is bool) return ((bool)myValue) ? "да" : "нет";
                return myValue.ToString();
            }

            /// <summary>
            /// SQL literal for the given data type, used when building where clauses.
            /// </summary>
            public string ToString(aisDbDataType dataType)
            {
                return aisDbDataTypeEnumerator.ValueToSQLString(dataType, myValue);
            }
        }
    }
}
