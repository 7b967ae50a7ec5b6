#region Imports

using System.Net;
using System.Net.Sockets;

#endregion

namespace WELVOVIO.Framework.Core.Common
{
    /// <summary>
    /// Extra functionality to be used with System.Net.Dns.
    /// </summary>
    public class DNSUtility
    {
        #region Methods

        /// <summary>
        /// Retrieves the addresses associated with this computer.
        /// </summary>
        /// <returns></returns>
        public static IPAddress[] GetIPAddresses()
        {
            return Dns.GetHostEntry(Dns.GetHostName()).AddressList;
        }
        #endregion
    }
}
