/*
 * Describes one structure to be removed as part of a modify request. It renders the structure as
 * an HTML table row for notification mails. It builds the SQL that either moves the structure to
 * database 1000 or deletes it, plus the i_changes journal insert that records the action. Each
 * lookup property runs its own scalar query keyed by CIsso against i_isso, a reference table or
 * v_isso. None of them caches, and they return null (or -1 for numbers) while CIsso still holds
 * the -1 that the Item constructor sets.
 */
using System;
using System.Linq;
using System.ServiceModel;
using AisDatabaseCore;
using AisModuleCore;
using AisSysUtils;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Ais7IssoManagement.Requests
{
    public partial class ais7IssoModifyRequest
    {
        /// <summary>
        /// Besides the inherited CIsso and ItemStatus, this item keeps no data of its own;
        /// everything else shown for it is read from the database each time it is accessed.
        /// </summary>
        public class Delete : Item
        {
            /// <summary>
            /// True when the structure has at least one related row in i_otc (other than rows whose
            /// NAME_EXP is the automatic-evaluation marker), i_foto or i_sxema.
            /// </summary>
            [JsonIgnore]
            public bool IssoHasData
            {
                get
                {
                    IaisDatabase dbObject = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                    // The three counts are combined with union, not union all, so equal counts
                    // collapse into one row: counts 2, 2 and 0 sum to 2. Only whether the sum is
                    // positive matters, so the result is unchanged.
                    string sql =@"select sum(cnt)
                                    from
                                    (select count(*) as cnt from i_otc where c_isso = {0} and NAME_EXP <> '[автоматическая оценка ТС]'
                                    union
                                    select count(*) as cnt from i_foto where c_isso = {0}
                                    union
                                    select count(*) as cnt from i_sxema
                                    where c_isso = {0}) as cnt_all";
                    
                    int total = Convert.ToInt32(dbObject.ExecSQLScalar(String.Format(sql, CIsso)));
                    return total > 0;
                }
            }


            /// <summary>
            /// Two header cells that match the two cells HtmlRow produces; the rows add
            /// border-top:none so adjacent rows do not draw a double border.
            /// </summary>
            public static string HtmlHeader
            {
                get
                {
                    return "<tr>" +
                        "<td style=\"border: solid 1px black;padding:0cm 5.4pt 0cm 5.4pt\">Код ИССО</td>" +
                        "<td style=\"border: solid 1px black;border-left:none;padding:0cm 5.4pt 0cm 5.4pt\">Сооружение</td>" +
                        "</tr>";
                }
            }

            /// <summary>
            /// IssoName runs a database query through IssoDescr, so rendering a row costs one round
            /// trip per item.
            /// </summary>
            [JsonIgnore]
            public override string HtmlRow
            {
                get
                {
                    return "<tr>" +
                                "<td style=\"border: solid 1px black;border-top:none;padding:0cm 5.4pt 0cm 5.4pt\">" + this.CIsso.ToString() + "</td>" +
                                "<td style=\"border: solid 1px black;border-left:none;border-top:none;padding:0cm 5.4pt 0cm 5.4pt\">" + this.IssoName + "</td>" +
                            "</tr>";
                }
            }
            /// <summary>
            /// Returns one statement that adds a journal row to i_changes for this structure, using
            /// the parent's reason, organisation, user and request id.
            /// </summary>
            public override string ChangesSql(ais7IssoModifyRequest parent)
            {
                var change = 30; //Списание
                // FromToAnother gives action 32. Every other reason gives 30: New, Remont and
                // WriteOff explicitly, and Inventory or a null ModifyReason through the default
                // label that falls into the same branch.
                switch (parent.ModifyReason)
                {
                    default:
                    case Reason.New: 
                    case Reason.Remont:
                    case Reason.WriteOff:
                        change = 30;
                        break;
                    case Reason.FromToAnother:
                        change = 32;
                        break;
                }
                // DateExec left at DateTime.MinValue counts as unset, and the current time is used
                // instead.
                DateTime dt = DateTime.MinValue == parent.DateExec ? DateTime.Now : parent.DateExec;
                // The left join and group by yield exactly one row when the structure exists in
                // i_isso, and none otherwise. GREATEST(coalesce(max(dchange)+1, dt), dt) puts the
                // entry one step past the structure's latest dchange but never before dt. For
                // example, with no earlier entries, dchange is dt. The reason is written as its
                // integer value or the literal null, and on conflict do nothing skips rows that
                // would violate a constraint.
                return String.Format(
                    @"insert into i_changes (c_isso, dchange, c_changes_action, c_changes_reason, c_org, portaluser,requestid)
                            select i_isso.c_isso, GREATEST(coalesce(max(dchange)+1, {0}),{1}), {2}, 
                        {3}, 
                        {4}, 'PortalUser:{5}', 
                        {6} from i_isso left outer join i_changes on i_changes.c_isso = i_isso.c_isso where i_isso.c_isso = {7}  group by i_isso.c_isso on conflict do nothing;", dt.DateToDbString(), dt.DateToDbString(), change, parent.ModifyReason == null ? "null" : ((int)parent.ModifyReason).ToString(), parent.Org, parent.UserId
                    , parent.Id, this.CIsso);
            }

            /// <summary>
            /// Item1 uses an if/else batch form and Item2 wraps the statements in a PostgreSQL do
            /// block. The first branch reassigns the structure to c_database 1000 when that
            /// database exists in sys_database, and the else branch deletes it. Null is returned
            /// for an unset CIsso, and SqlToModifyDelete skips null.
            /// </summary>
            public override Tuple<string, string> Sql
            {
                get
                {
                    if (CIsso != -1)
                        return new Tuple<string, string>(
                            "if(exists(select * from sys_database where c_database = 1000)) " + Environment.NewLine +
                            String.Format(" update i_isso set c_database = 1000 where c_isso = {0};", CIsso.ToString()) + Environment.NewLine +
                            String.Format("else delete from i_isso where c_isso = {0};", CIsso),
                            String.Format("do $$ begin if(exists(select * from sys_database where c_database = 1000)) then {0} end if; end $$;", 
                                String.Format(" update i_isso set c_database = 1000 where c_isso = {0};", CIsso.ToString()) + Environment.NewLine +
                            String.Format("else delete from i_isso where c_isso = {0};", CIsso)));
                    else return null;
                }
            }

            /// <summary>
            /// Returns IssoName, so even ToString queries the database.
            /// </summary>
            public override string ToString()
            {
                return IssoName;
            }

            /// <summary>
            /// Name from s_sorg for the structure's upr code. A null scalar stays null through ?.
            /// instead of throwing.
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
            /// <summary>
            /// Structure type name from s_typisso through the structure's c_typisso.
            /// </summary>
            [JsonIgnore]
            public string NTypIsso
            {
                get
                {
                    if (CIsso != -1)
                        return (aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(String.Format("select n_typisso from s_typisso where c_typisso = (select c_typisso from i_isso where c_isso = {0})", CIsso)))?.ToString();
                    else return null;
                }
            }
            /// <summary>
            /// Road name from s_dor through the structure's c_dor.
            /// </summary>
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
            /// <summary>
            /// Name from s_ra through the structure's kra code.
            /// </summary>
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
            /// w_isso of the structure. A DBNull value gives 0, and a null scalar also becomes 0
            /// through Convert.ToInt32. An unset CIsso gives -1.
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

            /// <summary>
            /// n_typprep and the properties below read from the v_isso view rather than i_isso.
            /// </summary>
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
            /// <summary>
            /// Same conversion as WIsso: DBNull gives 0 and an unset CIsso gives -1.
            /// </summary>
            [JsonIgnore]
            public int God
            {
                get
                {

                    if (CIsso != -1)
                    {
                        var g = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(String.Format("select god from v_isso where c_isso = {0}", CIsso));
                        return g == DBNull.Value ? 0 : Convert.ToInt32(g);
                    }
                    else return -1;
                }
            }

        }
    }
}
