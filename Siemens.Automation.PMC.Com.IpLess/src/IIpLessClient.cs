/*
 * A client contract that addresses one device by its MAC address. It can set the device's IP
 * configuration, make the device identify itself, query its details or reset it. It also reports
 * devices found on the network as an observable stream, and it is disposable.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public interface IIpLessClient : IDisposable
    {
        TimeSpan DefaultTimeout { get; set; }


        IPAddress NicAddress { get; }


        Task<bool> ConfigdataAsync(MacAddress macAddressOfRecipient,
                                   IPAddress ipAddress = null,
                                   IPAddress netmask = null,
                                   IPAddress gateway = null,
                                   CancellationToken token = default);


        Task<bool> IdentifyAsync(MacAddress macAddressOfRecipient, CancellationToken cancellationToken = default);


        Task<IDetailedDeviceInfo> QueryAsync(MacAddress macAddressOfRecipient, CancellationToken cancellationToken = default);


        Task<bool> ResetAsync(MacAddress macAddressOfRecipient, CancellationToken cancellationToken = default);


        IObservable<IBasicDeviceInfo> WhenDiscovered(CancellationToken token = default);
    }
}
