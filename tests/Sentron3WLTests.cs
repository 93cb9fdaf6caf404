using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Stubs.Devices;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// A 3WL breaker over Ethernet (its COM35 module, Modbus TCP), with the stand-in as the breaker.
    /// </summary>
    public sealed class Sentron3WLTests : IDisposable
    {
        // Registers as 3WL.xml numbers them: 1 Type ("3WL"), 11..25 trip unit, modules (COM35 plugged)
        // and the demand period length, 26 and 28 versions, 30..36 network, 37..80 texts.
        private const string DeviceJson = @"{ ""modbusTcp"": [ { ""port"": 0, ""units"": { ""247"": { ""registers"": {
            ""1"": ""3WL                 "",
            ""11"": [ 0, 1, 1, 0, 3, 0, 0, 0, 0, 0, 256, 0, 256, 0, 15, 22017, 768, 22017, 512, 32512, 1, 65535, 65280, 512, 0, 1 ],
            ""37"": ""EQUIP-1         "",
            ""45"": ""3WL9111-0AT15-0AA0  "",
            ""55"": ""BREAKER-1           "",
            ""65"": ""Plant                           "" } } } } ] }";

        private readonly DeviceHost _host = DeviceHost.Start(DeviceFile.Parse(DeviceJson));
        private readonly IContainer _container = new ContainerBuilder().AddCoreSupport().AddDeviceSupport(Sentron3WL.TypeId)
            .AddProtocolSupport(ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId).Build();

        public void Dispose()
        {
            _container.Dispose();
            _host.Dispose();
        }

        private TcpComInterfaceDataProvider Provider => new TcpComInterfaceDataProvider(
            HostAddress.Parse("127.0.0.1"), TcpPort.FromInt(_host.ModbusTcp[0].EndPoint.Port), ModbusAddress.Default);

        private async Task<IDevice> AddDeviceAsync()
        {
            var project = _container.Resolve<IProject>();
            var storage = new InMemoryDeviceStorage { Name = "3WL", ComInterfaceDataProvider = Provider };
            return await project.Items.AddAsync<IDevice>(Sentron3WL.TypeId, storage);
        }

        [Fact]
        public async Task ReadAllParameters_reads_the_parameters_from_the_breaker()
        {
            var device = await AddDeviceAsync();
            var pollables = (await (await device.GetPropertiesAsync()).GetAllVisibleAsync<IPollable>()).ToList();
            var comInterface = _container.Resolve<IComInterfaceFactory>().Create(device.TypeId, DeviceInterfaceId.Ethernet, Provider);
            var read = new Dictionary<string, string>();
            var completed = new TaskCompletionSource();

            await device.Runtime.ExecuteDeviceActionAsync<IReadAllParametersDeviceActionInit>("ReadAllParameters", init =>
            {
                init.DataPoints = pollables;
                init.SetFactories(() => _container.Resolve<IProject>(), () => _container.ResolveKeyed<IDevice>(device.TypeId), () => comInterface);
                init.WhenDataPointRead().Subscribe(
                    c => read[c.Channel.Name] = c.Values.GetValue(c.Channel).RawValue,
                    e => completed.TrySetException(e),
                    () => completed.TrySetResult());
            });
            await completed.Task.WaitAsync(TimeSpan.FromSeconds(10));

            Assert.Equal("3WL9111-0AT15-0AA0", read["EnvCatalogTripUnit"].Trim());
            Assert.Equal("15", read["ParaDemandPeriodLength"]);
            Assert.Equal("127.0.0.1", read["Gateway"]);
        }

        [Fact]
        public async Task WriteParameters_writes_a_parameter_to_the_breaker()
        {
            var device = await AddDeviceAsync();
            var property = (await device.GetPropertiesAsync()).Get<IProperty>("ParaDemandPeriodLength");
            await Using.Async(device.Changes().Begin(), () => property.Value.SetValue("30"));
            var written = new List<string>();

            await device.Runtime.ExecuteDeviceActionAsync<IWriteParametersDeviceActionInit>("WriteParameters", init =>
            {
                init.AddRange(new[] { (IDataPointAddress)property });
                init.SetCallback(a => written.Add(a.Name));
            });

            Assert.Equal(new[] { "ParaDemandPeriodLength" }, written);
            var modbus = (await _container.Resolve<IModbusTcpCommunicationFactory>()
                .Create(IPAddress.Loopback, TcpPort.FromInt(_host.ModbusTcp[0].EndPoint.Port))
                .ConnectAsync(CancellationToken.None)).GetService<ICommunicationModbus>();
            var register = await modbus.ReadHoldingRegistersAsync(247, 25, 1, CancellationToken.None);
            Assert.Equal(new byte[] { 0, 30 }, register.Bytes);
        }
    }
}
