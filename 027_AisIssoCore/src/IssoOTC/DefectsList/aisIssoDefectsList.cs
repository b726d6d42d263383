using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using AisIssoCore.DefectsTree;
using AisIssoEnum;
using AisModuleCore;

namespace AisIssoCore.IssoOTC.DefectsList
{
    /// <summary>
    /// Класс для представления статического набора дефектов (по таблицам ТС и Тсп)
    /// </summary>
    public class ais7OtcDefectsListStatic:ais7OtcDefectsList
    {
        private double value; // Значение
        protected List<ais7OtcDefectsListStatic> sItems = new List<ais7OtcDefectsListStatic>(); // Список вложенных элементов другого типа
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public ais7OtcDefectsListStatic()
        {
        }
        /// <summary>
        /// Конструктор с указанием характеристики обследования
        /// </summary>
        /// <param name="cGrConstr">c_gr_constr</param>
        /// <param name="nConstr">n_constr</param>
        public ais7OtcDefectsListStatic(int cGrConstr, short nConstr)
        {
            this.cGrConstr = cGrConstr;
            this.nGrConstr = nConstr;
        }
        /// <summary>
        /// Добавление элемента
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(ais7OtcDefectsListStatic item)
        {
            sItems.Add(item);
        }
        /// <summary>
        /// Выделение вложенных элементов
        /// </summary>
        /// <returns></returns>
        public override ais7OtcDefectsList[] Divide()
        {
            return sItems.ToArray();
        }
        /// <summary>
        /// Установка общего значения
        /// </summary>
        /// <param name="newValue">Новое значение</param>
        public void SetValue(double newValue)
        {
            value = newValue;
        }
        /// <summary>
        /// Значение
        /// </summary>
        public override ais7OtcValue Value
        {
            get { return new ais7OtcValue(cGrConstr, nGrConstr, value); }
        }
    }
    /// <summary>
    /// Класс-контейнер для хранения и оперирования списком дефектов
    /// </summary>
    public abstract class ais7OtcDefectsList
    {
        /// <summary>
        /// Характеристика обследования
        /// </summary>
        public int cGrConstr = -1;
        /// <summary>
        /// Характеристика обследования
        /// </summary>
        public int nGrConstr = -2;
        /// <summary>
        /// Контейнер элементов
        /// </summary>
        internal List<ais7OtcDefectItem> Items = new List<ais7OtcDefectItem>();
        /// <summary>
        /// Признак того, что рассчитывается итоговая ячейка.
        /// </summary>
        public bool IsIssoLevel { get { return cGrConstr == 10; } }
        /// <summary>
        /// Параметр, указывающий на то, какой тип параметра проверяется (для минимальных значений десектов для категории)
        /// </summary>
        protected ais7OtcParamType ParamType;
        protected int baseInternal = -1;
        /// <summary>
        /// Массив весов. Содержит вес дефекта для его категории
        /// </summary>
        public virtual double[] Weights
        {
            get { return new double[] { 0, 0.01, 0.03, 0.1, 0.3 }; }
        }
        /// <summary>
        /// Максимальная категория дефектов в группе
        /// </summary>
        public virtual int MaxKat
        {
            get { return Items.Count == 0 ? 0 : Items.Max(item => item.kategory); }
        }
        /// <summary>
        /// Макисмальная оценка характеристики
        /// </summary>
        /// <remarks>По умолчанию отсчитывается от MAX категории. Можно задать свои границы</remarks>
        public virtual int Base { get { var res = 6 - MaxKat; return baseInternal == -1 ? (res == 6 ? 5 : res) : baseInternal; } set { baseInternal = value; } }
        /// <summary>
        /// Подсчет количества дефектов определенной категории
        /// </summary>
        /// <param name="kat">Категория дефекта</param>
        /// <returns>Количнство подходящих элементов</returns>
        public virtual int Count(int kat)
        {
            var num = Items.Count(item => item.kategory == kat);
            if (MaxKat == 1) return num;
            return num - Convert.ToInt32(kat == MaxKat);
        }
        /// <summary>
        /// Устанавливает пределы для каждой категории дефектов
        /// </summary>
        /// <returns>Набор ценностей из которых складывается оценка</returns>
        protected virtual double calculate()
        {
            return 0;
        }
        /// <summary>
        /// Оценка дефектов
        /// </summary>
        public virtual ais7OtcValue Value
        {
            get { return new ais7OtcValue(cGrConstr, nGrConstr, calculate()); }
        }
        /// <summary>
        /// Возвращает все значения для всех подуровней из всех подгрупп
        /// </summary>
        /// <returns>Все значения</returns>
        public virtual ais7OtcValues AllValues() { return AllValues(null); }
        /// <summary>
        /// Возвращает все значения для всех подуровней из всех подгрупп соответствующих условию
        /// </summary>
        /// <param name="predicate">Критерий отбора</param>
        /// <returns>Все значения</returns>
        public virtual ais7OtcValues AllValues(Func<ais7OtcDefectItem, bool> predicate)
        {
            var sum = new ais7OtcValues();
            sum.Add(Value);
            var kids=Divide(predicate);
            foreach (var ch in kids) sum.Add(ch.Value);
            return sum;
        }
        /// <summary>
        /// Добавляет дефект из сторки данных
        /// </summary>
        /// <param name="row">Строка для добавления</param>
        protected virtual void AddRow(DataRow row)
        {
            if (row[ParamType.ToString()] != DBNull.Value && Convert.ToInt16(row[ParamType.ToString()]) > 0)
                Items.Add(new ais7OtcDefectItem(Convert.ToInt32(row["c_gr_constr"]), row["n_constr"] != DBNull.Value ? Convert.ToInt32(row["n_constr"]) : -2, Convert.ToByte(row[ParamType.ToString()])));
        }
        /// <summary>
        /// Добавляет запись об отдельном тределе в список
        /// </summary>
        /// <param name="item">Добавляемый элемент</param>
        protected void AddItem(ais7OtcDefectItem item)
        {
            Items.Add(item);
        }
        private byte[] psList = null;
        public ais7OtcDefectsList() { }
        /// <summary>
        /// Создает объект и устанавливает соответствие типов
        /// </summary>
        /// <param name="source">Таблица системы "ИКСС"</param>
        /// <param name="paramType">Соответствие между полями таблицы</param>
        /// <param name="psList"></param>
        public ais7OtcDefectsList(DataTable source, ais7OtcParamType paramType, byte[] psList)
        {
            ParamType = paramType;
            foreach (DataRow row in source.Rows) AddRow(row);
            this.cGrConstr = 10;
            this.psList = psList;
        }
        /// <summary>
        /// Создает объект и устанавливает соответствие типов
        /// </summary>
        /// <param name="source">Таблица системы "ИКСС"</param>
        /// <param name="paramType">Соответствие между полями таблицы</param>
        /// <param name="psList"></param>
        public ais7OtcDefectsList(DataRow[] source, ais7OtcParamType paramType, byte[] psList)
        {
            ParamType = paramType;
            foreach (DataRow row in source) AddRow(row);
            this.cGrConstr = 10;
            this.psList = psList;
        }
        /// <summary>
        /// Создает объект и устанавливает соответствие типов
        /// </summary>
        /// <param name="source">Таблица дефектов</param>
        /// <param name="paramType">Соответствие между полями таблицы</param>
        /// <param name="psList"></param>
        public ais7OtcDefectsList(List<ais7OtcDefectItem> source, ais7OtcParamType paramType, byte[] psList)
        {
            ParamType = paramType;
            if (source != null) Items.AddRange (source);
            this.cGrConstr = 10;
            this.psList = psList;
        }
        /// <summary>
        /// Класс сравнения дефектов по cГр
        /// </summary>
        private class cGrComparer : IEqualityComparer<ais7OtcDefectItem>
        {
            public bool Equals(ais7OtcDefectItem x, ais7OtcDefectItem y)
            {
                return x.CGrconst.GetConstrMainId == y.CGrconst.GetConstrMainId;
            }
            public int GetHashCode(ais7OtcDefectItem obj)
            {
                return obj.CGrconst.GetConstrMainId;
            }
        }
        /// <summary>
        /// Группы идетнтифиатоов (c_gr_constr) для групп дефектов
        /// </summary>
        protected int[] cGrConstrList
        {
            get
            {
                var uniqueCli = Items.Distinct(new cGrComparer());
                return uniqueCli.ToList().ConvertAll<int>(item => item.CGrconst.GetConstrMainId).ToArray();
            }
        }
        /// <summary>
        /// Выделение и возвращение дополнительных групп дефектов. (метод наследования классов)
        /// </summary>
        /// <returns>Массив дополнительных групп дефектов</returns>
        public virtual ais7OtcDefectsList[] Divide()
        {
            return Divide(null);
        }
        /// <summary>
        /// Выделяет дефекты подходящие под условие
        /// </summary>
        /// <param name="predicate">Условие</param>
        /// <returns>Массив</returns>
        public virtual ais7OtcDefectsList[] Divide(Func<ais7OtcDefectItem, bool> predicate)
        {
            var lst = new List<ais7OtcDefectsList>();
            
            foreach (var cGr in cGrConstrList)
            {
                var aisList = (ais7OtcDefectsList)Activator.CreateInstance(this.GetType(), predicate==null? Items.Where(item => item.CGrconst.GetConstrMainId == cGr).ToList() : Items.Where(item => (item.CGrconst.GetConstrMainId == cGr)&&predicate(item)).ToList(), ParamType, psList);
                aisList.cGrConstr = cGr;
                lst.AddRange(aisList.DivideByNConstr());
            }
            return lst.ToArray();
        }
        private class nConstrComparer : IEqualityComparer<ais7OtcDefectItem>
        {
            public bool Equals(ais7OtcDefectItem x, ais7OtcDefectItem y)
            {
                return x.nConstr == y.nConstr;
            }

