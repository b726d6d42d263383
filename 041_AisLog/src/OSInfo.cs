/*
 * Detects the host OS once, at construction: Windows if the windir variable holds a path with a
 * backslash naming an existing directory, else Linux if /proc/sys/kernel/ostype starts with
 * "Linux", else macOS if the SystemVersion plist exists. Any other host makes the constructor
 * throw, and so does a /proc ostype file that does not name Linux. Only the Windows result is
 * exposed.
 */
using System;
using System.Linq;
using System.IO;

namespace AisLog
{
    public class OSInfo
    {
        /// <summary>
        /// Set by its field initializer, so it already holds the variable's value when the
        /// constructor body checks it.
        /// </summary>
        string windir = Environment.GetEnvironmentVariable("windir"); 
        private bool _isWindows { get; set; } = false;
        private bool _isLinux { get; set; } = false;
        private bool _isMacOsX { get; set; } = false;


        public OSInfo()
        {
            if(!string.IsNullOrEmpty(windir) 
                && windir.Contains(@"\") 
                && Directory.Exists(windir)) {
                this._isWindows = true;
            }
            else if(File.Exists(@"/proc/sys/kernel/ostype"))
            {
                var osType = File.ReadAllText(@"/proc/sys/kernel/ostype");
                if (osType.StartsWith("Linux", StringComparison.OrdinalIgnoreCase))
                {
                    this._isLinux = true;
                }else
                    throw new Exception("UnsupportedPlatformException: Данная платформа не поддерживается приложенем");
            }
            else if (File.Exists(@"/System/Library/CoreServices/SystemVersion.plist"))
            {
                this._isMacOsX = true;
            }
            else
            {
                throw new Exception("UnsupportedPlatformException: Данная платформа не поддерживается приложенем");
            }
        }

        public bool IsWindows()
        {
            return this._isWindows;
        }

    }
}
