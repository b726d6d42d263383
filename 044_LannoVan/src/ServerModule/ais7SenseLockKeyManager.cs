/*
 * Manages a SenseLock hardware key on the server. Start marks no key as open and, except in the
 * updater application, runs initKey on a thread; initKey fetches the key's status from the key
 * service and erases the key if the status is Erased. Init starts a thread that waits until the
 * coordinator reports the module started, then opens the key for a second as a check. OpenKey and
 * CloseKey share keyContext, where dwIndex -1 means no key is open. OpenKey reuses an open context
 * behind the lockGetKey flag, and a 200 ms timer closes the key after about 30 seconds without a
 * new OpenKey call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Timers;
using AisModuleCore;
using AisConfig;

namespace LannoVan.ServerModule
{
    /// <summary>
    /// Mirrors the native context record filled by S4Enum. The field order and the fixed array
    /// sizes set its marshalled size, and FindAbdmKey divides the enumerated byte count by that
    /// size to get the number of devices.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SENSE4_CONTEXT
    {
        public int dwIndex;

        public int dwVersion;

        public IntPtr hLock;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] reserve;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 56)]
        public byte[] bAtr;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] bID;

        public uint dwAtrLen;
    }

    public class ais7SenseLockKeyManager : IaisServerModule, IaisModule, IaisSLockKeyClient, IaisSystemId
    {
        /// <summary>
        /// Ключ системы на сервере: номер ключа SenseLock, 0 - ключа нет
        /// </summary>
        public long GetKey() => ais7SenseLockGetKeyIDEx.KeyID;

        /// <summary>
        /// Context of the currently chosen key; dwIndex -1 means none is open. It is read and
        /// written by OpenKey, CloseKey, the timer handler and Start.
        /// </summary>
        private SENSE4_CONTEXT keyContext;

        /// <summary>
        /// Set while OpenKey searches for and opens the key. Other OpenKey callers poll it every 3
        /// ms and wait until it clears.
        /// </summary>
        private bool lockGetKey = false;

        private const byte openKeyDelay = 30;

        /// <summary>
        /// Fires every 200 ms while running. OpenKey starts it after a successful open, and its
        /// handler stops it once the key is closed.
        /// </summary>
        private System.Timers.Timer closeKeyTimer = new System.Timers.Timer(200.0);

        /// <summary>
        /// Time of the latest OpenKey call. The timer handler reads it to decide when to close the
        /// key.
        /// </summary>
        private DateTime openKeyDateTime = DateTime.MinValue;

        /// <summary>
        /// Status record for this server's key, set by initKey. When no key number is available, it
        /// is a local record marked Active.
        /// </summary>
        private aisKeyInfoData keyData = null;

        /// <summary>
        /// Each lookup creates a new aisSKeyInfoClient just for that call.
        /// </summary>
        public int GetKeyOrg(long keyId) =>
            new aisSKeyInfoClient().GetKeyOrg(keyId);

        public aisKeyInfoData GetKeyInfoEx(long keyId) =>
            new aisSKeyInfoClient().GetKeyInfoEx(keyId);

        public aisKeyInfoData[] GetKeysInfoEx(long[] keysId) =>
            new aisSKeyInfoClient().GetKeysInfoEx(keysId);

        /// <summary>
        /// Fallback search that does not ask the key service about status. It returns the first
        /// context whose attribute matches ais7SenseLock.KeyID, or a context with dwIndex -1 if
        /// none match.
        /// </summary>
        private SENSE4_CONTEXT FindAbdmKey(SENSE4_CONTEXT[] cList)
        {
            SENSE4_CONTEXT[] array = cList;
            foreach (SENSE4_CONTEXT c in array)
            {
                ais7SenseLock.Sense4Context s4c = new ais7SenseLock.Sense4Context(c);
                if (s4c.Attr == ais7SenseLock.KeyID)
                {
                    return c;
                }
            }
            return new SENSE4_CONTEXT
            {
                dwIndex = -1
            };
        }

        /// <summary>
        /// Picks the key to use. It enumerates devices, asks the key service for the status of
        /// every matching key, and returns the first key, in ascending key number order, that is
        /// not Erased. If enumeration itself fails, it returns dwIndex -1.
        /// </summary>
        private SENSE4_CONTEXT FindAbdmKey()
        {
            uint r = 0u;
            // The first call passes no buffer, so S4Enum only reports in r the byte size it needs.
            uint code = ais7SenseLock.S4Enum(null, ref r);
            // The byte size divided by the record size gives the device count. For example, r
            // equal to three record sizes gives an array of three contexts.
            SENSE4_CONTEXT[] cList = new SENSE4_CONTEXT[(int)r / Marshal.SizeOf(typeof(SENSE4_CONTEXT))];
            code = ais7SenseLock.S4Enum(cList, ref r);
            if (code == 0)
            {
                List<ais7SenseLock.Sense4Context> devList;
                try
                {
                    devList = ais7SenseLock.DevList().ToList();
                    // Numbers of every attached device whose attribute matches the key type.
                    List<long> keys = (from cnt in devList
                                       where cnt.Attr == ais7SenseLock.KeyID
                                       select cnt).ToList().ConvertAll(c => c.Id).ToArray()
                                       .ToList();
                    if (keys.Count == 0)
                    {
                        // Thrown only to reach the catch, which falls back to the attribute-only
                        // search.
                        throw new Exception("Keys not found");
                    }
                    // The loop pairs the i-th status record with keys[i], so records are read in
                    // the same order the sorted numbers were sent.
                    keys.Sort();
                    int i = 0;
                    aisKeyInfoData[] keysData = new aisSLockKeyClient().GetKeysInfoEx(keys.ToArray());
                    foreach (aisKeyInfoData k in keysData)
                    {
                        if (k.KeyStatus != aisKeyStatus.Erased)
                        {
                            ais7SenseLock.Sense4Context s4c = (from t in devList
                                                               where t.Id == keys[i]
                                                               select t).ToList().Find(t => t.Id == keys[i]);
                            return s4c.Context;
                        }
                        // Reached only for Erased keys; it moves on to the next key number.
                        i++;
                    }
                }
                catch
                {
                    // Any failure, including no matching keys or a service error, falls back to
                    // the attribute-only search over the list already enumerated.
                    return FindAbdmKey(cList);
                }
            }
            else
            {
                SENSE4_CONTEXT result = default(SENSE4_CONTEXT);
                result.dwIndex = -1;
                return result;
            }
            // Every matching key was Erased, or the service returned no records, so the
            // attribute-only search picks the first match anyway.
            return FindAbdmKey(cList);
        }

        /// <summary>
        /// Returns an opened, PIN-verified context. When dwIndex is not -1, it reuses the current
        /// context and refreshes openKeyDateTime so the timer keeps the key open. It throws if no
        /// key is found or any open step fails. Each failure path clears lockGetKey so later
        /// callers don't wait forever, and failures after S4OpenEx close the device first.
        /// </summary>
        public SENSE4_CONTEXT OpenKey()
        {
            while (lockGetKey)
            {
                Thread.Sleep(3);
            }
            if (keyContext.dwIndex != -1)
            {
                openKeyDateTime = DateTime.Now;
                return keyContext;
            }
            lockGetKey = true;
            keyContext = FindAbdmKey();
            // A dwIndex of -1 from FindAbdmKey means enumeration failed or no matching key exists.
            if (keyContext.dwIndex == -1)
            {
                lockGetKey = false;
                throw new Exception("Enumerate SenseLock EL error!\n");
            }
            ais7SenseLock.S4OPENINFO OpenInfo = new ais7SenseLock.S4OPENINFO
            {
                dwShareMode = 1u,
                dwS4OpenInfoSize = (uint)Marshal.SizeOf(typeof(ais7SenseLock.S4OPENINFO))
            };
            uint result = ais7SenseLock.S4OpenEx(ref keyContext, ref OpenInfo);
            if (result != 0)
            {
                lockGetKey = false;
                throw new Exception("Open SenseLock EL failed!\n");
            }
            result = ais7SenseLock.S4ChangeDir(ref keyContext, "\\");
            if (result != 0)
            {
                ais7SenseLock.S4Close(ref keyContext);
                lockGetKey = false;
                throw new Exception("No root directory found!\n");
            }
            byte[] data = Encoding.ASCII.GetBytes("PIN_HERE");
            result = ais7SenseLock.S4VerifyPin(ref keyContext, data, 8u, 161u);
            if (result != 0)
            {
                ais7SenseLock.S4Close(ref keyContext);
                lockGetKey = false;
                throw new Exception("Verify user PIN failed!\n");
            }
            byte[] outBuf = new byte[100];
            uint size = 0u;
            // Control code 8 is sent once the key is open, and its result is not checked. CloseKey
            // sends control code 4 before closing.
            ais7SenseLock.S4Control(ref keyContext, 8u, null, 0u, outBuf, (uint)outBuf.Length, ref size);
            openKeyDateTime = DateTime.Now;
            // Starts the idle-close countdown; the handler closes the key and stops the timer.
            closeKeyTimer.Start();
            lockGetKey = false;
            return keyContext;
        }

        /// <summary>
        /// Sends control code 4, closes the device and marks the context as not open, so the next
        /// OpenKey searches and opens again. Called by startModule and by the timer handler, with
        /// no check that a key is currently open.
        /// </summary>
        public void CloseKey()
        {
            byte[] outBuf = new byte[100];
            uint size = 0u;
            ais7SenseLock.S4Control(ref keyContext, 4u, null, 0u, outBuf, (uint)outBuf.Length, ref size);
            ais7SenseLock.S4Close(ref keyContext);
            keyContext.dwIndex = -1;
        }

        public Type getWCFInterface()
        {
            return null;
        }

        public aisStartOrder StartOrder()
        {
            return aisStartOrder.aisStartOrder_ais7SenseLockKeyManager;
        }

        /// <summary>
        /// Returns OK at once; the key check runs on its own thread in startModule so Init does not
        /// block.
        /// </summary>
        public aisModuleInitResult Init()
        {
            new Thread(startModule).Start();
            return aisModuleInitResult.aisInitResult_OK;
        }

        /// <summary>
        /// Polls every 100 ms until the coordinator marks this module type started. If a matching
        /// key exists, it opens the key, holds it for one second and closes it to confirm the key
        /// works. Errors are logged rather than thrown, and a missing key is only logged as a
        /// message.
        /// </summary>
        private void startModule()
        {
            while (!aisAppCoordinator.Instance.IsModuleStarted<ais7SenseLockKeyManager>())
            {
                Thread.Sleep(100);
            }
            ais7SenseLockKeyManager keyManager = aisAppCoordinator.Instance.GetModule<ais7SenseLockKeyManager>();
            if (keyManager != null)
            {
                // FindAbdmKey runs on the instance the coordinator holds, while OpenKey and
                // CloseKey run on this instance.
                if (keyManager.FindAbdmKey().dwIndex != -1)
                {
                    try
                    {
                        AisLog.aisLogger.Write("Модуль работы с ключами SenseLock запущен");
                        OpenKey();
                        Thread.Sleep(1000);
                        CloseKey();
                    }
                    catch (Exception ex)
                    {
                        AisLog.aisLogger.Write("Модуль работы с ключами SenseLock запущен: " + ex.Message, AisLog.aisLogItemType.aisLog_ERROR, AisLog.aisLogVerbosity.aisLogVerbosity_Normal);
                    }
                }
                else
                {
                    AisLog.aisLogger.Write("Модуль работы с ключами SenseLock запущен. Ключ не найден", AisLog.aisLogItemType.aisLog_MESSAGE, AisLog.aisLogVerbosity.aisLogVerbosity_Normal);
                }
            }
            else
            {
                AisLog.aisLogger.Write("Модуль работы с ключами SenseLock запущен. Ключ не найден", AisLog.aisLogItemType.aisLog_MESSAGE, AisLog.aisLogVerbosity.aisLogVerbosity_Normal);
            }
        }

        /// <summary>
        /// Closes the key once the Seconds part of the time since the last OpenKey exceeds 30. An
        /// OpenKey call in between resets openKeyDateTime and delays the close.
        /// </summary>
        private void closeKeyTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if ((DateTime.Now - openKeyDateTime).Seconds > 30)
            {
                CloseKey();
                keyContext.dwIndex = -1;
                closeKeyTimer.Stop();
            }
        }

        public void UpdateParams(aisModuleParams mParams)
        {
        }

        /// <summary>
        /// Sets dwIndex to -1 before anything can call OpenKey. Otherwise the default dwIndex of 0
        /// would make OpenKey return a context that was never opened. The updater application skips
        /// reading the key status.
        /// </summary>
        public bool Start(aisModuleParams mParams)
        {
            closeKeyTimer.Elapsed += closeKeyTimer_Elapsed;
            keyContext.dwIndex = -1;
            if (aisAppCoordinator.Instance.AppType != aisApplicationType.aisApp_Updater)
            {
                new Thread(initKey).Start();
            }
            return true;
        }

        /// <summary>
        /// Reads the key number; 0 and -1 both mean no key, and then keyData becomes a local Active
        /// record. Otherwise it asks the key service for the status. If that call fails, it logs
        /// the error and uses an Active record, so a service outage does not lead to erasing the
        /// key. Any non-null record then gets the current time as KeyStatusGetDate, overwriting the
        /// MinValue set in the fallback.
        /// </summary>
        private void initKey()
        {
            long keyId = ais7SenseLockGetKeyIDEx.KeyID;
            if (keyId != 0L && keyId != -1)
            {
                try
                {
                    keyData = new aisSLockKeyClient().GetKeyInfoEx(keyId);
                }
                catch (Exception ex)
                {
                    AisLog.aisLogger.Write("Ошибка получения расширенных сведений о ключе SenseLock: " + ex.Message, AisLog.aisLogItemType.aisLog_ERROR, AisLog.aisLogVerbosity.aisLogVerbosity_Normal);
                    keyData = new aisKeyInfoData
                    {
                        KeyStatus = aisKeyStatus.Active,
                        KeyStatusGetDate = DateTime.MinValue
                    };
                }
                if (keyData != null)
                {
                    keyData.KeyStatusGetDate = DateTime.Now;
                    AisLog.aisLogger.Write("Расширенные сведения о ключе SenseLock получены", AisLog.aisLogItemType.aisLog_INFO, AisLog.aisLogVerbosity.aisLogVerbosity_Normal);
                    // An Erased status erases every attached device that matches both the key type
                    // and this key number. Each attempt is logged and reported to the master host.
                    if (keyData.KeyStatus == aisKeyStatus.Erased)
                    {
                        ais7SenseLock.Sense4Context[] devList = ais7SenseLock.DevList();
                        ais7SenseLock.Sense4Context[] array = devList;
                        foreach (ais7SenseLock.Sense4Context s4c in array)
                        {
                            if (s4c.Attr != ais7SenseLock.KeyID || s4c.Id != keyId)
                            {
                                continue;
                            }
                            if (ais7SenseLock.EraseKey(s4c, null))
                            {
                                AisLog.aisLogger.Write($"Ключ {s4c.Id} деактивирован автоматическим запросом с мастер-сервера", AisLog.aisLogItemType.aisLog_MESSAGE, AisLog.aisLogVerbosity.aisLogVerbosity_Normal);
                                SendMessage("Запущена процедура уничтожения ключа SenseLock", "Уничтожение ключа SenseLock", keyId);
                            }
                            else
                            {
                                AisLog.aisLogger.Write($"При выполнении деактивации ключа {s4c.Id} автоматическим запросом с мастер-сервера произошли ошибки", AisLog.aisLogItemType.aisLog_MESSAGE, AisLog.aisLogVerbosity.aisLogVerbosity_Normal);
                                SendMessage($"При выполнении деактивации ключа SenseLock ID:{s4c.Id} автоматическим запросом с мастер-сервера произошли ошибки", "Уничтожение ключа SenseLock", keyId);
                            }
                        }
                    }
                }
            }
            else
            {
                keyData = new aisKeyInfoData
                {
                    KeyStatus = aisKeyStatus.Active
                };
            }
        }

        /// <summary>
        /// Connects to the MasterHost setting on port 9992 and sends the message. Any connection or
        /// send failure is logged and swallowed, so callers such as initKey carry on.
        /// </summary>
        public void SendMessage(string message, string subject, long keyId)
        {
            try
            {
                IAis7WCFUpdateConnect.Iais7WCFUpdateConnect wcfConnect = IAis7Connect.aisBinding.Connect<IAis7WCFUpdateConnect.Iais7WCFUpdateConnect>(
                    IAis7Connect.aisBinding.GetBinding(true), 
                    AisConfig.aisConfig.keyValue("MasterHost"), 
                    9992,
                    "IAis7WCFUpdateConnect.Iais7WCFUpdateConnect");
                wcfConnect.SendAdminMessage(message, subject, keyId);
            }
            catch (Exception ex)
            {
                AisLog.aisLogger.Write(ex);
            }
        }

        /// <summary>
        /// Erases every attached device of the key type, whatever its number, and logs success or
        /// failure for each. No message is sent to the master host.
        /// </summary>
        public void KillKeys()
        {
            ais7SenseLock.Sense4Context[] devList = ais7SenseLock.DevList();
            ais7SenseLock.Sense4Context[] array = devList;
            foreach (ais7SenseLock.Sense4Context s4c in array)
            {
                if (s4c.Attr != ais7SenseLock.KeyID)
                {
                    continue;
                }
                if (ais7SenseLock.EraseKey(s4c, null))
                {
                    AisLog.aisLogger.Write($"Ключ {s4c.Id} деактивирован командой", AisLog.aisLogItemType.aisLog_MESSAGE, AisLog.aisLogVerbosity.aisLogVerbosity_Normal);
                }
                else
                {
                    AisLog.aisLogger.Write($"При выполнении деактивации ключа SenseLock ID:{s4c.Id} автоматическим запросом с мастер-сервера произошли ошибки", AisLog.aisLogItemType.aisLog_MESSAGE, AisLog.aisLogVerbosity.aisLogVerbosity_Normal);
                }
            }
        }

        public void Terminate()
        {
        }

        public void SendMessage(int MessageId, object MessageData)
        {
        }

        public bool Equals(aisModuleParams mParams) =>
            true;

        public bool StoreItInCollection() =>
            true;
    }

}
