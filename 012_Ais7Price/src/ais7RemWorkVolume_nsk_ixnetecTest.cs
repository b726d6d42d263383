/*
 * Smoke test that builds every class in its assembly deriving, directly or indirectly, from
 * ais7RemWorkVolume_nsk_ixnetec, and prints each one's IsNesessary result and Calculate volume for
 * one structure.
 */
using Ais7Price;
using AisDatabaseCore;
using AisIssoCore;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using System;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Ais7Price
{
    public class ais7RemWorkVolume_nsk_ixnetecTest
    {
        public static void test(int cIsso)
        {
            foreach (Type tp in Assembly.GetAssembly(typeof(ais7RemWorkVolume_nsk_ixnetec)).GetTypes().ToList().Where(i=>i.IsSubclassOf(typeof(ais7RemWorkVolume_nsk_ixnetec))))
            {
                Console.Write("Sart to check " + tp.ToString());
                // The null argument list selects the parameterless constructor. An exception from
                // any class stops the loop.
                ais7RemWorkVolume_nsk_ixnetec exemplar = (ais7RemWorkVolume_nsk_ixnetec)Activator.CreateInstance(tp, null);
                bool flg = exemplar.IsNesessary(cIsso);
                double volume = exemplar.Calculate(cIsso);
                // A NaN volume prints as NaN.
                Console.WriteLine(String.Format("\t passed ({0}, {1})",flg, volume.ToString("f3")));
            }
        }
    }
}
