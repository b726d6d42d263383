/*
 * Requests a key's contracts from the UserRights controller and stores each successful reply in a
 * file in the application directory. When the request fails, it reads the contracts back from that
 * file instead. A contract counts as active when today falls within its date range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections;
using AisModuleCore;

namespace AisSysUtils
{
    public class dgIssoContract
    {
        public DateTime dateStart { get; set; }
        public DateTime dateEnd { get; set; }
        public bool allIsso { get; set; }
        public int[] issoList { get; set; }
        internal bool Active
        {
            // Both ends of the range are inclusive, so a contract starting or ending today is
            // active.
            get { return dateStart <= DateTime.Today && dateEnd >= DateTime.Today; }
        }
    }

    class dgApiUserRightsClient : dgBaseApiClient
    {
        protected override string controllerName => "UserRights";
        protected override int timeout => defaultTimeOut;
       
        protected override bool silent => false;
        public int GetActiveDGContracts(long keyId)
        {
            var result = GetActiveDGContractsList(keyId);
            // A null list counts as zero active contracts.
            return result == null ? 0 : result.Count(i => i.Active);
        }
        string dgContractsFileName => Path.Combine(aisAppCoordinator.AppDir, "dgc.dat");
        public IEnumerable<dgIssoContract> GetActiveDGContractsList(long keyId)
        {
            IEnumerable<dgIssoContract> result = null;
            try
            {
                result = Get<IEnumerable<dgIssoContract>>("GetActiveContractsList",new { keyId = keyId });
                new aisSecretFile().SaveFile(result, dgContractsFileName);
                return result;
            }
            catch { };

            // If the request succeeded but saving threw, the result is already set and the file is
            // not read.
            if (result == null)
            {

                try
                {
                    result = new aisSecretFile().LoadFile<IEnumerable<dgIssoContract>>(dgContractsFileName);
                }
                catch
                {
                    // An unreadable or absent file yields an empty list, not null.
                    return new dgIssoContract[] { };
                }
            }
            return result;
        }
    }

      
        
}
