/*
 * Reads a key's 64-bit number from the key program under device file d000, falling back to the
 * EmulateKeyID setting when no number comes back. KeyID caches the result process-wide for 20
 * seconds. The InTime subclass shares this logic but runs a different program file that is not
 * loaded by default.
 */
using System;
using AisConfig;
using AisModuleCore;
using LannoVan.ServerModule;

namespace LannoVan
{
    public class ais7SenseLockGetKeyIDEx : ais7SenseLock
    {
        private static DateTime cachedKeyIdTime = DateTime.MinValue;
        private static long cachedKeyId = 0L;

        public override string DeviceFileName
        {
            get
            {
                return "d000";
            }
        }

        public override string FileName
        {
            get
            {
                return "ais7GetKeyID.bin";
            }
        }

        public override bool DefaultNeedLoad
        {
            get
            {
                return true;

            }
        }

        /// <summary>
        /// Returns 0 unless the key manager module type is loaded. The cached number is refreshed
        /// when it is 0 or more than 20 seconds old, so a missing key is queried again on every
        /// read. For example, reads 5 and 25 seconds after a successful fetch return the cache and
        /// trigger a fresh query, respectively. The time stamp is updated before the query, so a
        /// failed query still counts as fresh.
        /// </summary>
        public static long KeyID
        {
            get
            {
                if (!aisAppCoordinator.Instance.IsModuleTypeLoaded(typeof(ais7SenseLockKeyManager), false))
                {
                    return 0L;
                }
                if (cachedKeyId == 0L || (DateTime.Now - cachedKeyIdTime).TotalSeconds > 20.0)
                {
                    cachedKeyIdTime = DateTime.Now;
                    ais7SenseLockGetKeyIDEx getKeyIDEx = new ais7SenseLockGetKeyIDEx();
                    cachedKeyId = getKeyIDEx.GetKeyID();
                }
                return cachedKeyId;
            }
        }

        public long GetKeyID()
        {
            return GetKeyID(null);
        }

        /// <summary>
        /// Sends eight zero bytes and accepts the result only when exactly eight bytes come back,
        /// read as a long. It returns 0 on failure or on any exception, whose message is printed.
        /// </summary>
        private long getKeyID(Sense4Context context)
        {
            byte[] inData = new byte[8];
            byte[] outData;
            uint outDataLen = 0u;
            bool exec;
            try
            {
                exec = false;
                if (context == null)
                {
                    exec = Execute(inData, out outData, out outDataLen);
                }
                else
                {
                    LannoVan.ServerModule.SENSE4_CONTEXT openKey = OpenKey(context);
                    exec = ExecuteEx(openKey, DeviceFileName, inData, out outData, out outDataLen);
                    CloseKey(context);
                }
                if (exec && outDataLen == 8)
                {
                    return BitConverter.ToInt64(outData, 0);
                }
                return 0L;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return 0L;
        }

        internal long GetKeyID(Sense4Context context)
        {
            long id = getKeyID(context);
            // When the key returns 0, a configured EmulateKeyID other than "0" is parsed and
            // returned instead. long.Parse throws if that setting is not numeric.
            if (id == 0L && AisConfig.aisConfig.keyValue("EmulateKeyID") != "0")
            {
                return long.Parse(AisConfig.aisConfig.keyValue("EmulateKeyID"));
            }
            return id;
        }

        public override bool CheckKey(Sense4Context context)
        {
            long keyID = GetKeyID(context);
            return keyID != 0L;
        }
    }

    /// <summary>
    /// Same number lookup through a different program file, not loaded by default.
    /// </summary>
    public class ais7SenseLockGetKeyIDExInTime : ais7SenseLockGetKeyIDEx
    {
        public override string FileName
        {
            get
            {
                return "ais7GetKeyIDinTime.bin";
            }
        }

        public override bool DefaultNeedLoad
        {
            get
            {
                return false;

            }
        }
    }

}
