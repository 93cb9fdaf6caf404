using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.TD400;
using Stubs.Devices;
using Xunit;
using ConnectionState = Siemens.Automation.PMC.Com.Bluetooth.ConnectionState;

namespace Program.Tests
{
    /// <summary>
    /// The TD400 paths over Bluetooth run with the app (its Bluetooth layer, JobsBluetoothTests);
    /// here the type and its registration as the app's container makes them, and the passkey check,
    /// whose refusal the app's screens cannot give.
    /// </summary>
    public class TD400Tests
    {
        /// <summary>
        /// The TD400 with its factory passkey active (status at register 11, I&amp;M0 at 201), in the app's container;
        /// the user refuses the new PIN, so connecting fails.
        /// </summary>
        [Fact]
        public async Task Connect_fails_when_the_user_refuses_to_replace_the_factory_passkey()
        {
            using var host = DeviceHost.Start(DeviceFile.Parse("""
                { "td400": [ { "port": 0, "units": { "1": { "registers": { "11": 1, "12": [ 0, 0 ],
                    "201": [ 42, "3VW9011-0AA00       ", "SN0001          ", 1, { "hex": "56010000" }, 0, 0, 0, 0, 0 ] } } } } ] }
                """));
            var builder = new ContainerBuilder();
            builder.RegisterInstance<IBluetoothImplementation>(new Relay(host.Td400[0]));
            builder.RegisterInstance<IPasswordCheckFeedback>(new Refusal());
            using var container = ContainerHandler.BuildContainer(builder, addTD400: true);
            container.Resolve<FeatureToggle>().SkipValidateProductName().IsActive = true; // as the app sets it
            var project = container.Resolve<IProject>();
            var device = (IDevice)await project.Items.AddAsync(TD400.TypeId, new InMemoryDeviceStorage
            {
                Name = "TD400",
                ComInterfaceDataProvider = new BluetoothComInterfaceDataProvider { BluetoothName = "TD400", BluetoothAddress = "AA:BB:CC:DD:EE:FF" },
                DeviceInterfaceId = DeviceInterfaceId.Bluetooth,
            }, project.MasterData);

            await Assert.ThrowsAsync<PasswordExpiredException>(() => device.Runtime.StartAsync().WaitAsync(TimeSpan.FromSeconds(20)));
        }

        private sealed class Refusal : IPasswordCheckFeedback
        {
            public Task<(bool, uint)> UserFeedback() => Task.FromResult((false, 0u));
        }

        /// <summary>The Bluetooth link, reduced to handing each request to the stand-in's relay.</summary>
        private sealed class Relay(Td400Relay relay) : IBluetoothImplementation, IBluetoothDevice
        {
            public string Name => "TD400";
            public string Address => "AA:BB:CC:DD:EE:FF";
            public bool IsConnected => true;
            public Task<ConnectionState> ConnectAsync(IBluetoothDevice device) => Task.FromResult(ConnectionState.Connected);
            public Task DisconnectAsync(IBluetoothDevice device) => Task.CompletedTask;
            public IBluetoothDevice GetBluetoothDevice(string name, string address) => this;
            public Task<ConnectionState> PairDeviceAsync(IBluetoothDevice device) => Task.FromResult(ConnectionState.Paired);
            public IObservable<IBluetoothDevice> WhenDiscovered(CancellationToken token) => Observable.Empty<IBluetoothDevice>();
            public Task<byte[]> WriteAsync(IBluetoothDevice device, byte[] request) => Task.FromResult(relay.Answer(request)[4..]);
        }
    }
}
