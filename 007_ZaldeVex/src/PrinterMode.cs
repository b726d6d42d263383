using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace ZaldeVex
{
    /// <summary>
    /// Запись параметров (ориентация, формат, копии) в настройки принтера пользователя
    /// </summary>
    public class PrinterMode
    {
        [DllImport("winspool.Drv", EntryPoint = "OpenPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);
        [DllImport("winspool.Drv", EntryPoint = "SetPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool SetPrinter(IntPtr hPrinter, int level, ref IntPtr pPrinter, int command);
        [DllImport("winspool.Drv", SetLastError = true)]
        static extern bool ClosePrinter(IntPtr hPrinter);
        [DllImport("kernel32.dll")]
        static extern IntPtr GlobalLock(IntPtr handle);
        [DllImport("kernel32.dll")]
        static extern bool GlobalUnlock(IntPtr handle);
        [DllImport("kernel32.dll")]
        static extern IntPtr GlobalFree(IntPtr handle);

        public bool ChangePrinterSetting(string printerName, PrinterSettings settings)
        {
            IntPtr hDevMode = settings.GetHdevmode(settings.DefaultPageSettings);
            IntPtr hPrinter;
            if (!OpenPrinter(printerName, out hPrinter, IntPtr.Zero))
            {
                GlobalFree(hDevMode);
                return false;
            }
            try
            {
                IntPtr devMode = GlobalLock(hDevMode); // PRINTER_INFO_9: указатель на DEVMODE пользователя
                bool done = SetPrinter(hPrinter, 9, ref devMode, 0);
                GlobalUnlock(hDevMode);
                return done;
            }
            finally
            {
                ClosePrinter(hPrinter);
                GlobalFree(hDevMode);
            }
        }
    }
}
