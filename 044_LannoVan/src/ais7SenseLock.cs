/*
 * Binds the native Sense4.dll SenseLock API and builds key management on it. That covers listing
 * attached keys with their serial numbers, opening a key with a PIN, blinking its LED, changing
 * the developer PIN, erasing a key, and provisioning it with a root directory, device ID and
 * executable files. Subclasses each name one program file on the key (DeviceFileName) and one
 * local file (FileName). Execute runs that program on the key opened by the
 * ais7SenseLockKeyManager module, while ExecuteEx runs it on any context that is already open.
 * GetModules picks the subclass matching a file name by reflection, and native calls report a
 * status that is compared with S4_SUCCESS.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using LannoVan.ServerModule;
using AisLog;
using AisModuleCore;
using AisSysUtils;

namespace LannoVan
{
    /// <summary>
    /// Base for per-program key wrappers; instances hold no fields, only the names returned by
    /// overridden properties.
    /// </summary>
    public abstract class ais7SenseLock
    {
        /// <summary>
        /// DevList calls this twice: first with a null array to learn the needed byte size, then
        /// with an array of that size.
        /// </summary>
        [DllImport("Sense4.dll")]
        internal static extern uint S4Enum([Out, MarshalAs(UnmanagedType.LPArray)] SENSE4_CONTEXT[] s4_context, ref UInt32 size);
        [DllImport("Sense4.dll")]
        internal static extern uint S4Open(ref SENSE4_CONTEXT s4_context);
        [DllImport("Sense4.dll", CallingConvention = CallingConvention.StdCall)]
        internal static extern uint S4OpenEx(ref SENSE4_CONTEXT ctx, ref S4OPENINFO OpenInfo);
        [DllImport("Sense4.dll")]
        internal static extern uint S4Close(ref SENSE4_CONTEXT s4_context);
        /// <summary>
        /// Sends a control code; this class uses it to switch the LED, read the serial number and
        /// set the device ID.
        /// </summary>
        [DllImport("Sense4.dll")]
        internal static extern uint S4Control(ref SENSE4_CONTEXT s4Ctx, UInt32 ctlCode, Byte[] inBuff, UInt32 inBuffLen, Byte[] outBuff, UInt32 outBuffLen, ref UInt32 BytesReturned);
        [DllImport("Sense4.dll")]
        internal static extern uint S4CreateDir(ref SENSE4_CONTEXT s4Ctx, String DirID, UInt32 DirSize, UInt32 Flags);
        [DllImport("Sense4.dll")]
        internal static extern uint S4ChangeDir(ref SENSE4_CONTEXT s4Ctx, String Path);
        [DllImport("Sense4.dll")]
        internal static extern uint S4EraseDir(ref SENSE4_CONTEXT s4Ctx, String DirID);
        [DllImport("Sense4.dll")]
        internal static extern uint S4VerifyPin(ref SENSE4_CONTEXT s4Ctx, Byte[] Pin, UInt32 PinLen, UInt32 PinType);
        [DllImport("Sense4.dll")]
        internal static extern uint S4ChangePin(ref SENSE4_CONTEXT s4Ctx, Byte[] OldPin, UInt32 OldPinLen, Byte[] NewPin, UInt32 NewPinLen, UInt32 PinType);
        [DllImport("Sense4.dll")]
        internal static extern uint S4WriteFile(ref SENSE4_CONTEXT s4Ctx, String FileID, UInt32 Offset, Byte[] Buffer, UInt32 BufferSize, UInt32 FileSize, ref UInt32 BytesWritten, UInt32 Flags, UInt32 FileType);
        /// <summary>
        /// Runs the executable file FileID on the key with InBuffer as input; the program's reply
        /// goes to OutBuffer and its length to BytesReturned.
        /// </summary>
        [DllImport("Sense4.dll")]
        internal static extern uint S4Execute(ref SENSE4_CONTEXT s4Ctx, String FileID, Byte[] InBuffer, UInt32 InbufferSize, Byte[] OutBuffer, UInt32 OutBufferSize, ref UInt32 BytesReturned);



        //Request flags
        private const byte S4_EXCLUSIZE_MODE = 0x00;
        /// <summary>
        /// OpenKey puts this open mode into S4OPENINFO so that several handles can share one key.
        /// </summary>
        internal const byte S4_SHARE_MODE = 0x01;

        //Control Code
        internal const uint S4_LED_UP = 0x00000004;
        internal const uint S4_LED_DOWN = 0x00000008;
        private const uint S4_LED_WINK = 0x00000028;
        private const uint S4_GET_DEVICE_TYPE = 0x00000025;
        private const uint S4_GET_SERIAL_NUMBER = 0x00000026;
        private const uint S4_GET_VM_TYPE = 0x00000027;
        private const uint S4_GET_DEVICE_USABLE_SPACE = 0x00000029;
        private const uint S4_SET_DEVICE_ID = 0x0000002A;
        //Control Code for device type
        private const uint S4_LOCAL_DEVICE = 0x00000000;
        private const uint S4_MASTER_DEVICE = 0x00000080;
        private const uint S4_SLAVE_DEVICE = 0x000000C0;
        //Current virtual machine of the device
        private const uint S4_VM_51 = 0x00000000;
        private const uint S4_VM_251_BINARY = 0x00000001;
        private const uint S4_VM_251_SOURCE = 0x00000002;
        //PIN type
        internal const uint S4_USER_PIN = 0x000000A1;
        private const uint S4_DEV_PIN = 0x000000A2;
        private const uint S4_AUTHEN_PIN = 0x000000A3;
        //Creating file type (File Attribute)
        private const uint S4_RSA_PUBLIC_FILE = 0x00000006;
        private const uint S4_RSA_PRIVATE_FILE = 0x00000007;
        private const uint S4_EXE_FILE = 0x00000008;
        private const uint S4_DATA_FILE = 0x00000009;
        //Writting flag (Create or Update file)
        private const uint S4_CREATE_NEW = 0x000000A5;
        private const uint S4_UPDATE_FILE = 0x000000A6;
        private const uint S4_KEY_GEN_RSA_FILE = 0x000000A7;
        private const uint S4_SET_LICENCES = 0x000000A8;
        //Creating directory flag
        private const uint S4_CREATE_ROOT_DIR = 0x000000AB;
        private const uint S4_CREATE_SUB_DIR = 0x000000AC;
        private const uint S4_CREATE_MODULE = 0x000000AD;
        //Creating file flag (Security level) - поддерживается не всеми ключами
        private const uint S4_FILE_READ_WRITE = 0x00000000;
        private const uint S4_FILE_EXECUTE_ONLY = 0x00000100;
        private const uint S4_CREATE_PEDDING_FILE = 0x00002000;
        //The return value for function S4Control and S4Execute
        internal const uint S4_SUCCESS = 0x00000000;
        private const uint S4_UNPOWERED = 0x00000001;
        private const uint S4_INVALID_PARAMETER = 0x00000002;
        private const uint S4_COMM_ERROR = 0x00000003;
        private const uint S4_PROTOCOL_ERROR = 0x00000004;
        private const uint S4_DEVICE_BUSY = 0x00000005;
        private const uint S4_KEY_REMOVED = 0x00000006;
        private const uint S4_INSUFFICIENT_BUFFER = 0x00000011;
        private const uint S4_NO_LIST = 0x00000012;
        private const uint S4_GENERAL_ERROR = 0x00000013;
        private const uint S4_UNSUPPORTED = 0x00000014;
        private const uint S4_DEVICE_TYPE_MISMATCH = 0x00000020;
        private const uint S4_FILE_SIZE_CROSS_7FFF = 0x00000021;
        private const uint S4_DEVICE_UNSUPPORTED = 0x00006A81;
        private const uint S4_FILE_NOT_FOUND = 0x00006A82;
        private const uint S4_INSUFFICIENT_SECU_STATE = 0x00006982;
        private const uint S4_DIRECTORY_EXIST = 0x00006981;
        private const uint S4_FILE_EXIST = 0x00006A80;
        private const uint S4_INSUFFICIENT_SPACE = 0x00006A84;
        private const uint S4_OFFSET_BEYOND = 0x00006B00;
        private const uint S4_PIN_BLOCK = 0x00006983;
        private const uint S4_FILE_TYPE_MISMATCH = 0x00006981;
        private const uint S4_CRYPTO_KEY_NOT_FOUND = 0x00009403;
        private const uint S4_APPLICATION_TEMP_BLOCK = 0x00006985;
        private const uint S4_APPLICATION_PERM_BLOCK = 0x00009303;
        private const int S4_DATA_BUFFER_LENGTH_ERROR = 0x00006700;
        //Code Bit
        private const uint S4_CODE_RANGE = 0x00010000;
        private const uint S4_CODE_RESERVED_INST = 0x00020000;
        private const uint S4_CODE_RAM_RANGE = 0x00040000;
        private const uint S4_CODE_BIT_RANGE = 0x00080000;
        private const uint S4_CODE_SFR_RANGE = 0x00100000;
        private const uint S4_CODE_XRAM_RANGE = 0x00200000;
        private const uint S4_ERROR_UNKNOWN = 0xFFFFFFFF;

        /// <summary>
        /// Идентификатор ключа в site.bin
        /// </summary>
        public static string KeyID
        {
            // CreateKey writes this to the key as its device ID, sending KeyID.Length bytes of its
            // ASCII form.
            get { return "abdm_key"; }
        }

        #region Common API
        /// <summary>
        /// Opens the key with the built-in user PIN.
        /// </summary>
        public static SENSE4_CONTEXT OpenKey(Sense4Context context)
        {
            return OpenKey(context, null);
        }
        /// <summary>
        /// Opens the key in share mode, moves to the root directory and verifies a PIN: the given
        /// developer PIN when devPin is set, otherwise the built-in 8-byte user PIN. Each failing
        /// step closes the handle and throws, so a returned context is open and verified. The
        /// caller releases it with CloseKey.
        /// </summary>
        public static SENSE4_CONTEXT OpenKey(Sense4Context cnt, byte[] devPin)
        {
            SENSE4_CONTEXT context = cnt.Context;
            S4OPENINFO s4OpenInfo = new S4OPENINFO
            {
                dwShareMode = S4_SHARE_MODE,
                dwS4OpenInfoSize = (uint)Marshal.SizeOf(typeof(S4OPENINFO))
            };
            uint er = S4OpenEx(ref context, ref s4OpenInfo);
            if (er != S4_SUCCESS)
                throw new Exception("Open SenseLock EL failed!\n");

            // A key whose root cannot be entered is reported as having no root directory.
            er = S4ChangeDir(ref context, "\\");
            if (er != S4_SUCCESS)
            {
                // 2018/06/13 - это состояние возникает когда ключ залочили, и в нем стали работать на другом воркстейшене
                S4Close(ref context);
                throw new Exception("No root directory found!\n");
            }
            byte[] PIN = { 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38 };

            if (devPin != null)
                er = S4VerifyPin(ref context, devPin, (uint)devPin.Length, S4_DEV_PIN);
            else
                er = S4VerifyPin(ref context, PIN, 8, S4_USER_PIN);

            if (er != S4_SUCCESS)
            {
                S4Close(ref context);
                throw new Exception(string.Format("Verify PIN failed! Answer is {0:X} \n", er));
            }
            return context;
        }

        /// <summary>
        /// Closes the handle held by the wrapper; this is the counterpart of OpenKey.
        /// </summary>
        public static void CloseKey(Sense4Context context)
        {
            SENSE4_CONTEXT c = context.Context;
            S4Close(ref c);
        }
        /// <summary>
        /// Меняет пароль ключа разработчика
        /// </summary>
        /// <param name="context">Контекст</param>
        /// <param name="oldPass">Старый пароль</param>
        /// <param name="newPass">Новый пароль</param>
        /// <returns>Результат сравнения</returns>
        public static bool ChangeDevPass(Sense4Context context, byte[] oldPass, byte[] newPass)
        {
            UInt32 BytesReturned = 0;
            Byte[] outBuffer = new Byte[0x400];

            SENSE4_CONTEXT ctx = context.Context;
            var er = S4Open(ref ctx);
            if (er != S4_SUCCESS)
                throw new Exception("Open SenseLock EL failed!\n");
            S4Control(ref ctx, S4_LED_DOWN, null, 0, outBuffer, S4_FILE_EXECUTE_ONLY, ref BytesReturned);

            byte[] defaultDevPass = new byte[] { 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38 };

            if (oldPass == null)
                oldPass = defaultDevPass;

            er = S4ChangePin(ref ctx, oldPass, (uint)oldPass.Length, newPass, (uint)newPass.Length, S4_DEV_PIN);

            S4Control(ref ctx, S4_LED_UP, null, 0, outBuffer, S4_FILE_EXECUTE_ONLY, ref BytesReturned);
            S4Close(ref ctx);

            if (er != S4_SUCCESS)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Информация по ключам
        /// </summary>
        /// <returns></returns>
        public static Sense4Context[] DevList()
        {
            UInt32 BytesReturned = 0;

            uint er = S4Enum(null, ref BytesReturned);
            // Only the reported size is checked after the first call, not its status.
            if (BytesReturned == 0)
                throw new Exception("SenseLock EL not found!");


            // The size comes back in bytes, so dividing by the marshalled context size gives the
            // number of keys.
            SENSE4_CONTEXT[] contextlist = new SENSE4_CONTEXT[BytesReturned / Marshal.SizeOf(typeof(SENSE4_CONTEXT))];
            er = S4Enum(contextlist, ref BytesReturned);
            if (er != S4_SUCCESS)
                throw new Exception("Enumerate SenseLock EL error!\n");

            Sense4Context[] cntArr = contextlist.ToList().ConvertAll(item => new Sense4Context(item)).ToArray();

            foreach (var sense4Context in cntArr)
            {
                Byte[] outBuffer = new Byte[8];
                SENSE4_CONTEXT ctx = sense4Context.Context;
                er = S4Open(ref ctx);
                if (er == S4_SUCCESS)
                {
                    try
                    {
                        er = S4Control(ref ctx, S4_GET_SERIAL_NUMBER, null, 0, outBuffer, 8, ref BytesReturned);
                        if (er == S4_SUCCESS)
                        {
                            // The serial becomes an Int64 read in the machine's byte order.
                            sense4Context.Id = BitConverter.ToInt64(outBuffer, 0);
                        }
                    }
                    finally
                    {
                        // Each key is closed again whatever the control call returned.
                        S4Close(ref ctx);
                    }
                }
            }
            return cntArr;
        }

        /// <summary>
        /// Wraps one enumerated native context together with the serial number that DevList stores
        /// in Id; two wrappers are Equal when their Id values match.
        /// </summary>
        public class Sense4Context
        {
            public Sense4Context(SENSE4_CONTEXT context)
            {
                this.context = context;
            }
            private SENSE4_CONTEXT context;
            public SENSE4_CONTEXT Context
            {
                get { return context; }
            }
            public Int64 Id { get; set; }
            public string Attr
            {
                get
                {
                    // Decodes the context's bID bytes as ASCII text.
                    return System.Text.Encoding.ASCII.GetString(context.bID);
                }
            }
            public int dwIndex { get { return context.dwIndex; } }
            public override string ToString()
            {
                return "Ключ ID=" + this.Id.ToString() + ", Attr=" + this.Attr;
            }
            public override bool Equals(object obj)
            {
                return obj is Sense4Context && (obj as Sense4Context).Id == this.Id;
            }
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Flashes the LED down for 100 ms and back up, then closes the key; only a failed open
        /// throws, and the LED results are not checked.
        /// </summary>
        public static void Blink(Sense4Context context)
        {
            UInt32 BytesReturned = 0;
            Byte[] outBuffer = new Byte[0x400];

            SENSE4_CONTEXT ctx = context.Context;
            var er = S4Open(ref ctx);
            if (er != S4_SUCCESS)
                throw new Exception("Open SenseLock EL failed!\n");

            S4Control(ref ctx, S4_LED_DOWN, null, 0, outBuffer, S4_FILE_EXECUTE_ONLY, ref BytesReturned);
            System.Threading.Thread.Sleep(100);
            S4Control(ref ctx, S4_LED_UP, null, 0, outBuffer, S4_FILE_EXECUTE_ONLY, ref BytesReturned);

            er = S4Close(ref ctx);
        }


        /// <summary>
        /// Verifies the developer PIN, using the built-in 24-byte default when devPass is null,
        /// then erases the root directory. Errors from either step are logged. The result is true
        /// only when the last status is zero, so a key that fails to open also gives false.
        /// </summary>
        public static bool EraseKey(Sense4Context context, Byte[] devPass)
        {
            SENSE4_CONTEXT ctx = context.Context;
            var res = S4Open(ref ctx);
            byte[] defaultDevPass = new byte[] { 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38 };

            if (devPass == null)
                devPass = defaultDevPass;

            res = S4Open(ref ctx);
            if (res == 0)
            {
                res = S4VerifyPin(ref ctx, devPass, (uint)devPass.Length, S4_DEV_PIN);
                if (res == 0)
                    res = S4EraseDir(ref ctx, null);
                else
                {
                    AisLog.aisLogger.Write("EraseKey.S4VerifyPin error: " + res, aisLogItemType.Error);
                    return false;
                }
                if (res != 0)
                    AisLog.aisLogger.Write("EraseKey.S4EraseDir error: " + res, aisLogItemType.Error);

                S4Close(ref ctx);
            }

            return res == 0;
        }

        /// <summary>
        /// Provisions a key in order: open it and create the root directory, entering root and
        /// verifying the built-in developer PIN. It then sets the device ID to KeyID, verifies
        /// again and writes each module as a new executable file named by its dictionary key. If a
        /// root already exists, devPass must verify before the root is erased and recreated.
        /// Failures before the writes throw; a failed write is printed and stops the remaining
        /// writes. The LED is down during the work and back up before closing.
        /// </summary>
        public static void CreateKey(Sense4Context context, Byte[] devPass, Dictionary<string, Byte[]> modules)
        {
            SENSE4_CONTEXT ctx = context.Context;
            UInt32 BytesReturned = 0;
            Byte[] outBuffer = new Byte[0x400];
            Byte[] DataBuffer = new Byte[0x7800];

            //1. Open the device

            uint er = S4Open(ref ctx);
            if (er != S4_SUCCESS)
                throw new Exception("Open SenseLock EL failed!\n");


            S4Control(ref ctx, S4_LED_DOWN, null, 0, outBuffer, S4_FILE_EXECUTE_ONLY, ref BytesReturned);
            byte[] DefaultPin1 = new byte[] { 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38 };

            if (devPass == null)
            {
                devPass = DefaultPin1;
            }
            er = S4CreateDir(ref ctx, "\\", 0, S4_CREATE_ROOT_DIR);
            // S4_DIRECTORY_EXIST means an earlier layout is present; it is wiped only after
            // devPass is accepted, and any other error stops provisioning.
            switch (er)
            {
                case S4_DIRECTORY_EXIST:
                    // Verify devPass
                    er = S4VerifyPin(ref ctx, devPass, (uint)devPass.Length, S4_DEV_PIN);
                    if (er != S4_SUCCESS)
                        throw new Exception("Ошибка проверки ключа разработчика!\n");

                    er = S4EraseDir(ref ctx, null);
                    if (er != S4_SUCCESS)
                        throw new Exception("Ошибка удаление корневой директории!\n");

                    er = S4CreateDir(ref ctx, "\\", 0, S4_CREATE_ROOT_DIR);
                    if (er != S4_SUCCESS)
                        throw new Exception("Ошибка создания корневой директории!\n");

                    break;
                case S4_SUCCESS:
                    break;
                default:
                    throw new Exception("Ошибка создания корневой директории!\n");
            }

            er = S4ChangeDir(ref ctx, "\\");
            if (er != S4_SUCCESS)
                throw new Exception("Ошибка перемещения в корневую директорию!\n");

            // The developer PIN is checked before the device ID is set and checked again
            // afterwards, before the file writes.
            er = S4VerifyPin(ref ctx, DefaultPin1, 24, S4_DEV_PIN);
            if (er != S4_SUCCESS)
                throw new Exception("Ошибка проверки ключа разработчика!\n");
            er = S4Control(ref ctx, S4_SET_DEVICE_ID, System.Text.Encoding.ASCII.GetBytes(KeyID), (uint)KeyID.Length, outBuffer, S4_FILE_EXECUTE_ONLY, ref BytesReturned);
            if (er != S4_SUCCESS)
                throw new Exception("Ошибка установки идентификатора ключа!\n");

            er = S4VerifyPin(ref ctx, DefaultPin1, 24, S4_DEV_PIN);
            if (er != S4_SUCCESS)
                throw new Exception("Ошибка проверки ключа разработчика!\n");

            try
            {
                foreach (KeyValuePair<String, Byte[]> file in modules)
                {
                    UInt32 BytesWritten = 0;
                    uint fileSize = (uint)file.Value.Length;
                    // Buffer size and file size are both the module's length, so each file is
                    // written whole at offset 0.
                    er = S4WriteFile(ref ctx, file.Key, 0, file.Value, fileSize, fileSize, ref BytesWritten, S4_CREATE_NEW, S4_EXE_FILE);
                    if (er != S4_SUCCESS)
                        throw new Exception("Ошибка записи файла в устройство!\n");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in ReadFile: {0}", ex);
            }

            S4Control(ref ctx, S4_LED_UP, null, 0, outBuffer, S4_FILE_EXECUTE_ONLY, ref BytesReturned);

            er = S4Close(ref ctx);
        }

        #endregion

        /// <summary>
        /// Runs this subclass's DeviceFileName program on the key opened by the
        /// ais7SenseLockKeyManager module. It returns false when that module is not registered
        /// (which is logged), when it reports dwIndex -1, when the run fails or when anything
        /// throws. On the early returns outBuffer is a zeroed 1024-byte array and BytesReturned is
        /// 0.
        /// </summary>
        protected bool Execute(byte[] inBuffer, out byte[] outBuffer, out uint BytesReturned)
        {
            bool result = false;
            outBuffer = new byte[1024];
            BytesReturned = 0;

            ais7SenseLockKeyManager keyManager = aisAppCoordinator.Instance.GetModule<ais7SenseLockKeyManager>();

            if (keyManager == null)
            {
                aisLogger.Write("Менеджер ключей SenseLock не запущен", aisLogItemType.Error);
                return false;
            }

            try
            {
                var context = keyManager.OpenKey();

                if (context.dwIndex == -1)
                {
                    return false;
                }
                else
                {
                    result = ExecuteEx(context, DeviceFileName, inBuffer, out outBuffer, out BytesReturned);
                }
            }
            catch
            {
            }


            return result;
        }

        /// <summary>
        /// Runs program file DeviceFileName on a context that is already open, keeping the LED up
        /// during the run and accepting up to 1024 bytes of reply. Only the S4Execute status
        /// decides the result, and the LED results are ignored. The context is neither opened nor
        /// closed here.
        /// </summary>
        public static bool ExecuteEx(SENSE4_CONTEXT context, string DeviceFileName, byte[] inBuffer, out byte[] outBuffer, out uint BytesReturned)
        {
            BytesReturned = 0;

            outBuffer = new byte[0x400];
            uint res = 0;

            byte[] buf = new byte[100];
            UInt32 BytesReturned2 = 0;
            S4Control(ref context, S4_LED_UP, null, 0, buf, (uint)buf.Length, ref BytesReturned2);

            res = S4Execute(ref context, DeviceFileName, inBuffer, (uint)inBuffer.Length, outBuffer, (uint)outBuffer.Length, ref BytesReturned);

            S4Control(ref context, S4_LED_DOWN, null, 0, buf, (uint)buf.Length, ref BytesReturned2);

            return res == S4_SUCCESS;
        }

        /// <summary>
        /// Name of the program file on the key that Execute runs; subclasses override it and the
        /// base value is empty.
        /// </summary>
        public virtual string DeviceFileName
        {
            get
            {
                return "";
            }
        }
        /// <summary>
        /// Local file name that GetModules matches against; subclasses override it.
        /// </summary>
        public virtual string FileName
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// False unless a subclass overrides it.
        /// </summary>
        public virtual bool DefaultNeedLoad
        {
            get { return false; }
        }

        /// <summary>
        /// Passed as-is to S4OpenEx, so field order matters; OpenKey fills dwS4OpenInfoSize with
        /// the marshalled size.
        /// </summary>
        internal struct S4OPENINFO
        {
            public uint dwS4OpenInfoSize;
            public uint dwShareMode;
        }

        /// <summary>
        /// Creates subclasses of ais7SenseLock from this assembly in turn through their
        /// parameterless constructors. It returns the first whose FileName equals the file-name
        /// part of fileName, compared case-sensitively, or null when none matches. For example, a
        /// path ending in femCore.bin yields an ais7SenseLockFem.
        /// </summary>
        public static ais7SenseLock GetModules(string fileName)
        {
            var types = Assembly.GetAssembly(typeof(ais7SenseLock)).GetTypes();
            foreach (Type type in types)
                if (type.IsSubclassOf(typeof(ais7SenseLock)))
                {
                    ais7SenseLock license = (ais7SenseLock)Activator.CreateInstance(type);
                    if (license.FileName == Path.GetFileName(fileName))
                    {
                        return license;
                    }
                }
            return null;
        }
        public override string ToString()
        {
            // Gives e.g. "license.bin (d005)" for the license module.
            return string.Format("{0} ({1})", FileName, DeviceFileName);
        }

        /// <summary>
        /// Загружает js с ключа
        /// </summary>
        /// <param name="context">Контекст ключа</param>
        /// <returns></returns>
        public virtual bool CheckKey(Sense4Context context) { return false; }

    }
}
