using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.EndDevice;
using Xunit;

namespace Program.Tests
{
    public class PowerCenter1000Tests
    {
        [Fact]
        public async Task EachTypeOpensItsParameterSetAndDependencies()
        {
            foreach (var typeId in new[] { Siemens.Automation.PMC.Device.PowerCenter1000.PowerCenter1000.TypeId }.Concat(Utils.GetEndDevices()))
            {
                Assert.NotNull(await typeId.GetParameterSetAsync());
                if (typeId != EndDevice.TypeId)
                    Assert.NotNull(await typeId.GetParameterDependenciesAsync());
            }
        }
    }
}
