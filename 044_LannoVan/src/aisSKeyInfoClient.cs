/*
 * Reads key information from the server API's "Master" controller. Organisation numbers per key
 * are cached process-wide, while full key records are fetched with one request per key.
 * aisKeyInfoData is the record shape the server returns.
 */
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LannoVan
{
    public class aisKeyInfoData
    {
        public aisKeyInfoData()
        {
        }
        public long KeyId { get; set; }
        public string OrgName { get; set; }
        public string DopInfo { get; set; }

        public aisKeyStatus KeyStatus { get; set; }
        public DateTime KeyStatusGetDate { get; set; }
    }

    public class aisSKeyInfoClient : aisBaseApiClient
    {
        /// <summary>
        /// Maps key ID to organisation number and is shared by all instances; only non-zero server
        /// answers are stored.
        /// </summary>
        static Dictionary<long, int> keys = new Dictionary<long, int>();

        protected override string controllerName
        {
            get { return "Master"; }
        }

        protected override int timeout
        {
            get { return 3500; }
        }

        /// <summary>
        /// Returns the cached number, or else asks the server. An answer of 0 yields -1 and is not
        /// cached, so the next call for that key asks again.
        /// </summary>
        public int GetKeyOrg(long keyId)
        {
            int cached;
            bool found;
            lock (keys)
            {
                found = keys.TryGetValue(keyId, out cached);
            }
            if (!found)
            {
                var org = Get<Int32>("GetKeyOrg", new { keyId });
                if (org!=0)
                {
                    // The lookup and this store each take the lock; two threads asking for the
                    // same new key may both ask the server, and the later store overwrites.
                    lock (keys)
                    {
                        keys[keyId] = org;
                    }

                    return org;

                }
                else
                {
                    return -1;
                }
            }else return cached;
        }

        public aisKeyInfoData GetKeyInfoEx(long keyId)
        {
            var key = Get<aisKeyInfoData>("GetKeyInfoEx", new { keyId });
            return key;
        }

        public aisKeyInfoData[] GetKeysInfoEx(long[] keysId)
        {
            // Issues one GetKeyInfoEx request per ID in sequence and keeps the results in the same
            // order; a null array throws ArgumentNullException.
            return keysId.Select(i=>GetKeyInfoEx(i)).ToArray();
        }
    }
}
