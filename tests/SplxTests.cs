using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Storage.Splx;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// A project with one device, saved to a .splx file and opened again in a fresh project.
    /// </summary>
    public class SplxTests : IDisposable
    {
        /// <summary>
        /// A device type of the test's own; its parameter set and dependencies (SplxTestDevice*.xml)
        /// are embedded in this assembly.
        /// </summary>
        public static class TestType
        {
            public static readonly TypeId TypeId = TypeId.Register(900, new TypeIdInfoRegistrationData
            {
                ConfigureType = typeof(TestType),
                ConfigureMethodName = nameof(Configure),
                ProductName = _ => "SplxTestDevice",
                ParameterSetName = "SplxTestDevice",
                ParameterDependenciesName = "SplxTestDevice_Dependencies.xml",
            });

            public static void Configure(IDependencyBuilder builder)
            {
                builder.AddBasicDeviceSupport(TypeId);
                builder.RegisterProjectItem<TestDevice>(TypeId);
                builder.RegisterDeviceInterface<TestComInterface>(DeviceInterfaceId.Ethernet, TypeId);
            }
        }

        public class TestDevice : Device
        {
            public TestDevice(IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory)
                : base(TestType.TypeId.GetParameterSetAsync(), runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory)
            { }

            protected override TypeId GetTypeId() => TestType.TypeId;
        }

        public class TestComInterface : TcpComInterface
        {
            public TestComInterface(IComInterfaceDataProvider provider)
            {
                var tcp = (ITcpComInterfaceDataProvider)provider;
                DeviceInterfaceId = DeviceInterfaceId.Ethernet;
                HostAddress = tcp.HostAddress;
                DeviceAddress = tcp.DeviceAddress;
            }
        }

        private readonly string _path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.splx");
        private IProject _opened;

        public void Dispose()
        {
            _opened?.DisposeAsync().Wait();
            File.Delete(_path);
        }

        /// <summary>
        /// Builds the project as the app does, saves it to a new .splx file and returns it opened
        /// in a fresh project.
        /// </summary>
        private async Task<IProject> SaveAndOpenAsync()
        {
            var container = new ContainerBuilder()
                .AddCoreSupport()
                .AddProjectStorageSupport(Splx.ProjectStorageId)
                .AddDeviceSupport(TestType.TypeId)
                .Build();

            var project = container.Resolve<IProject>();
            var storage = new InMemoryDeviceStorage
            {
                Name = "Meter 1",
                DeviceInterfaceId = DeviceInterfaceId.Ethernet,
                ComInterfaceDataProvider = new TcpComInterfaceDataProvider(HostAddress.Parse("192.168.1.20"), TcpPort.FromInt(503), new DeviceAddress("7")),
                Properties = { ("PlantIdentifier", "Line 4") },
            };
            await project.Items.AddAsync(TestType.TypeId, storage, project.MasterData);
            var masterData = await project.MasterData.GetPropertiesAsync();
            await Using.Async(project.Changes.Begin(), () =>
            {
                masterData.Get<IProperty>("Version").Value.SetValue("V1.3.7");
                masterData.Get<IProperty>("Description").Value.SetValue("Plant north");
            });
            await project.SaveAsAsync(new SaveOptions { StorageId = Splx.ProjectStorageId, Parameter = _path });
            await project.DisposeAsync();

            _opened = container.Resolve<IProject>();
            await _opened.OpenAsync(Splx.ProjectStorageId, _path, Project.OpenType.ReadOnlyShared);
            return _opened;
        }

        [Fact]
        public async Task Device_communication_parameters_properties_and_master_data_are_kept()
        {
            var opened = await SaveAndOpenAsync();
            var device = (await opened.Items.GetItemsAsync<IDevice>()).Single();
            var masterData = await opened.MasterData.GetPropertiesAsync();

            Assert.IsType<TestDevice>(device);
            Assert.Equal("Meter 1", device.Name);
            var tcp = Assert.IsType<TestComInterface>(await device.GetComInterfaceAsync());
            Assert.Equal(DeviceInterfaceId.Ethernet, tcp.DeviceInterfaceId);
            Assert.Equal(HostAddress.Parse("192.168.1.20:503"), tcp.HostAddress);
            Assert.Equal(7, tcp.DeviceAddress.GetAs(0));
            Assert.Equal("Line 4", (await device.GetPropertiesAsync()).Get<IProperty>("PlantIdentifier").Value.ToStorageString());
            Assert.Equal("V1.3.7", masterData.Get<IProperty>("Version").Value.ToStorageString());
            Assert.Equal("Plant north", masterData.Get<IProperty>("Description").Value.ToStorageString());
        }
    }
}
