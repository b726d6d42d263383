using System;
using System.Diagnostics;

namespace AisSysUtils
{
    public static class aisWindows
    {
        /// <summary>
        /// Разрешает прослушивание http://+:port/ без прав администратора (http.sys, netsh).
        /// Вне Windows (Mono) http.sys нет, резервировать нечего.
        /// </summary>
        public static void AddUrlAcl(int port)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            var psi = new ProcessStartInfo("netsh", $"http add urlacl url=http://+:{port}/ sddl=D:(A;;GX;;;WD)")
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using (var p = Process.Start(psi))
                p.WaitForExit();
        }
    }
}
