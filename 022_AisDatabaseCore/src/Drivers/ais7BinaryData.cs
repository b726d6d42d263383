/*
 * Two enums: whether a column driver is shown always or only with a reference, and a category for
 * binary data.
 */
using System.Security.Cryptography;
using AisDatabaseCore.dbObjects;
using AisLog;

namespace AisDatabaseCore.Drivers
{
    public enum ColDriverViewType
    {
        Always,
        WithReferenceOnly
    }

    public enum ais7BinaryDataType
    {
        Document,
        Image,
        Other
    }

}
