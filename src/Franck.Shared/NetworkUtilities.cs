using System.Net.NetworkInformation;

namespace Franck.Shared
{
    // The state of the network.
    public static class NetworkUtilities
    {
        // Whether a network connection is available.
        public static bool IsConnectedToInternet()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
