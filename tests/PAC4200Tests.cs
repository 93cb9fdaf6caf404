using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PAC4200;
using Siemens.Automation.PMC.Device.PAC4200.ParameterSet;
using Stubs.Devices;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// A PAC4200 added to a project the way the app adds it (TCP interface with the slot 1 gateway
    /// port), with the stand-in as the meter and as its RS485 gateway port.
    /// </summary>
    public sealed class PAC4200Tests : IDisposable
    {
        // Registers of a PAC4200 as its parameter set numbers them: IM0 (order number, serial,
        // firmware V3.0.0), plant/location/connection type, diagnostics and status, the last message
        // oid, the warning levels (DeviceStart = alarm, TariffSwitch = warning, limits left at information)
        // and a voltage; the third message: limit 1 over on the active power L2 (source 7), 251.75.
        private const string Unit = @"{
            ""deviceIdentification"": { ""1"": ""PAC4200"" },
            ""registers"": {
              ""1"": { ""float"": 231.5 },
              ""201"": [ 0, 0 ], ""209"": { ""uint32"": 3 },
              ""1001"": [ 42, ""7KM4200-0AA00-0AA0  SERIAL0000000001"", 1, { ""hex"": ""56030000"" }, 0, 0, 0, { ""hex"": ""0101"" }, 0 ],
              ""1031"": [ ""Plant                           Location              "", 0 ],
              ""1701"": { ""hex"": ""020000000000000000000000010000000000000000000000000000000000000000000000"" }
            },
            ""dataLogs"": { ""1"": [
              { ""oid"": 1, ""data"": ""00000001 5F5E1000 0001 0000 0000 8000"" },
              { ""oid"": 2, ""data"": ""00000002 5F5E1010 000F 0000 0000 8004 0000 0001"" },
              { ""oid"": 3, ""data"": ""00000003 5F5E1020 000A 0000 0001 8006 0007 437BC000"" } ] } }";

        private readonly DeviceHost _host = DeviceHost.Start(DeviceFile.Parse($@"{{ ""modbusTcp"": [
            {{ ""port"": 0, ""units"": {{ ""247"": {Unit} }} }},
            {{ ""port"": 0, ""units"": {{ ""5"": {Unit} }} }} ],
            ""modbusRtuTcp"": [ {{ ""port"": 0, ""units"": {{ ""5"": {Unit} }} }} ] }}"));

        private readonly IContainer _container = new ContainerBuilder().AddCoreSupport()
            .AddDeviceSupport(PAC4200.TypeId)
            .AddProtocolSupport(ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId).Build();

        public void Dispose()
        {
            _container.Dispose();
            _host.Dispose();
        }

        private async Task<(IProject, IDevice)> AddMeterAsync(int gatewayPort = 17002)
        {
            var project = _container.Resolve<IProject>();
            var storage = new InMemoryDeviceStorage
            {
                Name = "PAC4200",
                ComInterfaceDataProvider = new TcpComInterfaceDataProvider(HostAddress.Parse("127.0.0.1"),
                    TcpPort.FromInt(_host.ModbusTcp[0].EndPoint.Port), ModbusAddress.Default, default,
                    TcpPort.FromInt(gatewayPort)),
            };
            return (project, (IDevice)await project.Items.AddAsync(PAC4200.TypeId, storage, project.MasterData));
        }

        private static async Task<ChannelValue> ReadAsync(IDevice device, IPollable pollable)
        {
            var values = await device.Runtime.WhenDataAvailable(pollable, TimeSpan.FromMilliseconds(100)).FirstAsync();
            return values.Values.GetValue(pollable, CultureInfo.InvariantCulture, NodaTime.DateTimeZone.Utc);
        }

        [Fact]
        public async Task Message_log_is_read_up_to_the_last_oid_and_entries_get_their_texts()
        {
            var (_, device) = await AddMeterAsync();
            using var connection = await device.Runtime.StartAsync();
            var lastOid = await (await device.GetChannelsAsync()).GetByUniformNameAsync<IPollable>("last_messages_oid");
            var oid = (await ReadAsync(device, lastOid)).RawValue;

            var entries = new List<IMessageLogEntry>();
            await device.Runtime.ExecuteDeviceActionAsync<IReadMessageLogDeviceActionInit>("ReadMessageLog", init =>
            {
                init.Range = EventOidRange.From(EventOid.Invalid, EventOid.Parse(oid), 50);
                init.WhenMessageRead.Subscribe(entries.Add);
            });

            var resolver = new DeviceMessageTextResolver(device, null, CultureInfo.InvariantCulture);
            var texts = await Task.WhenAll(entries.Select(x => x.GetTextAsync(resolver)));
            Assert.Equal(new[] { "Device started", "Tariff switched from 1 to 2", "Limit 1 violated: Active power L2 above limit, 251.75 W" }, texts);
            Assert.Equal(new[] { EventSeverity.Alarm, EventSeverity.Warning, EventSeverity.Information }, entries.Select(x => x.Severity));
        }

        /// <summary>
        /// Modbus gateway: Modbus TCP to the gateway port with the serial address as unit id; serial
        /// gateway: bare RTU frames over TCP to the gateway port.
        /// </summary>
        [Theory]
        [InlineData(SerialProtocol.ModbusGateway)]
        [InlineData(SerialProtocol.SerialGateway)]
        public async Task Serial_meter_behind_the_gateway_port_answers_through_the_gateway(SerialProtocol protocol)
        {
            var port = protocol == SerialProtocol.ModbusGateway ? _host.ModbusTcp[1].EndPoint.Port : _host.ModbusRtuTcp[0].EndPoint.Port;
            var (project, gateway) = await AddMeterAsync(port);
            await Using.Async(gateway.Changes().Begin(), async () =>
            {
                var properties = await gateway.GetPropertiesAsync();
                properties.Get<IProperty>("Slot1_PluggedModule").Value.SetValue((int)ModuleType.RS485);
                properties.Get<IProperty>("Slot1_PacRS485_Protocol").Value.SetValue((int)protocol);
            });
            var storage = new InMemoryDeviceStorage
            {
                Name = "Serial PAC4200",
                DeviceInterfaceId = DeviceInterfaceId.Rs485,
                ComInterfaceDataProvider = new DeviceAddressComInterfaceDataProvider(new ModbusAddress(5)),
            };
            var meter = (IDevice)await project.Items.AddAsync(PAC4200.TypeId, storage, gateway);
            await (await gateway.GetLinksAsync()).AddAsync(meter.ObjectId, RelationId.GatewayChildren);

            using var connection = await meter.Runtime.StartAsync();
            var voltage = (await meter.GetChannelsAsync()).Get<IPollable>("V_LN/Inst/Value/AVG");

            Assert.Equal("231.5", (await ReadAsync(meter, voltage)).RawValue);
        }
    }
}
