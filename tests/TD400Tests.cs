using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.TD400;
using Siemens.Automation.PMC.Device.TD400.ParameterSet;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The TD400 paths over Bluetooth run with the app (its Bluetooth layer); here only the type
    /// and its registration as the app's container makes them.
    /// </summary>
    public class TD400Tests
    {
        [Fact]
        public async Task TypeId_OpensItsParameterSet_AndConfigureRegistersTheBluetoothService()
        {
            using var container = new ContainerBuilder().AddCoreSupport().AddDeviceSupport(TD400.TypeId).Build();

            var parameterSet = await TD400.TypeId.GetParameterSetAsync();
            var names = new[] { typeof(PropertyName), typeof(ChannelName), typeof(CommandName) }
                .SelectMany(t => t.GetFields()).Select(f => (string)f.GetValue(null));
            Assert.All(names, name => Assert.NotNull(new[] { parameterSet.PropertyTree, parameterSet.ChannelTree, parameterSet.CommandTree }
                .Select(tree => tree.Get(name)).FirstOrDefault(item => item != null)));
            Assert.NotNull(await TD400.TypeId.GetParameterDependenciesAsync());

            var service = container.ResolveKeyed<IBluetoothService>(TD400.TypeId);
            Assert.Equal("39107fa0-73c0-11e8-adc0-fa7ae01bbebc", service.Uuid);
            Assert.Equal("39108216-73c0-11e8-adc0-fa7ae01bbebc", service.GetCharacteristicUuid("ModbusData"));
        }
    }
}
