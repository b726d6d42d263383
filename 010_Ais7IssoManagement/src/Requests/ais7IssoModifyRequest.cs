/*
 * Represents a request to change the structures of a database. It holds three lists of items, for
 * type change, deletion and creation, together with the reason for the change. From item statuses
 * it derives the operation kind, completeness and counts, and it checks the reason against the
 * operation. It renders HTML for notification mails. SqlToModifyDelete joins the statements of
 * accepted modify and delete items, and IChangesSql joins journal inserts for checked items of all
 * three lists. UpdateHasCopy fills each New item's CopyInDatabase using DatabaseId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ServiceModel;
using AisIssoCore;
using AisDatabaseCore;
using AisModuleCore;
using AisSysUtils;
using AisConfig;
using AisIssoEnum;
using AisLog;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Ais7IssoManagement.Requests
{
    public partial class ais7IssoModifyRequest : ais7TypeRequest
    {
        /// <summary>
        /// For example an executed request whose items were not all accepted gets " частично"
        /// appended.
        /// </summary>
        public override string RequestStatusAsStr
        {
            get
            {
                return base.RequestStatusAsStr + (Fully ? "" : " частично");
            }
        }

        /// <summary>
        /// The integer values are written into i_changes.c_changes_reason, so renumbering them
        /// changes stored data.
        /// </summary>
        public enum Reason
        {
            [Description("Строительство (реконструкция)")]
            New = 10,
            [Description("Капитальный ремонт (ремонт)")]
            Remont = 20,
            [Description("Передано из(в) других организаций")]
            FromToAnother = 30,
            [Description("По итогам инвентаризации, паспортизации")]
            Inventory = 40,
            [Description("Списание")]
            WriteOff = 1000
        }

        /// <summary>
        /// Executed shows the done icon only when Fully and the warning icon otherwise. Statuses
        /// without a case, such as InProgress, return null and no image.
        /// </summary>
        public override string StatusImageHref(int size = 16)
        {
            string imgName = null;
            switch(RequestStatus)
            {
                case ais7Request.Status.Executed:
                    imgName = (Fully ? "notification_done.png" : "notification_warning.png");
                    break;
                case ais7Request.Status.Rejected:
                    imgName = "notification_error.png";
                    break;
                case ais7Request.Status.Accepted:
                    imgName = "player_pause.png";
                    break;
            }
            return String.IsNullOrEmpty(imgName) ? null : String.Format("<img src = \"/images/{0}\" width = \"{1}\" height = \"{2}\" title = \"{3}\" />", imgName, size, size, RequestStatusAsStr);
        }

        /// <summary>
        /// Delete allows all five reasons, New all but WriteOff, and Modify only New, Remont and
        /// Inventory. Any other operation, including None for mixed requests, allows none.
        /// </summary>
        public Reason[] AvailableReasons(Operation op)
        {
            switch(op)
            {
                case Operation.Delete:
                    return new Reason[] { Reason.New, Reason.Remont, Reason.Inventory, Reason.FromToAnother, Reason.WriteOff };
                case Operation.New:
                    return new Reason[] { Reason.New, Reason.Remont, Reason.Inventory, Reason.FromToAnother };
                case Operation.Modify:
                    return new Reason[] { Reason.New, Reason.Remont, Reason.Inventory };
                default:
                    return new Reason[] { };
            }
        }

        /// <summary>
        /// Null means the reason is valid. Otherwise a message is returned, both when ModifyReason
        /// is null and when it is not allowed for ROperation.
        /// </summary>
        public string CheckAvailableReasons
        {
            get
            {
                if(this.ModifyReason != null)
                {
                    var ar = this.AvailableReasons(this.ROperation);
                    if (!ar.Contains(this.ModifyReason.Value))
                    {
                        return String.Format("Указанное значение причины внесения изменений (\"{0}\") не может быть использовано для данного типа заявок (\"{1}\")",
                            AisSysUtils.aisEnum.GetEnumDescription(this.ModifyReason), AisSysUtils.aisEnum.GetEnumDescription(this.ROperation));
                    }
                }
                else
                {
                    return "Значение \"Причина внесения изменений\" не указано";
                }
                return null;
            }
        }

        /// <summary>
        /// JsonRequired demands the property be present in JSON, while the nullable type still lets
        /// it be null.
        /// </summary>
        [JsonRequired]
        public Reason? ModifyReason
        {
            get; set;            
        }

        public byte[] Data { get; set; }

        public Operation TypeRequest { get; set; }

        public override string SourceTable { get { return "Requests"; } }

        /// <summary>
        /// For each new item, runs a scalar query against i_isso on the same road in DatabaseId
        /// within ±10 metres of its position.
        /// </summary>
        public void CheckIfCopyExists()
        {
            IaisDatabase dbObject = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            var delta = 10;
            foreach (New newItem in ToNew)
            {
                ais7IssoLocation wissoDelta = new ais7IssoLocation(newItem.WIsso);
                int hasCopyInDb = dbObject.ExecSQLScalar<int>("select * from i_isso where c_database = "+DatabaseId+" and "
                    +"c_dor = "+newItem.CDor+" and w_isso between " + wissoDelta.AddMeters(-delta).Value + " and " + wissoDelta.AddMeters(delta).Value);
            }
        }

        /// <summary>
        /// InProgress or Rejected requests always count as full. Otherwise each non-empty list must
        /// be entirely Accepted: an executed request with three deletes, two accepted and one
        /// rejected, gives false.
        /// </summary>
        public bool Fully
        {
            get
            {
                bool ret = true;
                ret &= ToModify.Count == 0 || ToModify.Count(item => item.ItemStatus == Status.Accepted) == ToModify.Count;
                ret &= ToDelete.Count == 0 || ToDelete.Count(item => item.ItemStatus == Status.Accepted) == ToDelete.Count;
                ret &= ToNew.Count == 0 || ToNew.Count(item => item.ItemStatus == Status.Accepted) == ToNew.Count;
                return (RequestStatus == Status.InProgress || RequestStatus == Status.Rejected) || ret;
            }
        }
        

        #region Items

        /// <summary>
        /// Required in JSON; the constructor sets empty lists so counts work on new objects.
        /// </summary>
        [JsonRequired]
        public List<Modify> ToModify { get; set; }
        [JsonRequired]
        public List<Delete> ToDelete { get; set; }
        [JsonRequired]
        public List<New> ToNew { get; set; }
        

        #region Items by group constr
        /// <summary>
        /// Checked means ItemStatus is Accepted, so this counts accepted items.
        /// </summary>
        public int CheckedIssoCount
        {
            get { return this.ToNew.Count(i => i.Checked) + this.ToDelete.Count(i => i.Checked) + this.ToModify.Count(i => i.Checked); }
        }

        public int TotalIssoCount
        {
            get { return this.ToNew.Count + this.ToDelete.Count + this.ToModify.Count; }
        }

        /// <summary>
        /// Distinct removes repeats, so new items still at CIsso -1 contribute a single -1.
        /// </summary>
        public override int[] TotalIssoList
        {
            get
            {
                List<int> al = new List<int>();
                al.AddRange(this.ToNew.ConvertAll<int>(i => i.CIsso));
                al.AddRange(this.ToDelete.ConvertAll<int>(i => i.CIsso));
                al.AddRange(this.ToModify.Select(i => i.CIsso));
                return al.Distinct().ToArray();
            }
        }

        /// <summary>
        /// Each CGrConstr read goes through dbCache for the item's type.
        /// </summary>
        public List<New> ToNewByGroup(int[] cGrConstr)
        {
            return new List<New>(ToNew.Where(item => cGrConstr.Contains(item.CGrConstr)));
        }

        public List<New> ToNewByGroup(int cGrConstr)
        {
            return ToNewByGroup(new int[] { cGrConstr });
        }
        #endregion

        #region CopyInDb

        public bool HasCopyInDb { get { return this.CopyInDbCount > 0; } }
        public int CopyInDbCount {
            get
            {
                // Counts new items with at least one neighbour, only for a pure New request. For
                // example, three items where one has two matches gives 1.
                return this.ROperation == Operation.New ? this.ToNew.Sum(i => i.CopyInDatabase.Length == 0 ? 0 : 1) : 0;
            }
        }
        #endregion

        /// <summary>
        /// None when items sit in more than one list or in none; otherwise the kind of the single
        /// non-empty list. For example, one modify and one delete give cnt 2, which exceeds each
        /// list's count, so the result is None.
        /// </summary>
        public override Operation ROperation
        {
            get
            {
                var cnt = this.ToModify.Count + this.ToNew.Count + this.ToDelete.Count;
                if (((this.ToModify.Count == 0) || (cnt > this.ToModify.Count)) &&
                        ((this.ToNew.Count == 0) || (cnt > this.ToNew.Count)) &&
                        ((this.ToDelete.Count == 0) || (cnt > this.ToDelete.Count)))
                    return Operation.None;
                return this.ToModify.Count > 0 ? Operation.Modify : (this.ToDelete.Count > 0 ? Operation.Delete : (this.ToNew.Count > 0 ? Operation.New : Operation.None));
            }
        }

        public string OpList
        {
            get
            {
                // Names each non-empty list. Once executed, shows accepted/total when they differ,
                // for example "удаление (2/3)"; while InProgress or Rejected it shows the total
                // only.
                var ol = String.Join(", ", (new string[] { this.ToModify.Count > 0 ? "изменение" : null, this.ToDelete.Count > 0 ? "удаление" : null, this.ToNew.Count > 0 ? "создание" : null }).ToList().Where(i => i != null).ToArray());
                ol = String.Format("{0} ({1})", ol, (this.RequestStatus == Status.InProgress || this.RequestStatus == Status.Rejected ? this.TotalIssoCount.ToString() : (this.TotalIssoCount != this.CheckedIssoCount ? String.Format("{0}/{1}", this.CheckedIssoCount, this.TotalIssoCount) : this.TotalIssoCount.ToString())));
                return ol;
            }
        }

        /// <summary>
        /// Starts with DatabaseId 10, empty lists and InProgress status.
        /// </summary>
        public ais7IssoModifyRequest()
        {
            DatabaseId = 10;
            ToModify = new List<Modify>();
            ToDelete = new List<Delete>();
            ToNew = new List<New>();
            this.RequestStatus = Status.InProgress;
        }

        #region Получение сносок на изменения для инвентурных данных

        /// <summary>
        /// Only checked items contribute, new ones first, then deletes, then modifies. Statements
        /// are joined with spaces, since each already ends with ';'.
        /// </summary>
        public string IChangesSql
        {
            get
            {
                List<string> lst = new List<string>();
                lst.AddRange(ToNew.Where(i => i.Checked).ToList().ConvertAll<string>(i => i.ChangesSql(this)));
                lst.AddRange(ToDelete.Where(i => i.Checked).ToList().ConvertAll<string>(i => i.ChangesSql(this)));
                lst.AddRange(ToModify.Where(i => i.Checked).ToList().ConvertAll<string>(i => i.ChangesSql(this)));
                return String.Join(" ", lst);
            }
        }
        #endregion

        #region MAIL -> Создание информации о заявке

        /// <summary>
        /// When the request is partial, adds the rejected-items tables, then the responsible user
        /// and a closing paragraph.
        /// </summary>
        public override string MailBodyOnExec(string userName)
        {
            string ret = base.MailBodyOnExec(userName);
            if (!Fully)
                ret += "<br>Отклонено выполнение следующих операций:<br>" + RejectedInfo;
            ret += "</p><p>Ответственный за принятое решение: " + userName + ".</p>";
            return ret;
        }

        /// <summary>
        /// The greeting uses Person, and the header and rejected tables follow the same Fully rule
        /// as MailBodyOnExec. The text adds a paragraph about the attached archive of created
        /// structures.
        /// </summary>
        public string MailBodyOnExecWithFile(string userName)
        {
            string ret = String.Format("<p>Уважаемый(ая) {3}.</p><p>Настоящим уведомляем что Ваша заявка №{0} от {1} {2} выполнена{4}.<br>"
                + "Изменения в сведениях вашей системы будут отражены в течении 24-х часов.",
                this.Id, this.DatePost.ToShortDateString(), this.DatePost.ToShortTimeString(), Person, (Fully ? "" : " частично"));

            if (!Fully)
                ret += "<br>Отклонено выполнение следующих операций:<br>" + RejectedInfo;
            
            ret += "</p><p>Сооружения, созданные в рамках заявки, вложены в настоящее письмо в виде заархивированного файла, который необходимо импортировать в вашу систему с использованием стандартного механизма \"Импорта/экспорта сведений\". Дополнительная информация о процедуре импорта сведений доступна в инструкции администратора системы.<p>";

            ret += "</p><p>Ответственный за принятое решение: " + userName + ".</p>";
            return ret;
        }

        /// <summary>
        /// One table per non-empty list, in the order modify, delete, create. Each row runs its own
        /// database lookups.
        /// </summary>
        public override string ExInfo
        {
            get
            {
                List<string> ret = new List<string>();
                if (ToModify.Count > 0)
                {
                    ret.Add(string.Format("Сооружения на изменения типов (всего {0} шт):", ToModify.Count));
                    ret.Add("<table border=0 cellspacing=0 cellpadding=0>");
                    ret.Add(Modify.HtmlHeader);
                    foreach (Modify i in ToModify)
                        ret.Add(i.HtmlRow);
                    ret.Add("</table>");
                }

                if (ToDelete.Count > 0)
                {
                    ret.Add(string.Format("Сооружения на удаление (всего {0} шт):", ToDelete.Count));
                    ret.Add("<table border=0 cellspacing=0 cellpadding=0>");
                    ret.Add(Delete.HtmlHeader);
                    foreach (Delete i in ToDelete)
                        ret.Add(i.HtmlRow);
                    ret.Add("</table>");
                }

                if (ToNew.Count > 0)
                {
                    ret.Add(string.Format("Сооружения на создание (всего {0} шт):", ToNew.Count));
                    ret.Add("<table border=0 cellspacing=0 cellpadding=0>");
                    ret.Add(New.HtmlHeader);
                    foreach (New i in ToNew)
                        ret.Add(i.HtmlRow);
                    ret.Add("</table>");
                }

                return string.Join("", ret.ToArray());
            }
        }

        /// <summary>
        /// Lists only Rejected items, grouped by list, and gives an empty string when none were
        /// rejected.
        /// </summary>
        public string RejectedInfo
        {
            get
            {
                string ret = "";
                if (ToModify.Count(ii => ii.ItemStatus == ais7Request.Status.Rejected) > 0)
                    ret += "Из перечня на изменение типов:" + "<table border=0 cellspacing=0 cellpadding=0>"
                        + Modify.HtmlHeader
                        + string.Join("",
                            ToModify.Where(ii => ii.ItemStatus == ais7Request.Status.Rejected).ToList().ConvertAll<string>(ii => ii.HtmlRow).ToArray()
                            )
                        + "</table>";
                if (ToDelete.Count(ii => ii.ItemStatus == ais7Request.Status.Rejected) > 0)
                    ret += "Из перечня на удаление:" + "<table border=0 cellspacing=0 cellpadding=0>"
                        + Delete.HtmlHeader
                        + string.Join("",
                            ToDelete.Where(ii => ii.ItemStatus == ais7Request.Status.Rejected).ToList().ConvertAll<string>(ii => ii.HtmlRow).ToArray()
                            )
                        + "</table>";
                if (ToNew.Count(ii => ii.ItemStatus == ais7Request.Status.Rejected) > 0)
                    ret += "Из перечня на создание:" + "<table border=0 cellspacing=0 cellpadding=0>"
                        + New.HtmlHeader
                        + string.Join("",
                            ToNew.Where(ii => ii.ItemStatus == ais7Request.Status.Rejected).ToList().ConvertAll<string>(ii => ii.HtmlRow).ToArray()
                            )
                        + "</table>";
                return ret;
            }
        }
        #endregion
        #region Sql для выполнения заявки
        /// <summary>
        /// Accepted modify items come before delete items, with Item1 and Item2 joined separately
        /// for the two dialects. A trailing ';' is added only when any statement exists, so nothing
        /// accepted gives two empty strings. Sql is read twice per item, which repeats the group
        /// queries for Modify items.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public Tuple<string, string> SqlToModifyDelete
        {
            get
            {
                List<Tuple<string, string>> al = new List<Tuple<string, string>>();
                foreach (Modify modify in ToModify)
                    if (modify.Sql != null && modify.ItemStatus == Status.Accepted)
                        al.Add(modify.Sql);
                foreach (Delete delete in ToDelete)
                    if (delete.Sql != null && delete.ItemStatus == Status.Accepted)
                        al.Add(delete.Sql);
                Tuple<string, string> ret = new Tuple<string, string>(
                    String.Join(";" + Environment.NewLine, al.ConvertAll<string>(item => item.Item1).ToArray()) + (al.Count > 0 ? ";" : ""),
                    String.Join(";" + Environment.NewLine, al.ConvertAll<string>(item => item.Item2).ToArray()) + (al.Count > 0 ? ";" : ""));
                return ret;
            }
        }

        /// <summary>
        /// Runs the ±100 metre neighbour query once per new item against this request's DatabaseId.
        /// </summary>
        public void UpdateHasCopy()
        {
            IaisDatabase dbObject = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            foreach (New newItem in ToNew)
                newItem.updateHasCopyInDatabase(dbObject, this.DatabaseId);
        }
        #endregion
        #endregion

        /// <summary>
        /// The request id alone identifies it in text.
        /// </summary>
        public override string ToString()
        {
            return this.Id.ToString();
        }
    }
}
