/*
 * Shared data types for portal integration: the user-source enum, the user record with its
 * placeholder and expiry state, and two WCF service contracts. Records cross the wire as data
 * contracts, so only DataMember properties travel. Desktop, Name and FromAbdmPortal are therefore
 * rebuilt or defaulted on the receiving side. IaisPortalIntegration is implemented both by the
 * server module, which hosts it, and by the client module, which proxies it.
 */
using System.Collections.Generic;
using System.Net.Security;
using System.Runtime.Serialization;
using System.ServiceModel;
using AisModuleCore;
using Ais7Utils;
using AisSysUtils;
using System;
using System.ComponentModel;

namespace Ais7PortalIntegration
{
    public enum UserSource
    {
        /// <summary>
        /// Пользователи портала АИС ИССО
        /// </summary>
        [Description("Пользователи портала АИС ИССО")]
        AisIsso = 0,
        /// <summary>
        /// Пользователи портала АБДМ
        /// </summary>
        [Description("Пользователи портала АБДМ")]
        ABDM = 1,
        /// <summary>
        /// Пользователи мобильного приложения АИС ИССО-SX
        /// </summary>
        [Description("Пользователи мобильного приложения АИС ИССО-SX")]
        AisIssoSx = 2,
        /// <summary>
        /// Auth, All, Portal and Job below share value 100 with None, so at run time they cannot be
        /// told apart from it. AisUsers has the same value as AisIsso.
        /// </summary>
        None = 100,
        AisUsers = AisIsso,
        Auth = None,
        All = None,
        Portal = None,
        Job = None
    }

    [DataContract]
    public class ais7PortalUserInfo
    {
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public Guid GuidId { get; set; }

        [DataMember]
        public UserSource Source { get; set; }

        /// <summary>
        /// Пользователь доступен для входа в систему
        /// </summary>
        public bool Desktop { get { return Source == UserSource.AisIsso || Source == UserSource.ABDM; } }

        /// <summary>
        /// Set only by the constructor, which sets it to false, and by GetNullRecord, which sets it
        /// to true.
        /// </summary>
        [DataMember]
        public bool NullRecord { get; private set; }

        [DataMember]
        public string Login { get; set; }

        [DataMember]
        public string FName { get; set; }

        [DataMember]
        public string LName { get; set; }

        [DataMember]
        public string MName { get; set; }

        public string Name {
            get {
                // With LName "A", FName "B" and MName "C" the result is "A B C". With a null MName
                // it is "A B", with no trailing space.
                return string.Format("{0} {1}{2}", LName, FName, MName != null ? " " + MName : "");
            }
        }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public int IssoOtcStep { get; set; }

        [DataMember]
        public string LinkedIssoList_R { get; set; }

        [DataMember]
        public int Kor { get; set; }

        /// <summary>
        /// Пользователь создан из записи на портале (без обработки)
        /// </summary>
        public bool FromAbdmPortal { get; set; } = false;

        public ais7PortalUserInfo()
        {
            NullRecord = false;
        }

        /// <summary>
        /// Placeholder records show DefName instead of an empty name.
        /// </summary>
        public override string ToString()
        {
            return NullRecord ? DefName : Name;
        }

        /// <summary>
        /// Takes the GetReferenceTableValue(string, int, int) method from the external-data module,
        /// or from the login-form module when the first is absent. It calls that method with
        /// "S_SORG", Kor and 2 and appends the result in parentheses. With neither module nor
        /// method available, the result is just Name.
        /// </summary>
        public string FullName()
        {
            var module = aisAppCoordinator.Instance.GetModule(aisModuleEnum.aisExtDataService);
            if (module == null)
                module = aisAppCoordinator.Instance.GetModule(aisModuleEnum.aisLoginForm);
            var m = module != null ? module.GetType().GetMethod("GetReferenceTableValue", new Type[] { typeof(string), typeof(int), typeof(int) }) : null;
            string depName = null;
            if (m != null)
                depName = m.Invoke(module, new object[] { "S_SORG", Kor, 2 }).ToString();
            return depName != null ? string.Format("{0} ({1})", Name, depName) : Name;
        }

        /// <summary>
        /// For example, id 7 from AisIsso and id 7 from ABDM are not equal. GUID placeholders carry
        /// UserId -1, so they match only by GuidId.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ais7PortalUserInfo &&
                (UserId != -1 && UserId == (obj as ais7PortalUserInfo).UserId && Source == (obj as ais7PortalUserInfo).Source ||
                GuidId != Guid.Empty && GuidId == (obj as ais7PortalUserInfo).GuidId);
        }

        /// <summary>
        /// Set here only by GetNullRecord. Other records keep the default value.
        /// </summary>
        [DataMember]
        public DateTime LastQuery { get; private set; }
        /// <summary>
        /// True only for placeholders. A placeholder made 11 minutes ago gives true, one made 5
        /// minutes ago gives false, and a real record never does.
        /// </summary>
        public bool NeedRequest { get { return NullRecord && DateTime.Now - LastQuery > TimeSpan.FromMinutes(10); } }

        public static string DefName { get { return "[не определен]"; } }

        public static ais7PortalUserInfo GetNullRecord(int id)
        {
            return new ais7PortalUserInfo() {
                UserId = id,
                NullRecord = true,
                LastQuery = DateTime.Now
            };
        }

        /// <summary>
        /// UserId -1 keeps this placeholder from matching by id in Equals.
        /// </summary>
        public static ais7PortalUserInfo GetNullRecord(Guid id)
        {
            return new ais7PortalUserInfo() {
                UserId = -1,
                GuidId = id,
                NullRecord = true,
                LastQuery = DateTime.Now
            };
        }
    }

    [ServiceContract(ProtectionLevel = ProtectionLevel.None)]
    internal interface Iais7PortalIntegration
    {
        [OperationContract()]
        void Authorize(int UserId, string UserPass);

        [OperationContract()]
        void AuthorizeByName(string UserName, string UserPass);

        [OperationContract()]
        IEnumerable<ais7ListItem> PortalUsers(long keyId);

        [OperationContract()]
        ais7PortalUserInfo PortalUserInfo(int id);
    }

    /// <summary>
    /// The default source None makes the server search both desktop sources.
    /// </summary>
    [ServiceContract(ProtectionLevel = ProtectionLevel.None)]
    public interface IaisPortalIntegration
    {
        [OperationContract()]
        bool Authorize(int UserId, string UserPass);

        [OperationContract()]
        IEnumerable<ais7PortalUserInfo> PortalUsers(long keyId);

        [OperationContract()]
        ais7PortalUserInfo PortalUserInfo(int id, UserSource source = UserSource.None);

        [OperationContract()]
        ais7PortalUserInfo PortalUserInfoByGuid(Guid id);
    }
}
