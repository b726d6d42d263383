/*
 * Base class for requests sent from a database. It carries the applicant, the status, the target
 * database, the key id and an attached document. Requests are serialized in two ways: data
 * contract members for contract serialization, and ToStream/FromStream for XML. The XML form
 * leaves out the XmlIgnore members, and FromStream restores Id and dates from its arguments.
 * DatabaseName, UserName, PersonPhone and PersonEmail query modules through aisAppCoordinator on
 * every read. Save returns -1 here; the export request overrides it to write to the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using Ais7PortalIntegration;
using AisDatabaseCore;
using AisModuleCore;
using AisSysUtils;

namespace Ais7IssoManagement.Requests
{
    [KnownType(typeof(ais7ExportStatus))]
    [KnownType(typeof(Status))]
    [DataContract]
    public abstract class ais7Request
    {
        #region Properties
        /// <summary>
        /// в каком справочнике находится запрос
        /// </summary>
        public virtual string SourceTable { get { return "Requests"; } }

        /// <summary>
        /// уникальный номер запроса
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int DatabaseId { get; set; }

        /// <summary>
        /// Looks up the name in the SYS_DATABASE reference table by DatabaseId on each read, so it
        /// needs the database module to be registered.
        /// </summary>
        public string DatabaseName
        {
            get
            {
                return aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("SYS_DATABASE", DatabaseId);
            }
        }
        [XmlIgnore]
        [DataMember]
        /// <summary>
        /// Дата обработки заявки (изменения статуса)
        /// </summary>
        public DateTime DateAccepted { get; set; }
        [XmlIgnore]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        /// <summary>
        /// Дата отправки заявки
        /// </summary>
        public DateTime DatePost { get; set; }
        [XmlIgnore]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        /// <summary>
        /// Дата модификации ИСО
        /// </summary>
        public DateTime DateExec { get; set; }
        [XmlIgnore]
        [DataMember]
        /// <summary>
        /// id назначенного ответственным лица
        /// </summary>
        public int? AcceptedId { get; set; }

        [XmlIgnore]
        [DataMember]
        /// <summary>
        /// id назначенного ответственным лица
        /// </summary>
        public int? ExecutorId { get; set; }

        /// <summary>
        /// Состояние заявки - обработана
        /// </summary>
        public bool Executed
        {
            get
            {
                return RequestStatus == Status.Executed; 
            }
        }

        public enum Status
        {
            [Description("В работе")]
            InProgress = 0,
            [Description("Отклонена")]
            Rejected = 1,
            [Description("Принята")]
            Accepted = 2,
            [Description("Выполнена")]
            Executed = 3,
        }

        /// <summary>
        /// Состояние заявки в виде числа
        /// </summary>
        [DataMember]
        public Status RequestStatus { get; set; }

        /// <summary>
        /// Returns the Description text of the status. For example, Rejected gives "Отклонена".
        /// </summary>
        public virtual string RequestStatusAsStr { get => RequestStatus.GetEnumDescription(); }

        /// <summary>
        /// The base class returns null for every size; derived requests may supply an image link.
        /// </summary>
        public virtual string StatusImageHref(int size = 16) => null;

        public string RejectReason { get; set; }


        /// <summary>
        /// Empty in the base class; derived requests may override it.
        /// </summary>
        public virtual string ExInfo
        {
            get
            {
                return "";
            }
        }
        /// <summary>
        /// KEY_ID для данной базы данных
        /// </summary>
        [DataMember]
        public long KeyID { get; set; }

        /// <summary>
        /// Организация на которую отправляется заявка
        /// </summary>
        public int Org
        {
            get
            {
                // orgId starts at -1, so reading Org throws until a positive value has been set.
                if (orgId <= 0) 
                    throw new Exception("Идентификатор организации не определен!");
                return orgId; 
            }
            set
            {
                orgId = value;
            }
        }
        /// <summary>
        /// ФИО заявителя
        /// </summary>
        [DataMember]
        public string Person
        {
            get;
            set;
        }

        [DataMember]
        public int UserId
        {
            get;
            set;
        }

        [DataMember]
        public string AisissoUserId { get; set; }

        /// <summary>
        /// Имя заявителя из Портала
        /// </summary> 
        public string UserName
        {
            get
            {
                // Asks the portal module for the user with this UserId on every read. It returns
                // null when the module is not registered or gives no user.
                ais7PortalUserInfo user = (aisAppCoordinator.Instance.GetModule<IaisPortalIntegration>())?.PortalUserInfo(UserId);
                return user?.Name;
            }
        }

        [DataMember]
        public string UserPass { get; set; }

        public void SetUserPass(string pass)
        {
            // BitConverter renders the 16-byte MD5 digest as upper-case hex pairs joined by
            // hyphens, 47 characters in all.
            var hash = BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(pass)));
            // The hash is kept only for a portal user (UserId > 0); otherwise the plain password
            // is stored. A null pass throws in GetBytes in both cases.
            this.UserPass = (this.UserId > 0) ? hash : pass;
        }

        /// <summary>
        /// Телефон заявителя
        /// </summary>
        public string PersonPhone
        {
            get
            {
                ais7PortalUserInfo user = (aisAppCoordinator.Instance.GetModule<IaisPortalIntegration>())?.PortalUserInfo(UserId);
                return user?.Phone;
            }
        }

        /// <summary>
        /// Адрес эл.почты заявителя
        /// </summary>
        public string PersonEmail
        {
            get
            {

                ais7PortalUserInfo user = (aisAppCoordinator.Instance.GetModule<IaisPortalIntegration>())?.PortalUserInfo(UserId);
                return user?.Email;
            }
        }

        public virtual int[] TotalIssoList { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Fills Person from the local person config, KeyID from the admin module and DatabaseId
        /// from the coordinator.
        /// </summary>
        private void LoadConfig()
        {
            AisConfig.aisConfigPerson person = AisConfig.aisConfigPerson.LoadConfig();
            Person = person.PersonName;

            KeyID = aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.Iais7Admin>().GetKeyID();
            DatabaseId = aisAppCoordinator.Instance.DatabaseId;
        }

        /// <summary>
        /// Returns one message for each missing field, so an empty array means all three are
        /// present. Phone and email come from the portal lookup, so they are empty when no portal
        /// user matches UserId.
        /// </summary>
        public string[] VerifyPersonInfo()
        {
            List<string> result = new List<string>();

            if (string.IsNullOrEmpty(Person))
                result.Add("Не указан исполнитель");

            if (string.IsNullOrEmpty(PersonPhone))
                result.Add("Не указан контактный телефон исполнителя");

            if (string.IsNullOrEmpty(PersonEmail))
                result.Add("Не указан адрес электронной почты исполнителя");

            return result.ToArray();
        }

        public static string PersonPhoneMask
        {
            get
            {
                // Matches a phone written like "(123)-456-78-90".
                return @"\([0-9]{3}\)\-[0-9]{3}\-[0-9]{2}\-[0-9]{2}";
            }
        }

        public static string PersonEmailMask
        {
            get
            {
                return @"[a-zA-Z0-9\-\._]+@[a-zA-Z0-9\-]+(\.[a-zA-Z0-9\-]+){1,}";
            }
        }

        public static string PersonMask
        {
            get
            {
                // Matches three capitalised Cyrillic words separated by whitespace, as in a full
                // name.
                return @"[А-ЯЁ]{1}[а-яё]+\s[А-ЯЁ]{1}[а-яё]+\s[А-ЯЁ]{1}[а-яё]+";
            }
        }

        [DataMember]
        [XmlIgnore]
        public byte[] Document { get; set; }
        [DataMember]
        public string DocumentFileName { get; set; }
        
        /// <summary>
        /// True for any non-empty name; it does not check that the file exists.
        /// </summary>
        public bool DocumentFileValid { get { return DocumentFileName != null && DocumentFileName.Length > 0; } }

        /// <summary>
        /// 5 × 1024 × 1024 = 5,242,880 bytes. LoadDoc does not check this limit itself.
        /// </summary>
        public static int MaxDocSize { get { return (1024 * 1024) * 5; } }

        public void LoadDoc(string fileName)
        {
            // Reads the whole file into memory and leaves DocumentFileName unchanged.
            Document = System.IO.File.ReadAllBytes(fileName);
        }

        public MemoryStream ToStream()
        {
            // Serializes with the runtime type, so the XML holds the derived request's members.
            XmlSerializer s = new XmlSerializer(this.GetType());
            MemoryStream x = new MemoryStream();
            TextWriter w = new StreamWriter(x);
            s.Serialize(w, this);
            // The stream is rewound so the caller can read it at once. The caller owns the stream.
            x.Seek(0, SeekOrigin.Begin);
            return x;
        }

        /// <summary>
        /// T must derive from ais7Request; otherwise the "as" casts below give null and throw. Id,
        /// DatePost and DateExec are XmlIgnore, so they are set from the arguments.
        /// </summary>
        public static T FromStream<T>(int id, DateTime datePost, DateTime dateExec, MemoryStream source)
        {
            XmlSerializer s = new XmlSerializer(typeof(T));
            TextReader w = new StreamReader(source);
            T x = (T)s.Deserialize(w);
            (x as ais7Request).Id = id;
            (x as ais7Request).DatePost = datePost;
            (x as ais7Request).DateExec = dateExec;

            // A request that has an execution date but still says InProgress is shown as Executed.
            // A DateTime.MinValue date keeps its status.
            if ((x as ais7Request).DateExec != DateTime.MinValue && (x as ais7Request).RequestStatus == Status.InProgress)
                (x as ais7Request).RequestStatus = Status.Executed;

            return x;
        }

        /// <summary>
        /// сохранение заявки
        /// </summary>
        public virtual int Save(IaisDatabase dbObject)
        {
            return -1;
        }

        public string GetAdresses(IaisDatabase dbObject, int ModuleId)
        {
            // Collects the mail addresses of unlocked users in this database whose role has access
            // 7 to the given module, joined by commas. A user reached through several matching
            // roles appears once per role.
            return string.Join(",", dbObject.ExecSQLReader(
                    String.Format(@"select UserProfile.UserMail from UserProfile 
                                            left outer join OrgInfo on OrgInfo.Kor = UserProfile.UserOrg
                                            left outer join UserRole on UserRole.UserId = UserProfile.UserId

                                            left outer join ModulesRole on ModulesRole.RoleId = UserRole.RoleId

                                            left outer join Modules on Modules.Id = ModulesRole.ModuleId
                                            where ModulesRole.Access = 7 and UserProfile.Lock <> true and CDatabase = {0} and Id = {1}", DatabaseId, ModuleId)).
                                            Select().ToList().ConvertAll(t => t["UserMail"].ToString()));
        }

        public virtual string MailBodyOnReject(string userName, string reason)
        {
            // Builds an HTML body with the request number, the post date and time, the applicant,
            // the reason and the responsible user.
            var body = string.Format(@"<p>Уважаемый(ая) {3}.</p><p>Настоящим уведомляем что Ваша заявка №{0} от {1} {2} отклонена.<p>Причина отклонения: {4}</p>", Id,
                DatePost.ToShortDateString(), DatePost.ToShortTimeString(), Person, reason);
            body += @"</p><p>Ответственный за принятое решение: " + userName + @".</p>";

            return body;
        }

        public virtual string MailBodyOnExec(string userName)
        {
            // Same greeting and number as the reject mail, and states that the changes will appear
            // within 24 hours.
            var body = string.Format(@"<p>Уважаемый(ая) {3}.</p><p>Настоящим уведомляем что Ваша заявка №{0} от {1} {2} выполнена." +
                @"<br>Изменения в сведениях вашей системы будут отражены в течении 24-х часов.",
                Id, DatePost.ToShortDateString(), DatePost.ToShortTimeString(), Person);

            return body;
        }

        #endregion

        /// <summary>
        /// Backing value of Org; the initial -1 marks it as unset.
        /// </summary>
        public int orgId = -1;
    }
}
