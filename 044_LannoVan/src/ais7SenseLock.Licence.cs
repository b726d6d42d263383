/*
 * Asks the key's "d005" program for the license status and maps its one-byte answer onto
 * aisKeyStatus. The request carries the last known status with its date, plus the current time.
 * Any failure, whether reported or thrown, becomes NotLicense.
 */
using System;
using System.Collections.Generic;

namespace LannoVan
{
    public class ais7SenseLockLicense : ais7SenseLock
    {
        public override string DeviceFileName
        {
            get
            {
                return "d005";
            }
        }

        public override string FileName
        {
            get
            {
                return "license.bin";
            }
        }

        internal aisKeyStatus CheckLicense(Sense4Context context, aisKeyInfoData keyData)
        {
            List<byte> b = new List<byte>();
            // The request is 17 bytes: the 8-byte ToBinary of the last status date (a long 0 when
            // it is DateTime.MinValue), one status byte, then the 8-byte ToBinary of the current
            // local time.
            b.AddRange(BitConverter.GetBytes(keyData.KeyStatusGetDate == DateTime.MinValue ? 0 : keyData.KeyStatusGetDate.ToBinary()));
            b.Add((byte)keyData.KeyStatus);
            b.AddRange(BitConverter.GetBytes(DateTime.Now.ToBinary()));
            
            byte[] inBuffer = b.ToArray();
            byte[] outBuffer;
            uint BytesReturned = 0;

            bool result;

            try
            {
                result = false;
                // Without a context the key held by the key manager is used through Execute;
                // otherwise the given key is opened with the built-in user PIN, run and closed.
                if (context == null)
                    result = Execute(inBuffer, out outBuffer, out BytesReturned);
                else
                {
                    ServerModule.SENSE4_CONTEXT HID_Context = OpenKey(context);
                    result = ExecuteEx(HID_Context, DeviceFileName, inBuffer, out outBuffer, out BytesReturned);
                    CloseKey(context);
                }

                // Only a reply of exactly one byte counts, and it is cast straight to
                // aisKeyStatus.
                if (result && BytesReturned == 1)
                    return (aisKeyStatus)outBuffer[0];
                else
                    return aisKeyStatus.NotLicense;
            }
            catch (Exception ex)
            {
                // Open, root-directory and PIN failures thrown by OpenKey end up here; they are
                // printed and reported as NotLicense.
                Console.WriteLine(ex.Message);
            }
            return aisKeyStatus.NotLicense;
        }
    }
}
