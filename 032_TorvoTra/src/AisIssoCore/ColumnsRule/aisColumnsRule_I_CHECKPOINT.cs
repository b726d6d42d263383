using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisIssoCore;
using AisIssoEnum;
using TorvoTra;
using TorvoTra.CheckPoint;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AisIssoCore.ColumnsRule
{
    /// <summary>
    /// Правила для колонок класса, унаследованного от Check_point
    /// </summary>
    [Rule("I_CHECKPOINT")]
    public class aisColumnsRule_I_CHECKPOINT : aisColumnsRule
    {
        /// <summary>
        /// Правило для отслеживания: если устанавливаемый тип конструкции c_typnk не задан, либо
        /// задается как "не конструкция" или "Не в конструкции", а номер конструкции указан,
        /// то номер конструкции нужно удалить и отобразить окно запроса сообщения
        /// </summary>
        protected override string[] clList { get { return new string[] { "n_constr" }; } }
        /// <summary>
        /// Правило для отслеживания: если изменяется C_TYPNK (тип конструкции) для тех,
        /// где уже задан номер конструкции, то предупредить, что номер конструкции будет удален
        /// </summary>
        protected override string[] mList { get { return new string[] { "c_typnk"}; } }
        public override string GetMessage(aisDbTable table, DataRow row)
        {
            return string.Format("Для точки проверки с параметрами {0} установлен номер конструкции, который будет удален при этом редактировании. Подтверждаете редактирование?", table.GetKeysText(row));
        }
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            /// если изменяется поле C_TYPNK и при этом в строке уже установлен N_CONSTR и новое значение c_typnk отсутствует или = 10 или 20
            if (editedColumn == "c_typnk")
            {
                return (newValue == DBNull.Value || newValue == null || (short)newValue == 10 ||
                                                                        (short)newValue == 20) && IsChildColumnsHasValues(row);
            }
            return false;
        }

        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            try
            {
                if (row == null)
                    return false;

                if (row["C_TYPNK"] == DBNull.Value)
                    return true;
                short typnk = (short)row["C_TYPNK"];
                return row != null && (typnk == 10 || typnk == 20);
            }
            catch(Exception err)
            {
                Console.WriteLine(err.Message);
            }
            return false;
        }
    }
    /// <summary>
    /// Правила для колонок класса, унаследованного от Check_point
    /// </summary>
    [Rule("I_CHECKPOINT")]
    public class aisColumnsRule_I_CHECKPOINT2 : aisColumnsRule
    {
        /// <summary>
        /// Поля, скрываемые хотя бы у одного из типов точек проверки
        /// </summary>
        protected override string[] clList { get { return fl; } }
        /// <summary>
        /// Правило для отслеживания изменения типа точки проверки C_CPTYPE
        /// </summary>
        protected override string[] mList { get { return new string[] { "C_CPTYPE"}; } }
        string[] fl;
        public aisColumnsRule_I_CHECKPOINT2()
        {
            List<string> ls = new List<string>();
            IAis7Connect.ais7Assembly.GetTypes<ais7CheckPoint, HiddenFields>(fields =>
            {
                HiddenFields hf = fields.FirstOrDefault();
                if (hf != null && !string.IsNullOrEmpty(hf.Fields))
                {
                    ls.AddRange(hf.FieldsList);
                    return true;
                }
                else
                    return false;
            }, T => !T.IsAbstract);
            fl = ls.Distinct().ToArray();

            foreach(CpSubType val in Enum.GetValues(typeof(CpSubType)))
                if (ais7CheckPoint.GetCpType(val) != null)
                    hFields[val] = ais7CheckPoint.Create(val).HiddenFields; // у подтипов есть другие имена (те же значения)
        }

        Dictionary<CpSubType, string[]> hFields = new Dictionary<CpSubType, string[]>();

        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            try
            {
                if (row == null)
                    return false;

                CpSubType cpt = (CpSubType)(short)row["C_CPTYPE"];
                return row != null && hFields.ContainsKey(cpt) && hFields[cpt].Contains(columnName.ToLower());
            }
            catch(Exception err)
            {
                Console.WriteLine(err.Message);
            }
            return false;
        }
    }
}
