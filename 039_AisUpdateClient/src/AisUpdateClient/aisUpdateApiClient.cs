/*
 * Talks to the "Update" controller of the portal web API through the inherited Get and Post
 * helpers. Every request carries the key id and a session Guid that is fixed for the life of the
 * instance, so the server can tie all calls of one update run together. Building an instance logs
 * the address and at once calls BeginUpdate. EndUpdate is a separate internal call, so whoever
 * creates the client decides when the session is closed.
 */
using AisLog;
using System;
using System.Collections.Generic;
using IAisConnect;
using System.ServiceModel;
using Ais7Admin.WCF;
using Ais7Admin;
using IAis7WCFUpdateConnect;
using AisSysUtils;

namespace AisUpdateClient
{
    class aisUpdateApiClient : aisBaseApiClient
    {
        /// <summary>
        /// Identifies the client key and is sent with every request.
        /// </summary>
        private long keyId;

        protected override string controllerName { get { return "Update"; } }

        // сервер обновлений - api портала (ключ Portal)
        protected override string baseAddress => "http://" + AisConfig.aisConfig.keyValue("Portal") + "/api/";

        /// <summary>
        /// Created once per instance, so all calls made through one client share the same session.
        /// </summary>
        private Guid session = Guid.NewGuid();

        public aisUpdateApiClient(long keyId)
        {
            this.keyId = keyId;
            aisLogger.Write(String.Format("Подключение к серверу обновлений {0}, сессия {1}", baseAddress, session));
            // The constructor drops the boolean that BeginUpdate returns, so a refused start does
            // not stop construction.
            BeginUpdate();
        }

        public IEnumerable<aisUpdateAssembly> GetModulesEx(IEnumerable<aisUpdateAssembly> clientModules)
        {
            // Sends the client's module list together with the key and session, and gets the
            // server's list of modules back.
            return Post<object, IEnumerable<aisUpdateAssembly>>("GetModulesEx", new { keyId, session, clientModules });
        }

        public byte[] LoadModuleEx(string moduleName)
        {
            return Get<byte[]>("LoadModuleEx", new { keyId, session, moduleName });
        }

        public string[] FileListEx(string directory)
        {
            return Get<string[]>("FileListEx", new { keyId, session, directory });
        }

        public void LogEx(string message, aisLogItemType type)
        {
             Get("LogEx", new { keyId, session, message, type });
        }

        public IEnumerable<ais7ScriptInfo> LoadScriptsEx(Version dbVersion)
        {
            return Get<ais7ScriptInfo[]>("LoadScriptsEx", new { keyId, session, dbVersion });
        }

        public void CommitScriptEx(Version dbVersion)
        {
             Get("CommitScriptEx", new { keyId, session, dbVersion });
        }

        public void CommitUpdateEx()
        {
             Get("CommitUpdateEx", new { keyId, session });
        }

        internal bool BeginUpdate()
        {
            return Post<object, bool>("BeginUpdate", new { keyId, session });
        }

        internal void EndUpdate()
        {
            Post("EndUpdate",new {keyId,session});           
        }
    }
}
