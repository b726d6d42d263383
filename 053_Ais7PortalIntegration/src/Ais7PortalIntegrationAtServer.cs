/*
 * Hosts the portal-integration WCF service on the server side and answers its calls by sending a
 * userRequest through the inherited Post to the "PortalIntegration" controller. Returned user
 * records go into a static list that every instance shares, and all reads and writes of it lock
 * the list itself. Lookups check the cache first. A placeholder (null-record) entry older than ten
 * minutes is dropped so the remote side is asked again. When the remote side returns nothing, a
 * placeholder is cached so that repeated misses are answered locally. Start creates the host that
 * Terminate later stops.
 */
using AisModuleCore;
using AisSysUtils;
using Ais7Utils;
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Collections.Generic;
using System.Reflection;

namespace Ais7PortalIntegration
{
    /// <summary>
    /// Request body for Post. PortalUsers sets keyId with id -1, PortalUserInfo sets only id, and
    /// PortalUserInfoByGuid sets only guidId.
    /// </summary>
    public class userRequest
    {
        public long keyId { get; set; }

        public int id { get; set; }

        public Guid guidId { get; set; }

        /// <summary>
        /// True only for the shape PortalUsers builds. For example, keyId 5 with id -1 gives true,
        /// while keyId 0 with id -1 gives false.
        /// </summary>
        public bool allUsers { get { return keyId != 0 && id == -1; } }

        /// <summary>
        /// True when a GUID is given or the id is negative. For example, id -1 with an empty GUID
        /// gives true.
        /// </summary>
        public bool isAisIsso { get { return guidId != Guid.Empty || id < 0; } }

        public string username { get; set; }

        public string password { get; set; }
    }

    public class aisPortalIntegrationAtServer : aisBaseApiClient, IaisServerModule, IaisModule, IaisPortalIntegration
    {
        /// <summary>
        /// Static, so all instances share one cache. The list also serves as the lock object, and
        /// duplicates are kept out through ais7PortalUserInfo.Equals.
        /// </summary>
        protected static List<ais7PortalUserInfo> usersCache = new List<ais7PortalUserInfo>();

        IAis7Connect.aisServiceHosting<aisPortalIntegrationAtServer, IaisPortalIntegration> host;

        protected override string controllerName { get { return "PortalIntegration"; } }

        protected string AbdmHost => "abdm.portal.example";

        protected int AbdmPort => 9992;

        Type IaisServerModule.getWCFInterface()
        {
            return null;
        }

        aisModuleInitResult IaisModule.Init()
        {
            return aisAppCoordinator.Instance.IsServer ? aisModuleInitResult.Success : aisModuleInitResult.Impossible;
        }

        void IaisModule.UpdateParams(aisModuleParams mParams)
        {
        }

        bool IaisModule.Start(aisModuleParams mParams)
        {
            // Client applications refuse to start, so the service is hosted only outside client
            // apps.
            if (aisAppCoordinator.Instance.AppType == aisApplicationType.Client)
                return false;
            // запустить WCFService
            host = new IAis7Connect.aisServiceHosting<aisPortalIntegrationAtServer, IaisPortalIntegration>(false);
            return host.StartService(aisAppCoordinator.Instance.Port, IAis7Connect.aisBinding.GetBinding(true));
        }

        void IaisModule.Terminate()
        {
            // Relies on Start having created host.
            host.StopService();
        }

        void IaisModule.SendMessage(int MessageId, object MessageData)
        {
        }

        bool IaisModule.Equals(object obj)
        {
            return true;
        }

        bool IaisModule.Equals(aisModuleParams mParams)
        {
            return true;
        }

        bool IaisModule.StoreItInCollection()
        {
            return true;
        }

        aisStartOrder IaisModule.StartOrder()
        {
            return aisStartOrder.SecondPlan;
        }

        /// <summary>
        /// Uses the cached record's Email as the login. If the id is not cached, the login sent is
        /// null. Any reply other than 1 raises FaultException, so the method never returns false.
        /// </summary>
        public bool Authorize(int UserId, string UserPass)
        {
            string login;
            lock (usersCache)
                login = usersCache.FirstOrDefault(i => i.UserId == UserId)?.Email;
            short ret = Post<userRequest, short>("Authorize", new userRequest() {
                username = login,
                password = UserPass,
                id = UserId
            });
            if (ret != (short)1)
                throw new FaultException();
            return true;
        }

