using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PAC3200;
using Stubs.Devices;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// A PAC3200 in a project, its Ethernet interface pointing at the stand-in (Modbus TCP, unit 247).
    /// </summary>
    public sealed class PAC3200Tests : IDisposable
    {
        private DeviceHost _host;
        private readonly IContainer _container = new ContainerBuilder().AddCoreSupport()
            .AddDeviceSupport(PAC3200.TypeId, Siemens.Automation.PMC.Device.PAC3200T.PAC3200T.TypeId,
                Siemens.Automation.PMC.Device.PAC3220.PAC3220.TypeId, Siemens.Automation.PMC.Device.PAC3120.PAC3120.TypeId)
            .AddProtocolSupport(ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId).Build();

        public void Dispose()
        {
            _container.Dispose();
            _host?.Dispose();
        }

        /// <summary>
        /// The stand-in meter: product name (FC43 object 1), IM0 at 301, status and identifiers at
        /// 201..230, V_LN avg at 1.
        /// </summary>
        private async Task<IDevice> AddMeterAsync(string productName, string orderNumber)
        {
            _host = DeviceHost.Start(DeviceFile.Parse($@"{{ ""modbusTcp"": [ {{ ""port"": 0, ""units"": {{ ""247"": {{
                ""deviceIdentification"": {{ ""1"": ""{productName}"" }},
                ""registers"": {{
                  ""1"": {{ ""float"": 230.5 }},
                  ""201"": [ 0, 0, ""{"Plant A",-32}"", ""{"Room 1",-22}"", 1 ],
                  ""301"": [ 42, ""{orderNumber,-20}"", ""{"SN0001",-16}"", 1, {{ ""hex"": ""56020400"" }}, 0, 0, 0, {{ ""hex"": ""0101"" }}, 0 ] }} }} }} }} ] }}"));
            var project = _container.Resolve<IProject>();
            var storage = new InMemoryDeviceStorage
            {
                Name = "Meter",
                ComInterfaceDataProvider = new TcpComInterfaceDataProvider(HostAddress.Parse("127.0.0.1"),
                    TcpPort.FromInt(_host.ModbusTcp[0].EndPoint.Port), ModbusAddress.Default),
            };
            return (IDevice)await project.Items.AddAsync(PAC3200.TypeId, storage, project.MasterData);
        }

        [Fact]
        public async Task Connect_checks_product_name_and_im0_and_takes_the_device_values()
        {
            var device = await AddMeterAsync("PAC3200", "7KM2111-1BA00-3AA0");

            using var connection = await device.Runtime.StartAsync();

            var properties = await device.GetPropertiesAsync();
            Assert.Equal("7KM2111-1BA00-3AA0", properties.Get<IProperty>("Variant").Value.ToStorageString());
            Assert.Equal("Plant A", properties.Get<IProperty>("PlantIdentifier").Value.ToStorageString().TrimEnd());
        }

        [Theory]
        [InlineData("PAC4200", "7KM2112-0BA00-3AA0", DeviceValidationError.UnknownDeviceType)]
        [InlineData("PAC3200", "7KM9999-0AA00-0AA0", DeviceValidationError.UnknownOrderNumber)]
        public async Task Connect_refuses_a_wrong_product_name_or_order_number(string productName, string orderNumber, DeviceValidationError error)
        {
            var device = await AddMeterAsync(productName, orderNumber);

            var e = await Assert.ThrowsAsync<DeviceValidationException>(() => device.Runtime.StartAsync());
            Assert.Equal(error, e.Error);
        }

        [Fact]
        public async Task Measured_voltage_arrives_through_the_runtime()
        {
            var device = await AddMeterAsync("PAC3200", "7KM2112-0BA00-3AA0");
            var voltage = (await device.GetChannelsAsync()).Get<IPollable>("V_LN/Inst/Value/AVG");

            using var connection = await device.Runtime.StartAsync();
            var values = await device.Runtime.WhenDataAvailable(voltage, TimeSpan.FromSeconds(1)).FirstAsync().Timeout(TimeSpan.FromSeconds(10));

            Assert.Equal(230.5, values.Values.GetDoubleValue(voltage));
        }
    }
}
