using System;

namespace Siemens.Automation.PMC.Core.Com
{
    /// <summary>
    /// A refused connection change; IsDhcp tells that the device takes its address from DHCP.
    /// </summary>
    public class ChangeConnectionException : Exception
    {
        public bool IsDhcp { get; }

        public ChangeConnectionException(bool isDhcp)
        {
            IsDhcp = isDhcp;
        }
    }
}
