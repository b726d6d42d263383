using Ais7Admin;
using System.ServiceModel;

namespace AisRCon
{
    public enum ConnectState
    {
        NotConnected,
        Connecting,
        Connected,
        Error
    }
}
