using System;
using System.Globalization;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Stubs.Devices;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// A 3VA added as the app adds it (Modbus TCP host, port and unit address), with the stand-in as
    /// the breaker: unit 5 on one TCP endpoint, as behind a gateway.
    /// </summary>
    public sealed class Sentron3VATests : IDisposable
    {
        private readonly IContainer _container = new ContainerBuilder().AddCoreSupport()
            .AddDeviceSupport(Sentron3VA.TypeId).AddProtocolSupport(ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId).Build();
        private DeviceHost _host;

        public void Dispose()
        {
            _container.Dispose();
            _host?.Dispose();
        }

        /// <summary>
        /// Breaker I&amp;M0 at register 1 (order number, serial, firmware V1.2.3); status word at 301:
        /// in operating position, tripped, trip reason 1 (long time).
        /// </summary>
        private async Task<IDevice> AddBreakerAsync(string orderNumber)
        {
            _host = DeviceHost.Start(DeviceFile.Parse($$"""
                { "modbusTcp": [ { "port": 0, "units": { "5": { "registers": {
                    "1": [ 42, "{{orderNumber,-20}}", "SN0001          ", 1, { "hex": "56010203" }, 0, 0, 0, 0, 0 ],
                    "301": [ 3344, 0, 65535, 0, 0, 0, 0, 0 ] } } } } ] }
                """));
            var storage = new InMemoryDeviceStorage
            {
                Name = "3VA",
                ComInterfaceDataProvider = new TcpComInterfaceDataProvider(HostAddress.Parse("127.0.0.1"),
                    TcpPort.FromInt(_host.ModbusTcp[0].EndPoint.Port), new ModbusAddress(5)),
            };
            var project = _container.Resolve<IProject>();
            return (IDevice)await project.Items.AddAsync(Sentron3VA.TypeId, storage, project.MasterData);
        }

        [Fact]
        public async Task Connect_accepts_an_order_number_with_a_variant()
        {
            var device = await AddBreakerAsync("3VA2025-5HL3");

            using var connection = await device.Runtime.StartAsync();

            var properties = await device.GetPropertiesAsync();
            Assert.Equal("3VA2025-5HL3", properties.Get<IProperty>("MLFB").Value.ToStorageString());
        }

        [Fact]
        public async Task Connect_refuses_an_order_number_without_a_variant()
        {
            var device = await AddBreakerAsync("3VA2040-5HL3");

            var e = await Assert.ThrowsAsync<DeviceValidationException>(() => device.Runtime.StartAsync());
            Assert.Equal(DeviceValidationError.UnknownOrderNumber, e.Error);
        }

        [Fact]
        public async Task Status_display_gives_state_and_trip_reason()
        {
            var device = await AddBreakerAsync("3VA2025-5HL3");
            var display = _container.ResolveKeyed<IBreakerStatusDisplay>(Sentron3VA.TypeId);
            var updated = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            using var registration = await display.RegisterAsync(device, values =>
                Task.Run(async () => { if (await display.UpdateChangedValuesAsync(values)) { updated.TrySetResult(true); } }));
            using var connection = await device.Runtime.StartAsync();
            await updated.Task.WaitAsync(TimeSpan.FromSeconds(20));

            Assert.Equal(StateOfCircuitBreaker.Tripped, display.DisplayedBreakerState.StateOfCircuitBreaker);
            Assert.Equal(ReleaseReason.LongtimeRelease, display.DisplayedBreakerState.ReleaseReason);
            Assert.Equal("Tripped, connected position. Trip", display.GetBreakerStateText(CultureInfo.InvariantCulture));
            Assert.Equal("Overload (L)", display.GetTripReasonText(CultureInfo.InvariantCulture));
        }
    }
}
