using System.Linq;
using System.Net.NetworkInformation;

namespace SolriTia.UserManager
{
    /// <summary>
    /// Identifies this machine by its first network adapter that has a hardware address (loopback
    /// and tunnels skipped): the registration is bound to the adapter's id (host id) or its MAC.
    /// </summary>
    public static class NetworkAdapter
    {
        private static NetworkInterface GetAdapter()
        {
            return NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(adapter =>
                adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                adapter.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                adapter.GetPhysicalAddress().GetAddressBytes().Length > 0);
        }

        /// <summary>
        /// The adapter's hardware address as hex digits without separators; "" without an adapter.
        /// </summary>
        public static string GetMacAddress()
        {
            NetworkInterface adapter = GetAdapter();
            return adapter == null ? "" : adapter.GetPhysicalAddress().ToString();
        }

        /// <summary>
        /// The adapter's id in lower case; "" without an adapter.
        /// </summary>
        public static string GetHostID()
        {
            return GetHostID_Without_ToLower().ToLower();
        }

        /// <summary>
        /// The adapter's id as the system gives it (on Windows a GUID in braces); "" without an adapter.
        /// </summary>
        public static string GetHostID_Without_ToLower()
        {
            NetworkInterface adapter = GetAdapter();
            return adapter == null ? "" : adapter.Id;
        }
    }
}
