/*
 * Describes one structure whose type code C_TYPISSO is to change. The old and new codes are
 * stored; their names come from S_TYPISSO on each read and feed the HTML row, ToString and the
 * journal note. Sql compares the construction groups of the two types. Within one group it only
 * updates c_typisso. Across groups it moves the group-table row to the new group's table, clears
 * defect, photo, calculation and i_otc rows, and deletes rows in tables linked to the old group
 * but not the new one. Every read of Sql repeats its database queries.
 */
using System;
using System.Linq;
using System.ServiceModel;
using AisDatabaseCore;
using AisModuleCore;
using AisSysUtils;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Data;

namespace Ais7IssoManagement.Requests
{
    public partial class ais7IssoModifyRequest
    {
        public class Modify : Item
        {
            /// <summary>
            /// Serialized old type code; the N property beside it resolves the name and returns ""
            /// when no database module is registered, so rendering works without a database.
            /// </summary>
            public Int16 OldCTypIsso { get; set; }
            [JsonIgnore]
            public string OldCTypIssoN { get { return aisAppCoordinator.Instance?.GetModule<IaisDatabase>() != null ? aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_TYPISSO", OldCTypIsso) : ""; } }

            /// <summary>
            /// Target type code; Sql and the journal entry are built from the pair
            /// OldCTypIsso/NewCTypIsso.
            /// </summary>
            public Int16 NewCTypIsso { get; set; }
            [JsonIgnore]
            public string NewCTypIssoN { get { return aisAppCoordinator.Instance?.GetModule<IaisDatabase>() != null ? aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_TYPISSO", NewCTypIsso) : ""; } }

            /// <summary>
            /// Returns the extra column list and the matching select list that follow C_ISSO in the
            /// group-table insert. For i_adp the insert becomes "insert into i_adp (C_ISSO, uroven)
            /// select c_isso, 0 from ...". Every other table copies only C_ISSO.
            /// </summary>
            private string[] NullFields(string issoGroup)
            {
                switch (issoGroup)
                {
                    case "i_adp":
                        return new String[] { ", uroven", ", 0" };
                    default:
                        return new String[] { "", "" };
                }

            }

            /// <summary>
            /// Four header cells matching the four cells of HtmlRow.
            /// </summary>
            public static string HtmlHeader
            {
                get
                {
                    return "<tr>" +
                        "<td style=\"border: solid 1px black;padding:0cm 5.4pt 0cm 5.4pt\">Код ИССО</td>" +
                        "<td style=\"border: solid 1px black;border-left:none;padding:0cm 5.4pt 0cm 5.4pt\">Сооружение</td>" +
                        "<td style=\"border: solid 1px black;border-left:none;padding:0cm 5.4pt 0cm 5.4pt\">Текущий тип ИССО</td>" +
                        "<td style=\"border: solid 1px black;border-left:none;padding:0cm 5.4pt 0cm 5.4pt\">Новый тип ИССО</td>" +
                        "</tr>";
                }
            }

            /// <summary>
            /// Each row costs three lookups: IssoName plus the two type names.
            /// </summary>
            [JsonIgnore]
            public override string HtmlRow
            {
                get
                {
                    return "<tr>" +
                                "<td style=\"border: solid 1px black;border-top:none;padding:0cm 5.4pt 0cm 5.4pt\">" + this.CIsso.ToString() + "</td>" +
                                "<td style=\"border: solid 1px black;border-left:none;border-top:none;padding:0cm 5.4pt 0cm 5.4pt\">" + this.IssoName + "</td>" +
                                "<td style=\"border: solid 1px black;border-left:none;border-top:none;padding:0cm 5.4pt 0cm 5.4pt\">" + this.OldCTypIssoN + "</td>" +
                                "<td style=\"border: solid 1px black;border-left:none;border-top:none;padding:0cm 5.4pt 0cm 5.4pt\">" + this.NewCTypIssoN + "</td>" +
                            "</tr>";
                }
            }

            /// <summary>
            /// For example "Name (Код ИССО 5),\tOldType -&gt; NewType"; every part is read from the
            /// database.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0},\t{1} -> {2}", IssoName, OldCTypIssoN, NewCTypIssoN);
            }

            /// <summary>
            /// Journal insert with action code 20, which records the old type name in prim. Single
            /// quotes in the name are doubled so the SQL literal stays valid. A null name formats
            /// as an empty string. Dating and the one-row-per-existing-structure behaviour work as
            /// in Delete.ChangesSql.
            /// </summary>
            public override string ChangesSql(ais7IssoModifyRequest parent)
            {
                DateTime dt = DateTime.MinValue == parent.DateExec ? DateTime.Now : parent.DateExec;
                return String.Format(@"insert into i_changes (c_isso, dchange, c_changes_action, c_changes_reason, c_org, portaluser,requestid,prim)
                            select i_isso.c_isso, GREATEST(coalesce(max(dchange)+1, {0}),{1}), 20, {2}, {3}, 'PortalUser:{4}', {5}, 'Предыдущий тип ИССО: {6}'
                        from i_isso left outer join i_changes on i_changes.c_isso = i_isso.c_isso where i_isso.c_isso = {7}  group by i_isso.c_isso on conflict do nothing;", dt.DateToDbString(), dt.DateToDbString(), parent.ModifyReason == null ? "null" : ((int)parent.ModifyReason).ToString(), parent.Org, parent.UserId
                    , parent.Id, this.OldCTypIssoN?.Replace("'", "''"), this.CIsso);
            }

            /// <summary>
            /// Builds the statements in two dialects. Item1 guards the insert with if not exists,
            /// and Item2 uses on conflict do nothing instead. Null is returned for an unset CIsso.
            /// </summary>
            [JsonIgnore]
            public override Tuple<string, string> Sql
            {
                get
                {
                    if (CIsso != -1)
                    {
                        IaisDatabase dbObject = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                        // Group table names of the old and new types, lower-cased so the
                        // comparison and the v_ prefix test do not depend on case. If the scalar
                        // comes back null, ToString throws here.
                        string oldGrConstr = dbObject.ExecSQLScalar(String.Format("select N_GR_CONSTR from S_TYPISSO left outer join S_GR_CONSTR on S_GR_CONSTR.C_GR_CONSTR = S_TYPISSO.C_GR_CONSTR where C_TYPISSO = {0} limit 1", OldCTypIsso)).ToString().ToLower(),
                     newGrConstr = dbObject.ExecSQLScalar(String.Format("select N_GR_CONSTR from S_TYPISSO left outer join S_GR_CONSTR on S_GR_CONSTR.C_GR_CONSTR = S_TYPISSO.C_GR_CONSTR where C_TYPISSO = {0} limit 1", NewCTypIsso)).ToString().ToLower();
                        //Проверка групп типов с действие V_.* выполняется на заполнения вьюшек (информация в этих представлениях лежит в основных таблицах)
                        oldGrConstr = oldGrConstr.StartsWith("v_") ? "i" + oldGrConstr.Substring(1) : oldGrConstr;
                        // A name starting with v_ is rewritten to the i_ table behind it, for
                        // example "v_abc" becomes "i_abc", because the insert and delete below
                        // must target tables.
                        newGrConstr = newGrConstr.StartsWith("v_") ? "i" + newGrConstr.Substring(1) : newGrConstr;


                        // если группы совпадают они одинаковые то можно проводить удаление старого и вставку нового элемента, т.к. все атрибуты совпадают, однако деф мод например funcdate будет старый но в целом это ок.
                        if (oldGrConstr == newGrConstr)
                            return new Tuple<string, string>(
                                String.Format(
                                    "update i_isso set c_typisso = {1} where c_isso = {0}",
                                    CIsso, this.NewCTypIsso),
                                String.Format(
                                    "update i_isso set c_typisso = {1} where c_isso = {0}",
                                    CIsso, this.NewCTypIsso)
                                );
                        else
                        {
                            // Numeric group codes, needed to query the S_CNCT links between
                            // groups.
                            var cOld = Convert.ToInt32(dbObject.ExecSQLScalar(String.Format("select C_GR_CONSTR from S_TYPISSO where C_TYPISSO = {0} limit 1", OldCTypIsso)));
                            var cNew = Convert.ToInt32(dbObject.ExecSQLScalar(String.Format("select C_GR_CONSTR from S_TYPISSO where C_TYPISSO = {0} limit 1", NewCTypIsso)));

                            // Collects groups linked from the old group in S_CNCT that are neither
                            // linked from the new group nor the new group itself. VtoI maps each
                            // to a table name, and each becomes a "delete from <table> where
                            // C_ISSO = n" statement, in descending group code order. The joined
                            // text has no trailing semicolon; SqlToModifyDelete appends one. No
                            // linked groups gives an empty string.
                            var dd = String.Join(';' + Environment.NewLine, dbObject.ExecSQLReader(String.Format(
                                        @"select VtoI(N_GR_CONSTR) from S_CNCT
                                    left outer join S_GR_CONSTR on c_nmd2 = C_GR_CONSTR
                                where c_nmd1 = {0} and c_nmd2 not in (select c_nmd2 from s_cnct where c_nmd1 = {1}) and c_nmd2 <> {2}
                                order by C_GR_CONSTR desc", cOld, cNew, cNew))
                                        .Select()
                                        .ToList()
                                        .ConvertAll(i => String.Format("delete from {0} where C_ISSO = {1}", i[0].ToString(), CIsso))
                                        .ToArray()
                                        );

                            // Order matters: the row is copied into the new group table before the
                            // old one is deleted. Defect data is cleared from i_foto_def through
                            // i_defect along with i_isso_clc and i_otc. The type code is updated
                            // only after the old group row is gone, and the linked-group deletes
                            // in dd run last.
                            return new Tuple<string, string>(
                                String.Format(
                                    "if(not exists(select * from {3} where c_isso = {0}))" + Environment.NewLine +
                                    "   insert into {3} (C_ISSO{4}) select c_isso{5} from {2} where C_ISSO = {0};" + Environment.NewLine +  // сохранять/устанавливать данные

                                    " delete from {2} where C_ISSO = {0};" + Environment.NewLine +

                                    " delete from i_foto_def where C_ISSO = {0};" + Environment.NewLine + //передача фоток

                                    " delete from i_def_descr where C_ISSO = {0};" + Environment.NewLine + // описабельная часть
                                    " delete from i_def_mod where C_ISSO = {0};" + Environment.NewLine +
                                    " delete from i_defect where C_ISSO = {0};" + Environment.NewLine +

                                    " delete from i_isso_clc where C_ISSO = {0};" + Environment.NewLine +
                                    " delete from i_otc where C_ISSO = {0};" + Environment.NewLine +

                                    " update I_ISSO set C_TYPISSO = {1} where C_ISSO = {0}; " + Environment.NewLine +
                                    dd, CIsso, NewCTypIsso, oldGrConstr, newGrConstr, NullFields(newGrConstr)[0], NullFields(newGrConstr)[1])
                                  , String.Format(
                                    "   insert into {3} (C_ISSO{4}) select c_isso{5} from {2} where C_ISSO = {0} on conflict do nothing;" + Environment.NewLine +  // сохранять/устанавливать данные

                                    " delete from {2} where C_ISSO = {0};" + Environment.NewLine +

                                    " delete from i_foto_def where C_ISSO = {0};" + Environment.NewLine + //передача фоток

                                    " delete from i_def_descr where C_ISSO = {0};" + Environment.NewLine + // описабельная часть
                                    " delete from i_def_mod where C_ISSO = {0};" + Environment.NewLine +
                                    " delete from i_defect where C_ISSO = {0};" + Environment.NewLine +

                                    " delete from i_isso_clc where C_ISSO = {0};" + Environment.NewLine +
                                    " delete from i_otc where C_ISSO = {0};" + Environment.NewLine +

                                    " update I_ISSO set C_TYPISSO = {1} where C_ISSO = {0}; " + Environment.NewLine +
                                    dd, CIsso, NewCTypIsso, oldGrConstr, newGrConstr, NullFields(newGrConstr)[0], NullFields(newGrConstr)[1]));
                        }
                    }
                    else return null;
                }
            }

            /// <summary>
            /// Same scalar lookups as in Delete: each is one query per read, null for an unset
            /// CIsso.
            /// </summary>
            [JsonIgnore]
            public string UprName
            {
                get
                {

                    if (CIsso != -1)
                        return (aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(String.Format("select snam from s_sorg where kor = (select upr from i_isso where c_isso = {0})", CIsso)))?.ToString();
                    else return null;
                }
            }
            [JsonIgnore]
            public string NDor
            {
                get
                {
                    if (CIsso != -1)
                        return (aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(String.Format("select n_dor from s_dor where c_dor = (select c_dor from i_isso where c_isso = {0})", CIsso)))?.ToString();
                    else return null;
                }
            }
            [JsonIgnore]
            public string NRa
            {
                get
                {

                    if (CIsso != -1)
                        return (aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(String.Format("select nra from s_ra where kra = (select kra from i_isso where c_isso = {0})", CIsso)))?.ToString();
                    else return null;
                }
            }
            [JsonIgnore]
            public string NameIsso
            {
                get
                {

                    if (CIsso != -1)
                        return (aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(String.Format("select name_isso from i_isso where c_isso = {0}", CIsso)))?.ToString();
                    else return null;
                }
            }
            /// <summary>
            /// DBNull or a null scalar gives 0, and an unset CIsso gives -1.
            /// </summary>
            [JsonIgnore]
            public int WIsso
            {
                get
                {

                    if (CIsso != -1)
                    {
                        var g = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(String.Format("select w_isso from i_isso where c_isso = {0}", CIsso));
                        return g == DBNull.Value ? 0 : Convert.ToInt32(g);
                    }
                    else return -1;
                }
            }

            [JsonIgnore]
            public string NTypPrep
            {
                get
                {
                    if (CIsso != -1)
                        return (aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(String.Format("select n_typprep from v_isso where c_isso = {0}", CIsso)))?.ToString();
                    else return null;
                }
            }
            [JsonIgnore]
            public string NamePrep
            {
                get
                {

                    if (CIsso != -1)
                        return (aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(String.Format("select nameprep from v_isso where c_isso = {0}", CIsso)))?.ToString();
                    else return null;
                }
            }
        }
    }
}
