using System;
using System.Collections.Generic;
using System.Linq;
using Ais7Utils;
using System.Data;

namespace Ais7ReportCore
{
    /// <summary>
    /// Общие параметры отчета
    /// </summary>
    public class ais7ReportParams
    {

        /// <summary>
        /// Параметры, предназначенные для каждого отчета специфично
        /// </summary>
        public ais7ListItem[] Parameters { get; set; }

        /// <summary>
        /// Возвращает свой первый ais7ListItem
        /// </summary>
        public ais7ListItem FirstParameter
        {
            get
            {
                return Parameters.FirstOrDefault<ais7ListItem>();
            }
        }

        /// <summary>
        /// Возвращает массив ИССО для отчета
        /// </summary>
        public int[] IssoList { get; protected set; }

        /// <summary>
        /// Удобный способ вернуть IssoList[0], который появляется в большинстве случаев
        /// </summary>
        public int SingleIsso
        {
            get { return IssoList != null && IssoList.Length == 1 ? IssoList.First() : 0; }
        }

        /// <summary>
        /// Возвращает (устанавливает) DataSet для отчета (если он отличается от заполненного в классе)
        /// </summary>
        public DataSet DataSet { get; internal set; }

        /// <summary>
        /// Параметры (значения), заданные пользователем в диалоге ввода дополнительных параметров
        /// </summary>
        public aisExParams ExtraParams { get; set; }

        /// <summary>
        /// Возвращает дополнительные параметры, заполненные для резчета пользователем
        /// </summary>
        public T GetExtraParams<T>() where T : aisExParams
        {
            return (T)ExtraParams;
        }

        /// <summary>
        /// Доступные дополнительные параметры
        /// </summary>
        public bool ExtraParamsAvailable { get { return ExtraParams != null; } }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="isso"></param>
        public ais7ReportParams(Int32 isso)
        {
            ExParams = new Dictionary<ais7ReportExParam, object>();
            ExParams.Add(ais7ReportExParam.PrintPageNumbers, true);
            ExParams.Add(ais7ReportExParam.PageNumberStartFrom, 1);
            IssoList = new Int32[] { isso };
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="issoList"></param>
        public ais7ReportParams(Int32[] issoList)
        {
            ExParams = new Dictionary<ais7ReportExParam, object>();
            ExParams.Add(ais7ReportExParam.PrintPageNumbers, true);
            ExParams.Add(ais7ReportExParam.PageNumberStartFrom, 1);
            IssoList = issoList;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="dataSet"></param>
        public ais7ReportParams(DataSet dataSet)
        {
            ExParams = new Dictionary<ais7ReportExParam, object>();
            ExParams.Add(ais7ReportExParam.PrintPageNumbers, true);
            ExParams.Add(ais7ReportExParam.PageNumberStartFrom, 1);
            DataSet = dataSet;
        }

        /// <summary>
        /// Дополнительные параметры
        /// </summary>
        public object this[ais7ReportExParam key]
        {
            get
            {
                return ExParams.ContainsKey(key) ? ExParams[key] : null;
            }
            set
            {
                if (ExParams.ContainsKey(key))
                    ExParams.Remove(key);
                ExParams.Add(key, value);
            }
        }

        /// <summary>
        /// Клонирование объекта
        /// </summary>
        public ais7ReportParams Clone()
        {
            var res = new ais7ReportParams(IssoList);
            res.ExParams.Clear();
            res.DataSet = DataSet;
            res.ExtraParams = ExtraParams;

            foreach (var kp in ExParams)
                res.ExParams.Add(kp.Key, kp.Value);

            if (Parameters != null)
                res.Parameters = new List<ais7ListItem>(Parameters).ToArray();

            return res;
        }

        /// <summary>
        /// Клонирование объекта с указанием DataSet
        /// </summary>
        public ais7ReportParams Clone(DataSet dataSet)
        {
            var res = new ais7ReportParams(dataSet);
            res.ExParams.Clear();
            res.ExtraParams = ExtraParams;
            foreach (var kp in ExParams)
                res.ExParams.Add(kp.Key, kp.Value);

            if (Parameters != null)
                res.Parameters = new List<ais7ListItem>(Parameters).ToArray();

            return res;
        }

        /// <summary>
        /// Клонирование объекта с указанием нового ИССО
        /// </summary>
        public ais7ReportParams Clone(Int32 cIsso)
        {
            var res = new ais7ReportParams(cIsso);
            res.ExParams.Clear();
            res.ExtraParams = ExtraParams;

            foreach (var kp in ExParams)
                res.ExParams.Add(kp.Key, kp.Value);

            if (Parameters != null)
                res.Parameters = new List<ais7ListItem>(Parameters).ToArray();

            return res;

        }

        /// <summary>
        /// Дополнительные параметры
        /// </summary>
        public Dictionary<ais7ReportExParam, object> ExParams = new Dictionary<ais7ReportExParam, object>();

        /// <summary>
        /// Заголовок во вкладке документа - для приема-сдачи ТС
        /// </summary>
        public string DispalyName
        {
            get { 
                return this[ais7ReportExParam.DisplayName]==null?null:this[ais7ReportExParam.DisplayName].ToString();
            }
            set
            {
                if (ExParams.ContainsKey(ais7ReportExParam.DisplayName))
                    ExParams.Remove(ais7ReportExParam.DisplayName);

                ExParams[ais7ReportExParam.DisplayName] = value;
            }
        }
    }

}