        protected void addToCache(IEnumerable<ais7PortalUserInfo> source)
        {
            if (source != null)
                foreach (var i in source)
                    addToCache(i);
        }

        /// <summary>
        /// Adds the user only if no cached entry is Equal to it, which means the same non -1 UserId
        /// plus Source, or the same non-empty GuidId.
        /// </summary>
        protected void addToCache(ais7PortalUserInfo user)
        {
            if (user != null)
            {
                lock (usersCache)
                {
                    if (usersCache.All(i => !i.Equals(user)))
                        usersCache.Add(user);
                }
            }
        }

        /// <summary>
        /// Caches every user the remote side returns for the key. It then resolves the organisation
        /// through the key-server module's GetOrgByKeyID by reflection and returns a snapshot of
        /// all cached users with that Kor, which can include entries cached by earlier calls.
        /// </summary>
        public IEnumerable<ais7PortalUserInfo> PortalUsers(long keyId)
        {
            var request = new userRequest()
            {
                keyId = keyId,
                id = -1
            };
            var ret = Post<userRequest, IEnumerable<ais7PortalUserInfo>>("PortalUsers", request);
            addToCache(ret);
            var module = aisAppCoordinator.Instance.GetModule(aisModuleEnum.aisKeyServer);
            var mi = module.GetType().GetMethod("GetOrgByKeyID");
            int org = (int)mi.Invoke(module, new object[] { keyId });
            lock (usersCache)
            {
                return usersCache.Where(i => i.Kor == org).ToList();
            }
        }

        public ais7PortalUserInfo PortalUserInfo(int id, UserSource source)
        {
            // None, AisIsso and ABDM all widen the search to both desktop sources. For example,
            // asking for ABDM also accepts an AisIsso record. AisIssoSx searches only itself.
            // Auth, All, Portal and Job equal None, so they widen too.
            var srcs = new UserSource[] { UserSource.AisIsso, UserSource.ABDM, UserSource.None }.Contains(source) ? new UserSource[] { UserSource.AisIsso, UserSource.ABDM } : new UserSource[] { source };
            ais7PortalUserInfo ret;
            lock (usersCache)
                ret = usersCache.FirstOrDefault(i => i.UserId == id && srcs.Contains(i.Source));
            // A stale placeholder is removed so that the request below runs again.
            if (ret != null && ret.NeedRequest)
            {
                lock (usersCache)
                {
                    usersCache.Remove(ret);
                    ret = null;
                }
            }
            
            if (ret == null)
            {
                var request = new userRequest()
                {
                    keyId = 0,
                    id = id
                };
                var users = Post<userRequest, IEnumerable<ais7PortalUserInfo>>("PortalUsers", request);
                if (users != null && users.Count() > 0)
                {
                    addToCache(users);
                    // If users arrive but none has a matching source, the result is null and no
                    // placeholder is stored.
                    ret = users.FirstOrDefault(i => srcs.Contains(i.Source));
                }
                else
                    addToCache(ret = ais7PortalUserInfo.GetNullRecord(id));
            }
            return ret;
        }

        public ais7PortalUserInfo PortalUserInfoByGuid(Guid id)
        {
            ais7PortalUserInfo ret;
            lock (usersCache)
                ret = usersCache.FirstOrDefault(i => i.GuidId == id);
            if (ret != null && ret.NeedRequest)
            {
                lock (usersCache)
                {
                    usersCache.Remove(ret);
                    ret = null;
                }
            }

            if (ret == null)
            {
                var request = new userRequest()
                {
                    keyId = 0,
                    guidId = id
                };
                var users = Post<userRequest, IEnumerable<ais7PortalUserInfo>>("PortalUsers", request);
                if (users != null && users.Count() > 0)
                {
                    addToCache(users);
                    // Uses the first record the remote side returned.
                    ret = users.First();
                }
            }
            // Reached when the cache had no entry and the reply was empty.
            if (ret == null)
            {
                ret = ais7PortalUserInfo.GetNullRecord(id);
                addToCache(ret);
            }
            return ret;
        }
    }
}
