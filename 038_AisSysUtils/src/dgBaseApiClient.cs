/*
 * Builds the API root for these clients from an application argument named dgapiaddress when one
 * is given, otherwise from a fixed default address.
 */
using AisModuleCore;
using System;
using System.Linq;

namespace AisSysUtils
{
    public abstract class dgBaseApiClient : aisBaseApiClient
    {
        protected override string baseAddress
        {
            get
            {
                string pStart = "dgapiaddress=";
                // The prefix match is case-insensitive and the first matching argument wins; for
                // example, "DgApiAddress=host:8080" yields "host:8080/api/".
                return (aisAppCoordinator.Instance != null && aisAppCoordinator.Instance.AppArgs != null && aisAppCoordinator.Instance.AppArgs.Any(i => i.ToLower().StartsWith(pStart))) ? aisAppCoordinator.Instance.AppArgs.First(i => i.ToLower().StartsWith(pStart)).Substring(pStart.Length) + "/api/" : "https://contracts-service.example/api/";
            }
        }

    }
}
