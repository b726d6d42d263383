/*
 * Looks up and authorizes portal users, split by the sign of the user id. Positive ids go through
 * a remote Iais7PortalIntegration connection to the Host and Port that subclasses supply, and
 * negative ids go as JSON POSTs over a shared HttpClient to a second portal service. The user list
 * merges both sources and negates the HTTP ids, so a later lookup or login can be routed back by
 * sign. Single-user lookups are cached in a static dictionary shared by all instances and guarded
 * by one lock. JSONSerializer does the UTF-8 JSON conversion for the HTTP calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using Ais7Utils;
using IAisConnect;

namespace Ais7PortalIntegration
{
    public abstract class ais7PortalIntegrationProxy : AisModuleCore.aisClientModule, Iais7PortalIntegration
    {
        protected abstract string Host { get; }
        protected abstract int Port { get; }

        /// <summary>
        /// Base address of the HTTP portal service; each call appends an endpoint path such as
        /// /users/GetPortalUsers.
        /// </summary>
        private static string aisissoAddr = "https://portal.example";

        /// <summary>
        /// One static client is reused by every HTTP call, and each call blocks on .Result for its
        /// response.
        /// </summary>
        private static readonly HttpClient portalHttpClient = new HttpClient();

        /// <summary>
        /// Shape of one entry in the JSON list that GetPortalUsers returns.
        /// </summary>
        [DataContract]
        internal class response1
        {
            [DataMember]
            public int id { get; set; }
            [DataMember]
            public string name { get; set; }
        }              

        /// <summary>
        /// Request body for all three HTTP endpoints; id is always sent as a positive number, and
        /// pass matters only for the password check.
        /// </summary>
        [DataContract]
        public class request
        {
            [DataMember]
            public long id { get; set; }
            [DataMember]
            public string pass { get; set; }
        }

        /// <summary>
        /// Reply of CheckUserPassword; when result is false, error becomes the message of the
        /// thrown exception.
        /// </summary>
        [DataContract]
        internal class response2
        {
            [DataMember]
            public bool result { get; set; }
            [DataMember]
            public string error { get; set; }
        }

        internal class response3
        {
        }

        /// <summary>
        /// Cache keyed by remote method name, each list holding at most one entry per user id or
        /// login because old entries are removed before a new one is added; read and written only
        /// inside pUsersLock.
        /// </summary>
        static Dictionary<string, List<ais7PortalUserInfo>> pUsers = new Dictionary<string, List<ais7PortalUserInfo>>();
        static object pUsersLock = new object();

        /// <summary>
        /// Builds a fresh binding and calls Connect every time it is read, so each use within a
        /// method works on its own connection object; on a server, the send and receive timeouts
        /// are cut to 8 seconds.
        /// </summary>
        private Iais7PortalIntegration proxy
        {
            get
            {
                var binding = IAis7Connect.aisBinding.GetBinding(!AisModuleCore.aisAppCoordinator.Instance.IsServer);
                if (AisModuleCore.aisAppCoordinator.Instance.IsServer)
                {
                    binding.ReceiveTimeout = TimeSpan.FromSeconds(8);
                    binding.SendTimeout = TimeSpan.FromSeconds(8);
                }
                var connection = IAis7Connect.aisBinding.Connect<Iais7PortalIntegration>(binding, Host, Port, true);
                return connection;
            }
        }

        public string IssoUserInfoByGuid(Guid id)
        {
            return proxy.IssoUserInfoByGuid(id);
        }

        public string IssoUserInfo(int id)
        {
            return proxy.IssoUserInfo(id);
        }

        /// <summary>
        /// Remote users come first, and an exception from that call propagates; any failure in the
        /// HTTP part is swallowed, leaving just the remote items. Example: the remote side returns
        /// 2 items and HTTP returns {id 5, name "X"}, so the result holds 3 items, the last with Id
        /// -5 and the prefixed name "X".
        /// </summary>
        public IEnumerable<ais7ListItem> PortalUsers(long keyId)
        {
            var ret = new List<ais7ListItem>();
            ret.AddRange(proxy.PortalUsers(keyId));
            try
            {
                // соединение с AIS ISSO
                var message = JSONSerializer<request>.Serialize(new request() { id = keyId });
                var client = portalHttpClient;
                var content = new StringContent(message, System.Text.Encoding.UTF8, "application/json");
                var response = client.PostAsync(aisissoAddr +"/users/GetPortalUsers", content).Result;
                if (response.IsSuccessStatusCode)
                {
                    // The prefix marks HTTP users only when the list also has remote users; with
                    // an empty remote list, names stay unchanged.
                    string namePrefix = ret.Count() > 0 ? "АИС ИССО: " : "";
                    string resp = response.Content.ReadAsStringAsync().Result;
                    var ret2 = JSONSerializer<List<response1>>.DeSerialize(resp);
                    var ret3 = ret2.Select(i => new ais7ListItem { Id = -i.id, Name = namePrefix + i.name });
                    ret.AddRange(ret3);
                }
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Serves from the cache unless the entry is missing or flagged NeedRequest, and otherwise
        /// calls the remote method named mName by reflection. The lock is held during the remote
        /// call, so concurrent lookups wait for each other. A failed call logs the error and caches
        /// GetNullRecord(id) in place of the user.
        /// </summary>
        private ais7PortalUserInfo invokeGetUser(string mName, int id)
        {
            ais7PortalUserInfo ret = null;
            lock (pUsersLock)
            {
                if (!pUsers.ContainsKey(mName)) pUsers.Add(mName, new List<ais7PortalUserInfo>());

                ret = pUsers[mName].FirstOrDefault(i => i.UserId == id);
                if (ret == null || ret.NeedRequest)
                {
                    try
                    {
                        object[] Params = new object[] { id };
                        // Looked up on the runtime type of the connection object, so mName must
                        // match a public method there that takes a single int.
                        var method = proxy.GetType().GetMethod(mName);
                        ret = (ais7PortalUserInfo)method.Invoke(proxy, Params);
                    }
                    catch (TargetInvocationException tie) when (tie.InnerException is System.TimeoutException)
                    {
                        // Reflection wraps the remote exception in TargetInvocationException, so a
                        // timeout is recognised through InnerException.
                        AisLog.aisLogger.Write($"Не получена информация о пользователе портала id={id}. Операция прервана по timeout");
                        ret = ais7PortalUserInfo.GetNullRecord(id);
                    }
                    catch (Exception ex)
                    {
                        AisLog.aisLogger.Write($"Не получена информация о пользователе портала id={id}: {ex.ToString()}");
                        ret = ais7PortalUserInfo.GetNullRecord(id);
                    }

                    // A null result is not cached, so the next lookup for this id asks the remote
                    // side again.
                    if (ret != null)
                    {
                        pUsers[mName].RemoveAll(i => i.UserId == id);
                        pUsers[mName].Add(ret);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Checks the PortalUserInfo cache through invokeGetUser first, and reaches the HTTP
        /// service only when that returns null.
        /// </summary>
        private ais7PortalUserInfo invokeGetAisIssoUser(int id)
        {
            ais7PortalUserInfo ret = null;

            // сперва пробуем получить из кеша
            ret = invokeGetUser("PortalUserInfo", id);
            if (ret != null) return ret;

            try
            {
                // соединение с AIS ISSO
                var message = JSONSerializer<request>.Serialize(new request() { id=Math.Abs(id), pass="" });
                var client = portalHttpClient;
                var content = new StringContent(message, System.Text.Encoding.UTF8, "application/json");
                // The body carries Math.Abs(id): a cached id of -5 is requested from the service
                // as 5.
                var response = client.PostAsync(aisissoAddr+"/users/GetPortalUserInfo", content).Result;
                if (response.IsSuccessStatusCode)
                {
                    string resp = response.Content.ReadAsStringAsync().Result;
                    ret = JSONSerializer<ais7PortalUserInfo>.DeSerialize(resp);

                    if (ret != null) lock (pUsersLock)
                    {
                        // The key exists here because the invokeGetUser call above adds it when it
                        // is missing.
                        pUsers["PortalUserInfo"].RemoveAll(i => i.UserId == id);
                        pUsers["PortalUserInfo"].Add(ret);
                    }
                }
            }
            catch { }
            // Null when the HTTP call fails, returns a non-success status or cannot be parsed.
            return ret;
        }

        /// <summary>
        /// Same cache and error handling as invokeGetUser, keyed by login instead of id, using the
        /// string overload of GetNullRecord.
        /// </summary>
        private ais7PortalUserInfo invokeGetUserByName(string mName, string login)
        {
            ais7PortalUserInfo ret = null;
            lock (pUsersLock)
            {
                if (!pUsers.ContainsKey(mName)) pUsers.Add(mName, new List<ais7PortalUserInfo>());

                ret = pUsers[mName].FirstOrDefault(i => i.Login == login);
                if (ret == null || ret.NeedRequest)
                {
                    try
                    {
                        object[] Params = new object[] { login };
                        var method = proxy.GetType().GetMethod(mName);
                        ret = (ais7PortalUserInfo)method.Invoke(proxy, Params);
                    }
                    catch (TargetInvocationException tie) when (tie.InnerException is System.TimeoutException)
                    {
                        AisLog.aisLogger.Write("Не получена информация о пользователе портала id=" + login + ". Операция прервана по timeout");
                        ret = ais7PortalUserInfo.GetNullRecord(login);
                    }
                    catch (Exception ex)
                    {
                        AisLog.aisLogger.Write("Не получена информация о пользователе портала id=" + login + ": " + ex.ToString());
                        ret = ais7PortalUserInfo.GetNullRecord(login);
                    }

                    if (ret != null)
                    {
                        pUsers[mName].RemoveAll(i => i.Login == login);
                        pUsers[mName].Add(ret);
                    }
                }
            }
            return ret;
        }


        /// <summary>
        /// Routes by sign: -5 goes to the HTTP service as 5, while 0 and positive ids use the
        /// remote method and its cache.
        /// </summary>
        public ais7PortalUserInfo PortalUserInfo(int id)
        {
            if (id < 0) return invokeGetAisIssoUser(id);
            else return invokeGetUser("PortalUserInfo", id);
        }

        public ais7PortalUserInfo SPortalUserInfo(int id)
        {
            return invokeGetUser("SPortalUserInfo", id);
        }

        public ais7PortalUserInfo PortalUserInfoByName(string name)
        {
            return invokeGetUserByName("PortalUserInfoByName", name);
        }

        public ais7PortalUserInfo SPortalUserInfoByName(string name)
        {
            return invokeGetUserByName("SPortalUserInfoByName", name);
        }

        /// <summary>
        /// Returns quietly on success and throws on rejection. Ids above 0 go to the remote
        /// Authorize, and 0 or negative ids go to CheckUserPassword: -7 is sent as 7 with the given
        /// password. A non-success HTTP status throws a generic error, and HTTP exceptions are not
        /// caught here.
        /// </summary>
        public void Authorize(int UserId, string UserPass)
        {
            if (UserId > 0) proxy.Authorize(UserId, UserPass);
            else
            {
                var message = JSONSerializer<request>.Serialize(new request() { id = Math.Abs(UserId), pass = UserPass });
                var client = portalHttpClient;
                var content = new StringContent(message, System.Text.Encoding.UTF8, "application/json");
                var response = client.PostAsync(aisissoAddr+"/users/CheckUserPassword", content).Result;
                if (response.IsSuccessStatusCode)
                {
                    var resp = response.Content.ReadAsStringAsync().Result;
                    var ret2 = JSONSerializer<response2>.DeSerialize(resp);
                    // A rejected password throws with the service's own error text as the message.
                    if (!ret2.result) throw new Exception(ret2.error);
                }
                else throw new Exception("Ошибка получения сведений с портала");
            }
        }

        public void AuthorizeByName(string UserName, string UserPass)
        {
            proxy.AuthorizeByName(UserName, UserPass);
        }
    }

    /// <summary>
    /// Converts between objects and UTF-8 JSON with DataContractJsonSerializer, so only members
    /// marked DataMember are written or read; a new serializer is created on each call.
    /// </summary>
    public static class JSONSerializer<TType> where TType : class
    {
        public static string Serialize(TType instance)
        {
            var serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(TType));
            using (var stream = new System.IO.MemoryStream())
            {
                serializer.WriteObject(stream, instance);
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static TType DeSerialize(string json)
        {
            using (var stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(json)))
            {
                var serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(TType));
                // The as-cast yields null rather than throwing when the parsed object is not a
                // TType.
                return serializer.ReadObject(stream) as TType;
            }
        }
    }
}
