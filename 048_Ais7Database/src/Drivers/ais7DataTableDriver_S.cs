/*
 * Drivers for S_ reference tables. The shared base marks them as non-information tables and offers
 * GetEnumValue to map stored integer codes to enum values. Its static ModifySQL4Settings lets
 * listed drivers rewrite SQL text, then merges stacked WITH clauses into one. Subclasses choose
 * which select columns serve as id and value, supply their own aisSQL queries, and narrow lookup
 * lists through GetDataFilter according to the codes an ISSO already holds in i_proezd. S_DOR is
 * the one rewriter: it swaps its table for a CTE whose N_DOR is prefixed by SH_DOR.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

using AisDatabaseCore;
using AisIssoEnum;

using AisModuleCore;
using AisSysUtils;
using System.Data.Common;


namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_S : ais7DataTableDriver
    {
        public override bool InformationTable { get { return false; } }

        /// <summary>
        /// Returns null here; drivers backed by an enum override it to cast the stored integer to
        /// that enum.
        /// </summary>
        public virtual Enum GetEnumValue(int intValue) { return null; }

        /// <summary>
        /// Builds a new array on every read and holds only the S_DOR driver type; these are the
        /// drivers whose modifySQL ModifySQL4Settings applies.
        /// </summary>
        private static Type[] modifySqlDrivers
        {
            get
            {
                return new Type[] { typeof(ais7DataTableDriver_S_DOR) };
            }
        }

        /// <summary>
        /// Each listed type is instantiated fresh through Activator, and its modifySQL is applied
        /// in array order, each call receiving the previous output. With null settings this step is
        /// skipped, but WITH merging still runs.
        /// </summary>
        public static string ModifySQL4Settings(aisDbSettings settings, string source)
        {
            string res = source;



            if (settings != null)
            {
                foreach (var cl in modifySqlDrivers)
                    res = (Activator.CreateInstance(cl) as ais7DataTableDriver_S).modifySQL(settings, res);
            }


            // A rewriter can prepend its own WITH to a query that already starts with WITH,
            // leaving two clauses in a row. The leading keyword is kept, and every later with,
            // plus at most one following whitespace character, becomes a comma.
            if (res.ToLower().StartsWith("with"))
            {
                // Example: WITH S_DOR_NEW (...) AS (...), a newline, then with x as (...) select
                // ... becomes with S_DOR_NEW (...) AS (...), a newline, then , x as (...) select
                // ...; the first keyword comes out lower-case.
                res = "with" + Regex.Replace(res.Substring(4), "with[\r\n\t ]?", ", ", RegexOptions.IgnoreCase); // оставляем with в прошлой инструкции
            }

            return res;
        }

        /// <summary>
        /// The default rewriter returns the SQL unchanged; ModifySQL4Settings calls it only for
        /// drivers listed in modifySqlDrivers.
        /// </summary>
        protected virtual string modifySQL(aisDbSettings settings, string source)
        {
            return source;
        }
    }

    /// <summary>
    /// Reference table skipped on data export.
    /// </summary>
    public class ais7DataTableDriver_S_REM_CYCLE : ais7DataTableDriver_S
    {
        public override bool SkipExportData { get { return true; } }
    }

    /// <summary>
    /// Maps a stored integer to ais7EnumDefect; a C# enum cast keeps the number as is, so a code
    /// with no named member comes back as that raw value.
    /// </summary>
    public class ais7DataTableDriver_S_DEFECT : ais7DataTableDriver_S
    {
        public override Enum GetEnumValue(int intValue)
        {
            try
            {
                return (ais7EnumDefect)intValue;
            }
            catch (Exception ex)
            {
                return (ais7EnumDefect)0;
            }
        }

    }

    /// <summary>
    /// Same pattern as S_DEFECT, for ais7EnumDefParam.
    /// </summary>
    public class ais7DataTableDriver_S_DEFPARAM : ais7DataTableDriver_S
    {
        public override Enum GetEnumValue(int intValue)
        {
            try
            {
                return (ais7EnumDefParam)intValue;
            }
            catch (Exception ex)
            {
                return (ais7EnumDefParam)0;
            }
        }

    }
    /// <summary>
    /// Lookup over S_DOR that hides archived rows, treating a null archive like false, and can
    /// redirect queries to a CTE with combined names.
    /// </summary>
    public class ais7DataTableDriver_S_DOR : ais7DataTableDriver_S
    {
        public ais7DataTableDriver_S_DOR()
        {
            // idColumn 0 and valueColumn 3 are positions in the select list below, which lists
            // N_DOR twice.
            idColumn = 0;
            valueColumn = 3;
        }

        public override aisSQL GetSql()
        {
            return new aisSQL()
            {
                select = "C_DOR, N_DOR, C_TYP, SH_DOR, N_DOR",
                from = "S_DOR",
                order = "1",
                where = "(archive<>True or archive is null)"
            };
        }

        /// <summary>
        /// Runs only when settings ask for full names and the SQL mentions s_dor in any case;
        /// otherwise the text is returned unchanged.
        /// </summary>
        protected override string modifySQL(aisDbSettings settings, string source)
        {
            if (settings != null && settings.UseFullDorName && source.ToLower().Contains("s_dor"))
            {
                // The CTE rebuilds s_dor with N_DOR as SH_DOR, a space and N_DOR. In standard SQL
                // a null SH_DOR makes that concatenation null, and coalesce then keeps plain
                // N_DOR.
                string pre = @"WITH S_DOR_NEW (C_DOR, C_TYP, SH_DOR, N_DOR, BEGIN1, END1, archive)
                            AS
                            (
                                SELECT C_DOR, C_TYP, SH_DOR, coalesce(SH_DOR || ' ' || N_DOR, N_DOR), BEGIN1, END1, archive
                                FROM s_dor
                            )" + Environment.NewLine;

                // A trailing space is appended so that a table name at the very end still matches
                // S_DOR followed by a space; names such as SH_DOR and C_DOR do not contain S_DOR
                // and are left alone.
                string sql = Regex.Replace(source + " ", "S_DOR ", "S_DOR_NEW ", RegexOptions.IgnoreCase);
                // Qualified references such as S_DOR.N_DOR are redirected too. Both replacements
                // run on source before pre is prepended, so the CTE's own FROM s_dor still reads
                // the real table.
                sql = Regex.Replace(sql, "S_DOR\\.", "S_DOR_NEW.", RegexOptions.IgnoreCase);
                // Example: select * from S_DOR becomes the CTE followed by select * from S_DOR_NEW
                // with a trailing space; ModifySQL4Settings then merges this WITH with any WITH
                // the query already had.
                return pre + sql;
            }
            else return source;
        }



    }

    /// <summary>
    /// Casts the stored integer straight to ais7EnumGrdu.
    /// </summary>
    public class ais7DataTableDriver_S_GRDU : ais7DataTableDriver_S
    {
        public override Enum GetEnumValue(int intValue)
        {
            return (ais7EnumGrdu)intValue;
        }

    }

    /// <summary>
    /// Lookup over S_GR_CONSTR whose value comes from position 2 of a select that starts with
    /// C_GR_CONSTR and TEXT and then repeats every column; idColumn keeps the base setting.
    /// Integers map to ais7EnumGrConstr.
    /// </summary>
    public class ais7DataTableDriver_S_GR_CONSTR : ais7DataTableDriver_S
    {
        public ais7DataTableDriver_S_GR_CONSTR()
        {
            valueColumn = 2;
        }

        public override Enum GetEnumValue(int intValue)
        {
            try
            {
                return (ais7EnumGrConstr)intValue;
            }
            catch (Exception ex)
            {
                return (ais7EnumGrConstr)0;
            }
        }

        public override aisSQL GetSql()
        {
            return new aisSQL()
            {
                select = "C_GR_CONSTR, TEXT, *",
                from = "S_GR_CONSTR",
                order = "1"
            };
        }

        /// <summary>
        /// For ExecDML, builds a separate S_GR_CONSTR table object from the given table's columns
        /// plus an extra Int32 MAIN_CONSTR_ID column, and returns its Data script whatever contains
        /// was passed. obj must be an ais7DbTable in this branch; other DDL types go to the base.
        /// </summary>
        public override string DDL(ais7DbObject obj, ais7DbObject.ais7DbType dbType, ais7DbObject.ais7DDLcontain contains)
        {
            if (dbType == ais7DbObject.ais7DbType.ExecDML)
            {
                ais7DbTable tbl = new ais7DbTable(AisModuleCore.aisAppCoordinator.Instance.GetModule<Iais7Database>(), "", "S_GR_CONSTR", "");
                tbl.Columns.AddRange((obj as ais7DbTable).Columns);
                tbl.Columns.Add(new ais7DbColumn(tbl, "MAIN_CONSTR_ID", "", aisDbDataType.Int32, 0, false, false));
                return tbl.DDL(dbType, ais7DbObject.ais7DDLcontain.Data);
            }
            else return base.DDL(obj, dbType, contains);
        }
    }

    /// <summary>
    /// Casts the stored integer straight to ais7EnumKat.
    /// </summary>
    public class ais7DataTableDriver_S_KAT : ais7DataTableDriver_S
    {
        public override Enum GetEnumValue(int intValue)
        {
            return (ais7EnumKat)intValue;
        }


    }

    /// <summary>
    /// Lookup over s_ra with id at position 0 and value at position 1; select is left unset in both
    /// queries below.
    /// </summary>
    public class ais7DataTableDriver_S_RA : ais7DataTableDriver_S
    {

        public ais7DataTableDriver_S_RA()
        {
            idColumn = 0;
            valueColumn = 1;
        }


        public override aisSQL GetSql()
        {
            // In the Extended application type, only rows with kra strictly between 0 and 100 are
            // listed; other types list every row.
            if (ais7Database.AppTypeEx == aisApplicationType.Extended)
                return new aisSQL() { from = "s_ra", where = "kra>0 and kra<100", order = "1" };
            else
                return new aisSQL() { from = "s_ra", order = "1" };
        }
    }

    public class ais7DataTableDriver_S_REM : ais7DataTableDriver_S
    {

        public ais7DataTableDriver_S_REM()
        {
            idColumn = 0;
            valueColumn = 3;
        }


        public override aisSQL GetSql()
        {
            aisSQL sql;
            // A nonzero DatabaseId reads c_rem and n_rem from the table function fn_s_rem for that
            // database, aliased S_REM, so DatabaseId 3 gives fn_s_rem(3) S_REM; zero keeps the
            // base query.
            if (AisModuleCore.aisAppCoordinator.Instance.DatabaseId != 0)
            {
                sql = new aisSQL();
                sql.select = "c_rem, n_rem";
                sql.from = string.Format("fn_s_rem({0}) S_REM", AisModuleCore.aisAppCoordinator.Instance.DatabaseId);
                sql.order = "c_rem";
            }
            else sql = base.GetSql();
            return sql;
        }

    }

    /// <summary>
    /// Casts integers to ais7EnumSRnnm, and reorders the base query by ord instead of its own
    /// order.
    /// </summary>
    public class ais7DataTableDriver_S_RNNM : ais7DataTableDriver_S
    {
        public override Enum GetEnumValue(int intValue)
        {
            try
            {
                return (ais7EnumSRnnm)intValue;
            }
            catch (Exception ex)
            {
                return (ais7EnumSRnnm)0;
            }
        }

        public override aisSQL GetSql()
        {
            var res = base.GetSql();
            res.order = "ord";
            return res;
        }

    }

    /// <summary>
    /// Lookup over S_SORG that lists only rows with kor above zero, ordered by kor, with id at
    /// position 0 and value at position 2 of the ten selected columns.
    /// </summary>
    public class ais7DataTableDriver_S_SORG : ais7DataTableDriver_S
    {
        public ais7DataTableDriver_S_SORG()
        {
            idColumn = 0;
            valueColumn = 2;
        }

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

    public class ais7DataTableDriver_S_TYPPRO : ais7DataTableDriver_S
    {
        public ais7DataTableDriver_S_TYPPRO()
        {
            idColumn = 0;
            valueColumn = 2;
        }

        /// <summary>
        /// A nonzero DatabaseId switches to an explicit c_typpro, i_typpro select ordered by the
        /// first column; zero keeps the base query.
        /// </summary>
        public override aisSQL GetSql()
        {
            aisSQL sql;
            if (AisModuleCore.aisAppCoordinator.Instance.DatabaseId != 0)
            {
                sql = new aisSQL();
                sql.select = "c_typpro, i_typpro";
                sql.from = "S_typpro";
                sql.order = "1";
            }
            else sql = base.GetSql();
            return sql;
        }
    }

    /// <summary>
    /// Casts integers to ais7EnumS_WHE, and limits the codes offered for I_PROEZD according to the
    /// codes that ISSO already holds.
    /// </summary>
    public class ais7DataTableDriver_S_WHE : ais7DataTableDriver_S
    {


        public override Enum GetEnumValue(int intValue)
        {
            return (ais7EnumS_WHE)intValue;
        }

        public override string GetDataFilter(string dataTableName, int grConstr, string columnName, int cIsso, string filter)
        {
            if (dataTableName == "I_PROEZD")
            {
                /// заглушка: участки 1,2
                /// при этом запрещено вводить в ИСС с 1ым участком

                var tbl = AisModuleCore.aisAppCoordinator.Instance.GetModule<Iais7Database>().GetTable(dataTableName, cIsso);

                // An ISSO with no i_proezd rows gets the base filter.
                if (tbl.Rows.Count == 0) return base.GetDataFilter(dataTableName, grConstr, columnName, cIsso, filter);

                // Checks run in order: any row with 10 gives c_whe = -1, a single row of 20 offers
                // only 30, and a single row of 30 offers only 20. Anything else, such as 20 and 30
                // together, falls through to the base filter.
                if (tbl.Select("W_PROEZD=" + 10.ToString()).Count() > 0) return "c_whe = -1";
                if (tbl.Select("W_PROEZD=" + 20.ToString()).Count() > 0 && tbl.Rows.Count == 1) return "c_whe = " + 30.ToString();
                if (tbl.Select("W_PROEZD=" + 30.ToString()).Count() > 0 && tbl.Rows.Count == 1) return "c_whe = " + 20.ToString();
            }

            return base.GetDataFilter(dataTableName, grConstr, columnName, cIsso, filter);
        }

    }

    /// <summary>
    /// Casts integers to ais7EnumWheOb, and filters choices by the smallest w_proezd of the ISSO.
    /// </summary>
    public class ais7DataTableDriver_S_WHE_OB : ais7DataTableDriver_S
    {
        public override Enum GetEnumValue(int intValue)
        {
            return (ais7EnumWheOb)intValue;
        }

        public override string GetDataFilter(string dataTableName, int grConstr, string columnName, int cIsso, string filter)
        {
            var ais7Database = AisModuleCore.aisAppCoordinator.Instance.GetModule<Iais7Database>();



            // Unless that minimum is 10, the incoming filter is dropped and c_whe_ob 20 is
            // excluded; for example, codes {20, 30} give minimum 20 and c_whe_ob<>20, while codes
            // {10, 30} give the base filter.
            int wid = ais7Database.ExecSQLScalar<int>(string.Format("select min(w_proezd) from i_proezd where c_isso={0}", cIsso));

            if (wid != 10) return "c_whe_ob<>20";

            return base.GetDataFilter(dataTableName, grConstr, columnName, cIsso, filter);
        }
    }

}
