using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Stubs.Devices;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// A COM800 on a Modbus TCP endpoint (unit 247) with a 3VA behind it as unit 5 on the same
    /// endpoint, as the app adds and reaches them.
    /// </summary>
    public sealed class COMx00Tests : IDisposable
    {
        // COM800 (BDS.xml): I&M0 at 1, I&M1 at 101, state at 201, active breakers 0..3 at 301
        // (one entry: 3VA, unit 5, available and in configuration; three empty) and 4..7 at 401.
        // 3VA (MCCB.xml): I&M0 at 1; status word at 301 (tripped, long time).
        private static readonly string DeviceJson = $$"""
            { "modbusTcp": [ { "port": 0, "units": {
                "247": { "deviceIdentification": { "1": "COM800" }, "registers": {
                    "1": [ 42, "{{"3VW9011-0AT40",-20}}", "SN-COM-0001     ", 1, { "hex": "56020000" }, 0, 0, 0, 0, 0 ],
                    "101": [ "{{"Plant A",-32}}", "{{"Room 1",-22}}" ],
                    "201": [ 0, 0, 0, 0 ],
                    "301": [ "{{"3VA2025-5HL3",-20}}", "SN0001          ", { "hex": "050300{{new string('F', 234)}}" } ],
                    "401": { "hex": "{{new string('F', 312)}}" } } },
                "5": { "registers": {
                    "1": [ 42, "{{"3VA2025-5HL3",-20}}", "SN0001          ", 1, { "hex": "56010203" }, 0, 0, 0, 0, 0 ],
                    "301": [ 3344, 0, 65535, 0, 0, 0, 0, 0 ] } } } } ] }
            """;

        private readonly DeviceHost _host = DeviceHost.Start(DeviceFile.Parse(DeviceJson));
        private readonly IContainer _container = new ContainerBuilder().AddCoreSupport()
            .AddDeviceSupport(COM100.TypeId, COM800.TypeId, Sentron3VA.TypeId)
            .AddProtocolSupport(ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId).Build();

        public void Dispose()
        {
            _container.Dispose();
            _host.Dispose();
        }

        private async Task<IDevice> AddCom800Async(IProject project)
        {
            var storage = new InMemoryDeviceStorage
            {
                Name = "COM800",
                ComInterfaceDataProvider = new TcpComInterfaceDataProvider(HostAddress.Parse("127.0.0.1"),
                    TcpPort.FromInt(_host.ModbusTcp[0].EndPoint.Port), ModbusAddress.Default),
            };
            return (IDevice)await project.Items.AddAsync(COM800.TypeId, storage, project.MasterData);
        }

        [Fact]
        public async Task ReadBreaker_lists_the_breakers_and_a_listed_breaker_shows_state_and_trip_reason()
        {
            var com800 = await AddCom800Async(_container.Resolve<IProject>());
            var entries = new List<BreakerEntry>();

            await com800.Runtime.ExecuteDeviceActionAsync<IReadBreakerDeviceActionInit>("ReadBreaker",
                init => init.WhenBreakerRead.Subscribe(entries.Add));

            var entry = Assert.Single(entries);
            Assert.Equal(5, entry.UnitAddress);
            Assert.Equal("3VA2025-5HL3", entry.OrderNumber);

            // As the COMx00 overview creates a listed breaker: a 3VA reached through the gateway.
            var breaker = (IDevice)await _container.Resolve<IProjectItemFactory>().CreateAsync(Sentron3VA.TypeId,
                new InMemoryDeviceStorage { ComInterfaceDataProvider = new GatewayComInterfaceDataProvider(com800, new ModbusAddress(entry.UnitAddress)) });
            var display = _container.ResolveKeyed<IBreakerStatusDisplay>(Sentron3VA.TypeId);
            var updated = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            using var registration = await display.RegisterAsync(breaker, values =>
                Task.Run(async () => { if (await display.UpdateChangedValuesAsync(values)) { updated.TrySetResult(true); } }));
            using var connection = await breaker.Runtime.StartAsync();
            await updated.Task.WaitAsync(TimeSpan.FromSeconds(20));

            Assert.Equal(StateOfCircuitBreaker.Tripped, display.DisplayedBreakerState.StateOfCircuitBreaker);
            Assert.Equal(ReleaseReason.LongtimeRelease, display.DisplayedBreakerState.ReleaseReason);
        }

        [Fact]
        public async Task Breaker_linked_under_the_COM800_connects_through_it_with_its_order_number_checked()
        {
            var project = _container.Resolve<IProject>();
            var com800 = await AddCom800Async(project);
            // As the app adds a breaker from the overview: port 502 and the unit address; the
            // gateway link makes it use the COM800's connection instead.
            var storage = new InMemoryDeviceStorage
            {
                Name = "3VA",
                ComInterfaceDataProvider = new TcpComInterfaceDataProvider(HostAddress.Parse("127.0.0.1"), TcpPort.Modbus, new ModbusAddress(5)),
            };
            var breaker = (IDevice)await project.Items.AddAsync(Sentron3VA.TypeId, storage, com800);
            await (await com800.GetLinksAsync()).AddAsync(breaker.ObjectId, RelationId.GatewayChildren);

            using var connection = await breaker.Runtime.StartAsync();

            var properties = await breaker.GetPropertiesAsync();
            Assert.Equal("3VA2025-5HL3", properties.Get<IProperty>("MLFB").Value.ToStorageString());
        }
    }
}
