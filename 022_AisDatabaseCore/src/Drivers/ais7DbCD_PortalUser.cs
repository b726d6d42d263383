/*
 * Resolves portal user references into display text through the portal integration module, caching
 * results by source value. Convert checks the shared cache, calls convert on a miss and stores
 * what it returns. convert treats ints and "PortalUser:" strings as numeric keys and other strings
 * as GUIDs, and hands unresolved input to the base conversion as text.
 */
using System;
using System.Collections.Generic;
using System.Text;

using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class ais7DbCD_PortalUser: ais7DataColumnDriver
    {
        public override Type ResultValueType => typeof(string);

        /// <summary>
        /// Static and keyed by the raw source object; entries are never removed, so a fallback such
        /// as DefName stays cached for its key.
        /// </summary>
        static Dictionary<object, object> cache = new Dictionary<object, object>();
        private object convert(object source)
        {
            var module = aisAppCoordinator.Instance.GetModule<Ais7PortalIntegration.IaisPortalIntegration>();
            if (module == null)
                return Ais7PortalIntegration.ais7PortalUserInfo.DefName;

            if ((source is int || source is string && ((string)source).StartsWith("PortalUser:")))
            {
                // Example: "PortalUser:42" becomes "42" and is looked up as key 42 in the Auth
                // source; an int 42 takes the same path.
                string s = source.ToString().Replace("PortalUser:", "");
                try
                {
                    int keyUser = System.Convert.ToInt32(s);
                    return module.PortalUserInfo(keyUser, Ais7PortalIntegration.UserSource.Auth).ToString();
                }
                catch
                {
                    // An exception from parsing or from the lookup, e.g. for "PortalUser:abc",
                    // falls back to the source text.
                    return base.Convert(source == null ? "" : source.ToString());
                }
            }

            if (source is string )
            {
                if (!Guid.TryParse(source.ToString(), out Guid guidUser))
                    return base.Convert(source == null ? "" : source.ToString());

                try
                {
                    return module.PortalUserInfoByGuid(guidUser);
                }
                catch
                {
                    return base.Convert(source == null ? "" : source.ToString());
                }
            }
            return base.Convert(source == null ? "" : source.ToString());

        }

        public override object Convert(object source)
        {
            // Null skips the cache, because Dictionary keys can't be null.
            if (source == null)
                return convert(source);
            object value;
            lock (cache)
            {
                if (cache.TryGetValue(source, out value))
                    return value;
            }
            value = convert(source);

            lock (cache)
            {
                cache[source] = value;
            }
            return value;
        }
    }

    public class ais7DataColumnDriver_I_OTC_NAME_EXP : ais7DbCD_PortalUser
    {
    }

    public class ais7DataColumnDriver_V_OTC_LAST_NAME_EXP : ais7DbCD_PortalUser
    {
    }

    public class ais7DataColumnDriver_I_CHECKPOINT_NAME_EXP : ais7DbCD_PortalUser
    {
    }

    public class ais7DataColumnDriver_V_RATING_CURATOR : ais7DbCD_PortalUser
    {
    }

    public class ais7DataColumnDriver_fn_Rating_CURATOR : ais7DbCD_PortalUser
    {
    }

    public class ais7DataColumnDriver_I_CHANGES_PORTALUSER : ais7DbCD_PortalUser
    {
    }
}
