/*
 * Stores one indicator's values of type T in a two-level dictionary, keyed first by
 * ais7ICValueType and then by ais7ICDefValueType, and converts them for display, comparison,
 * DataRow columns and SQL text. Reads go through LocateValue, which falls back from Assigned to
 * Expert to Calculate. When nothing is found, it records a default(T) entry under Calculate, so a
 * mere read can change HasValue and IsValueExist. Writes go through the indexer setter, which
 * replaces any existing entry; SetAsObject and ReadValues convert incoming objects before calling
 * it. WriteValues, WriteSql and ReadValues all map a value type to the column value_N, where N is
 * the enum's integer value plus one, with an "S" suffix when T is string.
 */
using AisDatabaseCore;
using AisIssoEnum;
using AisModuleCore;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AisIssoCore
{
    public class ais7ICValues<T> : Iais7ICValues
    {
        /// <summary>
        /// When true and T is byte, formatValue shows the value as text from the "S_OTC_EXP"
        /// reference table instead of as a number.
        /// </summary>
        public bool IsFinalKategory { get; set; }

        /// <summary>
        /// Если свойство true, то этот показатель будет отображаться жирным шрифтом. Умолчание = false
        /// </summary>
        public bool Bold { get; set; }

        /// <summary>
        /// Возвращает значение поля "Бодр"
        /// </summary>
        /// <returns></returns>
        public bool IsBold() => Bold;

        /// <summary>
        /// Очищает все значения
        /// </summary>
        public void Clear()
        {
            // Drops every value type at once, so HasValue becomes false.
            Items.Clear();
        }

        /// <summary>
        /// Возвращает истину, если в показателе есть значения
        /// </summary>
        public bool HasValue => Items.Count > 0;

        /// <summary>
        /// Ищет значение на все регионы
        /// </summary>
        /// <param name="valueType"></param>
        /// <param name="defType"></param>
        /// <returns></returns>
        protected T LocateValue(ais7ICValueType valueType, ais7ICDefValueType defType)
        {
            // Hit path: returns the stored value without locking and without any fallback.
            if (Items.ContainsKey(valueType) && Items[valueType].ContainsKey(defType))
                return Items[valueType][defType];
            else
            {
                // Miss path. Assigned defers to Expert and Expert defers to Calculate, so reading
                // a missing Assigned value returns the Expert value if present, else the Calculate
                // value, else default(T). Any other value type returns default(T) without storing
                // anything.
                switch (valueType)
                {
                    // Calculate ends the fallback chain: a default(T) entry is stored for defType,
                    // creating the inner dictionary if needed, and returned. After this call
                    // IsValueExist(Calculate, defType) is true.
                    case ais7ICValueType.Calculate:
                        T s = default(T);
                        lock (Items)
                        {
                            Dictionary<ais7ICDefValueType, T> Val = Items.ContainsKey(valueType) ? Items[valueType] : default(Dictionary<ais7ICDefValueType, T>);
                            if (Val == null)
                            {
                                Val = new Dictionary<ais7ICDefValueType, T>();
                                Items.Add(valueType, Val);
                            }

                            if (Val.ContainsKey(defType))
                                Val.Remove(defType);

                            Val.Add(defType, default(T));
                            s = Val[defType];
                        }

                        return s;

                    case ais7ICValueType.Expert:
                        return LocateValue(ais7ICValueType.Calculate, defType);
                    case ais7ICValueType.Assigned:
                        return LocateValue(ais7ICValueType.Expert, defType);
                    default:
                        return default(T);
                }
            }
        }

        /// <summary>
        /// Ищет значение на все регионы. В случае, если значение не найдено - добавляет запись в список и возвращает 0
        /// В этом случае справочники стараются не использовать
        /// </summary>
        /// <param name="valueType"></param>
        /// <param name="defType"></param>
        /// <returns></returns>
        protected T LocateOrCreateValue(ais7ICValueType valueType, ais7ICDefValueType defType)
        {
            // Unlike LocateValue there is no fallback: a miss stores default(T) under the
            // requested value type itself.
            T s = default(T);
            lock (Items)
            {
                if (Items.ContainsKey(valueType) && Items[valueType].ContainsKey(defType))
                    return Items[valueType][defType];
                Dictionary<ais7ICDefValueType, T> Vals;
                if (!Items.TryGetValue(valueType, out Vals))
                {
                    Vals = new Dictionary<ais7ICDefValueType, T>();
                    Items.Add(valueType, Vals);
                }
                // Add cannot hit a duplicate key here, since the lock is held and the key was just
                // checked absent.
                Vals.Add(defType, default(T));
                s = Vals[defType];
            }

            return s;
        }

        /// <summary>
        /// Reading uses LocateValue, with its fallback and its side effect; writing stores the
        /// value under exactly the given pair.
        /// </summary>
        public T this[ais7ICValueType valueType, ais7ICDefValueType defType]
        {
            get
            {
                return LocateValue(valueType, defType);
            }
            set
            {
                lock (Items)
                {
                    Dictionary<ais7ICDefValueType, T> Val = Items.ContainsKey(valueType) ? Items[valueType] : default(Dictionary<ais7ICDefValueType, T>);
                    if (Val == null)
                    {
                        Val = new Dictionary<ais7ICDefValueType, T>();
                        Items.Add(valueType, Val);
                    }
                    // Remove then Add overwrites an existing entry instead of letting Add throw on
                    // a duplicate key.
                    if (Val.ContainsKey(defType))
                        Val.Remove(defType);

                    Val.Add(defType, value);
                }
            }
        }

        /// <summary>
        /// Представление значения для заданного типа показателя и типов значений
        /// </summary>
        /// <param name="defTypes"></param>
        /// <returns></returns>
        public string ToString(ais7ICDefValueType[] defTypes)
        {
            List<string> v = new List<string>();
            // Enum values are walked in numeric order, and Distinct drops enum names that share a
            // number, so each value type prints once. For example, two present types formatted as
            // "1.000" and "2.000 / -" give " 1.000, 2.000 / -" with a leading space; with none
            // present the result is a single space.
            foreach (ais7ICValueType val in Enum.GetValues(typeof(ais7ICValueType)).Cast<ais7ICValueType>().Distinct())
                if (Items.ContainsKey(val))
                    v.Add(ToString(val, defTypes));
            return " " + string.Join(", ", v.ToArray());
        }

        /// <summary>
        /// Значение для заданного типа показателя
        /// </summary>
        /// <param name="valueType"></param>
        /// <param name="defTypes"></param>
        /// <returns></returns>
        public string ToString(ais7ICValueType valueType, ais7ICDefValueType[] defTypes)
        {
            string s;
            // An absent value type prints as "-".
            if (!Items.ContainsKey(valueType))
                s = "-";
            else
                if (valueType == ais7ICValueType.Assigned)
                s = formatValue(Items[valueType][ais7ICDefValueType.All]);
            else
            {
                s = "";
                // With several requested types, if every requested type that is present holds the
                // same value, that value is shown once followed by " ...", so values 5 and 5 give
                // "5 ...".
                if (defTypes.Length > 1)
                {
                    lock (Items)
                    {
                        List<T> v = Items[valueType].Where<KeyValuePair<ais7ICDefValueType, T>>(item => defTypes.Contains(item.Key)).ToList().ConvertAll(item => item.Value);
                        if (v.Count > 0 && v.Distinct().Count() == 1)
                            return formatValue(v.First()) + " ...";
                    }
                }

                // Otherwise each requested type is shown in order, with "-" when missing, joined
                // by " / ". Cutting the last three characters removes the trailing separator, so
                // the doubles 1.5 and a missing entry give "1.500 / -".
                foreach (ais7ICDefValueType t in defTypes)
                    if (Items[valueType].ContainsKey(t))
                        s = s + formatValue(Items[valueType][t]) + " / ";
                    else
                        s = s + "- / ";
                s = s.Substring(0, s.Length - 3);
            }

            return s;
        }

        /// <summary>
        /// Формат значения показателя
        /// </summary>
        private string formatValue(T value)
        {
            // Fetches the database module from the application coordinator and asks it for the
            // text of this byte in the reference table.
            if (IsFinalKategory && typeof(T) == typeof(byte))
                return aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_OTC_EXP", Convert.ToByte(value));
            // Booleans print as "да"/"нет". Everything else uses format: three decimals for double
            // and none for the other numeric types.
            if (typeof(T) == typeof(bool))
                return Convert.ToBoolean(value) ? "да" : "нет";
            else
                return string.Format(format, value);
        }

        /// <summary>
        /// Сравнение с другим объектом по заданной видимости
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="visibility"></param>
        /// <param name="defTypes"></param>
        /// <returns></returns>
        public bool Equals(object obj, byte[] visibility, ais7ICDefValueType[] defTypes)
        {
            // Requires the same runtime type, not just assignability.
            if (!(obj is ais7ICValues<T>) || obj.GetType() != this.GetType())
                return false;

            // Both sides empty count as equal; the count comparison only matters when this
            // instance is empty.
            if (this.Items.Count == 0 && Items.Count == (obj as ais7ICValues<T>).Items.Count)
                return true;

            // Only Calculate and Expert are compared, and only where the visibility byte, indexed
            // by the enum's integer value, equals 1. visibility must therefore be long enough for
            // those indices.
            bool result = true;
            // && binds tighter than ?:. When both sides have the value type, each defType is
            // compared: doubles must differ by less than 0.001 (1.0004 vs 1.0 counts as equal),
            // and other types use object.Equals. When only one side has it the result is false;
            // when neither has it, true. The indexer reads through LocateValue, so a missing
            // defType compares as default(T) and is added under Calculate.
            foreach (ais7ICValueType valueType in new ais7ICValueType[] { ais7ICValueType.Calculate, ais7ICValueType.Expert })
                foreach (ais7ICDefValueType defType in defTypes)
                    if (visibility[(int)valueType] == 1)
                        result &= (obj as ais7ICValues<T>).IsValueExist(valueType) && IsValueExist(valueType) ? (typeof(T) == typeof(double) ? Math.Abs(Convert.ToDouble((obj as ais7ICValues<T>)[valueType, defType]) - Convert.ToDouble(this[valueType, defType])) < 0.001 :
                        object.Equals((obj as ais7ICValues<T>)[valueType, defType], this[valueType, defType])) : (obj as ais7ICValues<T>).IsValueExist(valueType) == IsValueExist(valueType);
            return result;
        }

        public bool Equals(object obj, byte[] visibility)
        {
            // Compares a single defType, the enum's zero value, because a new one-element array
            // holds its default entry.
            return Equals(obj, visibility, new ais7ICDefValueType[1]);
        }

        /// <summary>
        /// Удаляет существующие значения указанного типа
        /// </summary>
        public void RemoveValue(ais7ICValueType vType)
        {
            // Removes every defType entry of that value type at once.
            if (IsValueExist(vType))
                Items.Remove(vType);
        }

        /// <summary>
        /// Значение как object
        /// </summary>
        public object AsObject(ais7ICValueType valueType, ais7ICDefValueType defType)
        {
            // Boxes the result; LocateValue's fallback and insertion still apply.
            return LocateValue(valueType, defType);
        }

        /// <summary>
        /// Истина, если доступно значение для заданного типа показателя и типа значения
        /// </summary>
        /// <param name="valueType"></param>
        /// <param name="defType"></param>
        /// <returns></returns>
        public bool IsValueExist(ais7ICValueType valueType, ais7ICDefValueType defType)
        {
            return Items.ContainsKey(valueType) && Items[valueType].ContainsKey(defType);
        }

        /// <summary>
        /// Истина, если в показателе есть значения указанного типа
        /// </summary>
        /// <param name="valueType"></param>
        /// <returns></returns>
        public bool IsValueExist(ais7ICValueType valueType)
        {
            return Items.ContainsKey(valueType);
        }

        /// <summary>
        /// Присвоить значение как object
        /// </summary>
        public void SetAsObject(ais7ICValueType valueType, ais7ICDefValueType defType, object value)
        {
            // Each branch converts through Convert.ChangeType to T's exact type, so a decimal from
            // a DataRow or the string "3" can be stored in an int indicator. Unconvertible input
            // throws from Convert, and an unlisted T throws InvalidCastException.
            if (typeof(T) == typeof(double))
            {
                this[valueType, defType] = (T)Convert.ChangeType(value, typeof(double));
            }
            else if (typeof(T) == typeof(int))
                this[valueType, defType] = (T)Convert.ChangeType(value, typeof(int));
            else if (typeof(T) == typeof(short))
                this[valueType, defType] = (T)Convert.ChangeType(value, typeof(short));
            else if (typeof(T) == typeof(byte))
                this[valueType, defType] = (T)Convert.ChangeType(value, typeof(byte));
            else if (typeof(T) == typeof(bool))
                this[valueType, defType] = (T)Convert.ChangeType(value, typeof(bool));
            else if (typeof(T) == typeof(string))
                this[valueType, defType] = (T)Convert.ChangeType(value, typeof(string));
            else throw new InvalidCastException("Преобразование значения не удалось. Не описан тип данных " + typeof(T).ToString());
        }

        /// <summary>
        /// Produces a SQL literal: integers as plain digits, bool as 1 or 0, and double via
        /// ToDbString. Strings are quoted with embedded quotes doubled, so it's becomes 'it''s'. A
        /// null string, or any unlisted T, yields the bare word null. The value is read through
        /// LocateValue, so fallback and insertion apply.
        /// </summary>
        public string AsSQLvalue(ais7ICValueType valueType, ais7ICDefValueType defType)
        {
            object v = LocateValue(valueType, defType);
            if (typeof(T) == typeof(double))
                return ((double)Convert.ChangeType(v, typeof(double))).ToDbString();
            else if (typeof(T) == typeof(int))
                return ((int)Convert.ChangeType(v, typeof(int))).ToString();
            else if (typeof(T) == typeof(short))
                return ((short)Convert.ChangeType(v, typeof(short))).ToString();
            else if (typeof(T) == typeof(byte))
                return ((byte)Convert.ChangeType(v, typeof(byte))).ToString();
            else if (typeof(T) == typeof(bool))
                return ((bool)Convert.ChangeType(v, typeof(bool))) ? "1" : "0";
            else if (typeof(T) == typeof(string) && v != null)
                return "'" + Convert.ToString(v).Replace("'", "''") + "'";
            else return "null";
        }

        /// <summary>
        /// The outer key is the value type and the inner key the def type. The methods that lock
        /// all use this same dictionary as the lock object.
        /// </summary>
        private Dictionary<ais7ICValueType, Dictionary<ais7ICDefValueType, T>> Items = new Dictionary<ais7ICValueType, Dictionary<ais7ICDefValueType, T>>();

        /// <summary>
        /// Формат значения данных показателя
        /// </summary>
        private string format
        {
            get
            {
                // Used by formatValue through string.Format.
                return typeof(T) == typeof(double) ? "{0:f3}" : "{0:f0}";
            }
        }

        /// <summary>
        /// Запись значений в строку вьюхи Ис_Ил
        /// </summary>
        /// <param name="cRow"></param>
        public void WriteValues(DataRow cRow, ais7ICDefValueType defType)
        {
            // Column names are value_N or value_NS; an enum member with integer value 0 maps to
            // value_1, or value_1S for string values. Types without values are written as DBNull.
            // Present types still read through AsObject, so a missing defType falls back.
            string s = typeof(T) == typeof(string) ? "S" : "";
            foreach (ais7ICValueType valueType in Enum.GetValues(typeof(ais7ICValueType)))
                cRow[$"value_{(int)valueType + 1}{s}"] = IsValueExist(valueType) ? AsObject(valueType, defType) : DBNull.Value;
        }

        /// <summary>
        /// Представляет часть sql-запроса для записи значений в таблицу результатов исчисления
        /// </summary>
        /// <param name="defType">Тип показателя</param>
        /// <returns>Имена полей и значений</returns>
        public Tuple<string, string> WriteSql(ais7ICDefValueType defType)
        {
            // vNames and vValues are filled in the same loop, so the nth name matches the nth
            // literal. With no values present, the result is a pair of empty strings.
            List<string> vNames = new List<string>();
            List<string> vValues = new List<string>();
            string s = typeof(T) == typeof(string) ? "S" : "";
            foreach (ais7ICValueType valueType in Enum.GetValues(typeof(ais7ICValueType)).Cast<ais7ICValueType>().Distinct())
                if (IsValueExist(valueType))
                {
                    vNames.Add($"value_{(int)valueType + 1}{s}");
                    vValues.Add(AsSQLvalue(valueType, defType) ?? "");
                }
            return new Tuple<string, string>(string.Join(", ", vNames), string.Join(", ", vValues));
        }

        /// <summary>
        /// Читает значения из строки датарида вьюхи Ис_Ил
        /// </summary>
        /// <param name="cRow"></param>
        /// <param name="defType"></param>
        public void ReadValues(DataRow cRow, ais7ICDefValueType defType)
        {
            // Mirrors WriteValues and uses the same column names. DBNull cells are skipped, so
            // existing values for those types stay; other cells are converted by SetAsObject and
            // stored under defType.
            string s = typeof(T) == typeof(string) ? "S" : "";
            foreach (ais7ICValueType valueType in Enum.GetValues(typeof(ais7ICValueType)))
                if (cRow[$"value_{(int)valueType + 1}{s}"] != DBNull.Value)
                    SetAsObject(valueType, defType, cRow[$"value_{(int)valueType + 1}{s}"]);
        }
    }
}
