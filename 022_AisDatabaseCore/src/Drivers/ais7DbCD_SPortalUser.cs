/*
 * Turns a user number, given as an int or a digit string, into "Name (Email)" text from the portal
 * module's AisUsers source, and caches the result per number. Other inputs go to the base
 * conversion as text.
 */
using System;
using System.Collections.Generic;
using System.Text;

using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class ais7DbCD_SPortalUser : ais7DataColumnDriver
    {
        static Dictionary<int, string> cache = new Dictionary<int, string>();

        public override Type ResultValueType => typeof(string);
        
        public override object Convert(object source)
        {
            int result = -1;
            if (source is int || source is string && int.TryParse((string)source, out result))
            {
                // For an int source the || short-circuit skips TryParse and leaves -1, so the
                // number is taken from the source here.
                if (result == -1 && source is int)
                    result = (int)source;

                lock (cache)
                    if (cache.ContainsKey(result))
                        return cache[result];

                // The placeholder stays when the module is absent or returns no user, and it is
                // cached like a real name.
                string value = "[не определен]";
                var module = aisAppCoordinator.Instance.GetModule<Ais7PortalIntegration.IaisPortalIntegration>();

                if (module != null)
                {
                    try
                    {
                        var userInfo = module.PortalUserInfo(result, Ais7PortalIntegration.UserSource.AisUsers);
                        value = (userInfo == null) ? "[не определен]" : userInfo.Name + " (" + userInfo.Email + ")";
                    }
                    catch
                    {
                        // After an exception the placeholder is returned without caching, so a
                        // later call tries the lookup again.
                        return value;
                    }
                }

                lock (cache)
                    cache[result] = value;
                return value;
            }

            return base.Convert(source == null ? "" : source.ToString());

        }
    }

    public class ais7DataColumnDriver_V_RATING_PERFORMER : ais7DbCD_SPortalUser
    {
    }

    public class ais7DataColumnDriver_fn_Rating_PERFORMER : ais7DbCD_SPortalUser
    {
    }
}
