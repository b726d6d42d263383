/*
 * Keeps inspection values in one list and answers lookups by group code and element number by
 * scanning it from the front, so when duplicates exist the first match wins. Min, Max and Average
 * aggregate every item's value. SubList and ConvertAll build copies, and Clear2 removes items in
 * place. Items returns the backing list itself, so any change made through it affects every later
 * query.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AisIssoCore.IssoOTC.DefectsList
{
    /// <summary>
    /// Управление списком значений в инспекции
    /// </summary>
    public class ais7OtcValues
    {
        #region ConstrLIst .List member(s)
        /// <summary>
        /// Список значений
        /// </summary>
        public List<ais7OtcValue> Items
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// Наличие значения с заданной группой конструкций и номером в списке
        /// </summary> 
        public bool Contains(int cGrConstr, int n)
        {
            return items.Count(ii => ii.CGrconst.CGrConstr == cGrConstr && ii.nConstr == n) > 0;
        }

        /// <summary>
        /// Количество элементов в списке
        /// </summary>
        public int Count { get { return items.Count; } }

        /// <summary>
        /// This is the single store behind every member and it starts empty; the Enumerable Min,
        /// Max and Average used above throw InvalidOperationException while it is empty.
        /// </summary>
        protected List<ais7OtcValue> items = new List<ais7OtcValue>();
        #endregion

        public ais7OtcValues()
        {
        }

        public ais7OtcValues(List<ais7OtcValue> source)
        {
            // This copies the element references into this instance's own list, but the elements
            // themselves stay shared. AddRange throws on a null source.
            items.AddRange(source);
        }

        /// <summary>
        /// Добавляет в список новый элемент
        /// </summary>
        /// <param name="item"></param>
        public void Add(ais7OtcValue item)
        {
            items.Add(item);
        }

        /// <summary>
        /// Доступ к значению по коду группы конструкций
        /// </summary>
        /// <returns>Значение поля или NaN, если оно не найдено</returns>
        public double this[int cGrConstr]
        {
            get
            {
                // Element number is ignored here: with (group 3, n 1, 5.0) and (3, 2, 7.0),
                // this[3] gives 5.0.
                foreach (ais7OtcValue otcValue in items)
                    if (otcValue.CGrconst.CGrConstr == cGrConstr)
                        return otcValue.value;
                // Callers must test the result with double.IsNaN, because NaN == NaN is false.
                return double.NaN;
            }
        }

        /// <summary>
        /// Доступ к значению по коду группы конструкций и номеру конструкции
        /// </summary>
        /// <returns>Значение поля или NaN, если оно не найдено</returns>
        public double this[int cGrConstr, int nConstr]
        {
            get
            {
                foreach (ais7OtcValue otcValue in items)
                    if (otcValue.CGrconst.CGrConstr == cGrConstr && otcValue.nConstr == nConstr)
                        return otcValue.value;
                return double.NaN;
            }
        }

        /// <summary>
        /// Минимальное значение
        /// </summary>
        public double Min { get { return items.Min(item => item.value); } }
        /// <summary>
        /// Максимальное значение
        /// </summary>
        public double Max { get { return items.Max(item => item.value); } }
        /// <summary>
        /// Среднее значение
        /// </summary>
        public double Average { get { return items.Average(item => item.value); } }

        public ais7OtcValues SubList(Func<ais7OtcValue, bool> predicate)
        {
            // The sublist shares items with this list, so editing an item through one changes it
            // in both.
            return new ais7OtcValues(items.Where(predicate).ToList());
        }

        /// <summary>
        /// Формирует массив целых чисел из элементов списка
        /// </summary>
        /// <returns>Созданный массив</returns>
        public int[] ConvertAll(Converter<ais7OtcValue, int> converter)
        {
            return items.ConvertAll<int>(converter).ToArray();
        }

        public void Clear2(int cGrConstr)
        {
            // An entry is removed only when its group matches and nConstr is -2. Other entries of
            // that group remain.
            items.RemoveAll(item => item.CGrconst.CGrConstr == cGrConstr && item.nConstr == -2);
        }
    }
}
