using System;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;
using Stubs.Devices;
using Xunit;

namespace Program.Tests;

/// <summary>
/// IpLess through the client the container hands out, with the stand-in as the device. The tests
/// share UDP ports 17008 and 17009, so they run one after the other in the IpLess collection.
/// </summary>
[Collection("IpLess")]
public sealed class IpLessTests : IDisposable
{
    private readonly DeviceHost _host;
    private readonly Autofac.IContainer _container;
    private readonly IIpLessClient _client;

    public IpLessTests()
    {
        // The client sends to the stand-in on the loopback instead of broadcasting.
        Environment.SetEnvironmentVariable("IPLESS_BROADCAST_ADDRESS", "127.0.0.1");
        _host = DeviceHost.Start(DeviceFile.Parse("""
            { "ipLess": { "devices": [ { "mac": "02:00:00:00:00:01", "ip": "127.0.0.5", "orderNumber": "ORDER-PAC3200",
                                         "firmwareVersion": "V2.4.0", "bootloaderVersion": "V1.0.0" } ] } }
            """));
        _container = new ContainerBuilder().AddCoreSupport().AddProtocolSupport(IpLess.ProtocolId).Build();
        _client = _container.Resolve<IIpLessClient>();
    }

    public void Dispose()
    {
        _client.Dispose();
        _container.Dispose();
        _host.Dispose();
    }

    private async Task<IBasicDeviceInfo> DiscoverAsync() => (await _client.WhenDiscovered().ToList()).Single();

    [Fact]
    public async Task Configdata_changes_the_ip()
    {
        var device = await DiscoverAsync();

        Assert.True(await _client.ConfigdataAsync(device.MacAddress, IPAddress.Parse("127.0.0.6")));
        Assert.Equal(IPAddress.Parse("127.0.0.6"), (await DiscoverAsync()).IpAddress);
    }

    [Fact]
    public async Task A_receive_pending_when_the_listener_closes_ends()
    {
        using var cancel = new System.Threading.CancellationTokenSource();
        IUdpListener listener = new UdpListenerSocket(IPAddress.Loopback, UdpPort.FromInt(17010), null);
        var receive = listener.ReceiveMessageFromAsync(IPAddress.Any, UdpPort.FromInt(0), cancel.Token);

        cancel.Cancel();
        listener.Dispose();

        Assert.Same(receive, await Task.WhenAny(receive, Task.Delay(5000)));
        Assert.True(receive.IsCanceled);
    }
}
