using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3WA;
using Xunit;

namespace Program.Tests
{
    public class Sentron3WATests
    {
        [Fact]
        public async Task TypeId_OpensItsParameterSetAndDependencies()
        {
            using var container = new ContainerBuilder().AddCoreSupport()
                .AddProtocolSupport(ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId)
                .AddDeviceSupport(Sentron3WA.TypeId).Build();

            var parameterSet = await Sentron3WA.TypeId.GetParameterSetAsync();

            Assert.Equal(new[] { "3WA" }, await Sentron3WA.TypeId.GetIdentifierAsync());
            Assert.NotNull(parameterSet.ChannelTree.Get<ComputedDataPoint>("BreakerProfileStatus"));
            Assert.NotNull(parameterSet.CommandTree.Get<Command>("SetBlinkingMode"));
            Assert.NotNull(await Sentron3WA.TypeId.GetParameterDependenciesAsync());
        }
    }
}
