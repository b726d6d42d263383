/*
 * Runs the key program stored under device file d001 to turn a 16-bit input into a 16-bit code.
 * CheckKey uses a round trip of a known value to test whether a given key answers.
 */
using System;

namespace LannoVan
{
    public class ais7SenseLockGetIssoId : ais7SenseLock
    {
        public override string DeviceFileName
        {
            get
            {
                return "d001";
            }
        }

        public override string FileName
        {
            get
            {
                return "ais7GetNewIssoCode.bin";
            }
        }

        public short GetIssoCode(short uprId)
        {
            return GetIssoCode(null, uprId);
        }

        /// <summary>
        /// The input is sent as two bytes, and the first two output bytes are read back as a short.
        /// With no context it uses Execute. Otherwise it opens the given key, runs ExecuteEx on
        /// DeviceFileName, and closes the key. It returns -1 when execution fails or throws, and
        /// exceptions are logged and printed rather than rethrown.
        /// </summary>
        internal short GetIssoCode(Sense4Context context, short uprId)
        {
            byte[] inData = BitConverter.GetBytes(uprId);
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
                if (exec)
                {
                    return BitConverter.ToInt16(outData, 0);
                }
                return -1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(AisLog.aisLogger.Write(ex));
            }
            return -1;
        }

        public override bool CheckKey(Sense4Context context)
        {
            // A working key sends back the input unchanged: 41 in gives 41 out, and anything else,
            // including -1, fails the check.
            short issoCode = GetIssoCode(context, 41);
            return issoCode == 41;
        }
    }
}
