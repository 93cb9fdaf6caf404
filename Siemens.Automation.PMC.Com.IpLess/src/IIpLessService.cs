/*
 * A service contract that connects the devices described by a parameter object and disconnects any
 * number of devices by MAC address.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public interface IIpLessService : IDisposable
    {
        Task ConnectAsync(IIpLessServiceParameter parameter, CancellationToken token);


        Task DisconnectAsync(params MacAddress[] macAddresses);
    }
}
