/*
 * Reads a speed-mode switch from the process command line each time Turbo is accessed, defaulting
 * to false.
 */
using AisIssoCore.IssoShema;
using AisIssoEnum;
using AisLog;
using AisSysUtils;
using System;

namespace TorvoTra
{
    public class aisPcCalculateUtils
    {
        public static bool Turbo
        {
            get
            {
                bool ret = false;
                try
                {
                    // The first space-separated argument containing "turbo=" is parsed from its
                    // seventh character; a missing switch or an unparsable value gives false.
                    var parms = Environment.CommandLine.Split(' ');
                    foreach (var parm in parms)
                        if (parm.IndexOf("turbo=") != -1)
                            return bool.Parse(parm.Substring(6, parm.Length - 6));
                    return ret;
                }
                catch { return ret; }
            }
        }
    }
}
