/*
 * Turns a long key into S_SORG text. aisKeyInfoClient gives the S_SORG code, and the database
 * reference lookup returns the text from the column that the S_SORG table driver names as its
 * value column. The result is cached per key, and four subclasses reuse the driver unchanged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AisModuleCore;
using AisSysUtils;

namespace AisDatabaseCore.Drivers
{
    public class ais7DbCD_Kor : ais7DataColumnDriver
    {
        /// <summary>
        /// Static, so one cache serves every instance and subclass; entries are never removed,
        /// including the placeholder stored for unknown keys.
        /// </summary>
        static Dictionary<long, string> cache = new Dictionary<long, string>();

        public override Type ResultValueType => typeof(string);

        public override object Convert(object source)
        {
            if (source is long)
            {
                // The lock covers only the check and, later, the store, so two threads that miss
                // on the same key may both run the lookups; the later store wins.
                lock (cache)
                    if (cache.ContainsKey((long)source))
                        return cache[(long)source];

                int c_sorg = new aisKeyInfoClient().GetKeyOrg((long)source);
                // A GetKeyOrg result of -1 yields a fixed placeholder text instead of a table
                // lookup.
                string value = c_sorg == -1 ? "[не определена]" :
                    aisAppCoordinator.Instance.GetModule<IaisDatabase>().
                        GetReferenceTableValue("S_SORG", c_sorg, (int)aisDataTableDriver.Create("S_SORG").valueColumn);

                lock (cache)
                    cache[(long)source] = value;
                return value;
            }

            // Null becomes an empty string; any other non-long value, an int included, is passed
            // as its ToString form.
            return base.Convert(source == null ? "" : source.ToString());

        }

    }

    public class ais7DataColumnDriver_I_CHECKPOINT_KOR : ais7DbCD_Kor
    {
    }

    public class ais7DataColumnDriver_I_OTC_KOR : ais7DbCD_Kor
    {
    }

    public class ais7DataColumnDriver_V_OTC_LAST_KOR : ais7DbCD_Kor
    {
    }

    public class ais7DataColumnDriver_V_RATING_KOR : ais7DbCD_Kor
    {
    }

}
