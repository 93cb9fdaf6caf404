/*
 * Holds the values entered for one 3VA breaker during quick installation. RefreshAsync finds the
 * device in the shared project that has the same COM module order number and serial number.
 */
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Device.Sentron3VA;
using static Siemens.Automation.PMC.App.Common.ContainerHandler;

namespace Siemens.Automation.PMC.App.Common
{
    public class QuickInstallationBreakerItem
    {
        public string DeviceTypeName => Sentron3VA.TypeId.GetDefaultText();
        public byte BreakerAddress { get; set; }

        public string ComModuleOrderNumber { get; set; }

        public string ComModuleSerialNumber { get; set; }

        public string OrderNumber { get; set; }

        public string PlantIdentifier { get; set; }


        public IDevice Device { get; private set; }


        /// <summary>
        /// Gets the cached project, or creates it from the given file and name, and then scans only
        /// the 3VA devices. The first device whose two stored strings both equal this item's values
        /// becomes Device. If no device matches, Device keeps whatever value it had before.
        /// </summary>
        public async Task RefreshAsync(IContainer container, string defaultProjectFileName, string projectName)
        {
            var project = await ProjectHandler.CreateOrGetProjectAsync(container, defaultProjectFileName, projectName);
            var devices = await project.Items.GetItemsAsync<IDevice>();

            foreach (var device3va in devices.Where(x => x.TypeId == Sentron3VA.TypeId))
            {
                var properties = await ((IParameterSetContainer)device3va).GetPropertiesAsync().ConfigureAwait(false);
                // Both values are compared as storage strings, so they must match this item's
                // strings exactly.
                var orderNumber = properties.Get<IProperty>("COM_ACC_IM0_DATA_OrderNumber").Value.ToStorageString();
                var serialNumber = properties.Get<IProperty>("COM_ACC_IM0_DATA_SerialNumber").Value.ToStorageString();

                // Comparing the SerialNumbers and OrderNumbers
                if (orderNumber == ComModuleOrderNumber && serialNumber == ComModuleSerialNumber)
                {
                    this.Device = device3va;
                    return;
                }
            }
        }
    }
}
