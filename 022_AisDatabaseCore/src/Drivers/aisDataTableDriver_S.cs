using AisDatabaseCore.dbObjects;
using AisModuleCore;
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace AisDatabaseCore.Drivers
{
    /// <summary>
    /// Драйвер для таблиц типа S: S_DEFECT
    /// </summary>  
    public class aisDataTableDriver_S : aisDataTableDriver
    {
        private static Type[] modifySqlDrivers => new Type[] { typeof(aisDataTableDriver_S_DOR) };

        /// <summary>
        /// Модифицирует sql текст в зависимости от параметров и среды выполнения (учитывая все драйверы)
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string ModifySQL4Settings(aisDbSettings settings, string source)
        {
            string rezStr = source;
            if (settings != null)
            {
                foreach (Type t in modifySqlDrivers)
                    rezStr = (Activator.CreateInstance(t) as aisDataTableDriver_S).modifySQL(settings, rezStr);
            }
            if (rezStr.ToLower().StartsWith("with"))
            {
                rezStr = "with" + Regex.Replace(rezStr.Substring(4), @"with[\r\n\t ]?", ", ", RegexOptions.IgnoreCase);
            }
            return rezStr;
        }

        /// <summary>
        /// Модифицирует sql текст в зависимости от параметров и среды выполнения
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        protected virtual string modifySQL(aisDbSettings settings, string source)
        {
            return source;
        }

        /// <inheritdoc />
        public override bool InformationTable => false;

        /// <summary>
        /// Получить перечисляемый тип на основе его целочисленного значения
        /// </summary>
        /// <param name="intValue"></param>
        /// <returns></returns>
        public virtual Enum GetEnumValue(int intValue)
        {
            return null;
        }
    }

    /// <summary>
    /// Таблица: S_CLCPARAM. Драйвер для расчета поля C_CLCPARAM
    /// </summary>
    public class aisDataTableDriver_S_CLCPARAM : aisDataTableDriver_S
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public aisDataTableDriver_S_CLCPARAM()
        {
            idColumn = 0;
            valueColumn = 2;
        }
        /// <inheritdoc />
        public override aisSQL GetSql()
        {
            return new aisSQL()
            {
                select = "C_CLCPARAM, s_clc.N_CLC + coalesce(' - ' + N_clcparam, ' - нет сведений')",
                from = "S_CLCPARAM left outer join S_CLC on S_CLC.C_CLC = S_CLCPARAM.C_CLC",
            };
        }
    }

    /// <summary>
    /// Драйвер для таблиц типа S: S_DEFECT
    /// </summary>  
    public class aisDataTableDriver_S_DEFECT : aisDataTableDriver_S
    {
        /// <inheritdoc />
        public override Enum GetEnumValue(int intValue)
        {
            try
            {
                return (AisIssoEnum.ais7EnumDefect)intValue;
            }
            catch { return (AisIssoEnum.ais7EnumDefect)0; }

        }
    }

    /// <summary>
    /// Драйвер для таблиц типа S: S_DEFPARAM
    /// </summary>  
    public class aisDataTableDriver_S_DEFPARAM : aisDataTableDriver_S
    {
        /// <inheritdoc />
        public override Enum GetEnumValue(int intValue)
        {
            try
            {
                return (AisIssoEnum.ais7EnumDefParam)intValue;
            }
            catch { return (AisIssoEnum.ais7EnumDefParam)0; }

        }
    }

    /// <summary>
    /// Таблица: S_DOR. Драйвер для поля C_DOR
    /// </summary>
    public class aisDataTableDriver_S_DOR : aisDataTableDriver_S
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public aisDataTableDriver_S_DOR()
        {
            idColumn = 0;
            valueColumn = 3;
        }
        /// <inheritdoc />
        public override aisSQL GetSql()
        {
            return new aisSQL()
            {
                select = "C_DOR, N_DOR, C_TYP, SH_DOR, N_DOR",
                from = $"S_DOR",
                order = "1",
                where = "(archive<>True or archive is null)"
            };
        }
        /// <inheritdoc />
        protected override string modifySQL(aisDbSettings settings, string source)
        {
            /* если это выборка с доступом к таблице S_DOR и включен режим полного отображения названий подразделений дорог */
            if (settings != null && settings.UseFullDorName && source.ToLower().Contains("s_dor"))
            {
                string with = @"WITH S_DOR_NEW (C_DOR, C_TYP, SH_DOR, N_DOR, BEGIN1, END1, archive)
                            AS
                            (
                                SELECT C_DOR, C_TYP, SH_DOR, coalesce(SH_DOR || ' ' || N_DOR, N_DOR), BEGIN1, END1, archive
                                FROM s_dor
                            )" + Environment.NewLine;
                string tmpSql = Regex.Replace(source + " ", $@"S_DOR ", $"S_DOR_NEW ", RegexOptions.IgnoreCase);
                tmpSql = Regex.Replace(tmpSql, @"S_DOR\.", $"S_DOR_NEW.", RegexOptions.IgnoreCase);
                return with + tmpSql;
            }
            /* в любом другом случае возвращаем исходный запрос */
            return source;
        }
    }

    /// <summary>
    /// Драйвер для таблиц типа S: S_GRDU
    /// </summary>  
    public class aisDataTableDriver_S_GRDU : aisDataTableDriver_S
    {
        /// <inheritdoc />
        public override Enum GetEnumValue(int intValue)
        {
            return (AisIssoEnum.ais7EnumGrdu)intValue;
        }
    }

    /// <summary>
    /// Драйвер для таблиц типа S: S_GR_CONSTR
    /// </summary>  
    public class aisDataTableDriver_S_GR_CONSTR : aisDataTableDriver_S
    {
        /// <summary>
        /// конструктор
        /// </summary>
        public aisDataTableDriver_S_GR_CONSTR()
        {
            valueColumn = 2;
        }

        /// <inheritdoc />
        public override Enum GetEnumValue(int intValue)
        {
            try
            {
                return (AisIssoEnum.ais7EnumGrConstr)intValue;
            }
            catch { return (AisIssoEnum.ais7EnumGrConstr)0; }
        }

        /// <inheritdoc />
        public override aisSQL GetSql() => new aisSQL() { select = "C_GR_CONSTR, TEXT, *", from = "S_GR_CONSTR", order = "1" };
    }

    /// <summary>
    /// Драйвер для таблиц типа S: S_KAT
    /// </summary>  
    public class aisDataTableDriver_S_KAT : aisDataTableDriver_S
    {
        /// <inheritdoc />
        public override Enum GetEnumValue(int intValue)
        {
            return (AisIssoEnum.ais7EnumKat)intValue;
        }
    }

    /// <summary>
    /// Таблица: S_RA. Драйвер для поля C_RA
    /// </summary>
    public class aisDataTableDriver_S_RA : aisDataTableDriver_S
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public aisDataTableDriver_S_RA()
        {
            idColumn = 0;
            valueColumn = 1;
        }
        /// <inheritdoc />
        public override aisSQL GetSql()
        {
            if (aisAppCoordinator.Instance.AppType != aisApplicationType.OrganizationManager)
            {
                return new aisSQL()
                {
                    from = $"s_ra",
                    order = "1",
                };
            }
            //здесь используем фильтр для Среды технического обслуживания
            return new aisSQL()
            {
                from = $"s_ra",
                where = "kra>0 and kra<100",
                order = "1",
            };
        }
    }


    /// <summary>
    /// Таблица: S_REM. Драйвер для поля C_REM
    /// </summary>
    public class aisDataTableDriver_S_REM : aisDataTableDriver_S
    {

        /// <summary>
        /// Конструктор
        /// </summary>
        public aisDataTableDriver_S_REM()
        {
            idColumn = 0;
            valueColumn = 3;
        }

        /// <inheritdoc />
        public override aisSQL GetSql()
        {
            aisSQL rezSql;
            if (aisAppCoordinator.Instance.DatabaseId != 0)
            {
                rezSql = new aisSQL()
                {
                    select = "c_rem, n_rem",
                    from = $"fn_s_rem({aisAppCoordinator.Instance.DatabaseId}) S_REM",
                    order = "c_rem",
                };
            }
            else
                rezSql = base.GetSql();
            return rezSql;
        }
    }

    /// <summary>
    /// Таблица: S_REM_CYCLE. Драйвер 
    /// </summary>
    public class aisDataTableDriver_S_REM_CYCLE : aisDataTableDriver_S
    {
        /// <inheritdoc />
        public override bool SkipExportData => true;
    }

    /// <summary>
    /// Драйвер для таблиц типа S: S_RNNM
    /// </summary>  
    public class aisDataTableDriver_S_RNNM : aisDataTableDriver_S
    {
        /// <inheritdoc />
        public override Enum GetEnumValue(int intValue)
        {
            try
            {
                return (AisIssoEnum.ais7EnumSRnnm)intValue;
            }
            catch { return AisIssoEnum.ais7EnumSRnnm.ssNone; }
        }

        /// <inheritdoc />
        public override aisSQL GetSql()
        {
            aisSQL tmpSql = base.GetSql();
            tmpSql.order = "ord";
            return tmpSql;
        }
    }

    /// <summary>
    /// Таблица: S_SORG. Драйвер для поля KOR
    /// </summary>
    public class aisDataTableDriver_S_SORG : aisDataTableDriver_S
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public aisDataTableDriver_S_SORG()
        {
            idColumn = 0;
            valueColumn = 2;
        }

        /// <inheritdoc />
        public override aisSQL GetSql()
        {
            return new aisSQL()
            {
                select = "KOR, SNAM, C_OBL, NAME, PRIM, ORD, PARENT, INN, OGRN, ADDRESS",
                from = "S_SORG",
                where = "kor > 0",
                order = "kor"
            };
        }

    }

    /// <summary>
    /// Таблица: S_TYPPRO. Драйвер для поля C_TYPPRO
    /// </summary>
    public class aisDataTableDriver_S_TYPPRO : aisDataTableDriver_S
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public aisDataTableDriver_S_TYPPRO()
        {
            idColumn = 0;
            valueColumn = 2;
        }

        /// <inheritdoc />
        public override aisSQL GetSql()
        {
            aisSQL rezSql;
            if (aisAppCoordinator.Instance.DatabaseId != 0)
            {
                rezSql = new aisSQL()
                {
                    select = "c_typpro, i_typpro",
                    from = "S_typpro",
                    order = $"1"
                };
            }
            else
                rezSql = base.GetSql();
            return rezSql;
        }
    }

    /// <summary>
    /// Драйвер для таблиц типа S: S_WHE
    /// </summary>  
    public class aisDataTableDriver_S_WHE : aisDataTableDriver_S
    {
        /// <inheritdoc />
        public override Enum GetEnumValue(int intValue)
        {
            return (AisIssoEnum.ais7EnumS_WHE)intValue;
        }

        /// <inheritdoc />
        public override string GetDataFilter(string dataTableName, int grConstr, string columnName, int cIsso, string filter)
        {
            if (dataTableName == "I_PROEZD")
            {
                DataTable tmpDT = aisAppCoordinator.Instance.GetModule<IaisDatabase>().
                            GetTable(dataTableName, cIsso);
                /* если в текущем РИСО уже появился отметка не проедена пусть 
                она будет единственной */
                if (tmpDT.Rows.Count == 0)
                    return base.GetDataFilter(dataTableName, grConstr, columnName, cIsso, filter);
                if (tmpDT.Select("W_PROEZD=" + ((int)AisIssoEnum.ais7EnumW_PROEZD.notProcessed).ToString()).Count() > 0)
                    return "c_whe = -1";
                //Атрибут только проведены измерения может быть только один
                if (tmpDT.Select("W_PROEZD=" + ((int)AisIssoEnum.ais7EnumW_PROEZD._measureOnly).ToString()).Count() > 0 &&
                    tmpDT.Rows.Count == 1)
                    return "c_whe = " + ((int)AisIssoEnum.ais7EnumS_WHE._measureOnly).ToString();
                //Атрибут только проведен проезд может быть только один
                if (tmpDT.Select("W_PROEZD=" + ((int)AisIssoEnum.ais7EnumW_PROEZD._fullProezd).ToString()).Count() > 0 &&
                    tmpDT.Rows.Count == 1)
                    return "c_whe = " + ((int)AisIssoEnum.ais7EnumS_WHE._byActMeasure).ToString();
            }
            return base.GetDataFilter(dataTableName, grConstr, columnName, cIsso, filter);
        }
    }


    /// <summary>
    /// Драйвер для таблиц типа S: S_WHE
    /// </summary>  
    public class aisDataTableDriver_S_WHE_OB : aisDataTableDriver_S
    {
        /// <inheritdoc />
        public override Enum GetEnumValue(int intValue)
        {
            return (AisIssoEnum.ais7EnumWheOb)intValue;
        }

        /// <inheritdoc />
        public override string GetDataFilter(string dataTableName, int grConstr, string columnName, int cIsso, string filter)
        {
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            int wProezd = db.ExecSQLScalar<int>(string.Format("select min(w_proezd) from i_proezd where c_isso={0}", cIsso));
            //Проведен проезд - способ ремонта - по акту измерений не может быть
            if (wProezd != (int)AisIssoEnum.ais7EnumW_PROEZD.notProcessed)
                return $"c_whe_ob<>{(int)AisIssoEnum.ais7EnumWheOb._byActMeasure}";
            return base.GetDataFilter(dataTableName, grConstr, columnName, cIsso, filter);

        }
    }

    /// <summary>
    /// Таблица: S_ZNAK. Драйвер для поля C_ZNAK
    /// </summary>
    public class aisDataTableDriver_S_ZNAK : aisDataTableDriver_S
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public aisDataTableDriver_S_ZNAK()
        {
            idColumn = 0;
            valueColumn = 2;
        }

        /// <inheritdoc />
        public override aisSQL GetSql()
        {
            aisSQL rezSql;
            if (aisAppCoordinator.Instance.DatabaseId != 0)
            {
                rezSql = new aisSQL()
                {
                    select = "c_znak, coalesce(n_gost||' ('||name||')', n_gost)",
                    from = "s_znak",
                    order = "c_group, ord"
                };
            }
            else
                rezSql = base.GetSql();
            return rezSql;
        }

    }
}
