using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PAC2200;
using Siemens.Automation.PMC.Device.PAC3100;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// PAC2200 and PAC3100 connect and poll as the PAC3200 does; what is their own is what they load.
    /// </summary>
    public class PAC2200Tests
    {
        [Fact]
        public async Task TypeIds_OpenTheirParameterSetsDependenciesAndVariants()
        {
            using var container = new ContainerBuilder().AddCoreSupport()
                .AddDeviceSupport(PAC2200.TypeId, PAC3100.TypeId)
                .AddProtocolSupport(ModbusTcp.ProtocolId, ModbusTcpRtu.ProtocolId).Build();

            var pac2200 = await PAC2200.TypeId.GetParameterSetAsync();
            var pac3100 = await PAC3100.TypeId.GetParameterSetAsync();
            var variantList = pac2200.DropDownCollectionTree.Get<DropDownList>("VariantList").Cast<DropDownListItem>().Select(x => x.ValueMember);

            Assert.Equal(new[] { "PAC2200", "PAC2200CLP" }, await PAC2200.TypeId.GetIdentifierAsync());
            Assert.Equal(variantList, (await PAC2200.GetVariantsAsync()).Variants.Select(x => x.Mlfb));
            Assert.NotNull(await PAC2200.TypeId.GetParameterDependenciesAsync());
            Assert.NotNull(pac3100.ChannelTree.Get<ComputedDataPoint>("Energy/Wh/Import"));
            Assert.NotNull(await PAC3100.TypeId.GetParameterDependenciesAsync());
        }
    }
}
