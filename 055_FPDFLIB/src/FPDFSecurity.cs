/*
 * Declares a custom security handler for fpdfsdk.dll: a struct of Cdecl delegates that native code
 * calls back into, the permission and cipher constants, and imports that register, use and destroy
 * a handler or remove security. The handler is passed as an IntPtr, so the caller first marshals
 * the struct into unmanaged memory and keeps each delegate reachable for as long as native code
 * may call it.
 */
using System;
using System.Runtime.InteropServices;

using FPDF_DOCUMENT = System.IntPtr;

namespace FPDFLIB
{
    public  class FPDFSecurity
    {
        /// <summary>
        /// The fields are laid out in declaration order and each delegate marshals as a function
        /// pointer, so this order must match the native struct field for field.
        /// </summary>
        public struct FPDF_SECURITY_HANDLER
        {
            public CreateHandler ch;
            public GetPermissions gp;
            public CreateFilter cf;
            public FilterInput fi;
            public FinishFilter ff;
            public FinishHandler fh;
            public GetCryptInfo gc;
            public EncryptGetSize eg;
            public EncryptContent ec;
        };

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IntPtr CreateHandler();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate uint GetPermissions(IntPtr handler, uint permission);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IntPtr CreateFilter(IntPtr handler, int objnum, int version);

        /// <summary>
        /// output has the same type as the first parameter of FPDF_OutputDecrypted, which takes a
        /// data pointer and len bytes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int FilterInput(IntPtr filter, IntPtr output, IntPtr src_data, int src_len);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int FinishFilter(IntPtr filter, IntPtr output);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void FinishHandler(IntPtr handler);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int GetCryptInfo(IntPtr handler, ref int cipher, IntPtr buffer, ref int keylen);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate uint EncryptGetSize(
            IntPtr handler, 
            int objnum, 
            int version, 
            string src_buf, 
            uint src_size
        );

        /// <summary>
        /// dest_size is passed by reference, so the callback can write back how many bytes it put
        /// in dest_buf.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int EncryptContent(
            IntPtr handler,
            int objnum,
            int version,
            IntPtr src_buf,
            uint src_size,
            IntPtr dest_buf,
            ref uint dest_size
        );

        /// <summary>
        /// Each value is one bit, so for example PRINT 4 | MODIFY 8 gives 12: flags combine with OR
        /// and are tested with AND.
        /// </summary>
        public enum ERMFLAGS
        {
            FPDFPERM_PRINT = 4,
            FPDFPERM_MODIFY = 8,
            FPDFPERM_EXTRACT = 16,
            FPDFPERM_ANNOT_FORM = 32,
            FPDFPERM_FILL_FORM = 0x100,
            FPDFPERM_EXTRACT_ACCESS = 0x200,
            FPDFPERM_ASSEMBLE = 0x400,
            FPDFPERM_PRINT_HIGH = 0x800
        }

        public enum CIPHERFLAGS
        {
            FPDFCIPHER_NONE = 0,
            FPDFCIPHER_RC4 = 1,
            FPDFCIPHER_AES = 2
        }

        [DllImport("fpdfsdk.dll")]
        public static extern void FPDF_RegisterSecurityHandler(
            string handler_name,
            IntPtr pHandler
            );

        [DllImport("fpdfsdk.dll")]
        public static extern void FPDF_OutputDecrypted(
            IntPtr output,
            IntPtr data,
            int len);

        [DllImport("fpdfsdk.dll")]
        public static extern int FPDF_CustomEncrypt(
            FPDF_DOCUMENT doc,
            string handler_name,
            IntPtr pHandler,
            ref FPDFEditBase.FPDF_FILEWRITE fileWrite
            );

        [DllImport("fpdfsdk.dll")]
        public static extern int FPDF_RemoveSecurity(
            FPDF_DOCUMENT doc,
            ref FPDFEditBase.FPDF_FILEWRITE fileWrite);

        [DllImport("fpdfsdk.dll")]
        public static extern int FPDF_GetPasswordLevel(FPDF_DOCUMENT doc);
        
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report the cause when this returns
        /// IntPtr.Zero, and passing null returns the handle of the process executable.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr GetModuleHandleA(
            string lpModuleName);

        [DllImport("fpdfsdk.dll")]
        public static extern void FPDF_DestroySecurityHandler(
            string handler_name,
            IntPtr pHandler
            );

    }
}
