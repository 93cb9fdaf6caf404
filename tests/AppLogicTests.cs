using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Autofac;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC._Interfaces;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.PAC2200;
using Siemens.Automation.PMC.Device.PAC3200;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WA;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.TD400;
using Siemens.Automation.PMC.Storage.Splx;
using Stubs.Devices;
using SaveOptions = Siemens.Automation.PMC.Core.Project.SaveOptions;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The app's common logic (009) through the container the app builds, with the stand-in as the
    /// devices. ProjectHandler keeps one project per process, and the search shares the IpLess UDP
    /// ports, so these tests run one after the other in the IpLess collection.
    /// </summary>
    [Collection("IpLess")]
    public sealed class AppLogicTests : IDisposable
    {
        // PAC3200 on Modbus TCP unit 247: product name, IM0 at 301, identifiers at 201, V_LN and
        // V_LL averages at 1 and 3.
        private const string MeterJson = """
            { "modbusTcp": [ { "port": 0, "units": { "247": { "deviceIdentification": { "1": "PAC3200" }, "registers": {
                "1": [ { "float": 230.5 }, { "float": 399.2 } ],
                "201": [ 0, 0, "Plant A                         ", "Room 1                ", 1 ],
                "301": [ 42, "7KM2112-0BA00-3AA0  ", "SN0001          ", 1, { "hex": "56020400" }, 0, 0, 0, { "hex": "0101" }, 0 ] } } } } ] }
            """;

        private readonly string _dir = Directory.CreateTempSubdirectory().FullName;
        private readonly string _path;
        private readonly IContainer _container = ContainerHandler.BuildContainer(new ContainerBuilder(), addTD400: true, platformSupport: null);
        private DeviceHost _host;

        public AppLogicTests()
        {
            _path = Path.Combine(_dir, "Project.splx");
            ProjectHandler.ClearProject();
        }

        public void Dispose()
        {
            ProjectHandler.ClearProject();
            _container.Dispose();
            _host?.Dispose();
            Directory.Delete(_dir, true);
        }

        private int StartHost(string json)
        {
            _host = DeviceHost.Start(DeviceFile.Parse(json));
            return _host.ModbusTcp.FirstOrDefault()?.EndPoint.Port ?? 0;
        }

        private Task<IProject> CreateProjectAsync() => ProjectHandler.CreateOrGetProjectAsync(_container, _path, "Project");

        private DeviceInfoAdvanced MeterAt(int port, TypeId typeId) =>
            new DeviceInfoAdvanced { Name = "Meter", IPAddress = "127.0.0.1", Port = port, TypeId = typeId };

        [Fact]
        public void The_container_resolves_what_the_app_resolves()
        {
            Assert.NotNull(_container.Resolve<FeatureToggle>());
            Assert.NotNull(_container.Resolve<IIpLessClient>());
            Assert.NotNull(_container.Resolve<IEthernetDeviceCreator>());
            Assert.NotNull(_container.Resolve<IBleDeviceCreator>());
            Assert.NotNull(_container.Resolve<IDeviceHandler>());
            Assert.NotNull(_container.Resolve<IProject>());
            Assert.NotNull(_container.Resolve<IComInterfaceFactory>());
            Assert.NotNull(_container.Resolve<IProjectItemFactory>());
            Assert.NotNull(_container.ResolveKeyed<IBluetoothService>(TD400.TypeId));
            foreach (var typeId in new[] { Sentron3VA.TypeId, Sentron3WL.TypeId, COM100.TypeId, COM800.TypeId })
                Assert.NotNull(_container.ResolveKeyed<IDevice>(typeId));
            foreach (var typeId in new[] { Sentron3VA.TypeId, Sentron3WL.TypeId, Sentron3WA.TypeId })
            {
                Assert.NotNull(_container.ResolveKeyed<IBreakerStatusDisplay>(typeId));
                Assert.NotNull(_container.ResolveKeyed<IBreakerCurrentDisplay>(typeId));
            }
        }

        [Fact]
        public async Task CreateOrGetProject_creates_the_file_with_the_given_name_and_opens_it_again()
        {
            var created = await CreateProjectAsync();
            await created.Items.AddAsync(PAC3200.TypeId, new InMemoryDeviceStorage { Name = "Meter" }, created.MasterData);
            await created.SaveAsync();
            await created.DisposeAsync();
            ProjectHandler.ClearProject();

            var opened = await CreateProjectAsync();

            Assert.NotSame(created, opened);
            Assert.Equal("Project", opened.MasterData.Name);
            Assert.Equal("Meter", Assert.Single(await opened.Items.GetItemsAsync<IDevice>()).Name);
        }

        [Fact]
        public async Task CreateOrGetProject_moves_a_broken_file_aside_and_makes_a_fresh_project()
        {
            File.WriteAllText(_path, "not a project");

            var project = await CreateProjectAsync();

            Assert.Equal("not a project", File.ReadAllText(_path + "_0"));
            Assert.Empty(await project.Items.GetItemsAsync<IDevice>());
            Assert.NotNull(await ProjectHandler.GetProjectAsync(_container, _path));
        }

        [Fact]
        public async Task A_meter_found_at_an_ip_is_pinged_then_added_and_saved()
        {
            var port = StartHost(MeterJson);
            var project = await CreateProjectAsync();
            var info = MeterAt(port, PAC3200.TypeId);

            Assert.True((await DeviceRunTimeHandler.PerformPingAsync(info, project, project.MasterData)).IsSuccess);
            await _container.Resolve<IDeviceHandler>().AddDeviceAsync(project, info);

            var device = Assert.Single(await (await ProjectHandler.GetProjectAsync(_container, _path)).Items.GetItemsAsync<IDevice>());
            Assert.Equal(PAC3200.TypeId, device.TypeId);
            Assert.Equal($"127.0.0.1:{port}", await (await device.GetComInterfaceAsync()).ToAddressStringAsync());
        }

        [Fact]
        public async Task The_ping_refuses_a_device_of_another_type_than_asked()
        {
            var port = StartHost(MeterJson);
            var project = await CreateProjectAsync();

            var ping = await DeviceRunTimeHandler.PerformPingAsync(MeterAt(port, PAC2200.TypeId), project, project.MasterData);

            Assert.False(ping.IsSuccess);
            Assert.Equal(PAC3200.TypeId, ping.FoundType);
            Assert.Empty(await project.Items.GetItemsAsync<IDevice>());
        }

        [Fact]
        public async Task A_COM800_found_by_the_search_is_added_with_its_breakers_linked_below_it()
        {
            // COM800 (BDS.xml) as in COMx00Tests: one 3VA at unit 5 in the active breaker list.
            Environment.SetEnvironmentVariable("IPLESS_BROADCAST_ADDRESS", "127.0.0.1");
            var port = StartHost($$"""
                { "ipLess": { "devices": [ { "mac": "02:00:00:00:08:00", "ip": "127.0.0.1", "orderNumber": "3VW9011-0AT40" } ] },
                  "modbusTcp": [ { "port": 0, "units": { "247": { "deviceIdentification": { "1": "COM800" }, "registers": {
                    "1": [ 42, "{{"3VW9011-0AT40",-20}}", "SN-COM-0001     ", 1, { "hex": "56020000" }, 0, 0, 0, 0, 0 ],
                    "201": [ 0, 0, 0, 0 ],
                    "301": [ "{{"3VA2025-5HL3",-20}}", "SN0001          ", { "hex": "050300{{new string('F', 234)}}" } ],
                    "401": { "hex": "{{new string('F', 312)}}" } } } } } ] }
                """);
            var project = await CreateProjectAsync();
            var item = (await _container.Resolve<IIpLessClient>().FetchDevicesviaIPLess(CancellationToken.None)
                .SelectMany(x => x).ToList()).Single();
            // As DeviceRunTimeHandler.AddChildBreakerAsync reads the breakers, on the stand-in's port.
            using (var com = _container.ResolveKeyed<IDevice>(item.DeviceType))
            {
                await Using.Async(com.Changes().Begin(), async () => await com.SetComInterfaceAsync(_container.Resolve<IComInterfaceFactory>()
                    .Create(item.DeviceType, DeviceInterfaceId.Ethernet, new TcpComInterfaceDataProvider(item.IpAddress, TcpPort.FromInt(port)))));
                await DeviceRunTimeHandler.ReadBreakerAsync(CancellationToken.None, com, item);
            }

            var counter = new ActionCounterBase();
            var created = await _container.Resolve<IDeviceHandler>().AddDeviceFromSearchAsync(project, new List<QuickInstallationItem> { item }, counter);

            Assert.Equal(COM800.TypeId, created[0].TypeId);
            var breaker = Assert.Single(created.Skip(1));
            Assert.Equal(Sentron3VA.TypeId, breaker.TypeId);
            Assert.Equal(2, counter.Added);
            Assert.Equal(breaker.ObjectId, Assert.Single((await created[0].GetLinksAsync()).GetGatewayChildLinks()).TargetId);
        }

        [Fact]
        public async Task Shared_devices_go_into_a_new_splx_with_their_gateway_links()
        {
            var project = await CreateProjectAsync();
            var com800 = await project.Items.AddAsync(COM800.TypeId, new InMemoryDeviceStorage { Name = "COM800" }, project.MasterData);
            var breaker = await project.Items.AddAsync(Sentron3VA.TypeId, new InMemoryDeviceStorage { Name = "3VA /5" }, com800);
            await (await com800.GetLinksAsync()).AddAsync(breaker.ObjectId, RelationId.GatewayChildren);
            await project.Items.AddAsync(PAC3200.TypeId, new InMemoryDeviceStorage { Name = "Meter" }, project.MasterData);
            IDeviceFactory deviceFactory = new DeviceFactory();
            deviceFactory.SetContainer(_container);
            var sharePath = Path.Combine(_dir, "Project_device.splx");
            var share = _container.Resolve<IProject>();
            await share.SaveAsAsync(new SaveOptions { StorageId = Splx.ProjectStorageId, Parameter = sharePath });

            await new ShareProjectHandler().AddDevicesToProject(new[] { com800 }, share, deviceFactory);
            await share.SaveAsync(new SaveOptions());

            var opened = await ProjectHandler.GetProjectAsync(_container, sharePath);
            var devices = (await opened.Items.GetItemsAsync<IDevice>()).ToDictionary(x => x.Name);
            Assert.Equal(new[] { "3VA /5", "COM800" }, devices.Keys.Order());
            Assert.Equal(devices["3VA /5"].ObjectId, Assert.Single((await devices["COM800"].GetLinksAsync()).GetGatewayChildLinks()).TargetId);
        }

        [Fact]
        public async Task Details_cockpit_data_points_are_listed_and_their_values_arrive()
        {
            var port = StartHost(MeterJson);
            var project = await CreateProjectAsync();
            var device = (IDevice)await _container.Resolve<IDeviceHandler>().AddDeviceAsync(project, MeterAt(port, PAC3200.TypeId));
            var xml = XDocument.Parse("""
                <DetailsCockpit>
                  <Category dataPointName="V_LN/Inst/Value/AVG" dataPointAbbreviation="U" channelGroup="Voltage" alternateName="Voltage">
                    <DataPoint name="V_LN/Inst/Value/AVG" abbreviation="L-N" />
                    <DataPoint name="V_LL/Inst/Value/AVG" abbreviation="L-L" />
                  </Category>
                </DetailsCockpit>
                """);
            var received = new List<(IPollable pollable, string abbreviation, string category)>();

            await CockpitDataHandler.ReceiveDetailsDataFromDeviceAsync(await device.GetChannelsAsync(), xml, device,
                (pollable, abbreviation, category, _, _) => received.Add((pollable, abbreviation, category)));
            using var connection = await device.Runtime.StartAsync();
            var values = await device.Runtime.WhenDataAvailable(received.Select(x => x.pollable), TimeSpan.FromSeconds(1))
                .FirstAsync().Timeout(TimeSpan.FromSeconds(10));

            Assert.Equal(new[] { "L-N", "L-L" }, received.Select(x => x.abbreviation));
            Assert.All(received, x => Assert.Equal("Voltage", x.category));
            Assert.Equal(new[] { 230.5, 399.2 }, received.Select(x => Math.Round(values.Values.GetDoubleValue(x.pollable), 1)));
        }
    }
}