            public int GetHashCode(ais7OtcDefectItem obj)
            {
                return obj.nConstr;
            }
        }
        /// <summary>
        /// Список всех nIndex для данной группы дефектов
        /// </summary>
        protected int[] nConstrList
        {
            get
            {
                var uniqueCli = Items.Distinct(new nConstrComparer());
                return uniqueCli.ToList().ConvertAll<int>(item => item.nConstr).ToArray();
            }
        }

        /// <summary>
        /// Разделение дефектов по принадлежности. Состоит из нечетного количества элементов в связи с тем, что общий элемент должен оставаться как есть.
        /// </summary>
        /// <returns>Массив</returns>
        protected virtual ais7OtcDefectsList[] DivideByNConstr()
        {
            if ((Items.Count > 0) && Items[0].CGrconst.IsForConstr)
            {
                bool rem = false;
                var lst = new List<ais7OtcDefectsList>();
                foreach (var nConstr in nConstrList)
                    if (nConstr != -1)
                    {
                        var aisList = (ais7OtcDefectsList)Activator.CreateInstance(this.GetType(), Items.Where(item => item.nConstr == nConstr).ToList(), this.ParamType, psList);
                        aisList.cGrConstr = cGrConstr;
                        aisList.nGrConstr = nConstr;
                        lst.Add(aisList);
                    }
                    else rem = true;
                if (rem)
                {
                    var item = Items.Find(ii => ii.nConstr == -1);
                    while (item != null)
                    {
                        foreach (var nGr in psList)
                        {
                            ais7OtcDefectsList itemList = null;
                            foreach (var chk in lst) if (chk.nGrConstr == nGr) itemList = chk;
                            if (itemList == null)
                            {
                                itemList = (ais7OtcDefectsList)Activator.CreateInstance(this.GetType(), new List<ais7OtcDefectItem>(), this.ParamType, psList);
                                itemList.cGrConstr = this.cGrConstr;
                                itemList.nGrConstr = nGr;
                                lst.Add(itemList);
                            }
                            itemList.AddItem(new ais7OtcDefectItem(this.cGrConstr, nGr, item.kategory));
                        }
                        Items.Remove(item);
                        item = Items.Find(ii => ii.nConstr == -1);
                    }
                }
                return lst.ToArray();
            }
            else return new ais7OtcDefectsList[] { this };
        }
        /// <summary>
        /// Меняет значение полей в общем дефекте, создавая языкозависимые дефекты
        /// </summary>
        /// <param name="psList">Список всех языкозависимых элементов для дублирования</param>
        public void CloneMP(List<byte> psList)
        {
        }
    }
    /// <summary>
    /// Класс, представляющий значение оценки с указанием для какой характеристики она предназначена
    /// </summary>
    public class ais7OtcValue
    {
        /// <summary>
        /// c_gr_constr
        /// </summary>
        public AisIssoCore.DefectsTree.aisIssoDefectsTreeNode CGrconst { get; protected set; }
        /// <summary>
        /// n_constr
        /// </summary>
        public int nConstr { get; protected set; }
        /// <summary>
        /// Оценка характеристики
        /// </summary>
        public double value { get; protected set; }
        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="cGrConstr">c_gr_constr</param>
        /// <param name="nConstr">n_constr</param>
        /// <param name="value">Оценка</param>
        public ais7OtcValue(int cGrConstr, int nConstr, double value)
        {
            aisIssoDefectsTree tree = null;
            var s = 0;
            while ((tree = aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>()) == null && s < 100)
            {
                Thread.Sleep(50);
                s++;
            }
            if (tree == null) throw new NullReferenceException("Ошибка получения модуля ais7IssoDefectsTree");
            CGrconst = tree.LocateNode(cGrConstr);
            this.nConstr = nConstr;
            this.value = value;
        }
    }
    /// <summary>
    /// Класс-банка для дефекта
    /// </summary>
    public class ais7OtcDefectItem
    {
        /// <summary>
        /// Характеристика обследования
        /// </summary>
        public AisIssoCore.DefectsTree.aisIssoDefectsTreeNode CGrconst { get; protected set; }
        /// <summary>
        /// Языкозависимая часть характеристики обследования
        /// </summary>
        public int nConstr { get; protected set; }
        /// <summary>
        /// Категория дефекта
        /// </summary>
        public byte kategory { get; protected set; }
        /// <summary>
        /// Принадлежность к elt_bonus_life/HourLife
        /// </summary>
        public bool life { get { return CGrconst.Life; } }
        /// <summary>
        /// Констурктор класса. Принимает как минимум категорию.
        /// </summary>
        /// <param name="cGrConstr">Характеристика обследования</param>
        /// <param name="nConstr">Language-dependent часть характеристики обследования</param>
        /// <param name="kat">Категория дефекта</param>
        public ais7OtcDefectItem(int cGrConstr,int nConstr,byte kat)
        {
            this.nConstr = nConstr;
            this.kategory = kat;
            lock (AisModuleCore.aisAppCoordinator.Instance.Modules)
            {
                this.CGrconst = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisIssoCore.DefectsTree.aisIssoDefectsTree>().LocateNode(cGrConstr);
            }
        }
        /// <summary>
        /// Констурктор класса. Принимает как минимум категорию.
        /// </summary>
        /// <param name="cGrConstr">Характеристика обследования</param>
        /// <param name="kat">Категория дефекта</param>
        public ais7OtcDefectItem(int cGrConstr,byte kat)
        {
            this.nConstr = -2;
            this.kategory = kat;
            lock (AisModuleCore.aisAppCoordinator.Instance.Modules)
            {
                this.CGrconst = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisIssoCore.DefectsTree.aisIssoDefectsTree>().LocateNode(cGrConstr);
            }
        }
    }
}
