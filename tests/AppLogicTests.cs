using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PAC2200;
using Siemens.Automation.PMC.Device.PAC3200;
using Stubs.Devices;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The app's common logic (Siemens.Automation.PMC) through the container the app builds, with the stand-in as the
    /// devices. ProjectHandler keeps one project per process; the tests of a class run one after the other.
    /// </summary>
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
        public async Task The_ping_refuses_a_device_of_another_type_than_asked()
        {
            var port = StartHost(MeterJson);
            var project = await CreateProjectAsync();

            var ping = await DeviceRunTimeHandler.PerformPingAsync(MeterAt(port, PAC2200.TypeId), project, project.MasterData);

            Assert.False(ping.IsSuccess);
            Assert.Equal(PAC3200.TypeId, ping.FoundType);
            Assert.Empty(await project.Items.GetItemsAsync<IDevice>());
        }
    }
}
